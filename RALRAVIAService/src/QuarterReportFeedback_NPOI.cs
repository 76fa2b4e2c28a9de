using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RALRAVIA.Utils;
using System.IO;
using DBHelper;
using System.ComponentModel;
using RALRAVIA.DataAccess;
using RALRAVIA.Model;


namespace RALRAVIA.Service
{
    /// <summary>
    /// Merges per-city feedback workbooks from one input folder into a single summary workbook
    /// built from a template. worksheet1 receives every data row of every file, and worksheet2
    /// receives one statistics row per city. Both sheets keep rows 0 and 1 for the title and
    /// header, so data starts at row 2.
    /// </summary>
    public class QuarterReportFeedback_NPOI
    {
        public QNPOIHelper excelTool;
        public string excelInputPath = "";
        public string excelOutPath = "";
        public string templateFileName = "";
        public string fileName = "";
        public string worksheet1 = string.Empty;
        public string worksheet2 = string.Empty;

        /// <summary>
        /// Maps each problem category name to an index from 0 to 4. The export methods read the
        /// categories back by these indices in a fixed order. The order here therefore decides
        /// which columns each category fills in worksheet2 and, in the second method, in the
        /// insert. Rows whose category is not a key here are copied but not counted.
        /// </summary>
        public Dictionary<string, int> problemCatOrder = new Dictionary<string, int>();
        public QuarterReportFeedback_NPOI(string excelOutPath, string excelInputPath, string templateFileName, string fileName)
        {
            this.excelOutPath = excelOutPath;
            this.excelInputPath = excelInputPath;
            this.templateFileName = templateFileName;
            this.fileName = fileName;

            problemCatOrder.Add("质量短板指标", 0);
            problemCatOrder.Add("质量短板维度", 1);
            problemCatOrder.Add("质量短板业务", 2);
            problemCatOrder.Add("质量劣化维度", 3);
            problemCatOrder.Add("质量劣化业务", 4);

            worksheet1 = "31省汇总";
            worksheet2 = "反馈情况统计";

            if (!Directory.Exists(excelOutPath))
            {
                Directory.CreateDirectory(excelOutPath);
            }
            // Only files are removed and subfolders stay. A read-only file would make File.Delete
            // throw, so its attributes are reset first.
            foreach (string item in Directory.GetFileSystemEntries(excelOutPath))
            {
                if (File.Exists(item))
                {
                    FileInfo file = new FileInfo(item);
                    if (file.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        file.Attributes = FileAttributes.Normal;
                    }
                    File.Delete(item);
                }
            }
            FileLog.WriteLog("QuarterReportFeedback_NPOI构造函数");
        }

