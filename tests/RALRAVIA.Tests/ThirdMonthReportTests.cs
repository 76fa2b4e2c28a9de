/*
 * Exercises ThirdMonthReport against a database fixture that is loaded for each test under two
 * round ids, with Word books and temporary Excel sheets written into a fresh temp directory that
 * Dispose deletes. The province test first writes an external workbook, then runs ExportAllWord
 * for Guangdong. It reads sentences, one indicator table row and the picture count back from the
 * docx, and the feedback rows from the temporary sheet. The whole-network test checks the summary
 * table and one chart per dimension. The theories reach the period field through reflection and
 * test deviation sentences, unit extraction and the rank-change text written into a standalone
 * WordHelper document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using RALRAVIA.Service;
using RALRAVIA.Utils;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 三月报告（作业12）：ThirdMonthReport.ExportAllWord 的分省册（含反馈表与雷达图）和全网册，
    /// 以及它所依的期次命名、背离描述、单位、综合排名变化描述
    /// </summary>
    [Collection("db")]
    public class ThirdMonthReportTests : IDisposable
    {
        /// <summary>
        /// ReportFixture.Load receives both ids, and the province book compares the Rid round
        /// against the LastRid round.
        /// </summary>
        const string Rid = "TMR_T";
        const string LastRid = "TMR_T_L";
        readonly string dir = TempPath("ralravia-tmr-");

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own directory and
        /// freshly loaded fixture rows; the "db" collection keeps tests that share the database
        /// from running in parallel.
        /// </summary>
        public ThirdMonthReportTests()
        {
            Directory.CreateDirectory(dir);
            ReportFixture.Load(Rid, LastRid);
        }

        public void Dispose()
        {
            ReportFixture.Clear(Rid);
            Directory.Delete(dir, true);
        }

        /// <summary>报告：输出到 dir/out/，临时 Excel 在 dir/tmp/，外部数据 dir/ext.xlsx，雷达图模板目录取自主代码</summary>
        ThirdMonthReport Report(int month, int type, int dataOriginType)
        {
            // Output, temporary and external paths are built by appending to dir. These are
            // followed by year 2024, the month, type and data-origin arguments, and seven Font
            // settings with sizes 22 down to 12, only the last passing false.
            return new ThirdMonthReport(dir + "out" + Sep, dir + "tmp" + Sep, dir + "ext.xlsx", TemplateDir(), 2024, month, type, dataOriginType,
                Font(22, true), Font(16, true), Font(14, true), Font(14, true), Font(12, true), Font(12, true), Font(12, false));
        }

        /// <summary>外部数据：Sheet1 班组建设（省份、是否建立质量管理室、负责人、专职人数），Sheet2 指标填报（省份、完成率、异常个数）</summary>
        void WriteExternalData()
        {
            // Each sheet has a header row and one Guangdong row; 0.96 and 2.0 come back as "96%"
            // and "2个", and 5.0 as "5位".
            WriteBook(dir + "ext.xlsx", new[] { new object[] { "省份", "是否建立质量管理室", "负责人", "专职人员数量" }, new object[] { "广东", "是", "王五", 5.0 } },
                new[] { new object[] { "省份", "指标完成率", "异常指标个数" }, new object[] { "广东", 0.96, 2.0 } });
        }

        [Fact]
        public void ProvinceBookHoldsScoresRanksChangesAndFeedbackShortBoards()
        {
            WriteExternalData();
            // A null return is what this test treats as a successful export.
            Assert.Null(Report(6, 1, 1).ExportAllWord(Rid, "广东", Part1("3", "1", "2", "7"), Rid));

            XWPFDocument doc = Open(dir + "out" + Sep + "集团+省报数据-某运营商四轮十维网络质量评估报告-广东册-相对.docx");
            List<string> texts = Texts(doc);
            // 综合排名 3（上期 2）；覆盖维度 3（上期 2）
            Assert.Contains("广东2024年第三期四轮十维网络质量评估结果全国排名突出，相比上季评分排名下降1名。", texts.First(t => t.StartsWith("广东2024年")));
            Assert.Contains("2024年广东1月-6月无重大安全", texts.First(t => t.StartsWith("广东2024年")));
            Assert.Contains("2024年第三期移动网络广东排名突出，其中，覆盖1维度劣化明显，超过5名。", texts);
            // 覆盖率 88 劣于联通 90（电信 89）
            Assert.Contains("广东移动覆盖率88%，劣于强势竞对（联通90%）。", texts);
            Assert.Contains("覆盖维度：覆盖率、掉线率未达到基准值，覆盖率、掉线率排名3名以后，覆盖率相比上季劣化超过1名；", texts);
            Assert.Contains("广东指标完成率96%，异常指标个数2个。", texts);
            Assert.Contains("广东已建立质量管理室，质量管理专职人员数量5位。", texts);
            // 指标表：本期、全国平均、最优、最差、上期、本期排名、上期排名（3 省为“较好”）、变化
            XWPFTableRow row = doc.Tables.SelectMany(t => t.Rows).First(r => r.GetTableCells().Count > 10 && r.GetCell(2).GetText() == "覆盖率(%)");
            // The national average 93.67 is (88 + 95 + 98) / 3 over the three fixture provinces,
            // and the change -1 follows from rank 3 against 2 last round.
            Assert.Equal(new[] { "88", "93.67", "98", "88", "96", "较好", "较好", "-1" }, row.GetTableCells().Skip(3).Select(c => c.GetText()));
            Assert.Equal(2, Pictures(doc));  // 业务与维度雷达图

            // The temporary sheet is named after the period and the province.
            ISheet sheet = Sheet(dir + "tmp" + Sep + "第三期-广东.xlsx");
            Assert.Equal("第三期各省网络与业务质量评估反馈情况", sheet.GetRow(0).GetCell(0).StringCellValue);
            var rows = FeedbackRows(sheet);
            string[] dims = { "四轮十维-移动网络-覆盖", "四轮十维-移动网络-速率", "四轮十维-家宽业务-时延", "四轮十维-政企业务-专线", "四轮十维-新业务-感知" };
            // Expected order is short-board indicators, then five dimensions, then four
            // businesses, then the deteriorated dimension and business, each prefixed with the
            // province.
            var expected = new[] { "覆盖率|质量短板指标", "掉线率|质量短板指标" }
                .Concat(dims.Select(d => d + "|质量短板维度"))
                .Concat(new[] { "移动网络", "家宽业务", "政企业务", "新业务" }.Select(b => b + "|质量短板业务"))
                .Concat(new[] { "四轮十维-移动网络-覆盖|质量劣化维度", "移动网络|质量劣化业务" })
                .Select(s => "广东|" + s);
            Assert.Equal(expected, rows);
        }

        [Fact]
        public void WholeNetworkBookListsProvincesUnderStandardAndChartsEachDimension()
        {
            Assert.Null(Report(12, 2, 0).ExportAllWord(Rid, "全网", Part1("3", "1", "2", "7"), Rid));

            XWPFDocument doc = Open(dir + "out" + Sep + "2024年网络与业务质量季度报告-柱状图及汇总表格.docx");
            XWPFTable table = doc.Tables[0];
            // One header row plus one province row: Guangdong with two indicators below the
            // baseline.
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new[] { "广东", "2", "覆盖率、掉线率" }, table.Rows[1].GetTableCells().Select(c => c.GetText()));
            List<string> texts = Texts(doc);
            foreach (string dim in new[] { "移动网络-覆盖", "移动网络-速率", "家宽业务-时延", "政企业务-专线", "新业务-感知" })
            {
                Assert.Contains(texts, t => t.EndsWith(dim));
            }
            // Five pictures, matching the five dimension headings checked above.
            Assert.Equal(5, Pictures(doc));  // 每个维度一张各省得分柱状图
        }

        /// <summary>
        /// The expected names match month / 2 under integer division, for example 3 / 2 = 1 and 9 /
        /// 2 = 4.
        /// </summary>
        [Theory]
        [InlineData(2, "一")]
        [InlineData(3, "一")]
        [InlineData(6, "三")]
        [InlineData(9, "四")]
        [InlineData(12, "六")]
        public void PeriodIsNamedByHalfTheMonth(int month, string period)
        {
            ThirdMonthReport report = Report(month, 1, 1);
            // "quarter" is a private instance field, so renaming it breaks this lookup.
            Assert.Equal(period, typeof(ThirdMonthReport).GetField("quarter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report));
        }

        /// <summary>
        /// Pairs are separated by whitespace or ';', each pair's comma becomes a full-width comma,
        /// and every pair gets its own divergence sentence.
        /// </summary>
        [Theory]
        [InlineData("覆盖率改善,掉线率劣化;", "覆盖率改善，掉线率劣化，两季指标变化存在背离。")]
        [InlineData(" 覆盖率改善,掉线率劣化   下载速率改善,家宽时延劣化 ;", "覆盖率改善，掉线率劣化，两季指标变化存在背离。下载速率改善，家宽时延劣化，两季指标变化存在背离。")]
        public void DeviationDetailBecomesOneSentencePerPair(string detail, string expected)
        {
            Assert.Equal(expected, Report(6, 1, 1).deviateDetailHandle(detail));
        }

        [Theory]
        [InlineData("覆盖率(%)", "覆盖率", "(%)")]
        [InlineData("下载速率(Mbps)", "下载速率", "(Mbps)")]
        [InlineData("感知满意度", "感知满意度", "")]
        public void UnitIsTheNameWithoutTheUnitlessName(string name, string unitless, string unit)
        {
            // The unit is whatever follows the unitless prefix, and it is empty when the two names
            // are equal.
            Assert.Equal(unit, Report(6, 1, 1).GetUnit(name, unitless));
        }

        [Fact]
        public void TotalIndexChangeGroupsProvincesByChangeAndExplainsThemByIndicators()
        {
            DataTable ranks = Table("CITY_NO,RANK:i,LAST_RANK:i,orderChange:i");
            // orderChange is the last rank minus the current rank, for example 10 − 2 = 8 here.
            ranks.Rows.Add("甲", 2, 10, 8);
            ranks.Rows.Add("乙", 1, 9, 8);
            ranks.Rows.Add("丙", 3, 9, 6);
            ranks.Rows.Add("上海", 2, 3, 1);
            ranks.Rows.Add("广东", 3, 2, -1);
            DataTable dims = Table("CITY_NO,SDimID,DimName,RANK:i,lastRank:i,rankChange:i");
            dims.Rows.Add("上海", "B05D01", "四轮十维-移动网络-覆盖", 2, 3, 1);
            dims.Rows.Add("广东", "B05D01", "四轮十维-移动网络-覆盖", 3, 2, -1);

            ThirdMonthReport report = Report(6, 1, 1);
            var word = new WordHelper(dir + "change.docx");
            word.buildWordFile();
            // Together the true and false calls write the progress and regression paragraphs
            // asserted below into the same document.
            report.TotalIndexChangeDes(word, ranks, dims, "0", true, Rid);
            report.TotalIndexChangeDes(word, ranks, dims, "0", false, Rid);
            word.SaveAndClose();

            List<string> texts = Texts(Open(dir + "change.docx"));
            // 名次变化相同的省份以“、”相连（同值者的先后由排序决定）
            Assert.Contains(texts, t => t == "综合排名进步5名以上的省份包括：甲、乙上升8名，丙上升6名，上海上升1名。"
                || t == "综合排名进步5名以上的省份包括：乙、甲上升8名，丙上升6名，上海上升1名。");
            Assert.Contains("④上海本季度综合排名第2，相比上季度第3，提升1名。四轮十维-移动网络-覆盖提升较多，排名提升1名。", texts);
            // Shanghai's coverage rate rose from 92 to 95, giving "改善3pp".
            Assert.Contains("四轮十维-移动网络-覆盖评分排名第2。覆盖率95%，排名第2，相比上期92%改善3pp。", texts);
            // 只有一个省份退步时也列出它
            Assert.Contains("综合排名退步5名以上的省份包括：广东下降1名。", texts);
            Assert.Contains("①广东本季度综合排名第3，相比上季度第2，下降1名。四轮十维-移动网络-覆盖下降较多，排名下降1名。", texts);
            // Guangdong's coverage rate fell from 96 to 88, giving "劣化8pp".
            Assert.Contains("四轮十维-移动网络-覆盖评分排名第3。覆盖率88%，排名第3，相比上期96%劣化8pp。", texts);
        }
    }
}
