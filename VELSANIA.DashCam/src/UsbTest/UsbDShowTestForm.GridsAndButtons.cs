/*
 * Builds and drives the per-port test grids of a three-port USB test form, and handles the video
 * and camera buttons for each port. initDataGrid copies the shared Testlists template for the port
 * whose name matches labelusb1, labelusb2 or labelusb3, and trims it to the IDs held in msgidlist.
 * If no selection exists yet, it first opens TestItemListForm through showTestIdList, which calls
 * back into initDataGrid. Clicking a grid row either sends a "msg_id=" command over the port, runs
 * the embedded key test for ID 32, or shows the final result for ID 99. Each port has its own set
 * of fields (Testlists1..3, presskeycount1..3, CurrentTestOrderSort1..3, ProducKeyform1..3), which
 * the numbered handlers use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Production;
using Point = System.Drawing.Point;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {

        /// <summary>
        /// Prepares one port's grid and starts its automatic run. msgidlist is a single field
        /// shared by all three ports, so the first item selection is reused by every port that
        /// connects later. The idlist parameter is only passed on to the selection dialog. Once
        /// msgidlist is set, only that list is used for filtering.
        /// </summary>
        private void initDataGrid(string portName, string idlist, int keycount = 0)
        {


            // No selection yet: show the selection dialog once and let it rebuild the grid
            // afterwards.
            if (msgidlist == "")
            {
                // showtestlisting stops a second port that arrives while the dialog is open from
                // opening another dialog. That second call simply returns without building its
                // grid.
                if (!showtestlisting)
                {
                    showtestlisting = true;
                    // Invoke runs the delegate on the UI thread and waits for it to finish, so
                    // this call blocks until the modal dialog closes and the grid has been built
                    // by the recursive initDataGrid call.
                    this.Invoke(new System.Action(() =>
                    {
                        showTestIdList(portName, idlist, keycount);
                    }));

                }

                // The grid was already built (or skipped) inside showTestIdList, so nothing more
                // is done here.
                return;
            }

            // The port is matched by the label text; a port name that matches none of the three
            // labels is ignored, and no grid or auto test is started for it.
            if (portName == labelusb1.Text)
            {
                // A new dictionary per run, so the removals below never touch the shared Testlists
                // template.
                Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());

                presskeycount1 = keycount;
                // Restarts the test order at the first grid row.
                CurrentTestOrderSort1 = 0;
                //ID 提取出来
                var allowedKeys = new HashSet<string>(msgidlist.Split(' '));


                // ToList takes a snapshot of the keys to remove, because removing from a
                // Dictionary while enumerating its Keys throws InvalidOperationException. Example:
                // keys 2, 3, 4, 32, 99 with msgidlist "3 32" leave 2, 3, 32, 99.
                foreach (var key in Testlists1.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    // IDs "2" and "99" are always kept, even when the selection leaves them out;
                    // the click handler treats "99" as the result step.
                    if (key != "2" && key != "99")
                    {
                        Testlists1.Remove(key);
                    }
                }
                // Grid rows must be changed on the UI thread; when reached from showTestIdList
                // this is already the UI thread and Invoke runs the delegate directly.
                this.Invoke(new System.Action(() =>
                {

                    initOPCmdDataList(dtGridView1, Testlists1);
                }));

                // Started only after the grid has rows, since the run works through the rows
                // selected by CurrentTestOrderSort1.
                StartAutoTest(portName);


            }
            else if (portName == labelusb2.Text)
            {
                // Same steps as port 1, using Testlists2, presskeycount2, CurrentTestOrderSort2
                // and dtGridView2.
                Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());

                presskeycount2 = keycount;
                CurrentTestOrderSort2 = 0;
                //ID 提取出来
                var allowedKeys = new HashSet<string>(msgidlist.Split(' '));
                foreach (var key in Testlists2.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    if (key != "2" && key != "99")
                    {
                        Testlists2.Remove(key);
                    }
                }
                this.Invoke(new System.Action(() =>
                {

                    initOPCmdDataList(dtGridView2, Testlists2);
                }));

                StartAutoTest(portName);
            }
            else if (portName == labelusb3.Text)
            {
                // Same steps as port 1, using Testlists3, presskeycount3, CurrentTestOrderSort3
                // and dtGridView3.
                Testlists3 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());


                presskeycount3 = keycount;
                CurrentTestOrderSort3 = 0;
                //ID 提取出来
                var allowedKeys = new HashSet<string>(msgidlist.Split(' '));
                foreach (var key in Testlists3.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    if (key != "2" && key != "99")
                    {
                        Testlists3.Remove(key);
                    }
                }
                this.Invoke(new System.Action(() =>
                {

                    initOPCmdDataList(dtGridView3, Testlists3);
                }));

                StartAutoTest(portName);
            }

        }

        /// <summary>
        /// 弹出测试项目选择窗口，选择后（取消则用机器上报的全部项目）建表并开始测试
        /// </summary>
        private void showTestIdList(string portName, string idlist, int keycount)
        {
            // Runs on the UI thread (called through Invoke), and ShowDialog blocks until the
            // operator closes the list.
            testItemListform = new TestItemListForm(idlist);
            testItemListform.ShowDialog(this);
            // On OK, returnKey becomes the shared selection; any other result falls back to the
            // full ID list reported by the device.
            if (testItemListform.DialogResult == DialogResult.OK)
            {
                msgidlist = testItemListform.returnKey;
            }
            else
            {
                msgidlist = idlist;
            }
            // The flag is cleared before the recursive call so a later empty selection can open
            // the dialog again.
            showtestlisting = false;
            // Re-enters initDataGrid with msgidlist now set, so this time it builds the grid
            // instead of opening the dialog.
            initDataGrid(portName, msgidlist, keycount);
        }

        /// <summary>
        /// 按测试项目列表填充表格：编号、名称、测试方式、测试值、结果
        /// </summary>
        private void initOPCmdDataList(DataGridView dataGridView, Dictionary<string, string> testlists)
        {
            // Old rows are removed so a repeated run does not append to the previous list.
            dataGridView.Rows.Clear();
            foreach (var kv in testlists)
            {
                // Each value is split on ';': the part before the first ';' goes into the name
                // column, the second part into the method column, and anything after is ignored. A
                // value with no ';' makes index [1] throw IndexOutOfRangeException. The test value
                // starts empty and the status starts as "未开始".
                dataGridView.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
            }
            // Hides the blank new-row line so every row is a real test item.
            dataGridView.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Gives each port its own dictionary before any device connects; initDataGrid replaces
        /// these with filtered copies later.
        /// </summary>
        private void UsbTestForm_Load(object sender, EventArgs e)
        {

            Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
            Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
            Testlists3 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());

        }

        /// <summary>
        /// The button text holds the state: "全屏" means the video is in its normal panel, and any
        /// other text means it is shown full screen in panel2.
        /// </summary>
        private void btnfull1_Click(object sender, EventArgs e)
        {


            if (btnfull1.Text == "全屏")
            {
                // A control has only one parent, so it is removed from panel4 before being added
                // to panel2.
                panel4.Controls.Remove(panelVideo1);
                panel2.Controls.Add(panelVideo1);

                panelVideo1.Dock = DockStyle.Fill;
                panelVideo1.Location = new Point(0, 0);


                // Puts the video above the other children of panel2 so it covers them.
                panelVideo1.BringToFront();

                btnfull1.Text = "退出全屏";
            }
            else
            {
                // Moves the video back into panel4, the reverse of the step above.
                panel2.Controls.Remove(panelVideo1);
                panel4.Controls.Add(panelVideo1);

                panelVideo1.Dock = DockStyle.Fill;
                panelVideo1.Location = new Point(0, 0);

                panelVideo1.BringToFront();

                btnfull1.Text = "全屏";
            }

        }

        /// <summary>
        /// Same toggle for port 2, moving panelVideo2 between panel6 and panel2.
        /// </summary>
        private void btnfull2_Click(object sender, EventArgs e)
        {
            if (btnfull2.Text == "全屏")
            {
                panel6.Controls.Remove(panelVideo2);
                panel2.Controls.Add(panelVideo2);

                panelVideo2.Dock = DockStyle.Fill;
                panelVideo2.Location = new Point(0, 0);


                panelVideo2.BringToFront();

                btnfull2.Text = "退出全屏";
            }
            else
            {
                panel2.Controls.Remove(panelVideo2);
                panel6.Controls.Add(panelVideo2);

                panelVideo2.Dock = DockStyle.Fill;
                panelVideo2.Location = new Point(0, 0);

                panelVideo2.BringToFront();

                btnfull2.Text = "全屏";
            }


        }

        /// <summary>
        /// Same toggle for port 3, moving panelVideo3 between panel7 and panel2.
        /// </summary>
        private void btnfull3_Click(object sender, EventArgs e)
        {
            if (btnfull3.Text == "全屏")
            {
                panel7.Controls.Remove(panelVideo3);
                panel2.Controls.Add(panelVideo3);

                panelVideo3.Dock = DockStyle.Fill;
                panelVideo3.Location = new Point(0, 0);


                panelVideo3.BringToFront();

                btnfull3.Text = "退出全屏";
            }
            else
            {
                panel2.Controls.Remove(panelVideo3);
                panel7.Controls.Add(panelVideo3);

                panelVideo3.Dock = DockStyle.Fill;
                panelVideo3.Location = new Point(0, 0);

                panelVideo3.BringToFront();

                btnfull3.Text = "全屏";
            }


        }

        /// <summary>
        /// Restarts port 1's camera. Nothing happens when no port is assigned to labelusb1.
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {

            if (labelusb1.Text != "")
            {
                // A 1x1 black bitmap replaces the last frame, so the old picture disappears while
                // the camera restarts.
                Bitmap bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, Color.Black);
                pictureBox1.Image = bitmap;
                // Waits one second on the UI thread without blocking it before the camera is
                // started again.
                await Task.Delay(1000);
                // The second argument is the camera slot: 0, 1 and 2 for ports 1, 2 and 3.
                _cameraManager.StartCameraBySerialPort(labelusb1.Text, 0);
                // StretchImage scales the tiny placeholder and the incoming frames to fill the
                // picture box.
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }
        /// <summary>
        /// Same refresh for port 2 with camera slot 1, without the one-second wait.
        /// </summary>
        private async void btnrefresh2_Click(object sender, EventArgs e)
        {

            if (labelusb2.Text != "")
            {
                Bitmap bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, Color.Black);
                pictureBox2.Image = bitmap;
                int portIndex = _portManager.GetActivePorts().IndexOf(labelusb2.Text);
                _cameraManager.StartCameraBySerialPort(labelusb2.Text, 1);
                pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }
        /// <summary>
        /// Same refresh for port 3 with camera slot 2, without the one-second wait.
        /// </summary>
        private async void btnrefresh3_Click(object sender, EventArgs e)
        {

            if (labelusb3.Text != "")
            {
                Bitmap bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, Color.Black);
                pictureBox3.Image = bitmap;
                int portIndex = _portManager.GetActivePorts().IndexOf(labelusb3.Text);
                _cameraManager.StartCameraBySerialPort(labelusb3.Text, 2);
                pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        /// <summary>
        /// Runs the test of the clicked row for port 1. The ID comes from CurrentRow rather than
        /// from e.RowIndex.
        /// </summary>
        private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView1.CurrentRow == null) return;
            string msdid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            // Moves the test order to the clicked row so the sequence continues from here.
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;


            // ID 99 is the result step: it shows the result screen instead of sending a device
            // command.
            if (msdid == "99")
            {

                // Any sub-form still open for this port is closed first, so only one test view is
                // visible at a time.
                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true) productRecodingSoundCheckMicform1.Close();
                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true) productFrmManualTest1.Close();
                if (ProducKeyform1 != null && ProducKeyform1.Visible == true) ProducKeyform1.Close();


                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";

                // Passes the fixed arguments "5" and an empty string with the port name, then
                // opens the pass/fail form for the port.
                showWifiDBResult(labelusb1.Text, "5", "");

                showTestisOKForm(labelusb1.Text);


            }

            else if (msdid == "32")
            {

                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true) productRecodingSoundCheckMicform1.Close();
                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true) productFrmManualTest1.Close();
                if (ProducKeyform1 != null && ProducKeyform1.Visible == true) ProducKeyform1.Close();


                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";



                // ID 32 is the key test, which runs in an embedded ProducKeyON form instead of as
                // a device command. SendCmd carries the key count from initDataGrid; for example,
                // keycount 3 gives "3".
                var op = new SolutionCmdModel
                {
                    Id = int.Parse(msdid),
                    CmdName = @"按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "0",
                    ListenValue = msdid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "",
                    ReturnValue = "",
                    SendCmd = presskeycount1.ToString() ?? ""
                };

                // Green bold marks a pass and red bold marks a failure. Both styles are built
                // before the callback so the lambda can capture them.
                DataGridViewCellStyle style = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold)
                };
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold)
                };


                // These two calls prepare the left panel of splitContainer2 before the key form is
                // put into it.
                RestoreParentForm();

                hidePanel1ctr();

                // TopLevel must be false before a Form can be added as a child control. Dock Fill
                // with the panel's client size makes it cover Panel1.
                ProducKeyform1 = new ProducKeyON("1", labelusb1.Text, op);
                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform1.TopLevel = false;
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new Point(0, 0);
                splitContainer2.Panel1.Controls.Add(ProducKeyform1);

                ProducKeyform1.Size = splitContainer2.Panel1.ClientSize;

                // The callback reads FormResult: OK marks the row "通过" and No marks it "失败". In
                // both cases doManualtest1 continues with the next step, and any other result
                // leaves the row at "正在测试".
                ProducKeyform1.SetCallback((result) =>
                {
                    // The result is written to the row that is current when the callback runs,
                    // which is the clicked row unless the operator selected another row in the
                    // meantime.
                    if (ProducKeyform1.FormResult == DialogResult.OK)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "通过";
                        dtGridView1.CurrentRow.Cells["testOK"].Style = style;
                        doManualtest1();



                    }
                    else if (ProducKeyform1.FormResult == DialogResult.No)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "失败";
                        dtGridView1.CurrentRow.Cells["testOK"].Style = stylerror;
                        doManualtest1();
                    }

                });


                // Show is non-blocking, so this handler returns at once and the result arrives
                // later through the callback.
                ProducKeyform1.Show();
            }
            else
            {


                // Every other ID is sent to the device as "msg_id=<id>"; for example, ID 5 sends
                // "msg_id=5". The row stays at "正在测试" after sending.
                var cmd = "msg_id=" + msdid;
                _portManager.SendCommand(labelusb1.Text, cmd);
                // The sent command is logged with the port name at Serilog's Error level.
                Serilog.Log.Error($"[{labelusb1.Text} 发送] {cmd}" + Environment.NewLine);

                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";

            }
        }



        /// <summary>
        /// Port 2 copy of the handler above, using the msgid2 and testOK2 columns, presskeycount2
        /// and splitContainer3.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView2.CurrentRow == null) return;
            string msdid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();

            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;

            if (msdid == "99")
            {

                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true) productRecodingSoundCheckMicform2.Close();
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true) productFrmManualTest2.Close();
                if (ProducKeyform2 != null && ProducKeyform2.Visible == true) ProducKeyform2.Close();


                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";

                showWifiDBResult(labelusb2.Text, "5", "");

                showTestisOKForm(labelusb2.Text);


            }
            else if (msdid == "32")
            {

                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true) productRecodingSoundCheckMicform2.Close();
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true) productFrmManualTest2.Close();
                if (ProducKeyform2 != null && ProducKeyform2.Visible == true) ProducKeyform2.Close();


                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";

                var op = new SolutionCmdModel
                {
                    Id = int.Parse(msdid),
                    CmdName = @"按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "0",
                    ListenValue = msdid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "",
                    ReturnValue = "",
                    SendCmd = presskeycount2.ToString() ?? ""
                };

                DataGridViewCellStyle style = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,
                    Font = new Font(dtGridView2.Font, FontStyle.Bold)
                };
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    Font = new Font(dtGridView2.Font, FontStyle.Bold)
                };

                RestoreParentForm();

                hidePanel2ctr();

                ProducKeyform2 = new ProducKeyON("1", labelusb2.Text, op);
                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform2.TopLevel = false;
                ProducKeyform2.Dock = DockStyle.Fill;
                ProducKeyform2.Location = new Point(0, 0);
                splitContainer3.Panel1.Controls.Add(ProducKeyform2);

                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize;

                // Pass or fail is written to dtGridView2's current row, then doManualtest2
                // continues with the next step.
                ProducKeyform2.SetCallback((result) =>
                {
                    if (ProducKeyform2.FormResult == DialogResult.OK)
                    {
                        dtGridView2.CurrentRow.Cells["testOK2"].Value = "通过";
                        dtGridView2.CurrentRow.Cells["testOK2"].Style = style;
                        doManualtest2();



                    }
                    else if (ProducKeyform2.FormResult == DialogResult.No)
                    {
                        dtGridView2.CurrentRow.Cells["testOK2"].Value = "失败";
                        dtGridView2.CurrentRow.Cells["testOK2"].Style = stylerror;
                        doManualtest2();
                    }

                });


                ProducKeyform2.Show();
            }
            else
            {


                var cmd = "msg_id=" + msdid;
                _portManager.SendCommand(labelusb2.Text, cmd);
                Serilog.Log.Error($"[{labelusb2.Text} 发送] {cmd}" + Environment.NewLine);

                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";

            }
        }

        /// <summary>
        /// Port 3 copy of the handler above, using the msgid3 and testOK3 columns, presskeycount3
        /// and splitContainer4.
        /// </summary>
        private void dtGridView3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView3.CurrentRow == null) return;
            string msdid = dtGridView3.CurrentRow.Cells["msgid3"].Value.ToString();

            CurrentTestOrderSort3 = dtGridView3.CurrentRow.Index;


            if (msdid == "99")
            {

                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true) productRecodingSoundCheckMicform3.Close();
                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true) productFrmManualTest3.Close();
                if (ProducKeyform3 != null && ProducKeyform3.Visible == true) ProducKeyform3.Close();


                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";

                showWifiDBResult(labelusb3.Text, "5", "");

                showTestisOKForm(labelusb3.Text);


            }
            else if (msdid == "32")
            {

                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true) productRecodingSoundCheckMicform3.Close();
                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true) productFrmManualTest3.Close();
                if (ProducKeyform3 != null && ProducKeyform3.Visible == true) ProducKeyform3.Close();


                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";

                var op = new SolutionCmdModel
                {
                    Id = int.Parse(msdid),
                    CmdName = @"按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "0",
                    ListenValue = msdid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "",
                    ReturnValue = "",
                    SendCmd = presskeycount3.ToString() ?? ""
                };

                DataGridViewCellStyle style = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,
                    Font = new Font(dtGridView3.Font, FontStyle.Bold)
                };
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    Font = new Font(dtGridView3.Font, FontStyle.Bold)
                };



                RestoreParentForm();

                hidePanel3ctr();

                ProducKeyform3 = new ProducKeyON("1", labelusb3.Text, op);
                ProducKeyform3.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform3.TopLevel = false;
                ProducKeyform3.Dock = DockStyle.Fill;
                ProducKeyform3.Location = new Point(0, 0);
                splitContainer4.Panel1.Controls.Add(ProducKeyform3);

                ProducKeyform3.Size = splitContainer4.Panel1.ClientSize;

                // Pass or fail is written to dtGridView3's current row, then doManualtest3
                // continues with the next step.
                ProducKeyform3.SetCallback((result) =>
                {
                    if (ProducKeyform3.FormResult == DialogResult.OK)
                    {
                        dtGridView3.CurrentRow.Cells["testOK3"].Value = "通过";
                        dtGridView3.CurrentRow.Cells["testOK3"].Style = style;
                        doManualtest3();

                    }
                    else if (ProducKeyform3.FormResult == DialogResult.No)
                    {
                        dtGridView3.CurrentRow.Cells["testOK3"].Value = "失败";
                        dtGridView3.CurrentRow.Cells["testOK3"].Style = stylerror;
                        doManualtest3();
                    }

                });


                ProducKeyform3.Show();
            }
            else
            {


                var cmd = "msg_id=" + msdid;
                _portManager.SendCommand(labelusb3.Text, cmd);
                Serilog.Log.Error($"[{labelusb3.Text} 发送] {cmd}" + Environment.NewLine);

                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";

            }
        }
    }
}
