using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Maticsoft.Model;
using RALRAVIA.DataAccess;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 数据访问（作业4）：命名SQL经BaseService在MariaDB上执行，以及命名SQL缓存与WHERE条件的规则
    /// </summary>
    [Collection("db")]
    public class DataAccessTests
    {
        const string Id = "DataAccess_Report_LastRid";

        /// <summary>
        /// This shadows ReportTestKit.Table. Every column is text and values are split on commas,
        /// so no value may contain one.
        /// </summary>
        static DataTable Table(string columns, params string[] rows)
        {
            var dt = new DataTable();
            foreach (string c in columns.Split(','))
            {
                dt.Columns.Add(c);
            }
            foreach (string r in rows)
            {
                dt.Rows.Add(r.Split(','));
            }
            return dt;
        }

        [Fact]
        public void NamedSql_RunsThroughBaseServiceOnDatabase()
        {
            var service = new BaseService();
            // Rows are cleared first as well, so rows left by an interrupted run cannot clash with
            // the inserts.
            Exec("DELETE FROM TB_REPORT WHERE RID LIKE 'DATEST%'");
            try
            {
                // The quote in "DATEST'Q" and the non-ASCII LASTRID check that parameter values
                // round-trip unchanged.
                Exec("INSERT INTO TB_REPORT (RID, LASTRID) VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5)",
                    "DATEST_2", "DATEST_1", "DATEST_1", "", "DATEST'Q", "季度1");

                // getSQL puts the argument into {0}; the default WHERE section runs as written.
                DataTable byRid = service.GetResult(service.getSQL(Id, "DATEST_2"));
                Assert.Equal("DATEST_1", byRid.Rows.Cast<DataRow>().Single()["LASTRID"]);

                // GetDataTableToIDWhere swaps the section for the caller's WHERE text.
                DataTable byWhere = service.GetDataTableToIDWhere(Id, "WHERE RID LIKE 'DATEST%'");
                // The expected order puts the quote before the underscore, so DATEST'Q comes
                // first.
                Assert.Equal(new object[] { "DATEST'Q", "DATEST_1", "DATEST_2" }, byWhere.Rows.Cast<DataRow>().Select(r => r["RID"]));
                Assert.Equal("季度1", byWhere.Rows[0]["LASTRID"]);
            }
            finally
            {
                Exec("DELETE FROM TB_REPORT WHERE RID LIKE 'DATEST%'");
            }
        }

        [Fact]
        public void GetReport_KeepsAFilledCache_ReloadsAnEmptyOne_AndRejectsARepeatedTabId()
        {
            string repeat = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QcData", "Config", "zz_repeat_test.config");
            try
            {
                var filled = new Dictionary<string, Dimention> { { "only", new Dimention { TabId = "only", Sql = "SELECT 1" } } };
                DataCache.SetCache("report", filled);
                // A non-empty cache is returned as the same instance, without reloading.
                Assert.Same(filled, AbstractDataManager.GetReport());

                DataCache.SetCache("report", new Dictionary<string, Dimention>());
                // An empty report cache counts as a miss and is reloaded from the config files.
                Assert.Contains(Id, AbstractDataManager.GetReport().Keys);

                // A TabId already defined in another config file makes the load throw.
                File.WriteAllText(repeat, "<Report><TAB TabId=\"" + Id + "\">SELECT 1</TAB></Report>");
                // Clearing the cache forces GetReport to read the files, including the duplicate.
                DataCache.Remove("report");
                Assert.Throws<ArgumentException>(() => AbstractDataManager.GetReport());
            }
            finally
            {
                // Both the file and the cache are removed, so later loads see no duplicate.
                File.Delete(repeat);
                DataCache.Remove("report");
            }
        }

        [Fact]
        public void GetBigTableId_LoadsItsFile_AndTakesAnEmptyCacheAsAHit()
        {
            var service = new BaseService();
            try
            {
                DataCache.Remove("DataAccess");
                Assert.Contains(Id, service.GetBigTableId("DataAccess").Keys);

                DataCache.SetCache("DataAccess", new Dictionary<string, Dimention>());
                // Unlike GetReport, an empty DataAccess cache counts as a hit and is returned as
                // is.
                Assert.Empty(service.GetBigTableId("DataAccess"));
            }
            finally
            {
                DataCache.Remove("DataAccess");
            }
        }

        [Fact]
        public void GetWhereCondition_LeavesOneCityUnwrapped_AndWrapsSeveral()
        {
            var service = new BaseService();
            Func<string, string> t = d => "GN.STARTTIME=TO_DATE('" + d + "','yyyy-mm-dd HH24:MI:SS')";

            string one = service.GetWhereCondition(new Dictionary<string, List<string>> { { "O'1", new List<string> { "a", "b'" } } });
            // With one city, single quotes are doubled in the city and the dates, and the city
            // gets no extra wrapping.
            Assert.Equal("(GN.CITY_NO='O''1' AND (" + t("a") + " OR " + t("b''") + "))", one);

            string two = service.GetWhereCondition(new Dictionary<string, List<string>>
            {
                { "1", new List<string> { "a" } },
                { "2", new List<string> { "b" } }
            });
            // With several cities, each gets its own parentheses, joined by OR inside an outer
            // pair.
            Assert.Equal("((GN.CITY_NO='1' AND (" + t("a") + ")) OR (GN.CITY_NO='2' AND (" + t("b") + ")))", two);
        }

        [Fact]
        public void GetCityDateCondition_GroupsByTableAndCity_AndAddsIsNormalForListedTables()
        {
            var service = new BaseService();
            // Duplicate rows are kept, so d1 appears twice.
            DataTable rows = Table("TABLENAME,CITY_NO,CITY_DATE", "T1,1,d1", "T1,1,d1", "T1,2',d2", "T2,1,d3");

            var grouped = service.GetCityDateCondition(rows);
            Assert.Equal(new[] { "T1", "T2" }, grouped.Keys);
            Assert.Equal(new[] { "d1", "d1" }, grouped["T1"]["1"]);
            Assert.Equal(new[] { "d2" }, grouped["T1"]["2'"]);
            Assert.Equal(new[] { "d3" }, grouped["T2"]["1"]);

            Func<string, string> d = x => " to_char(GN.STARTTIME,'yyyy-mm-dd')='" + x + "'";
            string t1 = "((GN.CITY_NO='1' AND (" + d("d1") + " OR " + d("d1") + ")) OR (GN.CITY_NO='2''' AND (" + d("d2") + ")))";
            // Listed tables get an extra pair of parentheses and GN.ISNORMAL=0.
            string t2 = "(((GN.CITY_NO='1' AND (" + d("d3") + "))) AND GN.ISNORMAL=0)";
            Assert.Equal("(" + t1 + " OR " + t2 + ")", service.GetCityDateCondition(rows, new List<string> { "T2" }));
        }

        [Fact]
        public void GetCityDateVolteCondition_MatchesTableNameWithProName_ElseCityName()
        {
            var service = new BaseService();
            DataTable rows = Table("TABLENAME,CITYNAME,CITY_DATE", "T'1,c1,d1", "T'1,c2,d2");

            // The inner spacing is part of the expected text. With a pro name the table name is
            // compared, otherwise the city name.
            Assert.Equal("((PRO='T''1' AND  DT='d1')  OR (PRO='T''1' AND  DT='d2') )",
                service.GetCityDateVolteCondition(rows, "CN", "DT", "PRO"));
            Assert.Equal("((CN='c1' AND  DT='d1')  OR (CN='c2' AND  DT='d2') )",
                service.GetCityDateVolteCondition(rows, "CN", "DT", ""));
        }
    }
}
