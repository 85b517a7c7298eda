/*
 * One satellite's number and signal-to-noise ratio from a GPS reply.
 */
namespace VELSANIA.DashCam.Production
{
    public class SAT
    {
        public string SatNum { get; set; }
        public int SNR { get; set; }
    }
}
