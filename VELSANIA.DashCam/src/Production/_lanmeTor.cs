/*
 * A process-wide singleton holding one SqlClass connection, which allocates a DID and DID_KEY pair
 * per SN and channel. The init method must run first; without it, both getters return empty
 * strings and log. Each getter makes its own allocation request and keeps one half of the pair.
 */
using Serilog;
using SQL_OperateLib;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 70mai 的 DID/DIDKEY 服务器（lanmeTorIP 上的 MySQL，经 SqlClass 访问）
    /// </summary>
    public class _lanmeTor
    {
        public static readonly _lanmeTor Instance = new _lanmeTor();

        private SqlClass SQLfor70Mai;

        /// <summary>
        /// 连接数据库，失败只记日志，之后取 DID 返回 ""
        /// </summary>
        public void init70MaiSQL(string ip)
        {
            string strErrorMsg = "";
            SQLfor70Mai = new SqlClass();
            // A return other than 1 means failure; only the message is logged, and the new
            // instance stays assigned to the field.
            if (1 != SQLfor70Mai.SQL_Init("XA", ip, out strErrorMsg))
            {
                Log.Error(strErrorMsg);
            }
        }

        /// <summary>
        /// 按 SN+渠道分配（已绑定则读回）DID;DID_KEY，SqlClass 只在两者一起要时才分配
        /// </summary>
        private string[] get70MaiDIDandKey(string sn, string channel)
        {
            string strParameterValue = "";
            string strErrorMsg = "";
            // Success needs a non-null connection, a return of 1 and a ';' in the value. For
            // example, "A;B" splits to [A, B], so index 0 is the DID and index 1 the key.
            if (SQLfor70Mai != null && 1 == SQLfor70Mai.SQL_AllocateProductInfo(channel, sn, "DID;DID_KEY", out strParameterValue, out strErrorMsg) && strParameterValue.Contains(";"))
            {
                return strParameterValue.Split(';');
            }
            Log.Error(strErrorMsg);
            return new string[] { "", "" };
        }

        public string Get70MaiDID(string sn, string channel)
        {
            return get70MaiDIDandKey(sn, channel)[0];
        }

        public string Get70MaiDIDKey(string sn, string channel)
        {
            return get70MaiDIDandKey(sn, channel)[1];
        }
    }
}
