using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DBHelper;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 报表测试共用的评估数据（Common.config 的各条共用语句所读的行）。
    /// <para>Load(rid, lastRid)：先 Clear(rid)，再写入本期 rid（上期 lastRid）与上期 lastRid 两轮数据，省份 北京、上海、广东 与 全网；
    /// 行以 RID 区分，各测试类用各自的 rid 即互不干扰。共用的元数据（维度、指标、业务、省份）在一个命名锁内先删后写，内容固定。
    /// 各表 QId 取其 RID；TB_REPORT_MAP 的 ID 为 rid：Type 0 → rid，Type 1 → lastRid。</para>
    /// <para>Clear(rid)：删除 rid 及其上期（TB_REPORT.LASTRID）的全部行，元数据保留。</para>
    /// <para>数据：北京最好、上海次之、广东最差（维度、业务、指标排名本期均为 1、2、3，全网为 0）。
    /// 上期综合（'0000'）、B05D01 维度与 B05 业务、覆盖率 的排名为 北京 1、广东 2、上海 3，其余同本期：
    /// 故广东综合排名 3（上期 2），上海 2（上期 3）。广东 覆盖率（88，基准 90，越大越好）与 掉线率（1.2，基准 1，越小越好）
    /// 未达基准值，其余均达标。感知满意度 本期数据期数与上期相同（未更新）。覆盖率 有竞对数据：北京优于竞对，上海、广东劣于联通。
    /// 维度得分：北京 95 − i、上海 90 − i、广东 80 − i（i 为 Dims 中的序号，'0000' 为 0），全网为三省平均。</para>
    /// </summary>
    public static class ReportFixture
    {
        /// <summary>三个省份，按本期排名</summary>
        public static readonly string[] Provinces = { "北京", "上海", "广东" };

        /// <summary>全网</summary>
        public const string All = "全网";

        /// <summary>维度：编号、领域（DimField）、业务、名称；'0000' 为综合</summary>
        public static readonly string[][] Dims =
        {
            new[] { "0000", "", "", "综合" },
            new[] { "B05D01", "1", "B05", "四轮十维-移动网络-覆盖" },
            new[] { "B05D02", "1", "B05", "四轮十维-移动网络-速率" },
            new[] { "B06D01", "2", "B06", "四轮十维-家宽业务-时延" },
            new[] { "B07D01", "3", "B07", "四轮十维-政企业务-专线" },
            new[] { "B08D01", "4", "B08", "四轮十维-新业务-感知" },
        };

        /// <summary>业务：编号、名称；'0000' 为综合</summary>
        public static readonly string[][] Businesses =
        {
            new[] { "0000", "四轮十维-综合" },
            new[] { "B05", "四轮十维-移动网络" },
            new[] { "B06", "四轮十维-家宽业务" },
            new[] { "B07", "四轮十维-政企业务" },
            new[] { "B08", "四轮十维-新业务" },
        };

        /// <summary>指标：编号、维度、名称（无单位）、名称（带单位）、IISPositive（1 越小越好）、基准值</summary>
        public static readonly string[][] Indicators =
        {
            new[] { "B05D01I00100", "B05D01", "覆盖率", "覆盖率(%)", "0", "90" },
            new[] { "B05D01I00200", "B05D01", "掉线率", "掉线率(%)", "1", "1" },
            new[] { "B05D02I00100", "B05D02", "下载速率", "下载速率(Mbps)", "0", "50" },
            new[] { "B06D01I00100", "B06D01", "家宽时延", "家宽时延(ms)", "1", "30" },
            new[] { "B07D01I00100", "B07D01", "专线可用率", "专线可用率(%)", "0", "99" },
            new[] { "B08D01I00100", "B08D01", "感知满意度", "感知满意度(分)", "0", "80" },
        };

        /// <summary>各指标的数值：本期 北京、上海、广东、全网，上期 北京、上海、广东、全网（次序同 Indicators）</summary>
        public static readonly double[][] Values =
        {
            new[] { 98, 95, 88, 93.67, 97, 92, 96, 95 },
            new[] { 0.5, 0.8, 1.2, 0.83, 0.6, 0.7, 0.9, 0.73 },
            new[] { 80, 70, 60, 70, 78, 68, 58, 68.0 },
            new[] { 20, 25, 28, 24.33, 21, 26, 29, 25.33 },
            new[] { 99.9, 99.5, 99.2, 99.53, 99.8, 99.4, 99.1, 99.43 },
            new[] { 90, 85, 82, 85.67, 90, 85, 82, 85.67 },
        };

        /// <summary>覆盖率的竞对指标：编号、CompType（2 联通，3 电信）、名称，及本期 北京、上海、广东 的数值</summary>
        public static readonly string[][] Competitors =
        {
            new[] { "B05D01I00100LT", "2", "联通覆盖率(%)", "96", "96", "90" },
            new[] { "B05D01I00100DX", "3", "电信覆盖率(%)", "95", "94", "89" },
        };

        /// <summary>写入一轮评估数据（先清除 rid 的旧行）</summary>
        public static void Load(string rid, string lastRid)
        {
            // Clearing lastRid directly also drops rows left by a run that failed before its
            // TB_REPORT row was written.
            Clear(rid);
            Clear(lastRid);
            // Metadata is rewritten on every Load; the content is fixed, so repeating it changes
            // nothing.
            LoadMetadata();
            string r = Q(rid), l = Q(lastRid);
            var sql = new List<string>();
            // The last round's own LASTRID is empty, so Clear never follows the chain past it.
            sql.Add("INSERT INTO TB_REPORT (RID, LASTRID) VALUES (" + r + ", " + l + "), (" + l + ", '')");
            // Both map rows have ID rid, so Clear(rid) removes them together.
            sql.Add("INSERT INTO TB_REPORT_MAP (ID, RID, QID, Type, MonthDes) VALUES (" + r + ", " + r + ", " + r + ", '0', '2月'), (" + r + ", " + l + ", " + l + ", '1', '1月')");
            foreach (bool last in new[] { false, true })
            {
                string id = last ? l : r;
                sql.Add(Rows("TB_DIM_SCORE (RID, CITY_NO, SDimID, DimName, SCORE100, `RANK`)",
                    Dims.Length, i => Dims[i][0], i => Dims[i][3], last, id));
                sql.Add(Rows("TB_BUSI_SCORE (RID, CITY_NO, SBUSIID, SCORE100, `RANK`)",
                    Businesses.Length, i => Businesses[i][0], null, last, id));
                var ins = new List<string>();
                var dit = new List<string>();
                for (int k = 0; k < Indicators.Length; k++)
                {
                    string[] ind = Indicators[k];
                    // Columns 0–3 of Values are this round, 4–7 the last round.
                    double[] v = Values[k].Skip(last ? 4 : 0).Take(4).ToArray();
                    bool lower = ind[4] == "1";
                    for (int p = 0; p < 4; p++)
                    {
                        // Rank is 1 plus the count of provinces strictly better, so ties share a
                        // rank; 全网 is 0. 掉线率 (lower is better) 0.5, 0.8, 1.2 ranks 广东 3; last
                        // round's 覆盖率 97, 92, 96 ranks 上海 3, 广东 2.
                        int rank = p == 3 ? 0 : 1 + Enumerable.Range(0, 3).Count(o => lower ? v[o] < v[p] : v[o] > v[p]);
                        // Only this round's rows carry LAST_SCORE, taken from the last round's
                        // column for the same city.
                        string lastScore = last ? "''" : Q(N(Values[k][p + 4]));
                        ins.Add("(" + id + ", " + Q(City(p)) + ", " + Q(ind[1]) + ", " + Q(DimName(ind[1])) + ", " + Q(ind[0]) + ", " + Q(ind[3]) + ", "
                            + Q(N(v[p])) + ", " + lastScore + ", " + Q(ind[5]) + ", " + rank + ", " + id + ", " + Q(last ? "202401" : "202402") + ", '0.20')");
                    }
                    // The last indicator (感知满意度) keeps 202401 in this round too, equal to the last
                    // round's period, which marks it as not updated.
                    string nop = last || k == Indicators.Length - 1 ? "202401" : "202402";
                    dit.Add("(" + id + ", " + Q(ind[0]) + ", " + Q(nop) + ", " + Q(last ? "202312" : "202401") + ", '网管')");
                }
                sql.Add("INSERT INTO TB_IN_SCORE (RID, CITY_NO, SDimID, DimName, SDIId, SDIName, IData, LAST_SCORE, SDIStandardScore, `RANK`, QId, NOP_NUMBER, SDIWeights) VALUES "
                    + string.Join(", ", ins));
                sql.Add("INSERT INTO TB_D_I_TABLE (RID, SDIId, NOP_NUMBER, LAST_NOP_NUMBER, SOURCENAME) VALUES " + string.Join(", ", dit));
            }
            // Competitor values exist only for this round and the three provinces, not for 全网.
            sql.Add("INSERT INTO TB_COMP_IN_SCORE (RID, CITY_NO, Indicatorid, IData) VALUES "
                + string.Join(", ", Competitors.SelectMany(c => Enumerable.Range(0, 3).Select(p => "(" + r + ", " + Q(City(p)) + ", " + Q(c[0]) + ", " + Q(c[3 + p]) + ")"))));
            // Stored under lastRid, so Clear(rid) reaches them through LASTRID.
            sql.Add("INSERT INTO APP_INTER_COMP (RID, CITYNAME, INDEXNAME, SCORE, IDATA, `RANK`) VALUES (" + l + ", '东京', '下载速率', '85', '120', '2')");
            sql.Add("INSERT INTO APP_HOME_COMP (RID, CITY_NO, INDEXNAME, DimSCORE, DISCORE_CMCC, DISCORE_CUCC, DISCORE_CTCC) VALUES (" + l + ", '全网', '家宽时延', '88', '90', '86', '87')");
            sql.Add("INSERT INTO APP_BUSI_COMP (RID, CITY_NO, SDIName, DIMNAME, BUSINAME, SCORE, IDATA, BEST_DI) VALUES (" + l + ", '全网', '网页时延', '移动网络', '上网', '80', '300', '250')");
            sql.Add("INSERT INTO APP_INTER_NEI_IN_SCORE (RID, AREANAME, CITYNAME, CITY_NO, SCORE, IData, `RANK`) VALUES (" + l + ", '华北', '北京', '天津', '91', '12', '3')");
            // One batch in one round trip; TB_REPORT is written first, so even a batch failing
            // later leaves a LASTRID that Clear can follow.
            MySqlHelpers.ExecuteNonQuery(string.Join(";\n", sql));
        }

        /// <summary>删除 rid 及其上期的全部行（元数据保留）</summary>
        public static void Clear(string rid)
        {
            // Must be read before TB_REPORT is deleted, since the lookup depends on that row.
            object last = MySqlHelpers.ExecuteScalar("SELECT LASTRID FROM TB_REPORT WHERE RID = " + Q(rid));
            // A missing, NULL or empty LASTRID limits the delete to rid itself.
            string rids = Q(rid) + (last == null || last is DBNull || (string)last == "" ? "" : ", " + Q((string)last));
            var sql = new List<string>();
            foreach (string t in new[] { "TB_REPORT", "TB_DIM_SCORE", "TB_BUSI_SCORE", "TB_IN_SCORE", "TB_D_I_TABLE", "TB_COMP_IN_SCORE",
                "APP_CITY_BUSI", "APP_INTER_COMP", "APP_HOME_COMP", "APP_BUSI_COMP", "APP_INTER_NEI_IN_SCORE" })
            {
                sql.Add("DELETE FROM " + t + " WHERE RID IN (" + rids + ")");
            }
            sql.Add("DELETE FROM TB_REPORT_MAP WHERE ID = " + Q(rid));
            MySqlHelpers.ExecuteNonQuery(string.Join(";\n", sql));
        }

        /// <summary>共用元数据：命名锁内在一个事务中先删后写，并发的读者总能看到完整的一份</summary>
        private static void LoadMetadata()
        {
            // The composite '0000' has no TB_Dimension row; sort code and ID are the 1-based
            // position of the rest.
            var dims = Dims.Skip(1).Select((d, i) => "(" + Q(d[0]) + ", " + d[1] + ", " + Q(d[2]) + ", " + (i + 1) + ", " + (i + 1) + ")");
            // Competitor indicators link to 覆盖率 through BIndicatorid, drop "(%)" from the short
            // name, and count as larger-is-better.
            var inds = Indicators.Select(i => "(" + Q(i[0]) + ", " + Q(i[2]) + ", " + Q(i[3]) + ", " + i[4] + ", '', NULL, NULL)")
                .Concat(Competitors.Select(c => "(" + Q(c[0]) + ", " + Q(c[2].Replace("(%)", "")) + ", " + Q(c[2]) + ", 0, '', 'B05D01I00100', " + c[1] + ")"));
            string cities = "'北京', '上海', '广东', '全网'";
            // GET_LOCK is held per session, so lock, transaction and release go in one batch on
            // one connection; concurrent Loads then replace the metadata one at a time, and the
            // transaction shows readers the old or the new set whole.
            string sql = "DO GET_LOCK('ReportFixture', 30);\nSTART TRANSACTION;\n"
                + "DELETE FROM TB_Dimension WHERE DimID IN (" + string.Join(", ", Dims.Skip(1).Select(d => Q(d[0]))) + ");\n"
                + "INSERT INTO TB_Dimension (DimID, DimField, SBusiId, SDimSortCode, ID) VALUES " + string.Join(", ", dims) + ";\n"
                + "DELETE FROM TB_Indicator WHERE Indicatorid IN (" + string.Join(", ", Indicators.Select(i => Q(i[0])).Concat(Competitors.Select(c => Q(c[0])))) + ");\n"
                + "INSERT INTO TB_Indicator (Indicatorid, Indicatorname_noneunit, Indicatorname, IISPositive, CHANGE_LIMIT, BIndicatorid, CompType) VALUES " + string.Join(", ", inds) + ";\n"
                + "DELETE FROM TB_BUSINESS WHERE SBusiId IN (" + string.Join(", ", Businesses.Select(b => Q(b[0]))) + ");\n"
                + "INSERT INTO TB_BUSINESS (SBusiId, BusinessName) VALUES " + string.Join(", ", Businesses.Select(b => "(" + Q(b[0]) + ", " + Q(b[1]) + ")")) + ";\n"
                + "DELETE FROM CITY WHERE CITYNAME IN (" + cities + ");\n"
                + "INSERT INTO CITY (CITYNAME, Flag) VALUES ('北京', '1'), ('上海', '1'), ('广东', '1'), ('全网', '0');\n"
                + "COMMIT;\nDO RELEASE_LOCK('ReportFixture')";
            MySqlHelpers.ExecuteNonQuery(sql);
        }

        /// <summary>得分表的行：各省按 95/90/80 减序号，全网为三省平均；上期除综合与首个维度/业务外比本期低 1，
        /// 综合与首个维度/业务上期 上海 低 10、广东 高 2（上期排名 北京、广东、上海）</summary>
        private static string Rows(string table, int count, Func<int, string> key, Func<int, string> name, bool last, string rid)
        {
            var rows = new List<string>();
            for (int i = 0; i < count; i++)
            {
                // Base scores 95, 90, 80 minus the row index; for i = 2: 93, 88, 78.
                double[] s = new double[] { 95, 90, 80 }.Select(b => b - i).ToArray();
                if (last)
                {
                    // For i ≤ 1 the last round is 95, 80, 82 (i = 0), so 上海 ranks 3 and 广东 2;
                    // other rows just drop 1 and keep their order.
                    s = s.Select((x, p) => i <= 1 && p == 1 ? x - 10 : i <= 1 && p == 2 ? x + 2 : x - 1).ToArray();
                }
                for (int p = 0; p < 4; p++)
                {
                    // 全网 is the rounded mean: (95 + 90 + 80) / 3 = 88.33.
                    double score = p == 3 ? Math.Round(s.Average(), 2) : s[p];
                    int rank = p == 3 ? 0 : 1 + s.Count(o => o > s[p]);
                    // Values must match the column list in table; a null name omits DimName, which
                    // TB_BUSI_SCORE lacks.
                    rows.Add("(" + rid + ", " + Q(City(p)) + ", " + Q(key(i)) + (name == null ? "" : ", " + Q(name(i))) + ", " + Q(N(score)) + ", " + rank + ")");
                }
            }
            return "INSERT INTO " + table + " VALUES " + string.Join(", ", rows);
        }

        private static string City(int p)
        {
            return p == 3 ? All : Provinces[p];
        }

        private static string DimName(string dimId)
        {
            return Dims.First(d => d[0] == dimId)[3];
        }

        private static string N(double v)
        {
            // Invariant culture keeps '.' as decimal point whatever the machine locale.
            return v.ToString(CultureInfo.InvariantCulture);
        }

        private static string Q(string s)
        {
            // Escapes quotes and backslashes before wrapping, so names go into the SQL text as
            // literals.
            return "'" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(s) + "'";
        }
    }
}
