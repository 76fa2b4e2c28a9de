using RALRAVIA.Utils;
using RALRAVIA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Net.Mime;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

namespace RALRAVIA.Service
{
    /// <summary>
    /// 2016年5月典型部市汇报材料自动合并类
    /// </summary>
    public partial class MayReportAutoMerge
    {
        private const string specialSDIId = "B01D07I02300"; //特殊处理的指标 "卫星技能"
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200"; //特殊处理的指标："考试合格率（LTE）-安通员"
        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100"; //特殊处理的指标："考试合格率（DXWL）-安通员"
        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400"; //特殊处理的指标："空口合格率（LTE）-安通员"
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300"; //特殊处理的指标："空口合格率（DXWL）-安通员"
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600"; //特殊处理的指标："DT合格率（LTE）-安通员"
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500"; //特殊处理的指标："DT合格率（DXWL）-安通员"
        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200"; //特殊处理的指标："考试合格率（LTE）-安通师"
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100"; //特殊处理的指标："考试合格率（DXWL）-安通师"
        private const string OverDx4GNetSatiSDIId4 = "B05D05S008I00100"; //特殊处理的指标："安通师1"
        private const string OverLt4GNetSatiSDIId4 = "B05D05S008I00200"; //特殊处理的指标："安通师2"
        private const string NetSatiSDIId = "B05D02S002I00200"; //特殊处理的指标: "网管员1"
        private const string NetSatiSDIId1 = "B05D02S002I00300"; //特殊处理的指标: "网管员2"
        private const string NetSatiSDIId2 = "B05D02S002I00400"; //特殊处理的指标: "网管员3"
        private const string NetSatiSDIId3 = "B05D02S002I00400"; //特殊处理的指标: "网管员4"
        private const string busiNamePrefix = "四轮十维-"; // 十维背景下的业务前缀
        private const string QuJianFaSDIId0 = "B05D06S010I00500"; //特殊处理的指标： "移动关宽带RWP测试规范性问题"
        private const string QuJianFaSDIId1 = "B05D06S018I00900"; //特殊处理的指标： "大灌包测试规范性问题"
        private const string QuJianFaSDIId2 = "B05D09S025I00100"; //特殊处理的指标： "卡顿率（LTE）"
        private const string QuJianFaSDIId3 = "B06D09S038I00300"; //特殊处理的指标： "卡顿率（DX&WLAN）"
        private const string QuJianFaSDIId4 = "B06D09S043I00100"; //特殊处理的指标： "卡顿率测试规范性"
        private const string specialFilterOfInd107 = "0.00";
        public QExcelHelper excelTool;
        public QNPOIHelper excelNPOITool;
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
        public string excelPath = "";
        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();
        public int appendixTableRowNum;
        public int appendixTableColNum;
        public string wordOutPath = "";
        public string excelTempPath = "";
        public string externalDataPath = "";
        public string radarPath = "";
        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;
        public System.Data.DataTable tablelist_All;
        private int year;
        private int month;
        /// <summary>
        /// These three defaults are overwritten by the constructor's reportType and type.
        /// </summary>
        private int reportType = 2; // 汇报材料类型(省报：1，总=省：0，混合：2)
        private string dataOriginTxt = "总部数据"; //数据来源
        private int type = 1;//报告类型
        private string quarter = "";//周期判定
        /// <summary>
        /// The staff exam pass-rate indicators built in the constructor.
        /// </summary>
        List<string> lSatiSDIIds = new List<string>(); //总部通常特殊处理的考试满意度指标
        /// <summary>
        /// The network administrator indicators built in the constructor.
        /// </summary>
        List<string> lSatiSDIIds1 = new List<string>(); //总部通常特殊处理的网管员考试满意度指标
        /// <summary>
        /// Business codes in the order they are laid out.
        /// </summary>
        List<string> lBusiOrder = new List<string>() { "B05", "B06", "B07", "B08" }; // 业务排序
        Dictionary<string, List<string>> DIndCompleteDetail = new Dictionary<string, List<string>>();
        Dictionary<string, List<string>> DPersonManageDetail = new Dictionary<string, List<string>>();
        private string[] BimonthlyNameMapping = new string[] { "一", "二", "三", "四", "五", "六" };

