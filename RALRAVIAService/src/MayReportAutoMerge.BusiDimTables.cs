using System;
using System.Collections.Generic;
using System.Data;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// Builds one business's score and rank table and its analysis text for the merged report.
        /// Headquarters figures and combined headquarters-plus-province figures appear together
        /// here. dType 1 selects the daily layout, which leaves the rank columns blank and writes
        /// the analysis text. For any other dType, only the table is written.
        /// </summary>
        private void GenerateBusiDimTable_merge(DataRow[] row_dim, DataRow row_busiRank, DataRow row_busiRank_extra, string SBusiId, WordHelper oneProvinceWord, string province, QRPart1 qrPart1, int dType)
        {
            var busiName = row_dim[0]["BusinessName"].ToString();
            var curDimName = string.Empty;
            string Busi = busiName.Replace(busiNamePrefix, "");
            Dictionary<string, List<string>> dimList_gqzd = new Dictionary<string, List<string>>();
            Dictionary<string, List<string>> dimList_rmhd = new Dictionary<string, List<string>>();
            int num_gqzd = 0;
            int num_rmhd = 0;
            string[,] strArr_busiRank_oneProvince = null;
            // The table has three header rows and one summary row, then one row per dimension. For
            // example, 6 dimension rows give a table of 10 rows. A dimension row i is therefore
            // written at i + 4.
            int intHangShu_SingleBusi = row_dim.Length + 4;
            // Columns 1–3 hold the current score, previous score and change. Columns 4–5 hold the
            // displayed ranks. Columns 6–7 always receive the raw current and previous ranks,
            // whatever columns 4–5 show, so the exporter can compare them with ShortBoardlimit.
            int intLieShu_RankOneBusi = 8;
            strArr_busiRank_oneProvince = new string[intHangShu_SingleBusi, intLieShu_RankOneBusi];
            strArr_busiRank_oneProvince[0, 0] = "维度";
            // The caption depends only on whether the extra row was supplied. A null
            // row_busiRank_extra gives the headquarters-only caption.
            strArr_busiRank_oneProvince[0, 1] = province + Busi + "各维度全国排名情况（" + (row_busiRank_extra == null ? "总部数据" : "总部及省报数据") + "）";
            strArr_busiRank_oneProvince[0, 2] = "";
            strArr_busiRank_oneProvince[0, 3] = "";
            strArr_busiRank_oneProvince[0, 4] = "";
            strArr_busiRank_oneProvince[0, 5] = "";
            strArr_busiRank_oneProvince[0, 6] = "";
            strArr_busiRank_oneProvince[0, 7] = "";
            strArr_busiRank_oneProvince[1, 0] = "";
            strArr_busiRank_oneProvince[1, 1] = "得分";
            strArr_busiRank_oneProvince[1, 2] = "";
            strArr_busiRank_oneProvince[1, 3] = "";
            strArr_busiRank_oneProvince[1, 4] = "排名";
            strArr_busiRank_oneProvince[1, 5] = "";
            strArr_busiRank_oneProvince[1, 6] = "";
            strArr_busiRank_oneProvince[1, 7] = "";
            strArr_busiRank_oneProvince[2, 0] = "";
            strArr_busiRank_oneProvince[2, 1] = "本期";
            strArr_busiRank_oneProvince[2, 2] = "上期";
            strArr_busiRank_oneProvince[2, 3] = "变化";
            strArr_busiRank_oneProvince[2, 4] = "本期";
            strArr_busiRank_oneProvince[2, 5] = "上期";
            strArr_busiRank_oneProvince[2, 6] = "";
            strArr_busiRank_oneProvince[2, 7] = "";
            strArr_busiRank_oneProvince[3, 0] = "汇总";
            string curRank = row_busiRank["RANK"].ToString();
            string lastRank = row_busiRank["LASTRANK"].ToString();
            string busiScoreDiff = string.Empty;
            string BusiRankLast = string.Empty;
            string ds = string.Empty;
            string dt = string.Empty;
            int lastRankNum = 0;
            int currRankNum = 0;
            // RANK must be an integer string here. Convert.ToInt32 throws on empty or non-numeric
            // text, unlike LASTRANK, which is allowed to be empty.
            currRankNum = Convert.ToInt32(curRank);
            string BusiRankLastDisc_Curr = WordOutputUtil.Rank_Disc(currRankNum);
            // An empty LASTRANK leaves BusiRankLast as an empty string, so the previous-rank cell
            // comes out blank.
            if (lastRank != string.Empty)
            {
                lastRankNum = Convert.ToInt32(lastRank);
                BusiRankLast = WordOutputUtil.Rank_Disc(lastRankNum);
            }
            ds = row_busiRank["SCORE100"].ToString();
            dt = row_busiRank["LASTSCORE100"].ToString();
            if (!string.IsNullOrEmpty(dt))
            {
                // Both scores are rounded to two places before subtracting, and the result is
                // formatted again at the summary row. For example, 85.37 − 82.10 can come out of
                // double arithmetic as 3.2700000000000102, and HandleDecimal(2) trims it.
                busiScoreDiff = Convert.ToString(Convert.ToDouble(ds.HandleDecimal(2)) - Convert.ToDouble(dt.HandleDecimal(2)));
            }
            var isDaily = dType == 1;
            // For 新业务, outside the daily layout, every score and rank cell of the summary row
            // shows "-". Columns 6–7 still get the raw ranks below.
            if (Busi == "新业务" && !isDaily)
            {
                strArr_busiRank_oneProvince[3, 1] = "-";
                strArr_busiRank_oneProvince[3, 2] = "-";
                strArr_busiRank_oneProvince[3, 3] = "-";
                strArr_busiRank_oneProvince[3, 4] = "-";
                strArr_busiRank_oneProvince[3, 5] = "-";
            }
            else
            {
                strArr_busiRank_oneProvince[3, 1] = ds.HandleDecimal(2);
                strArr_busiRank_oneProvince[3, 2] = dt.HandleDecimal(2);
                strArr_busiRank_oneProvince[3, 3] = busiScoreDiff.HandleDecimal(2);
                if (isDaily)
                {
                    strArr_busiRank_oneProvince[3, 4] = "";
                    strArr_busiRank_oneProvince[3, 5] = "";
                }
                else if (type == 2)
                {
                    strArr_busiRank_oneProvince[3, 4] = curRank;
                    strArr_busiRank_oneProvince[3, 5] = lastRank;
                }
                else
                {
                    strArr_busiRank_oneProvince[3, 4] = BusiRankLastDisc_Curr;
                    strArr_busiRank_oneProvince[3, 5] = BusiRankLast;
                }
            }
            strArr_busiRank_oneProvince[3, 6] = curRank;
            strArr_busiRank_oneProvince[3, 7] = lastRank;
            for (int i = 0; i < row_dim.Length; i++)
            {
                // DimName must contain at least two '-' separators, otherwise [2] throws
                // IndexOutOfRangeException. The third segment becomes both the row label and the
                // key in the analysis dictionaries.
                strArr_busiRank_oneProvince[i + 4, 0] = row_dim[i]["DimName"].ToString().Split('-')[2];
                string curDimRank = row_dim[i]["RANK"].ToString();
                int dimRankInt = Convert.ToInt32(curDimRank);
                string curDimRank_Disc = WordOutputUtil.Rank_Disc(dimRankInt);
                string curDimScore = row_dim[i]["SCORE100"].ToString().HandleDecimal(2);
                string lastDimScore = row_dim[i]["LASTSCORE100"].ToString().HandleDecimal(2);
                double score1 = 0, score2 = 0;
                score1 = Convert.ToDouble(curDimScore);
                score2 = lastDimScore == "" ? 0 : Convert.ToDouble(lastDimScore);
                string score_diff = string.Empty;
                // An empty previous score leaves score_diff empty, and that empty text flows into
                // the change cell.
                if (!string.IsNullOrEmpty(lastDimScore))
                {
                    score_diff = Convert.ToString(score1 - score2);
                }
                // A dimension counts as a short board when its rank number is strictly above
                // ShortBoardlimit. With a limit of 20, rank 21 qualifies and rank 20 does not.
                if (dType == 1 && dimRankInt > Convert.ToInt32(qrPart1.ShortBoardlimit))
                {
                    // Inside this branch dType is already 1, so only the B07D05 test decides.
                    if (dType != 1
                        || (!string.Equals("B07D05", row_dim[i]["SDimID"].ToString())))
                    {
                        // The comparison is on the formatted text. It matches only if
                        // HandleDecimal(2) yields exactly "60".
                        if (curDimScore != "60" && lastDimScore != "60")//外随宽带框架协议50%及以上占比门站点，数据都是60分的不进入文本分析
                        {
                            var scoreArr = new List<string>();
                            scoreArr.Add(curDimScore);
                            scoreArr.Add(lastDimScore);
                            // Dictionary.Add throws on a repeated key. Two dimensions sharing the
                            // same third DimName segment would stop the report.
                            dimList_gqzd.Add(strArr_busiRank_oneProvince[i + 4, 0], scoreArr);
                            num_gqzd++;
                        }
                    }
                }
                string lastDimRank = row_dim[i]["LASTRANK"].ToString();
                string lastDimRank_Disc = "";
                int lastDimRankInt = 0, rankGain = 0;
                if (!string.IsNullOrEmpty(lastDimRank))
                {
                    lastDimRankInt = Convert.ToInt32(lastDimRank);
                    lastDimRank_Disc = WordOutputUtil.Rank_Disc(lastDimRankInt);
                    // This holds previous rank minus current rank, so a worsening gives a negative
                    // value.
                    rankGain = lastDimRankInt - dimRankInt;

                    // The condition flags a dimension whose rank fell by more than
                    // DimRankWorselimit places. For example, with previous 3, current 10 and limit
                    // 5: 3 − 10 + 5 = −2 < 0, so it is flagged. A fall of exactly 5 gives 0 and is
                    // not flagged.
                    if (dType == 1 && (rankGain + Convert.ToInt32(qrPart1.DimRankWorselimit)) < 0)
                    {
                        if (dType != 1
                            || (!string.Equals("B07D05", row_dim[i]["SDimID"].ToString())))
                        {
                            if (curDimScore != "60" && lastDimScore != "60")//外随宽带框架协议50%及以上占比门站点，数据都是60分的不进入文本分析
                            {
                                var scoreArr = new List<string>();
                                scoreArr.Add(curDimScore);
                                scoreArr.Add(lastDimScore);
                                // This dictionary is separate from the short-board one, so one
                                // dimension can appear in both texts.
                                dimList_rmhd.Add(strArr_busiRank_oneProvince[i + 4, 0], scoreArr);
                                num_rmhd++;
                            }
                        }
                    }
                }
                // Outside the daily layout, these dimension IDs and every 新业务 dimension show "-"
                // in all score and rank cells. This happens even though the scores were read
                // above.
                if (!isDaily && ((Busi == "新业务") || ("B05D04" == row_dim[i]["SDimID"].ToString())
                    || ("B05D09" == row_dim[i]["SDimID"].ToString()) || ("B06D07" == row_dim[i]["SDimID"].ToString())
                    || ("B06D10" == row_dim[i]["SDimID"].ToString()) || ("B07D02" == row_dim[i]["SDimID"].ToString())
                    || ("B07D03" == row_dim[i]["SDimID"].ToString()) || ("B07D05" == row_dim[i]["SDimID"].ToString())
                    || ("B07D08" == row_dim[i]["SDimID"].ToString())))
                {
                    strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    strArr_busiRank_oneProvince[i + 4, 4] = "-";
                    strArr_busiRank_oneProvince[i + 4, 5] = "-";
                }
                else if (isDaily && "B07D05" == row_dim[i]["SDimID"].ToString())
                {
                    strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    strArr_busiRank_oneProvince[i + 4, 4] = "";
                    strArr_busiRank_oneProvince[i + 4, 5] = "";
                }
                else
                {
                    // A score of "60" marks data not shown in this table, so either period being
                    // 60 also masks the change cell.
                    if (curDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 1] = curDimScore;
                    if (lastDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 2] = lastDimScore;
                    if (curDimScore == "60" || lastDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 3] = score_diff.HandleDecimal();
                    if (isDaily)
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = "";
                        strArr_busiRank_oneProvince[i + 4, 5] = "";
                    }
                    else if (type == 2)
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = curDimScore == "60" ? "-" : curDimRank;
                        strArr_busiRank_oneProvince[i + 4, 5] = lastDimScore == "60" ? "-" : lastDimRank;
                    }
                    else
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = curDimScore == "60" ? "-" : curDimRank_Disc;
                        strArr_busiRank_oneProvince[i + 4, 5] = lastDimScore == "60" ? "-" : lastDimRank_Disc;
                    }
                }
                // The raw ranks are written even when columns 4–5 are masked with "-" or left
                // blank.
                strArr_busiRank_oneProvince[i + 4, 6] = curDimRank;
                strArr_busiRank_oneProvince[i + 4, 7] = lastDimRank;
            }
            // The table is exported before any text, so the analysis paragraphs follow it in the
            // document.
            oneProvinceWord.ExportBusiDimisionTable3(strArr_busiRank_oneProvince, ParagraphLevelFontStyle.Font, 12, intHangShu_SingleBusi, intLieShu_RankOneBusi, isDaily, type, Convert.ToInt32(qrPart1.ShortBoardlimit));
            // The analysis text is written only for the daily layout. Here row_busiRank_extra is
            // read without a null check, so callers must pass it when dType is 1.
            if (dType == 1)
            {
                string curDimScore = row_busiRank_extra["SCORE100"].ToString().HandleDecimal(2);
                string curDimRank = row_busiRank_extra["RANK"].ToString();
                int intRank = Convert.ToInt32(curDimRank);
                string localDimRank_Disc = WordOutputUtil.Rank_Disc(intRank);
                // For 新业务 the sentence states the data is missing instead of giving a score and
                // rank.
                oneProvinceWord.ExportTxt("总部数据：" + year + "年第" + quarter + "期" + (Busi == "新业务" ? "新业务数据暂缺" : Busi + province + "得分" + curDimScore + "，排名" + (type == 2 ? curDimRank : localDimRank_Disc)) + "。",
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                // The combined-data sentence is written only when at least one dimension was
                // flagged. Otherwise only the headquarters sentence appears.
                if (num_gqzd != 0 || num_rmhd != 0) //有维度有固定状态的才添加文本分析
                {
                    // Ensures the "总部及省报数据" prefix is written once, even when both lists have
                    // entries.
                    bool hasDoneGQZD = false;
                    if (num_gqzd != 0)
                    {
                        hasDoneGQZD = true;
                        oneProvinceWord.ExportTxtWithoutChangeline("总部及省报数据：" + year + "年第" + quarter + "期",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        foreach (KeyValuePair<string, List<string>> dimeList in dimList_gqzd)
                        {
                            curDimName = dimeList.Key;
                            // The dimension name is written with bold forced to true, so it stands
                            // out within the running sentence.
                            oneProvinceWord.ExportTxtWithoutChangeline(curDimName,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                            string scoreChange = string.Empty;
                            // The change phrase is added only when both periods have a score.
                            // Otherwise the sentence ends after the current score.
                            if (!string.IsNullOrEmpty(dimeList.Value[0]) && !string.IsNullOrEmpty(dimeList.Value[1]))
                            {
                                scoreChange = "相比上期" + WordOutputUtil.Score_Change(Convert.ToDouble(dimeList.Value[0]), Convert.ToDouble(dimeList.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline(
                                "维度" + province + "得分" + dimeList.Value[0] + "，" + scoreChange,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                        }
                        // ExportTxt ends the paragraph after the short-board list, so the
                        // rank-drop list starts on its own line.
                        oneProvinceWord.ExportTxt("为相对短板，排名靠后。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    if (num_rmhd != 0)
                    {
                        // When there were no short boards, the period prefix has not been written
                        // yet, so it is written here instead.
                        if (!hasDoneGQZD)
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline("总部及省报数据：" + year + "年第" + quarter + "期",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        foreach (KeyValuePair<string, List<string>> dimeList in dimList_rmhd)
                        {
                            curDimName = dimeList.Key;
                            oneProvinceWord.ExportTxtWithoutChangeline(curDimName,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                            string scoreChange = string.Empty;
                            if (!string.IsNullOrEmpty(dimeList.Value[0]) && !string.IsNullOrEmpty(dimeList.Value[1]))
                            {
                                scoreChange = "相比上期" + WordOutputUtil.Score_Change(Convert.ToDouble(dimeList.Value[0]), Convert.ToDouble(dimeList.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline(
                                "维度" + province + "得分" + dimeList.Value[0] + "，" + scoreChange,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                        }
                        // The wording is fixed at 5 places and does not read DimRankWorselimit, so
                        // the text and the threshold can disagree.
                        oneProvinceWord.ExportTxt("排名劣化超过5名。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                            ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                            ParagraphLevelFontStyle.FontSize, false);
                    }
                }

                // Adds an empty line after each business's text to separate it from the next
                // business.
                oneProvinceWord.ExportTxt(
                    "\n",
                    ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                    ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);//每个业务 添加换行
            }
        }

        /// <summary>
        /// Builds one business's score and rank table and its analysis text for a report with a
        /// single data source, named by dataOriginTxt. The layout is chosen by reportType instead
        /// of a parameter, and the text is written for every layout.
        /// </summary>
        private void GenerateBusiDimTable_single(DataRow[] row_dim, DataRow row_busiRank, string SBusiId, WordHelper oneProvinceWord, string province, QRPart1 qrPart1)
        {
            var busiName = row_dim[0]["BusinessName"].ToString();
            var curDimName = string.Empty;
            string Busi = busiName.Replace(busiNamePrefix, "");
            Dictionary<string, List<string>> dimList_gqzd = new Dictionary<string, List<string>>();
            Dictionary<string, List<string>> dimList_rmhd = new Dictionary<string, List<string>>();
            int num_gqzd = 0;
            int num_rmhd = 0;
            string[,] strArr_busiRank_oneProvince = null;
            // The layout matches the merged version: three header rows, a summary row, and one row
            // per dimension starting at row 4.
            int intHangShu_SingleBusi = row_dim.Length + 4;
            int intLieShu_RankOneBusi = 8;
            strArr_busiRank_oneProvince = new string[intHangShu_SingleBusi, intLieShu_RankOneBusi];
            strArr_busiRank_oneProvince[0, 0] = "维度";
            strArr_busiRank_oneProvince[0, 1] = province + Busi + "各维度全国排名情况（" + dataOriginTxt + "）";
            strArr_busiRank_oneProvince[0, 2] = "";
            strArr_busiRank_oneProvince[0, 3] = "";
            strArr_busiRank_oneProvince[0, 4] = "";
            strArr_busiRank_oneProvince[0, 5] = "";
            strArr_busiRank_oneProvince[0, 6] = "";
            strArr_busiRank_oneProvince[0, 7] = "";
            strArr_busiRank_oneProvince[1, 0] = "";
            strArr_busiRank_oneProvince[1, 1] = "得分";
            strArr_busiRank_oneProvince[1, 2] = "";
            strArr_busiRank_oneProvince[1, 3] = "";
            strArr_busiRank_oneProvince[1, 4] = "排名";
            strArr_busiRank_oneProvince[1, 5] = "";
            strArr_busiRank_oneProvince[1, 6] = "";
            strArr_busiRank_oneProvince[1, 7] = "";
            strArr_busiRank_oneProvince[2, 0] = "";
            strArr_busiRank_oneProvince[2, 1] = "本期";
            strArr_busiRank_oneProvince[2, 2] = "上期";
            strArr_busiRank_oneProvince[2, 3] = "变化";
            strArr_busiRank_oneProvince[2, 4] = "本期";
            strArr_busiRank_oneProvince[2, 5] = "上期";
            strArr_busiRank_oneProvince[2, 6] = "";
            strArr_busiRank_oneProvince[2, 7] = "";
            strArr_busiRank_oneProvince[3, 0] = "汇总";
            string curRank = row_busiRank["RANK"].ToString();
            string lastRank = row_busiRank["LASTRANK"].ToString();
            string busiScoreDiff = string.Empty;
            string BusiRankLast = string.Empty;
            string ds = string.Empty;
            string dt = string.Empty;
            int lastRankNum = 0;
            int currRankNum = 0;
            currRankNum = Convert.ToInt32(curRank);
            string BusiRankLastDisc_Curr = WordOutputUtil.Rank_Disc(currRankNum);
            if (lastRank != string.Empty)
            {
                lastRankNum = Convert.ToInt32(lastRank);
                BusiRankLast = WordOutputUtil.Rank_Disc(lastRankNum);
            }
            ds = row_busiRank["SCORE100"].ToString();
            dt = row_busiRank["LASTSCORE100"].ToString();
            if (!string.IsNullOrEmpty(dt))
            {
                busiScoreDiff = Convert.ToString(Convert.ToDouble(ds.HandleDecimal(2)) - Convert.ToDouble(dt.HandleDecimal(2)));
            }
            // reportType 1 selects the daily layout: the rank cells stay blank and 新业务 is not
            // masked.
            var isDaily = reportType == 1;
            if (Busi == "新业务" && !isDaily)
            {
                strArr_busiRank_oneProvince[3, 1] = "-";
                strArr_busiRank_oneProvince[3, 2] = "-";
                strArr_busiRank_oneProvince[3, 3] = "-";
                strArr_busiRank_oneProvince[3, 4] = "-";
                strArr_busiRank_oneProvince[3, 5] = "-";
            }
            else
            {
                strArr_busiRank_oneProvince[3, 1] = ds.HandleDecimal(2);
                strArr_busiRank_oneProvince[3, 2] = dt.HandleDecimal(2);
                strArr_busiRank_oneProvince[3, 3] = busiScoreDiff.HandleDecimal(2);
                if (isDaily)
                {
                    strArr_busiRank_oneProvince[3, 4] = "";
                    strArr_busiRank_oneProvince[3, 5] = "";
                }
                else if (type == 2)
                {
                    strArr_busiRank_oneProvince[3, 4] = curRank;
                    strArr_busiRank_oneProvince[3, 5] = lastRank;
                }
                else
                {
                    strArr_busiRank_oneProvince[3, 4] = BusiRankLastDisc_Curr;
                    strArr_busiRank_oneProvince[3, 5] = BusiRankLast;
                }
            }
            strArr_busiRank_oneProvince[3, 6] = curRank;
            strArr_busiRank_oneProvince[3, 7] = lastRank;
            for (int i = 0; i < row_dim.Length; i++)
            {
                strArr_busiRank_oneProvince[i + 4, 0] = row_dim[i]["DimName"].ToString().Split('-')[2];
                string curDimRank = row_dim[i]["RANK"].ToString();
                int dimRankInt = Convert.ToInt32(curDimRank);
                string curDimRank_Disc = WordOutputUtil.Rank_Disc(dimRankInt);
                string curDimScore = row_dim[i]["SCORE100"].ToString().HandleDecimal(2);
                string lastDimScore = row_dim[i]["LASTSCORE100"].ToString().HandleDecimal(2);
                string score_diff = string.Empty;
                if (!string.IsNullOrEmpty(lastDimScore))
                {
                    score_diff = Convert.ToString(Convert.ToDouble(curDimScore) - Convert.ToDouble(lastDimScore));
                }
                // Unlike the merged version, short boards are collected in every layout. B07D05 is
                // skipped only when reportType is 1.
                if (dimRankInt > Convert.ToInt32(qrPart1.ShortBoardlimit))
                {
                    if (reportType != 1
                        || (!string.Equals("B07D05", row_dim[i]["SDimID"].ToString())))
                    {
                        if (curDimScore != "60" && lastDimScore != "60")//外随宽带框架协议50%及以上占比门站点，数据都是60分的不进入文本分析
                        {
                            var scoreArr = new List<string>();
                            scoreArr.Add(curDimScore);
                            scoreArr.Add(lastDimScore);
                            // A repeated third DimName segment throws here, just as in the merged
                            // version.
                            dimList_gqzd.Add(strArr_busiRank_oneProvince[i + 4, 0], scoreArr);
                            num_gqzd++;
                        }
                    }
                }
                
                string lastDimRank = row_dim[i]["LASTRANK"].ToString();
                string lastDimRank_Disc = "";
                int lastDimRankInt = 0, rankGain = 0;
                if (!string.IsNullOrEmpty(lastDimRank))
                {
                    lastDimRankInt = Convert.ToInt32(lastDimRank);
                    lastDimRank_Disc = WordOutputUtil.Rank_Disc(lastDimRankInt);
                    rankGain = lastDimRankInt - dimRankInt;

                    // This flags a fall of more than DimRankWorselimit places. For example,
                    // previous 8, current 15 and limit 5: 8 − 15 + 5 = −2, so it is flagged.
                    if (rankGain + Convert.ToInt32(qrPart1.DimRankWorselimit) < 0)
                    {
                        if (reportType != 1
                            || (!string.Equals("B07D05", row_dim[i]["SDimID"].ToString())))
                        {
                            if (curDimScore != "60" && lastDimScore != "60")//外随宽带框架协议50%及以上占比门站点，数据都是60分的不进入文本分析
                            {
                                var scoreArr = new List<string>();
                                scoreArr.Add(curDimScore);
                                scoreArr.Add(lastDimScore);
                                dimList_rmhd.Add(strArr_busiRank_oneProvince[i + 4, 0], scoreArr);
                                num_rmhd++;
                            }
                        }
                    }
                }
                // The masking rules match the merged version: the listed IDs and 新业务 are masked
                // outside the daily layout, and B07D05 is masked in the daily layout.
                if (!isDaily && ((Busi == "新业务") || ("B05D04" == row_dim[i]["SDimID"].ToString())
                    || ("B05D09" == row_dim[i]["SDimID"].ToString()) || ("B06D07" == row_dim[i]["SDimID"].ToString())
                    || ("B06D10" == row_dim[i]["SDimID"].ToString()) || ("B07D02" == row_dim[i]["SDimID"].ToString())
                    || ("B07D03" == row_dim[i]["SDimID"].ToString()) || ("B07D05" == row_dim[i]["SDimID"].ToString())
                    || ("B07D08" == row_dim[i]["SDimID"].ToString())))
                {
                    strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    strArr_busiRank_oneProvince[i + 4, 4] = "-";
                    strArr_busiRank_oneProvince[i + 4, 5] = "-";
                }
                else if (isDaily && "B07D05" == row_dim[i]["SDimID"].ToString())
                {
                    strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    strArr_busiRank_oneProvince[i + 4, 4] = "";
                    strArr_busiRank_oneProvince[i + 4, 5] = "";
                }
                else
                {
                    if (curDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 1] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 1] = curDimScore;
                    if (lastDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 2] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 2] = lastDimScore;
                    if (curDimScore == "60" || lastDimScore == "60")
                        strArr_busiRank_oneProvince[i + 4, 3] = "-";
                    else
                        strArr_busiRank_oneProvince[i + 4, 3] = score_diff.HandleDecimal();
                    if (isDaily)
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = "";
                        strArr_busiRank_oneProvince[i + 4, 5] = "";
                    }
                    else if (type == 2)
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = curDimScore == "60" ? "-" : curDimRank;
                        strArr_busiRank_oneProvince[i + 4, 5] = lastDimScore == "60" ? "-" : lastDimRank;
                    }
                    else
                    {
                        strArr_busiRank_oneProvince[i + 4, 4] = curDimScore == "60" ? "-" : curDimRank_Disc;
                        strArr_busiRank_oneProvince[i + 4, 5] = lastDimScore == "60" ? "-" : lastDimRank_Disc;
                    }
                }
                strArr_busiRank_oneProvince[i + 4, 6] = curDimRank;
                strArr_busiRank_oneProvince[i + 4, 7] = lastDimRank;
            }
            oneProvinceWord.ExportBusiDimisionTable3(strArr_busiRank_oneProvince, ParagraphLevelFontStyle.Font, 12, intHangShu_SingleBusi, intLieShu_RankOneBusi, isDaily, type, Convert.ToInt32(qrPart1.ShortBoardlimit));
            // This condition matches the summary-row masking, so the text reports 新业务 as missing
            // exactly when its table row shows dashes.
            if (Busi == "新业务" && !isDaily)
            {
                oneProvinceWord.ExportTxt(dataOriginTxt + "：" + year + "年第" + quarter + "期新业务数据暂缺。",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
            else
            {
                // With nothing flagged, a single sentence gives the overall score and rank. The
                // score is taken from the already formatted summary cell.
                if (num_gqzd == 0 && num_rmhd == 0) //正常平稳增长、无短板文本描述
                {
                    oneProvinceWord.ExportTxt(dataOriginTxt + "：" + year + "年第" + quarter + "期" + Busi + province + "得分" + strArr_busiRank_oneProvince[3, 1] + "，排名" + (type == 2 ? curRank : BusiRankLastDisc_Curr) + "。",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                else //有维度有固定状态的才添加文本分析
                {
                    bool hasDoneGQZD = false;
                    // The embedded "\n" ends the overall sentence and starts the analysis line
                    // with the data-source prefix in the same call.
                    oneProvinceWord.ExportTxtWithoutChangeline(dataOriginTxt + "：" + year + "年第" + quarter + "期" + Busi + province + "得分" + strArr_busiRank_oneProvince[3, 1] + "，排名" + (type == 2 ? curRank : BusiRankLastDisc_Curr) + "。\n" + dataOriginTxt + "：",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    if (num_gqzd != 0)
                    {
                        hasDoneGQZD = true;
                        oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期",
                        ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                        ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        foreach (KeyValuePair<string, List<string>> dimeList in dimList_gqzd)
                        {
                            curDimName = dimeList.Key;
                            oneProvinceWord.ExportTxtWithoutChangeline(curDimName,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                            string scoreChange = string.Empty;
                            if (!string.IsNullOrEmpty(dimeList.Value[0]) && !string.IsNullOrEmpty(dimeList.Value[1]))
                            {
                                scoreChange = "相比上期" + WordOutputUtil.Score_Change(Convert.ToDouble(dimeList.Value[0]), Convert.ToDouble(dimeList.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline(
                                "维度" + province + "得分" + dimeList.Value[0] + "，" + scoreChange,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                        }
                        oneProvinceWord.ExportTxt("为相对短板，排名靠后。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    // The "5名" wording here is also fixed text and is independent of
                    // DimRankWorselimit.
                    if(num_rmhd != 0)
                    {
                        // When no short-board list was written, the period prefix is written
                        // before the rank-drop list.
                        if (!hasDoneGQZD)
                        {
                            oneProvinceWord.ExportTxtWithoutChangeline(year + "年第" + quarter + "期",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                            ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                        foreach (KeyValuePair<string, List<string>> dimeList in dimList_rmhd)
                        {
                            curDimName = dimeList.Key;
                            oneProvinceWord.ExportTxtWithoutChangeline(curDimName,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                            string scoreChange = string.Empty;
                            if (!string.IsNullOrEmpty(dimeList.Value[0]) && !string.IsNullOrEmpty(dimeList.Value[1]))
                            {
                                scoreChange = "相比上期" + WordOutputUtil.Score_Change(Convert.ToDouble(dimeList.Value[0]), Convert.ToDouble(dimeList.Value[1])) + "，";
                            }
                            oneProvinceWord.ExportTxtWithoutChangeline(
                                "维度" + province + "得分" + dimeList.Value[0] + "，" + scoreChange ,
                                ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                                ParagraphLevelFontStyle.FontSize, false);
                        }
                        oneProvinceWord.ExportTxt("排名劣化超过5名。",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                            ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                            ParagraphLevelFontStyle.FontSize, false);
                    }                   
                }
            }
        }
    }
}
