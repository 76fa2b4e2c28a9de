/*
 * Builds SQL value-tuple text from Excel sheets read through QNPOIHelper, and writes report
 * paragraphs into a WordHelper document. Each Insert-Sql method walks sheet rows and fills blank
 * grouping cells from the last filled row. Some of them look up the earlier run named by lastRid
 * through BaseService to add earlier values and differences. Each output record becomes one
 * parenthesised tuple followed by a comma, and the text is returned through
 * WordOutputUtil.DeleteLastCharacter. GetCompINInsertSql and GetCompINDes read stored rows instead
 * and compare consecutive rows that share an SDIId. TotalIndexChangeDes filters ranking tables and
 * writes the cities, dimensions and indicators that moved; every method creates its own
 * BaseService.
 */
using System;
using System.Data;
using RALRAVIA.DataAccess;
using Constant = RALRAVIA.Utils.Constant;
using RALRAVIA.Model;
using System.Text;
using System.Text.RegularExpressions;
using RALRAVIA.Utils;
namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// 拼接竞对对比SQL
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetBusiCompInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            // Reads the dimension rows of sheetName1 and the score grid of sheetName2 in step, and
            // emits one 18-value tuple per score cell. The returned text holds only the
            // comma-separated tuples. It is empty when no row qualifies.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();
            string strSql = string.Empty;
            string indicatorName = string.Empty;
            string period = string.Empty;
            string cellNameValue = string.Empty;
            string dimName = string.Empty;
            string colName = string.Empty;
            string branchCompanyZb = string.Empty;
            string week = string.Empty;
            string itemScore = string.Empty;
            string week1 = string.Empty;
            string week2 = string.Empty;

            string lastScore = string.Empty;
            string lastIData = string.Empty;
            string lastBEST_DI = string.Empty;
            string rankTemp = string.Empty;

            string lastDimName = string.Empty;
            string lastWeek = string.Empty;
            string lastRankTemp = string.Empty;
            string cityNo = string.Empty;
            string scoreChange = string.Empty;

            // Only rowTotalNum and colTotalNum1 bound the loops below. rowC starts at 1, so row 0
            // of sheetName1 is never read as data, and it runs to rowTotalNum inclusive.
            int rowTotalNum = excelNPOITool.getRowNum(sheetName1);
            int colTotalNum = excelNPOITool.getColNum(sheetName1);
            int rowTotalNum1 = excelNPOITool.getRowNum(sheetName2);
            int colTotalNum1 = excelNPOITool.getColNum(sheetName2);
            // row2 is the sheetName2 row holding the scores for the current sheetName1 row, and
            // row1 is the header row of item names for its block. Both start at 0 and only move
            // forward.
            int row2 = 0;
            int row1 = 0;
            for (int rowC = 1; rowC <= rowTotalNum; rowC++)
            {
                dimName = excelNPOITool.getCellValue(sheetName1, rowC, 0);
                branchCompanyZb = excelNPOITool.getCellValue(sheetName1, rowC, 3);
                // A row with neither a dimension nor a branch value is skipped without moving
                // row2, so blank spacer rows in sheetName1 do not shift the position in
                // sheetName2.
                if (string.IsNullOrEmpty(dimName) && string.IsNullOrEmpty(branchCompanyZb))
                {
                    continue;
                }
                //如果维度列为空，则默认为上一个，行数+1
                if (string.IsNullOrEmpty(dimName))
                {
                    row2++;
                    dimName = lastDimName;
                    week = lastWeek;
                    rankTemp = lastRankTemp;
                }
                else
                {
                    // A new dimension jumps three rows and puts its header just above. The first
                    // dimension gives row2 = 3 and row1 = 2, and two continuation rows then use
                    // rows 4 and 5. The next dimension gives row2 = 8 and row1 = 7, which leaves
                    // row 6 unread.
                    row2 = row2 + 3;
                    row1 = row2 - 1;
                    week = excelNPOITool.getCellValue(sheetName1, rowC, 2);
                    rankTemp = excelNPOITool.getCellValue(sheetName1, rowC, 1);
                    //记录本次维度名称
                    lastDimName = dimName;
                    lastWeek = week;
                    lastRankTemp = rankTemp;
                }
                // The city number is read fresh on every row, filled or continued, and is never
                // inherited.
                cityNo = excelNPOITool.getCellValue(sheetName1, rowC, 4);
                // Columns of sheetName2 start at 1, so column 0 is never read. The walk stops at
                // the first header cell that is empty or contains 排名, so rank columns and anything
                // after them are not emitted.
                for (int colC = 1; colC < colTotalNum1; colC++)
                {
                    cellNameValue = excelNPOITool.getCellValue(sheetName2, row1, colC);
                    itemScore = excelNPOITool.getCellValue(sheetName2, row2, colC);
                    if (string.IsNullOrEmpty(cellNameValue) || cellNameValue.IndexOf("排名") != -1)
                    {
                        break;
                    }
                    //查询历史数据
                    lastScore = lastIData = lastBEST_DI = scoreChange = string.Empty;
                    // Runs one query per emitted cell, looking up the same item, branch and
                    // dimension with the fixed scope 全网 in the run named by lastRid. Only the
                    // first returned row is used.
                    DataTable lastData = _ser.GetResult(_ser.getSQL("Select_lastRidData_BUSI_COMP", new object[] { lastRid, EscapeSqlValue(cellNameValue), EscapeSqlValue(branchCompanyZb), "全网", EscapeSqlValue(dimName) }));
                    if (lastData.Rows.Count != 0)
                    {
                        lastScore = lastData.Rows[0]["SCORE"].ToString();
                        lastIData = lastData.Rows[0]["Idata"].ToString();
                        lastBEST_DI = lastData.Rows[0]["BEST_DI"].ToString();
                        if (!string.IsNullOrEmpty(lastIData) && !string.IsNullOrEmpty(itemScore))
                        {
                            scoreChange = Convert.ToString(Convert.ToDouble(itemScore) - Convert.ToDouble(lastIData));
                        }
                    }
                    // Only the first column's tuple carries the row-level fields: indicator,
                    // column name, week values, period, earlier score, BEST_DI and rank. Later
                    // columns leave those positions empty but keep item, dimension, branch, score,
                    // earlier Idata, city and change.
                    if (colC == 1)//首列维度信息
                    {
                        indicatorName = excelNPOITool.getCellValue(sheetName1, rowC, 6);
                        colName = excelNPOITool.getCellValue(sheetName1, rowC, 7);
                        week1 = excelNPOITool.getCellValue(sheetName1, rowC, 8);
                        week2 = excelNPOITool.getCellValue(sheetName1, rowC, 9);
                        period = excelNPOITool.getCellValue(sheetName1, rowC, 10);
                        string week3 = period;
                        // A period made only of digits, dots and an optional minus sign is taken
                        // as an Excel serial date and turned into a year-month label via
                        // DateTime.FromOADate. Any other text is stored as typed.
                        if (!string.IsNullOrEmpty(period) && Regex.IsMatch(period, "^-?[0-9.]+$"))
                        {
                            DateTime dtFrom1900 = DateTime.FromOADate(Convert.ToDouble(period));
                            week3 = dtFrom1900.ToString("yyyy年M月");
                        }

                        // The value order here fixes the 18 positions of the output. The short
                        // tuple below keeps the same positions, so a change here must be mirrored
                        // there.
                        strSql = strSql + "('" + EscapeSqlValue(indicatorName) + "','" + rid + "','全网','" + EscapeSqlValue(week3) + "','" + EscapeSqlValue(cellNameValue) + "','" + EscapeSqlValue(dimName) + "','" + EscapeSqlValue(colName) + "','" + EscapeSqlValue(branchCompanyZb) + "','" + EscapeSqlValue(week) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(week1) + "','" + EscapeSqlValue(week2) + "','" + EscapeSqlValue(lastScore) + "','" + EscapeSqlValue(lastIData) + "','" + EscapeSqlValue(lastBEST_DI) + "','" + EscapeSqlValue(rankTemp) + "','" + EscapeSqlValue(cityNo) + "','" + EscapeSqlValue(scoreChange) + "'),";
                    }
                    else
                    {
                        // Same 18 positions as the first-column tuple. Week, period, column name,
                        // rank, earlier score and BEST_DI are written as empty strings.
                        strSql = strSql + "('','" + rid + "','全网','','" + EscapeSqlValue(cellNameValue) + "','" + EscapeSqlValue(dimName) + "','','" + EscapeSqlValue(branchCompanyZb) + "','','" + EscapeSqlValue(itemScore) + "','','','','" + EscapeSqlValue(lastIData) + "','','','" + EscapeSqlValue(cityNo) + "','" + EscapeSqlValue(scoreChange) + "'),";
                    }
                }
            }
            // Every tuple ends in a comma, and the accumulated text goes through
            // DeleteLastCharacter before it is returned. With no tuples, the empty string is
            // passed in.
            return WordOutputUtil.DeleteLastCharacter(strSql);
        }

        /// <summary>
        /// 拼接干扰曲线内降调节比例 SQL
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <param name="lastRid"></param>
        /// <returns></returns>
        private string GetInterNEIInScoreInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            // Pairs each sheetName1 row with one column of sheetName2. sheetName2 holds a label
            // per row in column 0 and keeps the value for sheetName1 row rowC in column rowC. Each
            // non-blank sheetName2 row therefore yields one 21-value tuple for every sheetName1
            // row that is read.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();
            int rowTotalNum = excelNPOITool.getRowNum(sheetName1);
            int colTotalNum = excelNPOITool.getColNum(sheetName1);
            int rowTotalNum1 = excelNPOITool.getRowNum(sheetName2);
            int colTotalNum1 = excelNPOITool.getColNum(sheetName2);

            string strSql = string.Empty;
            string adjustTime = string.Empty;
            string paramName = string.Empty;
            string cityName = string.Empty;
            string downAdjTopNumber = string.Empty;
            string setBand40020 = string.Empty;
            string freBandValues = string.Empty;
            string paramNum = string.Empty;
            string lowerTilt = string.Empty;
            string ltePlanId = string.Empty;
            string cellId = string.Empty;
            string pci = string.Empty;
            string iRIp = string.Empty;

            string cityNoChin = string.Empty;
            string cityNoE = string.Empty;
            string lastParamName = string.Empty;
            string lastCityNoE = string.Empty;

            string last_downAdjTopNumber = string.Empty;
            string last_IData = string.Empty;
            string last_RankTemp = string.Empty;
            string paramNumChange = string.Empty;
            string rankChange = string.Empty;
            string cellIdFlag = string.Empty;

            // Rows from 1 to rowTotalNum inclusive are read. A row blank in both column 0 and
            // column 2 is skipped.
            for (int rowC = 1; rowC <= rowTotalNum; rowC++)
            {
                //区域名称
                paramName = excelNPOITool.getCellValue(sheetName1, rowC, 0);
                //地市
                cityName = excelNPOITool.getCellValue(sheetName1, rowC, 2);
                if (string.IsNullOrEmpty(paramName) && string.IsNullOrEmpty(cityName))
                {
                   continue;
                }
                //区域名称为空与地市同行，否则为空与前一样，将前一个赋值给当前；如果区域名称有内容，将上次的值存储起来
                if (string.IsNullOrEmpty(paramName))
                {
                    paramName = lastParamName;
                    cityNoE = lastCityNoE;
                }
                else
                {
                    cityNoE = excelNPOITool.getCellValue(sheetName1, rowC, 1);
                    //取本次区域名称存储
                    lastParamName = paramName;
                    lastCityNoE = cityNoE;
                }

                // Columns 13, 14, 15 and 7 are read on every row and reused for every sheetName2
                // row. The fields read only in the first-row branch below are not.
                downAdjTopNumber = excelNPOITool.getCellValue(sheetName1, rowC, 13);
                setBand40020 = excelNPOITool.getCellValue(sheetName1, rowC, 14);
                freBandValues = excelNPOITool.getCellValue(sheetName1, rowC, 15);
                cellIdFlag = excelNPOITool.getCellValue(sheetName1, rowC, 7);
                // colC indexes sheetName2 rows here, from 1 to rowTotalNum1 inclusive. Rows whose
                // column 0 is blank produce nothing.
                for (int colC = 1; colC <= rowTotalNum1; colC++)
                {
                    cityNoChin = excelNPOITool.getCellValue(sheetName2, colC, 0);
                    if (string.IsNullOrEmpty(cityNoChin))
                    {
                        continue;
                    }
                    // The value comes from column rowC, so sheetName1 row 3 always reads column 3
                    // of sheetName2.
                    paramNum = excelNPOITool.getCellValue(sheetName2, colC, rowC);

                    //查询历史数据
                    last_IData = last_downAdjTopNumber = last_RankTemp = paramNumChange = rankChange = string.Empty;
                    // History lookup by lastRid, area name, city and the sheetName2 label. From
                    // the first returned row, SCORE, IData and RANK fill the three last_ fields in
                    // that order.
                    DataTable lastData = _ser.GetResult(_ser.getSQL("Select_lastRidData_INTER_NEI_IN_SCORE", new object[] { lastRid, EscapeSqlValue(paramName), EscapeSqlValue(cityName), EscapeSqlValue(cityNoChin) }));
                    if (lastData.Rows.Count != 0)
                    {
                        last_IData = lastData.Rows[0]["SCORE"].ToString();
                        last_downAdjTopNumber = lastData.Rows[0]["IData"].ToString();
                        last_RankTemp = lastData.Rows[0]["RANK"].ToString();

                        // paramNumChange is the current value minus the earlier IData, so 12
                        // against 15 gives -3.
                        if (!string.IsNullOrEmpty(last_downAdjTopNumber) && !string.IsNullOrEmpty(paramNum))
                        {
                            paramNumChange = Convert.ToString(Convert.ToDouble(paramNum) - Convert.ToDouble(last_downAdjTopNumber));
                        }
                        if (!string.IsNullOrEmpty(last_RankTemp) && !string.IsNullOrEmpty(cellIdFlag))
                        {
                            rankChange = Convert.ToString(Convert.ToDouble(last_RankTemp) - Convert.ToDouble(cellIdFlag));
                        }
                    }

                    //colC!=1下面的信息全部为空
                    if (colC == 1)
                    {
                        // Only sheetName2 row 1 gets the full tuple with columns 6, 8 to 11 and
                        // 16, the column 7 rank, the earlier score and rank, and the rank change.
                        // If that row's column 0 is blank, it is skipped above, and this
                        // sheetName1 row gets only short tuples.
                        adjustTime = excelNPOITool.getCellValue(sheetName1, rowC, 8);
                        iRIp = excelNPOITool.getCellValue(sheetName1, rowC, 10);
                        ltePlanId = excelNPOITool.getCellValue(sheetName1, rowC, 11);
                        pci = excelNPOITool.getCellValue(sheetName1, rowC, 9);
                        cellId = excelNPOITool.getCellValue(sheetName1, rowC, 16);
                        lowerTilt = excelNPOITool.getCellValue(sheetName1, rowC, 6);
                        // Column 16 is converted from an Excel serial date to a year-month label
                        // when it is numeric text. Otherwise it is stored as read.
                        string adjustTime1 = cellId;
                        if (!string.IsNullOrEmpty(cellId) && Regex.IsMatch(cellId, "^-?[0-9.]+$"))
                        {
                            DateTime dtFrom1900 = DateTime.FromOADate(Convert.ToDouble(cellId));
                            adjustTime1 = dtFrom1900.ToString("yyyy年M月");
                        }

                        // The value order fixes the 21 positions of the output. The short tuple
                        // below keeps the same positions.
                        strSql = strSql + "('" + EscapeSqlValue(cellIdFlag) + "','" + rid + "','" + EscapeSqlValue(cityNoChin) + "','" + EscapeSqlValue(pci) + "','" + EscapeSqlValue(paramName) + "','" + EscapeSqlValue(cityName) + "','" + EscapeSqlValue(adjustTime1) + "','" + EscapeSqlValue(paramNum) + "','" + EscapeSqlValue(adjustTime) + "','" + EscapeSqlValue(freBandValues) + "','" + EscapeSqlValue(downAdjTopNumber) + "','" + EscapeSqlValue(setBand40020) + "','" + EscapeSqlValue(last_IData) + "','" + EscapeSqlValue(last_downAdjTopNumber) + "','" + EscapeSqlValue(last_RankTemp) + "','" + EscapeSqlValue(paramNumChange) + "','" + EscapeSqlValue(rankChange) + "','" + EscapeSqlValue(cityNoE) + "','" + EscapeSqlValue(iRIp) + "','" + EscapeSqlValue(ltePlanId) + "','" + EscapeSqlValue(lowerTilt) + "'),";
                    }
                    else
                    {
                        // lowerTilt is not read in this branch, so it repeats the value from the
                        // last full tuple. That is normally the first sheetName2 row of this
                        // sheetName1 row, or an earlier row if that one was skipped; it is empty
                        // before any full tuple.
                        strSql = strSql + "('','" + rid + "','" + EscapeSqlValue(cityNoChin) + "','','" + EscapeSqlValue(paramName) + "','" + EscapeSqlValue(cityName) + "','','" + EscapeSqlValue(paramNum) + "','','" + EscapeSqlValue(freBandValues) + "','" + EscapeSqlValue(downAdjTopNumber) + "','" + EscapeSqlValue(setBand40020) + "','','" + EscapeSqlValue(last_downAdjTopNumber) + "','','" + EscapeSqlValue(paramNumChange) + "','','','','','" + EscapeSqlValue(lowerTilt) + "'),";
                    }

                }


            }
            // Each tuple ends in a comma, and the text goes through DeleteLastCharacter before it
            // is returned.
            return WordOutputUtil.DeleteLastCharacter(strSql);
        }

        /// <summary>
        /// 拼接重大事件处理过程 SQL 
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetMajorEventInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Turns a grid of cities by event headers into one 6-value tuple per cell. Cities sit
            // in column 0 from row 2 down and headers in row 0 from column 1 right. Each tuple
            // holds city, header, cell text, rid, topic month and an area flag.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();

            string strSql = string.Empty;
            string cityNo = string.Empty;
            string comment = string.Empty;
            string finishTime = string.Empty;
            string topicDate = string.Empty;
            string flag = string.Empty;

            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);
            // year and month are class members. month.ToString("00") pads to two digits, so month
            // 3 adds 03 after the year text.
            topicDate = year + month.ToString("00");

            // Data rows start at 2, so row 1 is never read. A row with a blank column 0 is
            // skipped.
            for (int row = 2; row <= rowNum; row++)
            {
                cityNo = excelNPOITool.getCellValue(sheetName, row, 0);
                if (string.IsNullOrEmpty(cityNo))
                {
                    continue;
                }
                // Columns run to colNum inclusive and stop at the first blank header in row 0, so
                // a header after a gap is never reached.
                for (int col = 1; col <= colNum; col++)
                {
                    comment = excelNPOITool.getCellValue(sheetName, 0, col);
                    if (string.IsNullOrEmpty(comment))
                    {
                        break;
                    }
                    finishTime = excelNPOITool.getCellValue(sheetName, row, col);
                    //获取区域标记
                    DataTable flagValue = _ser.GetResult(_ser.getSQL("Select_Flag_MAJOR_EVENT", new object[] { EscapeSqlValue(cityNo) }));
                    // The lookup depends only on cityNo, so each column of a row gets the same
                    // result. When it returns no rows, flag keeps its value from an earlier city,
                    // or stays empty at the start.
                    if (flagValue.Rows.Count != 0)
                    {
                        flag = flagValue.Rows[0]["Flag"].ToString();
                    }

                    // The 全网 row always gets flag 0, whatever the lookup returned. Other rows get
                    // the looked-up flag.
                    if (cityNo == "全网")
                    {
                        strSql = strSql + "('" + EscapeSqlValue(cityNo) + "','" + EscapeSqlValue(comment) + "','" + EscapeSqlValue(finishTime) + "','" + rid + "','" + EscapeSqlValue(topicDate) + "','0'),";
                    }
                    else
                    {
                        //市级需要和区域做区分
                        strSql = strSql + "('" + EscapeSqlValue(cityNo) + "','" + EscapeSqlValue(comment) + "','" + EscapeSqlValue(finishTime) + "','" + rid + "','" + EscapeSqlValue(topicDate) + "','" + EscapeSqlValue(flag) + "'),";
                    }
                }


            }
            // Every tuple ends in a comma, and the text goes through DeleteLastCharacter before it
            // is returned.
            return WordOutputUtil.DeleteLastCharacter(strSql);

        }


        /// <summary>
        /// 拼接竞对对比 SQL
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCompINInsertSql(string rid)
        {
            // Builds comparison tuples from stored rows instead of a sheet. For each name in
            // Constant.ProvinceWithoutAll, it reads Select_COMP_IN_DETAIL rows for rid and that
            // name. Each compared pair yields three 8-value tuples: a summary of the own value
            // against the chosen competitor value, then the second row and the first row of the
            // pair.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();

            string strSql = string.Empty;
            string tagValue = string.Empty;
            string indicatorid = string.Empty;
            string indicatorname = string.Empty;
            string idata = string.Empty;
            string sdiId = string.Empty;
            string lastSdiId = string.Empty;
            string lastCompIdata = string.Empty;
            string lastindicatorid = string.Empty;
            string lastindicatorname = string.Empty;
            string compIdata = string.Empty;
            string sdiName =string.Empty;
            string ifIsPositive = string.Empty;


            DataTable tb_ReportData_NHGraph = null;
            //ProvinceWithoutAll  全网除外
            foreach (var province in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                // The pairing below depends on the two rows of one SDIId being adjacent in the
                // order the query returns them.
                tb_ReportData_NHGraph = _ser.GetResult(_ser.getSQL("Select_COMP_IN_DETAIL", new object[] { rid, province }));
                foreach (DataRow dr_CompData in tb_ReportData_NHGraph.Rows)
                {
                    // lastSdiId and the stored first-row values are not reset per province or
                    // after a pair. A row whose SDIId equals the one held from before is therefore
                    // handled as a second row, even at the start of the next province.
                    sdiId = dr_CompData["SDIId"].ToString();
                    if (lastSdiId == sdiId)
                    {
                        compIdata = dr_CompData["COMPIDATA"].ToString();
                        // A pair where both competitor values are empty produces no tuples.
                        if (compIdata == "" && lastCompIdata == "")
                        {
                            lastCompIdata = "";
                            compIdata = "";
                            continue;
                        }
                        else
                        {
                            indicatorid = dr_CompData["Indicatorid"].ToString();
                            indicatorname = dr_CompData["Indicatorname"].ToString();
                            idata = dr_CompData["IData"].ToString();
                            sdiName = dr_CompData["SDIName"].ToString();
                            ifIsPositive = dr_CompData["IISPositive"].ToString();
                            string indicatorNameUnit = dr_CompData["Indicatorname_noneunit"].ToString();

                            double dblan = 0;
                            double dbzhongguo = 0;
                            double dbzg = 0;
                            string filterString = "";
                            double dbmy = Convert.ToDouble(idata);
                            // is_pol is true when the SDIId is in the class member lSatiSDIIds1 or
                            // IISPositive is 1. It only decides which competitor value is chosen.
                            bool is_pol = lSatiSDIIds1.Contains(sdiId) || ifIsPositive == "1";

                            if (lastCompIdata != string.Empty && compIdata != string.Empty)
                            {
                                dblan = Convert.ToDouble(lastCompIdata);
                                dbzhongguo = Convert.ToDouble(compIdata);
                                // With both values present, is_pol takes the lower one and
                                // otherwise the higher one, with ties going to the first row. With
                                // 90 first and 95 second, is_pol picks 90 and the first row's
                                // label; otherwise it picks 95 and the second row's label.
                                if ((is_pol ? dblan : dbzhongguo) <= (is_pol ? dbzhongguo : dblan))
                                {
                                    dbzg = dblan;
                                    filterString = "联通";
                                }
                                else
                                {
                                    dbzg = dbzhongguo;
                                    filterString = "电信";
                                }
                            }

                            // With only one value present, that value and its row's label are
                            // chosen, whatever is_pol is.
                            if (lastCompIdata != string.Empty && compIdata == string.Empty)
                            {
                                dbzg = Convert.ToDouble(lastCompIdata);
                                filterString = "联通";
                            }

                            if (compIdata != string.Empty && lastCompIdata == string.Empty)
                            {
                                dbzg = Convert.ToDouble(compIdata);
                                filterString = "电信";
                            }
                            tagValue = string.Empty;

                            // For SDIIds in lSatiSDIIds1, the tag follows the sign of the chosen
                            // value: positive gives 0, zero gives 2 and negative gives 1. The
                            // chosen value and both competitor values are then rewritten as the
                            // own value minus them. Own 80 with chosen 85 gives tag 0 and a stored
                            // -5.
                            if (lSatiSDIIds1.Contains(sdiId))
                            {
                                if (dbzg > 0)
                                {
                                    tagValue = "0";
                                }

                                if (dbzg == 0)
                                {
                                    tagValue = "2";
                                }

                                if (dbzg < 0)
                                {
                                    tagValue = "1";
                                }

                                dbzg = dbmy - dbzg;
                                if (compIdata != "")
                                {
                                    compIdata = Convert.ToString(dbmy - Convert.ToDouble(compIdata));
                                }

                                if (lastCompIdata != "")
                                {
                                    // lastCompIdata keeps this rewritten difference. A further row
                                    // with the same SDIId therefore compares against the
                                    // difference, not the stored value.
                                    lastCompIdata = Convert.ToString(dbmy - Convert.ToDouble(lastCompIdata));
                                }

                            }
                            else
                            {
                                // For other SDIIds, the tag compares the own value with the chosen
                                // value. With IISPositive 1, own below chosen gives 0 and own
                                // above gives 1; otherwise it is the reverse, and equal gives 2.
                                // IISPositive 0 with own 3.2 and chosen 2.8 gives 0.
                                bool ifzxzb = ifIsPositive == "1";
                                if ((ifzxzb ? dbmy : dbzg) < (ifzxzb ? dbzg : dbmy))
                                {
                                    tagValue = "0";
                                }

                                if (dbmy == dbzg)
                                {
                                    tagValue = "2";
                                }

                                if ((ifzxzb ? dbmy : dbzg) > (ifzxzb ? dbzg : dbmy))
                                {
                                    tagValue = "1";
                                }
                            }
                            // The summary tuple holds rid, province name, SDIId, SDIName, tag, own
                            // value, chosen label and the chosen value or difference, written with
                            // default double formatting.
                            strSql = strSql + "('" + rid + "','" + province + "','" + sdiId + "','" + sdiName + "','" + tagValue + "','" + idata + "','" + filterString + "','" + dbzg + "'),";
                            // The next two tuples carry the second and first row's indicator id
                            // and name, with its value in the sixth position and the tag, label
                            // and value positions empty.
                            strSql = strSql + "('" + rid + "','" + province + "','" + indicatorid + "','" + indicatorname + "','','" + compIdata + "','',''),";
                            strSql = strSql + "('" + rid + "','" + province + "','" + lastindicatorid + "','" + lastindicatorname + "','','" + lastCompIdata + "','',''),";


                        }
                    }
                    else
                    {
                        lastCompIdata = dr_CompData["COMPIDATA"].ToString();
                        lastindicatorid = dr_CompData["Indicatorid"].ToString();
                        lastindicatorname = dr_CompData["Indicatorname"].ToString();
                        //等下一条的ID和本条的ID不同时，更新lastSdiId为本条的ID
                        lastSdiId = sdiId;
                    }
                }
            }


            // Every tuple ends in a comma, and the text goes through DeleteLastCharacter. With no
            // pairs the result comes from the empty string.
            strSql = WordOutputUtil.DeleteLastCharacter(strSql);
            return strSql;
        }


        /// <summary>
        /// 竞对对比，作为3，4级标题下 省公司进地市竞对对比的单个竞对情况。
        /// </summary>
        /// <param name="rid"></param>
        /// <param name="city"></param>
        /// <param name="oneProvinceWord"></param>
        private void GetCompINDes(string rid, string city, WordHelper oneProvinceWord)
        {
            // Writes the competitor paragraph for one city. Rows of Select_COMP_IN_ALL for rid and
            // city are paired by SDIId as in GetCompINInsertSql. A sentence stating the own value
            // is inferior (劣于) to the chosen competitor value is appended for each pair where that
            // holds.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();

            StringBuilder res = new StringBuilder();
            string sdiId = string.Empty;
            string lastSdiId = string.Empty;
            string lastCompIdata = string.Empty;
            string compIdata = string.Empty;
            string unitText = string.Empty;
            string sdiName = string.Empty;
            string ifIsPositive = string.Empty;
            string indicatorIdata = string.Empty;
            string indicatorNameUnit = string.Empty;
            DataTable tb_ReportData_NHGraph = null;
            //可能会返回多个行，城市内每行是一个竞对和市公司的比较 
            tb_ReportData_NHGraph = _ser.GetResult(_ser.getSQL("Select_COMP_IN_ALL", new object[] { rid, city }));
            // The city name opens the text only when the query returns rows. With no rows, nothing
            // is written at all.
            if (tb_ReportData_NHGraph.Rows.Count != 0)
            {
                res.Append(city);
            }
            foreach (DataRow dr_CompData in tb_ReportData_NHGraph.Rows)
            {
                sdiId = dr_CompData["SDIId"].ToString();
                // The first row of an SDIId stores its value, and each following row with that
                // SDIId is compared against it. This state spans the whole result.
                if (lastSdiId == sdiId)
                {
                    compIdata = dr_CompData["COMPIDATA"].ToString();

                    if ((!(compIdata == "" && lastCompIdata == "")) && (WordOutputUtil.IsNumber(lastCompIdata) || WordOutputUtil.IsNumber(compIdata)))
                    {
                        dr_CompData["BIndicatorid"].ToString();
                        indicatorIdata = dr_CompData["IData"].ToString();
                        sdiName = dr_CompData["SDIName"].ToString();
                        ifIsPositive = dr_CompData["IISPositive"].ToString();
                        indicatorNameUnit = dr_CompData["Indicatorname_noneunit"].ToString();
                        double dblan = 0;
                        double dbcomp = 0;
                        double dbcomp1 = 0;
                        string filterString = "";
                        double dbmy = Convert.ToDouble(indicatorIdata);
                        // Here is_pol comes from IISPositive alone, without the lSatiSDIIds1 check
                        // used in GetCompINInsertSql.
                        bool is_pol = ifIsPositive == "1";
                        // With both values numeric, is_pol takes the lower one and otherwise the
                        // higher one, with ties going to the first row. If no branch applies, for
                        // example one value numeric and the other non-empty text, the chosen value
                        // stays 0 with an empty label.
                        if (lastCompIdata != string.Empty && compIdata != string.Empty && WordOutputUtil.IsNumber(lastCompIdata) && WordOutputUtil.IsNumber(compIdata))
                        {
                            dblan = Convert.ToDouble(lastCompIdata);
                            dbcomp = Convert.ToDouble(compIdata);
                            if ((is_pol ? dblan : dbcomp) <= (is_pol ? dbcomp : dblan))
                            {
                                dbcomp1 = dblan;
                                filterString = "联通";
                            }
                            else
                            {
                                dbcomp1 = dbcomp;
                                filterString = "电信";
                            }
                        }
                        if (lastCompIdata != string.Empty && WordOutputUtil.IsNumber(lastCompIdata) && compIdata == string.Empty)
                        {
                            dbcomp1 = Convert.ToDouble(lastCompIdata);
                            filterString = "联通";
                        }
                        if (compIdata != string.Empty && WordOutputUtil.IsNumber(compIdata) && lastCompIdata == string.Empty)
                        {
                            dbcomp1 = Convert.ToDouble(compIdata);
                            filterString = "电信";
                        }

                        //去掉指标名称中的数量级限制（速率[A时间隔/AB时间隔曲线(下行)-CMCC])(kbps)
                        unitText = sdiName.Replace(indicatorNameUnit, "");
                        //去掉括号 
                        unitText = unitText.Replace("(", "").Replace(")", "").Replace("（", "").Replace("）", "");
                        // The sentence is added only when is_pol and the own value is above the
                        // chosen one, or when not is_pol and it is below. Not is_pol with own 85
                        // and chosen 90 adds it; equal values add nothing. The unit is SDIName
                        // with the unit-free name and all brackets removed, so 速率(kbps) minus 速率
                        // gives kbps.
                        if ((is_pol ? dbmy : dbcomp1) > (is_pol ? dbcomp1 : dbmy))
                        {                        
                            res.Append( "移动" + indicatorNameUnit + WordOutputUtil.HandleDecimal(dbmy.ToString()) + unitText).Append("，劣于强势竞对（").Append(filterString).Append(WordOutputUtil.HandleDecimal(dbcomp1.ToString()) + unitText).Append("）。");
                        }
                    }
                }
                else
                {
                    lastCompIdata = dr_CompData["COMPIDATA"].ToString();
                    dr_CompData["BIndicatorid"].ToString();
                    lastSdiId = sdiId;
                }
            }


            // The heading and text are written only when the query returned rows. A city with rows
            // but no matching pair still gets the heading and the bare city name.
            if (tb_ReportData_NHGraph.Rows.Count != 0)
            {
                oneProvinceWord.ExportTxt("◆竞对对比", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize,false);
                oneProvinceWord.ExportTxt(res.ToString() + "\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }

        }

        /// <summary>
        /// 拼接举重若轻重要支撑事件 SQL 
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetMajorSupportEventInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Reads score blocks from one sheet into 7-value tuples. Each tuple holds a fixed
            // province name, rid, a 0 or 1 flag, the row label, the item name, the score and a
            // month label.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();

            string strSql = string.Empty;

            string provinceName = string.Empty;
            string topicDate = string.Empty;
            string returnValue = string.Empty;
            string itemName = string.Empty;
            string itemScore = string.Empty;
            int rowNum = excelNPOITool.getRowNum(sheetName);
            int colNum = excelNPOITool.getColNum(sheetName);

            provinceName = "青岛QY";
            // The month label comes from row 1, column 4. If it is numeric text, it is read as an
            // Excel serial date and formatted as year-month; otherwise it is used as typed.
            topicDate = excelNPOITool.getCellValue(sheetName, 1, 4);
            string topicDate1 = topicDate;
            if (!string.IsNullOrEmpty(topicDate) && Regex.IsMatch(topicDate, "^-?[0-9.]+$"))
            {
                DateTime dtFrom1900 = DateTime.FromOADate(Convert.ToDouble(topicDate));
                topicDate1 = dtFrom1900.ToString("yyyy年M月");
            }
            // rowSha marks the header row of the current block. Each row with a blank column 0
            // sets it to the next row, and it is 0 before the first blank row. rowTotal is the
            // number of items read across one block row.
            int rowSha = 0;
            int rowTotal = 6;
            for (int row = 1; row <= rowNum; row++)
            {
                returnValue = excelNPOITool.getCellValue(sheetName, row, 0);

                if (string.IsNullOrEmpty(returnValue))
                {
                    rowSha = row + 1;
                    continue;
                }
                // A header whose column 1 reads 总分 marks a total-score block. Each non-blank row
                // in it gives tuples with the score from column 1 of that same row.
                itemName = excelNPOITool.getCellValue(sheetName, rowSha, 1);
                if (itemName == "总分")
                {
                    itemScore = excelNPOITool.getCellValue(sheetName, row, 1);
                    // A row labelled 城市 is written twice: once as itself with flag 0, and once
                    // under the province name with flag 1. Other labels get only the flag 0 tuple.
                    if (returnValue == "城市")
                    {
                        strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','0','" + EscapeSqlValue(returnValue) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";
                        strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','1','" + EscapeSqlValue(provinceName) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";
                    }
                    else
                    {
                        strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','0','" + EscapeSqlValue(returnValue) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";

                    }
                    continue;
                }
                // In other blocks, the label and scores are taken three rows below the current
                // row. The current row only triggers the read, and nothing is written when column
                // 0 three rows down is blank.
                returnValue = excelNPOITool.getCellValue(sheetName, row + 3, 0);
                if (!string.IsNullOrEmpty(returnValue))
                {
                    // Items sit in groups of three columns. Item c reads its name from the header
                    // at column 1 + 3(c-1) and its score at column 2 + 3(c-1), so item 1 uses
                    // columns 1 and 2 and item 6 uses 16 and 17.
                    for (int col = 1; col <= rowTotal; col++)
                    {
                        itemName = excelNPOITool.getCellValue(sheetName, rowSha, 1 + ((col - 1) * 3));
                        itemScore = excelNPOITool.getCellValue(sheetName, row + 3, 2 + ((col - 1) * 3));

                        // The same 城市 duplication applies here, with flag 1 placing the scores
                        // under the province name.
                        if (returnValue == "城市")
                        {
                            strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','0','" + EscapeSqlValue(returnValue) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";
                            strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','1','" + EscapeSqlValue(provinceName) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";
                        }
                        else
                        {
                            strSql = strSql + "('" + EscapeSqlValue(provinceName) + "','" + rid + "','0','" + EscapeSqlValue(returnValue) + "','" + EscapeSqlValue(itemName) + "','" + EscapeSqlValue(itemScore) + "','" + EscapeSqlValue(topicDate1) + "'),";
                        }
                    }
                }

            }
            // Every tuple ends in a comma, and the text goes through DeleteLastCharacter before it
            // is returned.
            return WordOutputUtil.DeleteLastCharacter(strSql);
        }

        /// <summary>
        /// 拼接轮动变化并描述SQL 
        /// </summary>
        /// <param name="worserOrBetterDimTb">描述中排名变化不应该len()>=4，而是(lastRank-rank-3)>0</param>
        public void TotalIndexChangeDes(WordHelper oneProvinceWord, DataTable tb_rankChange, DataTable worserOrBetterDimTb, string worseLimit, bool upFlag, string rid)
        {
            // Writes the ranking-change section. A summary line lists the cities whose rank moved
            // by more than worseLimit, grouped by the size of the move. Then, for each such city,
            // it writes its rank sentence, the dimensions that moved and the indicators of each
            // dimension from the betterInds or worserInds query.
            BaseService _ser = new RALRAVIA.DataAccess.BaseService();

            // upFlag selects the four phrases used throughout: the header, the summary verb, the
            // verb for city and dimension sentences, and the verb for indicator changes.
            string tempVariable = upFlag ? "综合排名进步5名以上的省份包括：" : "综合排名退步5名以上的省份包括：";
            string compareByRank =upFlag ? "上升" : "下降";
            string changeVerb = upFlag ? "提升" : "下降";
            string compareByScore = upFlag ? "改善" : "劣化";
            oneProvinceWord.ExportTxtWithoutChangeline(tempVariable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            // worseLimit is spliced into a DataTable.Select expression, so it has to be numeric
            // text. With upFlag, a row qualifies when LAST_RANK - RANK exceeds it (12 to 4 with
            // limit 5 gives 3 > 0) and rows sort by orderChange descending. Otherwise RANK -
            // LAST_RANK must exceed it, and rows sort ascending.
            DataRow[] worserTb = upFlag ? tb_rankChange.Select("LAST_RANK - RANK -" + worseLimit + " > 0", "orderChange DESC") : tb_rankChange.Select("RANK - LAST_RANK -" + worseLimit + " > 0", "orderChange ASC");
            int baseNum;
            int num;
            string cityNo;
            string filterString;
            DataRow[] worserDim;
            string dimNames;
            string lastDimRanks;
            string dimId;
            string worserIndsSql;
            string betterIndsSql;
            DataTable worserTbForChange;
            string sdiName;
            string indicatorNameUnit;
            string indDataWithoutUnit;
            string indFromLastRid;
            string indUnit;
            if (worserTb.Length > 0)
            {
                tempVariable = "";
                // Move sizes are compared as orderChange with any minus sign removed, and the
                // grouping relies on rows of equal size being adjacent after the sort.
                baseNum = Convert.ToInt32(worserTb[0]["orderChange"].ToString().Replace("-", ""));
                // A city is written only when the next city's size is known. Equal sizes are
                // joined with 、, and the size follows the last city of a group. Sizes 8, 8, 6 for
                // A, B, C give A、B上升8名，, and C上升6名， is added after the loop.
                for (num = 1; num < worserTb.Length; num++)
                {
                    int actualNum = Convert.ToInt32(worserTb[num]["orderChange"].ToString().Replace("-", ""));
                    if (baseNum != actualNum)
                    {
                        tempVariable = tempVariable + worserTb[num - 1]["CITY_NO"].ToString() + compareByRank + baseNum + "名，";
                        baseNum = actualNum;
                    }
                    else
                    {
                        tempVariable = tempVariable + worserTb[num - 1]["CITY_NO"].ToString() + "、";
                        if (num == worserTb.Length - 1)
                        {
                            tempVariable = tempVariable + worserTb[num]["CITY_NO"].ToString() + compareByRank + baseNum + "名，";
                        }
                    }
                }
                // The last city is added here only when it stands alone in its group. If it shared
                // the previous size, the loop already wrote it. With a single row, the loop does
                // not run and this line writes it.
                if (worserTb.Length == 1 || Convert.ToInt32(worserTb[worserTb.Length - 2]["orderChange"].ToString().Replace("-", "")) != baseNum)
                {
                    tempVariable = tempVariable + worserTb[worserTb.Length - 1]["CITY_NO"].ToString() + compareByRank + baseNum + "名，";
                }
            }
            // When no row qualified, tempVariable still holds the header text. That text goes
            // through DeleteLastCharacter, gets a full stop and is written a second time.
            tempVariable = WordOutputUtil.DeleteLastCharacter(tempVariable) + "。";
            oneProvinceWord.ExportTxt(tempVariable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

            //对于其中每个退步城市，编写退步内容
            for (int i = 0; i < worserTb.Length; i++)
            {
                cityNo = worserTb[i]["CITY_NO"].ToString();
                filterString = "CITY_NO = '" + cityNo + "'";
                // Constant.BeforeFifthChnStr[i] gives the prefix for the i-th city, so it needs an
                // entry for each qualifying city.
                oneProvinceWord.ExportTxtWithoutChangeline(Constant.BeforeFifthChnStr[i] + cityNo, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, true, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);

                // The move is shown as orderChange with its minus sign removed.
                tempVariable = "本期综合排名第" + worserTb[i]["RANK"].ToString() + "，相比上期第" + worserTb[i]["LAST_RANK"].ToString() + "，" + changeVerb + worserTb[i]["orderChange"].ToString().Replace("-", "") + "名。";
                // The city's dimensions are picked with the same worseLimit rule applied to
                // lastRank and RANK. They sort by rankChange, ascending with upFlag and descending
                // otherwise.
                worserDim = upFlag ? worserOrBetterDimTb.Select(filterString + " AND lastRank - RANK - " + worseLimit + " > 0  ", "rankChange ASC") : worserOrBetterDimTb.Select(filterString + " AND RANK - lastRank - " + worseLimit + " > 0  ", "rankChange DESC");
                dimNames = "";
                lastDimRanks = "";
                foreach (DataRow item in worserDim)
                {
                    dimNames = dimNames + item["DimName"].ToString() + "、";
                    lastDimRanks = lastDimRanks + item["rankChange"].ToString() + "、";
                }
                dimNames = WordOutputUtil.DeleteLastCharacter(dimNames);
                lastDimRanks = WordOutputUtil.DeleteLastCharacter(lastDimRanks).Replace("-", "");
                // Names and moves are joined in the same order, so the n-th move belongs to the
                // n-th name. 分别 is inserted only when more than one dimension is listed. With
                // none, the sentence still ends with the verb phrase and empty lists.
                tempVariable = tempVariable + dimNames + changeVerb + "较多，排名" + (worserDim.Length > 1 ? "分别" : "") + changeVerb + lastDimRanks + "名。";

                oneProvinceWord.ExportTxt(tempVariable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                foreach (DataRow dr in worserDim)
                {
                    dimId = dr["SDimID"].ToString();
                    // Both queries are built but only one runs: betterInds when upFlag, worserInds
                    // otherwise. specialFilterOfInd107 is a class member passed as the fourth
                    // argument.
                    worserIndsSql = _ser.getSQL("worserInds", new object[] { rid, cityNo, dimId, specialFilterOfInd107 });
                    betterIndsSql = _ser.getSQL("betterInds", new object[] { rid, cityNo, dimId, specialFilterOfInd107 });
                    worserTbForChange = upFlag ? _ser.GetResult(betterIndsSql) : _ser.GetResult(worserIndsSql);

                    // A dimension whose query returns no rows adds no paragraph.
                    if (worserTbForChange.Rows.Count > 0)
                    {
                        tempVariable = dr["DimName"].ToString() + "评分排名第" + dr["RANK"].ToString() + "。";
                        foreach (DataRow drr in worserTbForChange.Rows)
                        {
                            sdiName = drr["SDIName"].ToString();
                            //获取后面的单位
                            indUnit = "";
                            indicatorNameUnit = drr["Indicatorname_noneunit"].ToString();
                            indDataWithoutUnit = WordOutputUtil.HandleDecimal(drr["IData"].ToString());
                            indFromLastRid = WordOutputUtil.HandleDecimal(drr["LAST_SCORE"].ToString());
                            // The unit is trimmed and stripped of CR and LF so it joins the
                            // sentence on one line.
                            indUnit = drr["unit"].ToString().Trim().Replace("\r", "").Replace("\n", "");
                            tempVariable = tempVariable + indicatorNameUnit + indDataWithoutUnit + indUnit + "，排名第" + drr["RANK"].ToString() + (indFromLastRid != "" ? "，相比上期" + indFromLastRid + indUnit + compareByScore + WordOutputUtil.CHANGE_MARGIN1(sdiName, Convert.ToDouble(indDataWithoutUnit), Convert.ToDouble(indFromLastRid), indUnit) + "；" : "；");
                        }
                        tempVariable = WordOutputUtil.DeleteLastCharacter(tempVariable) + "。";
                        oneProvinceWord.ExportTxt(tempVariable, ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
                    }

                }
                // A separate newline paragraph closes each city's block.
                oneProvinceWord.ExportTxt("\n", ParagraphLevelFontStyle.Color, ParagraphLevelFontStyle.Font, ParagraphLevelFontStyle.Underline, ParagraphLevelFontStyle.Delline, ParagraphLevelFontStyle.Font_Bold, ParagraphLevelFontStyle.Font_italic, ParagraphLevelFontStyle.FontSize, false);
            }
        }
    }
}
