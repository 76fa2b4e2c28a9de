namespace RALRAVIA.Service
{
    using RALRAVIA.DataAccess;
    using RALRAVIA.Model;
    using RALRAVIA.Utils;
    using Microsoft.Office.Interop.Word;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Word = Microsoft.Office.Interop.Word;

    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// Builds one province's report as a .docx under wordOutPath. type 1 writes relative
        /// rankings ("相对") and any other value writes absolute ones ("绝对"). hqRid is the
        /// headquarters-only result set and proRid is the headquarters plus province-reported set.
        /// When isAll is true a failure is logged to a text file and the batch goes on; otherwise
        /// the exception is rethrown.
        /// </summary>
        private void ExportWord(string province, int type, string hqRid, string proRid, QRPart1 qrPart1, string hqQid, string proQid, bool isAll)
        {
            BaseService service = new BaseService();
            WordHelper helper = null;
            try
            {
                FileLog.WriteLog("ExportWord");

                // The file name carries both the province and the ranking mode, so the relative
                // and absolute books for one province can sit side by side in the same folder.
                string WordName = "中国移动四轮十维网络质量评估报告-" + province + "册" + (type == 1 ? "-相对" : "-绝对") + ".docx";
                string FilePath = wordOutPath + @"\" + WordName;
                FileLog.WriteLog("WordHelper");
                helper = new WordHelper(FilePath);
                helper.buildWordFile();
                FileLog.WriteLog("buildWordFile");
                helper.setLineSpacing(Word.WdLineSpacing.wdLineSpace1pt5);

                //开始输出文档
                string txt = "\n\n\n\n\n\n\n";
                helper.InsertTitle(txt, Word.WdColor.wdColorAutomatic, "宋体",
                   DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                txt = "velridor";
                helper.InsertTitle(txt, Word.WdColor.wdColorAutomatic, DocFontStyle.Font,
                   DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6);
                txt = "四轮十维网络质量评估报告" + "\n（" + province + "册）";
                helper.InsertTitle(txt, Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6);
                txt = "\n\n\n\n\n\n\n\n\n";
                helper.InsertTitle(txt, Word.WdColor.wdColorAutomatic, "宋体",
                   DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6);
                txt = year + "年第" + quarter + "期";
                helper.InsertTitle(txt, Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22f, 6);
                // Two next-page breaks follow the cover. This leaves page 2 empty, and GoToPage(2)
                // and AddContent at the end put the table of contents there.
                helper.InsertBreakNextPage();
                helper.InsertBreakNextPage();

                string txt_HeaderFooter = " 中国移动四轮十维网络质量评估报告-" + province + "册-第" + quarter + "期\n";
                // The header and footer are set before any body text, so every later section
                // inherits them.
                helper.ExportHeaderFooter(txt_HeaderFooter, true, "", true);
                int serialPre = 0;

                FileLog.WriteLog(@"第一部分输出" + province);
                //总体情况
                helper.InsertTitle(Constant.BeforeTitleStr[serialPre] + " 总体情况",
                       FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline,
                       FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1);
                // serialPre moves on here so the second first-level title further down takes the
                // next entry of Constant.BeforeTitleStr.
                serialPre++;

                //（一）总体评估结果
                helper.InsertTitle(Constant.BeforeSecondStr[0] + "总体评估结果",
                       SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline,
                       SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                StringBuilder sb = new StringBuilder();
                DataTable dtDimScore = null;
                DataTable dtBusiScore = null;
                DataTable dtBusiDimScore = null;
                DataTable dtDimScore_Last = null;
                DataTable dtBusiScore_Last = null;
                DataTable dtBusiDimScore_Last = null;
                // Each of the three score tables is read twice. The hqRid copies feed the
                // headquarters paragraph and the radar charts. The proRid copies ("_Last") feed
                // the improvement, short-board and worsening sections.
                dtDimScore = service.GetResult(service.getSQL("Select_DimScore_ByRid", province, hqRid));
                dtBusiScore = service.GetResult(service.getSQL("Select_BusiScore_ByRid", province, hqRid));
                dtBusiDimScore = service.GetResult(service.getSQL("Select_Busi_DimScore_ByRid", province, hqRid));
                dtDimScore_Last = service.GetResult(service.getSQL("Select_DimScore_ByRid", province, proRid));
                dtBusiScore_Last = service.GetResult(service.getSQL("Select_BusiScore_ByRid", province, proRid));
                dtBusiDimScore_Last = service.GetResult(service.getSQL("Select_Busi_DimScore_ByRid", province, proRid));

                FileLog.WriteLog("各维度质量评估雷达图、四方面柱状图留空调用开始");
                var bu = dtDimScore.Select(" SDimID<>'0000'");
                // These two bookmarks only reserve places for the radar charts. The charts are
                // inserted at the end of the method by bookmark name, so the names here must match
                // the names passed to insertXlChart.
                helper.insertBookMark("BusiRadar");
                helper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                       ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                helper.insertBookMark("DimRadar");
                helper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                       ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("各维度质量评估雷达图留空调用结束");


                // One row per indicator for this province in the proRid set. The loop below fills
                // the competitor columns iDataLT and iDataDX in place. Only the first matching row
                // of each lookup is used, and a column stays as loaded when its lookup returns
                // nothing.
                DataTable dtAllCityData = service.GetResult(service.getSQL("Select_QR_Rid_CityNo", proRid, province));
                for (int k = 0; k < dtAllCityData.Rows.Count; k++)
                {
                    DataTable dtCompData_LT = service.GetResult(service.getSQL("Select_CompeteData", dtAllCityData.Rows[k]["sdiid"].ToString(), 2, proRid, province));
                    if (dtCompData_LT.Rows.Count != 0) { dtAllCityData.Rows[k]["iDataLT"] = dtCompData_LT.Rows[0]["IData"].ToString(); }

                    DataTable dtCompData_DX = service.GetResult(service.getSQL("Select_CompeteData", dtAllCityData.Rows[k]["sdiid"].ToString(), 3, proRid, province));
                    if (dtCompData_DX.Rows.Count != 0) { dtAllCityData.Rows[k]["iDataDX"] = dtCompData_DX.Rows[0]["IData"].ToString(); }
                }

                string score100_Hq = string.Empty;
                string score100_Hq_Last = string.Empty;
                string change_score100_Hq = string.Empty;
                string rank_Hq = string.Empty;
                string last_Rank_Hq = string.Empty;
                string rankDis_Hq = string.Empty;
                string last_Rank_Hq_Dis = string.Empty;
                string change_rank_Hq = string.Empty;
                string change_rank_Hq_Dis = string.Empty;
                // The row with SBUSIID '0000' carries the overall score and rank. When it is
                // missing, all the headquarters strings stay empty and the paragraph below prints
                // without numbers.
                DataRow[] drSumBase = dtBusiScore.Select("SBUSIID = '0000'");
                if (drSumBase.Length != 0)
                {
                    rank_Hq = drSumBase[0]["RANK"].ToString();
                    last_Rank_Hq = drSumBase[0]["LASTRANK"].ToString();
                    // An empty rank gives an empty description rather than a conversion error. The
                    // same holds for the previous rank.
                    rankDis_Hq = rank_Hq == "" ? "" : WordOutputUtil.Rank_Disc(Convert.ToInt32(rank_Hq));
                    last_Rank_Hq_Dis = last_Rank_Hq == "" ? "" : WordOutputUtil.Rank_Disc(Convert.ToInt32(last_Rank_Hq));
                    change_rank_Hq = rank_Hq == "" || last_Rank_Hq == "" ? "" : WordOutputUtil.Rank_Change(Convert.ToInt32(rank_Hq), Convert.ToInt32(last_Rank_Hq));
                    if (rank_Hq != "" && last_Rank_Hq != "")
                    {
                        // This is the size of the move only, without its direction; for example, a
                        // previous rank of 5 and a current rank of 8 give "3". The direction is
                        // carried by change_rank_Hq.
                        change_rank_Hq_Dis = Convert.ToString(Math.Abs(Convert.ToInt32(last_Rank_Hq) - Convert.ToInt32(rank_Hq)));
                    }

                    score100_Hq = WordOutputUtil.HandleDecimal(drSumBase[0]["SCORE100"].ToString());
                    score100_Hq_Last = WordOutputUtil.HandleDecimal(drSumBase[0]["LASTSCORE100"].ToString());
                    // The score change is worded only when both periods have a score. Otherwise
                    // the sentence skips the "相比上期" clause.
                    if (score100_Hq != "" && score100_Hq_Last != "")
                    {
                        change_score100_Hq = WordOutputUtil.Score_Change1(Convert.ToDouble(score100_Hq), Convert.ToDouble(score100_Hq_Last));
                    }
                }

                helper.ExportTxt("总部数据", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                       ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize);

                // The absolute book prints the raw national rank, and the relative book prints the
                // description from Rank_Disc.
                if (type == 2)
                {
                    sb.Append("总部数据：" + province + year + "年第" + quarter + "期" + "四轮十维网络质量评估得分" + score100_Hq + (change_score100_Hq != "" ? "，相比上期" + score100_Hq_Last + "，" + change_score100_Hq + "，" : "，") + "在全国排名" + rank_Hq);
                }
                else
                {
                    sb.Append("总部数据：" + province + year + "年第" + quarter + "期" + "四轮十维网络质量评估得分" + score100_Hq + (change_score100_Hq != "" ? "，相比上期" + score100_Hq_Last + "，" + change_score100_Hq + "，" : "，") + "在全国排名" + rankDis_Hq);
                }

                // The rank-change clause is added only when a previous rank exists; otherwise the
                // sentence just ends.
                sb = string.IsNullOrEmpty(last_Rank_Hq) ? sb.Append("。") : sb.Append("，相比上期评分排名" + change_rank_Hq + "。");

                helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                      ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                #region "四轮、维度提升空间"
                if (qrPart1.If_UpSpace)
                {
                    FileLog.WriteLog("***轮子、维度提升空间调用开始");
                    // Rows whose rank is past ShortBoardlimit count as having room to improve. The
                    // limit is put into the filter as a quoted literal, and DataTable.Select
                    // compares it according to the RANK column's type.
                    DataRow[] dr_weilow = dtDimScore_Last.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.ShortBoardlimit + "'");
                    DataRow[] dr_lunlow = dtBusiScore_Last.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.ShortBoardlimit + "'");
                    #region 四轮
                    string lun_upspace = "";
                    if (dr_lunlow.Length == 0)
                    {
                        // When nothing is past the limit, the single lowest-scoring wheel is named
                        // instead, using the ascending doubleScore order.
                        DataRow[] dr_lunsort = dtBusiScore_Last.Select("SBUSIID<>'0000'", "doubleScore ASC");
                        Double full = 100;
                        // The fallback is skipped only when both the lowest and the highest entry
                        // score exactly 100, which in ascending order means every wheel is at full
                        // marks.
                        if (dr_lunsort.Length != 0 && (Convert.ToDouble(dr_lunsort[0]["SCORE100"]) != full || Convert.ToDouble(dr_lunsort[dr_lunsort.Length - 1]["SCORE100"]) != full))
                        {
                            helper.ExportTxtWithoutChangeline("总部及省报数据：四轮业务，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            // Only the name is written bold. The surrounding text goes through
                            // ExportTxtWithoutChangeline so that the whole statement stays in one
                            // paragraph.
                            helper.ExportTxtWithoutChangeline(dr_lunsort[0]["BUSIName"].ToString().Replace(busiNamePrefix, ""), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                             ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            helper.ExportTxtWithoutChangeline("有一定提升空间；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        helper.ExportTxtWithoutChangeline("总部及省报数据：四轮业务，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                            ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        for (int i = 0; i < dr_lunlow.Length; i++)
                        {
                            lun_upspace += dr_lunlow[i]["BUSIName"].ToString().Replace(busiNamePrefix, "") + "、";
                        }
                        // This drops the trailing "、" that the loop leaves after the last name.
                        lun_upspace = WordOutputUtil.DeleteLastCharacter(lun_upspace);
                        helper.ExportTxtWithoutChangeline(lun_upspace, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                         ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        helper.ExportTxtWithoutChangeline("有一定提升空间；", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                           ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    #endregion
                    #region 维度
                    string dim_upspace = "";
                    if (dr_weilow.Length == 0)
                    {
                        // The dimension fallback follows the same rule as the wheel fallback
                        // above: name the lowest dimension unless every dimension is at 100.
                        DataRow[] dr_dimsort = dtDimScore_Last.Select("SDimID<>'0000'", "doubleScore ASC");
                        Double full = 100;
                        if (dr_dimsort.Length != 0 && (Convert.ToDouble(dr_dimsort[0]["SCORE100"]) != full || Convert.ToDouble(dr_dimsort[dr_dimsort.Length - 1]["SCORE100"]) != full))
                        {
                            helper.ExportTxtWithoutChangeline("十维度，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            helper.ExportTxtWithoutChangeline(dr_dimsort[0]["DimName"].ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                             ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            helper.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        }
                    }
                    else
                    {
                        helper.ExportTxtWithoutChangeline("十维度，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        for (int i = 0; i < dr_weilow.Length; i++)
                        {
                            dim_upspace += dr_weilow[i]["DimName"].ToString() + "、";
                        }
                        dim_upspace = WordOutputUtil.DeleteLastCharacter(dim_upspace);
                        helper.ExportTxtWithoutChangeline(dim_upspace, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                         ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                        helper.ExportTxtWithoutChangeline("有一定提升空间。", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                           ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                    #endregion
                }
                #endregion

                int UpNumCount_Rel = 0; int UpDownNumCount_Rel = 0; int DownNumCount_Rel = 0;
                int UpNumCount_UpDown = 0; int DownNumCount_UpDown = 0; int UpDownNumCount_UpDown = 0;

                // A smaller rank number is better, so a negative difference counts as a rise. For
                // example, last 10 and now 7 counts as up. Rows where either rank is '0' are left
                // out of all three counts.
                UpNumCount_Rel = dtAllCityData.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK < 0").Length;
                DownNumCount_Rel = dtAllCityData.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK > 0").Length;
                UpDownNumCount_Rel = dtAllCityData.Select("LAST_RANK <> '0' AND RANK <> '0' AND RANK - LAST_RANK = 0").Length;

                foreach (DataRow row in dtAllCityData.Rows)
                {
                    #region 数值类型判断，只计算数值项
                    // Only rows whose current and previous values are both non-empty and numeric
                    // take part in the improved/flat/worse count. Text-valued indicators are
                    // skipped.
                    if (row["iData"].ToString() != "" && row["lasT_SCORE"].ToString() != ""
                        && WordOutputUtil.IsNumber(row["iData"].ToString()) && WordOutputUtil.IsNumber(row["lasT_SCORE"].ToString()))
                    {
                        // CHANGE_DIS returns the wording for the move. Only "劣化", "提升" and "持平"
                        // are counted; any other result is ignored.
                        string d = WordOutputUtil.CHANGE_DIS(row["sdiName"].ToString(), row["changE_LIMIT"].ToString(),
                                    Convert.ToDouble(WordOutputUtil.HandleDecimal(row["iData"].ToString())),
                                    Convert.ToDouble(WordOutputUtil.HandleDecimal(row["lasT_SCORE"].ToString())),
                                    row["iISPositive"].ToString(), 0);
                        switch (d)
                        {
                            case "劣化":
                                DownNumCount_UpDown++;
                                break;
                            case "提升":
                                UpNumCount_UpDown++;
                                break;
                            case "持平":
                                UpDownNumCount_UpDown++;
                                break;
                        }
                    }
                    #endregion
                }
                
                #region 排名变化情况
                // A zero count drops its clause entirely rather than printing "0个指标…".
                string UpNumCount_Rel_Str = UpNumCount_Rel == 0 ? "" : UpNumCount_Rel + "个指标排名上升，";
                string UpDownNumCount_Rel_Str = UpDownNumCount_Rel == 0 ? "" : UpDownNumCount_Rel + "个指标排名持平，";
                string DownNumCount_Rel_Str = DownNumCount_Rel == 0 ? "" : DownNumCount_Rel + "个指标排名下降，";

                string UpNumCount_UpDown_Str = UpNumCount_UpDown == 0 ? "" : UpNumCount_UpDown + "个指标提升，";
                string UpDownNumCount_UpDown_Str = UpDownNumCount_UpDown == 0 ? "" : UpDownNumCount_UpDown + "个指标持平，";
                string DownNumCount_UpDown_Str = DownNumCount_UpDown == 0 ? "" : DownNumCount_UpDown + "个指标劣化，";

                string UpDown_CommentStr = UpNumCount_UpDown_Str + UpDownNumCount_UpDown_Str + DownNumCount_UpDown_Str;
                string Order_CommentStr = UpNumCount_Rel_Str + UpDownNumCount_Rel_Str + DownNumCount_Rel_Str;
                #endregion

                // This removes the trailing "，" left by the last non-empty clause.
                UpDown_CommentStr = WordOutputUtil.DeleteLastCharacter(UpDown_CommentStr);
                Order_CommentStr = WordOutputUtil.DeleteLastCharacter(Order_CommentStr);

                sb.Clear();
                // The summary sentence appears only if at least one of the two lists has content.
                // When only one has content, the "；" separator is still printed next to an empty
                // side.
                sb.Append((UpDown_CommentStr != "" || Order_CommentStr != "") ? "全部参评指标中，" + UpDown_CommentStr + "；" + Order_CommentStr + "。" : "");
                helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                     ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                sb.Clear();
                sb.Append(year + "年" + province + "1月-5月无重大安全、人为导致并造成重大影响及舆情的事件发生，重大事件感知维度无扣分内容。\n");
                helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                     ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("***维度提升空间调用结束");


                #region "四轮各维度状况表格"
                FileLog.WriteLog("四轮各维度状况表格调用开始");
                if (qrPart1.If_DimTable)
                {
                    helper.ExportTxt("各轮及维度评估名次变化情况如下：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                      ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    // num numbers the headquarters table and the province-set table in a single
                    // sequence. A business with both tables therefore takes two consecutive
                    // numbers.
                    int num = 0;
                    foreach (string iSBusiId in lBusiOrder)
                    {
                        DataRow[] rSel_BusiScore = null;
                        DataRow[] rSel_BusiDimScore = null;
                        DataRow[] rSel_BusiScore_Last = null;
                        DataRow[] rSel_BusiDimScore_Last = null;

                        rSel_BusiDimScore = dtBusiDimScore.Select(" SDimID<>'0000' AND SBusiId='" + iSBusiId + "'");
                        rSel_BusiScore = dtBusiScore.Select(" SBUSIID='" + iSBusiId + "'");
                        rSel_BusiDimScore_Last = dtBusiDimScore_Last.Select(" SDimID<>'0000' AND SBusiId='" + iSBusiId + "'");
                        rSel_BusiScore_Last = dtBusiScore_Last.Select(" SBUSIID='" + iSBusiId + "'");

                        // B08 gets no headquarters-only table. It can still get the
                        // headquarters-plus-province table below.
                        if ((iSBusiId != "B08") && rSel_BusiDimScore.Length != 0 && rSel_BusiScore.Length != 0)
                        {
                            string busiName_Hq = rSel_BusiDimScore[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                            helper.ExportTxtWithoutFirstLineIndent(++num + "、" + busiName_Hq + "（总部数据）", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            helper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            GenerateBusiDimTable_merge(rSel_BusiDimScore, rSel_BusiScore[0], null, iSBusiId, helper, province, qrPart1, 0);
                        }
                        if (rSel_BusiDimScore_Last.Length != 0 && rSel_BusiScore_Last.Length != 0 && rSel_BusiScore.Length != 0)
                        {
                            string busiName_Hq_Last = rSel_BusiDimScore_Last[0]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                            helper.ExportTxtWithoutFirstLineIndent(++num + "、" + busiName_Hq_Last + "（总部及省报数据）", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                            helper.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                            // Mode 1 produces the province-set table. It also takes the
                            // headquarters row for the same business as its extra argument.
                            GenerateBusiDimTable_merge(rSel_BusiDimScore_Last, rSel_BusiScore_Last[0], rSel_BusiScore[0], iSBusiId, helper, province, qrPart1, 1);

                        }

                    }
                    // This note explains the "-" entries that the tables above may contain.
                    helper.ExportTxt("备注：\n以上表格中“-”表示因暂缺数据太多，不进行业务维度排名\n", Word.WdColor.wdColorRed, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                         ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, (9 + 1.5F), false);
                }


                #endregion

                sb.Clear();
                FileLog.WriteLog("四轮各维度状况表格调用结束");

                #region "二、质量总体分析 选项展开描述"
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用开始");
                if (qrPart1.If_FourField)
                {
                    helper.InsertTitle(Constant.BeforeSecondStr[1] + "质量总体分析",
                      SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
                      SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline,
                      SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                    foreach (string busiId in lBusiOrder)
                    {
                        // Each business that has rows in the province set is described, in the
                        // configured order.
                        DataRow[] busiDimRows = dtBusiDimScore_Last.Select("SBusiId='" + busiId + "'");
                        if (busiDimRows.Length != 0)
                        {
                            DataRow[] busiScoreRows = dtBusiScore_Last.Select("SBUSIID='" + busiId + "'");
                            // Passes the business's overall rank and previous rank taken from the
                            // province-set score table.
                            FourField2(helper, busiDimRows, qrPart1, proRid, province, busiScoreRows[0]["RANK"].ToString(), busiScoreRows[0]["LASTRANK"].ToString());
                        }
                    }
                    GetCompINDes(proRid, province, helper);
                }
                #endregion
                FileLog.WriteLog("二、质量总体分析--四轮选项展开描述调用结束");

                #region "三、相关问题后续督导及省内指标填报情况"
                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用开始");
                string ServiceDescribe = string.Empty;
                // The fixed outline is printed whenever any one of the three follow-up options is
                // on. The numbered sections below are each governed by their own flag.
                if (qrPart1.If_Short || qrPart1.If_Worse || qrPart1.If_Depart)
                {
                    helper.InsertTitle(Constant.BeforeSecondStr[2] + "相关问题后续督导及省内指标填报情况",
                      SecondLevelFontStyle.Color, SecondLevelFontStyle.Font, SecondLevelFontStyle.Underline,
                      SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                    string Monthlimit = qrPart1.Monthlimit;
                    ServiceDescribe = "请你省公司根据评估结果，认真分析问题，制定切实改进措施、计划并付诸实施。";
                    helper.ExportTxtWithoutChangeline(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    ServiceDescribe = "请你省公司对问题分析、整改措施、计划推进等相关情况于" + Monthlimit + "月下旬之前通过OA报总部。";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "各项网络与业务质量问题具体包括如下：";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "1、 质量短板";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（1） 部分质量指标未达到基准门限";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（2） 网络与业务质量综合指数全网落后";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（3） 各轮业务评估结果全网落后";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（4） 各维度评估结果全网偏后";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "2、 质量劣化";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（1） 网络与业务质量综合指数相比上期劣化较大";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（2） 各轮业务评估结果相比上期劣化较大";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                         ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（3） 各维度评估结果相比上期劣化较大";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "3、 指标填报情况";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（1） 省内上报指标完成率";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（2） 省内上报异常指标个数（不符合填报要求）";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "4、 班组建设";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（1） 是否建立质量管理室";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    ServiceDescribe = "（2） 质量管理专职人员数量";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                          ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    ServiceDescribe = "本期总部及省报数据中，" + province + "公司短板、劣化、指标填报、班组建设情况如下：";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                        ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                }
                FileLog.WriteLog("（1）相关问题后续督导及省内指标填报情况固定文字输出结束");

                // sectionNo numbers the subsections that are actually printed. Short and worsening
                // are optional, so the filing and staffing items can come out as 1–2, 2–3 or 3–4.
                int sectionNo = 0;
                ServiceDescribe = "";
                bool IfAnyShortFlag = false;
                DataRow[] rowResult_Sum = null;
                // These lists collect the names that are written into the feedback spreadsheet
                // built further down. They stay empty for any section that is turned off.
                List<String> ShortBoardName = new List<string>();
                List<String> ShortBoardName_Busi = new List<string>();
                List<String> ShortBoardName_Busi_Dim = new List<string>();
                List<String> WorseBoardName_Busi = new List<string>();
                List<String> WorseBoardName_Busi_Dim = new List<string>();
                #region  质量短板
                FileLog.WriteLog("（2）质量短板输出开始");
                if (qrPart1.If_Short)
                {
                    sectionNo++;
                    ServiceDescribe = Convert.ToString(sectionNo) + "、质量短板";
                    helper.ExportTxt(ServiceDescribe,
                           ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                           ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                           ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    var dtLowIndJianYi = new DataTable();
                    var dtLowIndJianYi_Qujian = new DataTable();
                    var dtLowIndCount = new DataTable();
                    #region "指标未达标输出"

                    dtLowIndJianYi = service.GetResult(service.getSQL("IndStandard", proRid, province, specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4));
                    dtLowIndCount = service.GetResult(service.getSQL("IndStandardCount", proRid, province, specialFilterOfInd107));
                    dtLowIndJianYi_Qujian = service.GetResult(service.getSQL("IndStandard_Qujian", proRid, province, specialFilterOfInd107, QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4));
                    // The count row decides whether the under-baseline block prints at all. The
                    // detail tables are read only within this block.
                    if (dtLowIndCount != null && dtLowIndCount.Rows.Count != 0)
                    {
                        helper.ExportTxt(dtLowIndCount.Rows[0][0].ToString() + "个指标未达到基准值：", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        IfAnyShortFlag = true;

                        //用于读取指标反馈表的未达标行
                        string noUpdatePro = string.Empty;
                        if (dtLowIndJianYi_Qujian != null && dtLowIndJianYi_Qujian.Rows.Count != 0)
                        {
                            // Only the first row of the interval query is used. It holds a
                            // "、"-joined list, which is split so that each indicator becomes its
                            // own entry in ShortBoardName.
                            noUpdatePro = dtLowIndJianYi_Qujian.Rows[0]["Indicatorname_noneunit"].ToString();
                            string[] strs1 = noUpdatePro.Split('、');
                            List<String> listStrs1 = strs1.ToList<String>();
                            ShortBoardName.AddRange(listStrs1);
                        }
                        if (dtLowIndJianYi != null && dtLowIndJianYi.Rows.Count != 0)
                        {
                            for (int i = 0; i < dtLowIndJianYi.Rows.Count; i++)
                            {
                                string Indtbfk_Detail = dtLowIndJianYi.Rows[i]["Indicatorname_noneunit"].ToString();
                                string[] strs = Indtbfk_Detail.Split('、');
                                List<String> listStrs = strs.ToList<String>();
                                ShortBoardName.AddRange(listStrs);
                                // The last under-baseline row ends the sentence with "。" only when
                                // no interval line follows. Otherwise it ends with "、" and the
                                // interval sentence finishes the paragraph.
                                if (i == dtLowIndJianYi.Rows.Count - 1 && noUpdatePro == "")
                                {
                                    sb.Append(Indtbfk_Detail + "。");
                                }
                                else
                                {
                                    sb.Append(Indtbfk_Detail + "、\n");
                                }
                            }
                        }

                        if (noUpdatePro != "")
                        {
                            sb.Append(noUpdatePro + "不在达标区间。");
                        }

                        helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();

                    }
                    #endregion

                    // The overall row is read from the province set. It is kept in rowResult_Sum
                    // so the worsening section can reuse it.
                    rowResult_Sum = dtBusiScore_Last.Select("SBUSIID = '0000'");

                    #region "网络与业务质量综合指数位于全网后"
                    // A numeric rank past TotalRanklimit marks the overall index as a short board.
                    if (rowResult_Sum.Length != 0 && !string.IsNullOrEmpty(rowResult_Sum[0]["RANK"].ToString()) && Convert.ToInt32(rowResult_Sum[0]["RANK"]) > Convert.ToInt32(qrPart1.TotalRanklimit))
                    {
                        // The wording counts back from 31. For example, a limit of 25 prints
                        // "位于全网后6名".
                        ServiceDescribe = "网络与业务质量综合指数位于全网后" + Convert.ToString(31 - Convert.ToInt32(qrPart1.TotalRanklimit)) + "名";
                        helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        IfAnyShortFlag = true;
                    }
                    #endregion

                    #region "判断轮子位于全网后多少"

                    // Wheels are tested against DimRanklimit here, the same limit used for
                    // dimensions below.
                    DataRow[] rowResult_DimRank = dtBusiScore_Last.Select(" SBUSIID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (rowResult_DimRank.Length != 0)
                    {
                        for (int i = 0; i < rowResult_DimRank.Length; i++)
                        {
                            if (i > 0) { sb.Append("、"); }
                            string busiNameStr = rowResult_DimRank[i]["BUSIName"].ToString().Replace(busiNamePrefix, "");
                            sb.Append(busiNameStr);
                            ShortBoardName_Busi.Add(busiNameStr);
                        }
                        // The count follows the names directly; for example "A、B2轮业务全网排名位于后6名"
                        // with a limit of 25.
                        sb.Append(Convert.ToString(rowResult_DimRank.Length)).Append("轮业务全网排名位于后").Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        IfAnyShortFlag = true;
                    }

                    #endregion
                    #region "判断维度位于全网后多少"

                    DataRow[] rowResult_Dim = dtDimScore_Last.Select(" SDimID<>'0000' AND RANK > '" + qrPart1.DimRanklimit + "'");
                    if (rowResult_Dim.Length != 0)
                    {
                        for (int i = 0; i < rowResult_Dim.Length; i++)
                        {
                            if (i > 0) { sb.Append("、"); }
                            sb.Append(rowResult_Dim[i]["DimName"].ToString());
                            ShortBoardName_Busi_Dim.Add(rowResult_Dim[i]["DimName"].ToString());
                        }
                        sb.Append(Convert.ToString(rowResult_Dim.Length)).Append("个维度全网排名位于后").Append(Convert.ToString(31 - Convert.ToInt32(qrPart1.DimRanklimit))).Append("名");
                        helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        IfAnyShortFlag = true;
                    }
                    #endregion
                    // When nothing was flagged, the section prints "无" so that its heading is not
                    // left empty.
                    if (!IfAnyShortFlag)
                    {
                        helper.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                FileLog.WriteLog("（2）质量短板输出结束");

                #endregion

                #region  质量劣化
                FileLog.WriteLog("（3）质量劣化输出开始");
                ServiceDescribe = "";
                // The flag is reset so that the worsening section decides its own "无" line
                // independently of the short-board result.
                IfAnyShortFlag = false;
                if (qrPart1.If_Worse)
                {
                    sectionNo++;
                    ServiceDescribe = Convert.ToString(sectionNo) + "、质量劣化";
                    helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                           ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                           ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    // This lookup runs only when the short-board section was skipped and so never
                    // read the overall row.
                    if (rowResult_Sum == null)
                    {
                        rowResult_Sum = dtBusiScore_Last.Select("SBUSIID = '0000'");
                    }

                    #region "判断网络与业务质量综合指数劣化超过N名"
                    // Both ranks must be present. A worsening means the rank number grew by more
                    // than the limit; for example, 12 to 18 with a limit of 5 is reported.
                    if (rowResult_Sum.Length != 0 && (!string.IsNullOrEmpty(rowResult_Sum[0]["RANK"].ToString())) && (!string.IsNullOrEmpty(rowResult_Sum[0]["LASTRANK"].ToString())) && (Convert.ToInt32(rowResult_Sum[0]["RANK"]) - Convert.ToInt32(rowResult_Sum[0]["LASTRANK"]) > Convert.ToInt32(qrPart1.TotalRankWorselimit)))
                    {
                        ServiceDescribe = "网络与业务质量综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名";
                        helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        IfAnyShortFlag = true;
                    }
                    #endregion
                    #region "判断轮子劣化超过N名"

                    // Rows without a previous rank are excluded before the difference is taken.
                    DataRow[] rowResult_DimRankWorse = dtBusiScore_Last.Select(" SBUSIID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (rowResult_DimRankWorse.Length != 0)
                    {
                        for (int i = 0; i < rowResult_DimRankWorse.Length; i++)
                        {
                            if (i > 0) { sb.Append("、"); }
                            sb.Append(rowResult_DimRankWorse[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                            WorseBoardName_Busi.Add(rowResult_DimRankWorse[i]["BUSIName"].ToString().Replace(busiNamePrefix, ""));
                        }
                        sb.Append(rowResult_DimRankWorse.Length).Append("个业务劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        IfAnyShortFlag = true;
                    }

                    #endregion
                    #region "判断维度劣化超过N名"

                    DataRow[] rowResult_DimWorse = dtDimScore_Last.Select(" SDimID<>'0000' AND LASTRANK IS NOT NULL AND RANK - LASTRANK > '" + qrPart1.DimRankWorselimit + "'");
                    if (rowResult_DimWorse.Length != 0)
                    {
                        for (int i = 0; i < rowResult_DimWorse.Length; i++)
                        {
                            if (i > 0) { sb.Append("、"); }
                            sb.Append(rowResult_DimWorse[i]["DimName"].ToString());
                            WorseBoardName_Busi_Dim.Add(rowResult_DimWorse[i]["DimName"].ToString());
                        }
                        sb.Append(rowResult_DimWorse.Length).Append("个维度劣化超过").Append(qrPart1.DimRankWorselimit).Append("名");
                        helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                               ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                        sb.Clear();
                        IfAnyShortFlag = true;
                    }
                    #endregion
                    if (!IfAnyShortFlag)
                    {
                        helper.ExportTxt("无", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }
                }
                FileLog.WriteLog("（3）质量劣化输出结束");

                #endregion
                #region 指标填报情况、班组建设

                sectionNo++;
                ServiceDescribe = Convert.ToString(sectionNo) + "、指标填报情况";
                helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // DIndCompleteDetail is indexed per province. Element 1 holds the completion rate
                // as a fraction and element 2 holds the count of abnormal indicators.
                string rate = DIndCompleteDetail[province][1];
                // Converts the fraction to a percentage with two decimals; for example, 0.9567
                // becomes "95.67%".
                rate = WordOutputUtil.HandleDecimal(Convert.ToString(Convert.ToDouble(rate) * 100), 2) + "%";
                ServiceDescribe = province + "指标完成率" + rate + "，异常指标个数" + DIndCompleteDetail[province][2] + "个。";
                helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                sectionNo++;
                ServiceDescribe = Convert.ToString(sectionNo) + "、班组建设";
                helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                                  ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline,
                                  ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                // Only the exact value "是" reads as established. Any other value prints "未".
                // Element 3 holds the staff count.
                string hasQua = DPersonManageDetail[province][1] == "是" ? "已" : "未";
                ServiceDescribe = province + hasQua + "建立质量管理室，质量管理专职人员数量" + DPersonManageDetail[province][3] + "位。";
                helper.ExportTxt(ServiceDescribe, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                FileLog.WriteLog("（4）班组建设输出结束");
                #endregion

                #region 具体数据表格

                sb.Append("各项质量短板、质量劣化的分析和后续措施请同时按照以下表格的形式填报，与整体报告一并报总部。\n");
                helper.ExportTxt(sb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                  ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);


                string ExcelName = "第" + quarter + "期-" + province + ".xlsx";

                #region "质量短板、劣化表格生成"
                // The spreadsheet must be written before it is embedded on the next step, because
                // the embed reads the file from excelTempPath by the same name.
                GenerateFeedbackExcel(ShortBoardName, ShortBoardName_Busi_Dim, ShortBoardName_Busi, WorseBoardName_Busi_Dim, WorseBoardName_Busi, province, ExcelName, proQid, proRid, province);

                #endregion

                helper.InsertExcelObject(excelTempPath + ExcelName, ExcelName);
                helper.InsertBreakNextPage();
                #endregion

                FileLog.WriteLog("三、相关问题后续督导及省内指标填报情况调用结束");

                #endregion

                #region 第二部分

                FileLog.WriteLog("第二部分输出开始：" + province);
                string RidOfMaxQR = string.Empty;
                string RidOfCompQR = string.Empty;
                // The id is escaped before it is placed in the query string.
                RidOfMaxQR = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(proRid ?? string.Empty) + "'";
                // Takes the previous report id of proRid. This assumes TB_REPORT has a row for
                // proRid; an empty result throws and falls into the catch below.
                RidOfCompQR = DBHelper.MySqlHelpers.GetDataTable(RidOfMaxQR).Rows[0][0].ToString();

                helper.InsertTitle(Constant.BeforeTitleStr[serialPre] + " 中国移动网络及业务质量指标分析",
                      FirstLevelFontStyle.Color, FirstLevelFontStyle.Font, FirstLevelFontStyle.Underline,
                      FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1);

                // The indicator rows are sorted by dimension and then by indicator id, which sets
                // the row order of the detail table.
                DataRow[] dataTable_SelectRow = dtAllCityData.Select("", "SDimID, SDIId");
                // There are two header rows on top of the data; for example, 40 indicators make a
                // 42-row table.
                int tblCount = dataTable_SelectRow.Length + 2;
                int colCount = 11;
                string[,] strs_Month = null;
                strs_Month = new string[tblCount, colCount];
                // Header row 0 leaves blanks where the value and ranking groups span several
                // columns. Row 1 carries the sub-headings.
                strs_Month[0, 0] = "四轮驱动"; strs_Month[0, 1] = "维度"; strs_Month[0, 2] = "指标";
                strs_Month[0, 3] = "指标值"; strs_Month[0, 4] = ""; strs_Month[0, 5] = "";
                strs_Month[0, 6] = ""; strs_Month[0, 7] = ""; strs_Month[0, 8] = "";
                strs_Month[0, 9] = "指标排名"; strs_Month[0, 10] = ""; strs_Month[1, 0] = "";
                strs_Month[1, 1] = ""; strs_Month[1, 2] = ""; strs_Month[1, 3] = "本期";
                strs_Month[1, 4] = "全国"; strs_Month[1, 5] = "最优"; strs_Month[1, 6] = "最差";
                strs_Month[1, 7] = "上期"; strs_Month[1, 8] = "变化"; strs_Month[1, 9] = "本期";
                strs_Month[1, 10] = "上期";

                for (int iStrsRow = 0; iStrsRow < tblCount - 2; iStrsRow++)
                {
                    // Indicators with an empty noP_NUMBER are skipped, and their table rows keep
                    // no values.
                    if (dataTable_SelectRow[iStrsRow]["noP_NUMBER"].ToString() != "")
                    {
                        #region  "排名变化情况"
                        // In the absolute book the printed rank is the raw rank. A previous rank
                        // of "0" leaves the previous column as loaded.
                        if (type == 2)
                        {
                            dataTable_SelectRow[iStrsRow]["ORDER_REL"] = dataTable_SelectRow[iStrsRow]["rank"].ToString();
                            if (dataTable_SelectRow[iStrsRow]["lasT_RANK"].ToString() != "0")
                            {
                                dataTable_SelectRow[iStrsRow]["LAST_ORDER_REL"] = dataTable_SelectRow[iStrsRow]["lasT_RANK"].ToString();
                            }
                        }

                        if (type == 1)//相对
                        {
                            // In the relative book ORDER_REL turns the rank and the count of
                            // ranked units into relative wording. A rank of 0 prints empty.
                            int PRO_NUM = int.Parse(dataTable_SelectRow[iStrsRow]["prO_NUM"].ToString());
                            int RANK = int.Parse(dataTable_SelectRow[iStrsRow]["rank"].ToString());
                            string ORDER_REL = RANK == 0 ? "" : WordOutputUtil.ORDER_REL(PRO_NUM, RANK);
                            dataTable_SelectRow[iStrsRow]["ORDER_REL"] = ORDER_REL;
                            // The previous relative rank is computed only when the previous unit
                            // count is present.
                            if (dataTable_SelectRow[iStrsRow]["LAST_PRO_NUM"].ToString() != string.Empty)
                            {
                                int LAST_PRO_NUM = int.Parse(dataTable_SelectRow[iStrsRow]["LAST_PRO_NUM"].ToString());
                                int LAST_RANK = int.Parse(dataTable_SelectRow[iStrsRow]["lasT_RANK"].ToString());
                                string LAST_ORDER_REL = LAST_RANK == 0 ? "" : WordOutputUtil.ORDER_REL(LAST_PRO_NUM, LAST_RANK);
                                dataTable_SelectRow[iStrsRow]["LAST_ORDER_REL"] = LAST_ORDER_REL;
                            }
                        }

                        if (dataTable_SelectRow[iStrsRow]["lasT_RANK"].ToString() != "0" && dataTable_SelectRow[iStrsRow]["rank"].ToString() != "0")
                        {
                            Convert.ToInt16(dataTable_SelectRow[iStrsRow]["rank"].ToString());
                            Convert.ToInt16(dataTable_SelectRow[iStrsRow]["lasT_RANK"].ToString());
                        }
                        #endregion
                        #region "指标补报速度"

                        string ORDER_CHANGE = string.Empty; // 指标补报速度

                        DataTable dt_notUpdate = service.GetResult(service.getSQL("notUpdateInd", RidOfCompQR, proRid, dataTable_SelectRow[iStrsRow]["SDIId"].ToString()));
                        // The supplement order is shown when there is no previous-period record,
                        // or when the count or the data source changed. It is left blank when both
                        // are unchanged.
                        if (dt_notUpdate.Rows.Count == 0 || dt_notUpdate.Rows[0]["NOP_NUMBER"].ToString() != dt_notUpdate.Rows[0]["LAST_NOP_NUMBER"].ToString() || dt_notUpdate.Rows[0]["SOURCENAME"].ToString() != dt_notUpdate.Rows[0]["LAST_SOURCENAME"].ToString())
                        {
                            ORDER_CHANGE = dataTable_SelectRow[iStrsRow]["ORDER_CHANGE"].ToString();
                        }
                        #endregion
                        #region "指标增减幅度"

                        string di = string.Empty;
                        // The change column is filled only when both values are numeric. Text
                        // values leave it empty.
                        if ((dataTable_SelectRow[iStrsRow]["lasT_SCORE"].ToString() != string.Empty && dataTable_SelectRow[iStrsRow]["iData"].ToString() != string.Empty) && (WordOutputUtil.IsNumber(dataTable_SelectRow[iStrsRow]["iData"].ToString())) && (WordOutputUtil.IsNumber(dataTable_SelectRow[iStrsRow]["lasT_SCORE"].ToString())))
                        {
                            // This is current minus previous after rounding each value; for
                            // example, 98.5 and 97.2 give about 1.3, and HandleDecimal then rounds
                            // the result again for display.
                            di = Convert.ToString(Convert.ToDouble(WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["iData"].ToString())) - Convert.ToDouble(WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["lasT_SCORE"].ToString())));
                        }
                        #endregion
                        strs_Month[iStrsRow + 2, 0] = dataTable_SelectRow[iStrsRow]["BusinessName"].ToString().Replace(busiNamePrefix, "");
                        strs_Month[iStrsRow + 2, 1] = dataTable_SelectRow[iStrsRow]["DimName"].ToString();
                        strs_Month[iStrsRow + 2, 2] = dataTable_SelectRow[iStrsRow]["SDIName"].ToString();
                        strs_Month[iStrsRow + 2, 3] = WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["iData"].ToString());
                        strs_Month[iStrsRow + 2, 4] = WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["avG_SCORE"].ToString());
                        strs_Month[iStrsRow + 2, 5] = WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["besT_SCORE"].ToString());
                        strs_Month[iStrsRow + 2, 6] = WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["worsT_SCORE"].ToString());
                        strs_Month[iStrsRow + 2, 7] = WordOutputUtil.HandleDecimal(dataTable_SelectRow[iStrsRow]["lasT_SCORE"].ToString());
                        strs_Month[iStrsRow + 2, 8] = WordOutputUtil.HandleDecimal(di);
                        // A rank string of "0" prints as empty in both rank columns.
                        strs_Month[iStrsRow + 2, 9] = dataTable_SelectRow[iStrsRow]["ORDER_REL"].ToString() != "0" ? dataTable_SelectRow[iStrsRow]["ORDER_REL"].ToString() : "";
                        strs_Month[iStrsRow + 2, 10] = dataTable_SelectRow[iStrsRow]["LAST_ORDER_REL"].ToString() != "0" ? dataTable_SelectRow[iStrsRow]["LAST_ORDER_REL"].ToString() : "";
                    }
                }
                helper.ExportIndexDetailTable2(strs_Month, ParagraphLevelFontStyle.Font, (10 + 0.5F), tblCount, colCount);
                FileLog.WriteLog("第二部分输出结束：" + province);
                #endregion
                #region && 雷达图输出

                FileLog.WriteLog("插入雷达图调用开始");
                // Wheel rows with a RANK of '100' are left out of the wheel radar. The dimension
                // radar drops the overall '0000' row.
                var showRow1 = dtBusiScore.Select("RANK <> '100'", "SBUSIID");
                var showRow2 = dtDimScore.Select("SDimID <> '0000'");
                // The workbook is sized by the number of points in each chart before it is opened.
                excelTool = new QExcelHelper(radarPath, showRow1.Length, showRow2.Length);
                excelTool.OpenRadarExcel();
                // Each chart replaces the placeholder bookmark set near the top of the document.
                helper.insertXlChart(excelTool.RadarPic(showRow1, province, "BusiRadar", true, "图表 1"), "BusiRadar");
                // The second chart is built from the same open workbook only after a five-second
                // pause following the first insert.
                Thread.Sleep(5000);
                helper.insertXlChart(excelTool.RadarPic(showRow2, province, "DimRadar", false, "图表 1"), "DimRadar");
                // Excel is closed before the Word document is finished, so it is not left open on
                // the success path.
                excelTool.CloseExcel();
                FileLog.WriteLog("插入雷达图调用结束");
                #endregion
                // Order matters here. Page numbers are added first, then the table of contents is
                // placed on the reserved page 2 and updated, and only then is the file saved.
                helper.InsertPageNumber();
                helper.GoToPage(2);
                helper.AddContent();
                helper.ParagraphFormat();
                // Word collections are 1-based, so index 1 is the table of contents that
                // AddContent just inserted.
                helper.myWordDoc.TablesOfContents[1].Update();
                helper.formatContent();
                helper.SaveAndClose();
                FileLog.WriteLog("分省册" + province + "结束");
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                // On failure the Word document and the Excel radar workbook are both closed
                // without saving, so neither program stays open.
                if (helper != null && helper.myWordDoc != null)
                {
                    helper.CloseWithoutSave();
                }
                if (excelTool != null)
                {
                    excelTool.CloseExcel();
                }
                // Single-province runs pass the error up to the caller. Batch runs record it and
                // return, so the next province can still be built.
                if (!isAll) {
                    throw ex;
                }
                // The failures of one day are appended to a single text file named by date.
                string error_file_path = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                string error_msg = province + "生成失败, 发生异常：" + ex.Message.ToString();
                WordOutputUtil.writeToTxt(error_msg, error_file_path);
            }
        }
    }
}
