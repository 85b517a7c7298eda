// Stand-in for the SoundFingerprinting stored-track record (the package is not served).
namespace SoundFingerprinting.DAO.Data
{
    /// <summary>A track as the model service holds it.</summary>
    public class TrackData
    {
        public TrackData(string id, string title, string artist)
        {
            Id = id;
            Title = title;
            Artist = artist;
        }

        public string Id { get; }

        public string Title { get; }

        public string Artist { get; }
    }
}
