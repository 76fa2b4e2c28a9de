using System;
using System.IO;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using RALRAVIA.Service;
using RALRAVIA.Utils;

namespace RALRAVIA.Start
{
    /// <summary>
    /// 报表服务的启动程序：每个命令创建对应的类并调用，打印返回值和输出文件
    /// </summary>
    class Program
    {
        /// <summary>
        /// Exit code 1 means no command or an unknown one, 0 means the command returned null, and 2
        /// means it returned a message. A missing argument or a non-number makes the runtime throw,
        /// which ends the process.
        /// </summary>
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
                        // ReadCSV receives the SCORE argument a[5]. Its result is stored in
                        // cell_list before Deal_Cell runs with the job's distance.
                        job.cell_list = job.ReadCSV(int.Parse(a[5]));
                        result = job.Deal_Cell(job.distance);
                        written = job.outPath + job.fileName;
                        break;
                    }
                case "cell-input-export":
                    {
                        // cell-input-export OUTDIR SCORECSV INFOCSV FILENAME LIMIT WAY
                        var job = new HighValueCellInputExport(Dir(a[1]), a[2], a[3], a[4], int.Parse(a[5]), int.Parse(a[6]));
                        // Both CSV tables are read into the job first, because Deal_Cell takes no
                        // arguments.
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
                        // Arguments after the ID are copied in order, so a[2] fills {0} and a[3]
                        // fills {1}. With only "sql" given, the length is -1 and the allocation
                        // throws.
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
                            // Output is tab-separated, and database nulls print as empty fields.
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
                        // The flag is recognized only as the seventh argument, directly after QID.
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
                        fontStyle[] f = Fonts();
                        string import = a[0] == "short-report-import" ? Path.GetFullPath(a[3]) : "";
                        // Only short-report-template takes an export name from a[3]; the other
                        // commands use the default name.
                        string export = a[0] == "short-report-template" && a.Length > 3 ? a[3] : "简报外部人工数据表.xlsx";
                        var job = new ShortReport(Dir(a[1]), export, import, f[0], f[6]);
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
                                // A count that parses as an integer means success and maps to
                                // null, giving exit code 0. Any other text is passed on as the
                                // result.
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
                case "bimonthly-report":
                case "bimonthly-report-nopre":
                case "third-month-report":
                case "may-report":
                    {
                        // april-report | bimonthly-report | bimonthly-report-nopre | third-month-report
                        //   OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE DATAORIGINTYPE RID PROVINCE QID [NAME=VALUE...]
                        // may-report OUTDIR EXCELTEMPDIR EXTERNALDATA RADARDIR YEAR MONTH TYPE REPORTTYPE RID PROVINCE QID [NAME=VALUE...]
                        string outDir = Dir(a[1]), excelDir = Dir(a[2]), external = Path.GetFullPath(a[3]), radarDir = Dir(a[4]);
                        int year = int.Parse(a[5]), month = int.Parse(a[6]), type = int.Parse(a[7]), origin = int.Parse(a[8]);
                        fontStyle[] f = Fonts();
                        // For these commands the NAME=VALUE overrides start at a[12], and the
                        // month decides the default Monthlimit.
                        QRPart1 part1 = Part1(a, 12, month);
                        switch (a[0])
                        {
                            case "april-report":
                                result = new AprilReport(outDir, excelDir, external, radarDir, year, month, type, origin, f[0], f[1], f[2], f[3], f[4], f[5], f[6]).ExportAllWord(a[9], a[10], part1, a[11]);
                                break;
                            case "bimonthly-report":
                                result = new BimonthlyReport(outDir, excelDir, external, radarDir, year, month, type, origin, f[0], f[1], f[2], f[3], f[4], f[5], f[6]).ExportAllWord(a[9], a[10], part1, a[11]);
                                break;
                            case "bimonthly-report-nopre":
                                result = new BimonthlyReport_NoPre(outDir, excelDir, external, radarDir, year, month, type, origin, f[0], f[1], f[2], f[3], f[4], f[5], f[6]).ExportAllWord(a[9], a[10], part1, a[11]);
                                break;
                            case "third-month-report":
                                result = new ThirdMonthReport(outDir, excelDir, external, radarDir, year, month, type, origin, f[0], f[1], f[2], f[3], f[4], f[5], f[6]).ExportAllWord(a[9], a[10], part1, a[11]);
                                break;
                            default:
                                result = new MayReportAutoMerge(outDir, excelDir, external, radarDir, year, month, type, origin, f[0], f[1], f[2], f[3], f[4], f[5], f[6]).ExportAllWord(a[9], a[10], part1, a[11]);
                                break;
                        }
                        written = outDir + " " + excelDir;
                        break;
                    }
                case "quarter-report":
                    {
                        // quarter-report OUTDIR RADARDIR YEAR MONTH TYPE RID PROVINCE QID [NAME=VALUE...]
                        fontStyle[] f = Fonts();
                        var job = new QuarterReport(Dir(a[1]), Dir(a[2]), int.Parse(a[3]), int.Parse(a[4]), int.Parse(a[5]), f[0], f[1], f[2], f[3], f[4], f[5], f[6]);
                        // Here the overrides start at a[9].
                        QRPart1 part1 = Part1(a, 9, int.Parse(a[4]));
                        // 报告读取的分省指标表（前端放入缓存，键 qid + 省份）
                        foreach (string province in a[7] == "全部" ? Enum.GetNames(typeof(Constant.Province)) : new[] { a[7] })
                        {
                            System.Web.HttpRuntime.Cache.Insert(a[8] + province, QuarterIndicators(a[6], province, a[8]));
                        }
                        result = job.ExportAllWord(a[6], a[7], part1, a[8]);
                        // Each province gets its own file, but "全部" reports only the folder. "全网"
                        // is written under the name "全国".
                        written = a[7] == "全部" ? job.wordOutPath : Path.Combine(job.wordOutPath, job.year + "年网络与业务质量季度报告-" + (a[7] == "全网" ? "全国" : a[7]) + "册.docx");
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
        /// 报告的七种字体（文档标题、一至四级标题、表格、正文）：宋体，标题加粗
        /// </summary>
        static fontStyle[] Fonts()
        {
            // Index 0 is the document title, 1 to 4 are the headings, 5 is the table and 6 is the
            // body. Every font except index 6 is bold, the table font included.
            float[] sizes = { 22, 16, 14, 14, 12, 12, 12 };
            fontStyle[] fonts = new fontStyle[sizes.Length];
            for (int i = 0; i < sizes.Length; i++)
            {
                fonts[i] = new fontStyle { Font = "宋体", FontSize = sizes[i], Color = WdColor.wdColorAutomatic, Font_Bold = i < sizes.Length - 1 };
            }
            return fonts;
        }

        /// <summary>
        /// 第一部分的配置：各项开启，排名限值 20、劣化限值 5、趋势月为下一月；args[from..] 中的 NAME=VALUE 改写 QRPart1 的同名属性
        /// </summary>
        static QRPart1 Part1(string[] args, int from, int month)
        {
            // Monthlimit is the month after MONTH, wrapping at December: 5 gives "6" and 12 gives
            // "1".
            var part1 = new QRPart1
            {
                If_UpSpace = true, If_DimTable = true, If_FourField = true, If_Radar = true, If_Short = true, If_Worse = true, If_Depart = true,
                TotalRanklimit = "20", DimRanklimit = "20", TotalRankWorselimit = "5", DimRankWorselimit = "5",
                IndRanklimit = "20", IndRankWorselimit = "5", ShortBoardlimit = "20", Monthlimit = (month % 12 + 1).ToString()
            };
            for (int i = from; i < args.Length; i++)
            {
                // NAME must match a public QRPart1 property exactly, or prop is null and SetValue
                // throws. A later argument overrides an earlier one for the same name.
                PropertyInfo prop = typeof(QRPart1).GetProperty(args[i].Split('=')[0]);
                // Everything after the first '=' is the value, so values may contain '='. Bool
                // properties need "true" or "false" in any case.
                string value = args[i].Substring(args[i].IndexOf('=') + 1);
                prop.SetValue(part1, prop.PropertyType == typeof(bool) ? (object)bool.Parse(value) : value);
            }
            return part1;
        }

        /// <summary>
        /// 季度报告某省的指标表：命名SQL Select_QR_Rid_Chn 的默认条件（@rid、@city、@qid）
        /// </summary>
        static System.Data.DataTable QuarterIndicators(string rid, string province, string qid)
        {
            string sql = new RALRAVIA.DataAccess.BaseService().getSQL("Select_QR_Rid_Chn");
            var table = new System.Data.DataTable();
            // Needs the MySqlConnection entry in the application's connection strings.
            using (var conn = new MySql.Data.MySqlClient.MySqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString))
            using (var adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(sql, conn))
            {
                // Values are bound as parameters rather than formatted into the text as the sql
                // command does. Fill opens and closes the connection itself.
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
            // The trailing separator lets callers append a file name directly: "out" run from
            // /work gives "/work/out/".
            return full.EndsWith(Path.DirectorySeparatorChar.ToString()) ? full : full + Path.DirectorySeparatorChar;
        }
    }
}
