/*
 * Runs an automatic factory test on two units at once, each reached over HTTP at its own IP and
 * shown in its own grid. checkFHDevInfo sets the unit clock and reads msg_id=1 for the RTSP
 * address, a cipher check and the unit's test ids. initDataGrid then filters the shared Testlists
 * to those ids, binds the rows, opens a socket and runs StartAutoTest1 or StartAutoTest2. Those
 * send automatic items through AutoTestCMD and pass each reply to showautotestResult, which finds
 * the grid by the IP's last two octets, marks the row and forwards the reply to every open
 * IMessageReceiver form.
 */
using VELSANIA.DashCam.Comm;
using DirectShowLib;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.UsbTest;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Log = Serilog.Log;
using Tools = VELSANIA.DashCam.UsbTest.Tools;
using Timer = System.Windows.Forms.Timer;

namespace VELSANIA.DashCam.Production
{
	public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
	{
		#region 凤华自动
		/// <summary>
		/// Loads the stored results for DeviceID under the current ProcessId into listResultModel2
		/// and repaints dtGridView2. The work runs under lockerDB, so concurrent callers read the
		/// store one at a time.
		/// </summary>
		private async void SetTestResult2(TestMethod testMethod, string DeviceID)
		{
			lock (lockerDB)
			{
				// The query is only started here and its Result is read below, because await is
				// not allowed inside a lock body. Reading Result blocks the calling thread until
				// the query finishes.
				var trlist1 = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));

				// BeginInvoke needs a window handle, so before the form is shown or after it is
				// gone the results are not mapped and nothing is repainted.
				if (IsHandleCreated)
				{
					listResultModel2 = trlist1.Result.Select(t => new ResultModel
					{
						Cmd = t.SendCmd,
						OrderSort = t.OrderSort,
						Value = t.Value,
						Cmdvalue = t.CmdValue,
						Cmdname = t.CmdName
					}).ToList();

					// Refresh is posted to the UI thread and not waited for.
					BeginInvoke(new MethodInvoker(() =>
					{
						this.dtGridView2.Refresh();
					}));

				}
			}
		}

		string currentPath = System.IO.Directory.GetCurrentDirectory();
		struct allfiles
		{
			public string path1;
			public string path2;
		}

		bool ContinueTest = true;
		/// <summary>
		/// Shuts down what the test session holds. The two timers are stopped and set to null first
		/// so no tick runs during teardown, then both sockets are disposed.
		/// </summary>
		private void ProductTwoWifiAP_ByFHForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (wlanConnctWiftimer != null)
			{
				wlanConnctWiftimer.Stop();
				wlanConnctWiftimer = null;
			}
			if (WifiTimer != null)
			{
				WifiTimer.Stop();
				WifiTimer = null;
			}
			if (socket1 != null)
			{
				socket1.Dispose();
			}

			if (socket2 != null)
			{
				socket2.Dispose();
			}
			// The three players are stopped and disposed on a thread-pool thread, followed by the
			// LibVLC instance they were made from. The handler does not wait, so the form can
			// finish closing while that cleanup is still running.
			Task.Run(async () =>
			{
				if (mp != null)
				{
					if (mp.IsPlaying)
					{
						mp.Stop();
					}
					mp.Dispose();
					mp = null;
				}
				if (mp2 != null)
				{
					if (mp2.IsPlaying) mp2.Stop();
					mp2.Dispose();
					mp2 = null;
				}
				if (mp3 != null)
				{
					if (mp3.IsPlaying) mp3.Stop();
					mp3.Dispose();
					mp3 = null;
				}
				if (libVLC != null)
				{
					libVLC.Dispose();
					libVLC = null;
				}



			});

			// Set right away, before the background cleanup has finished.
			this.stopScam = true;
		}

		string userid = "";
		string checkSurface = "";
		private async void btnSubmit_Click(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Stops the first player on a thread-pool thread and returns at once. Unlike FormClosing
		/// it does not dispose the player, so mp stays non-null.
		/// </summary>
		private void stopRTSPVide1()
		{
			Task.Run(async () =>
			{
				if (mp != null)
				{
					if (mp.IsPlaying) mp.Stop();
				}
			});
		}
		/// <summary>
		/// Same as stopRTSPVide1, for mp2.
		/// </summary>
		private void stopRTSPVide2()
		{
			Task.Run(async () =>
			{
				if (mp2 != null)
				{
					if (mp2.IsPlaying) mp2.Stop();
				}
			});
		}
		/// <summary>
		/// Same as stopRTSPVide1, for mp3.
		/// </summary>
		private void stopRTSPVide3()
		{
			Task.Run(async () =>
			{
				if (mp3 != null)
				{
					if (mp3.IsPlaying) mp3.Stop();
				}
			});
		}
		Dictionary<string, string> httpresult = new Dictionary<string, string>();

		/// <summary>
		/// Sends the PC's local time to the unit as 14 digits, year first down to seconds, through
		/// /app/setsystime. Returns true only when the reply text contains "success". An empty or
		/// different reply gives false, and any exception is swallowed and also gives false.
		/// </summary>
		private bool setFHDevtime(string deviceIP)
		{
			string httpip = "http://" + deviceIP;
			string httpcmd = "/app/setsystime?date=" + DateTime.Now.ToString("yyyyMMddHHmmss");
			try
			{
				string resultStr = AutoTestCMD(httpip, httpcmd, "", "info", "set success");
				if (resultStr != null)
				{
					if (!string.IsNullOrEmpty(resultStr) && resultStr.Contains("success"))
					{
						return true;
					}
				}
			}
			catch
			{
				return false;
			}
			return false;
		}
		/// <summary>
		/// Prepares a unit for testing and returns whether its reply passes Tools.checkFHDevInfo.
		/// The clock is set with up to three tries, and a third failure is only logged without
		/// stopping the check. A missing key in the reply, a non-numeric cipherlen or key num, a
		/// body that is not JSON or a network error lands in the catch and gives false.
		/// </summary>
		private async Task<bool> checkFHDevInfo(string deviceIP, bool firstshowgrid = true)
		{
			bool timeSet = setFHDevtime(deviceIP);
			if (!timeSet)
			{
				timeSet = setFHDevtime(deviceIP);
				if (!timeSet)
				{
					timeSet = setFHDevtime(deviceIP);
				}
			}
			if (!timeSet)
			{
				Log.Error(deviceIP + " 设置时间出错");
			}
			// Short pause between the clock request and the msg_id=1 request.
			Thread.Sleep(250);
			string httpip = "http://" + deviceIP;
			string httpcmd = "/app/factorytest?msg_id=1";
			try
			{
				// Same request settings as AutoTestCMD: HTTP/1.0, no keep-alive and a 15-second
				// timeout. The whole info text is parsed here instead of just being returned.
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
				request.ProtocolVersion = HttpVersion.Version10;
				request.Timeout = 15000;
				request.KeepAlive = false;
				string result;
				using (var response = request.GetResponse()) result = new StreamReader(response.GetResponseStream())
					.ReadToEnd();
				if (result != null)
				{
					if (string.IsNullOrEmpty(result))
					{
						return false;
					}
					JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result);

					string info1 = jsonObj[("info")].ToString();
					// The info field is key/value text; the keys read below are "rtsp address",
					// "ciphertext", "cipherlen", "iv", "msgid" and "key num".
					Dictionary<string, string> dic = Tools.ParseKeyValueString(info1);
					Log.Error("fhDevInfo=" + info1);
					// Stored before the cipher check, so rtsp is updated even when the unit then
					// fails the check.
					rtsp = dic["rtsp address"];

					bool flag = VELSANIA.DashCam.UsbTest.Tools.checkFHDevInfo(dic["ciphertext"], int.Parse(dic["cipherlen"]), dic["iv"]);
					if (flag)
					{
						// With firstshowgrid false, the check runs without rebuilding a grid or
						// starting a test pass. If "msgid" is absent, no grid is built even when
						// the check passes.
						if (firstshowgrid)
						{
							if (dic.Keys.Contains("msgid"))
							{
								if (dic.Keys.Contains("key num"))
								{
									// initDataGrid awaits the whole automatic pass, so this method
									// returns only after it. A missing "key num" passes 0.
									await initDataGrid(deviceIP, dic["msgid"], int.Parse(dic["key num"]));
								}
								else
								{
									await initDataGrid(deviceIP, dic["msgid"], 0);
								}


							}
						}
					}
					return flag;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Log.Error("错误：" + e.Message.ToString());
				return false;
			}

		}

		/// <summary>
		/// Starts the next operator test in grid 1 by simulating a click on column 3 of one row,
		/// then stops. Only rows whose testMethod is "2" or "0" count. Among them, the first with
		/// an empty result is taken, or the first marked not started ("未开始") whose index is above
		/// CurrentTestOrderSort1. Rows showing any other result are passed over. Example: with
		/// CurrentTestOrderSort1 at 2, a not-started row at index 2 is skipped and one at index 3
		/// is taken.
		/// </summary>
		private void doManualtest1()
		{
			if (dtGridView1.Rows.Count == 0) { return; }
			foreach (DataGridViewRow row in dtGridView1.Rows)
			{
				if (row.Cells["testMethod"].Value.ToString() == "2" || row.Cells["testMethod"].Value.ToString() == "0")
				{
					if (row.Cells["testOK"].FormattedValue != null && !string.IsNullOrEmpty(row.Cells["testOK"].FormattedValue.ToString()))
					{
						if (row.Cells["testOK"].FormattedValue.ToString() == "未开始" && CurrentTestOrderSort1 < row.Index)
						{
							// The row is made current and selected first because the row index for
							// the click is read back from SelectedCells.
							dtGridView1.CurrentCell = row.Cells[1];
							row.Selected = true;
							dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
							break;
						}
					}
					else
					{
						dtGridView1.CurrentCell = row.Cells[1];
						row.Selected = true;
						dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
						break;
					}
				}
			}



		}
		/// <summary>
		/// Mirrors doManualtest1 for grid 2, using the testMethod2 and testOK2 columns and
		/// CurrentTestOrderSort2. Here the row is selected before it is made current.
		/// </summary>
		private void doManualtest2()
		{
			if (dtGridView2.Rows.Count == 0) { return; }
			foreach (DataGridViewRow row in dtGridView2.Rows)
			{
				if (row.Cells["testMethod2"].Value.ToString() == "2" || row.Cells["testMethod2"].Value.ToString() == "0")
				{
					if (row.Cells["testOK2"].FormattedValue != null && !string.IsNullOrEmpty(row.Cells["testOK2"].FormattedValue.ToString()))
					{
						if (row.Cells["testOK2"].FormattedValue.ToString() == "未开始" && CurrentTestOrderSort2 < row.Index)
						{
							row.Selected = true;
							dtGridView2.CurrentCell = row.Cells[1];
							dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));

							break;
						}
					}
					else
					{
						row.Selected = true;
						dtGridView2.CurrentCell = row.Cells[1];
						dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));

						break;
					}
				}

			}



		}
		/// <summary>
		/// Sends msg_id=34 to the unit and ignores the reply. The log line is written only when the
		/// request returns; any error is swallowed without a log.
		/// </summary>
		private void closelight(string ip)
		{
			string cmdKey = "msg_id=34";
			string httpip = "http://" + ip;
			string httpcmd = "/app/factorytest?" + cmdKey;
			try
			{
				string resultStr = AutoTestCMD(httpip, httpcmd, "info");
				Log.Error($"[{ip} 发送] {cmdKey}{Environment.NewLine}");
			}
			catch (Exception er)
			{
			}
		}
		/// <summary>
		/// Only a minimized window changes state; a normal or maximized one keeps its size and is
		/// just raised and focused.
		/// </summary>
		private void RestoreParentForm()
		{
			// 如果父窗体已最小化
			if (WindowState == FormWindowState.Minimized)
			{
				// 将父窗体最大化
				WindowState = FormWindowState.Maximized;
			}

			// 激活窗口并显示在其它窗口上方
			BringToFront();
			Activate();
		}

		/// <summary>
		/// Records one test reply in the grid of the unit it came from, then forwards it to every
		/// open IMessageReceiver form. Calls from other threads are re-sent to the UI thread with
		/// Invoke and wait for it, so a test pass moves on only after its row is updated.
		/// </summary>
		private void showautotestResult(string deviceIP, string msgid, string info)
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => showautotestResult(deviceIP, msgid, info)));
				return;
			}
			// The unit is named by its third and fourth octets: an IP whose last two parts are 169
			// and 101 gives "169_101". int.Parse drops leading zeros, so "07" becomes "7". A
			// non-numeric octet is logged and ends the call with nothing recorded or forwarded.
			string[] parts = deviceIP.Split(".");
			string Wifiname = "";
			if (parts.Count() == 4)
			{
				try
				{
					int x = int.Parse(parts[2]);
					int y = int.Parse(parts[3]);
					Wifiname = x.ToString() + "_" + y.ToString();
				}
				catch (Exception er)
				{
					Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
					return;
				}
			}
			// Matching is by substring of the device label, and label 1 is tried first. If the IP
			// does not have four parts, Wifiname stays empty; since every text contains the empty
			// string, the reply goes to grid 1.
			if (labeldeviceNo1.Text.Contains(Wifiname))
			{
				foreach (DataGridViewRow row in dtGridView1.Rows)
				{
					// Only the first row with this msgid is updated; the loop breaks after it.
					if (row.Cells["msgid"].Value?.ToString() == msgid)
					{
						// Known label prefixes are stripped so only the reading remains, e.g.
						// "IMEI: 123" is shown as "123".
						string value = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "").Replace("sigLevel: ", "").Replace("IMEI: ", "")
							.Replace("ICCID: ", "").Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
						row.Cells["testvalue"].Value = value;
						row.Selected = true;
						DataGridViewCellStyle style = new DataGridViewCellStyle { ForeColor = Color.Green, Font = new Font(dtGridView1.Font, FontStyle.Bold) };
						DataGridViewCellStyle stylerror = new DataGridViewCellStyle { ForeColor = Color.Red, Font = new Font(dtGridView1.Font, FontStyle.Bold) };
						// An empty reading fails whatever the test id. StartAutoTest1 and
						// StartAutoTest2 turn the reply for id 32 into a single space so it gets
						// past this check.
						if (value == "")
						{
							row.Cells["testOK"].Value = "失败";
							row.Cells["testOK"].Style = stylerror;

						}
						else
						{
							// Each id has its own pass rule. Id 8 is judged by
							// Tools.FHCheckGPSisOK, most ids below fail when the reading contains
							// a given phrase, and any id not listed passes on any non-empty
							// reading.
							if (msgid == "8")
							{
								if (Tools.FHCheckGPSisOK(value))
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;

								}
								else
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;

								}
							}
							else if (msgid == "7")
							{
								if (value.Contains("not found"))
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;
								}
							}
							else if (msgid == "10")
							{
								if (value.Contains("SD card is abnormal"))
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;

								}
								else
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;

								}
							}

							else if (msgid == "13" || msgid == "14" || msgid == "15" || msgid == "16" || msgid == "17")
							{
								if (value.Contains("not connect"))
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;
								}
							}
							else if (msgid == "18")
							{
								// For id 18 only the exact reading "0" fails; "00" or "0 " passes.
								if (value == "0")
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;
								}
							}
							else if (msgid == "31")
							{
								// Ids 31 to 35 call playvideo or ShowPlay2 to ShowPlay5 for the
								// unit and leave the result cell as it was. Invoke on the UI
								// thread runs the delegate straight away.
								Invoke(new Action(() => { playvideo(deviceIP); }));
							}
							else if (msgid == "32")
							{
								Invoke(new Action(() => { ShowPlay2(deviceIP); }));
							}
							else if (msgid == "33")
							{
								Invoke(new Action(() => { ShowPlay3(deviceIP); }));
							}
							else if (msgid == "34")
							{
								Invoke(new Action(() => { ShowPlay4(deviceIP); }));
							}
							else if (msgid == "35")
							{
								Invoke(new Action(() => { ShowPlay5(deviceIP); }));
							}
							else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57"
							|| msgid == "58")
							{
								// For ids 51 to 58, "Camera Switch" and "Same Camera" only show a
								// message and leave the result unchanged. "Not support" or "Not
								// online" fails, and any other reading passes.
								if (value.Contains("Camera Switch"))
								{
									Invoke(new Action(() => { ShowSwitchText(deviceIP); }));
								}
								else if (value.Contains("Same Camera"))
								{
									Invoke(new Action(() => { ShowSwitchText2(deviceIP); }));
								}
								else if (value.Contains("Not support") || value.Contains("Not online"))
								{
									if (IsHandleCreated)
									{
										// These two outcomes are posted with BeginInvoke, so the
										// cells change after this method returns, later than the
										// Refresh below.
										BeginInvoke(new MethodInvoker(() =>
										{
											row.Cells["testOK"].Value = "失败";
											row.Cells["testOK"].Style = stylerror;
										}));
									}
								}
								else
								{
									if (IsHandleCreated)
									{
										BeginInvoke(new MethodInvoker(() =>
										{
											row.Cells["testOK"].Value = "通过";
											row.Cells["testOK"].Style = style;
										}));
									}
								}
							}
							else if (msgid == "99")
							{

								// Id 99 fails when the reading contains the not-passed marker
								// "不通过".
								if (value.Contains("不通过"))
								{
									row.Cells["testOK"].Value = "失败";
									row.Cells["testOK"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK"].Value = "通过";
									row.Cells["testOK"].Style = style;
								}
							}
							else
							{
								row.Cells["testOK"].Value = "通过";
								row.Cells["testOK"].Style = style;

							}

						}
						// This already runs on the UI thread, so this Invoke repaints at once.
						Invoke(new Action(() => { dtGridView1.Refresh(); }));

						break;
					}

				}
			}

			else if (labeldeviceNo2.Text.Contains(Wifiname))
			{
				// Mirrors the grid 1 branch with the msgid2, testvalue2 and testOK2 columns,
				// except that the matched row is not selected.
				foreach (DataGridViewRow row in dtGridView2.Rows)
				{
					if (row.Cells["msgid2"].Value?.ToString() == msgid)
					{
						string value = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "").Replace("sigLevel: ", "").Replace("IMEI: ", "")
							.Replace("ICCID: ", "").Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
						row.Cells["testvalue2"].Value = value;
						DataGridViewCellStyle style = new DataGridViewCellStyle { ForeColor = Color.Green, Font = new Font(dtGridView2.Font, FontStyle.Bold) };
						DataGridViewCellStyle stylerror = new DataGridViewCellStyle { ForeColor = Color.Red, Font = new Font(dtGridView2.Font, FontStyle.Bold) };
						if (value == "")
						{
							row.Cells["testOK2"].Value = "失败";
							row.Cells["testOK2"].Style = stylerror;
						}
						else
						{
							if (msgid == "8")
							{
								if (Tools.FHCheckGPSisOK(value))
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
								else
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
							}
							else if (msgid == "7")
							{
								if (value.Contains("not found"))
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
							}
							else if (msgid == "10")
							{
								if (value.Contains("SD card is abnormal"))
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
							}
							else if (msgid == "13" || msgid == "14" || msgid == "15" || msgid == "16" || msgid == "17")
							{
								if (value.Contains("not connect"))
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
							}
							else if (msgid == "18")
							{
								if (value == "0")
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
							}
							else if (msgid == "31")
							{
								Invoke(new Action(() => { playvideo(deviceIP); }));
							}
							else if (msgid == "32")
							{
								Invoke(new Action(() => { ShowPlay2(deviceIP); }));
							}
							else if (msgid == "33")
							{
								Invoke(new Action(() => { ShowPlay3(deviceIP); }));
							}
							else if (msgid == "34")
							{
								Invoke(new Action(() => { ShowPlay4(deviceIP); }));
							}
							else if (msgid == "35")
							{
								Invoke(new Action(() => { ShowPlay5(deviceIP); }));
							}
							else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57"
							|| msgid == "58")
							{
								if (value.Contains("Camera Switch"))
								{
									Invoke(new Action(() => { ShowSwitchText(deviceIP); }));

								}
								else if (value.Contains("Same Camera"))
								{
									Invoke(new Action(() => { ShowSwitchText2(deviceIP); }));
								}
								else if (value.Contains("Not support") || value.Contains("Not online"))
								{
									if (IsHandleCreated)
									{
										BeginInvoke(new MethodInvoker(() =>
										{
											row.Cells["testOK2"].Value = "失败";
											row.Cells["testOK2"].Style = stylerror;
										}));
									}
								}
								else
								{
									if (IsHandleCreated)
									{
										BeginInvoke(new MethodInvoker(() =>
										{
											row.Cells["testOK2"].Value = "通过";
											row.Cells["testOK2"].Style = style;
										}));
									}
								}
							}
							else if (msgid == "99")
							{
								if (value.Contains("不通过"))
								{
									row.Cells["testOK2"].Value = "失败";
									row.Cells["testOK2"].Style = stylerror;
								}
								else
								{
									row.Cells["testOK2"].Value = "通过";
									row.Cells["testOK2"].Style = style;
								}
							}
							else
							{
								row.Cells["testOK2"].Value = "通过";
								row.Cells["testOK2"].Style = style;
							}
						}
						Invoke(new Action(() => { dtGridView2.Refresh(); }));
						break;
					}
				}
			}

			//其他窗口显示
			foreach (var form in Application.OpenForms)
			{
				// Reached even when neither grid matched. This form implements IMessageReceiver,
				// so it receives the reply too; its ReceiveMessage ignores anything but
				// "WifiDisconnecting".
				if (form is IMessageReceiver receiver)
				{
					receiver.ReceiveMessage(info, Wifiname);
				}
			}
		}
 
		/// <summary>
		/// Reacts only to "WifiDisconnecting". The unit whose testip1 or testip2 equals fromip is
		/// marked as errored through UpdateTestStatus with its device label; a fromip matching
		/// neither is only logged.
		/// </summary>
		public async void ReceiveMessage(string message, string fromip)
		{
			if (message == "WifiDisconnecting" )
			{
				Log.Error("socket 消息：" + message + " from ip=" + fromip);
				if (fromip == testip1)
				{
					UpdateTestStatus(labeldeviceNo1.Text, (int)TestState.Error, false);
				}
				else if (fromip == testip2)
				{
					UpdateTestStatus(labeldeviceNo2.Text, (int)TestState.Error, false);
				}
			}
		}
		/// <summary>
		/// Takes IP notices and does nothing with them.
		/// </summary>
		public async void ReceiveIPMessage(string ip)
		{

		}
		/// <summary>
		/// Bundles the three inputs of initDataGrid.
		/// </summary>
		struct initgrid
		{
			public string deviceIP;
			public string idlist;
			public int keycount;
		}
		/// <summary>
		/// 1号表格的一行测试项
		/// </summary>
		class TestItemModel
		{
			/// <summary>
			/// Bound to dtGridView1, which names its columns after these properties; that is why
			/// cells are looked up as "msgid", "testOK" and so on.
			/// </summary>
			public string msgid { get; set; }
			public string OrderSort { get; set; }
			public string TestItemName { get; set; }
			public string testvalue { get; set; }
			public string testOK { get; set; }
			public string testMethod { get; set; }
		}
		/// <summary>
		/// 2号表格的一行测试项
		/// </summary>
		class TestItemModel2
		{
			/// <summary>
			/// The 2 suffix gives grid 2 its own column names, such as "testOK2", distinct from
			/// grid 1's.
			/// </summary>
			public string msgid2 { get; set; }
			public string OrderSort2 { get; set; }
			public string TestItemName2 { get; set; }
			public string testvalue2 { get; set; }
			public string testOK2 { get; set; }
			public string testMethod2 { get; set; }
		}
		/// <summary>
		/// Data source of dtGridView1; initDataGrid replaces it with a new list on each run.
		/// </summary>
		List<TestItemModel> listResultModel1 = new List<TestItemModel>();
		List<TestItemModel2> listTestItem2 = new List<TestItemModel2>();
		/// <summary>
		/// 绑定后按行号填写步骤序号
		/// </summary>
		private void initbindingdata_zifu1()
		{
			// Must run after binding, since rows are created with an empty OrderSort. Row index 0
			// gets "1" and index 4 gets "5".
			foreach (DataGridViewRow row in dtGridView1.Rows)
			{
				row.Cells["OrderSort"].Value = (row.Index + 1).ToString();
			}
		}
		private void initbindingdata_zifu2()
		{
			foreach (DataGridViewRow row in dtGridView2.Rows)
			{
				row.Cells["OrderSort2"].Value = (row.Index + 1).ToString();
			}
		}
		/// <summary>
		/// Builds a unit's grid from the ids it reports and starts its automatic pass. idlist is
		/// space-separated, and keycount is stored as the unit's press count. The unit is matched
		/// to a grid by the same octet naming as showautotestResult; if neither label matches,
		/// nothing happens.
		/// </summary>
		private async Task initDataGrid(string deviceIP, string idlist, int keycount = 0)
		{
			initgrid igk = new initgrid();
			igk.idlist = idlist;
			igk.deviceIP = deviceIP;
			igk.keycount = keycount;
			// 本窗口没有测试项选择框：设备上报的测试项就是要测的项
			msgidlist = idlist;
			// An empty list shows a tip and stops the three players once; showtestlisting keeps
			// later empty lists from repeating it. In both cases no grid is built.
			if (msgidlist == "")
			{
				//没有收到设备列表
				if (!showtestlisting)
				{
					showtestlisting = true;
					Invoke(new Action(() =>
					{
						tbTip1.Text = "没有需要显示的测试信息.关闭www.tool-vendor.example测试软件窗口后尝试重新打开..";
						// A player that is still null throws here, and the catch skips the
						// remaining stops.
						try
						{
							mp.Stop();
							((Form)this).Activate();
							mp2.Stop();
							((Form)this).Activate();
							mp3.Stop();
							((Form)this).Activate();

						}
						catch (Exception er)
						{ }
					}));
					return;
				}

			}
			else
			{
				string[] parts = igk.deviceIP.Split(".");
				string Wifiname = "";
				if (parts.Count() == 4)
				{
					try
					{
						int x = int.Parse(parts[2]);
						int y = int.Parse(parts[3]);
						Wifiname = x.ToString() + "_" + y.ToString();
					}
					catch (Exception er)
					{
						Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
						return;
					}
				}
				if (labeldeviceNo1.Text.Contains(Wifiname))
				{
					// A copy is made so that removing ids below leaves the shared Testlists whole
					// for the other unit and later runs.
					Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
					presskeycount1 = igk.keycount;
					// With 0, doManualtest1 can only take a not-started row at index 1 or later.
					CurrentTestOrderSort1 = 0;
					// Keys not listed in the unit's space-separated idlist are removed from the list,
					// except 2 and 99, which are kept.
					HashSet<string> allowedKeys = new HashSet<string>(igk.idlist.Split(' '));
					// 检查并删除字典中包含的键
					foreach (var key in Testlists1.Keys.Where(t => !allowedKeys.Contains(t)).ToList())
					{
						// Example: idlist "3 8 10" keeps 3, 8 and 10 plus 2 and 99, and drops any
						// other key such as 5. Ids 2 and 99 stay even when the unit does not
						// report them.
						if (key != "2" && key != "99")
						{
							Testlists1.Remove(key);
						}
					}
					// Without a window handle the grid is left as it was, but the socket and test
					// pass below still start.
					if (IsHandleCreated)
					{
						BeginInvoke(new MethodInvoker(() =>
						{
							dtGridView1.DataSource = null;
							DataGridViewColumn columnbt1 = new DataGridViewButtonColumn()
							{
								HeaderText = "点击",
								Width = 50,
								Name = "btn1"
							};
							columnbt1.Visible = false;
							dtGridView1.Columns[1].Width = 60;
							dtGridView1.Columns[2].Width = 300;

							int xdd = 0;
							// Values and Keys of one dictionary enumerate in matching order, so
							// xdd pairs each key with its own value.
							List<string> list = Testlists1.Values.ToList(); // 获取所有值
							List<TestItemModel> li = new List<TestItemModel>();
							foreach (var t in Testlists1.Keys.ToList())
							{
								TestItemModel resultModel = new TestItemModel();
								resultModel.msgid = t;
								// Each value is "name;method", and a value with no ';' throws
								// inside this UI callback. Method "1" items run automatically in
								// StartAutoTest1; "2" and "0" are the ones doManualtest1 picks.
								resultModel.TestItemName = list[xdd].Split(";")[0];
								resultModel.testMethod = list[xdd].Split(";")[1];
								resultModel.OrderSort = "";
								resultModel.testOK = "未开始";
								li.Add(resultModel);
								xdd += 1;
							}
							// Rows follow the same order in which StartAutoTest1 walks Testlists1,
							// so automatic results fill in top to bottom.
							listResultModel1 = li;
							dtGridView1.DataSource = listResultModel1;
							dtGridView1.Columns["OrderSort"].HeaderText = "步骤序号";
							dtGridView1.Columns["TestItemName"].HeaderText = "测试项名称";
							dtGridView1.Columns["testvalue"].HeaderText = "测试值";
							dtGridView1.Columns["testOK"].HeaderText = "测试结果";
							dtGridView1.Columns["msgid"].Visible = false;
							dtGridView1.Columns["OrderSort"].ReadOnly = true;
							dtGridView1.Columns["TestItemName"].ReadOnly = true;
							dtGridView1.Columns["testvalue"].ReadOnly = true;
							dtGridView1.Columns["testOK"].ReadOnly = true;
							dtGridView1.ColumnHeadersDefaultCellStyle.Font = new Font(dtGridView1.Font.FontFamily, 11, FontStyle.Bold);
							// Step numbers are written only after DataSource has created the rows.
							initbindingdata_zifu1();
						}));
					}
					// The grid build is queued, not awaited. The test pass begins after the socket
					// starts and one second passes.
					startsocket1(igk.deviceIP);
					await Task.Delay(1000);
					// The pass blocks on HTTP calls and sleeps, so it runs on a pool thread.
					// Because it is awaited, initDataGrid, and so checkFHDevInfo, finish only
					// after it.
					await Task.Run(async () => { await StartAutoTest1(igk.deviceIP); });

				}
				else if (labeldeviceNo2.Text.Contains(Wifiname))
				{
					// Same steps as for grid 1, using Testlists2, presskeycount2 and
					// CurrentTestOrderSort2.
					Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
					presskeycount2 = igk.keycount;
					CurrentTestOrderSort2 = 0;
					HashSet<string> allowedKeys = new HashSet<string>(igk.idlist.Split(' '));
					// 检查并删除字典中包含的键
					foreach (var key in Testlists2.Keys.Where(t => !allowedKeys.Contains(t)).ToList())
					{
						if (key != "2" && key != "99")
						{
							Testlists2.Remove(key);
						}

					}
					if (IsHandleCreated)
					{
						BeginInvoke(new MethodInvoker(() =>
						{
							dtGridView2.DataSource = null;
							DataGridViewColumn columnbt2 = new DataGridViewButtonColumn()
							{
								HeaderText = "点击",
								Width = 50,
								Name = "btn2"
							};
							columnbt2.Visible = false;
							int xdd = 0;

							List<string> list = Testlists2.Values.ToList(); // 获取所有值
							List<TestItemModel2> li = new List<TestItemModel2>();
							foreach (var t in Testlists2.Keys.ToList())
							{
								TestItemModel2 resultModel = new TestItemModel2();
								resultModel.msgid2 = t;
								resultModel.TestItemName2 = list[xdd].Split(";")[0];
								resultModel.testMethod2 = list[xdd].Split(";")[1];
								resultModel.OrderSort2 = "";
								resultModel.testOK2 = "未开始";
								li.Add(resultModel);
								xdd += 1;
							}
							listTestItem2 = li;
							dtGridView2.DataSource = listTestItem2;
							dtGridView2.Columns[1].Width = 60;

							// Grid 2's name column takes the width set on grid 1.
							dtGridView2.Columns[2].Width = dtGridView1.Columns[2].Width;
							dtGridView2.Columns["OrderSort2"].HeaderText = "步骤序号";
							dtGridView2.Columns["TestItemName2"].HeaderText = "测试项名称";
							dtGridView2.Columns["testvalue2"].HeaderText = "测试值";
							dtGridView2.Columns["testOK2"].HeaderText = "测试结果";
							dtGridView2.Columns["msgid2"].Visible = false;

							dtGridView2.Columns["OrderSort2"].ReadOnly = true;
							dtGridView2.Columns["TestItemName2"].ReadOnly = true;
							dtGridView2.Columns["testvalue2"].ReadOnly = true;
							dtGridView2.Columns["testOK2"].ReadOnly = true;
							dtGridView2.ColumnHeadersDefaultCellStyle.Font = new Font(dtGridView2.Font.FontFamily, 11, FontStyle.Bold);
							initbindingdata_zifu2();


						}

						));
					}
					startsocket2(igk.deviceIP);
					await Task.Delay(1000);
					await Task.Run(async () => { await StartAutoTest2(igk.deviceIP); });
				}
			}

		}
		/// <summary>
		/// Sends one blocking GET and returns the "info" field of the JSON reply as text, or ""
		/// when the body is empty. It throws on a network error, a non-success status, a body that
		/// is not a JSON object, or a reply with no "info" field; each caller here catches that.
		/// </summary>
		private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
			request.ProtocolVersion = HttpVersion.Version10;
			request.Timeout = 15000;
			request.KeepAlive = false;
			string result;
			using (var response = request.GetResponse()) result = new StreamReader(response.GetResponseStream())
				.ReadToEnd();
			if (result != null)
			{
				if (string.IsNullOrEmpty(result))
				{
					return "";
				}
				else
				{
					JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result);
					return jsonObj[("info")].ToString();
				}
			}
			else
			{
				return "";
			}
		}
		/// <summary>
		/// Same as AutoTestCMD, with a 5-second timeout instead of 15.
		/// </summary>
		private string HeartHttpCMD(string httpip, string httpcmd, string cmdKey)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
			request.ProtocolVersion = HttpVersion.Version10;
			request.Timeout = 5000;
			request.KeepAlive = false;
			string result;
			using (var response = request.GetResponse()) result = new StreamReader(response.GetResponseStream())
				.ReadToEnd();
			if (result != null)
			{
				if (string.IsNullOrEmpty(result))
				{
					return "";
				}
				else
				{
					JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result);
					return jsonObj[("info")].ToString();
				}
			}
			else
			{
				return "";
			}
		}
		/// <summary>
		/// Runs grid 1's tests in two passes over Testlists1. The first sends every method "1" item
		/// except id 5 and records each reply; id 5 is not sent but is still logged. The second
		/// sends only the first method "2" item and stops, leaving later manual items to
		/// doManualtest1.
		/// </summary>
		private async Task StartAutoTest1(string deviceIP)
		{
			foreach (var l in Testlists1)
			{

				if (l.Value.Split(";")[1] == "1")
				{
					string cmdKey = "msg_id=" + l.Key;
					string httpip = "http://" + deviceIP;
					string httpcmd = "/app/factorytest?" + cmdKey;
					// A failed request is swallowed, so its row keeps its not-started mark and the
					// pass goes on.
					try
					{
						if (l.Key != "5")
						{
							string resultStr = AutoTestCMD(httpip, httpcmd, "info");
							showautotestResult(deviceIP, l.Key, resultStr);
						}

					}
					catch (Exception er)
					{
					}
					Log.Error($"[{deviceIP} 发送] {cmdKey}{Environment.NewLine}");

				}

				// The pause follows every entry, not only those sent, so ten entries add at least
				// 3.5 seconds.
				Thread.Sleep(350);
			}
			foreach (var l in Testlists1)
			{
				if (l.Value.Split(";")[1] == "2")
				{
					string cmdKey = "msg_id=" + l.Key;
					string httpip = "http://" + deviceIP;
					string httpcmd = "/app/factorytest?" + cmdKey;
					try
					{
						string resultStr = AutoTestCMD(httpip, httpcmd, "info");
						// The reply for id 32 is replaced by one space so it passes the empty
						// check in showautotestResult and reaches ShowPlay2.
						if (l.Key == "32")
						{
							resultStr = " ";
						}
						showautotestResult(deviceIP, l.Key, resultStr);
					}
					catch (Exception er)
					{
					}
					Log.Error($"[{deviceIP} 发送] {cmdKey}{Environment.NewLine}");
					// Breaks after the first method "2" item, even if its request failed.
					break;
				}
			}


		}
		/// <summary>
		/// Same two passes as StartAutoTest1, over Testlists2 for grid 2.
		/// </summary>
		private async Task StartAutoTest2(string deviceIP)
		{
			foreach (var l in Testlists2)
			{

				if (l.Value.Split(";")[1] == "1")
				{
					string cmdKey = "msg_id=" + l.Key;
					string httpip = "http://" + deviceIP;
					string httpcmd = "/app/factorytest?" + cmdKey;
					try
					{
						if (l.Key != "5")
						{
							string resultStr = AutoTestCMD(httpip, httpcmd, "info");
							showautotestResult(deviceIP, l.Key, resultStr);
						}

					}
					catch (Exception er)
					{
					}
					Log.Error($"[{deviceIP} 发送] {cmdKey}{Environment.NewLine}");
				}

				Thread.Sleep(350);
			}
			foreach (var l in Testlists2)
			{
				if (l.Value.Split(";")[1] == "2")
				{
					string cmdKey = "msg_id=" + l.Key;
					string httpip = "http://" + deviceIP;
					string httpcmd = "/app/factorytest?" + cmdKey;
					try
					{
						string resultStr = AutoTestCMD(httpip, httpcmd, "info");
						if (l.Key == "32")
						{
							resultStr = " ";
						}
						showautotestResult(deviceIP, l.Key, resultStr);
					}
					catch (Exception er)
					{
					}
					Log.Error($"[{deviceIP} 发送] {cmdKey}{Environment.NewLine}");
					break;
				}
			}


		}

		#endregion

	}
}
