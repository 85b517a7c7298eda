/*
 * Drives the per-port test workflow of a form that serves three USB ports side by side, each tied
 * to one port label, one grid and one split container. Incoming messages from a port are parsed as
 * JSON on a worker thread in ParsingData. A msg_id of 1 is a handshake that is verified and then
 * builds the grid, and any other msg_id is forwarded as a test result. The doManualtest methods
 * pick the next pending manual row in their grid and raise its click handler, and showWifiDBResult
 * grades a numeric reading for a matching row. The hidePanel methods shrink a port's top panel and
 * hide its controls, and showTestisOKForm's callback restores that panel after sending msg_id=99
 * to the port.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Production;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Serilog;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {
        /// <summary>
        /// Picks the port's slot by matching portName against the text of the three port labels,
        /// and a name that matches none of them does nothing. If the slot's prompt form is missing,
        /// disposed or hidden, a new one is built and embedded. Otherwise the existing one is
        /// brought forward.
        /// </summary>
        private void showTestisOKForm(string portName)
        {
            
            if (portName == labelusb1.Text)
            {
                if (productFrmManualTest1 == null || productFrmManualTest1.IsDisposed || !productFrmManualTest1.Visible)
                {
                    // Creates a fresh prompt with the completion message and an empty second text,
                    // and replaces any previous instance held in the field.
                    productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                    // TopLevel must be false before a Form can be added to another control's
                    // Controls collection, because WinForms throws for a top-level form.
                    productFrmManualTest1.TopLevel = false;
                    productFrmManualTest1.Dock = DockStyle.Fill;
                    productFrmManualTest1.Location = new System.Drawing.Point(0, 0);

                    // Embeds the prompt in the top half of the first port's splitter and sizes it
                    // to that panel's client area, in addition to Dock.Fill.
                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                    // The callback reads FormResult from the form held in the field rather than
                    // from the lambda's argument. Only an OK result sends msg_id=99 back to the
                    // port captured in portName.
                    productFrmManualTest1.SetCallback(result =>
                    {
                        if (productFrmManualTest1.FormResult ==DialogResult.OK)
                        {
                            string command = "msg_id=99";
                            _portManager.SendCommand(portName, command);
                            Log.Error($"[{portName} 发送] {command}{Environment.NewLine}");
                            // Undoes hidePanel1ctr. The splitter goes back to 65 pixels, and every
                            // control in the top panel, including this prompt form, is made
                            // visible again.
                            splitContainer2.SplitterDistance = 65;
                            foreach (Control ctl in splitContainer2.Panel1.Controls)
                            {
                                ctl.Visible = true;
                            }
                        }
                    });


                    // A newly created form stays hidden until Show is called, even when it is
                    // embedded.
                    productFrmManualTest1.Show();
                    
                }
                else
                {
                    // An open prompt is reused rather than stacked, so it is only raised and
                    // focused.
                    productFrmManualTest1.BringToFront();
                    productFrmManualTest1.Focus();
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Same flow as the first port, using the second prompt field and splitContainer3.
                if (productFrmManualTest2 == null || productFrmManualTest2.IsDisposed || !productFrmManualTest2.Visible)
                {
                    productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                    productFrmManualTest2.TopLevel = false;
                    productFrmManualTest2.Dock = DockStyle.Fill;
                    productFrmManualTest2.Location = new System.Drawing.Point(0, 0);

                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                    productFrmManualTest2.SetCallback(result =>
                    {
                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                        {
                            string command = "msg_id=99";
                            _portManager.SendCommand(portName, command);
                            Log.Error($"[{portName} 发送] {command}{Environment.NewLine}");
                            splitContainer3.SplitterDistance = 65;
                            foreach (Control ctl in splitContainer3.Panel1.Controls)
                            {
                                ctl.Visible = true;
                            }
                        }
                    });

                    productFrmManualTest2.Show();
                }
                else
                {
                    productFrmManualTest2.BringToFront();
                    productFrmManualTest2.Focus();
                }
            }
            else if (portName == labelusb3.Text)
            {
                // Same flow as the first port, using the third prompt field and splitContainer4.
                if (productFrmManualTest3 == null || productFrmManualTest3.IsDisposed || !productFrmManualTest3.Visible)
                {
                    productFrmManualTest3 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                    productFrmManualTest3.TopLevel = false;
                    productFrmManualTest3.Dock = DockStyle.Fill;
                    productFrmManualTest3.Location = new System.Drawing.Point(0, 0);

                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                    productFrmManualTest3.SetCallback(result =>
                    {
                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                        {
                            string command = "msg_id=99";
                            _portManager.SendCommand(portName, command);
                            Log.Error($"[{portName} 发送] {command}{Environment.NewLine}");
                            splitContainer4.SplitterDistance = 65;
                            foreach (Control ctl in splitContainer4.Panel1.Controls)
                            {
                                ctl.Visible = true;
                            }
                        }
                    });
                        

                    productFrmManualTest3.Show();
                }
                else
                {
                    productFrmManualTest3.BringToFront();
                    productFrmManualTest3.Focus();
                }
            }
        }

        /// <summary>
        /// Parses one message from PortName on the thread pool and routes it by its msg_id. Any
        /// reply that cannot be read as a JSON object is logged and dropped.
        /// </summary>
        private async Task ParsingData(string PortName,string data)
        {
            await Task.Run(() =>
            {
                if (data.Split(',').Length >= 0)
                {
                    JObject jsondata = null;

                    try
                    {
                        // The cast is also inside the try. Valid JSON that is an array or a number
                        // is therefore logged as a parse error and leaves jsondata null, just like
                        // malformed text.
                        jsondata = (JObject)JsonConvert.DeserializeObject(data);
                    }
                    catch (Exception E)
                    {
                        Log.Error(data + " 数据解析出错: " + E.Message);
                    }

                    // A parse failure has already been logged, so the message is discarded here.
                    if (jsondata == null)
                    {
                        return;
                    }

                    // msg_id 1 is the handshake. Its info field holds a key-value string, and the
                    // ciphertext, cipherlen and iv entries are passed to Tools.checkFHDevInfo. A
                    // missing key or a non-numeric cipherlen throws inside the task.
                    if (jsondata["msg_id"].ToString() == "1")
                    {
                        Dictionary<string, string> keyValues = Tools.ParseKeyValueString(jsondata["info"].ToString());
                        if (Tools.checkFHDevInfo(keyValues["ciphertext"], int.Parse(keyValues["cipherlen"]), keyValues["iv"]) == true)
                        {
                            // Status 1 marks the port as verified before its grid is built, and
                            // the failure branch sets 0.
                            UpdatePortStatus(PortName, 1);


                            // The grid is initialised from the handshake's msgid entry. The "key
                            // num" entry is used as a count when present and 0 otherwise, so a key
                            // num value of 3 passes 3.
                            if (keyValues.ContainsKey("key num"))
                            {
                                initDataGrid(PortName, keyValues["msgid"], int.Parse(keyValues["key num"]));
                            }
                            else
                            {
                                initDataGrid(PortName, keyValues["msgid"], 0);

                            }
                        }
                        else
                        {
                            // The rejection is shown in a message box and logged with the raw
                            // data, and then the port status is set to 0.
                            AutoClosingMessageBox.Show("机器协议校验不通过", "错误", 40000);
                            Log.Error(data + "握手协议校验不对");
                            UpdatePortStatus(PortName, 0);
                        }
                    }
                    else if (jsondata["msg_id"].ToString() == "4")
                    {
                        string msgId = jsondata["msg_id"].ToString();
                        string info = jsondata["info"].ToString();
                        try
                        {
                            // Keeps the part before the first '-' in the value of the first
                            // key=value pair, so info "a=XYZ-01,b=2" gives "XYZ". If that pair has
                            // no '=', the index throws, and the empty catch leaves wifipre at its
                            // previous value.
                            wifipre = info.Split(",")[0].Split("=")[1].Split("-")[0];
                        }
                        catch { }
                        // After the extraction, the message is still handled like any other
                        // result.
                        showautotestResult(PortName, msgId, info);



                    }
                    else
                    {
                        // Every other msg_id is passed on unchanged as a test result for this
                        // port.
                        string msgId = jsondata["msg_id"].ToString();
                        string info = jsondata["info"].ToString();
                        showautotestResult(PortName, msgId, info);
                    }
                }

            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Shutdown runs in a fixed order. The token is cancelled and the queue closed first so
        /// background loops can exit, then the cameras are released, then the port manager is
        /// disposed.
        /// </summary>
        private void UsbTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           

            _cts?.Cancel();
            _dataQueue?.CompleteAdding();  // 放行消费者线程
            
            
            if (_cameraManager != null)
            {

                _cameraManager.StopAllCameras();
                _cameraManager.Dispose();

            }
            // The port manager is disposed on a worker so that a blocking Dispose cannot freeze
            // closing. Wait returns false once the limit passes, but the dispose task keeps
            // running.
            bool completed = Task.Run(() =>
            {
                _portManager?.Dispose();
            }).Wait(3000); // 3秒超时

            // Only a warning is logged on timeout. e.Cancel is never set, so the form closes
            // either way.
            if (!completed)
            {
                Log.Warning("资源释放超时，强制关闭");
                
            }
        }
        /// <summary>
        /// Finds the first manual row (testMethod "2" or "0") that still needs testing and triggers
        /// it as if its cell had been clicked. A row qualifies if its status cell is blank, or if
        /// the cell reads 未开始 (not started) and the row lies after CurrentTestOrderSort1. For
        /// example, with CurrentTestOrderSort1 = 2, a not-started row at index 1 is skipped and one
        /// at index 4 is run. At most one row is started per call.
        /// </summary>
        void doManualtest1()
        {
            foreach (DataGridViewRow dtrow in dtGridView1.Rows)
            {
                if (dtrow.Cells["testMethod"].Value.ToString() == "2" || dtrow.Cells["testMethod"].Value.ToString() == "0")
                {
                    if (dtrow.Cells["testOK"].FormattedValue != null && !string.IsNullOrEmpty(dtrow.Cells["testOK"].FormattedValue.ToString()))
                    {
                        if (dtrow.Cells["testOK"].FormattedValue.ToString() == "未开始" && CurrentTestOrderSort1 < dtrow.Index)
                        {

                            dtrow.Selected = true;
                            dtGridView1.CurrentCell = dtrow.Cells[1];
                            // The click handler is called directly, with column 3 and a row index
                            // read from the selection made just above.
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {
                        // A blank status counts as never run, so such a row is started regardless
                        // of CurrentTestOrderSort1.
                        dtrow.Selected = true;
                        dtGridView1.CurrentCell = dtrow.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        break;
                    }

                }
            }
        }
        /// <summary>
        /// Same selection rule as doManualtest1, applied to dtGridView2 with its suffixed column
        /// names and CurrentTestOrderSort2.
        /// </summary>
        void doManualtest2()
        {
            foreach (DataGridViewRow dtrow in dtGridView2.Rows)
            {
                if (dtrow.Cells["testMethod2"].Value.ToString() == "2" || dtrow.Cells["testMethod2"].Value.ToString() == "0")
                {
                    if (dtrow.Cells["testOK2"].FormattedValue != null && !string.IsNullOrEmpty(dtrow.Cells["testOK2"].FormattedValue.ToString()))
                    {
                        if (dtrow.Cells["testOK2"].FormattedValue.ToString() == "未开始" && CurrentTestOrderSort2 < dtrow.Index)
                        {

                            dtrow.Selected = true;
                            dtGridView2.CurrentCell = dtrow.Cells[1];
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {
                        dtrow.Selected = true;
                        dtGridView2.CurrentCell = dtrow.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        break;
                    }

                }
            }
        }
        /// <summary>
        /// Same selection rule as doManualtest1, applied to dtGridView3 with its suffixed column
        /// names and CurrentTestOrderSort3.
        /// </summary>
        void doManualtest3()
        {
            foreach (DataGridViewRow dtrow in dtGridView3.Rows)
            {
                if (dtrow.Cells["testMethod3"].Value.ToString() == "2" || dtrow.Cells["testMethod3"].Value.ToString() == "0")
                {
                    if (dtrow.Cells["testOK3"].FormattedValue != null && !string.IsNullOrEmpty(dtrow.Cells["testOK3"].FormattedValue.ToString()))
                    {
                        if (dtrow.Cells["testOK3"].FormattedValue.ToString() == "未开始" && CurrentTestOrderSort3 < dtrow.Index)
                        {

                            dtrow.Selected = true;
                            dtGridView3.CurrentCell = dtrow.Cells[1];
                            dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {
                        dtrow.Selected = true;
                        dtGridView3.CurrentCell = dtrow.Cells[1];
                        dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        break;
                    }

                }
            }
        }
        /// <summary>
        /// Puts this form back in front of other windows and gives it focus.
        /// </summary>
        private void RestoreParentForm()
        {
           
                // 恢复最小化状态
                if (this.WindowState == FormWindowState.Minimized)
                {
                    // A minimized window is restored as maximized, not to its previous normal
                    // size.
                    this.WindowState = FormWindowState.Maximized;
                }

                // 强制窗口进入前台
                this.BringToFront();

                // 激活窗口（会获取焦点）
                this.Activate();
            
        }





        /// <summary>
        /// Grades a numeric result for the row in this port's grid whose msgid matches. A value
        /// with magnitude up to 55 passes in green bold, and anything larger fails in red bold, so
        /// "-48" passes and "-60" fails. Only the first matching row is updated, and a grid with no
        /// match is left unchanged.
        /// </summary>
        private void showWifiDBResult(string portName, string msgid, string info)
        {
            if (portName == labelusb1.Text)
            {
                foreach (DataGridViewRow dtrow in dtGridView1.Rows)
                {
                    if (dtrow.Cells["msgid"].Value?.ToString() == msgid)
                    {
                        var lowfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };

                        var highfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };

                        // An empty value means no reading arrived. Only a row still marked 测试中 (in
                        // progress) is turned into a failure, and an already graded row keeps its
                        // result.
                        if (info == "")
                        {
                            if (dtrow.Cells["testOK"].Value.ToString() == "测试中")
                            {
                                dtrow.Cells["testOK"].Value = " 不通过";
                                dtrow.Cells["testOK"].Style = highfloatstyle;
                                break;
                            }
                            break;
                        }

                        // int.Parse throws on a non-numeric value, so info must be an integer
                        // string here. testvalue shows the raw text with its sign.
                        if (Math.Abs(int.Parse(info)) <= 55)
                        {

                            dtrow.Cells["testvalue"].Value = info;
                            dtrow.Cells["testOK"].Value = "通过";
                            dtrow.Cells["testOK"].Style = lowfloatstyle;
                            break;
                        }
                        dtrow.Cells["testvalue"].Value = info;
                        dtrow.Cells["testOK"].Value = "不通过";
                        dtrow.Cells["testOK"].Style = highfloatstyle;
                        break;


                    }
                }
            
            }
            else if (portName == labelusb2.Text)
            {
                // Second port: the same grading, applied to dtGridView2's suffixed columns.
                foreach (DataGridViewRow dtrow in dtGridView2.Rows)
                {
                    if (dtrow.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        var lowfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };

                        var highfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };

                        if (info == "")
                        {
                            if (dtrow.Cells["testOK2"].Value.ToString() == "测试中")
                            {
                                dtrow.Cells["testOK2"].Value = "不通过";
                                dtrow.Cells["testOK2"].Style = highfloatstyle;
                                break;
                            }
                            break;
                        }

                        if (Math.Abs(int.Parse(info)) <= 55)
                        {

                            dtrow.Cells["testvalue2"].Value = info;
                            dtrow.Cells["testOK2"].Value = "通过";
                            dtrow.Cells["testOK2"].Style = lowfloatstyle;
                            break;
                        }
                        dtrow.Cells["testvalue2"].Value = info;
                        dtrow.Cells["testOK2"].Value = "不通过";
                        dtrow.Cells["testOK2"].Style = highfloatstyle;
                        break;
                    }
                }
            }
            else if (portName == labelusb3.Text)
            {
                // Third port: the same grading, applied to dtGridView3's suffixed columns.
                foreach (DataGridViewRow dtrow in dtGridView3.Rows)
                {
                    if (dtrow.Cells["msgid3"].Value?.ToString() == msgid)
                    {
                        var lowfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };

                        var highfloatstyle = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };

                        if (info == "")
                        {
                            if (dtrow.Cells["testOK3"].Value.ToString() == "测试中")
                            {
                                dtrow.Cells["testOK3"].Value = "不通过";
                                dtrow.Cells["testOK3"].Style = highfloatstyle;
                                break;
                            }
                            break;
                        }

                        if (Math.Abs(int.Parse(info)) <= 55)
                        {

                            dtrow.Cells["testvalue3"].Value = info;
                            dtrow.Cells["testOK3"].Value = "通过";
                            dtrow.Cells["testOK3"].Style = lowfloatstyle;
                            break;
                        }
                        dtrow.Cells["testvalue3"].Value = info;
                        dtrow.Cells["testOK3"].Value = "不通过";
                        dtrow.Cells["testOK3"].Style = highfloatstyle;
                        break;
                    }
                }

            }


        }

        /// <summary>
        /// Collapses the first port's top panel to 35% of the splitter height, capped at 200
        /// pixels, and then hides every control in it. For example, a height of 400 gives 140,
        /// while a height of 800 would give 280 and is capped to 200. The callback in
        /// showTestisOKForm reverses this.
        /// </summary>
        private void hidePanel1ctr()
        {
            if ((int)(splitContainer2.Height * 0.35) > 200)
            {
                splitContainer2.SplitterDistance = 200;
            }
            else
            {
                splitContainer2.SplitterDistance = (int)(splitContainer2.Height * 0.35);
            }
            foreach (Control ctlit in splitContainer2.Panel1.Controls)
            {
                ctlit.Visible = false;
            }
        }

        /// <summary>
        /// Same as hidePanel1ctr, for the second port's splitContainer3.
        /// </summary>
        private void hidePanel2ctr()
        {
            if ((int)(splitContainer3.Height * 0.35) > 200)
            {
                splitContainer3.SplitterDistance = 200;
            }
            else
            {
                splitContainer3.SplitterDistance = (int)(splitContainer3.Height * 0.35);
            }
            foreach (Control ctlit in splitContainer3.Panel1.Controls)
            {
                ctlit.Visible = false;
            }
        }

        /// <summary>
        /// Same as hidePanel1ctr, for the third port's splitContainer4.
        /// </summary>
        private void hidePanel3ctr()
        {
            if ((int)(splitContainer4.Height * 0.35) > 200)
            {
                splitContainer4.SplitterDistance = 200;
            }
            else
            {
                splitContainer4.SplitterDistance = (int)(splitContainer4.Height * 0.35);
            }
            foreach (Control ctlit in splitContainer4.Panel1.Controls)
            {
                ctlit.Visible = false;
            }
        }
    }
}
