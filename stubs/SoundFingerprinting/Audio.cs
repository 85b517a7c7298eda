// Stand-in for the SoundFingerprinting audio service (the package is not served). Only what
// ComparerTest/Core/AudioAnalyzer.cs calls. Reads WAV files (PCM 8/16/24/32-bit or 32-bit float),
// mixes them to mono and resamples them linearly.
namespace SoundFingerprinting.Audio
{
    public interface IAudioService
    {
        double GetLengthInSeconds(string pathToSourceFile);

        AudioSamples ReadMonoSamplesFromFile(string pathToSourceFile, int sampleRate, double seconds, double startAt);
    }

    /// <summary>Mono samples at a given rate.</summary>
    public class AudioSamples
    {
        public AudioSamples(float[] samples, int sampleRate)
        {
            Samples = samples;
            SampleRate = sampleRate;
        }

        public float[] Samples { get; }

        public int SampleRate { get; }

        public double Duration => (double)Samples.Length / SampleRate;
    }

    public class SoundFingerprintingAudioService : IAudioService
    {
        public double GetLengthInSeconds(string pathToSourceFile)
        {
            var wav = WavFile.Read(pathToSourceFile);
            return (double)wav.Samples.Length / wav.SampleRate;
        }

        public AudioSamples ReadMonoSamplesFromFile(string pathToSourceFile, int sampleRate, double seconds, double startAt)
        {
            var wav = WavFile.Read(pathToSourceFile);
            int from = Math.Min(wav.Samples.Length, (int)(startAt * wav.SampleRate));
            int count = (int)Math.Min(wav.Samples.Length - from, Math.Ceiling(seconds * wav.SampleRate));
            var part = new float[count];
            Array.Copy(wav.Samples, from, part, 0, count);
            return new AudioSamples(Resample(part, wav.SampleRate, sampleRate), sampleRate);
        }

        internal static float[] Resample(float[] samples, int fromRate, int toRate)
        {
            if (fromRate == toRate) return samples;
            int n = (int)((long)samples.Length * toRate / fromRate);
            var result = new float[n];
            for (int i = 0; i < n; i++)
            {
                double pos = (double)i * fromRate / toRate;
                int k = (int)pos;
                double frac = pos - k;
                float a = samples[k];
                float b = k + 1 < samples.Length ? samples[k + 1] : a;
                result[i] = (float)(a + (b - a) * frac);
            }
            return result;
        }
    }

    internal class WavFile
    {
        public float[] Samples;
        public int SampleRate;

        public static WavFile Read(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                if (new string(reader.ReadChars(4)) != "RIFF")
                    throw new NotSupportedException("Only WAV files are read: " + path);
                reader.ReadInt32();
                if (new string(reader.ReadChars(4)) != "WAVE")
                    throw new NotSupportedException("Only WAV files are read: " + path);

                int format = 0, channels = 0, rate = 0, bits = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        format = reader.ReadInt16();
                        channels = reader.ReadInt16();
                        rate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        bits = reader.ReadInt16();
                        if (format == 0xFFFE && size >= 40)
                        {
                            reader.ReadBytes(8);
                            format = reader.ReadInt16();
                        }
                    }
                    else if (id == "data")
                    {
                        if (channels == 0)
                            throw new InvalidDataException("WAV data before its format: " + path);
                        int bytes = bits / 8;
                        int frames = Math.Min(size, (int)(reader.BaseStream.Length - reader.BaseStream.Position)) / (bytes * channels);
                        var mono = new float[frames];
                        for (int i = 0; i < frames; i++)
                        {
                            float sum = 0;
                            for (int c = 0; c < channels; c++)
                                sum += ReadSample(reader, format, bits);
                            mono[i] = sum / channels;
                        }
                        return new WavFile { Samples = mono, SampleRate = rate };
                    }
                    reader.BaseStream.Position = next;
                }
                throw new InvalidDataException("WAV file without data: " + path);
            }
        }

        private static float ReadSample(BinaryReader reader, int format, int bits)
        {
            if (format == 3 && bits == 32) return reader.ReadSingle();
            switch (bits)
            {
                case 8: return (reader.ReadByte() - 128) / 128f;
                case 16: return reader.ReadInt16() / 32768f;
                case 24:
                    var b = reader.ReadBytes(3);
                    return ((b[2] << 24) | (b[1] << 16) | (b[0] << 8)) / 2147483648f;
                case 32: return reader.ReadInt32() / 2147483648f;
                default: throw new NotSupportedException("WAV sample size " + bits);
            }
        }
    }
}
