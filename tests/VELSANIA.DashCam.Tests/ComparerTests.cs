using System.Drawing;
using System.Drawing.Imaging;
using OpencvCompare = ComparerTest.Core.OpencvCompare;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>The picture comparer of MainForm's hidden button2, on OpenCV's native library shipped beside the program.</summary>
    public class ComparerTests
    {
        [Fact]
        public void Comparer_answers_one_for_a_picture_against_itself_and_less_for_another()
        {
            string dark = Picture(Color.FromArgb(30, 40, 50)), light = Picture(Color.FromArgb(200, 180, 90));
            try
            {
                Assert.Equal(1f, OpencvCompare.OpencvCompareImage(dark, dark));
                Assert.True(OpencvCompare.OpencvCompareImage(dark, light) < 1f);
            }
            finally
            {
                File.Delete(dark);
                File.Delete(light);
            }
        }

        /// <summary>A picture with a gradient on the given colour, as a PNG in the temp folder.</summary>
        private static string Picture(Color color)
        {
            var file = Path.Combine(Path.GetTempPath(), "dashcam-compare-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(64, 64))
            {
                for (int x = 0; x < 64; x++)
                    for (int y = 0; y < 64; y++)
                        bitmap.SetPixel(x, y, Color.FromArgb(color.R, (color.G + x) % 256, (color.B + y) % 256));
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }
    }
}
