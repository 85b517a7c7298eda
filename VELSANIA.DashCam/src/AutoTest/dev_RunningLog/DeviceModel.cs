using System;

namespace AutoTest.dev_RunningLog
{
    /// <summary>
    /// Plain record of one device's test run; fields are public and carry no validation, so the
    /// meaning of state rests on the codes listed on that field.
    /// </summary>
    public class DeviceModel
    {
        /// <summary>
        /// wifi名称
        /// </summary>
        public String wifiname;
        /// <summary>
        /// 序号
        /// </summary>
        public Int32 NO;
       
        /// <summary>
        /// 通过读写uDisk、sd卡启动状态不为0的次数
        /// </summary>
        public Int32 isOK;
        /// <summary>
        /// MacID
        /// </summary>
        public  string macid;
        /// <summary>
        /// 测试状态
        /// State 1 USB OK and SD OK; state -1 USB unLoader and SD OK; state 2 USB unknow and SD unknow;
        /// </summary>
        public Int32 state;
        
    }
}
