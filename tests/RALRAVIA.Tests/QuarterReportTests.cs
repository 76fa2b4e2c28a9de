using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using MySql.Data.MySqlClient;
using NPOI.XWPF.UserModel;
using RALRAVIA.DataAccess;
using RALRAVIA.Service;
using RALRAVIA.Utils;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 季度报告（作业7）：分省册与全国册（ReportFixture 的一轮评估，加本类的指标设置与背离检查），
    /// 以及报告所依的规则：排名与得分变化的措辞、按月份命名季度、QRPart1 的短板与劣化限值、背离明细的解析
    /// </summary>
    [Collection("db")]
    public class QuarterReportTests : IDisposable
    {
        const string Rid = "QR9_T2";
        const string LastRid = "QR9_T1";
        const string Task = "QR9_TASK";
        readonly string dir = TempPath("ralravia-qr-");

        public void Dispose()
        {
            Exec("DELETE FROM TB_QREPORT_INDSET WHERE QId = @p0", Rid);
            Exec("DELETE FROM TB_QREPORT_FeedbackCollect WHERE QId = @p0", Rid);
            Exec("DELETE FROM DEVIATE_TASK_RESULTEXPORT WHERE TASKID = @p0", Task);
            Exec("DELETE FROM DEVIATE_TASK WHERE TASKID = @p0", Task);
            ReportFixture.Clear(Rid);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// 一轮评估（QId 即 rid）：各指标写全部开关，覆盖率、掉线率另为比率型；背离检查任务中 广东 有规则1、上海 只有规则2 的背离
        /// </summary>
        static void LoadRound()
        {
            ReportFixture.Load(Rid, LastRid);
            foreach (string[] ind in ReportFixture.Indicators)
            {
                Exec("INSERT INTO TB_QREPORT_INDSET (QId, SDIId, SDISortCode, isRatio, IScene, Indicator_definition, dataOrigin, IF_ORDER_ABS, IF_P_NUMBER, IF_LASTSCORE, "
                    + "IF_CHANGE_DIS1, IF_CHANGE_MARGIN2, IF_ORDER_CHANGE, IF_COMPETE, IF_STANDARD, IF_CHN_KEYIND, IF_CHN_AVG, IF_CHN_LASTAVG, IF_STANDARDCHALLANGE, IF_CHN_CHANGE) "
                    + "VALUES (@p0, @p1, 1, @p2, '场景', @p3, '网管', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1)", Rid, ind[0], ind[3].Contains("%") ? 1 : 0, ind[2] + "的定义");
            }
            Exec("INSERT INTO DEVIATE_TASK (TASKID, RID, STATUS) VALUES (@p0, @p1, 1)", Task, Rid);
            Exec("INSERT INTO DEVIATE_TASK_RESULTEXPORT (TASKID, CITY_NO, RULE1_COUNT, RULE2_COUNT, RULE3_COUNT, RULEALL_COUNT, RULE1_DETAIL, RULE2_DETAIL, RULE3_DETAIL, RULEALL_DETAIL) "
                + "VALUES (@p0, '广东', 1, 0, 0, 1, '覆盖率改善1pp,掉线率劣化0.3pp;', '0', '0', '0'), (@p0, '上海', 0, 1, 0, 1, '0', '下载速率改善2%,家宽时延劣化4%;', '0', '0')", Task);
        }

        /// <summary>全国册列出综合排名前后各 5 省：另加两省的综合得分（天津 75 第4、上期 96 第1，河北 70 第5、上期 60 第7）</summary>
        static void AddTwoProvinces()
        {
            Exec("INSERT INTO TB_DIM_SCORE (RID, CITY_NO, SDimID, DimName, SCORE100, `RANK`) VALUES (@p0, '天津', '0000', '综合', '75', 4), (@p0, '河北', '0000', '综合', '70', 5), "
                + "(@p1, '天津', '0000', '综合', '96', 1), (@p1, '河北', '0000', '综合', '60', 7)", Rid, LastRid);
        }

        /// <summary>
        /// 前端所做的：省份的指标表（Select_QR_Rid_Chn 的默认条件）放入缓存，键 qid + 省份
        /// </summary>
        static void CacheIndicators(string province)
        {
            var table = new DataTable();
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString))
            using (var adapter = new MySqlDataAdapter(new BaseService().getSQL("Select_QR_Rid_Chn"), conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@rid", Rid);
                adapter.SelectCommand.Parameters.AddWithValue("@city", province);
                adapter.SelectCommand.Parameters.AddWithValue("@qid", Rid);
                adapter.Fill(table);
            }
            HttpRuntime.Cache.Insert(Rid + province, table);
        }

        QuarterReport Report(int month)
        {
            return new QuarterReport(dir, TemplateDir(), 2024, month, 1, Font(22, true), Font(16, true), Font(14, true), Font(14, true), Font(12, true), Font(12, true), Font(12, false));
        }

        static QRPart1 Limits(string total, string dim, string totalWorse, string dimWorse)
        {
            return Part1("3", "1", "10", "7", total: total, dim: dim, totalWorse: totalWorse, dimWorse: dimWorse);
        }

        /// <summary>.docx 的段落（表格每行一段，单元格以 | 相连）</summary>
        static List<string> Lines(string path)
        {
            XWPFDocument doc = Open(path);
            var lines = new List<string>();
            foreach (IBodyElement e in doc.BodyElements)
            {
                if (e is XWPFParagraph)
                {
                    lines.Add(((XWPFParagraph)e).Text);
                }
                else if (e is XWPFTable)
                {
                    lines.AddRange(((XWPFTable)e).Rows.Select(r => string.Join("|", r.GetTableCells().Select(c => c.GetText()))));
                }
            }
            return lines;
        }

        static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void ExportAllWord_Province_WritesItsScoresRanksAndChanges()
        {
            try
            {
                LoadRound();
                CacheIndicators("广东");
                QuarterReport report = Report(6);

                Assert.Null(report.ExportAllWord(Rid, "广东", Limits("25", "21", "5", "5"), Rid));

                List<string> lines = Lines(dir + "2024年网络与业务质量季度报告-广东册.docx");
                // 综合排名 3（上期 2）；维度“覆盖”3（上期 2），其余维度本期上期均为 3
                Assert.Contains(lines, l => l.StartsWith("广东2024年第二季度网络与业务质量综合评估全国排名突出，相比上季评分排名下降1名。"));
                Assert.Contains("个人业务|四轮十维-移动网络-覆盖|突出|下降1名|1", lines);
                Assert.Contains("个人业务|四轮十维-移动网络-速率|突出|持平|0", lines);
                Assert.Contains("汇总|合计5维度|突出|下降1名|1", lines);
                // 覆盖率 88（上期 96，基准 90），三省 98/95/88，竞对 联通 90、电信 89；掉线率 1.2（上期 0.9，越小越好）
                Assert.Contains("广东本季88,全网平均93.67,最优98,最差88,在全网排名第3（全国3省）,上季96,本季指标相比上季劣化明显,幅度8pp,本季排名相比上季排名下降1名,劣于两竞对。", lines);
                Assert.Contains("广东本季1.2,全网平均0.83,最优0.5,最差1.2,在全网排名第3（全国3省）,上季0.9,本季指标相比上季变化不大,本季排名相比上季排名持平。", lines);
                Assert.Contains("覆盖率、掉线率2个指标未达到基准值", lines);
                Assert.Contains("覆盖率改善1pp，掉线率劣化0.3pp，两季指标变化存在背离。", lines);
                Assert.Contains("四轮十维-移动网络-覆盖|覆盖率(%)|202402|88|93.67|98|88|96|劣化|3|下降1名|1", lines);
                Assert.Contains(lines, l => l.StartsWith("本季未更新指标广东,上季82"));
            }
            finally
            {
                HttpRuntime.Cache.Remove(Rid + "广东");
            }
        }

        [Fact]
        public void ExportAllWord_WholeNetwork_WritesNationalFiguresAndFeedbackRows()
        {
            LoadRound();
            AddTwoProvinces();
            QuarterReport report = Report(6);

            Assert.Null(report.ExportAllWord(Rid, "全网", Limits("2", "2", "0", "0"), Rid));

            List<string> lines = Lines(dir + "2024年网络与业务质量季度报告-全国册.docx");
            Assert.Contains("本季全国覆盖率93.67%（上季度95%），掉线率0.83%（上季度0.73%）。", lines);
            // 综合：五省 95、90、80、75、70，上期 94、80、82、96、60
            Assert.Contains("2024年二季度中国移动网络与业务质量综合指数82，上季度82.4。", lines);
            Assert.Contains("四轮十维-移动网络-覆盖|覆盖率(%)|93.67|95|劣化1.33pp|1|0|2", lines);
            // 排名变化超过 TotalRankWorselimit（0）的省份，按变化大小
            Assert.Contains("综合排名退步5名以上的省份包括：天津下降3名，广东下降1名。", lines);
            Assert.Contains("综合排名进步5名以上的省份包括：河北上升2名，上海上升1名。", lines);
            // 上海只有规则2的背离
            Assert.Contains("广东、上海2省存在指标背离情况，其他各省不存在指标背离情况。", lines);
            // SP_CHANGE：覆盖率 北京 +1、上海 +3 达到 1 个百分点，广东 -8
            Assert.Contains("相比上季劣化明显，幅度1.33pp。2个省相比上季改善，1个省相比上季劣化。", lines);
            Assert.Contains("四轮十维-移动网络-覆盖|覆盖率(%)|202402|93.67|98|88|95|-1.33pp", lines);
            Assert.Contains("四轮十维-新业务-感知|场景|感知满意度(分)|感知满意度的定义|网管", lines);

            DataTable feedback = new BaseService().GetResult("SELECT CITY_NO, WorserDimNum, WorserDimNames, DeviateNum, DeviateNames FROM TB_QREPORT_FeedbackCollect WHERE QId = '" + Rid + "' AND CITY_NO = '广东'");
            Assert.Equal(new object[] { "广东", 1, "四轮十维-移动网络-覆盖", 1, "覆盖率，掉线率" }, feedback.Rows[0].ItemArray);
            Assert.True(File.Exists(dir + "第四季-广东.xlsx"));
        }

        [Fact]
        public void ExportAllWord_WholeNetwork_WithoutAnOpenDeviationTask_ListsNoDeviation()
        {
            LoadRound();
            Exec("UPDATE DEVIATE_TASK SET STATUS = 3 WHERE TASKID = @p0", Task);
            AddTwoProvinces();

            Assert.Null(Report(6).ExportAllWord(Rid, "全网", Limits("2", "2", "0", "0"), Rid));

            Assert.Contains("各省不存在指标背离情况。", Lines(dir + "2024年网络与业务质量季度报告-全国册.docx"));
        }

        [Theory]
        [InlineData("2", "2", "0", "0", true)]
        [InlineData("3", "3", "1", "1", false)]
        public void ShortBoardAndWorseLimits_ListOnlyRanksBeyondThem(string total, string dim, string totalWorse, string dimWorse, bool listed)
        {
            try
            {
                LoadRound();
                CacheIndicators("广东");
                QuarterReport report = Report(6);

                // 分省册本身（ExportAllWord 另在其后等待 30 秒）
                Call(report, "ExportWord", "广东", 1, Rid, Limits(total, dim, totalWorse, dimWorse), Rid, false);

                List<string> lines = Lines(dir + "2024年网络与业务质量季度报告-广东册.docx");
                string worse = lines[lines.IndexOf("2、质量劣化") + 1];
                Assert.Equal(listed, lines.Contains("网络与业务质量综合指数位于全网后29名"));
                Assert.Equal(listed, lines.Contains("四轮十维-移动网络-覆盖、四轮十维-移动网络-速率、四轮十维-家宽业务-时延、四轮十维-政企业务-专线、四轮十维-新业务-感知5个维度全网排名位于后29名"));
                Assert.Equal(listed ? "网络与业务质量综合指数劣化超过0名" : "无", worse);
                Assert.Equal(listed, lines.Contains("四轮十维-移动网络-覆盖1个维度劣化超过0名"));
            }
            finally
            {
                HttpRuntime.Cache.Remove(Rid + "广东");
            }
        }

        [Theory]
        [InlineData(3, 2, "下降1名", "突出")]
        [InlineData(7, 10, "提升3名", "好")]
        [InlineData(16, 16, "持平", "中等")]
        [InlineData(27, 20, "下降7名", "较低")]
        public void RankWording_ChangeAndBand(int rank, int lastRank, string change, string band)
        {
            QuarterReport report = Report(6);
            Assert.Equal(change, Call(report, "DimRank_Change", rank, lastRank));
            Assert.Equal(band, Call(report, "DimRank_Disc", rank));
        }

        [Theory]
        [InlineData("覆盖率(%)", "", 88, 96, "0", 1, "劣化明显", "8pp")]
        [InlineData("覆盖率(%)", "", 96.5, 96, "0", 1, "变化不大", "0.5pp")]
        [InlineData("覆盖率(%)", "0.02", 99, 96, "0", 0, "提升", "3pp")]
        [InlineData("掉线率(%)", "", 0.5, 1.8, "1", 1, "改善明显", "1.3pp")]
        [InlineData("感知满意度(分)", "", 85.02, 85, "0", 1, "改善明显", "0.02")]
        [InlineData("家宽时延(ms)", "", 25, 20, "1", 0, "劣化", "25%")]
        [InlineData("下载速率(Mbps)", "", 100.5, 100, "0", 0, "持平", "0.50%")]
        [InlineData("下载速率(Mbps)", "", 5, 0, "0", 1, "(0)改善明显", "5%")]
        public void ScoreChangeWording_ByNameDirectionAndLimit(string name, string limit, double score, double last, string positive, int mode, string change, string margin)
        {
            QuarterReport report = Report(6);
            Assert.Equal(change, Call(report, "CHANGE_DIS", name, limit, score, last, positive, mode));
            Assert.Equal(margin, Call(report, "CHANGE_MARGIN", name, score, last));
        }

        [Theory]
        [InlineData(3, "一")]
        [InlineData(6, "二")]
        [InlineData(9, "三")]
        [InlineData(12, "四")]
        [InlineData(5, "")]
        public void Quarter_IsNamedByQuarterEndMonth(int month, string quarter)
        {
            Assert.Equal(quarter, Report(month).quarter);
        }

        [Theory]
        [InlineData("覆盖率改善1pp,掉线率劣化0.3pp;", "覆盖率改善1pp，掉线率劣化0.3pp，两季指标变化存在背离。", "覆盖率-掉线率")]
        [InlineData("A改善1%，B劣化2%  C改善3pp,D劣化4pp;", "A改善1%，B劣化2%，两季指标变化存在背离。C改善3pp，D劣化4pp，两季指标变化存在背离。", "A-B|C-D")]
        public void DeviateDetail_IsParsedForReportAndFeedback(string detail, string text, string pairs)
        {
            QuarterReport report = Report(6);
            Assert.Equal(text, report.deviateDetailHandle(detail));
            Assert.Equal(pairs, string.Join("|", report.deviateDetailHandleForFeedback(detail).Select(p => p[0] + "-" + p[1])));
        }
    }
}
