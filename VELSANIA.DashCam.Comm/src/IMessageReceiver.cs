/*
 * Two callbacks: one delivers a message together with its sender's IP, the other delivers an IP on
 * its own.
 */
namespace VELSANIA.DashCam.Comm
{
    /// <summary>
    /// 接收设备监听消息的窗体；FrmBase/BaseTestMain 把收到的消息转给每个打开的实现窗体
    /// </summary>
    public interface IMessageReceiver
    {
        void ReceiveMessage(string msg, string fromip);

        void ReceiveIPMessage(string ip);
    }
}
