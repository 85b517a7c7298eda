/*
 * Contract for a stored record with an id, a hash, a string Context and a creation date.
 */
namespace VELSANIA.DashCam.Core
{
    public interface IHistory
    {
        int Id { get; set; }
        string Hash { get; set; }
        string Context { get; set; }
        DateTime CreateDate { get; set; }
    }
}
