using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;
using MySql.Data.MySqlClient;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using RALRAVIA.Service;
using RALRAVIA.Utils;

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 报表测试共用的小工具（各测试类以 using static 引入）：字体、限值、临时目录与模板目录、
    /// 读 .docx、读写 .xlsx、参数化执行 SQL、建 DataTable
    /// </summary>
    public static class ReportTestKit
    {
        /// <summary>路径分隔符</summary>
        public static readonly string Sep = Path.DirectorySeparatorChar.ToString();

        /// <summary>宋体、自动颜色的字体</summary>
        public static fontStyle Font(float size, bool bold = false)
        {
            return new fontStyle { Font = "宋体", FontSize = size, Color = WdColor.wdColorAutomatic, Font_Bold = bold };
        }

        /// <summary>限值：flags 为真时各节开关全开（If_Radar 另须 radar 为真），为假时全关；综合与维度的排名限值默认 2、劣化限值默认 0</summary>
        public static QRPart1 Part1(string ind, string indWorse, string shortBoard, string month, bool radar = true, bool flags = true,
            string total = "2", string dim = "2", string totalWorse = "0", string dimWorse = "0")
        {
            // Only the composite and dimension rank and worsening limits have defaults; callers
            // pass the other four.
            return new QRPart1
            {
                If_UpSpace = flags, If_DimTable = flags, If_FourField = flags, If_Radar = flags && radar, If_Short = flags, If_Worse = flags, If_Depart = flags,
                TotalRanklimit = total, DimRanklimit = dim, TotalRankWorselimit = totalWorse, DimRankWorselimit = dimWorse,
                IndRanklimit = ind, IndRankWorselimit = indWorse, ShortBoardlimit = shortBoard, Monthlimit = month
            };
        }

        /// <summary>新建的临时目录（末尾无分隔符）</summary>
        public static string TempDir(string prefix)
        {
            // Created at once and without a trailing separator, unlike TempPath.
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>临时目录的路径（末尾有分隔符，尚未建立）</summary>
        public static string TempPath(string prefix)
        {
            // The trailing separator lets callers append a file name by concatenation.
            return Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N")) + Sep;
        }

        /// <summary>随主代码提供的模板目录（RALRAVIAService/template/，以分隔符结尾），以其中的 file 认出</summary>
        public static string TemplateDir(string file = "Radar.xlsx")
        {
            // Walks up from the test binaries to the first ancestor holding
            // RALRAVIAService/template with the file; none found throws FileNotFoundException
            // naming the file.
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "RALRAVIAService", "template");
                if (File.Exists(Path.Combine(path, file)))
                {
                    return path + Sep;
                }
            }
            throw new FileNotFoundException(file);
        }

        /// <summary>读入 .docx</summary>
        public static XWPFDocument Open(string path)
        {
            using (var fs = File.OpenRead(path))
            {
                return new XWPFDocument(fs);
            }
        }

        /// <summary>各段落的文字（含空段落）</summary>
        public static List<string> Texts(XWPFDocument doc)
        {
            return doc.Paragraphs.Select(p => p.Text).ToList();
        }

        /// <summary>非空段落的文字</summary>
        public static List<string> Paragraphs(XWPFDocument doc)
        {
            // Whitespace-only paragraphs count as empty.
            return Texts(doc).Where(t => t.Trim() != "").ToList();
        }

        /// <summary>.docx 中非空段落的文字</summary>
        public static List<string> Paragraphs(string path)
        {
            return Paragraphs(Open(path));
        }

        /// <summary>各表的行（单元格文字以 | 相连）</summary>
        public static List<string> Rows(XWPFDocument doc)
        {
            return doc.Tables.SelectMany(t => t.Rows).Select(r => string.Join("|", r.GetTableCells().Select(c => c.GetText()))).ToList();
        }

        /// <summary>.docx 的非空段落文字，其后各表的行（单元格以 | 相连）</summary>
        public static List<string> Doc(string path)
        {
            XWPFDocument doc = Open(path);
            return Paragraphs(doc).Concat(Rows(doc)).ToList();
        }

        /// <summary>正文中插入的图片个数</summary>
        public static int Pictures(XWPFDocument doc)
        {
            // Counts only runs of body paragraphs; pictures inside table cells are not counted.
            return doc.Paragraphs.SelectMany(p => p.Runs).Sum(r => r.GetEmbeddedPictures().Count);
        }

        /// <summary>写一个 .xlsx（先建其目录）：各页依次名 Sheet1、Sheet2…，逐行写入各格（double 为数值，其余为文字）</summary>
        public static void WriteBook<T>(string path, params T[][][] sheets)
        {
            WriteBook(path, sheets.Select((s, i) => "Sheet" + (i + 1)).ToArray(), sheets);
        }

        /// <summary>写一个 .xlsx（先建其目录），各页名取自 names（T 取各格的类型：Mono 不容 string[][] 存入 object[][] 的数组）</summary>
        public static void WriteBook<T>(string path, string[] names, T[][][] sheets)
        {
            // path must contain a directory part.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var book = new XSSFWorkbook();
            for (int s = 0; s < sheets.Length; s++)
            {
                ISheet sheet = book.CreateSheet(names[s]);
                for (int r = 0; r < sheets[s].Length; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < sheets[s][r].Length; c++)
                    {
                        object v = sheets[s][r][c];
                        // A double becomes a numeric cell; any other value is cast to string, so
                        // other types throw.
                        if (v is double)
                            row.CreateCell(c).SetCellValue((double)v);
                        else
                            row.CreateCell(c).SetCellValue((string)v);
                    }
                }
            }
            using (var fs = File.Create(path))
            {
                book.Write(fs);
            }
        }

        /// <summary>.xlsx 的第一页</summary>
        public static ISheet Sheet(string path)
        {
            using (var fs = File.OpenRead(path))
            {
                return new XSSFWorkbook(fs).GetSheetAt(0);
            }
        }

        /// <summary>反馈表第 3 行起各行的前三格（省份|名称|问题分类）</summary>
        public static string[] FeedbackRows(ISheet sheet)
        {
            // Zero-based rows 2 through LastRowNum: LastRowNum 4 reads rows 2, 3 and 4; each read
            // row needs its first three cells.
            return Enumerable.Range(2, sheet.LastRowNum - 1).Select(r => sheet.GetRow(r))
                .Select(r => r.GetCell(0).StringCellValue + "|" + r.GetCell(1).StringCellValue + "|" + r.GetCell(2).StringCellValue).ToArray();
        }

        /// <summary>执行测试自己的语句：值经参数 @p0、@p1… 传入</summary>
        public static void Exec(string sql, params object[] values)
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind by position: the i-th value is @p{i}.
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>建 DataTable：columns 以逗号分隔，列名后缀 :i 为整数列，其余为文字列</summary>
        public static DataTable Table(string columns, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (string c in columns.Split(','))
            {
                string[] nt = c.Split(':');
                // Any text after ':' makes the column int; names are not trimmed, so no space may
                // follow a comma.
                dt.Columns.Add(nt[0], nt.Length > 1 ? typeof(int) : typeof(string));
            }
            foreach (object[] r in rows)
            {
                dt.Rows.Add(r);
            }
            return dt;
        }
    }
}
