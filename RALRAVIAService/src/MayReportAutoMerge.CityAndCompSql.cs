/*
 * Turns worksheets of a report workbook, read through QNPOIHelper at fixed row and column
 * positions, into the VALUES lists of multi-row SQL inserts, with one table layout per method.
 * Cell text is concatenated into quoted tuples, mostly after EscapeSqlValue and usually led or
 * joined by the current period id rid. Each list is finished either with
 * WordOutputUtil.DeleteLastCharacter or, in one method, with a closing tuple that has no comma.
 * InsertCityBusi runs its own inserts through BaseService in batches and returns a failure as a
 * message, while the other eight methods only return the string for the caller to run. Three
 * methods query BaseService for the previous period's rows to fill last-period values and
 * differences, and the methods keep all their state in locals.
 */
using RALRAVIA.DataAccess;
using RALRAVIA.Model;
using RALRAVIA.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace RALRAVIA.Service
{
    public partial class MayReportAutoMerge
    {
        /// <summary>
        /// 拼接采集规范的评测期数据源table的插入SQL
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCollectProcessTrueInsertSql(QNPOIHelper excelNPOITool, string rid)
        {
            // Each sheet found contributes three tuples (rid, sheet, band code, first count,
            // second count). After all sheets come three summed rows and, when any counted column
            // was seen, three percentage rows.
            var allInsertInfo = string.Empty;

            // 全网合计数
            int totalNegativeLt100Count = 0, totalPositiveLt100Count = 0, totalNegativeBtw50100Count = 0, totalPositiveBtw50100Count = 0, totalNegativeBtw3050Count = 0, totalPositiveBtw3050Count = 0;

            // Counts every column, across all sheets, whose header cell in row 2 is non-empty. It
            // is the divisor of the percentage rows, so those rows are written only when it is
            // above zero.
            int totalDataLineCount = 0;

            // Only sheets that findWorksheet reports present are read. A missing sheet adds no
            // tuples and nothing to the totals, but the summed rows are still written, so the
            // returned string is never empty.
            List<string> SheetNameList = new List<string>() { "无线优化处", "网络监控处", "互联网资源管理处", "国际与集客业务支撑处" };

            foreach (string sheetName in SheetNameList)
            {
                if (excelNPOITool.findWorksheet(sheetName))
                {
                    // 当前表格的失效记录数
                    int negativeLt100Count = 0;
                    // 当前表格的生效记录数
                    int positiveLt100Count = 0;
                    // 当前表格的失效记录数
                    int negativeBtw50100Count = 0;
                    // 当前表格的生效记录数
                    int positiveBtw50100Count = 0;
                    // 当前表格的失效记录数
                    int negativeBtw3050Count = 0;
                    // 当前表格的生效记录数
                    int positiveBtw3050Count = 0;

                    // Holds the absolute cell value times 100. A cell of -0.6 becomes 60 and falls
                    // in band 1, so positive and negative values count alike.
                    var negAndPositive = (double)0;

                    var wildCard = string.Empty;

                    var provinceName = string.Empty;

                    var temp = string.Empty;

                    // 获取当前表格的行列数
                    int rowCount = excelNPOITool.getRowNum(sheetName), colCount = excelNPOITool.getColNum(sheetName);
                    // 遍历列
                    for (int column = 3; column < colCount; column = column + 3)
                    {
                        // 获取第三行列名
                        wildCard = excelNPOITool.getCellValue(sheetName, 2, column);
                        // Columns are read every third one starting at 3 (3, 6, 9, …). A column
                        // with an empty header in row 2 is skipped entirely and is not counted in
                        // totalDataLineCount.
                        if (!string.IsNullOrEmpty(wildCard))
                        {
                            // 布尔值标识
                            var isfirstlt100 = true;
                            var isfirst50100 = true;
                            var isfirst3050 = true;

                            // This runs before any row is read, so a column whose data cells are
                            // all blank still enlarges both percentage divisors.
                            totalDataLineCount++;

                            // 遍历行（要验证的数据）
                            for (int row = 3; row <= rowCount; row++)
                            {
                                //获取A列省份名称
                                provinceName = excelNPOITool.getCellValue(sheetName, row, 0);

                                // Data rows start at row 3, below the header in row 2. A row with
                                // no province name in column 0 is skipped.
                                if (!string.IsNullOrEmpty(provinceName))
                                {
                                    // 获取当前的词条value
                                    temp = excelNPOITool.getCellValue(sheetName, row, column).Trim();
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        negAndPositive = Math.Abs(Convert.ToDouble(temp)) * 100;
                                        // Bands are exclusive and tested from the top: above 100
                                        // is band 0, (50,100] is band 1, (30,50] is band 2, and 30
                                        // or below counts nowhere. Trace: 1.2 gives 120 and band
                                        // 0, 0.5 gives 50 and band 2, and 0.3 gives 30 and no
                                        // band.
                                        if (negAndPositive > 100)
                                        {
                                            // On the first hit in this column both counters rise;
                                            // later hits in the same column raise only the cell
                                            // counter.
                                            if (isfirstlt100)
                                            {
                                                negativeLt100Count++;
                                                isfirstlt100 = false;

                                                positiveLt100Count++;
                                            }
                                            else
                                            {
                                                positiveLt100Count++;
                                            }
                                        }
                                        else if (negAndPositive > 50 && negAndPositive <= 100)
                                        {
                                            // The same first-hit rule applies, here for the
                                            // (50,100] band.
                                            if (isfirst50100)
                                            {
                                                negativeBtw50100Count++;
                                                isfirst50100 = false;

                                                positiveBtw50100Count++;
                                            }
                                            else
                                            {
                                                positiveBtw50100Count++;
                                            }
                                        }
                                        else if (negAndPositive > 30 && negAndPositive <= 50)
                                        {
                                            // The same first-hit rule applies, here for the
                                            // (30,50] band.
                                            if (isfirst3050)
                                            {
                                                negativeBtw3050Count++;
                                                isfirst3050 = false;

                                                positiveBtw3050Count++;
                                            }
                                            else
                                            {
                                                positiveBtw3050Count++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The third value is the band code written as text: '0' for above 100, '1' for
                    // (50,100] and '2' for (30,50]. The counts are quoted as well.
                    allInsertInfo += "('" + rid + "','" + sheetName + "','0','" + negativeLt100Count + "','" + positiveLt100Count + "'),";
                    allInsertInfo += "('" + rid + "','" + sheetName + "','1','" + negativeBtw50100Count + "','" + positiveBtw50100Count + "'),";
                    allInsertInfo += "('" + rid + "','" + sheetName + "','2','" + negativeBtw3050Count + "','" + positiveBtw3050Count + "'),";

                    // Totals are updated only inside the found-sheet branch, so a missing sheet
                    // cannot shift them.
                    totalNegativeLt100Count = totalNegativeLt100Count + negativeLt100Count;
                    totalPositiveLt100Count = totalPositiveLt100Count + positiveLt100Count;
                    totalNegativeBtw50100Count = totalNegativeBtw50100Count + negativeBtw50100Count;
                    totalPositiveBtw50100Count = totalPositiveBtw50100Count + positiveBtw50100Count;
                    totalNegativeBtw3050Count = totalNegativeBtw3050Count + negativeBtw3050Count;
                    totalPositiveBtw3050Count = totalPositiveBtw3050Count + positiveBtw3050Count;
                }
            }

            // The summed rows use the literal label shown and are appended even when no sheet was
            // found, in which case all six counts are 0.
            allInsertInfo += "('" + rid + "','合计','0','" + totalNegativeLt100Count + "','" + totalPositiveLt100Count + "'),";
            allInsertInfo += "('" + rid + "','合计','1','" + totalNegativeBtw50100Count + "','" + totalPositiveBtw50100Count + "'),";
            allInsertInfo += "('" + rid + "','合计','2','" + totalNegativeBtw3050Count + "','" + totalPositiveBtw3050Count + "'),";

            // Skipping these rows when no column was counted avoids dividing by zero.
            if (totalDataLineCount != 0)
            {
                // The first percentage is columns with a hit over all counted columns; the second
                // is hit cells over 31 times the column count. Adding 0.0 makes the division
                // floating point, since with int operands 1/4 would be 0. Trace with 4 columns, a
                // negative total of 1 and a positive total of 10: 1/4*100 = 25 and 10/124*100 ≈
                // 8.0645, each passed to HandleDecimal with 2 and suffixed with %.
                allInsertInfo += "('" + rid + "','差异数据占比','0','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalNegativeLt100Count) / totalDataLineCount * 100), 2) + "%','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalPositiveLt100Count) / (31 * totalDataLineCount) * 100), 2) + "%'),";
                allInsertInfo += "('" + rid + "','差异数据占比','1','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalNegativeBtw50100Count) / totalDataLineCount * 100), 2) + "%','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalPositiveBtw50100Count) / (31 * totalDataLineCount) * 100), 2) + "%'),";
                allInsertInfo += "('" + rid + "','差异数据占比','2','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalNegativeBtw3050Count) / totalDataLineCount * 100), 2) + "%','" + WordOutputUtil.HandleDecimal(Convert.ToString((0.0 + totalPositiveBtw3050Count) / (31 * totalDataLineCount) * 100), 2) + "%'),";
            }

            // Every tuple in this method, the last included, ends with a comma, and
            // DeleteLastCharacter is applied once to the whole string before it is returned.
            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 插入city_busi数据到数据库表中
        /// </summary>
        /// <param name="excelNPOITool">QNPOI操作对象</param>
        /// <param name="rid">当前期号</param>
        /// <param name="sheetName">Excel表名称</param>
        private string InsertCityBusi(QNPOIHelper excelNPOITool, string rid, string sheetName, string lastRid)
        {
            // 声明数据服务基类对象
            var wordTableService = new BaseService();

            // This method runs its inserts itself. It returns null when no exception occurred and
            // the exception message when anything throws, so the caller must test for a non-null
            // result. Batches already handed to RunSQL before an exception are not undone here.
            try
            {
                var allInsertInfo = string.Empty;

                var BUSIID = string.Empty;

                var CITYNAME = string.Empty;

                var provincename = string.Empty;

                var BUSINAME = string.Empty;

                var DINAME = string.Empty;

                var SDIVALUE = string.Empty;

                var lastRidSDIVALUE = string.Empty;

                var sdichange = string.Empty;

                var indName = string.Empty;

                // A missing sheet performs no inserts and still returns null.
                if (excelNPOITool.findWorksheet(sheetName))
                {
                    // 获取表格的行列数
                    int rowCount = excelNPOITool.getRowNum(sheetName), colCount = excelNPOITool.getColNum(sheetName);

                    // 行指针
                    for (int row = 1; row <= rowCount; row++)
                    {
                        // 获取城市名称（对应数据库的cityname）
                        CITYNAME = excelNPOITool.getCellValue(sheetName, row, 1);

                        // Column 1 holds the city, column 2 the province, and indicator values
                        // start at column 3, each headed by its indicator name in row 0. Rows with
                        // an empty city are skipped, and row 0 is never treated as data.
                        if (!string.IsNullOrEmpty(CITYNAME))
                        {
                            // 获取省份名称
                            provincename = excelNPOITool.getCellValue(sheetName, row, 2);

                            // 列指针
                            for (int column = 3; column < colCount; column++)
                            {
                                //获取专业指标
                                indName = excelNPOITool.getCellValue(sheetName, 0, column);

                                // 获取当前指标的具体信息
                                if (!string.IsNullOrEmpty(indName))
                                {
                                    // These are cleared per indicator so that values found for the
                                    // previous column do not carry into this tuple when a lookup
                                    // comes back empty.
                                    BUSIID = string.Empty;
                                    BUSINAME = string.Empty;
                                    DINAME = string.Empty;
                                    lastRidSDIVALUE = string.Empty;
                                    sdichange = string.Empty;

                                    // Indicator metadata is copied only when the lookup returns
                                    // exactly one row. Zero or several rows leave BUSIID, BUSINAME
                                    // and DINAME empty, which makes the previous-period query
                                    // below search with an empty DINAME.
                                    var saveBaseInfo = wordTableService.GetResult(wordTableService.getSQL("Select_IndInfo_CityIndSet", EscapeSqlValue(indName)));

                                    if (saveBaseInfo != null)
                                    {
                                        if (saveBaseInfo.Rows.Count == 1)
                                        {
                                            BUSIID = saveBaseInfo.Rows[0]["BUSIID"].ToString();

                                            BUSINAME = saveBaseInfo.Rows[0]["BUSINAME"].ToString();

                                            DINAME = saveBaseInfo.Rows[0]["DINAME"].ToString();
                                        }
                                    }

                                    // 获取指标值（对应数据库的sdivalue）
                                    SDIVALUE = excelNPOITool.getCellValue(sheetName, row, column);

                                    // The previous-period lookup runs only when lastRid is
                                    // non-empty. It issues one query per cell, matching city,
                                    // province and DINAME, and uses only the first returned row.
                                    if (!string.IsNullOrEmpty(lastRid))
                                    {
                                        var lastRidSaveInfo = wordTableService.GetResult(wordTableService.getSQL("Select_lastRidData_CityBusi", lastRid, EscapeSqlValue(CITYNAME), EscapeSqlValue(provincename), EscapeSqlValue(DINAME)));
                                        if (lastRidSaveInfo.Rows.Count != 0)
                                        {
                                            lastRidSDIVALUE = lastRidSaveInfo.Rows[0]["SDIVALUE"].ToString();

                                            // The change is current minus previous and is computed
                                            // only when both values pass WordOutputUtil.IsNumber.
                                            // Trace: 95.5 now and 93 before give "2.5", while a
                                            // blank or non-numeric side leaves sdichange empty.
                                            if (SDIVALUE != "" && lastRidSDIVALUE != "" && WordOutputUtil.IsNumber(SDIVALUE) && WordOutputUtil.IsNumber(lastRidSDIVALUE))
                                            {
                                                sdichange = Convert.ToString(Convert.ToDouble(SDIVALUE) - Convert.ToDouble(lastRidSDIVALUE));
                                            }
                                        }
                                    }

                                    // The nine values go in this order: rid, city, province,
                                    // BUSIID, BUSINAME, DINAME, current value, previous value,
                                    // change.
                                    allInsertInfo += "('" + rid + "','" + EscapeSqlValue(CITYNAME) + "','" + EscapeSqlValue(provincename) + "','" + EscapeSqlValue(BUSIID) + "','" + EscapeSqlValue(BUSINAME) + "','" + EscapeSqlValue(DINAME) + "','" + EscapeSqlValue(SDIVALUE) + "','" + EscapeSqlValue(lastRidSDIVALUE) + "','" + EscapeSqlValue(sdichange) + "'" + "),";
                                }
                            }

                            // This flushes after each row whose index is a multiple of 20, so a
                            // batch holds the tuples of up to 20 sheet rows, one tuple per
                            // indicator column with a header. The test sits inside the city check,
                            // so if such a row has no city the batch keeps growing until the next
                            // qualifying multiple.
                            if (row % 20 == 0)
                            {
                                // DeleteLastCharacter is applied to the batch before it is handed
                                // to Insert_APP_CITY_BUSI, and the buffer is then emptied so the
                                // next batch starts fresh.
                                allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

                                wordTableService.RunSQL(wordTableService.getSQL("Insert_APP_CITY_BUSI", allInsertInfo));

                                allInsertInfo = "";
                            }
                        }
                    }

                    // This sends whatever remains after the last flush and is skipped when nothing
                    // is pending.
                    if (!string.IsNullOrEmpty(allInsertInfo))
                    {
                        allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

                        wordTableService.RunSQL(wordTableService.getSQL("Insert_APP_CITY_BUSI", allInsertInfo));
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 拼接city数据源table的插入SQL
        /// </summary>
        /// <param name="excelNPOITool">QNPOI操作对象</param>
        /// <param name="sheetName">Excel表名称</param>
        private string GetCityBaseInsertSql(QNPOIHelper excelNPOITool, string sheetName)
        {
            // Produces one 27-value tuple per sheet row with a city name, taking columns 0 to 26
            // strictly in order. Unlike most builders here, the tuples carry no rid.
            var allInsertInfo = string.Empty;

            var cityName = string.Empty;
            var provinceName = string.Empty;
            var isCMCC = string.Empty;
            var BROADBAND_NETWORK_END_USER_COUNT = string.Empty;
            var FIXED_MOBILE_PENETRATION_RATE = string.Empty;
            var HD_IPTV_RATE = string.Empty;
            var mobileUserProportion = string.Empty;
            var mobileUserTargetScore = string.Empty;
            var LTE_TARGET_SCORE = string.Empty;
            var mobileLTENetworkSort = string.Empty;
            var fixedUserProportion = string.Empty;
            var fixedUserTargetScore = string.Empty;
            var fixedNetworkSort = string.Empty;
            var DATA_PROPORTION = string.Empty;
            var DATA_TARGET_SCORE = string.Empty;
            var DATA_NETWORK_SORT = string.Empty;
            var VIDEO_PROPORTION = string.Empty;
            var VIDEO_TARGET_SCORE = string.Empty;
            var VIDEO_NETWORK_SORT = string.Empty;
            var OTHER_TARGET_SCORE = string.Empty;
            var OTHER_NETWORK_SORT = string.Empty;
            var INTERNAL_TARGET_SCORE = string.Empty;
            var EXTERNAL_TARGET_SCORE = string.Empty;
            var REGIONAL_SORT = string.Empty;
            var EXTRA_FIELD_1 = string.Empty;
            var EXTRA_FIELD_2 = string.Empty;
            var EXTRA_FIELD_3 = string.Empty;

            if (excelNPOITool.findWorksheet(sheetName))
            {
                // 获取表格的行列数
                int rowCount = excelNPOITool.getRowNum(sheetName);

                // The index is reset to 0 for every row and advanced by each read, so each
                // variable is bound to a column only by its position in the sequence below. Adding
                // or removing a read shifts every later field, and the tuple order has to follow.
                int columnIndex = 0;

                // 行指针
                for (int row = 1; row <= rowCount; row++)
                {
                    columnIndex = 0;

                    // 第一列是城市
                    cityName = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                    // Rows start at 1, so the header in row 0 is not stored. A row with an empty
                    // city in column 0 is skipped and its other columns are not read.
                    if (!string.IsNullOrEmpty(cityName))
                    {
                        // 其他列值
                        provinceName = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        // Every value after the city passes through
                        // WordOutputUtil.transformExcelData before it is escaped; the city itself
                        // is stored as read.
                        provinceName = WordOutputUtil.transformExcelData(provinceName);

                        isCMCC = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        isCMCC = WordOutputUtil.transformExcelData(isCMCC);

                        BROADBAND_NETWORK_END_USER_COUNT = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        BROADBAND_NETWORK_END_USER_COUNT = WordOutputUtil.transformExcelData(BROADBAND_NETWORK_END_USER_COUNT);

                        FIXED_MOBILE_PENETRATION_RATE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        FIXED_MOBILE_PENETRATION_RATE = WordOutputUtil.transformExcelData(FIXED_MOBILE_PENETRATION_RATE);

                        HD_IPTV_RATE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        HD_IPTV_RATE = WordOutputUtil.transformExcelData(HD_IPTV_RATE);

                        mobileUserProportion = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        mobileUserProportion = WordOutputUtil.transformExcelData(mobileUserProportion);

                        mobileUserTargetScore = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        mobileUserTargetScore = WordOutputUtil.transformExcelData(mobileUserTargetScore);

                        LTE_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        LTE_TARGET_SCORE = WordOutputUtil.transformExcelData(LTE_TARGET_SCORE);

                        mobileLTENetworkSort = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        mobileLTENetworkSort = WordOutputUtil.transformExcelData(mobileLTENetworkSort);

                        fixedUserProportion = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        fixedUserProportion = WordOutputUtil.transformExcelData(fixedUserProportion);

                        fixedUserTargetScore = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        fixedUserTargetScore = WordOutputUtil.transformExcelData(fixedUserTargetScore);

                        fixedNetworkSort = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        fixedNetworkSort = WordOutputUtil.transformExcelData(fixedNetworkSort);

                        DATA_PROPORTION = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        DATA_PROPORTION = WordOutputUtil.transformExcelData(DATA_PROPORTION);

                        DATA_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        DATA_TARGET_SCORE = WordOutputUtil.transformExcelData(DATA_TARGET_SCORE);

                        DATA_NETWORK_SORT = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        DATA_NETWORK_SORT = WordOutputUtil.transformExcelData(DATA_NETWORK_SORT);

                        VIDEO_PROPORTION = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        VIDEO_PROPORTION = WordOutputUtil.transformExcelData(VIDEO_PROPORTION);

                        VIDEO_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        VIDEO_TARGET_SCORE = WordOutputUtil.transformExcelData(VIDEO_TARGET_SCORE);

                        VIDEO_NETWORK_SORT = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        VIDEO_NETWORK_SORT = WordOutputUtil.transformExcelData(VIDEO_NETWORK_SORT);

                        OTHER_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        OTHER_TARGET_SCORE = WordOutputUtil.transformExcelData(OTHER_TARGET_SCORE);

                        OTHER_NETWORK_SORT = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        OTHER_NETWORK_SORT = WordOutputUtil.transformExcelData(OTHER_NETWORK_SORT);

                        INTERNAL_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        INTERNAL_TARGET_SCORE = WordOutputUtil.transformExcelData(INTERNAL_TARGET_SCORE);

                        EXTERNAL_TARGET_SCORE = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        EXTERNAL_TARGET_SCORE = WordOutputUtil.transformExcelData(EXTERNAL_TARGET_SCORE);

                        REGIONAL_SORT = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        REGIONAL_SORT = WordOutputUtil.transformExcelData(REGIONAL_SORT);

                        EXTRA_FIELD_1 = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        EXTRA_FIELD_1 = WordOutputUtil.transformExcelData(EXTRA_FIELD_1);

                        EXTRA_FIELD_2 = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        EXTRA_FIELD_2 = WordOutputUtil.transformExcelData(EXTRA_FIELD_2);

                        EXTRA_FIELD_3 = excelNPOITool.getCellValue(sheetName, row, columnIndex++);
                        EXTRA_FIELD_3 = WordOutputUtil.transformExcelData(EXTRA_FIELD_3);

                        // The tuple lists all 27 values in read order, each passed through
                        // EscapeSqlValue.
                        allInsertInfo += "('" + EscapeSqlValue(cityName) + "','" + EscapeSqlValue(provinceName) + "','" + EscapeSqlValue(isCMCC) + "','" + EscapeSqlValue(BROADBAND_NETWORK_END_USER_COUNT) + "','" + EscapeSqlValue(FIXED_MOBILE_PENETRATION_RATE) + "','" + EscapeSqlValue(HD_IPTV_RATE) + "','" + EscapeSqlValue(mobileUserProportion) + "','" + EscapeSqlValue(mobileUserTargetScore) + "','" + EscapeSqlValue(LTE_TARGET_SCORE) + "','" + EscapeSqlValue(mobileLTENetworkSort) + "','" + EscapeSqlValue(fixedUserProportion) + "','" + EscapeSqlValue(fixedUserTargetScore) + "','" + EscapeSqlValue(fixedNetworkSort) + "','" + EscapeSqlValue(DATA_PROPORTION) + "','" + EscapeSqlValue(DATA_TARGET_SCORE) + "','" + EscapeSqlValue(DATA_NETWORK_SORT) + "','" + EscapeSqlValue(VIDEO_PROPORTION) + "','" + EscapeSqlValue(VIDEO_TARGET_SCORE) + "','" + EscapeSqlValue(VIDEO_NETWORK_SORT) + "','" + EscapeSqlValue(OTHER_TARGET_SCORE) + "','" + EscapeSqlValue(OTHER_NETWORK_SORT) + "','" + EscapeSqlValue(INTERNAL_TARGET_SCORE) + "','" + EscapeSqlValue(EXTERNAL_TARGET_SCORE) + "','" + EscapeSqlValue(REGIONAL_SORT) + "','" + EscapeSqlValue(EXTRA_FIELD_1) + "','" + EscapeSqlValue(EXTRA_FIELD_2) + "','" + EscapeSqlValue(EXTRA_FIELD_3) + "'" + "),";
                    }
                }
            }

            // Rows are not batched: every qualifying row joins a single VALUES list returned to
            // the caller.
            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 拼接采集规范的流程与条目数据源table的插入SQL
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCollectProcessInsertSql(QNPOIHelper excelNPOITool, string rid, string DATE)
        {
            // Each tuple holds rid, the province enum name, the R3 code, the city id, the combined
            // ZB code, the indicator name from the header, the score, ZBZQ and DATE.
            var allInsertInfo = string.Empty;

            var CITYID = string.Empty;

            var provinceName = string.Empty;

            var R3 = string.Empty;

            var ZB = string.Empty;

            var INDEX = string.Empty;

            var CITYSCORE = string.Empty;

            var ZBZQ = string.Empty;

            // 每个Excel中每行的规范记录数
            int rowRecordCount = 11;

            // firstR3 is indexed by the position of the data row within its sheet and secondR3 by
            // the pair number; ZB is their concatenation.
            string[] firstR3 = { "B05", "B06", "B07", "B08", "B000" };

            string[] secondR3 = { "D01", "D02", "D03", "D04", "D05", "D06", "D07", "D08", "D09", "D010", "D000" };

            // Sheets are visited in the declaration order of Constant.ProvinceWithoutAll. For the
            // whole-network name the data is read from a differently named sheet, while the tuple
            // keeps the enum name.
            foreach (string sheetName in Enum.GetNames(typeof(Constant.ProvinceWithoutAll)))
            {
                #region 获取省份信息

                if (sheetName == "全网")
                {
                    provinceName = "汇总1";
                }
                else
                {
                    provinceName = sheetName;
                }

                #endregion 获取省份信息

                // A province whose sheet is missing adds no tuples.
                if (excelNPOITool.findWorksheet(provinceName))
                {
                    // 获取表格的行列数
                    int rowCount = excelNPOITool.getRowNum(provinceName), colCount = excelNPOITool.getColNum(provinceName);

                    // The index is reset for each sheet and advanced once per data row that has a
                    // city id, so the first such row uses B05, the second B06, and so on. firstR3
                    // has five entries, so a sixth such row makes firstR3[5] throw
                    // IndexOutOfRangeException.
                    var firstR3Index = 0;

                    // 行指针
                    for (int row = 2; row <= rowCount; row++)
                    {
                        CITYID = excelNPOITool.getCellValue(provinceName, row, 0);

                        // Data rows start at row 2. A row with an empty id in column 0 adds
                        // nothing and does not advance firstR3Index.
                        if (!string.IsNullOrEmpty(CITYID))
                        {
                            // 单个Excel中每行的规范从第2列（0开始为第1列）开始，每2列对应一项规范
                            for (int article = 1; article <= rowRecordCount; article++)
                            {
                                // Pair k has its indicator name in row 0 at column 1+2(k-1) and
                                // its two values in that column and the next, so k = 3 reads
                                // columns 5 and 6. A pair with an empty header is skipped but
                                // still uses up its secondR3 slot.
                                INDEX = excelNPOITool.getCellValue(provinceName, 0, 1 + (article - 1) * 2);

                                if (!string.IsNullOrEmpty(INDEX))
                                {
                                    CITYSCORE = excelNPOITool.getCellValue(provinceName, row, 1 + (article - 1) * 2);
                                    ZBZQ = excelNPOITool.getCellValue(provinceName, row, 2 + (article - 1) * 2);

                                    // Any score text containing a hyphen is stored empty, and that
                                    // includes a leading minus sign.
                                    if (CITYSCORE.Contains("-"))
                                    {
                                        CITYSCORE = "";
                                    }

                                    // A hyphen in ZBZQ empties it the same way, and this is
                                    // checked before the numeric conversion.
                                    if (ZBZQ.Contains("-"))
                                    {
                                        ZBZQ = "";
                                    }
                                    else if (WordOutputUtil.IsNumber(ZBZQ))
                                    {
                                        ZBZQ = WordOutputUtil.HandleDecimal(Convert.ToString(Convert.ToDouble(ZBZQ) * 100), 2) + "%";
                                    }

                                    R3 = firstR3[firstR3Index];
                                    // Trace: the first data row with pair 3 gives R3 "B05" and ZB
                                    // "B05D03".
                                    ZB = R3 + secondR3[article - 1];

                                    allInsertInfo += "('" + rid + "','" + EscapeSqlValue(sheetName) + "','" + EscapeSqlValue(R3) + "','" + EscapeSqlValue(CITYID) + "','" + EscapeSqlValue(ZB) + "','" + EscapeSqlValue(INDEX) + "','" + EscapeSqlValue(CITYSCORE) + "','" + EscapeSqlValue(ZBZQ) + "','" + EscapeSqlValue(DATE) + "'" + "),";
                                }
                            }

                            firstR3Index++;
                        }
                    }
                }
            }

            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 1.3省市差异excel对应数据库表的一行数据的插入语句
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetCompDataInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid)
        {
            // This builder does not check that its sheets exist and does not call
            // DeleteLastCharacter. Each row tuple keeps its trailing comma, and the closing tuple,
            // which has none, ends the list.
            var allInsertInfo = string.Empty;

            var CITYNAME = string.Empty;

            var DEPTNAME = string.Empty;

            var DITYPENAME = string.Empty;

            var DINAME = string.Empty;

            var DISCORE = string.Empty;

            // 获取表格的行列数
            int rowCount = excelNPOITool.getRowNum(sheetName1), colCount = excelNPOITool.getColNum(sheetName1);

            // 行指针
            for (int row = 1; row <= rowCount; row++)
            {
                // Each row with a city in column 0 gives rid plus columns 0 to 4 of sheetName1, in
                // column order.
                CITYNAME = excelNPOITool.getCellValue(sheetName1, row, 0);

                if (!string.IsNullOrEmpty(CITYNAME))
                {
                    DEPTNAME = excelNPOITool.getCellValue(sheetName1, row, 1);

                    DITYPENAME = excelNPOITool.getCellValue(sheetName1, row, 2);

                    DINAME = excelNPOITool.getCellValue(sheetName1, row, 3);

                    DISCORE = excelNPOITool.getCellValue(sheetName1, row, 4);

                    allInsertInfo += "('" + rid + "','" + EscapeSqlValue(CITYNAME) + "','" + EscapeSqlValue(DEPTNAME) + "','" + EscapeSqlValue(DITYPENAME) + "','" + EscapeSqlValue(DINAME) + "','" + EscapeSqlValue(DISCORE) + "'),";
                }
            }

            // The closing tuple takes its third value from sheetName2 at row 35, column 0, and its
            // last from DISCORE. DISCORE still holds column 4 of the last sheetName1 row with a
            // city, or an empty string if there was none. This tuple is written even when
            // sheetName1 yields no rows.
            string secondAllInsertInfo = "('" + rid + "', 'NEI对标','" + excelNPOITool.getCellValue(sheetName2, 35, 0) + "','','','" + DISCORE + "')";

            return allInsertInfo + secondAllInsertInfo;
        }

        /// <summary>
        /// 3.0 省内业务对标
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetInterNEIInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Each data row gives one tuple per business plus one total tuple. Every tuple starts
            // with the rate name, then rid, the row id, the business and the value.
            var allInsertInfo = string.Empty;

            var RIDID = string.Empty;

            var RATENAME = string.Empty;

            var RATETYPE = string.Empty;

            var ERR_VALUE = string.Empty;

            // 获取表格的行列数
            int rowCount = excelNPOITool.getRowNum(sheetName), colCount = excelNPOITool.getColNum(sheetName);

            // Business names are read from header columns 1, 3, 5 and 7, so the sheet is laid out
            // as four two-column business blocks followed by a total block.
            List<string> AllBusinessList = new List<string>();

            // 首行表头中的业务名称
            AllBusinessList.Add(excelNPOITool.getCellValue(sheetName, 0, 1));
            AllBusinessList.Add(excelNPOITool.getCellValue(sheetName, 0, 3));
            AllBusinessList.Add(excelNPOITool.getCellValue(sheetName, 0, 5));
            AllBusinessList.Add(excelNPOITool.getCellValue(sheetName, 0, 7));

            // 行指针
            for (int row = 2; row <= rowCount; row++)
            {
                // Data rows start at row 2, and rows with an empty first cell are skipped.
                RIDID = excelNPOITool.getCellValue(sheetName, row, 0);

                if (!string.IsNullOrEmpty(RIDID))
                {
                    // The row whose first cell equals this literal ends the scan, so it and every
                    // row after it are left out.
                    if (RIDID == "最优")
                    {
                        break;
                    }

                    // Business i takes its value from column 1+2(i-1) and its rate name from the
                    // column after it; for i = 4 that is columns 7 and 8.
                    for (int i = 1; i <= AllBusinessList.Count; i++)
                    {
                        RATENAME = excelNPOITool.getCellValue(sheetName, row, 2 + (i - 1) * 2);

                        RATETYPE = AllBusinessList[i - 1];

                        ERR_VALUE = excelNPOITool.getCellValue(sheetName, row, 1 + (i - 1) * 2);

                        allInsertInfo += "('" + EscapeSqlValue(RATENAME) + "','" + rid + "','" + EscapeSqlValue(RIDID) + "','" + EscapeSqlValue(RATETYPE) + "','" + EscapeSqlValue(ERR_VALUE) + "'),";
                    }

                    // The total block follows the last business. With four businesses its value is
                    // at column 9 and its rate name at column 10, and it is written with the
                    // literal type shown below.
                    var totalERR_VALUE = excelNPOITool.getCellValue(sheetName, row, 1 + AllBusinessList.Count * 2);

                    var totalRATENAME = excelNPOITool.getCellValue(sheetName, row, 2 + AllBusinessList.Count * 2);

                    allInsertInfo += "('" + EscapeSqlValue(totalRATENAME) + "','" + rid + "','" + EscapeSqlValue(RIDID) + "','总分','" + EscapeSqlValue(totalERR_VALUE) + "'),";
                }
            }

            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 4.1总体情况对比全网或进入前五的城市对应数据库表的插入语句
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetHomeCompCountryInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Produces one 20-value tuple per kept row, with previous-period values and
            // differences looked up per indicator through BaseService.
            var baseInfoService = new BaseService();

            var allInsertInfo = string.Empty;

            var BUSINAME = string.Empty;

            var INDEXNAME = string.Empty;

            var PERIODNAME = string.Empty;

            var SCORE = string.Empty;

            var CMCCSCORE = string.Empty;

            var CUCCSCORE = string.Empty;

            var CTCCSCORE = string.Empty;

            var DIMSCORE = string.Empty;

            var lastCMCCSCORE = string.Empty;

            var lastCUCCSCORE = string.Empty;

            var lastCTCCSCORE = string.Empty;

            var CMCCDIMSCORE = string.Empty;

            var CUCCDIMSCORE = string.Empty;

            var CTCCDIMSCORE = string.Empty;

            var OTHERCITY = string.Empty;

            var BUSIID = string.Empty;

            var REGIONALSORT = string.Empty;

            var lastBusyKey = string.Empty;

            var lastIndexKey = string.Empty;

            var tempPERIODNAME = string.Empty;

            var RIDTYPE = string.Empty;

            // 获取表格的行列数
            int rowCount = excelNPOITool.getRowNum(sheetName), colCount = excelNPOITool.getColNum(sheetName);

            // Select_LastRid is run with the current rid, and the first cell of its first row is
            // used. When it returns no rows, lastRidStr stays empty and every previous-period
            // position is written empty.
            var lastRid = baseInfoService.GetResult(baseInfoService.getSQL("Select_LastRid", rid));

            var lastRidStr = string.Empty;
            if (lastRid.Rows.Count != 0)
            {
                lastRidStr = lastRid.Rows[0][0].ToString();
            }

            // 行指针
            for (int row = 1; row <= rowCount; row++)
            {
                BUSINAME = excelNPOITool.getCellValue(sheetName, row, 0);
                INDEXNAME = excelNPOITool.getCellValue(sheetName, row, 3);
                // A row is kept when column 0 or column 3 is non-empty. A row with only column 3
                // continues the block above it and reuses the column 0, 2 and 1 values remembered
                // from the last row that had column 0. So if only the first of three rows has
                // column 0, all three share its first three columns.
                if (!string.IsNullOrEmpty(BUSINAME) || !string.IsNullOrEmpty(INDEXNAME))
                {
                    if (string.IsNullOrEmpty(BUSINAME))
                    {
                        BUSINAME = lastBusyKey;
                        SCORE = lastIndexKey;
                        BUSIID = tempPERIODNAME;
                    }
                    else
                    {
                        SCORE = excelNPOITool.getCellValue(sheetName, row, 2);
                        BUSIID = excelNPOITool.getCellValue(sheetName, row, 1);

                        lastBusyKey = BUSINAME;
                        lastIndexKey = SCORE;
                        tempPERIODNAME = BUSIID;
                    }

                    // The fixed layout is column 4 for the type, 5 and 6 for the two text fields,
                    // 7 to 9 for the three scores and 10 for the period.
                    OTHERCITY = excelNPOITool.getCellValue(sheetName, row, 5);
                    REGIONALSORT = excelNPOITool.getCellValue(sheetName, row, 6);
                    CMCCSCORE = excelNPOITool.getCellValue(sheetName, row, 7);
                    CUCCSCORE = excelNPOITool.getCellValue(sheetName, row, 8);
                    CTCCSCORE = excelNPOITool.getCellValue(sheetName, row, 9);
                    RIDTYPE = excelNPOITool.getCellValue(sheetName, row, 4);

                    PERIODNAME = excelNPOITool.getCellValue(sheetName, row, 10);
                    if (!string.IsNullOrEmpty(PERIODNAME) && Regex.IsMatch(PERIODNAME, "^-?[0-9.]+$"))
                    {
                        var tempDate = DateTime.FromOADate(Convert.ToDouble(PERIODNAME));
                        PERIODNAME = tempDate.ToString("yyyy年M月");
                    }

                    // These are cleared per row so that a row without a previous-period match does
                    // not inherit the last row's values.
                    DIMSCORE = string.Empty;
                    lastCMCCSCORE = string.Empty;
                    lastCUCCSCORE = string.Empty;
                    lastCTCCSCORE = string.Empty;
                    CMCCDIMSCORE = string.Empty;
                    CUCCDIMSCORE = string.Empty;
                    CTCCDIMSCORE = string.Empty;

                    if (!string.IsNullOrEmpty(lastRidStr))
                    {
                        // The lookup matches INDEXNAME alone within the previous period, and only
                        // the first returned row is used.
                        var lastRidInfo = baseInfoService.GetResult(baseInfoService.getSQL("Select_lastRidData_HOME_COMP", lastRidStr, EscapeSqlValue(INDEXNAME)));
                        if (lastRidInfo.Rows.Count != 0)
                        {
                            DIMSCORE = lastRidInfo.Rows[0]["DimSCORE"].ToString();
                            lastCMCCSCORE = lastRidInfo.Rows[0]["DISCORE_CMCC"].ToString();
                            lastCUCCSCORE = lastRidInfo.Rows[0]["DISCORE_CUCC"].ToString();
                            lastCTCCSCORE = lastRidInfo.Rows[0]["DISCORE_CTCC"].ToString();

                            if (CMCCSCORE != "" && lastCMCCSCORE != "")
                            {
                                CMCCDIMSCORE = Convert.ToString(Convert.ToDouble(CMCCSCORE) - Convert.ToDouble(lastCMCCSCORE));
                            }

                            if (CUCCSCORE != "" && lastCUCCSCORE != "")
                            {
                                CUCCDIMSCORE = Convert.ToString(Convert.ToDouble(CUCCSCORE) - Convert.ToDouble(lastCUCCSCORE));
                            }

                            if (CTCCSCORE != "" && lastCTCCSCORE != "")
                            {
                                CTCCDIMSCORE = Convert.ToString(Convert.ToDouble(CTCCSCORE) - Convert.ToDouble(lastCTCCSCORE));
                            }
                        }
                    }

                    // The second value is the fixed network-wide label, and the tuple holds 20
                    // values.
                    allInsertInfo += "('" + rid + "','全网','" + EscapeSqlValue(BUSINAME) + "','" + EscapeSqlValue(INDEXNAME) + "','" + EscapeSqlValue(PERIODNAME) + "','" + EscapeSqlValue(SCORE) + "','" + EscapeSqlValue(CMCCSCORE) + "','" + EscapeSqlValue(CUCCSCORE) + "','" + EscapeSqlValue(CTCCSCORE) + "','" + EscapeSqlValue(DIMSCORE) + "','" + EscapeSqlValue(lastCMCCSCORE) + "','" + EscapeSqlValue(lastCUCCSCORE) + "','" + EscapeSqlValue(lastCTCCSCORE) + "','" + EscapeSqlValue(CMCCDIMSCORE) + "','" + EscapeSqlValue(CUCCDIMSCORE) + "','" + EscapeSqlValue(CTCCDIMSCORE) + "','" + EscapeSqlValue(OTHERCITY) + "','" + EscapeSqlValue(BUSIID) + "','" + EscapeSqlValue(REGIONALSORT) + "','" + EscapeSqlValue(RIDTYPE) + "'" + "),";
                }
            }

            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 4.2 按城市顺序(主要是7个)
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetHomeCompCityInsertSql(QNPOIHelper excelNPOITool, string sheetName, string rid)
        {
            // Each row whose column 0 names a city gives two tuples, one per six-column group.
            var baseInfoService = new BaseService();

            var allInsertInfo = string.Empty;

            var CITYNAME = string.Empty;

            var BUSIID = string.Empty;

            var DIMSCORE = string.Empty;

            var PERIODNAME = string.Empty;

            var INDEXNAME = string.Empty;

            var SCORE = string.Empty;

            var CMCCSCORE = string.Empty;

            var CUCCSCORE = string.Empty;

            var CTCCSCORE = string.Empty;

            var CMCCDIMSCORE = string.Empty;

            var CUCCDIMSCORE = string.Empty;

            var CTCCDIMSCORE = string.Empty;

            var OTHERCITY = string.Empty;

            var REGIONALSORT = string.Empty;

            var SORTCHANGE = string.Empty;

            var REMARK = string.Empty;

            var t = string.Empty;

            var RIDType = string.Empty;

            // 获取表格的行列数
            int rowCount = excelNPOITool.getRowNum(sheetName), colCount = excelNPOITool.getColNum(sheetName);

            // This is the number of six-column groups read per row.
            int totalFirstColumn = 2;

            // 行指针
            for (int row = 1; row <= rowCount; row++)
            {
                t = excelNPOITool.getCellValue(sheetName, row, 0);
                // Rows with an empty first cell or the whole-network label are skipped.
                if (!string.IsNullOrEmpty(t) && t != "全网")
                {   // 每行包含两组业务数据，每组占6列
                    for (int column = 1; column <= totalFirstColumn; column++)
                    {
                        // 首行表头为业务
                        BUSIID = excelNPOITool.getCellValue(sheetName, 0, (column - 1) * 6);
                        // Group c starts at column 6(c-1). The business comes from header row 0 at
                        // that column, then the indicator, score, a further score and the type at
                        // offsets 1 to 4, so group 2 reads columns 6 to 10. Offset 5 is not read.
                        INDEXNAME = excelNPOITool.getCellValue(sheetName, row, 1 + (column - 1) * 6);
                        SCORE = excelNPOITool.getCellValue(sheetName, row, 2 + (column - 1) * 6);
                        CMCCSCORE = excelNPOITool.getCellValue(sheetName, row, 3 + (column - 1) * 6);
                        RIDType = excelNPOITool.getCellValue(sheetName, row, 4 + (column - 1) * 6);

                        // Only the city label and the five values read above vary between tuples.
                        // The other variables are not assigned in this method, so their positions,
                        // like the literal '' before the type, go out as empty strings in the
                        // 20-value tuple.
                        allInsertInfo += "('" + rid + "','" + EscapeSqlValue(t) + "','" + EscapeSqlValue(CITYNAME) + "','" + EscapeSqlValue(BUSIID) + "','" + EscapeSqlValue(DIMSCORE) + "','" + EscapeSqlValue(PERIODNAME) + "','" + EscapeSqlValue(INDEXNAME) + "','" + EscapeSqlValue(SCORE) + "','" + EscapeSqlValue(CMCCSCORE) + "','" + EscapeSqlValue(CUCCSCORE) + "','" + EscapeSqlValue(CTCCSCORE) + "','" + EscapeSqlValue(CMCCDIMSCORE) + "','" + EscapeSqlValue(CUCCDIMSCORE) + "','" + EscapeSqlValue(CTCCDIMSCORE) + "','" + EscapeSqlValue(OTHERCITY) + "','" + EscapeSqlValue(REGIONALSORT) + "','" + EscapeSqlValue(SORTCHANGE) + "','" + EscapeSqlValue(REMARK) + "','','" + EscapeSqlValue(RIDType) + "'" + "),";
                    }
                }
            }

            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }

        /// <summary>
        /// 4.3指标对比一至三或四至七城市对应数据库表的插入语句
        /// </summary>
        /// <param name="excelNPOITool"></param>
        /// <param name="sheetName1"></param>
        /// <param name="sheetName2"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        private string GetInterCompInsertSql(QNPOIHelper excelNPOITool, string sheetName1, string sheetName2, string rid, string lastRid)
        {
            // Joins two sheets. Each indicator row of sheetName1 selects a three-column block of
            // sheetName2 listing cities and scores, and each city in that block yields one
            // 21-value tuple carrying the indicator's figures, the city's score and
            // previous-period figures for lastRid.
            var baseInfoService = new BaseService();

            var allInsertInfo = string.Empty;

            var CITYNAME = string.Empty;

            var DIMSCORE = string.Empty;

            var BUSINAME = string.Empty;

            var INDEXNAME = string.Empty;

            var PERIODNAME = string.Empty;

            var WEIGHT = string.Empty;

            var SCORE = string.Empty;

            var INATION = string.Empty;

            var IDATA = string.Empty;

            var IMAX = string.Empty;

            var lastRidIDATA = string.Empty;

            var lastRidRANK = string.Empty;

            var ICHANGE = string.Empty;

            var RANGE = string.Empty;

            var BUSIID = string.Empty;

            var IMIN = string.Empty;

            var IOP = string.Empty;

            var lastBusyKey = string.Empty;

            var lastIndexKey = string.Empty;

            var indexNameKey = string.Empty;

            var lastRidSCORE = string.Empty;

            var RIDTYPE = string.Empty;

            var RANK = string.Empty;

            // 先获取sheet1表格的行列数
            int rowCountSheetOne = excelNPOITool.getRowNum(sheetName1), colCountSheetOne = excelNPOITool.getColNum(sheetName1);

            // 获取sheet2表格的行列数
            int rowCountSheetTwo = excelNPOITool.getRowNum(sheetName2), colCountSheetTwo = excelNPOITool.getColNum(sheetName2);

            // sheet1行指针（一级）
            for (int sheetOne_row = 1; sheetOne_row <= rowCountSheetOne; sheetOne_row++)
            {
                BUSINAME = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 0);
                INDEXNAME = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 3);

                // sheet1中，第一列或第四列只要有一列不为空即处理
                if (!string.IsNullOrEmpty(BUSINAME) || !string.IsNullOrEmpty(INDEXNAME))
                {
                    // The same continuation rule as the network-wide builder applies: a row with
                    // column 3 but no column 0 reuses columns 0, 2 and 1 of the last row that had
                    // column 0.
                    if (string.IsNullOrEmpty(BUSINAME))
                    {
                        BUSINAME = lastBusyKey;
                        WEIGHT = lastIndexKey;
                        BUSIID = indexNameKey;
                    }
                    else
                    {
                        WEIGHT = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 2);
                        BUSIID = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 1);

                        lastBusyKey = BUSINAME;
                        lastIndexKey = WEIGHT;
                        indexNameKey = BUSIID;
                    }

                    // In the fixed sheetName1 layout, column 4 is the type, 5 the rank, 6, 7, 8,
                    // 10, 11 and 12 the indicator figures and 13 the period; column 9 is not read.
                    DIMSCORE = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 6);
                    IMIN = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 7);
                    IOP = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 8);
                    IDATA = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 10);
                    IMAX = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 11);
                    INATION = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 12);
                    RIDTYPE = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 4);

                    PERIODNAME = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 13);
                    // The numeric-serial period conversion works as in the network-wide builder.
                    if (!string.IsNullOrEmpty(PERIODNAME) && Regex.IsMatch(PERIODNAME, "^-?[0-9.]+$"))
                    {
                        var tempDate = DateTime.FromOADate(Convert.ToDouble(PERIODNAME));
                        PERIODNAME = tempDate.ToString("yyyy年M月");
                    }

                    RANK = excelNPOITool.getCellValue(sheetName1, sheetOne_row, 5);

                    // sheetName2第一列被标记为城市名
                    for (int sheetTwo_row = 1; sheetTwo_row <= rowCountSheetTwo; sheetTwo_row++)
                    {
                        // The block for sheetName1 row r starts at sheetName2 column 3(r-1), with
                        // the city there and its score in the next column, so row 2 reads columns
                        // 3 and 4. The block ends at the first empty city, so a gap hides every
                        // city below it. Because the sheetName1 row number picks the block,
                        // skipped rows still use up a block.
                        CITYNAME = excelNPOITool.getCellValue(sheetName2, sheetTwo_row, (sheetOne_row - 1) * 3);

                        if (string.IsNullOrEmpty(CITYNAME))
                        {
                            break;
                        }

                        SCORE = excelNPOITool.getCellValue(sheetName2, sheetTwo_row, 1 + (sheetOne_row - 1) * 3);
                        if (!string.IsNullOrEmpty(SCORE))
                        {
                            Convert.ToDouble(SCORE);
                        }

                        lastRidSCORE = string.Empty;
                        lastRidIDATA = string.Empty;
                        lastRidRANK = string.Empty;
                        ICHANGE = string.Empty;
                        RANGE = string.Empty;

                        // The query is made per city and indicator for the lastRid period, and
                        // only the first row is used. The reset just above keeps a miss from
                        // reusing the previous city's figures.
                        var lastRidSaveInfo = baseInfoService.GetResult(baseInfoService.getSQL("Select_lastRidData_INTER_COMP", lastRid, EscapeSqlValue(CITYNAME), EscapeSqlValue(INDEXNAME)));

                        if (lastRidSaveInfo.Rows.Count != 0)
                        {
                            lastRidSCORE = lastRidSaveInfo.Rows[0]["SCORE"].ToString();

                            lastRidIDATA = lastRidSaveInfo.Rows[0]["IDATA"].ToString();

                            lastRidRANK = lastRidSaveInfo.Rows[0]["RANK"].ToString();

                            if (!string.IsNullOrEmpty(lastRidIDATA) && !string.IsNullOrEmpty(SCORE))
                            {
                                // ICHANGE subtracts the previous period's IDATA from this period's
                                // SCORE when both are present; SCORE 80 with a previous IDATA of
                                // 75 gives "5".
                                ICHANGE = Convert.ToString(Convert.ToDouble(SCORE) - Convert.ToDouble(lastRidIDATA));
                            }

                            if (!string.IsNullOrEmpty(lastRidRANK) && !string.IsNullOrEmpty(RANK))
                            {
                                // RANGE is previous rank minus current rank, so moving from 5 to 3
                                // gives "2" and a drop gives a negative number.
                                RANGE = Convert.ToString(Convert.ToDouble(lastRidRANK) - Convert.ToDouble(RANK));
                            }
                        }

                        // 对于非中国移动的其他城市，只保存部分数据
                        if (CITYNAME != "中国移动")
                        {
                            // Rows for other cities leave the first value and the RANGE, BUSIID,
                            // IMIN and IOP positions as empty strings.
                            allInsertInfo += "('','" + rid + "','" + EscapeSqlValue(CITYNAME) + "','" + EscapeSqlValue(DIMSCORE) + "','" + EscapeSqlValue(BUSINAME) + "','" + EscapeSqlValue(INDEXNAME) + "','" + EscapeSqlValue(PERIODNAME) + "','" + EscapeSqlValue(WEIGHT) + "','" + EscapeSqlValue(SCORE) + "','" + EscapeSqlValue(INATION) + "','" + EscapeSqlValue(IDATA) + "','" + EscapeSqlValue(IMAX) + "','" + EscapeSqlValue(lastRidSCORE) + "','" + EscapeSqlValue(lastRidIDATA) + "','" + EscapeSqlValue(lastRidRANK) + "','" + EscapeSqlValue(ICHANGE) + "','','','','','" + EscapeSqlValue(RIDTYPE) + "'" + "),";
                        }
                        // 对于中国移动的数据，其他都有值
                        else
                        {
                            // Only the city equal to the literal tested above gets the rank as its
                            // first value, written unquoted, or '' when the rank is empty. It also
                            // gets RANGE, BUSIID, IMIN and IOP filled.
                            allInsertInfo += "(" + (string.IsNullOrEmpty(RANK) ? "''" : RANK) + ",'" + rid + "','" + EscapeSqlValue(CITYNAME) + "','" + EscapeSqlValue(DIMSCORE) + "','" + EscapeSqlValue(BUSINAME) + "','" + EscapeSqlValue(INDEXNAME) + "','" + EscapeSqlValue(PERIODNAME) + "','" + EscapeSqlValue(WEIGHT) + "','" + EscapeSqlValue(SCORE) + "','" + EscapeSqlValue(INATION) + "','" + EscapeSqlValue(IDATA) + "','" + EscapeSqlValue(IMAX) + "','" + EscapeSqlValue(lastRidSCORE) + "','" + EscapeSqlValue(lastRidIDATA) + "','" + EscapeSqlValue(lastRidRANK) + "','" + EscapeSqlValue(ICHANGE) + "','" + EscapeSqlValue(RANGE) + "','" + EscapeSqlValue(BUSIID) + "','" + EscapeSqlValue(IMIN) + "','" + EscapeSqlValue(IOP) + "','" + EscapeSqlValue(RIDTYPE) + "'" + "),";
                        }
                    }
                }
            }

            // Every tuple here ends with a comma, and DeleteLastCharacter is applied to the whole
            // list once.
            allInsertInfo = WordOutputUtil.DeleteLastCharacter(allInsertInfo);

            return allInsertInfo;
        }
    }
}
