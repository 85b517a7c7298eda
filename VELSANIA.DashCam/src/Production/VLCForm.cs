/*
 * Shows an existing LibVLC media player full-size in a window filled by one VideoView; Esc closes
 * the window.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;

namespace VELSANIA.DashCam.Production
{
    public partial class VLCForm : Form
    {
        private VideoView _videoView2;
        private MediaPlayer _sharedMediaPlayer;

        public VLCForm(MediaPlayer mediaPlayer)
        {
            InitializeComponent();
            // The player comes from the caller and is only stopped, never disposed, by this form.
            _sharedMediaPlayer = mediaPlayer;
            this.Text = "外接显示器 - 全屏视频";
            this.BackColor = Color.Black;

            SetupVideoView();

            // 处理窗体按键（Esc关闭）
            this.KeyPreview = true;

        }

        private void SetupVideoView()
        {
            // 创建VideoView并填满窗体（全屏）
            _videoView2 = new VideoView
            {
                Dock = DockStyle.Fill,
                MediaPlayer = _sharedMediaPlayer
            };

            this.Controls.Add(_videoView2);
        }



        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stopping the shared player also stops playback in every other view attached to it;
            // the player itself is left to its owner to dispose.
            _sharedMediaPlayer.Stop();
            _videoView2?.Dispose();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Keys pressed while the VideoView has focus also reach this method, because KeyPreview is
        /// set in the constructor.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            base.OnKeyDown(e);
        }
    }
}
