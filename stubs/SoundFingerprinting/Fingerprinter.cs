// Stand-in for the SoundFingerprinting fingerprint computation (the package is not served).
// Audio is brought to 5512 Hz mono and cut into frames of 512 samples every 256 samples. Each frame
// gives one 16-bit word: bit b says whether the energy step between bands b and b+1 (17 log-spaced
// bands, 300-2000 Hz) grew since the previous frame. Four consecutive words make one fingerprint.
using SoundFingerprinting.Audio;
using SoundFingerprinting.Data;

namespace SoundFingerprinting
{
    internal static class Fingerprinter
    {
        public const int SampleRate = 5512;
        private const int FrameSize = 512;
        private const int Hop = 256;
        private const int Bands = 17;
        private const int WordsPerFingerprint = 4;

        public static Hashes Hash(AudioSamples audio)
        {
            float[] samples = SoundFingerprintingAudioService.Resample(audio.Samples, audio.SampleRate, SampleRate);
            var edges = new int[Bands + 1];
            for (int b = 0; b <= Bands; b++)
            {
                double hz = 300 * Math.Pow(2000.0 / 300, (double)b / Bands);
                edges[b] = (int)Math.Round(hz * FrameSize / SampleRate);
            }

            var words = new List<int>();
            double[] previous = null;
            for (int start = 0; start + FrameSize <= samples.Length; start += Hop)
            {
                var energy = new double[Bands];
                for (int b = 0; b < Bands; b++)
                {
                    for (int k = edges[b]; k < edges[b + 1]; k++)
                    {
                        double re = 0, im = 0;
                        for (int n = 0; n < FrameSize; n++)
                        {
                            double window = 0.5 - 0.5 * Math.Cos(2 * Math.PI * n / (FrameSize - 1));
                            double angle = 2 * Math.PI * k * n / FrameSize;
                            re += samples[start + n] * window * Math.Cos(angle);
                            im -= samples[start + n] * window * Math.Sin(angle);
                        }
                        energy[b] += re * re + im * im;
                    }
                }
                if (previous != null)
                {
                    int word = 0;
                    for (int b = 0; b < Bands - 1; b++)
                    {
                        if ((energy[b] - energy[b + 1]) - (previous[b] - previous[b + 1]) > 0)
                            word |= 1 << b;
                    }
                    words.Add(word);
                }
                previous = energy;
            }

            var fingerprints = new List<HashedFingerprint>();
            for (int i = 0; i + WordsPerFingerprint <= words.Count; i += WordsPerFingerprint)
            {
                var bins = words.Skip(i).Take(WordsPerFingerprint).ToArray();
                float startsAt = (float)((i + 1) * Hop) / SampleRate;
                fingerprints.Add(new HashedFingerprint(bins, (uint)(i / WordsPerFingerprint), startsAt));
            }
            return new Hashes(fingerprints, (double)samples.Length / SampleRate);
        }
    }
}