        public MayReportAutoMerge(string wordOutPath, string excelTempPath, string externalDataPath, string radarPath, int year, int month, int type, int reportType, fontStyle DocFontStyle, fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle, fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.excelTempPath = excelTempPath;
            this.externalDataPath = externalDataPath;
            // Both output folders are emptied when the object is built. Files from an earlier run
            // that used the same paths are lost.
            WordOutputUtil.ClearDirectory(wordOutPath);
            WordOutputUtil.ClearDirectory(excelTempPath);
            this.radarPath = radarPath;
            this.year = year;
            this.month = month;
            this.type = type;
            this.reportType = reportType;
            // Maps the month to the two-month period name: month 2 gives "一" and month 12 gives
            // "六". An odd month shares the period of the month before it, so month 3 also gives
            // "一". Month 1 gives index -1 and throws.
            quarter = BimonthlyNameMapping[(month / 2) - 1];
            // Mixed reports (reportType 2) get an empty data-origin text here.
            dataOriginTxt = reportType == 1 ? "总部及省报数据" : (reportType == 0 ? "总部数据" : "");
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
            lSatiSDIIds1.Add(NetSatiSDIId2);

            // Layout positions for tables and charts come from the loaded settings, not from
            // constructor arguments.
            SystemSettings setting = new SystemSettings();//实例化一个读取配置文件的类
            setting.loadIndicators();
            RALRAVIA.Utils.FileLog.WriteLog("loadIndicators");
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

            RALRAVIA.Utils.FileLog.WriteLog("MayReportAutoMerge构造函数");
        }

        /// <summary>
        /// 功能描述：导出所有 需要在调用此类执行完毕后删除文件夹！
        /// </summary>
        /// <param name="rid">指定的汇报材料的id</param>
        /// <returns></returns>
        public String ExportAllWord(String rid, String export_province, QRPart1 qrPart1, String qid)
        {
            try
            {
                BaseService idao = new BaseService();

                DataTable dt_type = idao.GetResult(idao.getSQL("Select_reportMap_type", new object[] { rid })); //根据传入的汇报材料的主键查询该汇报材料对应的业务类型
                String handle_type = String.Empty;

                String rid_hq = String.Empty;
                String rid_pro = String.Empty;
                String hqQid = String.Empty;
                String proQid = String.Empty;
                string description = String.Empty;
                string counterpartRid = String.Empty;
                string aboveQid = String.Empty;
                string aboveId = String.Empty;
                string aboveType = String.Empty;

                DataTable tablelist = null;

                int dataOriginType = -1;
                // Only an exact single-row match is used. Otherwise dataOriginType stays -1 and
                // all ids stay empty, so the regional export below produces nothing.
                if (dt_type != null && dt_type.Rows.Count == 1)
                {
                    handle_type = dt_type.Rows[0]["Type"].ToString();
                    aboveId = dt_type.Rows[0]["ID"].ToString();
                    var datemonth = dt_type.Rows[0]["MonthDes"].ToString();
                    // The counterpart report has the opposite Type ("0" and "1" swap). It is
                    // looked up by this row's ID so the central and regional result sets can be
                    // paired.
                    aboveType = handle_type == "0" ? "1" : "0";
                    dataOriginType = Convert.ToInt32(handle_type);

                    tablelist = idao.GetResult(idao.getSQL("Select_reportMap_rid", new object[] { aboveId, aboveType }));
                    // If no single counterpart is found, the counterpart rid and qid stay empty. A
                    // mixed report (reportType 2) for a region is then skipped.
                    if (tablelist != null && tablelist.Rows.Count == 1)
                    {
                        counterpartRid = tablelist.Rows[0]["RID"].ToString();
                        aboveQid = tablelist.Rows[0]["QID"].ToString();
                    }

                    // Type "0" means the given rid is the central one and the counterpart is
                    // regional. Any other Type is treated as regional.
                    if (handle_type == "0")
                    {
                        rid_hq = rid;
                        rid_pro = counterpartRid;
                        hqQid = qid;
                        proQid = aboveQid;
                    }
                    else
                    {
                        rid_pro = rid;
                        rid_hq = counterpartRid;
                        hqQid = aboveQid;
                        proQid = qid;
                    }
                }

                // The external spreadsheet holds per-region staffing and completion details. The
                // country-wide report alone does not read it.
                if (export_province != "全网")
                {
                    ImportExternalData();
                }


                //生成20个的汇报材料ZIP
                if (export_province == "全部")
                {
                    // Every Province name except the two aggregate entries gets its own region
                    // report. The country-wide report is built last, with its final argument true.
                    foreach (var name in Enum.GetNames(typeof(RALRAVIA.Utils.Constant.Province)))
                    {
                        if (name != "全部" && name != "全网")
                        {
                            ExportWordByReportType(dataOriginType, rid_hq, rid_pro, name, qrPart1, hqQid, proQid);
                        }
                    }

                    ExportWord_Country("全网", type, rid, qrPart1, qid, true);
                }
                else if (export_province == "全网")
                {
                    ExportWord_Country("全网", type, rid, qrPart1, qid, false);
                }
                else
                {
                    ExportWordByReportType(dataOriginType, rid_hq, rid_pro, export_province, qrPart1, hqQid, proQid);
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported to the caller as the exception message. A null return
                // means every export finished.
                return ex.Message;
            }
            finally
            {
                // Runs on success and on failure, so the Excel workbook is closed either way.
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }
            }
            return null;
        }

