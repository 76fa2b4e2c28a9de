using RALRAVIA.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;

namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// Builds one province's report as a .docx under wordOutPath. The sections go in a fixed
        /// order: cover, header, part one (scores, rankings, weak areas, worsening, reporting,
        /// staffing, feedback workbook), part two (indicator detail table), radar charts, page
        /// numbers and table of contents. Type 1 renders rankings in relative form through
        /// WordOutputUtil. Type 2 prints raw rank numbers. When isAll is true, a failure is written
        /// to an error file instead of being rethrown, so a batch run can go on to the next
        /// province.
        /// </summary>
        private void ExportWord(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            RALRAVIA.DataAccess.BaseService baseService = new RALRAVIA.DataAccess.BaseService();
            WordHelper wordHelper = null;
            try
            {
                FileLog.WriteLog("ExportWord");
                //输出文件名及路径
                string fileName = ((reportType == 1 ? "集团+省报数据-" : "集团数据-") + "中国移动四轮十维网络质量评估报告-" + province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx");
                string fileFullPath = wordOutPath + @"\" + fileName;

                #region 定义变量值
                string strRepLine = "\n";
                string strRepLine2 = "\n\n\n\n\n\n\n";
                string strRepLine3 = "\n\n\n\n\n\n\n\n\n";
                #endregion

                #region  生成word的封面
                FileLog.WriteLog("WordHelper");
                wordHelper = new WordHelper(fileFullPath);
                wordHelper.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                wordHelper.setLineSpacing(Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpace1pt5);
                // Blank lines of small text push the title block down the cover page. The later
                // run of nine newlines does the same for the issue line.
                string strLine = strRepLine2;
                wordHelper.InsertTitle(strLine, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                strLine = "中国移动";
                wordHelper.InsertTitle(strLine, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6);
                strLine = "四轮十维网络质量评估报告" + "\n" + "（" + province + "册）";
                wordHelper.InsertTitle(strLine, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6);
                strLine = strRepLine3;
                wordHelper.InsertTitle(strLine, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                strLine = year + "年第" + this.quarter + "期";
                wordHelper.InsertTitle(strLine, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22f, 6);
                // Two page breaks leave the cover on page 1 and an empty page 2. GoToPage(2) and
                // AddContent below put the table of contents there.
                wordHelper.InsertBreakNextPage();
                wordHelper.InsertBreakNextPage();  //space
                #endregion

                #region  页眉页脚
                // The header text repeats the province and the issue number, so it stays in step
                // with the file name and the cover.
                string strHeader = " 中国移动四轮十维网络质量评估报告-" + province + "册-第" + this.quarter + "期" + "\n";  //生成页眉
                wordHelper.ExportHeaderFooter(strHeader, true, "", true);
                #endregion

                #region 第一部分：各省总体情况
                // b indexes Constant.BeforeTitleStr for the first-level headings. It is 0 here and
                // 1 for part two, which reuses it after the increment.
                int b = 0;
                FileLog.WriteLog("第一部分输出" + province);
                wordHelper.InsertTitle(Constant.BeforeTitleStr[b] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1);
                b++;
                wordHelper.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize);
                StringBuilder stb = new StringBuilder();
                DataTable dtDimScore, dtBusiScore, dtBusiDimScore;
                dtDimScore = dtBusiScore = dtBusiDimScore = null;
                dtDimScore = baseService.GetResult(baseService.getSQL("Select_DimScore_ByRid", new object[] { province, rid }));
                dtBusiScore = baseService.GetResult(baseService.getSQL("Select_BusiScore_ByRid", new object[] { province, rid }));
                dtBusiDimScore = baseService.GetResult(baseService.getSQL("Select_Busi_DimScore_ByRid", new object[] { province, rid }));
                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                dtDimScore.Select(" SDimID<>'0000'");
                // These two bookmarks are empty placeholders. The radar charts go into them at the
                // end, once the Excel workbook has been filled. Their names must match the strings
                // passed to RadarPic and insertXlChart.
                wordHelper.insertBookMark("BusiRadar");
                wordHelper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                wordHelper.insertBookMark("DimRadar");
                wordHelper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("各维度质量评估雷达图留空调用结束");
                // Each indicator row gets the two competitor values (codes 2 and 3 of
                // Select_CompeteData) copied into iDataLT and iDataDX. If a competitor has no row,
                // the column keeps whatever the query returned.
                DataTable dtAllCity = baseService.GetResult(baseService.getSQL("Select_QR_Rid_CityNo", new object[] { rid, province }));
                for (int i = 0; i < dtAllCity.Rows.Count; i++)
                {
                    DataTable dtCompetitionScore = baseService.GetResult(baseService.getSQL("Select_CompeteData", new object[] { dtAllCity.Rows[i]["sdiid"].ToString(), 2, rid, province }));
                    if (dtCompetitionScore.Rows.Count != 0)
                    {
                        dtAllCity.Rows[i]["iDataLT"] = dtCompetitionScore.Rows[0]["IData"].ToString();
                    }

                    DataTable dtCompetitionScore2 = baseService.GetResult(baseService.getSQL("Select_CompeteData", new object[] { dtAllCity.Rows[i]["sdiid"].ToString(), 3, rid, province }));
                    if (dtCompetitionScore2.Rows.Count != 0)
                    {
                        dtAllCity.Rows[i]["iDataDX"] = dtCompetitionScore2.Rows[0]["IData"].ToString();
                    }
                }

                string YD_PaiMing = string.Empty;
                string YD_RANK = string.Empty;
                string YD_LASTRANK = string.Empty;
                // This is the number of ranked provinces. It turns a rank limit into a "bottom N"
                // figure, for example 31 - 25 = 6 gives "后6名".
                int QuanQuShu = 31;
                string YD_Change_Rank = string.Empty;
                string YD_Score100 = string.Empty, YD_LastScore100 = string.Empty;
                string YD_Verse_Score = string.Empty;
                // The row with SBUSIID '0000' is the province's overall score. Every other
                // business row is one of the four businesses.
                DataRow[] drBusiScoreYdAll = dtBusiScore.Select("SBUSIID = '0000'");
                if (drBusiScoreYdAll.Length != 0)
                {
                    YD_RANK = drBusiScoreYdAll[0]["RANK"].ToString();
                    YD_LASTRANK = drBusiScoreYdAll[0]["LASTRANK"].ToString();
                    // An empty RANK or LASTRANK leaves the matching text empty instead of calling
                    // Convert.ToInt32 on "". The rank-change text is built only when both ranks
                    // exist.
                    YD_PaiMing = YD_RANK == "" ? "" : WordOutputUtil.Rank_Disc(Convert.ToInt32(YD_RANK));
                    string YD_LAST_PaiMing = YD_LASTRANK == "" ? "" : WordOutputUtil.Rank_Disc(Convert.ToInt32(YD_LASTRANK));
                    YD_Change_Rank = (YD_RANK == "" || YD_LASTRANK == "") ? "" : WordOutputUtil.Rank_Change(Convert.ToInt32(YD_RANK), Convert.ToInt32(YD_LASTRANK));
                    YD_Score100 = WordOutputUtil.HandleDecimal(drBusiScoreYdAll[0]["SCORE100"].ToString());
                    YD_LastScore100 = WordOutputUtil.HandleDecimal(drBusiScoreYdAll[0]["LASTSCORE100"].ToString());
                    // The score-change phrase is built only when both this issue's and the last
                    // issue's score are present. Otherwise the sentence below leaves out the
                    // "相比上期" clause.
                    if (YD_Score100 != "" && YD_LastScore100 != "")
                    {
                        YD_Verse_Score = WordOutputUtil.Score_Change1(Convert.ToDouble(YD_Score100), Convert.ToDouble(YD_LastScore100));
                    }
                }

                wordHelper.ExportTxt(dataOriginTxt, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, true);
                // Type 2 prints the raw rank number. Type 1 prints the text from Rank_Disc.
                if (type == 2)
                {
                    stb.Append(dataOriginTxt + "：" + province + year + "年第" + quarter + "期四轮十维网络质量评估得分" + YD_Score100 + (YD_Verse_Score != "" ? "，相比上期" + YD_LastScore100 + "，" + YD_Verse_Score + "，" : "，") + "在全国排名" + YD_RANK);
                }
                else
                {
                    stb.Append(dataOriginTxt + "：" + province + year + "年第" + quarter + "期四轮十维网络质量评估得分" + YD_Score100 + (YD_Verse_Score != "" ? "，相比上期" + YD_LastScore100 + "，" + YD_Verse_Score + "，" : "，") + "在全国排名" + YD_PaiMing);
                }
                // With no last rank, the sentence ends right after the current ranking. With one,
                // it goes on to the rank change.
                stb = String.IsNullOrEmpty(YD_LASTRANK) ? stb.Append(@"。") : stb.Append(@"，相比上期评分排名" + YD_Change_Rank + @"。");
                wordHelper.ExportTxtWithoutChangeline(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                if (qrPart1.If_UpSpace)
                {
                    FileLog.WriteLog("***轮子、维度提升空间调用开始");
                    // Businesses and dimensions ranked beyond ShortBoardlimit count as having room
                    // to improve. The row '0000' is left out because it is the overall score.
                    DataRow[] drDimScoreShort = dtDimScore.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.ShortBoardlimit + "'");
                    DataRow[] drBusiScoreShort = dtBusiScore.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.ShortBoardlimit + "'");
                    string SFKZBUSI = "";
                    if (drBusiScoreShort.Length == 0)
                    {
                        // If nothing is beyond the limit, the lowest-scoring business (sorted by
                        // doubleScore ascending) is named instead. If every business scores 100,
                        // nothing is written for the businesses.
                        DataRow[] drBusiScoreLowest = dtBusiScore.Select("SBUSIID<>'0000'", "doubleScore ASC");
                        double fullScore = 100;
                        if (drBusiScoreLowest.Length != 0 && (Convert.ToDouble(drBusiScoreLowest[0]["SCORE100"]) != fullScore || Convert.ToDouble(drBusiScoreLowest[drBusiScoreLowest.Length - 1]["SCORE100"]) != fullScore))
                        {
                            wordHelper.ExportTxtWithoutChangeline("四轮业务，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            wordHelper.ExportTxtWithoutChangeline(drBusiScoreLowest[0]["BUSIName"].ToString().Replace(busiNamePrefix, ""), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            wordHelper.ExportTxtWithoutChangeline("有一定提升空间；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        wordHelper.ExportTxtWithoutChangeline("四轮业务，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int i = 0; i < drBusiScoreShort.Length; i++)
                        {
                            // Names are joined with "、". DeleteLastCharacter then strips the
                            // trailing separator, for example "A、B、" becomes "A、B".
                            SFKZBUSI += (drBusiScoreShort[i]["BUSIName"].ToString().Replace(busiNamePrefix, "") + "、");
                        }
                        SFKZBUSI = WordOutputUtil.DeleteLastCharacter(SFKZBUSI);
                        wordHelper.ExportTxtWithoutChangeline(SFKZBUSI, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        wordHelper.ExportTxtWithoutChangeline("有一定提升空间；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    string SFKZDIM = "";
                    if (drDimScoreShort.Length == 0)
                    {
                        // This follows the same fallback as the businesses. The lowest dimension
                        // is named unless all dimensions score 100.
                        DataRow[] drDimScoreLowest = dtDimScore.Select("SDimID<>'0000'", "doubleScore ASC");
                        double fullScore = 100;
                        if (drDimScoreLowest.Length != 0 && (Convert.ToDouble(drDimScoreLowest[0]["SCORE100"]) != fullScore || Convert.ToDouble(drDimScoreLowest[drDimScoreLowest.Length - 1]["SCORE100"]) != fullScore))
                        {
                            wordHelper.ExportTxtWithoutChangeline("十维度，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            wordHelper.ExportTxtWithoutChangeline(drDimScoreLowest[0]["DimName"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            wordHelper.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }

                    }
                    else
                    {
                        wordHelper.ExportTxtWithoutChangeline("十维度，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        for (int i = 0; i < drDimScoreShort.Length; i++)
                        {
                            SFKZDIM += (drDimScoreShort[i]["DimName"].ToString() + "、");
                        }
                        SFKZDIM = WordOutputUtil.DeleteLastCharacter(SFKZDIM);
                        wordHelper.ExportTxtWithoutChangeline(SFKZDIM, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        wordHelper.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                int rankUpCount = 0;
                int rankDownCount = 0;
                int rankSameCount = 0;
                int CHANGE_promote = 0;
                int CHANGE_keep = 0;
                int CHANGE_worse = 0;
                // Per indicator, the first count is rank going down in number (for example 12 →
                // 9), reported as 排名上升. The second count is rank going up in number, reported as
                // 排名下降. Rows where either rank is 0 are left out.
                rankUpCount = dtAllCity.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                rankDownCount = dtAllCity.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                rankSameCount = dtAllCity.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK = 0").Length;
                foreach (DataRow dataRow in dtAllCity.Rows)
                {
                    // Both values must be present and numeric before CHANGE_DIS compares them.
                    // Rows that fail this check are not counted in any bucket.
                    if (dataRow["iData"].ToString() != string.Empty && dataRow["lasT_SCORE"].ToString() != string.Empty && (WordOutputUtil.IsNumber(dataRow["iData"].ToString()) == true && WordOutputUtil.IsNumber(dataRow["lasT_SCORE"].ToString()) == true))
                    {
                        string value = WordOutputUtil.CHANGE_DIS(dataRow["sdiName"].ToString(), dataRow["changE_LIMIT"].ToString(), Convert.ToDouble(WordOutputUtil.HandleDecimal(dataRow["iData"].ToString())), Convert.ToDouble(WordOutputUtil.HandleDecimal(dataRow["lasT_SCORE"].ToString())), dataRow["iISPositive"].ToString(), 0);
                        // Only the results 劣化, 提升 and 持平 are counted. A null result or any other
                        // text is skipped.
                        if (value != null)
                        {
                            if (!(value == "劣化"))
                            {
                                if (value == "提升")
                                {
                                    CHANGE_promote++;
                                }
                                else
                                {
                                    if (!(value == "持平"))
                                    {
                                        continue;
                                    }

                                    CHANGE_keep++;
                                }
                            }
                            else
                            {
                                CHANGE_worse++;
                            }
                        }
                    }
                }

                // Zero counts give an empty fragment, so only non-zero parts appear.
                // DeleteLastCharacter then drops the trailing "，" of each group.
                string jsgsph = rankUpCount == 0 ? "" : rankUpCount + @"个指标排名上升，";
                string jsgsbd = rankSameCount == 0 ? "" : rankSameCount + @"个指标排名持平，";
                string jsgsxj = rankDownCount == 0 ? "" : rankDownCount + @"个指标排名下降，";
                string textpro = CHANGE_promote == 0 ? "" : CHANGE_promote + "个指标提升，";
                string textkeep = CHANGE_keep == 0 ? "" : CHANGE_keep + "个指标持平，";
                string textbad = CHANGE_worse == 0 ? "" : CHANGE_worse + "个指标劣化，";
                string text2 = textpro + textkeep + textbad;
                string text3 = jsgsph + jsgsbd + jsgsxj;
                text2 = WordOutputUtil.DeleteLastCharacter(text2);
                text3 = WordOutputUtil.DeleteLastCharacter(text3);
                stb.Clear();
                // The summary sentence is written only when at least one group has content. The
                // fixed major-event sentence is always appended.
                stb.Append((text2 != "" || text3 != "") ? ("全部参评指标中，" + text2 + "；" + text3 + "。") : "");
                stb.Append(year + "年" + province + "1月-4月无重大安全、人为导致并造成重大影响及舆情的事件发生，重大事件感知维度无扣分内容。" + "\n");
                wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("***维度提升空间调用结束");

                FileLog.WriteLog("四轮各维度状况表格调用开始");
                if (qrPart1.If_DimTable)
                {
                    wordHelper.ExportTxt("各轮及维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    int No = 0;
                    // lBusiOrder fixes the order of the per-business tables. A business is skipped
                    // when it has no dimension rows or no score row. No counts only the tables
                    // actually written, so the numbering has no gaps.
                    foreach (string one in lBusiOrder)
                    {
                        DataRow[] dr = dtBusiDimScore.Select(" SDimID<>'0000' AND SBusiId='" + one + "'");
                        DataRow[] dr1 = dtBusiScore.Select(" SBUSIID='" + one + "'");
                        if (dr.Length != 0 && dr1.Length != 0)
                        {
                            string BusinessName = dr[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                            wordHelper.ExportTxtWithoutFirstLineIndent((++No) + "、" + BusinessName + "（" + dataOriginTxt + "）", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            wordHelper.ExportTxt(strRepLine, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            GenerateBusiDimTable_single(dr, dr1[0], one, wordHelper, province, qrPart1);  //插入表 

                        }
                    }
                    // This note explains the "-" that the tables use for businesses that were not
                    // ranked.
                    wordHelper.ExportTxt("备注：" + strRepLine + "以上表格中“-”表示因暂缺数据太多，不进行业务维度排名" + strRepLine, Microsoft.Office.Interop.Word.WdColor.wdColorRed, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, 10.5f, false);
                }
                stb.Clear();
                FileLog.WriteLog("四轮各维度状况表格调用结束");

                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用开始");
                if (qrPart1.If_FourField)
                {
                    wordHelper.InsertTitle(Constant.BeforeSecondStr[1] + "质量总体分析", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize);
                    foreach (string only in lBusiOrder)
                    {
                        // For each business with dimension rows, its overall rank and last rank
                        // are passed on. The code takes drBusiScore[0] and expects a score row to
                        // exist whenever dimension rows do.
                        DataRow[] drs = dtBusiDimScore.Select("SBusiId='" + only + "'");
                        if (drs.Length != 0)
                        {
                            DataRow[] drBusiScore = dtBusiScore.Select("SBUSIID='" + only + "'");
                            FourField2(wordHelper, drs, qrPart1, rid, province, drBusiScore[0]["RANK"].ToString(), drBusiScore[0]["LASTRANK"].ToString());
                        }
                    }
                    GetCompINDes(rid, province, wordHelper);
                }
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用结束");

                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用开始");
                string sTemp = string.Empty;
                // The intro text is written if any one of the short-board, worsening or department
                // options is enabled. Items 3 and 4 further down are written regardless of these
                // options.
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart)
                {
                    wordHelper.InsertTitle(Constant.BeforeSecondStr[2] + "相关问题后续督导及省内指标填报情况", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize);
                    string monthLimit = qrPart1.Monthlimit;
                    sTemp = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    wordHelper.ExportTxtWithoutChangeline(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // Monthlimit is printed as the month by which the province must report back.
                    sTemp = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + monthLimit + "月下旬之前通过OA报总部。";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "各项网络与业务质量问题具体包括如下：";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "1、 质量短板";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（1） 部分质量指标未达到基准门限";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（2） 网络与业务质量综合指数全网落后";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（3） 各轮业务评估结果全网落后";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（4） 各维度评估结果全网偏后";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "2、 质量劣化";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（1） 网络与业务质量综合指数相比上期劣化较大";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（2） 各轮业务评估结果相比上期劣化较大";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（3） 各维度评估结果相比上期劣化较大";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "3、 指标填报情况";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（1） 省内上报指标完成率";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（2） 省内上报异常指标个数（不符合填报要求）";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "4、 班组建设";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（1） 是否建立质量管理室";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    sTemp = "（2） 质量管理专职人员数量";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    sTemp = "本期" + dataOriginTxt + "中，" + province + "公司短板、劣化、指标填报、班组建设情况如下：";
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                FileLog.WriteLog("（1）相关问题后续督导及省内指标填报情况固定文字输出结束");
                // sectionNo numbers the subsections in the order they are written. Disabling
                // short-board or worsening shifts the numbers of the later items, for example
                // reporting becomes 1 when both are off.
                int sectionNo = 0;
                sTemp = "";
                bool ISyou = false;
                List<string> listBusiness = new List<string>();
                List<string> listDim = new List<string>();
                List<string> listBusiness1 = new List<string>();
                List<string> listDim1 = new List<string>();
                // These lists collect the names found below and are passed to
                // GenerateFeedbackExcel, so the feedback workbook lists the same items the text
                // reports.
                List<string> listAllListForChengXiang = new List<string>();
                FileLog.WriteLog("（2）质量短板输出开始");
                if (qrPart1.If_Short)
                {
                    sectionNo++;
                    sTemp = (Convert.ToString(sectionNo) + "、质量短板");
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    DataTable dtIndStandardDetail = null;
                    DataTable dtStandardCount = null;
                    DataTable qujianDataTable = null;
                    // The range indicators (QuJianFaSDIId0–4) are queried separately. They are
                    // reported as "不在达标区间" rather than as below baseline.
                    dtIndStandardDetail = baseService.GetResult(baseService.getSQL("IndStandard", new object[] { rid, province, specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4 }));
                    dtStandardCount = baseService.GetResult(baseService.getSQL("IndStandardCount", new object[] { rid, province, specialFilterOfInd107 }));
                    qujianDataTable = baseService.GetResult(baseService.getSQL("IndStandard_Qujian", new object[] { rid, province, specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4 }));
                    if (dtStandardCount != null && dtStandardCount.Rows.Count != 0)
                    {
                        wordHelper.ExportTxt(dtStandardCount.Rows[0][0].ToString() + "个指标未达到基准值：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        ISyou = true;
                        string rangedDim = string.Empty;
                        // Only the first row of the range query is read. Its names are split on
                        // "、" so each one becomes its own list entry.
                        if (qujianDataTable != null && qujianDataTable.Rows.Count != 0)
                        {
                            rangedDim = qujianDataTable.Rows[0]["Indicatorname_noneunit"].ToString();
                            string[] array = rangedDim.Split('、');
                            List<string> listtmp = array.ToList<string>();
                            listBusiness.AddRange(listtmp);
                        }
                        if (dtIndStandardDetail != null && dtIndStandardDetail.Rows.Count != 0)
                        {
                            for (int i = 0; i < dtIndStandardDetail.Rows.Count; i++)
                            {
                                string DimName = dtIndStandardDetail.Rows[i]["Indicatorname_noneunit"].ToString();
                                string[] array1 = DimName.Split('、');
                                List<string> listtmp1 = array1.ToList<string>();
                                listBusiness.AddRange(listtmp1);
                                // Every detail row ends with "、" and a line break, except the last
                                // one when there is no range sentence to follow. That last row
                                // ends with "。".
                                if (i != dtIndStandardDetail.Rows.Count - 1 || !(rangedDim == ""))
                                {
                                    stb.Append(DimName + "、\n");
                                }
                                else
                                {
                                    stb.Append(DimName + "。");
                                }
                            }
                        }
                        if (rangedDim != "")
                        {
                            stb.Append(rangedDim + "不在达标区间。");
                        }
                        wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        stb.Clear();
                    }
                    // An empty YD_RANK skips this line, since there is no overall rank to compare.
                    if (YD_RANK != "" && Convert.ToInt32(YD_RANK) > Convert.ToInt32(qrPart1.TotalRanklimit))
                    {
                        sTemp = ("网络与业务质量综合指数位于全网后" + Convert.ToString(QuanQuShu - Convert.ToInt32(qrPart1.TotalRanklimit)) + "名");
                        wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        ISyou = true;
                    }
                    // Both the business and the dimension "bottom N" lists use DimRanklimit.
                    // TotalRanklimit applies only to the overall index.
                    DataRow[] drBusiScoreQ = dtBusiScore.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (drBusiScoreQ.Length != 0)
                    {
                        for (int i = 0; i < drBusiScoreQ.Length; i++)
                        {
                            if (i > 0)
                            {
                                stb.Append("、");
                            }
                            string BusinessName = drBusiScoreQ[i]["BUSIName"].ToString().Replace(busiNamePrefix, "");

                            stb.Append(BusinessName);
                            listBusiness1.Add(BusinessName);
                        }
                        // For example, two businesses beyond limit 25 give "A、B2轮业务全网排名位于后6名".
                        stb.Append(Convert.ToString(drBusiScoreQ.Length) + "轮业务全网排名位于后" + Convert.ToString(QuanQuShu - Convert.ToInt32(qrPart1.DimRanklimit)) + "名");
                        wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        stb.Clear();
                        ISyou = true;
                    }
                    DataRow[] drDimScoreQ = dtDimScore.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (drDimScoreQ.Length != 0)
                    {
                        for (int i = 0; i < drDimScoreQ.Length; i++)
                        {
                            if (i > 0)
                            {
                                stb.Append("、");
                            }
                            stb.Append(drDimScoreQ[i]["DimName"].ToString());
                            listDim.Add(drDimScoreQ[i]["DimName"].ToString());
                        }
                        stb.Append(Convert.ToString(drDimScoreQ.Length) + "个维度全网排名位于后" + Convert.ToString(QuanQuShu - Convert.ToInt32(qrPart1.DimRanklimit)) + "名");
                        wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        stb.Clear();
                        ISyou = true;
                    }
                    // ISyou records whether any short-board line was written. If none was, the
                    // section prints "无".
                    if (!ISyou)
                    {
                        wordHelper.ExportTxt(@"无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }                    
                }
                FileLog.WriteLog("（2）质量短板输出结束");
                sTemp = "";
                // ISyou is reset so the worsening section decides "无" on its own findings.
                ISyou = false;
                FileLog.WriteLog("（3）质量劣化输出开始");
                if (qrPart1.If_Worse)
                {
                    sectionNo++;
                    sTemp = (Convert.ToString(sectionNo) + "、" + "质量劣化");
                    wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // Worsening means the rank number grows. For example, last rank 5 and current
                    // rank 12 give 7, which is flagged when TotalRankWorselimit is below 7.
                    if (drBusiScoreYdAll.Length != 0 && (!string.IsNullOrEmpty(drBusiScoreYdAll[0]["RANK"].ToString())) && (!string.IsNullOrEmpty(drBusiScoreYdAll[0]["LASTRANK"].ToString())))
                    {
                        if (Convert.ToInt32(drBusiScoreYdAll[0]["RANK"]) - Convert.ToInt32(drBusiScoreYdAll[0]["LASTRANK"]) > Convert.ToInt32(qrPart1.TotalRankWorselimit))
                        {
                            sTemp = ("网络与业务质量综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名");
                            wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            ISyou = true;
                        }
                    }
                    // Rows without a last rank are excluded, so only items that have a previous
                    // issue can count as worsened.
                    DataRow[] drBusiScoreW = dtBusiScore.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (drBusiScoreW.Length != 0)
                    {
                        for (int i = 0; i < drBusiScoreW.Length; i++)
                        {
                            if (i > 0)
                            {
                                stb.Append("、");
                            }
                            stb.Append(drBusiScoreW[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));	//'2016-11-16 显示业务名称
                            listAllListForChengXiang.Add(drBusiScoreW[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                        }
                        stb.Append(drBusiScoreW.Length).Append("个业务劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        stb.Clear();
                        ISyou = true;
                    }
                    DataRow[] drDimScoreW = dtDimScore.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (drDimScoreW.Length != 0)
                    {
                        for (int i = 0; i < drDimScoreW.Length; i++)
                        {
                            if (i > 0)
                            {
                                stb.Append("、");
                            }
                            stb.Append(drDimScoreW[i]["DimName"].ToString());
                            listDim1.Add(drDimScoreW[i]["DimName"].ToString());
                        }
                        stb.Append(drDimScoreW.Length).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        stb.Clear();
                        ISyou = true;
                    }
                    if (!ISyou)
                    {
                        wordHelper.ExportTxt(@"无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }                
                FileLog.WriteLog("（3）质量劣化输出结束");
                sectionNo++;
                sTemp = (Convert.ToString(sectionNo) + "、" + "指标填报情况");
                wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // DIndCompleteDetail[province] index 1 holds the completion ratio and index 2 the
                // abnormal count. The ratio is scaled to a percentage, for example 0.9532 gives
                // "95.32%".
                string indicatorCompliteRate = DIndCompleteDetail[province][1];
                indicatorCompliteRate = WordOutputUtil.HandleDecimal(Convert.ToString(Convert.ToDouble(indicatorCompliteRate) * 100.0), 2) + "%";
                sTemp = (province + "指标完成率" + indicatorCompliteRate + "，异常指标个数" + DIndCompleteDetail[province][2] + "个。");
                wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                sectionNo++;
                sTemp = (Convert.ToString(sectionNo) + "、" + "班组建设");
                wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // Only the exact value "是" produces 已. Anything else prints 未. Index 3 holds the
                // staff count.
                string personManageDetail = DPersonManageDetail[province][1] == "是" ? "已" : "未";
                sTemp = province + personManageDetail + "建立质量管理室，质量管理专职人员数量" + DPersonManageDetail[province][3] + "位。";
                wordHelper.ExportTxt(sTemp, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("（4）班组建设输出结束");
                stb.Append("各项质量短板、质量劣化的分析和后续措施请同时按照以下表格的形式填报，与整体报告一并报总部。" + "\n");
                wordHelper.ExportTxt(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // The workbook is generated into excelTempPath under this name and embedded from
                // that same path. Both calls must use the same name.
                string excelFileName = "第" + quarter + "期-" + province + ".xlsx";
                GenerateFeedbackExcel(listBusiness, listDim, listBusiness1, listDim1, listAllListForChengXiang, province, excelFileName, qid, rid, province);
                wordHelper.InsertExcelObject(excelTempPath + excelFileName, excelFileName);
                wordHelper.InsertBreakNextPage();
                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用结束");

                FileLog.WriteLog("第二部分输出开始：" + province);
                string text_time = string.Empty;
                string LastRid = string.Empty;

                // rid is escaped before it is spliced into the SQL. Rows[0] requires the report to
                // exist in TB_REPORT.
                text_time = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(rid ?? string.Empty) + "'";
                LastRid = DBHelper.MySqlHelpers.GetDataTable(text_time).Rows[0][0].ToString();

                wordHelper.InsertTitle(Constant.BeforeTitleStr[b] + " 中国移动网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1);

                // The detail rows are sorted by dimension and then by indicator, so the table
                // groups indicators under their dimension.
                DataRow[] drNameOfBusi = dtAllCity.Select("", "SDimID, SDIId");
                // Two header rows come before the data. The first holds the group titles and the
                // second the sub-columns. Data row i goes to array row i + 2.
                int row = drNameOfBusi.Length + 2;
                int column = 11;
                string[,] strBusinessLines = null;
                strBusinessLines = new string[row, column];
                strBusinessLines[0, 0] = "四轮驱动";
                strBusinessLines[0, 1] = "维度";
                strBusinessLines[0, 2] = "指标";
                strBusinessLines[0, 3] = "指标值";
                strBusinessLines[0, 4] = "";
                strBusinessLines[0, 5] = "";
                strBusinessLines[0, 6] = "";
                strBusinessLines[0, 7] = "";
                strBusinessLines[0, 8] = "";
                strBusinessLines[0, 9] = "指标排名";
                strBusinessLines[0, 10] = "";
                strBusinessLines[1, 0] = "";
                strBusinessLines[1, 1] = "";
                strBusinessLines[1, 2] = "";
                strBusinessLines[1, 3] = "本期";
                strBusinessLines[1, 4] = "全国";
                strBusinessLines[1, 5] = "最优";
                strBusinessLines[1, 6] = "最差";
                strBusinessLines[1, 7] = "上期";
                strBusinessLines[1, 8] = "变化";
                strBusinessLines[1, 9] = "本期";
                strBusinessLines[1, 10] = "上期";
                for (int i = 0; i < row - 2; i++)
                {
                    // Rows with an empty noP_NUMBER are not filled in, so their cells stay null in
                    // the array passed to the table export.
                    if (drNameOfBusi[i]["noP_NUMBER"].ToString() != "")
                    {
                        if (type == 2)
                        {
                            drNameOfBusi[i]["ORDER_REL"] = drNameOfBusi[i]["rank"].ToString();
                            if (drNameOfBusi[i]["lasT_RANK"].ToString() != "0")
                            {
                                drNameOfBusi[i]["LAST_ORDER_REL"] = drNameOfBusi[i]["lasT_RANK"].ToString();
                            }
                        }
                        if (type == 1)
                        {
                            // In type 1, the rank is passed through ORDER_REL together with
                            // prO_NUM. A rank of 0 gives an empty cell.
                            int panduandaxiao = int.Parse(drNameOfBusi[i]["prO_NUM"].ToString());
                            int rank = int.Parse(drNameOfBusi[i]["rank"].ToString());
                            string ORDERORDER_REL = (rank == 0) ? "" : WordOutputUtil.ORDER_REL(panduandaxiao, rank);
                            drNameOfBusi[i]["ORDER_REL"] = ORDERORDER_REL;
                            if (drNameOfBusi[i]["LAST_PRO_NUM"].ToString() != string.Empty)
                            {
                                int LASTpanduandaxiao = int.Parse(drNameOfBusi[i]["LAST_PRO_NUM"].ToString());
                                int LASTrank = int.Parse(drNameOfBusi[i]["lasT_RANK"].ToString());
                                string LASTORDERORDER_REL = (LASTrank == 0) ? "" : WordOutputUtil.ORDER_REL(LASTpanduandaxiao, LASTrank);
                                drNameOfBusi[i]["LAST_ORDER_REL"] = LASTORDERORDER_REL;
                            }
                        }
                        if (drNameOfBusi[i]["lasT_RANK"].ToString() != "0" && drNameOfBusi[i]["rank"].ToString() != "0")
                        {
                            Convert.ToInt16(drNameOfBusi[i]["rank"].ToString());
                            Convert.ToInt16(drNameOfBusi[i]["lasT_RANK"].ToString());
                        }
                        string PaiMingBianHua = string.Empty;
                        // This compares the indicator between the last report and this one by
                        // NOP_NUMBER and SOURCENAME.
                        DataTable d = baseService.GetResult(baseService.getSQL("notUpdateInd", new object[] { LastRid, rid, drNameOfBusi[i]["SDIId"].ToString() }));
                        if (d.Rows.Count == 0 || d.Rows[0]["NOP_NUMBER"].ToString() != d.Rows[0]["LAST_NOP_NUMBER"].ToString() || d.Rows[0]["SOURCENAME"].ToString() != d.Rows[0]["LAST_SOURCENAME"].ToString())
                        {
                            drNameOfBusi[i]["ORDER_CHANGE"].ToString();
                        }
                        // The change column is this issue's value minus last issue's, for example
                        // 98.5 - 97.2 = 1.3. It stays empty unless both values are numeric.
                        if (drNameOfBusi[i]["lasT_SCORE"].ToString() != string.Empty && drNameOfBusi[i]["iData"].ToString() != string.Empty && (WordOutputUtil.IsNumber(drNameOfBusi[i]["iData"].ToString()) == true && WordOutputUtil.IsNumber(drNameOfBusi[i]["lasT_SCORE"].ToString()) == true))
                        {
                            PaiMingBianHua = Convert.ToString(Convert.ToDouble(WordOutputUtil.HandleDecimal(drNameOfBusi[i]["iData"].ToString())) - Convert.ToDouble(WordOutputUtil.HandleDecimal(drNameOfBusi[i]["lasT_SCORE"].ToString())));
                        }
                        strBusinessLines[i + 2, 0] = drNameOfBusi[i]["BusinessName"].ToString().Replace(busiNamePrefix, "");   //加载业务
                        strBusinessLines[i + 2, 1] = drNameOfBusi[i]["DimName"].ToString();                        //加载维度部分
                        strBusinessLines[i + 2, 2] = drNameOfBusi[i]["SDIName"].ToString();                        //加载指标
                        strBusinessLines[i + 2, 3] = WordOutputUtil.HandleDecimal(drNameOfBusi[i]["iData"].ToString());
                        strBusinessLines[i + 2, 4] = WordOutputUtil.HandleDecimal(drNameOfBusi[i]["avG_SCORE"].ToString());
                        strBusinessLines[i + 2, 5] = WordOutputUtil.HandleDecimal(drNameOfBusi[i]["besT_SCORE"].ToString());
                        strBusinessLines[i + 2, 6] = WordOutputUtil.HandleDecimal(drNameOfBusi[i]["worsT_SCORE"].ToString());
                        strBusinessLines[i + 2, 7] = WordOutputUtil.HandleDecimal(drNameOfBusi[i]["lasT_SCORE"].ToString());
                        strBusinessLines[i + 2, 8] = WordOutputUtil.HandleDecimal(PaiMingBianHua);
                        // A relative or raw order of "0" is shown as an empty cell.
                        strBusinessLines[i + 2, 9] = drNameOfBusi[i]["ORDER_REL"].ToString() != "0" ? drNameOfBusi[i]["ORDER_REL"].ToString() : "";
                        strBusinessLines[i + 2, 10] = drNameOfBusi[i]["LAST_ORDER_REL"].ToString() != "0" ? drNameOfBusi[i]["LAST_ORDER_REL"].ToString() : "";
                    }
                }
                wordHelper.ExportIndexDetailTable2(strBusinessLines, ParagraphLevelFontStyle.Font, 10.5f, row, column);
                FileLog.WriteLog("第二部分输出结束：" + province);

                FileLog.WriteLog("插入雷达图调用开始");

                // Business rows whose rank is '100' are left out of the business radar. SBUSIID
                // ordering fixes the order of the axes.
                DataRow[] drBusiness = dtBusiScore.Select(@"RANK <> '100'", "SBUSIID");
                DataRow[] drDimension = dtDimScore.Select(@"SDimID <> '0000'");

                // The helper is sized by the number of businesses and dimensions, so these arrays
                // must be the ones passed to RadarPic.
                excelTool = new QExcelHelper(radarPath, drBusiness.Length, drDimension.Length);
                excelTool.OpenRadarExcel();
                wordHelper.insertXlChart(excelTool.RadarPic(drBusiness, province, "BusiRadar", true, "图表 1"), "BusiRadar");
                // There is a five-second pause between the two chart inserts, which both come from
                // the same open workbook.
                Thread.Sleep(5000);
                wordHelper.insertXlChart(excelTool.RadarPic(drDimension, province, "DimRadar", false, "图表 1"), "DimRadar");
                // Excel is closed here on success. The catch closes it on failure.
                excelTool.CloseExcel();
                FileLog.WriteLog("插入雷达图调用结束");

                // Page numbers and the table of contents are added after all the content. Updating
                // TablesOfContents[1] then picks up every heading and its final page.
                wordHelper.InsertPageNumber();
                wordHelper.GoToPage(2);
                wordHelper.AddContent();
                wordHelper.ParagraphFormat();
                wordHelper.myWordDoc.TablesOfContents[1].Update();  // 更新目录
                wordHelper.formatContent();
                wordHelper.SaveAndClose();

                FileLog.WriteLog("分省册" + province + "结束");
                #endregion
            }
            catch (Exception e)
            {
                // On failure, the Word document is closed without saving and Excel is closed too,
                // so no Office instance is left holding the files.
                FileLog.WriteLog("Exception：" + province + e.Message.ToString());
                if (wordHelper != null && wordHelper.myWordDoc != null)
                {
                    wordHelper.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                // A single-province run rethrows the exception. A batch run instead appends the
                // message to a dated error file in wordOutPath.
                if (isAll == false)
                {
                    throw e;
                }
                string error = @wordOutPath + @"error" + DateTime.Now.ToString("yyyyMMdd") + @".txt";
                string errorContent = (province + "生成失败, 发生异常：" + e.Message.ToString());
                WordOutputUtil.writeToTxt(errorContent, error);
            }
        }
    }
}
