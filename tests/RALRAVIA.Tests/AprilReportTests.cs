using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using DBHelper;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using RALRAVIA.Service;
using RALRAVIA.Utils;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 四月报告（作业9）：分省册的指标表与反馈表、全网的业务量应用表，及其所依的文字规则
    /// </summary>
    [Collection("db")]
    public class AprilReportTests
    {
        /// <summary>
        /// ReportFixture loads the rows of both rounds, so the report can compare this round with
        /// the last one.
        /// </summary>
        const string Rid = "APRT_2", LastRid = "APRT_1";

        static AprilReport Job(string dir, int type, int dataOriginType)
        {
            string ext = Path.Combine(dir, "external.xlsx");
            string[] gd = { "广东", "是", "3" };
            // Both sheets have a header row and the same one row for 广东.
            WriteBook(ext, new[] { new[] { "省份", "是否建立质量管理室", "人数" }, gd }, new[] { new[] { "省份", "完成率", "异常指标数" }, gd });
            return new AprilReport(Path.Combine(dir, "word") + Sep, Path.Combine(dir, "excel") + Sep, ext, dir + Sep, 2024, 4, type, dataOriginType,
                Font(22), Font(16), Font(14), Font(14), Font(12), Font(12), Font(12));
        }

        [Theory]
        [InlineData(2, 1, "集团+省报数据-中国移动四轮十维网络质量评估报告-广东册-绝对.docx", "3", "2")] // numeric ranks
        [InlineData(1, 0, "集团数据-中国移动四轮十维网络质量评估报告-广东册-相对.docx", "较好", "较好")] // ORDER_REL bands of 3 provinces
        public void Province_WritesIndicatorTableAndFeedbackWorkbook(int type, int dataOriginType, string docName, string rank, string lastRank)
        {
            string dir = TempDir("aprt_");
            ReportFixture.Load(Rid, LastRid);
            try
            {
                AprilReport job = Job(dir, type, dataOriginType);
                Assert.Null(job.ExportAllWord(Rid, "广东", Part1("2", "0", "2", "3", flags: false), Rid));

                XWPFDocument doc = Open(Path.Combine(dir, "word", docName));
                Assert.Contains(doc.Paragraphs, p => p.Text.Contains("2024年第二期"));
                List<string[]> rows = doc.Tables.Single().Rows.Select(r => r.GetTableCells().Select(c => c.GetText()).ToArray()).ToList();
                // The six indicators of the fixture follow two leading rows.
                Assert.Equal(2 + 6, rows.Count);
                // 覆盖率 of 广东: 88 against 98/95/88 of the three provinces, 96 last round (rank 2 then).
                Assert.Equal(new[] { "移动网络", "四轮十维-移动网络-覆盖", "覆盖率(%)", "88", "93.67", "98", "88", "96", "-8", rank, lastRank },
                    rows.Single(r => r[2] == "覆盖率(%)"));
                // 掉线率 is better when lower: the best is the smallest value.
                Assert.Equal(new[] { "1.2", "0.83", "0.5", "1.2", "0.9", "0.3" }, rows.Single(r => r[2] == "掉线率(%)").Skip(3).Take(6));

                ISheet sheet = Sheet(Path.Combine(dir, "excel", "第二期-广东.xlsx"));
                Assert.Equal("第二期各省网络与业务质量评估反馈情况", sheet.GetRow(0).GetCell(0).StringCellValue);
                var items = FeedbackRows(sheet);
                // Rank 3 of 3 is past every limit of 2; only 覆盖 and 移动网络 fell (rank 2 last round).
                string[] dims = { "移动网络-覆盖", "移动网络-速率", "家宽业务-时延", "政企业务-专线", "新业务-感知" };
                string[] expected = new[] { "覆盖率(%)", "掉线率(%)", "下载速率(Mbps)", "家宽时延(ms)", "专线可用率(%)", "感知满意度(分)" }.Select(i => "广东|" + i + "|质量短板指标")
                    .Concat(dims.Select(d => "广东|四轮十维-" + d + "|质量短板维度"))
                    .Concat(new[] { "移动网络", "家宽业务", "政企业务", "新业务" }.Select(b => "广东|" + b + "|质量短板业务"))
                    .Concat(new[] { "广东|四轮十维-移动网络-覆盖|质量劣化维度", "广东|移动网络|质量劣化业务" }).ToArray();
                Assert.Equal(expected, items);
                // NPOI counts column width in 1/256 of a character, so this is 25 characters.
                Assert.Equal(25 * 256, sheet.GetColumnWidth(1)); // SetExcelStyleForFeedback
            }
            finally
            {
                // The tests share the "db" collection, so xUnit runs them one at a time. Clearing
                // the round even on failure keeps later tests from seeing its rows.
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WholeNetwork_LoadsBusinessVolumeOfTheBaseWorkbookAndSavesTheSummaryDocument()
        {
            string dir = TempDir("aprt_");
            // The job reads the base workbook from this fixed place, so the test writes it there
            // and deletes it afterwards.
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "template", "副本全国基础数据（社会、设备、业务、感知）.xlsx");
            // An empty top header cell takes the business on its left, so 用户数 belongs to 移动网络.
            string[][] cells =
            {
                new[] { "城市", "省份", "移动网络", "", "家宽业务", "物联业务" },
                new[] { "", "", "流量", "用户数", "宽带用户", "连接数" },
                new[] { "杭州", "浙江", "100", "-", "30", "5" },
            };
            WriteBook(template, new[] { "业务量" }, new[] { cells });
            ReportFixture.Load(Rid, LastRid);
            // This is a stale row of the same round. The assertion below shows that it is gone
            // after the run.
            MySqlHelpers.ExecuteNonQuery("INSERT INTO APP_CITY_BUSI (RID, CITYNAME, DINAME, SDIVALUE) VALUES ('" + Rid + "', '旧', '旧', '1')");
            try
            {
                AprilReport job = Job(dir, 1, 0);
                Assert.Null(job.ExportAllWord(Rid, "全网", Part1("2", "0", "2", "3", flags: false), Rid));

                Assert.True(File.Exists(Path.Combine(dir, "word", "2024年网络与业务质量季度报告-柱状图及汇总表格.docx")));
                DataTable busi = MySqlHelpers.GetDataTable("SELECT CITYNAME, PROVINCENAME, BUSIID, BUSINAME, DINAME, SDIVALUE FROM APP_CITY_BUSI WHERE RID = '" + Rid + "' ORDER BY BUSIID, DINAME");
                // The rows of the round are replaced; '-' is empty; columns stop at 物联业务.
                Assert.Equal(new[] { "杭州|浙江|B05|移动网络|流量|100", "杭州|浙江|B05|移动网络|用户数|", "杭州|浙江|B06|家宽业务|宽带用户|30" },
                    busi.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
            }
            finally
            {
                ReportFixture.Clear(Rid);
                File.Delete(template);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DeviateDetailHandle_SplitsAtWhitespaceAndAddsTheDeviationPhrase()
        {
            string dir = TempDir("aprt_");
            // The whitespace run splits the text into two groups. The comma becomes a Chinese
            // comma and the trailing semicolon is dropped.
            Assert.Equal("覆盖率改善，掉线率劣化，两季指标变化存在背离。时延改善，速率劣化，两季指标变化存在背离。",
                Job(dir, 1, 1).deviateDetailHandle("覆盖率改善,掉线率劣化  时延改善,速率劣化;"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GetUnit_IsTheNameWithoutTheUnitlessName()
        {
            string dir = TempDir("aprt_");
            Assert.Equal("(Mbps)", Job(dir, 1, 1).GetUnit("下载速率(Mbps)", "下载速率"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TotalIndexChangeDes_GroupsEqualChangesAndDescribesTheIndicatorsOfTheMovedDimensions()
        {
            string dir = TempDir("aprt_");
            ReportFixture.Load(Rid, LastRid);
            try
            {
                AprilReport job = Job(dir, 1, 1);
                DataTable rank = Table("CITY_NO,RANK:i,LAST_RANK:i,orderChange:i"), dim = Table("CITY_NO,SDimID,DimName,RANK:i,lastRank:i,rankChange:i");
                // orderChange is the last rank minus this rank (9 - 2 = 7), so a positive value is
                // a rise.
                rank.Rows.Add("上海", 2, 9, 7);
                rank.Rows.Add("北京", 1, 8, 7);
                rank.Rows.Add("广东", 3, 9, 6);
                rank.Rows.Add("天津", 4, 6, 2); // within the limit of 5
                // rankChange here is this rank minus the last one (2 - 8 = -6), so a negative
                // value is a rise.
                dim.Rows.Add("上海", "B05D01", "覆盖", 2, 8, -6);
                var word = new WordHelper(Path.Combine(dir, "up.docx"));
                word.buildWordFile();
                job.TotalIndexChangeDes(word, rank, dim, "5", true, Rid);
                word.SaveAndClose();
                List<string> up = Paragraphs(Path.Combine(dir, "up.docx"));
                // Provinces with the same change share one count (their order among themselves is the sort's).
                Assert.Contains(up[0], new[] { "综合排名进步5名以上的省份包括：上海、北京上升7名，广东上升6名。", "综合排名进步5名以上的省份包括：北京、上海上升7名，广东上升6名。" });
                int sh = up.FindIndex(p => p.Contains("上海本期"));
                // Substring(1) drops the leading list mark, which the second case shows as ①.
                Assert.Equal("上海本期综合排名第2，相比上期第9，提升7名。覆盖提升较多，排名提升6名。", up[sh].Substring(1));
                // 覆盖率 of 上海 rose from rank 3 to 2 in the fixture (95, 92 last round).
                Assert.Equal("覆盖评分排名第2。覆盖率95%，排名第2，相比上期92%改善3pp。", up[sh + 1]);

                rank.Rows.Clear();
                dim.Rows.Clear();
                rank.Rows.Add("广东", 9, 2, -7);
                dim.Rows.Add("广东", "B05D01", "覆盖", 9, 2, 7);
                word = new WordHelper(Path.Combine(dir, "down.docx"));
                word.buildWordFile();
                job.TotalIndexChangeDes(word, rank, dim, "5", false, Rid);
                word.SaveAndClose();
                Assert.Equal(new[] { "综合排名退步5名以上的省份包括：广东下降7名。", "①广东本期综合排名第9，相比上期第2，下降7名。覆盖下降较多，排名下降7名。",
                    "覆盖评分排名第9。覆盖率88%，排名第3，相比上期96%劣化8pp。" }, Paragraphs(Path.Combine(dir, "down.docx")));
            }
            finally
            {
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CompetitorComparison_NamesTheStrongerCompetitorWhereMobileIsWorse()
        {
            string dir = TempDir("aprt_");
            ReportFixture.Load(Rid, LastRid);
            try
            {
                AprilReport job = Job(dir, 1, 1);
                // GetCompINDes is a private instance method, so it is reached by reflection.
                MethodInfo des = typeof(AprilReport).GetMethod("GetCompINDes", BindingFlags.NonPublic | BindingFlags.Instance);
                var word = new WordHelper(Path.Combine(dir, "comp.docx"));
                word.buildWordFile();
                foreach (string city in ReportFixture.Provinces)
                {
                    // Each call writes the ◆竞对对比 heading first. 北京, which beats both competitors,
                    // gets only its name after it.
                    des.Invoke(job, new object[] { Rid, city, word });
                }
                word.SaveAndClose();
                // 覆盖率 (higher is better): 北京 98 beats 联通 96 / 电信 95; 上海 95 and 广东 88 lose to 联通 (96, 90).
                Assert.Equal(new[] { "◆竞对对比", "北京", "◆竞对对比", "上海移动覆盖率95%，劣于强势竞对（联通96%）。", "◆竞对对比", "广东移动覆盖率88%，劣于强势竞对（联通90%）。" },
                    Paragraphs(Path.Combine(dir, "comp.docx")));
            }
            finally
            {
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }
    }
}
