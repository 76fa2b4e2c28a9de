using System;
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
    /// 双月报（不含上期，作业11）：分省册与反馈表、全网册，以及本类独有的规则
    /// （按月份取双月期数、背离明细、单位、综合排名变化描述）
    /// </summary>
    [Collection("db")]
    public class BimonthlyReport_NoPreTests : IDisposable
    {
        /// <summary>
        /// These ids differ from those of the other report classes, so Dispose clears only this
        /// class's rows.
        /// </summary>
        const string Rid = "BMNP_2", LastRid = "BMNP_1";
        /// <summary>
        /// Used as a prefix for "word", "excel" and file names, so it has to end with a separator.
        /// xUnit builds a new instance, and so a new folder, for each test.
        /// </summary>
        readonly string dir = TempPath("bmnopre_");

        public void Dispose()
        {
            ReportFixture.Clear(Rid);
            // Report(1) throws before anything is written, so the folder may never exist.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        BimonthlyReport_NoPre Report(int month, int dataOriginType = 1)
        {
            return new BimonthlyReport_NoPre(dir + "word" + Sep, dir + "excel" + Sep, dir + "external.xlsx",
                TemplateDir(), 2024, month, 1, dataOriginType, Font(22), Font(16), Font(14), Font(14), Font(12), Font(12), Font(12));
        }

        /// <summary>限值：综合与单维排名在 2 名之后、退步超过 0 名即算短板与劣化（夹具只有三省；不出雷达图开关，无短板限值）</summary>
        static QRPart1 Limits()
        {
            return Part1("3", "1", null, "5", radar: false);
        }

        /// <summary>外部数据：Sheet1 人员管理（省份、是否建质量管理室、-、人数），Sheet2 指标填报（省份、完成率、异常个数）</summary>
        void WriteExternal(params string[] provinces)
        {
            // Each listed province gets "是", 4 staff, rate 0.95 and 2 anomalies. The text expects
            // "95%" and "4位".
            WriteBook(dir + "external.xlsx", new[] { new[] { "省份", "质量管理室", "备注", "人数" } }.Concat(provinces.Select(p => new[] { p, "是", "", "4" })).ToArray(),
                new[] { new[] { "省份", "完成率", "异常" } }.Concat(provinces.Select(p => new[] { p, "0.95", "2" })).ToArray());
        }

        /// <summary>docx 的全部段落与表格单元格文字</summary>
        static string DocText(string path)
        {
            XWPFDocument doc = Open(path);
            // Table cells are joined with '|', which the row assertions below split on.
            return string.Join("\n", Texts(doc)) + "\n" + string.Join("\n", Rows(doc));
        }

        [Theory]
        [InlineData(1, "集团+省报数据-", 3)]
        [InlineData(0, "集团数据-", 2)]
        public void Province_WritesScoresRanksChanges_AndTheFeedbackWorkbookOfShortBoards(int dataOriginType, string prefix, int rankCol)
        {
            ReportFixture.Load(Rid, LastRid);
            WriteExternal("广东");
            var report = Report(4, dataOriginType);

            Assert.Null(report.ExportAllWord(Rid, "广东", Limits(), Rid));

            string docx = report.wordOutPath + prefix + "中国移动四轮十维网络质量评估报告-广东册-相对.docx";
            string text = DocText(docx);
            // 综合排名 3（上期 2）；指标：下载速率、家宽时延提升，掉线率、专线可用率、感知满意度持平，覆盖率劣化且排名由 2 降到 3
            Assert.Contains("广东2024年第二期四轮十维网络质量评估结果全国排名突出，相比上季评分排名下降1名。", text);
            // There are six indicators in all: 2 + 3 + 1 by value and 5 + 1 by rank.
            Assert.Contains("全部参评指标中，2个指标提升，3个指标持平，1个指标劣化；5个指标排名持平，1个指标排名下降。", text);
            Assert.Contains("2个指标未达到基准值：\n覆盖率、\n掉线率。", text);
            Assert.Contains("网络与业务质量综合指数位于全网后29名", text);
            Assert.Contains("网络与业务质量综合指数劣化超过0名", text);
            Assert.Contains("广东指标完成率95%，异常指标个数2个。", text);
            Assert.Contains("广东已建立质量管理室，质量管理专职人员数量4位。", text);
            // 指标表：覆盖率 本期 88、平均 93.67、最优 98、最差 88；感知满意度未更新，显示上期值
            Assert.Contains("|覆盖率(%)|88|93.67|98|88|较好", text);
            Assert.Contains("|感知满意度(分)|82|85.67|90|82|较好", text);
            // 业务各维度表：排名在“总部+省报数据”（dataOriginType 1）或“总部数据”列
            string[] busiRow = text.Split('\n').First(l => l.StartsWith("四轮十维-移动网络|汇总|")).Split('|');
            Assert.Equal("突出", busiRow[rankCol]);
            // 5 - rankCol is the other rank column (3 gives 2, 2 gives 3), and it must stay empty.
            Assert.Equal("", busiRow[5 - rankCol]);
            Assert.Equal(2, Pictures(Open(docx)));   // 业务、维度两张雷达图

            // 反馈表：每个短板指标、维度、业务与劣化维度、业务一行
            ISheet sheet = Sheet(report.excelTempPath + "第二期-广东.xlsx");
            Assert.Equal("第二期各省网络与业务质量评估反馈情况", sheet.GetRow(0).GetCell(0).StringCellValue);
            var rows = FeedbackRows(sheet);
            Assert.Equal(new[] { "广东|覆盖率|质量短板指标", "广东|掉线率|质量短板指标" }, rows.Take(2));
            Assert.Contains("广东|四轮十维-家宽业务-时延|质量短板维度", rows);
            Assert.Contains("广东|四轮十维-政企业务|质量短板业务", rows);
            Assert.Equal(new[] { "广东|四轮十维-移动网络-覆盖|质量劣化维度", "广东|四轮十维-移动网络|质量劣化业务" }, rows.Skip(rows.Length - 2));
            // 2 indicators, 5 dimensions, 4 businesses and 2 worsened rows.
            Assert.Equal(2 + 5 + 4 + 2, rows.Length);
            // SetExcelStyleForFeedback：列宽 25、行高 20
            Assert.Equal(25 * 256, sheet.GetColumnWidth(4));
            // Height is checked on the last row, so it covers the rows added after the title.
            Assert.Equal(20, sheet.GetRow(sheet.LastRowNum).HeightInPoints);
        }

        [Fact]
        public void Country_WritesTheTableOfIndicatorsUnderStandard_AndAPillarChartPerDimension()
        {
            ReportFixture.Load(Rid, LastRid);
            var report = Report(6);

            Assert.Null(report.ExportAllWord(Rid, "全网", Limits(), Rid));

            string docx = report.wordOutPath + "2024年网络与业务质量季度报告-柱状图及汇总表格.docx";
            string text = DocText(docx);
            Assert.Contains("省份|未达到基准值指标个数|未达到基准值指标名称\n广东|2|覆盖率、掉线率", text);
            Assert.Equal(5, Pictures(Open(docx)));   // 四轮业务的五个维度各一张柱状图
        }

        [Fact]
        public void TotalIndexChangeDes_GroupsEqualChanges_ClosesTheLastGroup_AndDescribesDimensionsAndIndicators()
        {
            ReportFixture.Load(Rid, LastRid);
            var report = Report(2);
            string docx = dir + "change.docx";
            var word = new WordHelper(docx);
            word.buildWordFile();
            const string rank = "CITY_NO,RANK:i,LAST_RANK:i,orderChange:i", dims = "CITY_NO,SDimID,DimName,RANK:i,lastRank:i,rankChange:i";
            // Both calls write into one document, rises first and then falls.
            report.TotalIndexChangeDes(word,
                Table(rank, new object[] { "上海", 2, 10, 8 }, new object[] { "北京", 1, 9, 8 }, new object[] { "天津", 4, 10, 6 }, new object[] { "河北", 6, 10, 4 }),
                Table(dims, new object[] { "上海", "B05D01", "覆盖", 2, 9, -7 }, new object[] { "上海", "B05D02", "速率", 4, 12, -8 }, new object[] { "天津", "B06D01", "时延", 3, 9, -6 }),
                "5", true, Rid);
            report.TotalIndexChangeDes(word, Table(rank, new object[] { "广东", 9, 2, -7 }), Table(dims, new object[] { "广东", "B05D01", "覆盖", 8, 2, 6 }), "5", false, Rid);
            word.SaveAndClose();

            string text = DocText(docx);
            // 变化相同的相邻省份合为一组（组内次序取决于排序），最后一个单独成组的省份也写出
            Assert.Matches("综合排名进步5名以上的省份包括：(上海、北京|北京、上海)上升8名，天津上升6名。", text);
            // The marker depends on how the tie between 上海 and 北京 is sorted. Dimensions go by size
            // of change, so 速率 (8) comes before 覆盖 (7).
            Assert.Matches("[①②]上海本季度综合排名第2，相比上季度第10，提升8名。速率、覆盖提升较多，排名分别提升8、7名。", text);
            // 维度中排名上升的指标（夹具：上海覆盖率 95，上期 92，排名 3→2）
            Assert.Contains("覆盖评分排名第2。覆盖率95%，排名第2，相比上期92%改善3pp。", text);
            Assert.Contains("③天津本季度综合排名第4，相比上季度第10，提升6名。时延提升较多，排名提升6名。", text);
            // A change of 4 is under the threshold of 5, so 河北 appears nowhere.
            Assert.DoesNotContain("河北", text);
            Assert.Contains("综合排名退步5名以上的省份包括：广东下降7名。", text);
            Assert.Contains("①广东本季度综合排名第9，相比上季度第2，下降7名。覆盖下降较多，排名下降6名。", text);
            Assert.Contains("覆盖评分排名第8。覆盖率88%，排名第3，相比上期96%劣化8pp。", text);
        }

        [Theory]
        [InlineData(2, "一")]
        [InlineData(3, "一")]   // 单月归入前一个双月
        [InlineData(4, "二")]
        [InlineData(12, "六")]
        public void Period_IsNamedByTheEvenMonth(int month, string expected)
        {
            var report = Report(month);
            Assert.Equal(expected, typeof(BimonthlyReport_NoPre).GetField("quarter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report));
        }

        [Fact]
        public void Period_MonthBeforeFebruary_Throws()
        {
            Assert.Throws<IndexOutOfRangeException>(() => Report(1));
        }

        [Fact]
        public void DeviateDetailHandle_DropsTheLastCharacter_SplitsOnWhitespace_AndUsesFullWidthCommas()
        {
            var report = Report(2);
            Assert.Equal("甲，乙上升，丙下降，两季指标变化存在背离。丁，两季指标变化存在背离。",
                report.deviateDetailHandle("甲,乙上升,丙下降 \t 丁;"));
            // The last character is always dropped, so an empty string throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => report.deviateDetailHandle(""));
        }

        [Theory]
        [InlineData("掉话率(%)", "掉话率", "(%)")]
        [InlineData("时延(ms)", "下载速率", "时延(ms)")]   // 名称不含无单位名时原样返回
        [InlineData("满意度满意度(分)", "满意度", "(分)")]  // 每处都去掉
        public void GetUnit_RemovesTheNameWithoutUnit(string sdiName, string noUnitName, string expected)
        {
            Assert.Equal(expected, Report(2).GetUnit(sdiName, noUnitName));
        }
    }
}