        private void ExportWordByReportType(int dataOriginType, string hqRid, string proRid, string provincename, QRPart1 qrPart1, String hqQid, String proQid)
        {
            // A single-source report takes the rid and qid that match dataOriginType; any other
            // value exports nothing. A mixed report needs both rids and merges both result sets.
            if (reportType != 2)
            {
                if (dataOriginType == 0)
                {
                    ExportWord(provincename, type, hqRid, qrPart1, hqQid, true);
                }
                else if (dataOriginType == 1)
                {
                    ExportWord(provincename, type, proRid, qrPart1, proQid, true);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(hqRid) && !String.IsNullOrEmpty(proRid))
                {
                    ExportWord(provincename, type, hqRid, proRid, qrPart1, hqQid, proQid, true);
                }
            }
        }

        /// <summary>
        /// 引入外部数据,比如人员到岗情况 和指标完成详情
        /// </summary>
        private void ImportExternalData()
        {
            try
            {
                // The workbook is closed in finally even if reading a sheet fails.
                excelNPOITool = new QNPOIHelper(externalDataPath);
                excelNPOITool.OpenExcel();

                var sheetName = "Sheet1";
                // 人员到岗情况
                ReadSheetDataToContainer(excelNPOITool, sheetName, DPersonManageDetail);

                // 指标完成详情 - QuJianFa
                sheetName = "Sheet2";
                // Sheet1 fills the staffing details and Sheet2 fills the completion details, each
                // keyed by the region name in column 0.
                ReadSheetDataToContainer(excelNPOITool, sheetName, DIndCompleteDetail);
            }
            catch (Exception ex)
            {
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
        /// Fills container with one entry per row, keyed by the text in column 0. The stored list
        /// holds every column of that row, column 0 included.
        /// </summary>
        private void ReadSheetDataToContainer(QNPOIHelper excelNPOITool, string sheetName, Dictionary<string, List<string>> container)
        {
            var rowNum = excelNPOITool.getRowNum(sheetName);
            var colNum = excelNPOITool.getColNum(sheetName);
            // Row 0 is skipped as the header. The loop runs up to and including rowNum.
            for (int i = 1; i <= rowNum; i++)
            {
                var provName = excelNPOITool.getCellValue(sheetName, i, 0);
                var datas = new List<string>();
                // Rows with an empty first cell are skipped.
                if (!String.IsNullOrEmpty(provName))
                {
                    for (int j = 0; j < colNum; j++)
                    {
                        datas.Add(excelNPOITool.getCellValue(sheetName, i, j));
                    }
                    // A region name that appears twice makes Dictionary.Add throw. The container
                    // then keeps only the rows read before it.
                    container.Add(provName, datas);
                }
            }
        }
    }
}
