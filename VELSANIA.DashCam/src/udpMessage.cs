/*
 * Pairs an IP string with a message string as public fields, without validation.
 */
namespace VELSANIA.DashCam
{
    public class udpMessage
    {
        public string ip;
        public string message;
    }
}
