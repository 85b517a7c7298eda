/*
 * Lets the user choose which device tests to run from a checklist. The constructor copies one of
 * two fixed tables of test keys, keeps only the keys named in idlist and adds each remaining label
 * as a checked item. Clicking OK joins the keys that are still checked into returnKey and closes
 * the form with DialogResult.OK.
 */
namespace VELSANIA.DashCam.UsbTest
    {

        public partial class TestItemListForm : Form
    {


        /// <summary>
        /// Space-separated keys of the checked items, set by the OK button; empty until then.
        /// </summary>
        public string returnKey = "";

        /// <summary>
        /// CheckedListBox shows each item through ToString, so Text is the visible label while Tag
        /// carries the test key.
        /// </summary>
        public class CheckedListItem
        {
            public string Text { get; set; }
            public object Tag { get; set; }
            public override string ToString() => Text;
        }

        Dictionary<string, string> Testlists1;
        /// <summary>
        /// Each key is a test ID, and each value has the form "label;n"; only the part before the
        /// semicolon is shown.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>
        {
            { "3", "获取机器ID;1" },
            { "4", "机器wifi名和wifi密码;1" },
            { "5", "机器wifi信号值;1" },
            { "6", "获取机器时间;1" },
            { "7", "获取重力感应;1" },
            { "8", "GPS测试;1" },
            { "10", "SD卡的读写速度;1" },
            { "11", "电流电压;1" },
            { "12", "语音是否激活;1" },
            { "13", "4G模块imei号;1" },
            { "14", "4G模块iccid;1" },
            { "15", "4G模块厂商;1" },
            { "16", "4G模块型号;1" },
            { "17", "4G模块版本号;1" },
            { "18", "4G模块信号强度;1" },
            { "9", "拍照测试;1" },
         { "35", "Led灯测试;2" },
         { "32", "按键检测;2" },
         { "31", "麦克风和喇叭检测;2" },
            { "51", "0号摄像头视频预览;2" },
            { "52", "1号摄像头视频预览;2" },
          { "33", "开启红外效果测试;2" },
          { "34", "关闭红外效果测试;2" },
            { "53", "2号摄像头视频预览;2" },
       { "54", "3号摄像头视频预览;2" },
       { "55", "4号摄像头视频预览;2" },
       { "56", "5号摄像头视频预览;2" },
         { "57", "6号摄像头视频预览;2" },
         { "58", "7号摄像头视频预览;2" },
         { "98", "ACC测试;2" },
      
    
};
        private Dictionary<string, string> HXTestlists = new Dictionary<string, string>
        {

            { "HX-version", "获取固件版本号;1" },
            { "HX-cpuid", "获取机器ID;1" },
            { "HX-wifiinfo", "机器wifi名和wifi密码;1" },
            { "5", "机器wifi信号值;1" },
            { "HX-systemtime", "获取机器时间;1" },
            { "HX-gsensor", "获取重力感应;1" },
              { "HX-gps", "GPS测试;1" },
            { "HX-sdcardstatus", "SD卡的读写速度;1" },
            { "HX-soundcontrol", "语音是否激活;1" },
             { "HX-photo", "拍照测试;1" },

            { "HX-led", "Led灯测试;2" },
         { "HX-key", "按键检测;2" },
         { "HX-mic", "麦克风和喇叭检测;2" },
            { "HX-sensor", "0号摄像头视频预览;2" },
            { "HX-rearcam", "1号摄像头视频预览;2" },
          { "HX-irled", "开启红外效果测试;2" },
            { "HX-acc", "ACC测试;2" },
            { "HX-reset", "恢复默认设置;2" },
                };
        /// <summary>
        /// idlist names the keys to offer: space-separated for the default table, comma-separated
        /// when customer is 1. For example, idlist "3 9 99" keeps keys 3 and 9 and ignores 99,
        /// which no entry has.
        /// </summary>
        public TestItemListForm(string idlist, int customer = 0)
        {
            InitializeComponent();
            Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone()); ;

            var allowedKeys = new HashSet<string>(idlist.Split(' ')); // 定义允许保留的键

            if (customer == 1)
            {
                Testlists1 = HXTestlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone()); ;
                allowedKeys = new HashSet<string>(idlist.Split(',')); // 定义允许保留的键
            }

        
            // Keys are copied to a list first because a Dictionary cannot be changed while its
            // keys are being enumerated.
            var keysToRemove = Testlists1.Keys.Where(key => !allowedKeys.Contains(key)).ToList();


            foreach (var key in keysToRemove)
            {
                Testlists1.Remove(key);
            }

            foreach (var pair in Testlists1)
            {
                var index = checkedListBox1.Items.Add(
                    new CheckedListItem
                    {
                        Text = pair.Value.Split(";")[0],
                        Tag = pair.Key // 将值存储在Tag属性中
                    }
                );
                // Every listed item starts checked, so the user unticks the tests to skip.
                checkedListBox1.SetItemChecked(index, true);
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {
            List<string> checkedItemTexts = new List<string>();
            foreach (CheckedListItem item in checkedListBox1.CheckedItems)
            {


                // returnKey is space-separated even when idlist was comma-separated.
                checkedItemTexts.Add(item.Tag.ToString());
            }
            // 或者存储在成员变量中
            returnKey = string.Join(" ", checkedItemTexts);

            this.DialogResult = DialogResult.OK;
        }
    }
}
