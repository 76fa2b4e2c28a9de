using System;
using System.Data;
using System.Text;
using RALRAVIA.DataAccess;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// 质量总体分析中一个业务（四轮之一）的展开描述：业务及其维度全网排名靠后、相比上期劣化的情况，
        /// 再逐个维度列出未达基准值、排名靠后、排名劣化的指标（各最多列三个）；都没有时写“无排名下降明显的维度和指标。”
        /// </summary>
        /// <param name="oneProvinceWord">输出的Word文档</param>
        /// <param name="row">该业务各维度的得分行（SDimID、DimName、RANK、LASTRANK、BusinessName）</param>
        /// <param name="qrPart1">第一部分的配置（各名次门限）</param>
        /// <param name="rid">汇报材料的id</param>
        /// <param name="province">省份</param>
        /// <param name="busiRank">该业务本期排名</param>
        /// <param name="busiLastRank">该业务上期排名</param>
        private void FourField2(WordHelper oneProvinceWord, DataRow[] row, QRPart1 qrPart1, string rid, string province, string busiRank, string busiLastRank)
        {
            StringBuilder tempStoneOrRoseByInd = new StringBuilder();//处理下滑的指标
            string dataOriginTxt = reportType == 2 ? "总部及省报数据" : this.dataOriginTxt;//混合报告中此处描述的是总部及省报数据
            BaseService service = new BaseService();
            // row must hold at least one row, since the business name is read from the first.
            string busiName = row[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
            oneProvinceWord.ExportTxt("◆" + busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            string dimLimit = string.Empty;
            string dimWorse = string.Empty;
            string limname = string.Empty;
            int limnum = 0;
            int worsenum = 0;
            //业务全网排名靠后
            bool busiLow = busiRank != "" && Convert.ToInt32(busiRank) > Convert.ToInt32(qrPart1.DimRanklimit);
            if (busiLow)
            {
                dimLimit += dataOriginTxt + "中，" + busiName + "全网排名位于后10名";
            }
            // A larger rank number is worse, so a positive difference means a drop: rank 18
            // against last 10 gives 8, which is then compared with the threshold.
            if (busiRank != "" && busiLastRank != "" && Convert.ToInt32(busiRank) - Convert.ToInt32(busiLastRank) > Convert.ToInt32(qrPart1.DimRankWorselimit))
            {
                dimLimit += (busiLow ? "，" : dataOriginTxt + "中，" + busiName) + "相比上期劣化明显，超过5名。";
            }
            bool isHave = false;
            //找到排名靠后、劣化的维度
            for (int i = 0; i < row.Length; i++)
            {
                // The same SDimID is skipped in the indicator loop below; keep both filters in
                // step.
                if ("B07D05" == row[i]["SDimID"].ToString())
                {
                    continue;
                }
                string tempDimRank = row[i]["RANK"].ToString();
                string tempDimLastRank = row[i]["LASTRANK"].ToString();
                // DimName must have at least three '-'-separated parts, or the index throws.
                string tempDimName = row[i]["DimName"].ToString().Split('-')[2];
                if (tempDimRank != "" && Convert.ToInt32(tempDimRank) > Convert.ToInt32(qrPart1.DimRanklimit))
                {
                    limname += tempDimName + "、";
                    limnum++;
                }
                if (tempDimRank != "" && tempDimLastRank != "" && Convert.ToInt32(tempDimRank) - Convert.ToInt32(tempDimLastRank) > Convert.ToInt32(qrPart1.DimRankWorselimit))
                {
                    dimWorse += tempDimName + "、";
                    worsenum++;
                }
            }
            if (limname != "")
            {
                limname = WordOutputUtil.DeleteLastCharacter(limname) + limnum + "维度全网排名位于后10名，";
            }
            if (dimWorse != "")
            {
                dimWorse = WordOutputUtil.DeleteLastCharacter(dimWorse) + worsenum + "维度相比上期劣化明显，超过5名。";
            }
            if (limname != "" || dimWorse != "")
            {
                isHave = true;
                // With no business-level text the sentence needs its own source and business
                // opening; otherwise the dimension part is joined to it.
                dimLimit = dimLimit + (dimLimit == "" ? dataOriginTxt + "中，" + busiName : "其中，") + limname + dimWorse;
                // At this point the text ends with "，" (only lagging dimensions) or "。" (worsened
                // dimensions present), and that one character becomes the closing "。".
                dimLimit = WordOutputUtil.DeleteLastCharacter(dimLimit) + "。";
                oneProvinceWord.ExportTxt(dimLimit, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

            //逐个维度：未达基准值、排名靠后、排名劣化的指标
            for (int i = 0; i < row.Length; i++)
            {
                if ("B07D05" == row[i]["SDimID"].ToString())
                {
                    continue;
                }
                string iDimName = row[i]["DimName"].ToString().Split('-')[2];
                string iDimID = row[i]["SDimID"].ToString();

                // lSatiSDIIds must hold at least ten entries.
                DataTable notStandardInd = service.GetResult(service.getSQL("NotIndStandard", rid, province, iDimID,
                    lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], lSatiSDIIds[8], lSatiSDIIds[9], specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4));
                AppendIndNames(tempStoneOrRoseByInd, notStandardInd, "未达到基准值，");

                DataTable lowRankInd = service.GetResult(service.getSQL("IndRankBedNew", specialFilterOfInd107, rid, province, iDimID, qrPart1.IndRanklimit));
                AppendIndNames(tempStoneOrRoseByInd, lowRankInd, "排名" + qrPart1.IndRanklimit + "名以后，");

                DataTable worseRankInd = service.GetResult(service.getSQL("IndRankWorse", specialFilterOfInd107, rid, province, iDimID, qrPart1.IndRankWorselimit));
                AppendIndNames(tempStoneOrRoseByInd, worseRankInd, "相比上期劣化超过" + qrPart1.IndRankWorselimit + "名，");

                if (tempStoneOrRoseByInd.Length != 0)
                {
                    isHave = true;
                    oneProvinceWord.ExportTxt(iDimName + "维度：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // Every description passed to AppendIndNames ends with "，", so the last
                    // character here is always that comma; it becomes "；" to close the dimension's
                    // sentence.
                    tempStoneOrRoseByInd.Remove(tempStoneOrRoseByInd.Length - 1, 1);
                    tempStoneOrRoseByInd.Append("；");
                    oneProvinceWord.ExportTxt(tempStoneOrRoseByInd.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    // The builder is shared across dimensions, so it must be emptied before the
                    // next dimension or its indicators would be repeated.
                    tempStoneOrRoseByInd.Clear();
                }
            }

            // A newline is always written, so the next business starts on a new line.
            oneProvinceWord.ExportTxt(isHave ? "\n" : "无排名下降明显的维度和指标。\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
        }

        /// <summary>
        /// 把指标名（Indicatorname_noneunit）接到描述后：至多三个时全列出，超过三个时列前三个加“等”，再接上说明文字
        /// </summary>
        private static void AppendIndNames(StringBuilder sb, DataTable inds, string description)
        {
            // An empty table adds nothing, so a dimension whose three queries are all empty writes
            // no lines.
            if (inds.Rows.Count == 0)
            {
                return;
            }
            for (int j = 0; j < inds.Rows.Count && j < 3; j++)
            {
                if (j > 0)
                {
                    sb.Append("、");
                }
                sb.Append(inds.Rows[j]["Indicatorname_noneunit"].ToString());
            }
            // With five rows this appends "A、B、C等" followed by the description.
            sb.Append(inds.Rows.Count > 3 ? "等" : "").Append(description);
        }
    }
}
