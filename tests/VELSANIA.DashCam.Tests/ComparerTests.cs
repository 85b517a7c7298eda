using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The picture comparer of MainForm's hidden button2, run from the program's own output folder on OpenCV's
    /// native library shipped there. It runs in a process of its own: that library exports its own ffmpeg,
    /// which libvlc's decoder would call in this process once it is loaded (README, "Under Mono").
    /// </summary>
    public class ComparerTests
    {
        [Fact]
        public void Comparer_answers_one_for_a_picture_against_itself_and_less_for_another()
        {
            string dark = Picture(Color.FromArgb(30, 40, 50)), light = Picture(Color.FromArgb(200, 180, 90));
            try
            {
                var here = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
                var program = Path.Combine(here.FullName, "..", "..", "..", "..", "..", "VELSANIA.DashCam", "bin", here.Parent.Name, here.Name);
                string call = "System.Reflection.Assembly.LoadFrom(\"VELSANIA.DashCam.exe\").GetType(\"ComparerTest.Core.OpencvCompare\").GetMethod(\"OpencvCompareImage\")";
                var start = new ProcessStartInfo("csharp", $"-e 'var m = {call}; print(m.Invoke(null, new object[] {{ \"{dark}\", \"{dark}\" }})); print(m.Invoke(null, new object[] {{ \"{dark}\", \"{light}\" }}));'")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = program };
                using (var p = Process.Start(start))
                {
                    string[] answers = p.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    p.WaitForExit();
                    Assert.True(answers.Length == 2, p.StandardError.ReadToEnd() + string.Join("\n", answers));
                    Assert.Equal(1f, float.Parse(answers[0], System.Globalization.CultureInfo.InvariantCulture));
                    Assert.True(float.Parse(answers[1], System.Globalization.CultureInfo.InvariantCulture) < 1f);
                }
            }
            finally
            {
                File.Delete(dark);
                File.Delete(light);
            }
        }

        /// <summary>The same button's audio check, in this process (it loads no OpenCV).</summary>
        [Fact]
        public void Audio_fingerprints_of_a_file_and_of_the_samples_read_from_it_are_the_same()
        {
            string wav = Path.Combine(Path.GetTempPath(), "dashcam-compare-" + Guid.NewGuid().ToString("N") + ".wav");
            try
            {
                Tones(wav);
                new ComparerTest.Core.AudioAnalyzer().CreateFingerprintsFromFileAndFromAudioSamplesAndGetTheSameResultTest(wav, wav).GetAwaiter().GetResult();
            }
            finally
            {
                File.Delete(wav);
            }
        }

        /// <summary>Four seconds of 44.1 kHz mono 16-bit PCM whose tone changes every quarter second.</summary>
        private static void Tones(string file)
        {
            const int rate = 44100, count = rate * 4;
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + count * 2); writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(rate); writer.Write(rate * 2); writer.Write((short)2); writer.Write((short)16);
                writer.Write("data".ToCharArray()); writer.Write(count * 2);
                for (int i = 0; i < count; i++)
                    writer.Write((short)(12000 * Math.Sin(2 * Math.PI * (300 + 200 * (i / (rate / 4) % 7)) * i / rate)));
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
