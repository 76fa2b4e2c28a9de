using RALRAVIA.Utils;
using Microsoft.Office.Interop.Excel;
using System;
using System.Data;
using System.Reflection;

namespace RALRAVIA.Service
{
    public class QExcelHelper
    {
        /// <summary>
        /// One Excel instance is started per helper. The close and save methods set this to null,
        /// so a helper cannot be reopened after any of them has run.
        /// </summary>
        public Application eApp = new Application();

        public Workbook workbook;
        public Worksheet worksheet;
        public Worksheet worksheetAllNet;
        public Worksheet worksheet2;
        /// <summary>
        /// These start positions are public fields that nothing here assigns. The caller must set
        /// radarBeginARow and radarBeginCol before calling RadarPicAll, or it reads the wrong
        /// cells.
        /// </summary>
        public int radarBeginARow, radarBeginPRow;//雷达类型的数据分析start row
        public int radarBeginCol;
        public int radarIndicatorNum;
        public int radarBusiNum;
        public int radarDimNum;

        public object missing = Missing.Value;
        private string filePath = "";
        private object excelPath = "";

        float[] netAverage;
        float[] netBest;
        float[] netCurrent;
        float[] netLast;

        public QExcelHelper(string filePath, int radarIndicatorNum)
        {
            this.filePath = filePath;
            this.radarIndicatorNum = radarIndicatorNum;
        }
        /// <summary>
        /// 构造函数是仅仅用于三个维度要求的
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="radarBusiNum"></param>
        /// <param name="radarDimNum"></param>
        public QExcelHelper(string filePath, int radarBusiNum, int radarDimNum)
        {
            this.filePath = filePath;
            this.radarBusiNum = radarBusiNum;
            this.radarDimNum = radarDimNum;
        }
        public QExcelHelper(string filePath)
        {
            // Only this constructor sets excelPath, and SaveAndCloseExcel saves to it. Helpers
            // built with the other constructors should be finished with SaveAsExcel or CloseExcel.
            excelPath = filePath;
            this.filePath = filePath;
        }
        public void OpenExcelForFeedback()
        {
            this.eApp.Visible = false;
            this.eApp.UserControl = true;
            // This creates a new blank workbook instead of opening filePath. Its active sheet
            // becomes worksheet.
            workbook = this.eApp.Application.Workbooks.Add(true);
            worksheet = workbook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
        }
        public void OpenExcelForFeedback_output()
        {
            this.eApp.Visible = true;
            this.eApp.UserControl = true;
            // Unlike the other Open calls, this one does not pass ReadOnly, so the workbook opens
            // in place.
            workbook = this.eApp.Application.Workbooks.Open(filePath, missing, missing, missing, missing, missing, missing, missing, missing,
                true, missing, missing, missing, missing, missing);
            worksheet = workbook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
        }
        public void OpenExcelForFeedback_output_read()
        {
            this.eApp.Visible = true;
            this.eApp.UserControl = true;
            // The third argument opens the file read-only. Changes must be written with SaveAs to
            // another path, because saving over the source is not possible.
            this.workbook = this.eApp.Application.Workbooks.Open(filePath, missing, true, missing, missing, missing, missing, missing, missing,
                true, missing, missing, missing, missing, missing);
            worksheet = workbook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
        }
        public void OpenExcel()
        {
            this.eApp.Visible = true;
            this.eApp.UserControl = true;
            workbook = this.eApp.Application.Workbooks.Open(filePath, missing, true, missing, missing, missing, missing, missing, missing,
                true, missing, missing, missing, missing, missing);
           //此处暂时用分省输出，后续需要判断如果是省报告的分析就取分省，如果是全国报告的分析就取全国
            worksheet = (Worksheet)workbook.Sheets["分省输出"];
            worksheetAllNet = (Worksheet)workbook.Sheets["全国输出"];
        }
        public void OpenRadarExcel()
        {
            this.eApp.Visible = true;
            this.eApp.UserControl = true;
            workbook = this.eApp.Application.Workbooks.Open(filePath + "Radar.xlsx", missing, true, missing, missing, missing, missing, missing, missing,
                true, missing, missing, missing, missing, missing);
        }
        public void changeAllNetSheet()
        {
            // All later calls to setCellValue, getRowNum, getColNum and setExcelHeader act on
            // whichever sheet is held in worksheet.
            worksheet = worksheetAllNet;
        }
        /// <summary>
        /// 获取sheet的个数
        /// </summary>
        /// <returns></returns>
        public int getSheetNum()
        {
            return workbook.Worksheets.Count;
        }
        /// <summary>
        /// 获取worksheet当前数据的行数
        /// </summary>
        /// <returns></returns>
        public int getRowNum()
        {
            // UsedRange covers only the block that holds data. If that block does not start at row
            // 1, this count is smaller than the last row number.
            return this.worksheet.UsedRange.Cells.Rows.Count;
        }
        /// <summary>
        /// 获取worksheet数据的列数
        /// </summary>
        /// <returns></returns>
        public int getColNum()
        {
            return this.worksheet.UsedRange.Cells.Columns.Count;
        }
        /// <summary>
        /// 获取sheet中指定单元格的值
        /// </summary>
        /// <param name="sheetNum"></param>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <returns></returns>
        public string getCellValue(int sheetNum, int rowNum, int colNum)
        {
            Range range=null;
            string str = "";
            try
            {
                // The sheet index is 1-based. Text returns the value as shown in the cell, with
                // its number format applied. Any failure, such as a bad index, yields an empty
                // string.
                range = workbook.Sheets[sheetNum].Cells[rowNum, colNum];
                str = range.Text.ToString();
            }
            catch (Exception e)
            {
                return str;
            }
            return str;

        }
        /// <summary>
        /// 获取sheet中指定单元格的值
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <returns></returns>
        public string getCellValue(string sheetName, int rowNum, int colNum)
        {
            Range range = null;
            string str = "";
            try
            {
                // A sheet name that does not exist lands in the catch and returns an empty string.
                // Callers cannot tell this apart from an empty cell.
                range = workbook.Sheets[sheetName].Cells[rowNum, colNum];
                str = range.Text.ToString();
            }
            catch (Exception e)
            {
                return str;
            }
            return str;

        }
        /// <summary>
        /// 设置sheet中指定单元格的值
        /// </summary>
        /// <param name="cellValue"></param>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        public void setCellValue(string cellValue, int rowNum, int colNum)//这些函数重复了
        {
            worksheet.Cells[rowNum, colNum] = cellValue;
        }
        public void setWorksheetCellValue(string sheetName, string cellValue, int rowNum, int colNum)//这些函数重复了
        {
            workbook.Sheets[sheetName].Cells[rowNum, colNum] = cellValue;
        }
        /// <summary>
        /// 插入报表头部
        /// </summary>
        /// <param name="content"></param>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <returns></returns>
        public string setExcelHeader(string[,] content, int rowNum, int colNum)
        {

            try
            {

                // The content array must be at least rowNum by colNum, because values are written
                // from A1 onward. The method returns null on success and a message on any failure.
                for (int i = 1; i <= rowNum; i++)
                {
                    for (int j = 1; j <= colNum; j++)
                    {
                        worksheet.Cells[i, j] = content[i - 1, j - 1];
                    }
                }
            }
            catch (Exception e)
            {
                return "插入表头出现异常，插入失败";
            }

            return null;
        }
        /// <summary>
        /// 设置反馈表的字体和单元格大小
        /// </summary>
        /// <param name="rowNum">写入的最后一行</param>
        /// <param name="colNum">列数</param>
        public void SetExcelStyleForFeedback(int rowNum, int colNum)
        {
            // Covers the block from A1 to the last row written and the last header column, so the
            // header rows and every data row get the same font and sizes.
            Range range = worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[rowNum, colNum]);
            range.Font.Name = "宋体";
            range.Font.Size = 11;
            range.ColumnWidth = 25;
            range.RowHeight = 20;
        }
        /// <summary>
        /// 雷达图
        /// </summary>
        /// <param name="row_radar"></param>
        /// <param name="province"></param>
        /// <returns></returns>
        public Chart RadarPic(DataRow[] row_radar, string province)
        {
            try
            {
                FileLog.WriteLog("RadarPic start");
                Microsoft.Office.Interop.Excel.Worksheet worksheet1 = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets["Radar"];



                for (int i = 0; i < row_radar.Length; i++)
                {
                    worksheet1.Cells[1, i + 2] = row_radar[i]["DimName"].ToString();
                    worksheet1.Cells[2, i + 2] = row_radar[i]["SCORE100"].ToString();
                    worksheet1.Cells[3, i + 2] = row_radar[i]["LASTSCORE100"].ToString();
                    worksheet1.Cells[4, i + 2] = row_radar[i]["AVGSCORE"].ToString();
                    worksheet1.Cells[5, i + 2] = row_radar[i]["MAXSCORE"].ToString();
                }


               


                // The chart width comes from radarIndicatorNum, not from the number of rows
                // written. If fewer rows are passed, the last columns keep whatever the sheet held
                // before.
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[5, 1 + radarIndicatorNum]);
                Microsoft.Office.Interop.Excel.ChartObject ct = (Microsoft.Office.Interop.Excel.ChartObject)worksheet1.ChartObjects("图表 1");
                Microsoft.Office.Interop.Excel.Chart ch = ct.Chart;
                ch.SetSourceData(range, Type.Missing);
                FileLog.WriteLog("RadarPic end");
                return ch;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public Chart RadarPic(DataRow[] row_radar, string province, string sheetName, bool isBusi, string chartName)
        {
            try
            {
                FileLog.WriteLog("RadarPic start");
                Microsoft.Office.Interop.Excel.Worksheet worksheet1 = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets[sheetName];


            

                for (int i = 0; i < row_radar.Length; i++)
                {
                    // For business rows the "四轮十维-" prefix is removed so the axis labels stay
                    // short.
                    worksheet1.Cells[1, i + 2] = isBusi ? row_radar[i]["BUSIName"].ToString().Replace("四轮十维-", "") : row_radar[i]["DimName"].ToString();
                    worksheet1.Cells[2, i + 2] = row_radar[i]["SCORE100"].ToString();
                    worksheet1.Cells[3, i + 2] = row_radar[i]["LASTSCORE100"].ToString();
                    worksheet1.Cells[4, i + 2] = row_radar[i]["AVGSCORE"].ToString();
                    worksheet1.Cells[5, i + 2] = row_radar[i]["MAXSCORE"].ToString();
                }
                // With xlRows, row 1 gives the category labels and rows 2 to 5 become the four
                // series. The width uses radarBusiNum or radarDimNum, depending on isBusi.
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[5, 1 + (isBusi ? radarBusiNum : radarDimNum)]);
                Microsoft.Office.Interop.Excel.ChartObject ct = (Microsoft.Office.Interop.Excel.ChartObject)worksheet1.ChartObjects(chartName);
                Microsoft.Office.Interop.Excel.Chart ch = ct.Chart;
                ch.SetSourceData(range, Microsoft.Office.Interop.Excel.XlRowCol.xlRows);
                FileLog.WriteLog("RadarPic end");
                return ch;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// 处理全国雷达图的数据
        /// </summary>
        /// <param name="tb_radar"></param>
        /// <returns></returns>
        public Chart RadarPicCountry(DataTable tb_radar)
        {
            try
            {
                FileLog.WriteLog("RadarPicCountry start");
                Worksheet worksheet1 = (Worksheet)workbook.Sheets["Radar_country"];


                for (int i = 0; i < tb_radar.Rows.Count; i++)
                {
                    worksheet1.Cells[1, i + 2] = tb_radar.Rows[i]["DimName"].ToString();
                    worksheet1.Cells[2, i + 2] = tb_radar.Rows[i]["AvgSCORE100"].ToString();
                    worksheet1.Cells[3, i + 2] = tb_radar.Rows[i]["LastAvgSCORE100"].ToString();
                }



                // Only two series, the current and the last average, are charted here, from rows 2
                // and 3.
                Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[3, 1 + radarIndicatorNum]);
                ChartObject ct = (ChartObject)worksheet1.ChartObjects("图表 2");
                Chart ch = ct.Chart;
                ch.SetSourceData(range, Type.Missing);
                ch.HasLegend = true;

                FileLog.WriteLog("RadarPicCountry end");
                return ch;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// 处理省的雷达图情况---这个在输出报表的时候就出现问题了，最终输入的时候将detail雷达图直接取基础的数据就可以了。
        /// </summary>
        /// <param name="row_radar"></param>
        /// <returns></returns>
        public Chart RadarPicCountry(DataRow[] row_radar)
        {
            try
            {
                FileLog.WriteLog("RadarPicCountry start");
                Worksheet worksheet1 = (Worksheet)workbook.Sheets["Radar_country"];

                for (int i = 0; i < row_radar.Length; i++)
                {
                    worksheet1.Cells[1, i + 2] = row_radar[i]["DimName"].ToString();
                    worksheet1.Cells[2, i + 2] = row_radar[i]["AvgSCORE100"].ToString();
                    worksheet1.Cells[3, i + 2] = row_radar[i]["LastAvgSCORE100"].ToString();
                }
               

                Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[3, 1 + radarIndicatorNum]);
                ChartObject ct = (ChartObject)worksheet1.ChartObjects("图表 2");
                Chart ch = ct.Chart;
                ch.SetSourceData(range, Type.Missing);
                ch.HasLegend = true;
                FileLog.WriteLog("RadarPicCountry end");
                return ch;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// 这边这个方法在汇总excel中查询表格的range，所以是将各打分情况的表格输出。
        /// </summary>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        public Chart RadarPicNew(int rowNum)
        {
            try
            {
                Worksheet worksheet1 = (Worksheet)workbook.Sheets["雷达图2"];
                // The chart name comes from the row number minus 28. For example, rowNum 30
                // selects "图表 2". A row whose chart does not exist on the sheet throws.
                string name = "图表 " + System.Convert.ToString(rowNum - 28);
                ChartObject ct1 = (ChartObject)worksheet1.ChartObjects(name);
                Chart ch1 = ct1.Chart;
                return ch1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Chart RadarPicAll()
        {
            try
            {
                Worksheet worksheet1 = (Worksheet)workbook.Sheets["雷达图"];
                int radarLen = 1 + radarIndicatorNum;

                #region 新的去掉空余数据代码
                for (int i = 2; i <= 1 + radarIndicatorNum; i++)
                {
                    // The header row above radarBeginARow is scanned, and the first blank label
                    // ends the series. For example, with radarIndicatorNum = 10 and a blank at i =
                    // 5, radarLen becomes 4, so only columns 2 to 4 (three indicators) are
                    // charted.
                    string s = Convert.ToString(worksheet.Cells[radarBeginARow - 1, radarBeginCol + i - 2].Text);

                    if (s == string.Empty)
                    {
                        //如果能力为空就修正当前长度
                        radarLen = i - 1;
                        break;
                    }
                }
                #endregion

                // The range is only a reference to the cells. Taking it before the cells below are
                // filled still gives the chart the new values.
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[3, radarLen]);

                #region 新的去掉空余数据代码
                // Column A of the two data rows is emptied, so no old text remains there as a
                // series label.
                worksheet1.Cells[2, 1] = "";
                worksheet1.Cells[3, 1] = "";
                // Row 1 receives the indicator names, and rows 2 and 3 receive the two rows of
                // scores that start at radarBeginARow. These are copied as displayed text, not raw
                // values.
                for (int i = 2; i <= radarLen; i++)
                {
                    worksheet1.Cells[1, i] = worksheet.Cells[radarBeginARow - 1, radarBeginCol + i - 2].Text.ToString();
                    worksheet1.Cells[2, i] = worksheet.Cells[radarBeginARow, radarBeginCol + i - 2].Text.ToString();
                    worksheet1.Cells[3, i] = worksheet.Cells[radarBeginARow + 1, radarBeginCol + i - 2].Text.ToString();
                }
                #endregion

                ChartObject ct1 = (ChartObject)worksheet1.ChartObjects("图表 2");
                Chart ch1 = ct1.Chart;
                ch1.SetSourceData(range, Type.Missing);
                ch1.ChartType = XlChartType.xlRadar;
                return ch1;
            }
            catch (Exception ex)
            {
                // Any failure here gives null instead of an exception, so callers must check the
                // result before exporting.
                return null;
            }


        }
        public void CloseExcel()
        {
           
            if (this.workbook != null)
            {
                // Passing false closes without saving, so all changes made through this helper are
                // discarded.
                this.workbook.Close(false, missing, missing);

            }
            if (this.eApp != null)
            {
                this.eApp.Quit();
            }

            this.worksheet = null;
            this.workbook = null;
            this.eApp = null;
            // The references are cleared before the collection so the COM wrappers can be released
            // and the Excel process can end.
            GC.Collect();

        }
        //关闭和退出excel
        public string SaveAndCloseExcel()
        {
            string message = null;
            if (this.workbook != null)
            {
                try
                {
                    // If SaveAs fails, Close is skipped but Quit is still attempted. A Quit
                    // failure replaces the save message, so only the last error is reported.
                    workbook.SaveAs(excelPath, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlNoChange, missing, missing, missing, missing, missing);
                    this.workbook.Close(missing, missing, missing);//此处一定要加Missing指定为缺省参数
                }
                catch (Exception e)
                {
                    message = "保存文件出现异常，文件保存失败";
                }

            }
            if (this.eApp != null)
            {
                try
                {
                    this.eApp.Quit();
                }
                catch (Exception e1)
                {
                    // Null is returned only when both the save and the quit succeed.
                    message = "eApp出现异常，程序进程关闭失败";
                }
            }
            //释放内存               
            this.worksheet = null;
            this.workbook = null;
            this.eApp = null;
            GC.Collect();
            return message;
           
        }
        //save as 一定要关闭文件，不然文件一直占用着导致无法删除
        public string SaveAsExcel(string filePath)
        {
            string message = null;
            if (this.workbook != null)
            {
                try
                {
                    // Whether or not saving succeeds, the instance is quit and dropped, so the
                    // saved file is not held open and can be moved or deleted.
                    workbook.SaveAs(filePath, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlNoChange, missing, missing, missing, missing, missing);//此处一定要加Missing指定为缺省参数
                    this.workbook.Close(missing, missing, missing);
                }
                catch (Exception e)
                {
                    message = "保存文件出现异常，文件保存失败";
                }

            }
            if (this.eApp != null)
            {
                try
                {
                    this.eApp.Quit();
                }
                catch (Exception e1)
                {
                    message = "eApp出现异常，程序进程关闭失败";
                }
            }
            //释放内存               
            this.worksheet = null;
            this.workbook = null;
            this.eApp = null;
            GC.Collect();
            return message;

        }

        public void ExportChart(string fileName, Chart chart)
        {
            // The export format follows the file name and the filter argument. Passing false
            // suppresses Excel's filter dialog.
            chart.Export(fileName, ".png", false);
        }

        /// <summary>
        /// 获取国内对标情况表格的数值
        /// </summary>
        /// <param name="bookmark"></param>
        /// <returns></returns>
        public string[,] getTable(string bookmark)
        {
            string[,] arrFigure = null;
            // Each bookmark reads a fixed block of the 全国输出 sheet, starting at column 1. For
            // example, 国内对标情况 reads rows 48 to 66 and seven columns. An unknown bookmark returns
            // null, and unreadable cells come back as empty strings.
            switch (bookmark)
            {
                case "国内对标情况":
                    arrFigure = new string[19, 7];
                    for (int i = 0; i < 19; i++)
                    {
                        for (int j = 0; j < 7; j++)
                        {
                            arrFigure[i, j] = getCellValue("全国输出", 48 + i, j + 1);

                        }
                    }
                    break;
                case "飞信":
                    arrFigure = new string[5, 5];
                    for (int i = 0; i < 5; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            arrFigure[i, j] = getCellValue("全国输出", 71 + i, j + 1);

                        }
                    }
                    break;
                case "咪咕视频":
                    arrFigure = new string[7, 6];
                    for (int i = 0; i < 7; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            arrFigure[i, j] = getCellValue("全国输出", 79 + i, j + 1);

                        }
                    }
                    break;
                case "MM商城":
                    arrFigure = new string[7, 6];
                    for (int i = 0; i < 7; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            arrFigure[i, j] = getCellValue("全国输出", 89 + i, j + 1);

                        }
                    }
                    break;
                case "咪咕音乐":
                    arrFigure = new string[7, 6];
                    for (int i = 0; i < 7; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            arrFigure[i, j] = getCellValue("全国输出", 99 + i, j + 1);
                        }
                    }
                    break;
            }

            return arrFigure;
        }

        /// <summary>
        /// 按编号获取指定sheet中的图表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public Chart getChart(string sheetName, int num)
        {
            try
            {
                Worksheet worksheet1 = (Worksheet)workbook.Sheets[sheetName];
                // Charts are found by their default name, so num 3 gives "图表 3". Renaming a chart
                // in the template breaks the lookup.
                string name = "图表 " + System.Convert.ToString(num);
                ChartObject ct1 = (ChartObject)worksheet1.ChartObjects(name);
                Chart ch1 = ct1.Chart;
                return ch1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 动态计算雷达图里覆盖质量、深度覆盖、网络容量、客户感知、终端能力、流量能力、资源配置、客户满意、客户价值和异网用户体验客户感知各个指标的取值
        /// </summary>
        /// <param name="row_radar"></param>
        /// <param name="chartName"></param>
        /// <param name="fieldCount"></param>
        /// <returns></returns>
        public Chart getChart_ForAuto(DataRow[] row_radar, string chartName, string fieldCount)
        {
            try
            {
                FileLog.WriteLog("getChart_ForAuto start");
                Microsoft.Office.Interop.Excel.Worksheet worksheet1 = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets[chartName];
                //将数据库查询出来的数据进行循环处理赋值

                int iRowLen = row_radar.Length;
                int iColLen = 0;
                if (iRowLen != 0)
                {
                    // The column count is taken from the first row only, and every row is expected
                    // to have the same number of fields.
                    iColLen = row_radar[0].ItemArray.Length;

                }
                for (int i = 0; i < iRowLen; i++)
                {
                    for (int j = 0; j < iColLen; j++)
                    {
                        worksheet1.Cells[i + 1, j + 1] = row_radar[i][j].ToString();
                    }
                }



                // An empty row array makes this Cells[0, 0], which Excel rejects, so the call
                // throws and the exception is rethrown.
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[iRowLen, iColLen]);
                Microsoft.Office.Interop.Excel.ChartObject ct1 = (Microsoft.Office.Interop.Excel.ChartObject)worksheet1.ChartObjects("图表 1");
                Microsoft.Office.Interop.Excel.Chart ch1 = ct1.Chart;
                ch1.SetSourceData(range, Type.Missing);
                // The title is the passed text followed by "方面指数".
                ch1.ChartTitle.Text = fieldCount + "方面指数";
                FileLog.WriteLog("getChart_ForAuto end");
                return ch1;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 动态计算全国的指数
        /// </summary>
        /// <param name="row_pillar"></param>
        /// <param name="sheetName"></param>
        /// <param name="chartName"></param>
        /// <returns></returns>
        public Chart getChart_ForCountry(DataRow[] row_pillar, string sheetName, string chartName)
        {
            try
            {
                FileLog.WriteLog("getChart_ForCountry start");
                Microsoft.Office.Interop.Excel.Worksheet worksheetOrignal = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets[sheetName];
                //将数据库查询出来的数据进行循环处理赋值

                int iRowLen = row_pillar.Length;
                int iColLen = 0;
                if (iRowLen != 0)
                {
                    iColLen = row_pillar[0].ItemArray.Length;

                }
                for (int i = 0; i < iRowLen; i++)
                {
                    for (int j = 0; j < iColLen; j++)
                    {
                        worksheetOrignal.Cells[i + 1, j + 1] = row_pillar[i][j].ToString();
                    }
                }

                // Each call adds a new worksheet after the source sheet and copies the data block
                // into it. The chart stays on the source sheet but its data now points at the new
                // sheet, so repeated calls keep adding sheets.
                Worksheet worksheet1 = workbook.Sheets.Add(Type.Missing, worksheetOrignal, Type.Missing, Type.Missing);
                //copy
                worksheetOrignal.Range[worksheetOrignal.Cells[1, 1], worksheetOrignal.Cells[iRowLen, iColLen]].Copy(worksheet1.Range[worksheet1.Cells[1, 1], worksheet1.Cells[iRowLen, iColLen]]);
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[iRowLen, iColLen]);
                Microsoft.Office.Interop.Excel.ChartObject ct1 = (Microsoft.Office.Interop.Excel.ChartObject)worksheetOrignal.ChartObjects(chartName);
                Microsoft.Office.Interop.Excel.Chart ch1 = ct1.Chart;
                ch1.SetSourceData(range, Type.Missing);

                FileLog.WriteLog("getChart_ForCountry end");
                return ch1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Chart getChart_ForCountry1(DataRow[] row_pillar, string sheetName, string chartName)
        {
            try
            {
                FileLog.WriteLog("getChart_ForCountry start");
                Microsoft.Office.Interop.Excel.Worksheet worksheetOrignal = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets[sheetName];
                //将数据库查询出来的数据从第二行开始循环处理赋值

                int iRowLen = row_pillar.Length;
                int iColLen = 0;
                if (iRowLen != 0)
                {
                    iColLen = row_pillar[0].ItemArray.Length;

                }
                for (int i = 0; i < iRowLen; i++)
                {
                    for (int j = 0; j < iColLen; j++)
                    {
                        // Data starts at row 2 so the template's header in row 1 is kept. That is
                        // why the copied and charted block is iRowLen + 1 rows tall.
                        worksheetOrignal.Cells[i + 2, j + 1] = row_pillar[i][j].ToString();
                    }
                }

                Worksheet worksheet1 = workbook.Sheets.Add(Type.Missing, worksheetOrignal, Type.Missing, Type.Missing);
                //copy
                worksheetOrignal.Range[worksheetOrignal.Cells[1, 1], worksheetOrignal.Cells[iRowLen + 1, iColLen]].Copy(worksheet1.Range[worksheet1.Cells[1, 1], worksheet1.Cells[iRowLen + 1, iColLen]]);
                Microsoft.Office.Interop.Excel.Range range = worksheet1.get_Range(worksheet1.Cells[1, 1], worksheet1.Cells[iRowLen + 1, iColLen]);
                Microsoft.Office.Interop.Excel.ChartObject ct1 = (Microsoft.Office.Interop.Excel.ChartObject)worksheetOrignal.ChartObjects(chartName);
                Microsoft.Office.Interop.Excel.Chart ch1 = ct1.Chart;
                ch1.SetSourceData(range, Type.Missing);

                FileLog.WriteLog("getChart_ForCountry end");
                return ch1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
