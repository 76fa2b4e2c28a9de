using Angel.Model;
using System;
using System.Collections.Generic;

namespace Angel.DataAccess
{
    public abstract class AbstractDataManager
    {
        private static readonly object reportLock = new object();

        /// <summary>
        /// Builds one lookup from every file in xmldb, keyed by TabId; a TabId repeated across
        /// files makes Add throw and leaves the partial list cached.
        /// </summary>
        public static Dictionary<string, Dimention> GetReport()
        {
            string cacheName = "report";
            Dictionary<string, Dimention> list = new Dictionary<string, Dimention>();
            lock (reportLock)
            {
            object cacheObj = DataCache.GetCache(cacheName);
            // An empty cached dictionary counts as missing, so a load that found no tables is
            // retried on the next call.
            if (cacheObj == null || ((Dictionary<string, Dimention>)cacheObj).Count == 0)
            {
                // The empty list is cached before loading; concurrent callers wait on the lock
                // until it has been filled.
                DataCache.SetCache(cacheName, list, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
                string rootDir = AppDomain.CurrentDomain.BaseDirectory + "xmldb\\";
                System.IO.DirectoryInfo root = new System.IO.DirectoryInfo(rootDir);
                //获取包含所有配置文件的list  
                System.IO.FileInfo[] files = root.GetFiles();
                foreach (System.IO.FileInfo f in files)
                {
                    // Deserialize returns null for a missing file, and a file that is not valid
                    // Report XML throws.
                    Report rep = XmlSerializHelper.Deserialize<Report>(f.FullName);
                    foreach (var tab in rep.TABList)
                    {
                        Dimention x = tab;
                        list.Add(x.TabId, x);
                    }
                }
                // Reinserting the same instance restarts the three-hour window from the end of
                // loading.
                DataCache.SetCache(cacheName, list, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
            }
            else
            {
                list = (Dictionary<string, Dimention>)DataCache.GetCache(cacheName);
            }
            }
            return list;
        }
        /// <summary>
        /// Caches under the bare file name, so a file named "report" would share the key used by
        /// GetReport.
        /// </summary>
        public Dictionary<string, Dimention> GetBigTableId(string filename)
        {
            string cacheName = filename;
            Dictionary<string, Dimention> list = new Dictionary<string, Dimention>();
            object cacheObj = DataCache.GetCache(cacheName);
            // Unlike GetReport, an empty cached result is kept and not reloaded.
            if (cacheObj == null)
            {
                DataCache.SetCache(cacheName, list, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
                string rootDir = AppDomain.CurrentDomain.BaseDirectory + "xmldb\\";
                // Only xmldb\{filename}.config is read; a missing file gives a null Report and the
                // loop below throws.
                System.IO.FileInfo file = new System.IO.FileInfo(rootDir + filename + ".config");
                Report rep = XmlSerializHelper.Deserialize<Report>(file.FullName);
                foreach (var tab in rep.TABList)
                {
                    Dimention x = tab;
                    list.Add(x.TabId, x);
                }
                DataCache.SetCache(cacheName, list, DateTime.Now.AddMinutes(180), TimeSpan.Zero);
            }
            else
            {
                list = (Dictionary<string, Dimention>)DataCache.GetCache(cacheName);
            }
            return list;
        }

    }
}
