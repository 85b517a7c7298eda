// Stand-in for the SoundFingerprinting model service and query result (the package is not served).
// Only what ComparerTest/Core/AudioAnalyzer.cs uses.
using SoundFingerprinting.DAO.Data;
using SoundFingerprinting.Data;

namespace SoundFingerprinting
{
    /// <summary>Holds fingerprinted tracks and finds the one a query matches best.</summary>
    public interface IModelService
    {
        void Insert(TrackInfo track, AVHashes hashes);

        /// <summary>Best track for the hashes: the most query fingerprints sharing a hash bin with it.</summary>
        QueryResult Query(Hashes hashes);
    }

    public class QueryResult
    {
        public QueryResult(QueryMatch bestMatch)
        {
            BestMatch = bestMatch;
        }

        /// <summary>Null when nothing matched.</summary>
        public QueryMatch BestMatch { get; }
    }

    public class QueryMatch
    {
        public QueryMatch(ResultEntry audio)
        {
            Audio = audio;
        }

        public ResultEntry Audio { get; }
    }

    public class ResultEntry
    {
        public ResultEntry(TrackData track, int score)
        {
            Track = track;
            Score = score;
        }

        public TrackData Track { get; }

        /// <summary>Query fingerprints that matched this track.</summary>
        public int Score { get; }
    }
}
