/*
 * Runs a three-slot device test station. getDeviceID asks a device at a given IP for its ID over
 * HTTP, checks that ID against the current order (adding it when auto-add is on), and then queues
 * a grid row update on the UI thread. SetTestResult1..3 reload the stored results for each slot
 * into lists that the grid's CellFormatting handler reads. The RTSP methods share one lazily
 * created LibVLC instance with three slot players and three copy players; one extraVLCForm mirrors
 * any slot on a second screen, and placeholder labels cover stopped views. A showRTSPvideo call
 * must come first, because the extraVLCForm methods use libVLC and the copy players.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Registers the IP as in flight, fetches the device ID over HTTP, and unregisters the IP.
        /// It then looks up the product for the order shown in lblOrderId and either updates the
        /// device list, auto-adds the device, or reports it. pingcount is incremented once per
        /// finished lookup.
        /// </summary>
        private async void getDeviceID(string IP)                             //获取设备ID号
        {
            // The lock and the IndexOf check stop two overlapping calls for the same IP from
            // adding it twice. Other threads can then see which IPs have a query pending.
            lock (CurrentTestIPList)
            {
                if(CurrentTestIPList.IndexOf(IP) == -1)
                {
                    CurrentTestIPList.Add(IP);
                }
            
            }
            // The query command is built on first use, whenever QueryDeviceIDCMD is still the
            // empty string.
            if (this.QueryDeviceIDCMD == "")
            {
                getDeviceIDCMD();
            }
            var cmd = "http://" + IP + QueryDeviceIDCMD;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // Each lookup waits one second after the IP is registered before the request is sent.
            await Task.Delay(1000);
            var deviceId = await GetDeviceIDAsync(httpClientFactory,cmd);
            // The IP is removed once the request returns, whatever the result. A later call for
            // the same IP can then register it again.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(IP) != -1)
                {
                    CurrentTestIPList.Remove(IP);
                }

            }
            string barcode = "";
            // A null or empty ID goes to the else branch. That branch shows a modal message with
            // the URL and the response key, but only when the handle and frm exist, and it still
            // counts the attempt.
            if ( deviceId!=null&& !string.IsNullOrEmpty(deviceId))
            {

                // Int32.Parse throws FormatException if lblOrderId does not hold an integer. In an
                // async void method, that exception is not returned to any caller.
                ProductModel product = await this._productService.GetProductByIDAndOrderID(httpClientFactory, token, deviceId, Int32.Parse(lblOrderId.Text));
                // A product counts as present in the order only when it is non-null, has a nonzero
                // Id and has a ProductId. Anything else is treated as a device missing from the
                // order.
                if (product != null && product.Id != 0 && product.ProductId != null)
                {
                    // The row update is queued with BeginInvoke and needs a window handle, so it
                    // is skipped until the handle exists. The barcode passed here is still the
                    // empty string.
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => {
                            updatedeviceList(IP, deviceId, barcode);
                        }));
                }
                else
                {
                    // canAutoAddDevice chooses between adding the unknown device to the order and
                    // showing a notice that closes itself after 3000 ms.
                    if (canAutoAddDevice)
                    {
                        bool success = await AddProduct(lblOrderId.Text, deviceId, "");
                        if (success)
                        {
                            if (this.IsHandleCreated)
                            {
                                // product?.BarCode gives null when the lookup returned null, and
                                // that null is what reaches updatedeviceList.
                                barcode = product?.BarCode;
                                MyDelegate mydelegate = new MyDelegate(updatedeviceList);
                                frm.BeginInvoke(mydelegate, new object[] { IP, deviceId, barcode });
                            }

                        }
                    }
                    else
                    {
                        AutoClosingMessageBox.Show(deviceId + "这个机器没有录入到这个订单里", "提示", 3000);
                    }
                }
                // Both branches advance pingcount, so it counts finished lookups whether or not
                // they succeeded.
                pingcount = pingcount + 1;

            }
            else
            {
                if(this.IsHandleCreated && frm != null)
                      MessageBox.Show("设备指令异常了!" + cmd+":"+
                        QueryDeviceIDKey, "提示");
                pingcount = pingcount + 1;
            }

            // pingcount is compared with ScamNum only when IsSocketScam is false.
            if (!IsSocketScam)
            {
                if (pingcount >= ScamNum)
                {
                    await Task.Run(async delegate
                    {
                    });
                }
            }
            
        }

        private void BindGrid(IList<LocalDevice> list)
        {
        }
        private string ipArea()
        {
            // Any exception is logged and the current iparea is returned. If the failure happens
            // before the prefix is built, the result is the empty string.
            string iparea = "";
            try
            {
                foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    switch (address.AddressFamily)
                    {
                        case System.Net.Sockets.AddressFamily.InterNetwork:
                            break;
                        case System.Net.Sockets.AddressFamily.InterNetworkV6:
                            break;
                    }
                }
                // int.Parse throws if the ScamNum setting is missing or not numeric. The catch
                // below then returns "" and leaves ScamIP unchanged.
                this.ScamNum = int.Parse(this._configuration.GetSection("AppSettings")["ScamNum"]);
                this.ScamIP = this._configuration.GetSection("AppSettings")["ScamIp"];
                string[] tempip = ScamIP.ToString().Split('.');
                // For a three-part value such as 10.0.0, this line yields "10.0.0.". The next line
                // then throws IndexOutOfRange, so the prefix is still returned but ScamIPStart
                // keeps its old value.
                iparea = tempip[0] + "." + tempip[1] + "." + tempip[2] + ".";
                ScamIPStart = int.Parse(tempip[3]);

                return iparea;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
            return iparea;

        }
        /// <summary>
        /// Reloads the stored results for this device and the current ProcessId into
        /// listResultModel, then queues a refresh of dtGridView1. The refresh makes CellFormatting
        /// reformat every row from the new list.
        /// </summary>
        private async void SetTestResult1(TestMethod testMethod, string DeviceID)
        {
            ///获取原始结果值
            lock (lockerDB)
            {
                // ProcessId goes through Convert.ToInt32 inside the filter. A non-numeric value
                // throws when the query runs.
                var taskloadlocalresultlistmodel = this._localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    // .Result blocks while lockerDB is held. Another SetTestResult call waits
                    // until this query finishes, so the three slots never load at the same moment.
                    // The list is replaced only when the window handle exists.
                    this.listResultModel = taskloadlocalresultlistmodel.Result.Select(t => new ResultModel { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName }).ToList();
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        this.dtGridView1.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Same load as slot 1, but the results go into listResultModel2 and dtGridView2 is
        /// refreshed.
        /// </summary>
        private async void SetTestResult2(TestMethod testMethod, string DeviceID)
        {

            ///获取原始结果值
            lock (lockerDB)
            {
                // The same filter as slot 1, by device ID and integer ProcessId, run under the
                // same lockerDB lock.
                var taskloadlocalresultlistmodel = this._localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    this.listResultModel2 = taskloadlocalresultlistmodel.Result.Select(t => new ResultModel { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName }).ToList();
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        this.dtGridView2.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Same load as slot 1, but the results go into listResultModel3 and dtGridView3 is
        /// refreshed.
        /// </summary>
        private async void SetTestResult3(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                // Uses the same query and lock as the other two slots, so the three loads happen
                // one at a time.
                var taskloadlocalresultlistmodel = this._localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    this.listResultModel3 = taskloadlocalresultlistmodel.Result.Select(t => new ResultModel { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName }).ToList();
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        this.dtGridView3.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Stops and disposes the slot 1 player on a thread-pool task that is not awaited, then
        /// sets stopScam straight away. Because of this, the flag is set before the player teardown
        /// finishes.
        /// </summary>
        private void ProductTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Task.Run(async () =>
            {
                if (this.mp != null)
                {
                    if (this.mp.IsPlaying)
                    {
                        this.mp.Stop();
                    }

                    // mp is disposed before libVLC, because the player was created from that
                    // instance. libVLC is disposed and cleared only inside the mp != null branch.
                    this.mp.Dispose();
                    this.mp = null;
                    this.libVLC.Dispose();
                    this.libVLC = null;
                }
            });
            this.stopScam = true;

        }

        /// <summary>
        /// Plays the RTSP stream for slot 1. The first call of any showRTSPvideo method creates the
        /// shared LibVLC, binds the three slot players to their views, and (here) also creates the
        /// three copy players used by the second-screen mirror.
        /// </summary>
        private void showRTSPvideo(string deviceIP,string mode)
        {
            if (libVLC == null)
            {
                libVLC = new LibVLCSharp.Shared.LibVLC();
                mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                videoView1.MediaPlayer = mp;
                videoView2.MediaPlayer = mp2;
                videoView3.MediaPlayer = mp3;

               //接备用
                copymp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            }
           
           
           
            string ipfile = mode + deviceIP + this.rtsp;
            if (!mode.Contains("://"))
            {
                ipfile = mode + "://" + deviceIP + this.rtsp;
            }
            LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
            // The AppID_JWS build requests RTSP over UDP. Every other build uses TCP and also
            // passes start-time and stop-time options.
            if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
            {
                media.AddOption(":rtsp-udp");
            }
            else
            {
                media.AddOption(":rtsp-tcp");
                media.AddOption(":start-time=0");

                media.AddOption(":stop-time=2");

            }
            //媒体播放配置桌面
            media.AddOption(":no-audio");
            // Volume is set to zero as well as adding the no-audio option. The player is rebound
            // to videoView1 before playing.
            mp.Volume = 0;
            videoView1.MediaPlayer = mp;
            mp.Play(media);
            // The placeholder is removed on the UI thread and set to null, so the next
            // stopRTSPVide1 call creates a fresh one.
            if (this._placeholderLabel != null && this.IsHandleCreated)
            {
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    _placeholderLabel.Visible = false;
                    this.videoView1.Controls.Remove(_placeholderLabel);
                    _placeholderLabel = null;
                }));
            }
        }

        private void CommandMonitor_OnContinuousCommandDetected(string command)
        {

        }

        /// <summary>
        /// Formats the result columns of dtGridView1. Each row index points to the command at that
        /// position among the Cmdlist entries with TestMethod 1, and the result is matched to that
        /// command by CmdName.
        /// </summary>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(Cmdlist==null)
                return;
            if (this.dtGridView1.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)
            {
                // Display rows are filled only when listResultModel has at least RowIndex+1
                // entries.
                if (this.listResultModel.Count > 0 && this.listResultModel.Count >= e.RowIndex+1 && Cmdlist.Count>0)
                {
                    // For example, if the TestMethod 1 commands are A, B and C, row 1 shows B's
                    // Cmdvalue, or an empty string if no result has CmdName B.
                    var cmd = this.Cmdlist.Where(t=>t.TestMethod==1).ToList()[e.RowIndex];
                    var listtestvalue = this.listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = listtestvalue != null ? listtestvalue.Cmdvalue : "";
                }
            }
            else if (this.dtGridView1.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                // This default text stays when there are no results yet or the cell value is null.
                string okvalue = "未开始...";
                var value = e.Value;
                if (this.listResultModel.Count > 0 && value != null)
                {
                    // A cell whose value equals testAgainCmd is shown in red with the in-progress
                    // text, and formatting stops there.
                    if (e.Value != null && this.testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    var cmd = this.Cmdlist.Where(t => t.TestMethod == 1).ToList()[e.RowIndex];
                    var listtestvalue = this.listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // The stored Value is mapped as follows: 0 to the fail text, 1 to the pass
                    // text, -1 to the in-progress text. Any other number keeps the default text. A
                    // non-numeric value makes Convert.ToInt32 throw.
                    e.Value = listtestvalue != null ? listtestvalue.Value : "";
                    if (listtestvalue != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            okvalue = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            okvalue = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            okvalue = "正在测试";
                        }
                        // Both branches of the ternary give the same result: green only for 1, red
                        // for every other value.
                        e.CellStyle.ForeColor = DBNull.Value.Equals(e.Value) ? (Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red) : (Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red);
                        e.Value = okvalue;
                    }
                }
                else
                {
                    e.Value = okvalue;
                }


            }
        }

        private async void btnSubmit_Click(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Runs on the UI thread through Invoke, which blocks the caller until it finishes. This is
        /// needed because the stopRTSPVide methods call it from thread-pool tasks. It stops all
        /// three copy players, whichever slot is mirrored, then closes the shared mirror form and
        /// clears it.
        /// </summary>
        private void closeextraVLCForm1()
        {
            this.Invoke(new Action(() =>
            {
                if (this.extraVLCForm != null)
                {
                    if (copymp.IsPlaying)
                        copymp.Stop();
                    if (copymp2.IsPlaying)
                        copymp2.Stop();
                    if(copymp3.IsPlaying)
                        copymp3.Stop();
                    this.extraVLCForm.Close();
                    this.extraVLCForm = null;
                }
            }));
        }
        /// <summary>
        /// Stops the slot 1 player and closes the mirror on a background task. It then waits on the
        /// UI thread while the waiting placeholder is placed over videoView1.
        /// </summary>
        private void stopRTSPVide1()
        {
            Task.Run(async () =>
            {
                if (this.mp != null)
                {
                    if (this.mp.IsPlaying)
                    {
                        this.mp.Stop();
                    }

                    closeextraVLCForm1();

                }
            });
            if (this.IsHandleCreated)
                this.Invoke(new Action(() =>
                {
                    // showRTSPvideo sets the label to null when playback starts, so a new label is
                    // built after every played stream.
                    if (_placeholderLabel == null)
                    {
                        _placeholderLabel = new System.Windows.Forms.Label
                        {
                            Text = "等待下一个机器",
                            Dock = DockStyle.Fill,
                            TextAlign = ContentAlignment.MiddleCenter,
                            Font = new Font("Microsoft YaHei", 14),
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                        };
                    }

                    // Adding the label and then calling BringToFront puts it on top of the video
                    // surface. Invalidate followed by Update paints it immediately instead of on
                    // the next paint cycle.
                    this.videoView1.Controls.Add(_placeholderLabel);
                    // 确保占位 Label 在 Control 上方显示
                    this._placeholderLabel.BringToFront();
                    _placeholderLabel.Visible = true;
                    // ✅ 强制重绘，确保 Label 重新绘制
                    _placeholderLabel.Invalidate();  // 强制 Label 刷新
                    videoView1.Invalidate();         // 强制 Control 刷新
                    videoView1.Update();             // 立即刷新显示


                }));
        }
        /// <summary>
        /// Works only when more than one screen is attached. It closes any existing mirror, stops
        /// the slot 1 view, covers it with a label pointing to the external display, and plays the
        /// same stream on copymp. copymp is shown in a borderless, maximized VLCForm on the second
        /// screen.
        /// </summary>
        private void extraVLCForm1()
        {
            if (Screen.AllScreens.Length > 1)
            {


                // Only one mirror form exists for all slots, so opening one for slot 1 first
                // closes whatever slot was mirrored before.
                if (this.extraVLCForm!=null)
                    closeextraVLCForm1();

                //关闭前排的socker显示
                mp.Stop();
                if (_placeholderLabel != null)
                    this.videoView1.Controls.Remove(_placeholderLabel);
                _placeholderLabel = new System.Windows.Forms.Label
                {
                    Text = "🖥️ 切换到外接显示器播放",
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font("Microsoft YaHei", 14),
                    ForeColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                };
                this.videoView1.Controls.Add(_placeholderLabel);
                // 确保占位 Label 在 Control 上方显示
                this._placeholderLabel.BringToFront();



                  // The URL is built from the rtspmodel and testip1 fields with the same "://"
                  // rule as showRTSPvideo, but without the start-time and stop-time options.
                  string ipfile = rtspmodel + testip1 + this.rtsp;
                if (!rtspmodel.Contains("://"))
                {
                    ipfile = rtspmodel + "://" + testip1 + this.rtsp;
                }
                LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
                if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
                {
                    media.AddOption(":rtsp-udp");
                }
                else
                {
                    media.AddOption(":rtsp-tcp");
                }
                media.AddOption(":no-audio");
                //媒体播放配置桌面

                copymp.Play(media);

                // 获取第二个屏幕
                Screen secondScreen = Screen.AllScreens[1];

                // 创建新窗体
                 extraVLCForm = new VLCForm(copymp);

                    // 设置窗体位置为第二屏幕的左上角
                    extraVLCForm.StartPosition = FormStartPosition.Manual;
                    // Placing the form at the second screen's top-left corner with manual
                    // positioning makes the maximize happen on that screen.
                    extraVLCForm.Location = secondScreen.Bounds.Location;
                    extraVLCForm.WindowState = FormWindowState.Maximized;
                    extraVLCForm.FormBorderStyle = FormBorderStyle.None;

                // When the mirror closes, the label's text is cleared but the label stays over the
                // view until stopRTSPVide1 or showRTSPvideo replaces it.
                extraVLCForm.FormClosed += (s, e) =>
                {
                    if (this._placeholderLabel != null)
                    {
                        this._placeholderLabel.Text = "";
                    }
                    this.videoView1.Update();
                };
                    // Show keeps the mirror non-modal, so the test form stays responsive while the
                    // stream plays on the other screen.
                    extraVLCForm.Show(); // 使用 Show() 而不是 ShowDialog()
                }
        }
        /// <summary>
        /// Slot 2 version of stopRTSPVide1, using mp2, videoView2 and _placeholderLabe2. It still
        /// closes the shared mirror even if another slot is the one being mirrored.
        /// </summary>
        private void stopRTSPVide2()
        {
            Task.Run(async () =>
            {
                if (this.mp2 != null)
                {
                    if (this.mp2.IsPlaying)
                    {
                        this.mp2.Stop();
                    }
                    closeextraVLCForm1();

                }
            });
            // Blocks until the UI thread has created or reused _placeholderLabe2 and repainted
            // videoView2.
            if (this.IsHandleCreated)
                this.Invoke(new Action(() =>
                {
                    if (_placeholderLabe2 == null)
                    {
                        _placeholderLabe2 = new System.Windows.Forms.Label
                        {
                            Text = "等待下一个机器",
                            Dock = DockStyle.Fill,
                            TextAlign = ContentAlignment.MiddleCenter,
                            Font = new Font("Microsoft YaHei", 14),
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                        };
                    }
                    this.videoView2.Controls.Add(_placeholderLabe2);
                    // 确保占位 Label 在 Control 上方显示
                    this._placeholderLabe2.BringToFront();
                    _placeholderLabe2.Visible = true;
                    // ✅ 强制重绘，确保 Label 重新绘制
                    _placeholderLabe2.Invalidate();  // 强制 Label 刷新
                    videoView2.Invalidate();         // 强制 Control 刷新
                    videoView2.Update();             // 立即刷新显示



                }));
        }
        /// <summary>
        /// Slot 2 version of extraVLCForm1. Here mp2 is stopped before any existing mirror is
        /// closed, and the stream goes to copymp2.
        /// </summary>
        private void extraVLCForm2()
        {
            if (Screen.AllScreens.Length > 1)
            {
               
                //关闭前排的socker显示
                mp2.Stop();
                if (this.extraVLCForm != null)
                    closeextraVLCForm1();
                if (_placeholderLabe2 != null)
                    this.videoView2.Controls.Remove(_placeholderLabe2);
                _placeholderLabe2 = new System.Windows.Forms.Label
                {
                    Text = "🖥️ 切换到外接显示器播放",
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font("Microsoft YaHei", 14),
                    ForeColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                };
                this.videoView2.Controls.Add(_placeholderLabe2);
                // 确保占位 Label 在 Control 上方显示
                this._placeholderLabe2.BringToFront();



                // Uses testip2 with the same URL construction and transport choice as the slot 1
                // mirror.
                string ipfile = rtspmodel + testip2 + this.rtsp;
                if (!rtspmodel.Contains("://"))
                {
                    ipfile = rtspmodel + "://" + testip2 + this.rtsp;
                }
                LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
                if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
                {
                    media.AddOption(":rtsp-udp");
                }
                else
                {
                    media.AddOption(":rtsp-tcp");
                }
                media.AddOption(":no-audio");
                //媒体播放配置桌面

                copymp2.Play(media);

                // 获取第二个屏幕
                Screen secondScreen = Screen.AllScreens[1];

                // 创建新窗体
                this.extraVLCForm = new VLCForm(copymp2);

                // 设置窗体位置为第二屏幕的左上角
                this.extraVLCForm.StartPosition = FormStartPosition.Manual;
                this.extraVLCForm.Location = secondScreen.Bounds.Location;
                this.extraVLCForm.WindowState = FormWindowState.Maximized;
                this.extraVLCForm.FormBorderStyle = FormBorderStyle.None;

                // On close, clears the slot 2 label text and repaints videoView2.
                extraVLCForm.FormClosed += (s, e) =>
                {
                    if (this._placeholderLabe2 != null)
                    {
                        this._placeholderLabe2.Text = "";
                    }
                    this.videoView2.Update();
                };
                extraVLCForm.Show(); // 使用 Show() 而不是 ShowDialog()
            }
        }
        /// <summary>
        /// Slot 3 version of stopRTSPVide1, using mp3, videoView3 and _placeholderLabe3. It closes
        /// the shared mirror whichever slot is showing.
        /// </summary>
        private void stopRTSPVide3()
        {
            Task.Run(async () =>
            {
                if (this.mp3 != null)
                {
                    if (this.mp3.IsPlaying)
                    {
                        this.mp3.Stop();
                    }

                    closeextraVLCForm1();

                }
            });
            // Synchronously places the waiting label over videoView3 on the UI thread.
            if (this.IsHandleCreated)
                this.Invoke(new Action(() =>
                {
                    if (_placeholderLabe3 == null)
                    {
                        _placeholderLabe3 = new System.Windows.Forms.Label
                        {
                            Text = "等待下一个机器",
                            Dock = DockStyle.Fill,
                            TextAlign = ContentAlignment.MiddleCenter,
                            Font = new Font("Microsoft YaHei", 14),
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                        };
                    }


                    this.videoView3.Controls.Add(_placeholderLabe3);
                    // 确保占位 Label 在 Control 上方显示
                    this._placeholderLabe3.BringToFront();
                    _placeholderLabe3.Visible = true;
                    // ✅ 强制重绘，确保 Label 重新绘制
                    _placeholderLabe3.Invalidate();  // 强制 Label 刷新
                    videoView3.Invalidate();         // 强制 Control 刷新
                    videoView3.Update();             // 立即刷新显示
                }));
        }
        /// <summary>
        /// Slot 3 version of extraVLCForm1. It stops mp3, replaces any existing mirror, and plays
        /// testip3 on copymp3 on the second screen.
        /// </summary>
        private void extraVLCForm3()
        {
            if (Screen.AllScreens.Length > 1)
            {
               
                //关闭前排的socker显示
                mp3.Stop();
                if (this.extraVLCForm != null)
                    closeextraVLCForm1();
                if (_placeholderLabe3 != null)
                    this.videoView3.Controls.Remove(_placeholderLabe3);
                _placeholderLabe3 = new System.Windows.Forms.Label
                {
                    Text = "🖥️ 切换到外接显示器播放",
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font("Microsoft YaHei", 14),
                    ForeColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.FromArgb(40, 40, 40),
                };
                this.videoView3.Controls.Add(_placeholderLabe3);
                // 确保占位 Label 在 Control 上方显示
                this._placeholderLabe3.BringToFront();



                // The URL comes from rtspmodel and testip3, following the same "://" rule as the
                // other slots.
                string ipfile = rtspmodel + testip3 + this.rtsp;
                if (!rtspmodel.Contains("://"))
                {
                    ipfile = rtspmodel + "://" + testip3 + this.rtsp;
                }
                LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
                if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
                {
                    media.AddOption(":rtsp-udp");
                }
                else
                {
                    media.AddOption(":rtsp-tcp");
                }
                media.AddOption(":no-audio");
                //媒体播放配置桌面

                copymp3.Play(media);

                // 获取第二个屏幕
                Screen secondScreen = Screen.AllScreens[1];

                // 创建新窗体
                this.extraVLCForm = new VLCForm(copymp3);

                // 设置窗体位置为第二屏幕的左上角
                this.extraVLCForm.StartPosition = FormStartPosition.Manual;
                this.extraVLCForm.Location = secondScreen.Bounds.Location;
                this.extraVLCForm.WindowState = FormWindowState.Maximized;
                this.extraVLCForm.FormBorderStyle = FormBorderStyle.None;

                // On close, clears the slot 3 label text and repaints videoView3.
                extraVLCForm.FormClosed += (s, e) =>
                {
                    if (this._placeholderLabe3 != null)
                    {
                        this._placeholderLabe3.Text = "";
                    }
                    this.videoView3.Update();
                };
                extraVLCForm.Show(); // 使用 Show() 而不是 ShowDialog()
            }
        }
        /// <summary>
        /// Plays the RTSP stream for slot 2. It shares the lazy LibVLC setup, URL rules and
        /// transport options with showRTSPvideo.
        /// </summary>
        private void showRTSPvideo2(string deviceIP, string mode)
        {
            if (libVLC == null)
            {
                libVLC = new LibVLCSharp.Shared.LibVLC();
                mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                videoView1.MediaPlayer = mp;
                videoView2.MediaPlayer = mp2;
                videoView3.MediaPlayer = mp3;

               
            }

       
            string ipfile = mode + deviceIP+this.rtsp;
            if (!mode.Contains("://"))
            {
                ipfile = mode + "://" + deviceIP + this.rtsp;
            }
            LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
            if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
            {
                media.AddOption(":rtsp-udp");
            }
            else
            {
                media.AddOption(":rtsp-tcp");
                media.AddOption(":start-time=0");

                media.AddOption(":stop-time=2");
            }
            //媒体播放配置桌面
            media.AddOption(":no-audio");
            // The copy players are created separately here, so they exist even when this slot
            // starts before slot 1 has run.
            if (copymp == null)
            {
                //接备用
                copymp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            }
            // Plays on mp2 after rebinding it to videoView2. The slot 2 placeholder is then
            // removed on the UI thread and set to null.
            mp2.Volume = 0;
            videoView2.MediaPlayer = mp2;
            mp2.Play(media);
            if (this._placeholderLabe2 != null && this.IsHandleCreated)
            {
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    _placeholderLabe2.Visible = false;
                    this.videoView2.Controls.Remove(_placeholderLabe2);
                    _placeholderLabe2 = null;
                }));
            }
        }
        /// <summary>
        /// Plays the RTSP stream for slot 3 on mp3, with the same lazy setup, URL and transport
        /// rules as the other two slots.
        /// </summary>
        private void showRTSPvideo3(string deviceIP, string mode)
        {
            if (libVLC == null)
            {
                libVLC = new LibVLCSharp.Shared.LibVLC();
                mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                videoView1.MediaPlayer = mp;
                videoView2.MediaPlayer = mp2;
                videoView3.MediaPlayer = mp3;


            }
            // Uses the same URL rules as the other slots: the "://" separator is added only when
            // mode lacks it.
            string ipfile = mode + deviceIP + this.rtsp;
            if (!mode.Contains("://"))
            {
                ipfile = mode + "://" + deviceIP + this.rtsp;
            }
            LibVLCSharp.Shared.Media media = new LibVLCSharp.Shared.Media(libVLC, new Uri(ipfile));
            if (VELSANIA.DashCam.Comm.Public.AppID == VELSANIA.DashCam.Comm.Public.AppID_JWS)
            {
                media.AddOption(":rtsp-udp");
            }
            else
            {
                media.AddOption(":rtsp-tcp");
                media.AddOption(":start-time=0");

                media.AddOption(":stop-time=2");
            }
            //媒体播放配置桌面
            media.AddOption(":no-audio");
            // Creates the copy players if no earlier call has, because extraVLCForm3 plays on
            // copymp3.
            if (copymp == null)
            {
                //接备用
                copymp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                copymp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            }
            mp3.Volume = 0;
            videoView3.MediaPlayer = mp3;
            mp3.Play(media);
            // After play starts, the slot 3 placeholder is hidden, removed and set to null so the
            // next stop builds a new one.
            if (this._placeholderLabe3 != null && this.IsHandleCreated)
            {
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    _placeholderLabe3.Visible = false;
                    this.videoView3.Controls.Remove(_placeholderLabe3);
                    _placeholderLabe3 = null;
                }));
            }
        }

    }
}
