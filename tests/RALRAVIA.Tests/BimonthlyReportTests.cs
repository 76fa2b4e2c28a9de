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
    /// 双月报告（作业10）：分省册（得分、排名与变化，反馈表的短板，雷达图）、全网册，及其所依的规则
    /// </summary>
    [Collection("db")]
    public class BimonthlyReportTests
    {
        const string Rid = "BMRT_2", LastRid = "BMRT_1";

        /// <summary>报告对象：输出到 dir 下的 word、excel，外部数据表（广东：已建质量管理室 3 人，完成率 0.9876，异常指标 2 个）写在 dir 中</summary>
        static BimonthlyReport Job(string dir, int month, int type, int dataOriginType)
        {
            string ext = Path.Combine(dir, "external.xlsx");
            WriteBook(ext, new[] { new[] { "省份", "是否建立质量管理室", "备注", "人数" }, new[] { "广东", "是", "", "3" } },
                new[] { new[] { "省份", "完成率", "异常指标数" }, new[] { "广东", "0.9876", "2" } });
            return new BimonthlyReport(Path.Combine(dir, "word") + Sep, Path.Combine(dir, "excel") + Sep, ext,
                AppDomain.CurrentDomain.BaseDirectory + "template" + Sep, 2024, month, type, dataOriginType,
                Font(22), Font(16), Font(14), Font(14), Font(12), Font(12), Font(12));
        }

        /// <summary>不写报告时的报告对象（输出目录随即删除）</summary>
        static BimonthlyReport Plain(int month)
        {
            string dir = TempDir("bmrt_");
            try
            {
                return new BimonthlyReport(dir + Sep, dir + Sep, "", "", 2024, month, 1, 1, Font(22), Font(16), Font(14), Font(14), Font(12), Font(12), Font(12));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>各节都输出；排名第 2 以后为短板，比上期下降即为劣化</summary>
        static QRPart1 Limits()
        {
            return Part1("2", "0", "2", "5");
        }

        [Theory]
        [InlineData(0, "集团数据", "移动网络|汇总|3|2|-1|||")]      // 总部数据：排名在“总部数据排名”三列
        [InlineData(1, "集团+省报数据", "移动网络|汇总||||3|2|-1")] // 总部+省报数据：排名在后三列
        public void Province_WritesScoresRanksChangesRadarsAndFeedbackWorkbook(int dataOriginType, string prefix, string busiRow)
        {
            string dir = TempDir("bmrt_");
            ReportFixture.Load(Rid, LastRid);
            // 广东 速率 维度本期排名 1（业务 移动网络 仍为 3）：业务的排名句写业务的名次，不写其末个维度的
            MySqlHelpers.ExecuteNonQuery("UPDATE TB_DIM_SCORE SET `RANK` = 1 WHERE RID = '" + Rid + "' AND CITY_NO = '广东' AND SDimID = 'B05D02'");
            try
            {
                Assert.Null(Job(dir, 4, 2, dataOriginType).ExportAllWord(Rid, "广东", Limits(), Rid));

                XWPFDocument doc = Open(Path.Combine(dir, "word", prefix + "-天衡通信四轮十维网络质量评估报告-广东册-绝对.docx"));
                string text = string.Join("\n", doc.Paragraphs.Select(p => p.Text));
                // 广东综合排名 3，上期 2
                Assert.Contains("广东2024年第二期四轮十维网络质量评估结果全国排名3,上季度排名2，相比上季评分排名下降1名。", text);
                Assert.Contains("2024年广东1月-4月无重大安全", text);
                Assert.Contains("网络与业务质量综合指数位于全网后29名", text);
                Assert.Contains("网络与业务质量综合指数劣化超过0名", text);
                Assert.Contains("2个指标未达到基准值：", text);
                Assert.Contains("广东指标完成率98.76%，异常指标个数2个。", text);
                Assert.Contains("广东已建立质量管理室，质量管理专职人员数量3位。", text);
                // 覆盖率 劣于联通（90）：广东 88
                Assert.Contains("广东天衡覆盖率88%，劣于强势竞对（联通90%）。", text);
                Assert.Contains("2024年第二期移动网络广东排名3，其中，覆盖1维度劣化明显，超过5名。", text);
                List<string> rows = Rows(doc);
                Assert.Contains(busiRow, rows);
                // 覆盖率：88，三省平均 93.67、最优 98、最差 88，上期 96；排名 3，上期 2，变化 -1
                Assert.Contains("移动网络|四轮十维-移动网络-覆盖|覆盖率(%)|88|93.67|98|88|96|3|2|-1", rows);
                // 掉线率越小越好：最优为最小值
                Assert.Contains("移动网络|四轮十维-移动网络-覆盖|掉线率(%)|1.2|0.83|0.5|1.2|0.9|3|3|0", rows);
                Assert.Equal(2, Pictures(doc)); // 业务、维度雷达图

                ISheet sheet = Sheet(Path.Combine(dir, "excel", "第二期-广东.xlsx"));
                Assert.Equal("第二期各省网络与业务质量评估反馈情况", sheet.GetRow(0).GetCell(0).StringCellValue);
                string[] items = FeedbackRows(sheet);
                string[] dims = { "移动网络-覆盖", "家宽业务-时延", "政企业务-专线", "新业务-感知" };
                string[] expected = new[] { "覆盖率", "掉线率" }.Select(i => "广东|" + i + "|质量短板指标")
                    .Concat(dims.Select(d => "广东|四轮十维-" + d + "|质量短板维度"))
                    .Concat(new[] { "移动网络", "家宽业务", "政企业务", "新业务" }.Select(b => "广东|" + b + "|质量短板业务"))
                    .Concat(new[] { "广东|四轮十维-移动网络-覆盖|质量劣化维度", "广东|移动网络|质量劣化业务" }).ToArray();
                Assert.Equal(expected, items);
                Assert.Equal(25 * 256, sheet.GetColumnWidth(1)); // SetExcelStyleForFeedback
            }
            finally
            {
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WholeNetwork_ListsProvincesUnderStandardAndTopAndBottomThreePerDimension()
        {
            string dir = TempDir("bmrt_");
            ReportFixture.Load(Rid, LastRid);
            // 三省之外另加三省的 覆盖 维度得分（北京 94、上海 89、广东 79），满六省才写前三与后三
            MySqlHelpers.ExecuteNonQuery("INSERT INTO TB_DIM_SCORE (RID, CITY_NO, SDimID, DimName, SCORE100, `RANK`) VALUES ('" + Rid + "', '浙江', 'B05D01', '四轮十维-移动网络-覆盖', '85', 3), ('"
                + Rid + "', '江苏', 'B05D01', '四轮十维-移动网络-覆盖', '70', 5), ('" + Rid + "', '山东', 'B05D01', '四轮十维-移动网络-覆盖', '60', 6)");
            try
            {
                Assert.Null(Job(dir, 4, 1, 1).ExportAllWord(Rid, "全网", Limits(), Rid));

                XWPFDocument doc = Open(Path.Combine(dir, "word", "2024年网络与业务质量季度报告-柱状图及汇总表格.docx"));
                Assert.Equal(new[] { "省份|未达到基准值指标个数|未达到基准值指标名称", "广东|2|覆盖率、掉线率" }, Rows(doc));
                List<string> text = Paragraphs(doc);
                Assert.Equal(new[] { "移动网络-覆盖", "前三省：北京94、上海89、浙江85，后三省：山东60、江苏70、广东79。",
                    "移动网络-速率", "家宽业务-时延", "政企业务-专线", "新业务-感知" }, text);
                Assert.Equal(5, Pictures(doc)); // 每个维度一张柱状图
            }
            finally
            {
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData(2, "一")]
        [InlineData(3, "一")] // 单月与前一个双月同期
        [InlineData(4, "二")]
        [InlineData(12, "六")]
        [InlineData(13, "六")]
        [InlineData(1, null)] // 没有第 0 期
        [InlineData(14, null)]
        public void PeriodIsNamedByTheEvenMonthThatClosesIt(int month, string period)
        {
            if (period == null)
            {
                Assert.Throws<IndexOutOfRangeException>(() => Plain(month));
            }
            else
            {
                Assert.Equal(period, typeof(BimonthlyReport).GetField("quarter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plain(month)));
            }
        }

        [Theory]
        [InlineData("覆盖率为劣化,投诉为改善\n  时延为改善,满意度为劣化;", "覆盖率为劣化，投诉为改善，两季指标变化存在背离。时延为改善，满意度为劣化，两季指标变化存在背离。")]
        [InlineData("掉线率为劣化,质差为改善。", "掉线率为劣化，质差为改善，两季指标变化存在背离。")] // 末字符总被去掉
        public void DeviateDetailHandle_SplitsOnWhitespaceAndAddsTheDivergencePhrase(string detail, string expected)
        {
            Assert.Equal(expected, Plain(4).deviateDetailHandle(detail));
        }

        [Theory]
        [InlineData("时延(ms)", "时延", "(ms)")]
        [InlineData("覆盖率(%)", "覆盖率", "(%)")]
        [InlineData("满意度", "满意度", "")]
        [InlineData("下载速率(Mbps)", "上传速率", "下载速率(Mbps)")] // 名称不含无单位名称：原样返回
        public void GetUnit_RemovesTheBareNameFromTheFullName(string full, string bare, string unit)
        {
            Assert.Equal(unit, Plain(4).GetUnit(full, bare));
        }

        [Theory]
        [InlineData(true, "综合排名进步5名以上的省份包括：", "(上海、北京|北京、上海)上升7名，广东上升6名。", "本季度综合排名第2，相比上季度第9，提升7名。四轮十维-移动网络-覆盖提升较多，排名提升7名。",
            "四轮十维-移动网络-覆盖评分排名第2。覆盖率95%，排名第2，相比上期92%改善3pp。")]
        [InlineData(false, "综合排名退步5名以上的省份包括：", "广东下降6名。", "本季度综合排名第9，相比上季度第3，下降6名。四轮十维-移动网络-覆盖下降较多，排名下降7名。",
            "四轮十维-移动网络-覆盖评分排名第9。覆盖率88%，排名第3，相比上期96%劣化8pp。")]
        public void TotalIndexChangeDes_NamesProvincesByChangeThenTheirDimensionsAndIndicators(bool up, string head, string provinces, string first, string dimension)
        {
            string dir = TempDir("bmrt_");
            ReportFixture.Load(Rid, LastRid);
            try
            {
                DataTable change = Table("CITY_NO,RANK:i,LAST_RANK:i,orderChange:i"), dims = Table("CITY_NO,SDimID,DimName,RANK:i,lastRank:i,rankChange:i");
                if (up)
                {
                    change.Rows.Add("广东", 3, 9, 6);
                    change.Rows.Add("上海", 2, 9, 7);
                    change.Rows.Add("北京", 1, 8, 7);
                    change.Rows.Add("全网", 0, 3, 3); // 未超过 5 名
                    dims.Rows.Add("上海", "B05D01", "四轮十维-移动网络-覆盖", 2, 9, -7);
                }
                else
                {
                    change.Rows.Add("广东", 9, 3, -6);
                    dims.Rows.Add("广东", "B05D01", "四轮十维-移动网络-覆盖", 9, 2, 7);
                    dims.Rows.Add("广东", "B05D02", "四轮十维-移动网络-速率", 4, 2, 2); // 未超过 5 名
                }
                string path = Path.Combine(dir, "change.docx");
                var word = new WordHelper(path);
                word.buildWordFile();
                Plain(4).TotalIndexChangeDes(word, change, dims, "5", up, Rid);
                word.SaveAndClose();

                List<string> text = Paragraphs(path);
                // 名次变化相同的省份相连（同值者的先后不定），最后一个省份也列出
                Assert.Matches("^" + head + provinces + "$", text[0]);
                int at = text.FindIndex(t => t.EndsWith((up ? "上海" : "广东") + first));
                Assert.Contains(text[at].Substring(0, 1), Constant.BeforeFifthChnStr);
                Assert.Equal(dimension, text[at + 1]);
            }
            finally
            {
                ReportFixture.Clear(Rid);
                Directory.Delete(dir, true);
            }
        }
    }
}
