/*
 * Finds USB serial ports by polling WMI every two seconds, keeps one open connection per port, and
 * relays received text and connection changes as events. A timer runs RefreshPorts, which collects
 * COM names from Plug and Play captions that contain "USB" and checks them against the serial API.
 * UpdatePortList then compares that list and each port's hardware ID with the open set, calling
 * RemovePort and AddPort to bring the two into line. Each port is a SerialPortWrapper: Start opens
 * it with a two second limit and starts a send loop fed by EnqueueCommand, and received bytes come
 * back as DataReceived. ParseLinesInOrder turns each port's raw chunks into whole lines and parses
 * them one after another.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {
    }

    /// <summary>
    /// Owns the open ports in _activePorts, keyed by COM name, and keeps the last known hardware ID
    /// per port in _serialDeviceInfos. RemovePort leaves the _serialDeviceInfos entry in place, so
    /// a port that comes back is compared against its earlier ID.
    /// </summary>
    public class UsbSerialPortManager : IDisposable
    {
        /// <summary>
        /// Milliseconds between scans of the port list.
        /// </summary>
        private const int RefreshInterval = 2000;
        
        /// <summary>
        /// Runs RefreshPorts on a thread-pool thread every RefreshInterval milliseconds, starting
        /// at once.
        /// </summary>
        private readonly System.Threading.Timer _refreshTimer;
        /// <summary>
        /// Captured in the constructor and used only for PortListUpdated. DataReceived and
        /// PortStatusChanged are raised directly on the wrapper's thread, so handlers of those two
        /// must marshal to the UI themselves.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Cancelled when either the caller's token or _internalCts is cancelled. It is passed to
        /// every background open in AddPort, so Dispose can end opens that are still waiting.
        /// </summary>
        private readonly CancellationTokenSource _linkedCts;
        private bool _disposed;
        /// <summary>
        /// Substring a device caption must contain (case-sensitive) before its COM name is used.
        /// </summary>
        private const string UsbIdentifier = "USB";
        /// <summary>
        /// Raised with raw decoded chunks, which may hold several lines or only part of one.
        /// </summary>
        public event EventHandler<SerialDataEventArgs> DataReceived;
        /// <summary>
        /// Forwards the wrapper's StatusChanged with the manager's own port name attached.
        /// </summary>
        public event EventHandler<PortStatusEventArgs> PortStatusChanged;
        /// <summary>
        /// Raised after every scan with the full current list, whether or not it changed.
        /// </summary>
        public event EventHandler<PortListUpdatedEventArgs> PortListUpdated;

        // 每个串口未完整的一行数据，以及按顺序解析的任务链（仅在UI线程访问）
        private readonly Dictionary<string, string> _rxPending = new Dictionary<string, string>();
        /// <summary>
        /// Last scheduled parsing task per port; each new batch of lines is chained after it.
        /// </summary>
        private readonly Dictionary<string, Task> _rxChains = new Dictionary<string, Task>();

        /// <summary>
        /// Joins a read to the port's unfinished line and hands each whole, non-empty line to parse,
        /// one after another on the thread pool. A read can carry several replies or part of one, and
        /// lines may end with CRLF, LF or CR. Called on the UI thread.
        /// </summary>
        public void ParseLinesInOrder(string portName, string data, Func<string, string, Task> parse)
        {
            // A port with no stored tail gives null here, and null concatenated with data is just
            // data.
            _rxPending.TryGetValue(portName, out string pending);
            // "\r\n" is listed first so a CRLF pair splits as one break, not two. Example: stored
            // "AT+V" plus "ER\r\nOK\r\nPAR" splits into "AT+VER", "OK", "PAR".
            string[] lines = (pending + data).Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
            // The last piece is always the unfinished tail; it is empty when the data ended with a
            // line break. In the example "PAR" is kept for the next read.
            _rxPending[portName] = lines[lines.Length - 1];
            // Dropping empty strings removes blank lines, and also the empty piece left when a
            // CRLF pair is split across two reads.
            string[] complete = lines.Take(lines.Length - 1).Where(l => l != "").ToArray();
            // With no whole line nothing is scheduled and only the stored tail grows.
            if (complete.Length == 0) return;
            _rxChains.TryGetValue(portName, out Task previous);
            // The continuation runs however the previous task ended, on the thread pool rather
            // than the UI thread. Each batch captures its own complete array.
            _rxChains[portName] = (previous ?? Task.CompletedTask).ContinueWith(_ =>
            {
                foreach (string line in complete)
                {
                    // parse returns while its work runs on the pool; waiting for it keeps this
                    // port's lines in order, and one bad line doesn't drop the rest.
                    try
                    {
                        // Blocks this pool thread until parse's task ends, so the next line starts
                        // only after the current one finishes. A fault inside that task arrives as
                        // an AggregateException.
                        parse(portName, line).Wait();
                    }
                    catch (AggregateException)
                    {
                    }
                }
            }, TaskScheduler.Default);
        }

        public bool IsDisposed => _disposed;
        /// <summary>
        /// Wraps the live dictionary instead of copying it, so later AddPort updates show through
        /// the returned view.
        /// </summary>
        public IReadOnlyDictionary<string, DeviceInfo> GetSerialDeviceInfos()
        {
            return new ReadOnlyDictionary<string, DeviceInfo>(_serialDeviceInfos);
        }
        /// <summary>
        /// Used when the constructor is passed 0.
        /// </summary>
        private int BaudRate = 115200;
        private readonly ConcurrentDictionary<string, SerialPortWrapper> _activePorts = new();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly CancellationTokenSource _internalCts = new CancellationTokenSource();
        /// <summary>
        /// Port name to DeviceInfo; written by AddPort and read by UpdatePortList to detect a
        /// changed device.
        /// </summary>
        private Dictionary<string, DeviceInfo> _serialDeviceInfos = new Dictionary<string, DeviceInfo>();
        /// <summary>
        /// Pass 0 as iBaudRate to keep 115200. parentToken lets an owner cancel port opens together
        /// with its own work.
        /// </summary>
        public UsbSerialPortManager(int iBaudRate,CancellationToken parentToken = default)
        {
            if (iBaudRate!=0)
            {
                BaudRate = iBaudRate;
            }
            // 创建关联令牌源，当父令牌或内部令牌取消时触发
            _linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
                parentToken,
                _internalCts.Token
            );
            // Assigned before the timer is created, because the first refresh starts at once and
            // posts through this context.
            _syncContext = SynchronizationContext.Current;
            // Due time 0 makes the first scan start immediately, not after two seconds.
            _refreshTimer = new System.Threading.Timer(RefreshPorts, null, 0, RefreshInterval);
        }

        /// <summary>
        /// async void, so the timer thread gets control back at the first await. Any error is
        /// caught here and only written to the console, and the next tick tries again.
        /// </summary>
        private async void RefreshPorts(object? state)
        {
            if (_cts.IsCancellationRequested) return;
            try
            {
                var currentPorts = await GetUsbSerialPortsAsync();
                // Runs on the thread-pool thread that resumes after the await, so the open set is
                // changed off the UI thread.
                UpdatePortList(currentPorts);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"刷新串口列表错误: {ex.Message}");
            }
        }
        /// <summary>
        /// 异步获取USB串口列表
        /// </summary>
        private async Task<List<string>> GetUsbSerialPortsAsync()
        {
            return await Task.Run(() =>
            {
                var ports = new List<string>();

                // WQL LIKE with % matches any caption containing "(COM", such as "USB Serial
                // Device (COM5)".
                using (var searcher = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%'"))
                {
                    foreach (var device in searcher.Get())
                    {
                        var caption = device["Caption"]?.ToString();
                        // Non-USB COM entries are skipped.
                        if (caption != null && caption.Contains(UsbIdentifier))
                        {
                            var portName = ExtractComPortName(caption);
                            // A name WMI reports but SerialPort.GetPortNames does not is left out
                            // of the list.
                            if (!string.IsNullOrEmpty(portName) && PortExists(portName))
                            {
                                ports.Add(portName);
                            }
                        }
                    }
                }

                return ports;
            });
        }

        /// <summary>
        /// 从设备描述中提取COM端口名称
        /// </summary>
        private string ExtractComPortName(string caption)
        {
            // Example: "Dev (COM12)" has "(" at 4 and ")" at 10, so Substring(5, 5) returns
            // "COM12".
            int startIndex = caption.IndexOf("(COM");
            if (startIndex < 0) return null;

            // The search starts at "(COM", so a ")" earlier in the caption is ignored.
            int endIndex = caption.IndexOf(")", startIndex);
            if (endIndex < 0) return null;

            return caption.Substring(startIndex + 1, endIndex - startIndex - 1);
        }

        /// <summary>
        /// 检查端口是否存在于系统中
        /// </summary>
        private bool PortExists(string portName)
        {
            return SerialPort.GetPortNames().Contains(portName);
        }
        private void UpdatePortList1(List<string> currentPorts)
        {
            var newPorts = new HashSet<string>(currentPorts);
            var existingPorts = new HashSet<string>(_activePorts.Keys);

            // 找出新增的端口
            var portsToAdd = newPorts.Except(existingPorts).ToList();
            foreach (var portName in portsToAdd)
            {
                AddPort(portName);
            }

            // 找出已移除的端口
            var portsToRemove = existingPorts.Except(newPorts).ToList();
            foreach (var portName in portsToRemove)
            {
                RemovePort(portName);
            }

            // 触发事件
            _syncContext.Post(_ =>
            {
                PortListUpdated?.Invoke(this, new PortListUpdatedEventArgs(currentPorts));
            }, null);
        }

        /// <summary>
        /// Order of steps: read the hardware ID of every listed port, reopen open ports whose ID
        /// changed, close ports that disappeared, open new ones, then post the event. Each listed
        /// port costs one WMI query per scan here, plus another inside AddPort.
        /// </summary>
        private void UpdatePortList(List<string> currentPorts)
        {
            var newPorts = new HashSet<string>(currentPorts);
            var existingPorts = new HashSet<string>(_activePorts.Keys);

            // 获取当前所有端口的硬件ID
            var currentPortHardwareIds = new Dictionary<string, string>();
            foreach (var port in currentPorts)
            {
                string hardwareId = GetSerialPortHardwareId(port);
                // A port with no Win32_SerialPort match gets no entry, so the change check below
                // skips it.
                if (hardwareId != null)
                {
                    currentPortHardwareIds[port] = hardwareId;
                }
            }

            // 端口对应的硬件ID发生变化，则重新打开端口
            foreach (var port in existingPorts.Intersect(newPorts))
            {
                // Example: COM5 was recorded with ID A and now reports ID B, so another device
                // took the name. The old wrapper is disposed and a fresh one opened.
                if (_serialDeviceInfos.TryGetValue(port, out var info) &&
                    currentPortHardwareIds.TryGetValue(port, out var newHardwareId) &&
                    info.HardwareId != newHardwareId)
                {
                    RemovePort(port);
                    AddPort(port);
                }
            }

            // 找出已移除的端口
            foreach (var port in existingPorts.Except(newPorts))
            {
                // Disposing the wrapper closes the port and raises a disconnected status.
                RemovePort(port);
            }

            // 找出新增的端口
            foreach (var port in newPorts.Except(existingPorts))
            {
                // AddPort looks up the hardware ID again itself rather than using
                // currentPortHardwareIds.
                AddPort(port);
            }

            // Handlers receive the same list instance built by this scan.
            _syncContext.Post(_ =>
            {
                PortListUpdated?.Invoke(this, new PortListUpdatedEventArgs(currentPorts));
            }, null);
        }

        /// <summary>
        /// Maps each Win32_SerialPort DeviceID, such as "COM3", to its PNPDeviceID. A repeated
        /// DeviceID would make Add throw.
        /// </summary>
        public static Dictionary<string, string> GetSerialPortHardwareIds()
        {
            var hardwareIds = new Dictionary<string, string>();
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort"))
            {
                foreach (var obj in searcher.Get())
                {
                    string portName = obj["DeviceID"].ToString();
                    string pnpDeviceId = obj["PNPDeviceID"].ToString();
                    hardwareIds.Add(portName, pnpDeviceId);
                }
            }
            return hardwareIds;
        }
        // 添加一个方法来获取硬件ID
        private string GetSerialPortHardwareId(string portName)
        {
            // Backslashes and single quotes are escaped so the name can sit inside the quoted WQL
            // literal below.
            string escapedName = portName?.Replace("\\", "\\\\").Replace("'", "\\'");
            using (var searcher = new ManagementObjectSearcher(
                $"SELECT * FROM Win32_SerialPort WHERE DeviceID = '{escapedName}'"))
            {
                foreach (var obj in searcher.Get())
                {
                    // Returns the first match only; with no match the loop ends and null is
                    // returned.
                    return obj["PNPDeviceID"].ToString();
                }
            }
            return null;
        }
        private void AddPort2(string portName)
        {
            if (_activePorts.ContainsKey(portName))
            {
                if (!_activePorts[portName].IsConnected)
                {
                    RemovePort(portName);
                }
                else
                {
                    return;
                }
            }
            string hardwareId = GetSerialPortHardwareId(portName);
            _serialDeviceInfos[portName] = new DeviceInfo
            {
                PortName = portName,
                HardwareId = hardwareId,
                Type = DeviceType.SerialPort
            };
            if (_activePorts.ContainsKey(portName))
            {
                return;
            }

            SerialPortWrapper wrapper = new SerialPortWrapper(portName, BaudRate);
            wrapper.DataReceived += (s, e) =>
                DataReceived?.Invoke(this, new SerialDataEventArgs(portName, e.Data));

            wrapper.StatusChanged += (s, e) =>
                PortStatusChanged?.Invoke(this, new PortStatusEventArgs(portName, e.IsConnected));

            if (_activePorts.TryAdd(portName, wrapper))
            {
                _ = Task.Run(() => wrapper.Start());
            }
        }
        /// <summary>
        /// The lock on _activePorts runs AddPort calls one at a time and keeps them apart from the
        /// snapshot taken in Dispose. A port is skipped only when its recorded ID matches and its
        /// wrapper is open; a wrapper still opening counts as closed and is replaced.
        /// </summary>
        private void AddPort(string portName)
        {
            lock (_activePorts)
            {
                // 检查硬件ID
                string hardwareId = GetSerialPortHardwareId(portName);
                // Nothing is added, so the next scan sees the port as new and tries again.
                if (hardwareId == null)
                {
                    Serilog.Log.Error($"无法获取端口 {portName} 的硬件ID");
                    return;
                }

                // 检查是否已存在相同硬件ID的端口
                if (_serialDeviceInfos.TryGetValue(portName, out var info))
                {
                    // All three must hold for the existing connection to be kept.
                    if (info.HardwareId == hardwareId &&
                        _activePorts.TryGetValue(portName, out var portWrapper) &&
                        portWrapper.IsConnected)
                    {
                        Serilog.Log.Error($"已有相同端口的记录 {portName} ");
                        return;
                    }
                    else
                    {
                        // 移除旧端口
                        RemovePort(portName);
                    }
                }
                try
                {
                    SerialPortWrapper wrapper = new SerialPortWrapper(portName, BaudRate);

                    // The record and the event wiring follow only a successful TryAdd, so a
                    // DeviceInfo always belongs to a wrapper that was in the set.
                    if (_activePorts.TryAdd(portName, wrapper))
                    {
                        _serialDeviceInfos[portName] = new DeviceInfo
                        {
                            PortName = portName,
                            HardwareId = hardwareId,
                            Type = DeviceType.SerialPort
                        };
                        // The handlers capture portName, so events carry the name the manager
                        // used, and they fire on the wrapper's threads.
                        wrapper.DataReceived += (s, e) =>
                            DataReceived?.Invoke(this, new SerialDataEventArgs(portName, e.Data));

                        wrapper.StatusChanged += (s, e) =>
                            PortStatusChanged?.Invoke(this, new PortStatusEventArgs(portName, e.IsConnected));
                        // 在后台线程打开端口
                        _ = Task.Run(() =>
                        {
                            // Start throws when the open fails or is cancelled. The exception is
                            // caught here so the removal below still runs and a later refresh
                            // sees the port as new and tries again.
                            try
                            {
                                wrapper.Start(_linkedCts.Token);
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error($"打开端口 {portName} 失败: {ex.Message}");
                            }

                            // 如果连接失败，自动移除
                            if (!wrapper.IsConnected)
                            {
                                _activePorts.TryRemove(portName, out _);
                            }
                        }, _linkedCts.Token);
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"添加端口 {portName} 失败: {ex.Message}");
                    // Disposes any wrapper already stored under the name; with none stored this
                    // does nothing.
                    RemovePort(portName);
                }
            }


        }

        /// <summary>
        /// A name not in the set is ignored. Dispose on the wrapper runs its Cleanup, which closes
        /// the port and raises StatusChanged with false.
        /// </summary>
        private void RemovePort(string portName)
        {
            if (_activePorts.TryRemove(portName, out var wrapper))
            {
                wrapper.Dispose();
            }
        }
        /// <summary>
        /// 向指定串口发送命令
        /// </summary>
        public void SendCommand(string portName, string command)
        {
            // A command for an unknown port is dropped without notice. A known port queues it even
            // while still opening.
            if (_activePorts.TryGetValue(portName, out var port))
            {
                port.EnqueueCommand(command);
            }
        }

        /// <summary>
        /// 获取所有活动端口的列表
        /// </summary>
        public List<string> GetActivePorts()
        {
            // Sorting by length first gives numeric order for same-prefix names: COM10, COM2, COM3
            // become COM2, COM3, COM10.
            return _activePorts.Keys.ToList().OrderBy(x => x.Length).ThenBy(x => x).ToList();
        }
        private static void ForceReleasePorts()
        {
            foreach (var port in SerialPort.GetPortNames())
            {
                try
                {
                    // 强制关闭端口
                    using var sp = new SerialPort(port);
                    if (sp.IsOpen)
                    {
                        sp.Close();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Steps run in order: stop new scans, cancel pending opens, take every wrapper out of the
        /// set, dispose each one, wait at most one second for ForceReleasePorts, then dispose the
        /// tokens. A second call returns at once.
        /// </summary>
        public void Dispose()
        {

            if (_disposed) return;
            _disposed = true;

            // 停止定时器
            _refreshTimer?.Dispose();

            // 取消所有操作
            try
            {
                _internalCts.Cancel();
                // Cancelling the linked source directly as well covers the case where the caller's
                // token is not involved.
                _linkedCts.Cancel();
            }
            catch { }

            // 关闭所有串口
            List<SerialPortWrapper> portsToDispose;
            lock (_activePorts)
            {
                // Copying and clearing under the same lock as AddPort keeps a port from being
                // added between the copy and the clear. The disposal below runs outside the lock.
                portsToDispose = _activePorts.Values.ToList();
                _activePorts.Clear();
            }
            foreach (var port in portsToDispose)
            {
                try
                {
                    // A failure on one port is logged, and the rest are still disposed.
                    port?.Dispose();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"释放端口  出错: {ex.Message}");
                }
            }

            // 强制释放系统资源
            Task.Run(() => ForceReleasePorts()).Wait(1000);

            // 清理所有令牌
            try
            {
                _linkedCts.Dispose();
                _internalCts.Dispose();
            }
            catch { }
            Serilog.Log.Information($"串口管理器已完全释放");
        }
    }

    /// <summary>
    /// Wraps one SerialPort. Start opens it and starts SendLoop, EnqueueCommand feeds that loop,
    /// and SerialPort_DataReceived raises the bytes it reads. Cleanup tears a connection down and
    /// Dispose ends the wrapper for good.
    /// </summary>
    internal class SerialPortWrapper : IDisposable
    {
        private readonly string _portName;
        private readonly int _baudRate;
        /// <summary>
        /// Replaced on each Start and set to null by Cleanup.
        /// </summary>
        private SerialPort _serialPort;
        private Task _sendTask;
        /// <summary>
        /// Created fresh by each Start, so Cleanup cancels only the loop of the current connection.
        /// </summary>
        private CancellationTokenSource _sendCts;
        private bool _disposed;
        public event EventHandler<SerialDataEventArgs> DataReceived;
        public event EventHandler<PortStatusEventArgs> StatusChanged;

        /// <summary>
        /// True only while the current SerialPort exists and is open; false after Cleanup.
        /// </summary>
        public bool IsConnected => _serialPort?.IsOpen == true;
        private bool _fullyReleased = true;
        /// <summary>
        /// Keeps two Start calls from building ports at the same time.
        /// </summary>
        private readonly object _portLock = new object();

        private readonly ConcurrentQueue<string> _commandQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// Set by EnqueueCommand to wake SendLoop. It resets on its own after one wait, so several
        /// commands queued together cause one wake-up, and the inner loop then drains them all.
        /// </summary>
        private readonly AutoResetEvent _commandEvent = new AutoResetEvent(false);
        /// <summary>
        /// Held around the write so the open check and the write happen together.
        /// </summary>
        private readonly object _sendLock = new object();
        public SerialPortWrapper(string portName, int baudRate)
        {
            _portName = portName;
            _baudRate = baudRate;
        }
        private int RetryCount { get; set; }
        /// <summary>
        /// Throws ObjectDisposedException after Dispose. On failure or cancellation it runs
        /// Cleanup, which raises a disconnected status, and then rethrows. Callers must catch the
        /// exception.
        /// </summary>
        public void Start(CancellationToken cancellationToken = default)
        {
            if (_disposed) throw new ObjectDisposedException("SerialPortWrapper");

            lock (_portLock)
            {
                try
                {
                    // A port left from an earlier Start is torn down first, with a 200 ms pause
                    // before reopening the same name.
                    if (_serialPort != null)
                    {
                        Cleanup();
                        Thread.Sleep(200); // 等待资源释放
                    }

                    // Settings are 8 data bits, no parity, one stop bit, with 5 s read and write
                    // timeouts. DTR and RTS are raised, and NewLine "\r\n" is what WriteLine
                    // appends to each command.
                    _serialPort = new SerialPort(_portName, _baudRate)
                    {
                        Parity = Parity.None,
                        DataBits = 8,
                        StopBits = StopBits.One,
                        ReadBufferSize = 4096,
                        WriteBufferSize = 4096,
                        ReadTimeout = 5000,
                        WriteTimeout = 5000,
                        DtrEnable = true,// 启用DTR信号
                        RtsEnable = true,
                        NewLine = "\r\n"  // 增加换行符处理
                    };

                    // The open gets 2000 ms. After that, or when the caller cancels, Wait throws
                    // OperationCanceledException, which the first catch below handles.
                    using (var timeoutCts = new CancellationTokenSource(2000))
                    using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
                        cancellationToken, timeoutCts.Token))
                    {
                        var openTask = Task.Run(() => _serialPort.Open(), linkedCts.Token);
                        // If Open itself throws, Wait wraps the error in an AggregateException,
                        // which reaches the general catch.
                        openTask.Wait(linkedCts.Token);
                    }

                    if (!_serialPort.IsOpen)
                        throw new InvalidOperationException("未能打开端口");

                    // Subscribed only after a successful open, so no read runs against a closed
                    // port.
                    _serialPort.DataReceived += SerialPort_DataReceived;
                    
                    _sendCts = new CancellationTokenSource();
                    _sendTask = Task.Run(() => SendLoop(_sendCts.Token));
                    // Raised inside _portLock on the caller's thread.
                    StatusChanged?.Invoke(this, new PortStatusEventArgs(_portName, true));
                }
                catch (OperationCanceledException)
                {
                    Serilog.Log.Information($"端口 {_portName} 连接被取消");
                    Cleanup();
                    throw;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"打开端口 {_portName} 失败: {ex.Message}");

                    // 清理资源
                    Cleanup();

                    // 重新抛出异常
                    throw;
                }
            }
        }
        private void RetryWithBackoff(CancellationToken cancellationToken)
        {
            _ = Task.Delay(Math.Min(30, 1 * (RetryCount + 1)) * 1000, cancellationToken)
                  .ContinueWith(t =>
                  {
                      if (!t.IsCanceled && !_disposed)
                          Start(cancellationToken);
                  }, cancellationToken);

            RetryCount++;
        }
        /// <summary>
        /// 检查端口是否存在于系统中
        /// </summary>
        private bool PortExists(string portName)
        {
            return SerialPort.GetPortNames().Contains(portName);
        }
        public void EnqueueCommand(string command)
        {
            // Null or empty commands are ignored and do not wake the loop.
            if (string.IsNullOrEmpty(command)) return;
            _commandQueue.Enqueue(command);
            _commandEvent.Set(); // 发送信号，通知有新命令
        }
        /// <summary>
        /// Runs until its token is cancelled or the wrapper is disposed. Each pass waits up to one
        /// second for a signal, then sends every queued command with a pause after each. A command
        /// that can't be sent goes back into the queue and the pass ends after a one second delay.
        /// </summary>
        private async Task SendLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested && !_disposed)
            {
                try
                {
                    // 等待命令到达或超时
                    _commandEvent.WaitOne(1000); // 1秒超时检查连接状态

                    // 处理队列中的所有命令
                    while (_commandQueue.TryDequeue(out var command))
                    {
                        // Stopping here after TryDequeue loses the dequeued command.
                        if (token.IsCancellationRequested || _disposed)
                            break;

                        // 检查端口是否有效
                        if (_serialPort == null || !_serialPort.IsOpen)
                        {
                            Serilog.Log.Error($"串口 {_portName} 异常了，尝试重连...");
                        }
                        if (!IsConnected)
                        {
                            Serilog.Log.Error($"串口 {_portName} 未连接，尝试重连...");
                            // Start runs Cleanup, which cancels the token of the loop currently
                            // running. On success the new Start's loop takes over; on failure this
                            // loop takes a fresh token and keeps retrying.
                            try
                            {
                                Start();
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error($"串口 {_portName} 重连失败: {ex.Message}");
                            }
                            if (!IsConnected)
                            {
                                _commandQueue.Enqueue(command); // 重试
                                if (token.IsCancellationRequested && !_disposed)
                                {
                                    _sendCts = new CancellationTokenSource();
                                    token = _sendCts.Token;
                                }
                                // A cancelled token makes this delay throw
                                // OperationCanceledException, which ends the loop below.
                                await Task.Delay(1000, token);
                                // Leaving the inner loop returns to WaitOne. Nothing signals the
                                // event, so the next attempt waits about another second.
                                break;
                            }
                        }

                        try
                        {
                            // 安全发送命令
                            lock (_sendLock)
                            {
                                // Checked again inside the lock just before writing. If the port
                                // is gone, the command is neither written nor queued again.
                                if (_serialPort != null && _serialPort.IsOpen && !_disposed)
                                {
                                    // 清空输出缓冲区避免积压
                                    _serialPort.DiscardOutBuffer();

                                    // 确保使用正确的换行符
                                    _serialPort.WriteLine(command);
                                    // Logged only when the write above actually ran.
                                    Serilog.Log.Information($"成功发送命令到 {_portName}: {command}");
                                }
                            }

                            // 根据命令长度动态调整延迟
                            await Task.Delay(GetCommandDelay(command), token);
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error($"串口 {_portName} 发送命令失败: {ex.Message}");
                            // The command is queued again at the back. Example: with [A, B] queued
                            // and A failing, the next pass sends B before A.
                            _commandQueue.Enqueue(command); // 重新排队重试
                            await Task.Delay(1000, token);
                            break;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Reached by the token-aware delays once Cleanup or Dispose has cancelled this
                    // loop's token.
                    break; // 正常取消
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"串口 {_portName} 发送循环错误: {ex.Message}");
                    await Task.Delay(2000, token); // 出错后等待更长时间
                }
            }
        }
        /// <summary>
        /// Example: "AT" (2 characters) waits 100 ms, and a 25-character command waits 250 ms.
        /// </summary>
        private int GetCommandDelay(string command)
        {
            // 每个字符 10ms，最少 100ms
            return Math.Max(100, command.Length * 10);
        }
        private void SerialPort_DataReceived1(object sender, SerialDataReceivedEventArgs e)
        {
            if (_disposed || _serialPort == null) return;

            try
            {
                string data = _serialPort.ReadExisting();
                if (!string.IsNullOrEmpty(data))
                {
                    DataReceived?.Invoke(this, new SerialDataEventArgs(_portName, data));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"串口 {_portName} 读取数据错误: {ex.Message}");
            }
        }

        /// <summary>
        /// Raised by SerialPort on its own thread. It reads everything buffered at that moment and
        /// raises DataReceived with it.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Locks the port object itself, read into a local first so a null field returns early.
            var port = _serialPort;
            if (port == null) return;
            lock (port)
            {
                // Checked again after taking the lock, since Cleanup or Dispose may have run while
                // this thread waited.
                if (_disposed || _serialPort == null)
                    return;
                try
                {
                    // BytesToRead is whatever has arrived so far, so a reply can be split over
                    // several events. ParseLinesInOrder joins the pieces back into lines.
                    int bytes = _serialPort.BytesToRead;
                    if (bytes > 0)
                    {
                        byte[] buffer = new byte[bytes];
                        _serialPort.Read(buffer, 0, bytes);
                        // Encoding.ASCII turns every byte above 0x7F into '?'.
                        string data = Encoding.ASCII.GetString(buffer);
                        DataReceived?.Invoke(this, new SerialDataEventArgs(_portName, data));
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"串口 {_portName} 读取失败: {ex.Message}");
                }
            }
            
        }

        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Serilog.Log.Error($"串口 {_portName} 错误: {e.EventType}");
            Task.Delay(3000).ContinueWith(t =>
            {
                if (!_disposed)
                {
                    Cleanup();
                    Start();
                }
            });
        }

        /// <summary>
        /// Cancels the send loop and waits up to 500 ms for it, then unhooks the handlers, empties
        /// both buffers, and closes and disposes the port. Errors are logged instead of thrown.
        /// StatusChanged with false is raised in every case, including when no port was open.
        /// </summary>
        private void Cleanup()
        {
            // 取消发送任务
            try
            {
                _sendCts?.Cancel();
                if (_sendTask != null && !_sendTask.Wait(500))
                {
                    Serilog.Log.Warning($"端口 {_portName} 发送任务未正常结束");
                }
                // 关闭端口
                if (_serialPort != null)
                {
                    _serialPort.DataReceived -= SerialPort_DataReceived;
                    _serialPort.ErrorReceived -= SerialPort_ErrorReceived;

                    try
                    {
                        if (_serialPort.IsOpen)
                        {
                            // 清空缓冲区
                            _serialPort.DiscardInBuffer();
                            _serialPort.DiscardOutBuffer();

                            _serialPort.Close();
                        }
                        _serialPort.Dispose();
                    }
                    finally
                    {
                        // Set to null in finally so that IsConnected reads false even if Close or
                        // Dispose threw.
                        _serialPort = null;

                        // 强制释放系统端口资源 (针对Windows)
                        ReleaseSystemPort(_portName);
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error($"清理端口 {_portName} 时出错: {ex.Message}");
            }
            finally
            {
                StatusChanged?.Invoke(this, new PortStatusEventArgs(_portName, false));
            }
        }
        /// <summary>
        /// 强制释放系统接口
        /// </summary>
        private static void ReleaseSystemPort(string portName)
        {
            try
            {
                string escapedName = portName?.Replace("\\", "\\\\").Replace("'", "\\'");
                using (var searcher = new ManagementObjectSearcher(
                    $"SELECT * FROM Win32_SerialPort WHERE DeviceID = '{escapedName}'"))
                {
                    foreach (var obj in searcher.Get())
                    {
                        using (ManagementObject port = new ManagementObject(obj["PNPDeviceID"].ToString()))
                        {
                            port.InvokeMethod("Reset", null);
                        }
                    }
                }
            }
            catch { /* 忽略权限错误等 */ }
        }
        /// <summary>
        /// _disposed is set before Cleanup, so SendLoop and the DataReceived handler see it and
        /// stop. Only the first call does any work.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Cleanup();
            _commandEvent.Dispose();
            _sendCts?.Dispose();
        }
    }

    /// <summary>
    /// Carries a port name and a decoded text chunk.
    /// </summary>
    public class SerialDataEventArgs : EventArgs
    {
        public string PortName { get; }
        public string Data { get; }

        public SerialDataEventArgs(string portName, string data)
        {
            PortName = portName;
            Data = data;
        }
    }

    /// <summary>
    /// Carries a port name and whether the port is now open.
    /// </summary>
    public class PortStatusEventArgs : EventArgs
    {
        public string PortName { get; }
        public bool IsConnected { get; }

        public PortStatusEventArgs(string portName, bool isConnected)
        {
            PortName = portName;
            IsConnected = isConnected;
        }
    }

    /// <summary>
    /// Carries the full list from one scan; AvailablePorts is the list object UpdatePortList built,
    /// not a copy.
    /// </summary>
    public class PortListUpdatedEventArgs : EventArgs
    {
        public List<string> AvailablePorts { get; }

        public PortListUpdatedEventArgs(List<string> availablePorts)
        {
            AvailablePorts = availablePorts;
        }
    }
}
