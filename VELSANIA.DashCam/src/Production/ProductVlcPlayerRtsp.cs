/*
 * Shows a live RTSP stream, muted, in a topmost maximized window and returns the operator's
 * verdict as DialogResult: OK for pass, No for fail. The constructor builds the LibVLC instance
 * and player and binds them to the video view, and Load then opens the URL and starts playback.
 * Each verdict button hands the player to a background task for stopping and disposal, while
 * FormClosing disposes whatever is still held.
 */
using LibVLCSharp.Shared;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductVlcPlayerRtsp : Form
    {
        public LibVLC libVLC;
        public MediaPlayer mp;

        private string url = "";
        private string productId = "";
        private int orderId = 0;
        private int deviceModeId = 0;
        private int deviceType = 0;

        public ProductVlcPlayerRtsp(string rtspurl)
        {
            // Loads the native libvlc libraries; this must come before new LibVLC, and it is
            // skipped inside the designer.
            if (!this.DesignMode)
                LibVLCSharp.Shared.Core.Initialize();
            url = rtspurl;
            InitializeComponent();

            libVLC = new LibVLC();
            mp = new MediaPlayer(libVLC);
            mp.Volume = 0;
            videoView1.MediaPlayer = mp;
            Load += Form1_Load;
            FormClosed += Form1_FormClosed;

        }


        private void Form1_FormClosed(object? sender, FormClosedEventArgs e)
        {
            
        }

        private void Form1_Load(object? sender, EventArgs e)
        {
            // 打开 RTSP 流并播放
            var media = new Media(libVLC, new Uri(url));
            // new Uri throws if the stored URL is not an absolute URI, so a bad address fails when
            // the form loads.
            mp.Play(media);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Stop and disposal run off the UI thread, player before libVLC; the fields are cleared
            // here first, so FormClosing does not dispose them a second time meanwhile.
            var player = mp; var vlc = libVLC;
            mp = null; libVLC = null;
            Task.Run(async () =>
            {
                if (player != null)
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                    player.Dispose();
                    vlc.Dispose();
                }

            });
            // On a modal form this closes it, so FormClosing runs with both fields already null.
            this.DialogResult = DialogResult.OK;

        }

        private void button2_Click(object sender, EventArgs e)
        {
            var player = mp; var vlc = libVLC;
            mp = null; libVLC = null;
            Task.Run(async () =>
            {
                if (player != null)
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                    player.Dispose();
                    vlc.Dispose();
                }

            });
            this.DialogResult = DialogResult.No;

        }

        private void ProductVlcPlayerRtsp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // These still hold live objects only when the form closes some way other than the two
            // buttons.
            mp?.Dispose();
            libVLC?.Dispose();
            videoView1.Dispose();
        }
    }


}
