/*
 * Windows Forms dialog that takes a scanned serial barcode, writes it to a device over HTTP, reads
 * it back to confirm it, and records it against an order on the server. Typing or scanning up to
 * the configured length (Param1), or clicking the button, runs writesn. writesn checks the length
 * and prefix, asks IProductService whether the code is already used, sends SendCmd with its sn()
 * placeholder replaced, reads the value back through ListenKey and then saves it. On Shown the
 * device is queried first, and if it already holds a serial of the right length, a click only
 * saves that code to the server. The button's Text doubles as the state that btnok_Click
 * dispatches on, and success closes the dialog with DialogResult.OK and returnKey set to the
 * serial.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public class ScanORCodeAndWriteSN : Form
    {
        /// <summary>
        /// Chooses how AutoTestCMD parses device replies, compared against the FetchType members
        /// ByXml, ByText and ByJson. It is parsed from the constructor's string argument.
        /// </summary>
        private int fetchType; // 0 CMD 1系统 2Https
        private SolutionCmdModel myCmd;
        private string IP;
        /// <summary>
        /// Serial known to be on the device, set by the Shown read-back or after a successful save.
        /// While it is null, TextChanged starts a write without asking for confirmation.
        /// </summary>
        private string SNCode;
        /// <summary>
        /// Upper-cased scanned code being written; the sn() substitution, CheckBarCode and
        /// SaveBarCode all use its first Param1 characters.
        /// </summary>
        private string tempSN;
        /// <summary>
        /// Set for the whole of writesn so that a second call from TextChanged or a click returns
        /// at once while the first is still awaiting the server.
        /// </summary>
        private bool _isWriting = false;
        /// <summary>
        /// Read by the caller after the dialog closes; it is set to SNCode just before
        /// DialogResult.OK.
        /// </summary>
        public string returnKey = "";
        private string ProductId;
        private int OrderId;
        public readonly ServiceProvider _serviceProvider;
        private readonly IProductService _productService;
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Access token passed to the product service; it stays null until the Load handler's
        /// GetUserInfo returns a user.
        /// </summary>
        private string token;
        /// <summary>
        /// int.Parse throws on a non-numeric sfetchType. GetService returns null for an
        /// unregistered service, which would leave the matching field null.
        /// </summary>
        public ScanORCodeAndWriteSN(ServiceProvider serviceProvider, string sfetchType, string ip, SolutionCmdModel cmdModel, string ProductId, int OrderId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;

            _productService = _serviceProvider.GetService<IProductService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();

            this.Text = cmdModel.CmdName;
            this.fetchType = int.Parse(sfetchType);
            IP = ip;
            this.ProductId = ProductId;
            this.OrderId = OrderId;

            // Field-by-field copy, so the form reads its own object rather than the caller's
            // cmdModel instance.
            myCmd = new SolutionCmdModel();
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
        }

        private static ScanORCodeAndWriteSN frm;
        /// <summary>
        /// Each call builds a new form and overwrites the static frm with it; the new instance is
        /// returned.
        /// </summary>
        public static ScanORCodeAndWriteSN CreateInstrance(ServiceProvider serviceProvider, string sfetchType, string ip, SolutionCmdModel cmdModel, string ProductId, int OrderId)
        {
            frm = new ScanORCodeAndWriteSN(serviceProvider, sfetchType, ip, cmdModel, ProductId, OrderId);
            return frm;
        }

        /// <summary>
        /// Dispatches on btnok.Text: 成功 closes with OK, 失败 closes with No, 写入 or 失败,重新写入 retries
        /// writesn, and 已经烧录过 saves the existing serial without touching the device. Any other
        /// text, such as 服务器保存失败 or SN格式不对, matches no branch, so a click does nothing.
        /// </summary>
        private async void btnok_Click(object sender, EventArgs e)
        {
            if (btnok.Text == "成功")
            {
                // Setting DialogResult closes the modal dialog. The close is posted from a pool
                // thread through BeginInvoke, so it runs on the UI thread once the current handler
                // has returned, and only if the window handle still exists.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            returnKey = SNCode;
                            this.DialogResult = DialogResult.OK;
                        }));
                    }
                });
            }
            else if (btnok.Text == "失败")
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
            }
            else if (btnok.Text == "写入" || btnok.Text == "失败,重新写入")
            {
                writesn();
            }
            else if (btnok.Text == "已经烧录过")
            {
                // Device already holds a serial, so only the server record is made. The typed text
                // must be exactly Param1 characters long or the button shows SN格式不对.
                if (textBoxCode.TextLength == int.Parse(myCmd.Param1))
                {
                    tempSN = textBoxCode.Text.ToUpper();
                    IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // No CheckBarCode here: the code is saved even if the server already knows it,
                    // and a false result shows the network warning label.
                    bool result = await SaveBarCode(httpClientFactory);
                    if (result)
                    {
                        SNCode = tempSN.Substring(0, int.Parse(myCmd.Param1)).ToUpper();
                        //OK
                        btnok.Text = "成功";
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    returnKey = SNCode;
                                    this.DialogResult = DialogResult.OK;
                                }));
                            }
                        });
                    }
                    else
                    {
                        btnok.Text = "服务器保存失败";
                        label1.Visible = true;
                    }

                }
                else
                {
                    btnok.Text = "SN格式不对";
                    label1.Visible = true;
                }

            }
        }

        /// <summary>
        /// Sends the first Param1 characters of tempSN, upper-cased, with the order and product
        /// ids, and returns the service's boolean. tempSN shorter than Param1 makes Substring
        /// throw.
        /// </summary>
        private async Task<bool> SaveBarCode(IHttpClientFactory httpClientFactory)
        {
            var productPostModel = new ProductPostModel
            {
                OrderId = Convert.ToInt32(OrderId),
                BarCode = tempSN.Substring(0, int.Parse(myCmd.Param1)).ToUpper(),
                ProductId = ProductId
            };
            if (await _productService.SaveBarcodeProductAsync(httpClientFactory, token, productPostModel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inverted result: the service returning true means the barcode is already recorded, so
        /// the user is told and false is returned; true means the code is free to use.
        /// </summary>
        private async Task<bool> CheckBarCode(IHttpClientFactory httpClientFactory)
        {
            var productPostModel = new ProductPostModel
            {
                OrderId = Convert.ToInt32(OrderId),
                BarCode = tempSN.Substring(0, int.Parse(myCmd.Param1)).ToUpper(),
                ProductId = ProductId
            };
            if (await _productService.ValidProductByBarcodeAsync(httpClientFactory, token, productPostModel))
            {
                MessageBox.Show("该条码已经录入过，不能再使用了!", "失败");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Fires on every keystroke or scan. Only when the text reaches exactly Param1 characters
        /// does it act: it writes at once if no serial is known, otherwise only after the user
        /// confirms replacing a different one. Shorter text, including the cleared box, does
        /// nothing.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (SNCode == null)
            {
                if (textBoxCode.TextLength == int.Parse(myCmd.Param1))
                {

                    writesn();
                }
            }
            else
            {
                if (textBoxCode.TextLength == int.Parse(myCmd.Param1) && (SNCode != textBoxCode.Text.ToUpper()))
                {
                    //写新的条码
                    if (MessageBox.Show("该机器已经烧录了条码(" + SNCode + "),确定需要重新烧录新的条码(" + textBoxCode.Text.ToUpper() + ")？", "请仔细检查", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        writesn();
                    }
                }
            }
        }

        /// <summary>
        /// async void, so exceptions cannot reach the caller; the catch logs them and finally
        /// always clears _isWriting. An empty Param1 skips all work.
        /// </summary>
        private async void writesn()
        {
            if (_isWriting)
                return;
            _isWriting = true;
            label1.Visible = false;
            try
            {
                if (myCmd.Param1 != "")//要输入完才处理
                {
                    // Guards the button path, since TextChanged already calls only at the right
                    // length.
                    if (textBoxCode.TextLength != int.Parse(myCmd.Param1))
                    {
                        MessageBox.Show("该条码长度不对!", "提示");
                        return;
                    }

                    // OrdinalIgnoreCase comparison; a null SNCode never matches, so the first
                    // write always passes this check.
                    if (string.Equals(SNCode, textBoxCode.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("该条码没有改变，与旧的条码一样!", "提示");
                        return;
                    }
                    // The raw text, not upper-cased, must start with one of the listed prefixes;
                    // otherwise the box is cleared, which fires TextChanged with length 0 and so
                    // does nothing.
                    if (!textBoxCode.Text.StartsWith("D6500A01OLL") && !textBoxCode.Text.StartsWith("D6400A01OLL") && !textBoxCode.Text.StartsWith("D6501A01OLL") && !textBoxCode.Text.StartsWith("D6500B01OLL") && !textBoxCode.Text.StartsWith("D6400B01OLL") && !textBoxCode.Text.StartsWith("D6501B01OLL") && !textBoxCode.Text.StartsWith("D6800A01OLL") && !textBoxCode.Text.StartsWith("D6800A01OLL") && !textBoxCode.Text.StartsWith("D6801A01OLL") && !textBoxCode.Text.StartsWith("D6800B01OLL") && !textBoxCode.Text.StartsWith("D6800B01OLL") && !textBoxCode.Text.StartsWith("D6801B01OLL"))
                    {
                        MessageBox.Show("该条码不对,请删除重新扫描!", "提示");
                        textBoxCode.Text = "";
                        return;
                    }

                    if (textBoxCode.TextLength == int.Parse(myCmd.Param1) && (SNCode != textBoxCode.Text.ToUpper()))
                    {
                        tempSN = textBoxCode.Text.ToUpper();
                        if (!textBoxCode.Text.StartsWith("D6500A01OLL") && !textBoxCode.Text.StartsWith("D6400A01OLL") && !textBoxCode.Text.StartsWith("D6501A01OLL") && !textBoxCode.Text.StartsWith("D6500B01OLL") && !textBoxCode.Text.StartsWith("D6400B01OLL") && !textBoxCode.Text.StartsWith("D6501B01OLL") && !textBoxCode.Text.StartsWith("D6800A01OLL") && !textBoxCode.Text.StartsWith("D6800A01OLL") && !textBoxCode.Text.StartsWith("D6801A01OLL") && !textBoxCode.Text.StartsWith("D6800B01OLL") && !textBoxCode.Text.StartsWith("D6800B01OLL") && !textBoxCode.Text.StartsWith("D6801B01OLL"))
                        {
                            MessageBox.Show("该条码不对,请删除重新扫描!", "提示");
                            textBoxCode.Text = "";
                            tempSN = "";
                            return;
                        }

                        //写条码给发那台机器
                        IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                        // Server lookup comes before any device call, so an already-used code is
                        // never written to the device.
                        bool ok = await CheckBarCode(httpClientFactory);
                        if (ok)
                        {
                            // Sends SendCmd with sn() replaced by the escaped serial. Read-back
                            // proceeds only when AutoTestCMD returns exactly "0"; any other value,
                            // such as "1;…", "0;…" or "-1", sets the button to 失败.
                            if (AutoTestCMD(IP, myCmd.SendCmd, "sn()", myCmd.ListenKey, myCmd.ListenValue) == "0")
                            {
                                //读取看看是否一样
                                String tempSN1 = AutoTestCMD(IP, myCmd.ListenKey, "", myCmd.ListenValue, "");
                                // A read-back without a ';' (no answer, e.g. an unreachable
                                // device) fails the write, so nothing is saved on the server.
                                if (String.IsNullOrEmpty(tempSN1) || !tempSN1.Contains(";"))
                                {
                                    btnok.Text = "失败";
                                    btnok.Visible = true;
                                    return;
                                }
                                else
                                {
                                    // A U+FFFD replacement character means the reply bytes did not
                                    // decode; the method returns without saving and leaves the
                                    // button's visibility unchanged.
                                    if (tempSN1.Contains("�"))
                                    {
                                        MessageBox.Show("读取SN数据包含乱码，请检查设备通信!", "提示");
                                        return;
                                    }
                                    else
                                    {
                                        // Segment 1 of the "flag;value" reply is the device's
                                        // stored serial. It must equal tempSN ignoring case, e.g.
                                        // reply "1;D6500A01OLL…" against the same scanned code.
                                        if (!string.Equals(tempSN, tempSN1.Split(";")[1], StringComparison.OrdinalIgnoreCase))
                                        {
                                            MessageBox.Show("该条码烧录后，再读取条码与烧录条码的不一样，请让固件检查!", "提示");
                                            return;
                                        }
                                    }
                                }
                                //更新显示,更新数据库
                                bool result = await SaveBarCode(httpClientFactory);
                                // Only after the server stores the code does SNCode change and the
                                // dialog close with OK. A failed save keeps SNCode, shows the
                                // network label and offers 失败,重新写入.
                                if (result)
                                {
                                    SNCode = tempSN.Substring(0, int.Parse(myCmd.Param1)).ToUpper();
                                    //OK
                                    btnok.Text = "成功";
                                    ThreadPool.QueueUserWorkItem(_ =>
                                    {
                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                returnKey = SNCode;
                                                this.DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                }
                                else
                                {
                                    btnok.Text = "失败,重新写入";
                                    label1.Visible = true;
                                }

                            }
                            else
                            {
                                btnok.Text = "失败";
                            }

                            btnok.Visible = true;
                        }

                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "writesn 异常");
            }
            finally
            {
                _isWriting = false;
            }
        }

        /// <summary>
        /// Sends one blocking GET to httpip + httpcmd with a 10-second timeout on the calling (UI)
        /// thread, and returns "1;value" for a match, "0;value" for a mismatch, "-1" for a JSON
        /// ResultCode of -1, or "0" otherwise. Any exception, such as a timeout or bad JSON, is
        /// caught and yields "0".
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            try
            {
                if (cmdparam1 == "sn()")
                {
                    // With the sn() marker, a tempSN whose length is not Param1 returns "0" before
                    // any request is sent. Otherwise the placeholder in the command becomes the
                    // upper-cased, URL-escaped serial.
                    if (tempSN.Length != int.Parse(myCmd.Param1))
                    {
                        //不正常退出了
                        return "0";
                    }
                    else
                    {
                        cmdparam1 = tempSN.Substring(0, int.Parse(myCmd.Param1)).ToUpper();
                        httpcmd = httpcmd.Replace("sn()", Uri.EscapeDataString(cmdparam1));
                    }
                }
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                request.Timeout = 10000;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader myreader = new StreamReader(response.GetResponseStream());
                string responseText = myreader.ReadToEnd();
                response.Close();
                if (responseText != null)
                {
                    // ByXml has no parsing, so it always reaches the final "0".
                    if (fetchType == Convert.ToInt32(FetchType.ByXml))//CMD
                    {

                    }
                    else if (fetchType == Convert.ToInt32(FetchType.ByText))//系统
                    {
                        if (cmdKey != "")
                        {
                            // Line-based "key=value" text. For example, with cmdKey "sn", the line
                            // "sn = ABC" splits into two parts and gives "1;ABC". A line with two
                            // '=' signs is skipped, and no match falls through to "0".
                            string[] strr = responseText.Split("\n");
                            foreach (string str in strr)
                            {
                                if (str.Contains(cmdKey) && str.Split("=").Length == 2)
                                {
                                    return "1;" + str.Split("=")[1].Trim();
                                }
                            }
                        }
                    }
                    else if (fetchType == Convert.ToInt32(FetchType.ByJson))//Https
                    {
                        if (string.IsNullOrEmpty(responseText))
                        {
                            return "0";
                        }
                        JObject jsonObj = (JObject)JsonConvert.DeserializeObject(responseText);
                        // A ResultCode of -1 wins over every key check.
                        if (jsonObj.ContainsKey("ResultCode") && jsonObj["ResultCode"].ToString() == "-1")
                        {
                            return "-1";
                        }

                        // A top-level key is compared exactly with okValue. The read-back calls
                        // pass okValue as "", so a non-empty value yields "0;value", which callers
                        // still split at ';'.
                        if (jsonObj.ContainsKey(cmdKey))
                        {
                            if (jsonObj[cmdKey].ToString() == okValue)
                            {
                                return "1;" + jsonObj[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + jsonObj[cmdKey].ToString();
                            }
                        }
                        else if (jsonObj.ContainsKey("Result"))
                        {
                            String sResult = jsonObj["Result"].ToString();
                            jsonObj = (JObject)JsonConvert.DeserializeObject(sResult);
                            if (cmdKey != "")
                            {
                                // Comma-separated keys with an okValue like ">50" act as a
                                // minimum. For keys "a,b" and Result {"a":60,"b":40}, b's 40 < 50
                                // gives "0;" plus the whole Result text, while all values at or
                                // above 50 give "1;" plus it. Keys that are missing are skipped.
                                if (cmdKey.Contains(","))
                                {
                                    string[] cmdKeys = cmdKey.Split(",");
                                    for (int i = 0; i < cmdKeys.Count(); i++)
                                    {
                                        if (jsonObj.ContainsKey(cmdKeys[i]) && (okValue.Substring(0, 1) == ">"))
                                        {
                                            if (Convert.ToDecimal(jsonObj[cmdKeys[i]].ToString()) < Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "0;" + sResult;
                                            }
                                        }
                                    }
                                    return "1;" + sResult;
                                }
                                else
                                {
                                    if (jsonObj.ContainsKey(cmdKey))
                                    {
                                        // An empty okValue accepts whatever value the key has.
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1;" + jsonObj[cmdKey].ToString();
                                        }
                                        else if (jsonObj[cmdKey].ToString() == okValue)
                                        {
                                            return "1;" + jsonObj[cmdKey].ToString();
                                        }
                                        else
                                        {
                                            return "0;" + jsonObj[cmdKey].ToString();
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                return "0";
            }
            catch (Exception exc)
            {
                return "0";
            }

        }





        /// <summary>
        /// Runs once the form is first displayed. MaxLength caps typing and scanning at Param1, and
        /// a non-numeric Param1 is ignored here.
        /// </summary>
        private void ScanORCodeAndWriteSN_Shown(object sender, EventArgs e)
        {
            if (myCmd.Param1 != "")
            {
                try
                {
                    textBoxCode.MaxLength = int.Parse(myCmd.Param1);
                }
                catch (Exception exc)
                {
                }
            }

            if (myCmd.ListenKey != "")
            {
                // Asks the device for its current serial before any scan. The reply must contain
                // ';', no U+FFFD character and a non-blank segment 1 exactly Param1 long;
                // otherwise the form waits for a scan.
                String tempSN = AutoTestCMD(IP, myCmd.ListenKey, "", myCmd.ListenValue, "");
                if (!String.IsNullOrEmpty(tempSN) && tempSN.Contains(";") && !tempSN.Contains("�") && tempSN.Split(";")[1].Trim() != "" && tempSN.Split(";")[1].Length == int.Parse(myCmd.Param1))
                {
                    // SNCode is assigned before the text box is filled, so the TextChanged this
                    // fires takes the known-serial branch instead of writing straight away.
                    SNCode = tempSN.Split(";")[1];
                    textBoxCode.Text = SNCode.ToUpper();
                    btnok.Visible = true;
                    btnok.Text = "已经烧录过";
                }
            }
        }

        /// <summary>
        /// async void: Shown can run before this await finishes, so token may still be null during
        /// the first device query.
        /// </summary>
        private async void ScanORCodeAndWriteSN_Load(object sender, EventArgs e)
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
            }
        }

        /// <summary>
        /// Up and Down both act as a click on btnok while it is enabled.
        /// </summary>
        private void ScanORCodeAndWriteSN_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                //"上"
                if (btnok.Enabled)
                    btnok.PerformClick();
            }
            else if (e.KeyCode == Keys.Down)
            {
                //"下"
                if (btnok.Enabled)
                    btnok.PerformClick();
            }
        }


        /// <summary>
        /// Turns the input method off each time the form is activated, so scanned keystrokes reach
        /// the box directly rather than through an input method.
        /// </summary>
        private void ScanORCodeAndWriteSN_Activated(object sender, EventArgs e)
        {
            textBoxCode.ImeMode = ImeMode.Off;
        }

        private System.ComponentModel.IContainer components = null;
        private Label label3;
        private Button btnok;
        private TextBox textBoxCode;
        private Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. btnok starts hidden with the text 写入, and label1 is the hidden red
        /// warning that save failures reveal. Also wires the Load, Shown, Activated, KeyDown, click
        /// and TextChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.btnok = new System.Windows.Forms.Button();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft YaHei UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(12, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(206, 31);
            this.label3.TabIndex = 1;
            this.label3.Text = "请扫描机器二维码";
            // 
            // btnok
            // 
            this.btnok.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnok.Location = new System.Drawing.Point(198, 194);
            this.btnok.Name = "btnok";
            this.btnok.Size = new System.Drawing.Size(185, 52);
            this.btnok.TabIndex = 2;
            this.btnok.Text = "写入";
            this.btnok.UseVisualStyleBackColor = true;
            this.btnok.Visible = false;
            this.btnok.Click += new System.EventHandler(this.btnok_Click);
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(224, 82);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(273, 23);
            this.textBoxCode.TabIndex = 3;
            this.textBoxCode.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(336, 259);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(191, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "连接服务器失败，请检查网络";
            this.label1.Visible = false;
            // 
            // ScanORCodeAndWriteSN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 297);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.btnok);
            this.Controls.Add(this.label3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanORCodeAndWriteSN";
            this.Text = "ScanORCodeAndWriteSN";
            this.Activated += new System.EventHandler(this.ScanORCodeAndWriteSN_Activated);
            this.Load += new System.EventHandler(this.ScanORCodeAndWriteSN_Load);
            this.Shown += new System.EventHandler(this.ScanORCodeAndWriteSN_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ScanORCodeAndWriteSN_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
