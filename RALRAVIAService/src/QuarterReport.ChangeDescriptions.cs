using System;
using System.Collections.Generic;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Data;
using System.Web;
using System.Web.Security;
using RALRAVIA.Utils;
using RALRAVIA.DataAccess;
using DBHelper;
using RALRAVIA.Model;
using System.Drawing;

namespace RALRAVIA.Service
{
    public partial class QuarterReport
    {
        //排名变化情况描述
        //oneProvinceWord：Word帮助类
        //tb_rankChange：每个省份在每个通信大类的综合排名及变化情况
        //worserOrBetterDimTb：每个城市在每个维度变化情况
        //worseLimit：变化边界
        //upFlag：上升或者下降取决于此参数
        //rid：报告期
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, Boolean upFlag, string rid)
        {
            //综合排名排名进步5名以上的省份
            string des_district = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string upOrdown = upFlag ? "上升" : "下降";
            string increaseOrReduce = upFlag ? "提升" : "下降";
            string better_worse = upFlag ? "改善" : "劣化";
            oneProvinceWord.ExportTxtWithoutChangeline(des_district, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            DataRow[] dr_worseLimit = null;
            // worseLimit is pasted into the filter text, so it must be a numeric expression; the
            // row passes only when the rank moved by more than worseLimit places, e.g. last rank
            // 12, rank 5, limit 5 gives 2 > 0.
            if (upFlag)
                dr_worseLimit = tb_rankChange.Select(" LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC");
            else
                dr_worseLimit = tb_rankChange.Select(" RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC");
            int lastChange, tempChange;
            if (dr_worseLimit.Length > 0)
            {
                des_district = "";
                // The first row fixes the starting margin; Replace("-", "") drops the sign so
                // falls and rises both print as positive counts.
                lastChange = Convert.ToInt32(dr_worseLimit[0]["orderChange"].ToString().Replace("-", ""));
                bool lastListed = false;
                // Rows are sorted by orderChange, so equal margins sit together; each row is
                // written when the margin of the next one differs, and regions with the same
                // margin are joined with "、" under one count.
                for (int i = 1; i < dr_worseLimit.Length; i++)
                {
                    tempChange = Convert.ToInt32(dr_worseLimit[i]["orderChange"].ToString().Replace("-", ""));
                    // A new margin closes the previous group: the previous region gets the margin
                    // text, e.g. margins 8,6,6 give "A上升8名，B、C上升6名，".
                    if (lastChange != tempChange)
                    {
                        des_district += dr_worseLimit[i - 1]["CITY_NO"].ToString() + upOrdown + lastChange + "名，";
                        lastChange = tempChange;
                    }
                    else
                    {
                        des_district += dr_worseLimit[i - 1]["CITY_NO"].ToString() + "、";
                        //最后一个省份
                        if (i == dr_worseLimit.Length - 1)
                        {
                            des_district += dr_worseLimit[i]["CITY_NO"].ToString() + upOrdown + lastChange + "名，";
                            lastListed = true;
                        }
                    }

                }
                // Covers a last row whose margin differs from the one before it, and the
                // single-row case where the loop body never runs.
                if (!lastListed)
                    des_district += dr_worseLimit[dr_worseLimit.Length - 1]["CITY_NO"].ToString() + upOrdown + lastChange + "名，";

            }
            // DeleteLastCharacter drops the trailing "，" before the full stop; with no matching
            // rows des_district still holds the heading text, which is then trimmed and written
            // again.
            des_district = DeleteLastCharacter(des_district) + "。";
            oneProvinceWord.ExportTxt(des_district, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            //接下来循环的是进步明显的维度
            string CITY_NO, filter;
            string changelist;
            string changlast;


            // One paragraph per listed region, in the same order as the summary sentence above.
            for (int i = 0; i < dr_worseLimit.Length; i++)
            {
                CITY_NO = dr_worseLimit[i]["CITY_NO"].ToString();
                filter = " CITY_NO = '" + CITY_NO + "'";
                // Constant.BeforeFifthChnStr is indexed by position, so it must hold at least as
                // many entries as there are listed regions.
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[i] + CITY_NO, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                des_district = "本季度综合排名第" + dr_worseLimit[i]["RANK"].ToString() + "，相比上季度第" + dr_worseLimit[i]["LAST_RANK"].ToString() + "，" + increaseOrReduce + dr_worseLimit[i]["orderChange"].ToString().Replace("-", "") + "名。";

                //找到这个省份下排名进步大于这个指标的维度名
                DataRow[] dr_dim = null;
                // The same worseLimit threshold is applied to each dimension of this region; the
                // sort direction is the reverse of the region-level one because this table uses
                // rankChange.
                if (upFlag)
                    dr_dim = worserOrBetterDimTb.Select(filter + " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC");
                else
                    dr_dim = worserOrBetterDimTb.Select(filter + " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");
                changelist = "";
                changlast = "";
                foreach (DataRow rw in dr_dim)
                {
                    changelist += rw["DimName"].ToString() + "、";
                    changlast += rw["rankChange"].ToString() + "、";
                }
                // With no matching dimension both lists stay empty and the sentence is written
                // with nothing before the verb.
                changelist = DeleteLastCharacter(changelist);
                changlast = DeleteLastCharacter(changlast).Replace("-", "");
                // "分别" is inserted only when more than one dimension is listed, so the names and
                // the change counts pair up in order.
                des_district += changelist + increaseOrReduce + "较多，排名" + (dr_dim.Length > 1 ? "分别" : "") + increaseOrReduce + changlast + "名。";
                oneProvinceWord.ExportTxt(des_district, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                // For each changed dimension, list the indicators whose value moved in the same
                // direction as the rank.
                foreach (DataRow rw in dr_dim)
                {
                    string sdimid = rw["SDimID"].ToString();
                    // This query keeps indicators that got worse: IISPositive 0 with a lower
                    // value, or 1 with a higher one; a missing last score counts as 0.
                    string sql = "SELECT T1.DimName, T1.SDIId, T1.SDIName,T2.Indicatorname_noneunit, T1.IData, T1.LAST_SCORE, T1.IData - T1.LAST_SCORE AS dataChange, " +
" T1.RANK FROM  TB_IN_SCORE T1 LEFT JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid " +
" WHERE T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO = '" + EscapeSqlValue(CITY_NO) + "' AND T1.SDimID = '" + EscapeSqlValue(sdimid) + "' AND T1.IData <> '' AND ((T2.IISPositive = 0 AND T1.IData - IFNULL(T1.LAST_SCORE, 0) < 0) OR " +
" (T2.IISPositive = 1 AND T1.IData - IFNULL(T1.LAST_SCORE, 0) > 0))" +
" ORDER BY T1.RANK DESC";
                    // This query is the mirror of the one above and keeps indicators that
                    // improved.
                    string sql_better = "SELECT T1.DimName, T1.SDIId, T1.SDIName,T2.Indicatorname_noneunit, T1.IData, T1.LAST_SCORE, T1.IData - T1.LAST_SCORE AS dataChange, " +
" T1.RANK FROM  TB_IN_SCORE T1 LEFT JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid " +
" WHERE T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO = '" + EscapeSqlValue(CITY_NO) + "' AND T1.SDimID = '" + EscapeSqlValue(sdimid) + "' AND T1.IData <> '' AND ((T2.IISPositive = 0 AND T1.IData - IFNULL(T1.LAST_SCORE, 0) > 0) OR " +
" (T2.IISPositive = 1 AND T1.IData - IFNULL(T1.LAST_SCORE, 0) < 0))" +
" ORDER BY T1.RANK DESC";
                    DataTable dimData = upFlag ? MySqlHelpers.GetDataTable(sql_better) : MySqlHelpers.GetDataTable(sql);
                    // A dimension with no indicator moving the matching way gets no sentence.
                    if (dimData.Rows.Count > 0)
                    {
                        des_district = rw["DimName"].ToString() + "评分排名第" + rw["RANK"].ToString() + "。";
                        foreach (DataRow row in dimData.Rows)
                        {
                            string indicatorName = row["SDIName"].ToString();
                            string unitAbb = "";//单位缩写
                            string sdiName = row["Indicatorname_noneunit"].ToString();
                            string currentValue = HandleDecimal(row["IData"].ToString());
                            string lastValue = HandleDecimal(row["LAST_SCORE"].ToString());
                            // The unit is what is left of the full indicator name once the
                            // unit-free name is removed, with brackets stripped.
                            unitAbb = GetUnit(indicatorName, sdiName).Replace("(", "").Replace(")", "");
                            // The change clause is added only when a previous value exists;
                            // otherwise the indicator ends with just its rank.
                            des_district += sdiName + HandleDecimal(row["IData"].ToString()) + unitAbb + "，排名第" + row["RANK"].ToString() + (lastValue != "" ? "，相比上期" + lastValue + unitAbb + better_worse + CHANGE_MARGIN1(indicatorName, Convert.ToDouble(currentValue), Convert.ToDouble(lastValue), unitAbb) + "；" : "；");
                        }
                        des_district = DeleteLastCharacter(des_district) + "。";
                        oneProvinceWord.ExportTxt(des_district, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }


                }
                // A blank paragraph separates the regions.
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

        }
        /// <summary>
        /// 取单位
        /// </summary>
        /// <param name="unitName"></param>
        /// <param name="noUnitName"></param>
        /// <returns></returns>
        public string GetUnit(string unitName, string noUnitName)
        {
            // Every occurrence of the unit-free name is removed, not only a prefix; if it is
            // absent the full name comes back.
            return unitName.Replace(noUnitName, "");
        }

        /// <summary>
        /// 排序描述
        /// </summary>
        /// <param name="pro_num">28个省份</param>
        /// <param name="rank">排名</param>
        /// <returns></returns>
        private string ORDER_REL(int pro_num, int rank)
        {
            string ord_des = "";
            // Bands depend on how many regions are ranked; 26 or more uses six bands and any rank
            // past 25 is "较低".
            if (pro_num >= 26) //28个省份顺序
            {
                if (rank >= 1 && rank <= 5)
                {
                    ord_des = "突出";
                }
                else if (rank >= 6 && rank <= 10)
                {
                    ord_des = "好";
                }
                else if (rank >= 11 && rank <= 15)
                {
                    ord_des = "较好";
                }
                else if (rank >= 16 && rank <= 21)
                {
                    ord_des = "中等";
                }
                else if (rank >= 22 && rank <= 25)
                {
                    ord_des = "中下";
                }
                else
                {
                    ord_des = "较低";
                }
            }
            else if (pro_num < 26 && pro_num >= 20) //20-25个省份顺序
            {
                if (rank >= 1 && rank <= 4)
                {
                    ord_des = "较好";
                }
                else if (rank >= 5 && rank <= 9)
                {
                    ord_des = "中上";
                }
                else if (rank >= 10 && rank <= 16)
                {
                    ord_des = "中等";
                }
                else if (rank >= 17 && rank <= 21)
                {
                    ord_des = "中下";
                }
                else if (rank >= 22 && rank <= 25)
                {
                    ord_des = "较低";
                }
            }
            else if (pro_num < 20 && pro_num >= 14) //14-19个顺序
            {
                if (rank >= 1 && rank <= 4)
                {
                    ord_des = "较好";
                }
                else if (rank >= 5 && rank <= 10)
                {
                    ord_des = "中等";
                }
                else if (rank >= 11 && rank <= 15)
                {
                    ord_des = "中下";
                }
                else if (rank >= 16 && rank <= 19)
                {
                    ord_des = "较低";
                }
            }
            else if (pro_num < 14) //12-13个顺序
            {
                if (rank >= 1 && rank <= 4)
                {
                    ord_des = "较好";
                }
                else if (rank >= 5 && rank <= 9)
                {
                    ord_des = "中等";
                }
                else if (rank >= 10 && rank <= 13)
                {
                    ord_des = "较低";
                }
            }
            return ord_des;
        }
       
         
        /// <summary>
        /// 3.3改善变化描述(改善:为维度变化大小:正数代表向大值改善,负数代表向小值改善)
        /// </summary>
        /// <param name="sdiName">指标名称</param>
        /// <param name="CHANGE_LIMIT">为指标变化程度</param>
        /// <param name="score">当前分数</param>
        /// <param name="lasT_SCORE">上期分数</param>
        /// <param name="IISPositive">指标方向，0为越大越好，1为越小越好</param>
        /// <returns></returns>
        private  string CHANGE_DIS(string sdiName, string changE_LIMIT, double score, double lasT_SCORE, string IISPositive, int rankChangeFlag)
        {
            double CHANGE_LIMIT = 0.00;
            string change_dis = "";
            string dis_change = rankChangeFlag == 1 ? "劣化明显" : "劣化";
            string dis_better = rankChangeFlag == 1 ? "改善明显" : "提升";
            string dis_stable = rankChangeFlag == 1 ? "变化不大" : "持平";
            // Names with "%", satisfaction or complaint ratios are compared by absolute
            // difference; the others by relative change against the last value.
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
            {
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比"))
                {
                    // Ratio-type names default to a 0.01 threshold when no limit is given.
                    CHANGE_LIMIT = changE_LIMIT == string.Empty ? 0.01 : Convert.ToDouble(changE_LIMIT);
                }
                else
                {
                    // For percent names the limit is taken as a fraction and scaled to points,
                    // e.g. 0.02 becomes 2; the default is 1 point.
                    CHANGE_LIMIT = changE_LIMIT == string.Empty ? 1 : Convert.ToDouble(changE_LIMIT) * 100;
                }
                // Any IISPositive value other than "0" or "1" leaves the result empty.
                if (IISPositive == "0")
                {
                    // With IISPositive "0", a drop of at least the limit is worse and a rise of at
                    // least the limit is better; anything between is stable.
                    if (score - lasT_SCORE <= -CHANGE_LIMIT)
                    {
                        change_dis = dis_change;
                    }
                    else if (score - lasT_SCORE >= CHANGE_LIMIT)
                    {
                        change_dis = dis_better;
                    }
                    else
                    {
                        change_dis = dis_stable;
                    }
                }
                else if (IISPositive == "1")
                {
                    if (score - lasT_SCORE <= -CHANGE_LIMIT)
                    {
                        change_dis = dis_better;
                    }
                    else if (score - lasT_SCORE >= CHANGE_LIMIT)
                    {
                        change_dis = dis_change;
                    }
                    else
                    {
                        change_dis = dis_stable;
                    }
                }
            }
            else
            {
                CHANGE_LIMIT = changE_LIMIT == string.Empty ? 0.01 : Convert.ToDouble(changE_LIMIT);
                if (IISPositive == "0")
                {
                    // Relative change needs a non-zero last value, e.g. 110 against 100 gives
                    // 0.10, beyond a 0.01 limit.
                    if (lasT_SCORE != 0)
                    {
                        if (score / lasT_SCORE - 1 <= -CHANGE_LIMIT)
                        {
                            change_dis = dis_change;
                        }
                        else if (score / lasT_SCORE - 1 >= CHANGE_LIMIT)
                        {
                            change_dis = dis_better;
                        }
                        else
                        {
                            change_dis = dis_stable;
                        }
                    }
                    else
                    {
                        // With a last value of 0 the absolute difference is used instead and the
                        // text is prefixed "(0)" to mark that no ratio was possible.
                        if (score - lasT_SCORE <= -CHANGE_LIMIT)
                        {
                            change_dis = "(0)" + dis_change;
                        }
                        else if (score - lasT_SCORE >= CHANGE_LIMIT)
                        {
                            change_dis = "(0)" + dis_better;
                        }
                        else
                        {
                            change_dis = dis_stable;
                        }
                    }
                }
                else if (IISPositive == "1")
                {
                    if (lasT_SCORE != 0)
                    {
                        if (score / lasT_SCORE - 1 <= -CHANGE_LIMIT)
                        {
                            change_dis = dis_better;
                        }
                        else if (score / lasT_SCORE - 1 >= CHANGE_LIMIT)
                        {
                            change_dis = dis_change;
                        }
                        else
                        {
                            change_dis = dis_stable;
                        }
                    }
                    else
                    {
                        if (score - lasT_SCORE <= -CHANGE_LIMIT)
                        {
                            change_dis = "(0)" + dis_better;
                        }
                        else if (score - lasT_SCORE >= CHANGE_LIMIT)
                        {
                            change_dis = "(0)" + dis_change;
                        }
                        else
                        {
                            change_dis = dis_stable;
                        }
                    }
                }
            }
            return change_dis;
        }

        /// <summary>
        /// 3.3变化幅度(百分点,百分比,小数点)---forSynthRankChange
        /// </summary>
        /// <param name="sdiName">指标名称</param>
        /// <param name="score">当前分数</param>
        /// <param name="lasT_SCORE">上期分数</param>
        /// <returns>返回变化幅度</returns>
        private  string CHANGE_MARGIN(string sdiName, double score, double lasT_SCORE)
        {
            string change_mar = "";
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比")) //区分值是百分比
            {
                // Percent-type margins are the absolute difference rounded half away from zero to
                // 2 places, e.g. 95.126 vs 94.1 gives 1.03.
                decimal range = Math.Round(Convert.ToDecimal(Math.Abs(score - lasT_SCORE)), 2, MidpointRounding.AwayFromZero);//四舍五入保留2位小数
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比")) //区分是小数点
                {
                    change_mar = range.ToString();
                }
                else
                {
                    // Names with "%" but none of the ratio words are reported in percentage
                    // points.
                    change_mar = range.ToString() + "pp";
                }
            }
            else
            {
                if (lasT_SCORE != 0)
                {
                    // Other indicators give the relative change as a percentage, e.g. 120 against
                    // 100 gives "20%".
                    decimal range = Math.Round(Convert.ToDecimal(Math.Abs(score / lasT_SCORE - 1) * 100), 2, MidpointRounding.AwayFromZero);
                    change_mar = range.ToString() + "%";
                }
                else
                {
                    // With a last value of 0 the plain difference is printed with a "%" sign.
                    change_mar = Math.Round(Convert.ToDecimal(Math.Abs(score - lasT_SCORE)), 2, MidpointRounding.AwayFromZero).ToString() + "%";
                }
            }
            return change_mar;
        }

        /// <summary>
        /// 3.3变化幅度(百分点,百分比,小数点)
        /// </summary>
        /// <param name="sdiName">指标名称</param>
        /// <param name="score">当前分数</param>
        /// <param name="lasT_SCORE">上期分数</param>
        /// <returns>返回变化幅度</returns>
        private string CHANGE_MARGIN1(string sdiName, double score, double lasT_SCORE, string unit)
        {
            string change_mar = "";
            // Unlike CHANGE_MARGIN, the margin is always the absolute difference; non-percent
            // indicators take the given unit instead of a relative percentage.
            decimal range = Math.Round(Convert.ToDecimal(Math.Abs(score - lasT_SCORE)), 2, MidpointRounding.AwayFromZero);
            if (sdiName.Contains("%") | sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比")) //区分值是百分比
            {
                if (sdiName.Contains("满意度") | sdiName.Contains("万用户投诉比") | sdiName.Contains("万投比")) //区分是小数点
                {
                    change_mar = range.ToString();
                }
                else
                {
                    change_mar = range.ToString() + "pp";
                }
            }
            else
            {
                change_mar = range.ToString() + unit;
            }
            return change_mar;
        }


        /// <summary>
        /// 4.2维度排名变化的大小描述
        /// </summary>
        /// <param name="rank">省份在某维度排名</param>
        /// <returns></returns>
        private  string DimRank_Disc(int rank)
        {
            string RANK_DISC = "";
            // This fixed scale assumes the full count of regions; any rank outside 1 to 26,
            // including 0, is "较低".
            if (rank >= 1 && rank <= 5)
            {
                RANK_DISC = "突出";
            }
            else if (rank >= 6 && rank <= 10)
            {
                RANK_DISC = "好";
            }
            else if (rank >= 11 && rank <= 15)
            {
                RANK_DISC = "较好";
            }
            else if (rank >= 16 && rank <= 21)
            {
                RANK_DISC = "中等";
            }
            else if (rank >= 22 && rank <= 26)
            {
                RANK_DISC = "中下";
            }
            else
            {
                RANK_DISC = "较低";
            }
            return RANK_DISC;
        }

        /// <summary>
        /// 4.2维度排名变化情况
        /// </summary>
        /// <param name="rank">现在排名</param>
        /// <param name="lastrank">上期排名</param>
        /// <returns></returns>
        private  string DimRank_Change(int rank, int lastrank)
        {
            string changeFlag="";
            // A negative difference means a smaller rank number, which is a rise.
            int rankChange = rank - lastrank;
            if (rankChange == 0)
            {
                changeFlag = "持平";
            }
            else if (rankChange <= 0)
            {
                changeFlag = "提升" + Convert.ToString(Math.Abs(rankChange)) + "名";
            }
            else
            {
                changeFlag = "下降" + Convert.ToString(rankChange) + "名";
            }
            return changeFlag;
        }
        /// <summary>
        /// 4.2四大领域排名的文字描述
        /// </summary>
        /// <param name="row"></param>
        /// <param name="qrPart1"></param>
        /// <param name="rid"></param>
        /// <param name="province"></param>
        /// <returns></returns>
        private string FourField(DataRow[] row, QRPart1 qrPart1, string rid, string province)
        {
            StringBuilder strb = new StringBuilder();                                       //返回的总字符
            StringBuilder strbDim = new StringBuilder();                                    //维度排名下降明细
            StringBuilder strbInd = new StringBuilder();                                    //指标信息描述
            BaseService bs = new BaseService();
            for (int i = 0; i < row.Length; i++)                                            //描述下降明细
            {
                // A positive value here means the rank number grew, i.e. the dimension fell.
                int rankDrop = Convert.ToInt32(row[i]["RANK"]) - Convert.ToInt32(row[i]["LASTRANK"]);
                // Only falls strictly beyond DimRankWorselimit are listed.
                if (rankDrop > Convert.ToInt32(qrPart1.DimRankWorselimit))
                {
                    strbDim.Append(row[i]["DimName"]).Append("维度，相比上季度排名下降").Append(Convert.ToString(rankDrop)).Append("名；");      //排名下降描述结束
                }
            }
            if (strbDim.Length != 0)
            {
                // Replaces the last "；" with a full stop.
                strbDim.Remove(strbDim.Length - 1, 1);
                strbDim.Append("。");
            }

            bool flagEnter_linse = false;                                                  //是否需换行
            for (int i = 0; i < row.Length; i++)
            {
                DataTable dtIndRank = null;
                // The regex keeps only numeric IData values; rows at or below IndRanklimit are
                // taken, worst-placed first by rank order.
                string sqlIndRank = "WHERE T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "'" + "AND T1.RANK >=" + qrPart1.IndRanklimit + " ORDER BY T1.RANK ";
                dtIndRank = bs.GetDataTableToIDWhere("IndRankBed", sqlIndRank);
                // Up to three indicators are listed in full; more are cut to the first three with
                // "等".
                if (dtIndRank.Rows.Count > 0 && dtIndRank.Rows.Count <= 3)
                {
                    strbInd.Append(row[i]["DimName"].ToString()).Append("维度中，");
                    for (int j = 0; j < dtIndRank.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            strbInd.Append("、");
                        }
                        strbInd.Append(dtIndRank.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    strbInd.Append("排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flagEnter_linse = true;
                }
                else if (dtIndRank.Rows.Count >= 3)
                {
                    strbInd.Append(row[i]["DimName"].ToString()).Append("维度中，");
                    strbInd.Append(dtIndRank.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dtIndRank.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dtIndRank.Rows[2]["Indicatorname_noneunit"].ToString());
                    strbInd.Append("等排名").Append(qrPart1.IndRanklimit).Append("名以后，");
                    flagEnter_linse = true;
                }

                DataTable dtwR = null;
                // Indicators whose rank fell by at least IndRankWorselimit, largest fall first;
                // rank 0 on either side is skipped.
                string sqlworseflag = "WHERE T1.IData REGEXP '^-?[0-9.]+$' AND T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO='" + EscapeSqlValue(province) + "'" +
                    "AND T1.SDimID='" + EscapeSqlValue(row[i]["SDimID"].ToString()) + "'" + " AND T2.RANK <> 0 AND T1.RANK <> 0 AND T1.RANK - T2.RANK >= " +
                    qrPart1.IndRankWorselimit + " ORDER BY T1.RANK - T2.RANK DESC";
                dtwR = bs.GetDataTableToIDWhere("IndRankWorse", sqlworseflag);
                // The dimension heading is written only once per dimension, by whichever of the
                // three checks first finds rows.
                if (dtIndRank.Rows.Count == 0 && dtwR.Rows.Count > 0)
                {
                    strbInd.Append(row[i]["DimName"].ToString()).Append("维度中，");
                }
                if (dtwR.Rows.Count > 0 && dtwR.Rows.Count <= 3)
                {
                    for (int j = 0; j < dtwR.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            strbInd.Append("、");
                        }
                        strbInd.Append(dtwR.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    strbInd.Append("相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    flagEnter_linse = true;
                }
                else if (dtwR.Rows.Count >= 3)
                {
                    strbInd.Append(dtwR.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dtwR.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dtwR.Rows[2]["Indicatorname_noneunit"].ToString());
                    strbInd.Append("等相比上季劣化超过").Append(qrPart1.IndRankWorselimit).Append("名，");
                    flagEnter_linse = true;
                }


                DataTable dt = null;
                // Indicators below their standard score by direction; the two named IDs are judged
                // only against 0, not against their standard.
                string sql = "SELECT T1.SDIName, T1.IData, T1.RID, T1.CITY_NO, T2.Indicatorname_noneunit " +
                    "FROM  \tTB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid " +
                    "WHERE T1.RID = '" + EscapeSqlValue(rid) + "' AND T1.CITY_NO = '" + EscapeSqlValue(province) +
                    "' AND T1.SDimID = '" + EscapeSqlValue(row[i]["SDimID"].ToString()) +
                    "' AND T1.IData REGEXP '^-?[0-9.]+$' AND " +
                    "((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0) OR " +
                    "(T2.IISPositive = 0 AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR " +
                    "((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300')  AND T1.IData - 0 < 0))";
                dt = MySqlHelpers.GetDataTable(sql);

                if (dtIndRank.Rows.Count == 0 && dtwR.Rows.Count == 0 && dt.Rows.Count > 0)
                {
                    strbInd.Append(row[i]["DimName"].ToString()).Append("维度中，");
                }
                if (dt.Rows.Count > 0 && dt.Rows.Count <= 3)
                {
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (j > 0)
                        {
                            strbInd.Append("、");
                        }
                        strbInd.Append(dt.Rows[j]["Indicatorname_noneunit"].ToString());
                    }
                    strbInd.Append("未达到基准值，");
                    flagEnter_linse = true;
                }
                else if (dt.Rows.Count >= 3)
                {
                    strbInd.Append(dt.Rows[0]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dt.Rows[1]["Indicatorname_noneunit"].ToString()).Append("、");
                    strbInd.Append(dt.Rows[2]["Indicatorname_noneunit"].ToString());
                    strbInd.Append("等未达到基准值，");
                    flagEnter_linse = true;
                }
                // flagEnter_linse is never reset per dimension, so once set, each later dimension
                // also has its last character replaced with "；".
                if (flagEnter_linse)
                {
                    strbInd.Remove(strbInd.Length - 1, 1);
                    strbInd.Append("；");//该省维度下存在低于基准分，差距较大的指标；
                }
            }
            // The final "；" becomes the full stop.
            if (strbInd.Length > 0)
            {
                strbInd.Remove(strbInd.Length - 1, 1);
                strbInd.Append("。");
            }
            // When neither part found anything a fixed sentence is returned.
            if (strbDim.Length == 0 && strbInd.Length == 0)
            {
                strb = strb.Append("无排名下降明显的维度和指标。");
            }
            else
            {
                strb = strb.Append(strbDim).Append(strbInd);
            }
            return strb.ToString();
        }

        /// <summary>
        /// 建表用dataTable
        /// </summary>
        /// <returns>拼装好的表</returns>
        private DataTable MakeTableByForPillar()
        {
            DataTable dt = new DataTable("table");
            // Column 1 is the field name, column 2 the averaged score for the bar, column 3 a
            // label text.
            DataColumn dcDimName = new DataColumn("data1", Type.GetType("System.String"));
            dt.Columns.Add(dcDimName);
            DataColumn dcScore100 = new DataColumn("data2", Type.GetType("System.Double"));
            dt.Columns.Add(dcScore100);
            DataColumn dcStandScore = new DataColumn("data3", Type.GetType("System.String"));
            dt.Columns.Add(dcStandScore);
            return dt;
        }

        /// <summary>
        /// 四个领域柱状图
        /// </summary>
        /// <param name="row_dim"></param>
        /// <param name="totalScore"></param>
        /// <returns></returns>
        private DataTable MakeFourFieldPillar(DataRow[] row_dim, string totalScore)
        {
            System.Data.DataTable dt = MakeTableByForPillar();
            System.Data.DataRow dataRow;
            // Rows must be grouped by DimFieldName; a field appearing in two separate runs becomes
            // two bars. An empty array throws here.
            string sDimName = row_dim[0]["DimFieldName"].ToString();
            int pillarNum = 0;
            double SCORE100 = 0;
            double avgScore100 = 0;
            for (int i = 0; i < row_dim.Length; i++)
            {
                // Rows of the current field are summed and counted.
                if (sDimName == row_dim[i]["DimFieldName"].ToString())
                {
                    pillarNum++;
                    SCORE100 += Convert.ToDouble(row_dim[i]["SCORE100"]);
                }
                else
                {
                    object[] objs = new object[3];
                    // A new field closes the previous run: its mean is rounded via HandleDecimal,
                    // e.g. 80 and 90 give 85.
                    avgScore100 = Convert.ToDouble(HandleDecimal((SCORE100 / pillarNum).ToString()));
                    objs[0] = sDimName;
                    objs[1] = avgScore100;
                    objs[2] = "";
                    dataRow = dt.NewRow();
                    dataRow.ItemArray = objs;
                    dt.Rows.Add(dataRow);
                    pillarNum = 1;//重新开始统计
                    SCORE100 = Convert.ToDouble(row_dim[i]["SCORE100"]);
                    sDimName = row_dim[i]["DimFieldName"].ToString();
                }
                // The last row closes the current run; a run of one takes the raw score without
                // rounding.
                if (i == row_dim.Length - 1)
                {
                    object[] objs = new object[3];
                    if (pillarNum == 1)
                    {
                        objs[0] = row_dim[i]["DimFieldName"].ToString();
                        objs[1] = Convert.ToDouble(row_dim[i]["SCORE100"]);
                        objs[2] = "";
                    }
                    else
                    {
                        avgScore100 = Convert.ToDouble(HandleDecimal((SCORE100 / pillarNum).ToString()));
                        objs[0] = row_dim[i]["DimFieldName"].ToString();
                        objs[1] = avgScore100;
                        objs[2] = "";
                    }
                    dataRow = dt.NewRow();
                    dataRow.ItemArray = objs;
                    dt.Rows.Add(dataRow);
                }
            }
            // The overall index is appended last, rounded for the bar and kept as the original
            // text in the label column.
            object[] objs1 = new object[3];
            objs1[0] = "综合指数";
            objs1[1] = Convert.ToDouble(HandleDecimal(totalScore));
            objs1[2] = totalScore;
            System.Data.DataRow dataRowScore = dt.NewRow();
            dataRowScore.ItemArray = objs1;
            dt.Rows.Add(dataRowScore);
            return dt;

        }
        
    }
}
