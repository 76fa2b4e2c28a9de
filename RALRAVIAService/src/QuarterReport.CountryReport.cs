/*
 * Builds the national edition of the quarterly network and business quality report as a Word
 * document through WordHelper. It also writes a feedback workbook and a TB_QREPORT_FeedbackCollect
 * row for each province with quality problems. Figures come from report rid and its predecessor
 * (TB_REPORT.LASTRID), mostly aggregated over every city except 全网. Sections are written top to
 * bottom, and charts are inserted last into bookmarks placed earlier. The table-two loop stores
 * each indicator's change text in tableSend and its province counts in dic, which later sections
 * read. On failure Word and Excel are closed unsaved, then the exception is rethrown or logged
 * depending on isAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DBHelper;
using System.Data;
using RALRAVIA.Model;
using RALRAVIA.DataAccess;
using Word = Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Word;
using RALRAVIA.Utils;
using System.Threading;

namespace RALRAVIA.Service
{
    public partial class QuarterReport
    {

        #region 生成全国word
        /// <summary>
        /// 插入word
        /// </summary>
        /// <param name="province">省份或市名称</param>
        /// <param name="type">报告类型：1省报告 2市级报告</param>
        /// <param name="rid">报告ID</param>
        private void ExportWord_Country(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            // Declared before the try block so the catch handler can see whether a document was
            // opened and close it without saving.
            WordHelper wordTool = null;
            BaseService bs;

            try
            {
                bs = new BaseService();

                // The output name is built from the year field plus a fixed national-edition
                // suffix, so each run for the same year writes to the same file name in
                // wordOutPath.
                string wordname = year + "年网络与业务质量季度报告-" + "全国册"
                     + ".docx";
                string wordpathname = this.wordOutPath + "\\" + wordname;
                // WordHelper is bound to the target path first, and buildWordFile must run before
                // any insert call, because every later call writes into the document it creates.
                // The 1.5 line spacing set next applies to all text inserted afterwards.
                wordTool = new WordHelper(wordpathname);
                wordTool.buildWordFile();
                wordTool.setLineSpacing(Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpace1pt5);

                #region 封面

                #region 开始空

                // A run of seven newlines in a small font pushes the cover lines that follow down
                // the page. The closing false flag distinguishes this spacer from the real cover
                // lines, which pass true.
                string strNo = "\n\n\n\n\n\n\n";
                wordTool.InsertTitle(strNo, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);

                #endregion

                #region 1 编制单位

                // Issuing-unit line of the cover, written at 36 pt. Like the title below, it uses
                // DocFontStyle.Font rather than the literal font name used by the spacer lines.
                string str1 = "中国移动通信";
                wordTool.InsertTitle(str1, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36, 6, true);

                #endregion

                #region 2 报告标题

                // The embedded newline puts the edition tag on its own line under the report
                // title, while both lines keep a single 36 pt style.
                string str2 = "网络与业务质量季度报告" + "\n（全国册）";
                wordTool.InsertTitle(str2, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 36f, 6, true);

                #endregion
                #region 结束空
                strNo = "\n\n\n\n\n\n\n\n\n";
                wordTool.InsertTitle(strNo, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, "宋体", DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 10.5f, 6, false);
                #endregion

                #region 3 时间
                // Built from the year and quarter fields. For example, quarter 3 gives a line
                // ending in "第3季".
                string str3 = year + "年第" + quarter + "季";
                wordTool.InsertTitle(str3, Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, DocFontStyle.Font, DocFontStyle.Underline, DocFontStyle.Delline, DocFontStyle.Font_Bold, DocFontStyle.Font_italic, 22f, 6, true);
                #endregion
                // Two consecutive page breaks close the cover and leave an empty page. Near the
                // end GoToPage(2) is called before AddContent, so that page is where the table of
                // contents is later placed.
                wordTool.InsertBreakNextPage();
                wordTool.InsertBreakNextPage();

                #endregion 封面完

                #region 页眉和页脚
                // The running header repeats the edition name and quarter on every page. The
                // trailing newline is part of the header text passed to ExportHeaderFooter.
                string HeaderStr = " 中国移动通信网络与业务质量季度报告-全国册" + "-第" + quarter + "季" + "\n" + "";
                wordTool.ExportHeaderFooter(HeaderStr, true, "", true);
                #endregion 页眉页脚完

                #region 查询出需要发送的指标数据

                // tableSend holds the indicator rows of report rid and quarter qid for the 全网 row,
                // ordered by dimension sort code and then indicator sort code. It feeds the
                // key-indicator paragraphs, table two, the appendix tables and the change lookups
                // in the per-indicator section.
                string str_Para = " WHERE T1.RID = '" + rid + "' AND T1.CITY_NO = '" + "全网" + "' AND T1.QId= '" + qid + "' ORDER BY T1.CITY_NO, T1.SDimSortCode, T1.SDISortCode";

                DataTable tableSend = bs.GetDataTableToIDWhere("Select_QR_Rid_Chn", str_Para);

                #endregion

                #region 查询出所有指标数据 供解释说明使用
                string str_Para1;
                // Same stored query and filter as tableSend, but ordered by T3.ID and then
                // indicator sort code. Because the filter is identical, both tables contain the
                // same sdiId values, which lets the per-indicator section look up dic and
                // tableSend by sdiId. Rows must arrive grouped by dimension, because a new
                // second-level heading is written whenever dimName changes.
                str_Para1 = " WHERE T1.RID = '" + rid + "' AND T1.CITY_NO = '" + "全网" + "' AND T1.QId= '" + qid + "' ORDER BY T3.ID ASC, T1.SDISortCode";

                DataTable tableIn = bs.GetDataTableToIDWhere("Select_QR_Rid_Chn", str_Para1);
                #endregion

                #region 发送指标内容
                wordTool.InsertTitle(Constant.BeforeTitleStr[0] + " 总体情况", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font,
                            FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic, FirstLevelFontStyle.FontSize, 1, true);

                wordTool.InsertTitle(Constant.BeforeSecondStr[0] + "本季度关键全网质量指标", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
                    SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);

                DataTable table = null;

                //查询维度信息
                string str_DimWhere = "WHERE T1.RID = '" + rid
                     + "' AND T1.CITY_NO='" + province + "' AND T1.SCORE100<>''";
                // Dimension scores of report rid for the CITY_NO given by the province argument,
                // restricted to rows whose SCORE100 is not empty.
                table = bs.GetDataTableToIDWhere("Select_DimScore_ByRid", str_DimWhere);
                // SDimID '0000' is the composite row (the queries below read the overall index
                // from it), so it is left out here. Sorting by DimField and then SDimSortCode
                // keeps each field's dimensions contiguous, which the heading-change test in the
                // loop relies on.
                DataRow[] dimRows = table.Select(" SDimID<>'0000'", "DimField, SDimSortCode");

                Dictionary<string, StringBuilder> dicDimFieldTemp = new Dictionary<string, StringBuilder>();
                string siDimName = "";
                string siDimName2 = "";
                string strTitle = "";
                string strDimField = string.Empty;
                // iDimField indexes Constant.BeforeThirdStr for field headings, and iDim indexes
                // Constant.BeforeForthStr for dimension headings. iDim is never reset between
                // fields, so dimension numbering runs on across the whole section, and both arrays
                // must have at least as many entries as headings produced.
                int iDimField = 0;
                int iDim = 0;
                Dictionary<string, StringBuilder> dicDimField = new Dictionary<string, StringBuilder>();
                for (int i = 0; i < dimRows.Length; i++)
                {
                    // A field heading is written each time DimFieldName changes. A blank paragraph
                    // is inserted before every heading except the first, which is detected by
                    // iDimField still being 0.
                    if (strTitle != dimRows[i]["DimFieldName"].ToString())
                    {
                        if (iDimField != 0)
                        {
                            wordTool.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                            ParagraphLevelFontStyle.FontSize, false);
                        }
                        wordTool.ExportTxtWithoutFirstLineIndent(Constant.BeforeThirdStr[iDimField++] + dimRows[i]["DimFieldName"].ToString() + "方面",
                            ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                       ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                       ParagraphLevelFontStyle.FontSize, false);
                        strTitle = dimRows[i]["DimFieldName"].ToString();
                    }
                    StringBuilder buider = new StringBuilder();
                    StringBuilder strDim = new StringBuilder();
                    //取齐对应的指标
                    DataRow[] rows =
                        tableSend.Select("sDimID = '" + dimRows[i]["SDimID"].ToString() + "'");
                    // Counts the indicators that pass the key-indicator filter. Only when it is
                    // above zero are the dimension heading and its sentence written.
                    int iZBCount = 0;
                    foreach (DataRow item in rows)
                    {
                        // An indicator is described only when both IF_CHN_KEYIND and iF_CHN_AVG
                        // hold the text "1". Any other value, including empty, skips it.
                        if (item["IF_CHN_KEYIND"].ToString() == "1" && item["iF_CHN_AVG"].ToString() == "1")
                        {
                            iZBCount++;
                            // The two indicators B01D01I00200 and B01D01I00300 are written as
                            // upper-cased name plus value, with no unit splitting. continue then
                            // skips the generic unit handling below.
                            if ("B01D01I00200" == item["sdiId"].ToString() || "B01D01I00300" == item["sdiId"].ToString())
                            {
                                strDim.Append(item["sdiName"].ToString().ToUpper() +
                                HandleDecimal(item["iData"].ToString()));

                                // The previous quarter is appended in parentheses only when
                                // iF_CHN_LASTAVG is "1" and lasT_SCORE is not empty. Every entry
                                // ends in a full-width comma, and the last one is later turned
                                // into a full stop.
                                if (item["iF_CHN_LASTAVG"].ToString() == "1" && item["lasT_SCORE"].ToString() != "")
                                {
                                    strDim.Append("（上季度" + HandleDecimal(item["lasT_SCORE"].ToString()) + "），");
                                }
                                else
                                {
                                    strDim.Append("，");
                                }
                                continue;
                            }

                            // Splits the unit off the display name. Example: sdiName "接通率(%)" with
                            // indicatorname_noneunit "接通率" gives siDimName2 "(%)", then siDim
                            // "接通率", then siDimName2 "%", producing "接通率99.5%" for a value of
                            // 99.5.
                            siDimName = item["indicatorname_noneunit"].ToString();
                            siDimName2 = item["sdiName"].ToString().Replace(siDimName, "");
                            // When the two names are equal, siDimName2 is empty and the full name
                            // is used as is. String.Replace with an empty search string throws
                            // ArgumentException, so the ternary is needed here.
                            string siDim = siDimName2 == "" ? item["sdiName"].ToString() : item["sdiName"].ToString().Replace(siDimName2, "");
                            siDimName2 = siDimName2.Replace("(", "").Replace(")", "");
                            strDim.Append(siDim
                                + HandleDecimal(item["iData"].ToString()) + siDimName2);
                            if (item["iF_CHN_LASTAVG"].ToString() == "1" && item["lasT_SCORE"].ToString() != "")
                            {
                                strDim.Append("（上季度" + HandleDecimal(item["lasT_SCORE"].ToString()) + siDimName2 + "），");
                            }
                            else
                            {
                                strDim.Append("，");
                            }

                        }
                    }

                    // The heading and the "本季全国" sentence are written only for dimensions with at
                    // least one qualifying indicator. Otherwise buider stays empty, and an empty
                    // paragraph is still exported below.
                    if (iZBCount > 0)
                    {
                        wordTool.InsertTitle(Constant.BeforeForthStr[iDim++] + dimRows[i]["DimName"].ToString(), ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                            ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);

                        buider.Append("本季全国").Append(strDim);

                        // Drops the trailing full-width comma left by the last indicator entry and
                        // ends the sentence with "。".
                        buider.Remove(buider.Length - 1, 1).Append("。");

                    }
                    wordTool.ExportTxt(buider.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                            ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                            ParagraphLevelFontStyle.FontSize, false);
                }
                wordTool.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                #endregion

                #region 对标情况
                // The three benchmark subsections get headings only and no body text.
                // BeforeForthStr numbering restarts at index 0 here, independent of iDim above.
                wordTool.InsertTitle(Constant.BeforeSecondStr[1] + "质量对标情况", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
                   SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                wordTool.InsertTitle(Constant.BeforeForthStr[0] + "国内对标情况", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                    ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                wordTool.InsertTitle(Constant.BeforeForthStr[1] + "国际对标情况", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                    ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                wordTool.InsertTitle(Constant.BeforeForthStr[2] + "业界对标情况", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                    ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);

                wordTool.InsertTitle(Constant.BeforeSecondStr[2] + "中国移动网络与业务质量综合指数", SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
                    SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic, SecondLevelFontStyle.FontSize, 2, false);
                wordTool.InsertTitle(Constant.BeforeForthStr[0] + quarter + "季度总体评估结果", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                    ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                string maxScore = string.Empty;
                string avgScore = string.Empty;
                string lastAvgScore = string.Empty;
                string maxCompreScore = string.Empty;
                string minCompreScore = string.Empty;
                string minScore = string.Empty;
                string dimAvgScore = string.Empty;
                string dimLastAvgScore = string.Empty;
                string newStr = string.Empty;
                string strOut = string.Empty;
                // Overall index statistics over every city other than the province argument, from
                // the SDimID '0000' rows. MAX and MIN cast SCORE100 to DECIMAL because on text
                // values they would compare character by character, so "9" would beat "10".
                string Sql = "SELECT MAX(CAST(SCORE100 AS DECIMAL)) as maxCompreScore, MIN(CAST(SCORE100 AS DECIMAL)) as minCompreScore, AVG(SCORE100) as avgSCORE100 FROM TB_DIM_SCORE WHERE RID= '" + rid + "' AND CITY_NO<>'" + province + "' AND SDimID = '0000' AND SCORE100<> ''";
                DataTable dt = MySqlHelpers.GetDataTable(Sql);
                // An aggregate query without GROUP BY always returns one row, even when nothing
                // matches. Row 0 therefore exists, but its values can be DBNull, which ToString
                // turns into an empty string.
                avgScore = dt.Rows[0]["avgSCORE100"].ToString();
                maxCompreScore = dt.Rows[0]["maxCompreScore"].ToString();
                minCompreScore = dt.Rows[0]["minCompreScore"].ToString();
                // lastRid is the predecessor report and is used for every previous-quarter figure
                // below. The TB_REPORT row for rid must exist, or Rows[0] throws.
                string Sql1 = "SELECT LASTRID FROM TB_REPORT WHERE RID = '" + rid + "'";
                string lastRid = MySqlHelpers.GetDataTable(Sql1).Rows[0][0].ToString();
                // Same average as above, but for the previous report, giving the "上季度" figure in
                // the sentence and in the composite row of table one.
                string Sql2 = "SELECT AVG(SCORE100) as avgSCORE100 FROM TB_DIM_SCORE WHERE RID= '" + lastRid + "' AND CITY_NO<>'" + province + "' AND SDimID = '0000' AND SCORE100<> ''";
                lastAvgScore = MySqlHelpers.GetDataTable(Sql2).Rows[0][0].ToString();

                string strCScore = year + "年" + quarter + "季度中国移动网络与业务质量综合指数" + HandleDecimal(avgScore) + "，上季度" + HandleDecimal(lastAvgScore) + "。";

                wordTool.ExportTxt(strCScore, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);

                //表一
                int row = dimRows.Length + 2;
                int column = 7;
                // Table one has a header row, one row per dimension and a final composite row,
                // hence dimRows.Length + 2. For example, 6 dimensions give 8 rows of 7 columns.
                string[,] table2Content = new string[row, column];
                table2Content[0, 0] = "评估出发点";
                table2Content[0, 1] = "维度";
                table2Content[0, 2] = "最优";
                table2Content[0, 3] = "最差";
                table2Content[0, 4] = "本季";
                table2Content[0, 5] = "上季";
                table2Content[0, 6] = "增幅";
                // dtDim collects each dimension's order, name and the two averages for the radar
                // chart drawn at the end. DataColumns added by name only are string-typed, so the
                // later "DimOrder ASC" sort compares text.
                DataTable dtDim = new DataTable();
                dtDim.Columns.Add("DimOrder");
                dtDim.Columns.Add("DimName");
                dtDim.Columns.Add("AvgSCORE100");
                dtDim.Columns.Add("LastAvgSCORE100");
                for (int i = 0; i < dimRows.Length; i++)
                {
                    table2Content[i + 1, 0] = dimRows[i]["DimFieldName"].ToString();
                    table2Content[i + 1, 1] = dimRows[i]["DimName"].ToString();
                    // Per-dimension best, worst and average over every city except the province
                    // argument for the current report. The MAX and MIN use a DECIMAL cast for the
                    // same reason as the composite query.
                    string Sql3 = "SELECT MAX(CAST(SCORE100 AS DECIMAL)) as maxDimScore, MIN(CAST(SCORE100 AS DECIMAL)) as minDimScore, AVG(SCORE100) AS avgSCORE100 FROM `TB_DIM_SCORE` WHERE RID= '" + rid + "' AND SDimID='" + dimRows[i]["SDimID"].ToString() + "' AND CITY_NO <> '" + province + "' AND SCORE100<> ''";
                    DataTable dt1 = MySqlHelpers.GetDataTable(Sql3);
                    maxScore = dt1.Rows[0]["maxDimScore"].ToString();
                    minScore = dt1.Rows[0]["minDimScore"].ToString();
                    dimAvgScore = dt1.Rows[0]["avgSCORE100"].ToString();
                    // Previous-quarter average for the same SDimID, read from lastRid.
                    string Sql4 = "SELECT AVG(SCORE100) as avgSCORE100 FROM TB_DIM_SCORE WHERE RID= '" + lastRid + "' AND SDimID='" + dimRows[i]["SDimID"].ToString() + "' AND CITY_NO <> '" + province + "' AND SCORE100<> ''";
                    dimLastAvgScore = MySqlHelpers.GetDataTable(Sql4).Rows[0][0].ToString();
                    table2Content[i + 1, 2] = HandleDecimal(maxScore);
                    table2Content[i + 1, 3] = HandleDecimal(minScore);
                    table2Content[i + 1, 4] = HandleDecimal(dimAvgScore);
                    table2Content[i + 1, 5] = HandleDecimal(dimLastAvgScore);
                    double db = (Convert.ToDouble(table2Content[i + 1, 4]) - Convert.ToDouble(table2Content[i + 1, 5]));
                    newStr = HandleDecimal(db.ToString());
                    table2Content[i + 1, 6] = newStr;
                    DataRow newRow = dtDim.NewRow();
                    // DimOrder is taken from the dimension row's ID, which later orders the radar
                    // chart's axes.
                    newRow["DimOrder"] = dimRows[i]["ID"].ToString();
                    newRow["DimName"] = table2Content[i + 1, 1];
                    newRow["AvgSCORE100"] = table2Content[i + 1, 4];
                    newRow["LastAvgSCORE100"] = table2Content[i + 1, 5];
                    dtDim.Rows.Add(newRow);

                }
                // The last row holds the overall index. Its dimension cell is left empty, and its
                // values come from the composite queries above.
                table2Content[row - 1, 0] = "中国移动业务与网络质量综合指数";
                table2Content[row - 1, 1] = "";
                table2Content[row - 1, 2] = HandleDecimal(maxCompreScore);
                table2Content[row - 1, 3] = HandleDecimal(minCompreScore);
                table2Content[row - 1, 4] = HandleDecimal(avgScore);
                table2Content[row - 1, 5] = HandleDecimal(lastAvgScore);
                // Change for the composite row, computed the same way as the dimension rows, from
                // formatted strings.
                table2Content[row - 1, 6] = HandleDecimal((Convert.ToDouble(table2Content[row - 1, 4]) - Convert.ToDouble(table2Content[row - 1, 5])).ToString());

                #region 表格格式
                wordTool.ExportCountryPartOneTable1(table2Content, ParagraphLevelFontStyle.Font, 10.5f, row, column);
                #endregion
                //插入书签表格一
                wordTool.insertBookMark("pillar_fourFieldDes");

                // A single-space paragraph sits between the two bookmarks, so pillar_fourFieldDes
                // (filled with text at the end) and pillar_fourField (filled with a chart) mark
                // different places in the document.
                wordTool.ExportTxt(" ", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                //插入书签
                wordTool.insertBookMark("pillar_fourField");
                // Leaves blank paragraphs after the chart bookmark so the next heading does not
                // run into the chart inserted later.
                wordTool.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                #endregion

                #region 对标分析 全网质量总体分析
                wordTool.InsertTitle(Constant.BeforeForthStr[1] + "全网质量总体分析", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                   ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                string strfield = "全网各维度网络与业务质量综合指数整体表现分布图如下：";
                wordTool.ExportTxt(strfield, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                // Radar_country receives the radar chart built from dtDim at the end of the
                // method.
                wordTool.insertBookMark("Radar_country");

                wordTool.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                //表二
                int rowTemp = tableSend.Rows.Count + 2;
                // Table two has a title row, a header row and one row per tableSend indicator,
                // giving Rows.Count + 2 rows of 8 columns.
                int columnTemp = 8;
                string[,] tableTemp = new string[rowTemp, columnTemp];
                tableTemp[0, 0] = quarter + "季度全网指标变化及达标情况一览表";
                tableTemp[0, 1] = "";
                tableTemp[0, 2] = "";
                tableTemp[0, 3] = "";
                tableTemp[0, 4] = "";
                tableTemp[0, 5] = "";
                tableTemp[0, 6] = "";
                tableTemp[0, 7] = "";
                tableTemp[1, 0] = "维度";
                tableTemp[1, 1] = "指标名称";
                tableTemp[1, 2] = "本季";
                tableTemp[1, 3] = "上季";
                tableTemp[1, 4] = "变化";
                tableTemp[1, 5] = "未达基准值省份数";
                tableTemp[1, 6] = "超过挑战值省份数";
                tableTemp[1, 7] = "基准与挑战值之间省份数";

                // dic maps each sdiId to three counts in this order: provinces below the baseline,
                // provinces beyond the challenge value, and provinces between the two. The
                // per-indicator section reads it later by sdiId, so it must be fully filled before
                // that section.
                Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
                string strChange = "";
                for (int i = 0; i < tableSend.Rows.Count; i++)
                {
                    // s (iISPositive) decides which comparison direction is used below. r
                    // (isRatio) decides whether the change is an absolute difference with "pp" or
                    // a relative percentage.
                    string s = tableSend.Rows[i]["iISPositive"].ToString();
                    string r = tableSend.Rows[i]["isRatio"].ToString();

                    tableTemp[i + 2, 0] = tableSend.Rows[i]["DimName"].ToString();
                    tableTemp[i + 2, 1] = tableSend.Rows[i]["sdiName"].ToString();
                    tableTemp[i + 2, 2] = HandleDecimal(tableSend.Rows[i]["iData"].ToString());
                    tableTemp[i + 2, 3] = HandleDecimal(tableSend.Rows[i]["lasT_SCORE"].ToString());

                    // reachLastCount ends up as the below-baseline count (column 5), reachCount as
                    // the beyond-challenge count (column 6), and notReachCount as the count in
                    // between (column 7).
                    string reachLastCount = "";
                    string reachCount = "";
                    string notReachCount = "";
                    string strWhere = "";

                    //忙音故障类指标做了特殊处理
                    if (tableSend.Rows[i]["sdiId"].ToString() == "B01D01I00300" || tableSend.Rows[i]["sdiId"].ToString() == "B01D01I00200")
                    {
                        // For these two indicators the threshold is 0: a negative value counts as
                        // below the baseline, and zero or more counts as beyond the challenge.
                        // Every numeric value falls into one of the two groups, so the in-between
                        // count comes out as 0.
                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - 0 < 0 AND CITY_NO<>'" + "全网" + "'";
                        DataTable dtReachLast = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);

                        reachLastCount = dtReachLast.Rows[0]["num"].ToString();
                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData -0 >= 0 AND CITY_NO<>'" + "全网" + "' ";
                        DataTable dtReach = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                        reachCount = dtReach.Rows[0]["num"].ToString();

                    }
                    //判断是否正向指标
                    else if (s == "0")
                    {
                        // With s "0", a province is below the baseline when IData <
                        // SDIStandardScore and beyond the challenge when IData >=
                        // SDIStandardScore's challenge counterpart. Every query filters IData with
                        // the numeric REGEXP, so non-numeric entries are left out of all counts
                        // alike.
                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - SDIStandardScore < 0 AND CITY_NO<>'" + "全网" + "'";
                        DataTable dtReachLast = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                        reachLastCount = dtReachLast.Rows[0]["num"].ToString();

                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData -SDIChallengeScore >= 0 AND CITY_NO<>'" + "全网" + "' ";
                        DataTable dtReach = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                        reachCount = dtReach.Rows[0]["num"].ToString();
                    }
                    else
                    {
                        // For any other s the directions flip: IData above the baseline counts as
                        // not meeting it, and IData at or below the challenge value counts as
                        // beyond it.
                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - SDIStandardScore > 0 AND CITY_NO<>'" + "全网" + "' ";
                        DataTable dtReachLast = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                        reachLastCount = dtReachLast.Rows[0]["num"].ToString();

                        strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND IData -SDIChallengeScore <= 0 AND CITY_NO<>'" + "全网" + "'  ";
                        DataTable dtReach = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                        reachCount = dtReach.Rows[0]["num"].ToString();
                    }

                    // Total numeric entries for the indicator, with the same filters as the two
                    // counts above. The in-between count is the remainder.
                    strWhere = "WHERE RID = '" + tableSend.Rows[i]["rid"].ToString()
                                    + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "' AND IData REGEXP '^-?[0-9.]+$' AND CITY_NO<>'" + "全网" + "' ";
                    DataTable dtCount = bs.GetDataTableToIDWhere("Connt_S_C", strWhere);
                    if (dtCount.Rows[0]["num"] != null)
                    {
                        // Example: 31 numeric entries, 4 below the baseline and 10 beyond the
                        // challenge leave 31 - 4 - 10 = 17 in between.
                        int cnt = Convert.ToInt32(dtCount.Rows[0]["num"].ToString()) - Convert.ToInt32(reachLastCount) - Convert.ToInt32(reachCount);
                        notReachCount = cnt.ToString();
                    }
                    List<string> dimList = new List<string>();
                    dimList.Add(reachLastCount);
                    dimList.Add(reachCount);
                    dimList.Add(notReachCount);
                    // Assigned through the indexer, so a repeated sdiId replaces the earlier entry
                    // instead of throwing.
                    dic[tableSend.Rows[i]["sdiId"].ToString()] = dimList;

                    //变化
                    if (tableTemp[i + 2, 2] == "" || tableTemp[i + 2, 3] == "" || tableSend.Rows[i]["sdiId"].ToString().ToUpper() == "B01D07I00100")
                    {
                        tableTemp[i + 2, 4] = "";
                    }
                    else
                    {
                        // Ratio indicators report the change as a plain difference. When s is not
                        // "0" the operands are swapped, so a positive result always means
                        // improvement. Example: s "0", 98.50 now and 98.20 before gives 0.30.
                        if (r == "1")//比率型
                        {
                            if (tableTemp[i + 2, 2] != string.Empty && tableTemp[i + 2, 3] != string.Empty)
                            {
                                double dou = (s == "0" ? Convert.ToDouble(tableTemp[i + 2, 2]) : Convert.ToDouble(tableTemp[i + 2, 3])) - (s == "0" ? Convert.ToDouble(tableTemp[i + 2, 3]) : Convert.ToDouble(tableTemp[i + 2, 2]));
                                string dou1 = HandleDecimal(dou.ToString());//保证两位小数
                                // The result is stored back into tableSend's changE_DIS, which the
                                // per-indicator summary and the appendix read later. Names
                                // containing 满意度, 万用户投诉比 or 万投比 get no "pp" suffix.
                                tableSend.Rows[i]["changE_DIS"] = dou1 + (tableSend.Rows[i]["sdiName"].ToString().Contains("满意度") || tableSend.Rows[i]["sdiName"].ToString().Contains("万用户投诉比") || tableSend.Rows[i]["sdiName"].ToString().Contains("万投比") ? "" : "pp");
                            }
                        }
                        else
                        {
                            double dbl = 0;
                            if (tableSend.Rows[i]["sdiId"].ToString() == "B01D07I00100")
                            {
                                if (tableTemp[i + 2, 2] != string.Empty && tableTemp[i + 2, 3] != string.Empty && tableSend.Rows[i]["prE_LAST_SCORE"].ToString() != string.Empty)
                                {
                                    double dou = 0;
                                    double dou1 = 0;

                                    double dou2 = (Convert.ToDouble(tableTemp[i + 2, 2]) - Convert.ToDouble(tableTemp[i + 2, 3]));
                                    dou1 = Convert.ToDouble(HandleDecimal(dou2.ToString()));
                                    dou2 = (Convert.ToDouble(tableTemp[i + 2, 3]) - Convert.ToDouble(HandleDecimal(tableSend.Rows[i]["prE_LAST_SCORE"].ToString())));
                                    dou = Convert.ToDouble(HandleDecimal(dou2.ToString()));

                                    if (dou == dbl)

                                    {
                                        double dou3 = dou - dou1;
                                        string dou4 = HandleDecimal(dou3.ToString());
                                        tableSend.Rows[i]["changE_DIS"] = dou4 + "%";
                                    }
                                    else
                                    {
                                        double dou3 = (1 - dou1 / dou) * 100;
                                        string dou4 = HandleDecimal(dou3.ToString());
                                        tableSend.Rows[i]["changE_DIS"] = dou4 + "%";
                                    }

                                }
                            }
                            else if (tableTemp[i + 2, 2] != string.Empty && tableTemp[i + 2, 3] != string.Empty)
                            {
                                // When the previous value is 0, a relative change would divide by
                                // zero, so the plain difference is used instead, still with a "%"
                                // suffix.
                                if (Convert.ToDouble(tableTemp[i + 2, 3]) == dbl)
                                {
                                    double dou = (s == "0" ? Convert.ToDouble(tableTemp[i + 2, 2]) : Convert.ToDouble(tableTemp[i + 2, 3])) - (s == "0" ? Convert.ToDouble(tableTemp[i + 2, 3]) : Convert.ToDouble(tableTemp[i + 2, 2]));
                                    string dou1 = HandleDecimal(dou.ToString());
                                    tableSend.Rows[i]["changE_DIS"] = dou1 + "%";
                                }
                                else
                                {
                                    // Otherwise the relative change in percent. With s "0" it is
                                    // (now/last - 1) × 100, else (1 - now/last) × 100. Example:
                                    // now 120 and last 100 give 20 with s "0" and -20 otherwise,
                                    // so a negative sign means deterioration in both cases.
                                    double dou = s == "0" ? ((Convert.ToDouble(tableTemp[i + 2, 2]) / Convert.ToDouble(tableTemp[i + 2, 3])) - 1) * 100 : (1 - (Convert.ToDouble(tableTemp[i + 2, 2]) / Convert.ToDouble(tableTemp[i + 2, 3]))) * 100;
                                    string dou1 = HandleDecimal(dou.ToString());
                                    tableSend.Rows[i]["changE_DIS"] = dou1 + "%";
                                }

                            }
                        }

                        // Only the exact strings "0", "0pp" and "0%" count as unchanged. Any other
                        // rendering of zero from HandleDecimal falls through to the signed branch.
                        if (tableSend.Rows[i]["changE_DIS"].ToString() == "0" || tableSend.Rows[i]["changE_DIS"].ToString() == "0pp" || tableSend.Rows[i]["changE_DIS"].ToString() == "0%")
                        {
                            tableTemp[i + 2, 4] = "持平";
                        }
                        else
                        {
                            // Both arms of the s test build the same text, because direction is
                            // already folded into the sign. A minus sign gives "劣化" with the sign
                            // removed, and anything else gives "提升".
                            bool isMinus = tableSend.Rows[i]["changE_DIS"].ToString().Contains("-");
                            strChange = s == "0" ? (isMinus ? "劣化" + tableSend.Rows[i]["changE_DIS"].ToString().Replace("-", "")
                                : "提升" + tableSend.Rows[i]["changE_DIS"].ToString()) : (isMinus ? "劣化" + tableSend.Rows[i]["changE_DIS"].ToString().Replace("-", "")
                                : "提升" + tableSend.Rows[i]["changE_DIS"].ToString());
                            tableTemp[i + 2, 4] = HandleDecimal(strChange);
                        }

                    }

                    tableTemp[i + 2, 5] = reachLastCount;
                    tableTemp[i + 2, 6] = reachCount;
                    tableTemp[i + 2, 7] = notReachCount;
                }

                #region 表格格式
                wordTool.ExportCountryPartOneTable2(tableTemp, ParagraphLevelFontStyle.Font, 10.5f, rowTemp, columnTemp);
                #endregion

                // Counts below-baseline indicators per city with the same direction rules and
                // special indicators as table two, most first. Cities with no such indicator do
                // not appear. dt1Com is reused for the first column of the short-board table.
                string strCom = "SELECT T1.CITY_NO as CITY_NO, COUNT(*) AS num FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid WHERE T1.RID = '"
                        + rid + "' AND T1.CITY_NO <> '全网' AND T1.IData REGEXP '^-?[0-9.]+$' AND ((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0) " +
                        "OR(T2.IISPositive = 0 AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300') AND T1.IData - 0 < 0)) GROUP BY T1.CITY_NO "
                        + "  ORDER BY num DESC";
                DataTable dt1Com = MySqlHelpers.GetDataTable(strCom);
                string dt1Content = "各省未达到基准值指标个数情况简表：";
                wordTool.ExportTxt(dt1Content, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);

                // One row per city returned, plus a header row.
                int rowTemp1 = dt1Com.Rows.Count + 1;
                int columnTemp1 = 2;
                #region 存储数据
                string[,] tableTemp1 = new string[rowTemp1, columnTemp1];
                tableTemp1[0, 0] = "省份";
                tableTemp1[0, 1] = quarter + "季度未达到基准值指标个数";
                for (int i = 0; i < dt1Com.Rows.Count; i++)
                {
                    tableTemp1[i + 1, 0] = dt1Com.Rows[i]["CITY_NO"].ToString();
                    tableTemp1[i + 1, 1] = dt1Com.Rows[i]["num"].ToString();
                }
                #endregion

                #region 表格格式
                wordTool.ExportCountryPartOneTable3(tableTemp1, ParagraphLevelFontStyle.Font, 10.5f, rowTemp1, columnTemp1);
                #endregion
                #endregion

                wordTool.InsertTitle(Constant.BeforeForthStr[2] + "各省质量总体分析", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                    ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
                // Current composite rank joined with the previous report's composite rank. The
                // inner join drops cities without a previous composite score. orderChange = last
                // rank - current rank, so a move from 12th to 9th gives 3. scoreOrder turns
                // SCORE100 into a number for sorting.
                string strRank = "SELECT T1.CITY_NO, T1.RANK AS RANK, T2.RANK AS LAST_RANK, (T2.RANK-T1.RANK) as orderChange,T1.SCORE100 as SCORE100, T1.SCORE100 - 0 AS scoreOrder FROM TB_DIM_SCORE T1 "
                    + "INNER JOIN( SELECT CITY_NO,RANK FROM TB_DIM_SCORE WHERE RID = '" + lastRid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '') T2 ON T1.CITY_NO = T2.CITY_NO "
                    + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '全网' AND T1.SDimID = '0000' AND T1.SCORE100 <> ''";
                DataTable dtRank = MySqlHelpers.GetDataTable(strRank);
                // rows6 runs from the highest composite score down and rows7 from the lowest up.
                // Both are reused below for the top-five and bottom-five text and for the rank
                // table.
                DataRow[] rows6 = dtRank.Select("", "scoreOrder DESC");
                DataRow[] rows7 = dtRank.Select("", "scoreOrder ASC");

                string strResult = ""; string strResultB = ""; string strResultW = "";

                // Takes the first five of each ordering, so dtRank must hold at least five cities.
                // strResultW gets the five highest scorers and strResultB the five lowest.
                for (int i = 0; i < 5; i++)
                {
                    strResultW = strResultW + rows6[i][0].ToString() + "、";
                    strResultB = strResultB + rows7[i][0].ToString() + "、";
                }

                // DeleteLastCharacter removes the trailing "、" left by the joining loop.
                strResultW = DeleteLastCharacter(strResultW);
                strResultB = DeleteLastCharacter(strResultB);
                #region 具体分析
                // The name lists are written bold and without a line break, so each list and the
                // plain sentence after it form one paragraph. The second sentence ends with
                // ExportTxt, which closes that paragraph.
                wordTool.ExportTxtWithoutChangeline(strResultW, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                strResult = "5省网络与业务质量较好，评分较高，没有明显短板或短板不突出。";
                wordTool.ExportTxtWithoutChangeline(strResult, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                wordTool.ExportTxtWithoutChangeline(strResultB, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                strResult = "5省网络与业务质量在全国处于落后位置，短板较多，评分较低。各省综合评估情况如下：";
                wordTool.ExportTxt(strResult, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                // pillar_country receives the composite-score column chart built from dtCountryDim
                // at the end.
                wordTool.insertBookMark("pillar_country");
                wordTool.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);

                // Rank table listing every city in dtRank in descending score order, with current
                // rank, previous rank and orderChange.
                int rowTemp2 = rows6.Length + 1;
                int columnTemp2 = 4;
                #region 存储数据
                //表1
                string[,] tableTemp2 = new string[rowTemp2, columnTemp2];
                tableTemp2[0, 0] = "省份";
                tableTemp2[0, 1] = "本季度排名";
                tableTemp2[0, 2] = "上季度排名";
                tableTemp2[0, 3] = "名次提升";
                for (int i = 0; i < rows6.Length; i++)
                {
                    tableTemp2[i + 1, 0] = rows6[i]["CITY_NO"].ToString();
                    tableTemp2[i + 1, 1] = rows6[i]["RANK"].ToString();
                    tableTemp2[i + 1, 2] = rows6[i]["LAST_RANK"].ToString();
                    tableTemp2[i + 1, 3] = rows6[i]["orderChange"].ToString();
                }
                #endregion

                #region 表格格式
                wordTool.ExportCountryPartOneTable4(tableTemp2, ParagraphLevelFontStyle.Font, 10.5f, rowTemp2, columnTemp2);
                #endregion


                // Summary sentence assembled from four pieces. Only the name lists are bold, and
                // the final ExportTxt ends the paragraph.
                strResult = "第" + quarter + "季度综合指数排名前5省为";
                wordTool.ExportTxtWithoutChangeline(strResult, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                ParagraphLevelFontStyle.FontSize, false);
                wordTool.ExportTxtWithoutChangeline(strResultW, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                 ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                 ParagraphLevelFontStyle.FontSize, false);
                strResult = "，综合指数排名后5省为";
                wordTool.ExportTxtWithoutChangeline(strResult, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                ParagraphLevelFontStyle.FontSize, false);
                wordTool.ExportTxt(strResultB+"，", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                 ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                 ParagraphLevelFontStyle.FontSize, false);

                //排名后5省的维度情况
                string strDimNum = "SELECT CITY_NO, COUNT(*) AS DimNum FROM TB_DIM_SCORE WHERE RID = '" + rid + "' AND SDimID <> '0000' AND SCORE100 <> '' AND CITY_NO<> '全网' GROUP BY CITY_NO";
                // Number of scored dimensions per city. It is compared with the weak-dimension
                // count to decide whether every dimension is weak.
                DataTable dtDimNum = MySqlHelpers.GetDataTable(strDimNum);
                // Per-city dimension ranks with the previous report's rank, reached through
                // TB_REPORT.LASTRID. rankChange = current - last, so a fall from 10th to 15th
                // gives 5. With the LEFT JOIN, a dimension missing last quarter has a null
                // lastRank.
                string strDimRank = "SELECT T1.CITY_NO,T1.DimName,T1.SDimID,T1.RANK,T3.RANK as lastRank, (T1.RANK - T3.RANK) AS rankChange  FROM TB_DIM_SCORE T1 JOIN TB_REPORT T2 ON T1.RID = T2.RID "
                    + "LEFT JOIN TB_DIM_SCORE T3 ON T2.LASTRID = T3.RID AND T1.CITY_NO = T3.CITY_NO  AND T1.SDimID = T3.SDimID  WHERE T1.RID = '" + rid
                    + "'  AND T1.SDimID <> '0000'  AND T1.CITY_NO <> '全网' AND T1.SCORE100 <> '' GROUP BY T1.CITY_NO, T1.SDimID ORDER BY T1.CITY_NO";
                DataTable dtDimRank = MySqlHelpers.GetDataTable(strDimRank);
                // One paragraph per city among the five lowest composite scores, taken from rows7
                // in ascending score order.
                for (int i = 0; i < 5; i++)
                {
                    string dimNames = "";
                    string cityName = rows7[i][0].ToString();
                    wordTool.ExportTxtWithoutChangeline(cityName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                        ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                        ParagraphLevelFontStyle.FontSize, false);
                    strResult = "本季度排名第" + rows7[i]["RANK"].ToString() + "名，上季度排名第" + rows7[i]["LAST_RANK"].ToString() + "名。";
                    string cityFilter = "CITY_NO = '" + cityName + "'";
                    // A city absent from dtDimNum is treated as having 0 scored dimensions.
                    int dimNum = dtDimNum.Select(cityFilter).Length > 0 ? Convert.ToInt32(dtDimNum.Select(cityFilter)[0]["DimNum"].ToString()) : 0;

                    // A dimension counts as weak when its rank exceeds qrPart1.DimRanklimit. The
                    // limit is spliced into the SQL as text, so it must be numeric.
                    string strWeakDim = "SELECT CITY_NO, RANK, DimName FROM TB_DIM_SCORE WHERE RID = '" + rid + "' AND CITY_NO = '" + cityName
                        + "' AND SDimID <> '0000' AND SCORE100 <> '' AND RANK -" + qrPart1.DimRanklimit + " > 0 ORDER BY RANK DESC";
                    DataTable dtWeakDim = MySqlHelpers.GetDataTable(strWeakDim);
                    // When the weak count equals the scored count, one phrase covers all
                    // dimensions. Otherwise the weak dimension names are listed, followed by their
                    // count.
                    if (dtWeakDim.Rows.Count == dimNum)
                    {
                        strResult += "各个维度均为短板（全网排名后10），";
                    }
                    else
                    {
                        foreach (DataRow item in dtWeakDim.Rows)
                        {
                            dimNames = dimNames + item["DimName"].ToString() + "、";
                        }
                        dimNames = DeleteLastCharacter(dimNames);
                        strResult = strResult + dimNames + dtWeakDim.Rows.Count + "维度为短板。";
                    }

                    // Second pass with qrPart1.TotalRanklimit over the same city's dimension
                    // ranks. It finds dimensions ranked beyond that limit, which are reported
                    // separately from the DimRanklimit list.
                    strWeakDim = "SELECT CITY_NO, RANK, DimName FROM TB_DIM_SCORE WHERE RID = '" + rid + "' AND CITY_NO = '" + cityName
                        + "' AND SDimID <> '0000' AND SCORE100 <> '' AND RANK -" + qrPart1.TotalRanklimit + " > 0 ORDER BY RANK DESC";
                    dtWeakDim = MySqlHelpers.GetDataTable(strWeakDim);
                    string dims27 = "";
                    int count27 = 0;
                    if (dtWeakDim.Rows.Count > 0)
                    {
                        dimNames = "";
                        foreach (DataRow item in dtWeakDim.Rows)
                        {
                            // RANK is compared as the text "27". Dimensions ranked exactly 27th
                            // are collected in dims27, and count27 counts them.
                            if (item["RANK"].ToString() != "27")
                            {
                                dimNames = dimNames + item["DimName"].ToString() + "、";
                            }
                            else
                            {
                                count27++;
                                dims27 = dims27 + item["DimName"].ToString() + "、";
                            }
                        }
                        dimNames = DeleteLastCharacter(dimNames);
                        dims27 = DeleteLastCharacter(dims27);
                        if (dims27 != "")
                        {
                            // Example: dimension A at rank 29 and dimension B at rank 27 give
                            // "A1维度排名在27名后，B维度排名27名。". Two 27th-place dimensions switch the
                            // wording to "均为27名".
                            strResult = strResult + (dimNames == "" ? "" : dimNames + (dtWeakDim.Rows.Count - count27) + "维度排名在27名后，")
                                + (count27 > 1 ? dims27 + count27 + "维度排名均为27名。" : dims27 + "维度排名27名。");
                        }
                        else
                        {
                            strResult += dtWeakDim.Rows.Count > 1 ? dimNames + dtWeakDim.Rows.Count + "维度排名均在27名后。" : dimNames + "维度排名27名后。";
                        }
                    }

                    // A DataTable filter expression keeps dimensions whose drop, RANK - lastRank,
                    // exceeds qrPart1.DimRankWorselimit, listed with the biggest fall first.
                    DataRow[] worseDims = dtDimRank.Select(cityFilter + " AND RANK - lastRank - " + qrPart1.DimRankWorselimit + " > 0  ", "rankChange DESC");
                    foreach (DataRow item in worseDims)
                    {
                        strResult = strResult + item["DimName"].ToString() + "维度相比上季度排名下降" + item["rankChange"].ToString() + "名，";
                    }
                    // The last character is either the "，" after a worsening entry or the "。" of a
                    // weak-dimension sentence. Either way it is removed and a single "。" closes
                    // the paragraph.
                    strResult = DeleteLastCharacter(strResult) + "。";
                    wordTool.ExportTxt(strResult, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                        ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                        ParagraphLevelFontStyle.FontSize, false);
                }
                wordTool.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);
                #endregion

               #region 短板分析
               wordTool.InsertTitle(Constant.BeforeForthStr[3] + "质量综合指数变化较大的省", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                 ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
               // TotalIndexChangeDes runs twice with the same tables and
               // qrPart1.TotalRankWorselimit, first with false and then with true, so its two
               // outputs appear in that order.
               TotalIndexChangeDes(wordTool, dtRank, dtDimRank, qrPart1.TotalRankWorselimit, false, rid);
               TotalIndexChangeDes(wordTool, dtRank, dtDimRank, qrPart1.TotalRankWorselimit, true, rid);
               #endregion

               #region 短板分析
               wordTool.InsertTitle(Constant.BeforeForthStr[4] + "对相关质量问题的后续督导", ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                   ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic, ThirdLevelFontStyle.FontSize, 3, false);
               StringBuilder stb = new StringBuilder();
               stb.Append("针对各种网络与业务质量问题，包括质量短板、质量劣化、指标背离情况，网络部正在联系相关省公司进行深入分析，要求各省对问题分析、整改措施、计划推进等相关情况于" +
                   qrPart1.Monthlimit + "月底之前通过OA报总部。网络部将对相关省份的问题分析及解决情况进行持续跟踪、督导。各项网络与业务质量问题具体包括如下：\n");
               stb.Append("1、质量短板\n");
               stb.Append("（1）\t未达到基准门限的质量指标\n");
               // The threshold shown is 31 minus the configured limit. For example, TotalRanklimit
               // "21" prints "后10名". Convert.ToInt32 throws if a limit is not a whole number.
               stb.Append("（2）\t网络与业务质量综合指数位于全网后" + (31 - Convert.ToInt32(qrPart1.TotalRanklimit)).ToString() + "名（新疆、西藏除外）\n");
               stb.Append("（3）\t各维度评估结果位于后" + (31 - Convert.ToInt32(qrPart1.DimRanklimit)).ToString() + "名\n");
               stb.Append("2、质量劣化\n");
               stb.Append("（1）\t网络与业务质量综合指数相比上季度劣化超过" + qrPart1.TotalRankWorselimit + "名\n");
               stb.Append("（2）\t各维度评估结果相比上季度劣化超过" + qrPart1.DimRankWorselimit + "名\n");
               stb.Append("3、指标背离\n");
               stb.Append("A、B两项强相关指标，相对于上季A改善B劣化，两项指标变化超过一定幅度且差异较大。\n");

               stb.Append("各省质量短板情况如下，其中");

               // Written without a line break, so the list of provinces without short boards
               // continues the "其中" sentence.
               wordTool.ExportTxtWithoutChangeline(stb.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                   ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                    ParagraphLevelFontStyle.FontSize, false);

               // Anti-join: cities in CITY (except 全网) that are in none of three sets. The sets
               // are cities with a below-baseline indicator, cities whose composite rank exceeds
               // TotalRanklimit (only those with a previous composite score, because of the inner
               // join), and cities with any dimension rank above DimRanklimit.
               string strD = "SELECT CITYNAME FROM CITY T7 LEFT JOIN( SELECT T1.CITY_NO FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid "
           + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '全网' AND T1.IData REGEXP '^-?[0-9.]+$' AND ((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0 ) OR (T2.IISPositive = 0 AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR ((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300') AND T1.IData - 0 < 0)) GROUP BY T1.CITY_NO UNION "
   + "SELECT \tT3.CITY_NO \tFROM TB_DIM_SCORE T3 INNER JOIN (SELECT CITY_NO, RANK FROM TB_DIM_SCORE WHERE RID = '" + lastRid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '') T4 ON T3.CITY_NO = T4.CITY_NO \t"
               + "WHERE T3.RID = '" + rid + "' AND T3.CITY_NO <> '" + "全网" + "' AND T3.SDimID = '0000' \tAND T3.SCORE100 <> '' AND T3.RANK - " + Convert.ToInt32(qrPart1.TotalRanklimit) + " > 0 UNION \t"
                + "SELECT T5.CITY_NO FROM TB_DIM_SCORE T5 WHERE T5.RID = '" + rid + "' AND T5.CITY_NO <> '" + "全网" + "' AND T5.SDimID <> '0000' AND T5.SCORE100 <> '' AND T5.RANK - " + Convert.ToInt32(qrPart1.DimRanklimit) + " > 0 \tGROUP BY T5.CITY_NO) T6 ON T6.CITY_NO = T7.CITYNAME WHERE T7.CITYNAME<>'"+"全网"+"' AND T6.CITY_NO IS NULL";

               DataTable dtD = MySqlHelpers.GetDataTable(strD);
               string strResult6 = "";
               foreach (DataRow item in dtD.Rows)
               {
                   strResult6 = strResult6 + item[0].ToString() + "、";
               }
               strResult6 = DeleteLastCharacter(strResult6);

               // Appends the count after the names. For example, 8 provinces without short boards
               // print 8 and then 31 - 8 = 23 for those with short boards.
               strOut = strResult6 + dtD.Rows.Count + "省没有上述质量短板，" + (31 - dtD.Rows.Count) + "个省存在质量短板：\n";
               wordTool.ExportTxt(strOut, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                     ParagraphLevelFontStyle.FontSize, false);

               // The same three-part union as above, but returning the cities that do have short
               // boards. These are LEFT JOINed to their below-baseline counts and ordered by that
               // count. In MySQL, NULL counts sort last under DESC, so cities short only on ranks
               // come at the end.
               string str4 = "SELECT T9.CITY_NO FROM (" + "SELECT T1.CITY_NO FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid "
                 + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '" + "全网" + "' "
                 + "AND T1.IData REGEXP '^-?[0-9.]+$' AND ((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0) "
                 + "OR (T2.IISPositive = 0 "
                + "AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR ((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300') AND T1.IData - 0 < 0 )) GROUP BY T1.CITY_NO"
                 + " UNION SELECT T3.CITY_NO FROM TB_DIM_SCORE T3 INNER JOIN (SELECT CITY_NO, RANK FROM TB_DIM_SCORE "
                 + "WHERE RID = '" + lastRid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '') T4 ON T3.CITY_NO = T4.CITY_NO WHERE "
                 + "T3.RID = '" + rid + "' AND T3.CITY_NO <> '" + "全网" + "' AND T3.SDimID = '0000' AND T3.SCORE100 <> '' AND T3.RANK - " + Convert.ToInt32(qrPart1.TotalRanklimit) + " > 0"
                 + " UNION SELECT T5.CITY_NO FROM TB_DIM_SCORE T5 WHERE T5.RID = '" + rid + "' AND T5.CITY_NO <> '" + "全网" + "' "
                + "AND T5.SDimID <> '0000' AND T5.SCORE100 <> '' AND T5.RANK - " + Convert.ToInt32(qrPart1.DimRanklimit) + " > 0 GROUP BY T5.CITY_NO ) T9 LEFT JOIN "
                    + "(SELECT T6.CITY_NO AS CITY_NO, COUNT(*) AS num FROM TB_IN_SCORE T6 JOIN TB_Indicator T7 ON T6.SDIId = T7.Indicatorid WHERE T6.RID = '"
                 + rid + "' AND T6.CITY_NO <> '" + "全网" + "' AND T6.IData REGEXP '^-?[0-9.]+$' AND ((T7.IISPositive = 1 AND T6.IData - T6.SDIStandardScore > 0) OR (T7.IISPositive = 0 "
                  + "AND T6.IData - T6.SDIStandardScore < 0 AND T6.SDIId <> 'B01D01I00200' AND T6.SDIId <> 'B01D01I00300') OR ((T6.SDIId = 'B01D01I00200' OR T6.SDIId = 'B01D01I00300') AND T6.IData - 0 < 0)) GROUP BY T6.CITY_NO ORDER BY num DESC) T8 ON T8.CITY_NO = T9.CITY_NO ORDER BY T8.num DESC";
               DataTable dtProvince = MySqlHelpers.GetDataTable(str4);
               string strf = "";

               // One row per below-baseline indicator per city, with no grouping. It supplies the
               // indicator names in the short-board table and in the feedback workbooks.
               string strIndi = "SELECT T1.CITY_NO as CITY_NO, T2.Indicatorname_noneunit as Indicatorname_noneunit FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid "
                   + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '" + "全网" + "' AND T1.IData REGEXP '^-?[0-9.]+$' "
                   + "AND ((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0) OR (T2.IISPositive = 0 AND T1.IData - T1.SDIStandardScore < 0 "
                   + "AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR ((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300') AND T1.IData - 0 < 0))";
               DataTable dtIndi = MySqlHelpers.GetDataTable(strIndi);
               // Weak dimensions per city (rank above DimRanklimit), worst rank first. Used by the
               // short-board table and the feedback rows.
               string strDimSql = "SELECT CITY_NO, DimName FROM TB_DIM_SCORE WHERE RID = '" + rid + "' AND CITY_NO <> '"
                   + "全网" + "' AND SDimID <> '0000' AND SCORE100 <> '' AND RANK - " + Convert.ToInt32(qrPart1.DimRanklimit) + " > 0 ORDER BY RANK DESC";
               DataTable dtDimI = MySqlHelpers.GetDataTable(strDimSql);

               // Two header rows: a grouped heading and the column names, followed by one row per
               // city with short boards.
               int row1 = dtProvince.Rows.Count + 2;
               int column1 = 5;
               #region 存储数据
               //表1
               string[,] table1 = new string[row1, column1];
               table1[0, 0] = "省份";
               table1[0, 1] = "质量短板";
               table1[0, 2] = "";
               table1[0, 3] = "";
               table1[0, 4] = "";

               table1[1, 0] = "";
               table1[1, 1] = "未达到基准值指标个数";
               table1[1, 2] = "未达到基准值指标名称";
               table1[1, 3] = "综合指数排名落后";
               table1[1, 4] = "分维度指数排名偏后的维度";
               for (int i = 0; i < dtProvince.Rows.Count; i++)
               {
                   table1[i + 2, 0] = dtProvince.Rows[i]["CITY_NO"].ToString();
                   strf = "CITY_NO = '" + table1[i + 2, 0] + "'";

                   // The below-baseline count comes from dt1Com. A city with no failing indicator
                   // has no row there, and its cell stays empty.
                   DataRow[] rows3 = dt1Com.Select(strf);
                   if (rows3.Length == 1)
                   {
                       table1[i + 2, 1] = rows3[0]["num"].ToString();
                   }
                   else
                   {
                       table1[i + 2, 1] = "";
                   }

                   string cname = "";
                   DataRow[] rows5 = dtIndi.Select(strf);
                   if (rows5.Length > 0)
                   {
                       foreach (DataRow item in rows5)
                       {
                           cname = cname + item["Indicatorname_noneunit"].ToString() + "、";
                       }
                   }
                   cname = DeleteLastCharacter(cname);
                   table1[i + 2, 2] = cname;

                   // Every city listed must also appear in dtRank, that is, have composite scores
                   // in both quarters. Otherwise rows4 is empty and indexing it throws.
                   DataRow[] rows4 = dtRank.Select(strf);
                   string rankStr = rows4[0]["RANK"].ToString();
                   // The composite rank is shown only when it is worse than
                   // qrPart1.TotalRanklimit. For example, rank 25 against a limit of 21 prints
                   // "25名".
                   if (Convert.ToInt32(rankStr) > Convert.ToInt32(qrPart1.TotalRanklimit))
                   {
                       table1[i + 2, 3] = rankStr + "名";
                   }
                   else
                   {
                       table1[i + 2, 3] = "";
                   }

                   string dimStr = "";
                   DataRow[] row7 = dtDimI.Select(strf);
                   if (row7.Length > 0)
                   {
                       foreach (DataRow item in row7)
                       {
                           dimStr = dimStr + item["DimName"].ToString() + "、";
                       }
                   }
                   dimStr = DeleteLastCharacter(dimStr);
                   table1[i + 2, 4] = dimStr;
               }

               #endregion
               #region 表格格式
               wordTool.ExportCountryPartOneTable5(table1, ParagraphLevelFontStyle.Font, 10.5f, row1, column1);
               #endregion



               string strResult7 = "";
               string strOut7 = "";

               // dtOut1 lists cities with any dimension that fell by more than DimRankWorselimit,
               // or whose composite rank fell by more than TotalRankWorselimit. Comparisons
               // against a missing previous rank yield NULL in SQL, so those rows are excluded.
               strOut = "SELECT T1.CITY_NO FROM TB_DIM_SCORE T1 JOIN TB_REPORT T2 ON T1.RID = T2.RID LEFT JOIN TB_DIM_SCORE T3 ON T2.LASTRID = T3.RID AND T1.CITY_NO = T3.CITY_NO AND T1.SDimID = T3.SDimID WHERE "
          + "T1.RID = '" + rid + "' AND T1.SDimID <> '0000' AND T1.CITY_NO <> '" + "全网" + "' AND T1.SCORE100 <> '' AND T1.RANK - T3.RANK - " + Convert.ToInt32(qrPart1.DimRankWorselimit) + " > 0 "
          + "GROUP BY T1.CITY_NO  "
          + "UNION SELECT T1.CITY_NO FROM TB_DIM_SCORE T1 INNER JOIN (SELECT CITY_NO, RANK FROM TB_DIM_SCORE WHERE RID = '" + lastRid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '') T2 ON T1.CITY_NO = T2.CITY_NO "
          + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '" + "全网" + "' AND T1.SDimID = '0000' AND T1.SCORE100 <> '' AND T1.RANK - T2.RANK -" + Convert.ToInt32(qrPart1.TotalRankWorselimit) + " > 0";
               DataTable dtOut1 = MySqlHelpers.GetDataTable(strOut);
               // Complement of the set above within CITY, excluding 全网: the provinces without
               // worsening.
               strOut = "SELECT T4.CITYNAME FROM CITY T4 LEFT JOIN(SELECT T1.CITY_NO FROM TB_DIM_SCORE T1 JOIN TB_REPORT T2 ON T1.RID = T2.RID LEFT JOIN TB_DIM_SCORE T3 ON T2.LASTRID = T3.RID AND T1.CITY_NO = T3.CITY_NO AND T1.SDimID = T3.SDimID WHERE "
          + "T1.RID = '" + rid + "' AND T1.SDimID <> '0000' AND T1.CITY_NO <> '" + "全网" + "' AND T1.SCORE100 <> '' AND T1.RANK - T3.RANK - " + Convert.ToInt32(qrPart1.DimRankWorselimit) + " > 0 "
          + "GROUP BY T1.CITY_NO  "
          + "UNION SELECT T1.CITY_NO FROM TB_DIM_SCORE T1 INNER JOIN (SELECT CITY_NO, RANK FROM TB_DIM_SCORE WHERE RID = '" + lastRid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '') T2 ON T1.CITY_NO = T2.CITY_NO "
          + "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '" + "全网" + "' AND T1.SDimID = '0000' AND T1.SCORE100 <> '' AND T1.RANK - T2.RANK -" + Convert.ToInt32(qrPart1.TotalRankWorselimit) + " > 0) T5 ON T4.CITYNAME = T5.CITY_NO WHERE T4.CITYNAME<> '" + "全网" + "' AND T5.CITY_NO IS NULL";
               DataTable dtOut2 = MySqlHelpers.GetDataTable(strOut);

               foreach (DataRow item in dtOut2.Rows)
               {
                   strOut7 = strOut7 + item[0].ToString() + "、";
               }
               strOut7 = DeleteLastCharacter(strOut7);
               // The count is appended straight after the names, so "A、B" with two rows becomes
               // "A、B2" before "省没有质量劣化情况".
               strOut7 = strOut7 + dtOut2.Rows.Count;
               strResult7 = "各省质量劣化情况如下，其中" + strOut7 + "省没有质量劣化情况，" + dtOut1.Rows.Count + "个省存在质量劣化：";

               wordTool.ExportTxt(strResult7, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                   ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                   ParagraphLevelFontStyle.FontSize, false);

               // Every worsened dimension per city, ungrouped, for the last column of the
               // worsening table and for the feedback rows.
               string strDimWorse = "SELECT T1.CITY_NO, T1.DimName FROM TB_DIM_SCORE T1 JOIN TB_REPORT T2 ON T1.RID = T2.RID LEFT JOIN TB_DIM_SCORE T3 ON T2.LASTRID = T3.RID AND T1.CITY_NO = T3.CITY_NO AND T1.SDimID = T3.SDimID WHERE T1.RID = '" + rid + "' AND T1.SDimID <> '0000' AND T1.CITY_NO <> '" + "全网" + "' AND T1.SCORE100 <> '' AND T1.RANK-T3.RANK-" + Convert.ToInt32(qrPart1.DimRankWorselimit) + " > 0";
               DataTable dt3 = MySqlHelpers.GetDataTable(strDimWorse);

               int row2 = dtOut1.Rows.Count + 2;
               int column2 = 3;

               #region 存储数据
               //表1
               string[,] table21 = new string[row2, column2];
               table21[0, 0] = "省份";
               table21[0, 1] = "质量劣化";
               table21[0, 2] = "";

               table21[1, 0] = "";
               table21[1, 1] = "综合指数劣化超过" + qrPart1.TotalRankWorselimit + "名";
               table21[1, 2] = "分维度指数劣化超过" + qrPart1.DimRankWorselimit + "名";


               for (int i = 0; i < dtOut1.Rows.Count; i++)
               {
                   table21[i + 2, 0] = dtOut1.Rows[i]["CITY_NO"].ToString();
                   string strIn = "";
                   string str2f = "CITY_NO = '" + table21[i + 2, 0] + "'";
                   // orderChange is last rank minus current rank, so a fall shows as negative. The
                   // dtRank lookup needs the city to have composite scores in both quarters.
                   string Order = dtRank.Select(str2f)[0]["orderChange"].ToString();
                   int Cngeorder = Math.Abs(Convert.ToInt32(Order));

                   // Shown only when the fall exceeds the limit. Example: orderChange "-5" with
                   // TotalRankWorselimit 3 prints "下降5名", while "-2" leaves the cell empty.
                   Order = (Order.Contains("-") && Cngeorder - Convert.ToInt32(qrPart1.TotalRankWorselimit) > 0) ? ("下降" + Cngeorder + "名") : "";
                   table21[i + 2, 1] = Order;

                   DataRow[] row7 = dt3.Select(str2f);
                   if (row7.Length > 0)
                   {
                       foreach (DataRow item in row7)
                       {
                           strIn = strIn + item["DimName"].ToString() + "、";
                       }
                   }
                   strIn = DeleteLastCharacter(strIn);
                   table21[i + 2, 2] = strIn;
               }

               #endregion
               #region 表格格式
               wordTool.ExportCountryPartOneTable6(table21, ParagraphLevelFontStyle.Font, 10.5f, row2, column2);
               #endregion

               //反馈情况项目
               #region 获取反馈第三季信息
               DataTable dtFeedback = null;
               // ExecuteScalar returns the first matching task of this report whose STATUS is not
               // 3. Convert.ToString turns a null or DBNull result into an empty string rather
               // than throwing.
               string strTTask = "SELECT TASKID FROM DEVIATE_TASK WHERE RID ='" + rid + "' AND STATUS != 3";
               string taskID = Convert.ToString(MySqlHelpers.ExecuteScalar(strTTask));
               // Only cities with a nonzero count for at least one of rules 1 to 3 are returned,
               // so every row represents a deviation.
               string f3StrSql = "SELECT T1.CITY_NO,T1.RULE1_COUNT,T1.RULE2_COUNT,T1.RULE3_COUNT,T1.RULEALL_COUNT,T1.RULE1_DETAIL,T1.RULE2_DETAIL, T1.RULE3_DETAIL, T1.RULEALL_DETAIL FROM DEVIATE_TASK_RESULTEXPORT T1 " +
              "WHERE T1.TASKID = '" + taskID + "' AND (T1.RULE1_COUNT != 0 OR T1.RULE2_COUNT != 0 OR T1.RULE3_COUNT != 0)";
               dtFeedback = MySqlHelpers.GetDataTable(f3StrSql);
               //指标背离
               string deviateText = "";
               // With deviations, the city list and count are printed bold without a break, and
               // the sentence is closed by "其他各省不存在指标背离情况。". Otherwise only the single
               // no-deviation sentence is written.
               if (dtFeedback.Rows.Count > 0)
               {
                   foreach (DataRow dr in dtFeedback.Rows)
                   {
                       deviateText = deviateText + dr["CITY_NO"].ToString() + "、";
                   }
                   deviateText = DeleteLastCharacter(deviateText);
                   deviateText = deviateText + dtFeedback.Rows.Count + "省存在指标背离情况，";
                   wordTool.ExportTxtWithoutChangeline(deviateText, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                       ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                       ParagraphLevelFontStyle.FontSize, false);
                   deviateText = "其他各省不存在指标背离情况。";
               }
               else
               {
                   deviateText = "各省不存在指标背离情况。";
               }
               wordTool.ExportTxt(deviateText, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                   ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                   ParagraphLevelFontStyle.FontSize, false);

               #region 生成指标背离表格
               if (dtFeedback.Rows.Count > 0)
               {
                   int row5 = dtFeedback.Rows.Count + 1;
                   int column5 = 2;
                   #region 写入结果
                   string[,] tableDeviateDetail = new string[row5, column5];
                   tableDeviateDetail[0, 0] = "省份";
                   tableDeviateDetail[0, 1] = "指标背离";
                   for (int i = 0; i < dtFeedback.Rows.Count; i++)
                   {
                       tableDeviateDetail[i + 1, 0] = dtFeedback.Rows[i]["CITY_NO"].ToString();
                       string result = "";
                       string condition = "CITY_NO = '" + tableDeviateDetail[i + 1, 0] + "'";
                       // Re-selects the current city from dtFeedback. Its details are formatted
                       // only when exactly one row matches. Otherwise the cell stays empty.
                       DataRow[] rows5_1 = dtFeedback.Select(condition);
                       if (rows5_1.Length == 1)
                       {
                           // Rules 1 to 3 are visited in order through the column names RULE1_ to
                           // RULE3_, and each rule with a nonzero count contributes its detail
                           // text after deviateDetailHandle.
                           for (int k = 0; k < 3; k++)
                           {
                               if (rows5_1[0]["RULE" + (k + 1) + "_COUNT"].ToString() != "0")
                               {
                                   string sciStr = rows5_1[0]["RULE" + (k + 1) + "_DETAIL"].ToString();
                                   sciStr = deviateDetailHandle(sciStr);
                                   result += sciStr;
                               }
                           }
                           result = DeleteLastCharacter(result);
                           result = result + "。";
                           // The last character of the joined details is replaced by "。", and
                           // ASCII commas become full-width commas to match the rest of the text.
                           result = result.Replace(",", "，");
                       }
                       tableDeviateDetail[i + 1, 1] = result;
                   }
                   #endregion
                   #region 文本框内格式
                   wordTool.ExportCountryPartOneTable7(tableDeviateDetail, ParagraphLevelFontStyle.Font, 10.5f, row5, column5);
                   #endregion
               }
               #endregion
               #endregion
               #endregion

               #region 保存第四季反馈信息到表
               //第四季质量短板、质量劣化和指标背离
               string f4Sql = "SELECT T9.CITY_NO FROM (SELECT T1.CITY_NO FROM TB_IN_SCORE T1 JOIN TB_Indicator T2 ON T1.SDIId = T2.Indicatorid " +
                   "WHERE T1.RID = '" + rid + "' AND T1.CITY_NO <> '全网' " +
                   "AND T1.IData REGEXP '^-?[0-9.]+$' AND ((T2.IISPositive = 1 AND T1.IData - T1.SDIStandardScore > 0) " +
                   "OR (T2.IISPositive = 0 " +
                   "AND T1.IData - T1.SDIStandardScore < 0 AND T1.SDIId <> 'B01D01I00200' AND T1.SDIId <> 'B01D01I00300') OR ((T1.SDIId = 'B01D01I00200' OR T1.SDIId = 'B01D01I00300') AND T1.IData - 0 < 0 )) GROUP BY T1.CITY_NO" +
                   " UNION SELECT T5.CITY_NO FROM TB_DIM_SCORE T5 WHERE T5.RID = '" + rid + "' AND T5.CITY_NO <> '全网' " +
                   "AND T5.SDimID <> '0000' AND T5.SCORE100 <> '' AND T5.RANK - " + Convert.ToInt32(qrPart1.DimRanklimit) + " > 0 GROUP BY T5.CITY_NO ) T9 LEFT JOIN " +
                   "(SELECT T6.CITY_NO AS CITY_NO, COUNT(*) AS num FROM TB_IN_SCORE T6 JOIN TB_Indicator T7 ON T6.SDIId = T7.Indicatorid WHERE T6.RID = '" + rid +
                   "' AND T6.CITY_NO <> '全网' AND T6.IData REGEXP '^-?[0-9.]+$' AND ((T7.IISPositive = 1 AND T6.IData - T6.SDIStandardScore > 0) OR (T7.IISPositive = 0 " +
                   "AND T6.IData - T6.SDIStandardScore < 0 AND T6.SDIId <> 'B01D01I00200' AND T6.SDIId <> 'B01D01I00300') OR ((T6.SDIId = 'B01D01I00200' OR T6.SDIId = 'B01D01I00300') AND T6.IData - 0 < 0)) GROUP BY T6.CITY_NO ORDER BY num DESC) T8 ON T8.CITY_NO = T9.CITY_NO " +
                   "UNION SELECT T1.CITY_NO FROM TB_DIM_SCORE T1 JOIN TB_REPORT T2 ON T1.RID = T2.RID LEFT JOIN TB_DIM_SCORE T3 ON T2.LASTRID = T3.RID AND T1.CITY_NO = T3.CITY_NO AND T1.SDimID = T3.SDimID WHERE " +
                   "T1.RID = '" + rid + "' AND T1.SDimID <> '0000' AND T1.CITY_NO <> '全网' AND T1.SCORE100 <> '' AND T1.RANK - T3.RANK - " + Convert.ToInt32(qrPart1.DimRankWorselimit) + " > 0 " +
                   "GROUP BY T1.CITY_NO UNION SELECT T1.CITY_NO FROM DEVIATE_TASK_RESULTEXPORT T1 " +
                   "WHERE T1.TASKID = '" + taskID + "' AND (T1.RULE1_COUNT != 0 OR T1.RULE2_COUNT != 0 OR T1.RULE3_COUNT != 0)";

               // Cities needing feedback are those with a below-baseline indicator, a dimension
               // ranked beyond DimRanklimit, a dimension that fell by more than DimRankWorselimit,
               // or a deviation in this report's task. Unlike the short-board and worsening
               // queries, composite-rank conditions are not part of this union.
               DataTable f4dt = MySqlHelpers.GetDataTable(f4Sql);

               // Existing feedback rows for this qid and rid are deleted first, so a rerun
               // replaces them instead of adding duplicates.
               string deleteF4Sql = "DELETE FROM TB_QREPORT_FeedbackCollect WHERE QId = '" + qid + "' AND RID = '" + rid + "'";
               MySqlHelpers.ExecuteNonQuery(deleteF4Sql);
               int feedbackRow = 2;
               int feedbackColumn = 5;
               #region 表头格式
               // Workbook header shared by every province: a title in row 0 and five column
               // headings in row 1.
               string[,] feedBackExcelHeader = new string[feedbackRow, feedbackColumn];
               feedBackExcelHeader[0, 0] = "4季度各省网络与业务质量评估反馈情况";
               feedBackExcelHeader[1, 0] = "省份";
               feedBackExcelHeader[1, 1] = "问题点";
               feedBackExcelHeader[1, 2] = "问题分类";
               feedBackExcelHeader[1, 3] = "问题分析";
               feedBackExcelHeader[1, 4] = "整改措施";
               #endregion
               foreach (DataRow dr in f4dt.Rows)
               {
                   string cityName = dr["CITY_NO"].ToString();
                   string descStr = "";

                   // The INSERT statement is built piece by piece, and the appended values must
                   // follow the column list. The order is: short-board count and names, worsening
                   // count and names, then deviation count and names.
                   string ff4Sql = "INSERT INTO TB_QREPORT_FeedbackCollect (QId, RID, CITY_NO, ShortboardIndNum, ShortboardIndNames, WorserDimNum, WorserDimNames, DeviateNum, DeviateNames) VALUES('" + qid + "', '" + rid + "', '" + cityName + "',";
                   string conFit = "CITY_NO = '" + cityName + "'";
                   // excelTool holds the workbook currently open, so the catch block can close it.
                   // Each province gets its own file, named from wordOutPath, a fixed prefix and
                   // the city name.
                   excelTool = new QExcelHelper(wordOutPath + "第四季-" + cityName + ".xlsx");
                   excelTool.OpenExcelForFeedback();
                   excelTool.setExcelHeader(feedBackExcelHeader, feedbackRow, feedbackColumn);
                   //质量短板 
                   DataRow[] qualityWeakness = dtIndi.Select(conFit);

                   DataRow[] qualityDep = dtDimI.Select(conFit);
                   // ShortboardIndNum counts failing indicators and weak dimensions together,
                   // matching the names joined into descStr below.
                   ff4Sql = ff4Sql + (qualityWeakness.Length + qualityDep.Length).ToString() + ",";
                   // f4Row is incremented before each write, so data starts on row 3, below the
                   // two header rows. After the loops it holds the last written row, which is
                   // passed to the styling call.
                   int f4Row = 2;
                   if (qualityWeakness.Length > 0)
                   {
                       string zbFieldName = "";
                       foreach (DataRow dr1 in qualityWeakness)
                       {
                           f4Row++;
                           //第四季反馈指标写入表
                           zbFieldName = dr1["Indicatorname_noneunit"].ToString();
                           excelTool.setCellValue(cityName, f4Row, 1);
                           excelTool.setCellValue(zbFieldName, f4Row, 2);
                           excelTool.setCellValue("质量短板", f4Row, 3);

                           descStr = descStr + zbFieldName + "，";
                       }
                   }
                   if (qualityDep.Length > 0)
                   {
                       string dimNameStr = "";
                       foreach (DataRow dr2 in qualityDep)
                       {
                           f4Row++;

                           dimNameStr = dr2["DimName"].ToString();

                           excelTool.setCellValue(cityName, f4Row, 1);
                           excelTool.setCellValue(dimNameStr, f4Row, 2);
                           excelTool.setCellValue("质量短板", f4Row, 3);

                           descStr = descStr + dimNameStr + "，";
                       }
                   }
                   descStr = DeleteLastCharacter(descStr);
                   ff4Sql = ff4Sql + "'" + descStr + "',";
                   //第四季质量劣化
                   DataRow[] qualityDe = dt3.Select(conFit);
                   ff4Sql = ff4Sql + qualityDe.Length + ",";

                   descStr = "";
                   if (qualityDe.Length > 0)
                   {
                       string dimNameStr = "";
                       foreach (DataRow dr3 in qualityDe)
                       {
                           f4Row++;

                           dimNameStr = dr3["DimName"].ToString();

                           excelTool.setCellValue(cityName, f4Row, 1);
                           excelTool.setCellValue(dimNameStr, f4Row, 2);
                           excelTool.setCellValue("质量劣化", f4Row, 3);

                           descStr = descStr + dimNameStr + "，";
                       }

                       descStr = DeleteLastCharacter(descStr);
                   }
                   ff4Sql = ff4Sql + "'" + descStr + "',";
                   //第四季指标背离

                   DataRow[] dr4 = dtFeedback.Select(conFit);

                   descStr = "";
                   // Only rule 1 is taken for the feedback: its count goes into DeviateNum, and
                   // its parsed details become rows and names. A city without a deviation row gets
                   // 0 and an empty name list.
                   if (dr4.Length == 1)
                   {
                       string sciStr = "";
                       int deNum = Convert.ToInt32(dr4[0]["RULE1_COUNT"].ToString());
                       ff4Sql = ff4Sql + "'" + deNum + "',";
                       if (deNum > 0)
                       {
                           string deviateDetail = dr4[0]["RULE1_DETAIL"].ToString();
                           // deviateDetailHandleForFeedback must return at least deNum entries of
                           // two strings each. Each entry becomes one "指标背离" row, with its two
                           // parts joined by a full-width comma.
                           List<string[]> deviateStr = deviateDetailHandleForFeedback(deviateDetail);

                           for (int k = 0; k < deNum; k++)
                           {
                               f4Row++;
                               sciStr = deviateStr[k][0] + "，" + deviateStr[k][1];

                               excelTool.setCellValue(cityName, f4Row, 1);
                               excelTool.setCellValue(sciStr, f4Row, 2);
                               excelTool.setCellValue("指标背离", f4Row, 3);
                               descStr = descStr + sciStr + "；";
                           }
                           descStr = DeleteLastCharacter(descStr);
                       }
                   }
                   else
                   {
                       ff4Sql = ff4Sql + "0" + ",";
                   }

                   // Closes the VALUES list with the deviation names. The statement then runs once
                   // per city, after its workbook rows are filled.
                   ff4Sql = ff4Sql + "'" + descStr + "')";
                   MySqlHelpers.ExecuteNonQuery(ff4Sql);
                   // The style covers header and data up to row f4Row. The workbook is then saved
                   // and closed before the next province opens its own.
                   excelTool.SetExcelStyleForFeedback(f4Row, feedbackColumn);
                   excelTool.SaveAndCloseExcel();
               }

               #endregion

               #region 各个地市分析
               // Chapter two starts on a new page, with one second-level heading per dimension and
               // one numbered third-level heading per indicator from tableIn.
               wordTool.InsertBreakNextPage();
               wordTool.InsertTitle(Constant.BeforeTitleStr[1] + " 中国移动网络及业务质量指标分析", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font,
                FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic,
                FirstLevelFontStyle.FontSize, 1, true);
               // iCount indexes Constant.BeforeSecondStr for dimension headings. i2 numbers the
               // indicators and restarts at 1 for each dimension.
               int iCount = 0;
               int i2 = 1;
               string strTitle9 = "";
               for (int i = 0; i < tableIn.Rows.Count; i++)
               {

                   RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：" + province);
                   StringBuilder sbCotent = new StringBuilder();
                   string changeDesc, lastScore;
                   changeDesc = "";
                   lastScore = "";
                   string s = tableIn.Rows[i]["iISPositive"].ToString();
                   string r = tableIn.Rows[i]["isRatio"].ToString();

                   // Relies on tableIn's ordering: a dimension whose rows are not contiguous would
                   // get a second heading.
                   if (strTitle9 != tableIn.Rows[i]["dimName"].ToString())
                   {
                       wordTool.InsertTitle(Constant.BeforeSecondStr[iCount] + tableIn.Rows[i]["dimName"].ToString(), SecondLevelFontStyle.Color, SecondLevelFontStyle.Font,
                SecondLevelFontStyle.Underline, SecondLevelFontStyle.Delline, SecondLevelFontStyle.Font_Bold, SecondLevelFontStyle.Font_italic,
                SecondLevelFontStyle.FontSize, 2, false);
                       strTitle9 = tableIn.Rows[i]["dimName"].ToString();
                       iCount++;
                       i2 = 1;
                   }
                   wordTool.InsertTitle(i2 + ". " + tableIn.Rows[i]["sdiName"].ToString(), ThirdLevelFontStyle.Color, ThirdLevelFontStyle.Font,
                ThirdLevelFontStyle.Underline, ThirdLevelFontStyle.Delline, ThirdLevelFontStyle.Font_Bold, ThirdLevelFontStyle.Font_italic,
                ThirdLevelFontStyle.FontSize, 3, false);
                   i2++;
                   int iWhere = 0;
                   string strIScene = tableIn.Rows[i]["sdiId"].ToString().ToUpper();

                   bool boolSdiId = false;
                   string sqlFirNo = "";
                   string strSqlFirNo = "";
                   string strSqlSecNo = "";
                   string firArea = "";
                   DataTable dtArea = null;
                   // Indicator B01D08I00300 is described by how many provinces reach
                   // standarD_SCORE instead of by averages. boolSdiId also skips the best/worst,
                   // threshold and summary block below.
                   if (strIScene == "B01D08I00300")
                   {
                       boolSdiId = true;
                   }
                   if (tableIn.Rows[i]["iF_CHN_LASTAVG"].ToString() == "1" && tableIn.Rows[i]["lasT_SCORE"].ToString() != "")
                   {
                       if (boolSdiId == true)
                       {
                           // Previous-quarter counts use lastRid. A province reaches the standard
                           // when IData - standarD_SCORE >= 0, and those below it are listed by
                           // name after "未达标省份".
                           strSqlFirNo = "SELECT CITY_NO FROM TB_IN_SCORE WHERE SDIId = 'B01D08I00300' AND RID='" + lastRid + "' AND CITY_NO<>'" + "全网" + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - " + tableIn.Rows[i]["standarD_SCORE"].ToString() + " <0 GROUP BY CITY_NO";
                           strSqlSecNo = "SELECT COUNT(*) as num FROM TB_IN_SCORE WHERE SDIId = 'B01D08I00300' AND RID='" + lastRid + "' AND CITY_NO<>'" + "全网" + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - " + tableIn.Rows[i]["standarD_SCORE"].ToString() + " >=0";
                           firArea = "";
                           sqlFirNo = DBHelper.MySqlHelpers.GetDataTable(strSqlSecNo).Rows[0]["num"].ToString();
                           dtArea = DBHelper.MySqlHelpers.GetDataTable(strSqlFirNo);
                           if (dtArea.Rows.Count != 0)
                           {
                               firArea = "，未达标省份：";
                               foreach (DataRow item in dtArea.Rows)
                               {
                                   firArea = firArea + item["CITY_NO"].ToString() + "、";
                               }
                               firArea = DeleteLastCharacter(firArea);
                           }
                           sbCotent.Append("◆上季情况\n").Append("达标省份" + sqlFirNo + "省" + firArea).Append("。\n");
                       }
                       else
                       {
                           sbCotent.Append("◆上季情况全网均值").Append(HandleDecimal(tableIn.Rows[i]["lasT_SCORE"].ToString())).Append("。\n");
                       }
                   }
                   if (tableIn.Rows[i]["iF_CHN_AVG"].ToString() == "1" && tableIn.Rows[i]["iData"].ToString() != "")
                   {
                       if (boolSdiId == true)
                       {
                           firArea = "";
                           strSqlFirNo = "SELECT CITY_NO FROM TB_IN_SCORE WHERE SDIId = 'B01D08I00300' AND RID='" + rid + "' AND CITY_NO<>'" + "全网" + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - " + tableIn.Rows[i]["standarD_SCORE"].ToString() + " <0 GROUP BY CITY_NO";
                           strSqlSecNo = "SELECT COUNT(*) as num FROM TB_IN_SCORE WHERE SDIId = 'B01D08I00300' AND RID='" + rid + "' AND CITY_NO<>'" + "全网" + "' AND IData REGEXP '^-?[0-9.]+$' AND IData - " + tableIn.Rows[i]["standarD_SCORE"].ToString() + " >=0";
                           sqlFirNo = DBHelper.MySqlHelpers.GetDataTable(strSqlSecNo).Rows[0]["num"].ToString();
                           dtArea = DBHelper.MySqlHelpers.GetDataTable(strSqlFirNo);
                           if (dtArea.Rows.Count != 0)
                           {
                               firArea = "，未达标省份：";
                               foreach (DataRow item in dtArea.Rows)
                               {
                                   firArea = firArea + item["CITY_NO"].ToString() + "、";
                               }
                               firArea = DeleteLastCharacter(firArea);
                           }
                           // Same count for the current report, followed by a fixed remark line
                           // appended after the current-quarter figures.
                           sbCotent.Append("◆本季情况\n").Append("达标省份" + sqlFirNo + "省" + firArea).Append("。\n").Append("备注：调度准确率超过挑战值（85%）的省份，统一填写为85%，避免盲目比高。");
                       }
                       else
                       {
                           sbCotent.Append("◆本季情况全网均值").Append(HandleDecimal(tableIn.Rows[i]["iData"].ToString())).Append("。\n");
                       }
                   }
                   // For B01D01I00200 and B01D01I00300, cities with a negative value are listed in
                   // descending value order. The trailing "、" is then swapped for "。".
                   if (strIScene == "B01D01I00200" || strIScene == "B01D01I00300")
                   {
                       string strBadCity200 = "SELECT CITY_NO, IData FROM TB_IN_SCORE WHERE SDIId = '" + strIScene + "' AND IData < 0 AND RID='" + tableIn.Rows[i]["rid"].ToString() + "' AND CITY_NO <> '全网" + "' ORDER BY IData DESC";
                       DataTable dtBadCity200 = MySqlHelpers.GetDataTable(strBadCity200);
                       if (dtBadCity200.Rows.Count > 0)
                       {
                           sbCotent.Append("劣于竞对省份：");
                           foreach (DataRow dr in dtBadCity200.Rows)
                           {
                               sbCotent.Append(dr["CITY_NO"].ToString() + "（" + HandleDecimal(dr["IData"].ToString()) + "）、");
                           }
                           sbCotent.Remove(sbCotent.Length - 1, 1).Append("。");
                       }
                       // iWhere is nonzero when such cities exist. It then suppresses the
                       // best-five, worst-five and threshold text for these two indicators.
                       iWhere = dtBadCity200.Rows.Count;
                   }
                   if (!boolSdiId)
                   {
                       //取5个省份
                       string strWhere = " WHERE IData REGEXP '^-?[0-9.]+$' AND IData IS NOT NULL AND RID = '" + tableIn.Rows[i]["rid"].ToString()
                            + "'  AND SDIId = '" + tableIn.Rows[i]["sdiId"].ToString() + "' AND CITY_NO<>'" + "全网" + "' ORDER BY RANK ASC LIMIT 5 ";
                       // The five best-ranked numeric entries. doub keeps the value of the last of
                       // them, so worst-five entries with the same value can be left out below.
                       DataTable dt_9City5 = bs.GetDataTableToIDWhere("Select_Five", strWhere);
                       double doub = 0;
                       if (dt_9City5.Rows.Count != 0)
                       {
                           // doub stays 0 when no rows came back.
                           doub = Convert.ToDouble(dt_9City5.Rows[dt_9City5.Rows.Count - 1]["IData"].ToString());
                       }

                       if (tableIn.Rows[i]["iF_CHN_BEST5"].ToString() == "1" && iWhere == 0)
                       {
                           sbCotent.Append("最优5省：");
                           for (int k = 0; k < 5; k++)
                           {
                               if (k != 0)
                               {
                                   sbCotent.Append("、");
                               }
                               sbCotent.Append(dt_9City5.Rows[k]["CITY_NO"].ToString()).Append("(").Append(HandleDecimal(dt_9City5.Rows[k]["IData"].ToString())).Append(")");
                           }
                       }
                       // The worst-five text is appended only when iF_CHN_WORST5 is "1" and no
                       // negative-value list was written. Like the best-five loop, it reads five
                       // rows, so at least five numeric entries must exist.
                       if (tableIn.Rows[i]["iF_CHN_WORST5"].ToString() == "1" && iWhere == 0)
                       {
                           strWhere = " WHERE IData REGEXP '^-?[0-9.]+$' AND IData IS NOT NULL AND RID = '" + tableIn.Rows[i]["rid"].ToString()
                              + "'  AND SDIId = '" + tableIn.Rows[i]["sdiId"].ToString() + "' AND CITY_NO<>'" + "全网" + "' ORDER BY RANK DESC LIMIT 5 ";
                           DataTable dt_9Worst = bs.GetDataTableToIDWhere("Select_Five", strWhere);
                           string strTemp = "";
                           int ff = 0;
                           for (int k = 0; k < 5; k++)
                           {
                               // An entry equal to the fifth-best value is skipped, so a city is
                               // not named both best and worst. Example: fifth-best 99.0 and worst
                               // values 95, 96, 99.0, 97, 98 give "最差4省". ff counts the cities
                               // actually listed.
                               if (doub != Convert.ToDouble(dt_9Worst.Rows[k]["IData"].ToString()))
                               {
                                   if (k != 0)
                                   {
                                       strTemp += "、";
                                   }
                                   strTemp += dt_9Worst.Rows[k]["CITY_NO"].ToString() + "(" + HandleDecimal(dt_9Worst.Rows[k]["IData"].ToString()) + ")";
                                   ff++;
                               }
                           }
                           sbCotent.Append(",最差" + ff + "省：").Append(strTemp + "。");
                           sbCotent.Append("\n");
                       }

                        // Threshold text is written only when iF_STANDARDCHALLANGE is "1". For the
                        // two special indicators it is written only when no city had a negative
                        // value.
                        if (tableIn.Rows[i]["iF_STANDARDCHALLANGE"].ToString() == "1")
                        {
                            if (strIScene == "B01D01I00200" || strIScene == "B01D01I00300")
                            {
                                if (iWhere == 0)
                                {
                                    // Both thresholds are printed as 0, and the number beyond the
                                    // challenge value is the count of cities with IData above 0.
                                    string strNum = "SELECT COUNT(*) FROM TB_IN_SCORE WHERE SDIId = '" + strIScene + "' AND IData > 0 AND RID='" + tableIn.Rows[i]["rid"].ToString() + "' AND CITY_NO <> '全网'";
                                    sbCotent.Append("基准值" + "0" + "，挑战值" + "0" + "，超过挑战值" + MySqlHelpers.ExecuteScalar(strNum).ToString() + "个省。");
                                }
                            }
                            else
                            {
                                sbCotent.Append("基准值").Append(HandleDecimal(((System.Data.DataTable) tableIn).Rows[i]
                                    ["sdiStandardScore"].ToString()));
                                if (s == "0")
                                {
                                    // Reads the counts stored in dic by the table-two loop: index
                                    // 0 is below the baseline, 1 is beyond the challenge, 2 is in
                                    // between. Zero counts are omitted, and the wording flips with
                                    // s to "超过基准值" and "低于挑战值".
                                    if (dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][0] != "0")
                                    {
                                        sbCotent.Append("，未达到基准值")
                                            .Append(dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][0])
                                            .Append("个省");
                                    }
                                }
                                else
                                {
                                    if (dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][0] != "0")
                                    {
                                        sbCotent.Append("，超过基准值")
                                            .Append(dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][0])
                                            .Append("个省");
                                    }
                                }
                                sbCotent.Append("，挑战值").Append(HandleDecimal(((System.Data.DataTable) tableIn).Rows[i]
                                    ["sdiChallengeScore"].ToString()));
                                if (s == "0")
                                {
                                    if (dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][1] != "0")
                                    {
                                        sbCotent.Append("，超过挑战值")
                                            .Append(dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][1])
                                            .Append("个省");
                                    }
                                }
                                else
                                {
                                    if (dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][1] != "0")
                                    {
                                        sbCotent.Append("，低于挑战值")
                                            .Append(dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][1])
                                            .Append("个省");
                                    }
                                }
                                if (dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][2] != "0")
                                {
                                    sbCotent.Append("，处于基准值与挑战值之间")
                                        .Append(dic[((System.Data.DataTable) tableIn).Rows[i]["sdiId"].ToString()][2])
                                        .Append("个省");
                                }
                                sbCotent.Append("。");
                            }
                        }
                       // iLev is always 1 here and is passed through to CHANGE_DIS.
                       int iLev = 1;
                       if (tableIn.Rows[i]["iF_CHN_CHANGE"].ToString() == "1"
                           && tableIn.Rows[i]["iData"].ToString() != string.Empty
                           && tableIn.Rows[i]["lasT_SCORE"].ToString() != string.Empty)
                       {
                           sbCotent.Append("\n").Append("◆小结\n");
                           double iIData = Convert.ToDouble(tableIn.Rows[i]["iData"].ToString());
                           double iLast = Convert.ToDouble(tableIn.Rows[i]["lasT_SCORE"].ToString());
                           string strSdiName = tableIn.Rows[i]["sdiName"].ToString();
                           string strInsId = tableIn.Rows[i]["sdiId"].ToString();
                           double iPre_Last = 0;
                           // Only the indicator held in specialSDIId reads the quarter before
                           // last. Its description compares the latest change with the previous
                           // change instead of comparing the two values directly.
                           if (strInsId == specialSDIId && tableIn.Rows[i]["prE_LAST_SCORE"].ToString() != string.Empty)
                           {
                               iPre_Last = Convert.ToDouble(tableIn.Rows[i]["prE_LAST_SCORE"].ToString());
                           }
                           string iChange_Limit = tableIn.Rows[i]["changE_LIMIT"].ToString();
                           double iIData1 = 0;
                           double iPreLastScore = 0;
                           double iData = 0;
                           double iLastScore = 0;
                           // Each difference and value is rounded through HandleDecimal and parsed
                           // back, so CHANGE_DIS sees the same figures the text displays. Example:
                           // 98.456 - 98.2 is passed as its formatted rounding.
                           iIData1 = (iIData - iLast);
                           iIData1 = Convert.ToDouble(HandleDecimal(iIData1.ToString()));

                           iPreLastScore = (iLast - iPre_Last);
                           iPreLastScore = Convert.ToDouble(HandleDecimal(iPreLastScore.ToString()));

                           iData = Convert.ToDouble(HandleDecimal(iIData.ToString()));
                           iLastScore = Convert.ToDouble(HandleDecimal(iLast.ToString()));

                           if (strInsId == specialSDIId)
                           {
                               if (tableIn.Rows[i]["prE_LAST_SCORE"].ToString() != string.Empty)
                               {
                                   changeDesc = CHANGE_DIS(strSdiName, iChange_Limit, iIData1, iPreLastScore, s, iLev);
                               }
                           }
                           else
                           {
                               changeDesc = CHANGE_DIS(strSdiName, iChange_Limit, iData, iLastScore, s, iLev);
                           }
                           // The change magnitude comes from changE_DIS as set in the table-two
                           // loop, with the minus sign removed. The Select(...)[0] lookup requires
                           // the sdiId to exist in tableSend.
                           string strRatio = tableSend.Select("sdiId = '" + strInsId + "'")[0]["changE_DIS"].ToString().Replace("-", "");
                           sbCotent.Append("相比上季").Append(changeDesc + "，幅度" + strRatio + "。");
                           string str08 = "";
                           // An empty changE_LIMIT falls back to "0.01" before being passed to
                           // SP_CHANGE.
                           if (tableIn.Rows[i]["changE_LIMIT"].ToString() == string.Empty)
                           {
                               str08 = "0.01";
                           }
                           else
                           {
                               str08 = tableIn.Rows[i]["changE_LIMIT"].ToString();
                           }
                           // SP_CHANGE returns three counts for this indicator and limit: index 0
                           // is read as improved, 1 as worsened and 2 as unchanged. The unchanged
                           // count is written first.
                           string[] strChangeCount = bs.GetOutRunProcedure("SP_CHANGE", tableIn.Rows[i]["rid"].ToString(),
                               tableIn.Rows[i]["sdiId"].ToString(), str08);

                           // Zero counts are skipped, and each written count ends in "，", which
                           // the final Remove turns into "。". If all three are zero, the "。" of
                           // the preceding sentence is removed and written back.
                           if (strChangeCount[2] != "0")
                           {
                               sbCotent.Append(strChangeCount[2].ToString()).Append("个省与上季持平，");
                           }
                           if (strChangeCount[0] != "0")
                           {
                               sbCotent.Append(strChangeCount[0].ToString()).Append("个省相比上季改善，");
                           }
                           if (strChangeCount[1] != "0")
                           {
                               sbCotent.Append(strChangeCount[1].ToString()).Append("个省相比上季劣化，");
                           }
                           sbCotent.Remove(sbCotent.Length - 1, 1).Append("。");
                       }
                   }
                   wordTool.ExportTxt(sbCotent.ToString(), ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                ParagraphLevelFontStyle.FontSize, false);
               }
               #endregion

               #region 附录
               RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：附录 开始");
               wordTool.InsertTitle("附录", FirstLevelFontStyle.Color, FirstLevelFontStyle.Font,
                FirstLevelFontStyle.Underline, FirstLevelFontStyle.Delline, FirstLevelFontStyle.Font_Bold, FirstLevelFontStyle.Font_italic,
                FirstLevelFontStyle.FontSize, 1, false);

               string strAt1 = province + "本季度与上季度各维度参评指标情况如下：";
               wordTool.ExportTxt(strAt1, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                   ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                   ParagraphLevelFontStyle.FontSize, false);

               // Appendix table with one header row and one row per tableSend indicator.
               int rowTemp3 = tableSend.Rows.Count + 1;
               int columnTemp3 = 8;
               #region 存储数据
               string[,] tableTemp3 = new string[rowTemp3, columnTemp3];
               tableTemp3[0, 0] = "";
               tableTemp3[0, 1] = "指标名称";
               tableTemp3[0, 2] = "数据时间";
               tableTemp3[0, 3] = "本季";
               tableTemp3[0, 4] = "最优";
               tableTemp3[0, 5] = "最差";
               tableTemp3[0, 6] = "上季";
               tableTemp3[0, 7] = "变化";
               for (int i = 0; i < tableSend.Rows.Count; i++)
               {
                   // For B01D08I00300 with a standard value, the current and previous cells hold
                   // province counts and not-reached lists instead of values. Best, worst and
                   // change cells stay empty.
                   if (tableSend.Rows[i]["SDIId"].ToString().ToUpper() == "B01D08I00300"
                       && tableSend.Rows[i]["standarD_SCORE"].ToString() != "")
                   {
                       // Counts provinces with IData - standarD_SCORE >= 0 in the current report,
                       // excluding rows whose RANK is 100. The previous-quarter count below uses
                       // lasT_RID with the same rule.
                       string strFira = "SELECT  COUNT(CITY_NO)  FROM TB_IN_SCORE WHERE  RANK != 100 AND IData REGEXP '^-?[0-9.]+$' AND RID = '"
                                + tableSend.Rows[i]["rid"].ToString()
                                + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "'  AND IData - " + tableSend.Rows[i]["standarD_SCORE"].ToString() + ">= 0";
                       string strFirNo = MySqlHelpers.ExecuteScalar(strFira).ToString();
                       string strSecd = " AND RID = '"
                                + tableSend.Rows[i]["rid"].ToString()
                                + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "'  AND IData -" + tableSend.Rows[i]["standarD_SCORE"].ToString() + " < 0";
                       string strSecdLast = " AND RID = '"
                                + tableSend.Rows[i]["lasT_RID"].ToString()
                                + "'  AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "'  AND IData -" + tableSend.Rows[i]["standarD_SCORE"].ToString() + "< 0";
                       DataTable dtFir = bs.GetDataTableToIDWhere("Select_noreach", strSecd);
                       DataTable dtFirNo = bs.GetDataTableToIDWhere("Select_noreach", strSecdLast);
                       string firArea = "达标省份" + strFirNo + "省";
                       if (dtFir.Rows.Count != 0)
                       {
                           firArea += "未达标省份：";
                           for (int m = 0; m < dtFir.Rows.Count; m++)
                           {
                               if (m != 0)
                               {
                                   firArea += "、";
                               }
                               firArea += dtFir.Rows[m]["CITY_NO"].ToString();
                           }
                       }

                       string strFirLast = "SELECT  COUNT(CITY_NO)  FROM TB_IN_SCORE WHERE  RANK != 100 AND IData REGEXP '^-?[0-9.]+$' AND RID = '"
                                + tableSend.Rows[i]["lasT_RID"].ToString()
                                + "' AND SDIId = '" + tableSend.Rows[i]["sdiId"].ToString() + "'  AND IData - " + tableSend.Rows[i]["standarD_SCORE"].ToString() + ">=0";
                       string strFirNoLast = MySqlHelpers.ExecuteScalar(strFirLast).ToString();
                       string lastArea = "达标省份" + strFirNoLast + "省";
                       if (dtFirNo.Rows.Count != 0)
                       {
                           lastArea += "未达标省份：";
                           for (int m = 0; m < dtFirNo.Rows.Count; m++)
                           {
                               if (m != 0)
                               {
                                   lastArea += "、";
                               }
                               lastArea += dtFirNo.Rows[m]["CITY_NO"].ToString();
                           }
                       }

                       tableTemp3[i + 1, 0] = tableSend.Rows[i]["DimName"].ToString();
                       tableTemp3[i + 1, 1] = tableSend.Rows[i]["SDIName"].ToString();
                       tableTemp3[i + 1, 2] = tableSend.Rows[i]["NOP_NUMBER"].ToString();
                       tableTemp3[i + 1, 3] = firArea;
                       tableTemp3[i + 1, 4] = "";
                       tableTemp3[i + 1, 5] = "";
                       tableTemp3[i + 1, 6] = lastArea;
                       tableTemp3[i + 1, 7] = "";
                   }
                   else
                   {
                       tableTemp3[i + 1, 0] = tableSend.Rows[i]["DimName"].ToString();
                       tableTemp3[i + 1, 1] = tableSend.Rows[i]["SDIName"].ToString();
                       tableTemp3[i + 1, 2] = tableSend.Rows[i]["NOP_NUMBER"].ToString();
                       tableTemp3[i + 1, 3] = HandleDecimal(tableSend.Rows[i]["iData"].ToString());
                       tableTemp3[i + 1, 4] = HandleDecimal(tableSend.Rows[i]["besT_SCORE"].ToString());
                       tableTemp3[i + 1, 5] = HandleDecimal(tableSend.Rows[i]["worsT_SCORE"].ToString());
                       tableTemp3[i + 1, 6] = HandleDecimal(tableSend.Rows[i]["lasT_SCORE"].ToString());
                       // B01D07I00100 gets no change text, consistent with table two, where its
                       // change cell is also left empty.
                       if (tableSend.Rows[i]["SDIId"].ToString().ToUpper() == "B01D07I00100")
                       {
                           tableTemp3[i + 1, 7] = "";
                       }
                       else
                       {
                           tableTemp3[i + 1, 7] = tableSend.Rows[i]["changE_DIS"].ToString();
                       }
                   }

               }

               #endregion
               #region 表格格式
               wordTool.ExportappendixTable3(tableTemp3, ParagraphLevelFontStyle.Font, 10.5f, rowTemp3, columnTemp3);
               #endregion
               RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：附录 结束");
               RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：附录后表格 开始");

               strAt1 = "质量评估指标定义";
               wordTool.ExportTxt(strAt1, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                   ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                   ParagraphLevelFontStyle.FontSize, false);


               int rowTemp4 = tableSend.Rows.Count;
               int columnTemp4 = 5;
               #region 存储数据
               // Definitions table with a header row plus one row per indicator, which is why
               // rowTemp4 + 1 is passed on to ExportLastTable.
               string[,] tableTemp4 = new string[rowTemp4 + 1, columnTemp4];
               tableTemp4[0, 0] = "维度";
               tableTemp4[0, 1] = "场景/业务";
               tableTemp4[0, 2] = "指标(含单位)";
               tableTemp4[0, 3] = "指标定义";
               tableTemp4[0, 4] = "数据来源";
               for (int i = 0; i < rowTemp4; i++)
               {
                   tableTemp4[i + 1, 0] = tableSend.Rows[i]["DimName"].ToString();
                   tableTemp4[i + 1, 1] = tableSend.Rows[i]["IScene"].ToString();
                   tableTemp4[i + 1, 2] = tableSend.Rows[i]["SDIName"].ToString();
                   tableTemp4[i + 1, 3] = tableSend.Rows[i]["Indicator_definition"].ToString();
                   tableTemp4[i + 1, 4] = tableSend.Rows[i]["dataOrigin"].ToString();
               }

               #endregion
               #region 表格格式
               wordTool.ExportLastTable(tableTemp4, ParagraphLevelFontStyle.Font, 10.5f, rowTemp4 + 1, columnTemp4);
               #endregion
               RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：附录后表格 结束");


               // Dimensions for the radar chart, ordered by DimOrder as text because dtDim's
               // columns are strings.
               DataRow[] rowsTemp = dtDim.Select("", "DimOrder ASC");

               //全国的雷达图
               excelTool = new QExcelHelper(radarPath, rowsTemp.Length);
               // The radar workbook is opened once. excelTool then also builds the country column
               // chart and the field chart before CloseExcel is called.
               excelTool.OpenRadarExcel();
               wordTool.insertXlChart(excelTool.RadarPicCountry(rowsTemp), "Radar_country");

               // Composite scores of every city except 全网, sorted numerically through SCORE100-0,
               // for the chart at the pillar_country bookmark.
               string strTestCountryDim = "SELECT CITY_NO, SCORE100 FROM TB_DIM_SCORE WHERE RID = '" + rid + "' AND CITY_NO <> '" + "全网" + "' AND SDimID = '0000' AND SCORE100 <> '' ORDER BY SCORE100-0 DESC";
               DataTable dtCountryDim = MySqlHelpers.GetDataTable(strTestCountryDim);
               DataRow[] rowsCountryDim = dtCountryDim.Select();
               wordTool.insertXlChart(excelTool.getChart_ForCountry(rowsCountryDim, "qualityAnalysis", "图表 1"), "pillar_country");

               // The CASE maps DimField values 1 to 4 to field names. Scores are averaged per
               // dimension over all cities except 全网.
               string strSelectTable8 = "SELECT CASE T2.DimField WHEN 1 THEN '个人业务' WHEN 2 THEN '家庭业务' WHEN 3 THEN '集团业务' WHEN 4 THEN '基础网络' END AS DimFieldName, " +
                   "\tT1.DimName, AVG(T1.SCORE100) AS SCORE100 FROM TB_DIM_SCORE T1 LEFT JOIN TB_Dimension T2 ON T1.SDimID = T2.DimID WHERE T1.RID = '" + rid + "' AND T1.SDimID <> '0000' " +
                   "AND T1.CITY_NO <> '" + "全网" + "' AND T1.SCORE100 <> '' GROUP BY T1.DimName ORDER BY T2.DimField";
               DataTable dtDataDimName = MySqlHelpers.GetDataTable(strSelectTable8);
               // MakeFourFieldPillar combines the per-dimension averages with the overall average
               // avgScore. rowsdt6 keeps every row in descending order, and rowsdt7 drops the
               // "综合指数" row.
               DataTable dt6 = MakeFourFieldPillar(dtDataDimName.Select(), avgScore);
               DataRow[] rowsdt6 = dt6.Select("", "data2 DESC");

               // The description text placed at pillar_fourFieldDes is built from the dimension
               // rows only. The chart title receives their count converted by NumericToChinese.
               DataRow[] rowsdt7 = dt6.Select("data1<>'综合指数'", "data2 DESC");
               string strSixDim = GetfourFieldScoreDes(rowsdt7, province);
               wordTool.insertTxt(strSixDim, "pillar_fourFieldDes");
               System.Threading.Thread.Sleep(5000);
               wordTool.insertXlChart(excelTool.getChart_ForAuto(rowsdt6, "柱状图", NumericToChinese(rowsdt7.Length)), "pillar_fourField");

               // Excel is closed only after all three charts are inserted, because each one comes
               // from the same open excelTool.
               excelTool.CloseExcel();

               // Page numbers are added before the table of contents. AddContent runs on page 2,
               // the empty page left after the cover, and the first table of contents is then
               // updated (Word collections are 1-based) and restyled before saving.
               wordTool.InsertPageNumber();
               wordTool.GoToPage(2);
               //修正目录
               wordTool.AddContent();
               wordTool.ParagraphFormat();
               wordTool.myWordDoc.TablesOfContents[1].Update();
               //修改目录样式 二级标题
               wordTool.formatContent();
               //保存word和关闭Word对象
               wordTool.SaveAndClose();
               RALRAVIA.Utils.FileLog.WriteLog("QuarterReport wjTest：结束");
               #endregion
           }
           catch (Exception ex)
           {
               RALRAVIA.Utils.FileLog.WriteLog("Exception：" + province + ex.Message.ToString());

               // The document is closed without saving only when WordHelper actually created one.
               if (wordTool != null && wordTool.myWordDoc != null)
               {
                   wordTool.CloseWithoutSave();
               }
               if (excelTool != null)
               {
                   excelTool.CloseExcel();
               }
               // A single-report run rethrows to the caller. In batch mode (isAll) the error is
               // appended to a text file named by the current day in yyyyMMdd form, so the
               // remaining reports can still be generated.
               if (!isAll)
               {
                   throw ex;
               }
               else
               {
                   // The error file is placed in wordOutPath, and its line records the province
                   // argument with the exception message.
                   string ErrorTXT = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                   string ErrorTXTNew = province + "生成失败, 发生异常：" + ex.Message.ToString();

                   writeToTxt(ErrorTXTNew, ErrorTXT);
               }
           }

       }
       #endregion
    }
}
