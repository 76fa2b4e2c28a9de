/*
 * Builds bimonthly network and business quality assessment reports as Word documents: one book per
 * province, or a single national charts book, all drawn from database results for a report id. The
 * constructor empties the output folders, derives the period ordinal from the month and copies
 * layout settings. ExportAllWord then loads the external workbook into two dictionaries and calls
 * ExportWord for each province or ExportWord_Country for the national book. ExportWord queries
 * scores through BaseService and writes narrative text, per-business tables through
 * GenerateBusiDimTable and FourField2, a feedback workbook from GenerateFeedbackExcel that is
 * embedded after saving, an indicator detail table, and two radar charts placed into bookmarks
 * made earlier. The shared excelTool field is replaced by each Excel step, and the table of
 * contents is filled only after all content exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Office.Interop.Word;
using RALRAVIA.DataAccess;
using RALRAVIA.Utils;
using static RALRAVIA.Service.WordOutputUtil;
using System.IO;
using RALRAVIA.Model;
using System.Text.RegularExpressions;
using DBHelper;
using System.Threading;
namespace RALRAVIA.Service
{
    /// <summary>
    /// One instance is bound to one year, month, ranking type and data source. The export methods
    /// all read its settings, id lists and external-data dictionaries, so these fields act as
    /// shared state for every book produced in a run.
    /// </summary>
    public class BimonthlyReport
    {
        #region 宏变量        
        private const string specialSDIId = "B01D07I02300";
        //4g网络整体满意度
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200";
        /// <summary>
        /// Together with the Lt line above, these eight ids go into lSatiSDIIds in declaration
        /// order. That is the positional order in which the IndStandard, NotIndStandard and
        /// totalLessIndNumAndName templates receive them.
        /// </summary>
        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100";
        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400";
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300";
        //个人客户满意度
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600";
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500";
        /**家宽用户上网满意度（问卷调查）**/
        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200";
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100";
        //整体满意度
        private const string NetSatiSDIId = "B05D02S002I00200";
        /// <summary>
        /// With the line above, the NetSatiSDIId constants go into lSatiSDIIds1. The competitor
        /// section checks that list to pick the comparison direction and the gap wording.
        /// </summary>
        private const string NetSatiSDIId1 = "B05D02S002I00300";
        private const string NetSatiSDIId2 = "B05D02S002I00400";
        // 问卷调查整体满意度 B05D02S002I00400
        private const string NetSatiSDIId3 = "B05D02S002I00400";
        /// <summary>
        /// 新业务前缀
        /// </summary>
        private const string busiNamePrefix = "四轮十维-";
        /// <summary>
        /// 12月添加过滤逻辑
        /// </summary>
        private const string specialFilterOfInd107 = "0.00";
        #endregion
        #region 成员变量
        /// <summary>
        /// Replaced by each Excel step in turn: the feedback workbook, the province radar workbook
        /// and the national chart workbook. ExportAllWord closes it in its finally block while a
        /// workbook is still open, and the error paths close it too.
        /// </summary>
        public QExcelHelper excelTool;
        /// <summary>
        /// Used only by ImportExternalData to read the external workbook, and closed in that
        /// method's finally block after both sheets are read or a read fails.
        /// </summary>
        public QNPOIHelper excelNPOITool;
        public string excelPath = "";
        /// <summary>
        /// The layout numbers from excelBeginRow down to appendixTableColNum are copied from
        /// SystemSettings in the constructor and are not changed by any method here.
        /// </summary>
        public int excelBeginRow;
        public int excelBeginCol;
        public int provinceBeginRow;
        public int numberOfNetIndicator;
        public int radarBeginARow;
        public int radarBeginPRow;
        public int radarBeginCol;
        public int radarNumOfNetIndicator;
        public int tableColNum; //输出表格的列数
        public int tableBeginRow;
        public int tableBeginCol;
        public int appendixTableRowNum;
        public int appendixTableColNum;
        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();
        public string wordOutPath = "";
        public string excelTempPath = "";
        public string externalDataPath = "";
        public string radarPath = "";
        /// <summary>
        /// A value of 1 gives the 集团+省报数据 file prefix and fills the HQ-plus-province column group
        /// of the dimension tables. Any other value gives the 集团数据 prefix and fills the HQ-only
        /// group instead.
        /// </summary>
        private int dataOriginType = 1; // 报告输出口径 
        /// <summary>
        /// Besides the wording, type selects the 相对 or 绝对 filename suffix and raw rank versus
        /// Rank_Disc text in the tables. In the detail table it also decides whether ORDER_REL
        /// copies the rank or is computed by the ORDER_REL helper.
        /// </summary>
        private int type = 1;  //新增分析方式 type 1 相对 2绝对
        public DataTable tablelist_All;
        /// <summary>
        /// Each style bundles the values unpacked into every InsertTitle and ExportTxt call: color,
        /// font, underline, Delline, bold, italic and size. Body text uses ParagraphLevelFontStyle,
        /// with bold forced to true for names that should stand out.
        /// </summary>
        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;

        /// <summary>
        /// Set once in the constructor. year prefixes the period wording. month feeds the period
        /// ordinal and the 1月-&lt;month&gt;月 span in the overall text.
        /// </summary>
        private int year;
        private int month;
        /// <summary>
        /// The Chinese ordinal of the two-month period. It is used in the cover, the page header,
        /// the feedback file name and most period sentences.
        /// </summary>
        private string quarter = "";
        /// <summary>
        /// Eight ids in the order the constructor adds them. The SQL templates read them by
        /// position 0 to 7, so the order matters as much as the content.
        /// </summary>
        private List<string> lSatiSDIIds = new List<string>();
        /// <summary>
        /// Ids whose competitor comparison uses the reversed direction and the data-minus-opponent
        /// gap wording in the 竞对对比 paragraph.
        /// </summary>
        private List<string> lSatiSDIIds1 = new List<string>();

        /// <summary>
        /// The fixed order in which the four business tables and the per-business analysis are
        /// emitted. A business id with no rows in the query results is passed over in both places.
        /// </summary>
        private List<string> lBusiOrder = new List<string>();
        /// <summary>
        /// Filled from Sheet2 and keyed by the first cell of each row, with the whole row as the
        /// value. ExportWord reads index 1 as a completion fraction and index 2 as the abnormal
        /// indicator count.
        /// </summary>
        Dictionary<string, List<string>> DIndCompleteDetail = new Dictionary<string, List<string>>();
        /// <summary>
        /// Filled from Sheet1 the same way. ExportWord reads index 1 as the yes/no answer about the
        /// quality management room and index 3 as the staff count.
        /// </summary>
        Dictionary<string, List<string>> DPersonManageDetail = new Dictionary<string, List<string>>();
        /// <summary>
        /// Six entries, one for each two-month period of a year. The constructor indexes it with
        /// month / 2 - 1.
        /// </summary>
        private string[] BimonthlyNameMapping = new string[] { "一", "二", "三", "四", "五", "六" };
        #endregion
        #region 构造函数
        /// <summary>
        /// Both output folders are emptied as the object is built, so files from an earlier run are
        /// gone before anything new is generated.
        /// </summary>
        public BimonthlyReport(string wordOutPath, string excelTempPath, string externalDataPath, string radarPath, int year, int month, int type, int dataOriginType,
            fontStyle DocFontStyle, fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle, fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.excelTempPath = excelTempPath;
            this.externalDataPath = externalDataPath;

            // The folders are cleared before the period lookup below. A month that makes that
            // lookup throw still leaves both folders empty.
            ClearDirectory(wordOutPath);
            ClearDirectory(excelTempPath);
            this.radarPath = radarPath;
            // year, month, type and dataOriginType are fixed for the life of the object, and every
            // export from this instance uses the same values.
            this.year = year;
            this.month = month;
            this.type = type;
            this.dataOriginType = dataOriginType;
            // Maps the even month that closes a two-month period to its ordinal, so 2 gives "一", 4
            // gives "二" and 12 gives "六". An odd month shares the slot of the month before it: 3 /
            // 2 - 1 = 0, so 3 also gives "一". Month 1 gives index -1, and month 13 or more goes
            // past the end; both throw before any file is written.
            quarter = BimonthlyNameMapping[month / 2 - 1];

            /**网络整体满意度**/
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId3);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId3);

            /**家宽业务问卷满意度**/
            lSatiSDIIds1.Add(NetSatiSDIId);
            lSatiSDIIds1.Add(NetSatiSDIId1);
            lSatiSDIIds1.Add(NetSatiSDIId2);
            //问卷满意度
            lSatiSDIIds1.Add(NetSatiSDIId3);
            /**四轮，新业务汇总表格中的业务存储顺序**/
            lBusiOrder.Add("B05");
            lBusiOrder.Add("B06");
            lBusiOrder.Add("B07");
            lBusiOrder.Add("B08");

            // loadIndicators runs before any field is read from the settings object. The layout
            // numbers copied below come from that loaded state.
            SystemSettings setting = new SystemSettings();
            setting.loadIndicators();
            Utils.FileLog.WriteLog("loadIndicators");
            this.excelBeginRow = setting.excelBeginRow;
            this.excelBeginCol = setting.excelBeginCol;
            this.provinceBeginRow = setting.provinceBeginRow;
            this.numberOfNetIndicator = setting.numberOfNetIndicator;
            this.radarBeginARow = setting.radarBeginARow;
            this.radarBeginPRow = setting.radarBeginPRow;
            this.radarBeginCol = setting.radarBeginCol;
            this.radarNumOfNetIndicator = setting.radarNumOfNetIndicator;
            this.tableColNum = setting.tableColNum;
            this.tableBeginRow = setting.tableBeginRow;
            this.tableBeginCol = setting.tableBeginCol;
            this.appendixTableRowNum = setting.appendixTableRowNum;
            this.appendixTableColNum = setting.appendixTableColNum;
            this.DocFontStyle = DocFontStyle;
            this.FirstLevelFontStyle = FirstLevelFontStyle;
            this.SecondLevelFontStyle = SecondLevelFontStyle;
            this.ThirdLevelFontStyle = ThirdLevelFontStyle;
            this.ForthLevelFontStyle = ForthLevelFontStyle;
            this.FifthLevelFontStyle = FifthLevelFontStyle;
            this.ParagraphLevelFontStyle = ParagraphLevelFontStyle;
            Utils.FileLog.WriteLog("QuarterReport构造函数");
        }
        #endregion

        #region 输出各省公司Word
        /// <summary>
        /// Returns null on success, or the exception message when generation fails. "全部" runs every
        /// province except the two pseudo-names. "全网" runs the national charts only and needs no
        /// external workbook.
        /// </summary>
        public string ExportAllWord(string rid, string export_province, QRPart1 qrPart1, string qid)
        {
            // Any exception from the chosen export path, including a rethrow from ExportWord in
            // single-province mode, is turned into the returned message by the catch below.
            try
            {
                // The external workbook supplies the per-province completion and team data that
                // the provincial books read. The national book doesn't use it.
                if (export_province != "全网")
                {
                    ImportExternalData();
                }

                if (export_province == "全部")
                {
                    
                    // Every name of Constant.Province is visited in declaration order. The two
                    // pseudo-names are skipped and each remaining name gets its own book.
                    foreach (string name in Enum.GetNames(typeof(Constant.Province)))
                    {
                        if ((name != "全部")&&(name!="全网"))
                        {
                            // isAll true makes ExportWord write a failed province to the dated
                            // error file and return normally, so one bad province does not stop
                            // the others.
                            ExportWord(name, type, rid, qrPart1, qid, true);
                        }
                    }
                }
                else if (export_province == "全网")
                {
                    // The national book is built with isAll false, so its failure propagates here
                    // and its message is returned to the caller.
                    ExportWord_Country("全网", type, rid, qrPart1, qid, false);
                }
                else
                {
                    // A single named province is exported with isAll false, so any exception it
                    // raises reaches the catch below.
                    ExportWord(export_province, type, rid, qrPart1, qid, false);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is returned. ExportWord has already written the
                // province and message to the service log before rethrowing.
                return ex.Message;
            }
            finally
            {
                // Any Excel instance still open after a failure is closed here, so a stray Excel
                // process isn't left running.
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }
            }
            // null tells the caller that no exception escaped. In an all-province run, individual
            // failures are recorded only in the error file.
            return null;
        }

        /// <summary>
        /// Loads Sheet1 into DPersonManageDetail and Sheet2 into DIndCompleteDetail. Errors are
        /// swallowed, so a missing file only shows up later as a KeyNotFoundException in
        /// ExportWord.
        /// </summary>
        private void ImportExternalData()
        {
            try
            {
                // The helper is created on externalDataPath and opened before either sheet is
                // read.
                excelNPOITool = new QNPOIHelper(externalDataPath);
                excelNPOITool.OpenExcel();
                //激活工作薄    
                string sheetName = "Sheet1";
                // Sheet1 is read before Sheet2. If the first read throws, Sheet2 is never read.
                ReadSheetDataToContainer(excelNPOITool, sheetName, DPersonManageDetail);
                sheetName = "Sheet2";
                ReadSheetDataToContainer(excelNPOITool, sheetName, DIndCompleteDetail);
            }
            catch (Exception e)
            {
                // Rows added to either dictionary before the exception stay there, so a partial
                // import can still serve some provinces.
                return;
            }
            finally
            {
                if (excelNPOITool != null && excelNPOITool.workbook != null)
                {
                    excelNPOITool.CloseExcel();
                }
            }
        }
        /// <summary>
        /// Row 0 is treated as a header and skipped. Rows with an empty first cell are ignored.
        /// Each kept row is keyed by its first cell and stores every column, including the key at
        /// index 0. A duplicate city name makes Dictionary.Add throw, which ends the whole import.
        /// </summary>
        private void ReadSheetDataToContainer(QNPOIHelper excelNPOITool, string sheetName, Dictionary<string, List<string>> container)
        {
            // Rows are read from 1 through totRows inclusive, and columns from 0 through totCols -
            // 1.
            int totRows = excelNPOITool.getRowNum(sheetName);
            int totCols = excelNPOITool.getColNum(sheetName);
            for (int i = 1; i <= totRows; i++)
            {
                string cityName = excelNPOITool.getCellValue(sheetName, i, 0);
                if (!string.IsNullOrEmpty(cityName))
                {
                    List<string> rowData = new List<string>();
                    // Every stored row has totCols cells. ExportWord's fixed indexes 1, 2 and 3
                    // therefore need the sheets to have at least four columns.
                    for (int j = 0; j < totCols; j++)
                    {
                        rowData.Add(excelNPOITool.getCellValue(sheetName, i, j));
                    }
                    // Keys are the raw cell text, so they must match the province names passed to
                    // ExportWord exactly, including any stray spaces.
                    container.Add(cityName, rowData);
                }
            }

        }


        /// <summary>
        /// Writes one province book from start to finish: the cover and header, chapter one with
        /// rankings, tables and follow-up sections, the embedded feedback workbook, chapter two's
        /// indicator table, then radar charts, page numbers and the table of contents. On failure
        /// it closes Word and Excel, then either rethrows or writes the dated error file, depending
        /// on isAll.
        /// </summary>
        private void ExportWord(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            // One BaseService instance serves every query of this book. SQL templates are fetched
            // by name through getSQL and run with GetResult or GetDataTableToIDWhere.
            RALRAVIA.DataAccess.BaseService baseService = new BaseService();
            WordHelper oneProvinceWord = null;
            try
            {
                RALRAVIA.Utils.FileLog.WriteLog("ExportWord");
                // The name combines a prefix chosen by dataOriginType, the province, and a 相对 or
                // 绝对 suffix chosen by type. The same province therefore gets different files under
                // different settings.
                string filename = (dataOriginType == 1 ? "集团+省报数据-" : "集团数据-") + "天衡通信四轮十维网络质量评估报告-"
                    + province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx";
                string fullFileName = wordOutPath + "\\" + filename;
                RALRAVIA.Utils.FileLog.WriteLog("WordHelper");
                // 创建Word文件
                oneProvinceWord = new WordHelper(fullFileName);
                oneProvinceWord.buildWordFile();
                RALRAVIA.Utils.FileLog.WriteLog("buildWordFile");
                // One-and-a-half line spacing is set once for the whole book before any content is
                // added.
                oneProvinceWord.setLineSpacing(Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpace1pt5);


                #region 报告首页：

                // Blank lines push the title block down the cover page. The spacing lines use
                // 10.5-point 宋体 rather than the document font.
                string space_FirstTitle1 = "\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(space_FirstTitle1, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体"
                    , DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5F, 6, false);


                string firsttitle1 = "天衡通信";   //报告第一个标题
                oneProvinceWord.InsertTitle(firsttitle1, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font
                    , DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36F, 6, true);
                firsttitle1 = "四轮十维网络质量评估报告\n（" + province + "册）";
                oneProvinceWord.InsertTitle(firsttitle1, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font
                    , DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36F, 6, true);


                string space_FirstTitle3 = "\n\n\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(space_FirstTitle3, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体"
                    , DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5F, 6, false);


                // With month 4 the period line reads year followed by 年第二期, using the ordinal
                // derived in the constructor.
                string firsttitle2 = year + "年第" + quarter + "期";        //报告第二部分标题
                oneProvinceWord.InsertTitle(firsttitle2, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font
                    , DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22F, 6, true);

                oneProvinceWord.InsertBreakNextPage();

                // 插入分页符
                oneProvinceWord.InsertBreakNextPage();
                #endregion

                #region 报告页眉：
                // 在所有页面的页眉处输入文字
                string headStr1 = " 天衡通信四轮十维网络质量评估报告-" + province + "册-第" + quarter + "期\n";

                // The header text repeats the province and the period ordinal on every page.
                oneProvinceWord.ExportHeaderFooter(headStr1, true, "", true);

                #endregion

                #region 章节一：总体情况

                // beginNum indexes Constant.BeforeTitleStr for chapter numbering. It is 0 for this
                // chapter and is incremented to 1 for the indicator analysis chapter.
                int beginNum = 0;
                Utils.FileLog.WriteLog("第一部分输出" + province);

                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[beginNum] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline,
                    FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);
                beginNum++;

                oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline,
                    SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);


                // totalDesSb is reused for many paragraphs in this method and cleared after each
                // one is written. Any new use has to clear it first, or it carries earlier text
                // into the next paragraph.
                StringBuilder totalDesSb = new StringBuilder();
                // 获取该省份的各维度打分
                DataTable totalScoreTb = null;
                DataTable busiScroeTb = null;
                DataTable busiDimScoreTb = null;
                /*******************四轮十维开始******************/

                totalScoreTb = baseService.GetResult(baseService.getSQL("Select_DimScore_ByRid", province, rid));

                // busiScroeTb holds one row per business plus the overall row with SBUSIID '0000'.
                // busiDimScoreTb holds the dimension rows of each business.
                busiScroeTb = baseService.GetResult(baseService.getSQL("Select_BusiScore_ByRid", province, rid));

                busiDimScoreTb = baseService.GetResult(baseService.getSQL("Select_Busi_DimScore_ByRid", province, rid));

                // Indicator rows for this report, province and questionnaire id, limited to rows
                // with a NOP_NUMBER. Each value is passed through EscapeSql before being spliced
                // into the WHERE text. The result needs iDataLT and iDataDX columns, because the
                // loop below writes into them.
                DataTable QR_Bussi_Rank = baseService.GetDataTableToIDWhere("Select_QR_Rid_CityNo", " WHERE T1.RID = '" 
                    + EscapeSql(rid) + "' AND T1.CITY_NO = '" + EscapeSql(province) + "' AND T1.QId= '" + EscapeSql(qid) + "' AND T1.NOP_NUMBER <> '' ORDER BY T1.CITY_NO, T1.SDimID, T1.SDIId");

                #region 竞对数据
                /**联通的竞对数据**/
                for (int di = 0; di < QR_Bussi_Rank.Rows.Count; di++) 
                {
                    // Each indicator costs two extra queries: the second argument is 2 for the
                    // iDataLT fetch and 3 for the iDataDX fetch. Only the first result row's IData
                    // is kept. With no result, the column keeps what the main query returned.
                    DataTable tmp_tb_Lt = baseService.GetResult(baseService.getSQL("Select_CompeteData", QR_Bussi_Rank.Rows[di]["sdiid"].ToString(), 2, rid,province));
                    if (tmp_tb_Lt.Rows.Count != 0) {
                        QR_Bussi_Rank.Rows[di]["iDataLT"] = tmp_tb_Lt.Rows[0]["IData"].ToString();
                    }
                    /**电信的竞对数据**/
                    DataTable tmp_tb_Dx = baseService.GetResult(baseService.getSQL("Select_CompeteData", QR_Bussi_Rank.Rows[di]["sdiid"].ToString(), 3, rid, province));
                    if (tmp_tb_Dx.Rows.Count != 0) {
                        QR_Bussi_Rank.Rows[di]["iDataDX"] = tmp_tb_Dx.Rows[0]["IData"].ToString();
                    }
                }
                #endregion




                /*******************四轮十维结束******************/
                DataRow[] busiScore = busiScroeTb.Select("SBUSIID = '0000'");

                // Assumes the business score table has a row with SBUSIID '0000', the overall row.
                // Without one, the [0] index throws and the whole province fails.
                string totalRank = ConvertToInt(busiScore[0]["RANK"].ToString());
                // ConvertToInt drops any decimal part, so a stored rank of "5.0" becomes "5", and
                // an empty value stays empty.
                string totalLastRank = ConvertToInt(busiScore[0]["LASTRANK"].ToString());

                // An empty rank stays empty instead of being described, so a province with no
                // previous rank gets no change wording.
                string totalDisc = totalRank == "" ? "" : Rank_Disc(Convert.ToInt32(totalRank));
                string totalLastDisc = totalLastRank == "" ? "" : Rank_Disc(Convert.ToInt32(totalLastRank));
                // totalChange is computed only when both ranks exist. It feeds the comparison
                // clause in both sentence variants below.
                string totalChange = totalRank == "" || totalLastRank == "" ? ""
                                                        : Rank_Change(Convert.ToInt32(totalRank), Convert.ToInt32(totalLastRank));

                if (totalRank != "" && totalLastRank != "")
                {
                    string totalMargin = Convert.ToString(Math.Abs(Convert.ToInt32(totalLastRank) - Convert.ToInt32(totalRank)));
                }
                // type 2 (absolute) prints numeric ranks. type 1 (relative) prints the rank
                // description from Rank_Disc.
                if (type == 2)
                {
                    // type 2 prints the raw RANK. When a previous rank exists, it also prints the
                    // raw previous rank before the change wording.
                    totalDesSb.Append(province + year + "年第" + quarter + "期四轮十维网络质量评估结果全国排名").Append(busiScore[0]["RANK"].ToString());
                    // An empty LASTRANK ends the sentence with 。 directly after the current rank,
                    // with no comparison clause.
                    totalDesSb = string.IsNullOrEmpty(busiScore[0]["LASTRANK"].ToString()) ? totalDesSb.Append("。") : totalDesSb.Append(",上季度排名").Append(busiScore[0]["LASTRANK"].ToString()).Append("，相比上季评分排名").Append(totalChange).Append("。");

                }
                else
                {
                    // type 1 prints the rank description and the change wording, without the
                    // previous rank itself.
                    totalDesSb.Append(province + year + "年第" + quarter + "期四轮十维网络质量评估结果全国排名").Append(totalDisc);
                    totalDesSb = string.IsNullOrEmpty(busiScore[0]["LASTRANK"].ToString()) ? totalDesSb.Append("。") : totalDesSb.Append("，相比上季评分排名").Append(totalChange).Append("。");

                }

                oneProvinceWord.ExportTxtWithoutChangeline(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                    ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                #region 区域无短板现象输出
                /**获得区域无短板现象**/
                if (qrPart1.If_UpSpace)
                {
                    // Runs only when If_UpSpace is set. The business part is written first, then
                    // the dimension part.
                    RALRAVIA.Utils.FileLog.WriteLog("***轮子、维度提升空间调用开始");
                    // Dimensions or businesses ranked 20th or worse are listed as having room to
                    // improve.
                    DataRow[] dim_hasLess = totalScoreTb.Select(" SDimID<>'0000' AND RANK >= '20'");
                    DataRow[] busi_hasLess = busiScroeTb.Select(" SBUSIID<>'0000' AND RANK >= '20'");
                    string busi_lesString = "";
                    // When nothing ranks 20th or worse, the lowest-scoring business is named
                    // instead, unless every business scores exactly 100. Rows are sorted ascending
                    // by score, so [0] is the weakest.
                    if (busi_hasLess.Length == 0)
                    {
                        DataRow[] busiScoreRow = busiScroeTb.Select("SBUSIID<>'0000'", "doubleScore ASC");
                        double maxScore = 100;
                        // The sentence is skipped only when both the lowest and the highest score
                        // equal 100, which means every score is 100.
                        if (busiScoreRow.Length != 0 && (Convert.ToDouble(busiScoreRow[0]["SCORE100"]) != maxScore || Convert.ToDouble(busiScoreRow[busiScoreRow.Length - 1]["SCORE100"]) != maxScore))
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            // busiNamePrefix is stripped first. The name is passed with the bold
                            // argument set to true, while the lead-in and closing text use the
                            // style's own bold setting.
                            oneProvinceWord.ExportTxtWithoutChangeline(busiScoreRow[0]["BUSIName"].ToString().Replace(busiNamePrefix,""), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        // Matching names are joined with 、 in the order Select returned them.
                        // Businesses A and B give A、B, written bold in one piece.
                        for (int i = 0; i < busi_hasLess.Length; i++)
                        {
                            busi_lesString = busi_lesString + busi_hasLess[i]["BUSIName"].ToString().Replace(busiNamePrefix, "") + "、";
                        }
                        // Drops the trailing "、" left by the join loop.
                        busi_lesString = DeleteLastCharacter(busi_lesString);
                        oneProvinceWord.ExportTxtWithoutChangeline(busi_lesString, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    }

                    string dim_lesString = "";
                    if (dim_hasLess.Length == 0)
                    {
                        // Dimension names are printed as stored, without the busiNamePrefix
                        // removal that business names get.
                        DataRow[] totalScoreRow = totalScoreTb.Select("SDimID<>'0000'", "doubleScore ASC");
                        double maxScore = 100;
                        if (totalScoreRow.Length != 0 && (Convert.ToDouble(totalScoreRow[0]["SCORE100"]) != maxScore || Convert.ToDouble(totalScoreRow[totalScoreRow.Length - 1]["SCORE100"]) != maxScore))
                        {

                            oneProvinceWord.ExportTxtWithoutChangeline("十维度中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline(totalScoreRow[0]["DimName"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("十维度中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        // Every dimension ranked 20th or worse is joined with 、 and written bold
                        // as one piece between the lead-in and closing text.
                        for (int i = 0; i < dim_hasLess.Length; i++)
                        {
                            dim_lesString = dim_lesString + dim_hasLess[i]["DimName"].ToString() + "、";
                        }
                        dim_lesString = DeleteLastCharacter(dim_lesString);
                        oneProvinceWord.ExportTxtWithoutChangeline(dim_lesString, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                #endregion

                // Six counters: three from rank movement between periods, and three from value
                // movement judged by CHANGE_DIS.
                int improveCount = 0;
                int worseCount = 0;
                int equalCount = 0;
                int slightImproveCount = 0;
                int slightEqualCount = 0;
                int slightWorseCount = 0;

                #region 质量描述内容输出
                // Rank-based counts only look at indicators that had a rank last period; LAST_RANK
                // '0' means none. RANK - LAST_RANK < 0 is a better rank.
                improveCount = QR_Bussi_Rank.Select("LAST_RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                // A DataTable filter can do arithmetic on columns, so RANK - LAST_RANK is
                // evaluated per row. Last rank 8 and rank 12 give 4, which counts as a rank
                // decline.
                slightWorseCount = QR_Bussi_Rank.Select("LAST_RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                // Equal ranks across periods count as unchanged. Rows with LAST_RANK '0' fall into
                // none of the three rank counts.
                slightEqualCount = QR_Bussi_Rank.Select("LAST_RANK <> '0' AND RANK - LAST_RANK = 0").Length;

                foreach (DataRow indRow in QR_Bussi_Rank.Rows)
                {
                    // Value-based counts need both periods to be numeric. Rows where CHANGE_DIS
                    // returns a "(0)"-prefixed or empty result fall into default and are not
                    // counted.
                    if (indRow["iData"].ToString() != "" && indRow["lasT_SCORE"].ToString() != "")
                    {
                        if (IsNumber(indRow["iData"].ToString()) && IsNumber(indRow["lasT_SCORE"].ToString()))
                        {
                            // Both values pass through HandleDecimal before conversion, so
                            // CHANGE_DIS compares the rounded numbers that appear in the report.
                            string valueChange = CHANGE_DIS(indRow["sdiName"].ToString(), indRow["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(indRow["iData"].ToString())),
Convert.ToDouble(HandleDecimal(indRow["lasT_SCORE"].ToString())), indRow["iISPositive"].ToString(), 0);
                            switch (valueChange)
                            {
                                case "劣化":
                                    worseCount++;
                                    break;
                                case "提升":
                                    slightImproveCount++;
                                    break;
                                case "持平":
                                    equalCount++;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // Rank counts feed totalDisRank1 and value counts feed totalDisRank. A zero count
                // contributes no text, and each piece ends with ，, so the trailing one can be
                // trimmed.
                string tmp_improve = improveCount == 0 ? "" : improveCount + "个指标排名上升，";
                string tmp_equal = slightEqualCount == 0 ? "" : slightEqualCount + "个指标排名持平，";
                string tmp_worse = slightWorseCount == 0 ? "" : slightWorseCount + "个指标排名下降，";
                string tmp_improveCount = slightImproveCount == 0 ? "" : slightImproveCount + "个指标提升，";
                string tmp_equalCount = equalCount == 0 ? "" : equalCount + "个指标持平，";
                string tmp_worseCount = worseCount == 0 ? "" : worseCount + "个指标劣化，";
                // Example: 2 worsened values and 3 improved ranks give 2个指标劣化 and 3个指标排名上升 once
                // the final ， of each part is trimmed.
                string totalDisRank = tmp_improveCount + tmp_equalCount + tmp_worseCount;
                string totalDisRank1 = tmp_improve + tmp_equal + tmp_worse;
                totalDisRank = DeleteLastCharacter(totalDisRank);
                totalDisRank1 = DeleteLastCharacter(totalDisRank1);
                totalDesSb.Clear();
                // The result reads "全部参评指标中，<value changes>；<rank changes>。". It is left empty
                // only when both parts are empty.
                totalDesSb.Append(totalDisRank1 == "" && totalDisRank == "" ? "" : "全部参评指标中，" + totalDisRank + "；" + totalDisRank1 + "。");
                #endregion
                // This sentence is appended after the change summary in the same paragraph. month
                // gives the end of the span, so month 6 reads 1月-6月.
                totalDesSb.Append(year + "年" + province + "1月-" + month + "月无重大安全、人为导致并造成重大影响及舆情的事件发生，重大事件感知维度无扣分内容。"
                    + province + "四轮总体情况和十维度情况表现分布图如下：");
                oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                RALRAVIA.Utils.FileLog.WriteLog("***维度提升空间调用结束");

                #region 添加各状况图标
                RALRAVIA.Utils.FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                //1.各维度质量评估雷达图：totalScoreTb
                DataRow[] busiExcept = totalScoreTb.Select(" SDimID<>'0000'");





                // These bookmarks are placeholders. The radar charts are inserted into them near
                // the end of this method, so the names must match the ones passed to
                // insertXlChart.
                oneProvinceWord.insertBookMark("BusiRadar");

                // A blank paragraph separates the business radar bookmark from the dimension radar
                // bookmark.
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                oneProvinceWord.insertBookMark("DimRadar");

                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                RALRAVIA.Utils.FileLog.WriteLog("各维度质量评估雷达图留空调用结束");
                #endregion

                #endregion

                #region 输出四轮各维度状况表格
                RALRAVIA.Utils.FileLog.WriteLog("四轮各维度状况表格调用开始");
                // The four business tables are written only when If_DimTable is set. The red note
                // after them falls under the same condition.
                if (qrPart1.If_DimTable)
                {
                    oneProvinceWord.ExportTxt("各轮及维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    #region  四轮表格

                    // lBusiOrder fixes the order of the four tables. A business is skipped when it
                    // has no dimension rows or no overall rank row.
                    foreach (string busiSeq in lBusiOrder)
                    {
                        // Dimension rows exclude the '0000' row, while the rank row is the
                        // business's own summary row. Both must exist for that business's table to
                        // be written.
                        DataRow[] busiDim_row = busiDimScoreTb.Select(" SDimID<>'0000' AND SBusiId='" + busiSeq + "'");
                        DataRow[] busiRank_row = busiScroeTb.Select(" SBUSIID='" + busiSeq + "'");
                        if (busiDim_row.Length != 0 && busiRank_row.Length != 0)
                        {
                            // GenerateBusiDimTable writes the business sentence first, then the
                            // table for that business.
                            GenerateBusiDimTable(busiDim_row, busiRank_row[0], busiSeq, oneProvinceWord, province, qrPart1);
                        }
                    }
                    #endregion

                    oneProvinceWord.ExportTxt("备注：以上四表中“-”表示数据暂缺", Microsoft.Office.Interop.Word.WdColor.wdColorRed, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
    ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, 10.5F, false);
                }
                // Clearing here leaves the buffer empty for the competitor paragraph, which
                // appends to it.
                totalDesSb.Clear();
                RALRAVIA.Utils.FileLog.WriteLog("四轮各维度状况表格调用结束");
                #endregion

                RALRAVIA.Utils.FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用开始");
                // The quality analysis heading, the per-business text and the competitor paragraph
                // appear only when If_FourField is set.
                if (qrPart1.If_FourField)
                {

                    // BeforeSecondStr[1] numbers this subsection directly after the overall result
                    // subsection.
                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[1] + "质量总体分析", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline,
   SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);


                    // FourField2 writes directly to the document. The business rank and previous
                    // rank strings are passed as stored and may be empty.
                    foreach (string key in lBusiOrder)
                    {

                        DataRow[] busiDim_row = busiDimScoreTb.Select("SBusiId='" + key + "'");
                        if (busiDim_row.Length != 0)
                        {
                            DataRow[] busiRank_row = busiScroeTb.Select("SBUSIID='" + key + "'");
                            // Assumes a business with dimension rows also has a row in the
                            // business score table; otherwise [0] throws.
                            FourField2(oneProvinceWord, busiDim_row, qrPart1, rid, province, busiRank_row[0]["RANK"].ToString(), busiRank_row[0]["LASTRANK"].ToString());
                        }
                    }

                    // Keeps indicators that lose to the challenger (idataCmpChallenge < 0) and
                    // have at least one competitor value. They are sorted by TenDimId so that the
                    // sentences follow the dimension order.
                    DataRow[] comp_defeats = QR_Bussi_Rank.Select("NOP_NUMBER <> '' AND idataCmpChallenge < 0 AND (iDataLT <> '' OR iDataDX <> '')", "TenDimId");

                    if (comp_defeats.Length != 0) {
                        // The province name opens the paragraph, and each qualifying indicator
                        // appends one sentence to it.
                        totalDesSb.Append(province);
                        oneProvinceWord.ExportTxt("◆竞对对比", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int i = 0; i < comp_defeats.Length; i++) {
                            // Rows whose own value is not numeric are skipped entirely, whatever
                            // their competitor values.
                            if (IsNumber(comp_defeats[i]["iData"].ToString())) {
                                double lt_data = 0;
                                double dx_data = 0;
                                double opp_data = 0;
                                string opp_Name = "";
                                double data = Convert.ToDouble((comp_defeats[i]["iData"]));
                                // For satisfaction ids, or for indicators where a lower value is
                                // better, the weaker competitor value is taken as the comparison
                                // point. Otherwise the stronger one is. The opponent named is the
                                // one whose value is kept.
                                bool lowerIsStronger=lSatiSDIIds1.Contains(comp_defeats[i]["sdiid"].ToString())||(comp_defeats[i]["iISPositive"].ToString() == "1");
                                // When both competitor values exist, one is chosen. With iDataLT
                                // 90 and iDataDX 85: if lowerIsStronger is false, 85 <= 90 holds
                                // and 90 is kept; if true, 90 <= 85 fails and 85 is kept. Equal
                                // values keep the iDataLT one.
                                if (comp_defeats[i]["iDataLT"].ToString() != "" && comp_defeats[i]["iDataDX"].ToString() != "") {
                                    lt_data = Convert.ToDouble(comp_defeats[i]["iDataLT"]);
                                    dx_data = Convert.ToDouble(comp_defeats[i]["iDataDX"]);

                                    if ((lowerIsStronger?lt_data:dx_data) <= (lowerIsStronger?dx_data:lt_data)) {
                                        opp_data = lt_data;
                                        opp_Name = "联通";
                                    } else {
                                        opp_data = dx_data;
                                        opp_Name = "电信";
                                    }
                                }
                                // With only one competitor value present, that competitor becomes
                                // the opponent regardless of direction.
                                if (comp_defeats[i]["iDataLT"].ToString() != "" && comp_defeats[i]["iDataDX"].ToString() == "") {
                                    opp_data = Convert.ToDouble(comp_defeats[i]["iDataLT"]);
                                    opp_Name = "联通";

                                }
                                if (comp_defeats[i]["iDataDX"].ToString() != "" && comp_defeats[i]["iDataLT"].ToString() == "") {
                                    opp_data = Convert.ToDouble(comp_defeats[i]["iDataDX"]);
                                    opp_Name = "电信";
                                }
                                // The bare name without a unit is read here. It is used below to
                                // split the unit off the full sdiName.
                                string ind_name = comp_defeats[i]["indicatorname_noneunit"].ToString();



                                // The unit is the part of the full indicator name not in the bare
                                // name. Example: "掉话率(%)" minus "掉话率" leaves "(%)", and stripping
                                // the brackets gives "%".
                                string unit = comp_defeats[i]["sdiName"].ToString().Replace(ind_name, "");
                                unit = unit.Replace("(", "").Replace(")", "").Replace("（","").Replace("）","");
                                // Satisfaction ids print the gap data - opp_data. The sentence is
                                // only emitted when opp_data is negative.
                                if (lSatiSDIIds1.Contains(comp_defeats[i]["sdiid"].ToString()))
                                {
                                    if (opp_data < 0)
                                    {
                                        totalDesSb.Append("天衡" + comp_defeats[i]["Indicatorname_noneunit"].ToString() + HandleDecimal(comp_defeats[i]["iData"].ToString()) + unit)
    .Append("，劣于强势竞对（").Append(opp_Name).Append(HandleDecimal((data - opp_data).ToString()) + unit).Append("）。");
                                    }
                                }
                                else {
                                    // With iISPositive "1", an own value of 3.2 against an
                                    // opponent at 2.5 gives 3.2 > 2.5, so the sentence is written.
                                    // With any other flag the sides swap, and 3.2 against 2.5
                                    // writes nothing.
                                    bool isPositive = comp_defeats[i]["iISPositive"].ToString() == "1";

                                    // Other indicators print when this operator is worse. That is
                                    // data above the opponent when lower is better (iISPositive
                                    // "1"), and data below it otherwise.
                                    if ((isPositive ? data : opp_data) > (isPositive ? opp_data : data))
                                    {
                                        totalDesSb.Append("天衡" + comp_defeats[i]["Indicatorname_noneunit"].ToString() + HandleDecimal(comp_defeats[i]["iData"].ToString()) + unit)
    .Append("，劣于强势竞对（").Append(opp_Name).Append(HandleDecimal(opp_data.ToString()) + unit).Append("）。");
                                    }
                                }
                            }
                        }
                        // The whole competitor paragraph is written once, after every row has been
                        // considered.
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color,
                            ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold,
                            ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        totalDesSb.Clear();
                    }
                }
                RALRAVIA.Utils.FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用结束");
                #region 相关问题后续督导及省内指标填报情况
                RALRAVIA.Utils.FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用开始");
                string beginStr = string.Empty;
                // The fixed checklist below is printed once when any of the three options is set.
                // In this method If_Depart has no effect beyond that.
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart) {

                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[2] + "相关问题后续督导及省内指标填报情况", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
             SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                    // Monthlimit is placed into the deadline sentence exactly as given, followed
                    // by 月下旬.
                    string nextMonth = qrPart1.Monthlimit;
                    beginStr = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    oneProvinceWord.ExportTxtWithoutChangeline(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + nextMonth + "月下旬之前通过OA报总部。";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "各项网络与业务质量问题具体包括如下：";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "1、 质量短板";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（1） 部分质量指标未达到基准门限";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（2） 网络与业务质量综合指数全网落后";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（3） 各轮业务评估结果全网落后";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（4） 各维度评估结果全网偏后";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "2、 质量劣化";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（1） 网络与业务质量综合指数相比上期劣化较大";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（2） 各轮业务评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（3） 各维度评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "3、 指标填报情况";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（1） 省内上报指标完成率";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（2） 省内上报异常指标个数（不符合填报要求）";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "4、 班组建设";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（1） 是否建立质量管理室";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "（2） 质量管理专职人员数量";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    beginStr = "本期" + province + "公司短板、劣化、指标填报、班组建设情况如下：";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                }
                // titleNum numbers the subsections in order. With both If_Short and If_Worse set
                // they become 1 to 4. With neither, 指标填报情况 becomes 1 and 班组建设 becomes 2.
                int titleNum = 0;
                beginStr = "";
                // problemFlag decides whether a section prints 无. It is reset before the decline
                // section starts.
                bool problemFlag = false;
                // These five lists collect the names written in the sections below and are passed
                // to GenerateFeedbackExcel, one spreadsheet row per name. A switched-off section
                // leaves its lists empty.
                List<string> totalLessInd = new List<string>();
                List<string> dimRankOverLimt = new List<string>();
                List<string> busiRankOverLimt = new List<string>();
                List<string> dimRankDown = new List<string>();
                List<string> busiRankDown = new List<string>();
                //如果选择了短板，需要在此注明
                if (qrPart1.If_Short) {
                    // The short-board section runs four checks in order: indicators below
                    // standard, the overall rank, business ranks and dimension ranks.
                    titleNum++;
                    beginStr = Convert.ToString(titleNum) + "、质量短板";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    //查找本省部分指标值未达到基准值指标数
                    DataTable PartIndNotStandard = null;
                    // The IndStandard query takes the eight satisfaction ids in the order added to
                    // lSatiSDIIds in the constructor, then the special filter value. Reordering
                    // the list changes which parameter each id fills.
                    string getSQL = baseService.getSQL("IndStandard", rid, province, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7],specialFilterOfInd107);
                    PartIndNotStandard = baseService.GetResult(getSQL);
                    // A null result or zero rows means no indicator is below its standard, and
                    // nothing is written for this part.
                    if (PartIndNotStandard != null && PartIndNotStandard.Rows.Count != 0) {
                        problemFlag = true;

                        int total_num = 0;
                        for (int i = 0; i < PartIndNotStandard.Rows.Count; i++) {
                            string indName = PartIndNotStandard.Rows[i]["Indicatorname_noneunit"].ToString();
                            // One result row can carry several names joined by "、". Each one is
                            // counted and listed separately in the feedback sheet.
                            string[] indName_Arr = indName.Split(new char[1] { '、' });
                            List<string> indName_List = indName_Arr.ToList<string>();
                            totalLessInd.AddRange(indName_List);
                            total_num += indName_List.Count;
                            // Rows are written as stored, separated by 、 and a line break, with 。
                            // after the last. Two rows A and B give A、, a new line, then B。.
                            totalDesSb.Append(indName + (i == PartIndNotStandard.Rows.Count - 1 ? "。" : "、\n"));
                        }

                        oneProvinceWord.ExportTxt(total_num + "个指标未达到基准值：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        totalDesSb.Clear();

                    }

                    // An empty overall RANK skips this line, as in the If_Worse block below.
                    if (!string.IsNullOrEmpty(busiScore[0]["RANK"].ToString()) && Convert.ToInt32(busiScore[0]["RANK"]) > Convert.ToInt32(qrPart1.TotalRanklimit)) {
                        // The rank limit is turned into a "bottom N" count out of 31 provinces. A
                        // limit of 21 reads as 后10名.
                        beginStr = "网络与业务质量综合指数位于全网后" + Convert.ToString(31 - Convert.ToInt32(qrPart1.TotalRanklimit)) + "名";
                        oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        problemFlag = true;
                    }

                    // The rank limit is quoted into the filter expression, so the comparison
                    // follows the column type of the DataTable.
                    DataRow[] busiDim_row = busiScroeTb.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    // Matching business names are joined with 、, and the count follows directly.
                    // With limit 21 and two businesses the line reads A、B2轮业务全网排名位于后10名.
                    if (busiDim_row.Length != 0) {
                        for (int i = 0; i < busiDim_row.Length; i++) {
                            if (i > 0) {
                                totalDesSb.Append("、");
                            }
                            string busiName = busiDim_row[i]["BUSIName"].ToString().Replace(busiNamePrefix, "");
                            totalDesSb.Append(busiName);
                            busiRankOverLimt.Add(busiName);
                        }
                        totalDesSb.Append(Convert.ToString(busiDim_row.Length))
                            .Append("轮业务全网排名位于后")
                            .Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        totalDesSb.Clear();
                        problemFlag = true;
                    }
                    // Dimensions use the same DimRanklimit as businesses, compared against the
                    // dimension score table with the overall row excluded.
                    DataRow[] totalDim_row = totalScoreTb.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (totalDim_row.Length != 0) {
                        for (int i = 0; i < totalDim_row.Length; i++) {
                            if (i > 0) {
                                totalDesSb.Append("、");
                            }
                            totalDesSb.Append(totalDim_row[i]["DimName"].ToString());
                            dimRankOverLimt.Add(totalDim_row[i]["DimName"].ToString());
                        }
                        totalDesSb.Append(Convert.ToString(totalDim_row.Length))
                            .Append("个维度全网排名位于后")
                            .Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        totalDesSb.Clear();
                        problemFlag = true;
                    }
                    // 无 is printed when none of the four checks above wrote anything.
                    if (!problemFlag) {
                        oneProvinceWord.ExportTxt("无",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                beginStr = "";
                problemFlag = false;
                // The decline section mirrors the short-board section. It uses TotalRankWorselimit
                // for the overall rank and DimRankWorselimit for businesses and dimensions.
                if (qrPart1.If_Worse) {
                    titleNum++;
                    beginStr = Convert.ToString(titleNum) + "、质量劣化";
                    oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    // Worsening is measured as RANK - LASTRANK. It is only tested when both ranks
                    // exist, and it must be strictly greater than the limit.
                    if (!string.IsNullOrEmpty(busiScore[0]["RANK"].ToString()) && !string.IsNullOrEmpty(busiScore[0]["LASTRANK"].ToString())
                        && Convert.ToInt32(busiScore[0]["RANK"]) - Convert.ToInt32(busiScore[0]["LASTRANK"]) > Convert.ToInt32(qrPart1.TotalRankWorselimit)) {

                        // The limit is printed as given, so a limit of 5 reads 劣化超过5名.
                        beginStr = "网络与业务质量综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名";
                        oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        problemFlag = true;
                    }

                    // LASTRANK IS NOT NULL keeps businesses without a previous rank out of the
                    // decline list.
                    DataRow[] busiRank = busiScroeTb.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (busiRank.Length != 0) {
                        for (int i = 0; i < busiRank.Length; i++) {
                            if (i > 0) {
                                totalDesSb.Append("、");
                            }
                            totalDesSb.Append(busiRank[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                            busiRankDown.Add(busiRank[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                        }
                        // The count is appended after the names. With a limit of 5, two businesses
                        // read A、B2个业务劣化超过5名.
                        totalDesSb.Append(busiRank.Length).Append("个业务劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        totalDesSb.Clear();
                        problemFlag = true;
                    }

                    // Dimensions whose rank fell by more than DimRankWorselimit, with dimensions
                    // that have no previous rank left out.
                    DataRow[] totalDim_row = totalScoreTb.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (totalDim_row.Length != 0) {
                        for (int i = 0; i < totalDim_row.Length; i++) {
                            if (i > 0) {
                                totalDesSb.Append("、");
                            }
                            totalDesSb.Append(totalDim_row[i]["DimName"].ToString());
                            dimRankDown.Add(totalDim_row[i]["DimName"].ToString());
                        }
                        totalDesSb.Append(totalDim_row.Length).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        totalDesSb.Clear();
                        problemFlag = true;
                    }
                    if (!problemFlag) {
                        oneProvinceWord.ExportTxt("无",
                           ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                           ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }


                // The reporting and team sections are always numbered and printed, even when the
                // short-board and decline sections were turned off.
                titleNum++;
                beginStr = Convert.ToString(titleNum) + "、指标填报情况";
                oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                // Requires the province as a key in the Sheet2 data. If the external workbook
                // failed to load or lacks the province, this throws KeyNotFoundException. Column 1
                // holds a fraction, so 0.9876 prints as "98.76%". Column 2 holds the count of
                // abnormal indicators.
                string indCompleteRate = DIndCompleteDetail[province][1];
                indCompleteRate = HandleDecimal(Convert.ToString(Convert.ToDouble(indCompleteRate) * 100), 2) + "%";
                beginStr = province + "指标完成率" + indCompleteRate + "，异常指标个数" + DIndCompleteDetail[province][2] + "个。";
                oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                titleNum++;
                beginStr = Convert.ToString(titleNum) + "、班组建设";
                oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // Column 1 of the Sheet1 data must read exactly "是" to print 已. Column 3 holds the
                // staff count. A missing province key throws.
                string isEstablishTeam = DPersonManageDetail[province][1] == "是" ? "已" : "未";
                beginStr = province + isEstablishTeam + "建立质量管理室，质量管理专职人员数量" + DPersonManageDetail[province][3] + "位。";
                oneProvinceWord.ExportTxt(beginStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                totalDesSb.Append("各项质量短板、质量劣化的分析和后续措施请同时按照以下表格的形式填报，与整体报告一并报总部。\n");
                oneProvinceWord.ExportTxt(totalDesSb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                // The feedback file name is the period ordinal plus the province, for example
                // 第二期-<province>.xlsx for month 4.
                string feedbackXlName = "第" + quarter + "期-" + province + ".xlsx";
                // The feedback workbook has to be saved before it is embedded, because
                // InsertExcelObject reads it back from excelTempPath.
                GenerateFeedbackExcel(totalLessInd, dimRankOverLimt, busiRankOverLimt, dimRankDown, busiRankDown, province, feedbackXlName);
                // The path is excelTempPath plus the file name with no separator added, so
                // excelTempPath has to end with one. GenerateFeedbackExcel saves to the same path.
                oneProvinceWord.InsertExcelObject(excelTempPath + feedbackXlName, feedbackXlName);

                // A page break ends chapter one before the indicator analysis chapter starts.
                oneProvinceWord.InsertBreakNextPage();



                #endregion

                RALRAVIA.Utils.FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用结束");

                /*************************获取指标************************************/


                RALRAVIA.Utils.FileLog.WriteLog("第二部分输出开始：" + province);
                #region 章节二 ：网络及业务质量指标分析

                string comrid = string.Empty;
                string sql = string.Empty;
                // LASTRID links this report to the previous period. The notUpdateInd query below
                // compares the two.
                sql = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + EscapeSql(rid) + "'";
                // Rows[0] assumes TB_REPORT has a row for this rid, and a missing row throws and
                // fails the province. A null LASTRID converts to an empty string.
                comrid = DBHelper.MySqlHelpers.GetDataTable(sql).Rows[0][0].ToString();
                // beginNum is 1 here, so the second entry of BeforeTitleStr numbers this chapter.
                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[beginNum] + " 天衡通信网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline,
                    FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                // The empty filter selects every row. Sorting by dimension and indicator id fixes
                // the table's row order.
                DataRow[] busiInds = QR_Bussi_Rank.Select("", "SDimID, SDIId");
                // Two header rows sit above one row per indicator, and the second header row holds
                // the 本期/上期 sub-headings. The 11 columns match the headers set just below.
                int row = busiInds.Length + 2;
                int col = 11;
                string[,] oneProvinceTable = null;
                oneProvinceTable = new string[row, col];

                //设置表格头
                oneProvinceTable[0, 0] = "四轮驱动";
                // Row 0 holds group headings, with blank cells after 指标值 and 指标排名. Row 1 names the
                // sub-columns under them.
                oneProvinceTable[0, 1] = "维度";
                oneProvinceTable[0, 2] = "指标";
                oneProvinceTable[0, 3] = "指标值";
                oneProvinceTable[0, 4] = "";
                oneProvinceTable[0, 5] = "";
                oneProvinceTable[0, 6] = "";
                oneProvinceTable[0, 7] = "";
                oneProvinceTable[0, 8] = "指标排名";
                oneProvinceTable[0, 9] = "";
                oneProvinceTable[0, 10] = "";
                oneProvinceTable[1, 0] = "";
                oneProvinceTable[1, 1] = "";
                oneProvinceTable[1, 2] = "";
                oneProvinceTable[1, 3] = "本期";
                oneProvinceTable[1, 4] = "全国";
                oneProvinceTable[1, 5] = "最优";
                oneProvinceTable[1, 6] = "最差";
                oneProvinceTable[1, 7] = "上期";
                oneProvinceTable[1, 8] = "本期";
                oneProvinceTable[1, 9] = "上期";
                oneProvinceTable[1, 10] = "变化";

                // Column names appear in mixed case such as noP_NUMBER and lasT_RANK. DataRow
                // lookup falls back to a case-insensitive match when there is no exact one, so
                // these still reach the query's columns.
                for (int i = 0; i < row - 2; i++)
                {
                    //因为月和季度的表格的原因，必须借助busiInds[i]["NOP_NUMBER"].ToString()进行判断
                    if (busiInds[i]["noP_NUMBER"].ToString() != "")
                    {
                        //(1)算量算价比全国排名变化
                        if (type == 2)
                        {
                            // 排名规则直接使用集团汇总的指标排名结果
                            busiInds[i]["ORDER_REL"] = busiInds[i]["rank"].ToString();
                            // "0" in the last-rank column means there was no rank last period, so
                            // the previous relative order is left untouched.
                            if (busiInds[i]["lasT_RANK"].ToString() != "0")
                            {
                                busiInds[i]["LAST_ORDER_REL"] = busiInds[i]["lasT_RANK"].ToString();
                            }
                        }
                        // type 1 replaces both order columns with ORDER_REL output, computed from
                        // the province count and the rank.
                        if (type == 1)
                        {
                            // PRO_NUM and rank must be plain integers. An empty or decimal value
                            // makes Int32.Parse throw and fails the province.
                            int PRO_NUM = Int32.Parse(busiInds[i]["prO_NUM"].ToString());
                            int RANK = Int32.Parse(busiInds[i]["rank"].ToString());
                            // A rank of 0 means the indicator has no rank this period, and it
                            // shows as an empty cell.
                            string tmp_ORDER_REL = RANK == 0 ? "" : ORDER_REL(PRO_NUM, RANK);
                            busiInds[i]["ORDER_REL"] = tmp_ORDER_REL;
                            // When LAST_PRO_NUM is empty, LAST_ORDER_REL keeps whatever value the
                            // query returned.
                            if (busiInds[i]["LAST_PRO_NUM"].ToString() != string.Empty)
                            {
                                int LAST_PRO_NUM = Int32.Parse(busiInds[i]["LAST_PRO_NUM"].ToString());
                                int LAST_RANK = Int32.Parse(busiInds[i]["lasT_RANK"].ToString());
                                string tmp_LAST_ORDER_REL = LAST_RANK == 0 ? "" : ORDER_REL(LAST_PRO_NUM, LAST_RANK);
                                busiInds[i]["LAST_ORDER_REL"] = tmp_LAST_ORDER_REL;
                            }
                        }
                        //(2)数据计算，环比变化以及指标变化情况
                        if (busiInds[i]["lasT_RANK"].ToString() != "0" && busiInds[i]["rank"].ToString() != "0")
                        {
                            // Ranks are parsed as Int16, so any value outside the short range
                            // throws here.
                            int RANK = Convert.ToInt16(busiInds[i]["rank"].ToString());
                            int LAST_RANK = Convert.ToInt16(busiInds[i]["lasT_RANK"].ToString());
                            // Positive means the rank improved. Last rank 8 and rank 3 store 5 as
                            // the change and 5 as its absolute value.
                            busiInds[i]["ORDER_CHANGE"] = Convert.ToString(LAST_RANK - RANK);
                            busiInds[i]["ORDER_CHANGE_ABS"] = Math.Abs(RANK - LAST_RANK).ToString();
                        }
                        string getSQL1 = baseService.getSQL("notUpdateInd", comrid, rid, busiInds[i]["SDIId"].ToString());
                        DataTable tmpsql = baseService.GetResult(getSQL1);
                        if (busiInds[i]["lasT_SCORE"].ToString() != string.Empty &&
                            busiInds[i]["iData"].ToString() != string.Empty)
                        {
                            if (IsNumber(busiInds[i]["iData"].ToString()) && IsNumber(busiInds[i]["lasT_SCORE"].ToString()))
                            {
                                string changeDic = CHANGE_DIS(busiInds[i]["SDIName"].ToString(), busiInds[i]["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(busiInds[i]["iData"].ToString())),
                                    Convert.ToDouble(HandleDecimal(busiInds[i]["lasT_SCORE"].ToString())), busiInds[i]["iISPositive"].ToString(), 0);
                            }
                        }

                        // Each data cell goes into row i + 2, under the two header rows. Business
                        // names lose busiNamePrefix.
                        oneProvinceTable[i + 2, 0] = busiInds[i]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                        oneProvinceTable[i + 2, 1] = busiInds[i]["DimName"].ToString();
                        oneProvinceTable[i + 2, 2] = busiInds[i]["SDIName"].ToString();
                        // The five value columns pass through HandleDecimal, so 12.0 prints as 12
                        // and 0.0031 keeps four decimals.
                        oneProvinceTable[i + 2, 3] = HandleDecimal(busiInds[i]["iData"].ToString());
                        oneProvinceTable[i + 2, 4] = HandleDecimal(busiInds[i]["avG_SCORE"].ToString());
                        oneProvinceTable[i + 2, 5] = HandleDecimal(busiInds[i]["besT_SCORE"].ToString());
                        oneProvinceTable[i + 2, 6] = HandleDecimal(busiInds[i]["worsT_SCORE"].ToString());
                        oneProvinceTable[i + 2, 7] = HandleDecimal(busiInds[i]["lasT_SCORE"].ToString());
                        // Under type 2 the rank cell holds the raw rank. A "0" there means the
                        // indicator was unranked, and it prints as blank.
                        oneProvinceTable[i + 2, 8] = busiInds[i]["ORDER_REL"].ToString() != "0" ? busiInds[i]["ORDER_REL"].ToString() : "";
                        oneProvinceTable[i + 2, 9] = busiInds[i]["LAST_ORDER_REL"].ToString() != "0" ? busiInds[i]["LAST_ORDER_REL"].ToString() : "";
                        // ORDER_CHANGE is set above only when both ranks are nonzero. Otherwise
                        // the query's own value is printed.
                        oneProvinceTable[i + 2, 10] = busiInds[i]["ORDER_CHANGE"].ToString();
                    }
                }

                // The whole array, header rows included, is handed to the table writer together
                // with its row and column counts.
                oneProvinceWord.ExportIndexDetailTable2(oneProvinceTable, ParagraphLevelFontStyle.Font, 10.5F, row, col);

                #endregion

                RALRAVIA.Utils.FileLog.WriteLog("第二部分输出结束：" + province);


                #region 结尾雷达图--response
                //此处是为了建立雷达图和柱状图
                RALRAVIA.Utils.FileLog.WriteLog("插入雷达图调用开始");
                // Businesses with RANK '100' are left off the business radar.
                DataRow[] busiChange_Not100 = busiScroeTb.Select("RANK <> '100'", "SBUSIID");
                // Dimension points exclude the overall '0000' row.
                DataRow[] totalchange_Not100 = totalScoreTb.Select("SDimID <> '0000'");

                // The helper is sized to the number of business points and dimension points. These
                // must match the row arrays passed to the two RadarPic calls.
                excelTool = new QExcelHelper(radarPath, busiChange_Not100.Length, totalchange_Not100.Length);
                // OpenRadarExcel runs before RadarPic builds either chart.
                excelTool.OpenRadarExcel();
                // Each RadarPic result goes into the bookmark with the same name created in
                // chapter one. The fourth argument is true for the business chart and false for
                // the dimension chart.
                oneProvinceWord.insertXlChart(excelTool.RadarPic(busiChange_Not100, province, "BusiRadar", true, "图表 1"), "BusiRadar");

                // The dimension radar is built only after a fixed 5-second pause following the
                // first chart insert.
                Thread.Sleep(5000);

                oneProvinceWord.insertXlChart(excelTool.RadarPic(totalchange_Not100, province, "DimRadar", false, "图表 1"), "DimRadar");
                // The radar workbook is closed here on success. On failure the catch block closes
                // it.
                excelTool.CloseExcel();
                RALRAVIA.Utils.FileLog.WriteLog("插入雷达图调用结束");

                #endregion

                // Page numbers are inserted after all content and before the table of contents is
                // built.
                oneProvinceWord.InsertPageNumber();

                // Page 2 is the blank page made by the two page breaks after the cover. The table
                // of contents is placed there. It can only be filled once all headings exist, so
                // this step must stay after all content.
                oneProvinceWord.GoToPage(2);
                oneProvinceWord.AddContent();
                // Word interop collections start at index 1, so TablesOfContents[1] below is the
                // first table of contents in the document.
                oneProvinceWord.ParagraphFormat();

                //更新目录
                oneProvinceWord.myWordDoc.TablesOfContents[1].Update();
                
                oneProvinceWord.formatContent();
               

                // SaveAndClose writes the book to the path built from wordOutPath at the start of
                // the method.
                oneProvinceWord.SaveAndClose();
                RALRAVIA.Utils.FileLog.WriteLog("分省册" + province + "结束");
            }
            catch (Exception ex)
            {
                // The province and message are logged before any cleanup, so the log entry
                // survives even if a close call fails.
                RALRAVIA.Utils.FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                // A failure before the WordHelper was constructed leaves oneProvinceWord null.
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                {
                    // Closing without saving discards the partial book.
                    oneProvinceWord.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    // excelTool may be the feedback helper or the radar helper, depending on where
                    // the failure happened.
                    excelTool.CloseExcel();
                }
                // In an all-province run the failure is logged to a dated error file and the loop
                // goes on to the next province. A single-province run rethrows it to
                // ExportAllWord, which returns the message.
                if (!isAll)
                {
                    throw ex;
                }

                // The error file name carries the current day in yyyyMMdd form, so all failures on
                // the same day go into the same file.
                string errorFileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string outputString = province + "生成失败, 发生异常：" + ex.Message.ToString();
                // writeToTxt records the province and message. The method then returns normally so
                // the caller's loop continues.
                writeToTxt(outputString, errorFileName);
            }
        }
        /// <summary>
        /// 生成新业务的汇总表格与明细表格
        /// </summary>
        /// <param name="row_dim"></param>
        /// <param name="row_busiRank"></param>
        /// <param name="SBusiId"></param>
        /// <param name="oneProvinceWord"></param>
        private void GenerateBusiDimTable(DataRow[] row_dim, DataRow row_busiRank, string SBusiId, WordHelper oneProvinceWord, string province, QRPart1 qrPart1)
        {
            // The business name comes from the first dimension row, so row_dim must not be empty.
            // ExportWord calls this only when rows exist.
            string busiName = row_dim[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            string overRankString = string.Empty;
            string downRankString = string.Empty;
            int overRankCount = 0;
            int wellDownCount = 0;
            // Three header rows and one summary row come before the dimension rows, which start at
            // row index 4.
            int row = row_dim.Length + 4;
            int col = 10;
            string[,] oneProvinceTable = null;
            oneProvinceTable = new string[row, col];
            //设置表格头
            oneProvinceTable[0, 0] = "四轮驱动";
            oneProvinceTable[0, 1] = "维度";
            // Row 0 carries the title cell. Rows 1 and 2 label two column groups: columns 2 to 4
            // for HQ-only ranks and 5 to 7 for HQ-plus-province ranks, each split into 本期, 上期 and
            // 变化.
            oneProvinceTable[0, 2] = province + busiName + "各维度全国排名情况";
            oneProvinceTable[0, 3] = "";
            oneProvinceTable[0, 4] = "";
            oneProvinceTable[0, 4] = "";
            oneProvinceTable[0, 5] = "";
            oneProvinceTable[0, 6] = "";
            oneProvinceTable[0, 7] = "";
            oneProvinceTable[0, 8] = "";
            oneProvinceTable[0, 9] = "";
            oneProvinceTable[1, 0] = "";
            oneProvinceTable[1, 1] = "";
            oneProvinceTable[1, 2] = "总部数据排名";
            oneProvinceTable[1, 3] = "";
            oneProvinceTable[1, 4] = "";
            oneProvinceTable[1, 5] = "总部+省报数据排名";
            oneProvinceTable[1, 6] = "";
            oneProvinceTable[1, 7] = "";
            oneProvinceTable[1, 8] = "";
            oneProvinceTable[1, 9] = "";
            oneProvinceTable[2, 0] = "";
            oneProvinceTable[2, 1] = "";
            oneProvinceTable[2, 2] = "本期";
            oneProvinceTable[2, 3] = "上期";
            oneProvinceTable[2, 4] = "变化";
            oneProvinceTable[2, 5] = "本期";
            oneProvinceTable[2, 6] = "上期";
            oneProvinceTable[2, 7] = "变化";
            oneProvinceTable[2, 8] = "";
            oneProvinceTable[2, 9] = "";

            // Row 3 is the business summary. Columns 8 and 9 of every data row hold the raw
            // current and previous rank strings, whatever the type.
            oneProvinceTable[3, 0] = busiName;
            oneProvinceTable[3, 1] = "汇总";
            string currRank = row_busiRank["RANK"].ToString();
            string lastRank = row_busiRank["LASTRANK"].ToString();
            string currDisc = string.Empty;
            string lastDisc = string.Empty;
            int lastRankInt = 0;
            int currRankInt = 0;
            int trendValue = 0;

            // The business overall rank must be numeric; an empty RANK throws here.
            currRankInt = Convert.ToInt32(currRank);
            // currDisc is the Rank_Disc text for the current rank, and it fills the type 1 cells.
            currDisc = Rank_Disc(currRankInt);
            // With no previous rank, lastDisc stays empty and trendValue stays 0. Each change cell
            // is then left blank by the lastRank == "" checks.
            if (lastRank != string.Empty)
            {
                lastRankInt = Convert.ToInt32(lastRank);
                lastDisc = Rank_Disc(lastRankInt);
                Rank_Change(currRankInt, lastRankInt);
                // Positive trend values mean improvement: last 10 and current 7 give +3.
                trendValue = lastRankInt - currRankInt;
                string tmpmargin = Convert.ToString(Math.Abs(trendValue));
            }

            // blnYiD is true for the HQ-plus-province data source. It decides which column group
            // of the dimension tables gets filled.
            bool blnYiD = dataOriginType == 1;
            // type 2 fills the group cells with raw ranks, and type 1 fills them with Rank_Disc
            // text. Only the group chosen by blnYiD is filled; the other group gets empty strings.
            if (type == 2)
            {
                // The 新业务 business has no HQ-only ranking, so those cells always show "-".
                if (busiName == "新业务")
                {
                    oneProvinceTable[3, 2] = "-";
                    oneProvinceTable[3, 3] = "-";
                    oneProvinceTable[3, 4] = "-";
                }
                else
                {
                    // With dataOriginType 2, current 7 and last 10, columns 2 to 4 get 7, 10 and
                    // 3, and columns 5 to 7 stay empty.
                    oneProvinceTable[3, 2] = blnYiD ? "" : currRank;
                    oneProvinceTable[3, 3] = blnYiD ? "" : lastRank;
                    oneProvinceTable[3, 4] = blnYiD ? "" : lastRank == "" ? "" : Convert.ToString(trendValue);
                }


                oneProvinceTable[3, 5] = blnYiD ? currRank : "";
                oneProvinceTable[3, 6] = blnYiD ? lastRank : "";
                oneProvinceTable[3, 7] = blnYiD ? lastRank == "" ? "" : Convert.ToString(trendValue) : "";
                oneProvinceTable[3, 8] = currRank;
                oneProvinceTable[3, 9] = lastRank;
            }
            else
            {
                if (busiName == "新业务")
                {
                    oneProvinceTable[3, 2] = "-";
                    oneProvinceTable[3, 3] = "-";
                    oneProvinceTable[3, 4] = "-";
                }
                else
                {
                    oneProvinceTable[3, 2] = blnYiD ? "" : currDisc;
                    oneProvinceTable[3, 3] = blnYiD ? "" : lastDisc;
                    oneProvinceTable[3, 4] = blnYiD ? "" : lastRank == "" ? "" : Convert.ToString(trendValue);
                }
                oneProvinceTable[3, 5] = blnYiD ? currDisc : "";
                oneProvinceTable[3, 6] = blnYiD ? lastDisc : "";
                oneProvinceTable[3, 7] = blnYiD ? lastRank == "" ? "" : Convert.ToString(trendValue) : "";
                oneProvinceTable[3, 8] = currRank;
                oneProvinceTable[3, 9] = lastRank;
            }


            // Each dimension fills row i + 4. Column 0 is left blank, so only the summary row
            // carries the business name.
            for (int i = 0; i < row_dim.Length; i++)
            {
                oneProvinceTable[i + 4, 0] = "";
                // DimName must contain at least two '-' separators. The third part is shown, for
                // example "a-b-c" shows "c". A name with fewer parts throws.
                oneProvinceTable[i + 4, 1] = row_dim[i]["DimName"].ToString().Split(new char[1] { '-' })[2];
                // The dimension rank must parse as an integer. An empty RANK throws here.
                currRank = row_dim[i]["RANK"].ToString();
                currRankInt = Convert.ToInt32(currRank);
                currDisc = Rank_Disc(currRankInt);
                // Dimensions ranked 20th or worse count as relative short boards. B07D05 is left
                // out when dataOriginType is 1, matching the "-" it gets in the HQ-plus-province
                // columns.
                if (currRankInt >= 20)
                {
                    if (!(dataOriginType == 1 && ("B07D05" == row_dim[i]["SDimID"].ToString())))
                    {
                        overRankString = overRankString + oneProvinceTable[i + 4, 1] + "、";
                        overRankCount++;
                    }
                }
                // The previous-rank state is reset for each dimension, so values from the row
                // before do not carry over.
                lastRank = row_dim[i]["LASTRANK"].ToString();
                lastDisc = "";
                lastRankInt = 0;
                trendValue = 0;
                if (lastRank != string.Empty)
                {
                    lastRankInt = Convert.ToInt32(lastRank);
                    lastDisc = Rank_Disc(lastRankInt);
                    trendValue = lastRankInt - currRankInt;
                    string tmpMargin = Rank_Change(currRankInt, lastRankInt);
                    string tmpMargin1 = Convert.ToString(Math.Abs(trendValue));
                    // Flags a fall of more than the limit. With a limit of 5, last 10 and current
                    // 17 give -7 + 5 < 0, so the dimension is flagged, while a fall of exactly 5
                    // is not.
                    if (trendValue + Convert.ToInt32(qrPart1.DimRankWorselimit) < 0)
                    {
                        if (!(dataOriginType == 1 && ("B07D05" == row_dim[i]["SDimID"].ToString())))
                        {
                            downRankString = downRankString + oneProvinceTable[i + 4, 1] + "、";
                            wellDownCount++;
                        }
                    }
                }
                // This follows the same type split as the summary row. Listed dimension ids get
                // "-" in the HQ-only group, and B07D05 also gets "-" in the HQ-plus-province
                // group.
                if (type == 2)
                {
                    // These dimensions have no HQ-only ranking and always show "-" in columns 2–4.
                    if ((busiName == "新业务") || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString() ||
                        "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() ||
                        "B07D02" == row_dim[i]["SDimID"].ToString() || "B07D03" == row_dim[i]["SDimID"].ToString()
                        || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString()
                        || "B07D05" == row_dim[i]["SDimID"].ToString()) 
                    {
                        oneProvinceTable[i + 4, 2] = "-";
                        oneProvinceTable[i + 4, 3] = "-";
                        oneProvinceTable[i + 4, 4] = "-";
                    }
                    else
                    {
                        oneProvinceTable[i + 4, 2] = blnYiD ? "" : currRank;
                        oneProvinceTable[i + 4, 3] = blnYiD ? "" : lastRank;
                        oneProvinceTable[i + 4, 4] = blnYiD ? "" : lastRank == "" ? "" : Convert.ToString(trendValue);
                    }
                    // B07D05 gets "-" in columns 5 to 7 under type 2. The else branch below does
                    // the same for type 1.
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        oneProvinceTable[i + 4, 5] = "-";
                        oneProvinceTable[i + 4, 6] = "-";
                        oneProvinceTable[i + 4, 7] = "-";
                    }
                    else
                    {
                        oneProvinceTable[i + 4, 5] = blnYiD ? currRank : "";
                        oneProvinceTable[i + 4, 6] = blnYiD ? lastRank : "";
                        oneProvinceTable[i + 4, 7] = blnYiD ? lastRank == "" ? "" : Convert.ToString(trendValue) : "";
                    }

                    oneProvinceTable[i + 4, 8] = currRank;
                    oneProvinceTable[i + 4, 9] = lastRank;
                }
                else
                {
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        oneProvinceTable[i + 4, 3] = "-";
                    }
                    else
                    {
                        oneProvinceTable[i + 4, 3] = blnYiD ? currDisc : "";
                    }

                    if ((busiName == "新业务") || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString() || 
                        "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() || 
                        "B07D02" == row_dim[i]["SDimID"].ToString() || "B07D03" == row_dim[i]["SDimID"].ToString() 
                        || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString()
                        || "B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        oneProvinceTable[i + 4, 2] = "-";
                        oneProvinceTable[i + 4, 3] = "-";
                        oneProvinceTable[i + 4, 4] = "-";
                    }
                    else
                    {
                        oneProvinceTable[i + 4, 2] = blnYiD ? "" : currDisc;
                        oneProvinceTable[i + 4, 3] = blnYiD ? "" : lastDisc;
                        oneProvinceTable[i + 4, 4] = blnYiD ? "" : lastRank == "" ? "" : Convert.ToString(trendValue);
                    }

                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        oneProvinceTable[i + 4, 5] = "-";
                        oneProvinceTable[i + 4, 6] = "-";
                        oneProvinceTable[i + 4, 7] = "-";
                    }
                    else
                    {
                        oneProvinceTable[i + 4, 5] = blnYiD ? currDisc : "";
                        oneProvinceTable[i + 4, 6] = blnYiD ? lastDisc : "";
                        oneProvinceTable[i + 4, 7] = blnYiD ? lastRank == "" ? "" : Convert.ToString(trendValue) : "";
                    }
                    oneProvinceTable[i + 4, 8] = currRank;
                    oneProvinceTable[i + 4, 9] = lastRank;
                }
            }
            // The 新业务 business gets a fixed 数据暂缺 sentence, but its table is still written at the
            // end of the method.
            if (busiName == "新业务")
            {
                oneProvinceWord.ExportTxt(year + "年第" + quarter + "期新业务数据暂缺。",
                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else if (overRankCount == 0 && wellDownCount == 0)
            {

                // When no dimension is a short board or fell sharply, only the business rank
                // sentence is written.
                oneProvinceWord.ExportTxt(year + "年第" + quarter + "期" + busiName + province + "排名" +
                    (type == 2 ? row_busiRank["RANK"].ToString() : Rank_Disc(Convert.ToInt32(row_busiRank["RANK"]))) + "。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else
            {
                // Otherwise the sentence ends with 其中， and continues with the bold short-board
                // names, then the bold decline names, each followed by its count text.
                oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期" + busiName + province + "排名" +
                    (type == 2 ? row_busiRank["RANK"].ToString() : Rank_Disc(Convert.ToInt32(row_busiRank["RANK"]))) + "，其中，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                if (overRankCount != 0)
                {

                    overRankString = DeleteLastCharacter(overRankString);
                    oneProvinceWord.ExportTxtWithoutChangeline(overRankString, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                        ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // When decline names follow, the short-board clause ends with ， instead of 。,
                    // so both parts read as one sentence.
                    if (wellDownCount == 0)
                    {
                        oneProvinceWord.ExportTxt(overRankCount + "维度为相对短板，排名靠后。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline(overRankCount + "维度为相对短板，排名靠后，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    }
                }
                if (wellDownCount != 0)
                {
                    downRankString = DeleteLastCharacter(downRankString);
                    oneProvinceWord.ExportTxtWithoutChangeline(downRankString, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                        ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);



                    // The sentence says 5 regardless of DimRankWorselimit, so it only matches when
                    // the limit is 5.
                    oneProvinceWord.ExportTxt(wellDownCount + "维度劣化明显，超过5名。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                }
            }
            // The table is written after the text, at 12-point size, with blnYiD and type passed
            // along with the grid.
            oneProvinceWord.ExportBusiDimisionTable2(oneProvinceTable, ParagraphLevelFontStyle.Font, 12F, row, col, blnYiD, type);
        }



        /// <summary>
        /// 生成反馈表格
        /// </summary>
        /// <param name="lTotalLessInd"></param>
        /// <param name="lDimRankOverLimt"></param>
        /// <param name="lBusiRankOverLimt"></param>
        /// <param name="lDimRankDown"></param>
        /// <param name="lBusiRankDown"></param>
        /// <param name="province"></param>
        /// <param name="filename"></param>
        private void GenerateFeedbackExcel(List<string> lTotalLessInd, List<string> lDimRankOverLimt, List<string> lBusiRankOverLimt, List<string> lDimRankDown, List<string> lBusiRankDown, string province, string filename)
        {
            // Two header rows of five columns. Row 0 carries the title in its first cell only.
            int row = 2;
            int col = 5;
            string[,] oneProvinceTable = null;
            oneProvinceTable = new string[row, col];
            oneProvinceTable[0, 0] = "第" + quarter + "期各省网络与业务质量评估反馈情况";
            oneProvinceTable[1, 0] = "省份";
            oneProvinceTable[1, 1] = "问题点";
            oneProvinceTable[1, 2] = "问题分类";
            oneProvinceTable[1, 3] = "问题分析";
            oneProvinceTable[1, 4] = "整改措施";
            string overString = "";   // 异常指标
            // The workbook path is excelTempPath plus filename with no separator, matching what
            // ExportWord embeds afterwards. This assignment replaces the shared excelTool field.
            excelTool = new QExcelHelper(excelTempPath + filename);
            // OpenExcelForFeedback runs before the header and any cell is written.
            excelTool.OpenExcelForFeedback();
            excelTool.setExcelHeader(oneProvinceTable, row, col);
            // startRow is incremented before each write, so the first data row is 3 and rows
            // follow one after another across all five lists.
            int startRow = 2;
            if (lTotalLessInd.Count > 0)
            {
                string tmp = "";
                foreach (string item in lTotalLessInd)
                {
                    startRow++;
                    tmp = item;
                    // Each item writes three cells in its row: the province, the item name and the
                    // category label.
                    excelTool.setCellValue(province, startRow, 1);
                    excelTool.setCellValue(tmp, startRow, 2);
                    excelTool.setCellValue("质量短板指标", startRow, 3);
                    overString = overString + tmp + "，";
                }
                overString = DeleteLastCharacter(overString);
            }
            overString = "";
            // Categories are written in a fixed order: short-board indicators, dimensions and
            // businesses, then declined dimensions and businesses. With 2 indicators and 1
            // dimension the rows are 3, 4 and 5.
            if (lDimRankOverLimt.Count > 0)
            {
                string tmp = "";
                foreach (string item in lDimRankOverLimt)
                {
                    startRow++;
                    tmp = item;
                    excelTool.setCellValue(province, startRow, 1);
                    excelTool.setCellValue(tmp, startRow, 2);
                    excelTool.setCellValue("质量短板维度", startRow, 3);
                    overString = overString + tmp + "，";
                }
                overString = DeleteLastCharacter(overString);
            }
            overString = "";
            if (lBusiRankOverLimt.Count > 0)
            {
                string tmp = "";
                foreach (string item in lBusiRankOverLimt)
                {
                    startRow++;
                    tmp = item;
                    excelTool.setCellValue(province, startRow, 1);
                    excelTool.setCellValue(tmp, startRow, 2);
                    excelTool.setCellValue("质量短板业务", startRow, 3);
                    overString = overString + tmp + "，";
                }
                overString = DeleteLastCharacter(overString);
            }
            overString = "";
            if (lDimRankDown.Count > 0)
            {
                string tmp = "";
                foreach (string item in lDimRankDown)
                {
                    startRow++;
                    tmp = item;
                    excelTool.setCellValue(province, startRow, 1);
                    excelTool.setCellValue(tmp, startRow, 2);
                    excelTool.setCellValue("质量劣化维度", startRow, 3);
                    overString = overString + tmp + "，";
                }
                overString = DeleteLastCharacter(overString);
            }
            overString = "";
            if (lBusiRankDown.Count > 0)
            {
                string tmp = "";
                foreach (string item in lBusiRankDown)
                {
                    startRow++;
                    tmp = item;
                    excelTool.setCellValue(province, startRow, 1);
                    excelTool.setCellValue(tmp, startRow, 2);
                    excelTool.setCellValue("质量劣化业务", startRow, 3);
                    overString = overString + tmp + "，";
                }
                overString = DeleteLastCharacter(overString);
            }
            // startRow is the last row written, so styling covers exactly the header and data.
            // With no items it stays at 2.
            excelTool.SetExcelStyleForFeedback(startRow, col);
            // The file is saved and closed here so that ExportWord can embed it from disk.
            excelTool.SaveAndCloseExcel();
        }

        /// <summary>
        /// Drops the last character, turns every run of whitespace into one item, changes ASCII
        /// commas to full-width, and adds the divergence phrase to each item. An empty input throws
        /// on Remove.
        /// </summary>
        public string deviateDetailHandle(string strDetail)
        {
            string finalStrDetail = "";
            // Example: "a,b c,d;" loses its last character, the space becomes ;, and the result is
            // a，b，两季指标变化存在背离。c，d，两季指标变化存在背离。.
            finalStrDetail = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            finalStrDetail = Regex.Replace(finalStrDetail, @"\s{1,}", ";");
            // Semicolons already in the text act as separators too, because the split on ; runs
            // after the whitespace replacement.
            string[] arrTemp = finalStrDetail.Split(';');
            finalStrDetail = "";

            for (int i = 0; i < arrTemp.Length; i++)
            {
                string strTemp = arrTemp[i];
                strTemp = strTemp.Replace(",", "，");
                strTemp += "，两季指标变化存在背离。";
                finalStrDetail += strTemp;
            }

            return finalStrDetail;
        }

        /// <summary>
        /// 背离表格输出时分别处理劣化的数据和改善的数据
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            List<string[]> lFinalResult = new List<string[]>();
            string ind = "";
            // The same trimming and whitespace splitting as in deviateDetailHandle produce one
            // item per run.
            ind = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            ind = Regex.Replace(ind, @"\s{1,}", ";");
            string[] aInds = ind.Split(';');
            for (int i = 0; i < aInds.Length; i++)
            {
                string[] tmpRow = new string[2];
                string aInd = aInds[i];
                aInd = aInd.Replace("，", ",");
                aInd = aInd.Replace("改善", "@");
                aInd = aInd.Replace("劣化", "#");
                // Example: "A改善，B劣化" becomes "A@,B#", splits into "A@" and "B#", and yields the
                // pair A and B. An item without a comma has no second part, and asegs[1] throws.
                string[] asegs = aInd.Split(','); //为劣化,为改善
                string k = asegs[0].Split('@')[0];
                string v = asegs[1].Split('#')[0];
                tmpRow[0] = k;
                tmpRow[1] = v;
                // Each item gives a two-cell array: the text before 改善 in its first part and the
                // text before 劣化 in its second.
                lFinalResult.Add(tmpRow);
            }
            return lFinalResult;
        }

        

        /// <summary>
        /// 将“300.0”处理成“300”
        /// </summary>
        /// <param name="origData"></param>
        /// <returns></returns>
        private string ConvertToInt(string origData)
        {
            if (!string.IsNullOrEmpty(origData))
            {
                // Convert.ToInt32 on a double rounds half to even, so "2.5" gives "2" and "3.5"
                // gives "4". Text that is not a number throws.
                return Convert.ToInt32(Convert.ToDouble(origData)).ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Formats a number for report text. Anything whose magnitude is below 1e-7 becomes "0";
        /// a negative value keeps its sign. Exactly 100 prints as an integer. Values under 0.005, or between
        /// 99.995 and 100, keep 4 decimals so they don't round to 0 or 100. Everything else is
        /// rounded half away from zero to 2 decimals, and the ".00" is dropped when the result is
        /// whole. Examples: 12.345 gives "12.35", 12.0 gives "12", 0.0031 gives "0.0031", 99.9981
        /// gives "99.9981". Input that can't be parsed comes back unchanged.
        /// </summary>
        private string HandleDecimal(string origData)
        {
            try
            {
                double origDataDouble = Convert.ToDouble(origData);
                // orig data < 1e-7 return 0
                bool less1e7 = Math.Abs(origDataDouble) < 0.0000001;
                if (less1e7)
                {
                    return "0";
                }
                string finalString = string.Empty;
                double absData = Math.Abs(origDataDouble);
                if (absData == Convert.ToDouble(100) || absData == Convert.ToDouble(0))
                {

                    // Exactly 100 or -100 prints without decimals, as "100" or "-100".
                    finalString = Math.Round((decimal)origDataDouble, 0, MidpointRounding.AwayFromZero).ToString();
                }
                else if (absData < 0.005 || (absData > 99.995 && absData < 100))
                {
                    // 0.00314159 gives "0.0031" and 99.99876 gives "99.9988". Four decimals keep
                    // such values from printing as 0 or 100.
                    finalString = Math.Round((decimal)origDataDouble, 4, MidpointRounding.AwayFromZero).ToString();
                }
                else
                {
                    // Rounding goes through decimal first, so 2.675 becomes 2.68 instead of
                    // suffering binary-double drift. The result is then parsed back to double so
                    // the integer test below can drop the trailing zeros.
                    double tmpVar = Convert.ToDouble(Math.Round((decimal)origDataDouble, 2, MidpointRounding.AwayFromZero).ToString());
                    // 12.004 rounds to 12.00 and prints "12". A value beyond the int range makes
                    // Convert.ToInt32 throw, and the catch returns the original text.
                    if (tmpVar == Convert.ToDouble(Convert.ToInt32(tmpVar)))
                    {
                        finalString = Convert.ToInt32(tmpVar).ToString();
                    }
                    else
                    {
                        finalString = tmpVar.ToString();
                    }
                }
                return finalString;
            }
            catch (Exception e)
            {
                return origData;
            }

        }
        /// <summary>
        /// 将double型数据按指定位数四舍五入
        /// </summary>
        /// <param name="origData">原始数据</param>
        /// <returns></returns>
        private string HandleDecimal(string origData, int num)
        {
            try
            {
                double origDataDouble = Convert.ToDouble(origData);
                string finalString = string.Empty;
                // Rounds half away from zero with no special cases: "98.765" with 2 gives "98.77",
                // and "95.25" with 1 gives "95.3". Decimal rounding keeps num places when it cuts
                // digits, so 0.001 with 2 gives "0.00".
                finalString = Math.Round((decimal)origDataDouble, num, MidpointRounding.AwayFromZero).ToString();

                return finalString;
            }
            catch (Exception e)
            {
                // Unparseable input, including an empty string, is returned exactly as it came in.
                return origData;
            }

        }

        /// <summary>
        /// 转义拼接到SQL字符串常量中的值
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Backslashes are doubled first, then single quotes, so it's becomes it''s inside a
            // quoted literal. A null input returns null, which string concatenation turns into an
            // empty literal.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 拼接到SQL中的数值，非数值时输出NULL
        /// </summary>
        private static string SqlNumber(object value)
        {
            int number;
            // Only whole integers pass through: "21" gives 21. "21.5", an empty string or null
            // give the keyword NULL, and a SQL comparison with NULL matches no rows.
            return int.TryParse(Convert.ToString(value), out number) ? number.ToString() : "NULL";
        }


        /// <summary>
        /// Expects rows sorted by score, highest first, with the name in column 0 and the score in
        /// column 1. Ties at the top or bottom are grouped. With scores 90, 90 and 80 the text
        /// names the first two as highest and the last as lowest. Equal first and last scores mean
        /// every score is equal. An empty array throws.
        /// </summary>
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            //根据传入的数据范围，根据最大值与最小值的总个个数，生成文字描述和此部分的表格数据
            int row = scoreRows.Length;
            string retStr = string.Empty;
            List<string> maxList = new List<string>();
            List<string> minList = new List<string>();
            //先插入第一个领域的数据
            maxList.Add(scoreRows[0][0].ToString());
            // The last row supplies the minimum, so the rows must be sorted highest score first.
            minList.Add(scoreRows[row - 1][0].ToString());
            double max = Convert.ToDouble(scoreRows[0][1].ToString());
            double min = Convert.ToDouble(scoreRows[row - 1][1].ToString());
            // When all scores tie, every name is listed once and NumericToChinese1 receives the
            // row count.
            if (max == min)
            {
                string tmpStr = string.Empty;
                foreach (DataRow tmpRow in scoreRows)
                {
                    tmpStr = tmpStr + tmpRow[0].ToString() + "、";
                }
                tmpStr = DeleteLastCharacter(tmpStr);
                retStr = tmpStr + NumericToChinese1(row) + "方面指数均为" + max.ToString() + "分，";
            }
            else if (row < 3)
            {
                // With two rows the first is named highest and the second lowest. A single row
                // always has max equal to min and takes the branch above.
                retStr = scoreRows[0][0].ToString() + "方面指数最高" + max.ToString() + "分，"
                    + scoreRows[1][0].ToString() + "方面指数最低" + min.ToString() + "分，";
            }
            else if (row >= 3)
            {
                // With three or more rows, only exact ties with the first or last score join their
                // lists. Values in between are not mentioned.
                retStr = maxList[0] + "、";
                string tmpMinStr = minList[0] + "、";
                // Only the middle rows are scanned. The first row is already in the max list and
                // the last row in the min list.
                for (int i = 1; i < row - 1; i++)
                {
                    double tmpVar = Convert.ToDouble(scoreRows[i][1].ToString());
                    if (max == tmpVar)
                    {
                        maxList.Add(scoreRows[i][0].ToString());
                        retStr = retStr + scoreRows[i][0].ToString() + "、";
                    }
                    if (min == tmpVar)
                    {
                        minList.Add(scoreRows[i][0].ToString());
                        tmpMinStr = tmpMinStr + scoreRows[i][0].ToString() + "、";
                    }
                }
                retStr = DeleteLastCharacter(retStr);
                // With scores 90, 90 and 80, maxList holds two names, so the count word comes from
                // NumericToChinese1(2).
                retStr = retStr + NumericToChinese1(maxList.Count) + "方面指数最高" + max + "分，";
                tmpMinStr = DeleteLastCharacter(tmpMinStr);
                retStr = retStr + tmpMinStr + NumericToChinese1(minList.Count) + "方面指数最低" + min + "分，";
            }
            // The closing clause names the province and the row count through NumericToChinese
            // before the table lead-in.
            retStr = retStr + province + NumericToChinese(row) + "方面及综合指数情况如下：";
            return retStr;
        }

        #endregion

        #region 输出全网Word

        /// <summary>
        /// Builds the national charts book. One bolded title, a chart bookmark and a
        /// top/bottom-three line are written per dimension, and the charts are inserted after all
        /// text is written.
        /// </summary>
        private void ExportWord_Country(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            WordHelper oneProvinceWord = null;
            try
            {
                RALRAVIA.DataAccess.BaseService baseService = new BaseService();

                string filename = year + "年网络与业务质量季度报告-全国册.docx";
                string fullFileName = wordOutPath + "\\" + filename;
                // The document is created under wordOutPath with the 柱状图及汇总表格 name, and all
                // national content goes into it.
                oneProvinceWord = new WordHelper(wordOutPath + "\\" + year + "年网络与业务质量季度报告-柱状图及汇总表格.docx");
                oneProvinceWord.buildWordFile();

                string firsttitle2 = " 天衡通信网络与业务质量季度报告-全国册-第" + quarter + "期\n";

                //******************全网********************************//
                //第一部分：未达到基准值指标数
                string sql1 = baseService.getSQL("totalLessIndNumAndName", rid, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3],
                lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107);
                // The eight satisfaction ids and the special filter value fill the
                // totalLessIndNumAndName template in the same positions as in the province book.
                DataTable AllProvTotalLessTb = baseService.GetResult(sql1);
                // One header row is added on top of one row per province.
                int allProTotalrow = AllProvTotalLessTb.Rows.Count + 1;
                int allProTotalcol = 3;
                string[,] AllTotalProvTable = new string[allProTotalrow, allProTotalcol];
                AllTotalProvTable[0, 0] = "省份";
                AllTotalProvTable[0, 1] = "未达到基准值指标个数";
                AllTotalProvTable[0, 2] = "未达到基准值指标名称";
                // Each result row fills the province, count and names cells. The columns CITY_NO,
                // num and Indicatorname_noneunit must exist in the result.
                for (int i = 0; i < AllProvTotalLessTb.Rows.Count; i++)
                {
                    AllTotalProvTable[i + 1, 0] = AllProvTotalLessTb.Rows[i]["CITY_NO"].ToString();
                    AllTotalProvTable[i + 1, 1] = AllProvTotalLessTb.Rows[i]["num"].ToString();
                    AllTotalProvTable[i + 1, 2] = AllProvTotalLessTb.Rows[i]["Indicatorname_noneunit"].ToString();
                }
                oneProvinceWord.ExportCountryPartOneTable8(AllTotalProvTable, ParagraphLevelFontStyle.Font, 10.5F, allProTotalrow, allProTotalcol);

                /**************************第二部分*********************************/
                DataTable businessDimNum = baseService.GetResult(baseService.getSQL("Select_Busi_DimNum", rid));
                // DimData_Dic keeps each dimension's rows so the chart loop does not query again.
                // A repeated SDimID in businessDimNum makes Add throw.
                Dictionary<string, DataRow[]> DimData_Dic = new Dictionary<string, DataRow[]>();

                foreach (DataRow DimTb in businessDimNum.Rows)
                {
                    string tmpDimId = DimTb["SDimID"].ToString();
                    // busiNamePrefix is stripped from the dimension name before it is printed in
                    // bold.
                    string tmpDimName = DimTb["DimName"].ToString().Replace(busiNamePrefix, "");
                    oneProvinceWord.ExportTxt(tmpDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, true);

                    // 为这一维度插入书签  
                    oneProvinceWord.insertBookMark("pillar_country" + tmpDimId);
                    // Blank lines after the bookmark leave space where the chart is inserted
                    // later.
                    oneProvinceWord.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    DataTable rankTab = baseService.GetResult(baseService.getSQL("Select_Busi_DimScoreAndLastScoreOfPro", rid, tmpDimId));
                    DataRow[] rankRow = rankTab.Select();
                    DimData_Dic.Add(tmpDimId, rankRow);
 
                    string catName = string.Empty;
                    int ind_num = rankRow.Length;
                    // Needs at least six provinces so the top three and bottom three don't
                    // overlap. They are taken in query order with scores rounded to 1 decimal.
                    if (ind_num >= 6)
                    {
                        // Scores are rounded to one decimal, so 95.25 prints as 95.3. The bottom
                        // three are listed from the very last upward; with 31 rows the order is
                        // index 30, 29, then 28.
                        catName = catName + "前三省：" + rankRow[0]["CITY_NO"] + HandleDecimal(rankRow[0]["SCORE100"].ToString(), 1);
                        catName = catName + "、" + rankRow[1]["CITY_NO"] + HandleDecimal(rankRow[1]["SCORE100"].ToString(), 1);
                        catName = catName + "、" + rankRow[2]["CITY_NO"] + HandleDecimal(rankRow[2]["SCORE100"].ToString(), 1);
                        catName = catName + "，后三省：" + rankRow[(ind_num - 1)]["CITY_NO"] + HandleDecimal(rankRow[(ind_num - 1)]["SCORE100"].ToString(), 1);
                        catName = catName + "、" + rankRow[(ind_num - 2)]["CITY_NO"] + HandleDecimal(rankRow[(ind_num - 2)]["SCORE100"].ToString(), 1);
                        catName = catName + "、" + rankRow[(ind_num - 3)]["CITY_NO"] + HandleDecimal(rankRow[(ind_num - 3)]["SCORE100"].ToString(), 1) + "。";

                        oneProvinceWord.ExportTxt(catName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    // The document is saved after every dimension, so text written before a later
                    // failure stays on disk.
                    oneProvinceWord.SaveWithoutClose();
                }

                /***************  生成柱状图  **************************/

                excelTool = new QExcelHelper(radarPath);
                // A helper is opened on radarPath once and used for every dimension chart.
                excelTool.OpenRadarExcel();
                foreach (DataRow Dim_row in businessDimNum.Rows)
                {
                    string dimId = Dim_row["SDimID"].ToString();
                    // Uses the rows fetched per dimension above. Dimensions with no rows get no
                    // chart and leave their bookmark empty.
                    DataRow[] dt = DimData_Dic[dimId];
                    if (dt.Length != 0)
                    {
                        // Each chart goes into the bookmark named pillar_country plus the
                        // dimension id, created in the first loop.
                        oneProvinceWord.insertXlChart(excelTool.getChart_ForCountry1(dt, "qualityAnalysis", "图表 1"), "pillar_country" + dimId);
                    }
                }
                excelTool.CloseExcel();




                // The Excel helper is closed before the document is saved and closed.
                oneProvinceWord.SaveAndClose();
                RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：结束");
            }
            catch (Exception ex)
            {
                RALRAVIA.Utils.FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                {
                    oneProvinceWord.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                // The call in ExportAllWord passes false, so failures reach its catch and become
                // the returned message.
                if (!isAll)
                {
                    throw ex;
                }

                string errorFileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string outputString = province + "生成失败, 发生异常：" + ex.Message.ToString();
                writeToTxt(outputString, errorFileName);
            }
        }


        /// <summary>
        /// Lists provinces whose overall rank moved by more than worseLimit. Rising provinces are
        /// sorted by biggest gain, falling ones by biggest drop. For each province, the dimensions
        /// that moved past the limit and their driving indicators are shown.
        /// </summary>
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, bool upFlag, string rid)
        {
            RALRAVIA.DataAccess.BaseService baseService = new BaseService();
            // The heading wording is fixed at 5 places and does not follow worseLimit.
            string firstDes = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string typeStr = upFlag ? "上升" : "下降";
            string extent = upFlag ? "提升" : "下降";
            string quality = upFlag ? "改善" : "劣化";
            oneProvinceWord.ExportTxtWithoutChangeline(firstDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            // worseLimit is spliced into the filter expression. With limit 5, LAST_RANK 12 and
            // RANK 4 give 12 - 4 - 5 = 3 > 0, so the province is listed as rising; a rise of
            // exactly 5 gives 0 and is left out.
            DataRow[] totalRealRows = upFlag ?
                tb_rankChange.Select("LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC") :
                tb_rankChange.Select("RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC");

            if (totalRealRows.Length > 0)
            {
                firstDes = "";
                // The sign is stripped so that rises and falls print as plain counts. An
                // orderChange of -6 prints as 6.
                int tempVar = Convert.ToInt32(totalRealRows[0]["orderChange"].ToString().Replace("-", ""));
                // Tracing changes 7, 7 and 6 for provinces A, B and C: at i = 1 the values match,
                // so A、 is written. At i = 2 they differ, so B上升7名， is written and tempVar becomes
                // 6. The check after the loop then adds C上升6名，.
                for (int i = 1; i < totalRealRows.Length; i++)
                {
                    int tmpV = Convert.ToInt32(totalRealRows[i]["orderChange"].ToString().Replace("-", ""));
                    // Consecutive provinces with the same change are merged. Changes of 7, 7 and 6
                    // give "甲、乙上升7名，丙上升6名，".
                    if (tempVar != tmpV)
                    {
                        firstDes = firstDes + totalRealRows[i - 1]["CITY_NO"].ToString() + typeStr + tempVar + "名，";
                        tempVar = tmpV;
                    }
                    else
                    {
                        firstDes = firstDes + totalRealRows[i - 1]["CITY_NO"].ToString() + "、";
                        // When a run of equal changes reaches the last row, that province is
                        // written here with the shared count, and the check after the loop skips
                        // it.
                        if (i == (totalRealRows.Length - 1))
                        {
                            firstDes = firstDes + totalRealRows[i]["CITY_NO"].ToString() + typeStr + tempVar + "名，";
                        }
                    }
                }
                // The last province is written here when the loop left it out: it is the only one,
                // or its change differs from the one before it.
                if (totalRealRows.Length == 1 || tempVar != Convert.ToInt32(totalRealRows[totalRealRows.Length - 2]["orderChange"].ToString().Replace("-", "")))
                {
                    firstDes = firstDes + totalRealRows[totalRealRows.Length - 1]["CITY_NO"].ToString() + typeStr + tempVar + "名，";
                }
            }
            // The trailing ， is replaced with 。 before the list is written in bold.
            firstDes = DeleteLastCharacter(firstDes) + "。";
            oneProvinceWord.ExportTxt(firstDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            // Each listed province then gets its own item with rank details, the dimensions that
            // moved, and their indicators.
            for (int m = 0; m < totalRealRows.Length; m++)
            {
                string pro = totalRealRows[m]["CITY_NO"].ToString();
                string proString = "CITY_NO = '" + pro + "'";

                // BeforeFifthChnStr supplies the item prefix by index, so it needs at least as
                // many entries as there are provinces listed.
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[m] + pro, ParagraphLevelFontStyle.Color,
                    ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // With upFlag, rank 4, previous rank 12 and orderChange 8, this gives
                // 本季度综合排名第4，相比上季度第12，提升8名。.
                firstDes = "本季度综合排名第" + totalRealRows[m]["RANK"].ToString() + "，相比上季度第" + totalRealRows[m]["LAST_RANK"].ToString()
                    + "，" + extent + totalRealRows[m]["orderChange"].ToString().Replace("-", "") + "名。";

                // Dimensions of this province that moved by more than worseLimit in the same
                // direction. Every match is listed, with no cap on the count.
                DataRow[] dimFirstFive = upFlag ?
                    worserOrBetterDimTb.Select(proString + " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC")
                    : worserOrBetterDimTb.Select(proString + " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");
                string dimFirstFiveForText = "";
                string diffFirstFiveForText = "";
                foreach (DataRow dim in dimFirstFive)
                {
                    dimFirstFiveForText = dimFirstFiveForText + dim["DimName"].ToString() + "、";
                    diffFirstFiveForText = diffFirstFiveForText + dim["rankChange"].ToString() + "、";
                }
                dimFirstFiveForText = DeleteLastCharacter(dimFirstFiveForText);
                // Signs are stripped from the dimension rank changes too, so each prints as a
                // plain count.
                diffFirstFiveForText = DeleteLastCharacter(diffFirstFiveForText).Replace("-", "");
                // 分别 is added only when more than one dimension is listed.
                firstDes = firstDes + dimFirstFiveForText + extent + "较多，排名" + (dimFirstFive.Length > 1 ? "分别" : "") + extent + diffFirstFiveForText + "名。";
                oneProvinceWord.ExportTxt(firstDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                foreach (DataRow dim in dimFirstFive)
                {
                    string tmpDimId = dim["SDimID"].ToString();
                    // Both templates are built from the same arguments, but only the one matching
                    // upFlag is run.
                    string tmpWorserSql = baseService.getSQL("worserInds", rid, pro, tmpDimId, specialFilterOfInd107);
                    string tmpBetterSql = baseService.getSQL("betterInds", rid, pro, tmpDimId, specialFilterOfInd107);
                    DataTable notStandardTb = upFlag ? baseService.GetResult(tmpBetterSql) : baseService.GetResult(tmpWorserSql);
                    // A dimension whose query returns no indicators gets no detail sentence.
                    if (notStandardTb.Rows.Count > 0)
                    {
                        firstDes = dim["DimName"].ToString() + "评分排名第" + dim["RANK"].ToString() + "。";
                        foreach (DataRow row in notStandardTb.Rows)
                        {
                            string unitName = row["SDIName"].ToString();
                            string indName = "";
                            string indName1 = row["Indicatorname_noneunit"].ToString();
                            string indValue = HandleDecimal(row["IData"].ToString());
                            string indLastValue = HandleDecimal(row["LAST_SCORE"].ToString());
                            // The unit is the full name minus the bare name, with ASCII brackets
                            // removed. Full-width brackets are left in place.
                            indName = GetUnit(unitName, indName1).Replace("(", "").Replace(")", "");
                            // An empty previous value ends the clause at the rank. Otherwise both
                            // values are parsed for CHANGE_MARGIN1, and a non-numeric value
                            // throws.
                            firstDes = firstDes + indName1 + indValue + indName + "，排名第"
                                    + row["RANK"].ToString() +
                                    (indLastValue != "" ? "，相比上期" + indLastValue + indName + quality +
                                    CHANGE_MARGIN1(unitName, Convert.ToDouble(indValue), Convert.ToDouble(indLastValue), indName)
                                    + "；" : "；");
                        }
                        // The final ； is swapped for 。 before the sentence is written.
                        firstDes = DeleteLastCharacter(firstDes) + "。";
                        oneProvinceWord.ExportTxt(firstDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                // A blank paragraph separates consecutive provinces.
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        /// <summary>
        /// Removes the bare name from the full name to get the unit. Example: "时延(ms)" minus "时延"
        /// gives "(ms)".
        /// </summary>
        public string GetUnit(string unitName, string noUnitName)
        {
            // string.Replace removes every occurrence of the bare name. An empty or null bare name
            // makes Replace throw.
            string unit = unitName.Replace(noUnitName, "");
            return unit;
        }



        /// <summary>
        /// Percentage names get the absolute difference plus "pp"; satisfaction and complaint
        /// ratios get it without a suffix. Other names get the relative change in percent. Example:
        /// 110 against 100 gives "10%".
        /// </summary>
        private string CHANGE_MARGIN(string sdiName, double score, double lasT_SCORE)
        {
            string margin = "";
            // The single | evaluates every Contains call, but the result is the same as with ||.
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                // A percentage name with 98.5 against 97.25 gives 1.25pp. A 满意度 name with 8.6
                // against 8.9 gives 0.3 with no suffix.
                decimal var = Math.Round((decimal)(Math.Abs((score - lasT_SCORE))), 2, MidpointRounding.AwayFromZero);
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    margin = var.ToString();
                }
                else
                {
                    margin = var.ToString() + "pp";
                }
            }
            else
            {
                // With a previous value of zero the ratio cannot be formed, so the absolute
                // difference is printed with %. 3 against 0 gives 3%.
                if (lasT_SCORE != 0)
                {
                    // The change is unsigned, so 90 against 100 also gives 10%.
                    decimal var = Math.Round((decimal)((Math.Abs((score / lasT_SCORE - 1)) * 100)), 2, MidpointRounding.AwayFromZero);
                    margin = var.ToString() + "%";
                }
                else
                {
                    decimal var = Math.Round((decimal)(Math.Abs((score - lasT_SCORE))), 2, MidpointRounding.AwayFromZero);
                    margin = var.ToString() + "%";
                }
            }
            return margin;
        }



        /// <summary>
        /// 获取省分业务维度下应该放开输出的指标数据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="qrPart1"></param>
        /// <param name="rid"></param>
        /// <param name="province"></param>
        /// <returns></returns>
        #region 按照新规则重写四方面描述
        private string FourField(DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder sb_one = new StringBuilder();
            StringBuilder sb_two = new StringBuilder();
            StringBuilder sb_three = new StringBuilder();
            RALRAVIA.DataAccess.BaseService baseService = new BaseService();
            // The business name comes from the first row, so row must not be empty.
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            for (int i = 0; i < row.Length; i++)
            {
                // Dimensions missing either rank are skipped in the decline check.
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    // With DimRankWorselimit 5, rank 18 and last rank 10 give 8 > 5. The third
                    // part of the DimName is then written with 相比上季度排名下降8名；.
                    int margin = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (margin > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        sb_two.Append(row[i]["DimName"].ToString().Split(new char[1] { '-' })[2]).Append("维度，相比上季度排名下降").Append(Convert.ToString(margin)).Append("名；");
                    }
                }
            }
            // The last ； is replaced with 。 to close the decline sentence.
            if (sb_two.Length != 0)
            {
                sb_two.Remove(sb_two.Length - 1, 1);
                sb_two.Append("。");
            }


            //在四方面维度的数据中，增加指标排名变化或不符合标准的指标
            bool flag_problem = false;
            for (int i = 0; i < row.Length; i++)
            {
                // The third part of DimName after splitting on - is the label. A name with fewer
                // than two - separators throws.
                string new_dimName = row[i]["DimName"].ToString().Split(new char[1] { '-' })[2];
                //1.确定基线前10名的数据
                DataTable less10Ind = null;
                // Selects weighted, numeric indicators of this dimension ranked at or below
                // IndRanklimit, worst rank last.
                string s10 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '"
                      + EscapeSql(rid) + "' AND T1.CITY_NO='" + EscapeSql(province) + "'AND T1.SDimID='" + EscapeSql(row[i]["SDimID"].ToString()) + "'AND T1.RANK >=" + SqlNumber(qrPart1.IndRanklimit) + " ORDER BY T1.RANK ";
                // SqlNumber turns a non-integer limit into NULL, and the comparison then matches
                // nothing.
                less10Ind = baseService.GetDataTableToIDWhere("IndRankBed", s10);
                // Up to three names are listed in full. More than three are cut to the first three
                // plus 等. A count of exactly 3 takes the first branch.
                if (less10Ind.Rows.Count > 0 && less10Ind.Rows.Count <= 3)
                {
                    sb_three.Append(new_dimName).Append("维度中，");
                    for (int j = 0; j < less10Ind.Rows.Count; j++)
                    {
                        if ( j > 0)
                        {
                            sb_three.Append("、");
                        }
                            sb_three.Append(less10Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flag_problem = true;
                }
                else if (less10Ind.Rows.Count >= 3)
                {
                    // Only the first three rows appear, in the query's rank order, followed by 等.
                    sb_three.Append(new_dimName).Append("维度中，");
                    sb_three.Append(less10Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flag_problem = true;
                }
                //2.劣化超过5名的数据
                DataTable less5Ind = null;
                // Indicators whose rank fell by at least IndRankWorselimit since last period,
                // biggest fall first. T2 is the previous period, and rank 0 on either side is
                // excluded.
                string s5 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '"
                      + EscapeSql(rid) + "' AND T1.CITY_NO='" + EscapeSql(province) + "'AND T1.SDimID='" + EscapeSql(row[i]["SDimID"].ToString()) + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= "
                      + SqlNumber(qrPart1.IndRankWorselimit) + " ORDER BY T1.RANK - T2.RANK DESC";
                less5Ind = baseService.GetDataTableToIDWhere("IndRankWorse", s5);
                // The dimension label is written only once per dimension. Each later check adds it
                // only when the earlier ones found nothing.
                if (less10Ind.Rows.Count == 0 && less5Ind.Rows.Count > 0)
                {
                    sb_three.Append(new_dimName).Append("维度中，");
                }
                // Decline names continue the same clause after any rank-limit names, without a
                // dimension label of their own.
                if (less5Ind.Rows.Count > 0 && less5Ind.Rows.Count <= 3)
                {
                    for (int j = 0; j < less5Ind.Rows.Count; j++)
                    {
                        if (j > 0 )
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(less5Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                    flag_problem = true;
                }
                else if (less5Ind.Rows.Count >= 3)
                {
                    sb_three.Append(less5Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                    flag_problem = true;
                }
                //3.完成率问题
                DataTable ind50 = baseService.GetResult(baseService.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3],
                    lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (less10Ind.Rows.Count == 0 && less5Ind.Rows.Count == 0 && ind50.Rows.Count > 0)
                {
                    sb_three.Append(new_dimName).Append("维度中，");
                }
                // Indicators below their standard, found by NotIndStandard with the eight
                // satisfaction ids and the special filter, are added in the same way.
                if (ind50.Rows.Count > 0 && ind50.Rows.Count <= 3)
                {
                    for (int j = 0; j < ind50.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(ind50.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("未达到基准值，");
                    flag_problem = true;
                }
                else if (ind50.Rows.Count >= 3)
                {
                    sb_three.Append(ind50.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等未达到基准值，");
                    flag_problem = true;
                }
                //一定要把需要显示的指标插入到表格里面
                if (flag_problem)
                {
                    // Replaces the trailing "，" with "；" to end this dimension's clause.
                    // flag_problem is not reset per dimension, so later dimensions with no
                    // findings also trim one character.
                    sb_three.Remove(sb_three.Length - 1, 1);
                    sb_three.Append("；");
                }
            }//获取越界数据结束
            // Turns the final "；" into a full stop.
            if (sb_three.Length > 0)
            {
                sb_three.Remove(sb_three.Length - 1, 1);
                sb_three.Append("。");
            }
            // When both parts are empty, the business gets a fixed sentence saying no dimension or
            // indicator declined notably.
            if (sb_two.Length == 0 && sb_three.Length == 0)
            {
                sb_one = sb_one.Append(busiName + "，").Append("无排名下降明显的维度和指标。");
            }
            else
            {
                // Otherwise the business name is followed by the decline sentence and then the
                // indicator clauses.
                sb_one = sb_one.Append(row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "") + "，").Append(sb_two).Append(sb_three);
            }
            // The text is returned to the caller rather than written, unlike FourField1 and
            // FourField2.
            return sb_one.ToString();
        }

        /// <summary>
        /// Writes the same analysis as FourField straight into the document. The dimension rank
        /// declines come first, then, for each dimension, the rank-limit, decline and
        /// below-standard indicators. Each dimension with findings gets a bold label and its own
        /// line.
        /// </summary>
        private void FourField1(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder sb_one = new StringBuilder();
            StringBuilder sb_two = new StringBuilder();
            StringBuilder sb_three = new StringBuilder();
            RALRAVIA.DataAccess.BaseService baseService = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            // Set by any dimension decline or indicator finding. If it stays false, the fixed
            // no-decline sentence is written at the end.
            bool flag_problem = false; //点检标志
            for (int i = 0; i < row.Length; i++)
            {
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    // A positive margin is a rank drop. Only drops strictly above
                    // DimRankWorselimit are reported.
                    int margin = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (margin > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        flag_problem = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(row[i]["DimName"].ToString().Split(new char[1] { '-' })[2] + "维度：", ParagraphLevelFontStyle.Color,
                           ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        // Each declined dimension gets its own bold label and a line with the
                        // drop, such as 相比上季度排名下降8名；.
                        oneProvinceWord.ExportTxt("相比上季度排名下降" + margin + "名；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
            }
            //在四方面维度的数据中，增加指标排名变化或不符合标准的指标
            for (int i = 0; i < row.Length; i++)
            {
                string new_dimName = row[i]["DimName"].ToString().Split(new char[1] { '-' })[2];
                //1.确定基线前10名的数据
                DataTable less10Ind = null;
                // This uses the same IndRankBed filter as FourField. Values are escaped, and the
                // limit goes through SqlNumber.
                string s10 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '"
                      + EscapeSql(rid) + "' AND T1.CITY_NO='" + EscapeSql(province) + "'AND T1.SDimID='" + EscapeSql(row[i]["SDimID"].ToString()) + "'AND T1.RANK >=" + SqlNumber(qrPart1.IndRanklimit) + " ORDER BY T1.RANK ";
                less10Ind = baseService.GetDataTableToIDWhere("IndRankBed", s10);
                if (less10Ind.Rows.Count > 0 && less10Ind.Rows.Count <= 3)
                {
                    for (int j = 0; j < less10Ind.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(less10Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flag_problem = true;
                }
                else if (less10Ind.Rows.Count >= 3)
                {
                    sb_three.Append(less10Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flag_problem = true;
                }
                //2.劣化超过5名的数据
                DataTable less5Ind = null;
                string s5 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '"
                      + EscapeSql(rid) + "' AND T1.CITY_NO='" + EscapeSql(province) + "'AND T1.SDimID='" + EscapeSql(row[i]["SDimID"].ToString()) + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= "
                      + SqlNumber(qrPart1.IndRankWorselimit) + " ORDER BY T1.RANK - T2.RANK DESC";
                less5Ind = baseService.GetDataTableToIDWhere("IndRankWorse", s5);
                if (less5Ind.Rows.Count > 0 && less5Ind.Rows.Count <= 3)
                {
                    for (int j = 0; j < less5Ind.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(less5Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                    flag_problem = true;
                }
                else if (less5Ind.Rows.Count >= 3)
                {
                    sb_three.Append(less5Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                    flag_problem = true;
                }
                //3.完成率问题
                DataTable ind50 = baseService.GetResult(baseService.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3],
                    lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (ind50.Rows.Count > 0 && ind50.Rows.Count <= 3)
                {
                    for (int j = 0; j < ind50.Rows.Count; j++)
                    {
                        if ( j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(ind50.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("未达到基准值，");
                    flag_problem = true;
                }
                else if (ind50.Rows.Count >= 3)
                {
                    sb_three.Append(ind50.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等未达到基准值，");
                    flag_problem = true;
                }
                //一定要把需要显示的指标插入到表格里面
                if (less10Ind.Rows.Count != 0 || less5Ind.Rows.Count != 0 || ind50.Rows.Count != 0)
                {
                    // The dimension label is written only when one of the three queries found
                    // rows. sb_three is then cleared, so each dimension starts fresh.
                    oneProvinceWord.ExportTxtWithoutChangeline(new_dimName + "维度：", ParagraphLevelFontStyle.Color,
ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // The trailing ， becomes ； before the line is written.
                    sb_three.Remove(sb_three.Length - 1, 1);
                    sb_three.Append("；");
                    oneProvinceWord.ExportTxt(sb_three.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sb_three.Clear();
                }
            }//获取越界数据结束
            if (!flag_problem)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        /// <summary>
        /// Writes the bold business heading and a summary sentence about the business and its
        /// dimensions. Then, for each dimension, it writes the indicators that are below standard,
        /// past the rank limit, or sharply declined. ExportWord calls it once for each business in
        /// lBusiOrder that has dimension rows.
        /// </summary>
        private void FourField2(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province, string busiRank, string busiLastRank)
        {
            StringBuilder sb_one = new StringBuilder();
            StringBuilder sb_two = new StringBuilder();
            StringBuilder sb_three = new StringBuilder();
            RALRAVIA.DataAccess.BaseService baseService = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            //0  输出排名下降超过10名的轮子或维度和指标个数

            string tmpSb_one = string.Empty;
            string tmpSb_two = string.Empty;
            string tmpSb_three = string.Empty;
            // VisualDim counts dimensions ranked past DimRanklimit, and WorseDim counts those
            // whose rank fell by more than DimRankWorselimit.
            int VisualDim = 0;
            int WorseDim = 0;
            // An empty business rank counts as not flagged. The text says 后10名, which is only true
            // for a DimRanklimit of 21 when there are 31 provinces.
            bool flag_busi = busiRank != "" && Convert.ToInt32(busiRank) > Convert.ToInt32(qrPart1.DimRanklimit);
            if (flag_busi)
            {
                tmpSb_one = tmpSb_one + busiName + "全网排名位于后10名";
            }
            // The business decline check needs both ranks. The fixed text says 超过5名 whatever
            // DimRankWorselimit is.
            if (busiRank != "" && busiLastRank != "" &&
               (Convert.ToInt32(busiRank) - Convert.ToInt32(busiLastRank) > Convert.ToInt32(qrPart1.DimRankWorselimit)))
            {
                // When the rank-limit clause is present, ， joins the two clauses; otherwise the
                // business name starts this one. Example: A全网排名位于后10名，相比上期劣化明显，超过5名。.
                tmpSb_one = tmpSb_one + (flag_busi ? "，" : (busiName)) + "相比上期劣化明显，超过5名。";
            }
            bool point = false;
            for (int i = 0; i < row.Length; i++)
            {
                string tmpRank = row[i]["RANK"].ToString();
                string tmpPreRank = row[i]["LASTRANK"].ToString();
                // The third part of DimName is used as the label, as in the other analysis
                // methods.
                string tmpDimName = row[i]["DimName"].ToString().Split(new char[1] { '-' })[2];
                // An empty dimension rank is not flagged as past the limit.
                bool flag_Visual = tmpRank != "" && Convert.ToInt32(tmpRank) > Convert.ToInt32(qrPart1.DimRanklimit);
                if (flag_Visual)
                {
                    tmpSb_two = tmpSb_two + tmpDimName + "、";
                    VisualDim += 1;
                }
                if (!string.IsNullOrEmpty(tmpRank) && !string.IsNullOrEmpty(tmpPreRank))
                {
                    int margin = Convert.ToInt32(tmpRank) - Convert.ToInt32(tmpPreRank);
                    if (margin > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        tmpSb_three = tmpSb_three + tmpDimName + "、";
                        WorseDim += 1;
                    }
                }
            }
            if (tmpSb_two != "")
            {
                // With two dimensions X and Y this gives X、Y2维度全网排名位于后10名，.
                tmpSb_two = DeleteLastCharacter(tmpSb_two) + VisualDim + "维度全网排名位于后10名，";
            }
            if (tmpSb_three != "")
            {
                // The decline names end with 。, so when both parts exist the sentence gives the
                // rank-limit clause followed by the decline clause.
                tmpSb_three = DeleteLastCharacter(tmpSb_three) + WorseDim + "维度相比上期劣化明显，超过5名。";
            }
            if (tmpSb_two != "" || tmpSb_three != "")
            {
                point = true;
                // The business name starts the sentence unless the business-level text already
                // opened it, in which case "其中，" continues it.
                tmpSb_one = tmpSb_one + (tmpSb_one == "" ? busiName : "其中，") + tmpSb_two + tmpSb_three;
                // Replaces the last character with "。". That removes the "，" or "。" left by the
                // dimension parts.
                tmpSb_one = DeleteLastCharacter(tmpSb_one) + "。";
                oneProvinceWord.ExportTxt(tmpSb_one, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

            for (int i = 0; i < row.Length; i++)
            {

                string new_dimName = row[i]["DimName"].ToString().Split(new char[1] { '-' })[2];
                string tmpDimId = row[i]["SDimID"].ToString();
                // For each dimension the checks run in this order: below standard, rank limit
                // through IndRankBedNew, then rank decline through IndRankWorse. The written text
                // follows the same order.
                DataTable ind50 = baseService.GetResult(baseService.getSQL("NotIndStandard", rid, province, tmpDimId, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3],
                    lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (ind50.Rows.Count > 0 && ind50.Rows.Count <= 3)
                {
                    for (int j = 0; j < ind50.Rows.Count; j++)
                    {
                        if ( j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(ind50.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("未达到基准值，");
                }
                else if (ind50.Rows.Count >= 3)
                {
                    sb_three.Append(ind50.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(ind50.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等未达到基准值，");
                }
                //1.确定基线前10名的数据
                DataTable less10Ind = null;
                // Unlike the other checks, this one uses the IndRankBedNew query with the special
                // filter value.
                less10Ind = baseService.GetResult(baseService.getSQL("IndRankBedNew", specialFilterOfInd107, rid, province, tmpDimId, qrPart1.IndRanklimit));

                if (less10Ind.Rows.Count > 0 && less10Ind.Rows.Count <= 3)
                {
                    for (int j = 0; j < less10Ind.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(less10Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                }
                else if (less10Ind.Rows.Count >= 3)
                {
                    sb_three.Append(less10Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less10Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                }
                //2.劣化超过5名的数据
                DataTable less5Ind = null;
                // The decline query uses the same IndRankWorse filter as FourField and FourField1.
                string s5 = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '"
                      + EscapeSql(rid) + "' AND T1.CITY_NO='" + EscapeSql(province) + "'AND T1.SDimID='" + EscapeSql(row[i]["SDimID"].ToString()) + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= "
                      + SqlNumber(qrPart1.IndRankWorselimit) + " ORDER BY T1.RANK - T2.RANK DESC";
                less5Ind = baseService.GetDataTableToIDWhere("IndRankWorse", s5);
                if (less5Ind.Rows.Count > 0 && less5Ind.Rows.Count <= 3)
                {
                    for (int j = 0; j < less5Ind.Rows.Count; j++)
                    {
                        if ( j > 0 )
                        {
                            sb_three.Append("、");
                        }
                        sb_three.Append(less5Ind.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    sb_three.Append("相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                }
                else if (less5Ind.Rows.Count >= 3)
                {
                    sb_three.Append(less5Ind.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    sb_three.Append(less5Ind.Rows[2]["Indicatorname_noneunit"].ToString());
                    sb_three.Append("等相比上季劣化超过")
                        .Append(qrPart1.IndRankWorselimit).Append("名，");
                }
                // The same three counts that fed sb_three decide the print, so sb_three is always
                // cleared before the next dimension.
                if (less10Ind.Rows.Count != 0 || less5Ind.Rows.Count != 0 || ind50.Rows.Count != 0)
                {
                    point = true;
                    oneProvinceWord.ExportTxtWithoutChangeline(new_dimName + "维度：", ParagraphLevelFontStyle.Color,
ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sb_three.Remove(sb_three.Length - 1, 1);
                    sb_three.Append("；");
                    oneProvinceWord.ExportTxt(sb_three.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sb_three.Clear();
                }
            }//获取越界数据结束
            // point stays false only when neither the summary sentence nor any dimension line was
            // written.
            if (!point)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }
        #endregion

        #region 没有使用的方法
        private DataTable MakeTableByForPillar()
        {

            // Three columns: a string label, a double score and a string extra value, in the order
            // that MakeFourFieldPillar fills its object arrays.
            DataTable dt = new DataTable("table");
            DataColumn _dataColumn = new DataColumn("data1", System.Type.GetType("System.String"));
            dt.Columns.Add(_dataColumn);
            DataColumn _dataColumn1 = new DataColumn("data2", System.Type.GetType("System.Double"));
            dt.Columns.Add(_dataColumn1);
            DataColumn _dataColumn2 = new DataColumn("data3", System.Type.GetType("System.String"));
            dt.Columns.Add(_dataColumn2);
            return dt;
        }
        /// <summary>
        /// Averages SCORE100 over runs of consecutive rows with the same DimFieldName, so rows must
        /// be grouped by that name. Scores 80 and 90 under A, then 70 under B, give A 85 and B 70.
        /// A 综合指数 row carrying the total score is appended last.
        /// </summary>
        private DataTable MakeFourFieldPillar(DataRow[] row_dim, string totalScore)
        {
            DataTable dt = MakeTableByForPillar();
            DataRow dr;
            // row_dim[0] is read first, so an empty array throws.
            string lastName = row_dim[0]["DimFieldName"].ToString();
            int sum = 0;
            double scoreSum = 0;
            double avgScore = 0;
            for (int i = 0; i < row_dim.Length; i++)
            {
                if (lastName == row_dim[i]["DimFieldName"].ToString())
                {
                    sum++;
                    scoreSum += Convert.ToDouble(row_dim[i]["SCORE100"]);
                }
                else
                {
                    // A change of name closes the previous run. Its average goes through
                    // HandleDecimal and back to double, so 85.555 is stored as 85.56.
                    object[] tmpNewRow = new object[3];
                    avgScore = Convert.ToDouble(HandleDecimal((scoreSum / sum).ToString()));
                    tmpNewRow[0] = lastName;
                    tmpNewRow[1] = avgScore;
                    tmpNewRow[2] = "";
                    dr = dt.NewRow();
                    dr.ItemArray = tmpNewRow;
                    dt.Rows.Add(dr);
                    // The current row starts the new run with a count of 1.
                    sum = 1;
                    scoreSum = Convert.ToDouble(row_dim[i]["SCORE100"]);
                    lastName = row_dim[i]["DimFieldName"].ToString();
                }
                // The last row always closes the final run, whether it continued a run or started
                // a new one.
                if (i == row_dim.Length - 1)
                {
                    object[] tmpNewRow1 = new object[3];
                    // A group of one keeps its raw score unrounded; larger groups go through
                    // HandleDecimal.
                    if (sum == 1)
                    {
                        tmpNewRow1[0] = row_dim[i]["DimFieldName"].ToString();
                        tmpNewRow1[1] = Convert.ToDouble(row_dim[i]["SCORE100"]);
                        tmpNewRow1[2] = "";

                    }
                    else
                    {
                        avgScore = Convert.ToDouble(HandleDecimal((scoreSum / sum).ToString()));
                        tmpNewRow1[0] = row_dim[i]["DimFieldName"].ToString();
                        tmpNewRow1[1] = avgScore;
                        tmpNewRow1[2] = "";
                    }

                    dr = dt.NewRow();
                    dr.ItemArray = tmpNewRow1;
                    dt.Rows.Add(dr);
                }
            }
            object[] tmpNewRow2 = new object[3];
            tmpNewRow2[0] = "综合指数";
            tmpNewRow2[1] = Convert.ToDouble(HandleDecimal(totalScore));
            // The raw totalScore string is kept in the third column, while group rows hold an
            // empty string there.
            tmpNewRow2[2] = totalScore;
            DataRow dr2 = dt.NewRow();
            dr2.ItemArray = tmpNewRow2;
            dt.Rows.Add(dr2);
            return dt;
        }
        #endregion


        #endregion
    }
}
