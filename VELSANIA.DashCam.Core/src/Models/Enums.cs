/*
 * Gives the fixed integer codes and display texts for process steps, test methods, serial-number
 * writing, command attributes, data formats, connection types and scan modes. Each member carries
 * a System.ComponentModel Description attribute holding its display text, which is read through
 * reflection. Every member has an explicit value, so reordering members keeps their numbers, while
 * changing a number changes which member an existing integer converts to.
 */
using System.ComponentModel;

namespace VELSANIA.DashCam.Core.Models;
/// <summary>
/// Numbering starts at 1, so default(ProcessType), which is 0, names no member; Other is 10,
/// leaving 8 and 9 unassigned.
/// </summary>
public enum ProcessType
{
    [Description("产品称重")]
    Weigh = 1,
    [Description("自动测试")]
    AutoTest = 2,
    [Description("产品装箱")]
    Packing = 3,
    [Description("机器录入")]
    JoinProduct = 4,
    [Description("Wifi测试")]
    Wifi = 5,
    [Description("电压电流测试")]
    Voltage = 6,
    [Description("扫码绑定")]
    ScanBing = 7,
    [Description("其他工序")]
    Other = 10
}
/// <summary>
/// Also starts at 1, so an unset TestMethod field holds 0 and matches no member.
/// </summary>
public enum TestMethod
{
    [Description("自动测试")]
    Automatic = 1,
    [Description("人工测试")]
    ManualWork = 2,
    [Description("测试完成")]
    TestFinish = 3
}
/// <summary>
/// noSN is 0, so an unset WriteSNType field defaults to it.
/// </summary>
public enum WriteSNType
{
    [Description("无")]
    noSN = 0,
    [Description("lanmeTor")]
    with70Mai = 1,// 70mai烧录DID数据
}
/// <summary>
/// Values run 0 to 10, then 20 to 31, then 41; any integer in a gap, such as 15, is not defined,
/// and Enum.IsDefined returns false for it.
/// </summary>
public enum CmdAttr
{
    [Description("获取设备型号")]
    DeviceMode = 0,
    [Description("获取设备ID")]
    DeviceId = 1,
    [Description("其他")]
    Other = 2,
    /// <summary>
    /// 烧录
    /// </summary>
    [Description("烧录")]
    Burn = 3,
    [Description("结果求平均值")]
    Average = 4,
    [Description("发送指令后等待多少秒判断结果")]
    AfterSend = 5,
    [Description("激活后人工再手动检查")]
    ActiveAndManualCheck = 6,// 激活后人工再手动检查
    [Description("不停的间隔发指令检查返回")]
    Loopsendcmdandcheck = 7,//不停的间隔发指令检查返回
    [Description("固定录像多少时间")]
    Recording = 8,// 固定录像多少时间
    [Description("联咏获取存储卡文件")]
    GetNTKFilelist = 9,// 获取删除文件
    [Description("亿智获取存储卡文件")]
    GetYZFilelist = 10,// 获取删除文件    
    [Description("先切换模式再发指令，再切换回原有模式")]
    ChangeModeThenSendCmd = 20,// 先切换模式再发指令，再切换回原有模式
    [Description("拍照检测摄像头")]
    TakePhotoAndCheckCamera = 21,// 拍照并检查是否有图片文件
    [Description("录音检测麦克风(机器播放)")]
    SoundRecordingAndCheckMic = 22,// 录音并检查是否有录音文件
    [Description("播放声音检测喇叭")]
    PlaySoundAndCheckHorn = 23,// 调用媒体播放器播放声音
    [Description("扫描二维码条码烧录")]
    ScanORCodeAndWriteSN = 24, // 扫描二维码条码烧录
    [Description("70Mai烧录DID+DIDKey")]
    WriteDIDfor70Mai = 25, // 70mai烧录DID+DIDKey
    [Description("Socket监听按键")]
    SocketlistenKeyDown = 26,// Socket监听按键
    [Description("摄像头实时预览")]
    RtspOrHttpPreview = 27,// Rtsp或http预览视频
    [Description("GPS信号测试")]
    GPSTest = 28,
    [Description("联咏录像并获取存储卡文件")]
    NTKTakeViodeGetFilelist = 29,// 联咏录像并获取存储卡文件
    [Description("欧立方案录像并获取存储卡文件")]
    OLMstarTakeViodeGetFilelist = 30,
    [Description("录音检测麦克风(电脑播放)")]
    CheckMicByPCPlay = 31,// 调用媒体播放器播放声音
    [Description("外观检测")]
    CheckVisualTest = 41
}
/// <summary>
/// Starts at 0, so an unset field defaults to ByXml.
/// </summary>
public enum FetchType
{
    [Description("XML格式")]
    ByXml = 0,
    [Description("文本格式")]
    ByText = 1,
    [Description("Json格式")]
    ByJson = 2
}
/// <summary>
/// Starts at 0, so an unset field defaults to ByWifi.
/// </summary>
public enum ConnectType
{
    [Description("WiFi通讯")]
    ByWifi = 0,
    [Description("串口通讯")]
    ByUsb = 1
}
/// <summary>
/// Starts at 0, so an unset field defaults to BySocket.
/// </summary>
public enum ScamType
{
    [Description("设备Socket连接")]
    BySocket = 0,
    [Description("电脑主动扫描")]
    ByPCScam = 1,
    [Description("主动设备Wifi并多连接测试")]
    ByScamWifiAndConnect = 2
}