        /// <summary>
        /// Null becomes an empty string. The result is meant to sit inside single quotes in the SQL
        /// text and is not a quoted literal by itself.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? "" : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Returns null on success, or the exception message on the first failure, in which case
        /// nothing is saved. A file whose city has no record for qid in TB_QREPORT_FeedbackCollect
        /// still has its rows copied to worksheet1, but it gets no row in worksheet2.
        /// </summary>
        public string ExportCollectExcel(string qid)
        {
            try
            {
                excelTool = new QNPOIHelper(templateFileName);
                excelTool.OpenExcel();
                int row1Num = 2, row2Num = 2;
                DirectoryInfo theFolder = new DirectoryInfo(excelInputPath);
                // A missing input folder is not an error. The template is saved with no data rows.
                if (Directory.Exists(excelInputPath))
                {
                    FileInfo[] fileInfo = theFolder.GetFiles("*.xlsx");
                    foreach (FileInfo nextFile in fileInfo)
                    {
                        // Paths are joined by plain concatenation, so excelInputPath and
                        // excelOutPath must end with a directory separator.
                        QNPOIHelper tempTool = new QNPOIHelper(excelInputPath + nextFile.Name);
                        tempTool.OpenExcel();
                        int rNum = tempTool.getRowNum(0);
                        int cNum = tempTool.getColNum(0);
                        // The city number and the starting category come from row 2, the first
                        // data row, so each input file is read as covering one city.
                        string City_No = tempTool.getCellValue(0, 2, 0);
                        string prodCat = tempTool.getCellValue(0, 2, 2);
                        string sheetName = tempTool.getCellValue(0, 0, 0);
                        int num = 0;
                        List<string> names = new List<string>();
                        Dictionary<int, int> others = new Dictionary<int, int>();
                        Dictionary<int, List<string>> othersNames = new Dictionary<int, List<string>>();
                        // Consecutive rows with the same category in column 2 form one group. When
                        // the category changes, the finished group's count and names are stored
                        // under its index. A category must appear in one unbroken run: a second
                        // run would add the same key again, Dictionary.Add would throw, and the
                        // whole export would fail.
                        for (int row = 2; row <= rNum; row++)
                        {
                            if (string.IsNullOrEmpty(tempTool.getCellValue(0, row, 0)))
                            {
                                // A blank last row still closes the open group. Blank rows
                                // elsewhere are skipped without closing it.
                                if (row == rNum && problemCatOrder.ContainsKey(prodCat))
                                {
                                    others.Add(problemCatOrder[prodCat], num);
                                    othersNames.Add(problemCatOrder[prodCat], names);
                                }
                            }
                            else
                            {
                                // The title comes from cell (0,0) of each file and is rewritten
                                // for every copied row, so the last file read sets it.
                                excelTool.setWorksheetCellValue(worksheet1, sheetName, 0, 0);
                                excelTool.setWorksheetTitleCellStyle(worksheet1, 0, 0, cNum - 1);
                                for (int col = 0; col < cNum; col++)
                                {
                                    excelTool.setWorksheetCellValue(worksheet1, tempTool.getCellValue(0, row, col), row1Num, col);
                                }
                                row1Num++;

                                string currProdCat = tempTool.getCellValue(0, row, 2);
                                // A non-blank column 3 marks the item as reported. Whitespace
                                // alone counts as not reported.
                                string isReported = tempTool.getCellValue(0, row, 3).Trim();
                                if (currProdCat != prodCat)
                                {
                                    if (problemCatOrder.ContainsKey(prodCat))
                                    {
                                        others.Add(problemCatOrder[prodCat], num);
                                        othersNames.Add(problemCatOrder[prodCat], names);
                                    }

                                    num = 0;
                                    prodCat = currProdCat;
                                    names = new List<string>();
                                }
                                {
                                    if (!string.IsNullOrEmpty(isReported))
                                    {
                                        num++;
                                        names.Add(tempTool.getCellValue(0, row, 1).Trim());
                                    }
                                }

                                // Closes the last group when the final row has data. Only one of
                                // this check and the blank-row check can fire for the same row.
                                if (row == rNum && problemCatOrder.ContainsKey(prodCat))
                                {
                                    others.Add(problemCatOrder[prodCat], num);
                                    othersNames.Add(problemCatOrder[prodCat], names);
                                }
                            }
                        }

                        string sql = "SELECT * FROM TB_QREPORT_FeedbackCollect WHERE CITY_NO='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(City_No ?? "") + "' AND QId='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(qid ?? "") + "'";
                        DataTable dt = MySqlHelpers.GetDataTable(sql);
                        int col2Num = 0;
                        // Each category fills four columns after the city: count, expected names,
                        // outstanding count and outstanding names. A category whose count is "0"
                        // keeps its count cell and leaves the other three empty, so later
                        // categories stay aligned and the row spans 21 columns.
                        if (dt.Rows.Count != 0)
                        {
                            int shortboard = 0;
                            excelTool.setWorksheetCellValue(worksheet2, City_No, row2Num, col2Num++);
                            string ShortboardIndNum = dt.Rows[0]["ShortboardIndNum"].ToString();
                            excelTool.setWorksheetCellValue(worksheet2, ShortboardIndNum, row2Num, col2Num++);
                            List<string> listReported = new List<string>();
                            List<string> listNotReported = new List<string>();
                            string NotReportedNames = "";
                            int upcoming = 0;
                            if (ShortboardIndNum != "0")
                            {
                                string ShortboardIndNames = dt.Rows[0]["ShortboardIndNames"].ToString();
                                // Expected names are split on the full-width comma and compared
                                // exactly with the trimmed column-1 names, so a name with
                                // different spacing counts as outstanding. Except also drops
                                // duplicates. Example: names "A，B，C" with A and C reported leaves
                                // "B".
                                string[] namesIND = ShortboardIndNames.Split('，');
                                listReported = othersNames.ContainsKey(shortboard) ? othersNames[shortboard] : new List<string>();
                                listNotReported = namesIND.ToList().Except(listReported).ToList();
                                NotReportedNames = string.Join("，", listNotReported.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, ShortboardIndNames, row2Num, col2Num++);
                                // The outstanding count is the stored count minus the reported
                                // rows of the group, not the length of the outstanding list.
                                // Example: a count of 3 with 2 reported rows gives 1, and with 4
                                // reported rows it gives -1.
                                upcoming = Convert.ToInt32(ShortboardIndNum) - (others.ContainsKey(shortboard) ? others[shortboard] : 0);
                                excelTool.setWorksheetCellValue(worksheet2, upcoming.ToString(), row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, NotReportedNames, row2Num, col2Num++);
                            }
                            else 
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                            }

                            //第二个分类
                            shortboard++;
                            // shortboard has just advanced to 1, the index of the second
                            // problemCatOrder entry. Each later block steps it once more to 2, 3
                            // and 4, in the same order.
                            string ShortboardDimNum = dt.Rows[0]["ShortboardDimNum"].ToString();
                            excelTool.setWorksheetCellValue(worksheet2, ShortboardDimNum, row2Num, col2Num++);
                            if (ShortboardDimNum != "0")
                            {
                                string ShortboardDimNames = dt.Rows[0]["ShortboardDimNames"].ToString();
                                string[] namesIND = ShortboardDimNames.Split('，');
                                listReported = othersNames.ContainsKey(shortboard) ? othersNames[shortboard] : new List<string>();
                                listNotReported = namesIND.ToList().Except(listReported).ToList();
                                NotReportedNames = string.Join("，", listNotReported.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, ShortboardDimNames, row2Num, col2Num++);
                                upcoming = Convert.ToInt32(ShortboardDimNum) - (others.ContainsKey(shortboard) ? others[shortboard] : 0);
                                excelTool.setWorksheetCellValue(worksheet2, upcoming.ToString(), row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, NotReportedNames, row2Num, col2Num++);
                            }
                            else
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                            }

                            //第三个分类
                            shortboard++;
                            string ShortboardBusiNum = dt.Rows[0]["ShortboardBusiNum"].ToString();
                            excelTool.setWorksheetCellValue(worksheet2, ShortboardBusiNum, row2Num, col2Num++);
                            if (ShortboardBusiNum != "0")
                            {
                                string ShortboardBusiNames = dt.Rows[0]["ShortboardBusiNames"].ToString();
                                string[] namesIND = ShortboardBusiNames.Split('，');
                                listReported = othersNames.ContainsKey(shortboard) ? othersNames[shortboard] : new List<string>();
                                listNotReported = namesIND.ToList().Except(listReported).ToList();
                                NotReportedNames = string.Join("，", listNotReported.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, ShortboardBusiNames, row2Num, col2Num++);
                                upcoming = Convert.ToInt32(ShortboardBusiNum) - (others.ContainsKey(shortboard) ? others[shortboard] : 0);
                                excelTool.setWorksheetCellValue(worksheet2, upcoming.ToString(), row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, NotReportedNames, row2Num, col2Num++);
                            }
                            else
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                            }                                
                                

                            //第四个分类
                            shortboard++;
                            string WorserDimNum = dt.Rows[0]["WorserDimNum"].ToString();
                            excelTool.setWorksheetCellValue(worksheet2, WorserDimNum, row2Num, col2Num++);
                            if (WorserDimNum != "0")
                            {
                                string WorserDimNames = dt.Rows[0]["WorserDimNames"].ToString();
                                string[] namesIND = WorserDimNames.Split('，');
                                listReported = othersNames.ContainsKey(shortboard) ? othersNames[shortboard] : new List<string>();
                                listNotReported = namesIND.ToList().Except(listReported).ToList();
                                NotReportedNames = string.Join("，", listNotReported.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, WorserDimNames, row2Num, col2Num++);
                                upcoming = Convert.ToInt32(WorserDimNum) - (others.ContainsKey(shortboard) ? others[shortboard] : 0);
                                excelTool.setWorksheetCellValue(worksheet2, upcoming.ToString(), row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, NotReportedNames, row2Num, col2Num++);
                            }
                            else
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                            }                             

                            //第五个分类
                            shortboard++;
                            string WorserBusiNum = dt.Rows[0]["WorserBusiNum"].ToString();
                            excelTool.setWorksheetCellValue(worksheet2, WorserBusiNum, row2Num, col2Num++);
                            if (WorserBusiNum != "0")
                            {
                                string WorserBusiNames = dt.Rows[0]["WorserBusiNames"].ToString();
                                string[] namesIND = WorserBusiNames.Split('，');
                                listReported = othersNames.ContainsKey(shortboard) ? othersNames[shortboard] : new List<string>();
                                listNotReported = namesIND.ToList().Except(listReported).ToList();
                                NotReportedNames = string.Join("，", listNotReported.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, WorserBusiNames, row2Num, col2Num++);
                                upcoming = Convert.ToInt32(WorserBusiNum) - (others.ContainsKey(shortboard) ? others[shortboard] : 0);
                                excelTool.setWorksheetCellValue(worksheet2, upcoming.ToString(), row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, NotReportedNames, row2Num, col2Num++);
                            }
                            else
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, col2Num++);
                            }

