using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using RALRAVIA.Utils;

namespace RALRAVIA.Service
{
    /// <summary>
    /// Clusters cells read by ReadCSV into zones whose members lie within a metre distance of one
    /// another, then writes one row per cell with its zone, cell count, score and distinct
    /// base-station count.
    /// </summary>
    public class HighValueCellGather
    {
        public QNPOIHelper excelTool;
        public string cellInputPath = "";
        public string outPath = "";
        public string fileName = "";
        /// <summary>
        /// Must be assigned, usually from ReadCSV, before Deal_Cell runs; a zoneid of 0 marks a
        /// cell not yet placed in any zone.
        /// </summary>
        public List<Cell_Info> cell_list;
        /// <summary>
        /// Running counter of zone ids handed out; it is not reset, so a second Deal_Cell call on
        /// the same instance keeps numbering from where the first stopped.
        /// </summary>
        public int zondsize;
        public int distance;
        public HighValueCellGather(string outPath, string cellInputPath, string fileName, int distance)
        {
            this.outPath = outPath;
            this.cellInputPath = cellInputPath;
            this.fileName = fileName;
            this.distance = distance;
            //创建导出路径
            if (!Directory.Exists(outPath))
            {
                Directory.CreateDirectory(outPath);
            }
            // Every file already in the output directory is deleted, not only earlier results, so
            // outPath must be a directory used only for this export.
            foreach (string path in Directory.GetFileSystemEntries(outPath))
            {
                if (File.Exists(path))
                {
                    FileInfo fi = new FileInfo(path);
                    // Clearing the read-only flag first lets File.Delete remove files that would
                    // otherwise throw.
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)

                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(path);
                }
            }
            FileLog.WriteLog("HighValueCellGather构造函数");
        }


