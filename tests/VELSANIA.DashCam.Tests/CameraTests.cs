using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// Live video from a camera: the address an FH camera reports in its factory info, played the
    /// way the stations play it, into a VideoView on screen.
    /// </summary>
    public class CameraTests : IDisposable
    {
        private const string Ssid = "H5TEST_77_1", Address = "127.0.77.1";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a freshly started camera,
        /// and Dispose stops it.
        /// </summary>
        private readonly CameraStandIn _camera = new CameraStandIn((Ssid, Address, "FH"));

        public void Dispose() => _camera.Dispose();

        [Fact]
        public void VideoView_shows_the_live_video_at_the_rtsp_address_an_FH_camera_reports()
        {
            string info;
            using (var web = new WebClient())
                info = (string)JObject.Parse(web.DownloadString($"http://{Address}/app/factorytest?msg_id=1"))["info"];
            // Takes the text after "rtsp address:" up to the next comma. For "x,rtsp address:A,B"
            // the capture is "A". If the pattern is absent, the value is empty and the Uri built
            // from it at play time throws.
            string rtsp = Regex.Match(info, "rtsp address:([^,]+)").Groups[1].Value;

            // Written by the tick handler on the UI thread and read here only after the closed
            // event has been set.
            Bitmap shot = null;
            var closed = new ManualResetEventSlim();
            LibVLCSharp.Shared.Core.Initialize();
            using (var libVLC = new LibVLC())
            using (var player = new MediaPlayer(libVLC))
            {
                UiThread.Invoke(() =>
                {
                    var form = new Form { Text = "VideoView", Width = 480, Height = 360 };
                    var timer = new System.Windows.Forms.Timer { Interval = 500 };
                    var view = new VideoView { Dock = DockStyle.Fill };
                    ((ISupportInitialize)view).BeginInit();
                    form.Controls.Add(view);
                    ((ISupportInitialize)view).EndInit();
                    int ticks = 0;
                    form.Shown += (s, e) =>
                    {
                        view.MediaPlayer = player;
                        // Playback starts on Shown, when the view has its window. The options ask
                        // VLC for RTSP over TCP, 150 ms of network caching and no audio.
                        player.Play(new Media(libVLC, new Uri(rtsp), ":rtsp-tcp", ":network-caching=150", ":no-audio"));
                        timer.Start();
                    };
                    timer.Tick += (s, e) =>
                    {
                        // What the view paints in its window (other windows on the shared screen may cover it).
                        var painted = new Bitmap(view.Width, view.Height);
                        view.DrawToBitmap(painted, new Rectangle(Point.Empty, painted.Size));
                        // 60 ticks at 500 ms is about 30 seconds, inside the 60-second wait below.
                        // On the limit, the last painted frame is kept, so the assertion can fail
                        // on it.
                        if (HasColourBars(painted) || ++ticks > 60)
                        {
                            // Disposing the timer stops further ticks, so the form is closed only
                            // once.
                            timer.Dispose();
                            shot = painted;
                            form.Close();
                        }
                    };
                    form.FormClosed += (s, e) => closed.Set();
                    form.Show();
                });
                Assert.True(closed.Wait(60000), "the player window did not close");
                player.Stop();
            }

            // The shot is saved whether or not bars were found, so the failure message can name
            // the file.
            shot.Save(Path.Combine(Path.GetTempPath(), "dashcam-videoview.png"));
            Assert.True(HasColourBars(shot), "no colour bars on screen, see " + Path.Combine(Path.GetTempPath(), "dashcam-videoview.png"));
        }

        // The stand-in's picture: yellow, cyan and blue bars across the middle line.
        private static bool HasColourBars(Bitmap b)
        {
            // Only the middle row is scanned, and each colour needs just one matching pixel. For
            // example, (200, 200, 50) counts as yellow.
            var line = Enumerable.Range(0, b.Width).Select(x => b.GetPixel(x, b.Height / 2)).ToList();
            return line.Any(c => c.R > 180 && c.G > 180 && c.B < 90)
                && line.Any(c => c.R < 90 && c.G > 180 && c.B > 180)
                && line.Any(c => c.R < 90 && c.G < 90 && c.B > 180);
        }
    }
}
