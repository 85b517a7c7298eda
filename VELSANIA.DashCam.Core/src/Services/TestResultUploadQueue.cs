/*
 * Keeps product test results in a local SQLite table and uploads them in the background, one at a
 * time. Enqueue serialises the model into a PendingTestResult row with a timestamped client key
 * and, when a ledger is supplied, records it as sealed. Start launches a loop that snapshots all
 * rows, skips those still in backoff, and submits each through ITestResultService. A successful
 * upload is recorded in the ledger and its row deleted; a failed one gets a higher retry count and
 * a new attempt time. Every use of the private DbContext and of the status fields happens under
 * one lock.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace VELSANIA.DashCam.Core.Services
{
    /// <summary>
    /// 成品物料出站记录后台上传队列的实现。
    /// 本地待上传记录以 SQLite 为持久化载体（PendingTestResult 表），后台线程串行上传。
    /// </summary>
    public class TestResultUploadQueue : ITestResultUploadQueue
    {
        /// <summary>
        /// 队列使用独立的 DbContext 实例；所有访问都在 _sync 锁内进行。
        /// </summary>
        private readonly SqLiteDbContext _db;
        private readonly ITestResultService _testResultService;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Called on each pass that finds rows; a null provider or an empty token makes the pass
        /// upload nothing and sets LastError instead.
        /// </summary>
        private readonly Func<string> _tokenProvider;
        private readonly ITestResultLedger _ledger;
        /// <summary>
        /// Guards _db, _lastError and _lastSuccessTime; network calls run outside it because await
        /// is not allowed inside a lock.
        /// </summary>
        private readonly object _sync = new object();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        /// <summary>
        /// Stays 0 until Start runs, then becomes 1; Interlocked.Exchange turns a second Start into
        /// a no-op, even when it comes from another thread.
        /// </summary>
        private int _started;
        private string _lastError = "";
        private DateTime? _lastSuccessTime;

        /// <summary>
        /// Pause after a pass that saw any pending row, even if none was due yet; IdleIntervalMs
        /// applies when the table was empty.
        /// </summary>
        private const int BusyIntervalMs = 2000;
        private const int IdleIntervalMs = 5000;

        public TestResultUploadQueue(DbContextOptions<SqLiteDbContext> options,
            ITestResultService testResultService,
            IHttpClientFactory httpClientFactory,
            Func<string> tokenProvider,
            ITestResultLedger ledger = null)
        {
            // Built here from the options rather than injected, so no other service shares this
            // queue's context.
            _db = new SqLiteDbContext(options);
            _testResultService = testResultService;
            _httpClientFactory = httpClientFactory;
            _tokenProvider = tokenProvider;
            _ledger = ledger;
        }

        public DateTime? LastSuccessTime
        {
            get { lock (_sync) { return _lastSuccessTime; } }
        }

        public string LastError
        {
            get { lock (_sync) { return _lastError; } }
        }

        public void Start()
        {
            if (Interlocked.Exchange(ref _started, 1) == 1)
            {
                return;
            }

            // The loop runs on the thread pool and its task is discarded; the loop stops when
            // _cts.Token is cancelled.
            _ = Task.Run(() => LoopAsync(_cts.Token));
            Log.Information("测试结果后台上传队列已启动");
        }

        public bool Enqueue(ProductTestResultRequestModel model)
        {
            if (model == null)
            {
                return false;
            }

            try
            {
                var now = DateTime.Now;
                // The same timestamp goes into the key and CreatedOn, so the key's millisecond
                // suffix matches the row's creation time.
                var clientKey = BuildClientKey(model, now);

                var item = new PendingTestResult
                {
                    UserId = model.UserId,
                    ProductModel = model.ProductModel,
                    ProductId = model.ProductId,
                    ClientKey = clientKey,
                    Payload = JsonConvert.SerializeObject(model),
                    RetryCount = 0,
                    LastError = "",
                    CreatedOn = now
                };

                bool ok;
                lock (_sync)
                {
                    // 使用独立的 DbContext 写入，不受单例全局 DbContext 的线程安全限制影响。
                    _db.PendingTestResult.Attach(item);
                    _db.Entry(item).State = EntityState.Added;
                    try
                    {
                        ok = _db.SaveChanges() > 0;
                    }
                    finally
                    {
                        // 分离后续操作，避免后台线程误提交该记录。
                        _db.Entry(item).State = EntityState.Detached;
                    }
                }

                // The ledger is optional and is written only after the row is stored, so a failed
                // insert leaves no sealed entry without a pending row.
                if (ok)
                {
                    // 上传前先落一条账本流水，保证即使本地库被清理也能追溯本次出站。
                    _ledger?.RecordSealed(clientKey, model.IsPass, now, BuildDetailHash(model));
                }

                return ok;
            }
            catch (Exception ex)
            {
                Log.Error("测试结果加入本地待上传队列失败: " + ex);
                lock (_sync)
                {
                    _lastError = ex.Message;
                }
                return false;
            }
        }

        public int GetPendingCount()
        {
            try
            {
                lock (_sync)
                {
                    // Counts every row, including those still waiting out their backoff; on error
                    // it returns 0, which looks the same as an empty queue.
                    return _db.PendingTestResult.Count();
                }
            }
            catch (Exception ex)
            {
                Log.Error("读取待上传条数失败: " + ex.Message);
                return 0;
            }
        }

        public IReadOnlyList<PendingTestRecord> GetPendingDetails()
        {
            try
            {
                lock (_sync)
                {
                    // 只投影 ClientKey + Payload 两列。
                    var rows = _db.PendingTestResult
                        .AsNoTracking()
                        .Select(r => new { r.ClientKey, r.Payload })
                        .ToList();

                    var result = new List<PendingTestRecord>(rows.Count);
                    foreach (var row in rows)
                    {
                        // A row whose payload cannot be parsed gets an empty DetailHash instead of
                        // failing the whole list.
                        result.Add(new PendingTestRecord
                        {
                            ClientKey = row.ClientKey,
                            DetailHash = ComputeDetailHashFromPayload(row.Payload)
                        });
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                Log.Error("读取待上传明细摘要失败: " + ex.Message);
                return Array.Empty<PendingTestRecord>();
            }
        }

        /// <summary>
        /// 依据出站物料信息的关键字段计算 detailHash。取值顺序固定，后续若扩展字段需同步对账口径。
        /// </summary>
        private static string BuildDetailHash(ProductTestResultRequestModel model)
        {
            if (model == null)
            {
                return "";
            }

            // Fields are joined by pipes in a fixed order and null values become empty segments:
            // ProductModel M1, ProductId P7 and a null BarCode start the string as M1|P7||. IsPass
            // is written in its default string form.
            var canonical = $"{model.ProductModel}|{model.ProductId}|{model.BarCode}|{model.IsPass}|{model.Remark}|{model.Result}";
            // SHA-256 over the UTF-8 bytes gives 32 bytes, which ToHex turns into 64 lowercase hex
            // characters.
            return ToHex(Sha256(Encoding.UTF8.GetBytes(canonical)));
        }

        /// <summary>
        /// 从本地 Payload(JSON)重算 detailHash。Payload 是 BuildDetailHash 输入的 JSON 序列化，
        /// 反序列化后再计算可与入队时落账的 detailHash 保持一致，从而让本地重建账本能跨重启继续匹配。
        /// </summary>
        private static string ComputeDetailHashFromPayload(string payload)
        {
            try
            {
                var model = JsonConvert.DeserializeObject<ProductTestResultRequestModel>(payload);
                // A payload holding the JSON literal null yields a null model, which
                // BuildDetailHash also maps to an empty string.
                return BuildDetailHash(model);
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        private static string ToHex(byte[] data)
        {
            var sb = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 后台线程循环：持续上传到期的待传记录。单线程串行执行，避免并发过高重复发送。
        /// </summary>
        private async Task LoopAsync(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                bool hasPending = false;
                try
                {
                    List<PendingTestResult> items;
                    lock (_sync)
                    {
                        // The whole table is read as an untracked snapshot, so the later raw SQL
                        // updates do not clash with tracked entities and the uploads below run
                        // without holding the lock.
                        items = _db.PendingTestResult
                            .AsNoTracking()
                            .OrderBy(t => t.Id)
                            .ToList();
                    }

                    hasPending = items.Count > 0;

                    if (hasPending)
                    {
                        var token = _tokenProvider?.Invoke() ?? "";
                        if (string.IsNullOrEmpty(token))
                        {
                            lock (_sync)
                            {
                                _lastError = "等待登录";
                            }
                        }
                        else
                        {
                            // One timestamp serves every due check in the pass, so a slow upload
                            // cannot make later rows in the same pass come due.
                            var now = DateTime.Now;
                            foreach (var item in items)
                            {
                                if (ct.IsCancellationRequested)
                                {
                                    break;
                                }
                                if (!IsDue(item, now))
                                {
                                    continue;
                                }
                                // Uploads are awaited one after another in Id order, so one slow
                                // request delays every later row in the pass.
                                await TryUploadAsync(item, token).ConfigureAwait(false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("测试结果上传队列循环异常: " + ex);
                    lock (_sync)
                    {
                        _lastError = ex.Message;
                    }
                }

                try
                {
                    // Cancellation during the delay throws TaskCanceledException and ends the
                    // loop; an exception in the pass above is logged and the loop carries on.
                    await Task.Delay(hasPending ? BusyIntervalMs : IdleIntervalMs, ct).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 组装幂等键：产品型号 + 产品ID + 入队时间(毫秒精度)。
        /// 现有 ProductModel/ProductId 中可能包含特殊字符，这里替换后方便在 diff 日志中查看。
        /// </summary>
        private static string BuildClientKey(ProductTestResultRequestModel model, DateTime createdOn)
        {
            // The time part is local time written as 17 digits down to milliseconds, so two
            // enqueues of the same product within one millisecond get the same key.
            var key = $"{model.ProductModel}-{model.ProductId}-{createdOn:yyyyMMddHHmmssfff}";
            // Only pipes, carriage returns and line feeds are replaced, so model A|B gives A_B,
            // and hyphens already inside the fields are kept.
            return key.Replace('|', '_').Replace('\r', '_').Replace('\n', '_');
        }

        /// <summary>
        /// 指数退避：依据已重试次数计算下一次允许上传的时间（3s, 6s, 12s, ..., 上限 5 分钟）。
        /// </summary>
        private static bool IsDue(PendingTestResult item, DateTime now)
        {
            // Retries are timed from the last attempt and the first attempt from the enqueue time,
            // so even a new row waits 3 seconds.
            var baseTime = item.LastUploadTime ?? item.CreatedOn;
            var exponent = Math.Min(item.RetryCount, 7);
            // RetryCount 0 gives 3 s, 1 gives 6 s, 2 gives 12 s and 6 gives 192 s; from 7 on, 3 ×
            // 128 = 384 exceeds the cap, so 300 s is used.
            var interval = Math.Min(300.0, 3.0 * Math.Pow(2, exponent));
            return now >= baseTime.AddSeconds(interval);
        }

        private async Task TryUploadAsync(PendingTestResult item, string token)
        {
            ProductTestResultRequestModel modelRequest;
            try
            {
                modelRequest = JsonConvert.DeserializeObject<ProductTestResultRequestModel>(item.Payload);
            }
            catch (Exception ex)
            {
                // Payload 损坏无法解析时直接丢弃，避免单条坏记录阻塞整个队列。
                Log.Error($"待上传记录(Id={item.Id})解析失败，已移除: {ex.Message}");
                Remove(item.Id);
                lock (_sync)
                {
                    _lastError = "本地待上传数据损坏";
                }
                return;
            }

            // A payload holding the JSON literal null deserialises to null, and the row is removed
            // without setting LastError.
            if (modelRequest == null)
            {
                Remove(item.Id);
                return;
            }

            string error = null;
            bool success;
            try
            {
                success = await _testResultService
                    .SubmitProductTestResultAsync(_httpClientFactory, token, modelRequest)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                success = false;
                error = ex.Message;
            }

            // A false return without an exception leaves error null, so LastError gets the generic
            // server-failure message and the row's LastError column is set to an empty string.
            if (success)
            {
                // The ledger is marked before the delete, and Remove logs errors instead of
                // throwing, so if the delete fails the row stays and is sent again on a later
                // pass.
                _ledger?.RecordUploaded(item.ClientKey);
                Remove(item.Id);
                lock (_sync)
                {
                    _lastSuccessTime = DateTime.Now;
                    _lastError = "";
                }
                Log.Information("测试结果上传成功: " + item.ProductModel + "/" + item.ProductId);
            }
            else
            {
                MarkFailed(item, error);
                lock (_sync)
                {
                    _lastError = error ?? "服务器返回失败";
                }
                Log.Error($"测试结果上传失败: {item.ProductModel}/{item.ProductId} {error}");
            }
        }

        private void Remove(int id)
        {
            try
            {
                lock (_sync)
                {
                    // ExecuteSqlRaw turns {0} into a database parameter, so the id is never
                    // spliced into the SQL text.
                    _db.Database.ExecuteSqlRaw("DELETE FROM PendingTestResult WHERE Id = {0}", id);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"删除已上传记录(Id={id})失败: {ex.Message}");
            }
        }

        private void MarkFailed(PendingTestResult item, string error)
        {
            try
            {
                lock (_sync)
                {
                    // RetryCount is the snapshot value plus one and LastUploadTime becomes now,
                    // which IsDue measures the next backoff from; if this update fails, the row
                    // keeps its old values and is retried on the old schedule.
                    _db.Database.ExecuteSqlRaw(
                        "UPDATE PendingTestResult SET RetryCount = {0}, LastError = {1}, LastUploadTime = {2} WHERE Id = {3}",
                        item.RetryCount + 1,
                        error ?? "",
                        DateTime.Now,
                        item.Id);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"更新待上传记录(Id={item.Id})重试状态失败: {ex.Message}");
            }
        }
    }
}
