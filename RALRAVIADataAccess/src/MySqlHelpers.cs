using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace DBHelper
{
    /// <summary>
    /// MySQL访问帮助类：连接串取自程序配置文件 connectionStrings 中名为 MySqlConnection 的一项，
    /// 每次调用打开一个连接，用完即关
    /// </summary>
    public static class MySqlHelpers
    {
        /// <summary>
        /// 配置文件中的连接串
        /// </summary>
        internal static string ConnectionString
        {
            get
            {
                // Read on every access. Without a MySqlConnection entry the indexer returns null,
                // and this line throws NullReferenceException.
                return ConfigurationManager.ConnectionStrings["MySqlConnection"].ConnectionString;
            }
        }

        /// <summary>
        /// 执行查询，返回结果表
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>查询结果</returns>
        public static DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn))
            {
                // Fill opens the closed connection and closes it again itself, so no Open call is
                // needed here.
                adapter.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// 执行查询，返回第一行第一列；没有行时返回null，值为空时返回DBNull
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>第一行第一列的值</returns>
        public static object ExecuteScalar(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                // The value is read before the using blocks dispose the command and the
                // connection.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行增删改语句
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>受影响的行数</returns>
        public static int ExecuteNonQuery(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
