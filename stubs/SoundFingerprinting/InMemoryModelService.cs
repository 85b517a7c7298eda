// Stand-in for the SoundFingerprinting in-memory model service (the package is not served).
using SoundFingerprinting.DAO.Data;
using SoundFingerprinting.Data;

namespace SoundFingerprinting.InMemory
{
    public class InMemoryModelService : IModelService
    {
        private readonly List<TrackData> tracks = new List<TrackData>();
        // (hash table index, bin value) -> tracks holding that bin
        private readonly Dictionary<(int, int), HashSet<int>> bins = new Dictionary<(int, int), HashSet<int>>();

        // The caller passes no logger (null); the stand-in logs nothing.
        public InMemoryModelService(object loggerFactory)
        {
        }

        public void Insert(TrackInfo track, AVHashes hashes)
        {
            int trackIndex = tracks.Count;
            tracks.Add(new TrackData(track.Id, track.Title, track.Artist));
            foreach (var fingerprint in hashes.Audio)
            {
                for (int table = 0; table < fingerprint.HashBins.Length; table++)
                {
                    var key = (table, fingerprint.HashBins[table]);
                    if (!bins.TryGetValue(key, out var set))
                        bins[key] = set = new HashSet<int>();
                    set.Add(trackIndex);
                }
            }
        }

        public QueryResult Query(Hashes hashes)
        {
            var scores = new int[tracks.Count];
            foreach (var fingerprint in hashes)
            {
                var hit = new HashSet<int>();
                for (int table = 0; table < fingerprint.HashBins.Length; table++)
                {
                    if (bins.TryGetValue((table, fingerprint.HashBins[table]), out var set))
                        hit.UnionWith(set);
                }
                // Here a track scores for a query fingerprint if it shares even one hash bin with
                // it. The SoundFingerprinting library counts a track as a candidate only once its
                // shared bins reach the query configuration's vote threshold.
                foreach (int trackIndex in hit)
                    scores[trackIndex]++;
            }
            int best = -1;
            for (int i = 0; i < scores.Length; i++)
            {
                if (scores[i] > 0 && (best < 0 || scores[i] > scores[best]))
                    best = i;
            }
            return new QueryResult(best < 0 ? null : new QueryMatch(new ResultEntry(tracks[best], scores[best])));
        }
    }
}
