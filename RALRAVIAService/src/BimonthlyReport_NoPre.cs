using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using RALRAVIA.DataAccess;
using RALRAVIA.Model;
using RALRAVIA.Utils;
using static RALRAVIA.Service.WordOutputUtil;
using Microsoft.Office.Interop.Word;

namespace RALRAVIA.Service
{
    public class BimonthlyReport_NoPre
    {
        //——————————系统设置部分：应从maintenance表中获得，目前采用初始值测试————————————*/

        //指标所在的开始行列号  
        public int excelBeginRow;//起始行号：表格指标数据开始行号    
        public int excelBeginCol;//起始列号：表格指标数据开始列号   
        public int provinceBeginRow;//排序表格：分地市起始行数
        public int numberOfNetIndicator;//问题指标行个数：网络及业务质量部分的指标行数(数据源表格)
        //雷达图数据所在行列号
        public int radarBeginARow;//雷达图数据起始行号      
        public int radarBeginPRow;//计算表格从尾部开始的起始行号
        public int radarBeginCol;//起始列号：雷达图数据开始列号
        public int radarNumOfNetIndicator;//雷达图网络及业务质量部分的指标列数(数据源表格)

        public int tableColNum;//主体折线图表格列数    
        public int tableBeginRow;//主体折线图表格开始行    
        public int tableBeginCol;//主体折线图表格开始列    

        public int appendixTableRowNum;//附件指标列表“指标表”行数
        public int appendixTableColNum;//附件指标列表“指标表”列数

        private int year;
        private int month;

        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;
        public QExcelHelper excelTool;
        public QNPOIHelper excelNPOITool;

        public string excelPath = "";
        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();
        //本期文件放置路径      

        public string wordOutPath = "";
        public string excelTempPath = "";
        public string externalDataPath = "";
        public string radarPath = "";
        private int dataOriginType = 1;

        //对比分析的两个条件:
        //1、相对or绝对
        private int type = 1;//type=1:相对,type=2:绝对
        private string quarter = "";
        public DataTable tablelist_All = null;

        //无线与宽带接入的指标SDI编号集合
        List<string> lSatiSDIIds = new List<string>();
        List<string> lSatiSDIIds1 = new List<string>();
        //轮子顺序排序
        List<string> lBusiOrder = new List<string>();
        Dictionary<string, List<string>> DIndCompleteDetail = new Dictionary<string, List<string>>();
        Dictionary<string, List<string>> DPersonManageDetail = new Dictionary<string, List<string>>();
        //双月期数名称
        private string[] BimonthlyNameMapping = new string[] { "一", "二", "三", "四", "五", "六" };
        private const string specialSDIId = "B01D07I02300";
        //无线与宽带接入（分4G（移动4G的原纬度里的工参）、4G以上（原纬度里的无线网络优化）、固网（宽带互联网接入质量））的ID
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200";
        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100";
        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400";//新
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300";//新
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600";//新
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500";//新
        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200";//新
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100";//新
        private const string NetSatiSDIId = "B05D02S002I00200";//新
        private const string NetSatiSDIId1 = "B05D02S002I00300";//新
        private const string NetSatiSDIId2 = "B05D02S002I00400";//新
        private const string NetSatiSDIId3 = "B05D02S002I00400";//新
        private const string specialFilterOfInd107 = "0.00";

        public BimonthlyReport_NoPre(string wordOutPath, string excelTempPath, string externalDataPath, string radarPath, int year, int month, int type, int dataOriginType, fontStyle DocFontStyle,
                     fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle,
                     fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.excelTempPath = excelTempPath;
            this.externalDataPath = externalDataPath;
            // Both output folders are emptied when the object is built. Any Word file or feedback
            // sheet left there from an earlier run is deleted before anything new is written.
            ClearDirectory(wordOutPath);
            ClearDirectory(excelTempPath);

            this.radarPath = radarPath;

            this.year = year;
            this.month = month;
            this.type = type;
            this.dataOriginType = dataOriginType;

            // Maps the even month to the bimonthly period name: month 2 gives index 0 ("一"), month
            // 12 gives index 5 ("六"). An odd month falls into the same period as the month before
            // it (month 3 gives index 0). Month 0 or 1 gives index -1, and a month above 13 gives
            // an index past 5; both throw IndexOutOfRangeException.
            quarter = BimonthlyNameMapping[month / 2 - 1];

            //无线与宽带接入的指标SDI编号
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId1);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId2);
            lSatiSDIIds.Add(OverLt4GNetSatiSDIId3);
            lSatiSDIIds.Add(OverDx4GNetSatiSDIId3);

