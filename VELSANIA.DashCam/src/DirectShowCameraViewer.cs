/*
 * Finds a DirectShow video capture device by a VID/PID string and builds a filter graph that
 * routes its capture stream through a sample grabber. It then runs the graph and hands each
 * buffered frame to FrameReceived subscribers. StartCamera tries two graph layouts in turn: first
 * source to grabber, with an optional color converter between them; then source through the
 * grabber into a windowless renderer added as Video Mixing Renderer 9. Each attempt starts from a
 * fresh graph. Once a layout connects, the grabber's connected media type sets FrameWidth,
 * FrameHeight, BitCount and Stride, which BufferCB uses to check buffer sizes. StopCamera and
 * Dispose both end in ReleaseComObjects.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DirectShowLib;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using static VELSANIA.DashCam.UsbTest.Tools;
using Exception = System.Exception;

/// <summary>
/// Implements ISampleGrabberCB so the grabber can call BufferCB for each sample on a DirectShow
/// thread rather than on the thread that called StartCamera.
/// </summary>
public class DirectShowCameraViewer : IDisposable, ISampleGrabberCB
{
    public string DeviceName { get; private set; }
    public string DevicePath { get; private set; }
    /// <summary>
    /// FrameWidth, FrameHeight, BitCount and Stride stay zero until an UpdateVideoFormatInfo method
    /// reads a connected format.
    /// </summary>
    public int FrameWidth { get; private set; }
    public int FrameHeight { get; private set; }
    public int BitCount { get; private set; }
    public int Stride { get; private set; }
    public bool IsRunning => isRunning;
    /// <summary>
    /// Holds "Standard" or "VMR9" after a successful start, depending on which layout connected; it
    /// appears only in the start log line.
    /// </summary>
    string _usedScheme = "";

    /// <summary>
    /// Only one graph exists at a time: InitializeFilterGraph releases the previous graph before
    /// creating a new one, and mediaControl is this same object cast to IMediaControl.
    /// </summary>
    private IFilterGraph2 graphBuilder;
    private ICaptureGraphBuilder2 captureGraphBuilder;
    private IBaseFilter sourceFilter;
    private IBaseFilter sampleGrabberFilter;
    private IBaseFilter vmr9Filter;
    private IBaseFilter colorConverterFilter;
    private ISampleGrabber sampleGrabber;
    private IMediaControl mediaControl;
    private IAMStreamConfig streamConfig;

    private bool isRunning;
    private bool disposed;
    /// <summary>
    /// Set for the whole run of a BufferCB call; a callback that arrives while it is set drops its
    /// frame. It is volatile so the callback thread reads the latest write.
    /// </summary>
    private volatile bool isProcessingFrame; // 线程安全
    /// <summary>
    /// Started by StartCamera and restarted by BufferCB once per second for the frame-rate log;
    /// StopCamera stops it.
    /// </summary>
    private Stopwatch frameTimer = new Stopwatch();
    private int frameCount;
    /// <summary>
    /// Subscribers receive the raw buffer pointer and its byte length on the grabber's callback
    /// thread; nothing is copied before the call.
    /// </summary>
    public event Action<IntPtr, int> FrameReceived;

    /// <summary>
    /// 启动摄像头捕获
    /// </summary>
    /// <param name="vidPid">摄像头设备的VID/PID标识</param>
    public void StartCamera(string vidPid)
    {
        // A second call on a running viewer returns without touching the graph.
        if (isRunning)
        {
            return;
        }
        LogEnvironmentInfo();
        try
        {
            Log.Error($"尝试启动摄像头 {vidPid}...");
            // 1. 查找目标摄像头设备
            var cameraDevice = FindCameraByVidPid(vidPid);
            // A missing device becomes an exception here, so the catch below handles it in the
            // same way as a graph failure.
            if (cameraDevice == null)
            {
                throw new Exception($"未找到匹配的摄像头 (VID/PID: {vidPid})");
            }

            DeviceName = cameraDevice.Name;
            DevicePath = cameraDevice.DevicePath;
            Log.Error($"找到摄像头: {DeviceName}");
            // The VMR9 layout is tried only when the standard layout returns false. Each layout
            // rebuilds the graph, so the second one does not reuse the first one's source or
            // grabber.
            if (TryBuildWithSampleGrabberOnly(cameraDevice))
            {
                _usedScheme = "Standard";
                Log.Error("标准 SampleGrabber 方案成功");
            }
            else if (TryBuildWithVMR9AndSampleGrabber(cameraDevice))
            {
                _usedScheme = "VMR9";
                Log.Error($"VMR9 + SampleGrabber 方案成功");
            }
            else
            {
                throw new Exception("所有连接方案均失败");
            }
            // 7. 获取实际视频格式
            UpdateVideoFormatInfo();

            // 8. 启动图形
            StartGraph();

            // isRunning turns true only after the graph runs, so BufferCB drops any frames
            // delivered during StartGraph's pause and run.
            isRunning = true;
            frameTimer.Start();
            Log.Error($"摄像头成功启动，分辨率: {FrameWidth}x{FrameHeight}，使用方案: {_usedScheme}");
        }
        catch (Exception ex)
        {
            // Releases whatever the failed attempt built; isRunning is still false, so StopCamera
            // only releases COM objects. The exception is then rethrown wrapped with the VID/PID.
            Dispose();
            Log.Error(ex, "摄像头启动失败");
            throw new Exception($"摄像头启动失败 (VID/PID: {vidPid})", ex);
        }
    }

    /// <summary>
    /// Adds the filter created from this CLSID under the name Video Rotation Filter and asks it
    /// through IAMVideoRotation for 180 on its first input pin. It then renders source → that
    /// filter → grabber. Any exception falls back to rendering source straight to the grabber.
    /// graphBuilder, captureGraphBuilder, sourceFilter and sampleGrabberFilter must already be set.
    /// </summary>
    private void AddRotationFilter()
    {
        try
        {
            var rotationFilter = (IBaseFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("C6E13360-30AC-11D0-A18C-00A0C9118956")));
            DsError.ThrowExceptionForHR(graphBuilder.AddFilter(rotationFilter, "Video Rotation Filter"));

            IPin pin = DsFindPin.ByDirection(rotationFilter, PinDirection.Input, 0);
            if (pin != null)
            {
                // A negative HRESULT here is only logged; the stream is still routed through the
                // filter.
                if (((IAMVideoRotation)rotationFilter).put_Rotation(pin, 180) < 0)
                {
                    Log.Error("设置旋转角度失败");
                }
                // The pin is released whether or not the rotation call succeeded.
                Marshal.ReleaseComObject(pin);
            }

            // 重新连接：摄像头 → 旋转滤镜 → SampleGrabber
            DsError.ThrowExceptionForHR(captureGraphBuilder.RenderStream(
                PinCategory.Capture,
                MediaType.Video,
                sourceFilter,
                rotationFilter, // 带旋转滤镜
                sampleGrabberFilter));
        }
        catch (Exception ex)
        {
            Log.Error("添加旋转滤镜失败: " + ex.Message);
            // 回退：直接连接
            captureGraphBuilder.RenderStream(
                PinCategory.Capture,
                MediaType.Video,
                sourceFilter,
                null, // 无旋转滤镜
                sampleGrabberFilter);
        }
    }

    /// <summary>
    /// A decoder is added only when the device path contains "H264" or the name contains "H.264"
    /// (ordinal, case-sensitive). It is only placed in the graph, not connected;
    /// TryConnectionWithDecoder later finds it by the name "H264 Decoder".
    /// </summary>
    private void TryAddDecoderFilter()
    {
        try
        {
            // 根据压缩格式添加解码器
            if (DevicePath.Contains("H264") || DeviceName.Contains("H.264"))
            {
                // The H264 subtype GUID is passed to CreateFilter as a CLSID; when no COM class is
                // registered under it, the result is null and nothing is added.
                var decoder = CreateFilter(MediaSubType.H264);
                if (decoder != null)
                {
                    graphBuilder.AddFilter(decoder, "H264 Decoder");
                    Log.Error("已添加H264解码器");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("添加解码器失败: " + ex.Message);
        }
    }
    /// <summary>
    /// Returns null both when no type is registered for the CLSID and when creating the instance
    /// throws.
    /// </summary>
    private IBaseFilter CreateFilter(Guid filterClsid)
    {
        try
        {
            Type filterType = Type.GetTypeFromCLSID(filterClsid);
            return filterType != null ? (IBaseFilter)Activator.CreateInstance(filterType) : null;
        }
        catch
        {
            return null;
        }
    }



    /// <summary>
    /// Needs graphBuilder already created; a failed AddFilter throws before the grabber is
    /// configured.
    /// </summary>
    private void AddAndConfigureSampleGrabber()
    {
        // 创建 Sample Grabber
        sampleGrabberFilter = new SampleGrabber() as IBaseFilter;
        DsError.ThrowExceptionForHR(graphBuilder.AddFilter(sampleGrabberFilter, "Sample Grabber"));
        sampleGrabber = (ISampleGrabber)sampleGrabberFilter;
        ConfigureSampleGrabber();
    }

    /// <summary>
    /// Walks the subtypes in order (RGB24, RGB32, YUY2, MJPG, IYUV) and keeps the first one that
    /// SetMediaType accepts with a non-negative HRESULT. An exception on one subtype is logged and
    /// the next one is tried.
    /// </summary>
    private void ConfigureSampleGrabber()
    {
        // 尝试多种格式组合
        var formats = new[] {
            MediaSubType.RGB24,
            MediaSubType.RGB32,
            MediaSubType.YUY2,
            MediaSubType.MJPG,
            MediaSubType.IYUV
        };
        bool formatSet = false;

        foreach (var format in formats)
        {
            try
            {
                AMMediaType mediaType = new AMMediaType
                {
                    majorType = MediaType.Video,
                    subType = format,
                    formatType = FormatType.VideoInfo
                };

                if (sampleGrabber.SetMediaType(mediaType) >= 0)
                {
                    formatSet = true;
                    Log.Error($"成功设置采集格式: {format}");
                    break;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"设置格式 {format} 失败: {ex.Message}");
            }
        }

        if (!formatSet)
        {
            Log.Error("无法设置特定媒体类型，将使用默认格式");
        }

        // Buffering on and one-shot off keep the grabber delivering every sample; callback mode 1
        // routes samples to BufferCB rather than SampleCB.
        sampleGrabber.SetBufferSamples(true);
        sampleGrabber.SetOneShot(false);
        sampleGrabber.SetCallback(this, 1);
    }
    /// <summary>
    /// Tries four strategies in order and stops at the first success. The decoder step can only
    /// succeed if TryAddDecoderFilter has already put a filter named "H264 Decoder" into the graph.
    /// </summary>
    private bool TryConnectFilters()
    {
        // 方法1: 直接连接 (摄像头 → SampleGrabber)
        if (TryStandardConnection())
            return true;

        // 方法2: 添加解码器 (摄像头 → 解码器 → SampleGrabber)
        if (TryConnectionWithDecoder())
            return true;

        // 方法3: 手动引脚连接
        if (TryManualConnection())
            return true;

        // 方法4: 智能连接
        if (TrySmartConnection())
            return true;

        Log.Error("所有连接方法均失败");
        return false;
    }

    private bool TryStandardConnection()
    {
        try
        {
            // With a null intermediate filter, RenderStream may insert whatever filters it needs
            // between the capture pin and the grabber.
            int hr = captureGraphBuilder.RenderStream(
                PinCategory.Capture,
                MediaType.Video,
                sourceFilter,
                null,
                sampleGrabberFilter);

            if (hr >= 0)
            {
                Log.Error("标准连接成功 (摄像头 -> SampleGrabber)");
                return true;
            }
        }
        catch (Exception ex)
        {
            Log.Error("标准连接失败: " + ex.Message);
        }
        return false;
    }

    private bool TryConnectionWithDecoder()
    {
        try
        {
            // 查找解码器
            var decoder = FindFilterByName("H264 Decoder");
            if (decoder != null)
            {
                int hr = captureGraphBuilder.RenderStream(
                    PinCategory.Capture,
                    MediaType.Video,
                    sourceFilter,
                    decoder,
                    sampleGrabberFilter);

                if (hr >= 0)
                {
                    Log.Error("解码器连接成功 (摄像头 -> 解码器 -> SampleGrabber)");
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("解码器连接失败: " + ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Enumerates the graph's filters and returns the first whose name contains the given text
    /// (ordinal, case-sensitive), or null. Next returns 0 while it fetches a filter, and any other
    /// value ends the loop.
    /// </summary>
    private IBaseFilter FindFilterByName(string name)
    {
        IEnumFilters enumFilters;
        graphBuilder.EnumFilters(out enumFilters);
        IBaseFilter[] filter = new IBaseFilter[1];
        while (enumFilters.Next(1, filter, IntPtr.Zero) == 0)
        {
            FilterInfo info;
            filter[0].QueryFilterInfo(out info);
            if (info.achName.Contains(name))
                return filter[0];
        }
        return null;
    }

    /// <summary>
    /// Connects the source's first capture-category pin to the grabber's first input pin with the
    /// graph's Connect, which can insert intermediate filters to make the types match.
    /// </summary>
    private bool TryManualConnection()
    {
        try
        {
            IPin sourcePin = DsFindPin.ByCategory(sourceFilter, PinCategory.Capture, 0);
            IPin grabberPin = DsFindPin.ByDirection(sampleGrabberFilter, PinDirection.Input, 0);

            if (sourcePin != null && grabberPin != null)
            {
                int hr = graphBuilder.Connect(sourcePin, grabberPin);
                if (hr >= 0)
                {
                    Log.Error("手动引脚连接成功");
                    return true;
                }
                else
                {
                    Log.Error($"手动连接失败 (HRESULT: 0x{hr:X8})");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("手动连接失败: " + ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Adds a null renderer, then connects the source's capture pin with no input pin given. Only
    /// the HRESULT of Connect decides success, and the null renderer stays in the graph either way.
    /// </summary>
    private bool TrySmartConnection()
    {
        try
        {
            // 添加空渲染器来强制连接
            IBaseFilter nullRenderer = new NullRenderer() as IBaseFilter;
            graphBuilder.AddFilter(nullRenderer, "Null Renderer");

            // 连接到空渲染器
            IPin sourcePin = DsFindPin.ByCategory(sourceFilter, PinCategory.Capture, 0);
            int hr = graphBuilder.Connect(sourcePin, null);

            if (hr >= 0)
            {
                Log.Error("智能连接成功");
                return true;
            }
        }
        catch (Exception ex)
        {
            Log.Error("智能连接失败: " + ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Builds a new graph with the camera source, an optional color converter and an RGB24 grabber,
    /// then renders capture video through them. Every failure is logged and reported as false
    /// rather than thrown.
    /// </summary>
    private bool TryBuildWithSampleGrabberOnly(DsDevice camera)
    {
        try
        {
            Log.Error("尝试标准 SampleGrabber 方案...");

            InitializeFilterGraph();
            AddSourceFilter(camera);

            // ✅ 添加颜色转换器
            Type converterType = Type.GetTypeFromCLSID(new Guid("{1643E180-90F5-11CE-97D5-00AA0055595A}"));
            // When the CLSID has no registered type, the converter is skipped and the else branch
            // below renders straight to the grabber.
            if (converterType != null)
            {
                colorConverterFilter = (IBaseFilter)Activator.CreateInstance(converterType);
                if (graphBuilder.AddFilter(colorConverterFilter, "Color Space Converter") >= 0)
                {
                    Log.Error("颜色转换器已添加");
                }
                else
                {
                    // Cleared so that the later branch renders without the converter when adding
                    // it failed.
                    colorConverterFilter = null;
                    Log.Error("添加颜色转换器失败");
                }
            }

            // 添加 Sample Grabber
            sampleGrabberFilter = new SampleGrabber() as IBaseFilter;
            if (graphBuilder.AddFilter(sampleGrabberFilter, "Sample Grabber") < 0)
                return false;

            sampleGrabber = (ISampleGrabber)sampleGrabberFilter;

            // Requesting RGB24 on the grabber means RenderStream must deliver RGB24 at the
            // grabber's input, with the converter available as a step in between.
            AMMediaType mediaType = new AMMediaType
            {
                majorType = MediaType.Video,
                subType = MediaSubType.RGB24,  // ✅ 使用 RGB24
                formatType = FormatType.VideoInfo
            };

            sampleGrabber.SetMediaType(mediaType);
            sampleGrabber.SetBufferSamples(true);
            sampleGrabber.SetOneShot(false);
            sampleGrabber.SetCallback(this, 1);

            int hr;
            // ✅ 连接：摄像头 → 颜色转换器 → Sample Grabber
            if (colorConverterFilter != null)
            {
                // Passing the converter as the intermediate filter makes the route source →
                // converter → grabber.
                hr = captureGraphBuilder.RenderStream(
                    PinCategory.Capture,
                    MediaType.Video,
                    sourceFilter,
                    colorConverterFilter,
                    sampleGrabberFilter
                );
            }
            else
            {
                hr = captureGraphBuilder.RenderStream(
                    PinCategory.Capture,
                    MediaType.Video,
                    sourceFilter,
                    null,
                    sampleGrabberFilter
                );
            }

            // Any non-negative HRESULT counts as connected.
            if (hr >= 0)
            {
                Log.Error("标准方案连接成功");
                return true;
            }
            else
            {
                Log.Error($"标准方案连接失败: HRESULT=0x{hr:X8}");
                return false;
            }
        }
        catch (Exception ex)
        {
            Log.Error("标准方案异常: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Builds a new graph in which the grabber sits between the camera and a renderer added as
    /// Video Mixing Renderer 9. It returns false, without throwing, on any failure; StartCamera
    /// then throws and releases whatever was built.
    /// </summary>
    private bool TryBuildWithVMR9AndSampleGrabber(DsDevice camera)
    {
        try
        {
            Log.Error("尝试 VMR9 + SampleGrabber 方案...");

            // 1. 初始化并添加摄像头
            InitializeFilterGraph();
            AddSourceFilter(camera);

            // 2. 添加 VMR9 作为终点渲染器
            Type vmr9Type = Type.GetTypeFromCLSID(new Guid("{51B4ABF3-748F-4E3B-A276-C828330E926A}"));
            if (vmr9Type == null)
            {
                Log.Error("无法创建 VMR9 滤镜");
                return false;
            }

            vmr9Filter = (IBaseFilter)Activator.CreateInstance(vmr9Type);
            int hr = graphBuilder.AddFilter(vmr9Filter, "Video Mixing Renderer 9");
            if (hr < 0)
            {
                Log.Error($"添加 VMR9 滤镜失败: 0x{hr:X8}");
                return false;
            }

            // 3. 配置 VMR9 为无窗口模式
            try
            {
                var vmrConfig = (IVMRFilterConfig9)vmr9Filter;
                // Failures while setting windowless mode or the video position are only logged;
                // the renderer is still used as the end of the chain.
                hr = vmrConfig.SetRenderingMode(VMR9Mode.Windowless);
                if (hr >= 0)
                {
                    Log.Error("VMR9 设置为无窗口模式");
                    var vmrWindowless = (IVMRWindowlessControl9)vmr9Filter;
                    // A null source rectangle and a one-pixel destination rectangle; no clipping
                    // window is set here.
                    vmrWindowless.SetVideoPosition(null, new DsRect(0, 0, 1, 1));
                }
            }
            catch (Exception ex)
            {
                Log.Error("配置 VMR9 模式失败: " + ex.Message);
            }

            // 4. 添加 Sample Grabber（在中间拦截）
            sampleGrabberFilter = new SampleGrabber() as IBaseFilter;
            hr = graphBuilder.AddFilter(sampleGrabberFilter, "Sample Grabber");
            if (hr < 0)
            {
                Log.Error($"添加 SampleGrabber 失败: 0x{hr:X8}");
                return false;
            }

            sampleGrabber = (ISampleGrabber)sampleGrabberFilter;

            // 4. 配置媒体类型
            AMMediaType mediaType = new AMMediaType
            {
                majorType = MediaType.Video,
                subType = MediaSubType.RGB24,
                formatType = FormatType.VideoInfo
            };

            sampleGrabber.SetMediaType(mediaType);
            sampleGrabber.SetBufferSamples(true);
            sampleGrabber.SetOneShot(false);
            sampleGrabber.SetCallback(this, 1);

            // 5. 连接链路：摄像头 → SampleGrabber → VMR9
            hr = captureGraphBuilder.RenderStream(
                PinCategory.Capture,
                MediaType.Video,
                sourceFilter,
                sampleGrabberFilter,  // 中间滤镜
                vmr9Filter            // 终点渲染器
            );

            // Any non-negative HRESULT counts as connected.
            if (hr >= 0)
            {
                Log.Error("VMR9 方案连接成功");
                return true;
            }
            else
            {
                Log.Error($"VMR9 方案连接失败: HRESULT=0x{hr:X8}");
                return false;
            }
        }
        catch (Exception ex)
        {
            Log.Error("VMR9 方案异常: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// 根据VID/PID查找对应的摄像头设备
    /// </summary>
    private DsDevice FindCameraByVidPid(string vidPid)
    {
        // Enumerates every registered video input device.
        var devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
        if (devices.Length == 0)
        {
            Log.Error("系统中未找到任何摄像头设备");
            return null;
        }

        foreach (var device in devices)
        {
            // Compares the VID/PID taken from each device path with the argument, ordinal and
            // ignoring case; the first match wins and any later duplicates are ignored.
            if (string.Equals(device.DevicePath.ExtractVidPid(), vidPid,
                StringComparison.OrdinalIgnoreCase))
            {
                return device;
            }
        }
        return null;
    }

    /// <summary>
    /// Releases the previous graph and capture builder before creating new ones. It then attaches
    /// the capture builder to the graph so that RenderStream and FindInterface act on this graph.
    /// </summary>
    private void InitializeFilterGraph()
    {
        if (graphBuilder != null)
        {
            Marshal.ReleaseComObject(graphBuilder);
            graphBuilder = null;
        }
        if (captureGraphBuilder != null)
        {
            Marshal.ReleaseComObject(captureGraphBuilder);
            captureGraphBuilder = null;
        }

        graphBuilder = (IFilterGraph2)new FilterGraph();
        captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
        captureGraphBuilder.SetFiltergraph((IGraphBuilder)graphBuilder);
    }

    /// <summary>
    /// 添加源滤镜并获取配置接口
    /// </summary>
    private void AddSourceFilter(DsDevice camera)
    {
        // Binds the device moniker to a source filter named after the device; a failure throws
        // here and is caught by the calling Try method.
        int hr = graphBuilder.AddSourceFilterForMoniker(camera.Mon, null, camera.Name, out sourceFilter);
        DsError.ThrowExceptionForHR(hr);

        // 获取视频配置接口
        object configObj;
        // A failure to find IAMStreamConfig is not fatal; streamConfig is read only by
        // UpdateVideoFormatInfo1.
        hr = captureGraphBuilder.FindInterface(
            PinCategory.Capture,
            MediaType.Video,
            sourceFilter,
            typeof(IAMStreamConfig).GUID,
            out configObj
        );

        if (hr >= 0)
        {
            streamConfig = (IAMStreamConfig)configObj;
            Log.Error("成功获取 IAMStreamConfig 接口");
        }
        else
        {
            Log.Error($"获取 IAMStreamConfig 失败: 0x{hr:X8}");
            streamConfig = null;  // ✅ 标记为不可用
        }
    }

    /// <summary>
    /// 获取实际的视频格式信息
    /// </summary>
    private void UpdateVideoFormatInfo()
    {
        // Throws if the grabber has no connected media type. Only a VideoInfo format block sets
        // the properties; any other format type leaves them unchanged. Width and Height are kept
        // as reported, sign included. Stride is rounded up to a multiple of 4: width 641 at 24
        // bits gives 641*3 = 1923, then (1923+3) & ~3 = 1924.
        AMMediaType mediaType = new AMMediaType();
        try
        {
            DsError.ThrowExceptionForHR(sampleGrabber.GetConnectedMediaType(mediaType));

            if (mediaType.formatType == FormatType.VideoInfo)
            {
                VideoInfoHeader vih = (VideoInfoHeader)
                    Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                FrameWidth = vih.BmiHeader.Width;
                FrameHeight = vih.BmiHeader.Height;
                BitCount = vih.BmiHeader.BitCount;
                Stride = FrameWidth * (BitCount / 8);
                Stride = (Stride + 3) & ~3; // 4字节对齐
                Log.Error($"实际视频格式: {FrameWidth}x{FrameHeight} {mediaType.subType} Stride:{Stride}");
            }
        }
        finally
        {
            // Frees the format block whether or not parsing succeeded.
            DsUtils.FreeAMMediaType(mediaType);
        }
    }

    /// <summary>
    /// Reads the format from the grabber or, failing that, from streamConfig. It takes absolute
    /// width and height and treats a zero BitCount as 24. Any failure leaves fixed defaults.
    /// Example: width 1280 at 24 bits gives 3840 bytes per row, already a multiple of 4.
    /// </summary>
    private void UpdateVideoFormatInfo1()
    {
        AMMediaType mediaType = new AMMediaType();

        try
        {
            // 方法1: 尝试从 SampleGrabber 获取
            int hr = -1;

            if (sampleGrabber != null)
            {
                hr = sampleGrabber.GetConnectedMediaType(mediaType);
                if (hr >= 0)
                {
                    Log.Error("从 SampleGrabber 获取到格式");
                }
            }

            // 方法2: 如果失败，尝试从 streamConfig 获取
            if (hr < 0)
            {
                if (streamConfig != null)
                {
                    // GetFormat replaces mediaType with the type it returns, so the object freed
                    // in finally is that one.
                    hr = streamConfig.GetFormat(out mediaType);
                    if (hr >= 0)
                    {
                        Log.Error("从 StreamConfig 获取到格式");
                    }
                }
            }

            if (hr >= 0 && mediaType.formatType == FormatType.VideoInfo)
            {
                VideoInfoHeader vih = (VideoInfoHeader)
                    Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                FrameWidth = Math.Abs(vih.BmiHeader.Width);
                FrameHeight = Math.Abs(vih.BmiHeader.Height);
                BitCount = vih.BmiHeader.BitCount;

                if (BitCount == 0)
                {
                    BitCount = 24;  // 默认值
                }

                Stride = FrameWidth * (BitCount / 8);
                Stride = (Stride + 3) & ~3; // 4字节对齐

                Log.Error($"实际视频格式: {FrameWidth}x{FrameHeight}, " +
                    $"BitCount={BitCount}, Stride={Stride}");
            }
            else
            {
                // 使用默认值
                FrameWidth = 960;
                FrameHeight = 544;
                BitCount = 24;
                Stride = 2880;  // (960 * 3 + 3) & ~3
                Log.Error($"使用默认格式: {FrameWidth}x{FrameHeight}");
            }
        }
        catch (Exception ex)
        {
            Log.Error("获取视频格式失败: " + ex.Message);

            // 使用默认值
            FrameWidth = 960;
            FrameHeight = 544;
            BitCount = 24;
            Stride = 2880;
        }
        finally
        {
            DsUtils.FreeAMMediaType(mediaType);
        }
    }
    /// <summary>
    /// 启动媒体控制
    /// </summary>
    private void StartGraph()
    {
        // Throws if no layout created a graph.
        if (graphBuilder == null)
        {
            throw new Exception("图未初始化");
        }

        mediaControl = (IMediaControl)graphBuilder;

        // 先暂停，让图准备好
        int hr = mediaControl.Pause();
        if (hr < 0)
        {
            Log.Error($"Pause 失败: 0x{hr:X8}");
            // 不立即抛出异常，尝试继续
        }

        // 等待一下让摄像头初始化
        System.Threading.Thread.Sleep(200);

        // 启动
        hr = mediaControl.Run();
        if (hr < 0)
        {
            Log.Error($"Run 失败: 0x{hr:X8}");
            DsError.ThrowExceptionForHR(hr);
        }

        Log.Error("图启动成功");
    }

    /// <summary>
    /// 记录环境信息（调试用）
    /// </summary>
    private void LogEnvironmentInfo()
    {
        var opVersion = Environment.OSVersion;
        Log.Error($"环境信息: OS={opVersion}");
    }

    /// <summary>
    /// 停止摄像头
    /// </summary>
    public void StopCamera()
    {
        // A camera that never started skips the stop and only releases whatever COM objects a
        // failed start left behind.
        if (!isRunning)
        {
            ReleaseComObjects();
            return;
        }

        try
        {
            // Clearing isRunning makes any later BufferCB call drop its frame. Errors here are
            // logged, and the COM objects are released in finally either way.
            frameTimer.Stop();
            mediaControl?.Stop();
            isRunning = false;
            Log.Error("摄像头已停止");
        }
        catch (Exception ex)
        {
            Log.Error("停止摄像头时出错: " + ex.Message);
        }
        finally
        {
            ReleaseComObjects();
        }
    }

    /// <summary>
    /// Releases the grabber interfaces and filters, then the builders and graph, then mediaControl
    /// and streamConfig, nulling each field it releases.
    /// </summary>
    private void ReleaseComObjects()
    {
        SafeRelease(ref sampleGrabber);
        SafeRelease(ref sampleGrabberFilter);
        SafeRelease(ref vmr9Filter);
        SafeRelease(ref colorConverterFilter);
        SafeRelease(ref sourceFilter);
        SafeRelease(ref captureGraphBuilder);
        SafeRelease(ref graphBuilder);
        SafeRelease(ref mediaControl);
        SafeRelease(ref streamConfig);
    }

    /// <summary>
    /// Only COM objects are released and nulled; a null or non-COM value is left as it is.
    /// </summary>
    private void SafeRelease<T>(ref T comObject) where T : class
    {
        if (comObject != null && Marshal.IsComObject(comObject))
        {
            Marshal.ReleaseComObject(comObject);
            comObject = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A second call does nothing once disposed is set; the false path only sets the flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                StopCamera();
            }
            disposed = true;
        }
    }

    // ISampleGrabberCB 接口实现
    public int SampleCB(double sampleTime, IMediaSample pSample)
    {
        // Not used while the callback mode is 1, which routes samples to BufferCB.
        return 0;
    }

    /// <summary>
    /// Drops the frame when the viewer is not running, a previous call is still busy, or the buffer
    /// is null or empty. A frame that passes the size check is passed to subscribers without
    /// copying. Every path returns 0, and exceptions thrown by subscribers are logged.
    /// </summary>
    public int BufferCB(double sampleTime, IntPtr pBuffer, int bufferLen)
    {
        // 快速检查
        if (!isRunning || isProcessingFrame || pBuffer == IntPtr.Zero || bufferLen <= 0)
        {
            return 0;
        }

        isProcessingFrame = true;
        try
        {
            // Counts every frame that gets past the first check, including frames later rejected
            // by the size check, over roughly one-second windows.
            frameCount++;
            if (frameTimer.Elapsed.TotalSeconds >= 1)
            {
                Log.Error($"当前帧率: {frameCount} FPS, 缓冲区: {bufferLen} bytes");
                frameCount = 0;
                frameTimer.Restart();
            }

            // 验证缓冲区大小
            int expectedSize = Stride * FrameHeight;

            // 兼容 RGB24 或 YUY2
            if (bufferLen < expectedSize)
            {
                // Width 641 and height 480 at 24 bits give a Stride of 1924, so the first check
                // wants 1924*480 = 923,520 bytes. A buffer of 1923*480 = 923,040 fails that check
                // but passes this unpadded one. Anything shorter drops the frame.
                int expectedRgb = (FrameWidth * 3) * FrameHeight;
                if (bufferLen >= expectedRgb)
                {
                    expectedSize = expectedRgb;
                }
                else
                {
                    return 0;
                }
            }

            // ✅ 直接通知，不创建任何对象
            FrameReceived?.Invoke(pBuffer, bufferLen);
            return 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "处理帧数据时发生错误");
            return 0;
        }
        finally
        {
            // Cleared in finally so that an exception in a subscriber does not block later frames.
            isProcessingFrame = false;
        }
    }
}
