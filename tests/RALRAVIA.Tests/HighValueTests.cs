using System;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using RALRAVIA.Service;
using Xunit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 高价值小区的三个作业：聚类、输入导出、打分分析
    /// </summary>
    public class HighValueTests
    {
        /// <summary>
        /// A fresh GUID-named directory for each call keeps runs apart. The trailing separator lets
        /// callers append file names directly.
        /// </summary>
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ralravia-hv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + Path.DirectorySeparatorChar;
        }

        static string[][] ReadRows(string path)
        {
            // Skips the header line and splits on bare commas, so output fields are expected to
            // hold no quoted commas.
            return File.ReadAllLines(path).Skip(1).Select(l => l.Split(',')).ToArray();
        }

        [Fact]
        public void CellGather_ZonesCellsWithinDistanceAndDropsLowScores()
        {
            string dir = NewDir();
            // 1001/1002 are about 85 m apart, 1004 shares 1001's point, 1003 is 8.5 km away,
            // 1005 scores under the threshold and 1006 has no score.
            File.WriteAllText(dir + "cells.csv", "ECI,eNodeB,LON,LAT,SCORE\n" +
                "1001,10,116.40000,39.90000,90\n1002,10,116.40100,39.90000,60\n1003,11,116.50000,39.90000,85\n" +
                "1004,12,116.40000,39.90000,70\n1005,13,116.60000,39.95000,59\n1006,13,116.60000,39.95000,x\n");
            var job = new HighValueCellGather(dir + "out" + Path.DirectorySeparatorChar, dir + "cells.csv", "gather.csv", 100);
            // 60 is the score threshold and it is inclusive: 1002 (60) is kept, 1005 (59) is
            // dropped, and 1006, whose score is not a number, is dropped too.
            job.cell_list = job.ReadCSV(60);
            // Deal_Cell returns null on success and an error text otherwise.
            Assert.Null(job.Deal_Cell(job.distance));

            var rows = ReadRows(job.outPath + job.fileName);
            Assert.Equal(new[] { "1001", "1002", "1004", "1003" }, rows.Select(r => r[4]));
            Assert.Equal(new[] { "1", "1", "1", "2" }, rows.Select(r => r[0]));
            // 小区数 and 基站数 (distinct eNodeB) of each zone
            Assert.Equal(new[] { "3", "2", "1", "1" }, new[] { rows[0][3], rows[0][7], rows[3][3], rows[3][7] });
        }

        [Theory]
        [InlineData(84, 3)]  // 85 m is over the limit: 1002 gets its own zone
        [InlineData(85, 2)]  // the distance, truncated to whole metres, may equal the limit
        public void CellGather_DistanceLimitIsInclusive(int distance, int zones)
        {
            string dir = NewDir();
            File.WriteAllText(dir + "cells.csv", "h\n1001,10,116.40000,39.90000,90\n1002,10,116.40100,39.90000,90\n1003,11,116.50000,39.90000,90\n");
            var job = new HighValueCellGather(dir + "out" + Path.DirectorySeparatorChar, dir + "cells.csv", "gather.csv", distance);
            job.cell_list = job.ReadCSV(0);
            Assert.Null(job.Deal_Cell(distance));
            // Counts the distinct zone ids in column 0.
            Assert.Equal(zones, ReadRows(job.outPath + job.fileName).Select(r => r[0]).Distinct().Count());
        }

        [Fact]
        public void CellGather_ZonesThatTouchMergeIntoTheSmallerId()
        {
            string dir = NewDir();
            // A and C are 170 m apart, each 85 m from B: A opens zone 1 and takes B in, C opens
            // zone 2, and meeting B merges it into zone 1.
            File.WriteAllText(dir + "cells.csv", "h\nA,1,116.40000,39.90000,90\nC,2,116.40200,39.90000,90\nB,3,116.40100,39.90000,90\n");
            var job = new HighValueCellGather(dir + "out" + Path.DirectorySeparatorChar, dir + "cells.csv", "gather.csv", 100);
            job.cell_list = job.ReadCSV(0);
            Assert.Null(job.Deal_Cell(100));
            Assert.All(ReadRows(job.outPath + job.fileName), r => Assert.Equal("1", r[0]));
        }

        static string InputExport(int limit, int way)
        {
            string dir = NewDir();
            // The first 13 lines are headers. ECI sits in column 10, the site in column 8, and
            // longitude and latitude in columns 14 and 15.
            File.WriteAllText(dir + "info.csv", string.Concat(Enumerable.Repeat("header\n", 13)) +
                "a,b,c,d,e,f,g,h,100,j,2001,l,m,n,116.1234567,39.7654321\n" +
                "a,b,c,d,e,f,g,h,101,j,2002,l,m,n,116.2,39.8\n" +
                "a,b,c,d,e,f,g,h,109,j,2002,l,m,n,117,40\n" +
                "a,b,c,d,e,f,g,h,102,j,2003,l,m,n,116.3,39.9\n合计,4\n");
            File.WriteAllText(dir + "score.csv", "ECI,SCORE\n2002,95.5\n2009,90\n2001,88.123456789\n2003,70\n");
            var job = new HighValueCellInputExport(dir + "out" + Path.DirectorySeparatorChar, dir + "score.csv", dir + "info.csv", "top.csv", limit, way);
            job.dCellInfo = job.ReadCellInfoCSV();
            job.cellScore_list = job.ReadCellScoreCSV();
            Assert.Null(job.Deal_Cell());
            // Joins the rows with "|" so one string comparison checks both order and content.
            return string.Join("|", ReadRows(job.outPath + job.fileName).Select(r => string.Join(",", r)));
        }

        [Fact]
        public void CellInputExport_WritesTheTopScoredCellsWithTheirSite()
        {
            // 3 cells by count: 2009 has no parameters and is skipped but uses up a place;
            // the first row of a repeated ECI wins; coordinates keep 6 decimals, scores 8; the short
            // closing row is skipped.
            Assert.Equal("2002,101,116.2,39.8,95.5|2001,100,116.123457,39.765432,88.12345679", InputExport(3, 1));
        }

        [Theory]
        [InlineData(50, 0, "2002,101,116.2,39.8,95.5")]  // 50 % of 4 scored cells
        [InlineData(99, 1, "2002,101,116.2,39.8,95.5|2001,100,116.123457,39.765432,88.12345679|2003,102,116.3,39.9,70")]
        public void CellInputExport_ThresholdModes(int limit, int way, string expected)
        {
            Assert.Equal(expected, InputExport(limit, way));
        }

        /// <summary>
        /// 100 行输入：第 j 行各指标取 j 的倍数，覆盖率取自 coverage(j)
        /// </summary>
        static string AnalyzeInput(string dir, Func<int, string[]> coverage)
        {
            var wb = new XSSFWorkbook();
            ISheet sheet = wb.CreateSheet("input");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("ECI");
            for (int j = 1; j <= 100; j++)
            {
                IRow row = sheet.CreateRow(j);
                Action<int, string> set = (c, v) => row.CreateCell(c).SetCellValue(v);
                set(0, (5000 + j).ToString());
                set(3, (j * 10).ToString());
                set(5, "1"); set(6, "2"); set(10, "3");
                set(12, (j / 100.0).ToString());
                set(13, (j * 2).ToString());
                set(14, "1");
                set(15, (j / 200.0).ToString());
                set(16, (j * 3).ToString());
                set(23, (j / 400.0).ToString());
                set(51, (j / 1000.0).ToString());
                // Coverage fills columns 29, 31, 32 and 33 in the order own, LT, DX, MR points.
                string[] cov = coverage(j);
                set(29, cov[0]); set(31, cov[1]); set(32, cov[2]); set(33, cov[3]);
            }
            string path = dir + "input.xlsx";
            // The workbook must be on disk before the job reads it from the path.
            using (var fs = File.Create(path)) { wb.Write(fs); }
            return path;
        }

        static IWorkbook Analyze(Func<int, string[]> coverage, int scene, out string result)
        {
            string dir = NewDir();
            string input = AnalyzeInput(dir, coverage);
            var job = new HighValueAnalyze(dir + "out" + Path.DirectorySeparatorChar, input, "result.xlsx", scene);
            result = job.ExportComputeToExcel();
            // Reopens the written file, because only the path of the output is returned.
            using (var fs = File.OpenRead(job.excelOutPath + job.fileName)) { return new XSSFWorkbook(fs); }
        }

        static double Num(ISheet sheet, int row, int col) { return sheet.GetRow(row).GetCell(col).NumericCellValue; }

        [Fact]
        public void HighValueAnalyze_ScoresAndRanksAgainstFourReferences()
        {
            IWorkbook wb = Analyze(j => new[] { "0.95", "", "", "2000" }, 1, out string result);
            Assert.Null(result);
            Assert.Equal(new[] { "整体得分（比高法）", "整体得分（TOP10比高法）", "整体得分（TOP50比高法）", "整体得分（TOP100比高法）" },
                Enumerable.Range(0, 4).Select(i => wb.GetSheetName(i)));

            // Overall: each metric against its maximum; the best cell scores the full 100.
            ISheet all = wb.GetSheetAt(0);
            Assert.Equal("总得分（100）", all.GetRow(0).GetCell(11).StringCellValue);
            // Rows are written by score in descending order, so row 1 is ECI 5100 (j = 100) and
            // row 100 is 5001.
            Assert.Equal(5100, Num(all, 1, 0));
            Assert.Equal(100, Num(all, 1, 11), 6);
            Assert.Equal(5099, Num(all, 2, 0));
            // Column 1 carries weight 40. Row 2 is j = 99: 990 against the maximum 1000 gives
            // 39.6.
            Assert.Equal(990.0 / 1000 * 40, Num(all, 2, 1), 6);
            Assert.Equal(5001, Num(all, 100, 0));
            Assert.Equal("好", all.GetRow(1).GetCell(12).StringCellValue);
            Assert.Equal("无", all.GetRow(1).GetCell(13).StringCellValue);

            // TOP10: against the 10th highest, and capped at each weight.
            ISheet top10 = wb.GetSheetAt(1);
            Assert.Equal(40, Num(top10, 1, 1), 6);
            Assert.Equal(100, Num(top10, 10, 11), 6);
            // The TOP10 reference is the 10th highest value, j = 91, so 910. Row 51 is j = 50 and
            // scores 500 / 910 * 40.
            Assert.Equal(500.0 / 910 * 40, Num(top10, 51, 1), 6);
            // Column 4 adds two weight-10 parts, each at the same 500 / 910 ratio.
            Assert.Equal(500.0 / 910 * 10 + 500.0 / 910 * 10, Num(top10, 51, 4), 6);

            // TOP50 against the 50th highest; TOP100 against the lowest, so every cell is capped.
            Assert.Equal(400.0 / 510 * 40, Num(wb.GetSheetAt(2), 61, 1), 6);
            Assert.Equal(100, Num(wb.GetSheetAt(3), 100, 11), 6);
        }

        [Theory]
        // own coverage, LT, DX, MR points -> own rating, competitor rating (scene 1, then other scenes)
        [InlineData("0.85", "0.95", "", "2000", 1, "中", "差")]
        [InlineData("0.85", "0.95", "", "2000", 2, "差", "差")]
        [InlineData("0.9", "0.93", "0.94", "2000", 1, "中", "中")]
        [InlineData("0.96", "0", "0.9", "2000", 2, "好", "好")]
        [InlineData("0.79", "0", "0", "999", 1, "无", "无")]
        [InlineData("0.79", "0", "", "999", 1, "无", "无")]
        public void HighValueAnalyze_CoverageRatings(string yd, string lt, string dx, string mr, int scene, string own, string competitor)
        {
            // Only j = 100, the top-ranked row, gets the coverage under test; the other rows use
            // fixed values that are never checked.
            IWorkbook wb = Analyze(j => j == 100 ? new[] { yd, lt, dx, mr } : new[] { "0.95", "", "", "2000" }, scene, out string result);
            Assert.Null(result);
            IRow best = wb.GetSheetAt(0).GetRow(1);
            Assert.Equal(own, best.GetCell(12).StringCellValue);
            Assert.Equal(competitor, best.GetCell(13).StringCellValue);
        }

        [Fact]
        public void HighValueAnalyze_FewerThanHundredRowsReportsTheError()
        {
            string dir = NewDir();
            var wb = new XSSFWorkbook();
            ISheet sheet = wb.CreateSheet("input");
            // Row 0 plus 20 rows is below the 100 rows needed. The job returns an error text and
            // must not write the output file.
            for (int j = 0; j <= 20; j++)
            {
                IRow row = sheet.CreateRow(j);
                foreach (int c in new[] { 0, 3, 5, 6, 10, 12, 13, 14, 15, 16, 23, 29, 31, 32, 33, 51 })
                {
                    row.CreateCell(c).SetCellValue("1");
                }
            }
            using (var fs = File.Create(dir + "small.xlsx")) { wb.Write(fs); }
            var job = new HighValueAnalyze(dir + "out" + Path.DirectorySeparatorChar, dir + "small.xlsx", "result.xlsx", 1);
            Assert.NotNull(job.ExportComputeToExcel());
            Assert.False(File.Exists(job.excelOutPath + job.fileName));
        }
    }
}
