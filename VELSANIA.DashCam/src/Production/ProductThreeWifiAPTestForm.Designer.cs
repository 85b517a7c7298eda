using VELSANIA.DashCam.Core.Models;
using System.Net.Sockets;
using WifiScan;

namespace VELSANIA.DashCam.Production
{
    partial class ProductThreeWifiAPTestForm
    {
        private void btnrtspOK1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);//删除可测试列表
                }
            }

            //断开连接
            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }
            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;

            labeldeviceNo1.Text = "";
        }

        private void btnrtspNo1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);//删除可测试列表
                }
            }

            //断开连接
            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }
            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;

            labeldeviceNo1.Text = "";
        }

        private void btnrtspOK2_Click(object sender, EventArgs e)
        {
            stopRTSPVide2();
            if (testSSID2 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID2);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID2);//删除可测试列表
                }
            }

            //断开连接
            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }
             dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;

            labeldeviceNo2.Text = "";
        }

        private void btnrtspNo2_Click(object sender, EventArgs e)
        {
            stopRTSPVide2();
            if (testSSID2 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID2);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID2);//删除可测试列表
                }
            }

            //断开连接
            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }
            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;

            labeldeviceNo2.Text = "";
        }

        private void btnrtspOK3_Click(object sender, EventArgs e)
        {
            stopRTSPVide3();
            if (testSSID3 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID3);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID3);//删除可测试列表
                }
            }
            //断开连接
            if (LocalnetworkInterfacelist.Count() > 3)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                LocalnetworkInterfacelist[3].SSID = "";
            }
            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;

            labeldeviceNo3.Text = "";
        }

        private void btnrtspNo3_Click(object sender, EventArgs e)
        {
            stopRTSPVide3();
            if (testSSID3 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID3);//添加已测试列表
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID3);//删除可测试列表
                }
            }
            //断开连接
            if (LocalnetworkInterfacelist.Count() > 3)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                LocalnetworkInterfacelist[3].SSID = "";
            }
            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;

            labeldeviceNo3.Text = "";
        }

        private async void btnrefresh1_Click_1(object sender, EventArgs e)
        {
            if (testip1 != "")
            {
                if (!await checkFHDevInfo(testip1, false))
                {
                    await UpdateTestStatus(labeldeviceNo1.Text, -1);
                }
                else
                {
                    showRTSPvideo(testip1, rtspmodel);
                }
            }
        }

        private async void btnrefresh2_Click_1(object sender, EventArgs e)
        {
            if (testip2 != "")
            {
                if (!await checkFHDevInfo(testip2, false))
                {
                    await UpdateTestStatus(labeldeviceNo2.Text, -1);
                }
                else
                {
                    showRTSPvideo2(testip2, rtspmodel);
                }
            }
        }
        private async void btnrefresh3_Click_1(object sender, EventArgs e)
        {
            if (testip3 != "")
            {
                if (!await checkFHDevInfo(testip3, false))
                {
                    await UpdateTestStatus(labeldeviceNo3.Text, -1);
                }
                else
                {
                    showRTSPvideo3(testip3, rtspmodel);
                }
            }
        }

        #region 自动刷新wifi列表相关

        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }
        private void textBoxwifi_TextChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region 心跳

        private void sendheartcmd()
        {
            if (testip1 != "")
            {
                string getrecduration = "/app/getrecduration";
                string getUrl1 = "http://" + testip1;
                try
                {
                    string retsult = AutoTestCMD(getUrl1, getrecduration, "info");
                }
                catch (Exception ex)
                {
                }
            }
            if (testip2 != "")
            {
                string getrecduration = "/app/getrecduration";
                string getUrl1 = "http://" + testip2;
                try
                {
                    string retsult = AutoTestCMD(getUrl1, getrecduration, "info");
                }
                catch (Exception ex)
                {
                }
            }
            if (testip3 != "")
            {
                string getrecduration = "/app/getrecduration";
                string getUrl1 = "http://" + testip3;
                try
                {
                    string retsult = AutoTestCMD(getUrl1, getrecduration, "info");
                }
                catch (Exception ex)
                {
                }
            }
        }

        private void checktimer_Tick(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    sendheartcmd();

                }
                catch (Exception ex)
                {
                }
            });
        }
        #endregion


        #region 测试完成更新界面相关
        public Task UpdateTestStatus(string deviceNo, int newValue)
        {
            if (newValue == -1)
            {
                if (labeldeviceNo1.Text == deviceNo)
                {
                    if (testSSID1 != "")
                    {
                        if (testedList.Count >= 300)
                        {
                            testedList.RemoveAt(0);
                        }
                        testedList.Add(testSSID1);//添加已测试列表
                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID1);//删除可测试列表
                        }
                    }

                    StopPlayer1();
                    deviceId1 = "";
                    testip1 = "";
                    testSSID1 = "";
                    dotesting1 = false;
                    LocalnetworkInterfacelist[1].SSID = "";
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = 0;
                    if (LocalnetworkInterfacelist.Count() == 2)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    }
                    //断开连接

                    //中断可能存在的子窗体
                    if (IsHandleCreated)
                    {

                        BeginInvoke(new MethodInvoker(() =>
                        {
                            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                            {
                                productRecodingSoundCheckMicform1.Close();
                            }
                            if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                            {
                                productFrmManualTest1.Close();
                            }
                            if (ProducKeyform1 != null && ProducKeyform1.Visible)
                            {
                                ProducKeyform1.Close();

                            }//showkeytest是测试按键的页面
                            if (ProducAccTestform1 != null && ProducAccTestform1.Visible)
                            {
                                ProducAccTestform1.Close();
                            }//显示ftest是测试功能的页面
                            splitContainer2.SplitterDistance = 55;
                            foreach (Control ctrl in splitContainer2.Panel1.Controls)
                            {
                                ctrl.Visible = true;//展开表格
                            }
                            dtGridView1.Rows.Clear();
                            labeldeviceNo1.Text = "";

                        }));

                    }
                }
                else if (labeldeviceNo2.Text == deviceNo)
                {
                    if (testSSID2 != "")
                    {
                        if (testedList.Count >= 300)
                        {
                            testedList.RemoveAt(0);
                        }
                        testedList.Add(testSSID2);//添加已测试列表
                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID2);//删除可测试列表
                        }
                    }

                    deviceId2 = "";
                    testip2 = "";
                    testSSID2 = "";
                    dotesting2 = false;
                    StopPlayer2();

                    LocalnetworkInterfacelist[2].SSID = "";
                    deviceModel2.wifiname = "";
                    deviceModel2.macid = "";
                    deviceModel2.state = 0;
                    if (LocalnetworkInterfacelist.Count() == 3)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    }
                    //断开连接
                    //中断可能存在的子窗体
                    if (IsHandleCreated)
                    {

                        BeginInvoke(new MethodInvoker(() =>
                        {
                            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                            {
                                productRecodingSoundCheckMicform2.Close();
                            }
                            if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                            {
                                productFrmManualTest2.Close();
                            }
                            if (ProducKeyform2 != null && ProducKeyform2.Visible)
                            {
                                ProducKeyform2.Close();

                            }//showkeytest是测试按键的页面
                            if (ProducAccTestform2 != null && ProducAccTestform2.Visible)
                            {
                                ProducAccTestform2.Close();
                            }//显示ftest是测试功能的页面
                            splitContainer3.SplitterDistance = 55;
                            foreach (Control ctrl in splitContainer3.Panel1.Controls)
                            {
                                ctrl.Visible = true;//展开表格
                            }
                            dtGridView2.Rows.Clear();
                            labeldeviceNo2.Text = "";

                        }));

                    }

                }
                else if (labeldeviceNo3.Text == deviceNo)
                {
                    if (testSSID3 != "")
                    {
                        if (testedList.Count >= 300)
                        {
                            testedList.RemoveAt(0);
                        }
                        testedList.Add(testSSID3);//添加已测试列表
                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID3);//删除可测试列表
                        }
                    }
                    deviceId3 = "";
                    testip3 = "";
                    testSSID3 = "";
                    dotesting3 = false;
                    StopPlayer3();
                    if (LocalnetworkInterfacelist.Count() == 4)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    }
                    //断开连接
                    LocalnetworkInterfacelist[3].SSID = "";
                    deviceModel3.wifiname = "";
                    deviceModel3.macid = "";
                    deviceModel3.state = 0;

                    //中断可能存在的子窗体
                    if (IsHandleCreated)
                    {

                        BeginInvoke(new MethodInvoker(() =>
                        {
                            if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                            {
                                productRecodingSoundCheckMicform3.Close();
                            }
                            if (productFrmManualTest3 != null && productFrmManualTest3.Visible)
                            {
                                productFrmManualTest3.Close();
                            }
                            if (ProducKeyform3 != null && ProducKeyform3.Visible)
                            {
                                ProducKeyform3.Close();

                            }//showkeytest是测试按键的页面
                            if (ProducAccTestform3 != null && ProducAccTestform3.Visible)
                            {
                                ProducAccTestform3.Close();
                            }//显示ftest是测试功能的页面
                            splitContainer4.SplitterDistance = 55;
                            foreach (Control ctrl in splitContainer4.Panel1.Controls)
                            {
                                ctrl.Visible = true;//展开表格
                            }
                            dtGridView3.Rows.Clear();
                            labeldeviceNo3.Text = "";

                        }));

                    }


                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// 显示测试完成并且判断正确的窗体
        /// </summary>
        /// <param name="deviceNo"></param>
        private void showTestisOKForm(string deviceNo)
        {
            if (deviceNo == labeldeviceNo1.Text)
            { 
                RestoreParentForm();
                //设置内嵌窗体,用来展示弹出
                hidePanel1ctr();
                productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest1.TopLevel = false;
                productFrmManualTest1.Dock = DockStyle.Fill;
                productFrmManualTest1.Location = new System.Drawing.Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                //将 FormManualTest 窗体与子窗体的FormResult属性绑定
                productFrmManualTest1.SetCallback(async (result) =>
                {

                    if (productFrmManualTest1.FormResult == DialogResult.OK)
                    {
                        string postdata = "msg_id=99";
                        string url = "http://" + testip1;
                        string weburl = "/app/factorytest?" + postdata;
                        try
                        {
                            showautotestResult(testip1, "99", "通过");
                            AutoTestCMD(url, weburl, "info");

                            Serilog.Log.Error($"[{testip1} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
                            // 没发到机器：空值把这一行显示成失败，这台机器留在原位可以重发
                            showautotestResult(testip1, "99", "");
                            return;
                        }

                            await UpdateTestStatus(deviceNo, -1);//页面刷新成测试

                    }
                });
                productFrmManualTest1.Show();

            }
            else if (deviceNo == labeldeviceNo2.Text)
            {
                RestoreParentForm();
                //设置内嵌窗体,用来展示弹出
                hidePanel2ctr();
                productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest2.TopLevel = false;
                productFrmManualTest2.Dock = DockStyle.Fill;
                productFrmManualTest2.Location = new System.Drawing.Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                //将 FormManualTest 窗体与子窗体的FormResult属性绑定
                productFrmManualTest2.SetCallback(async (result) =>
                {

                    if (productFrmManualTest2.FormResult == DialogResult.OK)
                    {
                        string postdata = "msg_id=99";
                        string url = "http://" + testip2;
                        string weburl = "/app/factorytest?" + postdata;
                        try
                        {


                            string retsults = AutoTestCMD(url, weburl, "info");
                            showautotestResult(testip2, "99", retsults);
                            Serilog.Log.Error($"[{testip2} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
                            showautotestResult(testip2, "99", "");
                            return;
                        }
                        await UpdateTestStatus(deviceNo, -1);//页面刷新成测试

                    }
                });
                productFrmManualTest2.Show();
            }
            else if (deviceNo == labeldeviceNo3.Text)
            {
                RestoreParentForm();
                //设置内嵌窗体,用来展示弹出
                hidePanel3ctr();
                productFrmManualTest3 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest3.TopLevel = false;
                productFrmManualTest3.Dock = DockStyle.Fill;
                productFrmManualTest3.Location = new System.Drawing.Point(0, 0);
                this.splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                //将 FormManualTest 窗体与子窗体的FormResult属性绑定
                productFrmManualTest3.SetCallback(async (result) =>
                {

                    if (productFrmManualTest3.FormResult == DialogResult.OK)
                    {
                        string postdata = "msg_id=99";
                        string url = "http://" + testip3;
                        string weburl = "/app/factorytest?" + postdata;
                        try
                        {
                            
                            string retsults = AutoTestCMD(url, weburl, "info");
                            showautotestResult(testip3, "99", retsults);
                            Serilog.Log.Error($"[{testip3} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
                            showautotestResult(testip3, "99", "");
                            return;
                        }
                        await UpdateTestStatus(deviceNo, -1);//页面刷新成测试

                    }
                });
                productFrmManualTest3.Show();
            }

        }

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
            foreach (Control ctrl in splitContainer2.Panel1.Controls)
            {
                ctrl.Visible = false;//收起表格
            }
        }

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
            foreach (Control ctrl in splitContainer3.Panel1.Controls)
            {
                ctrl.Visible = false;//收起表格
            }
        }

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
            foreach (Control ctrl in splitContainer4.Panel1.Controls)
            {
                ctrl.Visible = false;//收起表格
            }
        }
        #endregion
        #region dgv选项卡1  




        private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            dtGridView1.CurrentRow.Selected = true;//设置为选中状态
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            dtGridView1.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort1;
            if (msgid == "99")
            {

                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                {
                    productRecodingSoundCheckMicform1.Close();
                }

                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                {
                    productFrmManualTest1.Close();
                }
                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                {
                    ProducKeyform1.Close();

                }//showkeytest是测试按键的页面
                showTestisOKForm(labeldeviceNo1.Text);
            }
            else if (msgid == "98")//ACC测试
            {

                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                {
                    productRecodingSoundCheckMicform1.Close();
                }

                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                {
                    productFrmManualTest1.Close();
                }
                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                {
                    ProducKeyform1.Close();

                }//showkeytest是测试按键的页面

                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";//设置测试结果
                dtGridView1.CurrentRow.Selected = true;//设置为选中状态
                SolutionCmdModel acctest = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
                    CmdName = "ACC测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = "",

                };

                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Green;
                style.Font = new Font(dtGridView1.Font, FontStyle.Bold);
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle();
                stylerror.ForeColor = Color.Red;
                stylerror.Font = new Font(dtGridView1.Font, FontStyle.Bold);

                hidePanel1ctr();
                ProducAccTestform1 = new ProducAccTest("2", testip1, acctest);
                ProducAccTestform1.FormBorderStyle = FormBorderStyle.None;
                   ProducAccTestform1.TopLevel = false;
                   ProducAccTestform1.Dock = DockStyle.Fill;
                   ProducAccTestform1.Location = new System.Drawing.Point(0, 0);
                   this.splitContainer2.Panel1.Controls.Add(ProducAccTestform1);
                ProducAccTestform1.Size = splitContainer2.Panel1.ClientSize;


                //将 FormManualTest 窗体与子窗体的FormResult属性绑定
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow1 = dtGridView1.CurrentRow;
                ProducAccTestform1.SetCallback((result) =>
                {
                    if (ProducAccTestform1.FormResult == DialogResult.OK)
                    {
                        accTestRow1.Cells["testOK"].Value = "通过";//设置测试结果
                        accTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();

                    }
                    else if (ProducAccTestform1.FormResult == DialogResult.No)
                    {
                        accTestRow1.Cells["testOK"].Value = "失败";//设置测试结果
                        accTestRow1.Cells["testOK"].Style = stylerror;
                        doManualtest1();
                    }
                });
                ProducAccTestform1.Show();

            }
            else if (msgid == "32")//按键测试
            {

                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                {
                    productRecodingSoundCheckMicform1.Close();
                }

                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                {
                    productFrmManualTest1.Close();
                }
                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                {
                    ProducKeyform1.Close();

                }//showkeytest是测试按键的页面

                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";//设置测试结果

                SolutionCmdModel acctest = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = presskeycount1.ToString() ?? "",

                };

                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Green;
                style.Font = new Font(dtGridView1.Font, FontStyle.Bold);
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle();
                stylerror.ForeColor = Color.Red;
                stylerror.Font = new Font(dtGridView1.Font, FontStyle.Bold);
                hidePanel1ctr();
                ProducKeyform1 = new ProducKeyON("2", testip1, acctest);
                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform1.TopLevel = false;
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new System.Drawing.Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                ProducKeyform1.Size = splitContainer2.Panel1.ClientSize;


                //将 FormManualTest 窗体与子窗体的FormResult属性绑定
                DataGridViewRow keyTestRow1 = dtGridView1.CurrentRow;
                ProducKeyform1.SetCallback((result) =>
                {
                    if (ProducKeyform1.FormResult == DialogResult.OK)
                    {
                        keyTestRow1.Cells["testOK"].Value = "通过";//设置测试结果
                        keyTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();
                    }
                    else if (ProducKeyform1.FormResult == DialogResult.No)
                    {
                        keyTestRow1.Cells["testOK"].Value = "失败";//设置测试结果
                        keyTestRow1.Cells["testOK"].Style = stylerror;
                        doManualtest1();
                    }
                });
                ProducKeyform1.Show();

            }



            else
            {

                string postdata = "msg_id=" + msgid;
                string url = "http://" + testip1;
                string weburl = "/app/factorytest?" + postdata;
                try
                {
                    string retsults = AutoTestCMD(url, weburl, "info");
                    showautotestResult(testip1, msgid, retsults);
                    Serilog.Log.Error($"[{testip1} 发送] {postdata}{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 左边：wifi前缀、搜索、机器wifi列表；右边：三台机器各一个测试区（按钮、视频、测试项表格）。
        /// 表格的隐藏列绑定订单模式的方案指令（SolutionCmdModel），独立模式下按 msgid 填行
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.pwinfo = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxwifi = new System.Windows.Forms.TextBox();
            this.btnSerach = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.txtIP = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOder = new System.Windows.Forms.Label();
            this.lblOrderId = new System.Windows.Forms.Label();
            this.lblOrderNo = new System.Windows.Forms.Label();
            this.lblDeviceMode = new System.Windows.Forms.Label();
            this.tvTree = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imageListDevices = new System.Windows.Forms.ImageList(this.components);
            this.WifiTimer = new System.Windows.Forms.Timer(this.components);
            this.wlanConnctWiftimer = new System.Windows.Forms.Timer(this.components);
            this.checktimer = new System.Windows.Forms.Timer(this.components);
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scMain.Name = "scMain";
            this.scMain.Size = new System.Drawing.Size(1400, 760);
            this.scMain.SplitterDistance = 260;
            this.scMain.Panel1.Controls.Add(this.pwinfo);
            this.scMain.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.pwinfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pwinfo.Name = "pwinfo";
            this.pwinfo.Controls.AddRange(new System.Windows.Forms.Control[] { this.label10, this.textBoxwifi, this.btnSerach, this.label2, this.textBoxVersion, this.txtIP, this.label1, this.lblOder, this.lblOrderId, this.lblOrderNo, this.lblDeviceMode, this.tvTree });
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 12);
            this.label10.Name = "label10";
            this.label10.Text = "wifi前缀：";
            this.textBoxwifi.Location = new System.Drawing.Point(80, 8);
            this.textBoxwifi.Name = "textBoxwifi";
            this.textBoxwifi.Size = new System.Drawing.Size(100, 23);
            this.textBoxwifi.TextChanged += new System.EventHandler(this.textBoxwifi_TextChanged);
            this.textBoxwifi.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxwifi_KeyDown);
            this.btnSerach.Enabled = false;
            this.btnSerach.Location = new System.Drawing.Point(186, 6);
            this.btnSerach.Name = "btnSerach";
            this.btnSerach.Size = new System.Drawing.Size(64, 27);
            this.btnSerach.Text = "搜索";
            this.btnSerach.Click += new System.EventHandler(this.button1_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Text = "软件版本：";
            this.textBoxVersion.Location = new System.Drawing.Point(80, 40);
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.Size = new System.Drawing.Size(170, 23);
            this.txtIP.AutoSize = true;
            this.txtIP.Location = new System.Drawing.Point(8, 72);
            this.txtIP.Name = "txtIP";
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 92);
            this.label1.Name = "label1";
            this.lblOder.AutoSize = true;
            this.lblOder.Location = new System.Drawing.Point(8, 112);
            this.lblOder.Name = "lblOder";
            this.lblOrderId.AutoSize = true;
            this.lblOrderId.Location = new System.Drawing.Point(8, 132);
            this.lblOrderId.Name = "lblOrderId";
            this.lblOrderId.Visible = false;
            this.lblOrderNo.AutoSize = true;
            this.lblOrderNo.Location = new System.Drawing.Point(80, 132);
            this.lblOrderNo.Name = "lblOrderNo";
            this.lblOrderNo.Visible = false;
            this.lblDeviceMode.AutoSize = true;
            this.lblDeviceMode.Location = new System.Drawing.Point(160, 132);
            this.lblDeviceMode.Name = "lblDeviceMode";
            this.lblDeviceMode.Visible = false;
            this.tvTree.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tvTree.ImageList = this.imageListDevices;
            this.tvTree.Location = new System.Drawing.Point(8, 156);
            this.tvTree.Name = "tvTree";
            this.tvTree.Size = new System.Drawing.Size(242, 590);
            this.imageListDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListDevices.ImageSize = new System.Drawing.Size(16, 16);
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 第1台机器
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.labeldeviceNo1 = new System.Windows.Forms.Label();
            this.labelnetwork1 = new System.Windows.Forms.Label();
            this.btnrtspOK1 = new System.Windows.Forms.Button();
            this.btnrtspNo1 = new System.Windows.Forms.Button();
            this.btnrefresh1 = new System.Windows.Forms.Button();
            this.btnfullscren1 = new System.Windows.Forms.Button();
            this.dtGridView1 = new System.Windows.Forms.DataGridView();
            this.msgid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 0);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            this.panel4.Controls.Add(this.panel8);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Name = "panel8";
            this.panel8.Controls.Add(this.splitContainer2);
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Size = new System.Drawing.Size(370, 750);
            this.splitContainer2.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] { this.labeldeviceNo1, this.labelnetwork1, this.btnrtspOK1, this.btnrtspNo1, this.btnrefresh1, this.btnfullscren1 });
            this.splitContainer2.Panel2.Controls.Add(this.dtGridView1);
            this.splitContainer2.Panel2.Controls.Add(this.videoView1);
            this.labeldeviceNo1.AutoSize = true;
            this.labeldeviceNo1.Location = new System.Drawing.Point(4, 6);
            this.labeldeviceNo1.Name = "labeldeviceNo1";
            this.labelnetwork1.AutoSize = true;
            this.labelnetwork1.Location = new System.Drawing.Point(4, 30);
            this.labelnetwork1.Name = "labelnetwork1";
            this.btnrtspOK1.Location = new System.Drawing.Point(150, 4);
            this.btnrtspOK1.Name = "btnrtspOK1";
            this.btnrtspOK1.Size = new System.Drawing.Size(56, 25);
            this.btnrtspOK1.Text = "通过";
            this.btnrtspOK1.Click += new System.EventHandler(this.btnrtspOK1_Click);
            this.btnrtspNo1.Location = new System.Drawing.Point(208, 4);
            this.btnrtspNo1.Name = "btnrtspNo1";
            this.btnrtspNo1.Size = new System.Drawing.Size(56, 25);
            this.btnrtspNo1.Text = "不通过";
            this.btnrtspNo1.Click += new System.EventHandler(this.btnrtspNo1_Click);
            this.btnrefresh1.Location = new System.Drawing.Point(266, 4);
            this.btnrefresh1.Name = "btnrefresh1";
            this.btnrefresh1.Size = new System.Drawing.Size(56, 25);
            this.btnrefresh1.Text = "刷新";
            this.btnrefresh1.Click += new System.EventHandler(this.btnrefresh1_Click_1);
            this.btnfullscren1.Location = new System.Drawing.Point(324, 4);
            this.btnfullscren1.Name = "btnfullscren1";
            this.btnfullscren1.Size = new System.Drawing.Size(70, 25);
            this.btnfullscren1.Text = "全屏";
            this.btnfullscren1.Click += new System.EventHandler(this.btnfullscren1_Click);
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Dock = System.Windows.Forms.DockStyle.Top;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(370, 220);
            this.msgid.Name = "msgid";
            this.msgid.Visible = false;
            this.CmdName.DataPropertyName = "CmdName";
            this.CmdName.HeaderText = "测试项名称";
            this.CmdName.Name = "CmdName";
            this.CmdName.Width = 180;
            this.testMethod.DataPropertyName = "TestMethod";
            this.testMethod.Name = "testMethod";
            this.testMethod.Visible = false;
            this.testvalue.HeaderText = "测试值";
            this.testvalue.Name = "testvalue";
            this.testOK.DataPropertyName = "SendCmd";
            this.testOK.HeaderText = "测试结果";
            this.testOK.Name = "testOK";
            this.btnInput.HeaderText = "点击";
            this.btnInput.Name = "btnInput";
            this.btnInput.Text = "测试";
            this.btnInput.UseColumnTextForButtonValue = true;
            this.btnInput.Width = 50;
            this.dtGridView1.AllowUserToAddRows = false;
            this.dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.msgid, this.CmdName, this.testMethod, this.testvalue, this.testOK, this.btnInput, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "序号", DataPropertyName = "OrderSort", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestMode1", DataPropertyName = "TestMode", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestCmdAttr", DataPropertyName = "CmdAttr", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "SendCmd", DataPropertyName = "SendCmd", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenKey", DataPropertyName = "ListenKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnKey", DataPropertyName = "ReturnKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnValue", DataPropertyName = "ReturnValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenValue", DataPropertyName = "ListenValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ImgSrc", DataPropertyName = "ImgSrc", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param1", DataPropertyName = "Param1", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param2", DataPropertyName = "Param2", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param3", DataPropertyName = "Param3", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Id", DataPropertyName = "Id", Visible = false } });
            this.dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView1.MultiSelect = false;
            this.dtGridView1.Name = "dtGridView1";
            this.dtGridView1.RowHeadersVisible = false;
            this.dtGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView1_CellContentClick);
            this.dtGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView1_CellFormatting);
            this.dtGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ipGridView_DataError);
            // 第2台机器
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.labeldeviceNo2 = new System.Windows.Forms.Label();
            this.labelnetwork2 = new System.Windows.Forms.Label();
            this.btnrtspOK2 = new System.Windows.Forms.Button();
            this.btnrtspNo2 = new System.Windows.Forms.Button();
            this.btnrefresh2 = new System.Windows.Forms.Button();
            this.btnfullscren2 = new System.Windows.Forms.Button();
            this.dtGridView2 = new System.Windows.Forms.DataGridView();
            this.msgid2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnInput2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.videoView2 = new LibVLCSharp.WinForms.VideoView();
            this.tableLayoutPanel1.Controls.Add(this.panel6, 1, 0);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Name = "panel6";
            this.panel6.Controls.Add(this.panel9);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Name = "panel9";
            this.panel9.Controls.Add(this.splitContainer3);
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer3.Size = new System.Drawing.Size(370, 750);
            this.splitContainer3.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] { this.labeldeviceNo2, this.labelnetwork2, this.btnrtspOK2, this.btnrtspNo2, this.btnrefresh2, this.btnfullscren2 });
            this.splitContainer3.Panel2.Controls.Add(this.dtGridView2);
            this.splitContainer3.Panel2.Controls.Add(this.videoView2);
            this.labeldeviceNo2.AutoSize = true;
            this.labeldeviceNo2.Location = new System.Drawing.Point(4, 6);
            this.labeldeviceNo2.Name = "labeldeviceNo2";
            this.labelnetwork2.AutoSize = true;
            this.labelnetwork2.Location = new System.Drawing.Point(4, 30);
            this.labelnetwork2.Name = "labelnetwork2";
            this.btnrtspOK2.Location = new System.Drawing.Point(150, 4);
            this.btnrtspOK2.Name = "btnrtspOK2";
            this.btnrtspOK2.Size = new System.Drawing.Size(56, 25);
            this.btnrtspOK2.Text = "通过";
            this.btnrtspOK2.Click += new System.EventHandler(this.btnrtspOK2_Click);
            this.btnrtspNo2.Location = new System.Drawing.Point(208, 4);
            this.btnrtspNo2.Name = "btnrtspNo2";
            this.btnrtspNo2.Size = new System.Drawing.Size(56, 25);
            this.btnrtspNo2.Text = "不通过";
            this.btnrtspNo2.Click += new System.EventHandler(this.btnrtspNo2_Click);
            this.btnrefresh2.Location = new System.Drawing.Point(266, 4);
            this.btnrefresh2.Name = "btnrefresh2";
            this.btnrefresh2.Size = new System.Drawing.Size(56, 25);
            this.btnrefresh2.Text = "刷新";
            this.btnrefresh2.Click += new System.EventHandler(this.btnrefresh2_Click_1);
            this.btnfullscren2.Location = new System.Drawing.Point(324, 4);
            this.btnfullscren2.Name = "btnfullscren2";
            this.btnfullscren2.Size = new System.Drawing.Size(70, 25);
            this.btnfullscren2.Text = "全屏";
            this.btnfullscren2.Click += new System.EventHandler(this.btnfullscren2_Click);
            this.videoView2.BackColor = System.Drawing.Color.Black;
            this.videoView2.Dock = System.Windows.Forms.DockStyle.Top;
            this.videoView2.Name = "videoView2";
            this.videoView2.Size = new System.Drawing.Size(370, 220);
            this.msgid2.Name = "msgid2";
            this.msgid2.Visible = false;
            this.CmdName2.DataPropertyName = "CmdName";
            this.CmdName2.HeaderText = "测试项名称";
            this.CmdName2.Name = "CmdName2";
            this.CmdName2.Width = 180;
            this.testMethod2.DataPropertyName = "TestMethod";
            this.testMethod2.Name = "testMethod2";
            this.testMethod2.Visible = false;
            this.testvalue2.HeaderText = "测试值";
            this.testvalue2.Name = "testvalue2";
            this.testOK2.DataPropertyName = "SendCmd";
            this.testOK2.HeaderText = "测试结果";
            this.testOK2.Name = "testOK2";
            this.btnInput2.HeaderText = "点击";
            this.btnInput2.Name = "btnInput2";
            this.btnInput2.Text = "测试";
            this.btnInput2.UseColumnTextForButtonValue = true;
            this.btnInput2.Width = 50;
            this.dtGridView2.AllowUserToAddRows = false;
            this.dtGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.msgid2, this.CmdName2, this.testMethod2, this.testvalue2, this.testOK2, this.btnInput2, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "序号2", DataPropertyName = "OrderSort", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestMode2", DataPropertyName = "TestMode", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestCmdAttr2", DataPropertyName = "CmdAttr", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "SendCmd2", DataPropertyName = "SendCmd", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenKey2", DataPropertyName = "ListenKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnKey2", DataPropertyName = "ReturnKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnValue2", DataPropertyName = "ReturnValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenValue2", DataPropertyName = "ListenValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ImgSrc2", DataPropertyName = "ImgSrc", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param1_2", DataPropertyName = "Param1", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param2_2", DataPropertyName = "Param2", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Id2", DataPropertyName = "Id", Visible = false } });
            this.dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView2.MultiSelect = false;
            this.dtGridView2.Name = "dtGridView2";
            this.dtGridView2.RowHeadersVisible = false;
            this.dtGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridView2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView2_CellContentClick);
            this.dtGridView2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView2_CellFormatting);
            this.dtGridView2.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ipGridView_DataError);
            // 第3台机器
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.labeldeviceNo3 = new System.Windows.Forms.Label();
            this.labelnetwork3 = new System.Windows.Forms.Label();
            this.btnrtspOK3 = new System.Windows.Forms.Button();
            this.btnrtspNo3 = new System.Windows.Forms.Button();
            this.btnrefresh3 = new System.Windows.Forms.Button();
            this.btnfullscren3 = new System.Windows.Forms.Button();
            this.dtGridView3 = new System.Windows.Forms.DataGridView();
            this.msgid3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnInput3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.videoView3 = new LibVLCSharp.WinForms.VideoView();
            this.tableLayoutPanel1.Controls.Add(this.panel7, 2, 0);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Name = "panel7";
            this.panel7.Controls.Add(this.panel10);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Name = "panel10";
            this.panel10.Controls.Add(this.splitContainer4);
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer4.Size = new System.Drawing.Size(370, 750);
            this.splitContainer4.Panel1.Controls.AddRange(new System.Windows.Forms.Control[] { this.labeldeviceNo3, this.labelnetwork3, this.btnrtspOK3, this.btnrtspNo3, this.btnrefresh3, this.btnfullscren3 });
            this.splitContainer4.Panel2.Controls.Add(this.dtGridView3);
            this.splitContainer4.Panel2.Controls.Add(this.videoView3);
            this.labeldeviceNo3.AutoSize = true;
            this.labeldeviceNo3.Location = new System.Drawing.Point(4, 6);
            this.labeldeviceNo3.Name = "labeldeviceNo3";
            this.labelnetwork3.AutoSize = true;
            this.labelnetwork3.Location = new System.Drawing.Point(4, 30);
            this.labelnetwork3.Name = "labelnetwork3";
            this.btnrtspOK3.Location = new System.Drawing.Point(150, 4);
            this.btnrtspOK3.Name = "btnrtspOK3";
            this.btnrtspOK3.Size = new System.Drawing.Size(56, 25);
            this.btnrtspOK3.Text = "通过";
            this.btnrtspOK3.Click += new System.EventHandler(this.btnrtspOK3_Click);
            this.btnrtspNo3.Location = new System.Drawing.Point(208, 4);
            this.btnrtspNo3.Name = "btnrtspNo3";
            this.btnrtspNo3.Size = new System.Drawing.Size(56, 25);
            this.btnrtspNo3.Text = "不通过";
            this.btnrtspNo3.Click += new System.EventHandler(this.btnrtspNo3_Click);
            this.btnrefresh3.Location = new System.Drawing.Point(266, 4);
            this.btnrefresh3.Name = "btnrefresh3";
            this.btnrefresh3.Size = new System.Drawing.Size(56, 25);
            this.btnrefresh3.Text = "刷新";
            this.btnrefresh3.Click += new System.EventHandler(this.btnrefresh3_Click_1);
            this.btnfullscren3.Location = new System.Drawing.Point(324, 4);
            this.btnfullscren3.Name = "btnfullscren3";
            this.btnfullscren3.Size = new System.Drawing.Size(70, 25);
            this.btnfullscren3.Text = "全屏";
            this.btnfullscren3.Click += new System.EventHandler(this.btnfullscren3_Click);
            this.videoView3.BackColor = System.Drawing.Color.Black;
            this.videoView3.Dock = System.Windows.Forms.DockStyle.Top;
            this.videoView3.Name = "videoView3";
            this.videoView3.Size = new System.Drawing.Size(370, 220);
            this.msgid3.Name = "msgid3";
            this.msgid3.Visible = false;
            this.CmdName3.DataPropertyName = "CmdName";
            this.CmdName3.HeaderText = "测试项名称";
            this.CmdName3.Name = "CmdName3";
            this.CmdName3.Width = 180;
            this.testMethod3.DataPropertyName = "TestMethod";
            this.testMethod3.Name = "testMethod3";
            this.testMethod3.Visible = false;
            this.testvalue3.HeaderText = "测试值";
            this.testvalue3.Name = "testvalue3";
            this.testOK3.DataPropertyName = "SendCmd";
            this.testOK3.HeaderText = "测试结果";
            this.testOK3.Name = "testOK3";
            this.btnInput3.HeaderText = "点击";
            this.btnInput3.Name = "btnInput3";
            this.btnInput3.Text = "测试";
            this.btnInput3.UseColumnTextForButtonValue = true;
            this.btnInput3.Width = 50;
            this.dtGridView3.AllowUserToAddRows = false;
            this.dtGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.msgid3, this.CmdName3, this.testMethod3, this.testvalue3, this.testOK3, this.btnInput3, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "序号3", DataPropertyName = "OrderSort", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestMode3", DataPropertyName = "TestMode", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "TestCmdAttr3", DataPropertyName = "CmdAttr", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "SendCmd3", DataPropertyName = "SendCmd", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenKey3", DataPropertyName = "ListenKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnKey3", DataPropertyName = "ReturnKey", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ReturnValue3", DataPropertyName = "ReturnValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ListenValue3", DataPropertyName = "ListenValue", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "ImgSrc3", DataPropertyName = "ImgSrc", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param1_3", DataPropertyName = "Param1", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Param2_3", DataPropertyName = "Param2", Visible = false }, new System.Windows.Forms.DataGridViewTextBoxColumn { Name = "Id3", DataPropertyName = "Id", Visible = false } });
            this.dtGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView3.MultiSelect = false;
            this.dtGridView3.Name = "dtGridView3";
            this.dtGridView3.RowHeadersVisible = false;
            this.dtGridView3.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridView3.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView3_CellContentClick);
            this.dtGridView3.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView3_CellFormatting);
            this.dtGridView3.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ipGridView_DataError);
            this.WifiTimer.Interval = 3000;
            this.WifiTimer.Tick += new System.EventHandler(this.WifiTimer_Tick);
            this.wlanConnctWiftimer.Interval = 3000;
            this.wlanConnctWiftimer.Tick += new System.EventHandler(this.wlanConnctWiftimer_Tick);
            this.checktimer.Interval = 4000;
            this.checktimer.Tick += new System.EventHandler(this.checktimer_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1400, 760);
            this.Controls.Add(this.scMain);
            this.Name = "ProductThreeWifiAPTestForm";
            this.Text = "Wi-Fi模式";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductThreeWifiAPTestForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductThreeWifiAPTestForm_FormClosed);
            this.Load += new System.EventHandler(this.ProductThreeWifiAPTestForm_Load);
            this.Shown += new System.EventHandler(this.ProductThreeWifiAPTestForm_Shown);
        }

        #endregion
    }
}
