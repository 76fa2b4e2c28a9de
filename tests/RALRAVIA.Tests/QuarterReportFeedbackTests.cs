using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using RALRAVIA.Service;
using Xunit;
using static RALRAVIA.Tests.ReportTestKit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 季度报告反馈汇总（作业5）：各省反馈表并入模板的“31省汇总”，按问题分类计数写入“反馈情况统计”；
    /// ExportCollectExcel 对照 TB_QREPORT_FeedbackCollect，ExportCollectExcelWithoutTB 记入 APP_FeedbackCollect
    /// </summary>
    [Collection("db")]
    public class QuarterReportFeedbackTests : IDisposable
    {
        const string Qid = "QRFB_T";
        const string Rid = "QRFB_RID";
        const string Title = "4季度各省网络与业务质量评估反馈情况";
        readonly string dir = TempPath("ralravia-qrfb-");

        public QuarterReportFeedbackTests()
        {
            Directory.CreateDirectory(dir + "in");
            // Clears rows left by an earlier run that failed before Dispose.
            Clean();
        }

        public void Dispose()
        {
            Clean();
            Directory.Delete(dir, true);
        }

        static void Clean()
        {
            Exec("DELETE FROM TB_QREPORT_FeedbackCollect WHERE QId = @p0", Qid);
            Exec("DELETE FROM APP_FeedbackCollect WHERE QId = @p0", Qid);
            Exec("DELETE FROM TB_REPORT_MAP WHERE QID = @p0", Qid);
        }

        static DataTable Query(string sql)
        {
            var dt = new DataTable();
            // Fill opens and closes the connection itself.
            using (var adapter = new MySqlDataAdapter(sql, ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString))
            {
                adapter.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 一省的反馈表（如报告所写、省公司所填）：第1行标题（A1，其后四格空），第2行表头，
        /// 其后每行“问题点|问题分类|问题分析”，A列为省份（problem 以“-”开头时A列留空）
        /// </summary>
        void Feedback(string folder, string province, params string[] rows)
        {
            // A problem starting with "-" leaves column A blank. 整改 is filled only when the
            // analysis is present.
            WriteBook(dir + folder + Sep + province + ".xlsx", new[] { new[] { Title, "", "", "", "" }, new[] { "省份", "问题点", "问题分类", "问题分析", "整改措施" } }
                .Concat(rows.Select(r => r.Split('|')).Select(p => new[] { p[0].StartsWith("-") ? "" : province, p[0].TrimStart('-'), p[1], p[2], p[2] == "" ? "" : "整改" }))
                .ToArray());
        }

        QuarterReportFeedback_NPOI Job(string folder = "in")
        {
            return new QuarterReportFeedback_NPOI(dir + "out" + Sep, dir + folder + Sep, TemplateDir("QuarterReportFeedback.xlsx") + "QuarterReportFeedback.xlsx", "汇总.xlsx");
        }

        /// <summary>
        /// 输出表某页第3行起的各行（每行按列取文字）
        /// </summary>
        string[][] Rows(string sheetName)
        {
            using (var fs = File.OpenRead(dir + "out" + Sep + "汇总.xlsx"))
            {
                ISheet sheet = new XSSFWorkbook(fs).GetSheet(sheetName);
                // Data starts at row index 2. LastRowNum is 0-based, so LastRowNum - 1 rows
                // follow; Math.Max returns no rows when only the title and header exist.
                return Enumerable.Range(2, Math.Max(0, sheet.LastRowNum - 1)).Select(sheet.GetRow)
                    .Select(row => Enumerable.Range(0, row.LastCellNum).Select(c => row.GetCell(c) == null ? "" : row.GetCell(c).ToString()).ToArray())
                    .ToArray();
            }
        }

        string Cell(string sheetName, int row, int col)
        {
            using (var fs = File.OpenRead(dir + "out" + Sep + "汇总.xlsx"))
            {
                return new XSSFWorkbook(fs).GetSheet(sheetName).GetRow(row).GetCell(col).ToString();
            }
        }

        string[] Stat(string province)
        {
            // Single requires exactly one statistics row per province.
            return Rows("反馈情况统计").Single(r => r[0] == province);
        }

        static string[] Merged(string[][] rows)
        {
            // First four columns, ordinal sort, so the order of merging does not matter.
            return rows.Select(r => string.Join("|", r.Take(4))).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// 北京：指标A 已分析、指标B 未分析（质量短板指标），维度X 已分析（质量劣化维度）；上海：业务Y 未分析、业务Z 已分析（质量短板业务）
        /// </summary>
        void TwoProvinces()
        {
            Feedback("in", "北京", "指标A|质量短板指标|原因A", "指标B|质量短板指标|", "维度X|质量劣化维度|原因X");
            Feedback("in", "上海", "业务Y|质量短板业务|", "业务Z|质量短板业务|原因Z");
        }

        static readonly string[] TwoProvincesMerged =
        {
            "上海|业务Y|质量短板业务|", "上海|业务Z|质量短板业务|原因Z",
            "北京|指标A|质量短板指标|原因A", "北京|指标B|质量短板指标|", "北京|维度X|质量劣化维度|原因X"
        };

        static void Record(string province, params object[] numsAndNames)
        {
            // numsAndNames must be ten values, as count/names pairs matching @p3 to @p12.
            Exec("INSERT INTO TB_QREPORT_FeedbackCollect (QId, RID, CITY_NO, ShortboardIndNum, ShortboardIndNames, ShortboardDimNum, ShortboardDimNames, "
                + "ShortboardBusiNum, ShortboardBusiNames, WorserDimNum, WorserDimNames, WorserBusiNum, WorserBusiNames) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                new object[] { Qid, Rid, province }.Concat(numsAndNames).ToArray());
        }

        [Fact]
        public void ExportCollectExcel_MergesWorkbooksAndCountsFeedbackAgainstTheRecord()
        {
            Record("北京", 3, "指标A，指标B，指标C", 0, "", 0, "", 1, "维度X", 0, "");
            Record("上海", 0, "", 0, "", 2, "业务Y，业务Z", 0, "", 0, "");
            // 广东 as the quarterly report writes it: nine columns, the other counts left to the table
            Exec("INSERT INTO TB_QREPORT_FeedbackCollect (QId, RID, CITY_NO, ShortboardIndNum, ShortboardIndNames, WorserDimNum, WorserDimNames, DeviateNum, DeviateNames) "
                + "VALUES (@p0, @p1, '广东', 1, '指标G', 0, '', 0, '')", Qid, Rid);
            TwoProvinces();
            Feedback("in", "广东", "指标G|质量短板指标|");

            Assert.Null(Job().ExportCollectExcel(Qid));

            Assert.Equal(Title, Cell("31省汇总", 0, 0));
            Assert.Equal(TwoProvincesMerged.Concat(new[] { "广东|指标G|质量短板指标|" }), Merged(Rows("31省汇总")));
            // per category: count and names of the record, those without an analysis yet (count, names)
            Assert.Equal(new[] { "北京", "3", "指标A，指标B，指标C", "2", "指标B，指标C", "0", "", "", "", "0", "", "", "",
                "1", "维度X", "0", "", "0", "", "", "" }, Stat("北京"));
            Assert.Equal(new[] { "上海", "0", "", "", "", "0", "", "", "", "2", "业务Y，业务Z", "1", "业务Y",
                "0", "", "", "", "0", "", "", "" }, Stat("上海"));
            Assert.Equal(new[] { "广东", "1", "指标G", "1", "指标G", "0", "", "", "", "0", "", "", "",
                "0", "", "", "", "0", "", "", "" }, Stat("广东"));
            Assert.Equal(Title, Cell("反馈情况统计", 0, 0));
        }

        [Fact]
        public void ExportCollectExcelWithoutTB_CountsFromTheWorkbooksAndRecordsTheCollection()
        {
            // The map row links Qid to Rid, and that RID is what APP_FeedbackCollect receives.
            Exec("INSERT INTO TB_REPORT_MAP (ID, RID, QID, Type) VALUES ('QRFB_MAP', @p1, @p0, '0')", Qid, Rid);
            // This stale row must be replaced: only 上海 and 北京 remain afterwards.
            Exec("INSERT INTO APP_FeedbackCollect (QId, RID, CITY_NO) VALUES (@p0, 'old', '广东')", Qid);
            TwoProvinces();

            Assert.Null(Job().ExportCollectExcelWithoutTB(Qid));

            Assert.Equal(TwoProvincesMerged, Merged(Rows("31省汇总")));
            // per category: rows listed and their names, those without an analysis (count, names; blank when none)
            Assert.Equal(new[] { "北京", "2", "指标A，指标B", "1", "指标B", "", "", "", "", "", "", "", "",
                "1", "维度X", "", "", "", "", "", "" }, Stat("北京"));
            Assert.Equal(new[] { "上海", "", "", "", "", "", "", "", "", "2", "业务Y，业务Z", "1", "业务Y",
                "", "", "", "", "", "", "", "" }, Stat("上海"));

            DataTable dt = Query("SELECT * FROM APP_FeedbackCollect WHERE QId = '" + Qid + "' ORDER BY CITY_NO");
            Assert.Equal(new[] { "上海", "北京" }, dt.Rows.Cast<DataRow>().Select(r => r["CITY_NO"].ToString()));
            DataRow bj = dt.Rows[1];
            Assert.Equal(new object[] { Rid, 2, "指标A，指标B", 1, "指标B", 0, "", 0, "", 1, "维度X", 0, "" },
                new[] { "RID", "ShortboardIndNum", "ShortboardIndNames", "ShortboardIndNotReportedNum", "ShortboardIndNotReportedNames",
                    "ShortboardDimNum", "ShortboardDimNames", "ShortboardBusiNum", "ShortboardBusiNames",
                    "WorserDimNum", "WorserDimNames", "WorserDimNotReportedNum", "WorserDimNotReportedNames" }.Select(c => bj[c]));
            Assert.Equal(new object[] { 2, "业务Y，业务Z", 1, "业务Y" }, new[] { "ShortboardBusiNum", "ShortboardBusiNames",
                "ShortboardBusiNotReportedNum", "ShortboardBusiNotReportedNames" }.Select(c => dt.Rows[0][c]));
        }

        [Fact]
        public void ProblemCategories_GoToTheirOwnColumnsInAnyOrder_UnknownOnesAreOnlyMerged_AndMustBeGrouped()
        {
            // 质量劣化业务 fills the last four columns although it comes first. 指标背离 is only merged into
            // 31省汇总.
            Feedback("in", "北京", "业务1|质量劣化业务|", "业务2|质量劣化业务|原因", "背离1|指标背离|", "指标1|质量短板指标|");

            Assert.Null(Job().ExportCollectExcelWithoutTB(Qid));

            Assert.Equal(4, Rows("31省汇总").Length);
            Assert.Equal(new[] { "北京", "1", "指标1", "1", "指标1", "", "", "", "", "", "", "", "", "", "", "", "",
                "2", "业务1，业务2", "1", "业务1" }, Stat("北京"));

            // a category that comes back after another one fails the job
            Directory.CreateDirectory(dir + "in2");
            // 质量短板指标 returns after 质量短板维度, and the job fails with an error text.
            Feedback("in2", "上海", "指标1|质量短板指标|", "维度1|质量短板维度|", "指标2|质量短板指标|");
            Assert.NotNull(Job("in2").ExportCollectExcelWithoutTB(Qid));
        }

        [Fact]
        public void Counting_IsPerProvinceWorkbook_SkipsRowsWithoutProvince_AndNeedsTheRecordOfTheProvince()
        {
            Record("北京", 2, "指标A，指标B", 0, "", 0, "", 0, "", 0, "");
            // The row with a blank province is neither merged nor counted, so 指标B still lacks an
            // analysis for 北京.
            Feedback("in", "北京", "指标A|质量短板指标|原因", "-指标B|质量短板指标|原因", "指标B|质量短板指标|");
            Feedback("in", "广东", "指标B|质量短板指标|原因");

            Assert.Null(Job().ExportCollectExcel(Qid));

            Assert.Equal(new[] { "北京|指标A|质量短板指标|原因", "北京|指标B|质量短板指标|", "广东|指标B|质量短板指标|原因" },
                Merged(Rows("31省汇总")));
            // 广东's answer for 指标B does not count for 北京; 广东 has no record, so no statistics row
            Assert.Equal(new[] { "北京", "2", "指标A，指标B", "1", "指标B" }, Stat("北京").Take(5));
            // 广东 has no record, so it gets no statistics row.
            Assert.Single(Rows("反馈情况统计"));
        }

        [Fact]
        public void FolderWithoutWorkbooks_LeavesTheTemplateRowsAndNoRecord()
        {
            // A file that is not a workbook is ignored, and the job still succeeds.
            File.WriteAllText(dir + "in" + Sep + "说明.txt", "not a workbook");
            Exec("INSERT INTO APP_FeedbackCollect (QId, RID, CITY_NO) VALUES (@p0, 'old', '广东')", Qid);

            Assert.Null(Job().ExportCollectExcel(Qid));
            Assert.Empty(Rows("31省汇总"));
            Assert.Empty(Rows("反馈情况统计"));
            Assert.Equal("省份", Cell("反馈情况统计", 1, 0));

            Job().ExportCollectExcelWithoutTB(Qid);
            // Even with no workbooks the stale row is gone.
            Assert.Equal(0, Query("SELECT * FROM APP_FeedbackCollect WHERE QId = '" + Qid + "'").Rows.Count);
        }
    }
}