        /// <summary>
        /// 输入的打分不小于score的小区
        /// </summary>
        /// <returns></returns>
        public List<Cell_Info> ReadCSV(int score)
        {
            // Columns are fixed by position: 0 ECI, 1 eNodeB id, 2 longitude, 3 latitude, 4 score;
            // a row with fewer than five fields throws IndexOutOfRangeException.
            FileStream fs = new FileStream(cellInputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            StreamReader sr = new StreamReader(fs, Encoding.UTF8);
            //记录每次读取的一行记录
            string strLine = "";
            //记录每行记录中的各字段内容

            string[] aryLine=null;
            string[] firstAry = null;
            bool first = true;
           
            List<Cell_Info> dealTuijianCell_list = new List<Cell_Info>();
            dealTuijianCell_list.Clear();
            //逐行读取CSV中的数据
            while ((strLine = sr.ReadLine()) != null)
            {
                // The first line is treated as a header and skipped.
                if (first)
                {
                    firstAry = strLine.Split(',');
                    first = false;
                }
                else
                {
                    aryLine = strLine.Split(',');

                    Cell_Info cell = new Cell_Info();

                    cell.eci = aryLine[0];
                    cell.nodeid = aryLine[1];
                    // Rows whose coordinates or score fail to parse are dropped, as are rows
                    // scoring below the threshold; a score equal to the threshold is kept.
                    if (Double.TryParse(aryLine[2], out cell.lon) && Double.TryParse(aryLine[3], out cell.lat) &&
                        float.TryParse(aryLine[4], out cell.score) && !(cell.score < score * 1.0))
                    {
                        // Rounding to 5 decimals puts points within about a metre onto the same
                        // coordinate, so the exact-match branch in Deal_Cell can join them without
                        // a distance calculation.
                        cell.lon = Math.Round(cell.lon, 5);
                        cell.lat = Math.Round(cell.lat, 5);
                        cell.zoneid = 0;
                        dealTuijianCell_list.Add(cell);
                    }
                }
                
            }
            sr.Close();
            fs.Close();
            return dealTuijianCell_list;
        }

        /// <summary>
        /// 处理小区
        /// </summary>
        /// <param name="dist"></param>
        /// <returns></returns>
        public string Deal_Cell(int dist)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                #region
                // Each outer cell meets itself first only when it sits at index 0; for later cells
                // it may be joined to an earlier zone before reaching itself, in which case the
                // same-ECI test sees a non-zero zoneid and keeps that zone.
                for (int i = 0; i < cell_list.Count; i++)
                {
                    Cell_Info cell1 = cell_list[i];
                    for (int j = 0; j < cell_list.Count; j++)
                    {
                        Cell_Info cell2 = cell_list[j];

                        // A cell is given a fresh zone id only when it is compared with itself
                        // (same ECI) and has no zone yet.
                        if (cell1.eci == cell2.eci && cell1.zoneid == 0)
                        {
                            cell1.zoneid = ++zondsize;
                        }
                        else if (Math.Abs(cell1.lon - cell2.lon) < 0.000001 && Math.Abs(cell1.lat - cell2.lat) < 0.000001)
                        {
                            // Identical coordinates copy cell1's zone directly, even when cell1
                            // still has zoneid 0.
                            cell2.zoneid = cell1.zoneid;
                        }
                        else
                        {
                            // Distance is truncated to whole metres, so a 500.9 m gap counts as
                            // 500 and passes a threshold of 500.
                            int disValue = Cal_Distance(cell1.lon, cell1.lat, cell2.lon, cell2.lat);
                            // 距离不大于阈值时归为同一区域
                            if (dist >= disValue)
                            {
                                if (cell2.zoneid == 0)
                                {
                                    cell2.zoneid = cell1.zoneid;
                                }
                                else if (cell1.zoneid != cell2.zoneid)
                                {
                                    // When two zones touch they merge into the smaller id,
                                    // relabelling every cell of the larger one, so zone ids only
                                    // ever shrink during merging.
                                    if (cell1.zoneid < cell2.zoneid)
                                    {
                                        for (int k = 0; k < cell_list.Count; k++)
                                        {
                                            if (cell_list[k].zoneid == cell2.zoneid)
                                            {
                                                cell_list[k].zoneid = cell1.zoneid;
                                            }
                                        }
                                    }
                                    else if (cell1.zoneid > cell2.zoneid)
                                    {
                                        foreach (Cell_Info cell in cell_list)
                                        {
                                            if (cell.zoneid == cell1.zoneid)
                                            {
                                                cell.zoneid = cell2.zoneid;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
                #region
                Dictionary<int, List<Cell_Info>> d_list = new Dictionary<int, List<Cell_Info>>();
                d_list.Clear();
                Dictionary<int, List<string>> d_baseStation = new Dictionary<int, List<string>>();
                d_baseStation.Clear();
                // Groups cells by final zone id; base-station ids are collected with duplicates
                // and counted distinct at output time.
                foreach (Cell_Info cell in cell_list)
                {
                    if (!d_list.ContainsKey(cell.zoneid))
                    {
                        List<Cell_Info> eciList = new List<Cell_Info>();
                        eciList.Add(cell);
                        d_list.Add(cell.zoneid, eciList);
                        List<string> bslist = new List<string>();
                        bslist.Add(cell.nodeid);
                        d_baseStation.Add(cell.zoneid, bslist);
                    }
                    else
                    {
                        d_list.TryGetValue(cell.zoneid, out List<Cell_Info> eciList);
                        eciList.Add(cell);
                        d_list[cell.zoneid] = eciList;
                        d_baseStation.TryGetValue(cell.zoneid, out List<string> bslist);
                        bslist.Add(cell.nodeid);
                        d_baseStation[cell.zoneid] = bslist;
                    }
                }
                #endregion
                // outPath is concatenated directly, so it must end with a directory separator.
                fs = new FileStream(outPath +fileName, FileMode.Create);
                sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
                string str = "区域,中心经度,中心纬度,小区数,ECI,总得分,eNodeB_ID,基站数";
                sw.WriteLine(str);
                foreach (KeyValuePair<int, List<Cell_Info>> kvp in d_list)
                {
                    str = "";
                    d_baseStation.TryGetValue(kvp.Key, out List<string> bslist1);
                    int count = bslist1.Distinct().Count();
                    foreach (Cell_Info cell in kvp.Value)
                    {
                        // Each row repeats the zone's cell count and distinct base-station count;
                        // longitude and latitude are the cell's own, not a zone centre.
                        str = kvp.Key.ToString() + "," + cell.lon.ToString() + "," + cell.lat.ToString() + "," + kvp.Value.Count + "," + cell.eci.ToString() + "," + cell.score + "," + cell.nodeid.ToString() + "," + count;
                        sw.WriteLine(str);
                    }

                }
                sw.Close();
                fs.Close();

            }
            catch (Exception e)
            {
                // Returns the error text on failure and null on success; callers check for null.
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

        /// <summary>
        /// 计算小区间距离（单位：米）
        /// </summary>
        /// <param name="lon1"></param>
        /// <param name="lat1"></param>
        /// <param name="lon2"></param>
        /// <param name="lat2"></param>
        /// <returns></returns>
        public int Cal_Distance(double lon1, double lat1, double lon2, double lat2)
        {
            double radLat1 = radian(lat1);
            double radLat2 = radian(lat2);
            double radLon1 = radian(lon1);
            double radLon2 = radian(lon2);
            double a = radLat1 - radLat2;
            double b = radLon1 - radLon2;
            double distValue = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2))) * 6378137;
            return (int)distValue;
        }

        private double radian(double d)
        {
            return d * Math.PI / 180.0;  //角度1˚ = π / 180  
        }

    }

    /// <summary>
    /// One row of the cell-parameter table, keyed by ECI.
    /// </summary>
    public class CellGatherInput_Info
    {
        public string eci;
        public string nodeid;
        public double lon;
        public double lat;
    }

    /// <summary>
    /// One row of the score table; list order decides which cells count as highest-scoring.
    /// </summary>
    public class CellScore_Info
    {
        public string eci;
        public double score;
    }

}
