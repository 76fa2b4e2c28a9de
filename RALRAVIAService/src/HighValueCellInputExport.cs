using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    /// <summary>
    /// 高价值小区集合
    /// </summary>
    public class HighValueCellInputExport
    {
        public QNPOIHelper excelTool;
        public string cellScoreInputPath = "";
        public string cellInfoInputPath = "";
        public string outPath = "";
        public string fileName = "";
        /// <summary>
        /// Zero-based column positions in the cell-parameter export.
        /// </summary>
        public static int ECICOL = 10;
        public static int NODEIDCOL = 8;
        public static int LONCOL = 14;
        public static int LATCOL = 15;
        public Dictionary<string, CellGatherInput_Info> dCellInfo;
        public List<CellScore_Info> cellScore_list;
        public int zondsize;
        /// <summary>
        /// With 0, highValueLimit is a percentage of scored cells; with 1, it is an absolute count.
        /// </summary>
        public int thresholdWay;//门限分割方式 0：百分比，1、个数
        public int highValueLimit = 10;


        /// <summary>
        /// 赋值初始化
        /// </summary>
        /// <param name="outPath"></param>
        /// <param name="cellScoreInputPath"></param>
        /// <param name="cellInfoInputPath"></param>
        /// <param name="fileName"></param>
        /// <param name="highValueLimit"></param>
        /// <param name="thresholdWay"></param>
        public HighValueCellInputExport(string outPath, string cellScoreInputPath, string cellInfoInputPath,
            string fileName, int highValueLimit, int thresholdWay)
        {
            this.outPath = outPath;
            this.cellScoreInputPath = cellScoreInputPath;
            this.cellInfoInputPath = cellInfoInputPath;
            this.fileName = fileName;
            this.highValueLimit = highValueLimit;
            this.thresholdWay = thresholdWay;
            //创建导出路径
            if (!Directory.Exists(outPath))
            {
                Directory.CreateDirectory(outPath);
            }
            foreach (string path in Directory.GetFileSystemEntries(outPath))
            {
                if (File.Exists(path))
                {
                    FileInfo fi = new FileInfo(path);
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)

                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(path);
                }
            }
            FileLog.WriteLog("HighValueCellInputExport构造函数");
        }


        /// <summary>
        /// 输入的小区基站信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, CellGatherInput_Info> ReadCellInfoCSV()
        {
            try
            {
                FileStream fs = new FileStream(cellInfoInputPath, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);

                string strLine = "";
                string[] aryLine;
                int i = 0;
                Dictionary<string, CellGatherInput_Info> cellList = new Dictionary<string, CellGatherInput_Info>();
                cellList.Clear();
                while ((strLine = sr.ReadLine()) != null)
                {
                    // The first 13 lines of the parameter export are headers and are skipped.
                    if (i < 13)//根据小区参数导出的案例，规定文件前13行为非数据行
                    {
                        ++i;
                        continue;
                    }
                    aryLine = strLine.Split(',');
                    if (aryLine.Length <= Math.Max(Math.Max(ECICOL, NODEIDCOL), Math.Max(LONCOL, LATCOL)))
                    {
                        FileLog.WriteLog("ReadCellInfoCSV: row with too few columns skipped in " + cellInfoInputPath + ": " + strLine);
                        continue;
                    }

                    CellGatherInput_Info cellinfo = new CellGatherInput_Info();
                    cellinfo.eci = aryLine[ECICOL];
                    cellinfo.nodeid = aryLine[NODEIDCOL];

                    if (double.TryParse(aryLine[LONCOL], out cellinfo.lon) && double.TryParse(aryLine[LATCOL], out cellinfo.lat))
                    {
                        cellinfo.lon = Math.Round(cellinfo.lon, 6);
                        cellinfo.lat = Math.Round(cellinfo.lat, 6);

                        // The first row for an ECI wins; later duplicates are ignored.
                        if (!cellList.ContainsKey(cellinfo.eci))
                            cellList.Add(cellinfo.eci, cellinfo);
                    }
                }
                sr.Close();
                fs.Close();
                return cellList;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 输入的小区打分
        /// </summary>
        /// <returns></returns>
        public List<CellScore_Info> ReadCellScoreCSV()
        {
            FileStream fs = new FileStream(cellScoreInputPath, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, Encoding.UTF8);

            //记录每次读取的一行记录
            string strLine = "";

            //记录每行记录中的各字段内容
            string[] aryLine;

            int i = 0;
            List<CellScore_Info> cellList = new List<CellScore_Info>();
            cellList.Clear();
            while ((strLine = sr.ReadLine()) != null)
            {
                // Only the header line is skipped; column 0 is the ECI and column 1 the score, and
                // a row with an unparseable score is dropped.
                if (i < 1)//规定文件前1行为非数据行
                {
                    ++i;
                    continue;
                }
                aryLine = strLine.Split(',');

                CellScore_Info cellinfo = new CellScore_Info();
                cellinfo.eci = aryLine[0];
                if (double.TryParse(aryLine[1], out cellinfo.score))
                {
                    cellinfo.score = Math.Round(cellinfo.score, 8);
                    cellList.Add(cellinfo);
                }
            }
            sr.Close();
            fs.Close();
            return cellList;
        }

        /// <summary>
        /// 处理小区
        /// </summary>
        /// <returns></returns>
        public string Deal_Cell()
        {
            // Requires cellScore_list and dCellInfo to be set first.
            FileStream fs = null;
            StreamWriter sw = null;
            //定义分割小区个数
            int encirclenum = thresholdWay == 0 ? (cellScore_list.Count * highValueLimit) / 100 : highValueLimit;
            try
            {
                fs = new FileStream(outPath + fileName, FileMode.Create);
                sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
                string str = "ECI,eNodeB_ID,经度,纬度,打分";
                sw.WriteLine(str);
                // The bound on Count keeps the loop in range when a count-mode limit exceeds the
                // list size.
                for (int i = 0; i < encirclenum && i < cellScore_list.Count; i++)
                {
                    CellScore_Info cellScoreInfo = cellScore_list[i];
                    string eci = cellScoreInfo.eci;
                    // Scored cells missing from the parameter table are skipped but still use up a
                    // place in the limit, so fewer rows than the limit may be written.
                    if (dCellInfo.ContainsKey(eci) == true)
                    {
                        dCellInfo.TryGetValue(eci, out CellGatherInput_Info cellInfo);
                        str = eci + "," + cellInfo.nodeid.ToString() + "," + cellInfo.lon.ToString() + ","
                              + cellInfo.lat.ToString() + "," + cellScoreInfo.score;
                        sw.WriteLine(str);
                    }
                }
                sw.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return null;
        }
    }

}
