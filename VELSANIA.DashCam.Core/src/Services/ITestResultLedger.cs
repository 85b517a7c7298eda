/*
 * Records, per client key, a sealed result with pass flag, time and hash, and separately its
 * upload.
 */
namespace VELSANIA.DashCam.Core.Services
{
    public interface ITestResultLedger
    {
        void RecordSealed(string clientKey, bool isPass, DateTime time, string detailHash);
        void RecordUploaded(string clientKey);
    }
}
