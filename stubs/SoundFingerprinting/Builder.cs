// Stand-in for the SoundFingerprinting command builders (the package is not served). Only the
// chains ComparerTest/Core/AudioAnalyzer.cs writes: From(...).UsingServices(...).Hash() and
// From(...).UsingServices(...).Query().
using SoundFingerprinting.Audio;
using SoundFingerprinting.Data;

namespace SoundFingerprinting.Builder
{
    public class FingerprintCommandBuilder
    {
        public static FingerprintCommandBuilder Instance { get; } = new FingerprintCommandBuilder();

        public FingerprintCommand BuildFingerprintCommand()
        {
            return new FingerprintCommand();
        }
    }

    public class FingerprintCommand
    {
        private string file;
        private double seconds = double.MaxValue;
        private double startAt;
        private AudioSamples samples;
        private IAudioService audioService = new SoundFingerprintingAudioService();

        public FingerprintCommand From(string pathToAudioFile)
        {
            file = pathToAudioFile;
            return this;
        }

        public FingerprintCommand From(string pathToAudioFile, double secondsToProcess, double startAtSecond)
        {
            file = pathToAudioFile;
            seconds = secondsToProcess;
            startAt = startAtSecond;
            return this;
        }

        public FingerprintCommand From(AudioSamples audioSamples)
        {
            samples = audioSamples;
            return this;
        }

        public FingerprintCommand UsingServices(IAudioService service)
        {
            audioService = service;
            return this;
        }

        public Task<AVHashes> Hash()
        {
            return Task.Run(() =>
            {
                var audio = samples ?? audioService.ReadMonoSamplesFromFile(file, Fingerprinter.SampleRate, seconds, startAt);
                return new AVHashes(Fingerprinter.Hash(audio), null);
            });
        }
    }

    public class QueryCommandBuilder
    {
        public static QueryCommandBuilder Instance { get; } = new QueryCommandBuilder();

        public QueryCommand BuildQueryCommand()
        {
            return new QueryCommand();
        }
    }

    public class QueryCommand
    {
        private string file;
        private double seconds;
        private double startAt;
        private IModelService modelService;
        private IAudioService audioService;

        public QueryCommand From(string pathToAudioFile, double secondsToProcess, double startAtSecond)
        {
            file = pathToAudioFile;
            seconds = secondsToProcess;
            startAt = startAtSecond;
            return this;
        }

        public QueryCommand UsingServices(IModelService model, IAudioService audio)
        {
            modelService = model;
            audioService = audio;
            return this;
        }

        public Task<QueryResult> Query()
        {
            return Task.Run(() =>
            {
                var audio = audioService.ReadMonoSamplesFromFile(file, Fingerprinter.SampleRate, seconds, startAt);
                return modelService.Query(Fingerprinter.Hash(audio));
            });
        }
    }
}
