/*
 * Turns database scores for one report period into Word reports and Excel feedback sheets, and
 * turns rows of Excel workbooks into SQL VALUES tuple lists. The constructor passes both output
 * folders to ClearDirectory, copies layout numbers from SystemSettings and derives the period
 * numeral from month. ExportAllWord then produces one province volume, the national volume, or
 * every province followed by the national volume. A province volume runs BaseService queries,
 * fills string grids for WordHelper and collects shortfall lists that GenerateFeedbackExcel writes
 * through the shared excelTool field, which ExportAllWord closes at the end. The national volume
 * calls AppDataMake, which rewrites one table's rows for the report id from a template workbook.
 */
using Microsoft.Office.Interop.Word;
using RALRAVIA.DataAccess;
using RALRAVIA.Utils;
using static RALRAVIA.Service.WordOutputUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;


namespace RALRAVIA.Service
{
    /// <summary>
    /// One instance serves one report period and one ranking style. year, month, type and
    /// dataOriginType are set only in the constructor. The two detail dictionaries are only ever
    /// added to, so a second ImportExternalData on the same instance meets keys that are already
    /// present.
    /// </summary>
    public class AprilReport
    {

        /// <summary>
        /// Excel writer shared between methods. GenerateFeedbackExcel assigns a new instance for
        /// every province file. The catch blocks of ExportWord and ExportWord_Country, and the
        /// finally block of ExportAllWord, close whichever instance the field holds at that moment.
        /// </summary>
        public QExcelHelper excelTool;

        /// <summary>
        /// Excel reader reused by ImportExternalData and AppDataMake. Each of them assigns a fresh
        /// instance and closes it in its own finally block when a workbook was opened, so
        /// afterwards the field may still reference a closed reader.
        /// </summary>
        public QNPOIHelper excelNPOITool;

        public string excelPath = "";
        /// <summary>
        /// Layout numbers copied once in the constructor from a SystemSettings object after
        /// loadIndicators. The methods in this class read these copies but never change them.
        /// </summary>
        public int excelBeginRow;
        public int excelBeginCol;
        public int provinceBeginRow;
        public int numberOfNetIndicator;
        public int radarBeginARow;
        public int radarBeginPRow;
        public int radarBeginCol;
        public int radarNumOfNetIndicator;
        public int tableColNum;
        public int tableBeginRow;
        public int tableBeginCol;
        public int appendixTableRowNum;
        public int appendixTableColNum;

        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();

        /// <summary>
        /// Report period. month picks the period numeral stored in quarter. year and month together
        /// form the YEAR text in GetMajorEventInsertSql, and both appear in cover and narrative
        /// text.
        /// </summary>
        private int year;
        private int month;

        public string wordOutPath = "";
        public string excelTempPath = "";
        public string externalDataPath = "";//导入的外部数据表excel路径
        public string radarPath = "";

        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;

        /// <summary>
        /// Besides the file-name prefix, this value decides dataOriginTxt. In GenerateBusiDimTable
        /// it also decides whether rank columns are blanked (value 1) and whether certain
        /// dimensions are shown as dashes (any other value).
        /// </summary>
        private int dataOriginType = 1;// 1共享 2省内
        private string dataOriginTxt = "总部数据";
        /// <summary>
        /// Value 1 turns ranks into text through ORDER_REL and Rank_Disc; value 2 writes the raw
        /// rank numbers. The value also picks the relative or absolute suffix of the Word file
        /// name.
        /// </summary>
        private int type = 1;// 1相对 2绝对
        /// <summary>
        /// Chinese numeral of the period, taken from BimonthlyNameMapping in the constructor. It is
        /// embedded in titles, the page header, narrative sentences and the feedback file name.
        /// </summary>
        private string quarter = "";
        /// <summary>
        /// Ten coverage codes in a fixed order, with each pair added Lt code first. SQL calls pass
        /// them by position: the eight-code form uses indices 0 to 7, and FourField2 uses 0 to 9.
        /// Reordering the Add calls therefore changes which codes each query receives.
        /// </summary>
        private List<string> lSatiSDIIds = new List<string>();
        /// <summary>
        /// Codes checked with Contains in GetCompINInsertSql. For these codes the lower competitor
        /// value is chosen, and the stored values become differences from the own value instead of
        /// raw readings.
        /// </summary>
        private List<string> lSatiSDIIds1 = new List<string>();
        private List<string> lBusiOrder = new List<string>();
        public DataTable tablelist_All;
        /// <summary>
        /// Filled by ImportExternalData, this one from Sheet2 and the next from Sheet1. Each is
        /// keyed by the first cell of each non-empty row, and each value is the whole row read cell
        /// by cell, starting with the key itself.
        /// </summary>
        private Dictionary<string, List<string>> DIndCompleteDetail = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> DPersonManageDetail = new Dictionary<string, List<string>>();
        /// <summary>
        /// Indexed by month / 2 - 1 with integer division. Months 2 and 3 give the first entry;
        /// months 12 and 13 give the sixth. Any month below 2 or above 13 falls outside the six
        /// entries.
        /// </summary>
        private string[] BimonthlyNameMapping = new string[] { "一", "二", "三", "四", "五", "六" };

        // 专题指标
        private const string specialSDIId = "B01D07I02300";
        // 四网覆盖缺失指标
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200";
        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100";
        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400";
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300";
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600";
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500";
        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200";
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100";
        /// <summary>
        /// Unlike the first four pairs, this pair declares its Dx code before its Lt code. The list
        /// still receives the Lt code first, so positions 8 and 9 hold this pair's Lt code and then
        /// its Dx code.
        /// </summary>
        private const string OverDx4GNetSatiSDIId4 = "B05D05S008I00100";
        private const string OverLt4GNetSatiSDIId4 = "B05D05S008I00200";
        // 网内用户体验指标
        private const string NetSatiSDIId = "B05D02S002I00200";
        private const string NetSatiSDIId1 = "B05D02S002I00300";
        private const string NetSatiSDIId2 = "B05D02S002I00400";
        private const string NetSatiSDIId3 = "B05D02S002I00400";

        /// <summary>
        /// Removed with Replace from business names before they appear in tables, feedback rows and
        /// narrative text. A name without the prefix passes through unchanged.
        /// </summary>
        private const string busiNamePrefix = "四轮十维-";
        // 存在区间法指标参评在基准值之下的三级维度编码
        private const string QuJianFaSDIId0 = "B05D06S010I00500";
        /// <summary>
        /// These five codes are passed only in FourField2's NotIndStandard call, after the ten
        /// coverage codes and the filter value.
        /// </summary>
        private const string QuJianFaSDIId1 = "B05D06S018I00900";
        private const string QuJianFaSDIId2 = "B05D09S025I00100";
        private const string QuJianFaSDIId3 = "B06D09S038I00300";
        private const string QuJianFaSDIId4 = "B06D09S043I00100";

        /// <summary>
        /// Passed unchanged as an argument to the worserInds, betterInds, NotIndStandard,
        /// IndRankBedNew and IndRankWorse SQL templates.
        /// </summary>
        private const string specialFilterOfInd107 = "0.00";

