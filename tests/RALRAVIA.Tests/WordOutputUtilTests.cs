using System;
using System.IO;
using RALRAVIA.Service;
using Xunit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 报告文字共用的规则：数值格式化、排名/得分变化描述、指标优劣判断、文件处理
    /// </summary>
    public class WordOutputUtilTests
    {
        [Theory]
        [InlineData("12.345", "12.35")]    // 2 decimals, half away from zero
        [InlineData("2.675", "2.68")]      // rounded as decimal, no binary drift
        [InlineData("40.00", "40")]        // whole result drops the decimals
        [InlineData("-3.256", "-3.26")]    // negatives keep their sign
        [InlineData("0.0031", "0.0031")]   // under 0.005: 4 decimals
        [InlineData("99.9981", "99.9981")] // between 99.995 and 100: 4 decimals
        [InlineData("100.0", "100")]
        [InlineData("0.00000001", "0")]    // under 1e-7 is 0
        [InlineData("abc", "abc")]         // not a number: unchanged
        [InlineData("", "")]
        public void HandleDecimal_FormatsForReportText(string value, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.HandleDecimal(value));
        }

        [Theory]
        [InlineData("3.14159", 2, "3.14")]
        [InlineData("2.5", 0, "3")]
        [InlineData("-", 2, "-")]
        public void HandleDecimal_WithDigits_RoundsAwayFromZero(string value, int digits, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.HandleDecimal(value, digits));
        }

        [Theory]
        [InlineData(5, "突出")]
        [InlineData(6, "好")]
        [InlineData(15, "较好")]
        [InlineData(16, "中等")]
        [InlineData(21, "中等")]
        [InlineData(22, "中下")]
        [InlineData(26, "中下")]
        [InlineData(27, "较低")]
        [InlineData(0, "较低")]
        public void Rank_Disc_BandsAtThresholds(int rank, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.Rank_Disc(rank));
        }

        [Theory]
        [InlineData(31, 5, "突出")]
        [InlineData(26, 25, "中下")]
        [InlineData(26, 26, "较低")]   // unlike Rank_Disc, 中下 stops at 25
        [InlineData(25, 4, "较好")]
        [InlineData(25, 5, "中上")]
        [InlineData(20, 25, "较低")]
        [InlineData(20, 26, "")]       // outside the bands of a smaller field
        [InlineData(19, 4, "较好")]
        [InlineData(14, 16, "较低")]
        [InlineData(13, 9, "中等")]
        [InlineData(13, 10, "较低")]
        [InlineData(13, 14, "")]
        public void ORDER_REL_BandsDependOnFieldSize(int proNum, int rank, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.ORDER_REL(proNum, rank));
        }

        [Theory]
        [InlineData(3, 8, "提升5名")]
        [InlineData(12, 9, "下降3名")]
        [InlineData(4, 4, "持平")]
        public void Rank_Change_WordsTheMove(int rank, int lastRank, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.Rank_Change(rank, lastRank));
        }

        [Theory]
        [InlineData(3, -4, "相比上期由好提升至突出")]
        [InlineData(12, 7, "相比上期由突出下降至较好")]
        [InlineData(8, -1, "")]    // same band as last period
        public void Rank_Disc2_WordsABandChangeOnly(int rank, int rankChange, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.Rank_Disc2(rank, rankChange));
        }

        [Theory]
        [InlineData(90.5, 88.25, "提升2.25", "提升2.25分")]
        [InlineData(88, 90.125, "下降2.13", "下降2.13分")]
        [InlineData(80, 80, "持平", "持平")]
        public void Score_Change_WordsTheDifference(double score, double last, string expected, string expectedWithUnit)
        {
            Assert.Equal(expected, WordOutputUtil.Score_Change(score, last));
            Assert.Equal(expectedWithUnit, WordOutputUtil.Score_Change1(score, last));
        }

        [Theory]
        [InlineData("接通率(%)", "", 95, 96, "0", 0, "劣化")]        // percentage: default limit 1 point
        [InlineData("接通率(%)", "", 95.5, 96, "0", 0, "持平")]
        [InlineData("接通率(%)", "0.02", 95, 96, "0", 0, "持平")]    // limit given as a fraction: 2 points
        [InlineData("满意度", "", 8.0, 7.98, "0", 0, "提升")]          // satisfaction: limit 0.01 as it stands
        [InlineData("时延(ms)", "", 90, 100, "1", 1, "改善明显")]      // other names: relative change; "1" = lower is better
        [InlineData("时延(ms)", "", 5, 0, "1", 0, "(0)劣化")]          // last value 0: absolute change, marked
        [InlineData("时延(ms)", "", 5, 0, "2", 0, "")]                 // unknown direction
        public void CHANGE_DIS_JudgesAgainstTheLimit(string name, string limit, double score, double last, string isPositive, int flag, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.CHANGE_DIS(name, limit, score, last, isPositive, flag));
        }

        [Theory]
        [InlineData("接通率(%)", "0.46pp")]
        [InlineData("满意度", "0.46")]
        [InlineData("时延", "0.46ms")]
        public void CHANGE_MARGIN1_UnitFollowsTheName(string name, string expected)
        {
            Assert.Equal(expected, WordOutputUtil.CHANGE_MARGIN1(name, 96.5, 96.04, "ms"));
        }

        [Fact]
        public void SmallTextRules()
        {
            Assert.Equal("北京、上海", WordOutputUtil.DeleteLastCharacter("北京、上海、"));
            Assert.Equal("", WordOutputUtil.DeleteLastCharacter("x"));
            Assert.Equal("", WordOutputUtil.DeleteLastCharacter(""));
            Assert.Equal("", WordOutputUtil.transformExcelData("\\"));
            Assert.Equal("", WordOutputUtil.transformExcelData("-"));
            Assert.Equal("0.5", WordOutputUtil.transformExcelData("0.5"));
            Assert.True(WordOutputUtil.IsNumber("-1.5"));
            Assert.False(WordOutputUtil.IsNumber("1.5%"));
            Assert.Equal("两", WordOutputUtil.NumericToChinese(2));
            Assert.Equal("", WordOutputUtil.NumericToChinese1(1));
            Assert.Equal("三", WordOutputUtil.NumericToChinese1(3));
        }

        [Fact]
        public void ClearDirectory_DeletesFilesOnly_AndWriteToTxtAppends()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ralravia-wou-" + Guid.NewGuid().ToString("N"));
            WordOutputUtil.ClearDirectory(dir);   // a missing folder is created
            Assert.True(Directory.Exists(dir));

            string txt = Path.Combine(dir, "err.txt");
            WordOutputUtil.writeToTxt("北京", txt);
            WordOutputUtil.writeToTxt("上海", txt);
            Assert.Equal(new[] { "北京", "上海" }, File.ReadAllLines(txt));

            File.SetAttributes(txt, FileAttributes.ReadOnly);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            WordOutputUtil.ClearDirectory(dir);
            Assert.False(File.Exists(txt));
            Assert.True(Directory.Exists(Path.Combine(dir, "sub")));
            Directory.Delete(dir, true);
        }
    }
}
