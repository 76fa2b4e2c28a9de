using RALRAVIA.DataAccess;
using RALRAVIA.Model;
using RALRAVIA.Utils;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Web;

namespace RALRAVIA.Service
{
    public partial class QuarterReport
    {
        public QExcelHelper excelTool;
        public string excelPath = "";
        public int excelBeginRow;
        public int excelBeginCol;
        public int provinceBeginRow;
        public int numberOfNetIndicator;
        public int radarBeginARow;
        public int radarBeginPRow;
        public int radarBeginCol;
        public int radarNumOfNetIndicator;
        public readonly string specialSDIId = "B01D07I02300";
        public int tableColNum;
        public int tableBeginRow;
        public int tableBeginCol;
        public int appendixTableRowNum;//附表的行数
        public int appendixTableColNum;//附表的列数
        public int year;
        public int month;

        public fontStyle DocFontStyle;
        public fontStyle FirstLevelFontStyle;
        public fontStyle SecondLevelFontStyle;
        public fontStyle ThirdLevelFontStyle;
        public fontStyle ForthLevelFontStyle;
        public fontStyle FifthLevelFontStyle;
        public fontStyle ParagraphLevelFontStyle;

        public Dictionary<string, int> provinceDic = new Dictionary<string, int>();

        public string wordOutPath = "";
        public string radarPath = "";
        public int type = 1; //默认三穿四率
        public string quarter = "";
        public DataTable tablelist_All = null;
        /// <summary>
        /// Builds a report generator for one quarter. The output folder is created if absent and
        /// its files are deleted, so any earlier report left there is lost. Subfolders are left in
        /// place.
        /// </summary>
        public QuarterReport(string wordOutPath, string radarPath, int year, int month, int type, fontStyle DocFontStyle, fontStyle FirstLevelFontStyle, fontStyle SecondLevelFontStyle, fontStyle ThirdLevelFontStyle, fontStyle ForthLevelFontStyle, fontStyle FifthLevelFontStyle, fontStyle ParagraphLevelFontStyle)
        {
            //初始化文件输出目录
            this.wordOutPath = wordOutPath;
            if (!Directory.Exists(wordOutPath))
                Directory.CreateDirectory(wordOutPath);

            //清空文件夹
            String[] fileAndDirList = Directory.GetFileSystemEntries(wordOutPath);
            foreach (String p in fileAndDirList)
            {
                if (File.Exists(p))
                {
                    FileInfo fileInfo = new FileInfo(p);
                    // A read-only file would make File.Delete throw, so its attributes are reset
                    // to Normal before deletion.
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fileInfo.Attributes = FileAttributes.Normal;
                    File.Delete(p);
                }
            }
            this.radarPath = radarPath;
            this.year = year;
            this.month = month;
            this.type = type;
            // Only the quarter-end months 3, 6, 9 and 12 set a quarter label. Any other month
            // leaves quarter as an empty string, and the constructor does not reject it.
            switch (month)
            {
                case 3:
                    quarter = "一";
                    break;
                case 6:
                    quarter = "二";
                    break;
                case 9:
                    quarter = "三";
                    break;
                case 12:
                    quarter = "四";
                    break;
            }
            // Layout positions such as start rows, start columns and table sizes are copied from
            // the settings once here. Later changes to the settings do not reach this instance.
            SystemSettings systemSettings = new SystemSettings();
            systemSettings.loadIndicators();
            FileLog.WriteLog("loadIndicators");
            excelBeginRow = systemSettings.excelBeginRow;
            excelBeginCol = systemSettings.excelBeginCol;
            provinceBeginRow = systemSettings.provinceBeginRow;
            numberOfNetIndicator = systemSettings.numberOfNetIndicator;
            radarBeginARow = systemSettings.radarBeginARow;
            radarBeginPRow = systemSettings.radarBeginPRow;
            radarBeginCol = systemSettings.radarBeginCol;
            radarNumOfNetIndicator = systemSettings.radarNumOfNetIndicator;
            tableColNum = systemSettings.tableColNum;
            tableBeginRow = systemSettings.tableBeginRow;
            tableBeginCol = systemSettings.tableBeginCol;
            appendixTableRowNum = systemSettings.appendixTableRowNum;
            appendixTableColNum = systemSettings.appendixTableColNum;

            this.DocFontStyle = DocFontStyle;
            this.FirstLevelFontStyle = FirstLevelFontStyle;
            this.SecondLevelFontStyle = SecondLevelFontStyle;
            this.ThirdLevelFontStyle = ThirdLevelFontStyle;
            this.ForthLevelFontStyle = ForthLevelFontStyle;
            this.FifthLevelFontStyle = FifthLevelFontStyle;
            this.ParagraphLevelFontStyle = ParagraphLevelFontStyle;
            FileLog.WriteLog("QuarterReport构造函数");
        }
        /// <summary>
        /// Returns null on success, or the exception message on the first failure. With "全部", a
        /// failure in one province stops the loop, so later provinces and the whole-network report
        /// are not produced.
        /// </summary>
        public String ExportAllWord(string rid, string export_province, QRPart1 qrPart1, string qid)
        {
            try
            {
                // "全部" writes one report per province enum name, skipping the two aggregate names,
                // and then writes the whole-network report last.
                if (export_province == "全部")
                {
                    string[] pNames = Enum.GetNames(typeof(Constant.Province));
                    foreach (string pName in pNames)
                    {
                        if (pName != "全部" && pName != "全网")
                            ExportWord(pName, type, rid, qrPart1, qid, true);
                    }
                    // The final argument is true only when the call is part of a full batch. It is
                    // false for single exports.
                    ExportWord_Country("全网", type, rid, qrPart1, qid, true);

                }
                else if (export_province == "全网")
                {
                    ExportWord_Country("全网", type, rid, qrPart1, qid, false);

                }
                else
                {
                    ExportWord(export_province, type, rid, qrPart1, qid, false);
                    // After a single province export, the call blocks for 30 seconds before
                    // returning. The batch and whole-network paths do not wait.
                    Thread.Sleep(30000);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // The workbook is closed in every case, including after an error, but only if one
                // was opened.
                if (excelTool != null && excelTool.workbook != null)
                    excelTool.CloseExcel();
            }
            return null;
        }

    }
}
