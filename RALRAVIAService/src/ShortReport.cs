/*
 * Builds short per-province network quality reports from database results and a hand-filled Excel
 * sheet, and writes one Word document per province. GenerateShortReport is the entry point. It
 * pairs the given report id with its current or previous counterpart, rebuilds the summary rows
 * through InsertDataToDB and the detail rows through InsertShortIndToDB, and then calls ExportWord
 * for each city those rows name. ExportSRTpl and InsertExcelDataToDB are a separate pair: the
 * first writes an Excel sheet of indicators that miss their targets, and the second reads a filled
 * sheet back into the same summary table. All methods share the constructor's id lists, output
 * paths and paragraph font. Public methods return an error message string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using NPOI.HSSF.UserModel;

using Microsoft.Office.Interop.Word;
using System.Data;

using RALRAVIA.DataAccess;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    /// <summary>
    /// Holds the output settings and fixed indicator id lists that every report step reads. A new
    /// instance empties the output directory, so create it before exporting, not after.
    /// </summary>
    public class ShortReport
    {
        public QExcelHelper excelTool;
        /// <summary>
        /// Opened by ExportSRTpl. The finally blocks of ExportSRTpl and InsertDataToDB close its
        /// workbook if it is still open.
        /// </summary>
        public QNPOIHelper excelNPOITool;
        /// <summary>
        /// The constructor sets only DocFontStyle and ParagraphLevelFontStyle. Every Word write in
        /// this class takes its colour, font, underline and size from ParagraphLevelFontStyle.
        /// </summary>
        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;
        public System.Data.DataTable tablelist_All;
        public String excelPath = "";
        /// <summary>
        /// Output directory for the Word files, the exported template and the dated error log.
        /// ExportWord adds a backslash before its file name, but the template and error-log paths
        /// are appended directly, so a trailing separator decides where those two land.
        /// </summary>
        public String wordOutPath = "";
        /// <summary>
        /// File name under wordOutPath that ExportSRTpl saves the filled template to.
        /// </summary>
        public string exportTplName = "";
        /// <summary>
        /// Full path of the filled Excel sheet that InsertExcelDataToDB reads. Unlike
        /// exportTplName, it is used without wordOutPath in front.
        /// </summary>
        public string importTplName = "";
        public string externalDataPath = "";

        private const string specialSDIId = "B01D07I02300";
        /// <summary>
        /// These ten ids are copied into lSatiSDIIds in a fixed order and passed by position to the
        /// IndStandard query. Reordering the Add calls changes which query parameter each id fills.
        /// </summary>
        private const string OverLt4GNetSatiSDIId = "B05D05S007I00200";
        private const string OverDx4GNetSatiSDIId = "B05D05S007I00100";

        private const string OverLt4GNetSatiSDIId1 = "B05D05S007I00400";
        private const string OverDx4GNetSatiSDIId1 = "B05D05S007I00300";
        private const string OverLt4GNetSatiSDIId2 = "B05D05S007I00600";
        private const string OverDx4GNetSatiSDIId2 = "B05D05S007I00500";

        private const string OverLt4GNetSatiSDIId3 = "B06D05S033I00200";
        private const string OverDx4GNetSatiSDIId3 = "B06D05S033I00100";        

        private const string OverDx4GNetSatiSDIId4 = "B05D05S008I00100";
        private const string OverLt4GNetSatiSDIId4 = "B05D05S008I00200";

        private const string NetSatiSDIId = "B05D02S002I00200";
        private const string NetSatiSDIId1 = "B05D02S002I00300";
        private const string NetSatiSDIId2 = "B05D02S002I00400";
        private const string NetSatiSDIId3 = "B05D02S002I00400";        

        private List<string> lSatiSDIIds = new List<string>();
        private List<string> lSatiSDIIds1 = new List<string>();
        private List<string> lBusiOrder = new List<string>();

        /// <summary>
        /// Prefix removed from business names before they appear in report text or the indicator
        /// table, so each business is shown by its short name.
        /// </summary>
        private const string busiNamePrefix = "四轮十维-";

        /// <summary>
        /// Indicators in this group are judged against a target range rather than a single
        /// baseline. ExportSRTpl words their misses as "not in range", and IndStandard receives
        /// them as separate parameters.
        /// </summary>
        private const string QuJianFaSDIId0 = "B05D06S010I00500";
        private const string QuJianFaSDIId1 = "B05D06S018I00900";
        private const string QuJianFaSDIId2 = "B05D09S025I00100";
        private const string QuJianFaSDIId3 = "B06D09S038I00300";
        private const string QuJianFaSDIId4 = "B06D09S043I00100";

        /// <summary>
        /// Extra filter value passed to the IndStandard query alongside the id lists.
        /// </summary>
        private const string specialFilterOfInd107 = "0.00";

        /// <summary>
        /// Filled in the constructor from the QuJianFa constants. Membership in it decides which
        /// wording an indicator gets in ExportSRTpl.
        /// </summary>
        private List<string> lQuJianFaSDIIds = new List<string>();

        private string[] BimonthlyNameMapping = { "一", "二", "三", "四", "五", "六" };

        /// <summary>
        /// Stores the paths, clears the output directory, fills the id lists, and keeps the two
        /// font styles.
        /// </summary>
        public ShortReport(String wordOutPath, String exportTplName, String importTplName, fontStyle DocFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            this.wordOutPath = wordOutPath;
            this.exportTplName = exportTplName;
            this.importTplName = importTplName;
            // Runs before any output is produced, so files from an earlier run in wordOutPath are
            // gone as soon as a new instance exists.
            WordOutputUtil.ClearDirectory(wordOutPath);

            #region 常量在这里进行初始化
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

            // Fixed order of the four business ids. Both the Excel import and InsertDataToDB walk
            // it to fill the per-business column groups, which go B05 to B08 in that order.
            lBusiOrder.Add("B05");
            lBusiOrder.Add("B06");
            lBusiOrder.Add("B07");
            lBusiOrder.Add("B08");
            lQuJianFaSDIIds.Add(QuJianFaSDIId0);
            lQuJianFaSDIIds.Add(QuJianFaSDIId1);
            lQuJianFaSDIIds.Add(QuJianFaSDIId2);
            lQuJianFaSDIIds.Add(QuJianFaSDIId3);
            lQuJianFaSDIIds.Add(QuJianFaSDIId4);
            #endregion
            this.DocFontStyle = DocFontStyle;
            this.ParagraphLevelFontStyle = ParagraphLevelFontStyle;

            RALRAVIA.Utils.FileLog.WriteLog("ShortReport构造函数");
        }

        /// <summary>
        /// Writes a sheet with one row per province, listing for each business the indicators below
        /// baseline, out of range, or short of the challenge value. It opens the fixed template
        /// under the application's template folder and saves the result as wordOutPath plus
        /// exportTplName. It returns null on success and the exception message on failure.
        /// </summary>
        public string ExportSRTpl(string rid)
        {
            BaseService bs = new BaseService();
            try
            {
                string excelPath = AppDomain.CurrentDomain.BaseDirectory + "template\\简报外部人工数据表.xlsx";
                excelNPOITool = new QNPOIHelper(excelPath);
                excelNPOITool.OpenExcel();

                int globalRow = 1; //row=0&&col=0是表头

                int colNum = excelNPOITool.getColNum(0);

                string sheetName = "Sheet1";

                // Walks every province name of the enum in declaration order, skipping the
                // whole-network entry, and gives each province the next sheet row.
                foreach (string province in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
                {
                    if (province != "全网")
                    {
                        excelNPOITool.setWorksheetCellValue(sheetName, province, globalRow, 0);
                        // The column counter starts at 8 and is pre-incremented, so the first
                        // business writes its name to column 9 and its text to column 10. Each
                        // later business takes the next pair.
                        int busiCol = 8;
                        string sql = bs.getSQL("select_busi", rid, province);
                        System.Data.DataTable dt = bs.GetResult(sql);
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            string busiName = dr["BUSIName"].ToString();
                            string busiXh = dr["SBUSIID"].ToString();

                            System.Data.DataTable inds = bs.GetResult(bs.getSQL("lessStandardIndsInBusi", rid, province,busiXh));


                            string zpz = string.Empty;
                            string rjqj = string.Empty;
                            string yd = string.Empty;
                            // Splits the indicators below standard by id. Ids in lQuJianFaSDIIds
                            // go to the range text and all others to the baseline text. Each name
                            // is followed by "、", and the trailing one is cut off before the
                            // suffix is added. For example, "A、B、" becomes "A、B" followed by the
                            // baseline wording.
                            foreach (System.Data.DataRow dr1 in inds.Rows)
                            {
                                if (!lQuJianFaSDIIds.Contains(dr1["SDIId"].ToString()))
                                {
                                    zpz += dr1["Indicatorname_noneunit"].ToString() + "、";
                                }
                                else
                                {
                                    rjqj += dr1["Indicatorname_noneunit"].ToString() + "、";
                                }
                            }
                            if (zpz != "")
                            {
                                zpz = WordOutputUtil.DeleteLastCharacter(zpz) + "未达到基准值，";
                            }
                            if (rjqj != "")
                            {
                                rjqj = WordOutputUtil.DeleteLastCharacter(rjqj) + "不在达标区间，";
                            }

                            // Second query for indicators that miss the challenge value and also
                            // lead competitors by less than the baseline. They get their own
                            // sentence, appended after the baseline and range text.
                            System.Data.DataTable inds_yd = bs.GetResult(bs.getSQL("lessStandardIndsInBusi_yd", rid, province,busiXh));

                            foreach (System.Data.DataRow dr1 in inds_yd.Rows)
                            {
                                yd += dr1["Indicatorname_noneunit"].ToString() + "、";
                            }
                            if (yd != "")
                            {
                                yd = WordOutputUtil.DeleteLastCharacter(yd) + "未达到挑战值（优秀），且相比竞对领先度未达到基准值。";
                            }

                            // A business with no baseline misses writes nothing, even if it has
                            // range or challenge misses. Its two columns are still stepped over,
                            // so later businesses keep their positions. For example, if the first
                            // business is skipped, the second still writes to columns 11 and 12.
                            if (string.IsNullOrEmpty(zpz))
                            {
                                busiCol++;
                                busiCol++;
                                continue;
                            }    
                            excelNPOITool.setWorksheetCellValue(sheetName, busiName, globalRow, ++busiCol);                            
                            excelNPOITool.setWorksheetCellValue(sheetName, zpz+rjqj+yd, globalRow, ++busiCol);
                
                        }
                        globalRow++;
                    }
                    
                }
                excelNPOITool.SaveAsExcel(wordOutPath + exportTplName);
                
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Closes the workbook whether saving succeeded or threw. The null checks cover a
                // failure in the constructor or in OpenExcel.
                if (excelNPOITool != null)
                {
                    if (excelNPOITool.workbook != null)
                    {
                        excelNPOITool.CloseExcel();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 导入外部人工数据
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public string InsertExcelDataToDB(string rid)
        {
            BaseService bs = new BaseService();
            int successCount = 0; 
            try
            {
                // The delete comes before any reading, so a rerun for the same rid replaces its
                // rows rather than adding to them.
                bs.RunSQL(bs.getSQL("Delete_APP_ShortReport", rid));

                #region Excel数据保存到数据库
                string sql_value = string.Empty;
                string PROVINCEAVIL_B05RANK = string.Empty; //省内各网四个网都低
                string VAR3001 = string.Empty; //省内排名靠后的维度
                string PROVINCEAVIL_B05DIM = string.Empty;  //省内排名靠后的维度
                string PROVINCEAVIL_B05DIM1 = string.Empty;  //省内均靠后
                string PROVINCEAVIL_B05DIM2 = string.Empty;  //省内劣化超过5名
                string PROVINCEAVIL_B05DIM3 = string.Empty;  //劣化描述
                string PROVINCEAVIL_B06DIM = string.Empty;  //省内排名靠后的维度
                string PROVINCEAVIL_B06DIM1 = string.Empty;  //省内均靠后
                string PROVINCEAVIL_B06DIM2 = string.Empty;  //省内劣化超过5名
                string PROVINCEAVIL_B06DIM3 = string.Empty;  //劣化描述
                string PROVINCEAVIL_B07DIM = string.Empty;  //省内排名靠后的维度
                string PROVINCEAVIL_B07DIM1 = string.Empty;  //省内均靠后
                string PROVINCEAVIL_B07DIM2 = string.Empty;  //省内劣化超过5名
                string PROVINCEAVIL_B07DIM3 = string.Empty;  //劣化描述
                string PROVINCEAVIL_B08DIM = string.Empty;  //省内排名靠后的维度
                string PROVINCEAVIL_B08DIM1 = string.Empty;  //省内均靠后
                string PROVINCEAVIL_B08DIM2 = string.Empty;  //省内劣化超过5名
                string PROVINCEAVIL_B08DIM3 = string.Empty;  //劣化描述
                string var49 = string.Empty;
                string var50 = string.Empty;
                string var51 = string.Empty;
                string var52 = string.Empty;
                string var53 = string.Empty;
                string var54 = string.Empty;
                string var55 = string.Empty;
                string var56 = string.Empty;
                string var57 = string.Empty;
                string var58 = string.Empty;
                string var59 = string.Empty;
                string var60 = string.Empty;
                string var61 = string.Empty;
                string var62 = string.Empty;
                string var63 = string.Empty;
                string var64 = string.Empty;


                QNPOIHelper excelNPOITool = new QNPOIHelper(importTplName);
                excelNPOITool.OpenExcel();

                // The loop treats this value as the last row index. It runs from 1, below the
                // header row, through this value inclusive.
                int globalRow = excelNPOITool.getRowNum(0);

                int colNum = excelNPOITool.getColNum(0);

                string sheetName = "Sheet1";

                for (int i = 1; i <= globalRow; i++)
                {

                    // Column 0 holds the province. Rows with an empty cell there are skipped and
                    // not counted in successCount.
                    string city_no = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 0));
                    if(!string.IsNullOrEmpty(city_no))
                    {
                        
                        #region 分省数据
                        DataTable dt = null;
                        // Passes the ten satisfaction ids by list position, then the filter value
                        // and the five range ids. var56 becomes the number of rows returned, and
                        // stays empty when there are none.
                        string sql1 = bs.getSQL("IndStandard", rid, city_no, lSatiSDIIds[0], lSatiSDIIds[1],
										 lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5],
										 lSatiSDIIds[6], lSatiSDIIds[7], lSatiSDIIds[8], lSatiSDIIds[9],
                                         specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4);
                         dt = bs.GetResult(sql1);
                         if (dt != null && dt.Rows.Count != 0)
                         {
                             var56 = dt.Rows.Count.ToString();
                         }


                        //fn: 省内全维度是靠前还是靠后  fo:省内4轮是靠前还是靠后
                         DataTable fn = null, fo = null ,fp=null;

                         fn = bs.GetResult(bs.getSQL("Select_DimScore_ByRid", city_no, rid));
                         fo = bs.GetResult(bs.getSQL("Select_BusiScore_ByRid", city_no, rid));
                        fp = bs.GetResult(bs.getSQL("Select_Busi_DimScore_ByRid", city_no, rid));

                        // Here a rank above 20 counts as lagging. InsertDataToDB uses 26 for the
                        // same test. The '0000' row is the total row and is left out of both
                        // selections.
                        System.Data.DataRow[] drs = fn.Select(" SDimID<>'0000' AND RANK > '20'");
                        System.Data.DataRow[] drs1 = fo.Select(" SBUSIID<>'0000' AND RANK > '20'");

                        string drsName = "";

                        // When no business is lagging, the method names the lowest-scoring
                        // business instead, sorted by doubleScore ascending. It skips this when
                        // both the first and last rows have SCORE100 of exactly 100. For example,
                        // if scores are 100 and 100, nothing is named; if they are 92 and 100, the
                        // 92 business is named.
                        if (drs1.Length == 0)
                        { 
                             System.Data.DataRow[] drsScore = fo.Select("SBUSIID<>'0000'", "doubleScore ASC");

                             double score100 = 100.0;
                            
  
                             if (drsScore.Length != 0)
                             {
                                 if (( Convert.ToDouble( drsScore[0]["SCORE100"])!= score100) ||
                                    (Convert.ToDouble(drsScore[drsScore.Length - 1]["SCORE100"]) != score100))
                                 {
                                     PROVINCEAVIL_B05RANK = drsScore[0]["BUSIName"].ToString().Replace(busiNamePrefix, "");//报告中四轮均分最低的
                                 }
                             }
                        }
                        else
                        { 
                             // Joins the names of all lagging businesses with "、", minus the
                             // prefix, and drops the last separator.
                             for (int i2 = 0; i2 < drs1.Length; i2++)
                             {
                                 drsName += drs1[i2]["BUSIName"].ToString().Replace(busiNamePrefix, "")+"、";  
                             }
                             drsName = WordOutputUtil.DeleteLastCharacter(drsName);
                             PROVINCEAVIL_B05RANK = drsName;

                        }

                        string drsName1 = "";

                        // Same rule as for businesses, but over dimensions. It names every
                        // dimension ranked above 20, or else the lowest-scoring one, unless the
                        // scores at both ends equal 100.
                        if (drs.Length == 0)
                        { 
                            System.Data.DataRow[] drsScore = fn.Select("SDimID<>'0000'", "doubleScore ASC");

                            double score100 = 100.0;

                            if (drsScore.Length != 0)
                            {

                                if (drsScore.Length != 0)
                                {
                                    if ((Convert.ToDouble(drsScore[0]["SCORE100"]) != score100) ||
   (Convert.ToDouble(drsScore[drsScore.Length - 1]["SCORE100"]) != score100))
                                    {
                                        VAR3001 = drsScore[0]["DimName"].ToString();//报告中维度均分最低的
                                    }
                                }
                            }
                        }
                        else
                        { 
                             for (int i1 = 0; i1 < drs.Length; i1++)
                             {
                                 drsName1 += drs[i1]["DimName"].ToString()+"、"; 
                             }
                             drsName1 =WordOutputUtil.DeleteLastCharacter(drsName1);
                             VAR3001 = drsName1;
                        }
                        // For each business in lBusiOrder, it collects that business's dimensions
                        // ranked above 20 and those whose rank fell by more than 5 places. It then
                        // fills the four matching variables.
                        foreach (string ind in lBusiOrder)
                        {
                            string worseDimNames = string.Empty;
                            string shortDimNames = string.Empty;
                            int rank_rowsNum = 0,dwk_rowsnum=0;
                            System.Data.DataRow[] drsHomeBusiShort_DimScore = fp.Select(" SDimID<>'0000' AND SBusiId='" + ind + "'");
                            if (drsHomeBusiShort_DimScore.Length != 0)
                            {
                                
                                for (int i1 = 0; i1 < drsHomeBusiShort_DimScore.Length; i1++)
                                {
                                    // Keeps the third '-'-separated part of the dimension name. A
                                    // name with fewer than two hyphens throws IndexOutOfRange,
                                    // which ends the whole import with that message.
                                    string DimName = drsHomeBusiShort_DimScore[i1]["DimName"].ToString().Split(new char[] { '-' })[2];
                                    string rank= drsHomeBusiShort_DimScore[i1]["RANK"].ToString();

                                    int renk=Convert.ToInt32(rank);
                                    if (renk> 20)
                                    {
                                        shortDimNames = shortDimNames + DimName + "、";
                                        rank_rowsNum++;

                                    }
                                    string lastRank= drsHomeBusiShort_DimScore[i1]["LASTRANK"].ToString();
                                    int lastrenk = 0;
                                    int dwk = 0;
                                    if (!string.IsNullOrEmpty(lastRank))
                                    {
                                        lastrenk = Convert.ToInt32(lastRank);
                                        // dwk is last rank minus current rank, so a drop in
                                        // position gives a negative value. For example, last 10
                                        // and now 17 gives -7, and -7 + 5 < 0 marks the dimension
                                        // as worse. Last 10 and now 15 gives -5, which does not.
                                        // With no last rank, dwk stays 0 and the dimension is
                                        // never marked worse.
                                        dwk = lastrenk - renk;
                                    }
                                    if (dwk + 5 < 0)
                                    {
                                        worseDimNames = worseDimNames + DimName + "、";
                                        dwk_rowsnum++;
                                    }
                                }

                                shortDimNames = WordOutputUtil.DeleteLastCharacter(shortDimNames);
                                worseDimNames = WordOutputUtil.DeleteLastCharacter(worseDimNames);
                                // Ends the count phrase with a full stop when nothing got worse.
                                // Otherwise it ends with a comma so the phrase in worser_2
                                // continues the same sentence.
                                string worser_1 = rank_rowsNum != 0 ? (dwk_rowsnum == 0 ? rank_rowsNum + "维度为相对短板，排名靠后。" : rank_rowsNum + "维度为相对短板，排名靠后，") : "";
                                string worser_2 = dwk_rowsnum != 0 ? dwk_rowsnum + "维度排名劣化超过5名。" : "";

                                switch (ind)
                                {
                                    case "B05": PROVINCEAVIL_B05DIM = shortDimNames;
                                        PROVINCEAVIL_B05DIM1 = worser_1;
                                        PROVINCEAVIL_B05DIM2 = worseDimNames;
                                        PROVINCEAVIL_B05DIM3 = worser_2;
                                        break;
                                    case "B06": PROVINCEAVIL_B06DIM = shortDimNames;
                                        PROVINCEAVIL_B06DIM1 = worser_1;
                                        PROVINCEAVIL_B06DIM2 = worseDimNames;
                                        PROVINCEAVIL_B06DIM3 = worser_2;
                                        break;
                                    case "B07": PROVINCEAVIL_B07DIM = shortDimNames;
                                        PROVINCEAVIL_B07DIM1 = worser_1;
                                        PROVINCEAVIL_B07DIM2 = worseDimNames;
                                        PROVINCEAVIL_B07DIM3 = worser_2;
                                        break;
                                    case "B08": PROVINCEAVIL_B08DIM = shortDimNames;
                                        PROVINCEAVIL_B08DIM1 = worser_1;
                                        PROVINCEAVIL_B08DIM2 = worseDimNames;
                                        PROVINCEAVIL_B08DIM3 = worser_2;
                                        break;
                                }
                            }
                        }

                        #region 外部数据
                        // Cells 1 to 8 of the row are copied as they are, escaped for use inside
                        // quoted SQL literals.
                        var57 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 1));
                        var58 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 2));
                        var59 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 3));
                        var60 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 4));
                        var61 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 5));
                        var62 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 6));
                        var63 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 7));
                        var64 = EscapeSqlValue(excelNPOITool.getCellValue(sheetName, i, 8));

                        #endregion

                        #region sql语句拼接

                        // Builds one quoted value tuple per province. The order of values here
                        // must match the column order that the Insert_APP_ShortReport_Excel
                        // statement expects. Note that var56 sits between the Excel values from
                        // cells 5 and 6.
                        sql_value += "('" + rid + "','" + city_no + "','" + var57
                            + "','" + var58 + "','" + var59 + "','" + var60 + "','" + var61 + "','" + var56
                            + "','" + var62 + "','" + var63 + "','" + var64 + "','" + var49
                            + "','" + var50 + "','" + var51 + "','" + var52 + "','" + var53
                            + "','" + var54 + "','" + var55 + "','" + PROVINCEAVIL_B05RANK + "','" + VAR3001
                            + "','" + PROVINCEAVIL_B05DIM + "','" + PROVINCEAVIL_B05DIM1 + "','" + PROVINCEAVIL_B05DIM2 + "','" + PROVINCEAVIL_B05DIM3
                            + "','" + PROVINCEAVIL_B06DIM + "','" + PROVINCEAVIL_B06DIM1 + "','" + PROVINCEAVIL_B06DIM2 + "','" + PROVINCEAVIL_B06DIM3
                            + "','" + PROVINCEAVIL_B07DIM + "','" + PROVINCEAVIL_B07DIM1 + "','" + PROVINCEAVIL_B07DIM2 + "','" + PROVINCEAVIL_B07DIM3
                            + "','" + PROVINCEAVIL_B08DIM + "','" + PROVINCEAVIL_B08DIM1 + "','" + PROVINCEAVIL_B08DIM2 + "','" + PROVINCEAVIL_B08DIM3 + "'),";

                        #endregion
                        successCount++;
                        // Clears the computed fields so the next province does not inherit text
                        // when its queries return nothing. The Excel values are overwritten on
                        // every row anyway.
                        var56 = PROVINCEAVIL_B05RANK = VAR3001 = PROVINCEAVIL_B05DIM = PROVINCEAVIL_B05DIM1 = PROVINCEAVIL_B05DIM2 = PROVINCEAVIL_B05DIM3 = PROVINCEAVIL_B06DIM = PROVINCEAVIL_B06DIM1 = PROVINCEAVIL_B06DIM2 = PROVINCEAVIL_B06DIM3
                        = PROVINCEAVIL_B07DIM = PROVINCEAVIL_B07DIM1 = PROVINCEAVIL_B07DIM2 = PROVINCEAVIL_B07DIM3 = PROVINCEAVIL_B08DIM = PROVINCEAVIL_B08DIM1 = PROVINCEAVIL_B08DIM2 = PROVINCEAVIL_B08DIM3 = string.Empty;
                        #endregion

                    }
                    
                }
                // Removes the trailing comma from the last tuple so the list can follow a VALUES
                // clause.
                sql_value = WordOutputUtil.DeleteLastCharacter(sql_value);
                bs.RunSQL(bs.getSQL("Insert_APP_ShortReport_Excel", sql_value));
                
                // Passes rid as both arguments, so the detail rows are read from and stored under
                // the same report id.
                InsertShortIndToDB(rid, rid);
                #endregion
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (excelNPOITool != null)
                {
                    if (excelNPOITool.workbook != null)
                    {
                        excelNPOITool.CloseExcel();
                    }
                }
            }
            return Convert.ToString(successCount);
        }

        /// <summary>
        /// Doubles each backslash and each single quote so a value can sit between single quotes in
        /// the concatenated SQL. For example, it's becomes it''s. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// DB Config表存储简报数据
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public string InsertDataToDB(string proRid, string hqRid, string Month)
        {
            BaseService bs = new BaseService();
            try
            {
                bs.RunSQL(bs.getSQL("Delete_APP_ShortReport", hqRid));

                #region 定义面向模版变量
                string var2 = string.Empty;
                string var3 = string.Empty;
                string var6 = string.Empty;
                string var8 = string.Empty;
                string var9 = string.Empty;
                string var10 = string.Empty;
                string var11 = string.Empty;
                string var12 = string.Empty;
                string var13 = string.Empty;
                string var15 = string.Empty;
                string var16 = string.Empty;
                string var17 = string.Empty;
                string var18 = string.Empty;
                string var19 = string.Empty;
                string var20 = string.Empty;
                string var21 = string.Empty;
                string var22 = string.Empty;
                string var23 = string.Empty;
                string var24 = string.Empty;
                string var25 = string.Empty;
                string var26 = string.Empty;
                string var27 = string.Empty;
                string var28 = string.Empty;
                string var29 = string.Empty;
                string var30 = string.Empty;
                string var31 = string.Empty;
                string var32 = string.Empty;
                string var43 = string.Empty;
                string var44 = string.Empty;
                string var56 = string.Empty;
                #endregion

                string sql_value = string.Empty;               

                foreach (string province in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
                {
                    if (province != "全网")
                    {

                        string city_no = province;

                        #region 省情况数据
                        //获得该省在该月的四轮总分等信息
                        DataTable dtCurrentProVWork = null;
                            string sql = bs.getSQL("Select_BusiScore_ByHQRid", hqRid, city_no);

                            dtCurrentProVWork = bs.GetResult(sql);
                            // The rank and score fields are filled only when the query returns
                            // exactly one row. Zero or several rows leave them empty for this
                            // province.
                            if (dtCurrentProVWork != null && dtCurrentProVWork.Rows.Count == 1)
                            {
                                #region
                                var6 = dtCurrentProVWork.Rows[0]["RANK"].ToString();
                                var8 = dtCurrentProVWork.Rows[0]["LASTRANK"].ToString();
                                var10 = WordOutputUtil.HandleDecimal(dtCurrentProVWork.Rows[0]["SCORE100"].ToString());
                                var11 = WordOutputUtil.HandleDecimal(dtCurrentProVWork.Rows[0]["LASTSCORE100"].ToString());

                                // Convert.ToInt32 throws on an empty RANK, which ends the whole
                                // method with that message.
                                var2 = WordOutputUtil.Rank_Disc1(Convert.ToInt32(var6));
                                if (!string.IsNullOrEmpty(var8))
                                {
                                    // A positive value means the rank number grew since last
                                    // period. For example, rank 8 now and 5 before gives +3. Both
                                    // the rank description and the change text take this
                                    // difference.
                                    int rank_change = Convert.ToInt32(var6) - Convert.ToInt32(var8);
                                    var9 = WordOutputUtil.Rank_Disc2(Convert.ToInt32(var6), rank_change);
                                    var12 = WordOutputUtil.Rank_Change(rank_change);
                                }
                                // The score change is computed only when both the current and last
                                // score are present.
                                if (!string.IsNullOrEmpty(var10) && !string.IsNullOrEmpty(var11))
                                {
                                    var13 = WordOutputUtil.Score_Change2(Convert.ToDouble(var10), Convert.ToDouble(var11));
                                }
                                #endregion
                            }
                        #endregion

                        #region 竞对信息
                            //获取竞对是谁
                            DataTable dtCurrentProVComp = null;
                            // Asks for the competitor count once per competitor name pattern. Each
                            // count is used only when the query returns exactly one row.
                            sql = bs.getSQL("Select_CompIndNum", proRid, city_no, "%电信");
                            dtCurrentProVComp = bs.GetResult(sql);
                            if (dtCurrentProVComp != null && dtCurrentProVComp.Rows.Count == 1)
                            {
                                var43 = dtCurrentProVComp.Rows[0]["cmpIndNum"].ToString();
                            }
                            sql = bs.getSQL("Select_CompIndNum", proRid, city_no, "%联通");
                            dtCurrentProVComp = bs.GetResult(sql);
                            if (dtCurrentProVComp != null && dtCurrentProVComp.Rows.Count == 1)
                            {
                                var44 = dtCurrentProVComp.Rows[0]["cmpIndNum"].ToString();
                            }

                            // The larger count names the strong competitor, and a tie goes to the
                            // second pattern. If only one count exists, that competitor is named.
                            // If neither exists, var3 stays empty.
                            if (!string.IsNullOrEmpty(var43) && !string.IsNullOrEmpty(var44))
                            {
                                if (Convert.ToInt32(var43) > Convert.ToInt32(var44))
                                {
                                    var3 = "电信为其强势竞争对手。";
                                }
                                else
                                {
                                    var3 = "联通为其强势竞争对手。";
                                }
                            }
                            else if (!string.IsNullOrEmpty(var43) && string.IsNullOrEmpty(var44))
                            {
                                var3 = "电信为其强势竞争对手。";
                            }
                            else if (string.IsNullOrEmpty(var43) && !string.IsNullOrEmpty(var44))
                            {
                                var3 = "联通为其强势竞争对手。";
                            }
                        #endregion

                        #region 短板业务信息
                            DataTable dtCurrentProV = null, dtCurrentProV_Short = null;
                            sql = bs.getSQL("Select_BusiScore_ByRid", city_no, proRid);
                            dtCurrentProV = bs.GetResult(sql);

                            sql = bs.getSQL("Select_Busi_DimScore_ByRid", city_no, proRid);
                            dtCurrentProV_Short = bs.GetResult(sql);

                            // A business ranked above 26 counts as a short board. Rank here is
                            // compared as a number, unlike the quoted '20' in the Excel import.
                            System.Data.DataRow[] drsHomeBusiShort = dtCurrentProV.Select(" SBUSIID<>'0000' AND RANK > 26");
                            if (drsHomeBusiShort.Length != 0)
                            {
                                // All four businesses lagging gets one combined wording in place
                                // of a list of names.
                                if (drsHomeBusiShort.Length == 4)
                                {
                                    var15 = "各轮业务均为";
                                    var16 = "相对短板。";
                                }
                                else
                                {
                                    // Joins names with "、" before every name except the first, so
                                    // no trailing separator needs removing.
                                    for (int i = 0; i < drsHomeBusiShort.Length; i++)
                                    {
                                        if (i > 0)
                                        {
                                            var15 += "、";
                                        }
                                        string BusiName = drsHomeBusiShort[i]["BUSIName"].ToString().Replace(busiNamePrefix, "");
                                        var15 += BusiName;
                                    }
                                    var16 = "为相对短板。";
                                }
                            }
                            else
                            {
                                var16 = "无明显短板。";
                            }
                        #endregion

                        #region 短板详细信息

                        //循环四轮，取每轮的短板维度
                        foreach (string ind in lBusiOrder)
                        {
                            string worseDimNames = string.Empty;
                            string shortDimNames = string.Empty;
                            int rank_rowsNum = 0, dwk_rowsnum = 0;
                            // Same per-business pass as in the Excel import, but with a threshold
                            // of 26. A count of 1 is left out of the phrase.
                            System.Data.DataRow[] drsHomeBusiShort_DimScore = dtCurrentProV_Short.Select(" SDimID<>'0000' AND SBusiId='" + ind + "'");
                            if (drsHomeBusiShort_DimScore.Length != 0)
                            {

                                for (int i = 0; i < drsHomeBusiShort_DimScore.Length; i++)
                                {
                                    string DimName = drsHomeBusiShort_DimScore[i]["DimName"].ToString().Split(new char[] { '-' })[2];
                                    string rank = drsHomeBusiShort_DimScore[i]["RANK"].ToString();

                                    int renk = Convert.ToInt32(rank);
                                    if (renk > 26)
                                    {
                                        shortDimNames = shortDimNames + DimName + "、";
                                        rank_rowsNum++;

                                    }
                                    string lastRank = drsHomeBusiShort_DimScore[i]["LASTRANK"].ToString();
                                    int lastrenk = 0;
                                    int dwk = 0;
                                    if (!string.IsNullOrEmpty(lastRank))
                                    {
                                        lastrenk = Convert.ToInt32(lastRank);
                                        dwk = lastrenk - renk;
                                    }

                                    if (dwk + 5 < 0)
                                    {
                                        worseDimNames = worseDimNames + DimName + "、";
                                        dwk_rowsnum++;
                                    }
                                }

                                shortDimNames = WordOutputUtil.DeleteLastCharacter(shortDimNames);
                                worseDimNames = WordOutputUtil.DeleteLastCharacter(worseDimNames);
                                // For example, one short dimension gives only the phrase without a
                                // number, and three give "3" in front of it. The ending is a full
                                // stop or a comma depending on whether any dimension got worse.
                                string worser_1 = rank_rowsNum != 0 ? (dwk_rowsnum == 0 ? (rank_rowsNum == 1 ? "" : rank_rowsNum + "") + "维度为相对短板，排名靠后。" : (rank_rowsNum == 1 ? "" : (rank_rowsNum + "")) + "维度为相对短板，排名靠后，") : "";
                                string worser_2 = dwk_rowsnum != 0 ? (dwk_rowsnum == 1 ? "" : dwk_rowsnum + "") + "维度排名劣化超过5名。" : "";

                                switch (ind)
                                {
                                    case "B05": 
                                        var17 = shortDimNames;
                                        var18 = worser_1;
                                        var19 = worseDimNames;
                                        var20 = worser_2;
                                        break;
                                    case "B06": 
                                        var21 = shortDimNames;
                                        var22 = worser_1;
                                        var23 = worseDimNames;
                                        var24 = worser_2;
                                        break;
                                    case "B07":
                                        var25 = shortDimNames;
                                        var26 = worser_1;
                                        var27 = worseDimNames;
                                        var28 = worser_2;
                                        break;
                                    case "B08":
                                        var29 = shortDimNames;
                                        var30 = worser_1;
                                        var31 = worseDimNames;
                                        var32 = worser_2;
                                        break;
                                }
                            }
                        }
                        #endregion

                        #region 不达标指标信息
                            // Adds up indNum over the rows and puts the total in front of the
                            // per-business list. For example, rows (X, 3) and (Y, 2) give a total
                            // of 5 followed by "X3个，Y2个". The last comma is then replaced by a
                            // full stop.
                            int num = 0;
                            DataTable dtCurrentProVLowerStandard = null;
                            string sql2 = bs.getSQL("LessStandardInds", proRid, city_no);
                            dtCurrentProVLowerStandard = bs.GetResult(sql2);
                            if (dtCurrentProVLowerStandard != null && dtCurrentProVLowerStandard.Rows.Count != 0)
                            {
                                foreach (DataRow dr in dtCurrentProVLowerStandard.Rows)
                                {
                                    num += Convert.ToInt32(dr["indNum"].ToString());
                                    var56 += dr["BusinessName"].ToString() + dr["indNum"].ToString() + "个，";
                                }
                                var56 = num + "个指标低于基准值，" + var56;
                                var56 = WordOutputUtil.DeleteLastCharacter(var56) + "。";
                            }
                        #endregion

                            // The order of values must match the columns that the
                            // Insert_APP_ShortReport statement expects. Month is written as given,
                            // and var8, var43 and var44 are used only in calculations.
                            sql_value += "('" + hqRid + "','" + city_no + "','" + var2 + "','" + var9 + "','" + var10
                                                                     + "','" + var11 + "','" + var13 + "','" + Month
                                                                     + "','" + var6 + "','" + var12 + "','" + var3
                                                                     + "','" + var15 + "','" + var16
                                                                     + "','" + var17 + "','" + var18 + "','" + var19
                                                                     + "','" + var20 + "','" + var21 + "','" + var22
                                                                     + "','" + var23 + "','" + var24 + "','" + var25
                                                                     + "','" + var26 + "','" + var27 + "','" + var28
                                                                     + "','" + var29 + "','" + var30 + "','" + var31
                                                                     + "','" + var32 + "','" + var56 + "'),";

                            // Setting to null is enough here: C# concatenation turns null into an
                            // empty string, so the next province's tuple starts blank.
                            var2 = var3 = var6 = var8 = var9 = var10 = var11 = var12 = var13 = var15 = var16
                            = var17 = var18 = var19 = var20 = var21 = var22 = var23 = var24 = var25 = var26 = var27 = var28 = var29 = var30
                            = var31 = var32 = var43 = var44 = var56 = null;
                    }
                }

                sql_value = WordOutputUtil.DeleteLastCharacter(sql_value);
                bs.RunSQL(bs.getSQL("Insert_APP_ShortReport", sql_value));

                // Detail rows are read from proRid and stored under hqRid, the same id the summary
                // rows were written under.
                InsertShortIndToDB(proRid, hqRid);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Closes any workbook still held in the shared excelNPOITool field. This method
                // does not open one itself.
                if (excelNPOITool != null)
                {
                    if (excelNPOITool.workbook != null)
                    {
                        excelNPOITool.CloseExcel();
                    }
                }
            }
            return null;
        }



        /// <summary>
        /// Finds the paired report for rid in the map table, rebuilds the summary tables for the
        /// pair, and writes one Word file per city found. It returns null on success, a fixed
        /// message for a missing pair or a failed rebuild, or the exception message.
        /// </summary>
        public string GenerateShortReport(string rid)
        {
            BaseService bs = new BaseService();
            try
            {

                #region Step1：找到上月or本月的对应关系
                #region 从Map表根据rid查找对应关系ID & 获取本月or上月
                string type, rel_rid_now, rel_rid_last, id, Month;
                type = rel_rid_now = rel_rid_last = id = Month = string.Empty;
                System.Data.DataTable dt_exec = bs.GetResult(bs.getSQL("Select_reportMap_type", rid));
                // Both lookups must return exactly one row. Otherwise the pair stays incomplete
                // and the method returns the incomplete-data message.
                if (dt_exec != null && dt_exec.Rows.Count == 1)
                {
                    type = dt_exec.Rows[0]["Type"].ToString();
                    id = dt_exec.Rows[0]["ID"].ToString();
                    Month = dt_exec.Rows[0]["MonthDes"].ToString();
                    // Type "0" marks rid as the current report, and its partner of type "1"
                    // becomes last. For any other type, rid becomes last and its type "0" partner
                    // becomes current. For example, rid R1 of type 1 paired with R0 gives now R0
                    // and last R1.
                    string type_use = (type == "0" ? "1" : "0");
                    System.Data.DataTable dt_exec_rid = bs.GetResult(bs.getSQL("Select_reportMap_rid", id, type_use));
                    if (dt_exec_rid != null && dt_exec_rid.Rows.Count == 1)
                    {
                        rel_rid_last = dt_exec_rid.Rows[0]["RID"].ToString();
                    }
                    if (type == "0")
                    {
                        rel_rid_now = rid;
                        rel_rid_last = rel_rid_last;
                    }
                    else
                    {
                        rel_rid_now = rel_rid_last;
                        rel_rid_last = rid;
                    }
                }
                #endregion

                #region 查找不到与上月or本月相关的对应则结束
                if (!string.IsNullOrEmpty(rel_rid_last) && !string.IsNullOrEmpty(rel_rid_now))
                {
                    #endregion
                    #endregion

                    #region Step2:简报数据插入到数据库
                    // The previous id goes in as proRid and the current id as hqRid. So the rank
                    // and score fields come from the current period, and the shortfall fields come
                    // from the previous one.
                    string InsertHQInfoRes = InsertDataToDB(rel_rid_last, rel_rid_now, Month);
                    if (InsertHQInfoRes != null)
                    {
                        // Any error text containing "SQL" is reported as a database error, and
                        // everything else as an intermediate table error.
                        if (InsertHQInfoRes.Contains("SQL"))
                        {
                            return "数据库错误！";
                        }
                        else
                        {
                            return "中间表生成错误！";
                        }
                    }
                    #endregion

                    #region Step3:分省生成简报Word
                    System.Data.DataTable dtCities = bs.GetResult(bs.getSQL("Select_ShortReport_city", rel_rid_now));

                    if (dtCities != null)
                    {
                        // ExportWord catches its own exceptions and logs them to a file. So one
                        // failed city does not stop the others, and it does not change this
                        // method's return value.
                        foreach (DataRow drCity in dtCities.Rows)
                        {
                            string cityno = drCity["CITY_NO"].ToString();
                            ExportWord(cityno, rel_rid_now, Month);
                        }
                    }
                    #endregion
                    return null;
                }
                else
                {
                    return "报表数据不完整！";
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

        }

        /// <summary>
        /// Writes the Word report for one province from its first row in the summary table plus the
        /// detailed indicator rows. It saves as a .docx in wordOutPath. On any exception it closes
        /// the document without saving and appends a line to that day's error file.
        /// </summary>
        private void ExportWord(string province, string rid, string month)
        {
            BaseService bs = new BaseService();
            WordHelper oneProvinceWord = null;
            try
            {
                FileLog.WriteLog("ExportWord");
                string outFileName = "某公司四轮十维网络质量评估报告 - " + province + "册 - 绝对排名 - 微信精简版.docx";
                string fullFileName = wordOutPath + "\\" + outFileName;
                FileLog.WriteLog("WordHelper");
                oneProvinceWord = new WordHelper(fullFileName);
                // The document must be built before line spacing or any text is applied to it.
                oneProvinceWord.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                //设置1.5倍行距
                oneProvinceWord.setLineSpacing(WdLineSpacing.wdLineSpace1pt5);


                // Title line, forced bold at size 16, with the month text taken from the map
                // table.
                oneProvinceWord.ExportTxt(province + "2018年" + month + "四轮十维质量简报",
                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, 16, true);

                System.Text.StringBuilder text = new StringBuilder();
                System.Data.DataTable dt = bs.GetResult(bs.getSQL("Select_ShortReport_data", rid, province));
                // With no summary row, everything below is skipped. The document is still saved
                // with only its title.
                if (dt != null && dt.Rows.Count != 0)
                {
                    FileLog.WriteLog("第一段输出开始：" + province);
                    oneProvinceWord.ExportTxtWithoutChangeline(province,
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    System.Data.DataRow dr = dt.Rows[0];
                    // Each clause adds its optional second part only when the column is non-empty,
                    // and otherwise ends straight after the first part. For example, an empty
                    // Last_score gives just the score followed by "；".
                    text.Append("网络质量" + dr["RelRankDes"].ToString() + (dr["RelRankDes1"].ToString() == "" ? "。" : ("，" + dr["RelRankDes1"].ToString() + "。")));
                    text.Append("得分" + dr["Total_score"].ToString() + (dr["Last_score"].ToString() == "" ? "；" : ("，相比上期" + dr["Last_score"].ToString() + "，" + dr["Score_Des"].ToString() + "；")));
                    text.Append("全国" + month + "排名第" + dr["Rank"].ToString() + (dr["Rank_Des"].ToString() == "" ? "。" : ("，" + dr["Rank_Des"].ToString() + "。")));
                    text.Append(dr["Compare_Remak"].ToString() + "\n");
                    oneProvinceWord.ExportTxt(text.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    FileLog.WriteLog("第一段输出结束：" + province);
                    FileLog.WriteLog("短板详细情况开始：" + province);
                    oneProvinceWord.ExportTxt("短板业务情况：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // With no named short business, the description goes on one plain line.
                    // Otherwise the label, the names in bold and then the description are written
                    // as three pieces, and only the last one uses ExportTxt.
                    if (dr["Short_BusiName"].ToString() == "")
                    {
                        oneProvinceWord.ExportTxt("四轮业务：" + dr["Short_BusiDes"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    else
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("四轮业务：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline(dr["Short_BusiName"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt(dr["Short_BusiDes"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    // A business section is written only when it has short or worse dimensions.
                    // The label strings map B05 to B08 to mobile, home, enterprise and new
                    // business.
                    if (dr["Short_B05Name"].ToString() != "" || dr["Worser_B05Name"].ToString() != "")
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("移动业务：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        GenerateShortDes(dr["Short_B05Name"].ToString(), dr["Short_B05Des"].ToString(), dr["Worser_B05Name"].ToString(), dr["Worser_B05Des"].ToString(), oneProvinceWord);
                    }
                    if (dr["Short_B06Name"].ToString() != "" || dr["Worser_B06Name"].ToString() != "")
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("家庭业务：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        GenerateShortDes(dr["Short_B06Name"].ToString(), dr["Short_B06Des"].ToString(), dr["Worser_B06Name"].ToString(), dr["Worser_B06Des"].ToString(), oneProvinceWord);
                    }
                    if (dr["Short_B07Name"].ToString() != "" || dr["Worser_B07Name"].ToString() != "")
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("政企业务：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        GenerateShortDes(dr["Short_B07Name"].ToString(), dr["Short_B07Des"].ToString(), dr["Worser_B07Name"].ToString(), dr["Worser_B07Des"].ToString(), oneProvinceWord);
                    }
                    if (dr["Short_B08Name"].ToString() != "" || dr["Worser_B08Name"].ToString() != "")
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline("新业务：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        GenerateShortDes(dr["Short_B08Name"].ToString(), dr["Short_B08Des"].ToString(), dr["Worser_B08Name"].ToString(), dr["Worser_B08Des"].ToString(), oneProvinceWord);
                    }
                    FileLog.WriteLog("短板详细情况结束：" + province);

                    #region 输出不达标指标表格
                    FileLog.WriteLog("短板指标表格输出开始：" + province);
                    oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    oneProvinceWord.ExportTxt("不达标指标情况：\n" + dr["LowerStandardDes"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    System.Data.DataTable dt_Dims = bs.GetResult(bs.getSQL("Select_DetailInd", rid, province));
                    if (dt_Dims != null && dt_Dims.Rows.Count != 0)
                    {
                        // Two header rows sit on top of the data, so 3 indicator rows give a 5 by
                        // 8 array. The empty header cells are blank spaces that the header text on
                        // either side is meant to cover.
                        int rows = dt_Dims.Rows.Count + 2;
                        int cols = 8;
                        string[,] arr = null;
                        arr = new string[rows, cols];
                        arr[0, 0] = "四轮驱动";
                        arr[0, 1] = "指标";
                        arr[0, 2] = "指标值";
                        arr[0, 3] = "";
                        arr[0, 4] = "";
                        arr[0, 5] = "";
                        arr[0, 6] = "指标排名";
                        arr[0, 7] = "";
                        arr[1, 0] = "";
                        arr[1, 1] = "";
                        arr[1, 2] = "本期";
                        arr[1, 3] = "全国";
                        arr[1, 4] = "最优";
                        arr[1, 5] = "上期";
                        arr[1, 6] = "本期";
                        arr[1, 7] = "上期";
                        for (int i = 0; i < rows - 2; i++)
                        {
                            arr[i + 2, 0] = dt_Dims.Rows[i]["Busi_Name"].ToString().Replace(busiNamePrefix, "");
                            arr[i + 2, 1] = dt_Dims.Rows[i]["Sdi_Name"].ToString();
                            arr[i + 2, 2] = WordOutputUtil.HandleDecimal(dt_Dims.Rows[i]["Idata"].ToString());
                            arr[i + 2, 3] = WordOutputUtil.HandleDecimal(dt_Dims.Rows[i]["Avg_Idata"].ToString());
                            arr[i + 2, 4] = WordOutputUtil.HandleDecimal(dt_Dims.Rows[i]["Best_Idata"].ToString());
                            arr[i + 2, 5] = WordOutputUtil.HandleDecimal(dt_Dims.Rows[i]["Last_Idata"].ToString());
                            // A rank of "0" is shown as an empty cell instead of a number.
                            arr[i + 2, 6] = dt_Dims.Rows[i]["Rank"].ToString() != "0" ? dt_Dims.Rows[i]["Rank"].ToString() : "";
                            arr[i + 2, 7] = dt_Dims.Rows[i]["Last_Rank"].ToString() != "0" ? dt_Dims.Rows[i]["Last_Rank"].ToString() : "";
                        }
                        oneProvinceWord.ExportSRIndTable(arr, ParagraphLevelFontStyle.Font, 10.5f, rows, cols);
                    }
                    FileLog.WriteLog("短板指标表格输出结束：" + province);
                    #endregion
                }
                oneProvinceWord.SaveAndClose();
                FileLog.WriteLog("简报分省册" + province + "结束");
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                // The document is closed only if it was created, so no open Word document is left
                // behind after a failure.
                if (oneProvinceWord != null && oneProvinceWord.myWordDoc != null)
                {
                    oneProvinceWord.CloseWithoutSave();
                }
                // The error file name carries the current day in yyyyMMdd format, so all failures
                // on one day go into one file.
                string errorFileName = this.wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string errorContent = province + "生成失败, 发生异常：" + ex.Message.ToString();
                WordOutputUtil.writeToTxt(errorContent, errorFileName);
            }
        }

        /// <summary>
        /// Writes a business's short and worse dimension text as one paragraph, with dimension
        /// names in bold followed by their description. ExportTxt is used only for the last piece,
        /// so the paragraph ends after whichever description comes last. When both names are empty
        /// nothing is written.
        /// </summary>
        private void GenerateShortDes(string shortDimName, string shortDimDes, string worserDimName, string worserDimDes, WordHelper oneProvinceWord)
        {
            if (shortDimName != "" || worserDimName != "")
            {
                if (shortDimName != "")
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(shortDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // When both kinds exist, the order is the short names and description first,
                    // then the worse names and description.
                    if (worserDimName != "")
                    {
                        oneProvinceWord.ExportTxtWithoutChangeline(shortDimDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxtWithoutChangeline(worserDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        oneProvinceWord.ExportTxt(worserDimDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    else
                    {
                        oneProvinceWord.ExportTxt(shortDimDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                else
                {
                    oneProvinceWord.ExportTxtWithoutChangeline(worserDimName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    oneProvinceWord.ExportTxt(worserDimDes, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
            }
        }

        /// <summary>
        /// Replaces the detail rows for hqRid with rows built from proRid, one insert per province,
        /// again skipping the whole-network entry. There is no catch here, so a failure goes back
        /// to the calling method's handler after the delete has already run.
        /// </summary>
        private void InsertShortIndToDB(string proRid, string hqRid)
        {
            BaseService bs = new BaseService();
            #region 将对比指标存入到数据中
            bs.RunSQL(bs.getSQL("Delete_APP_ShortReportDetail", hqRid));
            foreach (string province in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                if (province != "全网")
                {
                    bs.RunSQL(bs.getSQL("Insert_shortInd_ShortReportDetail", proRid, province, hqRid));//插入分省册的指标
                }
            }
            #endregion
        }

    }
}
