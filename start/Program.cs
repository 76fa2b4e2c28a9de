using System;
using System.IO;
using RALRAVIA.Service;

namespace RALRAVIA.Start
{
    /// <summary>
    /// 报表服务的启动程序：每个命令创建对应的类并调用，打印返回值和输出文件
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("commands: cell-gather, cell-input-export, high-value (see README.md)");
                return 1;
            }
            string[] a = args;
            string result;
            string written;
            switch (a[0])
            {
                case "cell-gather":
                    {
                        // cell-gather OUTDIR CSV FILENAME DISTANCE SCORE
                        var job = new HighValueCellGather(Dir(a[1]), a[2], a[3], int.Parse(a[4]));
                        job.cell_list = job.ReadCSV(int.Parse(a[5]));
                        result = job.Deal_Cell(job.distance);
                        written = job.outPath + job.fileName;
                        break;
                    }
                case "cell-input-export":
                    {
                        // cell-input-export OUTDIR SCORECSV INFOCSV FILENAME LIMIT WAY
                        var job = new HighValueCellInputExport(Dir(a[1]), a[2], a[3], a[4], int.Parse(a[5]), int.Parse(a[6]));
                        job.dCellInfo = job.ReadCellInfoCSV();
                        job.cellScore_list = job.ReadCellScoreCSV();
                        result = job.Deal_Cell();
                        written = job.outPath + job.fileName;
                        break;
                    }
                case "high-value":
                    {
                        // high-value OUTDIR INPUT FILENAME SCENE
                        var job = new HighValueAnalyze(Dir(a[1]), a[2], a[3], int.Parse(a[4]));
                        result = job.ExportComputeToExcel();
                        written = job.excelOutPath + job.fileName;
                        break;
                    }
                case "sql":
                    {
                        // sql ID [ARG...]: named SQL from QcData/Config, arguments into {0}, {1}...
                        var service = new RALRAVIA.DataAccess.BaseService();
                        object[] sqlArgs = new object[a.Length - 2];
                        Array.Copy(a, 2, sqlArgs, 0, sqlArgs.Length);
                        System.Data.DataTable table = service.GetResult(service.getSQL(a[1], sqlArgs));
                        string[] names = new string[table.Columns.Count];
                        for (int i = 0; i < names.Length; i++)
                        {
                            names[i] = table.Columns[i].ColumnName;
                        }
                        Console.WriteLine(string.Join("\t", names));
                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            Console.WriteLine(string.Join("\t", row.ItemArray));
                        }
                        result = null;
                        written = "(database)";
                        break;
                    }
                case "feedback-collect":
                    {
                        // feedback-collect OUTDIR INPUTDIR TEMPLATE FILENAME QID [--without-tb]
                        var job = new QuarterReportFeedback_NPOI(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), a[4]);
                        bool withoutTb = a.Length > 6 && a[6] == "--without-tb";
                        result = withoutTb ? job.ExportCollectExcelWithoutTB(a[5]) : job.ExportCollectExcel(a[5]);
                        written = job.excelOutPath + job.fileName + (withoutTb ? " (and APP_FeedbackCollect)" : "");
                        break;
                    }
                case "short-report-template":
                case "short-report-import":
                case "short-report-store":
                case "short-report":
                    {
                        // short-report-template OUTDIR RID [EXPORTNAME] | short-report-import OUTDIR RID IMPORTXLSX
                        // short-report-store OUTDIR PRORID HQRID MONTH | short-report OUTDIR RID
                        var doc = new RALRAVIA.Utils.fontStyle { Font = "宋体", FontSize = 22, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = true };
                        var para = new RALRAVIA.Utils.fontStyle { Font = "宋体", FontSize = 12, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic };
                        string import = a[0] == "short-report-import" ? Path.GetFullPath(a[3]) : "";
                        string export = a[0] == "short-report-template" && a.Length > 3 ? a[3] : "简报外部人工数据表.xlsx";
                        var job = new ShortReport(Dir(a[1]), export, import, doc, para);
                        written = job.wordOutPath;
                        switch (a[0])
                        {
                            case "short-report-template":
                                result = job.ExportSRTpl(a[2]);
                                written = job.wordOutPath + job.exportTplName;
                                break;
                            case "short-report-import":
                                // 成功时返回导入的省数
                                string count = job.InsertExcelDataToDB(a[2]);
                                int rows;
                                Console.WriteLine("imported provinces: " + count);
                                result = int.TryParse(count, out rows) ? null : count;
                                written = "(database)";
                                break;
                            case "short-report-store":
                                result = job.InsertDataToDB(a[2], a[3], a[4]);
                                written = "(database)";
                                break;
                            default:
                                result = job.GenerateShortReport(a[2]);
                                break;
                        }
                        break;
                    }
                case "april-report":
                    {
                        // april-report OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE DATAORIGINTYPE RID PROVINCE QID [RANKLIMIT [WORSELIMIT]]
                        Func<float, bool, RALRAVIA.Utils.fontStyle> font = (size, bold) => new RALRAVIA.Utils.fontStyle
                        {
                            Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold
                        };
                        string rankLimit = a.Length > 12 ? a[12] : "20";
                        string worseLimit = a.Length > 13 ? a[13] : "5";
                        var part1 = new QRPart1
                        {
                            TotalRanklimit = rankLimit, DimRanklimit = rankLimit, TotalRankWorselimit = worseLimit, DimRankWorselimit = worseLimit,
                            IndRanklimit = rankLimit, IndRankWorselimit = worseLimit, ShortBoardlimit = rankLimit, Monthlimit = "3"
                        };
                        var job = new AprilReport(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), Dir(a[4]), int.Parse(a[5]), int.Parse(a[6]), int.Parse(a[7]),
                            int.Parse(a[8]), font(22, true), font(16, true), font(14, true), font(14, true), font(12, true), font(12, true), font(12, false));
                        result = job.ExportAllWord(a[9], a[10], part1, a[11]);
                        written = job.wordOutPath + " " + job.excelTempPath;
                        break;
                    }
                case "bimonthly-report-nopre":
                    {
                        // bimonthly-report-nopre OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE DATAORIGINTYPE RID PROVINCE QID [RANKLIMIT [WORSELIMIT]]
                        Func<float, bool, RALRAVIA.Utils.fontStyle> font = (size, bold) => new RALRAVIA.Utils.fontStyle
                        {
                            Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold
                        };
                        string rankLimit = a.Length > 12 ? a[12] : "25";
                        string worseLimit = a.Length > 13 ? a[13] : "5";
                        var part1 = new QRPart1
                        {
                            If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                            TotalRanklimit = rankLimit, DimRanklimit = rankLimit, TotalRankWorselimit = worseLimit, DimRankWorselimit = worseLimit,
                            IndRanklimit = rankLimit, IndRankWorselimit = worseLimit, ShortBoardlimit = rankLimit, Monthlimit = (int.Parse(a[6]) % 12 + 1).ToString()
                        };
                        var job = new BimonthlyReport_NoPre(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), Dir(a[4]), int.Parse(a[5]), int.Parse(a[6]),
                            int.Parse(a[7]), int.Parse(a[8]), font(22, true), font(16, true), font(14, true), font(14, true), font(12, true), font(12, true), font(12, false));
                        result = job.ExportAllWord(a[9], a[10], part1, a[11]);
                        written = job.wordOutPath + " " + job.excelTempPath;
                        break;
                    }
                case "third-month-report":
                    {
                        // third-month-report OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE DATAORIGINTYPE RID PROVINCE QID [LIMIT=VALUE...]
                        // LIMIT：QRPart1 的限值属性名（如 DimRanklimit=2），未给出的取默认值
                        Func<float, bool, RALRAVIA.Utils.fontStyle> font = (size, bold) => new RALRAVIA.Utils.fontStyle
                        {
                            Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold
                        };
                        var part1 = new QRPart1
                        {
                            If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                            TotalRanklimit = "20", DimRanklimit = "20", TotalRankWorselimit = "5", DimRankWorselimit = "5",
                            IndRanklimit = "20", IndRankWorselimit = "5", ShortBoardlimit = "20", Monthlimit = (int.Parse(a[6]) % 12 + 1).ToString()
                        };
                        for (int i = 12; i < a.Length; i++)
                        {
                            string[] option = a[i].Split('=');
                            typeof(QRPart1).GetProperty(option[0]).SetValue(part1, option[1]);
                        }
                        var job = new ThirdMonthReport(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), Dir(a[4]), int.Parse(a[5]), int.Parse(a[6]),
                            int.Parse(a[7]), int.Parse(a[8]), font(22, true), font(16, true), font(14, true), font(14, true), font(12, true), font(12, true), font(12, false));
                        result = job.ExportAllWord(a[9], a[10], part1, a[11]);
                        written = job.wordOutPath + " " + job.excelTempPath;
                        break;
                    }
                case "quarter-report":
                    {
                        // quarter-report OUTDIR RADARDIR YEAR MONTH TYPE RID PROVINCE QID [NAME=VALUE...]（QRPart1 的属性）
                        Func<float, bool, RALRAVIA.Utils.fontStyle> font = (size, bold) => new RALRAVIA.Utils.fontStyle { Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold };
                        var job = new QuarterReport(Dir(a[1]), Dir(a[2]), int.Parse(a[3]), int.Parse(a[4]), int.Parse(a[5]),
                            font(22, true), font(16, true), font(14, true), font(14, true), font(12, true), font(12, true), font(12, false));
                        var part1 = new QRPart1 { If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                            TotalRanklimit = "25", DimRanklimit = "21", TotalRankWorselimit = "5", DimRankWorselimit = "5", IndRanklimit = "25", IndRankWorselimit = "5",
                            ShortBoardlimit = "10", Monthlimit = (int.Parse(a[4]) % 12 + 1).ToString() };
                        for (int i = 9; i < a.Length; i++)
                        {
                            var prop = typeof(QRPart1).GetProperty(a[i].Split('=')[0]);
                            string value = a[i].Substring(a[i].IndexOf('=') + 1);
                            prop.SetValue(part1, prop.PropertyType == typeof(bool) ? (object)bool.Parse(value) : value);
                        }
                        // 报告读取的分省指标表（前端放入缓存，键 qid + 省份）
                        foreach (string province in a[7] == "全部" ? Enum.GetNames(typeof(RALRAVIA.Utils.Constant.Province)) : new[] { a[7] })
                        {
                            System.Web.HttpRuntime.Cache.Insert(a[8] + province, QuarterIndicators(a[6], province, a[8]));
                        }
                        result = job.ExportAllWord(a[6], a[7], part1, a[8]);
                        written = a[7] == "全部" ? job.wordOutPath : Path.Combine(job.wordOutPath, job.year + "年网络与业务质量季度报告-" + (a[7] == "全网" ? "全国" : a[7]) + "册.docx");
                        break;
                    }
                case "may-report":
                    {
                        // may-report OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE REPORTTYPE RID PROVINCE QID
                        Func<float, bool, RALRAVIA.Utils.fontStyle> mayFont = (size, bold) => new RALRAVIA.Utils.fontStyle
                        {
                            Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold
                        };
                        var mayPart1 = new QRPart1
                        {
                            If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                            TotalRanklimit = "25", DimRanklimit = "25", TotalRankWorselimit = "5", DimRankWorselimit = "5",
                            IndRanklimit = "25", IndRankWorselimit = "5", ShortBoardlimit = "25", Monthlimit = (int.Parse(a[6]) % 12 + 1).ToString()
                        };
                        var job = new MayReportAutoMerge(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), Dir(a[4]), int.Parse(a[5]), int.Parse(a[6]),
                            int.Parse(a[7]), int.Parse(a[8]), mayFont(22, true), mayFont(16, true), mayFont(14, true), mayFont(14, true), mayFont(12, true), mayFont(12, true), mayFont(12, false));
                        result = job.ExportAllWord(a[9], a[10], mayPart1, a[11]);
                        written = job.wordOutPath + " " + job.excelTempPath;
                        break;
                    }
                case "bimonthly-report":
                    {
                        // bimonthly-report OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE DATAORIGINTYPE RID PROVINCE QID [RANKLIMIT [WORSELIMIT]]
                        Func<float, bool, RALRAVIA.Utils.fontStyle> font = (size, bold) => new RALRAVIA.Utils.fontStyle
                        {
                            Font = "宋体", FontSize = size, Color = Microsoft.Office.Interop.Word.WdColor.wdColorAutomatic, Font_Bold = bold
                        };
                        string rankLimit = a.Length > 12 ? a[12] : "21";
                        string worseLimit = a.Length > 13 ? a[13] : "5";
                        var part1 = new QRPart1
                        {
                            If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                            TotalRanklimit = rankLimit, DimRanklimit = rankLimit, TotalRankWorselimit = worseLimit, DimRankWorselimit = worseLimit,
                            IndRanklimit = rankLimit, IndRankWorselimit = worseLimit, ShortBoardlimit = rankLimit, Monthlimit = (int.Parse(a[6]) % 12 + 1).ToString()
                        };
                        var job = new BimonthlyReport(Dir(a[1]), Dir(a[2]), Path.GetFullPath(a[3]), Dir(a[4]), int.Parse(a[5]), int.Parse(a[6]),
                            int.Parse(a[7]), int.Parse(a[8]), font(22, true), font(16, true), font(14, true), font(14, true), font(12, true), font(12, true), font(12, false));
                        result = job.ExportAllWord(a[9], a[10], part1, a[11]);
                        written = job.wordOutPath + " " + job.excelTempPath;
                        break;
                    }
                // commands end
                default:
                    Console.WriteLine("unknown command: " + a[0]);
                    return 1;
            }
            Console.WriteLine("result: " + (result ?? "(null: done)"));
            Console.WriteLine("written: " + written);
            return result == null ? 0 : 2;
        }

        /// <summary>
        /// 季度报告某省的指标表：命名SQL Select_QR_Rid_Chn 的默认条件（@rid、@city、@qid）
        /// </summary>
        static System.Data.DataTable QuarterIndicators(string rid, string province, string qid)
        {
            string sql = new RALRAVIA.DataAccess.BaseService().getSQL("Select_QR_Rid_Chn");
            var table = new System.Data.DataTable();
            using (var conn = new MySql.Data.MySqlClient.MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString))
            using (var adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@rid", rid);
                adapter.SelectCommand.Parameters.AddWithValue("@city", province);
                adapter.SelectCommand.Parameters.AddWithValue("@qid", qid);
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// 输出目录：绝对路径并以分隔符结尾（各类直接拼接 outPath + fileName）
        /// </summary>
        static string Dir(string path)
        {
            string full = Path.GetFullPath(path);
            return full.EndsWith(Path.DirectorySeparatorChar.ToString()) ? full : full + Path.DirectorySeparatorChar;
        }
    }
}
