/*
 * Runs one burn step for a device reached over HTTP: it reads the value the device holds, fetches
 * the expected DID or DIDKEY for the device's SN through dbfor70Mai, writes it when the two
 * differ, then reads it back to check. When the form is shown, WriteSNFor70Mai_Shown reads the
 * current value and the SN and either closes as already done, waits for the operator or clicks the
 * write button itself. writesn does the write and read-back and sets the button's text to a state.
 * btnok_Click uses that text to choose the DialogResult. Every device call goes through
 * AutoTestCMD, whose result starts with "1" for a pass and "0" for a fail.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class WriteSNFor70Mai : Form
    {
        /// <summary>
        /// Compared with FetchType values in AutoTestCMD; only the ByJson branch can produce a "1"
        /// result.
        /// </summary>
        private int fetchType;
        /// <summary>
        /// Holds the command set for this step: SendCmd writes, ListenKey/ListenValue read back the
        /// stored value, ImgSrc/Param1 read the SN, Param3 names the placeholder ("sn()", "did()"
        /// or "didkey()") that sets what is written.
        /// </summary>
        private VELSANIA.DashCam.Core.Models.SolutionCmdModel myCmd;
        private string IP;
        private string ProductId;
        private int OrderId;
        /// <summary>
        /// Filled by GetSN; stays "" when the SN read fails, which blocks writesn.
        /// </summary>
        private string SNCode = "";
        public readonly ServiceProvider _serviceProvider;
        private readonly IProductService _productService;
        private readonly IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Passed unchanged, with SNCode, to every Get70MaiDID and Get70MaiDIDKey call.
        /// </summary>
        private string Channel_for70Mai = "";
        /// <summary>
        /// Keeps a reference to the last form built by CreateInstrance.
        /// </summary>
        private static WriteSNFor70Mai frm;
        private string token;
        /// <summary>
        /// Set to the confirmed value just before the form closes with DialogResult.OK, so a caller
        /// should read it only after an OK result.
        /// </summary>
        public string returnKey = "";
        /// <summary>
        /// Created lazily, in WriteSNFor70Mai_Shown or writesn, from the "lanmeTorIP" configuration
        /// value, and reused after that.
        /// </summary>
        private _lanmeTor dbfor70Mai;
        /// <summary>
        /// Resolves the services before InitializeComponent and then overrides the designer's title
        /// with the command name.
        /// </summary>
        public WriteSNFor70Mai(ServiceProvider serviceProvider, string sfetchType, string ip, VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdModel, string ProductId, int OrderId,string sChannel_for70Mai)
        {
            _serviceProvider = serviceProvider;
            _productService = _serviceProvider.GetService<IProductService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            InitializeComponent();
            this.Text = cmdModel.CmdName;
            // int.Parse throws FormatException for a non-numeric sfetchType, so the form is never
            // built in that case.
            fetchType = int.Parse(sfetchType);
            IP = ip;
            this.ProductId = ProductId;
            this.OrderId = OrderId;
            // A new model is filled property by property, so later assignments to the caller's
            // cmdModel properties do not reach this form.
            myCmd = new VELSANIA.DashCam.Core.Models.SolutionCmdModel();
            myCmd.Param1 = cmdModel.Param1;
            myCmd.Param2 = cmdModel.Param2;
            myCmd.Param3 = cmdModel.Param3;
            myCmd.CmdName = cmdModel.CmdName;
            myCmd.SendCmd = cmdModel.SendCmd;
            myCmd.Id = cmdModel.Id;
            myCmd.CmdAttr = cmdModel.CmdAttr;
            myCmd.ImgSrc = cmdModel.ImgSrc;
            myCmd.ListenKey = cmdModel.ListenKey;
            myCmd.ListenValue = cmdModel.ListenValue;
            myCmd.OrderSort = cmdModel.OrderSort;
            myCmd.TestMethod = cmdModel.TestMethod;
            myCmd.TestMode = cmdModel.TestMode;
            myCmd.ReturnKey = cmdModel.ReturnKey;
            myCmd.ReturnValue = cmdModel.ReturnValue;
            Channel_for70Mai=sChannel_for70Mai;
        }
        /// <summary>
        /// Builds the form through the constructor and records it in the static frm before
        /// returning it.
        /// </summary>
        public static WriteSNFor70Mai CreateInstrance(ServiceProvider serviceProvider, string sfetchType, string ip, VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdModel, string ProductId, int OrderId, string sChannel_for70Mai)
        {
            frm = new WriteSNFor70Mai(serviceProvider, sfetchType, ip, cmdModel, ProductId, OrderId,sChannel_for70Mai);
            return frm;
        }

        /// <summary>
        /// The button text is the state machine here: writesn and WriteSNFor70Mai_Shown set it, and
        /// this handler maps it to a result.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            // Success and "already burned" both close with OK and hand the textbox value back
            // through returnKey.
            if (btnok.Text == "成功" || btnok.Text == "已经烧录过")
            {
                // Setting DialogResult is posted from a pool thread through BeginInvoke, so it
                // runs on the UI thread after this handler has returned; the IsHandleCreated check
                // avoids BeginInvoke on a form with no window handle, which would throw.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            returnKey = textBoxCode.Text;
                            this.DialogResult = DialogResult.OK;
                        }));
                    }
                });
                return;
            }
            // A failed write closes the dialog with DialogResult.No and leaves returnKey
            // unchanged.
            if (btnok.Text == "失败")
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.DialogResult = DialogResult.No;
                        }));
                    }
                });
                return;
            }
            // Only the "写入" (write) state with a value in the textbox starts a write; an empty
            // textbox makes the click do nothing.
            if (btnok.Text.Equals("写入")&&textBoxCode.Text.Length>0)
            {
                writesn();
            }
        }

        /// <summary>
        /// Needs SNCode from GetSN and the expected value in textBoxCode, both set by
        /// WriteSNFor70Mai_Shown.
        /// </summary>
        private void writesn()
        {
            // Only an empty SN is rejected here; the 18-character length check is done in
            // WriteSNFor70Mai_Shown.
            if (SNCode=="")
            {
                MessageBox.Show("机器没有SN号，请烧录SN号");
                return;
            }
            try
            {
             
                if (textBoxCode.Text != "")
                {
                 
                      // AutoTestCMD uses dbfor70Mai for the did()/didkey() placeholders, so it
                      // must be ready before the write command is sent.
                      if (dbfor70Mai == null)
                    {
                        dbfor70Mai = _lanmeTor.Instance;

                        dbfor70Mai.init70MaiSQL(_configuration["lanmeTorIP"]);
                    }
                    // AutoTestCMD always returns a string that starts with "0" or "1", so
                    // Substring(0, 1) has a character to read; "1" means the write response held
                    // ReturnKey equal to ReturnValue.
                    if (AutoTestCMD(IP, myCmd.SendCmd, myCmd.Param3, myCmd.ReturnKey, myCmd.ReturnValue).Substring(0, 1) == "1")
                    {
                            // Reads the value back with an empty okValue, so the value after ';'
                            // is used whatever the leading flag is.
                            string sResult = AutoTestCMD(IP, myCmd.ListenKey, "", myCmd.ListenValue, "");
                            if (!string.IsNullOrEmpty(sResult))
                            {
                                if (sResult.Contains(";"))
                                {
                                    string shuzu = sResult.Split(";")[1];
                                    // A read-back that is empty or holds the Unicode replacement
                                    // character U+FFFD is treated as unreadable and counts as a
                                    // mismatch.
                                    if (shuzu.Length > 0 && (!shuzu.Contains("�")))
                                    {
                                        // The value read back must match the textbox exactly; for
                                        // example, writing "A1B2" and reading "A1B" fails.
                                        if (textBoxCode.Text != shuzu)
                                        {
                                            if (myCmd.Param3 == "did()")
                                            {
                                                MessageBox.Show("设备DID码写入后，再读取出来不一致，请检查");
                                            }
                                            else if (myCmd.Param3 == "didkey()")
                                            {
                                                MessageBox.Show("设备DIDKEY码写入后，再读取出来不一致，请检查");
                                            }
                                            btnok.Text = "失败";
                                             return;
                                        }

                                    }
                                    else
                                    {
                                    if (myCmd.Param3 == "did()")
                                    {
                                        MessageBox.Show("设备DID码写入后，再读取出来不一致，请检查");
                                    }
                                    else if (myCmd.Param3 == "didkey()")
                                    {
                                        MessageBox.Show("设备DIDKEY码写入后，再读取出来不一致，请检查");
                                    }
                                    btnok.Text = "失败";
                                        return;
                                    }
                                }
                                else
                                {
                                if (myCmd.Param3 == "did()")
                                {
                                    MessageBox.Show("设备DID码写入后，再读取出来不一致，请检查");
                                }
                                else if (myCmd.Param3 == "didkey()")
                                {
                                    MessageBox.Show("设备DIDKEY码写入后，再读取出来不一致，请检查");
                                }
                                btnok.Text = "失败";
                                    return;
                                }
                            }
                            else
                            {
                            if (myCmd.Param3 == "did()")
                            {
                                MessageBox.Show("设备DID码写入后，再读取出来不一致，请检查");
                            }
                            else if (myCmd.Param3 == "didkey()")
                            {
                                MessageBox.Show("设备DIDKEY码写入后，再读取出来不一致，请检查");
                            }
                            btnok.Text = "失败";
                                return;

                            }
                        // The "成功" (success) text also lets a manual click close with OK before
                        // the timer does.
                        btnok.Text = "成功";

                        // Closes with OK after about one second so the operator can see the result
                        // first.
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            Thread.Sleep(1000);
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    returnKey = textBoxCode.Text;
                                    this.DialogResult = DialogResult.OK;
                                }));
                            }
                        });
                    }
                    else
                    {
                        // The write response did not pass, so no read-back is tried; making the
                        // button visible lets the operator close with DialogResult.No.
                        btnok.Text = "失败";
                    }
                    btnok.Visible = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns "1;value" or "0;value" when the key is found, "1;Result" for a passing comma key
        /// list, and "0" in all other cases, including any exception, HTTP error or the 5-second
        /// timeout.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            try
            {
              


                string result1;
                    // A placeholder in cmdparam1 is replaced inside httpcmd: "sn()" by the textbox
                    // value, "did()" and "didkey()" by values fetched for SNCode, and a failed
                    // fetch returns "0" before any request is sent.
                    if (cmdparam1 == "sn()")
                    {
                        cmdparam1 = textBoxCode.Text;
                        httpcmd = httpcmd.Replace("sn()", cmdparam1);
                    }
                    else if (cmdparam1 == "did()")
                    {
                 
                    string sdid = dbfor70Mai.Get70MaiDID(SNCode, Channel_for70Mai);
                        if (sdid != "")
                        {
                            httpcmd = httpcmd.Replace(cmdparam1, sdid);
                        }
                        else
                        {
                            MessageBox.Show("获取70mai服务器的did出错");
                            return "0";
                        }
                        
                    }
                    else if (cmdparam1 == "didkey()")
                    {
                        string sdidkey = dbfor70Mai.Get70MaiDIDKey(SNCode, Channel_for70Mai);
                        if (sdidkey != "")
                        {
                            httpcmd = httpcmd.Replace(cmdparam1, sdidkey);
                        }
                        else
                        {
                            MessageBox.Show("获取70mai服务器的didkey出错");
                            return "0";
                        }
                    }
                    // The URL is httpip and httpcmd joined as they are, so httpip must already end
                    // in a way that the command text can follow.
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    req.Timeout = 5000;
                    // GetResponse throws for non-success HTTP statuses and timeouts, and the outer
                    // catch turns that into "0".
                    HttpWebResponse res = (HttpWebResponse)req.GetResponse();

                    StreamReader sr = new StreamReader(res.GetResponseStream());
                    result1 = sr.ReadToEnd();
                    res.Close();
                if (result1 != null)
                {
                    // Under ByXml nothing is parsed, so the method falls through to return "0".
                    if (fetchType == Convert.ToInt32(FetchType.ByXml))
                    {

                    }
                    else if (fetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        if (String.IsNullOrEmpty(result1))
                        {
                            return "0";
                        }
                        else
                        {
                            JObject P = JObject.Parse(result1);

                            // A top-level key is compared with okValue as a string even when
                            // okValue is empty; a value "X" against okValue "" gives "0;X", which
                            // GetSN and the read-back calls still use, because they only take the
                            // text after ';'.
                            if (P.ContainsKey(cmdKey))
                            {
                                if (P[cmdKey].ToString() == okValue)
                                {
                                    return "1;" + P[cmdKey].ToString();
                                }
                                else
                                {
                                    return "0;" + P[cmdKey].ToString();
                                }
                            }
                            else
                            {
                                // The "Result" member holds a JSON string that is parsed a second
                                // time; for example {"Result":"{\"sn\":\"ABC\"}"} with cmdKey "sn"
                                // and okValue "" gives "1;ABC".
                                if (P.ContainsKey("Result"))
                                {
                                    string sResult = P["Result"].ToString();
                                    P = JObject.Parse(sResult);
                                    if (cmdKey != "")
                                    {
                                        // A comma-separated cmdKey checks every listed key that is
                                        // present against a lower bound and skips missing keys.
                                        if (cmdKey.Contains(","))
                                        {
                                            string[] cmdKeys = cmdKey.Split(",");
                                            for (int i = 0; i < cmdKeys.Count(); i++)
                                            {
                                                if (P.ContainsKey(cmdKeys[i]))
                                                {
                                                    // An okValue such as ">3.5" is a minimum: a key
                                                    // whose value is 2 gives "0;" plus the whole Result
                                                    // text, while 4 passes; an empty okValue makes
                                                    // Substring throw, which the catch turns into "0".
                                                    if (okValue.Substring(0, 1) == ">")
                                                    {
                                                        if (Convert.ToDecimal(P[cmdKeys[i]].ToString()) < Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                                        {
                                                            return "0;" + sResult;
                                                        }
                                                    }
                                                }
                                            }
                                            // Reached when no present key falls below the bound,
                                            // or when okValue does not start with ">", so the
                                            // whole Result text comes back after "1;".
                                            return "1;" + sResult;
                                        }
                                        else
                                        {
                                            if (P.ContainsKey(cmdKey))
                                            {
                                                // Inside Result, an empty okValue accepts any value
                                                // of the key, unlike the top-level check above.
                                                if (string.IsNullOrEmpty(okValue))
                                                {
                                                    return "1;" + P[cmdKey].ToString();
                                                }
                                                else
                                                {
                                                    if (P[cmdKey].ToString() == okValue)
                                                    {
                                                        return "1;" + P[cmdKey].ToString();
                                                    }
                                                    else
                                                    {
                                                        return "0;" + P[cmdKey].ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    // Reached for an unparsed fetch type or when neither cmdKey nor Result is
                    // found.
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse error or a bad decimal conversion, becomes
                // a fail result.
                return "0";
            }
        }

        /// <summary>
        /// The SN is taken from the text after ';' whether the flag is "0" or "1"; a bare "0"
        /// clears SNCode.
        /// </summary>
        private void GetSN()
        {
            string sResult = AutoTestCMD(IP, myCmd.ImgSrc, "", myCmd.Param1, "");
            if (sResult.Contains(";"))
            {
                // For "0;ABC;D" this yields "ABC", because only the second segment is kept.
                SNCode = sResult.Split(new char[] { ';' })[1];
            }
            else
            {
                SNCode = "";
            }
        }
        /// <summary>
        /// Runs the check as soon as the window appears: the button is hidden and the label is set
        /// for the placeholder type before the device is queried.
        /// </summary>
        private void WriteSNFor70Mai_Shown(object sender, EventArgs e)
        {
            textBoxCode.Text = "";
            btnok.Enabled = false;
            btnok.Visible = false;
            if (myCmd.Param3 == "did()")
            {
                label3.Text = "设备DID码：";
            }
            else if (myCmd.Param3 == "didkey()")
            {
                label3.Text = "设备DIDKEY码：";
            }
            // With no read-back command configured, the form stays open with the button hidden.
            if (myCmd.ListenKey != "")
            {
                string sResult = AutoTestCMD(IP, myCmd.ListenKey, "", myCmd.ListenValue, "");
                if (!string.IsNullOrEmpty(sResult))
                {
                    if (sResult.Contains(";"))
                    {
                        string shuzu = sResult.Split(";")[1];
                        // A readable stored value leads to a comparison with the expected value;
                        // an unreadable one leads to an automatic write below.
                        if (shuzu.Length > 0 && (!shuzu.Contains("�")))
                        {
                            textBoxCode.Text = shuzu;
                            btnok.Text = "正在检测是否合法";
                            GetSN();
                            // The SN must be exactly 18 characters; for a 17-character SN the form
                            // shows a message and stays open with the button hidden.
                            if (SNCode.Trim() == "" || SNCode.Length!=18)
                            {
                                MessageBox.Show("机器没有SN号，请烧录SN号");
                                return;
                            }
                            // Needed before the expected value is looked up for this SN.
                            if (dbfor70Mai == null)
                            {
                                dbfor70Mai = _lanmeTor.Instance;
                                
                                dbfor70Mai.init70MaiSQL(_configuration["lanmeTorIP"]);
                            }
                            // When the stored value differs from the expected one, the expected
                            // value goes into the textbox and the operator must press the button
                            // to write it.
                            if (myCmd.Param3 == "did()")
                            {
              
                                string sdid = dbfor70Mai.Get70MaiDID(SNCode, Channel_for70Mai);
                                // A match means the value is already on the device, so nothing is
                                // written.
                                if (shuzu != sdid)
                                {
                                    textBoxCode.Text = sdid;
                                    btnok.Text = "写入";
                                    btnok.Enabled = true;
                                    btnok.Visible = true;
                                    return;
                                }
                                else
                                {
                                    // "已经烧录过" (already burned) is also the text btnok_Click
                                    // accepts for an OK close.
                                    btnok.Text = "已经烧录过";
                                    // Closes with OK after about two seconds, returning the value
                                    // already on the device.
                                    ThreadPool.QueueUserWorkItem(_ =>
                                    {
                                        Thread.Sleep(2000);
                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                returnKey = textBoxCode.Text;
                                                this.DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                    return;
                                }
                            }
                            else if (myCmd.Param3 == "didkey()")
                            {
                       
                                string sdidkey = dbfor70Mai.Get70MaiDIDKey(SNCode, Channel_for70Mai);
                                if (shuzu != sdidkey)
                                {
                                    textBoxCode.Text = sdidkey;
                                    btnok.Text = "写入";
                                    btnok.Enabled = true;
                                    btnok.Visible = true;
                                    return;
                                }
                                else
                                {
                                    btnok.Text = "已经烧录过";
                                    ThreadPool.QueueUserWorkItem(_ =>
                                    {
                                        Thread.Sleep(2000);
                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                returnKey = textBoxCode.Text;
                                                this.DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // The device held no readable value, so the expected value is fetched
                            // and written without waiting for the operator.
                            GetSN();
                            if (SNCode.Trim() == "" || SNCode.Length != 18)
                            {
                                MessageBox.Show("机器没有SN号，请烧录SN号");
                                return;
                            }
                            if (dbfor70Mai == null)
                            {
                                dbfor70Mai = _lanmeTor.Instance;
                                
                                dbfor70Mai.init70MaiSQL(_configuration["lanmeTorIP"]);
                            }
                            // With any other Param3 the textbox stays empty and no write is
                            // started.
                            if (myCmd.Param3 == "did()")
                            {
                  
                                textBoxCode.Text = dbfor70Mai.Get70MaiDID(SNCode, Channel_for70Mai);
                            }
                            else if (myCmd.Param3 == "didkey()")
                            {
                   
                                textBoxCode.Text = dbfor70Mai.Get70MaiDIDKey(SNCode, Channel_for70Mai);
                            }
                            
                            // An empty fetched value leaves the button hidden and the form open.
                            if (textBoxCode.Text != "")
                            {
                                btnok.Visible = true;
                                btnok.Enabled = true;
                                btnok.Text = "写入";
                                // PerformClick only raises Click when the button can be selected,
                                // which is why it is made visible and enabled first; the click
                                // then reaches writesn through the "写入" branch.
                                btnok.PerformClick();
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Stores the user's access token when one is returned; token stays null otherwise.
        /// </summary>
        private async void WriteSNFor70Mai_Load(object sender, EventArgs e)
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
            }
        }

        /// <summary>
        /// Up and Down arrow both act as a button press, but only while the button is enabled.
        /// </summary>
        private void WriteSNFor70Mai_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (btnok.Enabled == true)
                {
                    btnok.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (btnok.Enabled == true)
                {
                    btnok.PerformClick();
                }
            }
        }
    }
}
