using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using DBHelper;
using Maticsoft.Model;
using MySql.Data.MySqlClient;

namespace RALRAVIA.DataAccess
{
    /// <summary>
    /// 报表类的数据访问入口：按编号取命名SQL（QcData\Config\*.config，见GetReport），
    /// 经 MySqlHelpers 在MySQL上执行
    /// </summary>
    public class BaseService : AbstractDataManager
    {
        /// <summary>
        /// 命名SQL中的WHERE段：/*WHERE*/ 与 /*/WHERE*/ 之间的文字。两个标记是SQL注释，
        /// getSQL取出的语句原样带着它们执行；GetDataTableToIDWhere把每段（连同标记）换成调用方给的WHERE文字
        /// </summary>
        private static readonly Regex WhereSection = new Regex(@"/\*WHERE\*/.*?/\*/WHERE\*/", RegexOptions.Singleline);

        /// <summary>
        /// 取编号为id的命名SQL，并按string.Format把参数放入其中的{0}、{1}……
        /// （语句中字面的花括号须写成{{、}}）
        /// </summary>
        /// <param name="id">命名SQL的TabId</param>
        /// <param name="args">依次放入{0}、{1}……的参数</param>
        /// <returns>可执行的SQL语句</returns>
        public string getSQL(string id, params object[] args)
        {
            // string.Format puts the args into the SQL text as written. A placeholder index beyond
            // args throws FormatException, and an unknown id throws KeyNotFoundException from
            // GetDimention.
            return string.Format(GetDimention(id).Sql, args);
        }

        /// <summary>
        /// 执行查询，返回结果表
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>查询结果</returns>
        public DataTable GetResult(string sql)
        {
            return MySqlHelpers.GetDataTable(sql);
        }

        /// <summary>
        /// 执行增删改语句
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>受影响的行数</returns>
        public int RunSQL(string sql)
        {
            return MySqlHelpers.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 执行编号为id的命名SQL，语句中第n个WHERE段（/*WHERE*/……/*/WHERE*/）换成where[n]。
        /// 段外的文字原样使用（不做string.Format），调用方给的WHERE文字个数须与段数相同
        /// </summary>
        /// <param name="id">命名SQL的TabId</param>
        /// <param name="where">依次替换各WHERE段的文字，如 "WHERE T1.RID = '...' AND ..."</param>
        /// <returns>查询结果</returns>
        public DataTable GetDataTableToIDWhere(string id, params string[] where)
        {
            int index = 0;
            // Sections are matched left to right and index counts them. Too few strings throws
            // IndexOutOfRangeException; extra strings are ignored. Singleline lets a section span
            // lines, and the lazy .*? ends it at the first closing marker, so sections cannot
            // nest. The evaluator's result is inserted literally, so '$' in the text is not a
            // substitution.
            string sql = WhereSection.Replace(GetDimention(id).Sql, m => where[index++]);
            return MySqlHelpers.GetDataTable(sql);
        }

        /// <summary>
        /// 调用存储过程：args依次作为IN参数，返回各OUT参数的值（按过程定义的顺序）
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="args">IN参数的值</param>
        /// <returns>OUT参数的值</returns>
        public string[] GetOutRunProcedure(string procName, params string[] args)
        {
            // OUT参数由会话中的用户变量（@o0、@o1……）接收，连接须允许用户变量
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(MySqlHelpers.ConnectionString);
            builder.AllowUserVariables = true;
            using (MySqlConnection conn = new MySqlConnection(builder.ConnectionString))
            {
                conn.Open();
                // 各参数的方向取自过程的定义（information_schema的文字是utf8mb3，转为utf8mb4读取）
                MySqlCommand modeCmd = new MySqlCommand("SELECT CONVERT(PARAMETER_MODE USING utf8mb4) FROM information_schema.PARAMETERS "
                    + "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION", conn);
                modeCmd.Parameters.AddWithValue("@name", procName);
                List<string> modes = new List<string>();
                using (MySqlDataReader reader = modeCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        modes.Add(reader.GetString(0));
                    }
                }

                MySqlCommand callCmd = new MySqlCommand(string.Empty, conn);
                List<string> callArgs = new List<string>();
                List<string> outVars = new List<string>();
                int argIndex = 0;
                // Only procedures in the connection's current database are found. For an unknown
                // name the list is empty, and the procedure is called with no arguments.
                for (int i = 0; i < modes.Count; i++)
                {
                    // Modes are IN, OUT or INOUT. INOUT is bound as input only, so its returned
                    // value is not read back.
                    if (modes[i] == "OUT")
                    {
                        // Names use the parameter position. e.g. modes IN, OUT, IN give "CALL
                        // p(@p0, @o1, @p2)", with args[0] and args[1] bound to @p0 and @p2.
                        callArgs.Add("@o" + i);
                        outVars.Add("@o" + i);
                    }
                    else
                    {
                        callArgs.Add("@p" + i);
                        // args supplies one value per non-OUT parameter, in order. Too few throws
                        // IndexOutOfRangeException; extras are ignored.
                        callCmd.Parameters.AddWithValue("@p" + i, args[argIndex++]);
                    }
                }
                // procName goes into the text as given; only the IN values are command parameters.
                callCmd.CommandText = "CALL " + procName + "(" + string.Join(", ", callArgs.ToArray()) + ")";
                callCmd.ExecuteNonQuery();

                string[] values = new string[outVars.Count];
                if (outVars.Count > 0)
                {
                    DataTable dt = new DataTable();
                    // User variables belong to the session, so they must be read on this same open
                    // connection.
                    using (MySqlDataAdapter adapter = new MySqlDataAdapter("SELECT " + string.Join(", ", outVars.ToArray()), conn))
                    {
                        adapter.Fill(dt);
                    }
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The SELECT returns one row. A NULL OUT value reads back as an empty
                        // string.
                        values[i] = dt.Rows[0][i].ToString();
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// 按编号取命名SQL
        /// </summary>
        private static Dimention GetDimention(string id)
        {
            Dimention dim;
            // GetReport returns the cached map, so a changed config file is seen only after the
            // cache entry expires or is removed.
            if (!GetReport().TryGetValue(id, out dim))
            {
                throw new KeyNotFoundException("命名SQL不存在：" + id);
            }
            return dim;
        }
    }
}
