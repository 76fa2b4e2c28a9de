/*
 * Builds the Word evaluation reports from score and ranking tables read through BaseService, for
 * one province, for each province in turn, or for the national view. ExportAllWord picks the path.
 * The per-province path needs ImportExternalData to run first, because later sections look up
 * DIndCompleteDetail and DPersonManageDetail by province name. ExportWord writes the cover,
 * reserves bookmarks for radar charts, writes narrative text and rank tables through WordHelper,
 * then builds a feedback workbook and embeds it. Only after that does it render the charts into
 * the bookmarks and build the table of contents. The excelTool field is shared and reassigned by
 * these steps, and ExportAllWord closes the last instance it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Threading;
using RALRAVIA.Utils;
using static RALRAVIA.Service.WordOutputUtil;
using Microsoft.Office.Interop.Word;
using DBHelper;
using System.IO;
namespace RALRAVIA.Service
{
    public class ThirdMonthReport
    {
        /// <summary>
        /// Value 1 puts "集团+省报数据-" in the file name. In GenerateBusiDimTable it also fills the
        /// headquarters-plus-province rank columns (5 to 7) and blanks the headquarters-only
        /// columns (2 to 4). Any other value uses "集团数据-" and fills the columns the other way
        /// round. With value 1, dimension B07D05 is also kept out of the weak and worsened
        /// dimension lists.
        /// </summary>
        int dataOriginType = 1;//数据来源 有集团+省报、只有集团
        /// <summary>
        /// Value 2 prints raw rank numbers in sentences and tables. Any other value prints the text
        /// returned by Rank_Disc or ORDER_REL instead. In the document name, 1 gives "-相对" and
        /// every other value gives "-绝对", so only 1 and 2 pair a description with its name.
        /// </summary>
        int type = 1;//报告形式:相对,绝对

        /// <summary>
        /// Chinese ordinal of the two-month period. It is fixed once in the constructor and reused
        /// in the cover, the page header, body sentences and the feedback workbook name. Changing
        /// month after construction therefore does not update it.
        /// </summary>
        string quarter = "";
        public string excelPath = "";
        /// <summary>
        /// Shared by several methods. GenerateFeedbackExcel, the radar step of ExportWord and
        /// ExportWord_Country each assign a new QExcelHelper here. ExportAllWord's finally block
        /// closes whichever instance is held last if it still has a workbook attached. Code that
        /// adds another Excel step should follow the same pattern, or the finally block may close
        /// the wrong instance.
        /// </summary>
        public QExcelHelper excelTool = null;//Excel操作类
        public QNPOIHelper excelNPOITool = null;//NPOI操作类
        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();//取得worksheetprovince
        public string wordOutPath = "";//输出word地址
        public string excelTempPath = "";//excel word临时存放地址
        public string externalDataPath = "";//外部数据路径
        public string radarPath = "";//雷达图地址

        //省报所有指标信息,读excel取得前几行省报指标的顺序信息
        public int excelBeginRow = 0;
        /// <summary>
        /// These layout numbers start at zero and are overwritten in the constructor from
        /// SystemSettings after loadIndicators runs. Their effective values therefore come from
        /// whatever that loader provides, not from these initializers.
        /// </summary>
        public int excelBeginCol = 0;//excel开始列，总体评估体系的第一个子维度
        public int provinceBeginRow = 0;
        public int numberOfNetIndicator = 0;   //单省统计有多少网络质量指标
        public int radarBeginARow;  //插入雷达图的区域--业务评估部分
        public int radarBeginPRow;  //插入雷达图的区域--dimension评估部分
        public int radarBeginCol;   //插入雷达图的列
        public int radarNumOfNetIndicator;   //是网络指标且是雷达图细分指标 
        public int tableColNum = 0;   //表格的总行数
        public int tableBeginRow = 0;  //插入表格的开始行
        public int tableBeginCol = 0;  //插入表格的开始列
        public int appendixTableRowNum = 0; //附录中待插入的全量指标表格的行数
        public int appendixTableColNum = 0; //附录中待插入的全量指标表格的列数

        //用于特定数据的存取
        List<string> lSatiSDIIds = new List<string>();
        /// <summary>
        /// lSatiSDIIds, declared above, receives eight IDs in a fixed order. It is read by
        /// position, [0] to [7], as arguments to the IndStandard, NotIndStandard and
        /// totalLessIndNumAndName query templates, so it must keep exactly eight entries in that
        /// order. The list declared on this line is used only for Contains checks in the competitor
        /// paragraph of ExportWord.
        /// </summary>
        List<string> lSatiSDIIds1 = new List<string>() ;//拨测接通率
        public DataTable tablelist_All = null;

        private int year = 0;
        private int month = 0;

        /// <summary>
        /// Six labels, one per two-month period. The constructor reads this array by index to set
        /// quarter, and nothing else in the class uses it.
        /// </summary>
        private string[] BimonthlyNameMapping = { "一", "二", "三", "四", "五", "六" };
        private const string specialSDIId = "B01D07I02300";//B01D07I02300“天知道”业务的无线挖掘覆盖感知保障能力指标 有些南方省份不满足基准值，不进入总部报告，南方省份作特殊处理，以达到统一的目标
        /// <summary>
        /// These eight IDs are added to lSatiSDIIds in the order Lt, Dx, Lt1, Dx1, Lt2, Dx2, Lt3,
        /// Dx3. The query templates receive them by position, so reordering the constructor's Add
        /// calls changes which SQL placeholder each ID fills.
        /// </summary>
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200";//全量 满意度指标

        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100";//全量 满意度指标
        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400";//视频稳定性业务消费者体验指数（卡顿发生率）指标
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300";
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600";
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500";
        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200";
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100";

        /// <summary>
        /// These four constants go into lSatiSDIIds1. NetSatiSDIId2 and NetSatiSDIId3 carry the
        /// same value, so the list holds that ID twice; Contains gives the same answer either way.
        /// </summary>
        private const string NetSatiSDIId = "B05D02S002I00200";//网页业务消费者体验指数（等待时长）
        private const string NetSatiSDIId1 = "B05D02S002I00300";//网页业务消费者体验指数（打开时长）
        private const string NetSatiSDIId2 = "B05D02S002I00400";//网页业务消费者体验指数（打开成功率）
        private const string NetSatiSDIId3 = "B05D02S002I00400";//网页业务消费者体验指数（打开成功率）

        /// <summary>
        /// Each heading or text call in the export methods reads properties of one of these styles.
        /// A null style passed to the constructor therefore surfaces as a NullReferenceException at
        /// the first write. ExportWord's catch turns that into a log line followed by either a
        /// rethrow or an error-file entry.
        /// </summary>
        public fontStyle DocFontStyle = null;
        public fontStyle FirstLevelFontStyle = null;
        public fontStyle SecondLevelFontStyle = null;
        public fontStyle ThirdLevelFontStyle = null;
        public fontStyle ForthLevelFontStyle = null;
        public fontStyle FifthLevelFontStyle = null;
        public fontStyle ParagraphLevelFontStyle = null;

        /// <summary>
        /// Stripped with string.Replace from business and dimension names before they reach the
        /// document or the feedback workbook. Names in the data keep the prefix; output text does
        /// not.
        /// </summary>
        private const string busiNamePrefix = "四轮十维-";//业务的名称前缀（量指表中的前缀），方便生成word文档的业务名称
        
        /// <summary>
        /// Passed unchanged as the last argument of the IndStandard, NotIndStandard, worserInds,
        /// betterInds and totalLessIndNumAndName templates, and as the first argument of
        /// IndRankBedNew. Editing it changes the filtering in every one of those queries at once.
        /// </summary>
        private const string specialFilterOfInd107 = "0.00";//全网各省内指标的排名中如果有数据情况存在模糊匹配的特殊情况，如指标B01D07I00101 拍照上传耗时的数据情况为" 0.00"

        /// <summary>
        /// Fixes the order of business IDs for the rank tables and the per-business analysis in
        /// ExportWord. A business whose ID is not in this list gets neither a table nor an analysis
        /// paragraph, even if the score tables contain it.
        /// </summary>
        private List<string> lBusiOrder = new List<string>();//某些业务展现时的顺序
        //excel8指标数据合在一个Container中用于处理关键数据
        private Dictionary<string, List<string>> DIndCompleteDetail = new Dictionary<string, List<string>>();//存储excel中的数据
        /// <summary>
        /// Both dictionaries map the province name in sheet column 0 to that row's cell texts,
        /// column 0 included, so list index 1 is sheet column 1. ExportWord reads indexes 1 and 2
        /// of DIndCompleteDetail and indexes 1 and 3 of this one. A province missing from either
        /// sheet raises KeyNotFoundException there, which ExportWord's catch handles like any other
        /// failure.
        /// </summary>
        private Dictionary<string, List<string>> DPersonManageDetail = new Dictionary<string, List<string>>();//存储excel中的数据

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="wordOutPath">word输出路径</param>
        /// <param name="excelTempPath">excel存放临时路径</param>
        /// <param name="externalDataPath">外部数据路径</param>
        /// <param name="radarPath">雷达图文件路径</param>
        public ThirdMonthReport(string wordOutPath, string excelTempPath, string externalDataPath, string radarPath, int year, int month, int type, int dataOriginType, fontStyle DocFontStyle, fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle, fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.excelTempPath = excelTempPath;
            this.externalDataPath = externalDataPath;
            // Both output folders go through ClearDirectory once per instance, at construction,
            // rather than once per province. A run over each province therefore writes into
            // folders that were prepared a single time.
            ClearDirectory(wordOutPath);
            ClearDirectory(excelTempPath);
            this.radarPath = radarPath;
            this.year = year;
            this.month = month;
            this.type = type;
            this.dataOriginType = dataOriginType;
            // Integer division decides the index: month 6 gives 6/2-1 = 2, "三"; month 7 also gives
            // 2; month 12 gives 5, "六". Month 1 gives -1 and month 14 gives 6. Both fall outside
            // the six entries and throw IndexOutOfRangeException, so the constructor accepts
            // months 2 to 13 only.
            this.quarter = BimonthlyNameMapping[month / 2 - 1];

            // The Add order here fixes the positions that later code reads as lSatiSDIIds[0] to
            // [7]. Inserting or removing a line shifts every following placeholder in the query
            // templates.
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId3);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId3);

            lSatiSDIIds1.Add(NetSatiSDIId);
            lSatiSDIIds1.Add(NetSatiSDIId1);
            lSatiSDIIds1.Add(NetSatiSDIId2);
            lSatiSDIIds1.Add(NetSatiSDIId3);

            lBusiOrder.Add("B05");
            lBusiOrder.Add("B06");
            lBusiOrder.Add("B07");
            lBusiOrder.Add("B08");

            // loadIndicators runs before the copies below, so the layout fields take the values it
            // populated. Moving the copies above it would copy values from an unloaded settings
            // object.
            SystemSettings mySettings = new SystemSettings();
            mySettings.loadIndicators();
            FileLog.WriteLog("loadIndicators");

            this.excelBeginRow = mySettings.excelBeginRow;
            this.excelBeginCol = mySettings.excelBeginCol;
            this.provinceBeginRow = mySettings.provinceBeginRow;
            this.numberOfNetIndicator = mySettings.numberOfNetIndicator;

            this.radarBeginARow = mySettings.radarBeginARow;
            this.radarBeginPRow = mySettings.radarBeginPRow;
            this.radarBeginCol = mySettings.radarBeginCol;
            this.radarNumOfNetIndicator = mySettings.radarNumOfNetIndicator;

            this.tableColNum = mySettings.tableColNum;
            this.tableBeginRow = mySettings.tableBeginRow;
            this.tableBeginCol = mySettings.tableBeginCol;
            this.appendixTableRowNum = mySettings.appendixTableRowNum;
            this.appendixTableColNum = mySettings.appendixTableColNum;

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
        /// 生成word
        /// </summary>
        /// <returns></returns>       
        public string ExportAllWord(string rid, string export_province, QRPart1 qrPart1, string qid)
        {
            // Failures come back through the return value: null means no exception reached this
            // level, otherwise the message of the one that did. In the every-province mode,
            // per-province failures are caught inside ExportWord and written to an error file, so
            // null can still be returned after some provinces failed.
            try
            {
                //先从外部导入数据信息
                if (export_province != "全网")
                {
                    // The external sheets are read in every mode except "全网", because only
                    // ExportWord, the per-province path, looks up DIndCompleteDetail and
                    // DPersonManageDetail. ExportWord_Country needs neither dictionary.
                    ImportExternalData();
                }

                if (export_province == "全部")
                {
                    // Enum names of Constant.Province are used directly as province names and must
                    // match CITY_NO values in the database and column 0 of the external sheets.
                    // The two aggregate names are skipped. isAll is true so that a failure in one
                    // province is logged and the loop continues.
                    string[] provinceNames = System.Enum.GetNames(typeof(Constant.Province));
                    foreach (string name in provinceNames)
                    {
                        if (name != "全部" && name != "全网")
                        {                         
                            this.ExportWord(name, type, rid, qrPart1, qid, true);
                        }
                    }
                }
                else if (export_province == "全网")
                {                 
                    // The national path writes a separate document with its own tables and charts.
                    // It is called with isAll false, so its exceptions reach the catch below and
                    // come back as the return message.
                    this.ExportWord_Country(export_province,type, rid, qrPart1, qid, false);
                }
                else
                {
                   this.ExportWord(export_province,type, rid, qrPart1, qid, false);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Closes the shared Excel helper if a workbook is still attached. This covers the
                // case where an exception escaped while a feedback or radar workbook was open.
                if (excelTool != null && excelTool.workbook != null)
                    excelTool.CloseExcel();
            }
            return null;
        }

        #region 四个处理excel数据的函数

        /// <summary>
        /// 处理特殊数据
        /// </summary>
        private void ImportExternalData()
        {
            // Any exception while opening or reading is swallowed here. A missing or malformed
            // external file therefore leaves the dictionaries empty or partly filled, and the
            // problem only appears later as a failed lookup in ExportWord.
            try
            {
                //导入外部excel数据到Dictionary-person
                excelNPOITool = new QNPOIHelper(externalDataPath);
                excelNPOITool.OpenExcel();
                string sheetName = "Sheet1";
                // Sheet1 fills DPersonManageDetail and Sheet2 fills DIndCompleteDetail. ExportWord
                // takes the quality-room status and staff count from the first, and the completion
                // rate and abnormal-indicator count from the second, by fixed column positions.
                ReadSheetDataToContainer(excelNPOITool, sheetName,DPersonManageDetail);
                sheetName = "Sheet2";
                ReadSheetDataToContainer(excelNPOITool, sheetName, DIndCompleteDetail);
         
            }
            catch (Exception)
            {

            }
            finally
            {
                // Closes the NPOI workbook whether reading succeeded or not, but only when a
                // workbook was actually opened.
                if (excelNPOITool != null && excelNPOITool.workbook != null)
                    excelNPOITool.CloseExcel();
            }
        }

        /// <summary>
        /// Reads from row 1, treating row 0 as a header, through row_num inclusive. Rows whose
        /// first cell is empty are skipped. Each kept row is stored with all col_num cells starting
        /// at column 0, so the key also appears as list element 0.
        /// </summary>
        private void ReadSheetDataToContainer(QNPOIHelper excelNPOITool, string sheetName,Dictionary<string,List<string>> container)
        {
            int row_num = excelNPOITool.getRowNum(sheetName);
            int col_num = excelNPOITool.getColNum(sheetName);
            for (int rownum = 1; rownum <= row_num; rownum++)
            {
                string province = excelNPOITool.getCellValue(sheetName, rownum, 0);
                List<string> listValue = new List<string>();
                if (!string.IsNullOrEmpty(province))
                {
                    for (int colnum = 0; colnum < col_num; colnum++)
                    {
                        listValue.Add(excelNPOITool.getCellValue(sheetName, rownum, colnum));
                    }
                    // Dictionary.Add throws when a province appears twice in a sheet, or when the
                    // method runs again on a container already filled by an earlier call on the
                    // same instance. ImportExternalData's empty catch then stops reading and keeps
                    // the rows already stored.
                    container.Add(province, listValue);
                }
            }
        }
        #endregion


        /// <summary>
        /// 分省册报告
        /// </summary>
        /// <param name="province"></param>
        /// <param name="type"></param>
        /// <param name="rid"></param>
        /// <param name="qrPart1"></param>
        /// <param name="qid"></param>
        /// <param name="isAll"></param>
        private void ExportWord(string province,int type ,string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
            //没装应该正常的word打开软件，将导出方法写在try里会导致install工程找不到该类库
            WordHelper oneProvinceWord = null;
            try
            {
                FileLog.WriteLog("ExportWord");
                // Example: dataOriginType 1, type 1 and province P give
                // "集团+省报数据-某运营商四轮十维网络质量评估报告-P册-相对.docx". The file is placed in wordOutPath, joined
                // with a backslash.
                string DocName = (dataOriginType == 1 ? "集团+省报数据-" : "集团数据-") + "某运营商四轮十维网络质量评估报告-" + province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx";
                string DocPath = wordOutPath + "\\" + DocName;

                FileLog.WriteLog("WordHelper");
                oneProvinceWord = new WordHelper(DocPath);

                oneProvinceWord.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                oneProvinceWord.setLineSpacing(WdLineSpacing.wdLineSpace1pt5);

                // The cover is written as five InsertTitle calls: a block of blank lines, two
                // title lines, another blank block, then the period line. The blank blocks, in a
                // fixed 10.5-point font, only push the titles down the page, so changing their
                // line count moves the cover layout.
                string s = "\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(s, WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);

                s = "某运营商";
                oneProvinceWord.InsertTitle(s, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36, 6, true);

                s = "四轮十维网络质量评估报告\n（" + province + "册）";
                oneProvinceWord.InsertTitle(s, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36, 6, true);

                s = "\n\n\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(s, WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);

                s = this.year + "年第" + this.quarter + "期";
                oneProvinceWord.InsertTitle(s, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22, 6, true);

                // Two page breaks follow the cover. The second page stays blank until the end of
                // this method, when GoToPage(2) and AddContent place the table of contents there,
                // so removing a break would put the contents inside the report body.
                oneProvinceWord.InsertBreakNextPage();
                oneProvinceWord.InsertBreakNextPage();

                s = " 某运营商四轮十维网络质量评估报告-" + province + "册-第" + quarter + "期" + "\n";
                // The header text repeats the province and period, and ExportHeaderFooter applies
                // it to the document's pages.
                oneProvinceWord.ExportHeaderFooter(s, true, "", true);

                // Index into Constant.BeforeTitleStr for chapter numbering. It is 0 for the
                // overall-situation chapter written here, then incremented to 1 for the
                // indicator-analysis chapter written later.
                int MaxIndexLevel = 0;
                FileLog.WriteLog("第一部分输出" + province);
                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[MaxIndexLevel] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);
                MaxIndexLevel++;

                oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2,false);

                StringBuilder firstField = new StringBuilder();
                DataTable firstTable = null;
                DataTable twoTable = null;
                DataTable threeTable = null;
                // Three score tables for this province and rid: per dimension, per business, and
                // per business-and-dimension. In the first two, the row with ID '0000' holds the
                // overall entry. It is filtered out wherever only individual dimensions or
                // businesses are wanted, and selected explicitly for the overall rank.
                firstTable = DalBase.GetResult(DalBase.getSQL("Select_DimScore_ByRid", province, rid));

                twoTable = DalBase.GetResult(DalBase.getSQL("Select_BusiScore_ByRid", province, rid));
                threeTable = DalBase.GetResult(DalBase.getSQL("Select_Busi_DimScore_ByRid", province, rid));

                // Values are escaped with EscapeSqlValue before they are placed inside quotes.
                // Indicators with an empty NOP_NUMBER are excluded, so every later use of
                // tableOverThree, including the detail table, sees only indicators that have one.
                // Rows come sorted by city, dimension and indicator.
                string sqlwhere = " WHERE T1.RID = '" + EscapeSqlValue(rid) + "'" + " AND T1.CITY_NO = '" + EscapeSqlValue(province) + "'" + " AND T1.QId= '" + EscapeSqlValue(qid) + "' AND T1.NOP_NUMBER <> '' ORDER BY T1.CITY_NO, T1.SDimID, T1.SDIId";
                DataTable tableOverThree = DalBase.GetDataTableToIDWhere("Select_QR_Rid_CityNo", sqlwhere);//排序statistic

                // For each indicator, the competitor values for codes 2 and 3 are copied into
                // iDataLT and iDataDX. When a query returns no row, the column keeps what the main
                // query put there. The competitor paragraph later filters and compares on these
                // two columns.
                for (int i = 0; i < tableOverThree.Rows.Count; i++)
                {
                    DataTable compareInfo = DalBase.GetResult(DalBase.getSQL("Select_CompeteData", tableOverThree.Rows[i]["sdiid"].ToString(), 2, rid, province));

                    if (compareInfo.Rows.Count != 0)
                    {
                        tableOverThree.Rows[i]["iDataLT"] = compareInfo.Rows[0]["IData"].ToString();
                    }

                    compareInfo = DalBase.GetResult(DalBase.getSQL("Select_CompeteData", tableOverThree.Rows[i]["sdiid"].ToString(), 3, rid, province));

                    if (compareInfo.Rows.Count != 0)
                    {
                        tableOverThree.Rows[i]["iDataDX"] = compareInfo.Rows[0]["IData"].ToString();
                    }
                }
                //业务排名
                DataRow[] xr = twoTable.Select("SBUSIID = '0000'");
                String dispective_rank = "";
                // ConvertToInt turns text such as "7.0" into "7" and leaves an empty rank empty.
                // The empty-string checks below can then tell a missing rank from a real one
                // before Convert.ToInt32 is applied.
                dispective_rank = ConvertToInt(xr[0]["RANK"].ToString());
                String last_dispective_rank = ConvertToInt(xr[0]["LASTRANK"].ToString());//上期                
                String pingyupaiming_chayizhi = "";
                String rank_description = dispective_rank == "" ? "" : Rank_Disc(Convert.ToInt32(dispective_rank));
                String last_rank_description = last_dispective_rank == "" ? "" : Rank_Disc(Convert.ToInt32(last_dispective_rank));
                // Change text is computed only when both the current and previous ranks exist;
                // otherwise it stays an empty string, and the sentences below omit it.
                String paimingbianhua = dispective_rank == "" || last_dispective_rank == "" ? "" : Rank_Change(Convert.ToInt32(dispective_rank), Convert.ToInt32(last_dispective_rank));
                if (dispective_rank != "" && last_dispective_rank != "")
                {
                    pingyupaiming_chayizhi = Convert.ToString(Math.Abs(Convert.ToInt32(last_dispective_rank) - Convert.ToInt32(dispective_rank)));
                }
                // Type 2 writes the raw rank and, when a previous rank exists, the previous rank
                // followed by the change text. Other types write the Rank_Disc description and
                // only the change text. With no previous rank, the sentence ends right after the
                // current rank.
                if (type == 2)
                {
                    firstField.Append(province).Append(year).Append("年第").Append(quarter).Append("期四轮十维网络质量评估结果全国排名").Append(xr[0]["RANK"].ToString());
                    firstField = (String.IsNullOrEmpty(xr[0]["LASTRANK"].ToString())) ? firstField.Append("。") : firstField.Append(",上季度排名").Append(xr[0]["LASTRANK"].ToString()).Append("，相比上季评分排名").Append(paimingbianhua).Append("。");
                }
                else
                {
                    firstField.Append(province).Append(year).Append("年第").Append(quarter).Append("期四轮十维网络质量评估结果全国排名").Append(rank_description);
                    firstField = (String.IsNullOrEmpty(xr[0]["LASTRANK"].ToString())) ? firstField.Append("。") : firstField.Append("，相比上季评分排名").Append(paimingbianhua).Append("。");
                }
                oneProvinceWord.ExportTxtWithoutChangeline(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                //轮子提升空间和维度提升空间的大背景
                if (qrPart1.If_UpSpace)
                {
                    FileLog.WriteLog("***轮子、维度提升空间调用开始");
                    //五六月份数据中才会显示此段
                    DataRow[] tmp1 = firstTable.Select(" SDimID<>'0000' AND RANK >= '20'");
                    DataRow[] tmp2 = twoTable.Select(" SBUSIID<>'0000' AND RANK >= '20'");
                    string str1 = "";
                    // When no business meets the filter, businesses are sorted by doubleScore
                    // ascending and the first one is named, unless the first and last rows both
                    // score exactly 100. Example: scores 100 and 100 print nothing; scores 92 and
                    // 100 name the 92 business.
                    if (tmp2.Length == 0)//只需要考虑业务，不用考虑维度
                    {
                        DataRow[] twoTable1 = twoTable.Select("SBUSIID<>'0000'","doubleScore ASC");//这样符合方法的调用
                        double temp = 100.0;                       
                        if (twoTable1.Length != 0 && (Convert.ToDouble(twoTable1[0]["SCORE100"]) != temp || Convert.ToDouble(twoTable1[twoTable1.Length - 1]["SCORE100"]) != temp))
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            //只有业务
                            oneProvinceWord.ExportTxtWithoutChangeline(twoTable1[0]["BUSIName"].ToString().Replace(busiNamePrefix, ""), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。",ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        // Otherwise each matching business is listed, joined by "、", with the
                        // trailing separator passed to DeleteLastCharacter. The names are written
                        // in bold between two plain text runs on the same line.
                        oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        //有哪些业务
                        for (int i = 0; i < tmp2.Length; i++)
                        {
                            str1 = str1 + tmp2[i]["BUSIName"].ToString().Replace(busiNamePrefix, "") + "、";
                        }
                        str1 = DeleteLastCharacter(str1);
                        oneProvinceWord.ExportTxtWithoutChangeline(str1, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }

                    string dimStr = "";
                    // Same rule as for businesses, using DimName and firstTable instead of
                    // BUSIName and twoTable.
                    if (tmp1.Length == 0)//只需要考虑维度，不用考虑业务
                    {
                        DataRow[] firstTable1 = firstTable.Select("SDimID<>'0000'", "doubleScore ASC");//这样符合方法的调用
                        double temp = 100.0;
                        if (firstTable1.Length != 0 && (Convert.ToDouble(firstTable1[0]["SCORE100"]) != temp || Convert.ToDouble(firstTable1[firstTable1.Length - 1]["SCORE100"]) != temp))
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("十维度中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            //只有维度
                            oneProvinceWord.ExportTxtWithoutChangeline(firstTable1[0]["DimName"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true,  Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("十维度中：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        //有哪些维度
                        for (int i = 0; i < tmp1.Length; i++)
                        {
                            dimStr = dimStr + tmp1[i]["DimName"].ToString() + "、";
                        }
                        dimStr = DeleteLastCharacter(dimStr);
                        oneProvinceWord.ExportTxtWithoutChangeline(dimStr, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true,  Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                //统计指标改善劣化情况
                int numOfprst_up = 0;
                int numOfprst_down = 0;
                int numOfprst_suspend = 0;
                int numOfprst_a = 0;
                int numOfprst_b = 0;
                int numOfprst_c = 0;
                //四大方面的个数统计

                numOfprst_up = tableOverThree.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                numOfprst_down = tableOverThree.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                numOfprst_suspend = tableOverThree.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK = 0").Length;

                //五个指标项目
                foreach (DataRow drTable2 in tableOverThree.Rows)
                {
                    // Value changes are classed by CHANGE_DIS on the current and previous values,
                    // only for rows where both are non-empty and numeric. Results other than "劣化",
                    // "提升" and "持平" are not counted.
                    if (!(drTable2["iData"].ToString() == "") && !(drTable2["lasT_SCORE"].ToString() == "") && IsNumber(drTable2["iData"].ToString()) && IsNumber(drTable2["lasT_SCORE"].ToString()))
                    {                       
                        string changeDescri = CHANGE_DIS(drTable2["sdiName"].ToString(), drTable2["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(drTable2["iData"].ToString())), Convert.ToDouble(HandleDecimal(drTable2["lasT_SCORE"].ToString())), drTable2["iISPositive"].ToString(),0);
                        switch (changeDescri)
                        {
                            case "劣化":
                                numOfprst_a += 1;
                                break;
                            case "提升":
                                numOfprst_b += 1;
                                break;
                            case "持平":
                                numOfprst_c += 1;
                                break;
                        }
                    }
                }

                //指标之间个数的连接
                string str = numOfprst_up == 0 ? "" : numOfprst_up + "个指标排名上升，";
                string str2 = numOfprst_suspend == 0 ? "" : numOfprst_suspend + "个指标排名持平，";
                string str3 = numOfprst_down == 0 ? "" : numOfprst_down + "个指标排名下降，";
                string str4 = numOfprst_b == 0 ? "" : numOfprst_b + "个指标提升，";
                string str5 = numOfprst_c == 0 ? "" : numOfprst_c + "个指标持平，";
                string str6 = numOfprst_a == 0 ? "" : numOfprst_a + "个指标劣化，";
                string str4_5_6 = str4 + str5 + str6;
                string str_up_down_suspend = str + str2 + str3;
                str4_5_6 = DeleteLastCharacter(str4_5_6);
                str_up_down_suspend = DeleteLastCharacter(str_up_down_suspend);

                firstField.Clear();
                // The sentence is skipped only when both groups are empty. When just one group is
                // empty, the "；" is still written between the two parts.
                firstField.Append(str4_5_6 == "" && str_up_down_suspend == "" ? "" : "全部参评指标中，" + str4_5_6 + "；" + str_up_down_suspend + "。");

                // The month span runs from 1 to the report month, so month 6 gives "1月-6月". This
                // sentence is written unconditionally, whatever the data shows.
                firstField.Append(year + "年" + province + "1月-" + month + "月无重大安全、人为导致并造成重大影响及舆情的事件发生，重大事件感知维度无扣分内容。" + province + "四轮总体情况和十维度情况表现分布图如下：");
                oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("***维度提升空间调用结束");

                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                //4.1
                DataRow[] row_allDim = firstTable.Select(" SDimID<>'0000'");

                // Bookmarks BusiRadar and DimRadar reserve spots for the two radar charts, which
                // are rendered near the end of ExportWord. The names must match those passed to
                // insertXlChart there.
                oneProvinceWord.insertBookMark("BusiRadar");
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                oneProvinceWord.insertBookMark("DimRadar");
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("各维度质量评估雷达图留空调用结束");




                FileLog.WriteLog("四轮各维度状况表格调用开始");
                // One table per business in lBusiOrder. A business is skipped when it has no
                // dimension rows in threeTable or no row in twoTable.
                if (qrPart1.If_DimTable)
                {
                    oneProvinceWord.ExportTxt("各轮及维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    foreach (string busi in lBusiOrder)
                    {
                        DataRow[] row_busiDim = threeTable.Select(" SDimID<>'0000' AND SBusiId='" + busi + "'");
                        DataRow[] row_busi = twoTable.Select(" SBUSIID='" + busi + "'");
                        //根据w.Text查找轮子及其省名次信息
                        if (row_busiDim.Length != 0 && row_busi.Length != 0)
                        {
                            GenerateBusiDimTable(row_busiDim, row_busi[0], busi, oneProvinceWord, province, qrPart1);
                        }
                    }
                    oneProvinceWord.ExportTxt("备注：以上四表中“-”表示数据暂缺", WdColor.wdColorRed, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, 10.5f, false);
                }
                firstField.Clear();

                FileLog.WriteLog("四轮各维度状况表格调用结束");
                //word段落section结束

                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用开始");
                // For each business in lBusiOrder with rows in threeTable, FourField2 writes the
                // heading, the dimension summary and the indicator findings.
                if (qrPart1.If_FourField)
                {
                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[1] + "质量总体分析", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                    foreach (string busi in lBusiOrder)
                    {
                        DataRow[] row_busi3 = threeTable.Select("SBusiId='" + busi + "'");
                        if (row_busi3.Length != 0)
                        {
                            // parentRow[0] assumes twoTable holds a row for every business present
                            // in threeTable. Its RANK and LASTRANK are passed to FourField2 as
                            // text and may be empty.
                            DataRow[] parentRow = twoTable.Select("SBUSIID='" + busi + "'");
                            FourField2(oneProvinceWord, row_busi3, qrPart1, rid, province, parentRow[0]["RANK"].ToString(), parentRow[0]["LASTRANK"].ToString());
                        }
                    }

                    // Competitor weaknesses: indicators with a negative idataCmpChallenge and at
                    // least one competitor value, sorted by TenDimId so the sentences follow that
                    // order.
                    DataRow[] compeWeak = tableOverThree.Select("NOP_NUMBER <> '' AND idataCmpChallenge < 0 AND (iDataLT <> '' OR iDataDX <> '')","TenDimId");
                    if (compeWeak.Length != 0)
                    {
                        // The paragraph starts with the province name and collects one sentence
                        // per qualifying indicator. It is written once after the loop and then
                        // cleared, so nothing carries into the next section.
                        firstField = firstField.Append(province);
                        oneProvinceWord.ExportTxt("◆竞对对比", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                        for (int i = 0; i < compeWeak.Length; i++)
                        {
                            if (IsNumber(compeWeak[i]["iData"].ToString()))
                            {
                                //与其竞对较差的数据
                                double chinaMobileDatadue = 0;
                                string DataDescridue = "";
                                //移动本期数据
                                double lastChinaMobileData = Convert.ToDouble(compeWeak[i]["iData"]);
                                // isdowngood decides which competitor value counts as the stronger
                                // one. With LT 90 and DX 95, true picks 90 (LT <= DX) and false
                                // picks 95. So true takes the smaller value, false the larger, and
                                // a tie goes to LT either way.
                                bool isdowngood = lSatiSDIIds1.Contains(compeWeak[i]["sdiid"].ToString()) || compeWeak[i]["iISPositive"].ToString() == "1" ? true : false;
                                if (compeWeak[i]["iDataLT"].ToString() != string.Empty && compeWeak[i]["iDataDX"].ToString() != string.Empty)
                                {                                   
                                    double mobadata1 = Convert.ToDouble(compeWeak[i]["iDataLT"]);
                                    double mobadata2 = Convert.ToDouble(compeWeak[i]["iDataDX"]);
                                    
                                    if ((isdowngood ? mobadata1 : mobadata2) <= (isdowngood ? mobadata2 : mobadata1))//对于"拨测接稳率低"和"保障能力过低"的90\95指标来说，是经过移动转换后的值故作此特殊处理
                                    {
                                        chinaMobileDatadue = mobadata1;
                                        DataDescridue = "联通";
                                    }
                                    else
                                    {
                                        chinaMobileDatadue = mobadata2;
                                        DataDescridue = "电信";
                                    }
                                }
                                // When only one competitor value is present, it is used as is,
                                // with its label. Rows with neither value were excluded by the
                                // Select above.
                                if (compeWeak[i]["iDataLT"].ToString() != string.Empty && compeWeak[i]["iDataDX"].ToString() == string.Empty)
                                {
                                    
                                    chinaMobileDatadue = Convert.ToDouble(compeWeak[i]["iDataLT"]);
                                    DataDescridue = "联通";
                                }
                                if (compeWeak[i]["iDataDX"].ToString() != string.Empty && compeWeak[i]["iDataLT"].ToString() == string.Empty)
                                {
                                    chinaMobileDatadue =Convert.ToDouble(compeWeak[i]["iDataDX"]);
                                    DataDescridue = "电信";
                                }

                                //描述段
                                string originData = compeWeak[i]["indicatorname_noneunit"].ToString();
                                // diffData is the unit: the indicator name minus its unit-less
                                // form, with ASCII and full-width parentheses stripped. Example:
                                // "时延(ms)" minus "时延" gives "ms".
                                string diffData = compeWeak[i]["sdiName"].ToString().Replace(originData, "");
                                diffData = diffData.Replace("(", "").Replace(")", "").Replace("（", "").Replace("）", "");
                                // For the lSatiSDIIds1 indicators, the sentence appears only when
                                // the chosen competitor value is negative. The competitor figure
                                // printed is then iData minus that value: iData 80 and -5 print
                                // 85.
                                if (lSatiSDIIds1.Contains(compeWeak[i]["sdiid"].ToString()))
                                {
                                    if (chinaMobileDatadue < 0)
                                    {
                                        firstField.Append("移动" + compeWeak[i]["Indicatorname_noneunit"].ToString() + HandleDecimal(compeWeak[i]["iData"].ToString()) + diffData).Append("，劣于强势竞对（").Append(DataDescridue).Append(HandleDecimal((lastChinaMobileData - chinaMobileDatadue).ToString()) + diffData).Append("）。");
                                    }
                                }
                                else
                                {
                                    // For other indicators, iISPositive "1" treats a larger own
                                    // value as worse, and any other value treats a smaller own
                                    // value as worse. A sentence is added only in the worse case.
                                    bool ispositve = compeWeak[i]["iISPositive"].ToString() == "1" ? true : false;
                                    if ((ispositve ? lastChinaMobileData : chinaMobileDatadue) > (ispositve ? chinaMobileDatadue : lastChinaMobileData) )
                                    {
                                        firstField.Append("移动" + compeWeak[i]["Indicatorname_noneunit"].ToString() + HandleDecimal(compeWeak[i]["iData"].ToString()) + diffData).Append("，劣于强势竞对（").Append(DataDescridue).Append(HandleDecimal(chinaMobileDatadue.ToString()) + diffData).Append("）。");
                                    }
                                }
                            }
                        }
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                    }
                }
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用结束");

                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用开始");

                string str_mid = string.Empty;
                // The fixed outline of section three is printed when any of the three flags is
                // set. The numbered findings written below follow whether or not this outline
                // appears.
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart)
                {
                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[2] + "相关问题后续督导及省内指标填报情况", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                    // Monthlimit is placed into the deadline sentence as text, without any check.
                    string Monthlimit = qrPart1.Monthlimit;
                    str_mid = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    oneProvinceWord.ExportTxtWithoutChangeline(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + Monthlimit + "月下旬之前通过OA报总部。";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    str_mid = "各项网络与业务质量问题具体包括如下：";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "1、 质量短板";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（1） 部分质量指标未达到基准门限";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（2） 网络与业务质量综合指数全网落后";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（3） 各轮业务评估结果全网落后";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（4） 各维度评估结果全网偏后";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "2、 质量劣化";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（1） 网络与业务质量综合指数相比上期劣化较大";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（2） 各轮业务评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（3） 各维度评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "3、 指标填报情况";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（1） 省内上报指标完成率";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（2） 省内上报异常指标个数（不符合填报要求）";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "4、 班组建设";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（1） 是否建立质量管理室";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "（2） 质量管理专职人员数量";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    str_mid = "本期" + province + "公司短板、劣化、指标填报、班组建设情况如下：";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                //反馈材料
                int indexnum = 0;
                str_mid = "";
                bool str_mid_bool = false;
                // These lists collect the names printed in the shortfall and worsening findings.
                // They are handed to GenerateFeedbackExcel, which writes one workbook row per
                // name.
                List<string> lTotalLessInd = new List<string>();
                List<string> lDimRankOverLimt = new List<string>();
                List<string> lBusiRankOverLimt = new List<string>();
                List<string> lDimRankDown = new List<string>();
                List<string> lBusiRankDown = new List<string>();

                // indexnum numbers only the sub-sections actually written. 指标填报情况 and 班组建设 are
                // written unconditionally, so with If_Short off and If_Worse on, the headings read
                // 1、质量劣化, 2、指标填报情况, 3、班组建设.
                if (qrPart1.If_Short)
                {
                    indexnum += 1;
                    str_mid = Convert.ToString(indexnum) + "、质量短板";
                    oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    DataTable dt = null;
                    // The eight IDs and the filter go by position into the IndStandard template. A
                    // row's Indicatorname_noneunit may hold several names joined by "、". They are
                    // split, so "A、B" counts as 2 and adds two feedback rows.
                    string selectSql = DalBase.getSQL("IndStandard", rid, province, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107); 
                    dt = DalBase.GetResult(selectSql);
                    if (dt != null && dt.Rows.Count != 0)
                    {
                        str_mid_bool = true;
                        int flag = 0;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            string indicatorname_noneunit = dt.Rows[i]["Indicatorname_noneunit"].ToString();
                            string[] data = indicatorname_noneunit.Split('、');
                            List<string> l_indicatorname_noneunit = data.ToList<string>();
                            lTotalLessInd.AddRange(l_indicatorname_noneunit);
                            flag = flag + l_indicatorname_noneunit.Count;
                            // Rows are joined with "、" and a line break, and the last one closes
                            // with "。". The count sentence is written before the list even though
                            // the count is built in this loop.
                            firstField.Append(indicatorname_noneunit + (i == dt.Rows.Count - 1 ? "。" : "、\n"));
                        }
                        oneProvinceWord.ExportTxt(flag + "个指标未达到基准值：",  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                    }

                    if (!string.IsNullOrEmpty(xr[0]["RANK"].ToString()) && Convert.ToInt32(xr[0]["RANK"]) > Convert.ToInt32(qrPart1.TotalRanklimit))
                    {
                        // 31 minus the limit gives the size of the tail: a limit of 21 prints
                        // "后10名". The overall rank must be strictly above the limit to trigger.
                        str_mid = "网络与业务质量综合指数位于全网后" + Convert.ToString(31 - Convert.ToInt32(qrPart1.TotalRanklimit)) + "名";
                        oneProvinceWord.ExportTxt(str_mid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        str_mid_bool = true;
                    }


                    // Businesses use DimRanklimit, the same limit as dimensions. The count is
                    // appended straight after the names, for example "A、B2轮业务全网排名位于后10名".
                    DataRow[] tmp1 = twoTable.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (tmp1.Length != 0)
                    {
                        for (int i = 0; i < tmp1.Length; i++)
                        {
                            if (i > 0)
                                firstField.Append("、");
                            string busiName = tmp1[i]["BUSIName"].ToString().Replace(busiNamePrefix, "");
                            firstField.Append(busiName);

                            lBusiRankOverLimt.Add(busiName);
                        }
                        firstField.Append(Convert.ToString(tmp1.Length)).Append("轮业务全网排名位于后").Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                        str_mid_bool = true;
                    }
                    DataRow[] tmp2 = firstTable.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (tmp2.Length != 0)
                    {
                        for (int i = 0; i < tmp2.Length; i++)
                        {
                            if (i > 0)
                                firstField.Append("、");
                            firstField.Append(tmp2[i]["DimName"].ToString());

                            lDimRankOverLimt.Add(tmp2[i]["DimName"].ToString());
                        }
                        firstField.Append(Convert.ToString(tmp2.Length)).Append("个维度全网排名位于后").Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                        str_mid_bool = true;
                    }
                    // "无" is written when none of the shortfall checks produced output.
                    if (!str_mid_bool)
                    {
                        oneProvinceWord.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
               
                str_mid = "";
                str_mid_bool = false;
                if (qrPart1.If_Worse)
                {
                    indexnum += 1;
                    str_mid = Convert.ToString(indexnum) + "、质量劣化";
                    oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    if (!string.IsNullOrEmpty(xr[0]["RANK"].ToString()) && !string.IsNullOrEmpty(xr[0]["LASTRANK"].ToString()))
                    {
                        // A rise in the rank number beyond TotalRankWorselimit counts as
                        // worsening: rank 15 after 8 is 7, which exceeds a limit of 5. A rise
                        // exactly equal to the limit does not trigger.
                        if (Convert.ToInt32(xr[0]["RANK"]) - Convert.ToInt32(xr[0]["LASTRANK"]) > Convert.ToInt32(qrPart1.TotalRankWorselimit))
                        {
                            str_mid = "网络与业务质量综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名";
                            oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            str_mid_bool = true;
                        }
                    }

                    // LASTRANK IS NOT NULL keeps businesses without a previous rank out of the
                    // subtraction. The same test applies to dimensions below, and the threshold is
                    // DimRankWorselimit for both.
                    DataRow[] tmp1 = twoTable.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (tmp1.Length != 0)
                    {
                        for (int i = 0; i < tmp1.Length; i++)
                        {
                            if (i > 0)
                            {
                                firstField.Append("、");
                            }
                            firstField.Append(tmp1[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));

                            lBusiRankDown.Add(tmp1[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                        }
                        firstField.Append(tmp1.Length).Append("个业务劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                        str_mid_bool = true;
                    }
                    DataRow[] tmp2 = firstTable.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (tmp2.Length != 0)
                    {
                        for (int i = 0; i < tmp2.Length; i++)
                        {
                            if (i > 0)
                            {
                                firstField.Append("、");
                            }
                            firstField.Append(tmp2[i]["DimName"].ToString());

                            lDimRankDown.Add(tmp2[i]["DimName"].ToString());
                        }
                        firstField.Append(tmp2.Length).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        firstField.Clear();
                        str_mid_bool = true;
                    }
                    if (!str_mid_bool)
                    {
                        oneProvinceWord.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                // This sub-section is written whatever the flags are, so the external sheets must
                // contain the province even when every flag is off.
                indexnum += 1;
                str_mid = Convert.ToString(indexnum) + "、指标填报情况";
                oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                string completeRate = DIndCompleteDetail[province][1];
                completeRate = HandleDecimal(Convert.ToString(Convert.ToDouble(completeRate) * 100), 2) + "%";
                str_mid = province + "指标完成率" + completeRate + "，异常指标个数" + DIndCompleteDetail[province][2] + "个。";
                oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                indexnum += 1;
                str_mid = Convert.ToString(indexnum) + "、班组建设";
                oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // "是" in column 1 reads as established and anything else as not. Column 3 supplies
                // the staff count as printed text.
                string personmanage = DPersonManageDetail[province][1] == "是" ? "已" : "未";
                str_mid = province + personmanage + "建立质量管理室，质量管理专职人员数量" + DPersonManageDetail[province][3] + "位。";
                oneProvinceWord.ExportTxt(str_mid,  ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                firstField.Append("各项质量短板、质量劣化的分析和后续措施请同时按照以下表格的形式填报，与整体报告一并报总部。\n");
                oneProvinceWord.ExportTxt(firstField.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // GenerateFeedbackExcel saves to excelTempPath plus this name, and
                // InsertExcelObject reads the same string. excelTempPath must therefore end with a
                // path separator for both to point into that folder.
                string excelFileName = "第" + quarter + "期" + "-" + province + ".xlsx";
                GenerateFeedbackExcel(lTotalLessInd, lDimRankOverLimt, lBusiRankOverLimt, lDimRankDown, lBusiRankDown, province, excelFileName);
                oneProvinceWord.InsertExcelObject(excelTempPath + excelFileName, excelFileName);

                //business段落section结束
                oneProvinceWord.InsertBreakNextPage();

                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用结束");

                FileLog.WriteLog("第二部分输出开始：" + province);

                string erweiLastRid = string.Empty;
                string getLastRidSql = string.Empty;
                //获取上季度rid
                getLastRidSql = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + EscapeSqlValue(rid) + "'";
                // The previous report id comes from TB_REPORT. Rows[0] throws when the rid has no
                // row, which fails this province.
                erweiLastRid = MySqlHelpers.GetDataTable(getLastRidSql).Rows[0][0].ToString();

                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[MaxIndexLevel] + " 某运营商网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                // The table has one row per indicator plus two header rows, and 11 columns; 40
                // indicators give 42 rows. Rows are re-sorted by dimension and indicator,
                // independent of the query order.
                DataRow[] row_dim = tableOverThree.Select("", "SDimID, SDIId");
                int tableRowNum = row_dim.Length + 2;
                int tableColumnNum = 11;
                string[,] data6 = null;
                data6 = new string[tableRowNum, tableColumnNum];
                data6[0, 0] = "四轮驱动";
                data6[0, 1] = "维度";
                data6[0, 2] = "指标";
                data6[0, 3] = "指标值";
                data6[0, 4] = "";
                data6[0, 5] = "";
                data6[0, 6] = "";
                data6[0, 7] = "";
                data6[0, 8] = "指标排名";
                data6[0, 9] = "";
                data6[0, 10] = "";
                data6[1, 0] = "";
                data6[1, 1] = "";
                data6[1, 2] = "";
                data6[1, 3] = "本期";
                data6[1, 4] = "全国";
                data6[1, 5] = "最优";
                data6[1, 6] = "最差";
                data6[1, 7] = "上期";
                data6[1, 8] = "本期";
                data6[1, 9] = "上期";
                data6[1, 10] = "变化";

                for (int i = 0; i < tableRowNum - 2; i++)
                {
                    if (row_dim[i]["NOP_NUMBER"].ToString() != "")
                    {
                        // Type 2 copies raw ranks into ORDER_REL and LAST_ORDER_REL, the latter
                        // only when LAST_RANK is not "0". Type 1 replaces them with
                        // ORDER_REL(pro_num, rank), where a rank of 0 gives empty text. Other
                        // types keep whatever the query returned.
                        if (type == 2)
                        {
                            row_dim[i]["ORDER_REL"] = row_dim[i]["rank"].ToString();
                            if (row_dim[i]["LAST_RANK"].ToString() != "0")
                                row_dim[i]["LAST_ORDER_REL"] = row_dim[i]["LAST_RANK"].ToString();
                        }

                        if (type == 1)
                        {
                            int pro_num = 0;
                            int rank = 0;
                            string rank_rel = "";
                            pro_num = int.Parse(row_dim[i]["PRO_NUM"].ToString());
                            rank = int.Parse(row_dim[i]["rank"].ToString());
                            rank_rel = rank == 0 ? "" : ORDER_REL(pro_num, rank);
                            row_dim[i]["ORDER_REL"] = rank_rel;

                            if (row_dim[i]["LAST_PRO_NUM"].ToString() != string.Empty)
                            {
                                int pro_num_last = 0;
                                int rank_last = 0;
                                string rank_rel_last = "";
                                pro_num_last = int.Parse(row_dim[i]["LAST_PRO_NUM"].ToString());
                                rank_last = int.Parse(row_dim[i]["LAST_RANK"].ToString());
                                rank_rel_last = rank_last == 0 ? "" : ORDER_REL(pro_num_last, rank_last);
                                row_dim[i]["LAST_ORDER_REL"] = rank_rel_last;
                            }
                        }
                        // ORDER_CHANGE is previous minus current, so a positive value is an
                        // improvement: rank 4 after 9 writes "5". Ranks pass through
                        // Convert.ToInt16, so they must fit a short.
                        if (row_dim[i]["LAST_RANK"].ToString() != "0" && row_dim[i]["rank"].ToString() != "0")
                        {
                            int orders = Convert.ToInt16(row_dim[i]["rank"].ToString());
                            int lastOrders = Convert.ToInt16(row_dim[i]["LAST_RANK"].ToString());

                            row_dim[i]["ORDER_CHANGE"] = (lastOrders - orders).ToString();
                            row_dim[i]["ORDER_CHANGE_ABS"] = Math.Abs(orders - lastOrders).ToString();
                        }
                        string sql = DalBase.getSQL("notUpdateInd", erweiLastRid, rid, row_dim[i]["SDIId"].ToString());
                        DataTable notUpdateIndTab = DalBase.GetResult(sql);

                        if (row_dim[i]["LAST_SCORE"].ToString() != string.Empty && row_dim[i]["iData"].ToString() != string.Empty && IsNumber(row_dim[i]["iData"].ToString()) && IsNumber(row_dim[i]["LAST_SCORE"].ToString()))
                        {
                            string descri= CHANGE_DIS(row_dim[i]["SDIName"].ToString(), row_dim[i]["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(row_dim[i]["iData"].ToString())), Convert.ToDouble(HandleDecimal(row_dim[i]["LAST_SCORE"].ToString())), row_dim[i]["iISPositive"].ToString(),0);
                        }

                        data6[i + 2, 0] = row_dim[i]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                        data6[i + 2, 1] = row_dim[i]["DimName"].ToString();
                        data6[i + 2, 2] = row_dim[i]["SDIName"].ToString();

                        // Numeric cells pass through HandleDecimal. The ranking columns below are
                        // copied as text, with "0" shown as an empty cell.
                        data6[i + 2, 3] = HandleDecimal(row_dim[i]["iData"].ToString());
                        data6[i + 2, 4] = HandleDecimal(row_dim[i]["AVG_SCORE"].ToString());
                        data6[i + 2, 5] = HandleDecimal(row_dim[i]["BEST_SCORE"].ToString());
                        data6[i + 2, 6] = HandleDecimal(row_dim[i]["WORST_SCORE"].ToString());
                        data6[i + 2, 7] = HandleDecimal(row_dim[i]["LAST_SCORE"].ToString());
                        data6[i + 2, 8] = row_dim[i]["ORDER_REL"].ToString() != "0" ? row_dim[i]["ORDER_REL"].ToString() : "";
                        data6[i + 2, 9] = row_dim[i]["LAST_ORDER_REL"].ToString() != "0" ? row_dim[i]["LAST_ORDER_REL"].ToString() : "";
                        data6[i + 2, 10] = row_dim[i]["ORDER_CHANGE"].ToString();
                    }
                }
                oneProvinceWord.ExportIndexDetailTable2(data6, ParagraphLevelFontStyle.Font, 10.5f, tableRowNum, tableColumnNum);
                FileLog.WriteLog("第二部分输出结束：" + province);


                FileLog.WriteLog("插入雷达图调用开始");
                // Businesses with RANK "100" are left off the radar, and the rest are sorted by
                // ID. The QExcelHelper is sized with the business and dimension counts, which the
                // radar workbook uses.
                DataRow[] radarrowOfBusi = twoTable.Select("RANK <> '100'", "SBUSIID");
                DataRow[] rowOfDim = firstTable.Select(" SDimID <> '0000'");
                //第二步生成切换图表的状态后，要跳转到雷达图工作表等待完成，才可读取数据，开始跳转
                excelTool = new QExcelHelper(radarPath, radarrowOfBusi.Length, rowOfDim.Length);
                excelTool.OpenRadarExcel();       //开始打开雷达图

                // RadarPic renders the business radar from the opened workbook, and insertXlChart
                // places it at the BusiRadar bookmark reserved earlier.
                oneProvinceWord.insertXlChart(excelTool.RadarPic(radarrowOfBusi, province, "BusiRadar", true, "图表 1"), "BusiRadar");         //4.5
                Thread.Sleep(5000);//执行2次会发生异常1024，这主要是由于excel中的雷达图还没有完全显示出来   
                oneProvinceWord.insertXlChart(excelTool.RadarPic(rowOfDim, province, "DimRadar", false, "图表 1"), "DimRadar");

                excelTool.CloseExcel();  //结束打开雷达图

                FileLog.WriteLog("插入雷达图调用结束");
                // Page numbers go in after all content. The cursor then returns to the blank
                // second page left after the cover, where AddContent places the table of contents.
                // TablesOfContents[1] is refreshed with a 1-based index, as Word collections use,
                // before saving.
                oneProvinceWord.InsertPageNumber();
                oneProvinceWord.GoToPage(2);    //每生成一个地市的word文档后,都生成新的目录

                oneProvinceWord.AddContent();   //添加目录                                 
                oneProvinceWord.ParagraphFormat();  //重加载目录格式

                oneProvinceWord.myWordDoc.TablesOfContents[1].Update();
                oneProvinceWord.formatContent();    //格式化目录
                oneProvinceWord.SaveAndClose();
                FileLog.WriteLog("分省册" + province + "结束");
            }
            catch (Exception ex)
            {
                // On failure the document is closed without saving and the Excel helper is closed.
                // In single-province mode the exception is rethrown to ExportAllWord. Otherwise a
                // line goes through writeToTxt into wordOutPath + "error" + yyyyMMdd + ".txt", and
                // the next province continues.
                FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                    oneProvinceWord.CloseWithoutSave();
                if (excelTool != null)
                    excelTool.CloseExcel();
                if (!isAll)
                    throw ex;

                string errorFileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string error = province + "生成失败, 发生异常：" + ex.Message.ToString();
                writeToTxt(error, errorFileName);               
            }
        }

        
        /// <summary>
        /// 特殊的维度法：生成biji的word
        /// </summary>
        private void GenerateBusiDimTable(DataRow[] row_dim, DataRow row_busiRank, string SBusiId, WordHelper oneProvinceWord, string province, QRPart1 qrPart1)
        {
            // The table has row_dim.Length + 4 rows: three header rows, one summary row for the
            // business, then one row per dimension; 7 dimensions give 11. Columns 2–4 hold
            // headquarters-data ranks, 5–7 headquarters-plus-province ranks, and 8–9 the raw
            // current and previous ranks.
            string busiName = row_dim[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            string weakDimName = string.Empty;
            string badDimName = string.Empty;


            int weakDimNum = 0;
            int badDimNum = 0;

            int tableRowNum5 = row_dim.Length + 4;
            int tableColumnNum5 = 10;
            string[,] data5_3 = null;
            data5_3 = new string[tableRowNum5, tableColumnNum5];
            data5_3[0, 0] = "四轮驱动";
            data5_3[0, 1] = "维度";
            data5_3[0, 2] = province +  busiName + "各维度全国排名情况";
            data5_3[0, 3] = "";
            data5_3[0, 4] = "";
            data5_3[0, 4] = "";
            data5_3[0, 5] = "";
            data5_3[0, 6] = "";
            data5_3[0, 7] = "";
            data5_3[0, 8] = "";
            data5_3[0, 9] = "";
            data5_3[1, 0] = "";
            data5_3[1, 1] = "";
            data5_3[1, 2] = "总部数据排名";
            data5_3[1, 3] = "";
            data5_3[1, 4] = "";
            data5_3[1, 5] = "总部+省报数据排名";
            data5_3[1, 6] = "";
            data5_3[1, 7] = "";
            data5_3[1, 8] = "";
            data5_3[1, 9] = "";
            data5_3[2, 0] = "";
            data5_3[2, 1] = "";
            data5_3[2, 2] = "本期";
            data5_3[2, 3] = "上期";
            data5_3[2, 4] = "变化";
            data5_3[2, 5] = "本期";
            data5_3[2, 6] = "上期";
            data5_3[2, 7] = "变化";
            data5_3[2, 8] = "";
            data5_3[2, 9] = "";
            data5_3[3, 0] = busiName;
            data5_3[3, 1] = "汇总";

            // The business RANK must be non-empty because it is converted straight away. LASTRANK
            // may be empty, which leaves the change fields and previous-rank description empty.
            string dispective_rank = row_busiRank["RANK"].ToString();
            string last_dispective_rank = row_busiRank["LASTRANK"].ToString();

            string paimingbianhua = string.Empty;
            string pingyupaiming_chayizhi = string.Empty;
            string dispective_rank_discri = string.Empty;
            string last_dispective_rank_discri = string.Empty;
            int lastdispective_rank = 0;
            int dispective_rank_int = 0;
            int paimingbianhuaorder = 0;
            
            dispective_rank_int = Convert.ToInt32(dispective_rank);
            dispective_rank_discri = Rank_Disc(dispective_rank_int);
            if (last_dispective_rank != string.Empty)
            {
                lastdispective_rank = Convert.ToInt32(last_dispective_rank);                
                last_dispective_rank_discri = Rank_Disc(lastdispective_rank);
                paimingbianhua = Rank_Change(dispective_rank_int, lastdispective_rank);
                // The change is previous minus current, so rank 12 after 15 gives 3, an
                // improvement.
                paimingbianhuaorder = lastdispective_rank - dispective_rank_int;               
                pingyupaiming_chayizhi = Convert.ToString(Math.Abs(paimingbianhuaorder));
            }

            //全国-省份
            if (type == 2)
            {
                // The business "新业务" gets dashes in the headquarters-only columns in both the raw
                // and descriptive branches.
                if (busiName == "新业务")
                {
                    data5_3[3, 2] = "-";
                    data5_3[3, 3] = "-";
                    data5_3[3, 4] = "-";
                }
                else
                {
                    // With dataOriginType 1 these three cells stay empty and the business rank
                    // goes to columns 5–7. Otherwise they hold the rank, and columns 5–7 stay
                    // empty.
                    data5_3[3, 2] = dataOriginType == 1 ? "" : dispective_rank;
                    data5_3[3, 3] = dataOriginType == 1 ? "" : last_dispective_rank;
                    data5_3[3, 4] = dataOriginType == 1 ? "" : last_dispective_rank == "" ? "" : Convert.ToString(paimingbianhuaorder);
                }
                data5_3[3, 5] = dataOriginType == 1 ? dispective_rank : "";
                data5_3[3, 6] = dataOriginType == 1 ? last_dispective_rank : "";
                data5_3[3, 7] = dataOriginType == 1 ? last_dispective_rank == "" ? "" : Convert.ToString(paimingbianhuaorder) : "";
                data5_3[3, 8] = dispective_rank;
                data5_3[3, 9] = last_dispective_rank;
            }
            else
            {
                //全国-省份
                if (busiName == "新业务")
                {
                    data5_3[3, 2] = "-";
                    data5_3[3, 3] = "-";
                    data5_3[3, 4] = "-";

                }
                else
                {
                    data5_3[3, 2] = dataOriginType == 1 ? "" : dispective_rank_discri;
                    data5_3[3, 3] = dataOriginType == 1 ? "" : last_dispective_rank_discri;
                    data5_3[3, 4] = dataOriginType == 1 ? "" : last_dispective_rank == "" ? "" : Convert.ToString(paimingbianhuaorder);
                }
                data5_3[3, 5] = dataOriginType == 1 ? dispective_rank_discri : "";
                data5_3[3, 6] = dataOriginType == 1 ? last_dispective_rank_discri : "";
                data5_3[3, 7] = dataOriginType == 1 ? last_dispective_rank == "" ? "" : Convert.ToString(paimingbianhuaorder) : "";
                data5_3[3, 8] = dispective_rank;
                data5_3[3, 9] = last_dispective_rank;
            }

            // Reset before the per-dimension loop reuses these variables for each dimension row.
            lastdispective_rank = 0;
            dispective_rank_int = 0;
            paimingbianhuaorder = 0;

            for (int i = 0; i < row_dim.Length; i++)
            {
                data5_3[i + 4, 0] = "";
                // The display name is the third '-' segment of DimName: "a-b-c" gives "c". A name
                // with fewer than two dashes throws IndexOutOfRangeException.
                data5_3[i + 4, 1] = row_dim[i]["DimName"].ToString().Split('-')[2];
                string rank_int = row_dim[i]["RANK"].ToString();
                dispective_rank_int = Convert.ToInt32(rank_int);
                string rank_discri = Rank_Disc(dispective_rank_int);
                // Rank 20 or beyond marks a weak dimension. With dataOriginType 1, dimension
                // B07D05 is not counted.
                if (dispective_rank_int >= 20)
                {
                    //lisha短视频 因上季度暂时不评估，数据全为空
                    if (dataOriginType != 1 || !("B07D05" == row_dim[i]["SDimID"].ToString()))
                    {
                        weakDimName = weakDimName + data5_3[i + 4, 1] + "、";
                        weakDimNum = weakDimNum + 1;
                    }
                }

                string last_rank_int = row_dim[i]["LASTRANK"].ToString();
                string last_rank_discri= String.Empty;
                lastdispective_rank = 0;
                int rank_change_order = 0;
                if (last_rank_int != string.Empty)
                {
                    lastdispective_rank = Convert.ToInt32(last_rank_int);
                    last_rank_discri = Rank_Disc(lastdispective_rank);
                    rank_change_order = lastdispective_rank - dispective_rank_int;
                    string pinyufencha = Rank_Change(dispective_rank_int, lastdispective_rank);
                    string pinyupaiming_chayizhi = Convert.ToString(Math.Abs(rank_change_order));

                    // With a limit of 5, rank 15 after 8 gives a change of -7, and -7 + 5 < 0, so
                    // the dimension counts as worsened. A drop of exactly 5 does not count.
                    if (rank_change_order + Convert.ToInt32(qrPart1.DimRankWorselimit) < 0)
                    {
                        // 不属于省份
                        if (dataOriginType != 1 || !("B07D05" == row_dim[i]["SDimID"].ToString()))
                        {
                            badDimName = badDimName + data5_3[i + 4, 1] + "、";
                            badDimNum = badDimNum + 1;
                        }
                    }

                }

                if (type == 2)
                {
                    // These dimension IDs, and every dimension of "新业务", show dashes in the
                    // headquarters-only columns. B07D05 also gets dashes in the
                    // headquarters-plus-province columns just below.
                    if (busiName == "新业务" || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString() || "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() || "B07D02" == row_dim[i]["SDimID"].ToString() || "B07D03" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        data5_3[i + 4, 2] = "-";
                        data5_3[i + 4, 3] = "-";
                        data5_3[i + 4, 4] = "-";
                    }
                    else
                    {
                        data5_3[i + 4, 2] = dataOriginType == 1 ? "" : rank_int;
                        data5_3[i + 4, 3] = dataOriginType == 1 ? "" : last_rank_int;
                        data5_3[i + 4, 4] = dataOriginType == 1 ? "" : last_rank_int == "" ? "" : Convert.ToString(rank_change_order);
                    }
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        data5_3[i + 4, 5] = "-";
                        data5_3[i + 4, 6] = "-";
                        data5_3[i + 4, 7] = "-";
                    }
                    else
                    {
                        data5_3[i + 4, 5] = dataOriginType == 1 ? rank_int : "";
                        data5_3[i + 4, 6] = dataOriginType == 1 ? last_rank_int : "";
                        data5_3[i + 4, 7] = dataOriginType == 1 ? last_rank_int == "" ? "" : Convert.ToString(rank_change_order) : "";
                    }
                    data5_3[i + 4, 8] = rank_int;
                    data5_3[i + 4, 9] = last_rank_int;
                }
                else
                {
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        data5_3[i + 4, 3] = "-";
                    }
                    else
                    {
                        data5_3[i + 4, 3] = dataOriginType == 1 ? rank_discri : "";
                    }

                    if (busiName == "新业务" || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString() || "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() || "B07D02" == row_dim[i]["SDimID"].ToString() || "B07D03" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        data5_3[i + 4, 2] = "-";
                        data5_3[i + 4, 3] = "-";
                        data5_3[i + 4, 4] = "-";
                    }
                    else
                    {
                        data5_3[i + 4, 2] = dataOriginType == 1 ? "" : rank_discri;
                        data5_3[i + 4, 3] = dataOriginType == 1 ? "" : last_rank_discri;
                        data5_3[i + 4, 4] = dataOriginType == 1 ? "" : last_rank_int == "" ? "" : Convert.ToString(rank_change_order);
                    }
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        data5_3[i + 4, 5] = "-";
                        data5_3[i + 4, 6] = "-";
                        data5_3[i + 4, 7] = "-";
                    }
                    else
                    {
                        data5_3[i + 4, 5] = dataOriginType == 1 ? rank_discri : "";
                        data5_3[i + 4, 6] = dataOriginType == 1 ? last_rank_discri : "";
                        data5_3[i + 4, 7] = dataOriginType == 1 ? last_rank_int == "" ? "" : Convert.ToString(rank_change_order) : "";
                    }
                    data5_3[i + 4, 8] = rank_int;
                    data5_3[i + 4, 9] = last_rank_int;
                }
            }

            // After the business rank, the paragraph names weak dimensions, then worsened ones. It
            // picks line-keeping or line-ending calls so the sentence stays on one line when both
            // parts exist.
            if (busiName == "新业务")
            {
                oneProvinceWord.ExportTxt(year + "年第" + quarter + "期新业务数据暂缺。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else
            {
                if (weakDimNum == 0 && badDimNum == 0)
                {
                    oneProvinceWord.ExportTxt(year + "年第" + quarter + "期" + busiName + province + "排名" + (type == 2 ? dispective_rank :dispective_rank_discri )+ "。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                else
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期" + busiName + province + "排名" + (type == 2 ? dispective_rank : dispective_rank_discri )+ "，其中，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    //描述avg段

                    if (weakDimNum != 0)
                    {
                        weakDimName = DeleteLastCharacter(weakDimName);
                        oneProvinceWord.ExportTxtWithoutChangeline(weakDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        if (badDimNum == 0)
                        {
                            oneProvinceWord.ExportTxt(weakDimNum + "维度为相对短板，排名靠后。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        else
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline(weakDimNum + "维度为相对短板，排名靠后，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }

                    }

                    //描述劣化段
                    if (badDimNum != 0)
                    {
                        badDimName = DeleteLastCharacter(badDimName);
                        oneProvinceWord.ExportTxtWithoutChangeline(badDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                        oneProvinceWord.ExportTxt(badDimNum + "维度劣化明显，超过5名。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
            }
            // The last two arguments tell the table writer which data origin and report type
            // produced the cells.
            oneProvinceWord.ExportBusiDimisionTable2(data5_3, ParagraphLevelFontStyle.Font, 12f, tableRowNum5, tableColumnNum5, dataOriginType == 1, type);

        }


        //反馈材料
        private void GenerateFeedbackExcel(List<string> lTotalLessInd, List<string> lDimRankOverLimt, List<string> lBusiRankOverLimt, List<string> lDimRankDown, List<string> lBusiRankDown, string province, string filename)
        {
            // The header is a title row and five column names. indexrow starts at 2 and is
            // incremented before each write, so findings start at row 3. Only columns 1 to 3 are
            // filled, leaving analysis and measures for the province to complete.
            int Inirows = 2;
            int Inicolumns = 5;
            string[,] data = new string[Inirows, Inicolumns];
            data[0, 0] = "第" + quarter + "期各省网络与业务质量评估反馈情况";
            data[1, 0] = "省份";
            data[1, 1] = "问题点";
            data[1, 2] = "问题分类";
            data[1, 3] = "问题分析";
            data[1, 4] = "整改措施";

            string detailCollect = "";
            // This reassigns the shared excelTool. The feedback workbook is saved and closed at
            // the end of this method, before ExportWord creates the radar helper.
            excelTool = new QExcelHelper(excelTempPath + filename);
            excelTool.OpenExcelForFeedback();
            excelTool.setExcelHeader(data, Inirows, Inicolumns);

            int indexrow = 2;
            // Findings are written in a fixed order: shortfall indicators, shortfall dimensions,
            // shortfall businesses, worsened dimensions, worsened businesses. Each row carries its
            // category text in column 3.
            if (lTotalLessInd.Count > 0)
            {
                string lesIndName = "";
                foreach (string item in lTotalLessInd)
                {
                    indexrow += 1;
                    lesIndName = item;
                    excelTool.setCellValue(province, indexrow, 1);
                    excelTool.setCellValue(lesIndName, indexrow, 2);
                    excelTool.setCellValue("质量短板指标", indexrow, 3);
                    detailCollect = detailCollect + lesIndName + "，";
                }
                detailCollect = DeleteLastCharacter(detailCollect);
            }

            detailCollect = "";
            if (lDimRankOverLimt.Count > 0)
            {
                string lesIndName = "";
                foreach (string item in lDimRankOverLimt)
                {
                    indexrow += 1;
                    lesIndName = item;
                    excelTool.setCellValue(province, indexrow, 1);
                    excelTool.setCellValue(lesIndName, indexrow, 2);
                    excelTool.setCellValue("质量短板维度", indexrow, 3);
                    detailCollect = detailCollect + lesIndName + "，";
                }
                detailCollect = DeleteLastCharacter(detailCollect);
            }

            detailCollect = "";
            if (lBusiRankOverLimt.Count > 0)
            {
                string lesIndName = "";
                foreach (string item in lBusiRankOverLimt)
                {
                    indexrow += 1;
                    lesIndName = item;
                    excelTool.setCellValue(province, indexrow, 1);
                    excelTool.setCellValue(lesIndName, indexrow, 2);
                    excelTool.setCellValue("质量短板业务", indexrow, 3);
                    detailCollect = detailCollect + lesIndName + "，";
                }
                detailCollect = DeleteLastCharacter(detailCollect);
            }

            detailCollect = "";
            if (lDimRankDown.Count > 0)
            {
                string lesIndName = "";
                foreach (string item in lDimRankDown)
                {
                    indexrow += 1;
                    lesIndName = item;
                    excelTool.setCellValue(province, indexrow, 1);
                    excelTool.setCellValue(lesIndName, indexrow, 2);
                    excelTool.setCellValue("质量劣化维度", indexrow, 3);
                    detailCollect = detailCollect + lesIndName + "，";
                }
                detailCollect = DeleteLastCharacter(detailCollect);
            }

            detailCollect = "";
            if (lBusiRankDown.Count > 0)
            {
                string lesIndName = "";
                foreach (string item in lBusiRankDown)
                {
                    indexrow += 1;
                    lesIndName = item;
                    excelTool.setCellValue(province, indexrow, 1);
                    excelTool.setCellValue(lesIndName, indexrow, 2);
                    excelTool.setCellValue("质量劣化业务", indexrow, 3);
                    detailCollect = detailCollect + lesIndName + "，";
                }
                detailCollect = DeleteLastCharacter(detailCollect);
            }

            // The last written row bounds the styling; with no findings it stays at 2, the header
            // row.
            excelTool.SetExcelStyleForFeedback(indexrow, Inicolumns);
            excelTool.SaveAndCloseExcel();
        }

        /// <summary>
        /// 处理偏离情况详细内容，考虑中间空格数目可能大于1个的情况
        /// 按照空格后的；加上了偏离的对场景
        /// </summary>
        /// <param name="strDetail">首位都带;</param>
        /// <returns></returns>
        public string deviateDetailHandle(string strDetail)
        {
            // The last character, expected to be ";", is dropped, whitespace runs become ";", and
            // each piece gets full-width commas plus the suffix. Example: "a b;" gives
            // "a，两季指标变化存在背离。b，两季指标变化存在背离。". An empty input throws in Remove.
            string strTemp = "";
            strTemp = strDetail.Remove(strDetail.Length - 1, 1).Trim();//去除空格前后的空格
            strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, @"\s{1,}", ";");
            string[] strs = strTemp.Split(';');
            strTemp = "";
            for (int i = 0; i < strs.Length; i++)
            {
                string temp = strs[i];
                temp = temp.Replace(",", "，");
                temp += "，两季指标变化存在背离。";
                strTemp += temp;

            }
            return strTemp;
        }

        //SQL字符串值转义
        private string EscapeSqlValue(string value)
        {
            // Null becomes empty text. Other values go through MySqlHelper.EscapeString, which
            // escapes quotes and backslashes for use inside the single-quoted SQL literals built
            // in this class.
            return value == null ? "" : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 处理偏离情况详细内容，考虑中间空格数目可能大于1个的情况
        /// 用于反馈材料
        /// </summary>
        /// <param name="strDetail">首位都带;</param>
        /// <returns></returns>
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            // Splits the same way as deviateDetailHandle, then keeps two names per piece: the text
            // before "改善" in the first comma part and before "劣化" in the second. Example:
            // "X改善1，Y劣化2" yields {"X", "Y"}. A piece without a comma throws
            // IndexOutOfRangeException.
            List<string[]> returnList = new List<string[]>();

            string strTemp = "";
            strTemp = strDetail.Remove(strDetail.Length - 1, 1).Trim();//去除空格前后的空格
            strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, @"\s{1,}", ";");
            string[] strs = strTemp.Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                string[] tempStrArray = new string[2];

                string temp = strs[i];
                temp = temp.Replace("，", ",").Replace("改善", "@").Replace("劣化", "#");

                string[] tempArray = temp.Split(',');
                string originData = tempArray[0].Split('@')[0];
                string diffData = tempArray[1].Split('#')[0];


                tempStrArray[0] = originData;
                tempStrArray[1] = diffData;

                returnList.Add(tempStrArray);
            }
            return returnList;
        }

        private string ConvertToInt(string origData)
        {
            if (!string.IsNullOrEmpty(origData))
            {
                // Convert.ToInt32(double) rounds halves to even, so "12.5" becomes "12" and "13.5"
                // becomes "14".
                return Convert.ToInt32(Convert.ToDouble(origData)).ToString();
            }
            return "";
        }
        

        /// <summary>
        /// Expects rows sorted by score descending, with column 0 the name and column 1 the score;
        /// an empty array throws. Equal first and last scores print each name with one shared
        /// score. Two rows print the highest and lowest. Three or more also gather middle rows tied
        /// with either end.
        /// </summary>
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            int arrayLength = scoreRows.Length;
            string descrip = string.Empty;
            List<string> maxFieldDesList = new List<string>();
            List<string> minFieldDesList = new List<string>();
            maxFieldDesList.Add(scoreRows[0][0].ToString());
            minFieldDesList.Add(scoreRows[arrayLength - 1][0].ToString());
            double maxRankScore = Convert.ToDouble(scoreRows[0][1].ToString());
            double minRankScore = Convert.ToDouble(scoreRows[arrayLength - 1][1].ToString());
            //首先要判断是否有几行排名相同

            if (maxRankScore == minRankScore)//全相等的情况s
            {
                string fourField = string.Empty;
                foreach (DataRow fourfield in scoreRows)
                {
                    fourField = fourField + fourfield[0].ToString() + "、";
                }
                fourField = DeleteLastCharacter(fourField);//去除多余的”、“字符
                descrip = fourField + NumericToChinese1(arrayLength) + "方面指数均为" + maxRankScore.ToString() + "分，";
            }
            else if (arrayLength < 3)
            {
                // Reached only with two rows, since a single row makes the first and last scores
                // equal and takes the branch above.
                descrip = scoreRows[0][0].ToString() + "方面指数最高" + maxRankScore.ToString() + "分，" + scoreRows[1][0].ToString() + "方面指数最低" + minRankScore.ToString() + "分，";
            }
            else if (arrayLength >= 3)
            {
                descrip = maxFieldDesList[0] + "、";
                var minFieldDescrip = minFieldDesList[0] + "、";
                // Only middle rows are checked, since the first and last are already in the lists.
                // Example scores 90, 90, 80, 70 name two areas as highest at 90 and one as lowest
                // at 70.
                for (int i = 1; i < arrayLength - 1; i++)
                {
                    var tempScore = Convert.ToDouble(scoreRows[i][1].ToString());
                    if (maxRankScore == tempScore)
                    {
                        maxFieldDesList.Add(scoreRows[i][0].ToString());
                        descrip = descrip + scoreRows[i][0].ToString() + "、";
                    }
                    if (minRankScore == tempScore)
                    {
                        minFieldDesList.Add(scoreRows[i][0].ToString());
                        minFieldDescrip = minFieldDescrip + scoreRows[i][0].ToString() + "、";
                    }
                }
                descrip = DeleteLastCharacter(descrip);//去除多余的”、“字符

                descrip = descrip + NumericToChinese1(maxFieldDesList.Count) + "方面指数最高" + maxRankScore + "分，";
                minFieldDescrip = DeleteLastCharacter(minFieldDescrip);//去除多余的”、“字符
                descrip = descrip + minFieldDescrip + NumericToChinese1(minFieldDesList.Count) + "方面指数最低" + minRankScore + "分，";
            }
            // The closing clause is added in every case and introduces the chart or table that
            // follows.
            descrip = descrip + province + NumericToChinese(arrayLength) + "方面及综合指数情况如下：";
            return descrip;
        }


        private void ExportWord_Country(string strCityName, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            //没装应该正常的word打开软件，将导出方法写在try里会导致install工程找不到该类库
             WordHelper oneProvinceWord = null;
            try
            {
                RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
                string DocName = year + "年网络与业务质量季度报告-全国册.docx";
                string DocPath = wordOutPath + "\\" + DocName;


                // WordHelper receives its own file name under wordOutPath, year +
                // "年网络与业务质量季度报告-柱状图及汇总表格.docx", and that file is what this method builds and
                // saves.
                oneProvinceWord = new WordHelper(wordOutPath + "\\" + year + "年网络与业务质量季度报告-柱状图及汇总表格.docx");

                    oneProvinceWord.buildWordFile();
                    string s = " 某运营商网络与业务质量季度报告-全国册-第" + quarter + "期" + "\n";

                #region 全省指标未达到基准值指标，个数及名额
                // Per-province count and names of indicators below the benchmark, using the same
                // eight IDs and filter as the province booklet.
                string sql = DalBase.getSQL("totalLessIndNumAndName", rid, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107); //获取省排名

                DataTable dt = DalBase.GetResult(sql);

                // One header row plus one row per province row returned, with three columns.
                int row = dt.Rows.Count + 1;
                int column = 3;
                //每个地区在excel中的位置不一样
                string[,] tableList = new string[row, column];
                tableList[0, 0] = "省份";
                tableList[0, 1] = "未达到基准值指标个数";
                tableList[0, 2] = "未达到基准值指标名称";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    tableList[i + 1, 0] = dt.Rows[i]["CITY_NO"].ToString();
                    tableList[i + 1, 1] = dt.Rows[i]["num"].ToString();
                    tableList[i + 1, 2] = dt.Rows[i]["Indicatorname_noneunit"].ToString();
                }
                #region 表2.1表格
                //4.2表格
                oneProvinceWord.ExportCountryPartOneTable8(tableList, ParagraphLevelFontStyle.Font, 10.5f, row, column);
                #endregion
                #endregion
                #region 饼图与维度的相对短板
                // First pass: for each dimension, a bold title, a bookmark named "pillar_country"
                // + SDimID, and blank lines are written. Its province scores are stored by SDimID,
                // and a repeated SDimID would make Dictionary.Add throw. The document is saved
                // after each dimension.
                DataTable dimNames = DalBase.GetResult(DalBase.getSQL("Select_Busi_DimNum", rid));

                Dictionary<string, DataRow[]> tableListTotal = new Dictionary<string, DataRow[]>();
                foreach (DataRow dimName in dimNames.Rows)
                {
                    string sdimid = dimName["SDimID"].ToString();
                    string dimnames = dimName["DimName"].ToString().Replace(busiNamePrefix, "");
                    oneProvinceWord.ExportTxt(dimnames, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: true);//作为饼图的标题插入，但记得插入书签           
                    oneProvinceWord.insertBookMark("pillar_country" + sdimid);
                    oneProvinceWord.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    DataTable tableList2_4 = DalBase.GetResult(DalBase.getSQL("Select_Busi_DimScoreAndLastScoreOfPro", rid, sdimid));

                    DataRow[] dimNameList1 = tableList2_4.Select();
                    //数据信息输出到专用的container
                    tableListTotal.Add(sdimid, dimNameList1);
                    string dimDator = string.Empty;
                    int arrayLength = dimNameList1.Length;

                    // The top-three and bottom-three sentence is written only with six or more
                    // rows, so the two triples cannot overlap. It takes the query's row order as
                    // the ranking order, treating the first rows as best.
                    if (arrayLength >= 6)
                    {
                        #region 处理最大与最小
                        dimDator = dimDator + "前三省：" + dimNameList1[0]["CITY_NO"] + HandleDecimal(dimNameList1[0]["SCORE100"].ToString(), 1);
                        dimDator = dimDator + "、" + dimNameList1[1]["CITY_NO"] + HandleDecimal(dimNameList1[1]["SCORE100"].ToString(), 1);
                        dimDator = dimDator + "、" + dimNameList1[2]["CITY_NO"] + HandleDecimal(dimNameList1[2]["SCORE100"].ToString(), 1);
                        dimDator = dimDator + "，后三省：" + dimNameList1[arrayLength - 1]["CITY_NO"] + HandleDecimal(dimNameList1[arrayLength - 1]["SCORE100"].ToString(), 1);
                        dimDator = dimDator + "、" + dimNameList1[arrayLength - 2]["CITY_NO"] + HandleDecimal(dimNameList1[arrayLength - 2]["SCORE100"].ToString(), 1);
                        dimDator = dimDator + "、" + dimNameList1[arrayLength - 3]["CITY_NO"] + HandleDecimal(dimNameList1[arrayLength - 3]["SCORE100"].ToString(), 1) + "。";
                        #endregion
                        oneProvinceWord.ExportTxt(dimDator, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    oneProvinceWord.SaveWithoutClose();
                }
                // Second pass, after all bookmarks exist: each dimension with data gets its chart
                // from getChart_ForCountry1 placed at its bookmark, then the Excel helper is
                // closed.
                excelTool = new QExcelHelper(radarPath);
                excelTool.OpenRadarExcel();       //开始打开雷达图
                foreach (DataRow dimName in dimNames.Rows)
                {
                    string sdimid = dimName["SDimID"].ToString();
                    DataRow[] data3_7 = tableListTotal[sdimid];

                    if (data3_7.Length != 0)
                    {
                        oneProvinceWord.insertXlChart(excelTool.getChart_ForCountry1(data3_7, "qualityAnalysis", "图表 1"), "pillar_country" + sdimid);
                    }
                }
                excelTool.CloseExcel();
                #endregion
                oneProvinceWord.SaveAndClose();

                FileLog.WriteLog("QuarterReport wjTest：结束");
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + strCityName + ex.Message.ToString());
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                    oneProvinceWord.CloseWithoutSave();
                if (excelTool != null)
                    excelTool.CloseExcel();
                if (!isAll)
                    throw ex;
                string errorFileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string error = strCityName + "生成失败, 发生异常：" + ex.Message.ToString();
                writeToTxt(error, errorFileName);
            }
        }

        /// <summary>
        /// 总体评估指数改善明显和劣化明显的省份分析
        /// </summary>
        /// <param name="oneProvinceWord">word文档</param>
        /// <param name="tb_rankChange">排名信息，有city\now_score\befor_score\orderchange五列</param>
        /// <param name="worserOrBetterDimTb">维度及其排名情况，有dimname\nowrank\beforerank\rankChange四列信息</param>
        /// <param name="worseLimit">劣化超过了worselimit则为劣化明显</param>
        /// <param name="upFlag">rankchange这一列是否是正的，如果是则为改善明显，如果是负的，就为劣化明显</param>
        /// <param name="rid"></param>
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, bool upFlag, string rid)
        {
            // Writes a heading, then one grouped sentence listing provinces whose overall rank
            // moved by more than worseLimit. For each such province it writes the rank change, the
            // dimensions that moved most, and the indicators behind them. worseLimit is inserted
            // into filter expressions as text, so it must be a number literal.
            RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
            string upOrDownDes = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string upOrDown = upFlag ? "上升" : "下降";
            string Improve = upFlag ? "提升" : "下降";
            string IOrQ = upFlag ? "改善" : "劣化";

            //首先输出改善明显或劣化明显的省数
            oneProvinceWord.ExportTxtWithoutChangeline(upOrDownDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
            // upFlag selects improvements, with LAST_RANK - RANK above the limit, sorted by
            // orderChange descending. Otherwise it selects declines, with RANK - LAST_RANK above
            // the limit, sorted ascending.
            DataRow[] rankIncrease = upFlag ? tb_rankChange.Select("LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC") : tb_rankChange.Select("RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC");
            if (rankIncrease.Length > 0)
            {
                //改善明显的省文字描述，输出到word文档中
                upOrDownDes = "";
                // The change is made absolute by removing the minus sign. Consecutive provinces
                // with the same change share one phrase. Example: changes 8, 8, 6 give
                // "A、B上升8名，C上升6名".
                int upOrDownValue = Convert.ToInt32(rankIncrease[0]["orderChange"].ToString().Replace("-", ""));
                bool lastListed = false;
                for (int i = 1; i < rankIncrease.Length; i++)
                {
                    int orderChange = Convert.ToInt32(rankIncrease[i]["orderChange"].ToString().Replace("-", ""));

                    if (upOrDownValue != orderChange)
                    {
                        upOrDownDes = upOrDownDes + rankIncrease[i - 1]["CITY_NO"].ToString() + upOrDown + upOrDownValue + "名，";
                        upOrDownValue = orderChange;
                    }
                    else
                    {
                        upOrDownDes = upOrDownDes + rankIncrease[i - 1]["CITY_NO"].ToString() + "、";
                        if (i == rankIncrease.Length - 1)
                        {
                            upOrDownDes = upOrDownDes + rankIncrease[i]["CITY_NO"].ToString() + upOrDown + upOrDownValue + "名，";
                            lastListed = true;
                        }
                    }
                }
                //末位省份与前一省份的名次变化不同（或只有一个省份）时，循环中未输出
                if (!lastListed)
                {
                    upOrDownDes = upOrDownDes + rankIncrease[rankIncrease.Length - 1]["CITY_NO"].ToString() + upOrDown + upOrDownValue + "名，";
                }
            }
            // With no matching province, upOrDownDes still holds the heading text, which then goes
            // through DeleteLastCharacter and gets "。".
            upOrDownDes = DeleteLastCharacter(upOrDownDes) + "。";
            oneProvinceWord.ExportTxt(upOrDownDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);

            //输出改善明显的原因
            for (int i = 0; i < rankIncrease.Length; i++)
            {
                string cityName = rankIncrease[i]["CITY_NO"].ToString();


                // Constant.BeforeFifthChnStr is indexed by position, so the number of listed
                // provinces cannot exceed its length.
                string cityCondition = "CITY_NO = '" + cityName + "'";
                //输出城市
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[i] + cityName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);

                //描述密文字
                string desMid = "本季度综合排名第" + rankIncrease[i]["RANK"].ToString() + "，相比上季度第" + rankIncrease[i]["LAST_RANK"].ToString() + "，" + Improve + rankIncrease[i]["orderChange"].ToString().Replace("-", "") + "名。";
                // Dimensions of this province whose own rank moved by more than worseLimit in the
                // same direction. Their names and changes are joined with "、", and "分别" is added
                // when there is more than one.
                DataRow[] improveDimimprove = upFlag ? worserOrBetterDimTb.Select(cityCondition + " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC") : worserOrBetterDimTb.Select(cityCondition + " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");
                string dimNames = "";
                string dimRankChange = "";
                foreach (DataRow dimtip in improveDimimprove)
                {
                    dimNames = dimNames + dimtip["DimName"].ToString() + "、";
                    dimRankChange = dimRankChange + dimtip["rankChange"].ToString() + "、";
                }
                dimNames = DeleteLastCharacter(dimNames);
                dimRankChange = DeleteLastCharacter(dimRankChange).Replace("-", "");
                desMid = desMid + dimNames + Improve + "较多，排名" + (improveDimimprove.Length > 1 ? "分别" : "") + Improve + dimRankChange + "名。";
                oneProvinceWord.ExportTxt(desMid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                //描述具体的原因,调整输出位置
                foreach (DataRow dimtip in improveDimimprove)
                {
                    string thisSDimid = dimtip["SDimID"].ToString();
                    string sql1 = DalBase.getSQL("worserInds", rid, cityName, thisSDimid, specialFilterOfInd107);
                    string sql2 = DalBase.getSQL("betterInds", rid, cityName, thisSDimid, specialFilterOfInd107);
                    // Improving provinces use the betterInds query and declining ones use
                    // worserInds. Dimensions whose query returns no rows add no sentence.
                    DataTable tipTable = upFlag ? DalBase.GetResult(sql2) : DalBase.GetResult(sql1);
                    if (tipTable.Rows.Count > 0)
                    {
                        desMid = dimtip["DimName"].ToString() + "评分排名第" + dimtip["RANK"].ToString() + "。";
                        foreach (DataRow temp in tipTable.Rows)
                        {
                            //底层量指信息
                            string sdiNamemid = temp["SDIName"].ToString();
                            string unit = "";
                            string unUnitName = temp["Indicatorname_noneunit"].ToString();
                            string iData = HandleDecimal(temp["IData"].ToString());
                            string lastSCore = HandleDecimal(temp["LAST_SCORE"].ToString());
                            unit = GetUnit(sdiNamemid, unUnitName).Replace("(", "").Replace(")", "");
                            // The unit comes from GetUnit, without parentheses. When the previous
                            // value is empty the clause ends with "；". Otherwise it adds the
                            // previous value and CHANGE_MARGIN1's amount, which needs a numeric
                            // iData and previous value.
                            desMid = desMid + unUnitName + iData + unit + "，排名第" + temp["RANK"].ToString() +
                                    (lastSCore == "" ? "；" : "，相比上期" + lastSCore + unit + IOrQ + CHANGE_MARGIN1(sdiNamemid, Convert.ToDouble(iData), Convert.ToDouble(lastSCore), unit) + "；");
                        }
                        desMid = DeleteLastCharacter(desMid) + "。";
                        oneProvinceWord.ExportTxt(desMid, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }



        /// <summary>
        /// 获取量做单位数以
        /// </summary>
        /// <param name="unitName"></param>
        /// <param name="noUnitName"></param>
        /// <returns></returns>
        public string GetUnit(string unitName, string noUnitName)
        {
            // Example: "时延(ms)" minus "时延" gives "(ms)". Callers strip the parentheses themselves.
            return unitName.Replace(noUnitName, "");
        }

        /// <summary>
        /// 改善劣化描述性变化中，单独对改善劣化幅度的值进行处理
        /// </summary>
        /// <param name="sdiName"></param>
        /// <param name="score"></param>
        /// <param name="lasT_SCORE"></param>
        /// <returns></returns>
        private string CHANGE_MARGIN(string sdiName, double score, double lasT_SCORE)
        {
            string change_des = "";
            // The single | evaluates every Contains, with the same result as ||. Names containing
            // "%" or one of the three ratio words take an absolute difference; other names take a
            // relative change.
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                // The absolute difference is rounded to two places, away from zero. "pp" is added
                // only for percentage names without the ratio words, so 98.5 and 97.25 give
                // 1.25pp.
                decimal scorechange = Math.Round((decimal)Math.Abs(score - lasT_SCORE), 2, MidpointRounding.AwayFromZero);
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    change_des = scorechange.ToString();
                }
                else
                {
                    change_des = scorechange.ToString() + "pp";
                }
            }
            else
            {
                if (lasT_SCORE != 0)
                {
                    // Relative change: 12 against 10 gives |1.2 - 1| × 100, printed as 20 followed
                    // by "%".
                    decimal scorechange = Math.Round((decimal)(Math.Abs(score / lasT_SCORE - 1) * 100), 2, MidpointRounding.AwayFromZero);
                    change_des = scorechange.ToString() + "%";
                }
                else
                {
                    // A previous value of 0 would make the ratio divide by zero, so the absolute
                    // difference is used instead, still with "%".
                    change_des = Math.Round((decimal)Math.Abs(score - lasT_SCORE), 2, MidpointRounding.AwayFromZero) + "%";
                }
            }
            return change_des;
        }


        /// <summary>
        /// 获得维度或轮子的排名下降幅度，1个list放置1个业务的4个维度。
        /// </summary>
        /// <param name="row">属于某个轮子的7个维度信息</param>
        /// <returns></returns>
        private string FourField(DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            // Returns one sentence for a business instead of writing to Word. It covers dimensions
            // whose rank dropped more than DimRankWorselimit, then, per dimension, indicators
            // ranked at or past IndRanklimit, those that dropped at least IndRankWorselimit, and
            // those below the benchmark.
            StringBuilder sb = new StringBuilder();
            StringBuilder dimrange = new StringBuilder();
            StringBuilder indrange = new StringBuilder();
            RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
            //dimrange是四轮的所有维度信息，indrange是所有指标信息，rank - lastrank > worselimit
            string selectTable = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");

            for (int i = 0; i < row.Length; i++)
            {
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    int difference = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (difference > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        dimrange.Append(row[i]["DimName"].ToString().Split('-')[2]).Append("维度，相比上季度排名下降").Append(Convert.ToString(difference)).Append("名；");
                    }
                }
            }
            if (dimrange.Length != 0)
            {
                dimrange.Remove(dimrange.Length - 1, 1);//remove width one element
                dimrange.Append("。");
            }

            bool haveIndWorse = false;
            for (int i = 0; i < row.Length; i++)
            {
                string dimwithoutDimName = row[i]["DimName"].ToString().Split('-')[2];

                DataTable listbed = null;
                string strSqlIndField = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' " +
                    "AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' " +
                    "AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + row[i]["SDimID"].ToString() + "'" +
                    "AND T1.RANK >=" + qrPart1.IndRanklimit + " ORDER BY T1.RANK ";

                listbed = DalBase.GetDataTableToIDWhere("IndRankBed", strSqlIndField);

                // One to three indicators are all named; more than three name the first three
                // followed by "等". The "维度中，" prefix is written once per dimension, by whichever
                // of the three lists is first non-empty.
                if (listbed.Rows.Count > 0 && listbed.Rows.Count <= 3)
                {
                    indrange.Append(dimwithoutDimName).Append("维度中，");
                    for (int j = 0; j < listbed.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listbed.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    haveIndWorse = true;
                }
                else if (listbed.Rows.Count >= 3)
                {
                    indrange.Append(dimwithoutDimName).Append("维度中，");
                    indrange.Append(listbed.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    haveIndWorse = true;
                }

                DataTable listworse = null;

                strSqlIndField = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' " +
                    "AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" + "AND T1.SDimID='" + row[i]["SDimID"].ToString() + "' AND T2.RANK <> 0 AND T1.RANK <> 0 " +
                    "AND T1.RANK - T2.RANK >= " + qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";

                listworse = DalBase.GetDataTableToIDWhere("IndRankWorse", strSqlIndField);
                // Adds the dimension prefix here only when the ranking list above wrote nothing
                // for this dimension.
                if (listbed.Rows.Count == 0 && listworse.Rows.Count > 0)
                {
                    indrange.Append(dimwithoutDimName).Append("维度中，");
                }
                if (listworse.Rows.Count > 0 && listworse.Rows.Count <= 3)
                {
                    for (int j = 0; j < listworse.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listworse.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    haveIndWorse = true;
                }
                else if (listworse.Rows.Count >= 3)
                {
                    indrange.Append(listworse.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    haveIndWorse = true;
                }

                DataTable listnot = DalBase.GetResult(DalBase.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7],specialFilterOfInd107));
                if (listbed.Rows.Count == 0 && listworse.Rows.Count == 0 && listnot.Rows.Count > 0)
                {
                    indrange.Append(dimwithoutDimName).Append("维度中，");
                }
                if (listnot.Rows.Count > 0 && listnot.Rows.Count <= 3)
                {

                    for (int j = 0; j < listnot.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listnot.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("未达到基准值，");
                    haveIndWorse = true;
                }
                else if (listnot.Rows.Count >= 3)
                {
                    indrange.Append(listnot.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等未达到基准值，");
                    haveIndWorse = true;
                }
                if (haveIndWorse)
                {
                    // Replaces the trailing "，" of the collected clauses with "；". After the loop,
                    // the final separator becomes "。".
                    indrange.Remove(indrange.Length - 1, 1);//remove width one element
                    indrange.Append("；");
                }
            }
            if (indrange.Length > 0)
            {
                indrange.Remove(indrange.Length - 1, 1);//remove width one element
                indrange.Append("。");
            }

            // When nothing was found, the fixed no-decline sentence is returned instead, still
            // starting with the business name.
            if (dimrange.Length == 0 && indrange.Length == 0)
            {
                sb = sb.Append(selectTable + "，").Append("无排名下降明显的维度和指标。");
            }
            else
            {
                sb = sb.Append(row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "") + "，").Append(dimrange).Append(indrange);
            }
            return sb.ToString();
        }

        private void FourField1(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            // Writes findings straight to Word. Dropped dimensions appear as a bold name plus the
            // drop. Then each dimension with any flagged indicator gets a bold "维度：" label and its
            // clause, and indrange is cleared after each one so clauses do not carry over.
            StringBuilder sb = new StringBuilder();
            StringBuilder dimrange = new StringBuilder();
            StringBuilder indrange = new StringBuilder();
            RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
            //dimrange是四轮的所有维度信息，indrange是所有指标信息，rank - lastrank > worselimit
            string selectTable = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + selectTable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);


            // Set by any written finding. It decides whether the closing no-decline sentence is
            // needed.
            bool needOutput = false;
            for (int i = 0; i < row.Length; i++)
            {
                if (!string.IsNullOrEmpty(row[i]["RANK"].ToString()) && !string.IsNullOrEmpty(row[i]["LASTRANK"].ToString()))
                {
                    int difference = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    //只要最差排名大于1，才是有问题的所以可以把不属于问题的，踢出去
                    if (difference > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        needOutput = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(row[i]["DimName"].ToString().Split('-')[2] + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                        oneProvinceWord.ExportTxt("相比上季度排名下降" + difference + "名；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: ParagraphLevelFontStyle.Font_Bold, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                    }
                }
            }

            for (int i = 0; i < row.Length; i++)
            {
                string dimwithoutDimName = row[i]["DimName"].ToString().Split('-')[2];

                DataTable listbed = null;
                //onlyOneIndicator
                string strSqlIndField = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' " +
                    "AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' " +
                    "AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + row[i]["SDimID"].ToString() + "'" +
                    "AND T1.RANK >=" + qrPart1.IndRanklimit + " ORDER BY T1.RANK ";

                listbed = DalBase.GetDataTableToIDWhere("IndRankBed", strSqlIndField);

                if (listbed.Rows.Count > 0 && listbed.Rows.Count <= 3)
                {
                    for (int j = 0; j < listbed.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listbed.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    needOutput = true;
                }
                else if (listbed.Rows.Count >= 3)
                {
                    indrange.Append(listbed.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    needOutput = true;
                }

                DataTable listworse = null;

                strSqlIndField = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' " +
                    "AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" + "AND T1.SDimID='" + row[i]["SDimID"].ToString() + "' AND T2.RANK <> 0 AND T1.RANK <> 0 " +
                    "AND T1.RANK - T2.RANK >= " + qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";

                listworse = DalBase.GetDataTableToIDWhere("IndRankWorse", strSqlIndField);
                if (listworse.Rows.Count > 0 && listworse.Rows.Count <= 3)
                {
                    for (int j = 0; j < listworse.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listworse.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    needOutput = true;
                }
                else if (listworse.Rows.Count >= 3)
                {
                    indrange.Append(listworse.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    needOutput = true;
                }

                DataTable listnot = DalBase.GetResult(DalBase.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (listnot.Rows.Count > 0 && listnot.Rows.Count <= 3)
                {

                    for (int j = 0; j < listnot.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listnot.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("未达到基准值，");
                    needOutput = true;
                }
                else if (listnot.Rows.Count >= 3)
                {
                    indrange.Append(listnot.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等未达到基准值，");
                    needOutput = true;
                }

                // The label and clause are written only when at least one of the three queries
                // returned rows. The trailing "，" becomes "；" first.
                if (listbed.Rows.Count != 0 || listworse.Rows.Count != 0 || listnot.Rows.Count != 0)
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(dimwithoutDimName + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                    indrange.Remove(indrange.Length - 1, 1);//remove width one element
                    indrange.Append("；");
                    oneProvinceWord.ExportTxt(indrange.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    indrange.Clear();
                }
            }

            if (!needOutput)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

        }

        private void FourField2(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province, string busiRank, string busiLastRank)
        {
            // Called per business from ExportWord. It writes the business heading, one sentence on
            // the business and its dimensions, then per-dimension indicator findings. Thresholds
            // come from DimRanklimit and DimRankWorselimit, but the printed wording says 后10名 and
            // 超过5名 whatever those limits are.
            StringBuilder sb = new StringBuilder();
            StringBuilder dimrange = new StringBuilder();
            StringBuilder indrange = new StringBuilder();
            RALRAVIA.DataAccess.BaseService DalBase = new RALRAVIA.DataAccess.BaseService();
            //dimrange是四轮的所有维度信息，indrange是所有指标信息，rank - lastrank > worselimit
            string selectTable = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + selectTable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);

            string busi = string.Empty;
            string dimName = string.Empty;
            string worseDimName = string.Empty;
            int dimPointer = 0;
            int worseDimPointer = 0;


            bool busiRankOutput = false;
            // The business rank must exceed DimRanklimit to be called a tail business. Empty ranks
            // skip both business checks.
            if (busiRank != "" && Convert.ToInt32(busiRank) > Convert.ToInt32(qrPart1.DimRanklimit))
            {
                busiRankOutput = true;
                busi = busi + selectTable + "全网排名位于后10名";
            }

            // A rank rise above DimRankWorselimit adds the decline clause, joined with "，" when
            // the tail clause exists and prefixed with the business name otherwise.
            if (busiRank != "" && busiLastRank != "" && Convert.ToInt32(busiRank) - Convert.ToInt32(busiLastRank) > Convert.ToInt32(qrPart1.DimRankWorselimit))
            {
                busi = busi + (busiRankOutput ? "，" : selectTable) + "相比上期劣化明显，超过5名。";
            }

            bool needOutput = false;
            for (int i = 0; i < row.Length; i++)
            {
                string currentRank = row[i]["RANK"].ToString();
                string lastRank = row[i]["LASTRANK"].ToString();
                string dimwithoutDimName = row[i]["DimName"].ToString().Split('-')[2];

                // A dimension is a tail dimension when its current rank exceeds DimRanklimit, and
                // a worsened one when its rank rose by more than DimRankWorselimit. It can be
                // both.
                bool dimOutput = (currentRank != "" && Convert.ToInt32(currentRank) > Convert.ToInt32(qrPart1.DimRanklimit));
                if (dimOutput)
                {
                    dimName = dimName + dimwithoutDimName + "、";
                    dimPointer += 1;
                }
                if (!string.IsNullOrEmpty(currentRank) && !string.IsNullOrEmpty(lastRank))
                {
                    int difference = Convert.ToInt32(currentRank) - Convert.ToInt32(lastRank);
                    //只要最差排名大于1，才是有问题的所以可以把不属于问题的，踢出去
                    if (difference > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        worseDimName = worseDimName + dimwithoutDimName + "、";
                        worseDimPointer += 1;
                    }
                }
            }
            if (dimName != "")
            {
                dimName = DeleteLastCharacter(dimName) + dimPointer + "维度全网排名位于后10名，";
            }
            if (worseDimName != "")
            {
                worseDimName = DeleteLastCharacter(worseDimName) + worseDimPointer + "维度相比上期劣化明显，超过5名。";
            }
            // The business-level sentence is written only together with at least one dimension
            // finding, with "其中，" linking the two when both exist. DeleteLastCharacter removes the
            // final separator before "。" is added.
            if (dimName != "" || worseDimName != "")
            {
                needOutput = true;
                busi = busi + (busi == "" ? selectTable : "其中，") + dimName + worseDimName;
                busi = DeleteLastCharacter(busi) + "。";
                oneProvinceWord.ExportTxt(busi, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

            //指标输出方面存在问题
            for (int i = 0; i < row.Length; i++)
            {
                string dimwithoutDimName = row[i]["DimName"].ToString().Split('-')[2];

                string thisSDimid = row[i]["SDimID"].ToString();
                // For each dimension, findings are collected in this order: below benchmark, then
                // ranks at or past IndRanklimit via IndRankBedNew, then drops via IndRankWorse.
                // Each lists up to three names, adding "等" beyond that.
                DataTable listnot = DalBase.GetResult(DalBase.getSQL("NotIndStandard", rid, province, thisSDimid, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (listnot.Rows.Count > 0 && listnot.Rows.Count <= 3)
                {

                    for (int j = 0; j < listnot.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listnot.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("未达到基准值，");
                }
                else if (listnot.Rows.Count >= 3)
                {
                    indrange.Append(listnot.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listnot.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等未达到基准值，");
                }

                DataTable listbed = null;
                //由于在筛选是会粗鲁得将0.00过滤掉，对于部分不填数据的值会有影响，当外网的数据由“-”一箭强制置换为“0.00”时，rank会出现100的情况，
                //所以，在此依据order by 的功能，去除rank=100的情况，达到与虚拟的rank计算的统一效果
                listbed = DalBase.GetResult(DalBase.getSQL("IndRankBedNew", specialFilterOfInd107, rid, province, thisSDimid, qrPart1.IndRanklimit));
                if (listbed.Rows.Count > 0 && listbed.Rows.Count <= 3)
                {

                    for (int j = 0; j < listbed.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listbed.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                }
                else if (listbed.Rows.Count >= 3)
                {
                    indrange.Append(listbed.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listbed.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                }

                DataTable listworse = null;

                string strSqlIndField = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' " +
                    "AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" + "AND T1.SDimID='" + row[i]["SDimID"].ToString() + "' AND T2.RANK <> 0 AND T1.RANK <> 0 " +
                    "AND T1.RANK - T2.RANK >= " + qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";

                listworse = DalBase.GetDataTableToIDWhere("IndRankWorse", strSqlIndField);
                if (listworse.Rows.Count > 0 && listworse.Rows.Count <= 3)
                {
                    for (int j = 0; j < listworse.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indrange.Append("、");
                        }
                        indrange.Append(listworse.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indrange.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                }
                else if (listworse.Rows.Count >= 3)
                {
                    indrange.Append(listworse.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indrange.Append(listworse.Rows[2]["Indicatorname_noneunit"].ToString());
                    indrange.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                }

                // Any non-empty list writes a bold dimension label and the clause, then clears
                // indrange for the next dimension.
                if (listbed.Rows.Count != 0 || listworse.Rows.Count != 0 || listnot.Rows.Count != 0)
                {
                    needOutput = true;
                    oneProvinceWord.ExportTxtWithoutChangeline(dimwithoutDimName + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, Font_Bold: true, Font_italic: ParagraphLevelFontStyle.Font_italic, FontSize: ParagraphLevelFontStyle.FontSize, AddListNum: false);
                    indrange.Remove(indrange.Length - 1, 1);//remove width one element
                    indrange.Append("；");
                    oneProvinceWord.ExportTxt(indrange.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    indrange.Clear();
                }
            }

            if (!needOutput)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

        }
        /// <summary>
        /// MakeTable:
        /// 制作DataTable
        /// </summary>
        /// <returns>返回dt.DataTable </returns>
        private DataTable MakeTableByForPillar()
        {
            // create table 
            DataTable dt = new DataTable("table");
            // 定义列名和类型  
            DataColumn dc = new DataColumn("data1", System.Type.GetType("System.String"));
            // Three columns: a name as text, a score as double, and an extra text column that
            // MakeFourFieldPillar fills only for the total row.
            dt.Columns.Add(dc);

            DataColumn dc2 = new DataColumn("data2", System.Type.GetType("System.Double"));
            dt.Columns.Add(dc2);

            DataColumn dc3 = new DataColumn("data3", System.Type.GetType("System.String"));
            dt.Columns.Add(dc3);
            // 返回 Datatable  
            return dt;
        }
        /// <summary>
        /// MakeFourFieldPillar:
        /// 制作四大方面及综合指数的柱状图需要的信息。
        /// </summary>
        /// <returns>返回dt.DataTable </returns>
        private DataTable MakeFourFieldPillar(DataRow[] row_dim, string totalScore)
        {
            // Averages SCORE100 over consecutive rows that share a DimFieldName, writing one row
            // per run, then appends "综合指数". Example: A 80, A 90, B 70 give A 85 and B 70. Rows
            // must be grouped by DimFieldName, since a name that reappears later forms a new row.
            // Empty input throws.
            DataTable dt = MakeTableByForPillar();
            DataRow dr;
            string tmpDimName = row_dim[0]["DimFieldName"].ToString();
            int dimNum = 0;
            double childrenDimSum = 0;
            double dimScore = 0;
            for (int i = 0; i < row_dim.Length; i++)
            {
                if (tmpDimName == row_dim[i]["DimFieldName"].ToString())
                {
                    dimNum++;
                    childrenDimSum += Convert.ToDouble(row_dim[i]["SCORE100"]);
                }
                else
                {
                    Object[] arry = new Object[3] { string.Empty, string.Empty, string.Empty };
                    dimScore = Convert.ToDouble(HandleDecimal((childrenDimSum / dimNum).ToString()));
                    arry[0] = tmpDimName;
                    arry[1] = dimScore;
                    arry[2] = "";
                    dr = dt.NewRow();
                    dr.ItemArray = arry;
                    dt.Rows.Add(dr);

                    //刷新内存
                    dimNum = 1;
                    childrenDimSum = Convert.ToDouble(row_dim[i]["SCORE100"]);

                    tmpDimName = row_dim[i]["DimFieldName"].ToString();
                }
                if (i == row_dim.Length - 1)
                {
                    Object[] arry = new Object[3] { string.Empty, string.Empty, string.Empty };
                    // A final run of one row keeps its raw score. Longer runs are averaged and
                    // passed through HandleDecimal.
                    if (dimNum == 1)
                    {
                        arry[0] = row_dim[i]["DimFieldName"].ToString();
                        arry[1] = Convert.ToDouble(row_dim[i]["SCORE100"]);
                        arry[2] = "";
                    }
                    else
                    {
                        dimScore = Convert.ToDouble(HandleDecimal((childrenDimSum / dimNum).ToString()));
                        arry[0] = row_dim[i]["DimFieldName"].ToString();
                        arry[1] = dimScore;
                        arry[2] = "";
                    }
                    dr = dt.NewRow();
                    dr.ItemArray = arry;
                    dt.Rows.Add(dr);
                }
            }

            Object[] arry1 = new Object[3] { string.Empty, string.Empty, string.Empty };
            arry1[0] = "综合指数";
            // The total is stored both as a rounded double and as the original text in the third
            // column.
            arry1[1] = Convert.ToDouble(HandleDecimal(totalScore));
            arry1[2] = totalScore;
            DataRow dr1 = dt.NewRow();
            dr1.ItemArray = arry1;
            dt.Rows.Add(dr1);
            return dt;
        }
    }
}
