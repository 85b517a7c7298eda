/*
 * Draws two 96×96 status images in code on every property read: a red cross for a failed protocol
 * check and a grey crossed-out circle for a disconnected device. Each getter returns a new Bitmap
 * that the caller owns; only the Graphics and Pen are disposed inside.
 */
namespace VELSANIA.DashCam.Properties
{
    /// <summary>
    /// 程序资源（仓库里没有 .resx 和图片文件，两张状态图在这里画出）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 机器协议校验不通过：红色叉
        /// </summary>
        internal static Bitmap checkerror
        {
            get
            {
                var bmp = new Bitmap(96, 96);
                using (var g = Graphics.FromImage(bmp))
                using (var pen = new Pen(Color.Red, 10))
                {
                    g.Clear(Color.White);
                    g.DrawLine(pen, 16, 16, 80, 80);
                    g.DrawLine(pen, 80, 16, 16, 80);
                }
                return bmp;
            }
        }

        /// <summary>
        /// 机器已断开：灰色圆圈加斜线
        /// </summary>
        internal static Bitmap drop
        {
            get
            {
                var bmp = new Bitmap(96, 96);
                using (var g = Graphics.FromImage(bmp))
                using (var pen = new Pen(Color.Gray, 8))
                {
                    g.Clear(Color.White);
                    // The circle's bounding box runs from 12 to 84, giving centre 48 and radius
                    // 36; the slash from (24,72) to (72,24) passes through that centre.
                    g.DrawEllipse(pen, 12, 12, 72, 72);
                    g.DrawLine(pen, 24, 72, 72, 24);
                }
                return bmp;
            }
        }
    }
}
