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
                    string retsult = AutoTestCMD(getUrl1, getrecduration);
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
                    string retsult = AutoTestCMD(getUrl1, getrecduration);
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
                    string retsult = AutoTestCMD(getUrl1, getrecduration);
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
                            AutoTestCMD(url, weburl);

                            Serilog.Log.Error($"[{testip1} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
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


                            string retsults = AutoTestCMD(url, weburl);
                            showautotestResult(testip2, "99", retsults);
                            Serilog.Log.Error($"[{testip2} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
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
                            
                            string retsults = AutoTestCMD(url, weburl);
                            showautotestResult(testip3, "99", retsults);
                            Serilog.Log.Error($"[{testip3} 发送] {postdata}{Environment.NewLine}");
                        }
                        catch (Exception ex)
                        {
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
                ProducAccTestform1.SetCallback((result) =>
                {
                    if (ProducAccTestform1.FormResult == DialogResult.OK)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "通过";//设置测试结果
                        dtGridView1.CurrentRow.Cells["testOK"].Style = style;
                        doManualtest1();

                    }
                    else if (ProducAccTestform1.FormResult == DialogResult.No)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "失败";//设置测试结果
                        dtGridView1.CurrentRow.Cells["testOK"].Style = stylerror;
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
                ProducKeyform1.SetCallback((result) =>
                {
                    if (ProducKeyform1.FormResult == DialogResult.OK)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "通过";//设置测试结果
                        dtGridView1.CurrentRow.Cells["testOK"].Style = style;
                        doManualtest1();
                    }
                    else if (ProducKeyform1.FormResult == DialogResult.No)
                    {
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "失败";//设置测试结果
                        dtGridView1.CurrentRow.Cells["testOK"].Style = stylerror;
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
                    string retsults = AutoTestCMD(url, weburl);
                    showautotestResult(testip1, msgid, retsults);
                    Serilog.Log.Error($"[{testip1} 发送] {postdata}{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion
    }
}
