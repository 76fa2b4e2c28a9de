using System.Data;
using System.Linq;
using RALRAVIA.DataAccess;
using Xunit;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 共用命名SQL（Common.config）在共用测试数据（ReportFixture）上的结果，按报表类调用的两种方式
    /// </summary>
    [Collection("db")]
    public class CommonSqlTests
    {
        const string Rid = "CSQL_2", LastRid = "CSQL_1";

        static string[] Col(DataTable dt, string column)
        {
            // ToString turns DBNull into "", so missing values compare as empty text.
            return dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void SharedStatements_ReturnRanksStandardsAndChangesOfTheFixture()
        {
            var bs = new BaseService();
            ReportFixture.Load(Rid, LastRid);
            try
            {
                // Dimension scores with the previous rank, by getSQL (province, rid) and by a caller's WHERE text.
                DataTable dims = bs.GetResult(bs.getSQL("Select_DimScore_ByRid", "广东", Rid));
                DataRow total = dims.Select("SDimID = '0000'").Single();
                // Values are compared as boxed objects, so RANK and LASTRANK must come back as
                // Int32; any other integer type fails.
                Assert.Equal(new object[] { 3, 2 }, new[] { total["RANK"], total["LASTRANK"] });
                Assert.Equal("家庭业务", dims.Select("SDimID = 'B06D01'").Single()["DimFieldName"]);
                // Filtering and sorting run on the DataTable, not in SQL. The lowest doubleScore
                // apart from the total row is B08D01.
                Assert.Equal("B08D01", dims.Select(" SDimID<>'0000'", "doubleScore ASC")[0]["SDimID"]);
                // The caller's WHERE replaces the statement's own, so it must use the T1 alias.
                DataTable shanghai = bs.GetDataTableToIDWhere("Select_DimScore_ByRid", "WHERE T1.RID = '" + Rid + "' AND T1.CITY_NO='上海' AND T1.SCORE100<>''");
                Assert.Equal(3, shanghai.Select("SDimID = '0000'").Single()["LASTRANK"]);

                DataTable busi = bs.GetResult(bs.getSQL("Select_BusiScore_ByRid", "北京", Rid));
                Assert.Equal("四轮十维-移动网络", busi.Select("SBUSIID = 'B05'").Single()["BUSIName"]);
                Assert.Equal(5, bs.GetResult(bs.getSQL("Select_Busi_DimScore_ByRid", "北京", Rid)).Select(" SDimID<>'0000' AND SBusiId LIKE 'B0%'").Length);

                // Under-standard indicators: each argument layout of IndStandard, the two WHERE sections, and the summaries.
                string[] guangdong = { "覆盖率", "掉线率" };
                // The statement is filled by position. The "s" and "q" strings only hold slots, so
                // that rid, province and "0.00" land where each layout reads them.
                Assert.Equal(guangdong, Col(bs.GetResult(bs.getSQL("IndStandard", Rid, "广东", "s0", "s1", "s2", "s3", "s4", "s5", "s6", "s7", "0.00")), "Indicatorname_noneunit"));
                Assert.Equal(guangdong, Col(bs.GetResult(bs.getSQL("IndStandard", Rid, "广东", "0.00", "q0", "q1", "q2", "q3", "q4")), "Indicatorname_noneunit"));
                Assert.Empty(bs.GetResult(bs.getSQL("IndStandard", Rid, "北京", "0.00", "q0", "q1", "q2", "q3", "q4")).Rows);
                // The REGEXP keeps non-numeric IData out of the subtraction. {0} picks the
                // IISPositive flag and {1} picks the side of the standard.
                string w = "WHERE T1.RID = '" + Rid + "' AND T1.CITY_NO='广东' AND T2.IISPositive = {0} AND T1.IData REGEXP '^-?[0-9.]+$' AND T1.IData - T1.SDIStandardScore {1} 0";
                // The two WHERE texts replace the statement's two sections in order.
                Assert.Equal(guangdong, Col(bs.GetDataTableToIDWhere("IndStandard", string.Format(w, 0, "<"), string.Format(w, 1, ">")), "Indicatorname_noneunit"));
                Assert.Equal(guangdong, Col(bs.GetResult(bs.getSQL("NotIndStandard", Rid, "广东", "B05D01", "s0", "s1", "s2", "s3", "s4", "s5", "s6", "s7", "0.00")), "Indicatorname_noneunit"));
                // Only 广东 has indicators under standard, and their names are joined with "、".
                DataRow less = bs.GetResult(bs.getSQL("totalLessIndNumAndName", Rid, "0.00")).Rows.Cast<DataRow>().Single();
                Assert.Equal(new[] { "广东", "2", "覆盖率、掉线率" }, new[] { less["CITY_NO"].ToString(), less["num"].ToString(), less["Indicatorname_noneunit"].ToString() });

                // Indicator report rows: ranks against the previous round, spread over provinces, update flag, competitor gap.
                DataTable inds = bs.GetDataTableToIDWhere("Select_QR_Rid_CityNo", " WHERE T1.RID = '" + Rid + "' AND T1.CITY_NO = '广东' AND T1.QId= '" + Rid
                    + "' AND T1.NOP_NUMBER <> '' ORDER BY T1.CITY_NO, T1.SDimID, T1.SDIId");
                Assert.Equal(6, inds.Rows.Count);
                DataRow cover = inds.Select("sdiid = 'B05D01I00100'").Single();
                // idataCmpChallenge is -2 because 88 is compared with 联通's 90.
                Assert.Equal(new[] { "3", "2", "3", "98", "88", "-2", "1", "四轮十维-移动网络" }, new[] { "RANK", "LAST_RANK", "PRO_NUM", "BEST_SCORE", "WORST_SCORE",
                    "idataCmpChallenge", "iF_UPDATE", "BusinessName" }.Select(c => cover[c].ToString()).ToArray());
                Assert.Equal("0", inds.Select("SDIId = 'B08D01I00100'").Single()["IF_UPDATE"]);
                // Rows with LAST_RANK '0' are left out. Only 覆盖率 fell, from 2 to 3.
                Assert.Equal(1, inds.Select("LAST_RANK <> '0' AND RANK - LAST_RANK > 0").Length);
                // The competitor value is set on this local row only, for the filter below.
                cover["iDataLT"] = bs.GetResult(bs.getSQL("Select_CompeteData", "B05D01I00100", 2, Rid, "广东")).Rows[0]["IData"].ToString();
                // A negative gap counts only when a competitor value is present.
                Assert.Equal(1, inds.Select("NOP_NUMBER <> '' AND idataCmpChallenge < 0 AND (iDataLT <> '' OR iDataDX <> '')", "TenDimId").Length);
                Assert.Equal(6, bs.GetResult(bs.getSQL("Select_QR_Rid_CityNo", Rid, "北京")).Rows.Count);

                // Rank falls and rises of indicators against the previous round.
                DataTable worse = bs.GetResult(bs.getSQL("worserInds", Rid, "广东", "B05D01", "0.00"));
                Assert.Equal(new[] { "覆盖率", "%" }, new[] { worse.Rows.Cast<DataRow>().Single()["Indicatorname_noneunit"], worse.Rows[0]["unit"] });
                Assert.Equal(new[] { "覆盖率" }, Col(bs.GetResult(bs.getSQL("betterInds", Rid, "上海", "B05D01", "0.00")), "Indicatorname_noneunit"));
                // Here "0.00" comes first, because argument order differs from statement to
                // statement.
                Assert.Equal(new[] { "覆盖率" }, Col(bs.GetResult(bs.getSQL("IndRankWorse", "0.00", Rid, "广东", "B05D01", 1)), "Indicatorname_noneunit"));
                // both rank 3: the caller's ORDER BY T1.RANK leaves their order open
                Assert.Equal(guangdong.OrderBy(n => n), Col(bs.GetDataTableToIDWhere("IndRankBed", "WHERE T1.NOP_NUMBER != '' AND T1.SDIWeights <> '0.00' AND T1.RID = '" + Rid
                    + "' AND T1.CITY_NO='广东'AND T1.SDimID='B05D01'AND T1.RANK >=3 ORDER BY T1.RANK "), "Indicatorname_noneunit").OrderBy(n => n));

                Assert.Equal(new[] { "北京", "上海", "广东" }, Col(bs.GetResult(bs.getSQL("Select_Busi_DimScoreAndLastScoreOfPro", Rid, "B05D01")), "CITY_NO"));
                DataRow nu = bs.GetResult(bs.getSQL("notUpdateInd", LastRid, Rid, "B08D01I00100")).Rows[0];
                // An indicator not updated this round carries the previous round's value.
                Assert.Equal(nu["LAST_NOP_NUMBER"], nu["NOP_NUMBER"]);
                Assert.Equal(LastRid, bs.GetResult(bs.getSQL("Select_reportMap_rid", Rid, "1")).Rows[0]["RID"]);
                // Names carry their unit, which is stripped before comparing.
                Assert.Equal(new[] { "联通覆盖率", "电信覆盖率" }, Col(bs.GetResult(bs.getSQL("Select_COMP_IN_ALL", Rid, "上海")), "Indicatorname").Select(n => n.Replace("(%)", "")).ToArray());
            }
            finally
            {
                ReportFixture.Clear(Rid);
            }
        }
    }
}
