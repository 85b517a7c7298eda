/*
 * Wraps one MySQL connection behind methods that return status codes instead of throwing: each
 * public method catches any exception, copies its message into errorMsg and returns -1.
 * MysqlConnect must succeed first, because it creates the connection that MysqlDataSet and
 * MysqlDataGet reuse. Those two open it on demand and close it after their command, so it is not
 * left open between calls. MysqlDispose releases it, and PingServerIP can check that the host is
 * reachable beforehand.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
namespace SQL_OperateLib
{
    class MySqlClass
    {
        [DllImport("Lesence.dll", EntryPoint = "SQL_Lesence", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int SQL_Lesence(int mode, IntPtr ip, IntPtr outInfo, IntPtr errorMsg);

        #region 变量声明
        /// <summary>
        /// Stays null until MysqlConnect runs, so a query made before that fails with -1 through
        /// the caught exception.
        /// </summary>
        private MySqlConnection mysqlConn = null;
        #endregion

        /// <summary>
        ///  验证网络连通性
        /// </summary>
        // 超时时间(ms)
        /// 返回
        ///   1-验证成功
        ///   0-验证失败
        ///  -1-异常错误
        public int PingServerIP(string ip, out string errorMsg)
        {
            // Keeps -1 only when an exception is thrown; Send waits at most 900 ms.
            int result = -1;
            errorMsg = "";
            try
            {
                Ping ping = new Ping();
                // 超时时间 
                PingReply pr = ping.Send(ip, 900);
                // Any status other than Success, such as TimedOut, gives 0.
                if (pr.Status == IPStatus.Success)
                    result = 1;
                else
                    result = 0;
                ping.Dispose();
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return -1;
            }

            return result;
        }

        /// <summary>
        /// 连接点阵数据库
        /// </summary>
        public int MysqlConnect(string factory,string ip, out string errorMsg)
        {
            errorMsg = "";
            try
            {
                string strConn = "";
                string database = "xinan";
                int port = 3306;
                string user = "root";                
                string pwd = "";

                // The comparison is exact and case-sensitive, so any other value, null included,
                // selects the second password.
                if (factory == "APK")
                {
                    pwd = "<DB_PASSWORD_APK>";
                }
                else
                {
                    pwd = "<DB_PASSWORD>";
                }

                // With pooling disabled, each Open makes a new server connection rather than
                // reusing a pooled one.
                strConn = string.Format("Database={0};Data Source={1};User Id={2};Password={3};pooling=false;CharSet=utf8;port={4};SslMode=Preferred", database, ip, user, pwd, port); //目前就是这个格式不变
                mysqlConn = new MySqlConnection(strConn);                
                if (mysqlConn.State != ConnectionState.Open)
                {
                    // Opening and closing at once only proves that the host and credentials work;
                    // the object stays in mysqlConn for the query methods.
                    mysqlConn.Open();
                    mysqlConn.Close();
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return -1;
            }
            return 1;
        }


        public int MysqlDispose(out string errorMsg)
        {
            errorMsg = "";
            try
            {
                if (mysqlConn != null)
                {
                    // The field is not reset to null afterwards.
                    mysqlConn.Dispose();
                }

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return -1;
            }

            return 1;
        }


        // 执行SQL语句，主要是插入&修改
        // 返回值：-1失败  >=0成功，多少个数据
        public int MysqlDataSet(string sqlData, out string errorMsg, params MySqlParameter[] parameters)
        {
            int result = -1;
            errorMsg = "";
            try
            {
                //防止出现重复的联接
                if (mysqlConn.State != ConnectionState.Open)
                    mysqlConn.Open();

                MySqlCommand comDA = new MySqlCommand(sqlData, mysqlConn);
                // With no extra arguments, params passes an empty array and no parameters are
                // added.
                comDA.Parameters.AddRange(parameters);

                // The result is the number of rows affected, so an UPDATE that matches nothing
                // returns 0.
                result = comDA.ExecuteNonQuery();

                mysqlConn.Close();
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return -1;
            }

            return result;
        }

        // 传入要执行的SQL查询语句
        // 返回一个查询出来的数据表结构
        public int MysqlDataGet(string sqlData, out DataSet dataSet, out string errorMsg)
        {
            // Created before the try, so callers get an empty DataSet rather than null, even when
            // -1 is returned.
            dataSet = new DataSet();
            errorMsg = "";
            try
            {
                //防止出现重复的联接
                if (mysqlConn.State != ConnectionState.Open)
                    mysqlConn.Open();

                MySqlDataAdapter msDataAdapter = new MySqlDataAdapter(sqlData, mysqlConn);
                // Fill adds one table for each result set; a query that matches nothing yields a
                // table with columns but no rows.
                msDataAdapter.Fill(dataSet);

                mysqlConn.Close();
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return -1;
            }
            return 1;
        }


    }
}