                            // The title is rewritten for each city with a record. col2Num - 1 is
                            // 20 here, so the title spans the 21 columns of the row.
                            excelTool.setWorksheetCellValue(worksheet2, sheetName, 0, 0);
                            excelTool.setWorksheetTitleCellStyle(worksheet2, 0, 0, col2Num - 1);
                            row2Num++;
                        }
                        tempTool.CloseExcel();
                    }
                }
                // Saved only after every input file has been read, so a failure on any file leaves
                // no output file.
                excelTool.SaveAsExcel(excelOutPath + fileName);
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }
                

            }
        }







        /// <summary>
        /// Rebuilds the stored feedback summary for qid from the input files alone, without reading
        /// expected names from the database. Counts are the reverse of ExportCollectExcel: the
        /// first pair per category holds all rows of the group, and the second pair holds only rows
        /// whose column 3 is blank. Returns null on success or the exception message.
        /// </summary>
        public string ExportCollectExcelWithoutTB(string qid)
        {
            try
            {
                // The delete below runs before anything else. If any later step fails, this delete
                // has already taken effect and the insert is never reached.
                BaseService sv = new BaseService();
                string sqlPort = "";
                //删除旧报告数据
                sv.RunSQL(sv.getSQL("Delete_APP_FeedbackCollect", qid));
                //获取此版本的ReportRid
                string reportRid = string.Empty;
                DataTable dtRid = sv.GetResult(sv.getSQL("Select_reportRid", qid));
                // reportRid stays empty unless exactly one row comes back.
                if (dtRid != null && dtRid.Rows.Count == 1)
                {
                    reportRid = dtRid.Rows[0]["RID"].ToString();
                }

                excelTool = new QNPOIHelper(templateFileName);
                excelTool.OpenExcel();

                int row1Num = 2, row2Num = 2;
                DirectoryInfo theFolder = new DirectoryInfo(excelInputPath);
                if (Directory.Exists(excelInputPath)) 
                {
                    FileInfo[] fileInfo = theFolder.GetFiles("*.xlsx");
                    foreach (FileInfo nextFile in fileInfo)
                    {
                        QNPOIHelper tempTool = new QNPOIHelper(excelInputPath + nextFile.Name);
                        tempTool.OpenExcel();
                        int rNum = tempTool.getRowNum(0);
                        int cNum = tempTool.getColNum(0);
                        string cityNo = tempTool.getCellValue(0, 2, 0);

                        // Each file adds one tuple: qid, reportRid and city, then four values per
                        // category (all-row count, their names, blank-feedback count, their
                        // names), 23 values in all. Example:
                        // ('q','r','c',2,'A，B',1,'B',0,'',0,'',...). The closing parenthesis is
                        // added after the category loop.
                        sqlPort += "('" + EscapeSqlText(qid) + "','" + EscapeSqlText(reportRid) + "','" + EscapeSqlText(cityNo) + "',";
                        string prodCat = tempTool.getCellValue(0, 2, 2);
                        

                        string sheetName = tempTool.getCellValue(0, 0, 0);
                        int rowNum = 0;
                        int repRowNum = 0;
                        List<string> names = new List<string>();
                        List<string> namesRep = new List<string>();
                        Dictionary<int, int> others = new Dictionary<int, int>();
                        Dictionary<int, List<string>> othersNames = new Dictionary<int, List<string>>();
                        Dictionary<int, int> othersRep = new Dictionary<int, int>();
                        Dictionary<int, List<string>> othersRepNames = new Dictionary<int, List<string>>();
                        // The four dictionaries are always added to together with the same key, so
                        // a key in othersRep is also in the other three. The same unbroken-run
                        // rule as in ExportCollectExcel applies.
                        for (int row = 2; row <= rNum; row++)
                        {
                            if (string.IsNullOrEmpty(tempTool.getCellValue(0, row, 0)))
                            {
                                if (row == rNum && problemCatOrder.ContainsKey(prodCat))
                                {
                                    others.Add(problemCatOrder[prodCat], rowNum);
                                    othersNames.Add(problemCatOrder[prodCat], names);
                                    othersRep.Add(problemCatOrder[prodCat], repRowNum);
                                    othersRepNames.Add(problemCatOrder[prodCat], namesRep);
                                }
                            }
                            else 
                            {
                                excelTool.setWorksheetCellValue(worksheet1, sheetName
                                    , 0, 0);
                                excelTool.setWorksheetTitleCellStyle(worksheet1, 0, 0, cNum - 1);
                                for (int col = 0; col < cNum; col++)
                                {
                                    excelTool.setWorksheetCellValue(worksheet1, tempTool.getCellValue(0, row, col),
                                        row1Num, col);
                                }
                                row1Num++;

                                string currProdCat = tempTool.getCellValue(0, row, 2);
                                string isReported = tempTool.getCellValue(0, row, 3).Trim();
                                if (currProdCat != prodCat)
                                {
                                    if (problemCatOrder.ContainsKey(prodCat))
                                    {
                                        others.Add(problemCatOrder[prodCat], rowNum);
                                        othersNames.Add(problemCatOrder[prodCat], names);
                                        othersRep.Add(problemCatOrder[prodCat], repRowNum);
                                        othersRepNames.Add(problemCatOrder[prodCat], namesRep);
                                    }

                                    rowNum = 0;
                                    repRowNum = 0;
                                    prodCat = currProdCat;
                                    names = new List<string>();
                                    namesRep = new List<string>();
                                }
                                // Every data row counts toward the all-row pair. Only rows with a
                                // blank column 3 count toward the other pair.
                                repRowNum++;
                                namesRep.Add(tempTool.getCellValue(0, row, 1).Trim());
                                if (string.IsNullOrEmpty(isReported))
                                {
                                    rowNum++;
                                    names.Add(tempTool.getCellValue(0, row, 1).Trim());
                                }

                                if (row == rNum && problemCatOrder.ContainsKey(prodCat))
                                {
                                    others.Add(problemCatOrder[prodCat], rowNum);
                                    othersNames.Add(problemCatOrder[prodCat], names);
                                    othersRep.Add(problemCatOrder[prodCat], repRowNum);
                                    othersRepNames.Add(problemCatOrder[prodCat], namesRep);
                                }
                            }
                        }

                        int row2Col = 0;
                        // Unlike ExportCollectExcel, every file gets a row in worksheet2, whether
                        // or not the database has a record for the city. The loop index below
                        // matches the problemCatOrder values, so the row is the city followed by
                        // four columns per category, 21 in all.
                        excelTool.setWorksheetCellValue(worksheet2, cityNo, row2Num, row2Col++);
                        //5个问题分类
                        for (int problemCat = 0; problemCat < 5; problemCat++) 
                        {
                            int curRepNum = 0;
                            int curRowNum = 0;
                            List<string> curRepNames = new List<string>();
                            List<string> curRowNames = new List<string>();
                            string curRepNamesString = "";
                            string curRowNamesString = "";
                            // A missing key leaves curRepNum at 0. That writes four empty cells,
                            // while the insert still receives 0 and empty names.
                            othersRep.TryGetValue(problemCat, out curRepNum);
                            if (curRepNum != 0)
                            {
                                othersRepNames.TryGetValue(problemCat, out curRepNames);
                                curRepNamesString = string.Join("，", curRepNames.ToArray());
                                excelTool.setWorksheetCellValue(worksheet2, curRepNum.ToString(), row2Num, row2Col++);
                                excelTool.setWorksheetCellValue(worksheet2, curRepNamesString, row2Num, row2Col++);
                                others.TryGetValue(problemCat, out curRowNum);
                                // A zero here means every row of the group has feedback. The
                                // worksheet leaves both cells empty, but the insert records 0.
                                if (curRowNum == 0)
                                {
                                    excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                                    excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                                }
                                else
                                {
                                    excelTool.setWorksheetCellValue(worksheet2, curRowNum.ToString(), row2Num, row2Col++);
                                    othersNames.TryGetValue(problemCat, out curRowNames);
                                    curRowNamesString = string.Join("，", curRowNames.ToArray());
                                    excelTool.setWorksheetCellValue(worksheet2, curRowNamesString, row2Num, row2Col++);
                                }
                            }
                            else
                            {
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                                excelTool.setWorksheetCellValue(worksheet2, "", row2Num, row2Col++);
                            }
                          
                            // Counts are written unquoted as integers. Name lists are escaped and
                            // quoted.
                            sqlPort += curRepNum + ",'" + EscapeSqlText(curRepNamesString) + "'," + curRowNum + ",'" + EscapeSqlText(curRowNamesString) + "',";
                        }
                        // Replaces the comma after the last category with the tuple's closing
                        // parenthesis, plus a comma that separates it from the next file's tuple.
                        sqlPort = WordOutputUtil.DeleteLastCharacter(sqlPort) + "),";

                        excelTool.setWorksheetCellValue(worksheet2, sheetName, 0, 0);
                        excelTool.setWorksheetTitleCellStyle(worksheet2, 0, 0, row2Col - 1);
                        row2Num++;
                        tempTool.CloseExcel();
                    }
                }
                // Drops the comma after the last tuple. With no input files, sqlPort is empty when
                // the insert runs.
                sqlPort = WordOutputUtil.DeleteLastCharacter(sqlPort);
                sv.RunSQL(sv.getSQL("Insert_APP_FeedbackCollect", sqlPort));

                // Saved only after the insert has run, so a failed insert leaves no output
                // workbook.
                excelTool.SaveAsExcel(excelOutPath + fileName);
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }
                
            }
        }
    }
}
