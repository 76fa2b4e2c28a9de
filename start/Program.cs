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
        /// 输出目录：绝对路径并以分隔符结尾（各类直接拼接 outPath + fileName）
        /// </summary>
        static string Dir(string path)
        {
            string full = Path.GetFullPath(path);
            return full.EndsWith(Path.DirectorySeparatorChar.ToString()) ? full : full + Path.DirectorySeparatorChar;
        }
    }
}
