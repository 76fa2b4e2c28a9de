using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Data;
using System.Web;
using RALRAVIA.Service;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    /// <summary>
    /// Scores each cell row of the input workbook's first sheet and writes four sheets ranked by
    /// total score, each normalised against a different reference value (overall maximum, 10th,
    /// 50th and 100th highest).
    /// </summary>
    public class HighValueAnalyze
    {
        public String excelInputPath = "";
        public String excelOutPath = "";
        public String fileName = "";
        public QNPOIHelper excelTool;
        public int scene;

        public String worksheet = String.Empty;


        public String worksheetTop10 = String.Empty;
        public String worksheetTop50 = String.Empty;
        public String worksheetTop100 = String.Empty;


        /// <summary>
        /// These parallel lists are filled by the single-argument MakeDataTable and indexed by row
        /// position; they are never cleared, so each instance supports one run.
        /// </summary>
        public List<String> ECI = new List<string>();
        public List<String> Total_Data = new List<string>();
        public List<String> Num_BigDataService = new List<string>();
        public List<String> Num_VipService = new List<string>();
        public List<String> Rate_BigDataService = new List<string>();
        public List<String> Rate_VipService = new List<string>();
        public List<String> Num_User = new List<string>();
        public List<String> Num_VipUser = new List<string>();
        public List<String> Rate_VipUser = new List<string>();
        public List<String> Num_Phone = new List<string>();
        public List<String> Rate_VipPhone = new List<string>();
        public List<String> yd_coverage = new List<string>();
        public List<String> lt_coverage = new List<string>();
        public List<String> dx_coverage = new List<string>();
        public List<String> YD_MR_Points = new List<string>();

        /// <summary>
        /// Weights are the maximum points per metric; they sum to 100, matching the total score
        /// column header.
        /// </summary>
        public int Weight_Total_Data = 40;
        public int Weight_Rate_BigDataService = 10;
        public int Weight_Rate_VipService = 10;

        public int Weight_Num_User = 10;
        public int Weight_Rate_VipUser = 10;
        public int Weight_Num_Phone = 10;
        public int Weight_Rate_VipPhone = 10;


        public List<String> columnNames = new List<String>();
        public List<String> columnDataTypes = new List<String>();
        public List<String> keyColumns = new List<String>();

        /// <summary>
        /// The constructor deletes every file in excelOutPath, clearing read-only flags first, so
        /// the output folder must hold nothing else worth keeping.
        /// </summary>
        public HighValueAnalyze(String excelOutPath, String excelInputPath, String fileName,int scene)
        {
            this.excelOutPath = excelOutPath;
            this.excelInputPath = excelInputPath;
            this.fileName = fileName;
            this.scene = scene;

            // The order of columnNames must match the order in which the scoring MakeDataTable
            // writes row cells and the column indices 1, 4, 7 and 10 it sums; columnDataTypes must
            // stay aligned with it one-to-one.
            columnNames.Add("ECI");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("总流量得分（40）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("业务结构-大包业务占比（10）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("业务类型-高价值业务占比（10）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("业务总得分（20）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("用户数（10）");
            columnDataTypes.Add(typeof(Double).ToString());


            columnNames.Add("高价值用户占比（10）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("用户总得分（20）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("终端数量（10）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("高价值终端占比（10）");
            columnDataTypes.Add(typeof(Double).ToString());

            columnNames.Add("终端总得分（20）");
            columnDataTypes.Add(typeof(Double).ToString());


            columnNames.Add("总得分（100）");
            columnDataTypes.Add(typeof(Double).ToString());


            columnNames.Add("移动覆盖情况");
            columnDataTypes.Add(typeof(String).ToString());

            columnNames.Add("对比竞对覆盖情况");
            columnDataTypes.Add(typeof(String).ToString());

            // Names and order here are the DataTable columns of the raw metric table and are
            // looked up by IndexOf, so they must match the Select sort keys used in
            // ExportComputeToExcel.
            keyColumns.Add("Total_Data");
            keyColumns.Add("Rate_BigDataService");
            keyColumns.Add("Rate_VipService");
            keyColumns.Add("Num_User");
            keyColumns.Add("Rate_VipUser");
            keyColumns.Add("Num_Phone");
            keyColumns.Add("Rate_VipPhone");

            // The overall sheet name is also compared literally in the scoring MakeDataTable to
            // decide whether scores are capped, so renaming it here alone would enable capping on
            // every sheet.
            worksheet = "整体得分（比高法）";
            worksheetTop10 = "整体得分（TOP10比高法）";
            worksheetTop50 = "整体得分（TOP50比高法）";
            worksheetTop100 = "整体得分（TOP100比高法）";
            if (!Directory.Exists(excelOutPath))
            {
                Directory.CreateDirectory(excelOutPath);
            }
            foreach (string path in Directory.GetFileSystemEntries(excelOutPath))
            {
                if (File.Exists(path))
                {
                    //根据路径创建文件信息对象
                    FileInfo fileInfo = new FileInfo(path);
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fileInfo.Attributes = FileAttributes.Normal;
                    File.Delete(path);
                }
            }
            FileLog.WriteLog("HighValueAnalyze构造函数");
        }

        //导出模板数据至电子表格
        public String ExportComputeToExcel()
        {
            try
            {

                excelTool = new QNPOIHelper(excelInputPath);
                excelTool.OpenExcel();//打开Excel
                System.Double Max_Total_Data = 0, Max_Rate_BigDataService = 0, Max_Rate_VipService = 0, Max_Num_User = 0, Max_Rate_VipUser = 0, Max_Num_Phone = 0, Max_Rate_VipPhone = 0;
                System.Double Top10_Max_Total_Data = 0, Top10_Max_Rate_BigDataService = 0, Top10_Max_Rate_VipService = 0, Top10_Max_Num_User = 0, Top10_Max_Rate_VipUser = 0, Top10_Max_Num_Phone = 0, Top10_Max_Rate_VipPhone = 0;
                System.Double Top50_Max_Total_Data = 0, Top50_Max_Rate_BigDataService = 0, Top50_Max_Rate_VipService = 0, Top50_Max_Num_User = 0, Top50_Max_Rate_VipUser = 0, Top50_Max_Num_Phone = 0, Top50_Max_Rate_VipPhone = 0;
                System.Double Top100_Max_Total_Data = 0, Top100_Max_Rate_BigDataService = 0, Top100_Max_Rate_VipService = 0, Top100_Max_Num_User = 0, Top100_Max_Rate_VipUser = 0, Top100_Max_Num_Phone = 0, Top100_Max_Rate_VipPhone = 0;
                // Rows 1..rowNum of sheet 0 are read; row 0 is treated as a header.
                int rowNum = excelTool.getRowNum(0);
                DataTable dataTable2 = MakeDataTable(rowNum);
                // Indexes 9, 49 and 99 below require at least 100 data rows; fewer throws
                // IndexOutOfRange and the method returns its message.
                DataRow[] MaxRows = dataTable2.Select("", "Total_Data desc");
                int index = keyColumns.IndexOf("Total_Data");
                // Reference values: e.g. with Total_Data sorted descending as 900, ..., the 10th
                // value 300 becomes the divisor for the TOP10 sheet, so any cell above 300 would
                // score over 40 before capping.
                Max_Total_Data = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Total_Data = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Total_Data = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Total_Data = Convert.ToDouble(MaxRows[99][index].ToString());

                MaxRows = dataTable2.Select("", "Rate_BigDataService desc");
                index = keyColumns.IndexOf("Rate_BigDataService");
                Max_Rate_BigDataService = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Rate_BigDataService = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Rate_BigDataService = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Rate_BigDataService = Convert.ToDouble(MaxRows[99][index].ToString());

                MaxRows = dataTable2.Select("", "Rate_VipService desc");
                index = keyColumns.IndexOf("Rate_VipService");
                Max_Rate_VipService = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Rate_VipService = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Rate_VipService = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Rate_VipService = Convert.ToDouble(MaxRows[99][index].ToString());



                MaxRows = dataTable2.Select("", "Num_User desc");
                index = keyColumns.IndexOf("Num_User");
                Max_Num_User = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Num_User = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Num_User = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Num_User = Convert.ToDouble(MaxRows[99][index].ToString());


                MaxRows = dataTable2.Select("", "Rate_VipUser desc");
                index = keyColumns.IndexOf("Rate_VipUser");
                Max_Rate_VipUser = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Rate_VipUser = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Rate_VipUser = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Rate_VipUser = Convert.ToDouble(MaxRows[99][index].ToString());



                MaxRows = dataTable2.Select("", "Num_Phone desc");
                index = keyColumns.IndexOf("Num_Phone");
                Max_Num_Phone = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Num_Phone = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Num_Phone = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Num_Phone = Convert.ToDouble(MaxRows[99][index].ToString());



                MaxRows = dataTable2.Select("", "Rate_VipPhone desc");
                index = keyColumns.IndexOf("Rate_VipPhone");
                Max_Rate_VipPhone = Convert.ToDouble(MaxRows[0][index].ToString());
                Top10_Max_Rate_VipPhone = Convert.ToDouble(MaxRows[9][index].ToString());
                Top50_Max_Rate_VipPhone = Convert.ToDouble(MaxRows[49][index].ToString());
                Top100_Max_Rate_VipPhone = Convert.ToDouble(MaxRows[99][index].ToString());


                // The input must be closed and read fully before excelTool is reassigned to the
                // output workbook, since all later cell access goes through excelTool.
                excelTool.CloseExcel();

                excelTool = new QNPOIHelper(excelOutPath + fileName);
                excelTool.CreateExcel();
                excelTool.createSheetByName(worksheet);
                excelTool.createSheetByName(worksheetTop10);
                excelTool.createSheetByName(worksheetTop50);
                excelTool.createSheetByName(worksheetTop100);

                List<string> workSheetList = new List<string>()
                {
                    worksheet,worksheetTop10,worksheetTop50,worksheetTop100
                };

                int colNum = columnNames.Count;

                // Writes the header row 0 on all four sheets; data rows start at row 1.
                for (int k = 0; k < workSheetList.Count; k++)
                {
                    for (int i = 0; i < colNum; i++)
                    {
                        excelTool.setWorksheetCellValue(workSheetList[k], columnNames[i], 0, i);
                        excelTool.setWorksheetCellStyle(workSheetList[k], 0, i);

                    }

                }

                // Each call recomputes all scores from the same cached lists; only the divisors
                // and the sheet name differ.
                DataTable dataTable = MakeDataTable(worksheet, rowNum, Max_Total_Data, Max_Rate_BigDataService, Max_Rate_VipService, Max_Num_User, Max_Rate_VipUser, Max_Num_Phone, Max_Rate_VipPhone);

                DataTable dataTableTop10 = MakeDataTable(worksheetTop10, rowNum, Top10_Max_Total_Data, Top10_Max_Rate_BigDataService, Top10_Max_Rate_VipService, Top10_Max_Num_User, Top10_Max_Rate_VipUser, Top10_Max_Num_Phone, Top10_Max_Rate_VipPhone);

                DataTable dataTableTop50 = MakeDataTable(worksheetTop50, rowNum, Top50_Max_Total_Data, Top50_Max_Rate_BigDataService, Top50_Max_Rate_VipService, Top50_Max_Num_User, Top50_Max_Rate_VipUser, Top50_Max_Num_Phone, Top50_Max_Rate_VipPhone);

                DataTable dataTableTop100 = MakeDataTable(worksheetTop100, rowNum, Top100_Max_Total_Data, Top100_Max_Rate_BigDataService, Top100_Max_Rate_VipService, Top100_Max_Num_User, Top100_Max_Rate_VipUser, Top100_Max_Num_Phone, Top100_Max_Rate_VipPhone);


                // Sorting by total score descending gives the rank order written to each sheet.
                DataRow[] totalRows = dataTable.Select("", "总得分（100） desc");

                DataRow[] totalRowsTop10 = dataTableTop10.Select("", "总得分（100） desc");

                DataRow[] totalRowsTop50 = dataTableTop50.Select("", "总得分（100） desc");

                DataRow[] totalRowsTop100 = dataTableTop100.Select("", "总得分（100） desc");

                FillInSheets(worksheet, totalRows, colNum);

                FillInSheets(worksheetTop10, totalRowsTop10, colNum);

                FillInSheets(worksheetTop50, totalRowsTop50, colNum);

                FillInSheets(worksheetTop100, totalRowsTop100, colNum);

                excelTool.SaveAsExcel(excelOutPath + fileName);
            }
            catch (Exception e)
            {
                return (e.Message);
            }
            finally
            {
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }
            }
            return null;
        }

        //=============================================
        //表格中的数据放到list
        private DataTable MakeDataTable(int rowNum)
        {

            DataTable dataTable = new DataTable();
            foreach (string key_column in keyColumns)
            {
                DataColumn dataColumn = new DataColumn(key_column, typeof(double));
                dataTable.Columns.Add(dataColumn);
            }
            // Column indices are fixed positions in the input sheet; for example Rate_VipService
            // is read from column 51 while its neighbours lie between 3 and 33.
            for (int j = 1; j <= rowNum; j++)
            {

                ECI.Add(excelTool.getCellValue(0, j, 0));
                String Total_Data_temp = excelTool.getCellValue(0, j, 3);
                Total_Data.Add(Total_Data_temp);
                Num_BigDataService.Add((Convert.ToInt32(excelTool.getCellValue(0, j, 5)) + Convert.ToInt32(excelTool.getCellValue(0, j, 6))).ToString());
                Num_VipService.Add(excelTool.getCellValue(0, j, 10));
                String Rate_BigDataService_temp = excelTool.getCellValue(0, j, 12);
                Rate_BigDataService.Add(Rate_BigDataService_temp);
                String Rate_VipService_temp = excelTool.getCellValue(0, j, 51);
                Rate_VipService.Add(Rate_VipService_temp);
                String Num_User_temp = excelTool.getCellValue(0, j, 13);
                Num_User.Add(Num_User_temp);
                Num_VipUser.Add(excelTool.getCellValue(0, j, 14));
                String Rate_VipUser_temp = excelTool.getCellValue(0, j, 15);
                Rate_VipUser.Add(Rate_VipUser_temp);
                String Num_Phone_temp = excelTool.getCellValue(0, j, 16);
                Num_Phone.Add(Num_Phone_temp);
                String Rate_VipPhone_temp = excelTool.getCellValue(0, j, 23);
                Rate_VipPhone.Add(Rate_VipPhone_temp);
                
                
                yd_coverage.Add(excelTool.getCellValue(0, j, 29));
                lt_coverage.Add(excelTool.getCellValue(0, j, 31));
                dx_coverage.Add(excelTool.getCellValue(0, j, 32));
                YD_MR_Points.Add(excelTool.getCellValue(0, j, 33));
                // Values are assigned in keyColumns order by position, not by name.
                int col = 0;
                DataRow dataRow = dataTable.NewRow();
                dataRow[col++] = Total_Data_temp;
                dataRow[col++] = Rate_BigDataService_temp;
                dataRow[col++] = Rate_VipService_temp;
                dataRow[col++] = Num_User_temp;
                dataRow[col++] = Rate_VipUser_temp;
                dataRow[col++] = Num_Phone_temp;
                dataRow[col++] = Rate_VipPhone_temp;
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Builds one scored table. Each metric scores value / reference * weight; e.g. Total_Data
        /// 150 against reference 300 gives 150/300*40 = 20. A zero reference yields infinity or NaN
        /// rather than an exception, because the division is in double.
        /// </summary>
        private DataTable MakeDataTable(string worksheet,int rowNum ,
            System.Double MAX_Total_Data, 
            System.Double MAX_Rate_BigDataService, 
            System.Double MAX_Rate_VipService, 
            System.Double MAX_Num_User, 
            System.Double MAX_Rate_VipUser,
            System.Double MAX_Num_Phone, 
            System.Double MAX_Rate_VipPhone)
        {
            //填入数据
            DataTable dataTable = new DataTable();

            for (int i = 0; i < columnNames.Count; i++)
            {
                DataColumn dataColumn = null;
                // The last two columns are text coverage ratings; all others are numeric.
                if (i == columnNames.Count - 2 || i == columnNames.Count - 1)
                {
                    dataColumn = new DataColumn(columnNames[i], typeof(string));
                }
                else
                {
                    dataColumn = new DataColumn(columnNames[i], typeof(double));

                }
                dataTable.Columns.Add(dataColumn);
            }
            for (int j = 1; j <= rowNum; j++)
            {
                int col = 0;
                DataRow dataRow = dataTable.NewRow();
                
                //ECI
                dataRow[col++] = ECI[j - 1];
                
                //总流量比例
                dataRow[col++] = Convert.ToDouble(Total_Data[j - 1]) / MAX_Total_Data * Weight_Total_Data;
                
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Total_Data)
                {
                    dataRow[col - 1] = Weight_Total_Data;
                }
                
                //大包业务量比例
                dataRow[col++] = Convert.ToDouble(Rate_BigDataService[j - 1]) / MAX_Rate_BigDataService * Weight_Rate_BigDataService;
                
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Rate_BigDataService)
                {
                    dataRow[col - 1] = Weight_Rate_BigDataService;
                }

                //高价值业务量比例
                dataRow[col++] = Convert.ToDouble(Rate_VipService[j - 1]) / MAX_Rate_VipService * Weight_Rate_VipService;
                
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Rate_VipService)
                {
                    dataRow[col - 1] = Weight_Rate_VipService;
                }
                
                //业务总得分
                double t = Convert.ToDouble(dataRow[col - 1].ToString());
                double ttt = Convert.ToDouble(dataRow[col - 2].ToString());
                dataRow[col++] = t + ttt;

                //用户数量
                dataRow[col++] = Convert.ToDouble(Num_User[j - 1]) / MAX_Num_User * Weight_Num_User;
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Num_User)
                {
                    dataRow[col - 1] = Weight_Num_User;
                }
                //高价值用户占比
                dataRow[col++] = Convert.ToDouble(Rate_VipUser[j - 1]) / MAX_Rate_VipUser * Weight_Rate_VipUser;
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Rate_VipUser)
                {
                    dataRow[col - 1] = Weight_Rate_VipUser;
                }
                //用户总得分
                t = Convert.ToDouble(dataRow[col - 1].ToString());
                ttt = Convert.ToDouble(dataRow[col - 2].ToString());
                dataRow[col++] = t + ttt;

                //终端数量
                dataRow[col++] = Convert.ToDouble((Num_Phone[j - 1])) / MAX_Num_Phone * Weight_Num_Phone;

                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Num_Phone)
                {
                    dataRow[col - 1] = Weight_Num_Phone;
                }
                //高价值终端占比
                dataRow[col++] = Convert.ToDouble((Rate_VipPhone[j - 1])) / MAX_Rate_VipPhone * Weight_Rate_VipPhone;
                //不是整体情况，要修正最大得分
                if (worksheet != "整体得分（比高法）" && Convert.ToDouble(dataRow[col - 1].ToString()) > Weight_Rate_VipPhone)
                {
                    dataRow[col - 1] = Weight_Rate_VipPhone;
                }
                //终端总得分
                t = Convert.ToDouble(dataRow[col - 1].ToString());
                ttt = Convert.ToDouble(dataRow[col - 2].ToString());
                dataRow[col++] = t + ttt;

                //总得分
                dataRow[col++] = Convert.ToDouble(dataRow[1].ToString()) + Convert.ToDouble(dataRow[4].ToString())
                    + Convert.ToDouble(dataRow[7].ToString()) + Convert.ToDouble(dataRow[10].ToString());

                dataRow[col++] = Range_YD_Coverage(yd_coverage[j - 1], YD_MR_Points[j - 1]);
                dataRow[col++] = Compare_JD_Coverage(lt_coverage[j - 1], dx_coverage[j - 1], yd_coverage[j - 1]);


                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Writes rows in the given order from sheet row 1, converting each cell by its declared
        /// column type.
        /// </summary>
        private void FillInSheets(string worksheet, DataRow[] dataRows, int colNum)
        {
            for (int j = 1; j <= dataRows.Length; j++)
            {
                for (int i = 0; i < colNum; i++)
                {
                    string dataType = columnDataTypes[i];
                    excelTool.setWorksheetCellValueForAllType(worksheet, dataType, dataRows[j - 1][i].ToString(), j, i);
                }
            }
        }

        private double MaxOfListString(List<string> listStr)
        {
            double ret = 0.0f;
            double temp;
            foreach (string str in listStr)
            {
                if (str != "")
                {
                    temp = Convert.ToDouble(str);
                    if (temp > ret)
                    {
                        ret = temp;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Rates own coverage; scene 1 uses thresholds 0.8 and 0.9, any other scene 0.9 and 0.95.
        /// For example 0.85 is "中" in scene 1 but "差" otherwise. Fewer than 1000 MR points or a
        /// blank coverage gives "无"; a blank MR count throws.
        /// </summary>
        private string Range_YD_Coverage(string yd_coverage, string YD_MR_Points)
        {
            string ret = "";
            double yd_cov = yd_coverage == "" ? 0 : Convert.ToDouble(yd_coverage);
            int yd_MR_Num = Convert.ToInt32(YD_MR_Points);
            if (scene == 1)
            {
                if (yd_coverage == "" || yd_MR_Num < 1000)
                {
                    ret = "无";
                }
                else if (yd_cov < 0.8)
                {
                    ret = "差";
                }
                else if (yd_cov <= 0.9)
                {
                    ret = "中";
                }
                else
                {
                    ret = "好";
                }
            }
            else
            {
                if (yd_coverage == "" || yd_MR_Num < 1000)
                {
                    ret = "无";
                }
                else if (yd_cov < 0.9)
                {
                    ret = "差";
                }
                else if (yd_cov <= 0.95)
                {
                    ret = "中";
                }
                else
                {
                    ret = "好";
                }
            }
            return ret;
        }



        /// <summary>
        /// Compares the better competitor coverage with own coverage: competitor at or below own is
        /// "好", more than 0.05 above is "差", otherwise "中". Blank or "0" in both competitor values
        /// gives "无"; a single blank or zero one is ignored.
        /// </summary>
        private string Compare_JD_Coverage(string lt_coverage, string dx_coverage, string yd_coverage)
        {
            double jd_coverage;
            string ret = "";
            if ((lt_coverage == "" || lt_coverage == "0") && (dx_coverage == "" || dx_coverage == "0"))
            {
                ret = "无";
                return ret;
            }
            if (lt_coverage == "" || lt_coverage == "0")
            {
                jd_coverage = Convert.ToDouble(dx_coverage);
            }
            else if (dx_coverage == "" || dx_coverage == "0")
            {
                jd_coverage = Convert.ToDouble(lt_coverage);
            }
            else
            {
                jd_coverage = Math.Max(Convert.ToDouble(lt_coverage), Convert.ToDouble(dx_coverage));
            }
            // A blank own coverage here throws, unlike in Range_YD_Coverage.
            double diff = jd_coverage - Convert.ToDouble(yd_coverage);
            if (diff <= 0)
            {
                ret = "好";
            }
            else if (diff > 0.05)
            {
                ret = "差";
            }
            else
            {
                ret = "中";
            }
            return ret;

        }
    }
}
