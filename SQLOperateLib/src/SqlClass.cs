/*
 * Allocates per-product identifiers in MySQL and records which product serial (sn) each one is
 * bound to: MAC addresses come from hex ranges in mac_allocate_pool, and did/key records
 * (optionally with certificates) come from per-channel import batches. Each method reports 1 for
 * success, 0 for a business failure and -1 for a caught exception, or passes through the
 * MySqlClass result, with the reason in errorMsg. SQL_Init must connect the MySqlClass instance
 * before any other call, and SQL_Release disposes it. SQL_AllocateProductInfo turns caller
 * keywords into column names, then under a process-wide lock either returns the stored binding for
 * the sn or calls BindProductInfo. BindProductInfo draws addresses through AllocateMac
 * (SelectMacPool, UpdateMacPool, InsertMacPool) and dids through AllocateDidKey or
 * AllocateDidKeyCert, then inserts the bind row. Keyword lists are ';'-separated, and values come
 * back ';'-joined in the same order.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace SQL_OperateLib
{
    public class SqlClass
    {
        /// <summary>
        /// Static, so one lock object is shared by every SqlClass instance in the process. It is
        /// taken only around the sn lookup and bind in SQL_AllocateProductInfo; the allocation
        /// helpers run under it only when called from there.
        /// </summary>
        private static readonly object sqlLock = new object();

        /// <summary>
        /// Each instance has its own helper, and every query in this class goes through it.
        /// SQL_Init connects it and SQL_Release disposes it, so calls made between the two are the
        /// only ones with a connection set up.
        /// </summary>
        private MySqlClass mysqlClass = new MySqlClass();

        /// <summary>
        /// keyword转字段
        /// </summary>
        private int KeywordToField(string inputKeyword,out string outputField,out string errorMsg)
        {
            // Turns the caller's upper-case keyword list into the ';'-joined column names used in
            // data_bind_detail. For example, "DID;BT_MAC;FOO" becomes "did;bt_mac": known keywords
            // map in input order, and unknown ones are dropped without error. Returns 1 on success
            // and -1 when nothing maps.
            errorMsg = "";
            outputField = "";
            try
            {
                // Matching is exact and case-sensitive, so "did" or " DID" falls to default and
                // adds nothing. A repeated keyword adds its column twice.
                foreach (var item in inputKeyword.Split(';'))
                {
                    switch (item)
                    {
                        case "DID":
                            outputField += "did;";
                            break;
                        case "DID_KEY":
                            outputField += "did_key;";
                            break;
                        case "BT_MAC":
                            outputField += "bt_mac;";
                            break;
                        case "WIFI_MAC":
                            outputField += "wifi_mac;";
                            break;
                        case "WIFI_5G_MAC":
                            outputField += "wifi_5g_mac;";
                            break;
                        case "DAC_CERT":
                            outputField += "dac_cert;";
                            break;
                        case "DAC_KEY":
                            outputField += "dac_key;";
                            break;
                        case "PAI_CERT":
                            outputField += "pai_cert;";
                            break;
                        case "PSN":
                            outputField += "psn;";
                            break;
                        // These four keywords have no column of their own name and are stored in
                        // the reserve columns. BindProductInfo's switch has no case for reserve
                        // names, so they are only selected or uploaded, never generated here.
                        case "ADAS_KEY":
                            outputField += "reserve_5;";
                            break;
                        case "MI_MAC":
                            outputField += "reserve_1;";
                            break;
                        case "MI_DID":
                            outputField += "reserve_2;";
                            break;
                        case "MI_KEY":
                            outputField += "reserve_3;";
                            break;
                        default:
                            break;
                    }
                }
                // Drops the trailing ';' left by the last match. When no keyword matched,
                // outputField is empty, Substring(0, -1) throws, and the catch turns it into -1
                // with the exception text.
                outputField = outputField.Substring(0, outputField.Length - 1);
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <KeywordToField> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// mac分配
        /// </summary>
        private int SelectMacPool(bool beginFlag,out int allocate_id ,out long startMac, out long endMac, out int use_num, out string errorMsg)
        {
            // Reads the open MAC pool row with the lowest allocate_id (del_flag 0, status not 2)
            // and returns its id, hex range and used count. It returns 0 when no open pool is left
            // and -1 on a parse or other exception. AllocateMac calls it once with beginFlag true
            // and, when a range runs out, again with false to move to the next pool.
            errorMsg = "";
            allocate_id = 0;
            startMac = 0;
            endMac = 0;
            use_num = 0;
            try
            {
                int result = -1;
                string Msg = "";
                string strStartMac = "";
                string strEndMac = "";
                int warn_num = 0;
                DataSet ds = new DataSet();
                // With beginFlag true, a BEGIN and a FOR UPDATE select go in one command string
                // and the warn_num column is read as well. The false path is a plain select of the
                // same first open row.
                if (beginFlag)
                {
                    Msg = string.Format("BEGIN;SELECT allocate_id,start_bit,end_bit,use_num,warn_num FROM mac_allocate_pool WHERE allocate_id = (SELECT allocate_id FROM mac_allocate_pool WHERE del_flag = 0 AND status != 2 ORDER BY allocate_id ASC LIMIT 1) FOR UPDATE;");
                }
                else
                {
                    Msg = string.Format("SELECT allocate_id,start_bit,end_bit,use_num FROM mac_allocate_pool WHERE del_flag = 0 AND status != 2 ORDER BY allocate_id ASC LIMIT 1");
                }
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                // An empty result means every pool row is deleted or at status 2. This is reported
                // as 0 with the "use finished" text, not as an exception.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    errorMsg = string.Format("System method <SelectMacPool> fail: mac_allocate_pool use finished!");
                    return 0;
                }
                if (beginFlag)
                {
                    // The warn_num read here is written back to the same row. The four values used
                    // below then come from a fresh select of the first open pool, so ds is
                    // replaced before the shared parsing at the end.
                    allocate_id = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                    warn_num = Int32.Parse(ds.Tables[0].Rows[0][4].ToString());
                    Msg = string.Format("UPDATE mac_allocate_pool SET warn_num = {0} WHERE allocate_id = '{1}';", warn_num, allocate_id);
                    result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                    if (1 != result)
                    {
                        errorMsg = Msg;
                        return result;
                    }
                    Msg = string.Format("SELECT allocate_id,start_bit,end_bit,use_num FROM mac_allocate_pool WHERE del_flag = 0 AND status != 2 ORDER BY allocate_id ASC LIMIT 1");
                    result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                    if (1 != result)
                    {
                        errorMsg = Msg;
                        return result;
                    }
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        errorMsg = string.Format("System method <SelectMacPool> fail: mac_allocate_pool use finished!");
                        return 0;
                    }
                }
                // Columns are read by position in select order: id, start, end, used count. A NULL
                // column gives an empty string, so Int32.Parse throws and the method returns -1.
                allocate_id = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                strStartMac = ds.Tables[0].Rows[0][1].ToString();
                strEndMac = ds.Tables[0].Rows[0][2].ToString();
                use_num = Int32.Parse(ds.Tables[0].Rows[0][3].ToString());
                // start_bit and end_bit are hex text. For example, "000000000010" parses to 16 and
                // "00000000001F" to 31, an inclusive range of 16 addresses.
                startMac = Convert.ToInt64(strStartMac, 16);
                endMac = Convert.ToInt64(strEndMac, 16);
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SelectMacPool> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }
        private int UpdateMacPool(int allocate_id, int use_num, int status, out string errorMsg)
        {
            // Writes the used count and status for one pool row and stamps update_time. Callers
            // pass status 2 to mark a range spent, which removes it from every later SelectMacPool
            // pick because those selects filter status != 2, and status 1 for a pool still in use.
            // The MySqlClass result is returned unchanged.
            int result = -1;
            errorMsg = "";
            try
            {
                string Msg = "";
                // update_time is local time as text in "yyyy-MM-dd HH:mm:ss", the same format used
                // for every timestamp this class writes.
                Msg = string.Format("UPDATE mac_allocate_pool SET use_num = {0}, status = {1}, update_time = '{2}' WHERE allocate_id = '{3}';", use_num, status, DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), allocate_id);
                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <UpdateMacPool> error: {0}", ex.Message);
                return -1;
            }
            return result;
        }

        private int InsertMacPool(int allocate_id, long startMac, int value, int macNum, int use_num, ref string[] macArray, out string errorMsg)
        {
            // Fills macArray from index value up to macNum - 1 with consecutive addresses from
            // startMac + use_num, and inserts one mac_allocate_detail row per address. The array
            // is shared through ref, so AllocateMac can fill it from two pools in two calls.
            int result = -1;
            errorMsg = "";
            try
            {
                string Msg = "";
                int value_index = 0;
                // If value is already macNum or more, the loop never runs and the initial -1 is
                // returned.
                for (int i = value; i < macNum; i++)
                {
                    if (value == 0)
                    {
                        // The address is written as twelve upper-case hex digits with no
                        // separators, so 0x00A0 becomes "0000000000A0".
                        macArray[i] = string.Format("{0:X12}", (startMac + use_num + i));
                    }
                    else
                    {
                        // When called for a second pool, the slot index and the address offset
                        // differ. With value 2 and macNum 3, only slot 2 is written, and it gets
                        // startMac + use_num + 0, the first free address of the new pool.
                        macArray[i] = string.Format("{0:X12}", (startMac + use_num + value_index));
                        value_index++;
                    }
                    // Each allocated address is recorded with status 1 under its pool's
                    // allocate_id.
                    Msg = string.Format("INSERT INTO mac_allocate_detail (allocate_id,mac,update_time,status) VALUES ({0},'{1}','{2}',1);", allocate_id, macArray[i], DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                    result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                    if (1 != result)
                    {
                        // Stops at the first failed insert. Slots after it stay null, earlier rows
                        // remain, and that insert's result is returned.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <InsertMacPool> error: {0}", ex.Message);
                return -1;
            }
            return result;
        }

        private int AllocateMac(int macNum, out string[] macArray,out string errorMsg)
        {
            // Hands out macNum consecutive addresses from the first open pool. When that pool's
            // range cannot cover the request, it takes what is left and the rest from the next
            // open pool. Any failure along the way is reported as 0, any exception as -1, and a
            // COMMIT is sent at the end in every case.
            int result = -1;
            errorMsg = "";
            // The array is created before any query. On failure the caller can receive it with
            // only some slots filled, or none.
            macArray = new string[macNum];
            string mseeage = "";
            try
            {
                DataSet ds = new DataSet();
                int use_num = -1;
                bool commitFlag = false;
                long startMac = 0;
                long endMac = 0;
                int allocate_id = 0;
                // The first pick goes through the BEGIN/FOR UPDATE variant. If it does not return
                // 1, the chain is skipped and the Exit block turns the result into 0.
                result = SelectMacPool(true, out allocate_id, out startMac, out endMac, out use_num, out errorMsg);
                if (1 == result)
                {
                    // The last address needed is startMac + use_num + macNum - 1. With a range of
                    // 0x00 to 0x09, use_num 8 and macNum 3, that is 10, past 9, so the split path
                    // below is taken.
                    if (startMac + use_num + macNum - 1 > endMac)
                    {
                        // Counts the addresses still free in this pool. In the example, 9 - 0 - 8
                        // + 1 = 2, and the pool is then written with use_num 10 and status 2.
                        int valueNum = (int)(endMac - startMac - use_num + 1);
                        result = UpdateMacPool(allocate_id, use_num + valueNum, 2, out errorMsg);
                        if (1 != result)
                        {
                            goto Exit;
                        }
                        // Zero free means the pool was exactly full. The whole request then comes
                        // from the next open pool, whose use_num is raised by macNum.
                        if (valueNum == 0)
                        {
                            // Because the spent pool now has status 2, this select lands on the
                            // next open pool. If none remains, it returns 0 and nothing is
                            // allocated.
                            result = SelectMacPool(false, out allocate_id, out startMac, out endMac, out use_num, out errorMsg);
                            if (1 != result)
                            {
                                goto Exit;
                            }
                            result = UpdateMacPool(allocate_id, use_num + macNum, 1, out errorMsg);
                            if (1 != result)
                            {
                                goto Exit;
                            }
                            result = InsertMacPool(allocate_id, startMac, 0, macNum, use_num, ref macArray, out errorMsg);
                            if (1 != result)
                            {
                                goto Exit;
                            }
                        }
                        else
                        {
                            // Takes the valueNum leftover addresses into slots 0..valueNum-1. In
                            // the example, these are 0x08 and 0x09.
                            result = InsertMacPool(allocate_id, startMac, 0, valueNum, use_num, ref macArray, out errorMsg);
                            if (1 != result)
                            {
                                goto Exit;
                            }
                            if (macNum - valueNum > 0)
                            {
                                result = SelectMacPool(false, out allocate_id, out startMac, out endMac, out use_num, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                // The new pool's use_num is set to the remainder, macNum -
                                // valueNum (1 in the example), not added to the use_num just read
                                // from it.
                                result = UpdateMacPool(allocate_id, macNum - valueNum, 1, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                // Fills slots valueNum..macNum-1 starting at the new pool's
                                // startMac plus the use_num read from it by the select above.
                                result = InsertMacPool(allocate_id, startMac, valueNum, macNum, use_num, ref macArray, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                            }                           
                        }
                    }
                    else
                    {
                        // Normal case: the range covers the request. The count is raised first,
                        // then the addresses are written, so a failed insert leaves use_num
                        // already advanced.
                        result = UpdateMacPool(allocate_id, use_num + macNum, 1, out errorMsg);
                        if (1 != result)
                        {
                            goto Exit;
                        }
                        result = InsertMacPool(allocate_id, startMac, 0, macNum, use_num, ref macArray, out errorMsg);
                        if (1 != result)
                        {
                            goto Exit;
                        }
                    }
                    commitFlag = true;
                }
                // Any path that did not set commitFlag ends as 0, including inner results of -1.
                // Only a caught exception here yields -1.
                Exit:
                if (!commitFlag)
                {
                    result = 0;
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <AllocateMac> error: {0}", ex.Message);
                result = -1;
            }
            // Sent after both success and failure; its own result is read into a local and
            // ignored.
            mysqlClass.MysqlDataSet("COMMIT;", out mseeage);
            return result;
        }

        /// <summary>
        /// alh_did、key单独分配、绑定
        /// </summary>
        private int AllocateDidKey(string channel, out string did, out string didKey, out string errorMsg)
        {
            // Takes one unused did/did_key for the channel from the oldest open import batch,
            // claims it, and adds one to that batch's use_num. A spent batch is closed (status 2)
            // and the next one is tried. Any failure ends as 0 and an exception as -1.
            int result = -1;
            errorMsg = "";
            did = "";
            didKey = "";
            string mseeage = "";
            try
            {
                DataSet ds = new DataSet();
                int use_num = -1;
                bool commitFlag = false;
                int importId = -1;
                string Msg = "";
                // Picks the oldest open import row for the channel. MySqlClass closes its
                // connection after each statement, so the FOR UPDATE lock and the transaction end
                // with this statement; the pool row is claimed below instead.
                Msg = string.Format("BEGIN;SELECT import_id,use_num FROM channel_import_detail WHERE import_id = (SELECT import_id FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2 ORDER BY import_id ASC LIMIT 1) FOR UPDATE;", channel);
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 == result)
                {
                    // No open batch for the channel gives 0 without touching any pool row.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        result = 0;
                        errorMsg = string.Format("System method <AllocateDidKey> fail: channel use number finished!");
                    }
                    else
                    {
                        // The batch id and its used count are kept across the retry loop, so every
                        // retry adds to the same count.
                        importId = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                        use_num = Int32.Parse(ds.Tables[0].Rows[0][1].ToString());
                        // Retry point for a lost claim. It picks again within the current
                        // importId, which may already be the second batch.
                        Pick:
                        Msg = string.Format("SELECT did,did_key FROM did_key_allocate_pool WHERE import_id = {0} AND channel = '{1}' AND del_flag = 0 AND status = 0 ORDER BY allocate_id ASC LIMIT 1", importId, channel);
                        result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                        if (1 == result)
                        {
                            // No unused did is left in this batch, so the batch is set to status 2
                            // before the next open batch for the channel is looked up.
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                Msg = string.Format("UPDATE channel_import_detail SET status = 2, update_time = '{0}' WHERE import_id = {1};", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), importId);
                                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                Msg = string.Format("SELECT import_id,use_num FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2 ORDER BY import_id ASC LIMIT 1;", channel);
                                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                if (ds.Tables[0].Rows.Count == 0)
                                {
                                    result = 0;
                                    errorMsg = string.Format("System method <AllocateDidKey> fail:  did_key_allocate_pool: channel = {0} use finished!", channel);
                                    goto Exit;
                                }
                                importId = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                                use_num = Int32.Parse(ds.Tables[0].Rows[0][1].ToString());
                                Msg = string.Format("SELECT did,did_key FROM did_key_allocate_pool WHERE import_id = {0} AND channel = '{1}' AND del_flag = 0 AND status = 0 ORDER BY allocate_id ASC LIMIT 1", importId, channel);
                                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                            }
                            // If the next batch also has no unused row, Rows[0] throws here and
                            // the catch returns -1. Columns are read in select order: did, then
                            // did_key.
                            did = ds.Tables[0].Rows[0][0].ToString();
                            didKey = ds.Tables[0].Rows[0][1].ToString();
                            // The pool row is claimed only while still unused, so a did another
                            // station took since the select goes to no second product; the next
                            // unused one is picked instead.
                            result = mysqlClass.MysqlDataSet("UPDATE did_key_allocate_pool SET status = 1 WHERE did = @did AND status = 0;", out errorMsg, new MySqlParameter("@did", did));
                            if (0 == result)
                            {
                                goto Pick;
                            }
                            if (1 != result)
                            {
                                goto Exit;
                            }
                            // use_num is raised from the value read at selection, and status 1
                            // marks the batch as in use.
                            Msg = string.Format("UPDATE channel_import_detail SET use_num = {0}, status = 1, update_time = '{1}' WHERE import_id = {2};", use_num + 1, DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), importId);
                            result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                            // commitFlag is set only here, so every earlier exit, including a
                            // failed counter update, is reported as 0.
                            if (1 == result)
                            {
                                commitFlag = true;
                            }
                        }
                    }
                }
                Exit:
                if (!commitFlag)
                {
                    result = 0;
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <AllocateDidKey> error: {0}", ex.Message);
                result = -1;
            }
            // The COMMIT runs on every path, on a connection of its own, so it commits nothing.
            mysqlClass.MysqlDataSet("COMMIT;", out mseeage);
            return result;
        }

        /// <summary>
        /// alh_did、key、cert单独分配、绑定
        /// </summary>
        private int AllocateDidKeyCert(string channel, out string did, out string didKey,out string dacCert, out string dacKey, out string paiCert, out string errorMsg)
        {
            // Same flow as AllocateDidKey, but each pool row also supplies dac_cert, dac_key and
            // pai_cert, so all five values come from the row that was claimed. Failure and
            // exception handling match AllocateDidKey: 0 or -1, with a COMMIT sent on every path.
            int result = -1;
            errorMsg = "";
            did = "";
            didKey = "";
            dacCert = "";
            dacKey = "";
            paiCert = "";
            string mseeage = "";
            try
            {
                DataSet ds = new DataSet();
                int use_num = -1;
                bool commitFlag = false;
                int importId = -1;
                string Msg = "";
                Msg = string.Format("BEGIN;SELECT import_id,use_num FROM channel_import_detail WHERE import_id = (SELECT import_id FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2 ORDER BY import_id ASC LIMIT 1) FOR UPDATE;", channel);
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 == result)
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        result = 0;
                        errorMsg = string.Format("System method <AllocateDidKey> fail: channel use number finished!");
                    }
                    else
                    {
                        importId = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                        use_num = Int32.Parse(ds.Tables[0].Rows[0][1].ToString());
                        Pick:
                        Msg = string.Format("SELECT did,did_key,dac_cert,dac_key,pai_cert FROM did_key_allocate_pool WHERE import_id = {0} AND channel = '{1}' AND del_flag = 0 AND status = 0 ORDER BY allocate_id ASC LIMIT 1", importId, channel);
                        result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                        if (1 == result)
                        {
                            if (ds.Tables[0].Rows.Count == 0)
                            {
                                Msg = string.Format("UPDATE channel_import_detail SET status = 2, update_time = '{0}' WHERE import_id = {1};", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), importId);
                                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                Msg = string.Format("SELECT import_id,use_num FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2 ORDER BY import_id ASC LIMIT 1;", channel);
                                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                                if (ds.Tables[0].Rows.Count == 0)
                                {
                                    result = 0;
                                    errorMsg = string.Format("System method <AllocateDidKey> fail:  did_key_allocate_pool: channel = {0} use finished!", channel);
                                    goto Exit;
                                }
                                importId = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
                                use_num = Int32.Parse(ds.Tables[0].Rows[0][1].ToString());
                                Msg = string.Format("SELECT did,did_key,dac_cert,dac_key,pai_cert FROM did_key_allocate_pool WHERE import_id = {0} AND channel = '{1}' AND del_flag = 0 AND status = 0 ORDER BY allocate_id ASC LIMIT 1", importId, channel);
                                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                                if (1 != result)
                                {
                                    goto Exit;
                                }
                            }
                            // These values come from the row last selected. If a claim is lost,
                            // the goto overwrites them with the next row's values.
                            did = ds.Tables[0].Rows[0][0].ToString();
                            didKey = ds.Tables[0].Rows[0][1].ToString();
                            dacCert = ds.Tables[0].Rows[0][2].ToString();
                            dacKey = ds.Tables[0].Rows[0][3].ToString();
                            paiCert = ds.Tables[0].Rows[0][4].ToString();
                            // A claim result of 0 is treated as a row taken in the meantime and
                            // loops back to select another. Other non-1 results end the attempt.
                            result = mysqlClass.MysqlDataSet("UPDATE did_key_allocate_pool SET status = 1 WHERE did = @did AND status = 0;", out errorMsg, new MySqlParameter("@did", did));
                            if (0 == result)
                            {
                                goto Pick;
                            }
                            if (1 != result)
                            {
                                goto Exit;
                            }
                            // Advances the batch counter by one from the use_num read at
                            // selection.
                            Msg = string.Format("UPDATE channel_import_detail SET use_num = {0}, status = 1, update_time = '{1}' WHERE import_id = {2};", use_num + 1, DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), importId);
                            result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                            if (1 == result)
                            {
                                commitFlag = true;
                            }
                        }
                    }
                }
                // Every path that did not reach commitFlag = true is reported as 0.
                Exit:
                if (!commitFlag)
                {
                    result = 0;
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <AllocateDidKeyCert> error: {0}", ex.Message);
                result = -1;
            }
            // As in AllocateDidKey, the COMMIT's result is discarded.
            mysqlClass.MysqlDataSet("COMMIT;", out mseeage);
            return result;
        }

        /// <summary>
        /// 产品录入绑定
        /// </summary>
        private int BindProductInfo(string channel, string sn, string inputKeyword, out string keywordValue, out string errorMsg)
        {
            // Binds a new sn. inputKeyword here is the lower-case column list from KeywordToField.
            // It allocates the MACs and did/key the list asks for, inserts one data_bind_detail
            // row, and returns the values ';'-joined in list order through keywordValue.
            int result = -1;
            errorMsg = "";
            keywordValue = "";
            string Msg, did, didKey, bt_mac, wifi_mac, wifi_5g_mac, enter_field, insert_info, dacCert, dacKey, paiCert;
            dacCert = dacKey = paiCert = Msg = did = didKey = bt_mac = wifi_mac = wifi_5g_mac = enter_field = insert_info = "";
            DataSet ds = new DataSet();
            // Split once so the loop below can tell the last item (written without a separator)
            // from the others.
            string[] inputArray = inputKeyword.Split(';');
            try
            {
                // Substring tests on the column list. "bt_mac", "wifi_mac" and "wifi_5g_mac" all
                // contain "mac", while the reserve columns do not.
                if (inputKeyword.IndexOf("mac") >= 0)
                {
                    int macNum = 0;
                    string[] outputArray;
                    // The address count follows which MAC columns are present. For
                    // "did;did_key;bt_mac;wifi_mac", that is 2.
                    if (inputKeyword.IndexOf("bt_mac") >= 0 && inputKeyword.IndexOf("wifi_mac") >= 0 && inputKeyword.IndexOf("wifi_5g_mac") >= 0)
                    {
                        macNum = 3;
                    }
                    else if (inputKeyword.IndexOf("bt_mac") >= 0 && inputKeyword.IndexOf("wifi_mac") >= 0)
                    {
                        macNum = 2;
                    }
                    else if (inputKeyword.IndexOf("wifi_mac") >= 0 && inputKeyword.IndexOf("wifi_5g_mac") >= 0)
                    {
                        macNum = 2;
                    }
                    else if (inputKeyword.IndexOf("bt_mac") >= 0 || inputKeyword.IndexOf("wifi_mac") >= 0)
                    {
                        macNum = 1;
                    }
                    else
                    {
                        errorMsg = string.Format("System method <BindProductInfo> fail: inputKeyword: {0}, mac keyword config error!", inputKeyword);
                        return 0;
                    }
                    // A non-1 result stops the bind before any did is drawn or any row is
                    // inserted.
                    result = AllocateMac(macNum, out outputArray, out errorMsg);
                    if (1 != result)
                    {
                        return result;
                    }
                    // Addresses go out in the fixed order bt, wifi, then 5g, whatever order the
                    // columns had in the list.
                    if (inputKeyword.IndexOf("bt_mac") >= 0 && inputKeyword.IndexOf("wifi_mac") >= 0 && inputKeyword.IndexOf("wifi_5g_mac") >= 0)
                    {
                        bt_mac = outputArray[0];
                        wifi_mac = outputArray[1];
                        wifi_5g_mac = outputArray[2];
                    }
                    else if (inputKeyword.IndexOf("bt_mac") >= 0 && inputKeyword.IndexOf("wifi_mac") >= 0)
                    {
                        bt_mac = outputArray[0];
                        wifi_mac = outputArray[1];
                    }
                    else if (inputKeyword.IndexOf("wifi_mac") >= 0 && inputKeyword.IndexOf("wifi_5g_mac") >= 0)
                    {
                        wifi_mac = outputArray[0];
                        wifi_5g_mac = outputArray[1];
                    }
                    else if (inputKeyword.IndexOf("bt_mac") >= 0)
                    {
                        bt_mac = outputArray[0];
                    }
                    else if (inputKeyword.IndexOf("wifi_mac") >= 0)
                    {
                        wifi_mac = outputArray[0];
                    }
                    else
                    {
                        errorMsg = string.Format("System method <BindProductInfo> fail: inputKeyword: {0}, mac keyword config error!", inputKeyword);
                        return 0;
                    }
                }
                // "did" is a substring of "did_key", so in practice this tests for did_key. A list
                // with did alone leaves did empty.
                if (inputKeyword.IndexOf("did") >= 0 && inputKeyword.IndexOf("did_key") >= 0)
                {
                    if (string.IsNullOrEmpty(channel))
                    {
                        errorMsg = string.Format("System method <SQL_GetStandardInfo> fail: channel is null");
                        return 0;
                    }
                    // Certificates are drawn only when all three certificate columns are
                    // requested. Otherwise only did and did_key come from the pool.
                    if (inputKeyword.IndexOf("dac_cert") >= 0 && inputKeyword.IndexOf("dac_key") >= 0 && inputKeyword.IndexOf("pai_cert") >= 0)
                    {
                        result = AllocateDidKeyCert(channel, out did, out didKey,out dacCert,out dacKey,out paiCert, out errorMsg);
                    }
                    else
                    {
                        result = AllocateDidKey(channel, out did, out didKey, out errorMsg);
                    }
                    if (1 != result)
                    {
                        return result;
                    }
                }
                // Builds three strings in list order: values with ';', column names with ',', and
                // quoted values with ','. For "did;bt_mac" with did D1 and address B1, they are
                // "D1;B1", "did,bt_mac" and "'D1','B1'". Columns without a case, such as psn, add
                // nothing.
                for (int i = 0; i < inputArray.Length; i++)
                {
                    switch (inputArray[i])
                    {
                        case "did":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", did) : string.Format("{0};", did);
                            insert_info += (i == inputArray.Length - 1) ? "did" : "did,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", did) : string.Format("'{0}',", did);
                            break;
                        case "did_key":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", didKey) : string.Format("{0};", didKey);
                            insert_info += (i == inputArray.Length - 1) ? "did_key" : "did_key,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", didKey) : string.Format("'{0}',", didKey);
                            break;
                        case "dac_cert":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", dacCert) : string.Format("{0};", dacCert);
                            insert_info += (i == inputArray.Length - 1) ? "dac_cert" : "dac_cert,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", dacCert) : string.Format("'{0}',", dacCert);
                            break;
                        case "dac_key":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", dacKey) : string.Format("{0};", dacKey);
                            insert_info += (i == inputArray.Length - 1) ? "dac_key" : "dac_key,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", dacKey) : string.Format("'{0}',", dacKey);
                            break;
                        case "pai_cert":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", paiCert) : string.Format("{0};", paiCert);
                            insert_info += (i == inputArray.Length - 1) ? "pai_cert" : "pai_cert,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", paiCert) : string.Format("'{0}',", paiCert);
                            break;
                        case "bt_mac":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", bt_mac) : string.Format("{0};", bt_mac);
                            insert_info += (i == inputArray.Length - 1) ? "bt_mac" : "bt_mac,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", bt_mac) : string.Format("'{0}',", bt_mac);
                            break;
                        case "wifi_mac":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", wifi_mac) : string.Format("{0};", wifi_mac);
                            insert_info += (i == inputArray.Length - 1) ? "wifi_mac" : "wifi_mac,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", wifi_mac) : string.Format("'{0}',", wifi_mac);
                            break;
                        case "wifi_5g_mac":
                            keywordValue += (i == inputArray.Length - 1) ? string.Format("{0}", wifi_5g_mac) : string.Format("{0};", wifi_5g_mac);
                            insert_info += (i == inputArray.Length - 1) ? "wifi_5g_mac" : "wifi_5g_mac,";
                            enter_field += (i == inputArray.Length - 1) ? string.Format("'{0}'", wifi_5g_mac) : string.Format("'{0}',", wifi_5g_mac);
                            break;
                        default:
                            break;
                    }
                }
                // sn and channel were escaped by SQL_AllocateProductInfo. The column list holds
                // only names produced by KeywordToField.
                Msg = string.Format("INSERT INTO data_bind_detail (sn,channel,{0},update_time) VALUES ('{1}','{2}',{3},'{4}');", insert_info,sn, channel, enter_field,DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                if (inputKeyword.IndexOf("did") >= 0 && inputKeyword.IndexOf("did_key") >= 0)
                {
                    // The pool row was already claimed when the did was picked; this marks it
                    // again. SQL_AllocateProductInfo still repairs a bound did left at status 0.
                    Msg = string.Format("UPDATE did_key_allocate_pool SET status = 1, update_time = '{0}' WHERE did = '{1}';", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), did);
                    result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                    if (1 != result)
                    {
                        return result;
                    }
                }
                // Counts the rows for this sn after the insert.
                Msg = string.Format("SELECT COUNT(*) FROM data_bind_detail WHERE sn = '{0}';", sn);
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                // A count other than 1 only fills errorMsg; execution continues and the method
                // still returns 1.
                if(1 != Int32.Parse(ds.Tables[0].Rows[0][0].ToString()))
                {
                    errorMsg = string.Format("System method <BindProductInfo> fail: {0}, count={1}", Msg, ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <BindProductInfo> error: {0}", ex.Message);
                return -1;
            }          
            return 1;
        }

        /// <summary>
        /// SQL初始化
        /// </summary>
        public int SQL_Init(string factory,string ip, out string errorMsg)
        {
            // Rejects an empty ip with 0 and otherwise hands factory and ip to MysqlConnect. Its
            // result is returned as is, or -1 if it throws.
            int result = -1;
            errorMsg = "";
            try
            {
                if (string.IsNullOrEmpty(ip))
                {
                    errorMsg = string.Format("System method <SQL_Init> error: ip is null");
                    return 0;
                }
                result = mysqlClass.MysqlConnect(factory,ip, out errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_Init> error: {0}", ex.Message);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// SQL释放连接
        /// </summary>
        public int SQL_Release(out string errorMsg)
        {
            // Passes the dispose result straight through. An exception becomes -1.
            int result = -1;
            errorMsg = "";
            try
            {
                result = mysqlClass.MysqlDispose(out errorMsg);
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_Release> error: {0}", ex.Message);
                result = -1;
            }
            return result;
        }


        /// <summary>
        /// MES账号信息分配
        /// </summary>
        public int SQL_AllocateProductInfo(string channel, string sn, string inputKeyword, out string outputInfo, out string errorMsg)
        {
            // Entry point for allocation. It validates and escapes the inputs, maps the keywords,
            // resets pool rows that are bound but still marked unused, and then returns the sn's
            // existing values or binds new ones. outputInfo holds the values ';'-joined in keyword
            // order.
            errorMsg = "";
            outputInfo = "";
            try
            {
                int result = -1;
                string strMsg = "";
                string keywordValue = "";
                DataSet ds = new DataSet();

                /*入参确认*/
                if (string.IsNullOrEmpty(channel))
                {
                    errorMsg = string.Format("System method <SQL_AllocateProductInfo> error: channel is null");
                    return 0;
                }
                if (string.IsNullOrEmpty(sn))
                {
                    errorMsg = string.Format("System method <SQL_AllocateProductInfo> error: sn is null");
                    return 0;
                }
                if (string.IsNullOrEmpty(inputKeyword))
                {
                    errorMsg = string.Format("System method <SQL_AllocateProductInfo> error: inputKeyword is null");
                    return 0;
                }
                // Only channel and sn are escaped. The keyword text reaches SQL only as the fixed
                // column names KeywordToField emits.
                channel = MySqlHelper.EscapeString(channel);
                sn = MySqlHelper.EscapeString(sn);
                // From here keywordValue is the column list (for example "did;bt_mac"), not
                // values.
                result = KeywordToField(inputKeyword, out keywordValue, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                //查询数据库-确认Did是否被使用(用于解决最后上传不成功sn未使用，进而导致上次使用的did再次被分配的情况)
                strMsg = @"SELECT DKAP.status,DKAP.did FROM `did_key_allocate_pool` AS DKAP LEFT JOIN `data_bind_detail` AS DBD ON DKAP.did = DBD.did WHERE DKAP.status = 0 AND DKAP.did = DBD.did";
                // Looks across the whole pool, not just this channel or sn, for did rows that have
                // a bind row but are still at status 0.
                result = mysqlClass.MysqlDataGet(strMsg, out ds, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                
                // Repair happens only when exactly one such row exists and its did is longer than
                // 10 characters. With two or more rows, nothing is reset.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    // 使用表(主表)status字段为0和do字段无异常说明因上次未上传成功需要覆写do分配记录表(MS表)的状态字段至已使用:1
                    if (ds.Tables[0].Rows[0][0].ToString() == "0" && ds.Tables[0].Rows[0][1].ToString().Length > 10)
                    {
                        strMsg = string.Format(@"UPDATE `did_key_allocate_pool` SET STATUS = 1 WHERE did = '{0}';", ds.Tables[0].Rows[0][1].ToString());
                        result = mysqlClass.MysqlDataSet(strMsg, out errorMsg);
                        if (1 != result)
                        {
                            return result;
                        }
                    }
                }

                //查询数据库
                // The sn check and the bind hold one lock, so two threads with the same sn bind it
                // once. The lock covers only this process. Two processes can both see no row for the
                // same sn; more than one row is then reported as "allocated" on later calls.
                lock (sqlLock)
                {
                    // The ';' list becomes a comma column list, so "did;bt_mac" selects
                    // "did,bt_mac".
                    strMsg = string.Format("SELECT {0} FROM data_bind_detail WHERE sn = '{1}';", keywordValue.Replace(";",","), sn);
                    result = mysqlClass.MysqlDataGet(strMsg, out ds, out errorMsg);
                    if (1 != result)
                    {
                        return result;
                    }
                    // No row for the sn means it was never bound, so allocation runs inside the
                    // lock.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        result = BindProductInfo(channel, sn, keywordValue, out outputInfo, out errorMsg);
                        if (1 != result)
                        {
                            return result;
                        }
                    }
                    else if (ds.Tables[0].Rows.Count == 1)
                    {
                        // An existing binding is returned as stored, joined by ';' in column
                        // order. A NULL column gives an empty string, so "D1;" means bt_mac is
                        // empty.
                        for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                        {
                            if (i == ds.Tables[0].Columns.Count - 1)
                            {
                                outputInfo += string.Format("{0}", ds.Tables[0].Rows[0][i].ToString());
                            }
                            else
                            {
                                outputInfo += string.Format("{0};", ds.Tables[0].Rows[0][i].ToString());
                            }
                        }
                    }
                    else
                    {
                        // Two or more rows for one sn are reported as 0, and nothing is returned.
                        errorMsg = string.Format("System method <SQL_AllocateProductInfo> fail: sn: {0} allocated", sn);
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_AllocateProductInfo> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 不良品解绑定
        /// </summary>
        public int SQL_AllocatePass(string sn, out string errorMsg)
        {
            // Marks every bind row for the sn with status 2. Only data_bind_detail changes; the
            // did pool and MAC tables are left as they are, so nothing goes back into a pool.
            errorMsg = "";
            try
            {
                int result = -1;
                string Msg = "";
                /*入参确认*/
                if (string.IsNullOrEmpty(sn))
                {
                    errorMsg = string.Format("System method <SQL_AllocatePass> error: sn is null");
                    return 0;
                }
                // The sn is escaped inline. A statement that succeeds returns 1 whether or not a
                // row matched.
                Msg = string.Format("UPDATE data_bind_detail SET status = 2, update_time = '{0}' WHERE sn = '{1}';", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), MySqlHelper.EscapeString(sn));
                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_AllocatePass> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 库存预警值计算
        /// </summary>
        public int SQL_CheckWarnNum(string dataType,string channel,out int residualNum,out int warnNum, out string errorMsg)
        {
            // Reports how many codes are left and the warning level, for dataType "MAC" (all open
            // MAC pools) or "CHANNEL" (the open import batches of one channel). Any other dataType
            // returns 0.
            errorMsg = "";
            residualNum = 0;
            warnNum = 0;
            try
            {
                int result = -1;
                string Msg = "";
                DataSet ds = new DataSet();

                // The dataType comparison is exact and case-sensitive.
                if (dataType == "MAC")
                {
                    Msg = string.Format("SELECT number,use_num FROM mac_allocate_pool WHERE del_flag = 0 AND status != 2");
                }
                else if (dataType == "CHANNEL")
                {
                    // A null channel is queried as an empty string rather than throwing.
                    Msg = string.Format("SELECT number,use_num FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2", MySqlHelper.EscapeString(channel ?? ""));
                }
                else
                {
                    errorMsg = string.Format("System method <SQL_CheckWarnNum> fail: dataType: {0} intput error!", dataType);
                    return 0;
                }
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                // No open rows is treated as a failure (0) rather than as a remainder of zero.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    errorMsg = string.Format("System method <SQL_CheckWarnNum> fail:  mac_allocate_pool use finished!");
                    return 0;
                }
                //计算可分配做码剩余次数
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Adds number - use_num over all open rows. Rows (100, 40) and (50, 0) give
                    // 110.
                    residualNum += (Int32.Parse(ds.Tables[0].Rows[i][0].ToString()) - Int32.Parse(ds.Tables[0].Rows[i][1].ToString()));
                }
                if (dataType == "MAC")
                {
                    // For MAC, the warning level comes from the newest open pool with a non-zero
                    // warn_num. The CHANNEL query has no such filter and may return 0.
                    Msg = string.Format("SELECT warn_num FROM mac_allocate_pool WHERE del_flag = 0 AND status != 2 AND warn_num != 0 ORDER BY allocate_id DESC LIMIT 1");
                }
                else if (dataType == "CHANNEL")
                {
                    Msg = string.Format("SELECT warn_num FROM channel_import_detail WHERE channel = '{0}' AND del_flag = 0 AND status != 2 ORDER BY import_id DESC LIMIT 1", MySqlHelper.EscapeString(channel ?? ""));
                }
                result = mysqlClass.MysqlDataGet(Msg, out ds, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                if (ds.Tables[0].Rows.Count == 0)
                {
                    errorMsg = string.Format("System method <SQL_CheckWarnNum> fail:  warn_num is null!");
                    return 0;
                }
                // A NULL warn_num throws in Int32.Parse and returns -1.
                warnNum = Int32.Parse(ds.Tables[0].Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_CheckWarnNum> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 产品录入绑定更新
        /// </summary>
        public int SQL_UploadProductInfo(string sn, string inputKeyword, string inputInfo, out string errorMsg)
        {
            // Overwrites stored values for an sn. Keywords map to columns as in allocation, and
            // inputInfo's ';' parts are paired with them by position, so "PSN;MI_MAC" with "P1;M1"
            // sets psn='P1',reserve_1='M1'.
            errorMsg = "";
            try
            {
                int result = -1;
                string Msg = "";
                string info = "";
                string field = "";
                /*入参确认*/
               
                if (string.IsNullOrEmpty(sn))
                {
                    errorMsg = string.Format("System method <SQL_UploadProductInfo> error: sn is null");
                    return 0;
                }
                if (string.IsNullOrEmpty(inputKeyword))
                {
                    errorMsg = string.Format("System method <SQL_UploadProductInfo> error: inputKeyword is null");
                    return 0;
                }
                result = KeywordToField(inputKeyword, out field, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
                // Pairing is by index after unknown keywords are dropped. A dropped keyword
                // therefore shifts the values, and fewer values than columns throws and returns
                // -1.
                string[] fieldArray = field.Split(';');
                string[] infoArray = inputInfo.Split(';');
                for (int i = 0; i < fieldArray.Length; i++)
                {
                    if (i == fieldArray.Length - 1)
                    {
                        info += string.Format("{0}='{1}'", fieldArray[i], MySqlHelper.EscapeString(infoArray[i]));
                    }
                    else
                    {
                        info += string.Format("{0}='{1}',", fieldArray[i], MySqlHelper.EscapeString(infoArray[i]));
                    }
                }
                //查询数据库
                Msg = string.Format("UPDATE data_bind_detail SET {0}, update_time = '{1}' WHERE sn = '{2}';",info, DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), MySqlHelper.EscapeString(sn));
                // Applies to every row with this sn. A statement that succeeds returns 1 even when
                // no row matched.
                result = mysqlClass.MysqlDataSet(Msg, out errorMsg);
                if (1 != result)
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                errorMsg = string.Format("System method <SQL_UploadProductInfo> error: {0}", ex.Message);
                return -1;
            }
            return 1;
        }
    }
}
