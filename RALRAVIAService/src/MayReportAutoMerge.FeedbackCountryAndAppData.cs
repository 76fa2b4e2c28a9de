/*
 * Turns report query results and template workbooks into three outputs: a feedback spreadsheet
 * with one summary row in the database, a national Word document with charts, and report
 * application tables. Every statement comes from a named entry through BaseService.getSQL and runs
 * through RunSQL or GetResult. The row builders join "(...)," tuples, drop the final comma and
 * pass the text as one argument to an Insert_ statement. Each step runs its Delete_ statement for
 * the report id before inserting. The shared fields excelTool, wordTool paths and excelNPOITool
 * are set again by each step, and AppDataMake's finally closes whichever NPOI workbook is left.
 */
using RALRAVIA.DataAccess;
using RALRAVIA.Model;
using RALRAVIA.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using static RALRAVIA.Service.WordOutputUtil;

namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        #region 反馈及整改报告

        /// <summary>
        /// Writes one worksheet row per problem point from the five lists, in a fixed order, and
        /// builds one database record that gives each category's count and joined names. With list
        /// sizes 2, 0, 1, 0, 0 the rows go to 3, 4 and 5, and the styling call gets i = 5. If every
        /// list is empty, it gets i = 2 (the header) and the record holds five zero counts with
        /// empty name strings.
        /// </summary>
        private void GenerateFeedbackExcel(List<string> lTotalLessInd, List<string> lDimRankOverLimt
            , List<string> lBusiRankOverLimt, List<string> lDimRankDown, List<string> lBusiRankDown
            , string province, string filename
            , string qid, string rid, string city_no)
        {
            BaseService bs = new BaseService();
            string strInsertSQL = "";
            // The delete is keyed on the same qid, rid and city_no that open the tuple built
            // below, so the insert at the end goes in after it.
            bs.RunSQL(bs.getSQL("Delete_FeedbackCollect", new object[] { qid, rid, city_no }));

            // strInsertSQL becomes a single value tuple of three keys followed by five count and
            // name pairs. For example, lTotalLessInd = ["A","B"] adds 2,'A，B', to it. The last
            // block closes it with ")" instead of a comma.
            strInsertSQL += "('" + EscapeSqlValue(qid) + "','" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(city_no) + "',";
            //表头数组
            int headRow = 2;
            int headCol = 5;
            string[,] headArray = new string[headRow, headCol];
            headArray[0, 0] = "第" + quarter + "期各省网络与业务质量评估反馈情况";
            headArray[1, 0] = "省份";
            headArray[1, 1] = "问题点";
            headArray[1, 2] = "问题分类";
            headArray[1, 3] = "问题分析";
            headArray[1, 4] = "整改措施";

            string strProDesc = "";
            //建立excelHelper对象
            excelTool = new QExcelHelper(excelTempPath + filename);
            excelTool.OpenExcelForFeedback();
            excelTool.setExcelHeader(headArray, headRow, headCol);

            //表身
            /////////////////////////////////////////////////////////////////////////////
            //第一块：质量短板指标
            strInsertSQL += lTotalLessInd.Count + ",";
            // i holds the last row written. It is raised before each write, so the first data row
            // is headRow + 1 = 3 and the value left at the end is the final row.
            int i = headRow;
            if (lTotalLessInd.Count > 0)
            {
                foreach (string strProName in lTotalLessInd)
                {
                    i++;
                    excelTool.setCellValue(province, i, 1);
                    excelTool.setCellValue(strProName, i, 2);
                    excelTool.setCellValue("质量短板指标", i, 3);

                    // Names are joined with a full-width comma. DeleteLastCharacter trims the
                    // trailing one and runs only when the list had items, so it never sees an
                    // empty string here.
                    strProDesc += strProName + "，";
                }

                strProDesc = WordOutputUtil.DeleteLastCharacter(strProDesc);
            }
            strInsertSQL += "'" + EscapeSqlValue(strProDesc) + "',";
            // Reset so the next block's name list holds only its own category.
            strProDesc = "";

            /////////////////////////////////////////////////////////////////////////////
            //第二块：质量短板维度
            strInsertSQL += lDimRankOverLimt.Count + ",";
            if (lDimRankOverLimt.Count > 0)
            {
                foreach (string strProName in lDimRankOverLimt)
                {
                    i++;
                    excelTool.setCellValue(province, i, 1);
                    excelTool.setCellValue(strProName, i, 2);
                    excelTool.setCellValue("质量短板维度", i, 3);

                    strProDesc += strProName + "，";
                }

                strProDesc = WordOutputUtil.DeleteLastCharacter(strProDesc);
            }
            strInsertSQL += "'" + EscapeSqlValue(strProDesc) + "',";
            strProDesc = "";

            /////////////////////////////////////////////////////////////////////////////
            //第三块：质量短板业务
            strInsertSQL += lBusiRankOverLimt.Count + ",";
            if (lBusiRankOverLimt.Count > 0)
            {
                foreach (string strProName in lBusiRankOverLimt)
                {
                    i++;
                    excelTool.setCellValue(province, i, 1);
                    excelTool.setCellValue(strProName, i, 2);
                    excelTool.setCellValue("质量短板业务", i, 3);

                    strProDesc += strProName + "，";
                }

                strProDesc = WordOutputUtil.DeleteLastCharacter(strProDesc);
            }
            strInsertSQL += "'" + EscapeSqlValue(strProDesc) + "',";
            strProDesc = "";

            /////////////////////////////////////////////////////////////////////////////
            //第四块：质量劣化维度
            strInsertSQL += lDimRankDown.Count + ",";
            if (lDimRankDown.Count > 0)
            {
                foreach (string strProName in lDimRankDown)
                {
                    i++;
                    excelTool.setCellValue(province, i, 1);
                    excelTool.setCellValue(strProName, i, 2);
                    excelTool.setCellValue("质量劣化维度", i, 3);

                    strProDesc += strProName + "，";
                }

                strProDesc = WordOutputUtil.DeleteLastCharacter(strProDesc);
            }
            strInsertSQL += "'" + EscapeSqlValue(strProDesc) + "',";
            strProDesc = "";

            /////////////////////////////////////////////////////////////////////////////
            //第五块：质量劣化业务
            strInsertSQL += lBusiRankDown.Count + ",";
            if (lBusiRankDown.Count > 0)
            {
                foreach (string strProName in lBusiRankDown)
                {
                    i++;
                    excelTool.setCellValue(province, i, 1);
                    excelTool.setCellValue(strProName, i, 2);
                    excelTool.setCellValue("质量劣化业务", i, 3);

                    strProDesc += strProName + "，";
                }

                strProDesc = WordOutputUtil.DeleteLastCharacter(strProDesc);
            }
            // The fifth pair closes the tuple; changing the number of blocks means moving this
            // closing parenthesis.
            strInsertSQL += "'" + EscapeSqlValue(strProDesc) + "')";

            // The whole tuple text, with its parentheses, is the only argument to the insert
            // statement.
            bs.RunSQL(bs.getSQL("Insert_FeedbackCollect", new object[] { strInsertSQL }));

            //设置Excel格式
            excelTool.SetExcelStyleForFeedback(i, headCol);

            excelTool.SaveAndCloseExcel();
        }

        public string deviateDetailHandle(string strDetail)
        {
            string strReturn = "";
            // Drops the final character whatever it is, so strDetail must be at least one
            // character long, or Remove throws ArgumentOutOfRangeException. Then every whitespace
            // run becomes ';', so spaces and any existing ';' both split items. Example: "A,B
            // C,D;" becomes "A,B;C,D", then "A，B，两季指标变化存在背离。C，D，两季指标变化存在背离。".
            strReturn = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            strReturn = Regex.Replace(strReturn, @"\s{1,}", ";");
            string[] items = strReturn.Split(';');
            strReturn = "";
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i];
                // ASCII commas become full-width ones before the fixed sentence is appended. An
                // empty item, from two adjacent ';', still gets the sentence.
                item = item.Replace(",", "，");
                item += "，两季指标变化存在背离。";
                strReturn += item;
            }
            return strReturn;
        }

        /// <summary>
        /// 背离详情解析，先分隔，再再分隔，后删减名称，返回成两列的内容
        /// </summary>
        /// <param name="strDetail"></param>
        /// <returns></returns>
        public List<string[]> deviateDetailHandleForFeedback(string strDetail)
        {
            // Uses the same trim and split as deviateDetailHandle, then turns each item into a
            // two-cell row: the text before the improvement word and the text before the
            // degradation word. Example: "X改善1，Y劣化2;" gives item "X@1,Y#2", then parts
            // ["X@1","Y#2"], then row ["X","Y"]. An item with no comma of either kind throws
            // IndexOutOfRangeException at subItems[1].
            List<string[]> listResult = new List<string[]>();
            string strReturn = "";
            strReturn = strDetail.Remove(strDetail.Length - 1, 1).Trim();
            strReturn = Regex.Replace(strReturn, @"\s{1,}", ";");
            string[] items = strReturn.Split(';');
            for (int i = 0; i < items.Length; i++)
            {
                string[] rowItems = new string[2];
                string item = items[i];
                // The full-width comma is changed first so that both comma forms split. The two
                // words become single-character markers so Split(char) can cut at them. Text after
                // the marker is dropped.
                item = item.Replace("，", ",").Replace("改善", "@").Replace("劣化", "#");

                string[] subItems = item.Split(',');

                string item1 = subItems[0].Split('@')[0];
                string item2 = subItems[1].Split('#')[0];
                rowItems[0] = item1;
                rowItems[1] = item2;
                listResult.Add(rowItems);
            }

            return listResult;
        }

        /// <summary>
        /// 生成提升或劣化的四个维度分方面分数说明，如：XX四方面指数最高、四方面指数最低分别为：XXXX，XXXX，
        /// </summary>
        /// <param name="scoreRows"></param>
        /// <param name="province"></param>
        private string GetfourFieldScoreDes(DataRow[] scoreRows, string province)
        {
            // Treats row 0 as the highest score and the last row as the lowest, so the rows must
            // be in descending score order, with the name in column 0 and the score in column 1.
            // An empty array throws at index 0. The three branches cover: all scores tied, two
            // rows, and three or more rows with ties counted. Every branch ends with the province
            // summary clause.
            int rowCount = scoreRows.Length;
            string strThisResult = string.Empty;
            List<string> MaxName = new List<string>();
            List<string> MinName = new List<string>();
            MaxName.Add(scoreRows[0][0].ToString());
            MinName.Add(scoreRows[rowCount - 1][0].ToString());
            double MaxScore = Convert.ToDouble(scoreRows[0][1].ToString());
            double MinScore = Convert.ToDouble(scoreRows[rowCount - 1][1].ToString());
            // For rows in descending order, first equals last only when all scores are equal, and
            // a single row always lands here. The output lists every name, then the count word,
            // then the shared score.
            if (MaxScore == MinScore)
            {
                string allNames = string.Empty;
                foreach (DataRow row in scoreRows)
                {
                    allNames += row[0].ToString() + "、";
                }
                allNames = WordOutputUtil.DeleteLastCharacter(allNames);
                strThisResult = allNames + NumericToChinese1(rowCount) + "方面指数均为" + MaxScore.ToString() + "分，";
            }
            else
            if (rowCount < 3)
            {
                // Only two rows with different scores reach here, so index 1 is the lowest row.
                strThisResult = scoreRows[0][0].ToString() + "方面指数最高" + MaxScore.ToString() + "分，"
                 + scoreRows[1][0].ToString() + "方面指数最低" + MinScore.ToString() + "分，";
            }
            else if (rowCount >= 3)
            {
                strThisResult = MaxName[0] + "、";
                string strMinResult = MinName[0] + "、";
                // Only the middle rows are checked for ties, since the ends are already in MaxName
                // and MinName. Example: scores 90, 90, 80 give MaxName [A, B] and MinName [C], so
                // the count words are for 2 and 1.
                for (int t = 1; t < rowCount - 1; t++)
                {
                    double thisRowScore = Convert.ToDouble(scoreRows[t][1].ToString());
                    if (MaxScore == thisRowScore)
                    {
                        MaxName.Add(scoreRows[t][0].ToString());
                        strThisResult += scoreRows[t][0].ToString() + "、";
                    }
                    if (MinScore == thisRowScore)
                    {
                        MinName.Add(scoreRows[t][0].ToString());
                        strMinResult += scoreRows[t][0].ToString() + "、";
                    }
                }
                // The count word comes from the tie list size, so "highest" names every row that
                // shares the top score.
                strThisResult = DeleteLastCharacter(strThisResult) + NumericToChinese1(MaxName.Count) + "方面指数最高"
                    + MaxScore + "分，";
                strMinResult = DeleteLastCharacter(strMinResult) + NumericToChinese1(MinName.Count) + "方面指数最低"
                      + MinScore + "分，";
                strThisResult += strMinResult;
            }
            // Uses NumericToChinese with the full row count here, while the tie counts above use
            // NumericToChinese1.
            strThisResult += (province + NumericToChinese(rowCount) + "方面及综合指数情况如下：");

            return strThisResult;
        }

        #endregion 反馈及整改报告

        #region 全国册

        /// <summary>
        /// Builds the national chart document in three passes over the same dimension rows. First
        /// comes the table of provinces below baseline. Next, for each dimension, come a heading, a
        /// bookmark named "pillar_country" plus SDimID, and a top three and bottom three text.
        /// Last, one chart per dimension is built from the radar workbook and placed at its
        /// bookmark. On failure both files are closed without saving. The exception is thrown again
        /// only when isAll is false; otherwise it is appended to a dated error file and processing
        /// continues.
        /// </summary>
        private void ExportWord_Country(string province, int type, string rid, QRPart1 qrPart1, string qid, bool isAll)
        {
            WordHelper wordTool = null;
            try
            {
                BaseService bs = new BaseService();

                string strFileNameTable = year + "年网络与业务质量季度报告-柱状图及汇总表格.docx";
                string docxFilePathTable = wordOutPath + "\\" + strFileNameTable;
                wordTool = new WordHelper(docxFilePathTable);
                wordTool.buildWordFile();

                //第一步：柱状图单元格上方的表格
                //获取未达基准值的省份及指标个数
                string strTotalLowInd = bs.getSQL("totalLessIndNumAndName", new object[] { rid, specialFilterOfInd107 });
                DataTable dtTotalLowInd = bs.GetResult(strTotalLowInd);

                // One extra row for the header line written at index 0.
                int rowsTotalLowInd = dtTotalLowInd.Rows.Count + 1;
                int colsTotalLowInd = 3;
                string[,] tableContentTotalLowInd = new string[rowsTotalLowInd, colsTotalLowInd];
                tableContentTotalLowInd[0, 0] = "省份";
                tableContentTotalLowInd[0, 1] = "未达到基准值指标个数";
                tableContentTotalLowInd[0, 2] = "未达到基准值指标名称";
                for (int i = 0; i < dtTotalLowInd.Rows.Count; i++)
                {
                    tableContentTotalLowInd[i + 1, 0] = dtTotalLowInd.Rows[i]["CITY_NO"].ToString();
                    tableContentTotalLowInd[i + 1, 1] = dtTotalLowInd.Rows[i]["num"].ToString();
                    tableContentTotalLowInd[i + 1, 2] = dtTotalLowInd.Rows[i]["Indicatorname_noneunit"].ToString();
                }
                wordTool.ExportCountryPartOneTable8(tableContentTotalLowInd, ParagraphLevelFontStyle.Font, 10.5f, rowsTotalLowInd, colsTotalLowInd);

                //第二步，柱状图及其简述
                string strDimensionNum = bs.getSQL("Select_Busi_DimNum", new object[] { rid });
                DataTable dtDimensionNum = bs.GetResult(strDimensionNum);

                Dictionary<string, DataRow[]> dicScores = new Dictionary<string, DataRow[]>();
                foreach (DataRow row in dtDimensionNum.Rows)
                {
                    string busiNo = row["SDimID"].ToString();
                    // busiNamePrefix is removed from the displayed name only. The bookmark still
                    // uses the raw SDimID.
                    string busiName = row["DimName"].ToString().Replace(busiNamePrefix, "");
                    wordTool.ExportTxt(busiName, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font,
                                    ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic,
                                    ParagraphLevelFontStyle.FontSize, true);
                    wordTool.insertBookMark("pillar_country" + busiNo);
                    wordTool.ExportTxt("\n\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                                    ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                    // Each dimension's score rows are kept in dicScores so the chart pass can
                    // reuse them without querying again. Add throws ArgumentException if the
                    // dimension query returns the same SDimID twice.
                    DataTable dt = bs.GetResult(bs.getSQL("Select_Busi_DimScoreAndLastScoreOfPro", new object[] { rid, busiNo }));
                    DataRow[] thisScores = dt.Select();
                    dicScores.Add(busiNo, thisScores);
                    string strScore = String.Empty;
                    int scoreNum = thisScores.Length;
                    // The text is written only with six or more rows, so the first three and last
                    // three never overlap. Bottom rows are listed from the end upward, e.g.
                    // indexes 30, 29, 28 for 31 rows. Fewer rows give only the heading and the
                    // blank lines.
                    if (scoreNum >= 6)
                    {
                        strScore = "前三省：" + thisScores[0]["CITY_NO"] + HandleDecimal(thisScores[0]["SCORE100"].ToString(), 1);
                        strScore += "、" + thisScores[1]["CITY_NO"] + HandleDecimal(thisScores[1]["SCORE100"].ToString(), 1);
                        strScore += "、" + thisScores[2]["CITY_NO"] + HandleDecimal(thisScores[2]["SCORE100"].ToString(), 1);
                        strScore += "，后三省：" + thisScores[scoreNum - 1]["CITY_NO"] + HandleDecimal(thisScores[scoreNum - 1]["SCORE100"].ToString(), 1);
                        strScore += "、" + thisScores[scoreNum - 2]["CITY_NO"] + HandleDecimal(thisScores[scoreNum - 2]["SCORE100"].ToString(), 1);
                        strScore += "、" + thisScores[scoreNum - 3]["CITY_NO"] + HandleDecimal(thisScores[scoreNum - 3]["SCORE100"].ToString(), 1) + "。";
                        wordTool.ExportTxt(strScore, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline,
                        ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic,
                        ParagraphLevelFontStyle.FontSize, false);
                    }
                    // The document is saved after each dimension, so earlier headings are on disk
                    // before the chart pass starts.
                    wordTool.SaveWithoutClose();
                }
                //第三步，生成柱状图
                excelTool = new QExcelHelper(radarPath);
                excelTool.OpenRadarExcel();
                foreach (DataRow row in dtDimensionNum.Rows)
                {
                    string busiNo = row["SDimID"].ToString();
                    DataRow[] dr = dicScores[busiNo];
                    // A dimension with no score rows gets no chart, and its bookmark stays empty.
                    if (dr.Length != 0)
                        wordTool.insertXlChart(excelTool.getChart_ForCountry1(dr, "qualityAnalysis", "图表 1"), "pillar_country" + busiNo);
                }
                excelTool.CloseExcel();

                wordTool.SaveAndClose();

                FileLog.WriteLog("QuarterReport wjTest：结束");
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + province + ex.Message.ToString());
                // The document is closed only if it was created. A failure before buildWordFile
                // leaves wordTool null.
                if (wordTool != null && wordTool.myWordDoc != null) wordTool.CloseWithoutSave();
                if (excelTool != null) excelTool.CloseExcel();
                if (!isAll)
                {
                    throw ex;
                }
                else
                {
                    // The error file name is appended to wordOutPath with no added separator and
                    // changes once per day, so failures for several provinces on the same day go
                    // to one file.
                    string errPathTemp = wordOutPath + "error" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    string strResult = province + "生成失败, 发生异常：" + ex.Message.ToString();
                    WordOutputUtil.writeToTxt(strResult, errPathTemp);
                }
            }
        }

        #endregion 全国册

        #region 报告自动上线

        private void AppDataMake(string rid, QRPart1 qrPart1)
        {
            BaseService bs = new BaseService();

            try
            {
                string lastRid = string.Empty;
                DataTable dtRID = bs.GetResult(bs.getSQL("Select_LastRid", new object[] { rid }));
                // With no earlier report, lastRid stays empty, and the step below gets an empty
                // previous id.
                if (dtRID.Rows.Count != 0) lastRid = dtRID.Rows[0][0].ToString();

                //执行国际对标
                AppDataMake_CompAndMajorEvent(rid, lastRid, bs);
            }
            catch (Exception ex)
            {
                FileLog.WriteLog("Exception：" + rid + ex.Message.ToString());
                throw;
            }
            finally
            {
                // Frees the workbook even when the steps above fail. Errors are logged and thrown
                // again to the caller.
                if (excelNPOITool != null && excelNPOITool.workbook != null)
                    excelNPOITool.CloseExcel();
            }
        }

        /// <summary>
        /// 执行报告上线_指标分析
        /// </summary>
        private void AppDataMake_BaseTB5(string rid, string lastRid, QRPart1 qrPart1, BaseService bs)
        {
            // For each sub-dimension group, the '、'-separated SubDims list becomes OR-joined SDIId
            // prefix matches, and the group is inserted with the three qrPart1 limits. The
            // nationwide insert runs after all groups. Example: "A1、B2" gives "SDIId LIKE 'A1%' OR
            // SDIId LIKE 'B2%'". An empty SubDims splits to one empty id and gives "SDIId LIKE
            // '%'".
            string strSQLFinal = string.Empty;

            //清理历史数据
            bs.RunSQL(bs.getSQL("Delete_APP_BUSIDIM", new object[] { rid }));

            string strSubDimBusi = bs.getSQL("Select_SubDim_BusiDim");
            DataTable dtSubDimBusi = bs.GetResult(strSubDimBusi);
            foreach (DataRow row in dtSubDimBusi.Rows)
            {
                string SBSubDimID = row["SBSubDimID"].ToString();
                string SBSubDimName = row["SBSubDimName"].ToString();
                string SubDims = row["SubDims"].ToString();
                string[] subIDs = SubDims.Split('、');
                string strWhere = string.Empty;

                for (int i = 0; i < subIDs.Length; i++)
                {
                    if (i > 0) strWhere += " OR ";
                    // Quotes are escaped, but '%' or '_' inside an id still act as LIKE wildcards.
                    strWhere += "SDIId LIKE '" + EscapeSqlValue(subIDs[i]) + "%'";
                }
                strSQLFinal = bs.getSQL("Insert_APP_BUSIDIM_31Prov", new object[] { SBSubDimID, SBSubDimName, rid, strWhere, qrPart1.ShortBoardlimit,
                                                           qrPart1.DimRankWorselimit, qrPart1.TotalRanklimit });
                bs.RunSQL(strSQLFinal);
            }

            strSQLFinal = bs.getSQL("Insert_APP_BUSIDIM_Country", new object[] { rid });
            bs.RunSQL(strSQLFinal);
        }

        /// <summary>
        /// 执行报告上线_各种对标
        /// </summary>
        private void AppDataMake_FeedbackAndComp(string rid, BaseService bs)
        {
            //清除历史数据
            bs.RunSQL(bs.getSQL("Delete_APP_Feedback", new object[] { rid }));

            //判断第一季度还是非第一季度
            bool isQ1 = false;
            // A report counts as first-quarter only when the map query returns exactly one row
            // with Type "1". Null, zero or several rows leave isQ1 false. The flag picks the _Prov
            // variant of the busi, 36-dimension, rank, rank-count and sub-dimension statements.
            string maptype = string.Empty;
            DataTable dtQ1 = bs.GetResult(bs.getSQL("Select_reportMap_type", new object[] { rid }));
            if (dtQ1 != null && dtQ1.Rows.Count == 1)
            {
                maptype = dtQ1.Rows[0]["Type"].ToString();
                if (maptype == "1")
                {
                    isQ1 = true;
                }
            }

            //插入业务数据
            bs.RunSQL(bs.getSQL(isQ1 ? "Insert_APP_Feedback_Busi_Prov" : "Insert_APP_Feedback_Busi", new object[] { rid }));
            //插入维度数据（各省）
            var provinceNames = System.Enum.GetNames(typeof(Constant.ProvinceWithoutAll));
            // Province names come from the enum member names of Constant.ProvinceWithoutAll. Each
            // one gets its 9-dimension and 36-dimension inserts before the rank insert runs.
            foreach (string iPro in provinceNames)
            {
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_9Dim", new object[] { rid, iPro }));
                bs.RunSQL(bs.getSQL(isQ1 ? "Insert_APP_Feedback_36Dim_Prov" : "Insert_APP_Feedback_36Dim", new object[] { rid, iPro }));
            }
            //插入全国序列表
            bs.RunSQL(bs.getSQL(isQ1 ? "Insert_APP_Feedback_Rank_Prov" : "Insert_APP_Feedback_Rank", new object[] { rid }));
            //插入业务、维度及总体数据（全国）
            foreach (string iPro in provinceNames)
            {
                // The nationwide busi, dimension and total rows are inserted per province name,
                // after the rank insert.
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_Busi_All", new object[] { rid, iPro }));
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_Dim_All", new object[] { rid, iPro }));
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_Total_All", new object[] { rid, iPro }));
            }
            //逻辑重构
            {
                // Each city's rankCount is passed as the first argument of its sub-dimension
                // insert. With no rows, the per-city inserts are skipped, but the _All insert
                // below still runs.
                DataTable dt = bs.GetResult(bs.getSQL(isQ1 ? "Select_APP_BUSIDIM_RankCount_Prov" : "Select_APP_BUSIDIM_RankCount", new object[] { rid }));
                if (dt.Rows.Count != 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string cityno = row["CITY_NO"].ToString();
                        string rankCount = row["rankCount"].ToString();
                        bs.RunSQL(bs.getSQL(isQ1 ? "Insert_APP_Feedback_SubDim_Prov" : "Insert_APP_Feedback_SubDim", new object[] { rankCount, rid, cityno }));
                    }
                }
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_SubDim_All", new object[] { rid }));

                // The scene score part repeats the same pattern: per-city inserts, then the
                // nationwide and important-scene inserts.
                dt = bs.GetResult(bs.getSQL("Select_APP_SCENE_SCORE_RankCount", new object[] { rid }));
                if (dt.Rows.Count != 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string cityno = row["CITY_NO"].ToString();
                        string rankCount = row["rankCount"].ToString();
                        bs.RunSQL(bs.getSQL("Insert_APP_Feedback_SCENE_SCORE", new object[] { rankCount, rid, cityno }));
                    }
                }
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_SCENE_SCORE_All", new object[] { rid }));
                bs.RunSQL(bs.getSQL("Insert_APP_Feedback_SCENE_SCORE_All_ImportantScene", new object[] { rid }));
            }
        }

        /// <summary>
        /// 执行报告上线_CompAndMajor
        /// </summary>
        private void AppDataMake_CompAndMajorEvent(string rid, string lastRid, BaseService bs)
        {
            string strSQLFinal = string.Empty;

            //清除历史
            bs.RunSQL(bs.getSQL("Delete_APP_INTER_COMP", new object[] { rid }));

            // The template is resolved under the application base directory, not the working
            // directory.
            string strInterCompFilePath = AppDomain.CurrentDomain.BaseDirectory + "template\\对标中间表.xlsx";
            excelNPOITool = new QNPOIHelper(strInterCompFilePath);
            excelNPOITool.OpenExcel();

            //国际对标
            string strInterCompSheetName = "011国际对标"; string strInterCompIndexSheetName = "011-1国际对标指标详情";
            // Both sheet names are read from the workbook just opened. The previous report id lets
            // the builder compare against the last report.
            strSQLFinal = GetInterCompInsertSql(excelNPOITool, strInterCompSheetName, strInterCompIndexSheetName, rid, lastRid);
            bs.RunSQL(bs.getSQL("Insert_APP_INTER_COMP", new object[] { strSQLFinal }));
            excelNPOITool.CloseExcel();
        }

        /// <summary>
        /// 执行报告上线_应急保障和网内局数
        /// </summary>
        private void AppDataMake_SupportAndNEIScore(string rid, QRPart1 qrPart1, BaseService bs)
        {
            // Clears both target tables for the report, then loads the support results from sheet1
            // of the template workbook. It then runs one NEI statement per province name.
            string strSQLFinal = string.Empty;

            //清除历史
            bs.RunSQL(bs.getSQL("Delete_APP_SUPPORT_SCORE", new object[] { rid }));
            bs.RunSQL(bs.getSQL("Delete_APP_NEI_IN_SCORE", new object[] { rid }));

            #region 应急保障

            //应急保障
            string strSheetNameMajor = "sheet1";
            //应急保障
            string strMajorFilePath = AppDomain.CurrentDomain.BaseDirectory + "template\\青岛重大保障结果表.xlsx";
            excelNPOITool = new QNPOIHelper(strMajorFilePath);
            excelNPOITool.OpenExcel();
            strSQLFinal = GetMajorSupportEventInsertSql(excelNPOITool, strSheetNameMajor, rid);
            bs.RunSQL(bs.getSQL("Insert_APP_SUPPORT_SCORE", new object[] { strSQLFinal }));
            #endregion

            //网内局数
            foreach (string iPro in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                if (iPro == "全网")
                {
                    // The nationwide name uses the country statement without the two qrPart1
                    // limits. Every other name also passes ShortBoardlimit and IndRankWorselimit.
                    bs.RunSQL(bs.getSQL("Insert_APP_NEI_IN_SCORE_Country",
                            new object[] { rid, iPro, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], lSatiSDIIds[8], lSatiSDIIds[9],
                                           QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4 }));
                }
                else
                {
                    // lSatiSDIIds must hold at least ten entries (indexes 0 to 9), or building the
                    // argument array throws.
                    bs.RunSQL(bs.getSQL("Insert_APP_NEI_IN_SCORE",
                       new object[] {  rid, iPro, lSatiSDIIds[0], lSatiSDIIds[1], lSatiSDIIds[2], lSatiSDIIds[3], lSatiSDIIds[4], lSatiSDIIds[5], lSatiSDIIds[6], lSatiSDIIds[7], lSatiSDIIds[8], lSatiSDIIds[9],
                                      QuJianFaSDIId0, QuJianFaSDIId1, QuJianFaSDIId2, QuJianFaSDIId3, QuJianFaSDIId4,
                                      qrPart1.ShortBoardlimit, qrPart1.IndRankWorselimit }));
                }
            }
        }

        /// <summary>
        /// 执行报告上线_采集进度表
        /// </summary>
        private void AppDataMake_CollectProcess_TB4(string rid, BaseService bs)
        {
            // Loads the collect process workbook from the template folder and passes a fixed
            // period string to the row builder. Its output is inserted after the delete for the
            // report.
            string strSQLFinal = string.Empty;

            //清除历史数据
            bs.RunSQL(bs.getSQL("Delete_APP_Collect_Process", new object[] { rid }));

            //采集进度表
            string strCollectProcessFilePath = AppDomain.CurrentDomain.BaseDirectory + "template\\省公司NEI_省_201804.xlsx";
            excelNPOITool = new QNPOIHelper(strCollectProcessFilePath);
            excelNPOITool.OpenExcel();
            strSQLFinal = GetCollectProcessInsertSql(excelNPOITool, rid, "201804");
            bs.RunSQL(bs.getSQL("Insert_APP_Collect_Process", new object[] { strSQLFinal }));
            excelNPOITool.CloseExcel();
        }

        /// <summary>
        /// 执行报告上线_能力建设和市指
        /// </summary>
        private void AppDataMake_AbilityAndCity(string rid, string lastRid, BaseService bs)
        {
            //清除历史数据
            bs.RunSQL(bs.getSQL("Delete_APP_CITY_BUSI", new object[] { rid }));

            //四个能力-城市20D以及业务
            string strSheetNameCityBusi = "basedata_business";
            // The opened workbook and lastRid go straight to InsertCityBusi, which writes the rows
            // itself.
            string strBusiFilePath = AppDomain.CurrentDomain.BaseDirectory + "template\\basedata_business.xlsx";
            excelNPOITool = new QNPOIHelper(strBusiFilePath);
            excelNPOITool.OpenExcel();

            InsertCityBusi(excelNPOITool, rid, strSheetNameCityBusi, lastRid);
        }

        /// <summary>
        /// 获取【四个能力】Sql
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetAbilityScoreInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid, string lastRid)
        {
            // Reads the sheet as five column pairs per city row: pair c has its score in column
            // 1+(c-1)*2 and its rank in column 2+(c-1)*2. Pair 1 is the fixed total name, and the
            // other pairs take their name from row 0. Rows start at index 2, and rows with an
            // empty city are skipped. Each cell runs one lookup against lastRid, so a sheet with n
            // cities runs 5n queries.
            BaseService bs = new BaseService();

            string strFillalSQL = string.Empty;
            string thisRank = string.Empty;
            string cityNo = string.Empty;
            string subDimName = string.Empty;
            string dimScore = string.Empty;
            string dimScoreChange = string.Empty;
            string dimRankChange = string.Empty;
            string lastRank = string.Empty;
            string lastDimScore = string.Empty;

            // Five pairs cover columns 1 to 10. Changing the layout means changing this count and
            // the column formula together.
            int subCount = 5;
            //获取总行数
            int rowCount = excelNPOITool.getRowNum(sheetName);
            int colCount = excelNPOITool.getColNum(sheetName);

            for (int r = 2; r <= rowCount; r++)
            {
                cityNo = excelNPOITool.getCellValue(sheetName, r, 0);
                if (!string.IsNullOrEmpty(cityNo))
                {
                    for (int c = 1; c <= subCount; c++)
                    {
                        if (c == 1)
                        {
                            subDimName = "四个能力合计";
                        }
                        else
                        {
                            // The header text after the first '、' is kept. Example: "2、X" gives
                            // "X"; text with no '、' is used as it is.
                            subDimName = excelNPOITool.getCellValue(sheetName, 0, 1 + (c - 1) * 2).Trim();
                            if (subDimName.Contains("、"))
                            {
                                subDimName = subDimName.Split('、')[1];
                            }
                        }

                        //逐个赋值
                        dimScore = excelNPOITool.getCellValue(sheetName, r, 1 + (c - 1) * 2);
                        thisRank = excelNPOITool.getCellValue(sheetName, r, 2 + (c - 1) * 2);
                        // Only a matching row from the previous report gives changes. The change
                        // variables are reset for each cell, so a cell with no match stores empty
                        // changes.
                        dimScoreChange = string.Empty;
                        dimRankChange = string.Empty;
                        if (!string.IsNullOrEmpty(lastRid))
                        {
                            DataTable dtResult = bs.GetResult(bs.getSQL("Select_lastRidData_AbilityScore", new object[] { lastRid, EscapeSqlValue(cityNo), EscapeSqlValue(subDimName) }));
                            if (dtResult.Rows.Count != 0)
                            {
                                lastRank = dtResult.Rows[0]["RANK"].ToString();
                                lastDimScore = dtResult.Rows[0]["DimScore"].ToString();
                                if (lastDimScore != "" && dimScore != "")
                                {
                                    // The score change is this score minus the last, e.g. 82.5 -
                                    // 80 = 2.5. Text that is not numeric throws FormatException.
                                    dimScoreChange = Convert.ToString(Convert.ToDouble(dimScore) - Convert.ToDouble(lastDimScore));
                                }
                                if (lastRank != "" && thisRank != "")
                                {
                                    // The rank change is last minus this, so moving from rank 5 to
                                    // rank 3 stores 2, and a positive value means a better rank.
                                    dimRankChange = Convert.ToString(Convert.ToInt32(lastRank) - Convert.ToInt32(thisRank));
                                }
                            }
                        }
                        // Seven quoted fields per tuple, in the column order the ability insert
                        // statement must expect.
                        strFillalSQL += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(thisRank) + "','" + EscapeSqlValue(cityNo) + "','" + EscapeSqlValue(subDimName) + "','"
                            + EscapeSqlValue(dimScore) + "','" + EscapeSqlValue(dimScoreChange) + "','" + EscapeSqlValue(dimRankChange) + "'),";
                    }
                }
            }

            return DeleteLastCharacter(strFillalSQL);
        }

        //获取【四个能力综合】Sql
        private string GetAbilitySystemInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Reads a sheet whose merged cells come back empty, so an empty cell takes the last
            // non-empty value in its column: busi name (col 0), dim weight (col 1) and busi weight
            // (col 4). Each tuple carries the literal text SubDimWeight. When the dim weight
            // changes, that text is replaced by the summed col 3 weights of the group. Example:
            // dim weights 0.3, blank, 0.2 with sub weights 10, 20, 50 fill rows 1 and 2 with 30
            // and row 3 with 50.
            string strFillalSQL = string.Empty;
            string subDimName = string.Empty;
            string busiName = string.Empty;
            string busiWeight = string.Empty;
            string subDimWeight = string.Empty;
            string dimWeight = string.Empty;

            string mergeBusiWeight = string.Empty;
            string mergeBusiName = string.Empty;
            string mergeDimWeight = string.Empty;

            double thisSubDimWeight = 0;

            //获取总行数
            int rowCount = excelNPOITool.getRowNum(sheetName);
            int colCount = excelNPOITool.getColNum(sheetName);

            // Starting from the first data row's dim weight stops the first row from flushing an
            // empty group.
            mergeDimWeight = excelNPOITool.getCellValue(sheetName, 1, 1);

            for (int r = 1; r <= rowCount; r++)
            {
                busiName = excelNPOITool.getCellValue(sheetName, r, 0);
                subDimName = excelNPOITool.getCellValue(sheetName, r, 2);

                // Rows with both name columns empty are skipped entirely. Their weight cells are
                // neither summed nor carried.
                if (string.IsNullOrEmpty(busiName) && string.IsNullOrEmpty(subDimName))
                {
                    continue;
                }
                else
                {
                    if (string.IsNullOrEmpty(busiName))
                    {
                        busiName = mergeBusiName;
                    }
                    else
                    {
                        mergeBusiName = busiName;
                    }
                    // Only the segment after the first '、' is kept, e.g. "1、A、B" becomes "A".
                    if (busiName.Contains("、"))
                    {
                        busiName = busiName.Split('、')[1];
                    }

                    busiWeight = excelNPOITool.getCellValue(sheetName, r, 4);
                    if (string.IsNullOrEmpty(busiWeight))
                    {
                        busiWeight = mergeBusiWeight;
                    }
                    else
                    {
                        mergeBusiWeight = busiWeight;
                    }

                    dimWeight = excelNPOITool.getCellValue(sheetName, r, 1);
                    if (string.IsNullOrEmpty(dimWeight))
                    {
                        dimWeight = mergeDimWeight;
                    }
                    else
                    {
                        //当前行和上一行一致时不执行，不一致时执行并且update上一行
                        if (mergeDimWeight != dimWeight)
                        {
                            // Replace covers the whole string built so far. Any cell value
                            // containing the text SubDimWeight is also replaced, so that text
                            // cannot appear in the sheet.
                            strFillalSQL = strFillalSQL.Replace("SubDimWeight", thisSubDimWeight.ToString());
                            thisSubDimWeight = 0;
                        }
                        mergeDimWeight = dimWeight;
                    }

                    subDimWeight = excelNPOITool.getCellValue(sheetName, r, 3);
                    if (!string.IsNullOrEmpty(subDimWeight))
                    {
                        thisSubDimWeight += Convert.ToDouble(subDimWeight);
                    }
                    strFillalSQL += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(busiName) + "','" + EscapeSqlValue(dimWeight) + "','" + EscapeSqlValue(subDimName) + "','"
                        + EscapeSqlValue(busiWeight) + "','SubDimWeight','" + EscapeSqlValue(subDimWeight) + "'),";
                }
            }
            // The last group has no following group change to flush its subtotal, so the
            // remaining placeholders are filled here, also when the last sheet rows are blank.
            strFillalSQL = strFillalSQL.Replace("SubDimWeight", thisSubDimWeight.ToString());

            return DeleteLastCharacter(strFillalSQL);
        }

        /// <summary>
        /// 获取【采集进度表】Sql
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCollectProcessAutoInsertSql(QNPOIHelper excelNPOITool, string rid)
        {
            // Builds one tuple per Sheet1 row until column 0 is empty. A row's status is finished
            // when real ≥ plan. Otherwise it is in progress while the report date is not past the
            // end date, and delayed after that. The row labelled with the total marker gets the
            // earliest start, the latest end and a status from the counts gathered above it.
            // In-progress outranks delayed, which outranks finished. Example: one finished and one
            // delayed item give the total row "滞后".
            string strSql = string.Empty;
            string itemSeqNo = string.Empty;
            string itemName = string.Empty;
            string planInformationNum = string.Empty;
            string realInformationNum = string.Empty;
            string finishRate = string.Empty;
            string startDate = string.Empty;
            string endDate = string.Empty;
            string minStartDate = string.Empty;
            string maxEndDate = string.Empty;
            string result = string.Empty;

            string currentDate = string.Empty;

            //取出sheet
            string sheetName = "Sheet1";
            int progressNum = 0;
            int delayNum = 0;
            int finishNum = 0;
            //取得报告日期
            BaseService bs = new BaseService();
            DataTable dtRidDate = bs.GetResult(bs.getSQL("select_rid_date", new object[] { rid }));
            // Without exactly one date row, currentDate stays empty. An empty string sorts before
            // any non-empty end date, so unfinished items count as in progress.
            if (dtRidDate != null && dtRidDate.Rows.Count == 1)
                currentDate = dtRidDate.Rows[0][0].ToString();
            //开始处理
            if (excelNPOITool.findWorksheet(sheetName))
            {
                //获取总行数
                int rowCount = excelNPOITool.getRowNum(sheetName);

                //获取最小的开始日期及最大的结束日期
                minStartDate = excelNPOITool.getCellValue(sheetName, 1, 5);
                // The range starts from the first data row, so the min and max comparisons begin
                // from a real value.
                maxEndDate = excelNPOITool.getCellValue(sheetName, 1, 6);

                //遍历
                for (int r = 1; r <= rowCount; r++)
                {
                    itemSeqNo = excelNPOITool.getCellValue(sheetName, r, 0);
                    if (string.IsNullOrEmpty(itemSeqNo))
                    {
                        break;
                    }
                    itemName = excelNPOITool.getCellValue(sheetName, r, 1);
                    planInformationNum = excelNPOITool.getCellValue(sheetName, r, 2);
                    realInformationNum = excelNPOITool.getCellValue(sheetName, r, 3);
                    finishRate = excelNPOITool.getCellValue(sheetName, r, 4);
                    // The sheet holds a fraction, e.g. 0.8567 becomes 85.67 before HandleDecimal
                    // with 2 digits, and "%" is appended. Non-numeric text is stored as read.
                    if (IsNumber(finishRate))
                    {
                        finishRate = HandleDecimal(Convert.ToString(Convert.ToDouble(finishRate) * 100), 2) + "%";
                    }
                    // The total row uses the counts and dates from the rows read before it, so it
                    // must come after the items.
                    if (itemSeqNo == "合计")
                    {
                        startDate = minStartDate;
                        endDate = maxEndDate;
                        if (progressNum != 0) //存在进行中
                        {
                            result = "进行中";
                        }
                        else if (delayNum != 0)//存在滞后
                        {
                            result = "滞后";
                        }
                        else if (finishNum != 0)//都已完成
                        {
                            result = "已完成";
                        }
                    }
                    else
                    {
                        {
                            startDate = excelNPOITool.getCellValue(sheetName, r, 5);
                            endDate = excelNPOITool.getCellValue(sheetName, r, 6);
                            // Dates are compared as strings, which orders them correctly only when
                            // every cell uses the same fixed-width format, such as yyyy-MM-dd.
                            if (minStartDate.CompareTo(startDate) > 0)
                            {
                                minStartDate = startDate;
                            }
                            if (maxEndDate.CompareTo(endDate) < 0)
                            {
                                maxEndDate = endDate;
                            }
                            if (IsNumber(planInformationNum) && IsNumber(realInformationNum))
                            {
                                int plan = Convert.ToInt32(planInformationNum);
                                int real = Convert.ToInt32(realInformationNum);
                                // Real reaching or exceeding plan counts as finished; on the end
                                // date itself the item is still in progress.
                                if (plan <= real)
                                {
                                    finishNum += 1;
                                    result = "已完成";
                                }
                                else if (plan > real)
                                {
                                    if (currentDate.CompareTo(endDate) <= 0)//进行中
                                    {
                                        progressNum += 1;
                                        result = "进行中";
                                    }
                                    else if (currentDate.CompareTo(endDate) > 0)//滞后
                                    {
                                        delayNum += 1;
                                        result = "滞后";
                                    }
                                }
                            }
                        }
                    }
                    // Nine quoted fields per tuple. The total row's seq no is the marker text
                    // itself.
                    strSql += "('" + EscapeSqlValue(rid) + "','" + EscapeSqlValue(itemSeqNo) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(planInformationNum) + "','"
                              + EscapeSqlValue(realInformationNum) + "','" + EscapeSqlValue(finishRate) + "'"
                              + ",'" + EscapeSqlValue(startDate) + "','" + EscapeSqlValue(endDate) + "','" + EscapeSqlValue(result) + "'),";
                }
            }
            strSql = DeleteLastCharacter(strSql);
            return strSql;
        }

        /// <summary>
        /// Doubles backslashes, then single quotes, so a value can sit inside a '...' SQL literal; null
        /// passes through unchanged, and every row builder here relies on this for every quoted field.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Example: it's becomes it''s, and a\b becomes a\\b.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #endregion 报告自动上线
    }
}
