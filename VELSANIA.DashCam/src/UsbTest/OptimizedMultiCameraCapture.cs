/*
 * Shows live video from USB cameras in WinForms PictureBoxes, with one DirectShowCameraViewer per
 * camera. StartCameraBySerialPort looks up the port's DeviceInfo in UsbSerialPortManager and turns
 * its hardware ID into the key that stores the viewer in _cameraViewers. Each viewer's
 * FrameReceived callback runs ProcessFrameFast, which copies the raw buffer into a vertically
 * flipped Bitmap and posts it to the PictureBox at the given index on the UI thread. _isRunning
 * starts false, so StartAllCamerasAsync must run before any frame is shown, and
 * StopAllCamerasInternal clears that flag before it empties the dictionary and disposes the
 * viewers.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;
using OpenCvSharp;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace VELSANIA.DashCam.UsbTest
    {
    class OptimizedMultiCameraCapture : IDisposable
    {
        // D3D resources
        private SharpDX.Direct3D11.Device _d3dDevice;
        private Texture2D _renderTarget;
        private RenderTargetView _renderTargetView;
        private SwapChain _swapChain;
        private VertexShader _vertexShader;
        private PixelShader _pixelShader;
        private InputLayout _inputLayout;
        private SharpDX.Direct3D11.Buffer _vertexBuffer;
        private SamplerState _samplerState;

        // Camera resources
        private volatile bool _isRunning;
        /// <summary>
        /// Display targets in index order; a camera's picBoxIndex selects one, and an out-of-range
        /// value makes GetPictureBoxByIndex throw, which loses that frame.
        /// </summary>
        private readonly PictureBox[] _pictureBoxes;
        private readonly System.Threading.Timer _hotplugTimer;
        private readonly SynchronizationContext _syncContext;

        // Current bitmap for rendering
        private Bitmap _currentBitmap1 = null;

        // Performance settings - 25fps
        private const int TargetFps = 25;
        private const int FrameIntervalMs = 4;

        // 异步帧处理队列
        private BlockingCollection<Mat> _frameQueue = new BlockingCollection<Mat>(boundedCapacity: 5);


        // Custom event for status change
        public event Action<string> CameraStatusChanged;
        public event Action CamerasRefreshed;

        // 摄像头查看器集合
        private Dictionary<string, DirectShowCameraViewer> _cameraViewers = new Dictionary<string, DirectShowCameraViewer>();
        /// <summary>
        /// Set by HasBuiltInCamera together with BuiltInCameraindex, the position of the first
        /// matching device in the DirectShow video input list.
        /// </summary>
        private bool isHasBuiltInCamera;
        private readonly object _lock = new object();
        private readonly object _viewersLock = new object(); // 保护_cameraViewers的访问
        private readonly object _bitmapLock = new object(); // 添加Bitmap锁
        private readonly object _frameLock =   new object(); // 用于线程安全地访问和更新共享的帧或图像资源。
       
        private readonly object _frameLock1 = new object(); // 用于线程安全地访问和更新共享的帧或图像资源。
        private readonly object _frameLock2 = new object(); // 用于线程安全地访问和更新共享的帧或图像资源。
        private readonly object _frameLock3 = new object(); // 用于线程安全地访问和更新共享的帧或图像资源。
        private int BuiltInCameraindex;
        /// <summary>
        /// Compared as case-insensitive substrings of each DirectShow device name.
        /// </summary>
        private string[] builtInCameraKeywords = { "Integrated", // 英特尔集成摄像头
    "内置",       // 中文设备中常见
    "Webcam",     // 通用标识
    "Front",      // 前置摄像头（默认关联内置摄像头）
    "IR Camera",  // 红外摄像头（Windows Hello 专用）
    "HD Camera",  // 部分笔记本厂商命名
    "FHD Camera", // 高清摄像头厂商命名
    "USB2.0 Camera", // 部分低成本内置摄像头
    "Lenovo",     // 联想设备关键词
    "HP",         // 惠普设备关键词
    "Dell",       // 戴尔设备关键词
    "Surface"     // 微软Surface设备关键词
         };
        private DateTime _lastRenderTime = DateTime.MinValue;
        private Dictionary<int, DeviceInfo> _cameraDeviceInfos = new Dictionary<int, DeviceInfo>();

        private UsbSerialPortManager _portManager;
        private CancellationTokenSource _cts1, _cts2, _cts3;
        private bool capture1restart;
        private bool capture2restart;
        private bool capture3restart;
        /// <summary>
        /// Both arguments are required and throw ArgumentNullException when null; the order of the
        /// PictureBox array fixes what every picBoxIndex means.
        /// </summary>
        public OptimizedMultiCameraCapture(PictureBox[] pictureBoxes, UsbSerialPortManager portManager)
        {
            _pictureBoxes = pictureBoxes ?? throw new ArgumentNullException(nameof(pictureBoxes));
            _portManager = portManager ?? throw new ArgumentNullException(nameof(portManager));
            // 获取当前SynchronizationContext
            _syncContext = SynchronizationContext.Current;

        }

        /// <summary>
        /// Detects the built-in camera first so its index is known. InitializeCamerasAsync then
        /// stops and disposes any existing viewers, which clears _isRunning, and sets the flag to
        /// true again under _lock. After this call no camera is open, and each camera is started on
        /// its own through StartCameraBySerialPort.
        /// </summary>
        public async Task StartAllCamerasAsync()
        {
          HasBuiltInCamera();//判断是否带有内置摄像头
          _isRunning = true;
           await InitializeCamerasAsync();
        }
        /// <summary>
        /// Takes the first DirectShow video input device whose name contains a keyword. With
        /// devices named "USB Video" and "Integrated Camera", the second one matches, so
        /// BuiltInCameraindex becomes 1 and the loop stops. Each name checked is also logged.
        /// </summary>
        public bool HasBuiltInCamera()
        {
            DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            if (devices.Length > 0) {//有摄像头连接
                for (int i = 0; i < devices.Length; i++) {
                    Serilog.Log.Error("摄像头=" + devices[i].Name);
                    // 检查设备名称是否包含任何预定义的内置摄像头关键词（比较时忽略大小写）
                    string deviceName =  devices[i].Name;

                    if (builtInCameraKeywords.Any(keyword => deviceName.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        // 设置标志位和索引，标记该设备为内置摄像头
                        isHasBuiltInCamera = true;
                        BuiltInCameraindex = i;
                        break; // 退出循环，无需继续检查其他设备
                    }
                }
            }
            return isHasBuiltInCamera;
        }

        private static string EscapeWmiQuery(string input)
        {
            return input?.Replace("\\", "\\\\").Replace("'", "''");
        }

        private async Task InitializeCamerasAsync()
        {
            lock (_lock)
            {
                // 停止现有摄像头
                StopAllCamerasInternal();

                _isRunning = true;
            }
        }

        private void ProcessFrame(string ComPortName, int picBoxIndex, nint pBuffer, int bufferLen)
        {
            if (!_isRunning || !this._cameraViewers.ContainsKey(ComPortName)) return;
            
                DirectShowCameraViewer cameraViewer = _cameraViewers[ComPortName];
            try
            {
                // 验证图像数据
                if (cameraViewer.FrameWidth <= 0 || cameraViewer.FrameHeight <= 0)
                {
                    return;
                }

                Bitmap currentBitmap = new Bitmap(cameraViewer.FrameWidth, cameraViewer.FrameHeight,
                       cameraViewer.Stride,
                       cameraViewer.BitCount == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppRgb,pBuffer);

                PictureBox pictureBox = GetPictureBoxByIndex(picBoxIndex);


                // 在UI线程更新PictureBox
                pictureBox?.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!pictureBox.IsDisposed)
                        {
                            var oldImage = pictureBox.Image;

                            pictureBox.Image = currentBitmap;
                         
                            // 释放旧图像
                            oldImage?.Dispose();
                        }
                    }
                    catch
                    {
                        // 忽略窗体关闭时的异常
                    }
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on whatever thread raises FrameReceived. The viewer is looked up under
        /// _viewersLock, so a frame that arrives after its viewer was removed, or before
        /// RefreshSingleCameraAsync stored it, is dropped. Frames with a zero or negative size are
        /// dropped too. Any exception, including a bad picture-box index, is swallowed and the
        /// frame is lost.
        /// </summary>
        private   void ProcessFrameFast(string ComPortName, int picBoxIndex, nint pBuffer, int bufferLen)
        {
            DirectShowCameraViewer cameraViewer;
            lock (_viewersLock)
            {
                if (!_isRunning || !this._cameraViewers.TryGetValue(ComPortName, out cameraViewer)) return;
            }

            if (cameraViewer.FrameWidth <= 0 || cameraViewer.FrameHeight <= 0)
            {
                return;
            }

            try
            {
                // 在非UI线程创建图像

               Bitmap currentBitmap = new Bitmap(cameraViewer.FrameWidth, cameraViewer.FrameHeight,
                        cameraViewer.Stride,
                        cameraViewer.BitCount == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppRgb,
                        pBuffer);

                // 快速翻转上下颠倒
                var srcData = currentBitmap.LockBits(new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height),
               ImageLockMode.ReadOnly, currentBitmap.PixelFormat);
                // A Bitmap with its own pixel memory receives the flipped rows, so the image
                // handed to the UI thread no longer depends on pBuffer.
                var flippedBitmap = new Bitmap(currentBitmap.Width, currentBitmap.Height, currentBitmap.PixelFormat);
                var dstData = flippedBitmap.LockBits(new Rectangle(0, 0, flippedBitmap.Width, flippedBitmap.Height),
                    ImageLockMode.WriteOnly, flippedBitmap.PixelFormat);

                // Only the visible bytes of each row are copied, because either stride may include
                // padding: a 640-pixel, 24-bit frame gives 3 bytes per pixel and 1920 bytes per
                // row.
                int bytesPerPixel = Image.GetPixelFormatSize(currentBitmap.PixelFormat) / 8;
                int heightInPixels = srcData.Height;
                int widthInBytes = srcData.Width * bytesPerPixel;
                IntPtr srcScan0 = srcData.Scan0;
                // The destination pointer starts at the last row and walks upward, so source row y
                // lands in row height-1-y: with a height of 480, row 0 goes to row 479 and row 479
                // goes to row 0.
                IntPtr dstScan0 = dstData.Scan0 + (heightInPixels - 1) * dstData.Stride;

                unsafe
                {
                    for (int y = 0; y < heightInPixels; y++)
                    {
                        byte* srcPtr = (byte*)srcScan0 + y * srcData.Stride;
                        byte* dstPtr = (byte*)dstScan0 - y * dstData.Stride;
                        System.Buffer.MemoryCopy(srcPtr, dstPtr, widthInBytes, widthInBytes);
                    }
                }

                // Both bitmaps are unlocked before the source is disposed; after that only
                // flippedBitmap remains, and the PictureBox that shows it owns it.
                currentBitmap.UnlockBits(srcData);
                flippedBitmap.UnlockBits(dstData);
                currentBitmap.Dispose();

                PictureBox pictureBox = GetPictureBoxByIndex(picBoxIndex);

                // 在UI线程更新PictureBox
                pictureBox?.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!pictureBox.IsDisposed)
                        {
                            var oldImage = pictureBox.Image;
                            pictureBox.Image = flippedBitmap;
                            oldImage?.Dispose(); // 释放之前的Bitmap
                        }
                    }
                    catch
                    {
                        // 忽略窗体关闭时的异常
                    }
                }));
            }
            catch (Exception)
            {
            }
        }

      
        private void ProcessFrame2(string ComPortName, int picBoxIndex, nint pBuffer, int bufferLen)
        {
                if (!_isRunning || !this._cameraViewers.ContainsKey(ComPortName)) return;

                DirectShowCameraViewer cameraViewer = _cameraViewers[ComPortName];
            try
            {
                if (cameraViewer.FrameWidth <= 0 || cameraViewer.FrameHeight <= 0)
                {
                    return;
                }


                Bitmap currentBitmap = new Bitmap(cameraViewer.FrameWidth, cameraViewer.FrameHeight,
                       cameraViewer.Stride,
                       cameraViewer.BitCount == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppRgb,
                       pBuffer);
                // 在非UI线程创建图像

                Bitmap flippedBitmap = new Bitmap(currentBitmap.Width, currentBitmap.Height);
                using (Graphics g = Graphics.FromImage(flippedBitmap))
                {
                    g.ScaleTransform(1, -1);
                    g.TranslateTransform(0, -currentBitmap.Height);
                    g.DrawImage(currentBitmap, 0, 0);
                }
                currentBitmap.Dispose();

                   PictureBox pictureBox = GetPictureBoxByIndex(picBoxIndex);
                // 在UI线程更新PictureBox
                pictureBox?.BeginInvoke(new Action(() =>
                {
                    try
                    {

                        if (!pictureBox.IsDisposed)
                        {
                            
                            var oldImage = pictureBox.Image;
                            pictureBox.Image = flippedBitmap;
                            oldImage?.Dispose(); // 释放之前的Bitmap
                        }
                       
                    }
                    catch
                    {
                        // 忽略窗体关闭时的异常
                    }
                }));
            }
            catch (Exception)
            {
            }
        }
        public int GetValidCapturesCount()
        {
            return _cameraViewers.Count();
        }
        private PictureBox GetPictureBoxByIndex(int index)
        {
            if (index < 0 || index >= _pictureBoxes.Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            return _pictureBoxes[index];
        }
        private int FindCameraIndexByHardwareId(string targetHardwareId)
        {
            string targetVidPid = Tools.ExtractVidPid(targetHardwareId);

            // 获取所有视频输入设备
            DsDevice[] captureDevices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            for (int i = 0; i < captureDevices.Length; i++)
            {
                if (Tools.ExtractVidPid(captureDevices[i].DevicePath) == targetVidPid)
                {
                    if (isHasBuiltInCamera)
                    { //有内建摄像头
                        if (i > BuiltInCameraindex)
                        {
                            return i;
                        }
                        else
                        {
                            return i + 1;
                        }

                    }
                    else
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns true once the serial port is found, not once the camera runs, because
        /// RefreshSingleCameraAsync catches and logs its own failures. The value
        /// Tools.ExtractVidPid returns for the port's hardware ID becomes both the viewer key and
        /// the argument to StartCamera.
        /// </summary>
        public bool StartCameraBySerialPort( string portName, int picboxindex )
        {
            IReadOnlyDictionary<string, DeviceInfo> usbDevices = _portManager.GetSerialDeviceInfos();
            usbDevices.TryGetValue(portName, out var targetDevice);

            if (targetDevice == null) {
                NotifyStatusChange($"串口 {portName} 不存在");
                return false;
            }
            string targetHardwareId = Tools.ExtractVidPid(targetDevice.HardwareId);

            this.RefreshSingleCameraAsync(targetHardwareId, picboxindex);

            return true;

        }

        // 添加一个新方法用于刷新单个摄像头
        public  void RefreshSingleCameraAsync(string VipPid, int picboxindex)
        {
            try
            {

                // 停止并释放现有摄像头
                DirectShowCameraViewer oldViewer = null;
                lock (_viewersLock)
                {
                    if (_cameraViewers.ContainsKey(VipPid))
                    {
                        oldViewer = _cameraViewers[VipPid];
                        _cameraViewers.Remove(VipPid);
                    }
                }
                oldViewer?.Dispose();

                // 尝试重新初始化
                   DirectShowCameraViewer CameraViewer = new DirectShowCameraViewer();
                    CameraViewer.StartCamera(VipPid);
                    // The handler captures VipPid and picboxindex, so this camera's frames keep
                    // going to the same PictureBox until the viewer is replaced.
                    CameraViewer.FrameReceived += (pBuffer, bufferLen) =>
                    {
                        /////摄像头和捕获独立解码
                        ProcessFrameFast(VipPid, picboxindex, pBuffer, bufferLen);
                    };
                    lock (_viewersLock)
                    {
                        _cameraViewers[VipPid] = CameraViewer;
                    }
                      NotifyStatusChange($"摄像头 {VipPid} 已连接(PicBox:{picboxindex})");

            }
            catch (Exception ex)
            {
                NotifyStatusChange($"摄像头 {VipPid} 连接失败: " + ex.Message);
            }
        }
        /// <summary>
        /// Status messages go to the Serilog log at Error level.
        /// </summary>
        private void NotifyStatusChange(string message)
        {
             Serilog.Log.Error(message);
        }

        /// <summary>
        /// Clears _isRunning first so ProcessFrameFast rejects frames during shutdown. It then
        /// moves the viewers into a local list under the lock and stops and disposes each one
        /// outside it. A viewer that throws is logged, and the remaining viewers are still stopped.
        /// </summary>
        private void StopAllCamerasInternal()
        {
            _isRunning = false;

            List<DirectShowCameraViewer> viewers;
            lock (_viewersLock)
            {
                viewers = new List<DirectShowCameraViewer>(_cameraViewers.Values);
                _cameraViewers.Clear();
            }

            foreach (var viewer in viewers)
            {
                try
                {
                    viewer.StopCamera();
                    viewer.Dispose();
                }
                catch (Exception ex)
                {
                    NotifyStatusChange($"停止摄像头时出错: {ex.Message}");
                }
            }
        }

        public void StopAllCameras()
        {
            _isRunning = false;
            StopAllCamerasInternal();
        }


        private void SafeReleaseCapture(VideoCapture capture)
        {
            try
            {
                capture?.Release();
                capture?.Dispose();
            }
            catch (Exception ex)
            {
                NotifyStatusChange($"释放摄像头资源时出错: {ex.Message}");
            }
        }

        /// <summary>
        /// Disposes the dependent states, buffers, shaders and views before the swap chain and the
        /// device; the null-conditional calls skip any resource that was never created.
        /// </summary>
        private void DisposeD3DResources()
        {
            _samplerState?.Dispose();
            _vertexBuffer?.Dispose();
            _inputLayout?.Dispose();
            _pixelShader?.Dispose();
            _vertexShader?.Dispose();
            _renderTargetView?.Dispose();
            _renderTarget?.Dispose();
            _swapChain?.Dispose();
            _d3dDevice?.Dispose();
        }

        /// <summary>
        /// Stops frame handling, releases the Direct3D objects, then stops and disposes the
        /// registered camera viewers.
        /// </summary>
        public void Dispose()
        {
            _isRunning = false;
            DisposeD3DResources();
            StopAllCamerasInternal();
        }
    }
}
