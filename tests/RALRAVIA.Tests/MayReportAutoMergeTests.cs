using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using DBHelper;
using NPOI.SS.UserModel;
using RALRAVIA.Service;
using RALRAVIA.Utils;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 五月报告（作业8）：分省册（总部数据、混合数据）与反馈表及其反馈行、全网册，
    /// 及其所依的规则（按月份取期数、数据来源文字、区间指标、背离明细解析、综合排名变化描述）
    /// </summary>
    [Collection("db")]
    public class MayReportAutoMergeTests : IDisposable
    {
        const string Rid = "MAYT_2", LastRid = "MAYT_1", Qid = "MAYT_Q";
        readonly string dir = TempPath("mayt_");

        public MayReportAutoMergeTests()
        {
            // xUnit builds a new instance for every test, so both periods are reloaded each time.
            ReportFixture.Load(Rid, LastRid);
        }

        public void Dispose()
        {
            // Rows under LastRid are deleted too, because the mixed report writes a feedback row
            // for the paired report under that RID.
            MySqlHelpers.ExecuteNonQuery("DELETE FROM TB_QREPORT_FeedbackCollect WHERE RID IN ('" + Rid + "', '" + LastRid + "')");
            ReportFixture.Clear(Rid);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>外部数据表（Sheet1 班组建设、Sheet2 指标填报）与报表对象</summary>
        MayReportAutoMerge Job(int month, int type, int reportType)
        {
            // Sheet1 gives 质量管理室 and staff count, Sheet2 gives completion rate and abnormal count.
            // The 广东 values appear in the report as 80% and 4.
            WriteBook(dir + "external.xlsx", new[] { new[] { "省份", "质量管理室", "", "人数" }, new[] { "广东", "否", "", "1" }, new[] { "上海", "是", "", "2" } },
                new[] { new[] { "省份", "完成率", "异常指标数" }, new[] { "广东", "0.8", "4" }, new[] { "上海", "0.9", "0" } });
            return new MayReportAutoMerge(dir + "word" + Sep, dir + "excel" + Sep, dir + "external.xlsx", AppDomain.CurrentDomain.BaseDirectory + "template" + Sep,
                2024, month, type, reportType, Font(22), Font(16), Font(14), Font(14), Font(12), Font(12), Font(12));
        }

        /// <summary>限值（不出雷达图）</summary>
        static QRPart1 Limits()
        {
            return Part1("3", "1", "2", "6", radar: false);
        }

        static string Field(MayReportAutoMerge job, string name)
        {
            // GetField returns null for an unknown name, and the call then throws
            // NullReferenceException, so renaming these private fields breaks the tests.
            return (string)typeof(MayReportAutoMerge).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(job);
        }

        [Fact]
        public void Province_WritesReport_FeedbackWorkbook_AndFeedbackRow()
        {
            var job = Job(5, 2, 0);
            Assert.Null(job.ExportAllWord(Rid, "广东", Limits(), Qid));

            var text = Doc(dir + "word" + Sep + "集团数据-中国移动四轮十维网络质量评估报告-广东册-绝对.docx");
            Assert.Contains("2024年第二期", text);
            // 80 against 82 gives a fall of 2 points. The rank clause compares rank 3 with the
            // earlier rank.
            Assert.Contains(text, t => t.StartsWith("总部数据：广东2024年第二期四轮十维网络质量评估得分80，相比上期82，下降2分，在全国排名3，相比上期评分排名下降1名。"));
            Assert.Contains("2个指标未达到基准值：", text);
            int field = text.IndexOf("◆移动网络");
            Assert.Equal(new[] { "总部数据中，移动网络全网排名位于后10名，相比上期劣化明显，超过5名。其中，覆盖、速率2维度全网排名位于后10名，覆盖1维度相比上期劣化明显，超过5名。",
                "覆盖维度：", "覆盖率、掉线率未达到基准值，覆盖率、掉线率排名3名以后，覆盖率相比上期劣化超过1名；" }, text.Skip(field + 1).Take(3));
            Assert.Contains("网络与业务质量综合指数位于全网后29名", text);
            Assert.Contains("移动网络、家宽业务、政企业务、新业务4轮业务全网排名位于后29名", text);
            Assert.Contains("网络与业务质量综合指数劣化超过0名", text);
            Assert.Contains("移动网络1个业务劣化超过0名", text);
            Assert.Contains("四轮十维-移动网络-覆盖1个维度劣化超过0名", text);
            Assert.Contains("广东指标完成率80%，异常指标个数4个。", text);
            Assert.Contains("广东未建立质量管理室，质量管理专职人员数量1位。", text);
            Assert.Contains("总部数据：2024年第二期新业务数据暂缺。", text);
            Assert.Contains("移动网络|四轮十维-移动网络-覆盖|覆盖率(%)|88|93.67|98|88|96|-8|3|2", text);

            ISheet sheet = Sheet(dir + "excel" + Sep + "第二期-广东.xlsx");
            Assert.Equal("第二期各省网络与业务质量评估反馈情况", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal(new[] { "广东", "覆盖率", "质量短板指标" }, Enumerable.Range(0, 3).Select(c => sheet.GetRow(2).GetCell(c).StringCellValue));
            // 2 title and header rows, then one row for each item of the record in the row checked
            // below: 2 indicators, 5 dimensions, 4 businesses, 1 worse dimension and 1 worse
            // business, 15 in all.
            Assert.Equal(2 + 2 + 5 + 4 + 1 + 1, sheet.LastRowNum + 1);
            DataTable row = MySqlHelpers.GetDataTable("SELECT * FROM TB_QREPORT_FeedbackCollect WHERE QId = '" + Qid + "' AND RID = '" + Rid + "' AND CITY_NO = '广东'");
            Assert.Equal(1, row.Rows.Count);
            Assert.Equal("2|覆盖率，掉线率|5|4|1|四轮十维-移动网络-覆盖|1|移动网络", string.Join("|", new[] { "ShortboardIndNum", "ShortboardIndNames", "ShortboardDimNum",
                "ShortboardBusiNum", "WorserDimNum", "WorserDimNames", "WorserBusiNum", "WorserBusiNames" }.Select(c => row.Rows[0][c].ToString())));
        }

        /// <summary>综合排名为空：报告照常生成，只略去“综合指数位于全网后”一句</summary>
        [Fact]
        public void Province_WithoutOverallRank_LeavesOutTheOverallBottomLine()
        {
            // SBUSIID '0000' holds the overall index rank.
            MySqlHelpers.ExecuteNonQuery("UPDATE TB_BUSI_SCORE SET `RANK` = NULL WHERE RID = '" + Rid + "' AND CITY_NO = '广东' AND SBUSIID = '0000'");
            Assert.Null(Job(5, 2, 0).ExportAllWord(Rid, "广东", Limits(), Qid));

            var text = Doc(dir + "word" + Sep + "集团数据-中国移动四轮十维网络质量评估报告-广东册-绝对.docx");
            Assert.Contains("移动网络、家宽业务、政企业务、新业务4轮业务全网排名位于后29名", text);
            Assert.DoesNotContain("网络与业务质量综合指数位于全网后29名", text);
        }

        [Fact]
        public void Country_WritesBelowStandardTable_AndOneChartPerDimension()
        {
            Assert.Null(Job(5, 1, 0).ExportAllWord(Rid, "全网", Limits(), Qid));

            string path = dir + "word" + Sep + "2024年网络与业务质量季度报告-柱状图及汇总表格.docx";
            var text = Doc(path);
            Assert.Contains("省份|未达到基准值指标个数|未达到基准值指标名称", text);
            Assert.Contains("广东|2|覆盖率、掉线率", text);
            Assert.Equal(new[] { "移动网络-覆盖", "移动网络-速率", "家宽业务-时延", "政企业务-专线", "新业务-感知" }, text.Where(t => t.Contains("-")));
            Assert.Equal(5, Pictures(Open(path)));
        }

        /// <summary>混合数据（reportType 2）：总部数据取本期，总部及省报数据取配对的分省报告（此处无上期）</summary>
        [Fact]
        public void MixedReport_WritesHeadquartersAndProvinceTables()
        {
            Assert.Null(Job(5, 2, 2).ExportAllWord(Rid, "广东", Limits(), Qid));

            var text = Doc(dir + "word" + Sep + "中国移动四轮十维网络质量评估报告-广东册-绝对.docx");
            Assert.Contains("1、移动网络（总部数据）", text);
            Assert.Contains("2、移动网络（总部及省报数据）", text);
            // Pipe-joined table rows. The empty cells in the 总部及省报数据 rows come from a paired
            // report that has no earlier period.
            Assert.Contains("汇总|79|81|-2|3|2", text);
            Assert.Contains("汇总|81||||", text);
            Assert.Contains("覆盖|81||||", text);
            // 四轮展开描述取配对的分省报告，以“总部及省报数据”开头
            Assert.Contains("总部及省报数据中，移动网络速率1维度全网排名位于后10名。", text);
            // The mixed report also records feedback for the paired report, under LastRid as both
            // QId and RID.
            Assert.Equal(1, MySqlHelpers.GetDataTable("SELECT * FROM TB_QREPORT_FeedbackCollect WHERE QId = '" + LastRid + "' AND RID = '" + LastRid + "'").Rows.Count);
        }

        /// <summary>混合数据中总部数据缺某一轮的得分：该轮两张表都不出，其余照常</summary>
        [Fact]
        public void MixedReport_BusinessWithoutHeadquartersScore_LeavesOutItsTables()
        {
            // Removes the 新业务 headquarters score, so both of that business's tables are left out.
            MySqlHelpers.ExecuteNonQuery("DELETE FROM TB_BUSI_SCORE WHERE RID = '" + Rid + "' AND CITY_NO = '广东' AND SBUSIID = 'B08'");
            Assert.Null(Job(5, 2, 2).ExportAllWord(Rid, "广东", Limits(), Qid));

            var text = Doc(dir + "word" + Sep + "中国移动四轮十维网络质量评估报告-广东册-绝对.docx");
            Assert.Contains("2、移动网络（总部及省报数据）", text);
            Assert.DoesNotContain(text, t => t.Contains("新业务（总部"));
        }

        [Theory]
        [InlineData(2, "一")]
        [InlineData(3, "一")]   // 单月归入前一个双月
        [InlineData(5, "二")]
        [InlineData(12, "六")]
        public void Period_IsNamedByTheEvenMonth(int month, string expected)
        {
            // Months pair up by twos: 3 belongs to 一 with month 2, and 12 is 六.
            Assert.Equal(expected, Field(Job(month, 1, 0), "quarter"));
        }

        [Fact]
        public void Period_January_Throws()
        {
            // January has no earlier even month, and the constructor throws.
            Assert.Throws<IndexOutOfRangeException>(() => Job(1, 1, 0));
        }

        [Theory]
        [InlineData(1, "总部及省报数据")]
        [InlineData(0, "总部数据")]
        [InlineData(2, "")]
        public void DataOriginText_FollowsReportType(int reportType, string expected)
        {
            Assert.Equal(expected, Field(Job(5, 1, reportType), "dataOriginTxt"));
        }

        /// <summary>区间指标：基准值为区间，在区间外的列为“不在达标区间”并计入未达标个数；权重为 0.00 的不计</summary>
        [Fact]
        public void IntervalIndicators_AreListedApart_AndZeroWeightIsLeftOut()
        {
            // The base value '0~2' is an interval. Value 3 lies outside it and is listed, value 1
            // lies inside it, and the DX row with weight 0.00 is not counted, so one indicator is
            // below standard.
            string[][] inds = { new[] { "B05D09S025I00100", "卡顿率", "3", "0.20" }, new[] { "B06D09S038I00300", "卡顿率DX", "5", "0.00" }, new[] { "B06D09S043I00100", "卡顿规范", "1", "0.20" } };
            string ids = string.Join(", ", inds.Select(i => "'" + i[0] + "'"));
            MySqlHelpers.ExecuteNonQuery("DELETE FROM TB_Indicator WHERE Indicatorid IN (" + ids + ");\n"
                + "INSERT INTO TB_Indicator (Indicatorid, Indicatorname_noneunit, Indicatorname, IISPositive, CHANGE_LIMIT) VALUES "
                + string.Join(", ", inds.Select(i => "('" + i[0] + "', '" + i[1] + "', '" + i[1] + "(%)', 1, '')")) + ";\n"
                + "INSERT INTO TB_IN_SCORE (RID, CITY_NO, SDimID, DimName, SDIId, SDIName, IData, LAST_SCORE, SDIStandardScore, `RANK`, QId, NOP_NUMBER, SDIWeights) VALUES "
                + string.Join(", ", inds.Select(i => "('" + Rid + "', '上海', 'B05D01', '四轮十维-移动网络-覆盖', '" + i[0] + "', '" + i[1] + "(%)', '" + i[2] + "', '', '0~2', 2, '" + Rid + "', '202402', '" + i[3] + "')")));
            // The finally block removes the inserted indicators even when an assertion fails.
            try
            {
                Assert.Null(Job(5, 1, 0).ExportAllWord(Rid, "上海", Limits(), Qid));
                var text = Doc(dir + "word" + Sep + "集团数据-中国移动四轮十维网络质量评估报告-上海册-相对.docx");
                int at = text.IndexOf("1个指标未达到基准值：");
                Assert.True(at > 0);
                Assert.Equal("卡顿率不在达标区间。", text[at + 1]);
                Assert.Equal("1|卡顿率", string.Join("|", MySqlHelpers.GetDataTable("SELECT ShortboardIndNum, ShortboardIndNames FROM TB_QREPORT_FeedbackCollect WHERE QId = '"
                    + Qid + "' AND CITY_NO = '上海'").Rows[0].ItemArray));
            }
            finally
            {
                MySqlHelpers.ExecuteNonQuery("DELETE FROM TB_Indicator WHERE Indicatorid IN (" + ids + ")");
            }
        }

        [Fact]
        public void DeviateDetail_DropsTheLastCharacter_SplitsOnWhitespace_AndCutsTheNames()
        {
            var job = Job(5, 1, 0);
            // The trailing ';' is dropped and whitespace splits the text into two parts. Both ','
            // and '，' separate items, and names lose their last two characters (改善/劣化).
            string detail = "覆盖率改善,掉线率劣化 \t 速率改善，时延劣化;";
            Assert.Equal("覆盖率改善，掉线率劣化，两季指标变化存在背离。速率改善，时延劣化，两季指标变化存在背离。", job.deviateDetailHandle(detail));
            Assert.Equal(new[] { "覆盖率|掉线率", "速率|时延" }, job.deviateDetailHandleForFeedback(detail).Select(r => string.Join("|", r)));
            // An empty detail has no last character to drop and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => job.deviateDetailHandle(""));
        }

        /// <summary>综合排名变化：名次变化相同的省份并列，每省列出变化较多的维度及其中名次变化的指标</summary>
        [Theory]
        [InlineData(true, "综合排名进步5名以上的省份包括：北京、上海上升7名，江苏上升6名。",
            "②上海|本期综合排名第2，相比上期第9，提升7名。覆盖、速率提升较多，排名分别提升7、6名。|覆盖评分排名第2。覆盖率95%，排名第2，相比上期92%改善3pp。")]
        [InlineData(false, "综合排名退步5名以上的省份包括：广东下降7名。",
            "①广东|本期综合排名第9，相比上期第2，下降7名。覆盖下降较多，排名下降7名。|覆盖评分排名第9。覆盖率88%，排名第3，相比上期96%劣化8pp。")]
        public void TotalIndexChangeDes_WordsRankChanges(bool upFlag, string summary, string detail)
        {
            var job = Job(5, 1, 0);
            DataTable rankChange = Table("CITY_NO,RANK:i,LAST_RANK:i,orderChange:i"), dims = Table("CITY_NO,SDimID,DimName,RANK:i,lastRank:i,rankChange:i");
            // orderChange is LAST_RANK - RANK, so positive means up: 北京 and 上海 rise by 7, 江苏 by 6
            // and 广东 falls by 7. Changes over the threshold "5" are listed, and equal changes
            // share one clause.
            foreach (object[] r in new[] { new object[] { "北京", 1, 8 }, new object[] { "上海", 2, 9 }, new object[] { "江苏", 4, 10 }, new object[] { "广东", 9, 2 } })
            {
                rankChange.Rows.Add(r[0], r[1], r[2], (int)r[2] - (int)r[1]);
            }
            // Here rankChange is RANK - lastRank, so negative means improvement. 覆盖 (-7) is worded
            // before 速率 (-6) even though it is added second.
            dims.Rows.Add("上海", "B05D02", "速率", 2, 8, -6);
            dims.Rows.Add("上海", "B05D01", "覆盖", 2, 9, -7);
            dims.Rows.Add("广东", "B05D01", "覆盖", 9, 2, 7);
            string path = dir + "change.docx";
            var word = new WordHelper(path);
            // The file must be built before writing and closed before Doc reads it.
            word.buildWordFile();
            job.TotalIndexChangeDes(word, rankChange, dims, "5", upFlag, Rid);
            word.SaveAndClose();

            var text = Doc(path);
            Assert.Equal(summary, text[0]);
            int at = text.IndexOf(detail.Split('|')[0] + detail.Split('|')[1]);
            Assert.True(at > 0, string.Join("\n", text));
            Assert.Equal(detail.Split('|')[2], text[at + 1]);
        }
    }
}
