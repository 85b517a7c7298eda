/*
 * Declares a queue for product test result uploads: call Start, Enqueue results, then read the
 * backlog and the last success time or error.
 */
using VELSANIA.DashCam.Core.Models;

namespace VELSANIA.DashCam.Core.Services
{
    public interface ITestResultUploadQueue
    {
        void Start();
        bool Enqueue(ProductTestResultRequestModel model);

        int GetPendingCount();
        IReadOnlyList<PendingTestRecord> GetPendingDetails();
        DateTime? LastSuccessTime{ get; }
        string? LastError { get; }
    }
}
