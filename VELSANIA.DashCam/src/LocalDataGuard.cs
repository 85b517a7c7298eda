/*
 * Keeps a tamper-evident, append-only ledger file of sealed and uploaded test records, mirrored by
 * a signed copy of the counters in the local-machine registry. Each line carries a SHA-256 hash
 * over the previous line's hash plus its own fields, and an HMAC of that hash, so
 * ReadLedgerInternal can replay the file and reject edited, reordered or removed lines.
 * RecordSealed and RecordUploaded append events; VerifyBeforeWork compares the replayed counts
 * with the registry maxima and with the database's pending records, and Unlock rebuilds the counts
 * once a code is accepted. File access and the cached state go through _sync.
 */
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 测试记录本地校验台账（防篡改 / 防记录遗失）。
    /// 台账（只追加、逐行验）是「上载计数」的唯一来源：封存 − 已上传 = 本地确实拿着的未传记录数。
    /// </summary>
    public class LocalDataGuard : ITestResultLedger
    {
        // —— 内置密钥（文件与注册表共一套）——
        private const string GuardSecret = "<GUARD_SECRET>";
        // 管理员密码，可直接解锁。
        private const string AdminPassword = "<ADMIN_PASSWORD>";
        private const string LedgerFileName = "testledger.dat";
        // 台账超过此大小时在「零差额」下冷点归档。
        private const long RotateAfterBytes = 5L * 1024 * 1024;
        private const string RegistrySubKey = @"Software\VELSANIA\GJGQ";

        /// <summary>
        /// Seed for the hash chain: the first line's hash covers this text instead of a previous
        /// hash, and rotation roots the rebuilt file at it as well.
        /// </summary>
        private const string GenesisChain = "GENESIS";

        private readonly string _ledgerPath;

        /// <summary>
        /// Replayed snapshot that AppendLine mutates in place; null makes the next GetLedgerState
        /// do a full replay from disk. Use it only under _sync.
        /// </summary>
        private LedgerState? _cachedState;
        private readonly object _sync = new object();

        public LocalDataGuard()
        {
            _ledgerPath = BuildLedgerPath();
            // The hardware lookup runs once, on first use of MachineCode, and concurrent callers
            // share that single result.
            _machineCode = new Lazy<string>(BuildMachineCode, LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>给解锁码校验用的机器码。</summary>
        public string MachineCode => _machineCode.Value;

        private readonly Lazy<string> _machineCode;

        /// <inheritdoc />
        public void RecordSealed(string clientKey, bool isPass, DateTime time, string detailHash)
        {
            try
            {
                lock (_sync)
                {
                    // The cached state is used when present; with no cache, a replay runs, and a
                    // broken ledger throws into the catch below, so the seal is only logged.
                    var state = GetLedgerState(false);
                    var newSealed = state.Sealed + 1;
                    // The file is written before the registry; if the process stops between the
                    // two, VerifyBeforeWork finds the registry behind the ledger and rewrites it.
                    AppendLine("S", newSealed, state.Uploaded, Sanitize(clientKey), time, detailHash);
                    WriteRegistry(newSealed, state.Uploaded);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so recording never interrupts the caller.
                Log.Error("写入本地测试台账(封存)失败: " + ex.Message);
            }
        }

        /// <inheritdoc />
        public void RecordUploaded(string clientKey)
        {
            try
            {
                lock (_sync)
                {
                    var state = GetLedgerState(false);
                    var newUploaded = state.Uploaded + 1;
                    // Example: at sealed 3 and uploaded 1 this appends a line reading 3 and 2; the
                    // U event also drops clientKey from the pending details.
                    AppendLine("U", state.Sealed, newUploaded, Sanitize(clientKey), DateTime.Now, "");
                    WriteRegistry(state.Sealed, newUploaded);
                }
            }
            catch (Exception ex)
            {
                Log.Error("写入本地测试台账(上传)失败: " + ex.Message);
            }
        }

        /// <inheritdoc />
        public bool VerifyBeforeWork(int pendingCountInDb, IReadOnlyList<PendingTestRecord>? dbPending, out string reason)
        {
            reason = "";
            try
            {
                bool fileExists = File.Exists(_ledgerPath);
                // registryOk is also false when reading the key throws, so an unreadable registry
                // with no file counts as a first run.
                bool registryOk = TryReadRegistry(out var regSealed, out var regUploaded, out var regError);

                // 情形 1：首次运行——没有任何基准则自动建立基准并放行。
                if (!fileExists && !registryOk)
                {
                    return InitializeBaseline(pendingCountInDb, out reason);
                }

                // 情形 2：台账文件被删。
                if (registryOk && !fileExists)
                {
                    reason = "本地校验台账文件被删除";
                    return false;
                }

                // 情形 3：逐行验台账（回放出计数 + 细节指纹表）。
                LedgerState ledger;
                try
                {
                    lock (_sync)
                    {
                        // Rotation runs first, so the forced replay below reads the rebuilt
                        // one-line file whenever rotation took place.
                        TryRotateLedgerUnderLock();
                        // A forced replay re-reads the disk, so edits made after the cache was
                        // built are caught here instead of being hidden by the cache.
                        ledger = GetLedgerState(true);
                    }
                }
                catch (Exception ex)
                {
                    reason = "本地校验台账被修改或损坏：" + ex.Message;
                    return false;
                }

                // 注册表次副本只增不减 → 台账回退/行删即拦截；
                // 计数以台账实际回放为准。
                if (registryOk)
                {
                    // A mismatch means the stored counts no longer match their HMAC, so the copy
                    // can't be relied on and work is blocked.
                    if (!string.IsNullOrEmpty(regError))
                    {
                        reason = "本地校验注册表异常：" + regError;
                        return false;
                    }
                    // Example: registry 10/7 and ledger replay 9/7 means a sealed line vanished,
                    // so work is blocked.
                    if (ledger.Sealed < regSealed || ledger.Uploaded < regUploaded)
                    {
                        reason = $"检测到本地台账被回退：次副本记录的历史最大值为 封存 {regSealed}／已上传 {regUploaded}，" +
                                 $"当前台账只有 封存 {ledger.Sealed}／已上传 {ledger.Uploaded}";
                        return false;
                    }
                    // Example: ledger 10/7 and registry 9/7 is the interrupted-write case; the
                    // registry is raised to 10/7.
                    if (ledger.Sealed != regSealed || ledger.Uploaded != regUploaded)
                    {
                        // 常见于「台账已写、注册表写入未完成」的中断，自愈补写。
                        Log.Warning($"本地校验：次副本(封存 {regSealed}／已上传 {regUploaded})" +
                                    $"落后于台账(封存 {ledger.Sealed}／已上传 {ledger.Uploaded})，已按台账补写");
                        WriteRegistry(ledger.Sealed, ledger.Uploaded);
                    }
                }

                // 计数：台账未传应 ≥ 数据库待上传条数；更少 → 记录被删。
                var missingCount = ledger.Sealed - ledger.Uploaded;
                if (missingCount < 0)
                {
                    reason = "本地校验计数异常";
                    return false;
                }
                if (pendingCountInDb < missingCount)
                {
                    reason = $"检测到本地测试记录被删除：台账应有 {missingCount} 条待上传，实际只剩 {pendingCountInDb} 条";
                    return false;
                }

                // 细节指纹：台账里的待上传记录须在数据库中逐条存在且内容一致。
                if (!VerifyPendingDetails(ledger, dbPending, out reason))
                {
                    return false;
                }

                // A registry copy that didn't exist or couldn't be read is recreated from the
                // verified ledger.
                if (!registryOk)
                {
                    WriteRegistry(ledger.Sealed, ledger.Uploaded);
                }
                return true;
            }
            catch (Exception ex)
            {
                // 兜底：校验器自身出问题时放行，避免令业务无法进行。
                Log.Error("本地数据完整性校验异常(已放行): " + ex);
                // Any failure of the checker itself lets work continue rather than blocking it.
                return true;
            }
        }

        /// <summary>按台账记录的细节指纹逐条核对数据库中的待上传记录（缺失 / 内容被改）。</summary>
        private static bool VerifyPendingDetails(LedgerState state, IReadOnlyList<PendingTestRecord>? dbPending, out string reason)
        {
            reason = "";
            if (state.PendingDetails.Count == 0)
            {
                return true;
            }

            var dbDetails = new Dictionary<string, string>(StringComparer.Ordinal);
            if (dbPending != null)
            {
                foreach (var record in dbPending)
                {
                    // Null keys and hashes become empty strings, and for duplicate keys the last
                    // record wins.
                    dbDetails[record.ClientKey ?? ""] = record.DetailHash ?? "";
                }
            }

            var missing = new List<string>();
            var tampered = new List<string>();
            foreach (var pair in state.PendingDetails)
            {
                if (!dbDetails.TryGetValue(pair.Key, out var dbHash))
                {
                    missing.Add(pair.Key);
                }
                else if (!string.Equals(dbHash, pair.Value, StringComparison.OrdinalIgnoreCase))
                {
                    tampered.Add(pair.Key);
                }
            }

            if (missing.Count == 0 && tampered.Count == 0)
            {
                return true;
            }

            var parts = new List<string>();
            if (missing.Count > 0)
            {
                parts.Add($"其中 {missing.Count} 条记录在数据库中被删除（台账应存在）：{string.Join("、", TakeSamples(missing))}");
            }
            if (tampered.Count > 0)
            {
                parts.Add($"其中 {tampered.Count} 条记录的测试内容被篡改（与封存时不一致）：{string.Join("、", TakeSamples(tampered))}");
            }
            reason = "检测到本地测试记录异常：" + string.Join("；", parts);
            return false;
        }

        /// <summary>取前 5 条示例（过长的 clientKey 只留末 32 位），多于 5 条时以省略号结尾。</summary>
        private static IEnumerable<string> TakeSamples(List<string> items)
        {
            // Example: seven keys give the first five, each cut to its last 32 characters if
            // longer, followed by "…".
            var samples = items.Take(5).Select(key => key.Length > 32 ? key.Substring(key.Length - 32) : key);
            if (items.Count <= 5)
            {
                return samples;
            }
            return samples.Append("…");
        }

        /// <summary>首次启动：把当下数据库残留的待上传条数记成「基准」。</summary>
        private bool InitializeBaseline(int pendingCountInDb, out string reason)
        {
            reason = "";
            try
            {
                lock (_sync)
                {
                    var baseline = Math.Max(0, pendingCountInDb);
                    AppendLine("I", baseline, 0, "", DateTime.Now, "");
                    WriteRegistry(baseline, 0);
                }
                Log.Information($"已建立本地测试台账基准，当前待上传:{pendingCountInDb}");
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("初始化本地测试台账失败(已放行): " + ex);
                return true;
            }
        }

        /// <summary>解锁：记一条「异常已解锁」事件并重建计数（不留缺口，避免后续上传被误拦）。</summary>
        public bool Unlock(string code, int pendingCountInDb, out string message)
        {
            message = "";
            code = (code ?? "").Trim();
            // The unlock code depends on the current local date and is matched case-insensitively,
            // so a code is valid only on the day it was computed for; the admin password must
            // match exactly.
            if (!string.Equals(code, BuildUnlockCode(MachineCode, DateTime.Now.ToString("yyyyMMdd")), StringComparison.OrdinalIgnoreCase)
                && !string.Equals(code, AdminPassword, StringComparison.Ordinal))
            {
                message = "解锁码不正确";
                return false;
            }
            try
            {
                lock (_sync)
                {
                    int newSealed;
                    try
                    {
                        // Example: ledger sealed 10 and 4 pending in the database give sealed 10
                        // and uploaded 6; with 12 pending, sealed becomes 12 and uploaded 0.
                        newSealed = Math.Max(GetLedgerState(false).Sealed, pendingCountInDb);
                    }
                    catch (Exception)
                    {
                        // 解锁是最后的逃生口：哪怕台账本身已损坏（回放校验抛错）也要能重建，
                        // 否则用户会被困在弹窗里永远解不开。
                        if (File.Exists(_ledgerPath))
                        {
                            // With the file gone and the cache cleared, AppendLine replays an
                            // empty state, so the X line becomes sequence 1 chained from GENESIS.
                            File.Delete(_ledgerPath);
                        }
                        _cachedState = null;
                        newSealed = pendingCountInDb;
                    }
                    var newUploaded = newSealed - pendingCountInDb;   // 台账未传数 = 当前待上传条数
                    AppendLine("X", newSealed, newUploaded, "UNLOCK", DateTime.Now, "");
                    // Decrease is allowed because the rebuilt uploaded count can fall below the
                    // registry maximum, which would otherwise be read as a rollback on the next
                    // check.
                    WriteRegistry(newSealed, newUploaded, true);
                }
                message = "已解除限制，请通知管理员核查本次异常。";
                Log.Warning($"本地测试记录异常已被解锁，当前待上传条数:{pendingCountInDb}");
                return true;
            }
            catch (Exception ex)
            {
                message = "解锁写入失败：" + ex.Message;
                Log.Error("解锁重建本地台账失败: " + ex);
                return false;
            }
        }

        /// <summary>解锁码算法：HMAC-SHA256(machineCode|yyyyMMdd，GuardSecret) 前 8 位大写。</summary>
        public static string BuildUnlockCode(string machineCode, string dateYyyyMMdd)
        {
            var payload = machineCode + "|" + dateYyyyMMdd;
            // The HMAC gives 32 bytes, or 64 hex characters, of which the first 8 are kept.
            return ToHex(HmacSha256(GuardSecret, payload)).Substring(0, 8).ToUpperInvariant();
        }

        /// <summary>校验管理员密码。</summary>
        public static bool CheckAdminPassword(string password)
        {
            return string.Equals((password ?? "").Trim(), AdminPassword, StringComparison.Ordinal);
        }

        // ====================================================================
        // 台账文件
        // ====================================================================

        private static string BuildLedgerPath()
        {
            // CommonApplicationData is shared by all users; LocalApplicationData is the fallback
            // when that path comes back empty.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            return Path.Combine(folder, "AutoTest", LedgerFileName);
        }

        /// <summary>机器码：硬件 UUID 经 SHA-256 取前 16 位，让不同机器的解锁码不同。</summary>
        private static string BuildMachineCode()
        {
            string uuid;
            try
            {
                // A failing or empty UUID lookup falls back to the machine name, so a code can
                // still be derived.
                uuid = ComputerUniqueHelper.GetWindowsUUID();
            }
            catch (Exception ex)
            {
                Log.Error("读取机器码失败: " + ex.Message);
                uuid = "";
            }
            if (string.IsNullOrWhiteSpace(uuid))
            {
                uuid = Environment.MachineName;
            }
            // Keeps 16 hex characters, which is the first 8 bytes of the digest.
            return ToHex(Sha256(Encoding.UTF8.GetBytes("VELSANIA|" + uuid))).Substring(0, 16).ToUpperInvariant();
        }

        /// <summary>保证字段不含管道符与换行（台账以 | 分隔、按行存储）。</summary>
        private static string Sanitize(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            // Example: "a|b\nc" becomes "a_b_c", keeping the field count and the
            // one-line-per-record layout intact.
            return value.Replace('|', '_').Replace('\r', '_').Replace('\n', '_');
        }

        /// <summary>返回最新的账本摘要；lock (_sync) 下调用。</summary>
        private LedgerState GetLedgerState(bool forceReload)
        {
            if (forceReload || _cachedState == null)
            {
                _cachedState = ReadLedgerInternal();
            }
            return _cachedState;
        }

        /// <summary>
        /// 向台账末尾追加一行并更新内存态（细节指纹留在内存里供细节表校验）。
        /// 行格式：序号|事件|封存计数|已传计数|clientKey|时间刻度|细节指纹|链哈希|签名。
        /// 链哈希 = SHA256(前一链哈希|不含链哈希与签名的整行) 十六进制小写；签名 = HMAC(链哈希)。
        /// </summary>
        private void AppendLine(string evt, int sealedCount, int uploadedCount, string clientKey, DateTime time, string detailHash)
        {
            var state = GetLedgerState(false);
            int seq = state.Seq + 1;
            long ticks = time.Ticks;
            var safeDetail = Sanitize(detailHash ?? "");
            // The previous chain hash is part of the hashed text but not of the stored line;
            // replay rebuilds it from its running chain value.
            var bare = $"{state.Chain}|{seq}|{evt}|{sealedCount}|{uploadedCount}|{clientKey}|{ticks}|{safeDetail}";
            var hash = ToHex(Sha256(Encoding.UTF8.GetBytes(bare)));
            var sig = ToHex(HmacSha256(GuardSecret, hash));

            // An empty detail hash still leaves its field in place, so written lines always have
            // nine fields.
            var line = $"{seq}|{evt}|{sealedCount}|{uploadedCount}|{clientKey}|{ticks}|{safeDetail}|{hash}|{sig}";

            var dir = Path.GetDirectoryName(_ledgerPath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.AppendAllText(_ledgerPath, line + Environment.NewLine, new UTF8Encoding(false));

            // The cache changes only after the append succeeds, so a failed write leaves the
            // counts as they were.
            state.Seq = seq;
            state.Sealed = sealedCount;
            state.Uploaded = uploadedCount;
            state.Chain = hash;
            UpdatePendingDetails(state, evt, clientKey, safeDetail);
        }

        /// <summary>按事件类型维护「待上传记录 clientKey → 细节指纹」映射（回放与写入共用，保证一致）。</summary>
        private static void UpdatePendingDetails(LedgerState state, string evt, string clientKey, string detailHash)
        {
            switch (evt)
            {
                case "S":
                    if (!string.IsNullOrEmpty(detailHash))
                    {
                        // Records sealed without a detail hash aren't tracked, so they get only
                        // the count check.
                        state.PendingDetails[clientKey] = detailHash;
                    }
                    break;
                case "U":
                    // Removing an unknown key does nothing, so an upload with no matching seal
                    // leaves the map unchanged.
                    state.PendingDetails.Remove(clientKey);
                    break;
                case "I":
                case "X":
                    state.PendingDetails.Clear();   // 基准 / 解锁：不留缺口
                    break;
            }
        }

        /// <summary>
        /// 回放整份台账：逐行验「链哈希 + 签名 + 序号」，并求当前计数与细节指纹表。
        /// 任何一行对不上 → 抛异常（防篡改：改任一行、删中间行都会对不上/序号不连续）。
        /// </summary>
        private LedgerState ReadLedgerInternal()
        {
            var state = new LedgerState();
            if (!File.Exists(_ledgerPath))
            {
                return state;
            }

            var lines = File.ReadAllLines(_ledgerPath);
            // Each verified line's hash becomes the prefix for the next line's expected hash.
            var chain = GenesisChain;
            var seq = 0;
            var sealed0 = 0;
            var uploaded = 0;

            foreach (var rawLine in lines)
            {
                var line = rawLine?.Trim();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                // 8 段为不含细节指纹的行，9 段含细节指纹。
                var parts = line.Split('|');
                string detail, sig, hashField, bareLine;
                if (parts.Length == 8)
                {
                    detail = "";
                    hashField = parts[6];
                    sig = parts[7];
                    bareLine = $"{chain}|{parts[0]}|{parts[1]}|{parts[2]}|{parts[3]}|{parts[4]}|{parts[5]}";
                }
                else if (parts.Length == 9)
                {
                    detail = parts[6];
                    hashField = parts[7];
                    sig = parts[8];
                    bareLine = $"{chain}|{parts[0]}|{parts[1]}|{parts[2]}|{parts[3]}|{parts[4]}|{parts[5]}|{parts[6]}";
                }
                else
                {
                    throw new InvalidDataException("台账行格式不正确");
                }
                // Example: after rotation the file starts at, say, 501, which is accepted; the
                // next line must then be 502.
                var first = seq == 0;   // 首行序号不要求接续（归档重建后的根行）
                if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var lineSeq)
                    || (!first && lineSeq != seq + 1))
                {
                    throw new InvalidDataException("台账序号不连续");
                }
                var evt = parts[1];
                if (!int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var newSealed)
                    || !int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out var newUploaded))
                {
                    throw new InvalidDataException("台账计数不正确");
                }
                var clientKey = parts[4];
                // Ticks are only checked for format; their value takes no part in the counts.
                if (!long.TryParse(parts[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                {
                    throw new InvalidDataException("台账时间不正确");
                }

                // 链校验：hash == SHA256(前一哈希 + 整行);签名 == HMAC(本行哈希)
                var expectHash = ToHex(Sha256(Encoding.UTF8.GetBytes(bareLine)));
                if (!string.Equals(hashField, expectHash, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("台账链校验失败");
                }
                // Recomputing the hash alone needs no secret, so the HMAC over it is what keeps a
                // rewritten line from passing.
                var expectSig = ToHex(HmacSha256(GuardSecret, hashField));
                if (!string.Equals(sig, expectSig, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("台账签名校验失败");
                }

                seq = lineSeq;
                sealed0 = newSealed;
                uploaded = newUploaded;
                chain = hashField;
                // Replay and AppendLine share this update, so the rebuilt map matches the
                // in-memory one.
                UpdatePendingDetails(state, evt, clientKey, detail);
            }

            state.Seq = seq;
            state.Sealed = sealed0;
            state.Uploaded = uploaded;
            state.Chain = chain;
            return state;
        }

        /// <summary>台账超过阈值且「零差额」时冷点归档：
        /// 把热文件原样归档，再把热文件重建为以 GENESIS 为根、继承当前计数的单行根行。
        /// </summary>
        private void TryRotateLedgerUnderLock()
        {
            try
            {
                if (!File.Exists(_ledgerPath))
                {
                    return;
                }
                var info = new FileInfo(_ledgerPath);
                if (info.Length <= RotateAfterBytes)
                {
                    return;
                }
                var state = GetLedgerState(false);
                // Rotation waits for zero pending records, since the rebuilt file keeps no detail
                // hashes.
                if (state.Sealed != state.Uploaded || state.PendingDetails.Count > 0)
                {
                    return;   // 有待传记录 → 等传完再归档
                }
                var folder = Path.GetDirectoryName(_ledgerPath) ?? "";
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // Archive names follow testledger-yyyyMMdd.dat, then -2, -3 and so on for further
                // rotations the same day.
                var baseName = LedgerFileName.Replace(".dat", "") + "-" + DateTime.Now.ToString("yyyyMMdd");
                var archivePath = Path.Combine(folder, baseName + ".dat");
                for (var n = 2; File.Exists(archivePath); n++)
                {
                    archivePath = Path.Combine(folder, baseName + "-" + n + ".dat");
                }

                // 1) 先把当前热文件原样归档
                File.Copy(_ledgerPath, archivePath, false);

                // 2) 热文件重建为根行：封存/已上传继承自台账回放
                var seq = state.Seq + 1;
                var ticks = DateTime.Now.Ticks;
                // The root line stores the old chain hash in the clientKey slot and an empty
                // detail field, linking it to the archive; R isn't handled by
                // UpdatePendingDetails, so replay carries only the counts.
                var bare = $"{GenesisChain}|{seq}|R|{state.Sealed}|{state.Uploaded}|{state.Chain}|{ticks}|";
                var hash = ToHex(Sha256(Encoding.UTF8.GetBytes(bare)));
                var sig = ToHex(HmacSha256(GuardSecret, hash));
                var line = $"{seq}|R|{state.Sealed}|{state.Uploaded}|{state.Chain}|{ticks}||{hash}|{sig}";
                File.WriteAllText(_ledgerPath, line + Environment.NewLine, new UTF8Encoding(false));

                // The cache is set directly; VerifyBeforeWork's forced replay then reads this same
                // line back from disk.
                _cachedState = new LedgerState
                {
                    Seq = seq,
                    Sealed = state.Sealed,
                    Uploaded = state.Uploaded,
                    Chain = hash,
                };
                Log.Information($"台账已冷点归档（{archivePath}），热文件重建为 {seq} 号根，累计 封存 {state.Sealed}／已上传 {state.Uploaded}");
            }
            catch (Exception ex)
            {
                Log.Warning("台账冷点归档失败（继续使用原台账）: " + ex.Message);
            }
        }

        // ====================================================================
        // 第二本账（注册表，独立于台账文件）
        // ====================================================================

        private static string BuildRegistrySig(int sealedCount, int uploadedCount)
        {
            // One HMAC covers both counts, so changing either value without the key fails the
            // check in TryReadRegistry.
            return ToHex(HmacSha256(GuardSecret, $"{sealedCount}|{uploadedCount}"));
        }

        /// <summary>
        /// 把计数记到注册表次副本：默认只增不减；allowDecrease 为 true 时按给定值回写（解锁重建用）。
        /// </summary>
        private void WriteRegistry(int sealedCount, int uploadedCount, bool allowDecrease = false)
        {
            try
            {
                // Writing under LocalMachine usually needs elevated rights; a failure is logged,
                // leaving the file as the only copy.
                using var key = Registry.LocalMachine.CreateSubKey(RegistrySubKey, true);
                if (key == null)
                {
                    return;
                }
                // Example: stored 10/7 and a new 9/7 still write 10/7, so the registry keeps the
                // highest values ever seen.
                if (!allowDecrease && TryGetStoredCounts(key, out var oldSealed, out var oldUploaded))
                {
                    sealedCount = Math.Max(sealedCount, oldSealed);
                    uploadedCount = Math.Max(uploadedCount, oldUploaded);
                    // 历史最大值单调递增：避免旧计数写入时把回退掩盖掉
                }
                // Installed marks the copy as present; TryReadRegistry treats a missing value as
                // no registry copy at all.
                key.SetValue("Installed", 1, RegistryValueKind.DWord);
                key.SetValue("SealedCount", sealedCount, RegistryValueKind.DWord);
                key.SetValue("UploadedCount", uploadedCount, RegistryValueKind.DWord);
                key.SetValue("Sig", BuildRegistrySig(sealedCount, uploadedCount), RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                Log.Error("写入本地校验注册表失败: " + ex.Message);
            }
        }

        private static bool TryGetStoredCounts(RegistryKey key, out int sealedCount, out int uploadedCount)
        {
            sealedCount = 0;
            uploadedCount = 0;
            try
            {
                if (key.GetValue("Installed") == null)
                {
                    return false;
                }
                sealedCount = Convert.ToInt32(key.GetValue("SealedCount") ?? 0);
                uploadedCount = Convert.ToInt32(key.GetValue("UploadedCount") ?? 0);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("读取本地校验注册表计数失败: " + ex.Message);
                return false;
            }
        }

        /// <summary>读取次副本计数；不存在时返回 false，签名不匹配时经 error 报告。</summary>
        private bool TryReadRegistry(out int sealedCount, out int uploadedCount, out string error)
        {
            sealedCount = 0;
            uploadedCount = 0;
            error = "";
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(RegistrySubKey);
                if (key == null || key.GetValue("Installed") == null)
                {
                    return false;
                }
                sealedCount = Convert.ToInt32(key.GetValue("SealedCount") ?? 0);
                uploadedCount = Convert.ToInt32(key.GetValue("UploadedCount") ?? 0);
                var sig = key.GetValue("Sig")?.ToString() ?? "";
                // A mismatch still returns true with the counts, so the caller sees a copy that is
                // present but flagged.
                if (!string.Equals(sig, BuildRegistrySig(sealedCount, uploadedCount), StringComparison.OrdinalIgnoreCase))
                {
                    error = "注册表校验签名不匹配";
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("读取本地校验注册表失败: " + ex.Message);
                return false;
            }
        }

        // ====================================================================
        // 加密原语
        // ====================================================================

        private static byte[] Sha256(byte[] data)
        {
            using var sha = SHA256.Create();
            return sha.ComputeHash(data);
        }

        private static byte[] HmacSha256(string key, string data)
        {
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
            return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        private static string ToHex(byte[] data)
        {
            var sb = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                // Lowercase hex; every comparison against these strings elsewhere ignores case.
                sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Mutable replay summary: Chain holds the last line's hash, and PendingDetails maps
        /// clientKey to detail hash for records not yet uploaded.
        /// </summary>
        private class LedgerState
        {
            public int Seq;
            public int Sealed;
            public int Uploaded;
            public string Chain = GenesisChain;
            public readonly Dictionary<string, string> PendingDetails = new Dictionary<string, string>();
        }
    }
}
