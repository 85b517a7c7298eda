// Stand-in for DirectShowLib (not served) and the USB (UVC) camera behind it: only the members
// DirectShowCameraViewer and OptimizedMultiCameraCapture call. The cameras are listed in the
// environment variable DASHCAM_UVC_DEVICES (device paths separated by ';', e.g.
// \\?\usb#vid_1a86&pid_7523&mi_02#6&2a3b&0&0002#{65e8773d-8f56-11d0-a3b9-00a0c9223196}).
// A running graph delivers a moving test pattern, bottom-up RGB24 640x480 at 25 fps, to the
// sample grabber's BufferCB.
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("FB6C4281-0353-11D1-905F-0000C0CC16BA");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB24 = new Guid("E436EB7D-524F-11CE-9F53-0020AF0BA770");
        public static readonly Guid RGB32 = new Guid("E436EB7E-524F-11CE-9F53-0020AF0BA770");
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00AA00389B71");
        public static readonly Guid MJPG = new Guid("47504A4D-0000-0010-8000-00AA00389B71");
        public static readonly Guid IYUV = new Guid("56555949-0000-0010-8000-00AA00389B71");
        public static readonly Guid H264 = new Guid("34363248-0000-0010-8000-00AA00389B71");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589F80-C356-11CE-BF01-00AA0055595A");
    }

    public enum PinDirection { Input, Output }

    public enum VMR9Mode { Windowed = 1, Windowless = 2, Renderless = 4 }

    public class DsDevice
    {
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public IMoniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            // Unlike DirectShowLib, which enumerates the system's devices of any category, this
            // stub lists only video input devices. It takes them from an environment variable,
            // gives them numbered names and leaves the moniker null.
            if (category != FilterCategory.VideoInputDevice) return new DsDevice[0];
            var paths = (Environment.GetEnvironmentVariable("DASHCAM_UVC_DEVICES") ?? "")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return paths.Select((p, i) => new DsDevice { Name = "USB Video Device " + i, DevicePath = p }).ToArray();
        }
    }

    public class DsRect
    {
        public int left, top, right, bottom;
        public DsRect(int left, int top, int right, int bottom)
        {
            this.left = left; this.top = top; this.right = right; this.bottom = bottom;
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0) Marshal.ThrowExceptionForHR(hr);
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mediaType)
        {
            if (mediaType.formatPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(mediaType.formatPtr);
            mediaType.formatPtr = IntPtr.Zero;
            mediaType.formatSize = 0;
        }
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public Guid formatType;
        public int formatSize;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    public struct FilterInfo
    {
        public string achName;
    }

    public interface IPin { }

    public interface IMediaSample { }

    // A COM interface, so that the Windows filters the viewer makes by CLSID can be cast to it
    // (the stand-in graph then refuses them and connects its own filters).
    [ComImport, Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseFilter
    {
        int QueryFilterInfo(out FilterInfo info);
    }

    public interface IEnumFilters
    {
        int Next(int count, IBaseFilter[] filters, IntPtr fetched);
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter filter, string name);
        int Connect(IPin pinOut, IPin pinIn);
        int EnumFilters(out IEnumFilters enumFilters);
    }

    public interface IFilterGraph2 : IGraphBuilder
    {
        int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx ctx, string filterName, out IBaseFilter filter);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder graph);
        int RenderStream(Guid category, Guid type, object source, IBaseFilter compressor, IBaseFilter renderer);
        int FindInterface(Guid category, Guid type, IBaseFilter filter, Guid iid, out object found);
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double sampleTime, IMediaSample sample);
        int BufferCB(double sampleTime, IntPtr buffer, int bufferLen);
    }

    public interface ISampleGrabber
    {
        int SetOneShot(bool oneShot);
        int SetMediaType(AMMediaType mediaType);
        int GetConnectedMediaType(AMMediaType mediaType);
        int SetBufferSamples(bool bufferThem);
        int SetCallback(ISampleGrabberCB callback, int whichMethod);
    }

    public interface IAMStreamConfig
    {
        int GetFormat(out AMMediaType mediaType);
    }

    public interface IAMVideoRotation
    {
        int put_Rotation(IPin pin, int degrees);
    }

    public interface IVMRFilterConfig9
    {
        int SetRenderingMode(VMR9Mode mode);
    }

    public interface IVMRWindowlessControl9
    {
        int SetVideoPosition(DsRect source, DsRect destination);
    }

    public static class DsFindPin
    {
        /// <summary>
        /// Finds pins only on this stub's Filter objects and gives null for any other filter,
        /// whereas DirectShowLib enumerates a filter's pins through COM.
        /// </summary>
        public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
        {
            return (filter as Filter)?.Pins.Where(p => p.Direction == direction).ElementAtOrDefault(index);
        }

        public static IPin ByCategory(IBaseFilter filter, Guid category, int index)
        {
            return category == PinCategory.Capture && filter is CameraSource ? ByDirection(filter, PinDirection.Output, index) : null;
        }
    }

    /// <summary>A filter of the stand-in graph, with its pins and the filter it feeds.</summary>
    public class Filter : IBaseFilter
    {
        internal string Name = "";
        internal List<Pin> Pins = new List<Pin>();
        internal Filter Next;

        public Filter(params PinDirection[] pins)
        {
            foreach (var d in pins) Pins.Add(new Pin { Owner = this, Direction = d });
        }

        public int QueryFilterInfo(out FilterInfo info)
        {
            info = new FilterInfo { achName = Name };
            return 0;
        }
    }

    public class Pin : IPin
    {
        internal Filter Owner;
        internal PinDirection Direction;
    }

    /// <summary>The camera's capture filter: it makes the frames.</summary>
    internal class CameraSource : Filter, IAMStreamConfig
    {
        internal const int Width = 640, Height = 480;
        internal DsDevice Device;

        public CameraSource() : base(PinDirection.Output) { }

        public int GetFormat(out AMMediaType mediaType)
        {
            mediaType = SampleGrabber.Rgb24();
            return 0;
        }
    }

    public class NullRenderer : Filter
    {
        public NullRenderer() : base(PinDirection.Input) { }
    }

    public class SampleGrabber : Filter, ISampleGrabber
    {
        internal ISampleGrabberCB Callback;
        internal bool Connected;

        public SampleGrabber() : base(PinDirection.Input, PinDirection.Output) { }

        /// <summary>
        /// Both calls ignore their argument and report success, while a DirectShow sample grabber
        /// honours one-shot mode and sample buffering.
        /// </summary>
        public int SetOneShot(bool oneShot) => 0;
        public int SetBufferSamples(bool bufferThem) => 0;

        public int SetMediaType(AMMediaType mediaType)
        {
            // Only what the camera delivers, RGB24, is accepted.
            return mediaType.subType == MediaSubType.RGB24 ? 0 : unchecked((int)0x80040200);
        }

        /// <summary>
        /// whichMethod is ignored and frames always go to BufferCB, whereas DirectShow's grabber
        /// calls SampleCB for 0 and BufferCB for 1.
        /// </summary>
        public int SetCallback(ISampleGrabberCB callback, int whichMethod)
        {
            Callback = callback;
            return 0;
        }

        public int GetConnectedMediaType(AMMediaType mediaType)
        {
            if (!Connected) return unchecked((int)0x80040209);
            var format = Rgb24();
            mediaType.majorType = format.majorType;
            mediaType.subType = format.subType;
            mediaType.formatType = format.formatType;
            mediaType.formatSize = format.formatSize;
            mediaType.formatPtr = format.formatPtr;
            return 0;
        }

        internal static AMMediaType Rgb24()
        {
            var header = new VideoInfoHeader
            {
                AvgTimePerFrame = 400000,
                BmiHeader = new BitmapInfoHeader { Size = 40, Width = CameraSource.Width, Height = CameraSource.Height, Planes = 1, BitCount = 24 }
            };
            int size = Marshal.SizeOf(typeof(VideoInfoHeader));
            IntPtr ptr = Marshal.AllocCoTaskMem(size);
            Marshal.StructureToPtr(header, ptr, false);
            return new AMMediaType { majorType = MediaType.Video, subType = MediaSubType.RGB24, formatType = FormatType.VideoInfo, formatSize = size, formatPtr = ptr };
        }
    }

    /// <summary>The stand-in filter graph: it runs one frame thread per camera source.</summary>
    public class FilterGraph : IFilterGraph2, IMediaControl
    {
        private readonly List<IBaseFilter> _filters = new List<IBaseFilter>();
        private CancellationTokenSource _run;

        public int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx ctx, string filterName, out IBaseFilter filter)
        {
            var device = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice).FirstOrDefault(d => d.Name == filterName);
            filter = null;
            if (device == null) return unchecked((int)0x80070002);
            filter = new CameraSource { Device = device, Name = filterName };
            _filters.Add(filter);
            return 0;
        }

        public int AddFilter(IBaseFilter filter, string name)
        {
            // Filters this stub did not make are refused with an error HRESULT, whereas a
            // DirectShow graph accepts any filter.
            if (!(filter is Filter own)) return unchecked((int)0x80004002);
            own.Name = name;
            _filters.Add(filter);
            return 0;
        }

        public int Connect(IPin pinOut, IPin pinIn)
        {
            var from = (pinOut as Pin)?.Owner;
            if (from == null) return unchecked((int)0x80004003);
            var to = (pinIn as Pin)?.Owner ?? _filters.OfType<Filter>().FirstOrDefault(f => f != from && f.Pins.Any(p => p.Direction == PinDirection.Input));
            if (to == null) return unchecked((int)0x80040217);
            from.Next = to;
            if (to is SampleGrabber grabber) grabber.Connected = from is CameraSource;
            return 0;
        }

        public int EnumFilters(out IEnumFilters enumFilters)
        {
            enumFilters = new FilterList(_filters.ToArray());
            return 0;
        }

        /// <summary>
        /// Pause does nothing here and only reports success.
        /// </summary>
        public int Pause() => 0;

        public int Run()
        {
            if (_run != null) return 0;
            _run = new CancellationTokenSource();
            foreach (var source in _filters.OfType<CameraSource>())
            {
                var token = _run.Token;
                new Thread(() => Stream(source, token)) { IsBackground = true }.Start();
            }
            return 0;
        }

        public int Stop()
        {
            // Stop only signals the frame threads and returns without waiting for them to end,
            // unlike DirectShow's Stop, which returns once the graph has stopped.
            _run?.Cancel();
            _run = null;
            return 0;
        }

        private static void Stream(CameraSource source, CancellationToken token)
        {
            int stride = CameraSource.Width * 3;
            byte[] frame = new byte[stride * CameraSource.Height];
            IntPtr buffer = Marshal.AllocHGlobal(frame.Length);
            try
            {
                var started = DateTime.Now;
                for (int n = 0; !token.IsCancellationRequested; n++)
                {
                    // A bar that moves down the picture; the rows are stored bottom-up.
                    int bar = n * 8 % CameraSource.Height;
                    for (int y = 0; y < CameraSource.Height; y++)
                    {
                        int row = (CameraSource.Height - 1 - y) * stride;
                        byte shade = (byte)(Math.Abs(y - bar) < 20 ? 255 : y * 255 / CameraSource.Height);
                        for (int x = 0; x < stride; x += 3)
                        {
                            frame[row + x] = shade;
                            frame[row + x + 1] = (byte)(x / 3 * 255 / CameraSource.Width);
                            frame[row + x + 2] = (byte)(n * 4);
                        }
                    }
                    Marshal.Copy(frame, 0, buffer, frame.Length);
                    for (var next = source.Next; next != null; next = next.Next)
                    {
                        if (next is SampleGrabber grabber && grabber.Callback != null)
                            grabber.Callback.BufferCB((DateTime.Now - started).TotalSeconds, buffer, frame.Length);
                    }
                    Thread.Sleep(40);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }

    internal class FilterList : IEnumFilters
    {
        private readonly IBaseFilter[] _filters;
        private int _next;

        public FilterList(IBaseFilter[] filters)
        {
            _filters = filters;
        }

        public int Next(int count, IBaseFilter[] filters, IntPtr fetched)
        {
            // Ignores count and never writes fetched: each call puts at most one filter in
            // filters[0] and returns 1 once the list is used up. The COM enumerator instead fills
            // up to count filters and reports how many it fetched.
            if (_next >= _filters.Length) return 1;
            filters[0] = _filters[_next++];
            return 0;
        }
    }

    /// <summary>The stand-in capture graph builder: RenderStream links source → middle → sink.</summary>
    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        private FilterGraph _graph;

        public int SetFiltergraph(IGraphBuilder graph)
        {
            _graph = graph as FilterGraph;
            return _graph == null ? unchecked((int)0x80004003) : 0;
        }

        public int RenderStream(Guid category, Guid type, object source, IBaseFilter compressor, IBaseFilter renderer)
        {
            var chain = new[] { source as IBaseFilter, compressor, renderer }.Where(f => f != null).ToArray();
            if (!(chain[0] is CameraSource)) return unchecked((int)0x80040217);
            for (int i = 0; i + 1 < chain.Length; i++)
            {
                int hr = _graph.Connect(DsFindPin.ByDirection(chain[i], PinDirection.Output, 0), DsFindPin.ByDirection(chain[i + 1], PinDirection.Input, 0));
                if (hr < 0) return hr;
            }
            foreach (var grabber in chain.OfType<SampleGrabber>()) grabber.Connected = true;
            return 0;
        }

        public int FindInterface(Guid category, Guid type, IBaseFilter filter, Guid iid, out object found)
        {
            found = filter is CameraSource && iid == typeof(IAMStreamConfig).GUID ? filter : null;
            return found == null ? unchecked((int)0x80004002) : 0;
        }
    }
}