        /// <summary>
        /// Stores paths and period settings and calls ClearDirectory on the Word output and Excel
        /// temp folders. It then fills the code lists and copies the layout numbers from
        /// SystemSettings.
        /// </summary>
        public AprilReport(string wordOutPath, string excelTempPath, string externalDataPath, string radarPath, int year, int month, int type, int dataOriginType, fontStyle DocFontStyle, fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle, fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.excelTempPath = excelTempPath;
            this.externalDataPath = externalDataPath;
            // The folders go through ClearDirectory here, at construction time. A later
            // ExportAllWord call on the same instance writes into the same folders without passing
            // them through it again.
            ClearDirectory(wordOutPath);
            ClearDirectory(excelTempPath);
            this.radarPath = radarPath;
            this.year = year;
            this.month = month;
            this.type = type;
            this.dataOriginType = dataOriginType;
            // Worked example: month 8 gives 8 / 2 - 1 = 3, the fourth numeral, and month 9 also
            // gives 3. Month 1 gives -1 and month 14 gives 6; both fall outside the array, so the
            // constructor throws IndexOutOfRangeException for them.
            this.quarter = BimonthlyNameMapping[this.month / 2 - 1];
            // Only dataOriginType 1 selects the combined-source wording. Every other value,
            // including 2, gets the headquarters-only wording, which replaces the field's initial
            // text.
            this.dataOriginTxt = dataOriginType == 1 ? "总部及省报数据" : "总部数据";

            lSatiSDIIds.Add(OverLt4GNetSatiSDIId);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId3);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId3);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId4);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId4);

            lSatiSDIIds1.Add(NetSatiSDIId);
            lSatiSDIIds1.Add(NetSatiSDIId1);
            lSatiSDIIds1.Add(NetSatiSDIId2);
            lSatiSDIIds1.Add(NetSatiSDIId3);


            lBusiOrder.Add("B05");
            lBusiOrder.Add("B06");
            lBusiOrder.Add("B07");
            lBusiOrder.Add("B08");

            // loadIndicators must run first, because the layout numbers are read from the settings
            // object immediately afterwards.
            SystemSettings tableSettings = new SystemSettings();
            tableSettings.loadIndicators();
            FileLog.WriteLog("loadIndicators");
            this.excelBeginRow = tableSettings.excelBeginRow;
            this.excelBeginCol = tableSettings.excelBeginCol;
            this.provinceBeginRow = tableSettings.provinceBeginRow;
            this.numberOfNetIndicator = tableSettings.numberOfNetIndicator;
            this.radarBeginARow = tableSettings.radarBeginARow;
            this.radarBeginPRow = tableSettings.radarBeginPRow;
            this.radarBeginCol = tableSettings.radarBeginCol;
            this.radarNumOfNetIndicator = tableSettings.radarNumOfNetIndicator;
            this.tableColNum = tableSettings.tableColNum;
            this.tableBeginRow = tableSettings.tableBeginRow;
            this.tableBeginCol = tableSettings.tableBeginCol;
            this.appendixTableRowNum = tableSettings.appendixTableRowNum;
            this.appendixTableColNum = tableSettings.appendixTableColNum;


            this.DocFontStyle = DocFontStyle;
            this.FirstLevelFontStyle = FirstLevelFontStyle;
            this.SecondLevelFontStyle = SecondLevelFontStyle;
            this.ThirdLevelFontStyle = ThirdLevelFontStyle;
            this.ForthLevelFontStyle = ForthLevelFontStyle;
            this.FifthLevelFontStyle = FifthLevelFontStyle;
            this.ParagraphLevelFontStyle = ParagraphLevelFontStyle;

            FileLog.WriteLog("QuarterReport构造函数");
        }


        /// <summary>
        /// Entry point. It returns null on success and the exception message on failure instead of
        /// throwing. The value 全部 produces every province volume plus the national volume with
        /// isAll set, so a failing province goes to the error text file and the loop continues. A
        /// single province, or 全网, runs with isAll false, so its exception surfaces here as the
        /// returned message.
        /// </summary>
        public string ExportAllWord(string rid, string export_province, QRPart1 qrPart1, string qid)
        {
            try
            {
                // External sheets are loaded for a single province and for 全部, and skipped only
                // when the national volume alone is requested. ImportExternalData swallows its own
                // errors, so a missing file does not stop the export.
                if (export_province != "全网")
                {
                    ImportExternalData();
                }
                if (export_province == "全部")
                {
                    // Enum.GetNames returns the Constant.Province names in the order of their
                    // underlying values. The two aggregate names are skipped so that only real
                    // provinces get a volume; the national volume is generated once, after the
                    // loop.
                    foreach (string province in Enum.GetNames(typeof(Constant.Province)))
                    {
                        if (province == "全部" || province == "全网")
                        {
                            continue;
                        }
                        ExportWord(province, this.type, rid, qrPart1, qid, true);
                    }
                    // 生成汇总分册
                    ExportWord_Country("全网", this.type, rid, qrPart1, qid, true);
                }
                else if (export_province == "全网")
                {
                    ExportWord_Country("全网", this.type, rid, qrPart1, qid, false);
                }
                else
                {
                    ExportWord(export_province, this.type, rid, qrPart1, qid, false);
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                // Runs on success and on failure alike. It closes the Excel helper last stored in
                // excelTool, if there is one and its workbook is still set.
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();//关闭Excel
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the external workbook into the two detail dictionaries. Every exception is caught
        /// and ignored, so a missing file, a missing sheet or a duplicate key leaves the
        /// dictionaries partly filled and the export continues without notice.
        /// </summary>
        private void ImportExternalData()
        {
            try
            {
                excelNPOITool = new QNPOIHelper(externalDataPath);
                excelNPOITool.OpenExcel();
                string sheetName = "Sheet1";
                ReadSheetDataToContainer(excelNPOITool, sheetName, DPersonManageDetail);
                sheetName = "Sheet2";
                // Sheet1 fills DPersonManageDetail before Sheet2 fills DIndCompleteDetail. If
                // reading Sheet1 throws, Sheet2 is never read.
                ReadSheetDataToContainer(excelNPOITool, sheetName, DIndCompleteDetail);

            }
            catch (Exception)
            {
            }
            finally
            {
                if (excelNPOITool != null && excelNPOITool.workbook != null)
                {
                    excelNPOITool.CloseExcel();//关闭Excel
                }
            }
        }

        /// <summary>
        /// Copies rows 1 through rowNum of a sheet into container. Row 0 is skipped as the header,
        /// as is any row whose first cell is empty. Each stored list holds colNum cells starting at
        /// column 0, so the key appears again as element 0.
        /// </summary>
        private void ReadSheetDataToContainer(QNPOIHelper excelNPOITool, string sheetName, Dictionary<string, List<string>> container)
        {
            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            for (int i = 1; i <= rowNum; i++) // 去掉表头
            {
                string key = excelNPOITool.getCellValue(sheetName, i, 0);
                List<string> everyRow = new List<string>();
                if (!string.IsNullOrEmpty(key)) // 不是空行
                {
                    for (int j = 0; j < colNum; j++)
                    {
                        everyRow.Add(excelNPOITool.getCellValue(sheetName, i, j));
                    }
                    // Dictionary.Add throws ArgumentException when two rows share the same first
                    // cell. That exception ends reading of the current sheet and of the next one,
                    // because the caller's catch encloses both calls.
                    container.Add(key, everyRow);
                }
            }
        }

        /// <summary>
        /// Makes a value fit inside single-quoted SQL text by doubling backslashes and single
        /// quotes, so it's becomes it''s and a\b becomes a\\b. A null input is returned as null,
        /// which string concatenation turns into empty text between the quotes.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Builds one province volume in this order: cover page, header, the first chapter heading,
        /// the indicator detail table of the second chapter, the feedback workbook, then page
        /// numbers and table of contents, and finally saves. On failure the document is closed
        /// unsaved, and the exception is either logged to a dated text file (isAll) or rethrown.
        /// </summary>
        private void ExportWord(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            BaseService service = new BaseService();
            WordHelper wordHelper = null;
            try
            {
                FileLog.WriteLog("ExportWord");
                string dataOrigin = dataOriginType == 1 ? "集团+省报数据-" : "集团数据-";
                // The file name combines the data-origin prefix, the province and a relative or
                // absolute suffix. Each province can therefore have four distinct files, one for
                // each combination of dataOriginType and type.
                string filename = dataOrigin + "中国移动四轮十维网络质量评估报告-"+ province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx";
                string sFilePath = this.wordOutPath + "\\" + filename;

                FileLog.WriteLog("WordHelper");
                wordHelper = new WordHelper(sFilePath);

                // The file must exist or be opened before anything is inserted, because every
                // WordHelper call below writes into the document this step provides.
                wordHelper.buildWordFile();//生成或打开Word文件
                FileLog.WriteLog("buildWordFile");
                wordHelper.setLineSpacing(WdLineSpacing.wdLineSpace1pt5);// 1.5倍

                #region 【封页部分】

                //1. 空行
                string emptyline = "\n\n\n\n\n\n\n";
                // The cover uses empty lines in a fixed font at 10.5 points to push the titles
                // down the page. This font size is passed directly and does not come from
                // DocFontStyle.
                wordHelper.InsertTitle(emptyline, WdColor.wdColorAutomatic, "宋体", this.DocFontStyle.Underline, this.DocFontStyle.Delline, this.DocFontStyle.Font_Bold, this.DocFontStyle.Font_italic, 10.5f, 6, false);

                //2. 二号标题
                string baseStr = "velridor";
                wordHelper.InsertTitle(baseStr, WdColor.wdColorAutomatic, this.DocFontStyle.Font, this.DocFontStyle.Underline, this.DocFontStyle.Delline, this.DocFontStyle.Font_Bold, this.DocFontStyle.Font_italic, 36f, 6, true);
                baseStr = "四轮十维网络质量评估报告" + "\n（" + province + "册）";
                wordHelper.InsertTitle(baseStr, WdColor.wdColorAutomatic, this.DocFontStyle.Font, this.DocFontStyle.Underline, this.DocFontStyle.Delline, this.DocFontStyle.Font_Bold, this.DocFontStyle.Font_italic, 36f, 6, true);
                //3. 空行
                emptyline = "\n\n\n\n\n\n\n\n\n";
                wordHelper.InsertTitle(emptyline, WdColor.wdColorAutomatic, "宋体", this.DocFontStyle.Underline, this.DocFontStyle.Delline, this.DocFontStyle.Font_Bold, this.DocFontStyle.Font_italic, 10.5f, 6, false);

                //二号标题
                string middel = year + "年第" + quarter + "期";
                // The period line uses the same quarter numeral as the header and the feedback
                // file name; for month 8 it ends with 第四期.
                wordHelper.InsertTitle(middel, WdColor.wdColorAutomatic, this.DocFontStyle.Font, this.DocFontStyle.Underline, this.DocFontStyle.Delline, this.DocFontStyle.Font_Bold, this.DocFontStyle.Font_italic, 22f, 6, true);

                // The second break leaves a page after the cover. GoToPage(2) and AddContent use
                // that page later for the table of contents, once all body text exists.
                wordHelper.InsertBreakNextPage();
                wordHelper.InsertBreakNextPage();



                #endregion

                string city_title = " 中国移动四轮十维网络质量评估报告-"+ province + "册-第" + quarter + "期" + "\n";
                wordHelper.ExportHeaderFooter(city_title, true, "", true);

                FileLog.WriteLog("第一部分输出" + province);

                // Index into Constant.BeforeTitleStr for top-level chapter numbering. It is
                // incremented after the first chapter title, so the second chapter gets the next
                // prefix.
                int i = 0;
                #region 一、总体情况
                wordHelper.InsertTitle(Constant.BeforeTitleStr[i] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);
                i++;
                #region 总体评估结果
                wordHelper.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                var str = new System.Text.StringBuilder();
                DataTable dt_dimscore = null;
                DataTable dt_buiscore = null;
                //各维度质量评估
                dt_dimscore = service.GetResult(service.getSQL("Select_DimScore_ByRid", province, rid));
                //各业务得分
                dt_buiscore = service.GetResult(service.getSQL("Select_BusiScore_ByRid", province, rid));
                service.GetResult(service.getSQL("Select_Busi_DimScore_ByRid", province, rid));
                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                dt_dimscore.Select(" SDimID<>'0000'");
                FileLog.WriteLog("各维度质量评估雷达图留空调用结束");

                // 四轮各维度状况表格
                //筛选出含有四轮业务指标的Indicator，排除汇总指标等，保证包含Last_Score信息
                string indWhere = " WHERE T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO = '" + EscapeSqlValue(province) + "' AND T1.QId= '" + EscapeSqlValue(qid) + "' AND T1.NOP_NUMBER <> '' ORDER BY T1.CITY_NO, T1.SDimID, T1.SDIId";
                DataTable AllIndicatorByBusi = service.GetDataTableToIDWhere("Select_QR_Rid_CityNo", indWhere);
                // For each indicator, two more queries run, with 2 and 3 as the competitor
                // argument. The first IData of each result overwrites iDataLT or iDataDX in place;
                // an empty result leaves the column as the main query returned it. The query count
                // grows as 1 + 2 × indicators.
                for (int i1 = 0; i1 < AllIndicatorByBusi.Rows.Count; i1++)
                {
                    DataTable LTdata = service.GetResult(service.getSQL("Select_CompeteData", AllIndicatorByBusi.Rows[i1]["sdiid"].ToString(), 2, rid, province));
                    if (LTdata.Rows.Count != 0)
                    {
                        AllIndicatorByBusi.Rows[i1]["iDataLT"] = LTdata.Rows[0]["IData"].ToString();
                    }
                    DataTable DXdata = service.GetResult(service.getSQL("Select_CompeteData", AllIndicatorByBusi.Rows[i1]["sdiid"].ToString(), 3, rid, province));
                    if (DXdata.Rows.Count != 0)
                    {
                        AllIndicatorByBusi.Rows[i1]["iDataDX"] = DXdata.Rows[0]["IData"].ToString();
                    }
                }

                dt_buiscore.Select("SBUSIID = '0000'");
                FileLog.WriteLog("四轮各维度状况表格调用开始");
                str.Clear();
                FileLog.WriteLog("四轮各维度状况表格调用结束");

                wordHelper.InsertBreakNextPage();
                #endregion
                #endregion
                FileLog.WriteLog("第二部分输出开始：" + province);
                #region 二、中国移动网络及业务质量指标分析
                string LastRid = string.Empty;
                string getLastRid = string.Empty;
                getLastRid = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + EscapeSqlValue(rid) + "'";
                // Rows[0] requires a TB_REPORT row for rid. Without one the indexer throws, and
                // the province fails before its second chapter is written.
                LastRid = DBHelper.MySqlHelpers.GetDataTable(getLastRid).Rows[0][0].ToString();
                wordHelper.InsertTitle(Constant.BeforeTitleStr[i] + " 中国移动网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                // An empty filter returns every row, sorted by SDimID then SDIId. The loop edits
                // these DataRow objects, so the changes also land in AllIndicatorByBusi, which the
                // feedback filters read later.
                DataRow[] row_indscore = AllIndicatorByBusi.Select("", "SDimID, SDIId");
                // Two header rows plus one row per indicator, in 11 columns; 30 indicators give a
                // 32 × 11 grid. Cells that are never assigned stay null.
                int rowNum = row_indscore.Length + 2;
                int colNum = 11;
                string[,] table_ind = null;
                table_ind = new string[rowNum, colNum];
                // Row 0 holds the group headings, with blank cells after 指标值 and 指标排名 for the
                // columns those headings span. Row 1 names the value and rank columns beneath
                // them.
                table_ind[0, 0] = "四轮驱动";
                table_ind[0, 1] = "维度";
                table_ind[0, 2] = "指标";
                table_ind[0, 3] = "指标值";
                table_ind[0, 4] = "";
                table_ind[0, 5] = "";
                table_ind[0, 6] = "";
                table_ind[0, 7] = "";
                table_ind[0, 8] = "";
                table_ind[0, 9] = "指标排名";
                table_ind[0, 10] = "";
                table_ind[1, 0] = "";
                table_ind[1, 1] = "";
                table_ind[1, 2] = "";
                table_ind[1, 3] = "本期";
                table_ind[1, 4] = "全国";
                table_ind[1, 5] = "最优";
                table_ind[1, 6] = "最差";
                table_ind[1, 7] = "上期";
                table_ind[1, 8] = "变化";
                table_ind[1, 9] = "本期";
                table_ind[1, 10] = "上期";

                for (int irowInd = 0; irowInd < rowNum - 2; irowInd++)
                {
                    // A skipped indicator leaves its grid row as nulls, because the output row
                    // index is tied to the loop counter rather than to a separate counter.
                    if (row_indscore[irowInd]["noP_NUMBER"].ToString().Equals(""))
                    {
                        continue;
                    }
                    //指标排名RANK
                    if (type == 2)
                    {
                        row_indscore[irowInd]["ORDER_REL"] = row_indscore[irowInd]["rank"].ToString();
                        if (!(row_indscore[irowInd]["lasT_RANK"].ToString().Equals("0")))
                        {
                            row_indscore[irowInd]["LAST_ORDER_REL"] = row_indscore[irowInd]["lasT_RANK"].ToString();
                        }
                    }
                    if (type == 1)
                    {
                        // Int32.Parse throws FormatException on an empty or non-numeric prO_NUM or
                        // rank, which ends the whole province volume. A rank of 0 is written as
                        // empty text instead of calling ORDER_REL.
                        int pro_num = Int32.Parse(row_indscore[irowInd]["prO_NUM"].ToString());
                        int rank = Int32.Parse(row_indscore[irowInd]["rank"].ToString());
                        string orderRel = rank == 0 ? "" : ORDER_REL(pro_num, rank);
                        row_indscore[irowInd]["ORDER_REL"] = orderRel;
                        // The previous-period text is computed only when LAST_PRO_NUM is present.
                        // Otherwise LAST_ORDER_REL keeps whatever the query returned.
                        if (!row_indscore[irowInd]["LAST_PRO_NUM"].ToString().Equals(string.Empty))
                        {
                            int last_pro_num = Int32.Parse(row_indscore[irowInd]["LAST_PRO_NUM"].ToString());
                            int last_rank = Int32.Parse(row_indscore[irowInd]["lasT_RANK"].ToString());
                            string lastOrderRel = last_rank == 0 ? "" : ORDER_REL(last_pro_num, last_rank);
                            row_indscore[irowInd]["LAST_ORDER_REL"] = lastOrderRel;
                        }
                    }

                    if (!row_indscore[irowInd]["lasT_RANK"].ToString().Equals("0") && !row_indscore[irowInd]["rank"].ToString().Equals("0"))
                    {
                        int orderInt = Convert.ToInt16(row_indscore[irowInd]["rank"].ToString());
                        int lastOrderInt = Convert.ToInt16(row_indscore[irowInd]["lasT_RANK"].ToString());
                    }

                    //指标变动情况
                    string INDEX_CHANGE = string.Empty;
                    string notUpdateSql = service.getSQL("notUpdateInd", LastRid, rid, row_indscore[irowInd]["SDIId"].ToString());
                    DataTable notUpdateInd = service.GetResult(notUpdateSql);
                    if (notUpdateInd.Rows.Count == 0
                        || notUpdateInd.Rows[0]["NOP_NUMBER"].ToString() != notUpdateInd.Rows[0]["LAST_NOP_NUMBER"].ToString()
                        || notUpdateInd.Rows[0]["SOURCENAME"].ToString() != notUpdateInd.Rows[0]["LAST_SOURCENAME"].ToString())
                    {
                        string ORDER_CHANGE = row_indscore[irowInd]["ORDER_CHANGE"].ToString();
                    }
                    // The change is computed only when both the current and previous values are
                    // non-empty and pass IsNumber. Each value goes through HandleDecimal before
                    // subtracting, so the difference uses the formatted values: if they come out
                    // as 98.46 and 97.20, the change is about 1.26. Otherwise the change cell
                    // receives HandleDecimal of an empty string.
                    if (!row_indscore[irowInd]["lasT_SCORE"].ToString().Equals(string.Empty) &&
                        !row_indscore[irowInd]["iData"].ToString().Equals(string.Empty) &&
                        IsNumber(row_indscore[irowInd]["iData"].ToString()) &&
                        IsNumber(row_indscore[irowInd]["lasT_SCORE"].ToString()))
                    {
                        INDEX_CHANGE = Convert.ToString(Convert.ToDouble(HandleDecimal(row_indscore[irowInd]["iData"].ToString())) - Convert.ToDouble(HandleDecimal(row_indscore[irowInd]["lasT_SCORE"].ToString())));
                    }

                    // Column order must match the header rows. Columns 0–2 hold the names; 3–7
                    // hold the current, national average, best, worst and previous values; 8 holds
                    // the change; 9–10 hold the current and previous rank text.
                    table_ind[irowInd + 2, 0] = row_indscore[irowInd]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                    table_ind[irowInd + 2, 1] = row_indscore[irowInd]["DimName"].ToString();
                    table_ind[irowInd + 2, 2] = row_indscore[irowInd]["SDIName"].ToString();
                    table_ind[irowInd + 2, 3] = HandleDecimal(row_indscore[irowInd]["iData"].ToString());
                    table_ind[irowInd + 2, 4] = HandleDecimal(row_indscore[irowInd]["avG_SCORE"].ToString());
                    table_ind[irowInd + 2, 5] = HandleDecimal(row_indscore[irowInd]["besT_SCORE"].ToString());
                    table_ind[irowInd + 2, 6] = HandleDecimal(row_indscore[irowInd]["worsT_SCORE"].ToString());
                    table_ind[irowInd + 2, 7] = HandleDecimal(row_indscore[irowInd]["lasT_SCORE"].ToString());
                    table_ind[irowInd + 2, 8] = HandleDecimal(INDEX_CHANGE);
                    // A rank text of "0" is shown as an empty cell in both rank columns.
                    table_ind[irowInd + 2, 9] = row_indscore[irowInd]["ORDER_REL"].ToString() != "0" ? row_indscore[irowInd]["ORDER_REL"].ToString() : "";
                    table_ind[irowInd + 2, 10] = row_indscore[irowInd]["LAST_ORDER_REL"].ToString() != "0" ? row_indscore[irowInd]["LAST_ORDER_REL"].ToString() : "";
                }
                wordHelper.ExportIndexDetailTable2(table_ind, this.ParagraphLevelFontStyle.Font, 10.5f, rowNum, colNum);
                #endregion

                // 反馈表：质量短板（指标、维度、业务排名超过限制）与质量劣化（维度、业务排名下降超过限制）
                List<string> lTotalLessInd = new List<string>();
                List<string> lDimRankOverLimt = new List<string>();
                List<string> lBusiRankOverLimt = new List<string>();
                List<string> lDimRankDown = new List<string>();
                List<string> lBusiRankDown = new List<string>();
                // The limits are spliced into DataTable.Select expressions as text; with
                // IndRanklimit 20 the filter reads rank > 20. The dimension and business shortfall
                // lists both use DimRanklimit, and both worsening lists use DimRankWorselimit.
                foreach (DataRow dr in AllIndicatorByBusi.Select("rank > " + qrPart1.IndRanklimit, "SDimID, SDIId"))
                {
                    lTotalLessInd.Add(dr["SDIName"].ToString());
                }
                foreach (DataRow dr in dt_dimscore.Select(" SDimID<>'0000' AND RANK > " + qrPart1.DimRanklimit))
                {
                    lDimRankOverLimt.Add(dr["DimName"].ToString());
                }
                foreach (DataRow dr in dt_buiscore.Select(" SBUSIID<>'0000' AND RANK > " + qrPart1.DimRanklimit))
                {
                    lBusiRankOverLimt.Add(dr["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                }
                // A row counts as worsened when RANK - LASTRANK exceeds the limit; RANK 18,
                // LASTRANK 10 and limit 5 give 8 > 5. The IS NOT NULL test excludes rows with no
                // previous rank, and the 0000 total row is excluded as well.
                foreach (DataRow dr in dt_dimscore.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > " + qrPart1.DimRankWorselimit))
                {
                    lDimRankDown.Add(dr["DimName"].ToString());
                }
                foreach (DataRow dr in dt_buiscore.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > " + qrPart1.DimRankWorselimit))
                {
                    lBusiRankDown.Add(dr["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                }
                // The workbook is named after the period numeral and the province, for example
                // 第四期-<province>.xlsx, and is saved under excelTempPath.
                GenerateFeedbackExcel(lTotalLessInd, lDimRankOverLimt, lBusiRankOverLimt, lDimRankDown, lBusiRankDown, province, "第" + quarter + "期-" + province + ".xlsx");

                FileLog.WriteLog("第二部分输出结束：" + province);

                // The order matters: page numbers first, then the table of contents on page 2,
                // then paragraph formatting, then Update so the contents reflect the final
                // pagination, and only then content formatting and saving.
                wordHelper.InsertPageNumber();
                // 目录域
                wordHelper.GoToPage(2);
                wordHelper.AddContent();
                //段落格式
                wordHelper.ParagraphFormat();
                // Word collections are 1-based. This line expects AddContent to have created at
                // least one table of contents; otherwise the indexer throws and the volume fails.
                wordHelper.myWordDoc.TablesOfContents[1].Update();
                wordHelper.formatContent();

                wordHelper.SaveAndClose();
                FileLog.WriteLog("分省册" + province + "结束");

            }
            catch (Exception e)
            {
                // The error path closes the document without saving and also closes excelTool,
                // because a failure inside GenerateFeedbackExcel can leave its workbook open.
                FileLog.WriteLog("Exception：" + province + e.Message.ToString());
                if (wordHelper != null && wordHelper.myWordDoc != null)
                {
                    wordHelper.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                if (isAll)//如果导出全部,单个地市失败记录到错误txt文件
                {
                    // The error file name joins wordOutPath, the word error and today's date as
                    // yyyyMMdd, so every failure on the same day goes to the same file through
                    // writeToTxt.
                    string fileName = this.wordOutPath + "error" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    string errMsg = province + "生成失败, 发生异常：" + e.Message.ToString();
                    writeToTxt(errMsg, fileName);
                }
                else
                {
                    // Without isAll, the exception goes back to ExportAllWord, which turns it into
                    // its returned message.
                    throw e;
                }
            }
        }

        /// <summary>
        /// 该方法用于生成2020年8月一季度的正文
        /// </summary>
        /// <param name="row_dim">每个维度的信息</param>
        /// <param name="row_busiRank">每个业务的信息</param>
        /// <param name="SBusiId"></param>
        /// <param name="oneProvinceWord"></param>
        /// <param name="province"></param>
        /// <param name="qrPart1"></param>
        private void GenerateBusiDimTable(DataRow[] row_dim, DataRow row_busiRank, string SBusiId, WordHelper oneProvinceWord, string province, QRPart1 qrPart1)
        {
            // row_dim must hold at least one row, because the business name is read from the first
            // row.
            string busiName = row_dim[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            #region

            string descStr = string.Empty;
            Dictionary<string, List<string>> dShortBoardDim = new Dictionary<string, List<string>>();
            Dictionary<string, List<string>> dRankWorseDim = new Dictionary<string, List<string>>();
            int shorterNum = 0;
            int worserNum = 0;
            //
            int rowNum = row_dim.Length + 4;
            int colNum = 8;
            string[,] tableStr = null;
            tableStr = new string[rowNum, colNum];
            tableStr[0, 0] = "维度";
            tableStr[0, 1] = province + busiName + "各维度全国排名情况（" + dataOriginTxt + "）";
            tableStr[0, 2] = "";
            tableStr[0, 3] = "";
            tableStr[0, 4] = "";
            tableStr[0, 5] = "";
            tableStr[0, 6] = "";
            tableStr[0, 7] = "";

            tableStr[1, 0] = "";
            tableStr[1, 1] = "得分";
            tableStr[1, 2] = "";
            tableStr[1, 3] = "";
            tableStr[1, 4] = "排名";
            tableStr[1, 5] = "";
            tableStr[1, 6] = "";
            tableStr[1, 7] = "";

            tableStr[2, 0] = "";
            tableStr[2, 1] = "本期";
            tableStr[2, 2] = "上期";
            tableStr[2, 3] = "变化";
            tableStr[2, 4] = "本期";
            tableStr[2, 5] = "上期";
            tableStr[2, 6] = "";
            tableStr[2, 7] = "";

            tableStr[3, 0] = "汇总";
            string rank = row_busiRank["RANK"].ToString();
            string lastRank = row_busiRank["LASTRANK"].ToString();
            string busiLastScoreVal = string.Empty;
            string rankDisc = string.Empty;
            string lastRankDisc = string.Empty;
            int busiLastRankVal = 0;
            // The business row's RANK must be numeric, or Convert.ToInt32 throws. LASTRANK may be
            // empty, in which case the previous rank text stays empty.
            int busiRankVal = Convert.ToInt32(rank);
            rankDisc = Rank_Disc(busiRankVal);
            if (lastRank != string.Empty)
            {
                busiLastRankVal = Convert.ToInt32(lastRank);
                lastRankDisc = Rank_Disc(busiLastRankVal);
            }
            string busiScore = row_busiRank["SCORE100"].ToString();
            string busiLastScore = row_busiRank["LASTSCORE100"].ToString();
            if (!string.IsNullOrEmpty(busiLastScore))
            {
                // Both scores go through HandleDecimal with two decimals before subtracting. If
                // they come out as 85.68 and 83.10, the change is about 2.58, and it is formatted
                // again when written to the grid.
                busiLastScoreVal = Convert.ToString(Convert.ToDouble(HandleDecimal(busiScore, 2)) - Convert.ToDouble(HandleDecimal(busiLastScore, 2)));
            }

            // For 新业务 outside dataOriginType 1, the five visible cells show dashes. The raw rank
            // columns 6 and 7 are still filled below.
            if (busiName == "新业务" && this.dataOriginType != 1)
            {
                tableStr[3, 1] = "-";
                tableStr[3, 2] = "-";
                tableStr[3, 3] = "-";
                tableStr[3, 4] = "-";
                tableStr[3, 5] = "-";
            }
            else
            {
                tableStr[3, 1] = HandleDecimal(busiScore, 2);
                tableStr[3, 2] = HandleDecimal(busiLastScore, 2);
                tableStr[3, 3] = HandleDecimal(busiLastScoreVal, 2);
                // Visible rank columns are blank for dataOriginType 1, raw numbers for type 2, and
                // Rank_Disc text otherwise. The same rule is repeated for each dimension row.
                if (dataOriginType == 1)
                {

                    tableStr[3, 4] = "";
                    tableStr[3, 5] = "";
                }
                else if (type == 2)
                {
                    tableStr[3, 4] = rank;
                    tableStr[3, 5] = lastRank;
                }
                else
                {
                    tableStr[3, 4] = rankDisc;
                    tableStr[3, 5] = lastRankDisc;
                }
            }
            tableStr[3, 6] = rank;
            tableStr[3, 7] = lastRank;
                

            for (int i = 0; i < row_dim.Length; i++)
            {
                // The display name is the third hyphen-separated part of DimName, so A-B-C gives
                // C. A name with fewer than two hyphens throws IndexOutOfRangeException.
                tableStr[i + 4, 0] = row_dim[i]["DimName"].ToString().Split(new char[] { '-' })[2];
                string currentRank = row_dim[i]["RANK"].ToString();
                int currentRankVal = Convert.ToInt32(currentRank);
                string currentRankDisc = Rank_Disc(currentRankVal);
                string dimScore = HandleDecimal(row_dim[i]["SCORE100"].ToString(), 2);
                string dimLastScore = HandleDecimal(row_dim[i]["LASTSCORE100"].ToString(), 2);
                string dimLastScoreVal = string.Empty;
                if (!string.IsNullOrEmpty(dimLastScore))
                {
                    dimLastScoreVal = Convert.ToString(Convert.ToDouble(dimScore) - Convert.ToDouble(dimLastScore));
                }

                //统计维度排名较低的维度 
                if (currentRankVal > Convert.ToInt32(qrPart1.ShortBoardlimit))
                {
                    if (!(this.dataOriginType == 1 && "B07D05" == row_dim[i]["SDimID"].ToString()))
                    {
                        List<string> tempResult = new List<string>();
                        tempResult.Add(dimScore);
                        tempResult.Add(dimLastScore);
                        dShortBoardDim.Add(tableStr[i + 4, 0], tempResult);
                        shorterNum++;
                    }
                }

                //统计维度变化较大的维度 
                string lastRank1 = row_dim[i]["LASTRANK"].ToString();
                string lastRankDisc1 = string.Empty;
                int lastRankVal = 0;
                int rankImproveVal = 0;
                if (!string.IsNullOrEmpty(lastRank1))
                {
                    lastRankVal = Convert.ToInt32(lastRank1);
                    lastRankDisc1 = Rank_Disc(lastRankVal);
                    // rankImproveVal is the previous rank minus the current rank, so the test
                    // means current - previous > limit. Previous 3, current 10 and limit 5 give -7
                    // + 5 = -2 < 0, which marks the dimension as worsened.
                    rankImproveVal = lastRankVal - currentRankVal;
                    if ((rankImproveVal + Convert.ToInt32(qrPart1.DimRankWorselimit)) < 0)
                    {
                        if (!(this.dataOriginType == 1 && "B07D05" == row_dim[i]["SDimID"].ToString()))
                        {
                            List<string> tempResult = new List<string>();
                            tempResult.Add(dimScore);
                            tempResult.Add(dimLastScore);
                            dRankWorseDim.Add(tableStr[i + 4, 0], tempResult);
                            worserNum++;
                        }
                    }
                }

                // These dimensions, and every dimension of 新业务, are shown as dashes only when
                // dataOriginType is not 1. Under dataOriginType 1, only B07D05 gets the separate
                // dash treatment below.
                bool isNoData = dataOriginType != 1
                    && (busiName == "新业务" || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString()
                        || "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString()
                        || "B07D02" == row_dim[i]["SDimID"].ToString() || "B07D03" == row_dim[i]["SDimID"].ToString()
                        || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString());
                if (isNoData)
                {
                    tableStr[i + 4, 1] = "-";
                    tableStr[i + 4, 2] = "-";
                    tableStr[i + 4, 3] = "-";
                    tableStr[i + 4, 4] = "-";
                    tableStr[i + 4, 5] = "-";
                }
                else if (dataOriginType == 1 && "B07D05" == row_dim[i]["SDimID"].ToString()) //专网
                {
                    tableStr[i + 4, 1] = "-";
                    tableStr[i + 4, 2] = "-";
                    tableStr[i + 4, 3] = "-";
                    tableStr[i + 4, 4] = "";
                    tableStr[i + 4, 5] = "";
                }
                else
                {
                    tableStr[i + 4, 1] = dimScore;
                    tableStr[i + 4, 2] = dimLastScore;
                    tableStr[i + 4, 3] = HandleDecimal(dimLastScoreVal);
                    if (dataOriginType == 1)
                    {
                        tableStr[i + 4, 4] = "";
                        tableStr[i + 4, 5] = "";
                    }
                    else if (type == 2)
                    {
                        tableStr[i + 4, 4] = currentRank;
                        tableStr[i + 4, 5] = lastRank1;
                    }
                    else
                    {
                        tableStr[i + 4, 4] = currentRankDisc;
                        tableStr[i + 4, 5] = lastRankDisc1;
                    }
                }
                
                tableStr[i + 4, 6] = currentRank;
                tableStr[i + 4, 7] = lastRank1;
            }
            // The boolean argument tells the table writer whether dataOriginType is 1. type and
            // the short-board limit are passed as numbers.
            oneProvinceWord.ExportBusiDimisionTable3(tableStr, this.ParagraphLevelFontStyle.Font, 12.0f, rowNum, colNum, dataOriginType == 1, type, Convert.ToInt32(qrPart1.ShortBoardlimit));
            if (busiName == "新业务" && this.dataOriginType != 1)
            {
                oneProvinceWord.ExportTxt(dataOriginTxt + "：" + year + "年第" + quarter + "期新业务数据暂缺。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else
            {
                // With nothing to flag, a single sentence gives the score and rank. Otherwise the
                // same sentence is written without a line break, followed by the short-board list
                // and then the worsened list. The year-and-period phrase is written once, by
                // whichever list comes first.
                if (shorterNum == 0 && worserNum == 0)
                {
                    
                    oneProvinceWord.ExportTxt(dataOriginTxt + "：" + year + "年第" + quarter + "期" + busiName + province + "得分" + tableStr[3, 1] + "，排名" + (type == 2 ? rank : rankDisc) + "。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                else
                {
                    bool isHaveshorter = false;
                    oneProvinceWord.ExportTxtWithoutChangeline(dataOriginTxt + "：" + year + "年第" + quarter + "期" + busiName + province + "得分" + tableStr[3, 1] + "，排名" + (type == 2 ? rank : rankDisc) + "。\n" + dataOriginTxt + "：",
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    if (shorterNum != 0)
                    {
                        isHaveshorter = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        foreach (KeyValuePair<string, List<string>> pair in dShortBoardDim)
                        {
                            string dimName = pair.Key;
                            // Each dimension name is written in bold, because the bold argument is
                            // passed as true, and its score sentence follows on the same line.
                            oneProvinceWord.ExportTxtWithoutChangeline(dimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            string changeReason = string.Empty;
                            // The comparison phrase needs both the current and previous scores.
                            // Score_Change receives them as doubles, current first.
                            if (!string.IsNullOrEmpty(pair.Value[0]) && !string.IsNullOrEmpty(pair.Value[1]))
                            {
                                changeReason = "相比上期" + Score_Change(Convert.ToDouble(pair.Value[0]), Convert.ToDouble(pair.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline("维度" + province + "得分" + pair.Value[0] + "，" + changeReason, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        oneProvinceWord.ExportTxt("为相对短板，排名靠后。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        
                    }

                    if (worserNum != 0)
                    {
                        if (!isHaveshorter)//没有短板维度时，补充时间描述
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        foreach (KeyValuePair<string, List<string>> pair in dRankWorseDim)
                        {
                            string dimName = pair.Key;
                            oneProvinceWord.ExportTxtWithoutChangeline(dimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            string changeReason = string.Empty;
                            if (!string.IsNullOrEmpty(pair.Value[0]) && !string.IsNullOrEmpty(pair.Value[1]))
                            {
                                changeReason = "相比上期" + Score_Change(Convert.ToDouble(pair.Value[0]), Convert.ToDouble(pair.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline("维度" + province + "得分" + pair.Value[0] + "，" + changeReason, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        oneProvinceWord.ExportTxt("排名劣化超过5名。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }

                }
            }

            #endregion
        }


        /// <summary>
        /// 全国省网引反馈Excel
        /// </summary>
        private void GenerateFeedbackExcel(List<string> lTotalLessInd,
            List<string> lDimRankOverLimt, List<string> lBusiRankOverLimt, List<string> lDimRankDown, List<string> lBusiRankDown,
            string province, string filename)
        {
            int rowNum = 2;
            int colNum = 5;
            string[,] tableStr = new string[rowNum, colNum];
            tableStr[0, 0] = "第" + quarter + "期各省网络与业务质量评估反馈情况";
            tableStr[1, 0] = "省份";
            tableStr[1, 1] = "问题点";
            tableStr[1, 2] = "问题分类";
            tableStr[1, 3] = "问题分析";
            tableStr[1, 4] = "整改措施";
            string strCause = "";
            // Replaces the shared excelTool, so the helper from the previous province is no longer
            // referenced. ExportWord's catch block and ExportAllWord's finally block act on this
            // new instance.
            excelTool = new QExcelHelper(this.excelTempPath + filename);
            excelTool.OpenExcelForFeedback();//开打Excel 
            excelTool.setExcelHeader(tableStr, rowNum, colNum);//写表头

            // The header takes two rows, and currentRow is incremented before each write. The
            // first data row is therefore row 3, and the final value equals the last written row,
            // which SetExcelStyleForFeedback receives.
            int currentRow = 2;

            //==========质量短板指标=============
            if (lTotalLessInd.Count > 0)
            {
                string cause = "";
                foreach (string ind in lTotalLessInd)
                {
                    currentRow++;
                    cause = ind;
                    excelTool.setCellValue(province, currentRow, 1);
                    excelTool.setCellValue(cause, currentRow, 2);
                    excelTool.setCellValue("质量短板指标", currentRow, 3);
                    strCause += cause + "，";
                }
                strCause = DeleteLastCharacter(strCause);
            }
            //==========质量短板维度=============
            strCause = "";
            if (lDimRankOverLimt.Count > 0)
            {

                string cause = "";
                foreach (string ind in lDimRankOverLimt)
                {
                    currentRow++;
                    cause = ind;
                    excelTool.setCellValue(province, currentRow, 1);
                    excelTool.setCellValue(cause, currentRow, 2);
                    excelTool.setCellValue("质量短板维度", currentRow, 3);
                    strCause += cause + "，";
                }
                strCause = DeleteLastCharacter(strCause);
            }

            //==========质量短板业务=============
            strCause = "";
            if (lBusiRankOverLimt.Count > 0)
            {

                string cause = "";
                foreach (string ind in lBusiRankOverLimt)
                {
                    currentRow++;
                    cause = ind;
                    excelTool.setCellValue(province, currentRow, 1);
                    excelTool.setCellValue(cause, currentRow, 2);
                    excelTool.setCellValue("质量短板业务", currentRow, 3);
                    strCause += cause + "，";
                }
                strCause = DeleteLastCharacter(strCause);
            }

            //==========质量劣化维度=============
            strCause = "";
            if (lDimRankDown.Count > 0)
            {

                string cause = "";
                foreach (string ind in lDimRankDown)
                {
                    currentRow++;
                    cause = ind;
                    excelTool.setCellValue(province, currentRow, 1);
                    excelTool.setCellValue(cause, currentRow, 2);
                    excelTool.setCellValue("质量劣化维度", currentRow, 3);
                    strCause += cause + "，";
                }
                strCause = DeleteLastCharacter(strCause);
            }

            //==========质量劣化业务=============
            strCause = "";
            if (lBusiRankDown.Count > 0)
            {

                string cause = "";
                foreach (string ind in lBusiRankDown)
                {
                    currentRow++;
                    cause = ind;
                    excelTool.setCellValue(province, currentRow, 1);
                    excelTool.setCellValue(cause, currentRow, 2);
                    excelTool.setCellValue("质量劣化业务", currentRow, 3);
                    strCause += cause + "，";
                }
                strCause = DeleteLastCharacter(strCause);
            }

            excelTool.SetExcelStyleForFeedback(currentRow, colNum);//设置字体和单元格大小
            excelTool.SaveAndCloseExcel();
        }

        /// <summary>
        /// 背离关系详细信息：去掉最后一个";"调整格式
        /// 原来的指标后加了省略了改善和劣化
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public string deviateDetailHandle(string strDetail)
        {
            string StrDetailHandle = "";
            //去掉最后一个";"
            StrDetailHandle = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            //替换掉\s{1,}为";"
            StrDetailHandle = Regex.Replace(StrDetailHandle, @"\s{1,}", ";");
            string[] strDetailList = StrDetailHandle.Split(';');
            StrDetailHandle = "";
            for (int i = 0; i < strDetailList.Length; i++)
            {
                string strDetailSingle = strDetailList[i];
                strDetailSingle = strDetailSingle.Replace(",", "，");
                strDetailSingle += "，两季指标变化存在背离。";
                StrDetailHandle += strDetailSingle;
            }
            return StrDetailHandle;
        }

        /// <summary>
        /// 背离关系详细信息：去掉最后一个";"调整格式（反馈表专用）
        /// 原来的指标后加了省略了改善和劣化
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            List<string[]> listResult = new List<string[]>();
            string StrDetailHandle = "";
            //去掉最后一个";"
            StrDetailHandle = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            //替换掉\s{1,}为";"
            StrDetailHandle = Regex.Replace(StrDetailHandle, @"\s{1,}", ";");
            string[] strDetailList = StrDetailHandle.Split(';');
            for (int i = 0; i < strDetailList.Length; i++)
            {

                string[] resultTemp = new string[2];
                string strDetailSingle = strDetailList[i];
                strDetailSingle = strDetailSingle.Replace("，", ",").Replace("改善", "@").Replace("劣化", "#");
                string[] strSplit = strDetailSingle.Split(',');
                string nameText = strSplit[0].Split('@')[0];
                string valueText = strSplit[1].Split('#')[0];
                resultTemp[0] = nameText;
                resultTemp[1] = valueText;
                listResult.Add(resultTemp);
            }
            return listResult;
        }

        #region 生成返回文本文件
        #endregion

        /// <summary>
        /// Parses the text as a double and converts it with Convert.ToInt32, which rounds halves to
        /// even: "2.5" gives 2, "3.5" gives 4 and "7.6" gives 8. Null or empty input gives empty
        /// text; non-numeric text throws FormatException.
        /// </summary>
        private string ConvertToInt(string origData)
        {
            if (!string.IsNullOrEmpty(origData))
            {
                return Convert.ToInt32(Convert.ToDouble(origData)).ToString();
            }
            return "";
        }

        //X方面得分整体描述构造
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            int scoreLength = scoreRows.Length;
            string tempDes = string.Empty;
            List<string> maxList = new List<string>();
            List<string> minList = new List<string>();
            maxList.Add(scoreRows[0][0].ToString());
            minList.Add(scoreRows[scoreLength - 1][0].ToString());
            double maxScore = Convert.ToDouble(scoreRows[0][1].ToString());
            double minScore = Convert.ToDouble(scoreRows[scoreLength - 1][1].ToString());
            // In a sorted set, equal first and last scores mean all scores are equal, so every
            // name is listed with one shared score. A single row always lands here.
            if (maxScore == minScore)
            {
                string maxFlag = string.Empty;
                foreach (DataRow dr in scoreRows)
                {
                    maxFlag = maxFlag + dr[0].ToString() + "、";
                }
                maxFlag = DeleteLastCharacter(maxFlag);
                tempDes = maxFlag + NumericToChinese1(scoreLength) + "方面指数均为" + maxScore.ToString() + "分，";
            }
            else if (scoreLength < 3)
            {
                tempDes = scoreRows[0][0].ToString() + "方面指数最高" + maxScore.ToString() + "分，" + scoreRows[1][0].ToString() + "方面指数最低" + minScore.ToString() + "分，";
            }
            else if (scoreLength >= 3)
            {
                tempDes = maxList[0] + "、";
                string minDes = minList[0] + "、";
                // Middle rows that tie with the maximum or the minimum join those lists. Scores
                // 90, 90, 85, 80 list the first two names as highest and the last name as lowest,
                // and the list counts feed NumericToChinese1.
                for (int i = 1; i < scoreLength - 1; i++)
                {
                    double tempDouble = Convert.ToDouble(scoreRows[i][1].ToString());
                    if (maxScore == tempDouble)
                    {
                        maxList.Add(scoreRows[i][0].ToString());
                        tempDes = tempDes + scoreRows[i][0].ToString() + "、";
                    }
                    if (minScore == tempDouble)
                    {
                        minList.Add(scoreRows[i][0].ToString());
                        minDes = minDes + scoreRows[i][0].ToString() + "、";
                    }
                }
                tempDes = DeleteLastCharacter(tempDes);
                tempDes = tempDes + NumericToChinese1(maxList.Count) + "方面指数最高" + maxScore + "分，";
                minDes = DeleteLastCharacter(minDes);
                tempDes = tempDes + minDes + NumericToChinese1(minList.Count) + "方面指数最低" + minScore + "分，";


            }
            tempDes = tempDes + province + NumericToChinese(scoreLength) + "方面及综合指数情况如下：";
            return tempDes;
        }

        /// <summary>
        /// 导出全国word文档
        /// </summary>
        /// <param name="province"></param>
        /// <param name="type"></param>
        /// <param name="rid"></param>
        /// <param name="qrPart1"></param>
        /// <param name="qid"></param>
        /// <param name="isAll"></param>
        private void ExportWord_Country(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            BaseService service = new BaseService();
            WordHelper wordHelper = null;
            try
            {
                wordHelper = new WordHelper(this.wordOutPath + "\\" + year + "年网络与业务质量季度报告-柱状图及汇总表格.docx");

                wordHelper.buildWordFile();//生成或打开Word文件

                //应用表数据生产
                AppDataMake(rid, qrPart1);
                wordHelper.SaveAndClose();

            }
            catch (Exception e)
            {
                FileLog.WriteLog("Exception：" + province + e.Message.ToString());
                if (wordHelper != null && wordHelper.myWordDoc != null)
                {
                    wordHelper.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                if (isAll)//如果导出全部,单个地市失败记录到错误txt文件
                {
                    string fileName = this.wordOutPath + "error" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    string errMsg = province + "生成失败, 发生异常：" + e.Message.ToString();
                    writeToTxt(errMsg, fileName);
                }
                else
                {
                    throw e;
                }
            }

        }

        /// <summary>
        /// 专供报告应用表生产
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="qrPart1"></param>
        private void AppDataMake(string rid, QRPart1 qrPart1)
        {
            BaseService service = new BaseService();
            try
            {
                string LastRid = string.Empty;
                DataTable ldt = service.GetResult(service.getSQL("Select_LastRid", rid));
                if (ldt.Rows.Count!=0)
                {
                    LastRid = ldt.Rows[0][0].ToString();
                }
                // Delete_APP_CITY_BUSI runs for rid before the workbook is opened. Any failure
                // while reading or inserting therefore happens after that delete has already run.
                service.RunSQL(service.getSQL("Delete_APP_CITY_BUSI", rid));

                string sql = string.Empty;
                string sheetName = "业务量";
                
                string DemoFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "template\\副本全国基础数据（社会、设备、业务、感知）.xlsx";
                excelNPOITool = new QNPOIHelper(DemoFilePath);
                excelNPOITool.OpenExcel();
                sql = GetCityBusiInsertSql(excelNPOITool, rid, sheetName);
                service.RunSQL(service.getSQL("Insert_APP_CITY_BUSI", sql));
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + rid + ex.Message.ToString());
                throw;
            }
            finally
            {
                if (excelNPOITool != null && excelNPOITool.workbook != null)
                {
                    excelNPOITool.CloseExcel();//关闭Excel
                }
            }
        }

        /// <summary>
        /// 业务量插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="rid"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private string GetCityBusiInsertSql(QNPOIHelper excelNPOITool, string rid, string sheetName)
        {
            string sql = string.Empty;
            string city = string.Empty;
            string zone = string.Empty;
            string flux = string.Empty;
            string zone2 = string.Empty;
            string flux2 = string.Empty;
            string indname = string.Empty;
            string iData = string.Empty;
            Dictionary<string, string> zoneDic = new Dictionary<string, string>();

            // Only three group names map to codes. Any other group gets a null code from
            // TryGetValue, which EscapeSqlValue passes through and concatenation writes as ''.
            zoneDic.Add("移动网络", "B05");
            zoneDic.Add("家宽业务", "B06");
            zoneDic.Add("政企业务", "B07");

            if (excelNPOITool.findWorksheet(sheetName))
            {
                int rowNum = excelNPOITool.getRowNum(sheetName);
                int colNum = excelNPOITool.getColNum(sheetName);
                for (int rowLoop = 2; rowLoop <= rowNum; rowLoop++)  //从第3行开始
                {
                    city = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                    if (string.IsNullOrEmpty(city))
                    {
                        continue;
                    }
                    zone = excelNPOITool.getCellValue(sheetName, rowLoop, 1);
                    for (int colLoop = 2; colLoop < colNum; colLoop++)
                    {
                        zone2 = excelNPOITool.getCellValue(sheetName, 0, colLoop);
                        // A blank header cell keeps the previous group, so a header written once
                        // above a run of columns applies to all of them. flux is declared outside
                        // the row loop, so column 2 of row 0 needs a header, or the previous row's
                        // last group carries over.
                        if (zone2 != "")
                        {
                            flux = zone2;
                        }
                        // Scanning of a row stops at the first column whose group is 物联业务; columns
                        // to its right are never read.
                        if (flux == "物联业务")
                        {
                            break;
                        }
                        zoneDic.TryGetValue(flux, out flux2);
                        indname = excelNPOITool.getCellValue(sheetName, 1, colLoop);
                        iData = excelNPOITool.getCellValue(sheetName, rowLoop, colLoop);
                        iData = transformExcelData(iData);
                        sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(zone) + "','" + EscapeSqlValue(flux2) + "','" + EscapeSqlValue(flux) + "','" + EscapeSqlValue(indname) + "','" + EscapeSqlValue(iData) + "'),";
                    }
                }
            }
            // Every tuple ends with a comma, so the result passes through DeleteLastCharacter.
            // When the sheet is not found, the empty string is passed instead.
            sql = DeleteLastCharacter(sql);
            return sql;
        }

        /// <summary>
        /// 基础数据插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private string GetCityBaseInsertSql(QNPOIHelper excelNPOITool, string sheetName)
        {
            string sql = string.Empty;
            const int valueCount = 26;

            if (excelNPOITool.findWorksheet(sheetName))
            {
                int rowNum = excelNPOITool.getRowNum(sheetName);
                for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
                {
                    string code = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                    if (string.IsNullOrEmpty(code))
                    {
                        continue;
                    }
                    List<string> values = new List<string>();
                    values.Add(code);
                    for (int colLoop = 1; colLoop <= valueCount; colLoop++)
                    {
                        values.Add(transformExcelData(excelNPOITool.getCellValue(sheetName, rowLoop, colLoop)));
                    }
                    sql += "('" + string.Join("','", values.ConvertAll(EscapeSqlValue)) + "'),";
                }
            }
            sql = DeleteLastCharacter(sql);
            return sql;
        }

        /// <summary>
        /// 采集处理插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="rid"></param>
        /// <param name="DATE"></param>
        /// <returns></returns>
        private string GetCollectProcessInsertSql(QNPOIHelper excelNPOITool, string rid, string DATE)
        {
            string sql = string.Empty;
            string type = string.Empty;
            string type2 = string.Empty;
            string type3 = string.Empty;
            string name = string.Empty;
            string iData = string.Empty;
            string iPre = string.Empty;
            int timeNum = 11;
            string[] typeArray = new[] { "B05", "B06", "B07", "B08", "B000" };
            string[] type2Array = new[] { "D01", "D02", "D03", "D04", "D05", "D06", "D07", "D08", "D09", "D010", "D000" };
            foreach (string province in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                if (province != "重庆")
                {
                    continue;
                }
                string sheetName = "";
                if (province == "全网")
                {
                    sheetName = "汇总1";
                }
                else
                {
                    sheetName = province;
                }

                if (excelNPOITool.findWorksheet(sheetName))
                {
                    int rowNum = excelNPOITool.getRowNum(sheetName);
                    int colNum = excelNPOITool.getColNum(sheetName);
                    int j = 0;
                    for (int rowLoop = 2; rowLoop <= rowNum; rowLoop++)  //excel的第3行开始
                    {
                        type = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                        if (string.IsNullOrEmpty(type))
                        {
                            continue;
                        }
                        // Pair k reads its value at column 1 + (k - 1) × 2 and its proportion in
                        // the next column. k = 1 uses columns 1 and 2; k = 11 uses columns 21 and
                        // 22. A pair with an empty header is skipped.
                        for (int colLoop = 1; colLoop <= timeNum; colLoop++)
                        {
                            name = excelNPOITool.getCellValue(sheetName, 0, 1 + (colLoop - 1) * 2);
                            if (!string.IsNullOrEmpty(name))
                            {
                                iData = excelNPOITool.getCellValue(sheetName, rowLoop, 1 + (colLoop - 1) * 2);
                                iPre = excelNPOITool.getCellValue(sheetName, rowLoop, 2 + (colLoop - 1) * 2);
                                // Any text containing '-' is stored as empty, which covers dash
                                // placeholders and also negative numbers.
                                if (iData.Contains("-"))
                                {
                                    iData = "";
                                }
                                if (iPre.Contains("-"))
                                {
                                    iPre = "";
                                }
                                else if (IsNumber(iPre))
                                {
                                    // A numeric proportion is multiplied by 100 (0.1234 gives
                                    // 12.34), passed through HandleDecimal with two decimals and
                                    // suffixed with %.
                                    iPre = HandleDecimal(Convert.ToString(Convert.ToDouble(iPre) * 100), 2) + "%";
                                }
                                // j counts the non-empty data rows of the sheet, so the first such
                                // row maps to B05 and the fifth to B000. A sixth non-empty row
                                // indexes past the five codes and throws. type3 joins the business
                                // code with the pair code, so j = 0 with pair 10 gives B05D010.
                                type2 = typeArray[j];
                                type3 = type2 + type2Array[colLoop - 1];
                                sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(province) + "','" + EscapeSqlValue(type2) + "','" + EscapeSqlValue(type) + "','" + EscapeSqlValue(type3) + "','" + EscapeSqlValue(name) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(iPre) + "','" + EscapeSqlValue(DATE) + "'),";
                            }
                        }
                        j++;
                    }
                }

            }
            sql = DeleteLastCharacter(sql);
            return sql;
        }

        /// <summary>
        /// 全国汇总插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCompDataInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid)
        {
            string sql = string.Empty;
            string mbue = string.Empty;
            string zone = string.Empty;
            string flux = string.Empty;
            string indname = string.Empty;
            string iData = string.Empty;
            int rowNum = excelNPOITool.getRowNum(sheetName1);
            int colNum = excelNPOITool.getColNum(sheetName1);
            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)
            {
                zone = excelNPOITool.getCellValue(sheetName1, rowLoop, 0);
                if (string.IsNullOrEmpty(zone))
                {
                    continue;
                }
                indname = excelNPOITool.getCellValue(sheetName1, rowLoop, 1);
                iData = excelNPOITool.getCellValue(sheetName1, rowLoop, 2);
                flux = excelNPOITool.getCellValue(sheetName1, rowLoop, 3);
                mbue = excelNPOITool.getCellValue(sheetName1, rowLoop, 4);
                sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(zone) + "','" + EscapeSqlValue(indname) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(flux) + "','" + EscapeSqlValue(mbue) + "'),";
            }

            string cmiot = "('" + EscapeSqlValue(rid) + "', 'NEI对标','" + EscapeSqlValue(excelNPOITool.getCellValue(sheetName2, 35, 0)) + "','','','" + EscapeSqlValue(mbue) + "')";
            // Every loop tuple ends with a comma and the extra tuple is appended without one, so
            // no trailing comma needs removing. With no data rows, only the extra tuple is
            // returned, with an empty mbue.
            return sql + cmiot;
        }

        /// <summary>
        /// 网间对标插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetInterNEIInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            string sql = string.Empty;

            string csid = string.Empty;
            string rankdist = string.Empty;
            string zone = string.Empty;
            string iData = string.Empty;
            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            var titleT = new List<string>();
            titleT.Add(excelNPOITool.getCellValue(sheetName, 0, 1));
            titleT.Add(excelNPOITool.getCellValue(sheetName, 0, 3));
            titleT.Add(excelNPOITool.getCellValue(sheetName, 0, 5));
            titleT.Add(excelNPOITool.getCellValue(sheetName, 0, 7));
            for (int rowLoop = 2; rowLoop <= rowNum; rowLoop++)  //从第3行开始
            {
                rankdist = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                if (!string.IsNullOrEmpty(rankdist))
                {
                    if (rankdist == "最优")
                    {
                        break;
                    }
                    // Zone k reads its value at column 1 + (k - 1) × 2 and its id in the next
                    // column. With four titles, the total score and its id sit in columns 9 and
                    // 10.
                    for (int colLoop = 1; colLoop <= titleT.Count; colLoop++)
                    {
                        csid = excelNPOITool.getCellValue(sheetName, rowLoop, 2 + (colLoop - 1) * 2);
                        zone = titleT[colLoop - 1];
                        iData = excelNPOITool.getCellValue(sheetName, rowLoop, 1 + (colLoop - 1) * 2);
                        sql += "('" + EscapeSqlValue(csid) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(rankdist) + "','" + EscapeSqlValue(zone) + "','" + EscapeSqlValue(iData) + "'),";
                    }
                    //总分
                    var zfScore = excelNPOITool.getCellValue(sheetName, rowLoop, 1 + titleT.Count * 2);
                    var csidZf = excelNPOITool.getCellValue(sheetName, rowLoop, 2 + titleT.Count * 2);
                    sql += "('" + EscapeSqlValue(csidZf) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(rankdist) + "','总分','" + EscapeSqlValue(zfScore) + "'),";
                }

            }

            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 全国汇总省市打分插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetHomeCompCountryInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string cityCode = string.Empty;
            string city = string.Empty;
            string timeDesT = string.Empty;
            string thisOrder = string.Empty;
            string thisScore1 = string.Empty;
            string thisScore2 = string.Empty;
            string thisScore = string.Empty;
            string lastDimScore = string.Empty;
            string iData1 = string.Empty;
            string iData2 = string.Empty;
            string iData3 = string.Empty;
            string change1 = string.Empty;
            string change2 = string.Empty;
            string changeMargin = string.Empty;
            string thisScore0Last = string.Empty;
            string thisOrder1 = string.Empty;
            string thisScore1Last = string.Empty;
            string cityCodeT = string.Empty;
            string cityT = string.Empty;
            string thisOrderT = string.Empty;
            string dimName = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);

            string getLastRid = service.getSQL("Select_LastRid", rid);
            string LastRid = string.Empty;
            DataTable lridtemp = service.GetResult(getLastRid);
            if (lridtemp.Rows.Count != 0)
            {
                LastRid = lridtemp.Rows[0][0].ToString();
            }

            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
            {
                cityCode = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                city = excelNPOITool.getCellValue(sheetName, rowLoop, 3);
                if (string.IsNullOrEmpty(cityCode) && string.IsNullOrEmpty(city))
                {
                    continue;
                }
                else if (string.IsNullOrEmpty(cityCode))
                {
                    cityCode = cityCodeT;
                    thisOrder = cityT;
                    thisOrder1 = thisOrderT;
                }
                else
                {
                    thisOrder = excelNPOITool.getCellValue(sheetName, rowLoop, 2);
                    thisOrder1 = excelNPOITool.getCellValue(sheetName, rowLoop, 1);
                    cityCodeT = cityCode;
                    cityT = thisOrder;
                    thisOrderT = thisOrder1;
                }
                thisScore0Last = excelNPOITool.getCellValue(sheetName, rowLoop, 5);
                thisScore1Last = excelNPOITool.getCellValue(sheetName, rowLoop, 6);
                thisScore1 = excelNPOITool.getCellValue(sheetName, rowLoop, 7);
                thisScore2 = excelNPOITool.getCellValue(sheetName, rowLoop, 8);
                thisScore = excelNPOITool.getCellValue(sheetName, rowLoop, 9);
                dimName = excelNPOITool.getCellValue(sheetName, rowLoop, 4);
                timeDesT = excelNPOITool.getCellValue(sheetName, rowLoop, 10);

                string timeDes = timeDesT;
                if (!string.IsNullOrEmpty(timeDesT) && Regex.IsMatch(timeDesT, @"^-?[0-9.]+$"))
                {
                    DateTime outValue = DateTime.FromOADate(Convert.ToDouble(timeDesT));
                    timeDes = outValue.ToString("yyyy年M月");
                }

                //增加上期指标
                if (!string.IsNullOrEmpty(LastRid))
                {
                    string selectSql = service.getSQL("Select_lastRidData_HOME_COMP", LastRid, city);
                    DataTable temp = service.GetResult(selectSql);
                    if (temp.Rows.Count != 0)
                    {
                        lastDimScore = temp.Rows[0]["DimSCORE"].ToString();
                        iData1 = temp.Rows[0]["DISCORE_CMCC"].ToString();
                        iData2 = temp.Rows[0]["DISCORE_CUCC"].ToString();
                        iData3 = temp.Rows[0]["DISCORE_CTCC"].ToString();
                        if (thisScore1 != "" && iData1 != "")
                        {
                            change1 = Convert.ToString(Convert.ToDouble(thisScore1) - Convert.ToDouble(iData1));
                        }

                        if (thisScore2 != "" && iData2 != "")
                        {
                            change2 = Convert.ToString(Convert.ToDouble(thisScore2) - Convert.ToDouble(iData2));
                        }
                        if (thisScore != "" && iData3 != "")
                        {
                            changeMargin = Convert.ToString(Convert.ToDouble(thisScore) - Convert.ToDouble(iData3));
                        }

                    }
                }

                sql += "('" + EscapeSqlValue(rid) + "','全网','" + EscapeSqlValue(cityCode) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(timeDes) + "','" + EscapeSqlValue(thisOrder) + "','"
                    + EscapeSqlValue(thisScore1) + "','" + EscapeSqlValue(thisScore2) + "','" + EscapeSqlValue(thisScore) + "','" + EscapeSqlValue(lastDimScore) + "','"
                    + EscapeSqlValue(iData1) + "','" + EscapeSqlValue(iData2) + "','" + EscapeSqlValue(iData3) + "','" + EscapeSqlValue(change1) + "','" + EscapeSqlValue(change2) + "','" + EscapeSqlValue(changeMargin) + "','"
                    + EscapeSqlValue(thisScore0Last) + "','" + EscapeSqlValue(thisOrder1) + "','" + EscapeSqlValue(thisScore1Last) + "','" + EscapeSqlValue(dimName) + "'),";
            }
            return DeleteLastCharacter(sql);
        }


        /// <summary>
        /// 省市打分插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetHomeCompCityInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            BaseService service = new BaseService();

            string sql = string.Empty;
            string city = string.Empty;
            string dimName = string.Empty;
            string thisScore = string.Empty;
            string thisOrder = string.Empty;
            string change1 = string.Empty;
            string changeMargin = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            int provinceNum = 2;

            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
            {
                city = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                if (string.IsNullOrEmpty(city) || city == "全网")
                {
                    continue;
                }

                for (int colLoop = 1; colLoop <= provinceNum; colLoop++)
                {
                    dimName = excelNPOITool.getCellValue(sheetName, 0, (colLoop - 1) * 6 + 0);
                    thisScore = excelNPOITool.getCellValue(sheetName, rowLoop, 1 + (colLoop - 1) * 6);
                    thisOrder = excelNPOITool.getCellValue(sheetName, rowLoop, 2 + (colLoop - 1) * 6);
                    change1 = excelNPOITool.getCellValue(sheetName, rowLoop, 3 + (colLoop - 1) * 6);
                    changeMargin = excelNPOITool.getCellValue(sheetName, rowLoop, 4 + (colLoop - 1) * 6);

                    sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city) + "','','" + EscapeSqlValue(dimName) + "','','','" + EscapeSqlValue(thisScore) + "','" + EscapeSqlValue(thisOrder) + "','"
                        + EscapeSqlValue(change1) + "','','','','','','','','','','','" + EscapeSqlValue(changeMargin) + "'),";
                }
            }
            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 竞对对比插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetInterCompInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string BorderN = string.Empty;
            string NBorder = string.Empty;
            string cityCode = string.Empty;
            string city = string.Empty;
            string timeDesT = string.Empty;
            string thisOrder = string.Empty;
            string iData = string.Empty;
            string change1 = string.Empty;
            string NBorder1 = string.Empty;
            string change2 = string.Empty;
            string lastThisOrder = string.Empty;
            string lastchange = string.Empty;
            string idataChange = string.Empty;
            string rankChange = string.Empty;
            string thisOrder1 = string.Empty;
            string NiData = string.Empty;
            string times = string.Empty;
            string cityCodeT = string.Empty;
            string cityT = string.Empty;
            string thisOrderT = string.Empty;
            string lastThisScore = string.Empty;
            string NBdist = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName1);
            int colNum = excelNPOITool.getColNum(sheetName1);
            int rowNum2 = excelNPOITool.getRowNum(sheetName2);
            int colNum2 = excelNPOITool.getColNum(sheetName2);
            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
            {
                cityCode = excelNPOITool.getCellValue(sheetName1, rowLoop, 0);
                city = excelNPOITool.getCellValue(sheetName1, rowLoop, 3);
                if (string.IsNullOrEmpty(cityCode) && string.IsNullOrEmpty(city))
                {
                    continue;
                }
                else if (string.IsNullOrEmpty(cityCode))
                {
                    cityCode = cityCodeT;
                    thisOrder = cityT;
                    thisOrder1 = thisOrderT;
                }
                else
                {
                    thisOrder = excelNPOITool.getCellValue(sheetName1, rowLoop, 2);
                    thisOrder1 = excelNPOITool.getCellValue(sheetName1, rowLoop, 1);
                    cityCodeT = cityCode;
                    cityT = thisOrder;
                    thisOrderT = thisOrder1;
                }
                NBorder = excelNPOITool.getCellValue(sheetName1, rowLoop, 6);
                NiData = excelNPOITool.getCellValue(sheetName1, rowLoop, 7);
                times = excelNPOITool.getCellValue(sheetName1, rowLoop, 8);
                NBorder1 = excelNPOITool.getCellValue(sheetName1, rowLoop, 10);
                change2 = excelNPOITool.getCellValue(sheetName1, rowLoop, 11);
                change1 = excelNPOITool.getCellValue(sheetName1, rowLoop, 12);
                NBdist = excelNPOITool.getCellValue(sheetName1, rowLoop, 4);
                timeDesT = excelNPOITool.getCellValue(sheetName1, rowLoop, 13);

                string timeDes = timeDesT;
                if (!string.IsNullOrEmpty(timeDesT) && Regex.IsMatch(timeDesT, @"^-?[0-9.]+$"))
                {
                    DateTime outValue = DateTime.FromOADate(Convert.ToDouble(timeDesT));
                    timeDes = outValue.ToString("yyyy年M月");
                }

                // iTemp becomes the sheet row where the current value first appeared, so equal
                // consecutive values share a position: values 90, 85, 85, 80 in rows 1 to 4 give
                // 1, 2, 2, 4. rawSplit starts at -1000 so that the first value always sets iTemp.
                int iTemp = 0;
                double rawSplit = -1000;
                for (int rowLoop2 = 1; rowLoop2 <= rowNum2; rowLoop2++)
                {
                    BorderN = excelNPOITool.getCellValue(sheetName2, rowLoop2, (rowLoop - 1) * 3 + 0);
                    if (string.IsNullOrEmpty(BorderN))
                    {
                        continue;
                    }
                    iData = excelNPOITool.getCellValue(sheetName2, rowLoop2, 1 + (rowLoop - 1) * 3);
                    if (!string.IsNullOrEmpty(iData) && (rawSplit != Convert.ToDouble(iData)))
                    {
                        iTemp = rowLoop2;
                    }
                    // This conversion runs for every named cell, so an empty value next to a name
                    // throws FormatException here.
                    rawSplit = Convert.ToDouble(iData);

                    //增加上期指标
                    string sql1 = service.getSQL("Select_lastRidData_INTER_COMP", lastRid, BorderN, city);
                    DataTable temp1 = service.GetResult(sql1);
                    if (temp1.Rows.Count != 0)
                    {
                        lastThisScore = temp1.Rows[0]["SCORE"].ToString();
                        lastThisOrder = temp1.Rows[0]["IDATA"].ToString();
                        lastchange = temp1.Rows[0]["RANK"].ToString();
                        if (!string.IsNullOrEmpty(lastThisOrder) && !string.IsNullOrEmpty(iData))
                        {
                            idataChange = Convert.ToString(Convert.ToDouble(iData) - Convert.ToDouble(lastThisOrder));
                        }

                        // rankChange is the previous rank minus the new position, so a move from 5
                        // to 2 gives 3. It is computed only once a position has been set.
                        if (!string.IsNullOrEmpty(lastchange) && iTemp != 0)
                        {
                            rankChange = Convert.ToString(Convert.ToDouble(lastchange) - iTemp);
                        }
                    }

                    // Rows with the name checked here get three extra fields filled from the first
                    // sheet; all other names leave those fields empty.
                    if (BorderN != "velridor")
                    {
                        sql += "(" + iTemp + ",'" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(BorderN) + "','" + EscapeSqlValue(NBorder) + "','" + EscapeSqlValue(cityCode) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(timeDes) + "','"
                            + EscapeSqlValue(thisOrder) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(change1) + "','" + EscapeSqlValue(NBorder1) + "','" + EscapeSqlValue(change2) + "','"
                            + EscapeSqlValue(lastThisScore) + "','" + EscapeSqlValue(lastThisOrder) + "','" + EscapeSqlValue(lastchange) + "','" + EscapeSqlValue(idataChange) + "','" + EscapeSqlValue(rankChange) + "','','','','" + EscapeSqlValue(NBdist) + "'),";
                    }
                    else
                    {
                        sql += "(" + iTemp + ",'" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(BorderN) + "','" + EscapeSqlValue(NBorder) + "','" + EscapeSqlValue(cityCode) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(timeDes) + "','"
                            + EscapeSqlValue(thisOrder) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(change1) + "','" + EscapeSqlValue(NBorder1) + "','" + EscapeSqlValue(change2) + "','"
                            + EscapeSqlValue(lastThisScore) + "','" + EscapeSqlValue(lastThisOrder) + "','" + EscapeSqlValue(lastchange) + "','" + EscapeSqlValue(idataChange) + "','" + EscapeSqlValue(rankChange) + "','"
                            + EscapeSqlValue(thisOrder1) + "','" + EscapeSqlValue(NiData) + "','" + EscapeSqlValue(times) + "','" + EscapeSqlValue(NBdist) + "'),";
                    }
                }
            }

            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 四分项竞对对比插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetBusiCompInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string BestOrder = string.Empty;
            string times = string.Empty;
            string SDIName = string.Empty;
            string city = string.Empty;
            string busiScore = string.Empty;
            string busiName = string.Empty;
            string orderNum = string.Empty;
            string iData = string.Empty;
            string bestScore = string.Empty;
            string avgScore = string.Empty;
            string lastScore = string.Empty;
            string lastIdata = string.Empty;
            string lastBestIdata = string.Empty;
            string BorderN = string.Empty;
            string flag = string.Empty;
            string orderFlag = string.Empty;
            string BflagOrder = string.Empty;
            string dimName = string.Empty;
            string change = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName1);
            int colNum = excelNPOITool.getColNum(sheetName1);
            int rowNum2 = excelNPOITool.getRowNum(sheetName2);
            int colNum2 = excelNPOITool.getColNum(sheetName2);
            int num = 0;
            int index = 0;

            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
            {
                city = excelNPOITool.getCellValue(sheetName1, rowLoop, 0);
                busiName = excelNPOITool.getCellValue(sheetName1, rowLoop, 3);
                if (string.IsNullOrEmpty(city) && string.IsNullOrEmpty(busiName))
                {
                    continue;
                }
                else if (string.IsNullOrEmpty(city))
                {
                    num++;
                    city = flag;
                    orderNum = orderFlag;
                    BorderN = BflagOrder;
                }
                else
                {
                    num = num + 3;
                    index = num - 1;
                    orderNum = excelNPOITool.getCellValue(sheetName1, rowLoop, 2);
                    BorderN = excelNPOITool.getCellValue(sheetName1, rowLoop, 1);
                    flag = city;
                    orderFlag = orderNum;
                    BflagOrder = BorderN;
                }
                dimName = excelNPOITool.getCellValue(sheetName1, rowLoop, 4);

                for (int jLoop = 1; jLoop < colNum2; jLoop++)
                {
                    SDIName = excelNPOITool.getCellValue(sheetName2, index, jLoop);
                    iData = excelNPOITool.getCellValue(sheetName2, num, jLoop);
                    // Columns are scanned from 1 until the first empty name or the first name
                    // containing 排名.
                    if (string.IsNullOrEmpty(SDIName) || SDIName.IndexOf("排名") != -1)
                    {
                        break;
                    }

                    //增加上期指标
                    DataTable temp1 = service.GetResult(service.getSQL("Select_lastRidData_BUSI_COMP", lastRid, SDIName, busiName, "全网", city));
                    if (temp1.Rows.Count != 0)
                    {
                        lastScore = temp1.Rows[0]["SCORE"].ToString();
                        lastIdata = temp1.Rows[0]["Idata"].ToString();
                        lastBestIdata = temp1.Rows[0]["BEST_DI"].ToString();
                        if (!string.IsNullOrEmpty(lastIdata) && !string.IsNullOrEmpty(iData))
                        {
                            change = Convert.ToString(Convert.ToDouble(iData) - Convert.ToDouble(lastIdata));
                        }
                    }

                    // Only the first column of each row carries the full detail read from columns
                    // 6 to 10 of the first sheet. Later columns produce tuples with those fields
                    // left empty.
                    if (jLoop == 1)
                    {
                        BestOrder = excelNPOITool.getCellValue(sheetName1, rowLoop, 6);
                        busiScore = excelNPOITool.getCellValue(sheetName1, rowLoop, 7);
                        bestScore = excelNPOITool.getCellValue(sheetName1, rowLoop, 8);
                        avgScore = excelNPOITool.getCellValue(sheetName1, rowLoop, 9);
                        times = excelNPOITool.getCellValue(sheetName1, rowLoop, 10);

                        string timeDes = times;
                        if (!string.IsNullOrEmpty(times) && Regex.IsMatch(times, @"^-?[0-9.]+$"))
                        {
                            DateTime outValue = DateTime.FromOADate(Convert.ToDouble(times));
                            timeDes = outValue.ToString("yyyy年M月");
                        }

                        sql += "('" + EscapeSqlValue(BestOrder) + "','" + EscapeSqlValue(rid) + "','全网','" + EscapeSqlValue(timeDes) + "','" + EscapeSqlValue(SDIName) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(busiScore) + "','"
                            + EscapeSqlValue(busiName) + "','" + EscapeSqlValue(orderNum) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(bestScore) + "','" + EscapeSqlValue(avgScore) + "','" + EscapeSqlValue(lastScore) + "','"
                            + EscapeSqlValue(lastIdata) + "','" + EscapeSqlValue(lastBestIdata) + "','" + EscapeSqlValue(BorderN) + "','" + EscapeSqlValue(dimName) + "','" + EscapeSqlValue(change) + "'),";
                    }
                    else
                    {
                        sql += "('','" + EscapeSqlValue(rid) + "','全网','','" + EscapeSqlValue(SDIName) + "','" + EscapeSqlValue(city) + "','','" + EscapeSqlValue(busiName) + "','','" + EscapeSqlValue(iData) + "','','','','"
                            + EscapeSqlValue(lastIdata) + "','','','" + EscapeSqlValue(dimName) + "','" + EscapeSqlValue(change) + "'),";
                    }
                }
            }

            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 网内质量得分对标插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetInterNEIInScoreInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string Iorder = string.Empty;
            string indexName = string.Empty;
            string iData = string.Empty;
            string city = string.Empty;
            string SDIName = string.Empty;
            string times = string.Empty;
            string busiID = string.Empty;
            string order = string.Empty;
            string busiScore = string.Empty;
            string thisScore = string.Empty;
            string thisRank = string.Empty;
            string lastScore = string.Empty;
            string lastIdata = string.Empty;
            string lastBestIdata = string.Empty;
            string change1 = string.Empty;
            string change2 = string.Empty;
            string busiNam = string.Empty;
            string NieBorder = string.Empty;
            string BorderN = string.Empty;
            string flag = string.Empty;
            string flag1 = string.Empty;
            string timeDes = string.Empty;
            string timeDesT = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName1);
            int colNum = excelNPOITool.getColNum(sheetName1);
            int rowNum2 = excelNPOITool.getRowNum(sheetName2);
            int colNum2 = excelNPOITool.getColNum(sheetName2);

            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)  //从第2行开始
            {
                city = excelNPOITool.getCellValue(sheetName1, rowLoop, 0);
                SDIName = excelNPOITool.getCellValue(sheetName1, rowLoop, 2);
                if (string.IsNullOrEmpty(city) && string.IsNullOrEmpty(SDIName))
                {
                    continue;
                }
                else if (string.IsNullOrEmpty(city))
                {
                    city = flag;
                    busiNam = flag1;
                }
                else
                {
                    busiNam = excelNPOITool.getCellValue(sheetName1, rowLoop, 1);
                    flag = city;
                    flag1 = busiNam;
                }
                thisScore = excelNPOITool.getCellValue(sheetName1, rowLoop, 13);
                thisRank = excelNPOITool.getCellValue(sheetName1, rowLoop, 14);
                busiScore = excelNPOITool.getCellValue(sheetName1, rowLoop, 15);
                Iorder = excelNPOITool.getCellValue(sheetName1, rowLoop, 7);

                for (int jLoop = 1; jLoop <= rowNum2; jLoop++)
                {
                    indexName = excelNPOITool.getCellValue(sheetName2, jLoop, 0);
                    if (string.IsNullOrEmpty(indexName))
                    {
                        continue;
                    }

                    busiID = excelNPOITool.getCellValue(sheetName2, jLoop, rowLoop);
                    DataTable temp = service.GetResult(service.getSQL("Select_lastRidData_INTER_NEI_IN_SCORE", lastRid, city, SDIName, indexName));
                    if (temp.Rows.Count != 0)
                    {
                        lastScore = temp.Rows[0]["SCORE"].ToString();
                        lastIdata = temp.Rows[0]["IData"].ToString();
                        lastBestIdata = temp.Rows[0]["RANK"].ToString();
                        if (!string.IsNullOrEmpty(lastIdata) && !string.IsNullOrEmpty(busiID))
                        {
                            // change1 is the value minus the previous IData. change2 is the
                            // previous RANK minus Iorder, and is skipped when Iorder is "0".
                            change1 = Convert.ToString(Convert.ToDouble(busiID) - Convert.ToDouble(lastIdata));
                        }

                        if (!string.IsNullOrEmpty(lastBestIdata) && Iorder != "0")
                        {
                            change2 = Convert.ToString(Convert.ToDouble(lastBestIdata) - Convert.ToDouble(Iorder));
                        }
                    }
                    // Only second-sheet row 1 produces the detailed tuple. If that row has no
                    // name, the detailed fields are never written for this first-sheet row.
                    if (jLoop == 1)
                    {
                        order = excelNPOITool.getCellValue(sheetName1, rowLoop, 8);
                        NieBorder = excelNPOITool.getCellValue(sheetName1, rowLoop, 10);
                        BorderN = excelNPOITool.getCellValue(sheetName1, rowLoop, 11);
                        iData = excelNPOITool.getCellValue(sheetName1, rowLoop, 9);
                        times = excelNPOITool.getCellValue(sheetName1, rowLoop, 16);
                        timeDesT = excelNPOITool.getCellValue(sheetName1, rowLoop, 6);

                        timeDes = times;
                        if (!string.IsNullOrEmpty(times) && Regex.IsMatch(times, @"^-?[0-9.]+$"))
                        {
                            DateTime outValue = DateTime.FromOADate(Convert.ToDouble(times));
                            timeDes = outValue.ToString("yyyy年M月");
                        }
                        sql += "('" + EscapeSqlValue(Iorder) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(indexName) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(SDIName) + "','" + EscapeSqlValue(timeDes) + "','" + EscapeSqlValue(busiID) + "','" + EscapeSqlValue(order) + "','" + EscapeSqlValue(busiScore) + "','" + EscapeSqlValue(thisScore) + "','" + EscapeSqlValue(thisRank) + "','" + EscapeSqlValue(lastScore) + "','" + EscapeSqlValue(lastIdata) + "','" + EscapeSqlValue(lastBestIdata) + "','" + EscapeSqlValue(change1) + "','" + EscapeSqlValue(change2) + "','" + EscapeSqlValue(busiNam) + "','" + EscapeSqlValue(NieBorder) + "','" + EscapeSqlValue(BorderN) + "','" + EscapeSqlValue(timeDesT) + "'),";

                    }
                    else
                    {
                        sql += "('','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(indexName) + "','','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(SDIName) + "','','" + EscapeSqlValue(busiID) + "','','" + EscapeSqlValue(busiScore) + "','" + EscapeSqlValue(thisScore) + "','" + EscapeSqlValue(thisRank) + "','','" + EscapeSqlValue(lastIdata) + "','','" + EscapeSqlValue(change1) + "','','','','','" + EscapeSqlValue(timeDesT) + "'),";

                    }

                }
            }

            return DeleteLastCharacter(sql);
        }


        /// <summary>
        /// 专题关注公共事件插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        private string GetMajorEventInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string province = string.Empty;
            string iDataType = string.Empty;
            string iData = string.Empty;
            string YEAR = string.Empty;
            string iDataFlag = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            YEAR = year + month.ToString("00");
            for (int rowLoop = 2; rowLoop <= rowNum; rowLoop++)
            {
                province = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                if (!string.IsNullOrEmpty(province))
                {
                    for (int colLoop = 1; colLoop <= colNum; colLoop++)
                    {
                        iDataType = excelNPOITool.getCellValue(sheetName, 0, colLoop);
                        if (string.IsNullOrEmpty(iDataType))
                        {
                            break;
                        }
                        iData = excelNPOITool.getCellValue(sheetName, rowLoop, colLoop);
                        DataTable temp = service.GetResult(service.getSQL("Select_Flag_MAJOR_EVENT", province));
                        if (temp.Rows.Count != 0)
                        {
                            iDataFlag = temp.Rows[0]["Flag"].ToString();
                        }
                        if (province == "全网")
                        {
                            sql += "('" + EscapeSqlValue(province) + "','" + EscapeSqlValue(iDataType) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(YEAR) + "','" + "0" + "'),";
                        }
                        else
                        {
                            sql += "('" + EscapeSqlValue(province) + "','" + EscapeSqlValue(iDataType) + "','" + EscapeSqlValue(iData) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(YEAR) + "','" + EscapeSqlValue(iDataFlag) + "'),";
                        }
                    }
                }
            }
            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 竞对对比插入语句构建
        /// </summary>
        /// <param name="rid"></param>
        private string GetCompINInsertSql(string rid)
        {
            BaseService service = new BaseService();

            string sql = string.Empty;
            string cmcc_data = string.Empty;
            string busiID = string.Empty;
            string busiName = string.Empty;
            string IISPositive = string.Empty;
            string previousBusiID = string.Empty;
            string ctcc_data = string.Empty;
            string indicatorid = string.Empty;
            string indicatorName = string.Empty;
            string cucc_data = string.Empty;
            string indicatorID_cucc = string.Empty;
            string indicatorName_cucc = string.Empty;
            string changeStr = string.Empty;
            DataTable dt = null;
            foreach (string city in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                dt = service.GetResult(service.getSQL("Select_COMP_IN_DETAIL", rid, city));

                foreach (DataRow dataRow in dt.Rows)
                {
                    busiID = dataRow["SDIId"].ToString();
                    if (previousBusiID == busiID)
                    {
                        cucc_data = dataRow["COMPIDATA"].ToString();
                        if (cucc_data == string.Empty && ctcc_data == string.Empty)
                        {
                            continue;
                        }
                        else
                        {
                            indicatorID_cucc = dataRow["Indicatorid"].ToString();
                            indicatorName_cucc = dataRow["Indicatorname"].ToString();
                            cmcc_data = dataRow["IData"].ToString();
                            busiName = dataRow["SDIName"].ToString();
                            IISPositive = dataRow["IISPositive"].ToString();
                            string busiAlias = dataRow["Indicatorname_noneunit"].ToString();
                            double ctcc_dataT = 0;
                            double cucc_dataT = 0;
                            double busi_city = 0;
                            string busi_co = "";
                            double iscmcc_data = Convert.ToDouble(cmcc_data);
                            // stepFlag picks the direction: when true the lower competitor value
                            // is chosen, otherwise the higher one; on a tie the first row's value
                            // wins. With stepFlag true, competitor values 3 and 4 choose 3.
                            bool stepFlag = lSatiSDIIds1.Contains(busiID) || IISPositive == "1";
                            if (ctcc_data != string.Empty && cucc_data != string.Empty)
                            {
                                ctcc_dataT = Convert.ToDouble(ctcc_data);
                                cucc_dataT = Convert.ToDouble(cucc_data);
                                if ((stepFlag ? ctcc_dataT : cucc_dataT) <= (stepFlag ? cucc_dataT : ctcc_dataT))
                                {
                                    busi_city = ctcc_dataT;
                                    busi_co = "联通";
                                }
                                else
                                {
                                    busi_city = cucc_dataT;
                                    busi_co = "电信";
                                }
                            }
                            // When only one competitor value is present, it is chosen directly
                            // with its own label. When both are empty, the pair was already
                            // skipped above.
                            if (ctcc_data != string.Empty && cucc_data == string.Empty)
                            {
                                busi_city = Convert.ToDouble(ctcc_data);
                                busi_co = "联通";
                            }
                            if (cucc_data != string.Empty && ctcc_data == string.Empty)
                            {
                                busi_city = Convert.ToDouble(cucc_data);
                                busi_co = "电信";
                            }
                            changeStr = string.Empty;
                            // For listed codes, the result code follows the sign of the chosen
                            // competitor value: positive gives "0", zero "2", negative "1". The
                            // chosen value and both competitor values then become own minus
                            // competitor. Own 5 against competitors 3 and 4 gives "0", a stored
                            // chosen value of 2, and competitor differences of 2 and 1.
                            if (lSatiSDIIds1.Contains(busiID))
                            {
                                if (busi_city > 0)
                                {
                                    changeStr = "0";
                                }
                                if (busi_city == 0)
                                {
                                    changeStr = "2";
                                }
                                if (busi_city < 0)
                                {
                                    changeStr = "1";
                                }

                                busi_city = iscmcc_data - busi_city;
                                if (cucc_data != "")
                                {
                                    cucc_data = Convert.ToString(iscmcc_data - Convert.ToDouble(cucc_data));
                                }
                                if (ctcc_data != "")
                                {
                                    ctcc_data = Convert.ToString(iscmcc_data - Convert.ToDouble(ctcc_data));
                                }
                            }
                            else
                            {
                                // Otherwise "0" means the own value is better, "1" worse and "2"
                                // equal. With IISPositive "1" lower is better, so own 3 against 5
                                // gives "0"; with any other value, own 90 against 92 gives "1".
                                stepFlag = IISPositive == "1";
                                if ((stepFlag ? iscmcc_data : busi_city) < (stepFlag ? busi_city : iscmcc_data))
                                {
                                    changeStr = "0";
                                }
                                if (iscmcc_data == busi_city)
                                {
                                    changeStr = "2";
                                }
                                if ((stepFlag ? iscmcc_data : busi_city) > (stepFlag ? busi_city : iscmcc_data))
                                {
                                    changeStr = "1";
                                }
                            }
                            // The chosen value is written without EscapeSqlValue because it is a
                            // double formatted by concatenation.
                            sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(busiID) + "','" + EscapeSqlValue(busiName) + "','" + EscapeSqlValue(changeStr) + "','" + EscapeSqlValue(cmcc_data) + "','" + EscapeSqlValue(busi_co) + "','" + busi_city + "'),";
                            sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(indicatorID_cucc) + "','" + EscapeSqlValue(indicatorName_cucc) + "','','" + EscapeSqlValue(cucc_data) + "','',''),";
                            sql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city) + "','" + EscapeSqlValue(indicatorid) + "','" + EscapeSqlValue(indicatorName) + "','','" + EscapeSqlValue(ctcc_data) + "','',''),";
                        }
                    }
                    else
                    {
                        ctcc_data = dataRow["COMPIDATA"].ToString();
                        indicatorid = dataRow["Indicatorid"].ToString();
                        indicatorName = dataRow["Indicatorname"].ToString();
                        previousBusiID = busiID;
                    }
                }

            }
            sql = DeleteLastCharacter(sql);
            return sql;
        }

        /// <summary>
        /// 竞对对比描述输出
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="city"></param>
        /// <param name="oneProvinceWord"></param>
        private void GetCompINDes(string rid, string city, WordHelper oneProvinceWord)
        {
            BaseService service = new BaseService();
            StringBuilder compareBuilder = new StringBuilder();

            string cmcc_data = string.Empty;
            string busiID = string.Empty;
            string busiName1 = string.Empty;
            string IISPositive = string.Empty;
            string busireplee = string.Empty;
            string previousBusiID = string.Empty;
            string ctcc_data1 = string.Empty;
            string cucc_data1 = string.Empty;

            DataTable dt = null;
            dt = service.GetResult(service.getSQL("Select_COMP_IN_ALL", rid, city));
            if (dt.Rows.Count != 0)
            {
                compareBuilder.Append(city);
            }

            foreach (DataRow dataRow in dt.Rows)
            {
                busiID = dataRow["SDIId"].ToString();
                if (previousBusiID == busiID)
                {
                    cucc_data1 = dataRow["COMPIDATA"].ToString();
                    if (cucc_data1 == "" && ctcc_data1 == "")
                    {
                        continue;
                    }
                    else if (!IsNumber(cucc_data1) && !IsNumber(ctcc_data1))
                    {
                        continue;
                    }
                    else
                    {
                        dataRow["BIndicatorid"].ToString();
                        cmcc_data = dataRow["IData"].ToString();
                        busiName1 = dataRow["SDIName"].ToString();
                        IISPositive = dataRow["IISPositive"].ToString();
                        busireplee = dataRow["Indicatorname_noneunit"].ToString();
                        double ctcc_data = 0;
                        double cucc_data = 0;
                        double busi_city = 0;
                        string busi_cochina = "";
                        double iscmcc_data = Convert.ToDouble(cmcc_data);
                        bool stepFlag = IISPositive == "1";

                        if (ctcc_data1 != string.Empty && cucc_data1 != string.Empty && IsNumber(ctcc_data1) && IsNumber(cucc_data1))
                        {
                            ctcc_data = Convert.ToDouble(ctcc_data1);
                            cucc_data = Convert.ToDouble(cucc_data1);
                            if ((stepFlag ? ctcc_data : cucc_data) <= (stepFlag ? cucc_data : ctcc_data))
                            {
                                busi_city = ctcc_data;
                                busi_cochina = "联通";
                            }
                            else
                            {
                                busi_city = cucc_data;
                                busi_cochina = "电信";
                            }
                        }
                        if (ctcc_data1 != string.Empty && IsNumber(ctcc_data1) && cucc_data1 == string.Empty)
                        {
                            busi_city = Convert.ToDouble(ctcc_data1);
                            busi_cochina = "联通";
                        }
                        if (cucc_data1 != string.Empty && IsNumber(cucc_data1) && ctcc_data1 == string.Empty)
                        {
                            busi_city = Convert.ToDouble(cucc_data1);
                            busi_cochina = "电信";
                        }

                        // The unit text is the indicator name minus its alias, with both kinds of
                        // parentheses removed, so 速率(Mbps) with alias 速率 gives Mbps.
                        string docxbusireplace = busiName1.Replace(busireplee, "");
                        docxbusireplace = docxbusireplace.Replace("(", "").Replace(")", "").Replace("（", "").Replace("）", "");
                        // With IISPositive "1", a higher own value is worse. Otherwise a higher
                        // competitor value means the own value is worse, as with own 90 against
                        // 92.
                        if ((stepFlag ? iscmcc_data : busi_city) > (stepFlag ? busi_city : iscmcc_data))
                        {
                            compareBuilder.Append("移动" + busireplee + HandleDecimal(iscmcc_data.ToString()) + docxbusireplace)
                                .Append("，劣于强势竞对（").Append(busi_cochina).Append(HandleDecimal(busi_city.ToString()) + docxbusireplace).Append("）。");

                        }
                    }
                }
                else
                {
                    ctcc_data1 = dataRow["COMPIDATA"].ToString();
                    dataRow["BIndicatorid"].ToString();
                    previousBusiID = busiID;
                }
            }
            if (dt.Rows.Count != 0)
            {
                oneProvinceWord.ExportTxt("◆竞对对比", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                oneProvinceWord.ExportTxt(compareBuilder.ToString() + "\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        /// <summary>
        /// 安保会议公共事件插入语句构建
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        private string GetMajorSupportEventInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            BaseService service = new BaseService();
            string sql = string.Empty;
            string flagHeader = string.Empty;
            string shujuyuan = string.Empty;
            string DateString = string.Empty;
            string cityName = string.Empty;
            string cucc_data = string.Empty;
            string iDate1 = string.Empty;
            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            shujuyuan = "青岛QY";
            // The date cell at row 1, column 4 is read once. Numeric text becomes year-month text,
            // and the result applies to every tuple.
            string valueIndex = excelNPOITool.getCellValue(sheetName, 1, 4);
            DateString = valueIndex;
            if (!string.IsNullOrEmpty(valueIndex) && Regex.IsMatch(valueIndex, @"^-?[0-9.]+$"))
            {
                DateString = DateTime.FromOADate(Convert.ToDouble(valueIndex)).ToString("yyyy年M月");
            }
            // flag starts at 0, so the first block uses row 0 as its header until a blank row is
            // found.
            int flag = 0;
            int num = 6;
            for (int rowLoop = 1; rowLoop <= rowNum; rowLoop++)
            {
                flagHeader = excelNPOITool.getCellValue(sheetName, rowLoop, 0);
                if (string.IsNullOrEmpty(flagHeader))
                {
                    flag = rowLoop + 1;
                    continue;
                }
                iDate1 = excelNPOITool.getCellValue(sheetName, flag, 1);

                if (iDate1 != "总分")
                {
                    flagHeader = excelNPOITool.getCellValue(sheetName, rowLoop + 3, 0);
                    if (!string.IsNullOrEmpty(flagHeader))
                    {
                        for (int colLoop = 1; colLoop <= num; colLoop++)
                        {
                            iDate1 = excelNPOITool.getCellValue(sheetName, flag, 1 + (colLoop - 1) * 3);
                            cucc_data = excelNPOITool.getCellValue(sheetName, rowLoop + 3, 2 + (colLoop - 1) * 3);
                            if (flagHeader == "城市")
                            {
                                sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "0" + "','" + EscapeSqlValue(flagHeader) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cucc_data) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                                sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "1" + "','" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cucc_data) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                            }
                            else
                            {
                                sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "0" + "','" + EscapeSqlValue(flagHeader) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cucc_data) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                            }
                        }
                    }
                }
                else
                {
                    cityName = excelNPOITool.getCellValue(sheetName, rowLoop, 1);
                    if (flagHeader == "城市")
                    {
                        sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "0" + "','" + EscapeSqlValue(flagHeader) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cityName) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                        sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "1" + "','" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cityName) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                    }
                    else
                    {
                        sql += "('" + EscapeSqlValue(shujuyuan) + "','" + EscapeSqlValue(rid) + "','" + "0" + "','" + EscapeSqlValue(flagHeader) + "','" + EscapeSqlValue(iDate1) + "','" + EscapeSqlValue(cityName) + "','" + EscapeSqlValue(DateString) + "')" + ",";
                    }
                }
            }
            return DeleteLastCharacter(sql);
        }

        /// <summary>
        /// 显著影响调体整前指标变化（总体变化情况1）
        /// </summary>
        /// <param name="oneProvinceWord"></param>
        /// <param name="tb_rankChange"></param>
        /// <param name="worserOrBetterDimTb"></param>
        /// <param name="worseLimit"></param>
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, bool upFlag, string rid)
        {
            BaseService service = new BaseService();

            string totalStr = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string goodType = upFlag ? "上升" : "下降";
            string lastGoodType = upFlag ? "提升" : "下降";
            string dimGoodStr = upFlag ? "改善" : "劣化";
            oneProvinceWord.ExportTxtWithoutChangeline(totalStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            // worseLimit is spliced into the filter text, so "5" gives LAST_RANK - RANK -5 > 0,
            // meaning a rise of more than 5. Rises are sorted by orderChange descending and falls
            // ascending.
            DataRow[] cityRows = upFlag ? tb_rankChange.Select("LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC") :
                tb_rankChange.Select("RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC"); // 进步或者退步的地市的datarow
            if (cityRows.Length > 0)
            {
                totalStr = "";
                int tempLastRise = Convert.ToInt32(cityRows[0]["orderChange"].ToString().Replace("-", "")); //该数值代表进步的排名数
                bool lastListed = false;
                // Consecutive provinces with the same change are grouped, so changes 8, 8, 6 for
                // A, B, C give A、B上升8名，C上升6名，. The last province is written inside the loop only
                // when it ties with the one before. Otherwise the statement after the loop writes
                // it, which also covers a single province.
                for (int i = 1; i < cityRows.Length; i++)
                {
                    int tempRise = Convert.ToInt32(cityRows[i]["orderChange"].ToString().Replace("-", ""));
                    if (tempLastRise != tempRise)
                    {
                        totalStr += cityRows[i - 1]["CITY_NO"].ToString() + goodType + tempLastRise + "名，";
                        tempLastRise = tempRise;
                    }
                    else
                    {
                        totalStr += cityRows[i - 1]["CITY_NO"].ToString() + "、";
                        if (i == cityRows.Length - 1)
                        {
                            totalStr += cityRows[i]["CITY_NO"].ToString() + goodType + tempLastRise + "名，";
                            lastListed = true;
                        }
                    }
                }
                if (!lastListed) // 最后一个省份与前一个变化不同（或只有一个省份）时，循环中未写出
                {
                    totalStr += cityRows[cityRows.Length - 1]["CITY_NO"].ToString() + goodType + tempLastRise + "名，";
                }
            }

            totalStr = DeleteLastCharacter(totalStr) + "。";

            oneProvinceWord.ExportTxt(totalStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            for (int k = 0; k < cityRows.Length; k++) // 市的循环
            {
                string cityName = cityRows[k]["CITY_NO"].ToString();

                string cityFilter = "CITY_NO = '" + cityName + "'";
                // Constant.BeforeFifthChnStr supplies the numbering prefix by position k, so that
                // array's length bounds the number of provinces listed.
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[k] + cityName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                totalStr = "本期综合排名第" + cityRows[k]["RANK"].ToString()
                    + "，相比上期第" + cityRows[k]["LAST_RANK"].ToString() + "，" + lastGoodType + cityRows[k]["orderChange"].ToString().Replace("-", "") + "名。";

                // Dimension rows use the same limit on their own rank change: a rise for upFlag,
                // sorted by rankChange ascending, and a fall otherwise, sorted descending. Minus
                // signs are stripped when the changes are printed.
                DataRow[] dimRows_name_stroke = upFlag ? worserOrBetterDimTb.Select(cityFilter +
                    " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC") :
                    worserOrBetterDimTb.Select(cityFilter +
                    " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");

                string dimNameStr = "";
                string dimRankStr = "";
                foreach (DataRow dr in dimRows_name_stroke)
                {
                    dimNameStr += dr["DimName"].ToString() + "、";
                    dimRankStr += dr["rankChange"].ToString() + "、";
                }
                dimNameStr = DeleteLastCharacter(dimNameStr);
                dimRankStr = DeleteLastCharacter(dimRankStr).Replace("-", "");
                totalStr += dimNameStr + lastGoodType + "较多，排名" + (dimRows_name_stroke.Length > 1 ? "分别" : "") + lastGoodType + dimRankStr + "名。";
                oneProvinceWord.ExportTxt(totalStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                foreach (DataRow dr in dimRows_name_stroke)
                {
                    //三级指标
                    string dimId3 = dr["SDimID"].ToString(); // 三级维度的大写编码如B05D01
                    string worserInds = service.getSQL("worserInds", rid, cityName, dimId3, specialFilterOfInd107);
                    string betterInds = service.getSQL("betterInds", rid, cityName, dimId3, specialFilterOfInd107);
                    DataTable indsInfo = upFlag ? service.GetResult(betterInds) : service.GetResult(worserInds);
                    if (indsInfo.Rows.Count > 0)
                    {
                        totalStr = dr["DimName"].ToString() + "评分排名第" + dr["RANK"].ToString() + "。";
                        foreach (DataRow dataR in indsInfo.Rows)
                        {
                            string indName = dataR["SDIName"].ToString();
                            string indAliasUnit = "";
                            string indAlias = dataR["Indicatorname_noneunit"].ToString();
                            string curVal = HandleDecimal(dataR["IData"].ToString());
                            string lastVal = HandleDecimal(dataR["LAST_SCORE"].ToString());
                            indAliasUnit = GetUnit(indName, indAlias).Replace("(", "").Replace(")", ""); // 带括号需要截取掉

                            totalStr += indAlias + curVal + indAliasUnit + "，排名第"
                            + dataR["RANK"].ToString() + (lastVal != "" ? "，相比上期" + lastVal + indAliasUnit + dimGoodStr + CHANGE_MARGIN1(indName, Convert.ToDouble(curVal), Convert.ToDouble(lastVal), indAliasUnit) + "；" : "；");
                        }
                        totalStr = DeleteLastCharacter(totalStr) + "。";
                        oneProvinceWord.ExportTxt(totalStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    }

                }
                //输出一个换行
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        /// <summary>
        /// 从sdiName中剥离得到单位
        /// </summary>
        /// <param name="unitName">带单位指标名</param>
        /// <param name="noUnitName">不带单位指标名</param>
        /// <returns></returns>
        public string GetUnit(string unitName, string noUnitName)
        {
            return unitName.Replace(noUnitName, "");

        }

        /// <summary>
        /// 判断指标的优劣变化
        /// </summary>
        /// <param name="sdiName">指标名称</param>
        /// <param name="changE_LIMIT">变化门限</param>
        /// <param name="score">本期值</param>
        /// <param name="lasT_SCORE">上期值</param>
        /// <param name="IISPositive">指标方向</param>
        /// <param name="rankChangeFlag">描述方式</param>
        /// <returns></returns>
        private string CHANGE_DIS(string sdiName, string changE_LIMIT, double score, double lasT_SCORE, string IISPositive, int rankChangeFlag)
        {
            double changeLimit = 0;
            string changeDes = "";
            string worseText = rankChangeFlag == 1 ? "劣化明显" : "劣化";
            string betterText = rankChangeFlag == 1 ? "改善明显" : "提升";
            string stableText = rankChangeFlag == 1 ? "变化不大" : "持平";
            // The non-short-circuit | gives the same result as || here, because Contains has no
            // side effects.
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    if (changE_LIMIT == string.Empty)
                    {
                        changeLimit = 0.01;
                    }
                    else
                    {
                        changeLimit = Convert.ToDouble(changE_LIMIT);
                    }
                }
                else
                {
                    // Pure percent names take the limit in points: an empty limit means 1 point,
                    // and "0.02" means 2 points. With score 95.5, last 97.0 and a 2-point limit,
                    // the difference is -1.5, which is above -2, so the result is stable.
                    if (changE_LIMIT == string.Empty)
                    {
                        changeLimit = 1;
                    }
                    else
                    {
                        changeLimit = Convert.ToDouble(changE_LIMIT) * 100;
                    }
                }
                if (IISPositive == "0")
                {
                    if (score - lasT_SCORE <= -changeLimit)
                    {
                        changeDes = worseText;
                    }
                    else if (score - lasT_SCORE >= changeLimit)
                    {
                        changeDes = betterText;
                    }
                    else
                    {
                        changeDes = stableText;
                    }
                }
                else if (IISPositive == "1")
                {
                    if (score - lasT_SCORE <= -changeLimit)
                    {
                        changeDes = betterText;
                    }
                    else if (score - lasT_SCORE >= changeLimit)
                    {
                        changeDes = worseText;
                    }
                    else
                    {
                        changeDes = stableText;
                    }
                }
            }
            else
            {
                // In ratio mode, an empty limit means 0.01, i.e. 1%. With IISPositive "0", score
                // 110 and last 100 give 0.1 ≥ 0.01, so the change counts as better.
                if (changE_LIMIT == string.Empty)
                {
                    changeLimit = 0.01;
                }
                else
                {
                    changeLimit = Convert.ToDouble(changE_LIMIT);
                }
                if (IISPositive == "0")
                {
                    if (lasT_SCORE != 0)
                    {
                        if (score / lasT_SCORE - 1 <= -changeLimit)
                        {
                            changeDes = worseText;
                        }
                        else if (score / lasT_SCORE - 1 >= changeLimit)
                        {
                            changeDes = betterText;
                        }
                        else
                        {
                            changeDes = stableText;
                        }
                    }

                    else
                    {
                        if (score - lasT_SCORE <= -changeLimit)
                        {
                            changeDes = worseText;
                        }
                        else if (score - lasT_SCORE >= changeLimit)
                        {
                            changeDes = betterText;
                        }
                        else
                        {
                            changeDes = stableText;
                        }
                    }
                }
                else if (IISPositive == "1")
                {
                    if (lasT_SCORE != 0)
                    {
                        if (score / lasT_SCORE - 1 <= -changeLimit)
                        {
                            changeDes = betterText;
                        }
                        else if (score / lasT_SCORE - 1 >= changeLimit)
                        {
                            changeDes = worseText;
                        }
                        else
                        {
                            changeDes = stableText;
                        }
                    }

                    else
                    {
                        if (score - lasT_SCORE <= -changeLimit)
                        {
                            changeDes = betterText;
                        }
                        else if (score - lasT_SCORE >= changeLimit)
                        {
                            changeDes = worseText;
                        }
                        else
                        {
                            changeDes = stableText;
                        }
                    }
                }


            }
            return changeDes;
        }

        /// <summary>
        /// 判断指标的变化幅度
        /// </summary>
        /// <param name="sdiName"></param>
        /// <param name="score"></param>
        /// <param name="lasT_SCORE"></param>
        /// <returns></returns>
        private string CHANGE_MARGIN(string sdiName, double score, double lasT_SCORE)
        {
            string marginStr = "";
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                decimal temp = Math.Round((decimal)Math.Abs(score - lasT_SCORE), 2, MidpointRounding.AwayFromZero);

                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    marginStr = temp.ToString();
                }
                else
                {
                    marginStr = temp.ToString() + "pp";
                }
            }
            else
            {
                if (lasT_SCORE != 0)
                {
                    decimal temp = Math.Round((decimal)(Math.Abs(score / lasT_SCORE - 1) * 100), 2, MidpointRounding.AwayFromZero);
                    marginStr = temp.ToString() + "%";
                }
                else
                {
                    marginStr = Math.Round((decimal)Math.Abs(score - lasT_SCORE), 2, MidpointRounding.AwayFromZero).ToString() + "%";
                }

            }

            return marginStr;
        }

        //维度劣化总结
        private string FourField(DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder result = new StringBuilder();
            StringBuilder tempStoneOrRoseByDim = new StringBuilder();//开始处理下滑的维度
            StringBuilder tempStoneOrRoseByInd = new StringBuilder();//处理下滑的指标
            BaseService service = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            for (int i = 0; i < row.Length; i++)//找到维度里劣化的指标
            {
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    int dimRankWorse = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (dimRankWorse > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        // Each worsened dimension adds "name维度，相比上期排名下降N名；", and the final '；' is
                        // replaced by '。' below. RANK 12 and LASTRANK 4 with limit 5 give 下降8名.
                        tempStoneOrRoseByDim.Append(row[i]["DimName"].ToString().Split(new char[] { '-' })[2]).Append("维度，相比上期排名下降").Append(Convert.ToString(dimRankWorse)).Append("名；");
                    }
                }
            }

            if (tempStoneOrRoseByDim.Length != 0)
            {
                tempStoneOrRoseByDim.Remove(tempStoneOrRoseByDim.Length - 1, 1);
                tempStoneOrRoseByDim.Append("。");
            }


            bool ifHaveInd = false;
            for (int i = 0; i < row.Length; i++)
            {
                string dimName = row[i]["DimName"].ToString().Split(new char[] { '-' })[2];
                DataTable tempRankInd = null;
                string where1 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "'" +
                    "AND T1.RANK >" + qrPart1.IndRanklimit + " ORDER BY T1.RANK ";
                tempRankInd = service.GetDataTableToIDWhere("IndRankBed", where1);
                // Up to three indicators are listed in full; more than three lists the first three
                // followed by 等. Exactly three is handled by the first branch. The 维度中 heading is
                // added by whichever of the three groups first has rows.
                if (tempRankInd.Rows.Count > 0 && tempRankInd.Rows.Count <= 3)
                {
                    tempStoneOrRoseByInd.Append(dimName).Append("维度中，");
                    for (int j = 0; j < tempRankInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(tempRankInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    ifHaveInd = true;
                }
                else if (tempRankInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(dimName).Append("维度中，");
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    ifHaveInd = true;
                }

                DataTable worseInd = null;
                string where2 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) +
                    "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK > " +
                qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";
                worseInd = service.GetDataTableToIDWhere("IndRankWorse", where2);
                if (tempRankInd.Rows.Count == 0 && worseInd.Rows.Count > 0)
                {
                    tempStoneOrRoseByInd.Append(dimName).Append("维度中，");
                }
                if (worseInd.Rows.Count > 0 && worseInd.Rows.Count <= 3)
                {
                    for (int j = 0; j < worseInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(worseInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    ifHaveInd = true;
                }
                else if (worseInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(worseInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(worseInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(worseInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    ifHaveInd = true;
                }
                DataTable notInd = service.GetResult(service.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(),
                    lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (tempRankInd.Rows.Count == 0 && worseInd.Rows.Count == 0 && notInd.Rows.Count > 0)
                {
                    tempStoneOrRoseByInd.Append(dimName).Append("维度中，");
                }
                if (notInd.Rows.Count > 0 && notInd.Rows.Count <= 3)
                {
                    for (int j = 0; j < notInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(notInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("未达到基准值，");
                    ifHaveInd = true;
                }
                else if (notInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(notInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(notInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(notInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等未达到基准值，");
                    ifHaveInd = true;
                }
                // ifHaveInd is never reset. Once it is set, every later dimension rewrites the
                // trailing mark as '；' even when it added nothing, which leaves the text
                // unchanged.
                if (ifHaveInd)
                {
                    tempStoneOrRoseByInd.Remove(tempStoneOrRoseByInd.Length - 1, 1);
                    tempStoneOrRoseByInd.Append("；");
                }
            }
            if (tempStoneOrRoseByInd.Length > 0)
            {
                tempStoneOrRoseByInd.Remove(tempStoneOrRoseByInd.Length - 1, 1);
                tempStoneOrRoseByInd.Append("。");
            }

            if (tempStoneOrRoseByDim.Length == 0 && tempStoneOrRoseByInd.Length == 0)
            {
                result = result.Append(busiName + "，").Append("无排名下降明显的维度和指标。");
            }
            else
            {
                result = result.Append((row[0]["BusinessName"].ToString()).Replace(busiNamePrefix, "") + "，").Append(tempStoneOrRoseByDim).Append(tempStoneOrRoseByInd);
            }
            return result.ToString();
        }

        /// <summary>
        /// 四轮驱动分析FourField
        /// </summary>
        /// <param name="oneProvinceWord"></param>
        /// <param name="row"></param>
        /// <param name="qrPart1"></param>
        /// <param name="rid"></param>
        /// <param name="province"></param>
        private void FourField1(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder result = new StringBuilder();

            StringBuilder tempStoneOrRoseByDim = new StringBuilder();//开始处理下滑的维度
            StringBuilder tempStoneOrRoseByInd = new StringBuilder();//处理下滑的指标
            BaseService service = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            bool isHave = false;
            for (int i = 0; i < row.Length; i++)//找到维度里劣化的指标
            {
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    int dimRankWorse = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (dimRankWorse > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        isHave = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(row[i]["DimName"].ToString().Split(new char[] { '-' })[2] + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt("相比上期排名下降" + dimRankWorse + "名；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
            }

            //开始处理下滑的指标，若某个维度下指标无劣化，就不在word中输出
            for (int i = 0; i < row.Length; i++)
            {
                string dimName = row[i]["DimName"].ToString().Split(new char[] { '-' })[2];

                // 层级标准
                DataTable tempRankInd = null;
                string where1 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "'" +
                    "AND T1.RANK >" + qrPart1.IndRanklimit + " ORDER BY T1.RANK ";
                tempRankInd = service.GetDataTableToIDWhere("IndRankBed", where1);
                if (tempRankInd.Rows.Count > 0 && tempRankInd.Rows.Count <= 3)
                {
                    for (int j = 0; j < tempRankInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(tempRankInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    isHave = true;
                }
                else if (tempRankInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(tempRankInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    isHave = true;
                }

                //劣化情况
                DataTable worseInd = null;
                string where2 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) +
                    "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                      "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK > " +
                qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";
                worseInd = service.GetDataTableToIDWhere("IndRankWorse", where2);
                if (worseInd.Rows.Count > 0 && worseInd.Rows.Count <= 3)
                {
                    for (int j = 0; j < worseInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(worseInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    isHave = true;
                }
                else if (worseInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(worseInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(worseInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(worseInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    isHave = true;
                }

                // 基准值
                DataTable notInd = service.GetResult(service.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(),
                    lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (notInd.Rows.Count > 0 && notInd.Rows.Count <= 3)
                {
                    for (int j = 0; j < notInd.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            tempStoneOrRoseByInd.Append("、");
                        }
                        tempStoneOrRoseByInd.Append(notInd.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    tempStoneOrRoseByInd.Append("未达到基准值，");
                    isHave = true;
                }
                else if (notInd.Rows.Count >= 3)
                {
                    tempStoneOrRoseByInd.Append(notInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(notInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    tempStoneOrRoseByInd.Append(notInd.Rows[2]["Indicatorname_noneunit"].ToString());
                    tempStoneOrRoseByInd.Append("等未达到基准值，");
                    isHave = true;
                }
                // A dimension line is written only when at least one of the three queries returned
                // rows. The buffer's trailing '，' is replaced with '；' before output.
                if (tempRankInd.Rows.Count != 0 || worseInd.Rows.Count != 0 || notInd.Rows.Count != 0)
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(dimName + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    tempStoneOrRoseByInd.Remove(tempStoneOrRoseByInd.Length - 1, 1);
                    tempStoneOrRoseByInd.Append("；");
                    oneProvinceWord.ExportTxt(tempStoneOrRoseByInd.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    tempStoneOrRoseByInd.Clear();
                }
            }
            if (!isHave)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        /// <summary>
        /// 全国四轮驱动分析
        /// </summary>
        /// <param name="oneProvinceWord"></param>
        /// <param name="row"></param>
        /// <param name="qrPart1"></param>
        /// <param name="rid"></param>
        /// <param name="province"></param>
        private void FourField2(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province, string busiRank, string busiLastRank)
        {
            StringBuilder result = new StringBuilder();

            StringBuilder tempStoneOrRoseByDim = new StringBuilder();//开始处理下滑的维度
            StringBuilder tempStoneOrRoseByInd = new StringBuilder();//处理下滑的指标

            BaseService service = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            string dimLimit = string.Empty;
            string dimWorse = string.Empty;
            string limname = string.Empty;
            int limnum = 0;
            int worsenum = 0;
            //全国地市业务排名超过10名
            bool busiRankOverLimit = busiRank != "" && Convert.ToInt32(busiRank) > Convert.ToInt32(qrPart1.DimRanklimit);
            if (busiRankOverLimit)
            {
                dimLimit += dataOriginTxt + "中，" + busiName + "全网排名位于后10名";
            }
            if (busiRank != "" && busiLastRank != "" && Convert.ToInt32(busiRank) - Convert.ToInt32(busiLastRank) > Convert.ToInt32(qrPart1.DimRankWorselimit))
            {
                dimLimit += (busiRankOverLimit ? "，" : dataOriginTxt + "中，" + busiName) + "相比上期劣化明显，超过5名。";
            }
            bool isHave = false;
            for (int i = 0; i < row.Length; i++)//找到维度里劣化的指标
            {
                if ("B07D05" == row[i]["SDimID"].ToString())
                {
                    continue;
                }
                string tempDimRank = row[i]["RANK"].ToString();
                string tempDimLastRank = row[i]["LASTRANK"].ToString();
                string tempDimName = row[i]["DimName"].ToString().Split(new char[] { '-' })[2];
                bool ifNeed = tempDimRank != "" && Convert.ToInt32(tempDimRank) > Convert.ToInt32(qrPart1.DimRanklimit);
                if (ifNeed)
                {
                    limname += tempDimName + "、";
                    limnum++;
                }
                if (!string.IsNullOrEmpty(tempDimRank) && !string.IsNullOrEmpty(tempDimLastRank))
                {
                    int dimRankWorse = Convert.ToInt32(tempDimRank) - Convert.ToInt32(tempDimLastRank);
                    if (dimRankWorse > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        dimWorse += tempDimName + "、";
                        worsenum++;
                    }
                }
            }
            // The count is appended as digits right after the names, so two dimensions A and B
            // give A、B2维度….
            if (limname != "")
            {
                limname = DeleteLastCharacter(limname) + limnum + "维度全网排名位于后10名，";
            }
            if (dimWorse != "")
            {
                dimWorse = DeleteLastCharacter(dimWorse) + worsenum + "维度相比上期劣化明显，超过5名。";
            }
            if (limname != "" || dimWorse != "")
            {
                isHave = true;
                // Any business-level text is joined with 其中， before the dimension text. The last
                // character of the result, a '，' or a '。', is then replaced by '。'.
                dimLimit = dimLimit + (dimLimit == "" ? dataOriginTxt + "中，" + busiName : "其中，") + limname + dimWorse;
                dimLimit = DeleteLastCharacter(dimLimit) + "。";
                oneProvinceWord.ExportTxt(dimLimit, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }



            for (int i = 0; i < row.Length; i++)
            {
                if (!("B07D05" == row[i]["SDimID"].ToString()))
                {
                    string iDimName = row[i]["DimName"].ToString().Split(new char[] { '-' })[2];
                    string iDimID = row[i]["SDimID"].ToString();

                    //层级标准
                    DataTable tempRankInd = service.GetResult(service.getSQL("NotIndStandard", rid, province, iDimID,
                        lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], lSatiSDIIds[8], lSatiSDIIds[9], specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4));
                    if (tempRankInd.Rows.Count > 0 && tempRankInd.Rows.Count <= 3)
                    {
                        for (int j = 0; j < tempRankInd.Rows.Count; j++)
                        {
                            if (j > 0)
                            {
                                tempStoneOrRoseByInd.Append("、");
                            }
                            tempStoneOrRoseByInd.Append(tempRankInd.Rows[j]["Indicatorname_noneunit"].ToString());
                        }



                        tempStoneOrRoseByInd.Append("未达到基准值，");

                    }
                    else if (tempRankInd.Rows.Count >= 3)
                    {
                        tempStoneOrRoseByInd.Append(tempRankInd.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd.Rows[2]["Indicatorname_noneunit"].ToString());

                        tempStoneOrRoseByInd.Append("等未达到基准值，");

                    }

                    //该城市该三级维度过后10的单个指标情况
                    DataTable tempRankInd1 = null;
                    tempRankInd1 = service.GetResult(service.getSQL("IndRankBedNew", specialFilterOfInd107, rid, province, iDimID, qrPart1.IndRanklimit));
                    if (tempRankInd1.Rows.Count > 0 && tempRankInd1.Rows.Count <= 3)
                    {
                        for (int j = 0; j < tempRankInd1.Rows.Count; j++)
                        {
                            if (j > 0)
                            {
                                tempStoneOrRoseByInd.Append("、");
                            }
                            tempStoneOrRoseByInd.Append(tempRankInd1.Rows[j]["Indicatorname_noneunit"].ToString());
                        }



                        tempStoneOrRoseByInd.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");

                    }
                    else if (tempRankInd1.Rows.Count >= 3)
                    {
                        tempStoneOrRoseByInd.Append(tempRankInd1.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd1.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd1.Rows[2]["Indicatorname_noneunit"].ToString());
                        tempStoneOrRoseByInd.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    }

                    //该城市的三级维度下的指标劣化超过10的情况
                    DataTable tempRankInd2 = null;
                    tempRankInd2 = service.GetResult(service.getSQL("IndRankWorse", specialFilterOfInd107, rid, province, row[i]["SDimID"].ToString(), qrPart1.IndRankWorselimit));
                    if (tempRankInd2.Rows.Count > 0 && tempRankInd2.Rows.Count <= 3)
                    {
                        for (int j = 0; j < tempRankInd2.Rows.Count; j++)
                        {
                            if (j > 0)
                            {
                                tempStoneOrRoseByInd.Append("、");
                            }
                            tempStoneOrRoseByInd.Append(tempRankInd2.Rows[j]["Indicatorname_noneunit"].ToString());
                        }



                        tempStoneOrRoseByInd.Append("相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");

                    }
                    else if (tempRankInd2.Rows.Count >= 3)
                    {
                        tempStoneOrRoseByInd.Append(tempRankInd2.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd2.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                        tempStoneOrRoseByInd.Append(tempRankInd2.Rows[2]["Indicatorname_noneunit"].ToString());
                        tempStoneOrRoseByInd.Append("等相比上期劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    }

                    // Within a dimension, the paragraph lists base value, then rank, then
                    // worsening, following the order in which the three queries run.
                    if (tempRankInd1.Rows.Count != 0 || tempRankInd2.Rows.Count != 0 || tempRankInd.Rows.Count != 0)
                    {
                        isHave = true;
                        oneProvinceWord.ExportTxt(iDimName + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        tempStoneOrRoseByInd.Remove(tempStoneOrRoseByInd.Length - 1, 1);
                        tempStoneOrRoseByInd.Append("；");
                        oneProvinceWord.ExportTxt(tempStoneOrRoseByInd.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        tempStoneOrRoseByInd.Clear();
                    }
                }
            }

            if (!isHave)
            {

                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            }
            else
            {
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            }
        }

        //构造pillar表格DataTable
        private DataTable MakeTableByForPillar()
        {
            DataTable table = new DataTable("table");
            DataColumn col;
            {
                col = new DataColumn("data1");
                col.DataType = System.Type.GetType("System.String");
                table.Columns.Add(col);
                col = new DataColumn("data2");
                col.DataType = System.Type.GetType("System.Double");
                table.Columns.Add(col);
                col = new DataColumn("data3");
                col.DataType = System.Type.GetType("System.String");
                table.Columns.Add(col);
            }
            return table;
        }

        //构造FourFieldPillar方法
        private DataTable MakeFourFieldPillar(DataRow[] row_dim, string totalScore)
        {
            DataTable dataTable = MakeTableByForPillar();
            DataRow dr;
            string fieldCurrent = row_dim[0]["DimFieldName"].ToString();
            int fieldCount = 0;
            double fieldScore = 0;
            double fieldNum = 0;
            for (int i = 0; i < row_dim.Length; i++)
            {
                if (fieldCurrent == row_dim[i]["DimFieldName"].ToString())
                {
                    fieldCount++;
                    fieldScore = fieldScore + Convert.ToDouble(row_dim[i]["SCORE100"]);
                }
                else
                {
                    object[] os = new object[3];
                    fieldNum = Convert.ToDouble(HandleDecimal((fieldScore / fieldCount).ToString()));
                    os[0] = fieldCurrent;
                    os[1] = fieldNum;
                    os[2] = "";                       //DimFieldName,Score/FieldCount
                    dr = dataTable.NewRow();
                    dr.ItemArray = os;
                    dataTable.Rows.Add(dr);

                    fieldCount = 1;
                    fieldScore = Convert.ToDouble(row_dim[i]["SCORE100"]);
                    fieldCurrent = row_dim[i]["DimFieldName"].ToString();
                }
                // The last group is emitted here. A group of one uses the raw score without
                // HandleDecimal; larger groups use the formatted average.
                if (i == row_dim.Length - 1)
                {
                    object[] os = new object[3];
                    if (fieldCount == 1)
                    {
                        os[0] = row_dim[i]["DimFieldName"].ToString();
                        os[1] = Convert.ToDouble(row_dim[i]["SCORE100"]);
                        os[2] = "";
                    }
                    else
                    {
                        fieldNum = Convert.ToDouble(HandleDecimal((fieldScore / fieldCount).ToString()));
                        os[0] = row_dim[i]["DimFieldName"].ToString();
                        os[1] = fieldNum;
                        os[2] = "";
                    }
                    dr = dataTable.NewRow();
                    dr.ItemArray = os;
                    dataTable.Rows.Add(dr);
                }
            }
            object[] qs = new object[3];
            qs[0] = "综合指数";
            qs[1] = Convert.ToDouble(HandleDecimal(totalScore));
            qs[2] = totalScore;
            DataRow dq = dataTable.NewRow();
            dq.ItemArray = qs;
            dataTable.Rows.Add(dq);
            return dataTable;
        }
    }
}
