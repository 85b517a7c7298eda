/*
 * Compares two audio files in two ways: CompareFiles decodes both with NAudio and requires
 * identical sample streams, while CompareAudioFiles fingerprints one file with
 * SoundFingerprinting, stores it in an in-memory model and queries that model with a clip of the
 * other. The store and audio service are instance fields, so every call on one instance adds to
 * the same store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using SoundFingerprinting;
using SoundFingerprinting.Audio;
using SoundFingerprinting.Builder;
using SoundFingerprinting.Data;
using SoundFingerprinting.DAO.Data;
using SoundFingerprinting.InMemory;

using Microsoft.Extensions.Logging;

using NAudio.Wave;
using System.Threading;

namespace ComparerTest.Core
{
    public class AudioAnalyzer
    {
        /// <summary>
        /// Every insert and query on this instance uses this store, and nothing here removes
        /// entries, so each stored track stays for the object's lifetime.
        /// </summary>
        private readonly IModelService modelService = new InMemoryModelService((ILoggerFactory)null);
        private readonly IAudioService audioService = new SoundFingerprintingAudioService();

        /// <summary>
        /// Returns true only when both files decode to the same number of samples and every sample
        /// is exactly equal; if one file ends first, its shorter read returns false.
        /// </summary>
        public static bool CompareFiles(string filePath1, string filePath2)
        {
            using (var reader1 = new AudioFileReader(filePath1))
            using (var reader2 = new AudioFileReader(filePath2))
            {
                // Each buffer is sized from its own file's rate, e.g. 44100 Hz gives 4410 floats
                // per read.
                var buffer1 = new float[reader1.WaveFormat.SampleRate / 10]; // 100ms
                var buffer2 = new float[reader2.WaveFormat.SampleRate / 10]; // 100ms

                while (true)
                {
                    int read1 = reader1.Read(buffer1, 0, buffer1.Length);
                    int read2 = reader2.Read(buffer2, 0, buffer2.Length);

                    if (read1 == 0 && read2 == 0) break;
                    if (read1 != read2) return false;

                    for (int i = 0; i < read1; i++)
                    {
                        if (buffer1[i] != buffer2[i]) return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fingerprints file1 and inserts it under fixed track metadata, then queries 10 seconds of
        /// file2 starting at second 0; returns the best match's track, or null when nothing
        /// matches.
        /// </summary>
        public async Task<TrackData> CompareAudioFiles(string file1, string file2)
        {
            // 載入來源音訊檔案並生成指紋
            var HashedFingerprints = await FingerprintCommandBuilder.Instance.BuildFingerprintCommand()
                                      .From(file1)
                                      .UsingServices(audioService)
                                      .Hash();
            // 進行插入
            var track = new TrackInfo("GBBKS1200164", "Skyfall", "Adele", SoundFingerprinting.Data.MediaType.Audio);
            modelService.Insert(track, HashedFingerprints);

            // 進行比對
            var queryResult = await QueryCommandBuilder.Instance.BuildQueryCommand()
                .From(file2, 10, 0)
                .UsingServices(modelService, audioService)
                .Query();
            return queryResult.BestMatch?.Audio.Track;
        }

        /// <summary>
        /// Sorting by SequenceNumber lets two fingerprint sets be paired index by index whatever
        /// order they were produced in.
        /// </summary>
        private static List<HashedFingerprint> SortHashesBySequenceNumber(IEnumerable<HashedFingerprint> hashDatasFromFile)
        {
            return hashDatasFromFile.OrderBy(hashData => hashData.SequenceNumber).ToList();
        }

        /// <summary>
        /// Duration and count are checked first, so the loop never indexes past either list; each
        /// pair must then share a sequence number, start within 0.0001 seconds and have equal hash
        /// bins.
        /// </summary>
        protected static void AssertHashDataIsTheSame(Hashes h1, Hashes h2)
        {
            List<HashedFingerprint> hashes1 = h1.ToList();
            List<HashedFingerprint> hashes2 = h2.ToList();

            Assert.AreEqual(h1.DurationInSeconds, h2.DurationInSeconds);
            Assert.AreEqual(hashes1.Count, hashes2.Count);

            hashes1 = SortHashesBySequenceNumber(hashes1);
            hashes2 = SortHashesBySequenceNumber(hashes2);

            for (int i = 0; i < hashes1.Count; ++i)
            {
                Assert.AreEqual(hashes1[i].SequenceNumber, hashes2[i].SequenceNumber);
                Assert.AreEqual(hashes1[i].StartsAt, hashes2[i].StartsAt, 0.0001);
                CollectionAssert.AreEqual(hashes1[i].HashBins, hashes2[i].HashBins);
            }
        }

        /// <summary>
        /// Both paths fingerprint the same window of file1, from second 1 for the file's length in
        /// seconds, with the samples read as mono at 5512 Hz.
        /// </summary>
        public async Task CreateFingerprintsFromFileAndFromAudioSamplesAndGetTheSameResultTest(string file1, string file2)
        {
            double seconds = audioService.GetLengthInSeconds(file1);

            AudioSamples audioSamples = audioService.ReadMonoSamplesFromFile(file1, 5512, seconds, 1);

            var (hashedFingerprintsFromFile, _) =
                await new FingerprintCommandBuilder().BuildFingerprintCommand()
                                                     .From(file1, seconds, 1)
                                                     .UsingServices(audioService)
                                                     .Hash();

            var command = new FingerprintCommandBuilder().BuildFingerprintCommand();
            var (hashedFingerprintsFromAudioSamples, _) = await command.From(audioSamples).Hash();

            AssertHashDataIsTheSame(hashedFingerprintsFromFile, hashedFingerprintsFromAudioSamples);
        }

        /// <summary>
        /// Captures five seconds of 44.1 kHz mono input, blocking the calling thread while the
        /// DataAvailable handler appends each captured buffer to the WAV file.
        /// </summary>
        private static void RecordAudio(string filePath)
        {
            using (var waveIn = new WaveInEvent())
            {
                waveIn.WaveFormat = new WaveFormat(44100, 1);

                using (var writer = new WaveFileWriter(filePath, waveIn.WaveFormat))
                {
                    waveIn.DataAvailable += (sender, e) =>
                    {
                        writer.Write(e.Buffer, 0, e.BytesRecorded);
                    };

                    waveIn.StartRecording();
                    Console.WriteLine($"Recording to {filePath}...");
                    Thread.Sleep(5000);  // 錄製 5 秒
                    waveIn.StopRecording();
                }
            }
        }
    }
}
