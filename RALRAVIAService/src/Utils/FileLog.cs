using System;
using System.IO;

namespace RALRAVIA.Utils
{
    /// <summary>
    /// 日志：每条一行，带时间，写在程序目录的 log.txt
    /// </summary>
    public class FileLog
    {
        private static readonly object locker = new object();

        public static void WriteLog(string msg)
        {
            // Serializes writers within this process, so concurrent calls append whole lines
            // instead of colliding on the file.
            lock (locker)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
            }
        }
    }
}
