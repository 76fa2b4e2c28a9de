/*
 * Builds one province's quarterly quality report as a Word document. Its data comes from dimension
 * scores read through BaseService, per-indicator rows held in the ASP.NET runtime cache, and a few
 * direct MySQL queries; WordHelper and QExcelHelper do the writing. ExportWord runs top to bottom
 * in document order: the cover and a reserved contents page, part one, the problem sections, part
 * two, the appendix, the bookmarked charts and then the contents table. The cached indicator table
 * is shared between stages, because part two writes ranking columns into it that the appendix
 * reads back. EscapeSqlValue prepares the values that are spliced into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALRAVIA.DataAccess;
using System.Data;
using DBHelper;
using RALRAVIA.Utils;
using RALRAVIA.Model;
using RALRAVIA.Service;
using MySql.Data.MySqlClient;
using System.Data.Odbc;

namespace RALRAVIA.Service
{
    public partial class QuarterReport
    {
        /// <summary>
        /// Writes one province's quarterly Word report: cover, overall summary,
        /// shortfall/deterioration/deviation lists, per-indicator analysis, appendix tables, and
        /// finally the radar and bar charts. When isAll is false any failure is rethrown; when it
        /// is true the failure is appended to a dated error file instead.
        /// </summary>
        private void ExportWord(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            // Starts as null so the catch block can tell whether a Word helper was ever created
            // before the failure; only a non-null helper with an open document is closed there.
            WordHelper myword = null;
            string sqlRid;
            string sqlProvince;
            string fileName;
            string rootPath;
            string blankLines;
            string coverTitle;
            string coverDate;
            string headerText;
            int titleIndex;
            StringBuilder articlesString;
            RALRAVIA.DataAccess.BaseService baseOBJ;
            string sqlTxt;
            DataTable dtIndScore;
            DataTable articlesData;
            DataRow[] nationScore;
            int rankNation;
            int rankLastNation;
            string nationRank;
            string strRankChange;
            string strRankChangeTrend;
            int changeDisType;
            int i;
            DataRow[] improvementSpaceScore;
            string strImprovementMark;
            double maxScore;
            DataRow[] SQL_DimScoreR;
            DataRow[] SQL_LastDimScoreR;
            int scoreUpCount;
            int scoreDownCount;
            int scoreKeepCount;
            string IP_RankUpNumber;
            string IP_RankKeepNumber1;
            string IP_RankDownNumber;
            string IP_ScoreUpNumber;
            string IP_ScoreKeepNumber;
            string IP_ScoreDownNumber;
            string ChangeRes;
            string StrScoreUpDown;
            DataRow[] fieldDimScore;
            string FourDim;
            double LTSCOREa;
            double DXSCOREa;
            double MINESCORE;
            double PXN_value_mineValue;
            string changeResValue;
            string strTxt;
            string strTxt2;
            int countNumber;
            bool flag;
            string strCentTile;
            DataTable dtIndScoreSpecial;
            int CountSpecial;
            DataTable dtIndStandard;
            int answer;
            DataRow[] listZBDimInd_Short;
            DataRow[] listZBDimInd_Worse;
            DataTable TB_DeviateTask;
            string deviateSql;
            object obj_task_id;
            string task_id;
            string sql_deviate;
            string ruleDetail;
            string LastRid;
            int dimIndex;
            int indicatorIndex;
            string strChangeRes;
            int rankUpCount;
            int rankDownCount;
            int rankKeepCount;
            Dictionary<string, List<int>> listStringIndicatorGrow;
            Dictionary<string, List<int>> listStringIndicatorDown;
            List<int> _listStringDimGrow;
            List<int> _listStringDimDown;
            DataRow[] CurrentDimIndScore;
            StringBuilder change;
            string changeRes;
            string yearChangeRes;
            string rankChangeText;
            string marginText;
            string isPositive;
            double currentScore;
            double lastScore;
            string strIData;
            string strLastScore;
            string strPreLastScore;
            string strLastYearScore;
            int proNum;
            int rankValue;
            int lastProNum;
            int lastRankValue;
            string orderRel;
            string sdiName;
            string sdiId;
            string changeLimit;
            double preLastScore;
            double scoreChange;
            double lastScoreChange;
            double lastYearScore;
            double preLastYearScore;
            double yearScoreChange;
            double lastYearScoreChange;
            string yearMarginText;
            int rankCurrent;
            int rankLast;
            double LTMINESCORE;
            double DXMINESCORE;
            double mineScore;
            double standardDiff;
            string lastChangeRes;
            double preLastScoreValue;
            double prePreLastScore;
            string compareSdiName;
            string compareSdiId;
            string compareChangeLimit;
            double lastPeriodChange;
            double prePeriodChange;
            string lastMarginText;
            double currentMargin;
            double lastMargin;
            int tableRowNum3;
            int tableColumNum3;
            string[,] table2Str;
            string pxn_type;
            string pillarValue;
            DataTable DT_is_update;
            string StrTile;
            string SanzhouN_value;
            string SanzhouN_value_LAST;
            double changePxn;
            bool isReached;
            bool lastReached;
            int tableRowNum4;
            int tableColumNum4;
            string[,] table3Str;
            DataRow[] radarRows;
            DataTable pillarData;
            DataRow[] pillarAll;
            DataRow[] pillarFields;
            string pillarDes;

            // Everything from file creation to saving sits in one try block, so a failure at any
            // stage ends in the single catch at the bottom that closes Word and Excel. Such
            // failures include a missing cache entry, an empty query result or a non-numeric cell.
            try
            {
                //输出文档内容：整体部分
                FileLog.WriteLog("ExportWord");
                // rid and province are concatenated into MySQL string literals below. Backslashes
                // are doubled and single quotes doubled, so a value like O'Neil becomes O''Neil
                // inside the quotes.
                sqlRid = EscapeSqlValue(rid);
                sqlProvince = EscapeSqlValue(province);
                // Output name depends only on year and province, so a second run for the same
                // province writes to the same path.
                fileName = year + "年网络与业务质量季度报告-" + province + "册.docx";
                // wordOutPath is joined with a backslash, so for year Y and province P the path is
                // wordOutPath\Y年网络与业务质量季度报告-P册.docx.
                rootPath = this.wordOutPath + "\\" + fileName;
                FileLog.WriteLog("WordHelper");
                myword = new WordHelper(rootPath);
                // buildWordFile is called right after construction and before the line-spacing
                // setting, so every later insertion goes into the document it creates.
                myword.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                // Line spacing is set once, before the first paragraph, so the cover, body and
                // tables are all written after it.
                myword.setLineSpacing(Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpace1pt5);

                //封面
                blankLines = "\n\n\n\n\n\n\n";
                // The blank-line runs at 10.5pt push the cover text down the page; the two 36pt
                // title lines and the 22pt quarter line form the cover. The trailing bool is false
                // only for these spacer runs.
                myword.InsertTitle(blankLines, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                coverTitle = "示例运营商";
                myword.InsertTitle(coverTitle, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6, true);
                // The title carries a line break so the province volume label sits on its own
                // line; e.g. province P gives the report title on one line and "（P册）" on the next.
                coverTitle = "网络与业务质量季度报告\n（" + province + "册）";
                myword.InsertTitle(coverTitle, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6, true);
                blankLines = "\n\n\n\n\n\n\n\n\n";
                myword.InsertTitle(blankLines, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                // e.g. year Y and quarter 2 print "Y年第2季" as the last cover line.
                coverDate = year + "年第" + quarter + "季";
                myword.InsertTitle(coverDate, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22f, 6, true);
                // Two breaks leave page 2 empty. The table of contents is added there after the
                // rest of the document is written (see GoToPage(2) at the end).
                myword.InsertBreakNextPage();
                myword.InsertBreakNextPage();
                // e.g. quarter 3 and province P give a header ending in "-P册-第3季" followed by a
                // newline.
                headerText = " 示例运营商网络与业务质量季度报告-" + province + "册-第" + quarter + "季\n";
                // The header text repeats the province and quarter on every page after the cover.
                myword.ExportHeaderFooter(headerText, true, "", true);

                // titleIndex selects the numbering prefix from Constant.BeforeTitleStr. It is
                // advanced once per first-level section, so part one uses index 0 and part two
                // index 1.
                titleIndex = 0;
                FileLog.WriteLog("第一部分输出" + province);
                // The heading level argument follows one pattern in this method: 1 for part titles
                // and the appendix, 2 for dimension headings, 3 for indicator headings and 6 for
                // cover lines.
                myword.InsertTitle(Constant.BeforeTitleStr[titleIndex] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);
                titleIndex++;

                // articlesString is the buffer for almost every paragraph below. Each block clears
                // it after exporting, so text from one paragraph never leaks into the next.
                articlesString = new StringBuilder();
                // A single BaseService serves the named statements Select_DimScore_ByRid,
                // IndStandard and Deviate; each call pairs a statement name with WHERE text built
                // in this method.
                baseOBJ = new RALRAVIA.DataAccess.BaseService();
                FileLog.WriteLog("sql文调用开始：Select_DimScore_ByRid");
                // SCORE100<>'' drops dimensions that have no 100-point score this round.
                sqlTxt = "WHERE T1.RID = '" + sqlRid + "' AND T1.CITY_NO='" + sqlProvince + "' AND T1.SCORE100<>''";
                // The WHERE text refers to alias T1, so it only fits statements that alias their
                // main table as T1. The returned rows feed the overall rank, the improvement list,
                // the dimension table, the problem sections, the per-dimension precounts and both
                // charts.
                dtIndScore = baseOBJ.GetDataTableToIDWhere("Select_DimScore_ByRid", sqlTxt);
                FileLog.WriteLog("sql文调用结束：Select_DimScore_ByRid");

                // The per-indicator table for this province must already sit in the runtime cache
                // under qid + province. If it is absent, the first Select on it fails and the
                // whole province ends in the catch block. Columns ORDER_REL, LAST_ORDER_REL,
                // ORDER_CHANGE and ORDER_CHANGE_ABS are written into this cached table during part
                // two and read again by the appendix.
                articlesData = (DataTable)System.Web.HttpRuntime.Cache.Get(qid + province);

                // SDimID '0000' is the overall index row. The code requires exactly one such row
                // with numeric RANK and LASTRANK; an empty LASTRANK makes Convert.ToInt32 throw.
                nationScore = dtIndScore.Select("SDimID = '0000'");
                rankNation = System.Convert.ToInt32(nationScore[0]["RANK"].ToString());
                rankLastNation = System.Convert.ToInt32(nationScore[0]["LASTRANK"].ToString());
                // DimRank_Disc turns the numeric rank into the wording used by every non-type-2
                // report; the same helper is applied to each dimension rank in the table below.
                nationRank = DimRank_Disc(rankNation);
                // DimRank_Change takes the current rank first and the previous rank second. Its
                // text is reused in the opening sentence and again in the table's summary row.
                strRankChange = DimRank_Change(rankNation, rankLastNation);
                // Absolute rank movement for the summary cell; e.g. rank 5 now and 8 last quarter
                // gives "3".
                strRankChangeTrend = System.Convert.ToString(Math.Abs(rankLastNation - rankNation));
                // 1 selects the wording set with 改善明显/劣化明显/变化不大 from CHANGE_DIS; 0, used
                // elsewhere, yields 提升/劣化/持平.
                changeDisType = 1;

                // type 2 prints the raw numeric ranks and the previous rank. Other types use the
                // DimRank_Disc wording and omit last quarter's rank.
                if (type == 2)
                {
                    // e.g. rank 5 and last rank 8 give "...全国排名5,上季度排名8，相比上季评分排名", then the
                    // DimRank_Change text and "。". The RANK and LASTRANK cells are printed as
                    // stored.
                    articlesString = articlesString.Append(province).Append(year).Append("年第").Append(quarter).Append("季度网络与业务质量综合评估全国排名").Append(nationScore[0]["RANK"].ToString()).Append(",上季度排名").Append(nationScore[0]["LASTRANK"].ToString()).Append("，相比上季评分排名").Append(strRankChange).Append("。");
                }
                else
                {
                    articlesString = articlesString.Append(province).Append(year).Append("年第").Append(quarter).Append("季度网络与业务质量综合评估全国排名").Append(nationRank).Append("，相比上季评分排名").Append(strRankChange).Append("。");
                }

                // With If_UpSpace false the paragraph holds only the ranking sentence; the
                // improvement list and the overall change counts are both skipped.
                if (qrPart1.If_UpSpace)
                {
                    FileLog.WriteLog("***维度提升空间调用开始");
                    #region "准备分析维度情况"
                    // Dimensions ranked 20th or lower are listed as having room to improve.
                    improvementSpaceScore = dtIndScore.Select(" SDimID<>'0000' AND RANK >= '20'");
                    strImprovementMark = "";

                    // When no dimension is that low, the lowest-scoring dimension is named
                    // instead. It is skipped only when both the lowest and the highest score equal
                    // 100, i.e. every dimension is at full marks.
                    if (improvementSpaceScore.Length == 0)
                    {
                        // The fallback list excludes the overall row and is ordered by doubleScore
                        // ascending, so index 0 is the lowest-scoring dimension and the last index
                        // the highest. The full-marks check then reads SCORE100 from those two
                        // rows.
                        improvementSpaceScore = dtIndScore.Select("SDimID<>'0000'", "doubleScore ASC");
                        // 100 is treated as full marks on the SCORE100 scale used by the check
                        // below.
                        maxScore = 100;
                        if (improvementSpaceScore.Length != 0)
                        {
                            if (System.Convert.ToDouble(improvementSpaceScore[0]["SCORE100"]) != maxScore || System.Convert.ToDouble(improvementSpaceScore[improvementSpaceScore.Length - 1]["SCORE100"]) != maxScore)
                            {
                                // e.g. dimension scores 92, 97 and 100 name the 92 dimension.
                                // Scores that are all 100 leave strImprovementMark empty, so an
                                // empty string is appended.
                                strImprovementMark = improvementSpaceScore[0]["DimName"].ToString() + "有一定提升空间。";
                            }
                        }
                    }
                    else
                    {
                        // Builds "A、B、C、" and then trims the trailing separator before adding the
                        // closing phrase.
                        for (i = 0; i < improvementSpaceScore.Length; i++)
                        {
                            strImprovementMark = strImprovementMark + improvementSpaceScore[i]["DimName"].ToString() + "、";
                        }
                        // Drops the trailing "、", so dimensions A and B give "A、B" before the
                        // closing phrase is added.
                        strImprovementMark = DeleteLastCharacter(strImprovementMark);
                        strImprovementMark += "有一定提升空间。";
                    }
                    articlesString.Append(strImprovementMark);
                    #endregion
                    #region "准备维度变化描述"
                    // These counters start at zero for the overall summary and are reused later as
                    // each dimension's score counts in part two.
                    scoreUpCount = 0;
                    scoreDownCount = 0;
                    scoreKeepCount = 0;

                    // Smaller rank numbers are better, so RANK - LAST_RANK < 0 is a rise.
                    // LAST_RANK '0' marks an indicator with no previous ranking and is left out of
                    // all three counts.
                    rankUpCount = articlesData.Select("LAST_RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                    rankDownCount = articlesData.Select("LAST_RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                    rankKeepCount = articlesData.Select("LAST_RANK <> '0' AND RANK - LAST_RANK = 0").Length;

                    // Score movement counts cover every indicator row regardless of dimension.
                    SQL_LastDimScoreR = articlesData.Select();

                    // Each row is classified at most once, so the up, down and keep counts
                    // together never exceed the number of indicator rows.
                    foreach (DataRow DR in SQL_LastDimScoreR)
                    {
                        // Rows missing either the current or last value are not classified. The
                        // non-short-circuit | still evaluates both sides, which is harmless here.
                        if (!(DR["iData"].ToString() == "" | DR["lasT_SCORE"].ToString() == ""))
                        {
                            // Mode 0 returns 劣化/提升/持平. Any other result falls through the switch
                            // uncounted.
                            switch (CHANGE_DIS(DR["sdiName"].ToString(), DR["changE_LIMIT"].ToString(), System.Convert.ToDouble(HandleDecimal(DR["iData"].ToString())), System.Convert.ToDouble(HandleDecimal(DR["lasT_SCORE"].ToString())), DR["iISPositive"].ToString(), 0))
                            {
                                case "劣化":
                                    scoreDownCount++;
                                    break;
                                case "提升":
                                    scoreUpCount++;
                                    break;
                                case "持平":
                                    scoreKeepCount++;
                                    break;
                            }
                        }
                    }
                    // A zero count drops its clause entirely, so the sentence only mentions
                    // categories that occur.
                    IP_RankUpNumber = rankUpCount == 0 ? "" : rankUpCount + "个指标排名上升，";
                    IP_RankKeepNumber1 = rankKeepCount == 0 ? "" : rankKeepCount + "个指标排名持平，";
                    IP_RankDownNumber = rankDownCount == 0 ? "" : rankDownCount + "个指标排名下降，";
                    IP_ScoreUpNumber = scoreUpCount == 0 ? "" : scoreUpCount + "个指标提升，";
                    IP_ScoreKeepNumber = scoreKeepCount == 0 ? "" : scoreKeepCount + "个指标持平，";
                    IP_ScoreDownNumber = scoreDownCount == 0 ? "" : scoreDownCount + "个指标劣化，";
                    // ChangeRes collects the score clauses and StrScoreUpDown the rank clauses.
                    // e.g. 3 up, 0 flat and 2 worse scores give "3个指标提升，2个指标劣化，" before the last
                    // character is removed.
                    ChangeRes = IP_ScoreUpNumber + IP_ScoreKeepNumber + IP_ScoreDownNumber;
                    StrScoreUpDown = IP_RankUpNumber + IP_RankKeepNumber1 + IP_RankDownNumber;
                    // Removes the trailing "，" left by the last non-empty clause.
                    ChangeRes = DeleteLastCharacter(ChangeRes);
                    StrScoreUpDown = DeleteLastCharacter(StrScoreUpDown);
                    // If every count is zero, the sentence still prints with empty segments around
                    // "；".
                    articlesString.Append("全部参评指标中，" + ChangeRes + "；" + StrScoreUpDown + "。");
                    #endregion
                }

                // The overall paragraph is exported whether or not If_UpSpace added anything, so
                // the ranking sentence always appears.
                myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                FileLog.WriteLog("***维度提升空间调用结束");
                //输出各方面排名变化情况表格
                FileLog.WriteLog("四方面各维度状况表格调用开始");
                // Sort by field and then by in-field sort code. This order drives the dimension
                // table, the per-dimension precounts and the bar chart data.
                SQL_DimScoreR = dtIndScore.Select(" SDimID<>'0000'", "DimField, SDimSortCode");
                // If_DimTable only controls the table. SQL_DimScoreR above is still computed
                // because the precounts, the dimension count sentence and the bar chart need it.
                if (qrPart1.If_DimTable)
                {
                    myword.ExportTxt("各维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    // Two header rows plus one summary row around the dimensions; e.g. 12
                    // dimensions give 15 rows.
                    int tableRowNum = SQL_DimScoreR.Length + 3;
                    int tableColumNum = 6;
                    // table1Str is allocated in the branch below so its width matches the type;
                    // the row count is the same for both types.
                    string[,] table1Str = null;
                    // type 2 has an extra "上季" column, so 6 columns instead of 5. Every index
                    // written below must stay within the narrower array for other types.
                    if (type == 2)
                    {
                        table1Str = new string[tableRowNum, tableColumNum];
                        // Row 0 holds the column group titles, with the province heading in column
                        // 2 and empty cells to its right. Row 1 holds the subheadings beneath it.
                        table1Str[0, 0] = "方面";
                        table1Str[0, 1] = "维度";
                        table1Str[0, 2] = province + "各维度质量全国排名情况";
                        table1Str[0, 3] = "";
                        table1Str[0, 4] = "";
                        table1Str[0, 5] = "";
                        table1Str[1, 0] = "";
                        table1Str[1, 1] = "";
                        table1Str[1, 2] = "本季";
                        table1Str[1, 3] = "上季";
                        table1Str[1, 4] = "排名变化";
                        table1Str[1, 5] = "";
                    }
                    else
                    {
                        // Five columns for non-type-2 reports: aspect, dimension, rank wording,
                        // change wording and absolute change.
                        table1Str = new string[tableRowNum, tableColumNum - 1];
                        table1Str[0, 0] = "方面";
                        table1Str[0, 1] = "维度";
                        table1Str[0, 2] = province + "各维度质量全国排名情况";
                        table1Str[0, 3] = "";
                        table1Str[0, 4] = "";
                        table1Str[1, 0] = "";
                        table1Str[1, 1] = "";
                        table1Str[1, 2] = "本季";
                        table1Str[1, 3] = "排名变化";
                        table1Str[1, 4] = "";
                    }

                    // Dimension rows start at index 2, after the two header rows, in the field and
                    // sort-code order of SQL_DimScoreR.
                    for (int i_table1 = 0; i_table1 < SQL_DimScoreR.Length; i_table1++)
                    {
                        table1Str[i_table1 + 2, 0] = SQL_DimScoreR[i_table1]["DimFieldName"].ToString();
                        table1Str[i_table1 + 2, 1] = SQL_DimScoreR[i_table1]["DimName"].ToString();
                        // RANK must hold an integer for every dimension; an empty or non-numeric
                        // value throws, and the province ends in the catch block.
                        int dimRank = System.Convert.ToInt32(SQL_DimScoreR[i_table1]["RANK"].ToString());
                        string dimLastRankText = "";
                        string dimRankDisc = DimRank_Disc(dimRank);
                        string dimRankChange = "";
                        string dimRankChangeAbs = "";
                        // A dimension with no previous rank keeps blank last-rank and change cells
                        // instead of failing conversion.
                        if (SQL_DimScoreR[i_table1]["LASTRANK"].ToString() != string.Empty)
                        {
                            int dimLastRank = System.Convert.ToInt32(SQL_DimScoreR[i_table1]["LASTRANK"].ToString());
                            dimLastRankText = SQL_DimScoreR[i_table1]["LASTRANK"].ToString();
                            dimRankChange = DimRank_Change(dimRank, dimLastRank);
                            // e.g. a last rank of 8 and a rank of 5 give the DimRank_Change text
                            // and an absolute value of "3".
                            dimRankChangeAbs = System.Convert.ToString(Math.Abs(dimLastRank - dimRank));
                        }
                        if (type == 2)
                        {
                            table1Str[i_table1 + 2, 2] = SQL_DimScoreR[i_table1]["RANK"].ToString();
                            table1Str[i_table1 + 2, 3] = dimLastRankText;
                            table1Str[i_table1 + 2, 4] = dimRankChange;
                            table1Str[i_table1 + 2, 5] = dimRankChangeAbs;
                        }
                        else
                        {
                            table1Str[i_table1 + 2, 2] = dimRankDisc;
                            table1Str[i_table1 + 2, 3] = dimRankChange;
                            table1Str[i_table1 + 2, 4] = dimRankChangeAbs;
                        }
                    }
                    // The summary row reuses the overall values taken from the '0000' row rather
                    // than totalling the dimension rows.
                    table1Str[tableRowNum - 1, 0] = "汇总";
                    // tableRowNum - 3 equals the dimension count, e.g. 15 - 3 = 12.
                    table1Str[tableRowNum - 1, 1] = ("合计" + System.Convert.ToString(tableRowNum - 3) + "维度");
                    if (type == 2)
                    {
                        table1Str[tableRowNum - 1, 2] = nationScore[0]["RANK"].ToString();
                        table1Str[tableRowNum - 1, 3] = nationScore[0]["LASTRANK"].ToString();
                        table1Str[tableRowNum - 1, 4] = strRankChange;
                        table1Str[tableRowNum - 1, 5] = strRankChangeTrend;
                        // The column count passed matches the allocated width: 6 here and 5 in the
                        // other branch.
                        myword.ExportDimisionTable(table1Str, ParagraphLevelFontStyle.Font, 12, tableRowNum, tableColumNum);
                    }
                    else
                    {
                        table1Str[tableRowNum - 1, 2] = nationRank;
                        table1Str[tableRowNum - 1, 3] = strRankChange;
                        table1Str[tableRowNum - 1, 4] = strRankChangeTrend;
                        myword.ExportDimisionTable(table1Str, ParagraphLevelFontStyle.Font, 12, tableRowNum, tableColumNum - 1);
                    }
                }
                // Cleared here because the opening paragraph, including any improvement text, was
                // already exported above.
                articlesString.Clear();
                FileLog.WriteLog("四方面各维度状况表格调用结束");
                FileLog.WriteLog("四方面选项展开描述调用开始");
                // DimField 1 to 4 are emitted in this fixed order, each as its own paragraph. A
                // field with no dimensions is skipped silently.
                if (qrPart1.If_FourField)
                {
                    // Fields are selected by comparing DimField as text. Each non-empty field is
                    // passed to FourField with the report settings, rid and province, and the
                    // returned text is written after the field's label.
                    fieldDimScore = dtIndScore.Select("DimField='1'");
                    if (fieldDimScore.Length != 0)
                    {
                        FourDim = FourField(fieldDimScore, qrPart1, rid, province);
                        articlesString.Append("个人业务方面，").Append(FourDim);
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                    }
                    fieldDimScore = dtIndScore.Select("DimField='2'");
                    if (fieldDimScore.Length != 0)
                    {
                        FourDim = FourField(fieldDimScore, qrPart1, rid, province);
                        articlesString.Append("家庭业务方面，").Append(FourDim);
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                    }
                    fieldDimScore = dtIndScore.Select("DimField='3'");
                    if (fieldDimScore.Length != 0)
                    {
                        FourDim = FourField(fieldDimScore, qrPart1, rid, province);
                        articlesString.Append("集团业务方面，").Append(FourDim);
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                    }
                    fieldDimScore = dtIndScore.Select("DimField='4'");
                    if (fieldDimScore.Length != 0)
                    {
                        FourDim = FourField(fieldDimScore, qrPart1, rid, province);
                        articlesString.Append("基础网络方面，").Append(FourDim);
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                    }

                    // Only indicators with at least one competitor value take part in the
                    // comparison paragraph.
                    SQL_LastDimScoreR = articlesData.Select("iDataLT <> '' OR iDataDX <> ''");
                    if (SQL_LastDimScoreR.Length != 0)
                    {
                        // All competitor sentences go into one paragraph that starts with the
                        // label and the province; each indicator adds one sentence ending in "。".
                        articlesString.Append("竞对对比，" + province);
                        for (int i_234 = 0; i_234 < SQL_LastDimScoreR.Length; i_234++)
                        {
                            // Reset per row so a value from the previous indicator never carries
                            // over when both competitor columns are empty.
                            LTSCOREa = 0;
                            DXSCOREa = 0;
                            MINESCORE = 0;
                            changeResValue = "";
                            // iData is converted without a check, so an empty or non-numeric iData
                            // in any row with competitor data throws and sends the province to the
                            // catch block.
                            PXN_value_mineValue = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iData"]);
                            // For satisfaction indicators the competitor columns are compared by
                            // sign rather than against iData. The smaller of the two is taken, and
                            // positive means ahead of both. The shortfall text prints iData minus
                            // that value; e.g. iData 85.5 and gap -1.2 print 86.7.
                            if (SQL_LastDimScoreR[i_234]["SDIName"].ToString().Contains("质量满意度"))
                            {
                                if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty)
                                {
                                    LTSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                    DXSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                    // With both values present the smaller one is kept; a tie goes
                                    // to the iDataLT column and its label.
                                    if (LTSCOREa <= DXSCOREa)
                                    {
                                        MINESCORE = LTSCOREa;
                                        changeResValue = "联通";
                                    }
                                    else
                                    {
                                        MINESCORE = DXSCOREa;
                                        changeResValue = "电信";
                                    }
                                }
                                // When only one competitor value exists, that one is used and
                                // named directly.
                                if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                    changeResValue = "联通";
                                }
                                if (SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataLT"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                    changeResValue = "电信";
                                }
                                // e.g. a gap of 0.4 prints the sentence for being ahead of both, 0
                                // the tie sentence, and -1.2 the shortfall sentence with the
                                // computed figure.
                                if (MINESCORE > 0)
                                {
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("优于2竞对。");
                                }
                                if (MINESCORE == 0)
                                {
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("与强势竞对持平。");
                                }
                                if (MINESCORE < 0)
                                {
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString() + HandleDecimal(SQL_LastDimScoreR[i_234]["iData"].ToString())).Append("，劣于强势竞对（").Append(changeResValue).Append(HandleDecimal((PXN_value_mineValue - MINESCORE).ToString())).Append("）。");
                                }
                                // continue keeps satisfaction indicators out of the general
                                // branches below.
                                continue;
                            }
                            // iISPositive "1" means lower is better. The strongest competitor is
                            // therefore the smaller value, and being below it is ahead.
                            if (SQL_LastDimScoreR[i_234]["iISPositive"].ToString() == "1")
                            {
                                if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty)
                                {
                                    LTSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                    DXSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                    // For lower-is-better indicators the smaller competitor value
                                    // is the strongest; equal values go to the iDataLT column.
                                    if (LTSCOREa <= DXSCOREa)
                                    {
                                        MINESCORE = LTSCOREa;
                                        changeResValue = "联通";
                                    }
                                    else
                                    {
                                        MINESCORE = DXSCOREa;
                                        changeResValue = "电信";
                                    }
                                }
                                if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                    changeResValue = "联通";
                                }
                                if (SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataLT"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                    changeResValue = "电信";
                                }
                                // e.g. an iData of 2.1 against a best competitor value of 2.5
                                // counts as ahead, 2.5 as a tie and 3.0 as behind.
                                if (PXN_value_mineValue < MINESCORE)
                                {
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("优于2竞对。");
                                }
                                if (PXN_value_mineValue == MINESCORE)
                                {
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("与强势竞对持平。");
                                }
                                if (PXN_value_mineValue > MINESCORE)
                                {
                                    // Unlike the satisfaction branch, this shortfall text prints
                                    // the competitor's own value. iData 3.2 against 2.8 prints
                                    // 3.2, then the label of the chosen column and 2.8 in
                                    // parentheses.
                                    articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString() + HandleDecimal(SQL_LastDimScoreR[i_234]["iData"].ToString())).Append("，劣于强势竞对（").Append(changeResValue).Append(MINESCORE).Append("）。");
                                }
                                continue;
                            }
                            // Remaining indicators are higher-is-better. The strongest competitor
                            // is the larger value, with ties going to the iDataLT column.
                            if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty)
                            {
                                LTSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                DXSCOREa = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                // Ties between the two competitor values go to iDataLT.
                                if (LTSCOREa >= DXSCOREa)
                                {
                                    MINESCORE = LTSCOREa;
                                    changeResValue = "联通";
                                }
                                else
                                {
                                    MINESCORE = DXSCOREa;
                                    changeResValue = "电信";
                                }
                            }
                            if (SQL_LastDimScoreR[i_234]["iDataLT"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataDX"].ToString() == string.Empty)
                            {
                                MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataLT"]);
                                changeResValue = "联通";
                            }
                            if (SQL_LastDimScoreR[i_234]["iDataDX"].ToString() != string.Empty && SQL_LastDimScoreR[i_234]["iDataLT"].ToString() == string.Empty)
                            {
                                MINESCORE = System.Convert.ToDouble(SQL_LastDimScoreR[i_234]["iDataDX"]);
                                changeResValue = "电信";
                            }
                            // Exactly one of the three comparisons matches, so each indicator adds
                            // one sentence.
                            if (PXN_value_mineValue > MINESCORE)
                            {
                                articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("优于2竞对。");
                            }
                            if (PXN_value_mineValue == MINESCORE)
                            {
                                articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString()).Append("与强势竞对持平。");
                            }
                            if (PXN_value_mineValue < MINESCORE)
                            {
                                // e.g. an iData of 95.1 against a best competitor value of 96.0
                                // prints 95.1, then the competitor's label and 96.0. The
                                // competitor value is appended without HandleDecimal formatting.
                                articlesString.Append("示例运营商" + SQL_LastDimScoreR[i_234]["Indicatorname_noneunit"].ToString() + HandleDecimal(SQL_LastDimScoreR[i_234]["iData"].ToString())).Append("，劣于强势竞对（").Append(changeResValue).Append(MINESCORE).Append("）。");
                            }
                        }
                        // Exported once after the loop, so every indicator's comparison shares one
                        // paragraph. The paragraph is skipped when no row has competitor data.
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                    }
                }
                FileLog.WriteLog("四方面选项展开描述调用结束");
                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                // The dimension count in the wording comes from the same rows used for the
                // dimension table and the charts.
                strTxt = "对以上各方面细分为与业务及网络相关的" + System.Convert.ToString(SQL_DimScoreR.Length) + "个维度，" + province + year + "年第" + quarter + "季度" + System.Convert.ToString(SQL_DimScoreR.Length) + "维度质量评估情况如下：";
                myword.ExportTxt(strTxt, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                //图片稍后插入到以下书签位置
                myword.insertBookMark("Radar");

                // Blank paragraph between the radar anchor and the bar chart description.
                myword.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                // pillar_des receives the field score description from insertTxt and pillar
                // receives the bar chart. The single-space paragraph sits between the two
                // bookmarks.
                myword.insertBookMark("pillar_des");
                myword.ExportTxt(" ", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                myword.insertBookMark("pillar");

                myword.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用结束");
                FileLog.WriteLog("质量短板、劣化、背离调用开始");
                // The fixed instruction text and the category outline appear once if any of the
                // three sections is enabled.
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart)
                {
                    strTxt = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    // Written with ExportTxtWithoutChangeline and a false flag; the deadline
                    // sentence that follows is written right after it.
                    myword.ExportTxtWithoutChangeline(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    // The deadline month comes from Monthlimit. The next call passes true in the
                    // bold position instead of ParagraphLevelFontStyle.Font_Bold.
                    strTxt = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + qrPart1.Monthlimit + "月底之前通过OA报总部。";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                    // The outline below is fixed text numbered 1 to 3. It is printed in full even
                    // when only one section is enabled, while the real sections further down are
                    // numbered by countNumber.
                    strTxt = "各项网络与业务质量问题具体包括如下：";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "1、 质量短板";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（1） 部分质量指标未达到基准门限";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（2） 网络与业务质量综合指数全网落后";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（3） 各维度评估结果全网偏后";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "2、 质量劣化";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（1） 网络与业务质量综合指数相比上季度劣化较大";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（2） 各维度评估结果相比上季度劣化较大";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "3、指标背离";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    strTxt = "（1）A、B两项强相关指标，一项改善一项劣化，两项指标变化超过一定幅度且差异较大。";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                    strTxt = "总部将进行持续跟踪督导、闭环检视，与各省公司合力稳步提升基于客户感知的端到端的网络质量，持续推进网络工作持续健康发展。";
                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                    // e.g. province P gives "本季度P公司短板、劣化、背离情况如下：".
                    strTxt = "本季度" + province + "公司短板、劣化、背离情况如下：";

                    myword.ExportTxt(strTxt.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                }

                // countNumber numbers only the sections actually enabled. With shortfall disabled,
                // deterioration becomes "1、".
                countNumber = 0;
                strCentTile = "";
                flag = false;
                #region "质量短板（三项）"
                // Shortfall has three independent checks, and each writes its own paragraph. They
                // cover indicators that miss their standard, the overall rank beyond
                // TotalRanklimit and dimensions beyond DimRanklimit.
                if (qrPart1.If_Short)
                {
                    // countNumber advances only inside an enabled section, so headings stay
                    // consecutive.
                    countNumber++;

                    strCentTile = System.Convert.ToString(countNumber) + "、质量短板";
                    myword.ExportTxt(strCentTile, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                    // Two fixed indicator IDs are judged by sign alone. The REGEXP filter keeps
                    // only numeric-looking IData, so the conversion to double below never sees
                    // empty text.
                    strTxt = "SELECT  T1.IData ,T1.SDIStandardScore, T2.Indicatorname_noneunit  FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid WHERE T1.RID = '" + sqlRid + "' AND T1.CITY_NO='" + sqlProvince + "' AND T1.IData REGEXP '^-?[0-9.]+$' AND (T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300')";

                    // This query goes straight through MySqlHelpers rather than through a named
                    // BaseService statement.
                    dtIndScoreSpecial = DBHelper.MySqlHelpers.GetDataTable(strTxt);

                    CountSpecial = 0;
                    if (dtIndScoreSpecial.Rows.Count != 0)
                    {
                        // A negative IData marks a shortfall for these two indicators; zero or
                        // positive values are not listed.
                        for (int i_g = 0; i_g < dtIndScoreSpecial.Rows.Count; i_g++)
                        {
                            if (System.Convert.ToDouble(dtIndScoreSpecial.Rows[i_g]["IData"]) < 0)
                            {
                                // Each flagged name is followed by "、", so the standard-based
                                // names appended next continue the same list.
                                articlesString.Append(dtIndScoreSpecial.Rows[i_g]["Indicatorname_noneunit"]);
                                CountSpecial++;
                                articlesString.Append("、");
                            }
                        }
                    }

                    // Higher-is-better indicators fail when below standard, lower-is-better when
                    // above. The two sign-judged indicators are excluded here so they are not
                    // counted twice.
                    strTxt = "WHERE T1.RID = '" + sqlRid + "' AND T1.CITY_NO='" + sqlProvince + "' AND T2.IISPositive = 0 AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300'";
                    strTxt2 = "WHERE T1.RID = '" + sqlRid + "' AND T1.CITY_NO='" + sqlProvince + "' AND T2.IISPositive = 1 AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.IData - T1.SDIStandardScore > 0";
                    // Both WHERE fragments go to the IndStandard statement. The result is read as
                    // one list of failing indicators, higher-is-better and lower-is-better
                    // together.
                    dtIndStandard = baseOBJ.GetDataTableToIDWhere("IndStandard", strTxt, strTxt2);

                    if (dtIndStandard.Rows.Count != 0)
                    {
                        for (answer = 0; answer < dtIndStandard.Rows.Count; answer++)
                        {
                            // A separator goes before every name except the first, e.g. X、Y、Z. If
                            // only the sign-judged indicators fail, their trailing "、" stays and
                            // the count follows it directly, e.g. "X、1个指标未达到基准值".
                            if (answer > 0)
                            {
                                articlesString.Append("、");
                            }
                            articlesString.Append(dtIndStandard.Rows[answer]["Indicatorname_noneunit"].ToString());
                        }
                    }
                    if (dtIndStandard.Rows.Count != 0 || CountSpecial > 0)
                    {
                        if (CountSpecial > 0)
                        {
                            // Total is both groups; e.g. 1 sign-judged plus 3 below standard gives
                            // "4个指标未达到基准值".
                            articlesString.Append(System.Convert.ToString(dtIndStandard.Rows.Count + CountSpecial)).Append("个指标未达到基准值");
                        }
                        else
                        {
                            articlesString.Append(System.Convert.ToString(dtIndStandard.Rows.Count)).Append("个指标未达到基准值");
                        }
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                        // flag records that the shortfall section wrote at least one line, which
                        // suppresses the "无" placeholder below.
                        flag = true;
                    }

                    // A rank numerically above TotalRanklimit is a shortfall. The text derives the
                    // bottom count as 31 minus the limit, e.g. a limit of 25 gives "后6名".
                    if (System.Convert.ToInt32(nationScore[0]["RANK"]) > System.Convert.ToInt32(qrPart1.TotalRanklimit))
                    {
                        strCentTile = "网络与业务质量综合指数位于全网后" + System.Convert.ToString(31 - System.Convert.ToInt32(qrPart1.TotalRanklimit)) + "名";
                        myword.ExportTxt(strCentTile, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        flag = true;
                    }

                    // Lists every dimension ranked beyond DimRanklimit, again worded as 31 minus
                    // the limit.
                    listZBDimInd_Short = dtIndScore.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (listZBDimInd_Short.Length != 0)
                    {
                        for (int i_h = 0; i_h < listZBDimInd_Short.Length; i_h++)
                        {
                            if (i_h > 0)
                            {
                                articlesString.Append("、");
                            }
                            articlesString.Append(listZBDimInd_Short[i_h]["DimName"].ToString());
                        }
                        // e.g. dimensions A and B with a DimRanklimit of 25 give
                        // "A、B2个维度全网排名位于后6名"; the count follows the last name with no separator.
                        articlesString.Append(System.Convert.ToString(listZBDimInd_Short.Length)).Append("个维度全网排名位于后").Append(System.Convert.ToString(31 - System.Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                        flag = true;
                    }
                    // flag stays false only when none of the three shortfall checks produced text.
                    if (!flag)
                    {
                        myword.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    }
                }
                #endregion
                #region "质量劣化（两项）"
                strCentTile = "";
                // flag and strCentTile are reset so the deterioration section decides on "无" from
                // its own results only.
                flag = false;
                if (qrPart1.If_Worse)
                {
                    // With the shortfall section disabled, this heading becomes "1、质量劣化".
                    countNumber++;
                    strCentTile = System.Convert.ToString(countNumber) + "、质量劣化";
                    myword.ExportTxt(strCentTile.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    // A positive RANK - LASTRANK is a fall. Only falls larger than
                    // TotalRankWorselimit are reported.
                    if ((System.Convert.ToInt32(nationScore[0]["RANK"]) - System.Convert.ToInt32(nationScore[0]["LASTRANK"])) > System.Convert.ToInt32(qrPart1.TotalRankWorselimit))
                    {
                        // e.g. RANK 12 and LASTRANK 7 with a limit of 3 give a fall of 5, and the
                        // line reads "网络与业务质量综合指数劣化超过3名".
                        strCentTile = "网络与业务质量综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名";
                        myword.ExportTxt(strCentTile, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        flag = true;
                    }
                    // The DataTable expression subtracts LASTRANK from RANK per dimension and
                    // compares the result with the limit as quoted text. A positive difference is
                    // a fall, as for the overall rank.
                    listZBDimInd_Worse = dtIndScore.Select(" SDimID<>'0000' AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (listZBDimInd_Worse.Length != 0)
                    {
                        for (int i_f = 0; i_f < listZBDimInd_Worse.Length; i_f++)
                        {
                            if (i_f > 0)
                            {
                                articlesString.Append("、");
                            }
                            articlesString.Append(listZBDimInd_Worse[i_f]["DimName"].ToString());
                        }
                        // e.g. dimensions A and B falling past a limit of 3 give "A、B2个维度劣化超过3名".
                        articlesString.Append(System.Convert.ToString(listZBDimInd_Worse.Length)).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        articlesString.Clear();
                        flag = true;
                    }
                    if (!flag)
                    {
                        myword.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    }
                }
                #endregion
                #region "指标背离"
                strCentTile = "";
                flag = false;
                if (qrPart1.If_Depart)
                {
                    // countNumber continues from the sections above, so this heading is "3、" only
                    // when both earlier sections are enabled.
                    countNumber++;

                    strCentTile = System.Convert.ToString(countNumber) + "、指标背离";
                    myword.ExportTxt(strCentTile.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                    TB_DeviateTask = null;
                    // Uses the first task for the round whose STATUS is not 3. ExecuteScalar
                    // returns null when there is none, which prints "无".
                    deviateSql = "SELECT TASKID FROM DEVIATE_TASK WHERE RID ='" + sqlRid + "' AND STATUS != 3";
                    // The scalar is the TASKID of the first row the query yields; only one task is
                    // used per report.
                    obj_task_id = DBHelper.MySqlHelpers.ExecuteScalar(deviateSql);

                    if (obj_task_id == null)
                    {
                        myword.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    }
                    else
                    {
                        // The task id is escaped like rid and province before it goes into the
                        // Deviate WHERE text.
                        task_id = obj_task_id.ToString();
                        sql_deviate = "WHERE T1.TASKID='" + EscapeSqlValue(task_id) + "' AND T1.CITY_NO='" + sqlProvince + "' ";
                        TB_DeviateTask = baseOBJ.GetDataTableToIDWhere("Deviate", sql_deviate);
                        // When the Deviate query returns no rows, neither rule text nor "无" is
                        // written under this heading.
                        if (TB_DeviateTask.Rows.Count != 0)
                        {
                            // A detail value of length 1 is treated as no deviation for that rule.
                            // Any other length, including empty, is passed to deviateDetailHandle.
                            if (TB_DeviateTask.Rows[0]["RULE1_DETAIL"].ToString().Length != 1)
                            {
                                ruleDetail = TB_DeviateTask.Rows[0]["RULE1_DETAIL"].ToString();
                                // deviateDetailHandle turns one rule's detail into text. Up to
                                // three results are concatenated with no separator into one
                                // paragraph, and only the first returned row is read.
                                articlesString.Append(this.deviateDetailHandle(ruleDetail));
                                flag = true;
                            }
                            if (TB_DeviateTask.Rows[0]["RULE2_DETAIL"].ToString().Length != 1)
                            {
                                ruleDetail = TB_DeviateTask.Rows[0]["RULE2_DETAIL"].ToString();
                                articlesString.Append(this.deviateDetailHandle(ruleDetail));
                                flag = true;
                            }
                            if (TB_DeviateTask.Rows[0]["RULE3_DETAIL"].ToString().Length != 1)
                            {
                                ruleDetail = TB_DeviateTask.Rows[0]["RULE3_DETAIL"].ToString();
                                articlesString.Append(this.deviateDetailHandle(ruleDetail));
                                flag = true;
                            }
                            if (!flag)
                            {
                                myword.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                            }
                            else
                            {
                                myword.ExportTxt(articlesString.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                                articlesString.Clear();
                            }
                        }
                    }
                }
                #endregion
                // Ends part one so that part two starts on a new page. The break is inserted even
                // when all three problem sections are disabled.
                myword.InsertBreakNextPage();
                FileLog.WriteLog("质量短板、劣化、背离调用结束");

                //输出文档的第二部分内容
                FileLog.WriteLog("第二部分输出开始：" + province);

                strTxt = string.Empty;
                LastRid = string.Empty;

                strTxt = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + sqlRid + "'";
                // Requires a TB_REPORT row for rid; Rows[0] throws otherwise. LastRid is used by
                // the appendix to detect indicators whose data did not change.
                LastRid = DBHelper.MySqlHelpers.GetDataTable(strTxt).Rows[0][0].ToString();

                // titleIndex was advanced to 1 after part one and is not advanced again, so part
                // two takes the second prefix from Constant.BeforeTitleStr.
                myword.InsertTitle(Constant.BeforeTitleStr[titleIndex] + " 示例运营商网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                // dimIndex picks the prefix from Constant.BeforeSecondStr and grows by one per
                // dimension heading. indicatorIndex numbers the indicators within a dimension and
                // restarts at 1 at each heading.
                dimIndex = 0;
                indicatorIndex = 1;
                // strChangeRes holds the dimName of the last heading written. Starting empty means
                // the first indicator with data always opens a heading.
                strChangeRes = "";
                rankUpCount = 0;
                rankDownCount = 0;
                rankKeepCount = 0;

                // Both maps are keyed by sDimID. listStringIndicatorGrow holds the rank counts and
                // listStringIndicatorDown the score counts.
                listStringIndicatorGrow = new Dictionary<string, List<int>>();

                listStringIndicatorDown = new Dictionary<string, List<int>>();

                // Per-dimension counts are computed once, keyed by sDimID, before the indicator
                // loop. Each list holds [up, down, keep] for ranks and [up, down, keep] for
                // scores.
                foreach (DataRow DR in SQL_DimScoreR)
                {
                    // Same rank filters as the overall summary, narrowed to one dimension by
                    // SDimID.
                    rankUpCount = articlesData.Select("SDimID ='" + DR["sDimID"].ToString() + "'  AND LAST_RANK <> '0' AND RANK - LAST_RANK < 0").Length;

                    rankDownCount = articlesData.Select("SDimID ='" + DR["sDimID"].ToString() + "'  AND LAST_RANK <> '0' AND RANK - LAST_RANK > 0").Length;

                    rankKeepCount = articlesData.Select("SDimID ='" + DR["sDimID"].ToString() + "'  AND LAST_RANK <> '0' AND RANK - LAST_RANK = 0").Length;
                    _listStringDimGrow = new List<int>();
                    _listStringDimGrow.Add(rankUpCount);
                    _listStringDimGrow.Add(rankDownCount);
                    _listStringDimGrow.Add(rankKeepCount);
                    // The indexer assignment means a repeated sDimID overwrites the earlier entry
                    // instead of throwing.
                    listStringIndicatorGrow[DR["sDimID"].ToString()] = _listStringDimGrow;
                    // Score counts are computed per dimension from that dimension's own indicator
                    // rows, skipping rows that lack either value, as in the overall count.
                    CurrentDimIndScore = articlesData.Select("SDimID ='" + DR["sDimID"].ToString() + "'");
                    scoreUpCount = 0;
                    scoreDownCount = 0;
                    scoreKeepCount = 0;
                    foreach (DataRow DR1 in CurrentDimIndScore)
                    {
                        if (!(DR1["iData"].ToString() == "" | DR1["lasT_SCORE"].ToString() == ""))
                        {
                            // Mode 1 labels are counted here, unlike the overall summary, which
                            // uses mode 0.
                            switch (this.CHANGE_DIS(DR1["sdiName"].ToString(), DR1["changE_LIMIT"].ToString(), System.Convert.ToDouble(HandleDecimal(DR1["iData"].ToString())), System.Convert.ToDouble(HandleDecimal(DR1["lasT_SCORE"].ToString())), DR1["iISPositive"].ToString(), changeDisType))
                            {
                                case "劣化明显":
                                    scoreDownCount++;
                                    break;
                                case "改善明显":
                                    scoreUpCount++;
                                    break;
                                case "变化不大":
                                    scoreKeepCount++;
                                    break;
                            }
                        }
                    }
                    _listStringDimDown = new List<int>();
                    _listStringDimDown.Add(scoreUpCount);
                    _listStringDimDown.Add(scoreDownCount);
                    _listStringDimDown.Add(scoreKeepCount);
                    listStringIndicatorDown[DR["sDimID"].ToString()] = _listStringDimDown;
                }

                // A new second-level heading is emitted whenever dimName changes. Rows must
                // therefore arrive grouped by dimension, or a dimension gets repeated headings and
                // extra BeforeSecondStr indexes.
                for (int i7 = 0; i7 < articlesData.Rows.Count; i7++)
                {
                    // Indicators with no current value get no heading or paragraph in part two but
                    // still appear in the appendix.
                    if (articlesData.Rows[i7]["iData"].ToString() != string.Empty)
                    {
                        change = new StringBuilder();
                        changeRes = "";
                        yearChangeRes = "";
                        rankChangeText = "";
                        marginText = "";
                        isPositive = articlesData.Rows[i7]["iISPositive"].ToString();
                        // Only a change of dimName triggers a heading. An indicator whose dimName
                        // matches the previous row joins the current heading even if its sDimID
                        // differs.
                        if (strChangeRes != articlesData.Rows[i7]["dimName"].ToString())
                        {
                            myword.InsertTitle(Constant.BeforeSecondStr[dimIndex] + articlesData.Rows[i7]["dimName"].ToString(), SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                            strChangeRes = articlesData.Rows[i7]["dimName"].ToString();
                            dimIndex++;
                            indicatorIndex = 1;
                            // The dimension must be among the ranked dimensions of dtIndScore;
                            // otherwise the dictionary lookup throws.
                            rankUpCount = listStringIndicatorGrow[articlesData.Rows[i7]["sDimID"].ToString()][0];
                            rankDownCount = listStringIndicatorGrow[articlesData.Rows[i7]["sDimID"].ToString()][1];
                            rankKeepCount = listStringIndicatorGrow[articlesData.Rows[i7]["sDimID"].ToString()][2];
                            // e.g. 2 up, 0 down and 1 flat rank give "2个指标排名上升，1个指标排名持平" after
                            // trimming; the clause order is up, keep, down.
                            IP_RankUpNumber = rankUpCount == 0 ? "" : rankUpCount + "个指标排名上升，";
                            IP_RankKeepNumber1 = rankKeepCount == 0 ? "" : rankKeepCount + "个指标排名持平，";
                            IP_RankDownNumber = rankDownCount == 0 ? "" : rankDownCount + "个指标排名下降，";
                            scoreUpCount = listStringIndicatorDown[articlesData.Rows[i7]["sDimID"].ToString()][0];
                            scoreDownCount = listStringIndicatorDown[articlesData.Rows[i7]["sDimID"].ToString()][1];
                            scoreKeepCount = listStringIndicatorDown[articlesData.Rows[i7]["sDimID"].ToString()][2];
                            IP_ScoreUpNumber = scoreUpCount == 0 ? "" : scoreUpCount + "个指标提升，";
                            IP_ScoreKeepNumber = scoreKeepCount == 0 ? "" : scoreKeepCount + "个指标持平，";
                            IP_ScoreDownNumber = scoreDownCount == 0 ? "" : scoreDownCount + "个指标劣化，";
                            ChangeRes = IP_ScoreUpNumber + IP_ScoreKeepNumber + IP_ScoreDownNumber;
                            StrScoreUpDown = IP_RankUpNumber + IP_RankKeepNumber1 + IP_RankDownNumber;
                            ChangeRes = DeleteLastCharacter(ChangeRes);
                            StrScoreUpDown = DeleteLastCharacter(StrScoreUpDown);
                            // Same sentence shape as the overall summary, with the score clauses
                            // before "；" and the rank clauses after it.
                            myword.ExportTxt("本维度参评指标中，" + ChangeRes + "；" + StrScoreUpDown + "。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                        }

                        // e.g. the second indicator in a dimension gets "2. " followed by its
                        // sdiName as a third-level heading.
                        myword.InsertTitle(indicatorIndex + ". " + articlesData.Rows[i7]["sdiName"].ToString(), ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font, ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                        indicatorIndex++;

                        currentScore = 0;
                        lastScore = 0;
                        strLastYearScore = "";
                        // The HandleDecimal strings are printed. For non-special indicators they
                        // are also the values passed to CHANGE_DIS and CHANGE_MARGIN.
                        strIData = HandleDecimal(articlesData.Rows[i7]["iData"].ToString());
                        strLastScore = HandleDecimal(articlesData.Rows[i7]["lasT_SCORE"].ToString());
                        // strPreLastScore is used only by the last-quarter comparison step for
                        // non-special indicators.
                        strPreLastScore = HandleDecimal(articlesData.Rows[i7]["prE_LAST_SCORE"].ToString());

                        // iF_UPDATE "0" means the indicator was not refreshed this quarter. Last
                        // quarter's value, averages and relative rank are described instead, and
                        // all later flags are skipped.
                        if (articlesData.Rows[i7]["iF_UPDATE"].ToString() == "0")
                        {
                            // Without a last score, a non-updated indicator gets no description,
                            // and its paragraph is just the closing "。".
                            if (articlesData.Rows[i7]["lasT_SCORE"].ToString() != string.Empty)
                            {
                                change.Append("本季未更新指标").Append(province).Append(",上季").Append(strLastScore);
                                change.Append(province).Append(",全网平均").Append(HandleDecimal(articlesData.Rows[i7]["lasT_AVG_SCORE"].ToString()));
                                change.Append(",").Append("最优").Append(HandleDecimal(articlesData.Rows[i7]["lasT_BEST_SCORE"].ToString()));
                                change.Append(",").Append("最差").Append(HandleDecimal(articlesData.Rows[i7]["lasT_WORST_SCORE"].ToString()));
                                // int.Parse requires lasT_PRO_NUM and lasT_RANK to be integers
                                // here; empty text throws.
                                lastProNum = int.Parse(articlesData.Rows[i7]["lasT_PRO_NUM"].ToString());
                                lastRankValue = int.Parse(articlesData.Rows[i7]["lasT_RANK"].ToString());
                                // ORDER_REL takes the province count and then the rank; its text
                                // is printed after "在全网排名".
                                orderRel = ORDER_REL(lastProNum, lastRankValue);
                                change.Append(",").Append("在全网排名").Append(orderRel);
                                change.Append("（全国").Append(articlesData.Rows[i7]["lasT_PRO_NUM"].ToString()).Append("省)");
                            }
                        }
                        else
                        {
                            // This indicator is judged only as pass/fail, so its raw value and
                            // national spread are not printed.
                            if (articlesData.Rows[i7]["SDIId"].ToString().ToUpper() != "B01D08I00300")
                            {
                                change.Append(province).Append("本季").Append(strIData);
                                change.Append(",").Append("全网平均").Append(HandleDecimal(articlesData.Rows[i7]["avG_SCORE"].ToString()));
                                change.Append(",").Append("最优").Append(HandleDecimal(articlesData.Rows[i7]["besT_SCORE"].ToString()));
                                change.Append(",").Append("最差").Append(HandleDecimal(articlesData.Rows[i7]["worsT_SCORE"].ToString()));
                            }
                            // iF_ORDER_ABS prints the numeric rank; iF_ORDER_REL below prints the
                            // relative wording. If both flags are set, ORDER_REL ends up holding
                            // the relative text because it is written second.
                            if (articlesData.Rows[i7]["iF_ORDER_ABS"].ToString() == "1")
                            {
                                change.Append(",").Append("在全网排名第").Append(articlesData.Rows[i7]["rank"].ToString());
                                // ORDER_REL and LAST_ORDER_REL are saved on the row for the
                                // appendix ranking columns. The appendix reads them, so this loop
                                // must run first.
                                articlesData.Rows[i7]["ORDER_REL"] = articlesData.Rows[i7]["rank"].ToString();
                                // A last rank of "0" leaves LAST_ORDER_REL unset for the appendix.
                                if (articlesData.Rows[i7]["lasT_RANK"].ToString() != "0")
                                {
                                    articlesData.Rows[i7]["LAST_ORDER_REL"] = articlesData.Rows[i7]["lasT_RANK"].ToString();
                                }
                            }
                            if (articlesData.Rows[i7]["iF_ORDER_REL"].ToString() == "1")
                            {
                                // prO_NUM and rank must be integers whenever iF_ORDER_REL is set.
                                proNum = int.Parse(articlesData.Rows[i7]["prO_NUM"].ToString());
                                rankValue = int.Parse(articlesData.Rows[i7]["rank"].ToString());
                                orderRel = ORDER_REL(proNum, rankValue);
                                change.Append(",").Append("在全网排名").Append(orderRel);
                                articlesData.Rows[i7]["ORDER_REL"] = orderRel;
                                // Without a previous province count the previous relative rank
                                // stays unset.
                                if (articlesData.Rows[i7]["LAST_PRO_NUM"].ToString() != string.Empty)
                                {
                                    lastProNum = int.Parse(articlesData.Rows[i7]["LAST_PRO_NUM"].ToString());
                                    lastRankValue = int.Parse(articlesData.Rows[i7]["lasT_RANK"].ToString());
                                    articlesData.Rows[i7]["LAST_ORDER_REL"] = ORDER_REL(lastProNum, lastRankValue);
                                }
                            }
                            // e.g. a prO_NUM of 28 appends "（全国28省）".
                            if (articlesData.Rows[i7]["iF_P_NUMBER"].ToString() == "1")
                            {
                                change.Append("（全国").Append(articlesData.Rows[i7]["prO_NUM"].ToString()).Append("省）");
                            }
                            // Last quarter's value is printed only when the flag is set and the
                            // value exists.
                            if (articlesData.Rows[i7]["iF_LASTSCORE"].ToString() == "1" && articlesData.Rows[i7]["lasT_SCORE"].ToString() != "")
                            {
                                change.Append(",").Append("上季").Append(strLastScore);
                            }
                            // Quarter-on-quarter wording needs both values. Otherwise changeRes
                            // and marginText stay empty, and later checks on them do not fire.
                            if (articlesData.Rows[i7]["iData"].ToString() != string.Empty && articlesData.Rows[i7]["lasT_SCORE"].ToString() != string.Empty)
                            {
                                // sdiName and sdiId are read again in the year-on-year block below
                                // from the same row.
                                sdiName = articlesData.Rows[i7]["sdiName"].ToString();
                                sdiId = articlesData.Rows[i7]["sdiId"].ToString();
                                currentScore = System.Convert.ToDouble(articlesData.Rows[i7]["iData"].ToString());
                                lastScore = System.Convert.ToDouble(articlesData.Rows[i7]["lasT_SCORE"].ToString());
                                // Reset per indicator, so a previous row's prE_LAST_SCORE never
                                // carries into this one.
                                preLastScore = 0;
                                // For specialSDIId the comparison is between successive changes
                                // rather than raw values. E.g. 5.0, 4.0 and 3.5 give scoreChange
                                // 1.0 against lastScoreChange 0.5. Without prE_LAST_SCORE,
                                // changeRes stays empty for it.
                                if (sdiId == this.specialSDIId && articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                {
                                    preLastScore = System.Convert.ToDouble(articlesData.Rows[i7]["prE_LAST_SCORE"].ToString());
                                }
                                changeLimit = articlesData.Rows[i7]["changE_LIMIT"].ToString();
                                // The difference is formatted by HandleDecimal and parsed back, so
                                // scoreChange carries HandleDecimal's rounding.
                                scoreChange = System.Convert.ToDouble(HandleDecimal((currentScore - lastScore).ToString()));
                                // For non-special indicators preLastScore stays 0, so
                                // lastScoreChange equals lastScore; it is passed on only in the
                                // special branches.
                                lastScoreChange = System.Convert.ToDouble(HandleDecimal((lastScore - preLastScore).ToString()));
                                // DIS1 always appends the label after "本季指标相比上季". For the special
                                // indicator without prE_LAST_SCORE, that label is empty.
                                if (articlesData.Rows[i7]["iF_CHANGE_DIS1"].ToString() == "1")
                                {
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                        {
                                            changeRes = CHANGE_DIS(sdiName, changeLimit, scoreChange, lastScoreChange, isPositive, changeDisType);
                                        }
                                    }
                                    else
                                    {
                                        // Non-special indicators compare the formatted current and
                                        // last values directly, e.g. 97.5 against 96.8.
                                        changeRes = CHANGE_DIS(sdiName, changeLimit, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastScore), isPositive, changeDisType);
                                    }
                                    change.Append(",").Append("本季指标相比上季").Append(changeRes);
                                }
                                // DIS2 repeats last quarter's value only when the change is
                                // notable.
                                if (articlesData.Rows[i7]["iF_CHANGE_DIS2"].ToString() == "1")
                                {
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                        {
                                            changeRes = CHANGE_DIS(sdiName, changeLimit, scoreChange, lastScoreChange, isPositive, changeDisType);
                                        }
                                    }
                                    else
                                    {
                                        changeRes = CHANGE_DIS(sdiName, changeLimit, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastScore), isPositive, changeDisType);
                                    }
                                    // e.g. a notable change with a last value of 96.8 prints
                                    // ",上季96.8,本季指标相比上季" plus the label; "变化不大" prints only the
                                    // label.
                                    if (("变化不大") != changeRes)
                                    {
                                        change.Append(",上季").Append(strLastScore).Append(",本季指标相比上季").Append(changeRes);
                                    }
                                    else
                                    {
                                        change.Append(",本季指标相比上季").Append(changeRes);
                                    }
                                }
                                // MARGIN1 prints the magnitude whatever the change label.
                                // marginText keeps this value for the comparison step further
                                // down.
                                if (articlesData.Rows[i7]["iF_CHANGE_MARGIN1"].ToString() == "1")
                                {
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                        {
                                            marginText = CHANGE_MARGIN(sdiName, scoreChange, lastScoreChange);
                                        }
                                    }
                                    else
                                    {
                                        marginText = CHANGE_MARGIN(sdiName, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastScore));
                                    }
                                    change.Append(",").Append("幅度").Append(marginText);
                                }
                                // MARGIN2 prints the magnitude only for notable changes. It reads
                                // changeRes set by DIS1 or DIS2, so with neither flag it never
                                // prints.
                                if (articlesData.Rows[i7]["iF_CHANGE_MARGIN2"].ToString() == "1")
                                {
                                    if (changeRes == "劣化明显" || changeRes == "改善明显")
                                    {
                                        if (sdiId == this.specialSDIId)
                                        {
                                            if (articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                            {
                                                marginText = CHANGE_MARGIN(sdiName, scoreChange, lastScoreChange);
                                            }
                                        }
                                        else
                                        {
                                            marginText = CHANGE_MARGIN(sdiName, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastScore));
                                        }
                                        change.Append(",").Append("幅度").Append(marginText);
                                    }
                                }
                            }
                            // The year-on-year block mirrors the quarter block, using
                            // lastyeaR_SCORE and prE_LASTYEAR_SCORE.
                            if (articlesData.Rows[i7]["iData"].ToString() != string.Empty && articlesData.Rows[i7]["lastyeaR_SCORE"].ToString() != string.Empty)
                            {
                                sdiName = articlesData.Rows[i7]["sdiName"].ToString();
                                sdiId = articlesData.Rows[i7]["sdiId"].ToString();
                                currentScore = System.Convert.ToDouble(articlesData.Rows[i7]["iData"].ToString());
                                // Year-on-year values are read the same way as last quarter's
                                // above.
                                lastYearScore = System.Convert.ToDouble(articlesData.Rows[i7]["lastyeaR_SCORE"].ToString());
                                strLastYearScore = HandleDecimal(articlesData.Rows[i7]["lastyeaR_SCORE"].ToString());
                                preLastYearScore = 0;
                                if (sdiId == this.specialSDIId && articlesData.Rows[i7]["prE_LASTYEAR_SCORE"].ToString() != string.Empty)
                                {
                                    preLastYearScore = System.Convert.ToDouble(articlesData.Rows[i7]["prE_LASTYEAR_SCORE"].ToString());
                                }
                                changeLimit = articlesData.Rows[i7]["changE_LIMIT"].ToString();
                                yearScoreChange = System.Convert.ToDouble(HandleDecimal((currentScore - lastYearScore).ToString()));
                                lastYearScoreChange = System.Convert.ToDouble(HandleDecimal((lastYearScore - preLastYearScore).ToString()));
                                // Year-on-year DIS1 always appends after "本季指标相比去年同月", in the same
                                // way as the quarter flag.
                                if (articlesData.Rows[i7]["iF_CHANGE_COMMON_DIS1"].ToString() == "1")
                                {
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LASTYEAR_SCORE"].ToString() != string.Empty)
                                        {
                                            yearChangeRes = CHANGE_DIS(sdiName, changeLimit, yearScoreChange, lastYearScoreChange, isPositive, changeDisType);
                                        }
                                    }
                                    else
                                    {
                                        yearChangeRes = CHANGE_DIS(sdiName, changeLimit, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastYearScore), isPositive, changeDisType);
                                    }
                                    change.Append(",").Append("本季指标相比去年同月").Append(yearChangeRes);
                                }
                                if (articlesData.Rows[i7]["iF_CHANGE_COMMON_DIS2"].ToString() == "1")
                                {
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LASTYEAR_SCORE"].ToString() != string.Empty)
                                        {
                                            yearChangeRes = CHANGE_DIS(sdiName, changeLimit, yearScoreChange, lastYearScoreChange, isPositive, changeDisType);
                                        }
                                    }
                                    else
                                    {
                                        yearChangeRes = CHANGE_DIS(sdiName, changeLimit, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastYearScore), isPositive, changeDisType);
                                    }
                                    // e.g. a notable year-on-year change with 95.0 a year ago
                                    // prints ",去年同月95.0,本季指标相比去年同月" plus the label.
                                    if (("变化不大") != yearChangeRes)
                                    {
                                        change.Append(",去年同月").Append(strLastYearScore).Append(",本季指标相比去年同月").Append(yearChangeRes);
                                    }
                                    else
                                    {
                                        change.Append(",本季指标相比去年同月").Append(yearChangeRes);
                                    }
                                }
                                if (articlesData.Rows[i7]["iF_CHANGE_COMMON_MARGIN1"].ToString() == "1")
                                {
                                    // yearMarginText is cleared inside each margin flag, so one
                                    // flag's text does not reach the other's output.
                                    yearMarginText = "";
                                    if (sdiId == this.specialSDIId)
                                    {
                                        if (articlesData.Rows[i7]["prE_LASTYEAR_SCORE"].ToString() != string.Empty)
                                        {
                                            yearMarginText = CHANGE_MARGIN(sdiName, yearScoreChange, lastYearScoreChange);
                                        }
                                    }
                                    else
                                    {
                                        yearMarginText = CHANGE_MARGIN(sdiName, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastYearScore));
                                    }
                                    change.Append(",").Append("幅度").Append(yearMarginText);
                                }
                                if (articlesData.Rows[i7]["iF_CHANGE_COMMON_MARGIN2"].ToString() == "1")
                                {
                                    if (yearChangeRes == "劣化明显" || yearChangeRes == "改善明显")
                                    {
                                        yearMarginText = "";
                                        if (sdiId == this.specialSDIId)
                                        {
                                            if (articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                            {
                                                yearMarginText = CHANGE_MARGIN(sdiName, yearScoreChange, lastYearScoreChange);
                                            }
                                        }
                                        else
                                        {
                                            yearMarginText = CHANGE_MARGIN(sdiName, System.Convert.ToDouble(strIData), System.Convert.ToDouble(strLastYearScore));
                                        }
                                        change.Append(",").Append("幅度").Append(yearMarginText);
                                    }
                                }
                            }
                            // Rank 0 marks an unranked value. Both ranks must be nonzero for
                            // rank-change wording and for the ORDER_CHANGE columns the appendix
                            // reads.
                            if (articlesData.Rows[i7]["lasT_RANK"].ToString() != "0" && articlesData.Rows[i7]["rank"].ToString() != "0")
                            {
                                // Both ranks are converted to Int16 before they are compared.
                                rankCurrent = System.Convert.ToInt16(articlesData.Rows[i7]["rank"].ToString());
                                rankLast = System.Convert.ToInt16(articlesData.Rows[i7]["lasT_RANK"].ToString());
                                if (rankCurrent - rankLast < 0)
                                {
                                    // E.g. rank 7 after 10 gives "提升3名".
                                    rankChangeText = "提升" + (rankLast - rankCurrent).ToString() + "名";
                                }
                                else if (rankCurrent - rankLast == 0)
                                {
                                    rankChangeText = "持平";
                                }
                                else
                                {
                                    rankChangeText = "下降" + (rankCurrent - rankLast).ToString() + "名";
                                }
                                // The paragraph mentions the rank change only under
                                // iF_ORDER_CHANGE. The ORDER_CHANGE columns below are filled
                                // whenever both ranks are nonzero.
                                if (articlesData.Rows[i7]["iF_ORDER_CHANGE"].ToString() == "1")
                                {
                                    change.Append(",本季排名相比上季排名").Append(rankChangeText);
                                }
                                articlesData.Rows[i7]["ORDER_CHANGE"] = rankChangeText;
                                // e.g. ranks 7 and 10 store "提升3名" and "3" for the appendix.
                                articlesData.Rows[i7]["ORDER_CHANGE_ABS"] = Math.Abs(rankCurrent - rankLast).ToString();
                            }
                            // The comparison needs at least one competitor value; with neither
                            // present, nothing is appended.
                            if (articlesData.Rows[i7]["iF_COMPETE"].ToString() == "1")
                            {
                                if (articlesData.Rows[i7]["iDataLT"].ToString() != string.Empty && articlesData.Rows[i7]["iDataDX"].ToString() != string.Empty)
                                {
                                    // Our value and both competitor values are read raw, not
                                    // through HandleDecimal, so these comparisons use the
                                    // unformatted numbers.
                                    LTMINESCORE = System.Convert.ToDouble(articlesData.Rows[i7]["iDataLT"]);
                                    DXMINESCORE = System.Convert.ToDouble(articlesData.Rows[i7]["iDataDX"]);
                                    mineScore = System.Convert.ToDouble(articlesData.Rows[i7]["iData"]);

                                    // isPositive "0" is higher-is-better. A tie with either
                                    // competitor matches none of the four cases and adds no text.
                                    if (isPositive == "0")
                                    {
                                        if (mineScore > LTMINESCORE && mineScore > DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于两竞对");
                                        }
                                        if (mineScore > LTMINESCORE && mineScore < DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于联通劣于电信");
                                        }
                                        if (mineScore < LTMINESCORE && mineScore > DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于电信劣于联通");
                                        }
                                        if (mineScore < LTMINESCORE && mineScore < DXMINESCORE)
                                        {
                                            change.Append(",").Append("劣于两竞对");
                                        }
                                    }
                                    else
                                    {
                                        if (mineScore < LTMINESCORE && mineScore < DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于两竞对");
                                        }
                                        if (mineScore < LTMINESCORE && mineScore > DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于联通劣于电信");
                                        }
                                        if (mineScore > LTMINESCORE && mineScore < DXMINESCORE)
                                        {
                                            change.Append(",").Append("优于电信劣于联通");
                                        }
                                        if (mineScore > LTMINESCORE && mineScore > DXMINESCORE)
                                        {
                                            change.Append(",").Append("劣于两竞对");
                                        }
                                    }
                                }
                                // With only the iDataLT value, the text names just that
                                // competitor; an equal value adds nothing.
                                if (articlesData.Rows[i7]["iDataLT"].ToString() != string.Empty && articlesData.Rows[i7]["iDataDX"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(articlesData.Rows[i7]["iDataLT"]);
                                    mineScore = System.Convert.ToDouble(articlesData.Rows[i7]["iData"]);

                                    if (isPositive == "0")
                                    {
                                        if (mineScore > MINESCORE)
                                        {
                                            change.Append(",").Append("优于联通");
                                        }
                                        if (mineScore < MINESCORE)
                                        {
                                            change.Append(",").Append("劣于联通");
                                        }
                                    }
                                    else
                                    {
                                        if (mineScore < MINESCORE)
                                        {
                                            change.Append(",").Append("优于联通");
                                        }
                                        if (mineScore > MINESCORE)
                                        {
                                            change.Append(",").Append("劣于联通");
                                        }
                                    }
                                }
                                // The same checks as the branch above, for the iDataDX column on
                                // its own.
                                if (articlesData.Rows[i7]["iDataDX"].ToString() != string.Empty && articlesData.Rows[i7]["iDataLT"].ToString() == string.Empty)
                                {
                                    MINESCORE = System.Convert.ToDouble(articlesData.Rows[i7]["iDataDX"]);
                                    mineScore = System.Convert.ToDouble(articlesData.Rows[i7]["iData"]);

                                    if (isPositive == "0")
                                    {
                                        if (mineScore > MINESCORE)
                                        {
                                            change.Append(",").Append("优于电信");
                                        }
                                        if (mineScore < MINESCORE)
                                        {
                                            change.Append(",").Append("劣于电信");
                                        }
                                    }
                                    else
                                    {
                                        if (mineScore < MINESCORE)
                                        {
                                            change.Append(",").Append("优于电信");
                                        }
                                        if (mineScore > MINESCORE)
                                        {
                                            change.Append(",").Append("劣于电信");
                                        }
                                    }
                                }
                            }
                            // standarD_SCORE is printed as stored with a "%" suffix, e.g. 95 gives
                            // "达标（达标门限95%）".
                            if (articlesData.Rows[i7]["iF_STANDARD"].ToString() == "1" && articlesData.Rows[i7]["standarD_SCORE"].ToString() != string.Empty)
                            {
                                standardDiff = System.Convert.ToDouble(articlesData.Rows[i7]["iData"].ToString()) - System.Convert.ToDouble(articlesData.Rows[i7]["standarD_SCORE"].ToString());
                                // Met when at or above standard for higher-is-better and at or
                                // below it for lower-is-better. Only the met case is written.
                                if ((isPositive == "0" && standardDiff >= 0) || (isPositive == "1" && standardDiff <= 0))
                                {
                                    // The special indicator has no preceding value text, so the
                                    // comma is omitted.
                                    if (articlesData.Rows[i7]["SDIId"].ToString().ToUpper() != "B01D08I00300")
                                    {
                                        change.Append(",").Append("达标（达标门限").Append(articlesData.Rows[i7]["standarD_SCORE"].ToString()).Append("%）");
                                    }
                                    else
                                    {
                                        change.Append("达标（达标门限").Append(articlesData.Rows[i7]["standarD_SCORE"].ToString()).Append("%）");
                                    }
                                }
                            }
                            if (articlesData.Rows[i7]["iF_SCORD_ORDER_DIS"].ToString() == "1")
                            {
                                // Flags a notable score gain with a falling rank, or the reverse.
                                // Uses changeRes and rankChangeText from above.
                                if (changeRes == "改善明显" && rankChangeText.Contains("下降"))
                                {
                                    change.Append(",").Append("该指标全国整体情况大幅提升，本省相比全国的提升趋势有差距，升中有降");
                                }
                                if (changeRes == "劣化明显" && rankChangeText.Contains("提升"))
                                {
                                    change.Append(",").Append("该指标全国整体情况大幅下降，本省相比全国的下降趋势不明显，降中有升");
                                }
                            }
                            // Compares this quarter's notable change with last quarter's. It
                            // applies only when both are notable and last quarter's margin can be
                            // computed.
                            if (articlesData.Rows[i7]["iF_CHANGE_COMPARE"].ToString() == "1")
                            {
                                // Both notable labels require changeRes from DIS1 or DIS2; without
                                // those flags the comparison never runs.
                                if (changeRes == "劣化明显" || changeRes == "改善明显")
                                {
                                    if (articlesData.Rows[i7]["lasT_SCORE"].ToString() != string.Empty && articlesData.Rows[i7]["prE_LAST_SCORE"].ToString() != string.Empty)
                                    {
                                        lastChangeRes = "";
                                        lastScore = System.Convert.ToDouble(articlesData.Rows[i7]["lasT_SCORE"].ToString());
                                        preLastScoreValue = System.Convert.ToDouble(articlesData.Rows[i7]["prE_LAST_SCORE"].ToString());
                                        prePreLastScore = 0;
                                        compareSdiName = articlesData.Rows[i7]["sdiName"].ToString();
                                        compareSdiId = articlesData.Rows[i7]["sdiId"].ToString();
                                        compareChangeLimit = articlesData.Rows[i7]["changE_LIMIT"].ToString();
                                        prePeriodChange = 0;
                                        // The prior change is lastScore minus prE_LAST_SCORE,
                                        // formatted and parsed back like scoreChange.
                                        lastPeriodChange = System.Convert.ToDouble(HandleDecimal((lastScore - preLastScoreValue).ToString()));
                                        if (compareSdiId == this.specialSDIId)
                                        {
                                            if (articlesData.Rows[i7]["prE_PRE_LAST_SCORE"].ToString() != string.Empty)
                                            {
                                                prePreLastScore = System.Convert.ToDouble(articlesData.Rows[i7]["prE_PRE_LAST_SCORE"].ToString());
                                                prePeriodChange = System.Convert.ToDouble(HandleDecimal((preLastScoreValue - prePreLastScore).ToString()));
                                                lastChangeRes = CHANGE_DIS(compareSdiName, compareChangeLimit, lastPeriodChange, prePeriodChange, isPositive, changeDisType);
                                            }
                                        }
                                        else
                                        {
                                            // Non-special indicators classify last quarter by
                                            // comparing the formatted last and previous-to-last
                                            // values, e.g. 96.8 against 98.0.
                                            lastChangeRes = CHANGE_DIS(compareSdiName, compareChangeLimit, System.Convert.ToDouble(strLastScore), System.Convert.ToDouble(strPreLastScore), isPositive, changeDisType);
                                        }
                                        // Only a notable label for last quarter leads to
                                        // comparison text.
                                        if (lastChangeRes == "劣化明显" || lastChangeRes == "改善明显")
                                        {
                                            lastMarginText = "";
                                            if (compareSdiId == this.specialSDIId)
                                            {
                                                if (articlesData.Rows[i7]["prE_PRE_LAST_SCORE"].ToString() != string.Empty)
                                                {
                                                    lastMarginText = CHANGE_MARGIN(compareSdiName, lastPeriodChange, prePeriodChange);
                                                }
                                            }
                                            else
                                            {
                                                lastMarginText = CHANGE_MARGIN(compareSdiName, System.Convert.ToDouble(strLastScore), System.Convert.ToDouble(strPreLastScore));
                                            }
                                            if (changeRes == "劣化明显" && lastChangeRes == "劣化明显")
                                            {
                                                // marginText must come from a margin flag and hold a
                                                // number once "pp" and "%" are removed, e.g. "1.5pp"
                                                // becomes 1.5. Empty text throws.
                                                currentMargin = System.Convert.ToDouble(marginText.Replace("pp", "").Replace("%", ""));
                                                lastMargin = System.Convert.ToDouble(lastMarginText.Replace("pp", "").Replace("%", ""));
                                                // Compares the magnitudes as printed; e.g. 2.0 now
                                                // against 1.5 last quarter reads as worsening
                                                // faster.
                                                if (currentMargin > lastMargin)
                                                {
                                                    change.Append(",").Append("上季劣化幅度").Append(lastMarginText).Append("本季劣化趋势加剧");
                                                }
                                                if (currentMargin < lastMargin)
                                                {
                                                    change.Append(",").Append("上季劣化幅度").Append(lastMarginText).Append("本季劣化趋势缩小");
                                                }
                                                if (currentMargin == lastMargin)
                                                {
                                                    change.Append(",").Append("上季劣化幅度").Append(lastMarginText).Append("（本季与上季劣化幅度相同）");
                                                }
                                            }
                                            // A notable worsening after a notable improvement
                                            // prints last quarter's improvement margin and
                                            // "本季不升反降", whatever the sizes.
                                            if (changeRes == "劣化明显" && lastChangeRes == "改善明显")
                                            {
                                                currentMargin = System.Convert.ToDouble(marginText.Replace("pp", "").Replace("%", ""));
                                                lastMargin = System.Convert.ToDouble(lastMarginText.Replace("pp", "").Replace("%", ""));
                                                change.Append(",").Append("上季改善幅度").Append(lastMarginText).Append("本季不升反降");
                                            }
                                            // Two notable improvements in a row are compared by
                                            // magnitude in the same way as two worsenings.
                                            if (changeRes == "改善明显" && lastChangeRes == "改善明显")
                                            {
                                                currentMargin = System.Convert.ToDouble(marginText.Replace("pp", "").Replace("%", ""));
                                                lastMargin = System.Convert.ToDouble(lastMarginText.Replace("pp", "").Replace("%", ""));
                                                if (currentMargin > lastMargin)
                                                {
                                                    change.Append(",").Append("上季提升幅度").Append(lastMarginText).Append("本季提升趋势加剧");
                                                }
                                                if (currentMargin < lastMargin)
                                                {
                                                    change.Append(",").Append("上季提升幅度").Append(lastMarginText).Append("本季提升趋势缩小");
                                                }
                                                if (currentMargin == lastMargin)
                                                {
                                                    change.Append(",").Append("上季提升幅度").Append(lastMarginText).Append("（本季与上季提升趋势持平）");
                                                }
                                            }
                                            // A notable improvement after a notable worsening
                                            // prints last quarter's worsening margin and "本季扭降为升".
                                            if (changeRes == "改善明显" && lastChangeRes == "劣化明显")
                                            {
                                                currentMargin = System.Convert.ToDouble(marginText.Replace("pp", "").Replace("%", ""));
                                                lastMargin = System.Convert.ToDouble(lastMarginText.Replace("pp", "").Replace("%", ""));
                                                change.Append(",").Append("上季劣化幅度").Append(lastMarginText).Append("本季扭降为升");
                                            }
                                        }
                                    }
                                }
                            }
                            if (articlesData.Rows[i7]["iF_REMARK"].ToString() == "1")
                            {
                                // The remark starts a new sentence after the generated text.
                                change.Append("。").Append(articlesData.Rows[i7]["remark"].ToString());
                            }
                        }
                        // Closes the paragraph; an updated indicator with a remark ends as
                        // "。remark。".
                        change.Append("。");

                        myword.ExportTxt(change.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                    }
                }

                // Appendix heading at level 1, with no numbering prefix from
                // Constant.BeforeTitleStr.
                myword.InsertTitle("附录", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, false);

                strTxt = province + "本季度与上季度各维度参评指标情况如下：";
                myword.ExportTxt(strTxt, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                // Two header rows plus one row per indicator. type 2 adds the previous relative
                // rank column, giving 13 columns instead of 12.
                tableRowNum3 = articlesData.Rows.Count + 2;
                tableColumNum3 = 13;
                table2Str = null;
                if (type == 2)
                {
                    table2Str = new string[tableRowNum3, tableColumNum3];
                }
                else
                {
                    table2Str = new string[tableRowNum3, tableColumNum3 - 1];
                }

                // Header row 0 holds the group titles at columns 1, 2, 3 and 9, with empty cells
                // elsewhere; row 1 holds the subheadings.
                table2Str[0, 0] = "";
                table2Str[0, 1] = "指标名称";
                table2Str[0, 2] = "数据时间";
                table2Str[0, 3] = "指标值";
                table2Str[0, 4] = "";
                table2Str[0, 5] = "";
                table2Str[0, 6] = "";
                table2Str[0, 7] = "";
                table2Str[0, 8] = "";
                table2Str[0, 9] = "指标排名";
                table2Str[1, 0] = "";
                table2Str[1, 1] = "";
                table2Str[1, 2] = "";
                table2Str[1, 3] = "本季";
                table2Str[1, 4] = "全国";
                table2Str[1, 5] = "最优";
                table2Str[1, 6] = "最差";
                table2Str[1, 7] = "上季";
                table2Str[1, 8] = "变化";
                table2Str[1, 9] = "本季";
                if (type == 2)
                {
                    table2Str[0, 10] = "";
                    table2Str[0, 11] = "";
                    table2Str[0, 12] = "";
                    table2Str[1, 10] = "上季";
                    table2Str[1, 11] = "变化";
                    table2Str[1, 12] = "";
                }
                else
                {
                    table2Str[0, 10] = "";
                    table2Str[0, 11] = "";
                    table2Str[1, 10] = "变化";
                    table2Str[1, 11] = "";
                }
                // Every cached row is listed, including the indicators with no current value that
                // part two skipped.
                for (int row = 0; row < (tableRowNum3 - 2); row++)
                {
                    pxn_type = string.Empty;
                    // Compares this indicator's NOP_NUMBER and source with the previous report.
                    // The LEFT JOIN leaves the LAST_ columns empty when the previous report lacks
                    // it.
                    pillarValue = "SELECT T1.NOP_NUMBER, T1.LAST_NOP_NUMBER,T1.SOURCENAME, T2.SOURCENAME AS LAST_SOURCENAME FROM TB_D_I_TABLE T1 LEFT JOIN TB_D_I_TABLE T2 ON T1.SDIId = T2.SDIId  AND T2.RID = '" + EscapeSqlValue(LastRid) + "' WHERE T1.RID = '" + sqlRid + "'  AND T1.SDIId = '" + EscapeSqlValue(articlesData.Rows[row]["SDIId"].ToString()) + "'";
                    // One query runs for each indicator row.
                    DT_is_update = DBHelper.MySqlHelpers.GetDataTable(pillarValue);
                    StrTile = "";
                    // Identical period and source means the data was carried over, so the change
                    // column shows "未更新指标" instead of the rank change.
                    if (DT_is_update.Rows.Count != 0 && DT_is_update.Rows[0]["NOP_NUMBER"].ToString() == DT_is_update.Rows[0]["LAST_NOP_NUMBER"].ToString() && DT_is_update.Rows[0]["SOURCENAME"].ToString() == DT_is_update.Rows[0]["LAST_SOURCENAME"].ToString())
                    {
                        StrTile = "未更新指标";
                    }
                    else
                    {
                        // ORDER_CHANGE is empty when part two did not fill it, for instance when
                        // either rank was "0" or the row had no iData.
                        StrTile = articlesData.Rows[row]["ORDER_CHANGE"].ToString();
                    }
                    // This indicator shows pass/fail text in place of values, and its movement is
                    // derived from the two pass/fail states.
                    if (articlesData.Rows[row]["SDIId"].ToString().ToUpper() == "B01D08I00300")
                    {
                        if (articlesData.Rows[row]["iF_UPDATE"].ToString() == "0")
                        {
                            SanzhouN_value = "";
                            if (articlesData.Rows[row]["standarD_SCORE"].ToString() != string.Empty)
                            {
                                // pillarValue is reused here to hold this row's isPositive value.
                                pillarValue = articlesData.Rows[row]["iISPositive"].ToString();
                                // For a non-updated row the last score is judged against the
                                // standard. e.g. a standard of 95 and a last score of 96.5 with
                                // isPositive "0" give 1.5 and the met text.
                                changePxn = System.Convert.ToDouble(articlesData.Rows[row]["lasT_SCORE"].ToString()) - System.Convert.ToDouble(articlesData.Rows[row]["standarD_SCORE"].ToString());
                                if ((pillarValue == "0" && changePxn >= 0) || (pillarValue == "1" && changePxn <= 0))
                                {
                                    SanzhouN_value = "达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                                else
                                {
                                    SanzhouN_value = "未达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                            }
                            table2Str[row + 2, 0] = articlesData.Rows[row]["DimName"].ToString();
                            table2Str[row + 2, 1] = articlesData.Rows[row]["SDIName"].ToString();
                            table2Str[row + 2, 2] = articlesData.Rows[row]["NOP_NUMBER"].ToString();
                            table2Str[row + 2, 3] = SanzhouN_value;
                            table2Str[row + 2, 4] = "";
                            table2Str[row + 2, 5] = "";
                            table2Str[row + 2, 6] = "";
                            // The same text goes into both the current and last columns, and the
                            // movement column stays empty.
                            table2Str[row + 2, 7] = SanzhouN_value;
                            table2Str[row + 2, 8] = "";
                            table2Str[row + 2, 9] = "";
                            if (type == 2)
                            {
                                table2Str[row + 2, 10] = "";
                                table2Str[row + 2, 11] = "";
                                // The last column is "0" for this indicator in both report types.
                                table2Str[row + 2, 12] = "0";
                            }
                            else
                            {
                                table2Str[row + 2, 10] = "";
                                table2Str[row + 2, 11] = "0";
                            }
                        }
                        else
                        {
                            // For an updated row, the current and last values are each judged
                            // against the same standard.
                            SanzhouN_value = "";
                            if (articlesData.Rows[row]["standarD_SCORE"].ToString() != string.Empty)
                            {
                                pillarValue = articlesData.Rows[row]["iISPositive"].ToString();
                                changePxn = System.Convert.ToDouble(articlesData.Rows[row]["iData"].ToString()) - System.Convert.ToDouble(articlesData.Rows[row]["standarD_SCORE"].ToString());
                                if ((pillarValue == "0" && changePxn >= 0) || (pillarValue == "1" && changePxn <= 0))
                                {
                                    SanzhouN_value = "达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                                else
                                {
                                    SanzhouN_value = "未达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                            }
                            SanzhouN_value_LAST = "";
                            if (articlesData.Rows[row]["standarD_SCORE"].ToString() != string.Empty)
                            {
                                pillarValue = articlesData.Rows[row]["iISPositive"].ToString();
                                // lasT_SCORE must be numeric whenever a standard exists, because
                                // it is converted without a check.
                                changePxn = System.Convert.ToDouble(articlesData.Rows[row]["lasT_SCORE"].ToString()) - System.Convert.ToDouble(articlesData.Rows[row]["standarD_SCORE"].ToString());
                                if ((pillarValue == "0" && changePxn >= 0) || (pillarValue == "1" && changePxn <= 0))
                                {
                                    SanzhouN_value_LAST = "达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                                else
                                {
                                    SanzhouN_value_LAST = "未达标（达标门限" + articlesData.Rows[row]["standarD_SCORE"].ToString() + "%）";
                                }
                            }
                            table2Str[row + 2, 0] = articlesData.Rows[row]["DimName"].ToString();
                            table2Str[row + 2, 1] = articlesData.Rows[row]["SDIName"].ToString();
                            table2Str[row + 2, 2] = articlesData.Rows[row]["NOP_NUMBER"].ToString();
                            table2Str[row + 2, 3] = SanzhouN_value;
                            table2Str[row + 2, 4] = "";
                            table2Str[row + 2, 5] = "";
                            table2Str[row + 2, 6] = "";
                            table2Str[row + 2, 7] = SanzhouN_value_LAST;
                            // Failure text starts with "未", so StartsWith("达标") separates met from
                            // not met; e.g. met now and not met last quarter gives "提升". An empty
                            // standard leaves both texts empty and the movement "持平".
                            isReached = SanzhouN_value.StartsWith("达标");
                            lastReached = SanzhouN_value_LAST.StartsWith("达标");
                            if (isReached && !lastReached)
                            {
                                pxn_type = "提升";
                            }
                            else if (!isReached && lastReached)
                            {
                                pxn_type = "劣化";
                            }
                            else
                            {
                                pxn_type = "持平";
                            }
                            table2Str[row + 2, 8] = pxn_type;
                            table2Str[row + 2, 9] = "";
                            table2Str[row + 2, 10] = "";
                            if (type == 2)
                            {
                                table2Str[row + 2, 11] = "";
                                table2Str[row + 2, 12] = "0";
                            }
                            else
                            {
                                table2Str[row + 2, 11] = "0";
                            }
                        }
                    }
                    else
                    {
                        // Mode 0 gives the same 提升/劣化/持平 labels as the overall summary counts.
                        if (articlesData.Rows[row]["lasT_SCORE"].ToString() != string.Empty && articlesData.Rows[row]["iData"].ToString() != string.Empty)
                        {
                            // pxn_type uses mode 0 labels and stays empty when either value is
                            // missing.
                            pxn_type = CHANGE_DIS(articlesData.Rows[row]["SDIName"].ToString(), articlesData.Rows[row]["changE_LIMIT"].ToString(), System.Convert.ToDouble(HandleDecimal(articlesData.Rows[row]["iData"].ToString())), System.Convert.ToDouble(HandleDecimal(articlesData.Rows[row]["lasT_SCORE"].ToString())), articlesData.Rows[row]["iISPositive"].ToString(), 0);
                        }
                        // A non-updated indicator shows last quarter's figures in the current
                        // columns, with a change of "0".
                        if (articlesData.Rows[row]["iF_UPDATE"].ToString() == "0")
                        {
                            table2Str[row + 2, 0] = articlesData.Rows[row]["DimName"].ToString();
                            table2Str[row + 2, 1] = articlesData.Rows[row]["SDIName"].ToString();
                            // This branch formats NOP_NUMBER with HandleDecimal, while the updated
                            // branch below prints it as stored.
                            table2Str[row + 2, 2] = HandleDecimal(articlesData.Rows[row]["NOP_NUMBER"].ToString());
                            table2Str[row + 2, 3] = HandleDecimal(articlesData.Rows[row]["lasT_SCORE"].ToString());
                            table2Str[row + 2, 4] = HandleDecimal(articlesData.Rows[row]["lasT_AVG_SCORE"].ToString());
                            table2Str[row + 2, 5] = HandleDecimal(articlesData.Rows[row]["lasT_BEST_SCORE"].ToString());
                            table2Str[row + 2, 6] = HandleDecimal(articlesData.Rows[row]["lasT_WORST_SCORE"].ToString());
                            table2Str[row + 2, 7] = HandleDecimal(articlesData.Rows[row]["lasT_SCORE"].ToString());
                            table2Str[row + 2, 8] = pxn_type;
                            // ORDER_REL and LAST_ORDER_REL come from part two. They stay empty
                            // when neither ranking flag was set or when part two skipped the row.
                            table2Str[row + 2, 9] = articlesData.Rows[row]["ORDER_REL"].ToString();
                            if (type == 2)
                            {
                                table2Str[row + 2, 10] = articlesData.Rows[row]["LAST_ORDER_REL"].ToString();
                                table2Str[row + 2, 11] = "";
                                // A non-updated indicator shows "0" as its absolute rank change
                                // and leaves the change text empty.
                                table2Str[row + 2, 12] = "0";
                            }
                            else
                            {
                                table2Str[row + 2, 10] = "";
                                table2Str[row + 2, 11] = "0";
                            }
                        }
                        else
                        {
                            table2Str[row + 2, 0] = articlesData.Rows[row]["DimName"].ToString();
                            table2Str[row + 2, 1] = articlesData.Rows[row]["SDIName"].ToString();
                            table2Str[row + 2, 2] = articlesData.Rows[row]["NOP_NUMBER"].ToString();
                            table2Str[row + 2, 3] = HandleDecimal(articlesData.Rows[row]["iData"].ToString());
                            table2Str[row + 2, 4] = HandleDecimal(articlesData.Rows[row]["avG_SCORE"].ToString());
                            table2Str[row + 2, 5] = HandleDecimal(articlesData.Rows[row]["besT_SCORE"].ToString());
                            table2Str[row + 2, 6] = HandleDecimal(articlesData.Rows[row]["worsT_SCORE"].ToString());
                            table2Str[row + 2, 7] = HandleDecimal(articlesData.Rows[row]["lasT_SCORE"].ToString());
                            table2Str[row + 2, 8] = pxn_type;
                            table2Str[row + 2, 9] = articlesData.Rows[row]["ORDER_REL"].ToString();
                            if (type == 2)
                            {
                                table2Str[row + 2, 10] = articlesData.Rows[row]["LAST_ORDER_REL"].ToString();
                                // StrTile is "未更新指标" when the period and source match the previous
                                // report, otherwise the stored ORDER_CHANGE text.
                                table2Str[row + 2, 11] = StrTile;
                                table2Str[row + 2, 12] = articlesData.Rows[row]["ORDER_CHANGE_ABS"].ToString();
                            }
                            else
                            {
                                table2Str[row + 2, 10] = StrTile;
                                table2Str[row + 2, 11] = articlesData.Rows[row]["ORDER_CHANGE_ABS"].ToString();
                            }
                        }
                    }
                }
                if (type == 2)
                {
                    // Font size 10.5 is used for both appendix tables; the column count passed
                    // matches the allocated width.
                    myword.ExportappendixTable2(table2Str, ParagraphLevelFontStyle.Font, 10.5f, tableRowNum3, tableColumNum3);
                }
                else
                {
                    myword.ExportappendixTable2(table2Str, ParagraphLevelFontStyle.Font, 10.5f, tableRowNum3, tableColumNum3 - 1);
                }

                strTxt = "质量评估指标定义";
                myword.ExportTxt(strTxt, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);
                // One header row plus one row per cached indicator.
                tableRowNum4 = articlesData.Rows.Count + 1;
                tableColumNum4 = 5;
                table3Str = new string[tableRowNum4, tableColumNum4];

                table3Str[0, 0] = "维度";
                table3Str[0, 1] = "场景/业务";
                table3Str[0, 2] = "指标(含单位)";
                table3Str[0, 3] = "指标定义";
                table3Str[0, 4] = "数据来源";

                for (int row = 0; row < articlesData.Rows.Count; row++)
                {
                    table3Str[row + 1, 0] = articlesData.Rows[row]["DimName"].ToString();
                    table3Str[row + 1, 1] = articlesData.Rows[row]["IScene"].ToString();
                    table3Str[row + 1, 2] = articlesData.Rows[row]["SDIName"].ToString();
                    table3Str[row + 1, 3] = articlesData.Rows[row]["Indicator_definition"].ToString();
                    table3Str[row + 1, 4] = articlesData.Rows[row]["dataOrigin"].ToString();
                }

                myword.ExportLastTable(table3Str, ParagraphLevelFontStyle.Font, 10.5f, tableRowNum4, tableColumNum4);  //附录表格
                FileLog.WriteLog("第二部分输出结束：" + province);

                FileLog.WriteLog("插入雷达图和柱状图调用开始");
                // Radar points follow ID order. The helper is sized to the dimension count.
                radarRows = dtIndScore.Select("SDimID <> '0000'", "ID");
                // excelTool is a field, assigned here with the radar template path and the number
                // of dimension points.
                excelTool = new QExcelHelper(radarPath, radarRows.Length);
                excelTool.OpenRadarExcel();
                // RadarPic produces the chart for these rows and the province, and insertXlChart
                // places it at the "Radar" bookmark set in part one.
                myword.insertXlChart(excelTool.RadarPic(radarRows, province), "Radar");
                // The bar data includes the overall score as 综合指数. The description excludes it and
                // sorts fields by score, descending.
                pillarData = MakeFourFieldPillar(SQL_DimScoreR, nationScore[0]["SCORE100"].ToString());
                // An empty filter returns every row, ordered by data2 descending, for the chart.
                // pillarFields drops the 综合指数 row, so the description and the field count only see
                // the fields.
                pillarAll = pillarData.Select("", "data2 DESC");
                pillarFields = pillarData.Select("data1<>'综合指数'", "data2 DESC");
                pillarDes = GetfourFieldScoreDes(pillarFields, province);
                myword.insertTxt(pillarDes, "pillar_des");
                // Blocks the thread for five seconds between the description and the bar chart,
                // adding that time to every province in a batch run.
                System.Threading.Thread.Sleep(5000);
                // The chart title uses the field count spelled by NumericToChinese, e.g. 4 fields
                // give the Chinese numeral four.
                myword.insertXlChart(excelTool.getChart_ForAuto(pillarAll, "柱状图", NumericToChinese(pillarFields.Length)), "pillar");
                // Excel is closed once both charts are in the document.
                excelTool.CloseExcel();
                FileLog.WriteLog("插入雷达图和柱状图调用结束");

                //文档后处理
                myword.InsertPageNumber();
                // Page 2 is the blank page left by the double break after the cover.
                myword.GoToPage(2);
                // AddContent runs at page 2, then ParagraphFormat. The update below refreshes the
                // contents table so it covers every heading written above.
                myword.AddContent();
                myword.ParagraphFormat();
                // Word interop collections are 1-based, so [1] is the table just added.
                myword.myWordDoc.TablesOfContents[1].Update();
                // formatContent runs after the update; the document is then saved and closed.
                myword.formatContent();
                myword.SaveAndClose();

                FileLog.WriteLog("分省册" + province + "结束");
            }
            catch (Exception ex)
            {
                // The log entry joins the province and the message with no separator.
                FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                // Closes the document without saving so a failed province leaves no partial file
                // from this run.
                if (myword != null && myword.myWordDoc != null)
                {
                    myword.CloseWithoutSave();
                }
                // excelTool is a field, so this closes whatever helper it currently references.
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                // In batch mode the exception is recorded and swallowed so the remaining provinces
                // can continue.
                if (!isAll)
                {
                    // A single-province run passes the exception to the caller after the cleanup
                    // above.
                    throw ex;
                }
                else
                {
                    // One error file per day, shared by all provinces that fail that day.
                    string fullPath = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    string reason = province + "生成失败, 发生异常：" + ex.Message.ToString();
                    // The reason line names the failed province and the exception message.
                    writeToTxt(reason, fullPath);
                }
            }
        }

        /// <summary>
        /// Returns null for null. Otherwise doubles backslashes first, then single quotes, so the
        /// added backslashes are not doubled again; e.g. a\'b becomes a\\''b.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
