/*
 * Handles a click on the input button of the manual-test grid (dtManual) for the device selected
 * in ipGridView. It reads the test definition from the clicked row, fetches the command detail
 * from the solution service, and opens a modal dialog chosen by the row's test mode and the
 * command's attribute number. The dialog's DialogResult becomes a verdict: OK gives "1", No gives
 * "0", and anything else leaves it empty. A non-empty verdict is saved, the manual grid is
 * refreshed and the next manual test is selected. Several things are shared with the rest of the
 * partial class: CurrentTestIPList is always changed under a lock, the rtsp fields hold the last
 * stream settings, and scanform holds the scan dialog while it is open.
 */
using System.Net.Http;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Runs as an async void event handler, so it returns to the message loop at each await.
        /// Any exception after that point goes to the synchronization context rather than to a
        /// caller. The handler ends early, without saving anything, in these cases: no usable
        /// device row, a click outside the button column, a dialog of the same type already open, a
        /// failed fetch, or unmet prerequisites.
        /// </summary>
        private async void dtManual_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            // A device must be selected, and its DeviceIP text must be longer than two characters.
            // For example, an empty string or a single "0" stops the handler here before anything
            // is read from dtManual.
            if (this.ipGridView.CurrentRow == null || this.ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() == null || this.ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length <= 2)
            {
                return;
            }
            // Only the btncInput button column reacts. RowIndex is -1 for a header click, and that
            // case is excluded.
            if (this.dtManual.Columns[e.ColumnIndex].Name == "btncInput" && e.RowIndex >= 0)
            {
                // The dotesting flag is raised before any dialog opens. This handler never clears
                // it.
                dotesting = true;
                // The IP is captured once. The URLs, the closures and the CurrentTestIPList
                // entries all use this same value, even if the selection in ipGridView changes
                // while a dialog is open.
                string deviceIP = this.ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();

                // BeginInvoke needs a window handle, so every queued UI update here is skipped
                // when the handle does not exist yet. The queued delegate runs on the UI thread
                // after the current message finishes. It does not run at this point in the
                // handler.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        frmTestCtrl.DeviceTestingIP = deviceIP;
                        frmTestCtrl.SetbtnTesting(true);
                    }));

                DataGridViewCellCollection currentCells = this.dtManual.CurrentRow.Cells;
                // The order number comes from the row's 序号 column. Convert.ToInt32 throws a
                // FormatException if that cell holds non-numeric text.
                this.CurrentTestOrderSort = Convert.ToInt32(this.dtManual.CurrentRow.Cells["序号"].Value.ToString());
                // SendCmd1 is kept in testAgainCmd, so other members of the form can read the
                // command of the last clicked row.
                this.testAgainCmd = this.dtManual.CurrentRow.Cells["SendCmd1"].Value.ToString();
                // orderId is parsed from the label text. It is passed only to the two SN dialogs
                // below; the save step parses the label again.
                int orderId = Convert.ToInt32(this.lblOrderId.Text);
                int deviceMode = Convert.ToInt32(this.lblDeviceMode.Text);
                string testMode = this.dtManual.CurrentRow.Cells["TestMode"].Value.ToString();
                // TestCmdAttr comes from the grid row. The branch on num == 27 uses this value.
                // The later dispatch uses CmdAttr from the fetched server detail instead.
                int num = int.Parse(this.dtManual.CurrentRow.Cells["TestCmdAttr"].Value.ToString());
                string text = this.dtManual.CurrentRow.Cells["SendCmd1"].Value.ToString();
                string cmGm = this.dtManual.CurrentRow.Cells["CmdName"].Value.ToString();
                this.dtManual.CurrentRow.Cells["ListenKey"].Value.ToString();
                this.dtManual.CurrentRow.Cells["ListenValue"].Value.ToString();
                this.dtManual.CurrentRow.Cells["ImgSrc"].Value.ToString();
                this.dtManual.CurrentRow.Cells["Param1"].Value.ToString();
                this.dtManual.CurrentRow.Cells["Param2"].Value.ToString();
                // cId is the key for the command-detail fetch, and the same key is passed again
                // when the result is saved.
                int ikey = Convert.ToInt32(this.dtManual.CurrentRow.Cells["cId"].Value.ToString());
                // msg stays empty unless a branch below fills it with measured values or a
                // returned key.
                string msg = "";
                // Attribute 27 rows carry an RTSP command. When SendCmd1 is empty, neither this
                // block nor the else-if below runs, and control falls through to the test-mode
                // checks.
                if (num == 27)
                {
                    if (text != "")
                    {
                        // These fields remember the stream command, its key and its mode. Later
                        // rows of other kinds use rtsp and rtspmodel to reopen the video, through
                        // the else-if below and through the SD-card branches.
                        this.rtspCmdName = cmGm;
                        this.rtsp = text;
                        this.rtspid = ikey;
                        this.rtspmodel = testMode.ToString();
                        if (this.IsHandleCreated)
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // The queued update puts the command name on the RTSP header
                                // button of frmTestCtrl.
                                frmTestCtrl.btnHead_RTSP.Text = cmGm;
                            }));
                        // If a ProductManualTest window is already open, the handler returns. This
                        // covers a second click that arrives while the await below is still
                        // pending, before the first dialog is shown.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductManualTest)
                            {
                                return;
                            }
                        }
                        // GetService<T> returns null when no IHttpClientFactory is registered.
                        // That null is passed on to the fetch unchanged.
                        IHttpClientFactory service = this._serviceProvider.GetService<IHttpClientFactory>();
                        SolutionCmdModel sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);

                        // The device is reached over plain HTTP at its bare IP. No port or path is
                        // added.
                        string baseUrl = "http://" + deviceIP;
                        ProductManualTest pmt = new ProductManualTest(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.Location = new System.Drawing.Point(10, 40);
                        // ShowDialog blocks until the dialog closes. Its DialogResult is read only
                        // after that.
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            // The RTSP outcome is passed on only by clicking btnrtspOK or
                            // btnrtspNo, and only when that button is visible. The click is
                            // queued, so it runs after this handler has already returned.
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (this.btnrtspOK.Visible)
                                    {
                                        this.btnrtspOK.PerformClick();
                                    }
                                }));
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (this.btnrtspNo.Visible)
                                    {
                                        this.btnrtspNo.PerformClick();
                                    }
                                }));
                        }
                        // The handler returns here, before the save step at the end. Attribute 27
                        // rows record nothing themselves and do not advance to the next test.
                        return;
                    }
                }
                else if (!this.panelvideo.Visible && this.rtsp != "")
                {
                    // For any row other than attribute 27, the remembered stream is reopened with
                    // its stored mode before this test runs. This happens only when the video
                    // panel is hidden and an RTSP command has been remembered earlier.
                    this.showRTSPvideo(deviceIP, this.rtspmodel);
                }
                // ver and devno are read from the labels now. devno is changed later only by a
                // successful scan in the attribute 24 branch.
                string ver = this.lblProductId.Text;
                string devno = this.lblDeviceNo.Text;
                // ipanzhiResult holds the verdict. "1" means passed, "0" means failed, and ""
                // means the dialog closed without either result. An empty verdict skips saving and
                // advancing.
                string ipanzhiResult = "";
                // The test-mode checks compare lower-cased text. "Voltage" and "VOLTAGE" both
                // match this branch.
                if (testMode.ToLower() == "voltage")
                {
                    // If a voltage dialog is already open, the handler returns without doing
                    // anything.
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f is ProudctionAutoTestVoltage)
                        {
                            return;
                        }
                    }
                    IHttpClientFactory service = this._serviceProvider.GetService<IHttpClientFactory>();
                    SolutionCmdModel sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);
                    // The voltage dialog is built from the service provider and the fetched detail
                    // through its CreateInstrance factory.
                    ProudctionAutoTestVoltage pmt = ProudctionAutoTestVoltage.CreateInstrance(this._serviceProvider, sc);
                    pmt.StartPosition = FormStartPosition.CenterScreen;
                    pmt.ShowDialog();
                    if (pmt.DialogResult == DialogResult.OK)
                    {
                        ipanzhiResult = "1";

                    }
                    else if (pmt.DialogResult == DialogResult.No)
                    {
                        ipanzhiResult = "0";
                    }
                    if (!string.IsNullOrEmpty(ipanzhiResult))
                    {
                        // A verdict exists at this point, so msg records the diany and dianl
                        // readings of the dialog.
                        msg = "电压:" + pmt.diany.ToString() + ";电流:" + pmt.dianl.ToString();
                    }
                }
                else if (testMode.ToLower() == "chargingcurrent")
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f is ProudctionAutoTestDianliu)
                        {
                            return;
                        }
                    }
                    IHttpClientFactory service = this._serviceProvider.GetService<IHttpClientFactory>();
                    SolutionCmdModel sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);
                    ProudctionAutoTestDianliu pmt = ProudctionAutoTestDianliu.CreateInstrance(this._serviceProvider, sc);
                    pmt.StartPosition = FormStartPosition.CenterScreen;
                    pmt.ShowDialog();
                    if (pmt.DialogResult == DialogResult.OK)
                    {
                        ipanzhiResult = "1";

                    }
                    else if (pmt.DialogResult == DialogResult.No)
                    {
                        ipanzhiResult = "0";
                    }
                    if (!string.IsNullOrEmpty(ipanzhiResult))
                    {
                        msg = "充电电流:" + pmt.dianl.ToString();
                    }
                }
                else if (!testMode.ToLower().Contains("rtsp") && testMode.ToLower().Contains("http"))
                {
                    IHttpClientFactory service = this._serviceProvider.GetService<IHttpClientFactory>();
                    // The detail is fetched up to three times in total, one attempt right after
                    // another with no delay between them. The handler gives up only when all three
                    // attempts return null.
                    SolutionCmdModel sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);

                    if (sc == null)
                    {
                        sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);
                    }
                    if (sc == null)
                    {
                        sc = await this._solutionService.GetSolutionCmdDetailAsync(service, this.token, ikey, Public.IsDecrypt);
                    }
                    if (sc == null)
                    {
                        // After three null results, a message is shown and the handler returns
                        // before the grids are re-enabled.
                        MessageBox.Show("与服务器通信失败，请检查互联网络");
                        return;
                    }
                    // Dispatch uses CmdAttr from the server detail. Values 3, 21, 22, 24, 25, 26,
                    // 28, 29, 30 and 31 have their own dialogs. Any other value falls to the
                    // generic ProductManualTest at the end.
                    if (sc.CmdAttr == 3)
                    {
                        // This gate checks two things. isVar requires every row of dtGridView to
                        // show "通过" in testOK. isVar1 requires the same text in testResult for
                        // each dtManual row above the clicked one. For example, a click on row 3
                        // checks rows 0 to 2, and a click on row 0 checks no manual rows. A null
                        // formatted value counts as not passed.
                        int isVar = 1;
                        int isVar1 = 1;
                        foreach (DataGridViewRow r1 in this.dtGridView.Rows)
                        {
                            if (r1.Cells["testOK"].FormattedValue != null)
                            {
                                if (r1.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    isVar = 0;
                                }
                            }
                            else
                            {
                                isVar = 0;
                            }
                        }
                        foreach (DataGridViewRow r2 in this.dtManual.Rows)
                        {
                            if (r2.Index < e.RowIndex)
                            {
                                if (r2.Cells["testResult"].FormattedValue != null)
                                {
                                    if (r2.Cells["testResult"].FormattedValue.ToString() != "通过")
                                    {
                                        isVar1 = 0;
                                    }
                                }
                                else
                                {
                                    isVar1 = 0;
                                }
                            }
                        }
                        if (isVar == 1 && isVar1 == 1)
                        {
                            string baseUrl = "http://" + deviceIP;
                            // Every change to CurrentTestIPList happens under a lock on the list
                            // itself. The IndexOf check keeps each IP in the list at most once.
                            // The entry is removed only on an OK or No result, so any other dialog
                            // result leaves the IP in the list.
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                    this.CurrentTestIPList.Add(deviceIP);
                            }
                            foreach (Form f in Application.OpenForms)
                            {
                                if (f is ProductManualTest)
                                {
                                    return;
                                }
                            }
                            // The generic manual dialog receives the fetch type, the device URL,
                            // the command detail and the OK/NG key strings. It is placed near the
                            // top-left corner of the screen.
                            ProductManualTest pmt = new ProductManualTest(this.ifetchType.ToString() ?? "", baseUrl, sc);
                            pmt.okkeystr = this.okkeystr;
                            pmt.nokeystr = this.nokeystr;
                            pmt.Location = new System.Drawing.Point(10, 40);
                            pmt.ShowDialog();
                            if (pmt.DialogResult == DialogResult.OK)
                            {
                                ipanzhiResult = "1";
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                                // After a pass, the video panel is closed through the btnclose
                                // button if it is showing. After a fail, the panel stays open.
                                if (this.IsHandleCreated)
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        if (this.panelvideo.Visible)
                                        {
                                            this.btnclose.PerformClick();
                                        }
                                    }));
                            }
                            else if (pmt.DialogResult == DialogResult.No)
                            {
                                ipanzhiResult = "0";
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                        }
                        else
                        {
                            // When the gate fails, the three grids are re-enabled and a message is
                            // shown that includes the command name in quotes. No verdict is
                            // recorded.
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.dtGridView.Enabled = true;
                                    this.ipGridView.Enabled = true;
                                    this.dtManual.Enabled = true;
                                }));
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + cmGm + "\"");
                            return;
                        }
                    }
                    else if (sc.CmdAttr == 21)
                    {
                        // Attribute 21 opens the photo and camera check dialog at the center of
                        // the screen. Like the other dialogs, it is skipped if one is already
                        // open.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductTakePhotoAndCheckCamera)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductTakePhotoAndCheckCamera pmt = new ProductTakePhotoAndCheckCamera(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.StartPosition = FormStartPosition.CenterScreen;
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                    }
                    else if (sc.CmdAttr == 29)
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductionTakeVideoSDCard)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductionTakeVideoSDCard pmt = ProductionTakeVideoSDCard.CreateInstrance(1, baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.StartPosition = FormStartPosition.CenterScreen;
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                        else
                        {
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                    }
                    else if (sc.CmdAttr == 30)
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductionTakeVideoSDCard)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductionTakeVideoSDCard pmt = ProductionTakeVideoSDCard.CreateInstrance(3, baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.StartPosition = FormStartPosition.CenterScreen;
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                        else
                        {
                            this.showRTSPvideo(deviceIP, this.rtspmodel);
                        }
                    }
                    else if (sc.CmdAttr == 26)
                    {
                        // Attribute 26 opens ProducKeyON. Unlike most other dialogs here, it is
                        // not given the OK/NG key strings.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProducKeyON)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProducKeyON pmt = new ProducKeyON(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.Location = new System.Drawing.Point(10, 40);
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                    }
                    else if (sc.CmdAttr == 28)
                    {
                        // Attribute 28 opens the GPS test dialog. Like ProducKeyON, it is not
                        // given the OK/NG key strings.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProducGPSTest)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProducGPSTest pmt = new ProducGPSTest(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.Location = new System.Drawing.Point(10, 40);
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }

                        }
                    }
                    else if (sc.CmdAttr == 22)
                    {
                        // Attributes 22 and 31 open the two microphone recording checks. The 31
                        // dialog is the ByPC variant, and both receive the OK/NG key strings.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductRecodingSoundCheckMic)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductRecodingSoundCheckMic pmt = new ProductRecodingSoundCheckMic(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.Location = new System.Drawing.Point(10, 40);
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }

                        }
                    }
                    else if (sc.CmdAttr == 31)
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f is ProductRecodingSoundCheckMicByPC)
                            {
                                return;
                            }
                        }
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductRecodingSoundCheckMicByPC pmt = new ProductRecodingSoundCheckMicByPC(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.Location = new System.Drawing.Point(10, 40);
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }

                        }
                    }
                    else if (sc.CmdAttr == 25)
                    {
                        // Attribute 25 needs the channel string that the device firmware reported.
                        // If the field is empty, a message is shown and the handler returns before
                        // the pass gate runs.
                        if (this.Channel_for70Mai == "")
                        {
                            MessageBox.Show("机器的固件没有返回Channel号码,不能继续执行,请手动点击自动测试项目里的所有测试项目");
                            return;
                        }
                        // This is the same prerequisite gate as for attribute 3: all automatic
                        // rows and all earlier manual rows must show "通过".
                        int isVar = 1;
                        int isVar1 = 1;
                        foreach (DataGridViewRow r1 in this.dtGridView.Rows)
                        {
                            if (r1.Cells["testOK"].FormattedValue != null)
                            {
                                if (r1.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    isVar = 0;
                                }
                            }
                            else
                            {
                                isVar = 0;
                            }
                        }
                        foreach (DataGridViewRow r2 in this.dtManual.Rows)
                        {
                            if (r2.Index < e.RowIndex)
                            {
                                if (r2.Cells["testResult"].FormattedValue != null)
                                {
                                    if (r2.Cells["testResult"].FormattedValue.ToString() != "通过")
                                    {
                                        isVar1 = 0;
                                    }
                                }
                                else
                                {
                                    isVar1 = 0;
                                }
                            }
                        }
                        if (isVar == 1 && isVar1 == 1)
                        {
                            foreach (Form f in Application.OpenForms)
                            {
                                if (f is WriteSNFor70Mai)
                                {
                                    return;
                                }
                            }
                            string baseUrl = "http://" + deviceIP;
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                    this.CurrentTestIPList.Add(deviceIP);
                            }
                            // The SN-writing dialog receives the selected device ID, the order
                            // number and the channel. On OK, its returnKey becomes the saved
                            // message. On No, the message is cleared.
                            WriteSNFor70Mai pmt = WriteSNFor70Mai.CreateInstrance(this._serviceProvider, this.ifetchType.ToString() ?? "", baseUrl, sc, this.selectDeviceID, orderId, Channel_for70Mai);
                            pmt.StartPosition = FormStartPosition.CenterScreen;
                            pmt.ShowDialog();
                            if (pmt.DialogResult == DialogResult.OK)
                            {
                                ipanzhiResult = "1";
                                msg = pmt.returnKey;
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                            else if (pmt.DialogResult == DialogResult.No)
                            {
                                ipanzhiResult = "0";
                                msg = "";
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                        }
                        else
                        {
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.dtGridView.Enabled = true;
                                    this.ipGridView.Enabled = true;
                                    this.dtManual.Enabled = true;
                                }));
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + cmGm + "\"");
                            return;
                        }
                    }
                    else if (sc.CmdAttr == 24)
                    {
                        // Attribute 24 runs the scan-and-write-SN flow. It passes the same
                        // prerequisite gate as attributes 3 and 25.
                        int isVar = 1;
                        int isVar1 = 1;
                        foreach (DataGridViewRow r1 in this.dtGridView.Rows)
                        {
                            if (r1.Cells["testOK"].FormattedValue != null)
                            {
                                if (r1.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    isVar = 0;
                                }
                            }
                            else
                            {
                                isVar = 0;
                            }
                        }
                        foreach (DataGridViewRow r2 in this.dtManual.Rows)
                        {
                            if (r2.Index < e.RowIndex)
                            {
                                if (r2.Cells["testResult"].FormattedValue != null)
                                {
                                    if (r2.Cells["testResult"].FormattedValue.ToString() != "通过")
                                    {
                                        isVar1 = 0;
                                    }
                                }
                                else
                                {
                                    isVar1 = 0;
                                }
                            }
                        }
                        if (isVar == 1 && isVar1 == 1)
                        {
                            foreach (Form f in Application.OpenForms)
                            {
                                if (f is ScanORCodeAndWriteSN)
                                {
                                    return;
                                }
                            }
                            string baseUrl = "http://" + deviceIP;
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                    this.CurrentTestIPList.Add(deviceIP);
                            }
                            // The dialog is held in the scanform field while it is open, so other
                            // members of the form can reach it. The field is reset to null once
                            // the result has been handled.
                            this.scanform = ScanORCodeAndWriteSN.CreateInstrance(this._serviceProvider, this.ifetchType.ToString() ?? "", baseUrl, sc, this.selectDeviceID, orderId);
                            this.scanform.StartPosition = FormStartPosition.CenterScreen;
                            this.scanform.ShowDialog();
                            if (this.scanform.DialogResult == DialogResult.OK)
                            {
                                //判断是否是本台机器的SN
                                if (this.ipGridView.CurrentRow.Cells["DeviceID"].Value != null && this.ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString() == this.selectDeviceID)
                                {
                                    // The bar number is looked up by device ID and compared with
                                    // the key the dialog returned. A mismatch is recorded as a
                                    // failure, and a message is shown.
                                    string snKey = await this.GetProductBarByIdAsync(this.selectDeviceID);
                                    if (snKey == scanform.returnKey)
                                    {
                                        this.ipGridView.CurrentRow.Cells["DeviceBarNo"].Value = snKey;
                                        this.lblDeviceNo.Text = snKey;
                                        // devno is updated so that the save below records the new
                                        // SN. Otherwise it would record the label text read before
                                        // the dialog opened.
                                        devno = this.lblDeviceNo.Text;
                                        ipanzhiResult = "1";
                                        msg = this.scanform.returnKey;
                                    }
                                    else
                                    {
                                        ipanzhiResult = "0";
                                        msg = "";
                                        MessageBox.Show("烧录SN出错，请重新烧录");
                                    }
                                }
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                            else if (this.scanform.DialogResult == DialogResult.No)
                            {
                                ipanzhiResult = "0";
                                msg = "";
                                lock (this.CurrentTestIPList)
                                {
                                    if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                        this.CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                            this.scanform = null;
                        }
                        else
                        {
                            // On this path the grids are enabled directly, without BeginInvoke,
                            // before the message is shown.
                            this.dtGridView.Enabled = true;
                            this.ipGridView.Enabled = true;
                            this.dtManual.Enabled = true;
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + cmGm + "\"");
                            return;
                        }
                    }
                    else
                    {
                        // Every other command attribute uses the generic manual dialog. This path
                        // has no check for an already open dialog and no prerequisite gate.
                        string baseUrl = "http://" + deviceIP;
                        lock (this.CurrentTestIPList)
                        {
                            if (this.CurrentTestIPList.IndexOf(deviceIP) == -1)
                                this.CurrentTestIPList.Add(deviceIP);
                        }
                        ProductManualTest pmt = new ProductManualTest(this.ifetchType.ToString() ?? "", baseUrl, sc);
                        pmt.okkeystr = this.okkeystr;
                        pmt.nokeystr = this.nokeystr;
                        pmt.Location = new System.Drawing.Point(10, 40);
                        pmt.ShowDialog();
                        if (pmt.DialogResult == DialogResult.OK)
                        {
                            ipanzhiResult = "1";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                        else if (pmt.DialogResult == DialogResult.No)
                        {
                            ipanzhiResult = "0";
                            lock (this.CurrentTestIPList)
                            {
                                if (this.CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    this.CurrentTestIPList.Remove(deviceIP);
                            }
                        }
                    }
                }
                // The save happens only when a verdict exists. The order id and device mode are
                // parsed again from their labels. SendCmd1, the key and the possibly updated devno
                // are passed along with the verdict and message.
                if (!string.IsNullOrEmpty(ipanzhiResult))
                {
                    await this.SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), ver, cmGm, text, ipanzhiResult, msg, ikey, 2, devno);
                    // The manual grid is refreshed, since the result came from a manual test.
                    await this.SetTestResult(TestMethod.ManualWork);
                }

                // The LocalDevice is built from the labels, with lblProductId used as the device
                // ID. It is passed to SumTestOK whether or not a verdict was recorded.
                LocalDevice device = new LocalDevice()
                {
                    DeviceIP = this.lblDeviceIP.Text,
                    DeviceID = this.lblProductId.Text,
                    DeviceBarNo = this.lblDeviceNo.Text
                };
                this.SumTestOK(device);
                // The three grids are re-enabled through the UI queue on every path that reaches
                // this point.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.dtGridView.Enabled = true;
                        this.ipGridView.Enabled = true;
                        this.dtManual.Enabled = true;
                    }));

                // The handler moves on to the next manual test only after a verdict. After a
                // cancel, the same row stays current, so the test can be run again.
                if (ipanzhiResult != "")
                {
                    this.ManualTestNext();
                }
            }
        }
    }
}
