/*
 * Runs the production test screen's event handling: devices announce their IP over UDP and are
 * resolved to IDs, their test messages are matched to manual test commands, and pass or fail
 * results are saved and shown. ReceiveIPMessage hands a new IP to getDeviceID on a worker thread.
 * ReceiveMessage compares later messages from the selected device with the ListenValue column of
 * dtManual, then saves a pass, reloads results and updates the tally. The two CellFormatting
 * handlers turn stored 0/1/-1 values into coloured text, taking the row order from Cmdlist. Both
 * handlers ignore messages until initVLC has set vlcInited on the UI thread, and all UI changes
 * from other threads go through BeginInvoke.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Row N of this grid is taken to be the N-th Automatic command in Cmdlist, so the grid
        /// rows must be in the same order as that filtered list. The result for the row is then
        /// looked up by command name.
        /// </summary>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Nothing is formatted until the command list is loaded.
            if (Cmdlist == null)
                return;
            if (dtGridView.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)
            {
                // Formats only when there are at least RowIndex+1 results. For example, row 2
                // needs three or more entries in listResultModel.
                if (listResultModel.Count != 0 && listResultModel.Count >= (e.RowIndex + 1) && Cmdlist.Count > 0)
                {
                    var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList()[e.RowIndex];
                    var value = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // Shows the measured Cmdvalue of the first result with that command name, or
                    // an empty cell if that command has no result.
                    e.Value = value != null ? value.Cmdvalue : "";
                }
            }
            else if (dtGridView.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                // "未开始..." (not started) is the fallback text when there are no results or the
                // cell has no bound value.
                var val = "未开始...";
                object valResult = e.Value;
                if (listResultModel.Count != 0 && valResult != null)
                {
                    if (valResult != null)
                    {
                        // A cell whose bound value equals testAgainCmd is shown as red "正在测试"
                        // (testing), and no result lookup is done.
                        if (e.Value != null && testAgainCmd == e.Value.ToString())
                        {
                            e.CellStyle.ForeColor = Color.Red;
                            e.Value = "正在测试";
                            return;
                        }
                    }

                    var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList()[e.RowIndex];
                    var value = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // The stored status replaces the bound value and is then mapped to text. A
                    // stored 1 gives green "通过" and 0 gives red "不通过". A -1 gives red "正在测试", and
                    // any other number, such as 2, keeps the not-started text but in red.
                    e.Value = value != null ? value.Value : "";
                    if (value != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0) val = "不通过";
                        if (Convert.ToInt32(e.Value) == 1) val = "通过";
                        if (Convert.ToInt32(e.Value) == -1) val = "正在测试";
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = val;
                    }
                }
                else
                    e.Value = val;
            }
        }

        /// <summary>
        /// Closes the preview and stops scanning. It then refreshes the bar code of the selected
        /// device from its ID and submits the local results for the order and device mode parsed
        /// from the labels. Convert.ToInt32 throws if either label is not numeric.
        /// </summary>
        private async void btnSubmit_Click(object sender, EventArgs e)
        {
            //先关闭测试界面
            if (panelvideo.Visible==true)
            {
                // The close click is queued with BeginInvoke, so it runs after this handler
                // reaches its first await, not at once.
                if (this.IsHandleCreated)
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        btnclose.PerformClick();
                    });
            }
            btnAdd.Text = "开始扫描";
            // Sets stopScam and restores the scan button caption "开始扫描" (start scan) for code that
            // reads the flag.
            stopScam = true;
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int deviceModeId = Convert.ToInt32(lblDeviceMode.Text);
            if (ipGridView.CurrentRow != null)
            {

                {

                    if (ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
                    {
                        selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        if (!String.IsNullOrEmpty(selectDeviceID))
                        {
                            // The fetched bar code goes into both the grid cell and lblDeviceNo,
                            // which later saves and tallies read.
                            string deviceBarNo = await GetProductBarByIdAsync(selectDeviceID);
                            ipGridView.CurrentRow.Cells["DeviceBarNo"].Value = deviceBarNo;
                            lblDeviceNo.Text = deviceBarNo;
                        }

                    }
                }


            }

            // Submission runs even when no row is selected or the row has no device ID.
            await SubmitLocalTestResult(orderId, deviceModeId);
        }

        private void btnMulTest_Click(object sender, EventArgs e)
        {
        }
        private void showRTSPvideo(string deviceIP, string mode)
        {
            panelvideo.Visible = true;

            // The LibVLC instance and the muted player are created once and reused by later calls.
            // If initVLC already created them, this block is skipped.
            if (libVLC == null)
            {
                libVLC = new LibVLCSharp.Shared.LibVLC(false);
                mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
                mp.Volume = 0;
            }
           
            string rtspurl = mode + deviceIP + rtsp;
            if (!mode.Contains("://"))
            {
                rtspurl = mode + "://" + deviceIP + rtsp;
            }
            Serilog.Log.Error("rtspurl=" + rtspurl);
            // new Uri throws UriFormatException if the assembled URL is malformed.
            var media = new LibVLCSharp.Shared.Media(libVLC, new Uri(rtspurl));

            // These VLC options apply only to this media. They use small caching values for low
            // latency, turn on reconnection and set RTSP timeouts and keep-alive.
            media.AddOption(":rtsp-udp");       // 0. 强制UDP传输
            media.AddOption(":live-caching=150");  // 1. 减小实时流缓冲
            media.AddOption(":network-caching=150"); // 2. 缩短网络缓冲
            media.AddOption(":rtsp-frame-buffer-size=0"); // 3. 禁用帧缓冲
            media.AddOption(":avcodec-hw=any"); // 4. 启用硬件解码（优先使用GPU）
            media.AddOption(":mms-timeout=200");   // 6. 缩短探测超时
            media.AddOption(":http-reconnect"); // 7. 启用重连机制
            media.AddOption(":network-reconnect=1");
            media.AddOption(":network-reconnect-timeout=30000");
            media.AddOption(":rtsp-timeout=30000"); // 8. 延长TCP超时（秒级）
            media.AddOption(":rtsp-keepalive=3000");// 9. 设置RTSP保活

            // Playback is started on the UI thread because videoView1 is a control. If the form
            // handle does not exist yet, nothing plays.
            if (this.IsHandleCreated)
                this.BeginInvoke((MethodInvoker)delegate
                {
                    videoView1.MediaPlayer = mp;
                    mp.Volume = 0;
                    mp.Play(media);
                });
        }
        /// <summary>
        /// Records a manual pass ("1") for the preview check under rtspCmdName and rtspid. It then
        /// reloads the manual results and moves on with ManualTestNext.
        /// </summary>
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            //  rtsp and preview 
            string ddd = lblProductId.Text;
            string deviceBarNo = lblDeviceNo.Text;
            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), lblProductId.Text, rtspCmdName, rtsp, "1", "", rtspid, (int)TestMethod.ManualWork, deviceBarNo);
            SetTestResult(TestMethod.ManualWork);
            ManualTestNext();
        }

        /// <summary>
        /// Records a manual fail ("0") for the preview check. Unlike the pass button, it does not
        /// advance to the next manual test.
        /// </summary>
        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            string ddd = lblProductId.Text;
            string deviceBarNo = lblDeviceNo.Text;
            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), lblProductId.Text, rtspCmdName, rtsp, "0", "", rtspid, (int)TestMethod.ManualWork, deviceBarNo);
            SetTestResult(TestMethod.ManualWork);
        }

        /// <summary>
        /// 测试完成后，把测试结果显示在右下方表格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtManual_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Uses the same status-to-text mapping as the automatic grid, but row N maps to the
            // N-th ManualWork command. There is no testAgainCmd case and no result-count check
            // here.
            if (dtManual.Columns[e.ColumnIndex].Name == "testResult" && e.RowIndex >= 0)
            {
                var val = "未开始...";
                object valResult = e.Value;
                if (listManulResultModel.Count != 0  && valResult != null)
                {
                    // Row order in dtManual must match the ManualWork subset of Cmdlist, or a row
                    // shows another command's result.
                    var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.ManualWork).ToList()[e.RowIndex];
                    var value = listManulResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = value != null ? value.Value : "";
                    if (value != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0) val = "不通过";
                        if (Convert.ToInt32(e.Value) == 1) val = "通过";
                        if (Convert.ToInt32(e.Value) == -1) val = "正在测试";
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = val;
                    }
                }
                else
                    e.Value = val;
            }
        }

        /// <summary>
        /// Clears the global in-test flag and the announced IP list, so a reopened form starts with
        /// no known devices. It disposes frm and sets it to null, which requires frm to be non-null
        /// at close.
        /// </summary>
        private void ProductTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.EntertestUI = false;
            GlobalVars.deviceIPlist.Clear();
            frm.Dispose();
            frm = null;
        }


        private void tlpBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Header clicks (RowIndex -1) are ignored. The selected row's ID, IP and bar code are
        /// copied into the labels, and both result lists are reloaded for that device.
        /// </summary>
        private async void ipGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (e.RowIndex >= 0)
            {
                string deviceMode = lblOrderId.Text;
                var row = ipGridView.CurrentRow.Cells;
                if (ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
                {
                    // If the DeviceID cell is empty, selectDeviceID keeps the previously selected
                    // ID.
                    selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                }
               
                    lblProductId.Text = selectDeviceID;

                    // The DeviceIP cell must hold a value here, because ToString is called on it
                    // directly.
                    string deviceIP = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                    lblDeviceIP.Text = deviceIP;
                    if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                    {
                        string deviceBarNo = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                        lblDeviceNo.Text = deviceBarNo;
                    }

                    if (deviceIP != null)
                    {
                        int length = deviceIP.Length;
                    }

                    // The labels set above are kept in sync with the selection, because later
                    // saves and SumTestOK read from them.
                    SetTestResult(TestMethod.Automatic);
                    SetTestResult(TestMethod.ManualWork);
            }
        }

        /// <summary>
        /// Handles a device announcing itself. Until VLC is ready, it shows a 3-second auto-closing
        /// prompt ("initializing, press again later") and drops the IP, so the device must announce
        /// again.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
            if (!vlcInited)
            {
                AutoClosingMessageBox.Show("正在初始化，请稍后按键", "提示", 3000);
                return;
            }
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    this.label1.Text = "正在扫描IP:" + ip;
                });
            }
            Serilog.Log.Information("机器上线了ip:"+ip);
            await Task.Run(() =>
            {
                {
                    // The ID lookup runs on the thread pool so the receiver is not blocked.
                    getDeviceID(ip);//上报设备へ取得设备id
                    return;
                }


            });
        }

        /// <summary>
        ///工具UDP收到IPC发来的数据
        /// </summary>
        /// <param name="message"></param>
        public async void ReceiveMessage(string message,string fromip)
        {
            // Drops messages until VLC is ready, the "Hello_udp" heartbeat, and any message that
            // arrives while the device grid is empty.
            if (!vlcInited)
            {
                return;
            }
            if (message == "Hello_udp")
                return;
            if (ipGridView.RowCount == 0)
                return;
            // ifetchType decides how the message is read. ByXml uses the text of the
            // Function/String node, ByText and ByJson compare the whole message, and any other
            // type is ignored.
            if (ifetchType == Convert.ToInt32(FetchType.ByXml))
            {
                //onvif时才用注册的，不然不能带文件，其他的话都是信令协议jason数据
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the message are not
                // fetched while loading.
                doc.XmlResolver = null;
                // LoadXml throws on text that is not XML; such a message is logged and dropped.
                try
                {
                    doc.LoadXml(message);
                }
                catch (XmlException ex)
                {
                    Serilog.Log.Error(ex.Message);
                    return;
                }
                // The path is relative to the document, so the root must be Function with a String
                // child. For example, "<Function><String>K1</String></Function>" gives "K1".
                string nodeXpath = "Function/String";
                XmlNode node  = doc.SelectSingleNode(nodeXpath);
                if (node != null)
                {
                    var Mes = node.InnerText.ToString();
                    if (this.IsHandleCreated)
                    {
                        // The grids are read and results saved on the UI thread. The delegate is
                        // async so that its awaits resume there.
                        this.BeginInvoke((MethodInvoker)async delegate
                        {
                            // Only a message from the IP of the currently selected row counts as a
                            // test result.
                            if (ipGridView.CurrentRow.Cells["DeviceIP"].Value != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() == fromip)//
                            {
                                foreach (DataGridViewRow dr in dtManual.Rows)
                                {
                                    // The first dtManual row whose ListenValue equals the message
                                    // is the matched command, and the loop breaks after it.
                                    if (dr.Cells["ListenValue"].FormattedValue.ToString() == Mes)
                                    {
                                        int orderid = Convert.ToInt32(lblOrderId.Text);
                                        int deviceMode = Convert.ToInt32(lblDeviceMode.Text);
                                        string cmdtype = dr.Cells["TestMode"].Value.ToString();
                                        string sendcmd = dr.Cells["SendCmd1"].Value.ToString();
                                        string cmdname = dr.Cells["CmdName"].Value.ToString();
                                        string listenkey = dr.Cells["ListenKey"].Value.ToString();
                                        string listenvalue = dr.Cells["ListenValue"].Value.ToString();
                                        string imgsrc = dr.Cells["ImgSrc"].Value.ToString();
                                        string param1 = dr.Cells["Param1"].Value.ToString();
                                        string param2 = dr.Cells["Param2"].Value.ToString();
                                        int cid = Convert.ToInt32(dr.Cells["cId"].Value.ToString());
                                        string deviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                                        string deviceBarNo = "";
                                        if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                                        {
                                            deviceBarNo = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                                        }
                                        // Saves a manual pass for the matched command against the
                                        // selected device, then reloads the manual results so
                                        // dtManual shows it.
                                        await SaveLocalTestResult(orderid, deviceMode, deviceID, cmdname, sendcmd, "1", "", cid, (int)TestMethod.ManualWork, deviceBarNo);
                                        await SetTestResult(TestMethod.ManualWork);

                                        var device = new LocalDevice
                                        {
                                            DeviceIP = lblDeviceIP.Text,
                                            DeviceID = lblProductId.Text,
                                            DeviceBarNo = lblDeviceNo.Text
                                        };
                                        // The device for the tally is built from the labels, not
                                        // from the grid row.
                                        SumTestOK(device);
                                        // Starts the manual test sequence only when the preview is
                                        // hidden, an RTSP path is set and no test is running.
                                        if (panelvideo.Visible ==false && rtsp != "" && dotesting == false)
                                        {
                                            StartManualTest();
                                        }
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                //xml的信息不是选中的机器，那么可以用IP查扫描IP里面的ID，redis里面的ip机器重新上线

                                if (ipGridView.CurrentRow.Cells["DeviceIP"].Value != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != fromip && dotesting == false)
                                {
                                    // When idle and the message comes from another listed IP that
                                    // already has an ID, the device is looked up again by IP. This
                                    // call runs on the UI thread, not on the thread pool as in
                                    // ReceiveIPMessage.
                                    foreach (DataGridViewRow dr in ipGridView.Rows)
                                    {
                                        if (dr.Cells["DeviceIP"].FormattedValue.ToString() == fromip)
                                        {
                                            if (dr.Cells["DeviceID"].Value != null)
                                            {
                                                //用ip获取id
                                                Serilog.Log.Information("ReceiveMessage getDeviceID ");
                                                getDeviceID(fromip);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }
                }
            }
            else if (ifetchType == Convert.ToInt32(FetchType.ByText) || ifetchType == Convert.ToInt32(FetchType.ByJson))
            {
                // The whole message is the key, so "K1" matches a ListenValue of "K1". Unlike the
                // XML branch, this one returns after the first match and does not start the manual
                // test sequence.
                var Mes = message;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)async delegate
                    {
                        if (ipGridView.CurrentRow.Cells["DeviceIP"].Value != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() == fromip)
                        {
                            foreach (DataGridViewRow dr in dtManual.Rows)
                            {
                                if (dr.Cells["ListenValue"].FormattedValue.ToString() == Mes)
                                {
                                    int orderid = Convert.ToInt32(lblOrderId.Text);
                                    int deviceMode = Convert.ToInt32(lblDeviceMode.Text);
                                    string cmdtype = dr.Cells["TestMode"].Value.ToString();
                                    string sendcmd = dr.Cells["SendCmd1"].Value.ToString();
                                    string cmdname = dr.Cells["CmdName"].Value.ToString();
                                    string listenkey = dr.Cells["ListenKey"].Value.ToString();
                                    string listenvalue = dr.Cells["ListenValue"].Value.ToString();
                                    string imgsrc = dr.Cells["ImgSrc"].Value.ToString();
                                    string param1 = dr.Cells["Param1"].Value.ToString();
                                    string param2 = dr.Cells["Param2"].Value.ToString();
                                    int cid = Convert.ToInt32(dr.Cells["cId"].Value.ToString());
                                    string deviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                                    string deviceBarNo = "";
                                    if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                                    {
                                        deviceBarNo = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                                    }
                                    await SaveLocalTestResult(orderid, deviceMode, deviceID, cmdname, sendcmd, "1", "", cid, (int)TestMethod.ManualWork, deviceBarNo);
                                    await SetTestResult(TestMethod.ManualWork);

                                    var device = new LocalDevice
                                    {
                                        DeviceIP = lblDeviceIP.Text,
                                        DeviceID = lblProductId.Text,
                                        DeviceBarNo = lblDeviceNo.Text
                                    };
                                    SumTestOK(device);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            //xml的信息不是选中的机器，那么可以用IP查扫描IP里面的ID，redis里面的ip机器重新上线
                            //检查IP列表中是否含有当前IP：fromip

                            if (ipGridView.CurrentRow.Cells["DeviceIP"].Value != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != fromip && dotesting == false)
                            {
                                foreach (DataGridViewRow dr in ipGridView.Rows)
                                {
                                    if (dr.Cells["DeviceIP"].FormattedValue.ToString() == fromip)
                                    {
                                        if (dr.Cells["DeviceID"].Value != null)
                                        {
                                            //用ip获取id
                                            Serilog.Log.Information("ReceiveMessage getDeviceID ");
                                            getDeviceID(fromip);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Stops the player on the thread pool and then hides the panel on the UI thread. The click
        /// returns before the stop finishes, so callers that use PerformClick do not wait for it.
        /// Nothing happens if no player was created.
        /// </summary>
        private void btnclose_Click(object sender, EventArgs e)
        {

            Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    { mp.Stop(); }

                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            panelvideo.Visible = false;
                        });
                    }
                }

                return;
            });

        }

        private void ipGridView_SelectionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lays the video panel over the device grid below its header. For example, a 600x400 grid
        /// with a 30-pixel header gives a 600x370 panel placed 31 pixels below the layout's top and
        /// a 600x330 video view. Because the panel goes back to normal size, the toggle caption is
        /// reset to "全屏幕" (full screen).
        /// </summary>
        private void ProductTestForm_Resize(object sender, EventArgs e)
        {
            panelvideo.Width = ipGridView.Width;
            panelvideo.Height = ipGridView.Height- ipGridView.ColumnHeadersHeight;
            panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y+ ipGridView.ColumnHeadersHeight + 1);

            videoView1.Width = panelvideo.Width;
            videoView1.Height = panelvideo.Height-40;
            videoView1.Update();

            button2.Text = "全屏幕";
        }

        private void videoView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {


        }

        /// <summary>
        /// The button caption holds the state. "全屏幕" enlarges the panel to the form size minus 80
        /// pixels of height at the origin; on a 1280x800 form that gives a 1280x720 panel and a
        /// 1280x680 video view. The other caption restores the overlay layout used by Resize.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (button2.Text == "全屏幕")
            {
                panelvideo.Width = this.Width;
                panelvideo.Height = this.Height-80;
                videoView1.Width = panelvideo.Width;
                videoView1.Height = panelvideo.Height - 40;
                panelvideo.Location = new Point(0,0);
                videoView1.Update();
                button2.Text = "退出屏幕";
            }
            else
            {
                panelvideo.Width = ipGridView.Width;
                panelvideo.Height = ipGridView.Height - ipGridView.ColumnHeadersHeight;
                panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y + ipGridView.ColumnHeadersHeight + 1);

                videoView1.Width = panelvideo.Width;
                videoView1.Height = panelvideo.Height - 40;
                videoView1.Update();
                button2.Text = "全屏幕";
            }
        }
        /// <summary>
        /// Creates the VLC objects with default arguments if showRTSPvideo has not already done so.
        /// vlcInited becomes true only inside the UI-thread delegate, so both message handlers stay
        /// closed until it runs. If the handle does not exist yet, they stay closed.
        /// </summary>
        void initVLC()
        {
            if (libVLC == null)
            {
                libVLC = new LibVLCSharp.Shared.LibVLC();
                mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            }

            if (this.IsHandleCreated)
                this.BeginInvoke((MethodInvoker)delegate
                {
                    videoView1.MediaPlayer = mp;
                    vlcInited = true;
                });
           
        }
        /// <summary>
        /// Loads the signed-in user's token and binds the local device list, data and orders. VLC
        /// is then initialised on the thread pool, and EntertestUI is set only after that work is
        /// queued.
        /// </summary>
        private async void ProductTestForm_Shown(object sender, EventArgs e)
        {
           
            try
            {
                UserInfo user = await _userInfoService.GetUserInfo();
                if (user != null)
                {
                    token = user.AccessToken;
                    // BindLocal is queued with BeginInvoke. The row check below therefore runs on
                    // the grid as it was before BindLocal runs.
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        BindLocal();
                    });
                    if (ipGridView.RowCount > 0 && ipGridView.CurrentRow != null)
                    {

                        lblProductId.Text = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                        {
                            lblDeviceNo.Text = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                        }
                        SetTestResult(TestMethod.Automatic);
                        dtGridView.Refresh();
                        SetTestResult(TestMethod.ManualWork);
                        dtManual.Refresh();
                    }

                    checkCanAutoAdd();
                    

                }
            }
            catch (Exception ex)
            {
                // An error while loading the user is logged only; BindData and BindOrder still
                // run.
                Serilog.Log.Error(ex.Message);
            }
            BindData();

            BindOrder();
           
            await Task.Run(() =>
            {
                try
                {
                    // Errors from initVLC are swallowed. In that case vlcInited stays false and
                    // incoming messages keep being dropped.
                    initVLC();
                }
                catch (Exception)
                {
                }
                return;
            });
            GlobalVars.EntertestUI = true;
        }

        private void ProductTestForm_KeyDown(object sender, KeyEventArgs e)
        {

            // F4/F5 press the pass button and F1/F2 the fail button, but only while that button is
            // visible. The form gets these keys while a child control has focus only if KeyPreview
            // is set.
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (btnrtspOK.Visible)
                    btnrtspOK.PerformClick();

            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (btnrtspNo.Visible)
                    btnrtspNo.PerformClick();
            }

        }

        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Because this handler logs the exception, the grid does not show its default data
            // error dialog.
            Serilog.Log.Error(e.Exception.ToString());
        }

        private void ipGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// After confirmation, closes the preview and clears the stored device results. The
        /// in-memory state is reset only if the store reports success.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定删除左边表格数据？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if(panelvideo.Visible==true)
                    btnclose.PerformClick();
                if (_localTestResultService.TruncateLocalDeviceResult())
                {
                    // listdevice is cleared and rebound inside the same lock that guards it
                    // elsewhere.
                    lock (lockerlistdevice)
                    {
                        listdevice.Clear();
                        BindGrid(listdevice);
                       
                    }
                    // Clears the selection, the testing flag, both result lists and the announced
                    // IP list, then repaints both result grids.
                    selectDeviceID = "";
                    dotesting = false;
                    listResultModel.Clear();
                    listManulResultModel.Clear();
                    dtGridView.Refresh();
                    dtManual.Refresh();
                    GlobalVars.deviceIPlist.Clear();
                }

            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Looks up the DID for the SN in txtName on the channel typed in textBox1 and shows
            // it. An empty SN shows "请输入SN条码" (enter the SN bar code).
            if (txtName.Text != "")
            {

                Channel_for70Mai = textBox1.Text;
                // The database helper is created and connected once on first use, with the address
                // from the lanmeTorIP setting.
                if (dbfor70Mai == null)
                {
                    // The helper is connected once with the lanmeTorIP setting. A later change to
                    // that setting has no effect while this form keeps the helper.
                    dbfor70Mai = _lanmeTor.Instance;
                    dbfor70Mai.init70MaiSQL(_configuration["lanmeTorIP"]);
                }

                string did = dbfor70Mai.Get70MaiDID(txtName.Text, Channel_for70Mai);

                MessageBox.Show("DID="+did);
            }
            else
            {
                MessageBox.Show("请输入SN条码");
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is disposed only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
