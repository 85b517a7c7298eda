// Stand-in for LibVLCSharp.WinForms (package not served here): the VideoView control with the
// members the program calls (MediaPlayer, ISupportInitialize). It shows its MediaPlayer's video in
// its own window: libvlc hands each decoded frame to this control (libvlc's memory video output,
// which Debian's base plugins carry; they have no X11 output), and the control paints it scaled.
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WinForms
{
    public class VideoView : Control, ISupportInitialize
    {
        private readonly object _frameLock = new object();
        private MediaPlayer _mediaPlayer;
        private IntPtr _buffer;
        private readonly Queue<IntPtr> _buffers = new Queue<IntPtr>();
        private Bitmap _frame;
        // libvlc may call a player's callbacks until its video output closes, even after this control
        // is gone, so the delegates are kept alive for the life of the process.
        private static readonly List<Delegate> KeepAlive = new List<Delegate>();
        private readonly MediaPlayer.LibVLCVideoFormatCb _format;
        private readonly MediaPlayer.LibVLCVideoCleanupCb _cleanup;
        private readonly MediaPlayer.LibVLCVideoLockCb _lock;
        private readonly MediaPlayer.LibVLCVideoUnlockCb _unlock;
        private readonly MediaPlayer.LibVLCVideoDisplayCb _display;

        public VideoView()
        {
            BackColor = Color.Black;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            _format = Format;
            _cleanup = Cleanup;
            _lock = Lock;
            _unlock = (opaque, picture, planes) => { };
            _display = Display;
            lock (KeepAlive) KeepAlive.AddRange(new Delegate[] { _format, _cleanup, _lock, _unlock, _display });
        }

        /// <summary>The player whose video is shown here; set before Play, as with the real control.</summary>
        public MediaPlayer MediaPlayer
        {
            get => _mediaPlayer;
            set
            {
                if (ReferenceEquals(_mediaPlayer, value)) return;
                // The old player keeps its callbacks (LibVLCSharp takes no null ones): libvlc reads them
                // only when it opens a video output, and they stay alive with the process.
                _mediaPlayer = value;
                if (_mediaPlayer == null) return;
                _mediaPlayer.SetVideoFormatCallbacks(_format, _cleanup);
                _mediaPlayer.SetVideoCallbacks(_lock, _unlock, _display);
            }
        }

        // libvlc asks for the frame layout: 32-bit RGB at the video's own size.
        private uint Format(ref IntPtr opaque, IntPtr chroma, ref uint width, ref uint height, ref uint pitches, ref uint lines)
        {
            Marshal.Copy(new[] { (byte)'R', (byte)'V', (byte)'3', (byte)'2' }, 0, chroma, 4);
            // libvlc's converters write in aligned blocks: rows and row count are padded to 32.
            pitches = (width * 4 + 31) & ~31u;
            lines = (height + 31) & ~31u;
            // Each video output gets its own buffer, handed to its lock callback as the opaque pointer:
            // libvlc may open a new output before it cleans up the old one, and cleans them up in order.
            opaque = Marshal.AllocHGlobal((int)(pitches * lines));
            lock (_frameLock)
            {
                _frame?.Dispose();
                _buffers.Enqueue(opaque);
                _buffer = opaque;
                _frame = new Bitmap((int)width, (int)height, (int)pitches, PixelFormat.Format32bppRgb, _buffer);
            }
            return 1;
        }

        // LibVLCSharp declares the opaque argument by reference, which libvlc passes by value: it is not read.
        private void Cleanup(ref IntPtr opaque)
        {
            lock (_frameLock)
            {
                if (_buffers.Count == 0) return;
                var buffer = _buffers.Dequeue();
                if (_buffer == buffer)
                {
                    _frame?.Dispose();
                    _frame = null;
                    _buffer = IntPtr.Zero;
                }
                Marshal.FreeHGlobal(buffer);
            }
        }

        private IntPtr Lock(IntPtr opaque, IntPtr planes)
        {
            Marshal.WriteIntPtr(planes, opaque);
            return IntPtr.Zero;
        }

        // A new frame is ready: repaint on the UI thread. The control may be closing meanwhile, and an
        // exception must not reach libvlc's thread.
        private void Display(IntPtr opaque, IntPtr picture)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed) BeginInvoke((Action)Invalidate);
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            lock (_frameLock)
            {
                if (_frame != null) e.Graphics.DrawImage(_frame, ClientRectangle);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
