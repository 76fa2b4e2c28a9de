using Maticsoft.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace RALRAVIA.DataAccess
{
    public abstract class AbstractDataManager
    {
        private static readonly object ReportLock = new object();

        /// <summary>
        /// Merges the TAB dimensions of every file in the config folder into one map keyed by TabId
        /// and caches it under "report" for three hours.
        /// </summary>
        public static Dictionary<string, Dimention> GetReport()
        {
            string key = "report";
            Dictionary<string, Dimention> bigDimentio = new Dictionary<string, Dimention>();
            lock (ReportLock)
            {
            object obj = DataCache.GetCache(key);
            if (obj == null || ((Dictionary<string, Dimention>)obj).Count == 0)
            {
                // The empty dictionary is cached before the files are read; concurrent callers
                // wait on the lock until it is filled, and an empty result makes the next call
                // reload.
                DataCache.SetCache(key, bigDimentio, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
                string path = System.AppDomain.CurrentDomain.BaseDirectory + "QcData\\Config\\";
                DirectoryInfo directInfo = new DirectoryInfo(path);
                FileInfo[] fileInfos = directInfo.GetFiles();

                foreach (FileInfo fileInfo in fileInfos)
                {
                    Report report = RALRAVIA.Model.XmlSerializHelper.Deserialize<Report>(fileInfo.FullName);

                    foreach (Dimention dimention in report.TABList)
                    {
                        Dimention dim = dimention;
                        // TabId must be unique across every file in the folder; a repeated id
                        // makes Add throw and the cached dictionary stays partly filled.
                        bigDimentio.Add(dim.TabId, dim);
                    }
                }

                // Re-caching the filled instance restarts the 180-minute absolute expiry from the
                // end of loading.
                DataCache.SetCache(key, bigDimentio, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
            }
            else
            {
                bigDimentio = (Dictionary<string, Dimention>)DataCache.GetCache(key);
            }
            }
            return bigDimentio;
        }

        /// <summary>
        /// Loads one config file named filename plus ".config" and caches its dimensions under the
        /// bare file name as the key.
        /// </summary>
        public Dictionary<string, Dimention> GetBigTableId(string filename)
        {
            string key = filename;
            Dictionary<string, Dimention> bigDimentio = new Dictionary<string, Dimention>();
            object obj = DataCache.GetCache(key);
            // Unlike GetReport, an empty cached dictionary counts as a hit, so a file with no
            // dimensions is not read again until the entry expires.
            if (obj == null)
            {
                DataCache.SetCache(key, bigDimentio, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
                string path = System.AppDomain.CurrentDomain.BaseDirectory + "QcData\\Config\\";
                FileInfo fileInfo = new FileInfo(path + filename + ".config");
                Report report = RALRAVIA.Model.XmlSerializHelper.Deserialize<Report>(fileInfo.FullName);
                foreach (Dimention dimention in report.TABList)
                {
                    Dimention dim = dimention;
                    bigDimentio.Add(dim.TabId, dim);
                }
                DataCache.SetCache(key, bigDimentio, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
            }
            else
            {
                bigDimentio = (Dictionary<string, Dimention>)DataCache.GetCache(key);
            }
            return bigDimentio;
        }
        /// <summary>
        /// Builds "(CITY_NO='c' AND (STARTTIME=... OR ...)) OR ..." per city; e.g. two cities with
        /// one time each give "((GN.CITY_NO='1' AND (...)) OR (GN.CITY_NO='2' AND (...)))".
        /// </summary>
        public string GetWhereCondition(Dictionary<string, List<string>> citys)
        {
            var citycondition = "";
            var rescitycount = citys.Keys.Count;
            foreach (var city in citys.Keys)
            {

                var condiction = "";
                var condilist = citys[city];
                // A city with an empty time list yields "AND ()", which is not valid SQL, so every
                // list must hold at least one value.
                foreach (var cond in condilist)
                {
                    if (condiction == "")
                    {
                        condiction = string.Format("GN.STARTTIME=TO_DATE('{0}','yyyy-mm-dd HH24:MI:SS')", EscapeSqlValue(cond));
                    }
                    else
                    {
                        condiction += " OR " + string.Format("GN.STARTTIME=TO_DATE('{0}','yyyy-mm-dd HH24:MI:SS')", EscapeSqlValue(cond));
                    }
                }
                if(citycondition!="")
                {
                    citycondition += " OR (GN.CITY_NO='" + EscapeSqlValue(city) + "' AND (" + condiction + "))";
                }
                else
                {
                    citycondition = "(GN.CITY_NO='" + EscapeSqlValue(city) + "' AND (" + condiction + "))";
                }
                
            }
            // A single city is returned unwrapped because it already carries its own parentheses;
            // several cities are wrapped so the OR chain binds as one term when ANDed by a caller.
            if(rescitycount==1)
            {
                return citycondition;
            }
            else
            {
                return "(" + citycondition + ")";
            }
        }
        /// <summary>
        /// 根据天转场景表名城市进行分组并且根据城市号进行合并时间然后得到条件
        /// </summary>
        /// <param name="dtcityDate"></param>
        /// <returns></returns>

        public  Dictionary<string,Dictionary<string,List<string>>> GetCityDateCondition(DataTable dtcityDate)
        {
            // Groups rows as TABLENAME, then CITY_NO, then the list of CITY_DATE values; duplicate
            // dates are kept, not merged.
            Dictionary<string, Dictionary<string, List<string>>> dictcityTime = new Dictionary<string, Dictionary<string, List<string>>>();
            foreach (DataRow dr in dtcityDate.Rows)
            {
                if (dictcityTime.ContainsKey(dr["TABLENAME"].ToString()))
                {
                    var cityinfo = dictcityTime[dr["TABLENAME"].ToString()];
                    if(cityinfo.ContainsKey(dr["CITY_NO"].ToString()))
                    {
                        var datelit = cityinfo[dr["CITY_NO"].ToString()];
                        datelit.Add(dr["CITY_DATE"].ToString());
                    }
                    else
                    {
                        List<string> datelit = new List<string>();
                        datelit.Add(dr["CITY_DATE"].ToString());
                        cityinfo.Add(dr["CITY_NO"].ToString(),datelit);
                    }
                }
                else
                {
                    Dictionary<string, List<string>> dictcityInfo = new Dictionary<string, List<string>>();
                    List<string> datelit = new List<string>();
                    datelit.Add(dr["CITY_DATE"].ToString());
                    dictcityInfo.Add(dr["CITY_NO"].ToString(), datelit);
                    dictcityTime.Add(dr["TABLENAME"].ToString(),dictcityInfo);
                }
            }
            return dictcityTime;
        }

        /// <summary>
        /// 根据天转场景表名城市进行分组并且根据城市号进行合并时间然后得到条件(新增depart_id)
        /// </summary>
        /// <param name="dtcityDate"></param>
        /// <returns></returns>

        public string GetCityDateCondition(DataTable dtcityDate,List<String> prolist)
        {
            Dictionary<string, Dictionary<string, List<string>>> dictcityTime = new Dictionary<string, Dictionary<string, List<string>>>();
            foreach (DataRow dr in dtcityDate.Rows)
            {
                if (dictcityTime.ContainsKey(dr["TABLENAME"].ToString()))
                {
                    var cityinfo = dictcityTime[dr["TABLENAME"].ToString()];
                    if (cityinfo.ContainsKey(dr["CITY_NO"].ToString()))
                    {
                        var datelit = cityinfo[dr["CITY_NO"].ToString()];
                        datelit.Add(dr["CITY_DATE"].ToString());
                    }
                    else
                    {
                        List<string> datelit = new List<string>();
                        datelit.Add(dr["CITY_DATE"].ToString());
                        cityinfo.Add(dr["CITY_NO"].ToString(), datelit);
                    }
                }
                else
                {
                    Dictionary<string, List<string>> dictcityInfo = new Dictionary<string, List<string>>();
                    List<string> datelit = new List<string>();
                    datelit.Add(dr["CITY_DATE"].ToString());
                    dictcityInfo.Add(dr["CITY_NO"].ToString(), datelit);
                    dictcityTime.Add(dr["TABLENAME"].ToString(), dictcityInfo);
                }
            }

            var final = "";
            foreach (var tablename in dictcityTime.Keys)
            {
                var partfinal = "";
                foreach (var cityname in dictcityTime[tablename].Keys)
                {  
                    var condition = "";
                    var recordlist = dictcityTime[tablename][cityname];
                    foreach (var timecondition in recordlist)
                    {
                        if (condition == "")
                        {
                            // Dates are compared as text after to_char, so CITY_DATE must be in
                            // yyyy-mm-dd form to match.
                            condition = string.Format(" to_char(GN.STARTTIME,'yyyy-mm-dd')='{0}'", EscapeSqlValue(timecondition));
                        }
                        else
                        {
                            condition += " OR " + string.Format(" to_char(GN.STARTTIME,'yyyy-mm-dd')='{0}'", EscapeSqlValue(timecondition));
                        }
                    }
                    if(partfinal!="")
                    {
                        partfinal += " OR (GN.CITY_NO='" + EscapeSqlValue(cityname) + "' AND (" + condition + "))";
                    }
                    else
                    {
                        partfinal = "(GN.CITY_NO='" + EscapeSqlValue(cityname) + "' AND (" + condition + "))";
                    }
                }
                if(prolist.Contains(tablename))
                {
                    partfinal = "((" + partfinal + ") AND GN.ISNORMAL=0)";
                }else
                {
                    partfinal = "(" + partfinal + ")";
                }
          
                if(final.Length==0)
                {
                    final = partfinal;
                }
                else
                {
                    final += " OR " + partfinal;
                }
                   
            }
            // With no rows the result is "()", so callers must not pass an empty table.
            return "(" + final + ")";
        }



        /// <summary>
        /// Column names FileProName, FileName and FileNameDate are inserted as given without
        /// escaping; only the row values are quoted.
        /// </summary>
        public string GetCityDateVolteCondition(DataTable dtcityDate, string FileName, string FileNameDate, string FileProName)
        {
            StringBuilder condition = new StringBuilder();
            // A non-empty FileProName switches the match from the CITYNAME column to TABLENAME,
            // one OR term per row.
            if (FileProName != "")
            {
                DataView dataview = new DataView(dtcityDate);
                // The distinct table built here is discarded; the loop still runs over every row
                // of dtcityDate, so repeated rows give repeated terms.
                dataview.ToTable(true, new string[] { "TABLENAME" });
                foreach (DataRow dr in dtcityDate.Rows)
                {
                    if (condition.ToString() == string.Empty)
                    {
                        condition.Append("(" + FileProName + "='" + EscapeSqlValue(dr["TABLENAME"]) + "' AND  " + FileNameDate + "='" + EscapeSqlValue(dr["CITY_DATE"]) + "') ");
                    }
                    else
                    {
                        condition.Append(" OR (" + FileProName + "='" + EscapeSqlValue(dr["TABLENAME"]) + "' AND  " + FileNameDate + "='" + EscapeSqlValue(dr["CITY_DATE"]) + "') ");
                    }
                }
            }
            else
            {
                foreach (DataRow dr in dtcityDate.Rows)
                {
                    if (condition.ToString() == string.Empty)
                    {
                        condition.Append("(" + FileName + "='" + EscapeSqlValue(dr["CITYNAME"]) + "' AND  " + FileNameDate + "='" + EscapeSqlValue(dr["CITY_DATE"]) + "') ");
                    }
                    else
                    {
                        condition.Append(" OR (" + FileName + "='" + EscapeSqlValue(dr["CITYNAME"]) + "' AND  " + FileNameDate + "='" + EscapeSqlValue(dr["CITY_DATE"]) + "') ");
                    }
                }
            }
            return "(" + condition.ToString() + ")";
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal; null becomes an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            string text = value == null ? string.Empty : value.ToString();
            return text.Replace("'", "''");
        }

    }
}