            //无线与宽带接入的指标SDI编号
            lSatiSDIIds1.Add(NetSatiSDIId);
            lSatiSDIIds1.Add(NetSatiSDIId1);
            lSatiSDIIds1.Add(NetSatiSDIId2);
            lSatiSDIIds1.Add(NetSatiSDIId3);
            //轮子顺序排序
            lBusiOrder.Add("B05");
            lBusiOrder.Add("B06");
            lBusiOrder.Add("B07");
            lBusiOrder.Add("B08");
            SystemSettings st = new SystemSettings();
            st.loadIndicators();
            FileLog.WriteLog("loadIndicators");
            //指标所在的起始行列号           
            excelBeginRow = st.excelBeginRow;
            excelBeginCol = st.excelBeginCol;
            provinceBeginRow = st.provinceBeginRow;
            numberOfNetIndicator = st.numberOfNetIndicator;
            //雷达图数据所在行列号         
            radarBeginARow = st.radarBeginARow;
            radarBeginPRow = st.radarBeginPRow;
            radarBeginCol = st.radarBeginCol;
            radarNumOfNetIndicator = st.radarNumOfNetIndicator;
            //主体折线图数据所在行列号    
            tableColNum = st.tableColNum;
            tableBeginRow = st.tableBeginRow;
            tableBeginCol = st.tableBeginCol;
            //附件指标列表“指标表”行数和列数
            appendixTableRowNum = st.appendixTableRowNum;
            appendixTableColNum = st.appendixTableColNum;
            //文字样式设置
            this.DocFontStyle = DocFontStyle;
            this.FirstLevelFontStyle = FirstLevelFontStyle;
            this.SecondLevelFontStyle = SecondLevelFontStyle;
            this.ThirdLevelFontStyle = ThirdLevelFontStyle;
            this.ForthLevelFontStyle = ForthLevelFontStyle;
            this.FifthLevelFontStyle = FifthLevelFontStyle;
            this.ParagraphLevelFontStyle = ParagraphLevelFontStyle;
            FileLog.WriteLog("QuarterReport构造函数");
        }

        /** 1.导出晒表里的word
        <param name="export_province">要导出的省份</param>
        **/
        public string ExportAllWord(string rid, string export_province, QRPart1 qrPart1, string qid)
        {
            try
            {
                if (export_province != "全网")
                {
                    // The nationwide book does not use the external person-management and fill-in
                    // data, so the sheet is only read when province books are being produced.
                    ImportExternalData();
                }

                if (export_province == "全部")
                {
                    foreach (string province in Enum.GetNames(typeof(Constant.Province)))
                    {
                        if (province == "全部" || province == "全网")
                        {
                            continue;
                        }
                        // Passing isAll = true makes a failing province get logged to a text file
                        // instead of throwing, so the remaining provinces still run.
                        ExportWord(province, type, rid, qrPart1, qid, true);
                    }
                    ExportWord_Country("全网", type, rid, qrPart1, qid, true);
                }
                else if (export_province == "全网")
                {
                    ExportWord_Country("全网", type, rid, qrPart1, qid, false);
                }
                else
                {
                    ExportWord(export_province, type, rid, qrPart1, qid, false);
                }

                // A null return means success. Otherwise the exception message is returned instead
                // of being thrown.
                return null;

            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                //修正在完成所有文档之后才结束进程打开文档写入
                if (excelTool != null && excelTool.workbook != null)
                {
                    excelTool.CloseExcel();
                }

            }
        }
        private void ImportExternalData()
        {
            try
            {
                excelNPOITool = new QNPOIHelper(externalDataPath);
                excelNPOITool.OpenExcel();
                //人员管理情况
                String sheetNamePM = "Sheet1";
                ReadSheetDataToContainer(excelNPOITool, sheetNamePM, this.DPersonManageDetail);
                //指标填报情况                
                String sheetNameInd = "Sheet2";
                ReadSheetDataToContainer(excelNPOITool, sheetNameInd, this.DIndCompleteDetail);
            }
            catch (Exception)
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
        private void ReadSheetDataToContainer(QNPOIHelper excelNPOITool, string sheetName, Dictionary<string, List<string>> container)
        {
            int rowNum_indCompleteDetail = excelNPOITool.getRowNum(sheetName);
            int colNum_indCompleteDetail = excelNPOITool.getColNum(sheetName);
            // Row 0 is treated as the header, so reading starts at row 1. Rows with an empty first
            // cell are skipped.
            for (int i = 1; i <= rowNum_indCompleteDetail; i++)
            {
                string province = excelNPOITool.getCellValue(sheetName, i, 0);
                List<string> singleRow = new List<string>();
                if (!string.IsNullOrEmpty(province))
                {
                    for (int j = 0; j < colNum_indCompleteDetail; j++)
                    {
                        singleRow.Add(excelNPOITool.getCellValue(sheetName, i, j));
                    }
                    // Dictionary.Add throws on a duplicate key. Two sheet rows with the same
                    // province name abort the whole import, and that exception is swallowed by
                    // ImportExternalData's catch.
                    container.Add(province, singleRow);
                }
            }
        }

        //SQL字符串值转义
        private string EscapeSqlValue(string value)
        {
            return value == null ? "" : MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
        }

        /**
        * 2.分省产出
        * @param province:省份
        * @param type:1:相对；2:绝对
        * @return
        */
        private void ExportWord(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            BaseService baseService = new BaseService();
            WordHelper oneProvinceWord = null;
            try
            {
                #region 创建Word文档
                FileLog.WriteLog("ExportWord");
                string filename = (dataOriginType == 1 ? "集团+省报数据-" : "集团数据-") + "中国移动四轮十维网络质量评估报告-" + province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx";
                string filepath = wordOutPath + "\\" + filename;
                FileLog.WriteLog("WordHelper");
                oneProvinceWord = new WordHelper(filepath);
                oneProvinceWord.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                oneProvinceWord.setLineSpacing(WdLineSpacing.wdLineSpace1pt5);
                #region 输出首页及对开首页

                string hint = "\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(hint, WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                string title = "velridor";
                oneProvinceWord.InsertTitle(title, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36, 6, true);
                title = "四轮十维网络质量评估报告\n（" + province + "册）";
                oneProvinceWord.InsertTitle(title, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36, 6, true);
                hint = "\n\n\n\n\n\n\n\n\n";
                oneProvinceWord.InsertTitle(hint, WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);

                title = year + "年第" + quarter + "期";
                oneProvinceWord.InsertTitle(title, WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22, 6, true);

                //对开
                oneProvinceWord.InsertBreakNextPage();
                oneProvinceWord.InsertBreakNextPage();
                string firstPage = " 中国移动四轮十维网络质量评估报告-" + province + "册-第" + quarter + "期\n";
                oneProvinceWord.ExportHeaderFooter(firstPage, true, "", true);

                #endregion

                #region 第一部分：总体情况

                int beginIndex1 = 0;
                FileLog.WriteLog("第一部分输出" + province);
                //标题
                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[beginIndex1] + " 总体情况", FirstLevelFontStyle.Color,
                FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline,
                FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);
                beginIndex1++;

                #region 3点描述总体评估结果
                oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果", SecondLevelFontStyle.Color,
                    SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline,
                    SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                StringBuilder sb = new StringBuilder();
                DataTable tb_score = null;
                DataTable tb_busiscore = null;
                DataTable tb_busidimscore = null;
                tb_score = baseService.GetResult(baseService.getSQL("Select_DimScore_ByRid", province, rid));
                tb_busiscore = baseService.GetResult(baseService.getSQL("Select_BusiScore_ByRid", province, rid));
                tb_busidimscore = baseService.GetResult(baseService.getSQL("Select_Busi_DimScore_ByRid", province, rid));
                // Only indicators with a non-empty NOP_NUMBER are loaded. The ORDER BY on city,
                // dimension and indicator fixes the row order used for the later indicator table.
                string whereCondition = " WHERE T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO = '" + EscapeSqlValue(province) + "' AND T1.QId= '" + EscapeSqlValue(qid) + "' AND T1.NOP_NUMBER <> '' ORDER BY T1.CITY_NO, T1.SDimID, T1.SDIId";
                DataTable tablelist = baseService.GetDataTableToIDWhere("Select_QR_Rid_CityNo", whereCondition);
                //添加竞对：
                for (int i = 0; i < tablelist.Rows.Count; i++)
                {
                    // The operator code 2 selects the 联通 value and 3 selects the 电信 value. Only
                    // the first returned row is used, and an empty result leaves the competitor
                    // cell untouched.
                    DataTable tablelist_LT = baseService.GetResult(baseService.getSQL("Select_CompeteData", tablelist.Rows[i]["sdiid"].ToString(), 2, rid, province));
                    if (tablelist_LT.Rows.Count != 0)
                    {
                        tablelist.Rows[i]["iDataLT"] = tablelist_LT.Rows[0]["IData"].ToString();
                    }
                    DataTable tablelist_DX = baseService.GetResult(baseService.getSQL("Select_CompeteData", tablelist.Rows[i]["sdiid"].ToString(), 3, rid, province));
                    if (tablelist_DX.Rows.Count != 0)
                    {
                        tablelist.Rows[i]["iDataDX"] = tablelist_DX.Rows[0]["IData"].ToString();
                    }
                }
                //end

                DataRow[] row_all = tb_busiscore.Select("SBUSIID = '0000'");
                string NowRANK = ConvertToInt(row_all[0]["RANK"].ToString());
                string LastRANK = ConvertToInt(row_all[0]["LASTRANK"].ToString());
                string NowRank_disc = NowRANK == "" ? "" : Rank_Disc(Convert.ToInt32(NowRANK));
                string LastRank_disc = LastRANK == "" ? "" : Rank_Disc(Convert.ToInt32(LastRANK));
                // Example of the rank change text: a current rank of 8 against a last rank of 12
                // gives "提升4名".
                string Rank_chg = NowRANK == "" || LastRANK == "" ? "" : Rank_Change(Convert.ToInt32(NowRANK), Convert.ToInt32(LastRANK));

                string Rank_Abs = NowRANK == "" || LastRANK == "" ? "" : Math.Abs(Convert.ToInt32(LastRANK) - Convert.ToInt32(NowRANK)).ToString();

                if (type == 2)
                {
                    sb.Append(province).Append(year).Append("年第").Append(quarter).Append("期四轮十维网络质量评估结果全国排名").Append(row_all[0]["RANK"].ToString());

                    sb = string.IsNullOrEmpty(row_all[0]["LASTRANK"].ToString()) ? sb.Append("。") : sb.Append(",上季度排名").Append(row_all[0]["LASTRANK"].ToString()).Append("，相比上季评分排名").Append(Rank_chg).Append("。");

                }
                else
                {
                    sb.Append(province).Append(year).Append("年第").Append(quarter).Append("期四轮十维网络质量评估结果全国排名").Append(NowRank_disc);

                    sb = string.IsNullOrEmpty(row_all[0]["LASTRANK"].ToString()) ? sb.Append("。") : sb.Append("，相比上季评分排名").Append(Rank_chg).Append("。");

                }

                oneProvinceWord.ExportTxtWithoutChangeline(sb.ToString(),
                          ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                          ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                if (qrPart1.If_UpSpace)      //提升空间
                {
                    FileLog.WriteLog("***轮子、维度提升空间调用开始");
                    // These filters compare RANK against the string '20'. When RANK is a string
                    // column the comparison is lexical, so '3' >= '20' is true; it only behaves
                    // numerically if the column is numeric.
                    DataRow[] row_Dim_overLimit = tb_score.Select(" SDimID<>'0000' AND RANK >= '20'");
                    DataRow[] row_Busi_overLimit = tb_busiscore.Select(" SBUSIID<>'0000' AND RANK >= '20'");
                    var busiOverString = string.Empty;
                    // When no business ranks 20th or lower, the lowest-scoring business is named
                    // as having room to improve instead. That is skipped only when every business
                    // sits at the full 100 points.
                    if (row_Busi_overLimit.Length == 0)
                    {
                        var minRow = tb_busiscore.Select("SBUSIID<>'0000'", "doubleScore ASC");
                        var busipossible = 100.0;
                        if (minRow.Length > 0 && (Convert.ToDouble(minRow[0]["SCORE100"]) != busipossible || Convert.ToDouble(minRow[minRow.Length - 1]["SCORE100"]) != busipossible))
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline(minRow[0]["BUSIName"].ToString().Replace("NEI", ""),
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("四轮业务中：",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int i = 0; i < row_Busi_overLimit.Length; i++)
                        {
                            busiOverString += row_Busi_overLimit[i]["BUSIName"].ToString().Replace("NEI", "") + "、";
                        }
                        busiOverString = DeleteLastCharacter(busiOverString);
                        oneProvinceWord.ExportTxtWithoutChangeline(busiOverString,
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。",
                         ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                         ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }

                    var dimOverString = string.Empty;
                    if (row_Dim_overLimit.Length == 0)
                    {
                        var minRow = tb_score.Select("SDimID<>'0000'", "doubleScore ASC");
                        var dimPossible = 100.0;
                        if (minRow.Length > 0 && (Convert.ToDouble(minRow[0]["SCORE100"]) != dimPossible || Convert.ToDouble(minRow[minRow.Length - 1]["SCORE100"]) != dimPossible))
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("十维度中：",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline(minRow[0]["DimName"].ToString(),
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("十维度中：",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int i = 0; i < row_Dim_overLimit.Length; i++)
                        {
                            dimOverString += row_Dim_overLimit[i]["DimName"].ToString() + "、";
                        }
                        dimOverString = DeleteLastCharacter(dimOverString);
                        oneProvinceWord.ExportTxtWithoutChangeline(dimOverString,
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline("有一定提升空间。",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }


                #region 输出分别下降、不变、上升的指标数量
                int down = 0, same = 0, up = 0;
                int better = 0, bad = 0, flat = 0;
                // A LAST_RANK of 0 means there was no rank last period. Those rows are left out of
                // all three ranking counts.
                up = tablelist.Select("LAST_RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                down = tablelist.Select("LAST_RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                same = tablelist.Select("LAST_RANK <> '0' AND RANK - LAST_RANK = 0").Length;
                foreach (DataRow dataRow in tablelist.Rows)
                {
                    if (dataRow["iData"].ToString() != "" && dataRow["lasT_SCORE"].ToString() != "")
                    {
                        var changeDis = CHANGE_DIS(dataRow["sdiName"].ToString(), dataRow["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(dataRow["iData"].ToString())), Convert.ToDouble(HandleDecimal(dataRow["lasT_SCORE"].ToString())), dataRow["iISPositive"].ToString(), 0);
                        if (changeDis == "劣化")
                        {
                            bad++;
                        }
                        else if (changeDis == "提升")
                        {
                            better++;
                        }
                        else if (changeDis == "持平")
                        {
                            flat++;
                        }
                    }
                }
                string up1 = up == 0 ? "" : up + "个指标排名上升，";
                string same1 = same == 0 ? "" : same + "个指标排名持平，";
                string down1 = down == 0 ? "" : down + "个指标排名下降，";
                string better1 = better == 0 ? "" : better + "个指标提升，";
                string flat1 = flat == 0 ? "" : flat + "个指标持平，";
                string bad1 = bad == 0 ? "" : bad + "个指标劣化，";

                string change = better1 + flat1 + bad1;
                string ranking = up1 + same1 + down1;
                change = DeleteLastCharacter(change);
                ranking = DeleteLastCharacter(ranking);
                sb.Clear();

                // When both the change counts and the rank counts are empty, the whole leading
                // sentence is omitted. Otherwise the two halves are joined with "；" even if one of
                // them is empty.
                sb.Append(change == "" && ranking == "" ? "" : "全部参评指标中，" + change + "；" + ranking + "。");
                sb.Append(year + "年" + province + "第" + quarter + "期无重大安全、人为导致并造成重大影响及舆情的事件发生，重大事件感知维度无扣分内容。"
                        + province + "四轮总体情况和十维度情况表现分布图如下：");

                oneProvinceWord.ExportTxt(sb.ToString(),
                         ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                         ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                #endregion
                FileLog.WriteLog("***维度提升空间调用结束");

                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                DataRow[] row_score = tb_score.Select(" SDimID<>'0000'");
                // These bookmarks reserve the places where the radar charts are inserted later,
                // after the Excel radar workbook has been filled. They must be created here so the
                // charts land in section one.
                oneProvinceWord.insertBookMark("BusiRadar");
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                               ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                oneProvinceWord.insertBookMark("DimRadar");
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                               ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("各维度质量评估雷达图留空调用结束");

                #region 插入四轮各维度状况表格
                FileLog.WriteLog("四轮各维度状况表格调用开始");
                if (qrPart1.If_DimTable)    //第二部分存在
                {
                    oneProvinceWord.ExportTxt("各轮及维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    foreach (string busi in lBusiOrder)
                    {
                        DataRow[] row_dim = tb_busidimscore.Select(" SDimID<>'0000' AND SBusiId='" + busi + "'");
                        DataRow[] row_busiRank = tb_busiscore.Select(" SBUSIID='" + busi + "'");
                        if (row_dim.Length != 0 && row_busiRank.Length != 0)
                        {
                            GenerateBusiDimTable(row_dim, row_busiRank[0], busi, oneProvinceWord, province);
                        }
                    }
                    oneProvinceWord.ExportTxt("备注：以上四表中“-”表示数据暂缺", WdColor.wdColorRed, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                 true, ParagraphLevelFontStyle.Font_italic, 10.5f, false);
                }
                #endregion
                sb.Clear();
                FileLog.WriteLog("四轮各维度状况表格调用结束");
                #endregion

                #region  二、质量总体分析
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用开始");
                if (qrPart1.If_FourField)   //第二部分中四轮选项展开描述存在
                {
                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[1] + "质量总体分析", SecondLevelFontStyle.Color,
                    SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline,
                    SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                    //按轮子顺序遍历各维度
                    foreach (string busi in lBusiOrder)
                    {
                        DataRow[] row_dim = tb_busidimscore.Select("SBusiId='" + busi + "'");
                        if (row_dim.Length != 0)
                        {
                            FourField1(oneProvinceWord, row_dim, qrPart1, rid, province);
                        }
                    }


                    DataRow[] rows = tablelist.Select("NOP_NUMBER <> '' AND (iDataLT <> '' OR iDataDX <> '')", "TenDimId");
                    if (rows.Length != 0)
                    {
                        sb.Append(province);
                        oneProvinceWord.ExportTxt("◆竞对对比", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                                true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int k = 0; k < rows.Length; k++)
                        {
                            double lt = 0;
                            double dx = 0;
                            double opp = 0;
                            string compete = "";
                            double iData = Convert.ToDouble(rows[k]["iData"]);
                            bool IISPositive = lSatiSDIIds1.Contains(rows[k]["sdiid"].ToString()) || rows[k]["iISPositive"].ToString() == "1";
                            if (rows[k]["iDataLT"].ToString() != string.Empty && rows[k]["iDataDX"].ToString() != string.Empty)
                            {
                                lt = Convert.ToDouble(rows[k]["iDataLT"]);
                                dx = Convert.ToDouble(rows[k]["iDataDX"]);
                                // Picks the stronger competitor. For a reverse indicator
                                // (iISPositive "1") the lower value is stronger; otherwise the
                                // higher value is stronger. When the two are equal, 联通 is picked.
                                if ((IISPositive ? lt : dx) <= (IISPositive ? dx : lt))
                                {
                                    opp = lt;
                                    compete = "联通";
                                }
                                else
                                {
                                    opp = dx;
                                    compete = "电信";
                                }
                            }
                            if (rows[k]["iDataLT"].ToString() != string.Empty && rows[k]["iDataDX"].ToString() == string.Empty)
                            {
                                opp = Convert.ToDouble(rows[k]["iDataLT"]);
                                compete = "联通";
                            }
                            if (rows[k]["iDataDX"].ToString() != string.Empty && rows[k]["iDataLT"].ToString() == string.Empty)
                            {
                                opp = Convert.ToDouble(rows[k]["iDataDX"]);
                                compete = "电信";
                            }
                            var indNameNoUnit = rows[k]["indicatorname_noneunit"].ToString();
                            var unit = rows[k]["sdiName"].ToString().Replace(indNameNoUnit, "");
                            unit = unit.Replace("(", "").Replace(")", "").Replace("（", "").Replace("）", "");
                            // For the indicators in lSatiSDIIds1, opp is compared against zero
                            // rather than against iData. The gap shown is iData minus opp.
                            if (lSatiSDIIds1.Contains(rows[k]["sdiid"].ToString()))
                            {
                                if (opp < 0)
                                {
                                    sb.Append("移动" + rows[k]["Indicatorname_noneunit"].ToString() + HandleDecimal(rows[k]["iData"].ToString()) + unit)
                                        .Append("，劣于强势竞对（").Append(compete).Append(HandleDecimal((iData - opp).ToString()) + unit).Append("）。");
                                }
                            }
                            else
                            {
                                bool isPositive = rows[k]["iISPositive"].ToString() == "1";
                                if ((isPositive ? iData : opp) > (isPositive ? opp : iData))
                                {
                                    sb.Append("移动" + rows[k]["Indicatorname_noneunit"].ToString() + HandleDecimal(rows[k]["iData"].ToString()) + unit)
                                        .Append("，劣于强势竞对（").Append(compete).Append(HandleDecimal(opp.ToString()) + unit).Append("）。");
                                }
                            }
                        }
                        oneProvinceWord.ExportTxt(sb.ToString(),
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                    }
                }
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用结束");
                #endregion

                #region 三、相关问题后续督导及省内指标填报情况

                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用开始");
                string constr = string.Empty;
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart)
                {
                    oneProvinceWord.InsertTitle(Constant.BeforeSecondStr[2] + "相关问题后续督导及省内指标填报情况", SecondLevelFontStyle.Color,
                            SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline,
                            SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                    string strMonthlimit = qrPart1.Monthlimit;
                    constr = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    oneProvinceWord.ExportTxtWithoutChangeline(constr,
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + strMonthlimit + "月中旬之前通过OA报总部。";
                    oneProvinceWord.ExportTxt(constr,
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "各项网络与业务质量问题具体包括如下：";
                    oneProvinceWord.ExportTxt(constr,
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "1、 质量短板";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（1） 部分质量指标未达到基准门限";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（2） 网络与业务质量综合指数全网落后";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（3） 各轮业务评估结果全网落后";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（4） 各维度评估结果全网偏后";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "2、 质量劣化";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（1） 网络与业务质量综合指数相比上期劣化较大";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（2） 各轮业务评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（3） 各维度评估结果相比上期劣化较大";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "3、 指标填报情况";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（1） 省内上报指标完成率";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（2） 省内上报异常指标个数（不符合填报要求）";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "4、 班组建设";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（1） 是否建立质量管理室";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "（2） 质量管理专职人员数量";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    constr = "本期" + province + "公司短板、劣化、指标填报、班组建设情况如下：";
                    oneProvinceWord.ExportTxt(constr,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                int itemNum = 0;
                constr = "";
                bool ifAppend = false;
                List<string> lTotalLessInd = new List<string>();
                List<string> lDimRankOverLimt = new List<string>();
                List<string> lBusiRankOverLimt = new List<string>();
                List<string> lDimRankDown = new List<string>();
                List<string> lBusiRankDown = new List<string>();
                if (qrPart1.If_Short)   //质量短板
                {
                    itemNum++;
                    constr = Convert.ToString(itemNum) + "、质量短板";
                    oneProvinceWord.ExportTxt(constr,
                             ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                             ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    DataTable failedStandardTable = null;
                    // The query takes exactly eight satisfaction indicator IDs in positions 0..7.
                    // lSatiSDIIds must keep at least eight entries, or this indexing throws.
                    string strSql = baseService.getSQL("IndStandard", rid, province, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5],
                        lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107);
                    failedStandardTable = baseService.GetResult(strSql);
                    if (failedStandardTable != null && failedStandardTable.Rows.Count != 0)
                    {
                        ifAppend = true;
                        int totalCount = 0;
                        for (int totalIndex = 0; totalIndex < failedStandardTable.Rows.Count; totalIndex++)
                        {
                            var totalInd = failedStandardTable.Rows[totalIndex]["Indicatorname_noneunit"].ToString();
                            var totalIndArray = totalInd.Split('、');
                            var totalIndList = totalIndArray.ToList();
                            lTotalLessInd.AddRange(totalIndList);
                            totalCount += totalIndList.Count;
                            sb.Append(totalInd + (totalIndex == failedStandardTable.Rows.Count - 1 ? "。" : "、\n"));
                        }
                        oneProvinceWord.ExportTxt(totalCount + "个指标未达到基准值：",
                         ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                         ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt(sb.ToString(),
                         ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                         ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                    }

                    // An empty overall rank skips this line. The "last N" figure assumes 31
                    // provinces: a limit of 25 gives "后6名".
                    if (!String.IsNullOrEmpty(row_all[0]["RANK"].ToString()) && Convert.ToInt32(row_all[0]["RANK"]) > Convert.ToInt32(qrPart1.TotalRanklimit))
                    {
                        constr = "网络与业务质量综合指数位于全网后" + Convert.ToString((31 - Convert.ToInt32(qrPart1.TotalRanklimit))) + "名";
                        oneProvinceWord.ExportTxt(constr,
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        ifAppend = true;
                    }
                    // This quoted comparison against DimRanklimit inherits the same
                    // string-versus-number caveat as the RANK filters above.
                    DataRow[] row_dim2 = tb_busiscore.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (row_dim2.Length != 0)
                    {
                        for (int i = 0; i < row_dim2.Length; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append("、");
                            }

                            var busiName = row_dim2[i]["BUSIName"].ToString().Replace("NEI", "");
                            sb.Append(busiName);
                            lBusiRankOverLimt.Add(busiName);
                        }

                        sb.Append(Convert.ToString(row_dim2.Length)).Append("轮业务全网排名位于后").Append(Convert.ToString((31 - Convert.ToInt32(qrPart1.DimRanklimit)))).Append("名");
                        oneProvinceWord.ExportTxt(sb.ToString(),
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        ifAppend = true;
                    }
                    DataRow[] row_score2 = tb_score.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (row_score2.Length != 0)
                    {
                        for (int i = 0; i < row_score2.Length; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append("、");
                            }
                            sb.Append(row_score2[i]["DimName"].ToString());
                            lDimRankOverLimt.Add(row_score2[i]["DimName"].ToString());
                        }

                        sb.Append(Convert.ToString(row_score2.Length)).Append("个维度全网排名位于后").Append(Convert.ToString((31 - Convert.ToInt32(qrPart1.DimRanklimit)))).Append("名");
                        oneProvinceWord.ExportTxt(sb.ToString(),
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        ifAppend = true;
                    }

                    if (!ifAppend)
                    {
                        oneProvinceWord.ExportTxt("无",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }

                }
                constr = "";
                ifAppend = false;
                if (qrPart1.If_Worse)   //质量劣化
                {
                    itemNum++;
                    constr = Convert.ToString(itemNum) + "、质量劣化";
                    oneProvinceWord.ExportTxt(constr,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    if ((!String.IsNullOrEmpty(row_all[0]["RANK"].ToString())) && (!String.IsNullOrEmpty(row_all[0]["LASTRANK"].ToString())))
                    {
                        if ((Convert.ToInt32(row_all[0]["RANK"]) - Convert.ToInt32(row_all[0]["LASTRANK"])) > Convert.ToInt32(qrPart1.TotalRankWorselimit))
                        {
                            sb.Append("网络与业务质量综合指数劣化超过").Append(qrPart1.TotalRankWorselimit).Append("名");
                            oneProvinceWord.ExportTxt(sb.ToString(),
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            sb.Clear();
                            ifAppend = true;
                        }
                    }
                    // Rows without a last rank are excluded, so a business appearing for the first
                    // time never counts as worsened.
                    DataRow[] row_dim2 = tb_busiscore.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (row_dim2.Length != 0)
                    {
                        for (int i = 0; i < row_dim2.Length; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append("、");
                            }
                            var busiName = row_dim2[i]["BUSIName"].ToString().Replace("NEI", "");
                            sb.Append(busiName);
                            lBusiRankDown.Add(busiName);
                        }

                        sb.Append(row_dim2.Length).Append("个业务劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(sb.ToString(),
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        ifAppend = true;
                    }
                    DataRow[] row_score2 = tb_score.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (row_score2.Length != 0)
                    {
                        for (int i = 0; i < row_score2.Length; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append("、");
                            }
                            sb.Append(row_score2[i]["DimName"].ToString());
                            lDimRankDown.Add(row_score2[i]["DimName"].ToString());
                        }

                        sb.Append(row_score2.Length).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        oneProvinceWord.ExportTxt(sb.ToString(),
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        ifAppend = true;
                    }
                    if (!ifAppend)
                    {
                        oneProvinceWord.ExportTxt("无",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                // The fill-in and team-building items are always written, even when the heading
                // for this section was skipped.
                itemNum++;
                constr = Convert.ToString(itemNum) + "、指标填报情况";
                oneProvinceWord.ExportTxt(constr,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                // Both containers are keyed by the province name found in column 0 of the external
                // sheet. If that sheet has no row for this province, this lookup throws
                // KeyNotFoundException and the province's report fails. The same happens when
                // ImportExternalData swallowed a read error and left the dictionary empty.
                var finishRate = DIndCompleteDetail[province][1];
                // The completion rate is read as a fraction and shown as a percentage. For
                // example, "0.95" becomes "95%".
                finishRate = Convert.ToString(Convert.ToDouble(finishRate) * 100) + "%";
                constr = province + "指标完成率" + finishRate + "，异常指标个数" + DIndCompleteDetail[province][2] + "个。";
                oneProvinceWord.ExportTxt(constr,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                itemNum++;
                constr = Convert.ToString(itemNum) + "、班组建设";
                oneProvinceWord.ExportTxt(constr,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                var isEst = DPersonManageDetail[province][1] == "是" ? "已" : "未";
                constr = province + isEst + "建立质量管理室，质量管理专职人员数量" + DPersonManageDetail[province][3] + "位。";
                oneProvinceWord.ExportTxt(constr,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                sb.Append("各项质量短板、质量劣化的分析和后续措施请同时按照以下表格的形式填报，与整体报告一并报总部。\n");
                oneProvinceWord.ExportTxt(sb.ToString(),
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                var attachFilename = "第" + quarter + "期-" + province + ".xlsx";
                // The feedback workbook has to be saved to excelTempPath before it can be embedded
                // on the next line. That is why it is generated at this point.
                GenerateFeedbackExcel(lTotalLessInd, lDimRankOverLimt, lBusiRankOverLimt, lDimRankDown, lBusiRankDown, province, attachFilename);
                oneProvinceWord.InsertExcelObject(excelTempPath + attachFilename, attachFilename);

                oneProvinceWord.InsertBreakNextPage();
                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用结束");
                #endregion
                #endregion



                #region 第二部分：指标分析
                FileLog.WriteLog("第二部分输出开始：" + province);
                //上期报告编号
                string lastRidSql = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + EscapeSqlValue(rid) + "'";
                // If TB_REPORT has no row for rid, Rows[0] throws.
                string lastrid = DBHelper.MySqlHelpers.GetDataTable(lastRidSql).Rows[0][0].ToString();
                //标题
                oneProvinceWord.InsertTitle(Constant.BeforeTitleStr[beginIndex1] + " 中国移动网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline,
               FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                //第一步获得指标项，根据不同指标对应不同行操作。
                DataRow[] row = tablelist.Select("", "SDimID, SDIId");
                // Two header rows come before the data rows. Data row i is written to table row i
                // + 2.
                int rowCount = row.Length + 2;//2行表头
                int colCount = 8;
                string[,] strArrayIndexDetailTable1 = null;
                strArrayIndexDetailTable1 = new string[rowCount, colCount];

                strArrayIndexDetailTable1[0, 0] = "四轮驱动";
                strArrayIndexDetailTable1[0, 1] = "维度";
                strArrayIndexDetailTable1[0, 2] = "指标";
                strArrayIndexDetailTable1[0, 3] = "指标值";
                strArrayIndexDetailTable1[0, 4] = "";
                strArrayIndexDetailTable1[0, 5] = "";
                strArrayIndexDetailTable1[0, 6] = "";
                strArrayIndexDetailTable1[0, 7] = "指标排名";
                strArrayIndexDetailTable1[1, 0] = "";
                strArrayIndexDetailTable1[1, 1] = "";
                strArrayIndexDetailTable1[1, 2] = "";
                strArrayIndexDetailTable1[1, 3] = "本期";
                strArrayIndexDetailTable1[1, 4] = "全国";
                strArrayIndexDetailTable1[1, 5] = "最优";
                strArrayIndexDetailTable1[1, 6] = "最差";
                strArrayIndexDetailTable1[1, 7] = "本期";

                #region 构造指标数据

                // Rows with an empty NOP_NUMBER leave their table row as nulls. The table still
                // has rowCount rows, so those rows appear empty.
                for (int i = 0; i < rowCount - 2; i++)
                {
                    //不填报指标不做统计
                    if (row[i]["noP_NUMBER"].ToString() != "")
                    {
                        if (type == 2)
                        {
                            row[i]["ORDER_REL"] = row[i]["rank"].ToString();
                            if (row[i]["lasT_RANK"].ToString() != "0")
                            {
                                row[i]["LAST_ORDER_REL"] = row[i]["lasT_RANK"].ToString();
                            }
                        }
                        if (type == 1)
                        {
                            int pro_num = int.Parse(row[i]["prO_NUM"].ToString());
                            int rank = int.Parse(row[i]["rank"].ToString());
                            // A rank of 0 means the indicator is unranked, and its rating text is
                            // left empty.
                            var ORDER_REL_S = rank == 0 ? "" : ORDER_REL(pro_num, rank);
                            row[i]["ORDER_REL"] = ORDER_REL_S;
                            if (row[i]["LAST_PRO_NUM"].ToString() != string.Empty)
                            {
                                int last_pro_num = int.Parse(row[i]["LAST_PRO_NUM"].ToString());
                                int last_rank = int.Parse(row[i]["lasT_RANK"].ToString());
                                string last_order_rel = ORDER_REL(last_pro_num, last_rank);
                                row[i]["LAST_ORDER_REL"] = last_order_rel;
                            }
                        }
                        String strChange = "";
                        //考虑无排名情况
                        if (row[i]["lasT_RANK"].ToString() != "0" && row[i]["rank"].ToString() != "0")
                        {
                            short last_rank = Convert.ToInt16(row[i]["lasT_RANK"].ToString());
                            short cur_rank = Convert.ToInt16(row[i]["rank"].ToString());
                            if (cur_rank - last_rank < 0)
                            {
                                strChange = "提升" + (last_rank - cur_rank).ToString() + "名";
                            }
                            else if (cur_rank - last_rank == 0)
                            {
                                strChange = "持平";
                            }
                            else
                            {
                                strChange = "下降" + (cur_rank - last_rank).ToString() + "名";
                            }
                            //改为近期报告修改的文案
                            row[i]["ORDER_CHANGE"] = strChange;
                            row[i]["ORDER_CHANGE_ABS"] = Math.Abs(cur_rank - last_rank).ToString();
                        }
                        //考虑新指标情况：下滑的情况：rank<>0 and lasrank=0，只考虑提升的情况：从不报到报，则报告说明也为空，故不考虑 
                        String strChange1 = string.Empty;
                        String sqlT = baseService.getSQL("notUpdateInd", lastrid, rid, row[i]["SDIId"].ToString());
                        DataTable tbInd = baseService.GetResult(sqlT);
                        // The rank change is only reported when the indicator's NOP number or data
                        // source differs from the previous report, or when there is no earlier
                        // record at all. The text is stored in strChange1, which is not written
                        // anywhere after this.
                        if (tbInd.Rows.Count == 0 || tbInd.Rows[0]["NOP_NUMBER"].ToString() != tbInd.Rows[0]["LAST_NOP_NUMBER"].ToString() ||
                            tbInd.Rows[0]["SOURCENAME"].ToString() != tbInd.Rows[0]["LAST_SOURCENAME"].ToString())
                        {
                            strChange1 = row[i]["ORDER_CHANGE"].ToString();
                        }

                        if (row[i]["lasT_SCORE"].ToString() != string.Empty && row[i]["iData"].ToString() != string.Empty)
                        {

                            CHANGE_DIS(row[i]["SDIName"].ToString(), row[i]["changE_LIMIT"].ToString(), Convert.ToDouble(HandleDecimal(row[i]["iData"].ToString())), Convert.ToDouble(
                            HandleDecimal(row[i]["lasT_SCORE"].ToString())), row[i]["iISPositive"].ToString(), 0);
                        }

                        // When iF_UPDATE is "0", the cells show the previous period's value,
                        // average, best and worst scores. Otherwise they show the current-period
                        // values.
                        if (row[i]["iF_UPDATE"].ToString() == "0")      //本期数据
                        {
                            strArrayIndexDetailTable1[i + 2, 0] = row[i]["BusinessName"].ToString().Replace("NEI", "");
                            strArrayIndexDetailTable1[i + 2, 1] = row[i]["DimName"].ToString();
                            strArrayIndexDetailTable1[i + 2, 2] = row[i]["SDIName"].ToString();
                            strArrayIndexDetailTable1[i + 2, 3] = HandleDecimal(row[i]["lasT_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 4] = HandleDecimal(row[i]["lasT_AVG_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 5] = HandleDecimal(row[i]["lasT_BEST_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 6] = HandleDecimal(row[i]["lasT_WORST_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 7] = row[i]["ORDER_REL"].ToString() != "0" ? row[i]["ORDER_REL"].ToString() : "";
                        }
                        else       //当期不变的数据 
                        {
                            strArrayIndexDetailTable1[i + 2, 0] = row[i]["BusinessName"].ToString().Replace("NEI", "");
                            strArrayIndexDetailTable1[i + 2, 1] = row[i]["DimName"].ToString();
                            strArrayIndexDetailTable1[i + 2, 2] = row[i]["SDIName"].ToString();
                            strArrayIndexDetailTable1[i + 2, 3] = HandleDecimal(row[i]["iData"].ToString());
                            strArrayIndexDetailTable1[i + 2, 4] = HandleDecimal(row[i]["avG_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 5] = HandleDecimal(row[i]["besT_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 6] = HandleDecimal(row[i]["worsT_SCORE"].ToString());
                            strArrayIndexDetailTable1[i + 2, 7] = row[i]["ORDER_REL"].ToString() != "0" ? row[i]["ORDER_REL"].ToString() : "";
                        }
                    }
                }

                oneProvinceWord.ExportIndexDetailTable1(strArrayIndexDetailTable1, ParagraphLevelFontStyle.Font, 10.5f, rowCount, colCount);
                FileLog.WriteLog("第二部分输出结束：" + province);
                #endregion

                #endregion

                FileLog.WriteLog("插入雷达图调用开始");
                // A RANK of '100' is excluded from the business radar chart.
                DataRow[] row_radar1 = tb_busiscore.Select("RANK <> '100'", "SBUSIID");

                DataRow[] row_radar2 = tb_score.Select("SDimID <> '0000'");
                // The radar workbook is sized from both row sets. The 5-second pause lets Excel
                // finish the first chart before the second one is drawn.
                excelTool = new QExcelHelper(radarPath, row_radar1.Length, row_radar2.Length);
                excelTool.OpenRadarExcel();
                oneProvinceWord.insertXlChart(excelTool.RadarPic(row_radar1, province, "BusiRadar", true, "图表 1"), "BusiRadar");
                Thread.Sleep(5 * 1000);
                oneProvinceWord.insertXlChart(excelTool.RadarPic(row_radar2, province, "DimRadar", false, "图表 1"), "DimRadar");
                excelTool.CloseExcel();
                FileLog.WriteLog("插入雷达图调用结束");

                //正文后续工作
                oneProvinceWord.InsertPageNumber();
                oneProvinceWord.GoToPage(2);
                oneProvinceWord.AddContent();
                oneProvinceWord.ParagraphFormat();
                // The table of contents is inserted only after all headings exist, so it is
                // refreshed here before saving.
                oneProvinceWord.myWordDoc.TablesOfContents[1].Update();
                oneProvinceWord.formatContent();
                oneProvinceWord.SaveAndClose();
                FileLog.WriteLog("分省册" + province + "结束");
                #endregion
            }
            catch (Exception e)
            {
                FileLog.WriteLog("Exception：" + province + e.Message.ToString());
                // oneProvinceWord is null if the WordHelper constructor threw.
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                {
                    oneProvinceWord.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }

                if (!isAll)
                {
                    // The exception is rethrown only for a single-province run. In a batch run it
                    // is appended to a dated error file and the batch continues.
                    throw e;
                }

                // The file name is joined without a separator, so the error file ends up beside
                // wordOutPath rather than inside it.
                string fileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string msg = province + "生成失败, 发生异常：" + e.Message.ToString();
                writeToTxt(msg, fileName);
            }
        }

        private void GenerateBusiDimTable(DataRow[] row_dim, DataRow row_busiRank, string SBusiId, WordHelper oneProvinceWord, string province)
        {
            string BusiName = row_dim[0]["BusinessName"].ToString().Replace("NEI", "");
            string BusiRank = row_busiRank["RANK"].ToString();
            string BusiLastRank = row_busiRank["LASTRANK"].ToString();
            string BusiRank_disc = string.Empty;
            string BusiLastRank_disc = string.Empty;
            string BusiRank_chg = string.Empty;
            if (BusiLastRank != string.Empty)
            {
                BusiRank_disc = Rank_Disc(Convert.ToInt32(BusiRank));
                BusiLastRank_disc = Rank_Disc(Convert.ToInt32(BusiLastRank));
                BusiRank_chg = Rank_Change(Convert.ToInt32(BusiRank), Convert.ToInt32(BusiLastRank));
            }
            string Rank_Abs = BusiLastRank != string.Empty ? Math.Abs(Convert.ToInt32(BusiLastRank) - Convert.ToInt32(BusiRank)).ToString() : string.Empty;
            string underRank = string.Empty;
            int underRankCount = 0;

            // The table has two header rows plus a summary row, then one row per dimension.
            int tableRow = row_dim.Length + 3;
            int tableCol = 5;
            string[,] strArrayIndexDetailTable1 = null;
            strArrayIndexDetailTable1 = new string[tableRow, tableCol];

            strArrayIndexDetailTable1[0, 0] = "四轮驱动";
            strArrayIndexDetailTable1[0, 1] = "维度";
            strArrayIndexDetailTable1[0, 2] = province + BusiName + "各维度全国排名情况";
            strArrayIndexDetailTable1[0, 3] = "";
            strArrayIndexDetailTable1[0, 4] = "";
            strArrayIndexDetailTable1[1, 0] = "";
            strArrayIndexDetailTable1[1, 1] = "";
            strArrayIndexDetailTable1[1, 2] = "总部数据本期排名";
            strArrayIndexDetailTable1[1, 3] = "总部+省报数据本期排名";
            strArrayIndexDetailTable1[1, 4] = "";
            strArrayIndexDetailTable1[2, 0] = BusiName;
            strArrayIndexDetailTable1[2, 1] = "汇总";
            var rankNum_cur = Convert.ToInt32(BusiRank);
            var rank_cur = Rank_Disc(rankNum_cur);
            bool ifJtBusi = dataOriginType == 1;
            if (type == 2)
            {
                if (BusiName == "新业务")
                {
                    strArrayIndexDetailTable1[2, 2] = "-";
                }
                else
                {
                    strArrayIndexDetailTable1[2, 2] = ifJtBusi ? "" : BusiRank;
                }
                strArrayIndexDetailTable1[2, 3] = ifJtBusi ? BusiRank : "";
                strArrayIndexDetailTable1[2, 4] = BusiRank;
            }
            else
            {
                if (BusiName == "新业务")
                {
                    strArrayIndexDetailTable1[2, 2] = "-";
                }
                else
                {
                    strArrayIndexDetailTable1[2, 2] = ifJtBusi ? "" : rank_cur;
                }
                strArrayIndexDetailTable1[2, 3] = ifJtBusi ? rank_cur : "";
                strArrayIndexDetailTable1[2, 4] = BusiRank;
            }
            for (int i = 0; i < row_dim.Length; i++)
            {
                strArrayIndexDetailTable1[i + 3, 0] = "";
                // DimName is expected to have the form "X-Y", and only the part after the first
                // '-' is shown. A name without '-' throws here.
                strArrayIndexDetailTable1[i + 3, 1] = row_dim[i]["DimName"].ToString().Split('-')[1];
                var dimRank = Convert.ToInt32(row_dim[i]["RANK"].ToString());
                // Dimensions ranked 20th or lower are listed as short boards. B07D05 is excluded
                // from that list when dataOriginType is 1.
                if (dimRank >= 20 && !(ifJtBusi && ("B07D05".Equals(row_dim[i]["SDimID"].ToString()))))
                {
                    underRank += strArrayIndexDetailTable1[i + 3, 1] + "、";
                    underRankCount++;
                }
                var rank_disc_cur = Rank_Disc(dimRank);
                if (row_dim[i]["LASTRANK"].ToString() != string.Empty)
                {
                    int lastRank = Convert.ToInt32(row_dim[i]["LASTRANK"].ToString());
                    var rank_disc_pers = row_dim[i]["LASTRANK"].ToString();
                    var rank_disc_last = Rank_Disc(lastRank);
                    Rank_Change(dimRank, lastRank);
                    string rank_abs = Convert.ToString(Math.Abs(lastRank - dimRank));
                }
                if (type == 2)
                {
                    // These dimensions, and every dimension of "新业务", have no headquarters-only
                    // rank and show "-". B07D05 shows "-" in both rank columns.
                    if ((BusiName == "新业务") || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString()
                        || "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() || "B07D02" == row_dim[i]["SDimID"].ToString()
                        || "B07D03" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString()
                        || "B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        strArrayIndexDetailTable1[i + 3, 2] = "-";
                    }
                    else
                    {
                        strArrayIndexDetailTable1[i + 3, 2] = ifJtBusi ? "" : row_dim[i]["RANK"].ToString();
                    }
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        strArrayIndexDetailTable1[i + 3, 3] = "-";
                    }
                    else
                    {
                        strArrayIndexDetailTable1[i + 3, 3] = ifJtBusi ? row_dim[i]["RANK"].ToString() : "";
                    }
                    strArrayIndexDetailTable1[i + 3, 4] = row_dim[i]["RANK"].ToString();
                }
                else
                {
                    if ((BusiName == "新业务") || "B05D04" == row_dim[i]["SDimID"].ToString() || "B05D09" == row_dim[i]["SDimID"].ToString()
                                  || "B06D07" == row_dim[i]["SDimID"].ToString() || "B06D10" == row_dim[i]["SDimID"].ToString() || "B07D02" == row_dim[i]["SDimID"].ToString()
                                  || "B07D03" == row_dim[i]["SDimID"].ToString() || "B07D05" == row_dim[i]["SDimID"].ToString() || "B07D08" == row_dim[i]["SDimID"].ToString()
                                   || "B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        strArrayIndexDetailTable1[i + 3, 2] = "-";
                    }
                    else
                    {
                        strArrayIndexDetailTable1[i + 3, 2] = ifJtBusi ? "" : rank_disc_cur;
                    }
                    if ("B07D05" == row_dim[i]["SDimID"].ToString())
                    {
                        strArrayIndexDetailTable1[i + 3, 3] = "-";
                    }
                    else
                    {
                        strArrayIndexDetailTable1[i + 3, 3] = ifJtBusi ? rank_disc_cur : ""; 
                    }
                    strArrayIndexDetailTable1[i + 3, 4] = row_dim[i]["RANK"].ToString();
                }
            }
            if (BusiName == "新业务")
            {//新业务特殊处理
                oneProvinceWord.ExportTxt(year + "年第" + quarter + "期新业务数据暂缺。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                             ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold,
                             ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else if (underRankCount != 0)
            {//维度排名低于20名
                oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期" + BusiName + province + "排名" + (type == 2 ? BusiRank : rank_cur) + "，其中，",
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                underRank = DeleteLastCharacter(underRank);
                oneProvinceWord.ExportTxtWithoutChangeline(underRank,
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                oneProvinceWord.ExportTxt(underRankCount + "维度为相对短板，排名靠后。",
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else
            {
                oneProvinceWord.ExportTxt(year + "年第" + quarter + "期" + BusiName + province + "排名" + (type == 2 ? BusiRank : rank_cur) + "。",
                              ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                              ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

            oneProvinceWord.ExportBusiDimisionTable1(strArrayIndexDetailTable1, ParagraphLevelFontStyle.Font,
                      12, tableRow, tableCol, ifJtBusi, type);//引入省报数据    
        }
        private void GenerateFeedbackExcel(List<string> lTotalLessInd,
                                           List<string> lDimRankOverLimt,
                                           List<string> lBusiRankOverLimt,
                                           List<string> lDimRankDown,
                                           List<string> lBusiRankDown,
                                           string province, string filename)
        {
            int rowCount_Header = 2;
            int colCount_Header = 5;
            string[,] strArrayIndexDetailTable1 = new string[rowCount_Header, colCount_Header];
            strArrayIndexDetailTable1[0, 0] = "第" + quarter + "期各省网络与业务质量评估反馈情况";
            strArrayIndexDetailTable1[1, 0] = "省份";
            strArrayIndexDetailTable1[1, 1] = "问题点";
            strArrayIndexDetailTable1[1, 2] = "问题分类";
            strArrayIndexDetailTable1[1, 3] = "问题分析";
            strArrayIndexDetailTable1[1, 4] = "整改措施";

            var anylesis = "";
            excelTool = new QExcelHelper(excelTempPath + filename);
            excelTool.OpenExcelForFeedback();
            excelTool.setExcelHeader(strArrayIndexDetailTable1, rowCount_Header, colCount_Header);

            int rowCount = 2;

            if (lTotalLessInd.Count > 0)
            {
                var issue_point = "";
                foreach (var issue_ind in lTotalLessInd)
                {
                    rowCount++;
                    excelTool.setCellValue(province, rowCount, 1);
                    issue_point = issue_ind;
                    excelTool.setCellValue(issue_point, rowCount, 2);
                    excelTool.setCellValue("质量短板指标", rowCount, 3);
                    anylesis += issue_ind + "，";
                }

                anylesis = DeleteLastCharacter(anylesis);
            }

            #region

            anylesis = "";
            if (lDimRankOverLimt.Count > 0)
            {
                var issue_point = "";
                foreach (var issue_ind in lDimRankOverLimt)
                {
                    rowCount++;
                    excelTool.setCellValue(province, rowCount, 1);
                    issue_point = issue_ind;
                    excelTool.setCellValue(issue_point, rowCount, 2);
                    excelTool.setCellValue("质量短板维度", rowCount, 3);
                    anylesis += issue_ind + "，";
                }

                anylesis = DeleteLastCharacter(anylesis);
            }

            anylesis = "";
            if (lBusiRankOverLimt.Count > 0)
            {
                var issue_point = "";
                foreach (var issue_ind in lBusiRankOverLimt)
                {
                    rowCount++;
                    excelTool.setCellValue(province, rowCount, 1);
                    issue_point = issue_ind;
                    excelTool.setCellValue(issue_point, rowCount, 2);
                    excelTool.setCellValue("质量短板业务", rowCount, 3);
                    anylesis += issue_ind + "，";
                }

                anylesis = DeleteLastCharacter(anylesis);
            }

            anylesis = "";
            if (lDimRankDown.Count > 0)
            {
                var issue_point = "";
                foreach (var issue_ind in lDimRankDown)
                {
                    rowCount++;
                    excelTool.setCellValue(province, rowCount, 1);
                    issue_point = issue_ind;
                    excelTool.setCellValue(issue_point, rowCount, 2);
                    excelTool.setCellValue("质量劣化维度", rowCount, 3);
                    anylesis += issue_ind + "，";
                }

                anylesis = DeleteLastCharacter(anylesis);
            }

            anylesis = "";
            if (lBusiRankDown.Count > 0)
            {
                var issue_point = "";
                foreach (var issue_ind in lBusiRankDown)
                {
                    rowCount++;
                    excelTool.setCellValue(province, rowCount, 1);
                    issue_point = issue_ind;
                    excelTool.setCellValue(issue_point, rowCount, 2);
                    excelTool.setCellValue("质量劣化业务", rowCount, 3);
                    anylesis += issue_ind + "，";
                }

                anylesis = DeleteLastCharacter(anylesis);
            }
            #endregion      
            excelTool.SetExcelStyleForFeedback(rowCount, colCount_Header);
            excelTool.SaveAndCloseExcel();
        }

        //处理各方面问题明细(半角分号)
        public string deviateDetailHandle(string strDetail)
        {
            string strDis = "";
            // The last character is dropped first, so an empty string throws. Any whitespace run
            // then becomes a ';' separator. For example, "a,b c," becomes two items: "a，b" and
            // "c".
            strDis = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            strDis = Regex.Replace(strDis, @"\s{1,}", ";");//替换多余的空格为一个分号;
            string[] strDisArray = strDis.Split(';');
            strDis = "";
            for (int i = 0; i < strDisArray.Length; i++)
            {
                string s = strDisArray[i];
                s = s.Replace(",", "，");
                s += "，两季指标变化存在背离。";
                strDis += s;
            }
            return strDis;
        }

        //从详情项中导出特定的格式变化的数据，一般为轮子
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            List<string[]> list = new List<string[]>();
            string strDis = "";
            strDis = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            strDis = Regex.Replace(strDis, @"\s{1,}", ";");//替换多余的空格为一个分号;
            string[] strDisArray = strDis.Split(';');
            for (int i = 0; i < strDisArray.Length; i++)
            {
                string[] temp = new string[2];
                string s = strDisArray[i];
                // "改善" and "劣化" are replaced by markers so the text can be split on them. Each
                // item needs a comma, or strArray[1] throws.
                s = s.Replace("，", ",").Replace("改善", "@").Replace("劣化", "#");
                string[] strArray = s.Split(',');
                string name = strArray[0].Split('@')[0];
                string chg = strArray[1].Split('#')[0];
                temp[0] = name;
                temp[1] = chg;
                list.Add(temp);
            }
            return list;
        }


        private string ConvertToInt(string origData)
        {
            if (!string.IsNullOrEmpty(origData))
            {
                return Convert.ToInt32(Convert.ToDouble(origData)).ToString();
            }
            return "";
        }

        private string HandleDecimal(string origData)
        {
            try
            {
                double dData = Convert.ToDouble(origData);
                // Any value whose magnitude is below 1e-7 is shown as "0". Negative values keep
                // their sign and go through the Math.Abs branches below.
                bool isNearlyZero = Math.Abs(dData) < 1e-7;
                if (isNearlyZero)
                {
                    return "0";
                }
                string returnData = string.Empty;
                double tempData = Math.Abs(dData);

                if (tempData == Convert.ToDouble(100) || tempData == Convert.ToDouble(0))
                {
                    returnData = Math.Round((decimal)dData, 0, MidpointRounding.AwayFromZero).ToString();
                }
                else if (tempData < 0.005 || (tempData > 99.995 && tempData < 100))
                {
                    returnData = Math.Round((decimal)dData, 4, MidpointRounding.AwayFromZero).ToString();
                }
                else
                {
                    // Other values are rounded half away from zero to two decimals, and a whole
                    // result drops its decimals. For example, 12.004 becomes "12" and 12.345
                    // becomes "12.35".
                    double dDataDigit2 = Convert.ToDouble(Math.Round((decimal)dData, 2, MidpointRounding.AwayFromZero).ToString());
                    if (dDataDigit2 == Convert.ToDouble(Convert.ToInt32(dDataDigit2)))
                    {
                        returnData = Convert.ToInt32(dDataDigit2).ToString();
                    }
                    else
                    {
                        returnData = dDataDigit2.ToString();
                    }
                }
                return returnData;
            }
            catch (Exception)
            {
                return origData;
            }
        }

        /**
         * 得到四方面的描述函数
         * <param name="scoreRows">按分值排序的各方面名称及分值</param>
         * <param name="province">省份</param>
         * <returns>返回得到的字符串</returns>
         */
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            int rowCount = scoreRows.Length;
            string prefixDesc = string.Empty;
            List<string> scorerow = new List<string>();
            List<string> wrostrow = new List<string>();
            scorerow.Add(scoreRows[0][0].ToString());
            wrostrow.Add(scoreRows[rowCount - 1][0].ToString());
            double scorescore_tmp = Convert.ToDouble(scoreRows[0][1].ToString());
            double wrostscore_tmp = Convert.ToDouble(scoreRows[rowCount - 1][1].ToString());
            // When the highest and lowest scores are equal, every aspect has the same score and
            // all are listed together. scoreRows must be sorted by score descending and must not
            // be empty.
            if (scorescore_tmp == wrostscore_tmp)
            {
                string tempstring = string.Empty;
                foreach (DataRow rowtemp in scoreRows)
                {
                    tempstring = tempstring + rowtemp[0].ToString() + "、";
                }
                tempstring = DeleteLastCharacter(tempstring);
                prefixDesc = tempstring + NumericToChinese1(rowCount) + "方面指数均为" + scorescore_tmp.ToString() + "分，";
            }
            //少于三个直接添加
            else if (rowCount < 3)
            {
                prefixDesc = scoreRows[0][0].ToString() + "方面指数最高" + scorescore_tmp.ToString() + "分，"
                            + scoreRows[1][0].ToString() + "方面指数最低" + wrostscore_tmp.ToString() + "分，";
            }
            else if (rowCount >= 3)
            {
                prefixDesc = scorerow[0] + "、";
                string wrostprefixDesc = wrostrow[0] + "、";
                // Middle rows that tie the highest or the lowest score join that group. For
                // example, scores 90, 90, 80 give two at the top and one at the bottom.
                for (int i = 1; i < rowCount - 1; i++)
                {
                    double tempscore = Convert.ToDouble(scoreRows[i][1].ToString());
                    if (scorescore_tmp == tempscore)
                    {
                        scorerow.Add(scoreRows[i][0].ToString());
                        prefixDesc = prefixDesc + scoreRows[i][0].ToString() + "、";
                    }
                    if (wrostscore_tmp == tempscore)
                    {
                        wrostrow.Add(scoreRows[i][0].ToString());
                        wrostprefixDesc = wrostprefixDesc + scoreRows[i][0].ToString() + "、";
                    }
                }
                prefixDesc = DeleteLastCharacter(prefixDesc);
                prefixDesc = prefixDesc + NumericToChinese1(scorerow.Count) + "方面指数最高" + scorescore_tmp + "分，";
                wrostprefixDesc = DeleteLastCharacter(wrostprefixDesc);
                prefixDesc = prefixDesc + wrostprefixDesc + NumericToChinese1(wrostrow.Count) + "方面指数最低" + wrostscore_tmp + "分，";
            }
            prefixDesc = prefixDesc + province + NumericToChinese(rowCount) + "方面及综合指数情况如下：";
            return prefixDesc;
        }

        /**
         * 3.生成全网word文档
         * @param province:省份
         * @param type:1:相对；2:绝对
         * @return
         */
        private void ExportWord_Country(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            #region 创建Word文档
            BaseService baseService = new BaseService();
            WordHelper oneProvinceWord = null;
            try
            {
                string filename = year + "年网络与业务质量季度报告-全国册.docx";
                string filepath = wordOutPath + "\\" + filename;
                // The chart document is written under a different name from filename. filepath is
                // not used.
                oneProvinceWord = new WordHelper(wordOutPath + "\\" + year + "年网络与业务质量季度报告-柱状图及汇总表格.docx");
                oneProvinceWord.buildWordFile();

                String firstPage = " 中国移动通信网络与业务质量季度报告-全国册-第" + quarter + "期\n";
                string strsql = baseService.getSQL("totalLessIndNumAndName", rid, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5],
                        lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107);
                DataTable failedStandardTable = baseService.GetResult(strsql);

                var failedStandardRowCount = failedStandardTable.Rows.Count + 1;      //插入了表头
                var failedStandardColCount = 3;
                string[,] strArrayIndexDetailTable1 = new string[failedStandardRowCount, failedStandardColCount];
                strArrayIndexDetailTable1[0, 0] = "省份";
                strArrayIndexDetailTable1[0, 1] = "未达到基准值指标个数";
                strArrayIndexDetailTable1[0, 2] = "未达到基准值指标名称";
                for (int i = 0; i < failedStandardTable.Rows.Count; i++)
                {
                    strArrayIndexDetailTable1[i + 1, 0] = failedStandardTable.Rows[i]["CITY_NO"].ToString();
                    strArrayIndexDetailTable1[i + 1, 1] = failedStandardTable.Rows[i]["num"].ToString();
                    strArrayIndexDetailTable1[i + 1, 2] = failedStandardTable.Rows[i]["Indicatorname_noneunit"].ToString();
                }

                oneProvinceWord.ExportCountryPartOneTable8(strArrayIndexDetailTable1, ParagraphLevelFontStyle.Font, 10.5f, failedStandardRowCount, failedStandardColCount);

                DataTable table_score = baseService.GetResult(baseService.getSQL("Select_Busi_DimNum", rid));
                foreach (DataRow row in table_score.Rows)
                {
                    string SDimId = row["SDimID"].ToString();
                    oneProvinceWord.insertBookMark("pillar_country" + SDimId);
                    oneProvinceWord.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // Saving after each bookmark keeps the placeholders in the file before Excel
                    // charts are inserted into them.
                    oneProvinceWord.SaveWithoutClose();
                }

                #region 增加柱状图
                excelTool = new QExcelHelper(radarPath);
                excelTool.OpenRadarExcel();

                foreach (DataRow row in table_score.Rows)
                {
                    string SDimId = row["SDimID"].ToString();
                    string SDimName = row["DimName"].ToString();
                    DataTable tb_temp = baseService.GetResult(baseService.getSQL("Select_Busi_DimScoreOfPro", rid, SDimId));
                    DataRow[] queryResult = tb_temp.Select();
                    if (queryResult.Length != 0)
                    {
                        oneProvinceWord.insertXlChart(excelTool.getChart_ForCountry(queryResult, "qualityAnalysis", "图表 1"), "pillar_country" + SDimId);
                    }
                }

                excelTool.CloseExcel();
                #endregion

                oneProvinceWord.SaveAndClose();
                FileLog.WriteLog("QuarterReport wjTest：结束");
            }
            catch (Exception e)
            {
                FileLog.WriteLog("Exception：" + province + e.Message.ToString());
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                {
                    oneProvinceWord.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }

                if (!isAll)
                {
                    throw e;
                }

                string fileName = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string msg = province + "生成失败, 发生异常：" + e.Message.ToString();
                writeToTxt(msg, fileName);
            }
            #endregion
        }
        //总轮子指标数据的排名上升、下滑详情及每轮的维度详情,   upFlag=true:排名上升；upFlag=false:排名下降
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, bool upFlag, string rid)
        {
            BaseService baseService = new BaseService();
            string desc_rankOrder = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string up_or_down = upFlag ? "上升" : "下降";
            string up_or_down1 = upFlag ? "提升" : "下降";
            string up_or_down2 = upFlag ? "改善" : "劣化";
            oneProvinceWord.ExportTxtWithoutChangeline(desc_rankOrder,
                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            // With the limit passed as a string, 5 gives "LAST_RANK - RANK -5 > 0", meaning an
            // improvement of more than 5 places. The rows are ordered so that equal changes sit
            // next to each other for grouping.
            DataRow[] rows = upFlag ? tb_rankChange.Select("LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC") :
                tb_rankChange.Select("RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC");
            if (rows.Length > 0)
            {
                desc_rankOrder = "";
                int preOrderChange = Convert.ToInt32(rows[0]["orderChange"].ToString().Replace("-", ""));
                // Consecutive provinces with the same change are joined with "、" and share one
                // phrase. For example, changes 8, 8, 6 give "A、B上升8名，C上升6名，".
                for (int index = 1; index < rows.Length; index++)
                {
                    int curOrderChange = Convert.ToInt32(rows[index]["orderChange"].ToString().Replace("-", ""));
                    if (preOrderChange != curOrderChange)
                    {
                        desc_rankOrder += rows[index - 1]["CITY_NO"].ToString() + up_or_down + preOrderChange + "名，";
                        preOrderChange = curOrderChange;
                    }
                    else//比较到城市最后一行还没有域的时候
                    {
                        desc_rankOrder += rows[index - 1]["CITY_NO"].ToString() + "、";
                        if (index == rows.Length - 1)//最后一个城市的时候，预先没有+，统一处理为最后处理
                        {
                            desc_rankOrder += rows[index]["CITY_NO"].ToString() + up_or_down + preOrderChange + "名，";
                        }
                    }
                }
                //最后一个城市单独成组时补充
                if (rows.Length == 1 || Convert.ToInt32(rows[rows.Length - 2]["orderChange"].ToString().Replace("-", "")) != preOrderChange)
                {
                    desc_rankOrder += rows[rows.Length - 1]["CITY_NO"].ToString() + up_or_down + preOrderChange + "名，";
                }
            }
            desc_rankOrder = DeleteLastCharacter(desc_rankOrder) + "。";
            oneProvinceWord.ExportTxt(desc_rankOrder,
                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            for (int index = 0; index < rows.Length; index++)//统一对于每个城市开始构建字符串,从rows中筛选出满足条件的
            {
                string city = rows[index]["CITY_NO"].ToString();
                string condition = "CITY_NO = '" + city + "'";
                // BeforeFifthChnStr must have an entry for every listed province.
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[index] + city,
                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                string paragraph = "本季度综合排名第" + rows[index]["RANK"].ToString() + "，相比上季度第" + rows[index]["LAST_RANK"].ToString() + "，" + up_or_down1 + rows[index]["orderChange"].ToString().Replace("-", "") + "名。";
                DataRow[] dimRows = upFlag ? worserOrBetterDimTb.Select(condition + " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC")//有些维度上升、下降超过5名的
                    : worserOrBetterDimTb.Select(condition + " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");//有些维度上升、下降超过5名的
                string dimString = "";
                string dimChange = "";
                foreach (DataRow row in dimRows)
                {
                    dimString = dimString + row["DimName"].ToString() + "、";
                    dimChange = dimChange + row["rankChange"].ToString() + "、";
                }
                dimString = DeleteLastCharacter(dimString); dimChange = DeleteLastCharacter(dimChange).Replace("-", "");
                paragraph += dimString + up_or_down1 + "较多，排名" + (dimRows.Length > 1 ? "分别" : "") + up_or_down1 + dimChange + "名。";
                oneProvinceWord.ExportTxt(paragraph, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                //遍历维度,获得变差或变好的指标
                foreach (DataRow r in dimRows)//开始遍历各个维度
                {
                    string dim = r["SDimID"].ToString();
                    string sql1 = baseService.getSQL("worserInds", rid, city, dim, specialFilterOfInd107);
                    string sql2 = baseService.getSQL("betterInds", rid, city, dim, specialFilterOfInd107);
                    DataTable resultTb = upFlag ? baseService.GetResult(sql2) : baseService.GetResult(sql1);
                    if (resultTb.Rows.Count > 0)
                    {
                        paragraph = r["DimName"].ToString() + "评分排名第" + r["RANK"].ToString() + "。";
                        foreach (DataRow row in resultTb.Rows)
                        {
                            String SDIName = row["SDIName"].ToString();
                            String unit = "";
                            String indName = row["Indicatorname_noneunit"].ToString();
                            String score = HandleDecimal(row["IData"].ToString());
                            String scoreLast = HandleDecimal(row["LAST_SCORE"].ToString());
                            unit = GetUnit(SDIName, indName).Replace("(", "").Replace(")", "");
                            paragraph += indName + score + unit + "，排名第" + row["RANK"].ToString()
                            + (scoreLast != "" ? "，相比上期" + scoreLast + unit + up_or_down2 + CHANGE_MARGIN1(SDIName, Convert.ToDouble(score), Convert.ToDouble(scoreLast), unit) + "；" : "；");
                        }
                        paragraph = DeleteLastCharacter(paragraph) + "。";
                        oneProvinceWord.ExportTxt(paragraph, ParagraphLevelFontStyle.Color,
                            ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold,
                            ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }//end遍历维度
                oneProvinceWord.ExportTxt("\n",
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }

        public string GetUnit(string unitName, string noUnitName)
        {
            return unitName.Replace(noUnitName, "");
        }


        #region 变化点判定及描述

        #region 单个指标变化情况判定

        private string CHANGE_MARGIN(string sdiName, double score, double lasT_SCORE)
        {
            string changeMargin = "";

            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                var temp = Math.Round((decimal)(Math.Abs(score - lasT_SCORE)), 2, MidpointRounding.AwayFromZero);
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    changeMargin = temp.ToString();
                }
                else
                {
                    changeMargin = temp.ToString() + "pp";
                }
            }
            else
            {
                if (lasT_SCORE != 0)
                {
                    // A relative change is shown as a percentage. For example, 110 against 100
                    // gives "10%".
                    var temp = Math.Round((decimal)(Math.Abs(score / lasT_SCORE - 1) * 100), 2, MidpointRounding.AwayFromZero);
                    changeMargin = temp.ToString() + "%";
                }
                else
                {
                    changeMargin = Math.Round((decimal)(Math.Abs(score - lasT_SCORE)), 2, MidpointRounding.AwayFromZero).ToString() + "%";
                }
            }
            return changeMargin;
        }

        #endregion

        #region 指标排名变化描述
        private string FourField(DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder topDesc = new StringBuilder();
            StringBuilder rankDesc = new StringBuilder();
            StringBuilder indDesc = new StringBuilder();
            BaseService baseService = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace("NEI", "");
            for (int i = 0; i < row.Length; i++)
            {
                if ((!String.IsNullOrEmpty(row[i]["RANK"].ToString())) && (!String.IsNullOrEmpty(row[i]["LASTRANK"].ToString())))
                {
                    int dif = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (dif > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        rankDesc.Append(row[i]["DimName"].ToString().Split('-')[1]).Append("维度，相比上季度排名下降").Append(Convert.ToString(dif)).Append("名；");
                    }
                }
            }
            if (rankDesc.Length != 0)
            {
                rankDesc.Remove(rankDesc.Length - 1, 1);
                rankDesc.Append("。");
            }
            bool indFlag = false;
            for (int i = 0; i < row.Length; i++)
            {
                var dimName1 = row[i]["DimName"].ToString().Split('-')[1];
                DataTable tb_indRankBed = null;
                string indRankBed_condition = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString())
                                                + "'AND T1.RANK >=" + Convert.ToInt32(qrPart1.IndRanklimit) + " ORDER BY T1.RANK ";
                tb_indRankBed = baseService.GetDataTableToIDWhere("IndRankBed", indRankBed_condition);
                // Up to three names are listed in full. More than three are cut to the first three
                // followed by "等". Exactly three matches the first branch.
                if (tb_indRankBed.Rows.Count > 0 && tb_indRankBed.Rows.Count <= 3)
                {
                    indDesc.Append(dimName1).Append("维度中，");
                    for (int j = 0; j < tb_indRankBed.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(tb_indRankBed.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    indFlag = true;
                }
                else if (tb_indRankBed.Rows.Count >= 3)
                {
                    indDesc.Append(dimName1).Append("维度中，");
                    indDesc.Append(tb_indRankBed.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankBed.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankBed.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    indFlag = true;
                }
                DataTable tb_indRankWorse = null;
                string indRankWorse_condition = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString())
                                             + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= " + Convert.ToInt32(qrPart1.IndRankWorselimit) + " ORDER BY T1.RANK - T2.RANK DESC";
                tb_indRankWorse = baseService.GetDataTableToIDWhere("IndRankWorse", indRankWorse_condition);
                if (tb_indRankBed.Rows.Count == 0 && tb_indRankWorse.Rows.Count > 0)
                {
                    indDesc.Append(dimName1).Append("维度中，");
                }
                if (tb_indRankWorse.Rows.Count > 0 && tb_indRankWorse.Rows.Count <= 3)
                {
                    for (int j = 0; j < tb_indRankWorse.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(tb_indRankWorse.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    indFlag = true;
                }
                else if (tb_indRankWorse.Rows.Count >= 3)
                {
                    indDesc.Append(tb_indRankWorse.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankWorse.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankWorse.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    indFlag = true;
                }
                DataTable failedStandardTable = baseService.GetResult(baseService.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5],
                        lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));
                if (tb_indRankBed.Rows.Count == 0 && tb_indRankWorse.Rows.Count == 0 && failedStandardTable.Rows.Count > 0)
                {
                    indDesc.Append(dimName1).Append("维度中，");
                }
                if (failedStandardTable.Rows.Count >0 && failedStandardTable.Rows.Count <= 3)
                {
                    for (int j = 0; j < failedStandardTable.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(failedStandardTable.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("未达到基准值，");
                    indFlag = true;
                }
                else if (failedStandardTable.Rows.Count >= 3)
                {
                    indDesc.Append(failedStandardTable.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(failedStandardTable.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(failedStandardTable.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等未达到基准值，");
                    indFlag = true;
                }

                if (indFlag)
                {
                    indDesc.Remove(indDesc.Length - 1, 1);
                    indDesc.Append("；");
                }
            }
            if (indDesc.Length > 0)
            {
                indDesc.Remove(indDesc.Length - 1, 1);
                indDesc.Append("。");
            }
            if (rankDesc.Length == 0 && indDesc.Length == 0)
            {
                topDesc = topDesc.Append(busiName + "，").Append("无排名下降明显的维度和指标。");
            }
            else
            {
                topDesc = topDesc.Append((row[0]["BusinessName"].ToString().Replace("NEI", ""))+ "，").Append(rankDesc).Append(indDesc);
            }
            return topDesc.ToString();
        }

        private void FourField1(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder topDesc = new StringBuilder();
            StringBuilder rankDesc = new StringBuilder();
            StringBuilder indDesc = new StringBuilder();
            BaseService baseService = new BaseService();
            string busiName = row[0]["BusinessName"].ToString().Replace("NEI", "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            bool ifDimRankOver = false;
            for (int i = 0; i < row.Length; i++)
            {
                if ((!String.IsNullOrEmpty(row[i]["RANK"].ToString())) && (!String.IsNullOrEmpty(row[i]["LASTRANK"].ToString())))
                {
                    int dif = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                    if (dif > Convert.ToInt32(qrPart1.DimRankWorselimit))
                    {
                        ifDimRankOver = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(row[i]["DimName"].ToString().Split('-')[1] + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt("相比上季度排名下降" + dif + "名；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                        ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
            }
            for (int i = 0; i < row.Length; i++)
            {
                var dimName1 = row[i]["DimName"].ToString().Split('-')[1];
                DataTable tb_indRankBed = null;
                // Only weighted indicators with a numeric IData are checked. This is in addition
                // to the non-empty NOP_NUMBER filter.
                string indRankBed_condition = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString())
                                                + "'AND T1.RANK >=" + Convert.ToInt32(qrPart1.IndRanklimit) + " ORDER BY T1.RANK ";
                tb_indRankBed = baseService.GetDataTableToIDWhere("IndRankBed", indRankBed_condition);
                if (tb_indRankBed.Rows.Count > 0 && tb_indRankBed.Rows.Count <= 3)
                {
                    for (int j = 0; j < tb_indRankBed.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(tb_indRankBed.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    ifDimRankOver = true;
                }
                else if (tb_indRankBed.Rows.Count >= 3)
                {
                    indDesc.Append(tb_indRankBed.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankBed.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankBed.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    ifDimRankOver = true;
                }
                DataTable tb_indRankWorse = null;
                string indRankWorse_condition = "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString())
                                         + "' AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= " + Convert.ToInt32(qrPart1.IndRankWorselimit) + " ORDER BY T1.RANK - T2.RANK DESC";
                tb_indRankWorse = baseService.GetDataTableToIDWhere("IndRankWorse", indRankWorse_condition);
                if (tb_indRankWorse.Rows.Count > 0 && tb_indRankWorse.Rows.Count <= 3)
                {
                    for (int j = 0; j < tb_indRankWorse.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(tb_indRankWorse.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    ifDimRankOver = true;
                }
                else if (tb_indRankWorse.Rows.Count >= 3)
                {
                    indDesc.Append(tb_indRankWorse.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankWorse.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(tb_indRankWorse.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    ifDimRankOver = true;
                }
                DataTable failedStandardTable = baseService.GetResult(baseService.getSQL("NotIndStandard", rid, province, row[i]["SDimID"].ToString(), lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5],
                        lSatiSDIIds[6], lSatiSDIIds[7], specialFilterOfInd107));

                if (failedStandardTable.Rows.Count > 0 && failedStandardTable.Rows.Count <= 3)
                {
                    for (int j = 0; j < failedStandardTable.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            indDesc.Append("、");
                        }
                        indDesc.Append(failedStandardTable.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    indDesc.Append("未达到基准值，");
                    ifDimRankOver = true;
                }
                else if (failedStandardTable.Rows.Count >= 3)
                {
                    indDesc.Append(failedStandardTable.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(failedStandardTable.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    indDesc.Append(failedStandardTable.Rows[2]["Indicatorname_noneunit"].ToString());
                    indDesc.Append("等未达到基准值，");
                    ifDimRankOver = true;
                }

                if (tb_indRankBed.Rows.Count != 0 || tb_indRankWorse.Rows.Count != 0 || failedStandardTable.Rows.Count != 0)
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(dimName1 + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // indDesc is only cleared when this dimension produced text, so nothing
                    // carries over from one dimension to the next.
                    indDesc.Remove(indDesc.Length - 1, 1);
                    indDesc.Append("；");
                    oneProvinceWord.ExportTxt(indDesc.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    indDesc.Clear();
                }
            }
            if (!ifDimRankOver)
            {
                oneProvinceWord.ExportTxt("无排名下降明显的维度和指标。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }
        #endregion

        #region 雷达图柱状图数据处理

        private DataTable MakeTableByForPillar()
        {
            DataTable tb = new DataTable("table");
            DataColumn dtc_data1 = new DataColumn("data1", System.Type.GetType("System.String"));
            tb.Columns.Add(dtc_data1);
            DataColumn dtc_data2 = new DataColumn("data2", System.Type.GetType("System.Double"));
            tb.Columns.Add(dtc_data2);
            DataColumn dtc_data3 = new DataColumn("data3", System.Type.GetType("System.String"));
            tb.Columns.Add(dtc_data3);
            return tb;
        }

        private DataTable MakeFourFieldPillar(DataRow[] row_dim, string totalScore)
        {
            DataTable tb = MakeTableByForPillar();

            DataRow row;
            // row_dim must be grouped by DimFieldName. Each change of name closes a group and
            // writes its average, so the same name appearing in two separate runs yields two rows.
            string currentFourFiled = row_dim[0]["DimFieldName"].ToString();
            int perFourField = 0;
            double totalFourScore = 0;
            object[] itemFourArraveg;
            for (int j = 0; j < row_dim.Length; j++)
            {
                if (currentFourFiled == row_dim[j]["DimFieldName"].ToString())
                {
                    perFourField++;
                    totalFourScore = totalFourScore + Convert.ToDouble(row_dim[j]["SCORE100"]);
                }
                else
                {
                    itemFourArraveg = new object[3];
                    var tempFourField = Convert.ToDouble(HandleDecimal((totalFourScore / perFourField).ToString()));
                    itemFourArraveg[0] = currentFourFiled;
                    itemFourArraveg[1] = tempFourField;
                    itemFourArraveg[2] = "";
                    row = tb.NewRow();
                    row.ItemArray = itemFourArraveg;
                    tb.Rows.Add(row);
                    perFourField = 1;
                    totalFourScore = Convert.ToDouble(row_dim[j]["SCORE100"]);
                    currentFourFiled = row_dim[j]["DimFieldName"].ToString();
                }

                // The last group is written here. A single-member group keeps its raw score
                // instead of going through HandleDecimal.
                if (j == row_dim.Length - 1)
                {
                    object[] itemArrave;
                    itemArrave = new object[3];
                    double tempFourField;
                    if (perFourField == 1)
                    {
                        itemArrave[0] = row_dim[j]["DimFieldName"].ToString();
                        itemArrave[1] = Convert.ToDouble(row_dim[j]["SCORE100"]);
                        itemArrave[2] = "";
                    }
                    else
                    {
                        tempFourField = Convert.ToDouble(HandleDecimal((totalFourScore / perFourField).ToString()));
                        itemArrave[0] = row_dim[j]["DimFieldName"].ToString();
                        itemArrave[1] = tempFourField;
                        itemArrave[2] = "";
                    }
                    row = tb.NewRow();
                    row.ItemArray = itemArrave;
                    tb.Rows.Add(row);
                }
            }
            object[] item_total = new object[3];
            item_total[0] = "综合指数";
            item_total[1] = Convert.ToDouble(HandleDecimal(totalScore));
            // The total row keeps the raw score string in data3 alongside the rounded number in
            // data2.
            item_total[2] = totalScore;
            DataRow row_total = tb.NewRow();
            row_total.ItemArray = item_total;
            tb.Rows.Add(row_total);
            return tb;
        }

        #endregion
        #endregion

    }
}
