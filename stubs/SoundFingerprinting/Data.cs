// Stand-in for the SoundFingerprinting data types (the package is not served). Only what
// ComparerTest/Core/AudioAnalyzer.cs uses: track info, fingerprints and their hashes.
using System.Collections;

namespace SoundFingerprinting.Data
{
    public enum MediaType
    {
        Audio,
        Video
    }

    public class TrackInfo
    {
        public TrackInfo(string id, string title, string artist, MediaType mediaType)
        {
            Id = id;
            Title = title;
            Artist = artist;
            MediaType = mediaType;
        }

        public string Id { get; }

        public string Title { get; }

        public string Artist { get; }

        public MediaType MediaType { get; }
    }

    /// <summary>One fingerprint: a few consecutive frame words, each one hash bin.</summary>
    public class HashedFingerprint
    {
        public HashedFingerprint(int[] hashBins, uint sequenceNumber, float startsAt)
        {
            HashBins = hashBins;
            SequenceNumber = sequenceNumber;
            StartsAt = startsAt;
        }

        public int[] HashBins { get; }

        public uint SequenceNumber { get; }

        /// <summary>Seconds from the start of the hashed audio.</summary>
        public float StartsAt { get; }
    }

    /// <summary>The fingerprints of one piece of audio.</summary>
    public class Hashes : IEnumerable<HashedFingerprint>
    {
        private readonly List<HashedFingerprint> fingerprints;

        public Hashes(IEnumerable<HashedFingerprint> fingerprints, double durationInSeconds)
        {
            this.fingerprints = fingerprints.ToList();
            DurationInSeconds = durationInSeconds;
        }

        public double DurationInSeconds { get; }

        public IEnumerator<HashedFingerprint> GetEnumerator() => fingerprints.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>What a fingerprint command gives: audio hashes and video hashes (none here).</summary>
    public class AVHashes
    {
        public AVHashes(Hashes audio, Hashes video)
        {
            Audio = audio;
            Video = video;
        }

        public Hashes Audio { get; }

        public Hashes Video { get; }

        public void Deconstruct(out Hashes audio, out Hashes video)
        {
            audio = Audio;
            video = Video;
        }
    }
}
