/*
 * Keeps a TCP connection to one IPv4 server, turns the received bytes into UTF-8 text, and passes
 * each chunk to MessageReceived subscribers and to open forms that implement IMessageReceiver.
 * StartClientAsync runs a connect and receive loop. Each failed connect calls HandleReconnection,
 * which counts the attempt and waits, and the loop gives up once the count reaches the limit.
 * ReceiveDataAsync returns when the peer closes or an error ends reading; the finally block then
 * tears down the socket and the loop connects again. An optional heartbeat task writes to
 * whichever socket is current, and StopClient or Dispose ends all of this through _isRunning, the
 * shared token source and closing the socket.
 */
using System.Net.Sockets;
using System.Text;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public class SocketClient : IDisposable
    {
        /// <summary>
        /// Replaced on every connection attempt and set to null by CleanupResources; the heartbeat
        /// task and the receive loop read this field rather than a captured socket.
        /// </summary>
        Socket _client;

        private bool _isRunning;
        private CancellationTokenSource _cts;
        /// <summary>
        /// Incremented only by HandleReconnection and reset to 0 on each successful connect, so the
        /// limit counts consecutive failures.
        /// </summary>
        private int _currentReconnectAttempt;
        private int _reconnectDelay = 5000; // 重连间隔基数（毫秒）
        private int _maxReconnectAttempts = 3; // 最大重连次数
        private int _serverPort;
        private string _serverIp;
        private bool _needHeartbeat;

        // 事件：当收到消息时触发
        public event Action<string, string> MessageReceived;

        // 事件：连接状态变化时触发
        public event Action<bool> ConnectionStatusChanged;

        /// <summary>
        /// 启动TCP客户端连接
        /// </summary>
        /// <param name="serverIp">服务器IP地址</param>
        /// <param name="port">服务器端口（FH 设备推送口 5000）</param>
        public async Task StartClientAsync(string serverIp, int port = 5000, bool needHeartbeat = false)
        {
            // 初始化参数
            Serilog.Log.Information($"Socket 启动连接：{serverIp}:{port}");
            _serverIp = serverIp;
            _serverPort = port;
            _needHeartbeat = needHeartbeat;
            _isRunning = true;
            _currentReconnectAttempt = 0;
            _cts = new CancellationTokenSource();

            // A receive loop that ends without an exception falls through to finally and loops
            // straight back to connect, with no delay and the counter still at 0.
            while (_isRunning && _currentReconnectAttempt < _maxReconnectAttempts)
            {
                try
                {
                    // 创建并配置Socket
                    _client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                    {
                        ReceiveTimeout = 10000 // 10秒接收超时
                    };

                    // 异步连接服务器
                    await _client.ConnectAsync(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(serverIp), port));
                    // Raised directly on whatever thread the await resumed on; unlike
                    // MessageReceived it is not marshalled to a form.
                    ConnectionStatusChanged?.Invoke(true);
                    _currentReconnectAttempt = 0; // 连接成功后重置重连计数器
                    Serilog.Log.Information(serverIp + " Socket 连接成功");

                    // 启动心跳（如果需要）
                    if (_needHeartbeat)
                    {
                        // Fire-and-forget: the task is discarded and stops only when _cts is
                        // cancelled or _isRunning turns false.
                        _ = Task.Run(() => SendHeartbeatAsync(_cts.Token), _cts.Token);
                    }

                    // 开始接收数据
                    await ReceiveDataAsync(_cts.Token);
                }
                catch (SocketException sex)
                {
                    // Only chooses the log text by error code; every socket error leads to the
                    // same retry step.
                    HandleSocketException(sex);
                    await HandleReconnection();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(serverIp + "连接错误: " + ex.Message);
                    await HandleReconnection();
                }
                finally
                {
                    // Runs after success and failure alike, so each pass of the loop starts with
                    // _client null and subscribers see a false status before the next attempt.
                    CleanupResources();
                }
            }

            // Tells apart giving up from a StopClient exit, which usually leaves the count below
            // the limit.
            if (_currentReconnectAttempt >= _maxReconnectAttempts)
            {
                Serilog.Log.Error($"已达到最大重连次数({_maxReconnectAttempts})，停止尝试");
            }
        }

        /// <summary>
        /// 接收数据方法
        /// </summary>
        private async Task ReceiveDataAsync(CancellationToken cancellationToken)
        {
            // Reads at most 1024 bytes at a time; the memory stream gathers reads until the socket
            // reports nothing more available.
            byte[] buffer = new byte[1024];
            using var memoryStream = new MemoryStream();
            // One decoder serves the whole connection, so partial-character state carries across
            // deliveries; each new connection gets a fresh decoder.
            Decoder decoder = Encoding.UTF8.GetDecoder();

            while (_isRunning && !cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // net48 的 ReceiveAsync 不带取消令牌：收到数据或连接关闭时返回，StopClient 关闭 Socket 使其结束
                    var receiveTask = _client.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);

                    // 等待接收数据或超时
                    int bytesRead = await receiveTask;

                    // A zero-byte read means the peer closed the connection in an orderly way;
                    // leaving the loop lets StartClientAsync clean up and reconnect.
                    if (bytesRead == 0)
                    {
                        Serilog.Log.Error($"{_serverIp} 远程主机已关闭连接");
                        break; // 远程主机已关闭连接
                    }

                    // 处理接收到的数据
                    memoryStream.Write(buffer, 0, bytesRead);
                    // A message larger than 1024 bytes is read on while the rest of it has already
                    // arrived, and the decoder keeps the bytes of a multibyte UTF-8 character split
                    // across reads until its last byte comes.
                    if (_client.Available > 0) continue;
                    // Example: if 1500 bytes are already buffered, the first read takes 1024,
                    // Available is 476 and the loop continues; the second read leaves Available at
                    // 0, and all 1500 bytes are decoded as one message.
                    byte[] bytes = memoryStream.ToArray();
                    // GetCharCount only measures and leaves the decoder state untouched, so
                    // GetChars then decodes the same bytes into an array of exactly that size.
                    char[] chars = new char[decoder.GetCharCount(bytes, 0, bytes.Length)];
                    decoder.GetChars(bytes, 0, bytes.Length, chars, 0);
                    string data = new string(chars);
                    // Empties the stream for the next message; a trailing incomplete character is
                    // held by the decoder, not here.
                    memoryStream.SetLength(0);

                    // Called from this background loop; OnMessageReceived decides whether the
                    // handlers run on a form's UI thread.
                    OnMessageReceived(data, _serverIp);
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    // 接收超时，继续循环
                    continue;
                }
                catch (SocketException ex)
                {
                    // A timeout keeps the same connection and just reads again.
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        continue; // 接收超时，可以继续尝试
                    }
                    else if (ex.SocketErrorCode == SocketError.ConnectionAborted ||
                             ex.SocketErrorCode == SocketError.ConnectionReset ||
                             ex.SocketErrorCode == SocketError.Disconnecting)
                    {
                        Serilog.Log.Error(_serverIp + "掉线了: " + ex.Message);
                        // Subscribers and receiving forms get the text "WifiDisconnecting" as if
                        // it were a message; the loop then exits and StartClientAsync reconnects.
                        OnMessageReceived("WifiDisconnecting", _serverIp);
                        break; // 连接已断开
                    }
                    else
                    {
                        // Other error codes also end reading and lead to a reconnect, but send no
                        // disconnect message.
                        Serilog.Log.Error("接收消息Socket错误: " + _serverIp + "," + ex.Message);
                        break;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Reached only when the token was cancelled, because the filtered catch above
                    // handles the uncancelled case.
                    break; // 任务被取消
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("接收消息错误: " + _serverIp + "," + ex.Message);
                    break;
                }
            }
        }

        /// <summary>
        /// 处理Socket异常
        /// </summary>
        private void HandleSocketException(SocketException sex)
        {
            if (sex.SocketErrorCode == SocketError.ConnectionRefused)
            {
                Serilog.Log.Error(_serverIp + "连接被拒绝: " + sex.Message);
            }
            else if (sex.SocketErrorCode == SocketError.ConnectionAborted ||
                     sex.SocketErrorCode == SocketError.ConnectionReset ||
                     sex.SocketErrorCode == SocketError.Disconnecting)
            {
                Serilog.Log.Error(_serverIp + "掉线了: " + sex.Message);
            }
            else
            {
                Serilog.Log.Error(_serverIp + "Socket错误: " + sex.Message);
            }
        }

        /// <summary>
        /// 处理重连逻辑
        /// </summary>
        private async Task HandleReconnection()
        {
            // Example with the defaults: failures 1, 2 and 3 wait 5000, 10000 and 15000 ms. After
            // the third wait the loop test 3 < 3 fails and StartClientAsync stops, so the 30000 ms
            // cap is never reached.
            _currentReconnectAttempt++;
            if (_currentReconnectAttempt <= _maxReconnectAttempts)
            {
                int delay = Math.Min(_reconnectDelay * _currentReconnectAttempt, 30000);
                Serilog.Log.Error($"尝试第 {_currentReconnectAttempt} 次重连 {_serverIp}，等待 {delay} 毫秒...");
                // The delay takes no token, so a StopClient during this wait takes effect only
                // when the wait ends.
                await Task.Delay(delay);
            }
        }

        /// <summary>
        /// 发送心跳包
        /// </summary>
        private async Task SendHeartbeatAsync(CancellationToken cancellationToken)
        {
            // Encoded once; the same bytes go out every 30 seconds, the first 30 seconds after
            // connecting.
            string message = "{\"cmd_id\":\"4016\"}";
            byte[] heartbeatData = Encoding.UTF8.GetBytes(message);
            // Cancelling either Task.Delay throws TaskCanceledException, which the catch below
            // swallows so the task ends quietly.
            try
            {
                await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
                while (!cancellationToken.IsCancellationRequested && _isRunning)
                {
                    // A missing or closed socket skips this round but keeps the loop alive, so
                    // heartbeats resume on the next connection.
                    if (_client?.Connected == true)
                    {
                        try
                        {
                            await _client.SendAsync(new ArraySegment<byte>(heartbeatData), SocketFlags.None);
                            Serilog.Log.Debug($"心跳发送成功: {_serverIp}:{_serverPort}");
                        }
                        catch (Exception ex)
                        {
                            // Send failures are only logged; the receive loop, not this task, is
                            // what notices a broken connection.
                            Serilog.Log.Error("心跳发送失败: " + ex.Message);
                        }
                    }
                    else
                    {
                        Serilog.Log.Warning("心跳跳过 - Socket未连接");
                    }

                    await Task.Delay(TimeSpan.FromSeconds(30), cancellationToken);
                }
            }
            catch (TaskCanceledException)
            {
                // 预期中的取消异常
            }
        }

        /// <summary>
        /// 停止客户端
        /// </summary>
        public void StopClient()
        {
            // Clearing the flag first keeps both loops from starting another round; cancelling
            // then wakes the heartbeat delay, and closing the socket ends a pending receive.
            _isRunning = false;
            _cts?.Cancel();
            CleanupResources();
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        private void CleanupResources()
        {
            try
            {
                // Shutdown can throw on a socket that never connected or is already closed; the
                // error is ignored so Close and Dispose still run.
                _client?.Shutdown(SocketShutdown.Both);
            }
            catch { }

            _client?.Close();
            _client?.Dispose();
            _client = null;
            // Raised on every call, even when there was no socket, so subscribers can see false
            // more than once in a row.
            ConnectionStatusChanged?.Invoke(false);
        }

        /// <summary>
        /// Uses the first open form to reach the UI thread. From a worker thread the handlers are
        /// queued with BeginInvoke and run later; with no forms open, only the event fires, on the
        /// calling thread, and no IMessageReceiver is told.
        /// </summary>
        protected virtual void OnMessageReceived(string message, string fromIp)
        {
            if (System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                var mainForm = System.Windows.Forms.Application.OpenForms[0];
                if (mainForm.InvokeRequired)
                {
                    mainForm.BeginInvoke((Action)(() =>
                    {
                        MessageReceived?.Invoke(message, fromIp);
                        UpdateMessageReceivers(message, fromIp);
                    }));
                }
                else
                {
                    MessageReceived?.Invoke(message, fromIp);
                    UpdateMessageReceivers(message, fromIp);
                }
            }
            else
            {
                MessageReceived?.Invoke(message, fromIp);
            }
        }

        private void UpdateMessageReceivers(string message, string fromIp)
        {
            // Each open form that implements IMessageReceiver gets the message in OpenForms order,
            // in addition to the MessageReceived subscribers.
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form is IMessageReceiver receiver)
                {
                    receiver.ReceiveMessage(message, fromIp);
                }
            }
        }

        /// <summary>
        /// StopClient runs before the token source is disposed, so the cancel happens on a live
        /// source.
        /// </summary>
        public void Dispose()
        {
            StopClient();
            _cts?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
