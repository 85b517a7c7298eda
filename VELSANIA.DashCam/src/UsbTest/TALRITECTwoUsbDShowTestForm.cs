/*
 * Tests two devices over USB serial ports, with a camera preview for each. Start builds the port
 * manager, then the camera manager; each connecting port gets a time sync and a handshake, and a
 * reply equal to SimpleEncrypt of the sent timestamp claims slot 1 or 2 by writing the port name
 * into labelusb1 or labelusb2. The slot then requests its item list, StartAutoTest queries the
 * automatic items, and ParsingData hands replies to showautotestResult to mark grid rows. Manual
 * items open embedded answer panels whose callbacks start the next one via doManualtest1 or
 * doManualtest2, and two timers retry handshakes and poll Wi-Fi signal.
 */
using Microsoft.Extensions.Configuration;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Production;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.UsbTest
{
	public partial class TALRITECTwoUsbDShowTestForm : Form
	{
		private readonly List<OpenCvSharp.VideoCapture> _captures = new List<OpenCvSharp.VideoCapture>();
		private readonly List<PictureBox> _pictureBoxes = new List<PictureBox>();

		/// <summary>
		/// Bounded to 1000 entries. Closing the form calls CompleteAdding on it, after which any
		/// further add throws.
		/// </summary>
		private BlockingCollection<(string PortName, string Data)> _dataQueue = new BlockingCollection<(string PortName, string Data)>(1000);
		/// <summary>
		/// Its token goes to every UsbSerialPortManager built by initusbport. FormClosing cancels
		/// it before anything is disposed.
		/// </summary>
		private readonly CancellationTokenSource _cts = new CancellationTokenSource();

		private List<(string DevicePath, int Index)> AvailablePorts = new List<(string DevicePath, int Index)>(3);
		/// <summary>
		/// Space-separated keys of the items the operator chose, shared by both slots. While it is
		/// empty, the first HX-ftnum reply opens the picker in initDataGrid instead of building a
		/// grid. button1_Click can change it later, which affects only grids built after that.
		/// </summary>
		private string msgidlist = "";

		/// <summary>
		/// Each value is "name;method". Method "1" items are queried together by StartAutoTest, and
		/// method "2" items run one at a time through doManualtest1/doManualtest2. Row "5" is
		/// marked in progress by the HX-wifiinfo reply, and the Wi-Fi scan later writes its signal
		/// and verdict. Grids are filled in this table's order, so HX-led is the first manual item
		/// whenever it is chosen.
		/// </summary>
		Dictionary<string, string> Testlists = new Dictionary<string, string>()
		  {
			   {"HX-version","获取固件版本号;1" },
				{"HX-cpuid","获取机器ID;1" },
				{"HX-wifiinfo","机器wifi名和wifi密码;1" },
				{"5","机器wifi信号值;1" },
				{"HX-systemtime","获取机器时间;1" },
				{"HX-gsensor","获取重力感应;1" },
				{"HX-gps","GPS测试;1" },
				{"HX-sdcardstatus","SD卡的读写速度;1" },
				{"HX-soundcontrol","语音是否激活;1" },
				{"HX-photo","拍照测试;1" },
				{"HX-led","Led灯测试;2" },
				{"HX-key","按键检测;2" },
				{"HX-mic","麦克风和喇叭检测;2" },
				{"HX-sensor","0号摄像头视频预览;2" },
				{"HX-rearcam","1号摄像头视频预览;2" },
				{"HX-irled","开启红外效果测试;2" },
				{"HX-acc","ACC测试;2" },
				{"HX-reset","恢复默认设置;2" },
		  };
		/// <summary>
		/// Filled once in the Shown handler. WifiTimer_Tick scans only when it holds at least one
		/// interface.
		/// </summary>
		private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        /// <summary>
        /// First word of the latest HX-wifiinfo reply from either slot. It filters both the Wi-Fi
        /// snapshot and the scanned SSIDs.
        /// </summary>
        private string wifipre = "";
        /// <summary>
        /// SSID reported by slot 1, as the first word of its HX-wifiinfo reply. ScanWifiList writes
        /// a network's signal to the slot whose stored name equals that network's SSID.
        /// </summary>
        private string wifiname1 = "";
		/// <summary>
		/// SSID reported by slot 2, used the same way as wifiname1.
		/// </summary>
		private string wifiname2 = "";
		/// <summary>
		/// Timestamp sent with the most recent "$HX-hxtcp:" command. One field serves every port,
		/// so a handshake reply is checked against whatever SendCheckCMD stored last, whichever
		/// port that was for.
		/// </summary>
		private string checkrandomstr = "";
        /// <summary>
        /// Per-slot copies of Testlists, cut down to msgidlist by initDataGrid. StartAutoTest walks
        /// them in order.
        /// </summary>
        Dictionary<string, string> Testlists1;
		Dictionary<string, string> Testlists2;
		Dictionary<string, string> Testlists3;
		/// <summary>
		/// Key count given to the key panel as its SendCmd text. initDataGrid sets it from its
		/// keycount argument.
		/// </summary>
		private int presskeycount1 = 0;
		private int presskeycount2 = 0;
		private int presskeycount3 = 0;
		/// <summary>
		/// Set from HX-key_num replies and shown on the key panel. Like keynum, one field serves
		/// both slots, so the latest reply from either device wins.
		/// </summary>
		string keyname = "";
		/// <summary>
		/// Held by UpdatePortStatus, so only one port at a time can test and set the dotest flags.
		/// </summary>
		private readonly object _testLock = new();
        private UsbSerialPortManager _portManager;
        private OptimizedMultiCameraCapture _cameraManager;
        /// <summary>
        /// True once a slot holds a handshaken device. UpdatePortStatus sets and clears them, and
        /// timer1_Tick re-sends handshakes while a slot's flag is false.
        /// </summary>
        private bool dotest1 = false;
		private bool dotest2 = false;
		/// <summary>
		/// Answer panels embedded in each slot's upper split pane. Before most new panels open, any
		/// visible panel of the same slot is closed.
		/// </summary>
		ProductFrmManualTest productFrmManualTest1 = null;
		ProductFrmManualTest productFrmManualTest2 = null;
		ProducKeyON ProducKeyform1 = null;
		ProducKeyON ProducKeyform2 = null;
		ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1 = null;
		ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2 = null;
		/// <summary>
		/// Index of the row last started through the slot's click handler. doManualtest only
		/// auto-starts a not-started row whose index is greater than this.
		/// </summary>
		int CurrentTestOrderSort1 = 0;
        int CurrentTestOrderSort2 = 0;
        private readonly IConfiguration _configuration;
		/// <summary>
		/// Expected key number from the last HX-key_num reply. An HX-key reply passes only when its
		/// number after "key=" matches it.
		/// </summary>
		int keynum;
		TestItemListForm testItemListform = null;
		/// <summary>
		/// Stays true while the item picker is open. A second HX-ftnum reply arriving then does not
		/// open another picker, and its list is not used.
		/// </summary>
		bool showtestlisting = false;
		/// <summary>
		/// Count timer1 ticks spent waiting on a free slot with an empty grid. At 5 ticks, which is
		/// 15 s at the 3000 ms interval, a handshake is re-sent.
		/// </summary>
		int waittimes1 = 0;
		int waittimes2 = 0;

        public TALRITECTwoUsbDShowTestForm()
        {
            InitializeComponent();
            // Sets the title and maximises the window. RestoreParentForm later returns to this
            // maximised state.
            this.Text = "串口测试模式";
            this.WindowState = FormWindowState.Maximized;
			// Item 2 of the designer's list is "115200", so that baud rate is used unless the
			// operator picks another before Start.
			comboBoxBaudRate.SelectedIndex = 2;
		}

        /// <summary>
        /// Builds the camera manager over pictureBox1 and pictureBox2 in that order.
        /// UpdatePortStatus later starts slot 1's camera with index 0 and slot 2's with index 1.
        /// The manager receives _portManager, so initusbport must run first. The method is async
        /// void, so btnstart_Click does not wait for the cameras to start.
        /// </summary>
        private async void initusbCamera()
        {
            // 实例化摄像头管理器
            var pictureBoxes = new[] { pictureBox1, pictureBox2 };
            _cameraManager = new OptimizedMultiCameraCapture(pictureBoxes, _portManager);

            // 订阅状态变化事件（实时更新摄像头状态）
            _cameraManager.CameraStatusChanged += msg =>
            {
                // Status messages go to the console only. Nothing on the form shows them.
                Console.WriteLine(msg);
            };

            // 启动所有摄像头
            await _cameraManager.StartAllCamerasAsync();
        }
		
		/// <summary>
		/// Rebuilds the serial port manager at the chosen baud rate and wires its three events. The
		/// events can be raised off the UI thread, so each handler checks the form's state and then
		/// calls Invoke, which makes the raising thread wait until the UI thread has handled the
		/// event. The 500 ms sleep runs on the UI thread, so the form does not respond during that
		/// time. The combo box is a drop-down list, so its text is one of the listed numbers and
		/// int.Parse succeeds.
		/// </summary>
		private void initusbport()
        {
            // 检查选中索引是否有效
            if (comboBoxBaudRate.SelectedIndex >= 0)
            {
                // 1. 释放现有串口管理器
                _portManager?.Dispose();

                // 2. 等待串口资源释放（关键！避免冲突）
                Thread.Sleep(500);
				// 3. 创建全新的串口管理器
				_portManager = new UsbSerialPortManager(int.Parse(comboBoxBaudRate.Text), _cts.Token);
                // 4. 重新绑定事件
                _portManager.DataReceived += (s, e) =>
                {
					// Each received chunk is logged, put at the top of richTextBox1 (newest first)
					// and handed to ParseLinesInOrder, with ParsingData as the callback for
					// complete lines.
					try
					{
						// Invoke needs a live window handle. Checking first avoids calling it on a
						// form that is closing or not yet shown.
						if (IsDisposed || !IsHandleCreated)
							return; // 窗口已销毁或未初始化，直接退出
						// The raising thread waits here until the UI thread has prepended and
						// parsed this chunk.
						this.Invoke((Action)delegate 
						{    
							if (!IsDisposed)
                            {
								Log.Error($"串口 {e.PortName}接收到数据：  {e.Data}{Environment.NewLine}");
								richTextBox1.Text = e.Data + "\n" + richTextBox1.Text;

								// Partial lines wait for the rest of the reply; whole lines are parsed in order.
								_portManager.ParseLinesInOrder(e.PortName, e.Data, ParsingData);
								// Wi-Fi polling starts only after some device has sent data, and
								// it stays on from then on.
								if (!WifiTimer.Enabled)
								{
									WifiTimer.Enabled = true;
								}
							}
							
						});
					}
					catch (ObjectDisposedException)
					{
						
					}
					catch (Exception ex)
					{
						Log.Error("处理接收数据时出错: " + ex.Message);
					}
					
                };

                // A newly connected port starts the handshake at once. A lost port has its slot
                // cleared by UpdatePortStatus with -1.
                _portManager.PortStatusChanged += (s, e) =>
                {
					try
					{
						if (IsDisposed || !IsHandleCreated)
							return; // 窗口已销毁或未初始化，直接退出
						this.Invoke((Action)delegate
						{
							if (!IsDisposed)
							{
							   
							   
								Log.Error($"[系统] 串口 {e.PortName} {(e.IsConnected ? "已连接" : "已断开")}{Environment.NewLine}");
								if (e.IsConnected)
								{
									// The handshake is sent as soon as a port connects. The slot
									// is claimed after a correct "HX-hxtcp" reply.
									SendCheckCMD(e.PortName);
								   
								}
								else
								{
									// This runs on the thread pool, so this UI-thread handler
									// returns without waiting for _testLock and the slot cleanup.
									_ = Task.Run(() => UpdatePortStatus(e.PortName, -1));

								}
							}
							
						});
					}
					catch (ObjectDisposedException)
					{
						
					}
					catch
					{
					}
                };

                // Only the count label changes here. Slots are claimed by handshake replies, not
                // by this list.
                _portManager.PortListUpdated += (s, e) =>
                {
					if (IsDisposed || !IsHandleCreated)
						return; // 窗口已销毁或未初始化，直接退出
					this.Invoke((Action)delegate
					{
						if (this.IsHandleCreated)
						{
							lblStatus.Text = $"检测到 {e.AvailablePorts.Count} 个USB串口";
						}
						
					});
                };
            }
        }
		/// <summary>
		/// Reapplies the designer's Zoom, black background and Fill docking to both preview boxes,
		/// then repaints them.
		/// </summary>
		private void InitializePictureBoxSettings()
		{
				pictureBox1.SizeMode = PictureBoxSizeMode.Zoom; 
				pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;

			pictureBox1.BackColor = Color.Black;
			pictureBox2.BackColor = Color.Black;

			 pictureBox1.Dock = DockStyle.Fill;

			pictureBox2.Dock = DockStyle.Fill;
			// 强制刷新
			pictureBox1.Invalidate();
			pictureBox2.Invalidate();
		}

		/// <summary>
		/// Runs when the form is first shown. It warns when the PC has no wireless interface,
		/// because WifiTimer_Tick only scans when one exists. It turns off column sorting, so row
		/// indexes stay in the order initDataGrid added them, which doManualtest and
		/// CurrentTestOrderSort1/2 rely on. It also clears the labels, which the designer sets to
		/// "USB". Those labels later hold the port of each claimed slot, and replies and retries
		/// are routed by comparing against them.
		/// </summary>
		private async void TwoUsbDShowTestForm_Shown(object sender, EventArgs e)
		{

			LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
			if (LocalnetworkInterfacelist.Count == 0)
			{
  				AutoClosingMessageBox.Show("电脑需要无线网卡", "提示", 40000);
			}
		
			dtGridView1.AllowUserToAddRows = false;
			dtGridView2.AllowUserToAddRows = false;
			foreach (DataGridViewColumn column in dtGridView1.Columns)
			{
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			foreach (DataGridViewColumn column in dtGridView2.Columns)
			{
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			lblStatus.Text = "";
			labelusb1.Text = "";
			labelusb2.Text = "";
			InitializePictureBoxSettings();
		}

		/// <summary>
		/// The first click starts the ports, cameras and retry timer and relabels the button. The
		/// next click closes the form. initusbport must come before initusbCamera because the
		/// camera manager is given the port manager.
		/// </summary>
		private async void btnstart_Click(object sender, EventArgs e)
		{
			if (btnstart.Text == "开始")
			{
				initusbport();
				initusbCamera();
				// timer1 ticks every 3000 ms, as set in the designer, and re-sends handshakes to
				// ports left without a slot.
				timer1.Start();
				btnstart.Text = "退出";
			}
			else
			{
				this.Close();
			}
		}


		/// <summary>
		/// Keyed checksum of the handshake timestamp. ParsingData compares its decimal text with
		/// the device's HX-hxtcp reply, so the device must produce the same 32-bit value from the
		/// same bytes. Two states start from fixed seeds, take in each byte, and are mixed with
		/// shifts and XORs. uint addition wraps silently in C#'s default unchecked context. With
		/// len 0 the loop is skipped and the result is kMagicB, because kMagicA is XORed in twice.
		/// Only the first len bytes are read, and a len larger than the array throws.
		/// </summary>
		private static uint SimpleEncrypt(byte[] data, int len)
		{
			const uint kMagicA = 0x20260611;
			const uint kMagicB = 0x9E3779B9;
			uint sA = kMagicA, sB = kMagicB;

			// sB takes each byte in one of four byte lanes chosen by i % 4. Byte 0 lands in bits
			// 0–7, byte 5 in bits 8–15, and byte 7 in bits 24–31.
			for (int i = 0; i < len; i++)
			{
				// 高速混淆步骤
				sB ^= (uint)(data[i] << ((i % 4) * 8));
				sB ^= sB >> 16;
				sB ^= sB << 5;

				// sA takes the whole byte without shifting, so the two states diverge even though
				// they read the same input.
				sA ^= data[i];
				sA ^= sA << 7;
				sA ^= sA >> 3;

				// 交叉状态更新
				uint t = sB ^ sA;
				t ^= t << 11;
				t ^= t >> 17;

				// Adding the shared mix t to both states ties them together, so a change in any
				// byte affects both halves of the result.
				sB += t;
				sA += t;
			}
			return (sB ^ sA) ^ kMagicA;
		}
		/// <summary>
		/// CRC-16 with initial value 0xFFFF and polynomial 0x1021, processed most significant bit
		/// first with no final XOR, which are the CRC-16/CCITT-FALSE parameters. Each byte is XORed
		/// into the high half, then shifted out one bit at a time. Worked case: the single byte
		/// 0x00 leaves 0xFFFF, whose top bit is set for the first four shifts and clear for the
		/// last four, ending at 0xE1F0. An empty input returns 0xFFFF.
		/// </summary>
		public ushort HxCrc16Tcp(byte[] data, int len)
		{
			const ushort kInit = 0xFFFF;
			const ushort kPoly = 0x1021;

			ushort crc = kInit;
			for (int i = 0; i < len; i++)
			{
				crc ^= (ushort)(data[i] << 8);
				for (int j = 0; j < 8; j++)
				{
					if ((crc & 0x8000) != 0)
					{
						// On a ushort, <<= promotes to int and casts back, so the bit shifted out
						// of bit 15 is dropped.
						crc <<= 1;
						crc ^= kPoly;
					}
					else
					{
						crc <<= 1;
					}
				}
			}
			return crc;
		}
		/// <summary>
		/// Starts the handshake. It first sends a time sync with the PC's local time as 14 digits
		/// (yyyyMMddHHmmss). After one second it stores a new timestamp in checkrandomstr and sends
		/// it with "$HX-hxtcp:", and ParsingData judges the reply. The method is async void, so the
		/// caller continues at the first await. Several ports can therefore be partway through this
		/// at once, each overwriting checkrandomstr.
		/// </summary>
		private async void SendCheckCMD(string portName)
        {
			string cmd = "$HX-synctime:" + DateTime.Now.ToString("yyyyMMddHHmmss");
			_portManager.SendCommand(portName, cmd);
			Log.Error($"[{portName} 发送] {cmd}{Environment.NewLine}");
			await Task.Delay(1000);
			// Taken after the delay, so it is about one second later than the synced time.
			checkrandomstr = DateTime.Now.ToString("yyyyMMddHHmmss");
			cmd = "$HX-hxtcp:" + checkrandomstr;
			_portManager.SendCommand(portName, cmd);
			Log.Error($"[{portName} 发送] {cmd}{Environment.NewLine}");
			await Task.Delay(1000);
		}
		/// <summary>
		/// Asks a handshaken device for its item list. The "HX-ftnum" reply goes to initDataGrid.
		/// </summary>
		private async void GetTestListCMD(string portName)
		{
			string ftnum = "$HX-ftnum:?";
			_portManager.SendCommand(portName, ftnum);
			Log.Error($"[{portName} 发送] {ftnum}{Environment.NewLine}");
			await Task.Delay(1000);
		}

		/// <summary>
		/// Claims, marks or releases a slot. A value of 1 puts a handshaken port into slot 1, or
		/// into slot 2 when slot 1 is taken. A value of 0 shows the error image in the first slot
		/// whose label is empty. A value of -1 frees the slot whose label equals the port. The lock
		/// covers the whole decision, and the flag is set inside the synchronous Invoke, so a
		/// second port's call already sees dotest1 true and goes to slot 2. Both callers here reach
		/// this method from pool threads while the lock is held across Invoke.
		/// </summary>
		public void UpdatePortStatus(string portName, int newValue)
		{
			lock (_testLock)
			{
					// When both flags are already true, the claim does nothing, so a third
					// handshaken device gets no slot.
					if (newValue == 1)
					{
						if (dotest1 == false)
						{
							this.Invoke((Action)delegate
							{
								if (this.IsHandleCreated)
								{
									labelusb1.Text = portName;
									dotest1 = true;
                                // A 1×1 black bitmap replaces any leftover picture until the
                                // camera's first frame arrives.
                                Bitmap blackImage = new Bitmap(1, 1);
                                blackImage.SetPixel(0, 0, Color.Black);
                                pictureBox1.Image = blackImage;
                                for (int ii = 0; ii < _portManager.GetActivePorts().Count(); ii++)
										{
											Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[ii]);
										}
										// Camera index 0 pairs with pictureBox1, the first box
										// handed to the camera manager.
										_cameraManager.StartCameraBySerialPort(portName, 0);
										// 强制刷新
										pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
										pictureBox1.Dock = DockStyle.Fill;
										pictureBox1.BackColor = Color.Black;
										pictureBox1.Invalidate();
									}
								
							});
							return;
						}
						else
						{
							if (dotest2 == false)
							{
								this.Invoke((Action)delegate
								{
									labelusb2.Text = portName;
									dotest2 = true;
                                    Bitmap blackImage = new Bitmap(1, 1);
                                    blackImage.SetPixel(0, 0, Color.Black);
                                    pictureBox2.Image = blackImage;
                                    for (int ii = 0; ii < _portManager.GetActivePorts().Count(); ii++)
									{
										Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[ii]);
									}
									// Camera index 1 pairs with pictureBox2. Slot 2 then shows
									// frames with StretchImage, while slot 1 uses Zoom.
									_cameraManager.StartCameraBySerialPort(portName, 1);
									// 强制刷新
									pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage; 
									

								});
								return;
							}
						}
					}
					else if (newValue == 0)
					{
						// A failed handshake does not claim a slot. The error image goes to slot
						// 1's box if slot 1 has no port, otherwise to slot 2's box if that one is
						// empty. With both slots taken, nothing is shown.
						if (labelusb1.Text == "")
						{
							this.Invoke((Action)delegate
							{
                                labelusb1.Text = "";
								dotest1 = false;
                                pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                                pictureBox1.Image = Properties.Resources.checkerror;
								// The full-screen toggle is keyed on the button text, so clicking
								// it here moves the preview back into its grid cell.
								if (btnfull1.Text == "退出全屏")
								{
									btnfull1.PerformClick();
								}

							});
							return;
						}
						else if (labelusb2.Text == "")
						{
							this.Invoke((Action)delegate
							{
                                labelusb2.Text = "";
								dotest2 = false;
                                pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
                                pictureBox2.Image = Properties.Resources.checkerror;
								if (btnfull2.Text == "退出全屏")
								{
									btnfull2.PerformClick();
								}

							});
							return;
						}
					}
					else if (newValue == -1)
					{
						// The slot holding the lost port is emptied: its label, flag and grid rows
						// are cleared, the disconnect image is shown, its answer panels are closed
						// and full screen is left. A port held by neither slot changes nothing.
						if (labelusb1.Text == portName)
						{
							this.Invoke((Action)delegate
							{
								labelusb1.Text = "";
								dotest1 = false;
								// An empty grid with dotest1 false is the state timer1_Tick counts
								// toward a re-sent handshake.
								dtGridView1.Rows.Clear();
                                pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage; 
                                pictureBox1.Image = Properties.Resources.drop;
		
								if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
								{
									this.productFrmManualTest1.Close();

								}
								if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
								{
									this.ProducKeyform1.Close();

								}
								if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
								{
									this.productRecodingSoundCheckMicform1.Close();

								}


								if (btnfull1.Text == "退出全屏")
								{
									btnfull1.PerformClick();
								}


							});
							return;
						}
						else if (labelusb2.Text == portName)
						{
							this.Invoke((Action)delegate
							{
								labelusb2.Text = "";
								dotest2 = false;
								dtGridView2.Rows.Clear();
                                pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage; 
                                pictureBox2.Image = Properties.Resources.drop;

								if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
								{
									this.productFrmManualTest2.Close();

								}
								if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
								{
									this.ProducKeyform2.Close();

								}
								if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
								{
									this.productRecodingSoundCheckMicform2.Close();

								}
								if (btnfull2.Text == "退出全屏")
								{
									btnfull2.PerformClick();
								}


							});
						}
					}


				
			}
		}
        /// <summary>
        /// After 5000 ms, clears the dotest flag of whichever slot shows this port at that moment,
        /// which lets timer1_Tick re-handshake it. Values other than -1 do nothing. The labels are
        /// read when the delay ends, not when the call is made.
        /// </summary>
        async public void UpdateTestStatus(string portName, int newValue)
        {
            if (newValue == -1)
            {

                await DelayedFunction.ExecuteAfterDelayAsync(() =>
                {
                    if (labelusb1.Text == portName)
                    {
                        dotest1 = false;
                    }
                    else if (labelusb2.Text == portName)
                    {
                        dotest2 = false;
                    }
                }, 5000);
            }
        }
        /// <summary>
        /// Sends "$&lt;key&gt;:?" for every automatic item in the slot's list, waits, then looks at
        /// the first manual item. If that item is HX-led, the manual sequence starts through
        /// doManualtest; otherwise nothing more happens here. Slot 1 sends its queries back to back
        /// and then waits 1.5 s. Slot 2 waits 500 ms after each query, so ten automatic items take
        /// 10 × 0.5 s + 1.5 s = 6.5 s before its manual step. The slot is chosen by comparing the
        /// port with the labels at call time.
        /// </summary>
        private async void StartAutoTest(string portName)
        {
			if (portName == labelusb1.Text)
			{
				foreach (var item in Testlists1)
				{
					if (item.Value.Split(";")[1] == "1")
					{
						string services = "$" + item.Key.ToString() + ":?";
						_portManager.SendCommand(portName, services);
						Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
					}
				}

				// Manual steps start 1.5 s after the last automatic query is sent.
				await Task.Delay(1500);
				Log.Error("[" + portName + " 发送人工指令]");
				foreach (var item in Testlists1)
				{
					if (item.Value.Split(";")[1] == "2")
					{
						// Only the first manual item is checked. HX-led starts the sequence; any
						// other first manual item ends the loop, leaving the operator to start
						// manual rows by clicking.
						if (item.Key == "HX-led")
						{
							// Invoke runs doManualtest1 on the UI thread, whichever thread the
							// method resumed on after the delay.
							this.Invoke((Action)delegate
							{
								doManualtest1();
							});
							return;
						}
						else
						{
							break;
						}
					}
				}
			}
			else
			if (portName == labelusb2.Text)
			{
				foreach (var item in Testlists2)
				{
					if (item.Value.Split(";")[1] == "1")
					{
						string services = "$" + item.Key.ToString() + ":?";
						_portManager.SendCommand(portName, services);
						Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");

					}
					// Testlists has no key "9", so with the shown table every item is followed by
					// a 500 ms wait.
					if (item.Key == "9")
					{
						await Task.Delay(1500);

					}
					else
					{
						await Task.Delay(500);
					}
				}
				await Task.Delay(1500);
				Log.Error("[" + portName + " 发送人工指令]");
				foreach (var item in Testlists2)
				{
					// As with slot 1, only the first manual item matters, and both outcomes
					// return.
					if (item.Value.Split(";")[1] == "2")
					{
						if (item.Key == "HX-led")
						{
							this.Invoke((Action)delegate
							{
								doManualtest2();
							});
							return;
						}
						else
						{
							return;
						}

					}
				}
			}






		}
		/// <summary>
		/// Shows the final "check the results" panel in the slot's upper pane, or brings an open
		/// one forward. Whatever the answer, the callback sends "msg_id=99" to the device, sets the
		/// splitter back to 65, and makes the pane's controls visible again, undoing
		/// hidePanel1ctr/hidePanel2ctr.
		/// </summary>
		private void showTestisOKForm(string portName)
        {
            if (portName == labelusb1.Text)
            {
                hidePanel1ctr();
                // A new panel is built when none exists, when the old one is disposed, or when it
                // is hidden. Otherwise the visible one is raised and focused.
                if (productFrmManualTest1 == null || productFrmManualTest1.IsDisposed || productFrmManualTest1.Visible == false)
                {
                    this.productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    this.productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                    this.productFrmManualTest1.TopLevel = false;
                    productFrmManualTest1.Dock = DockStyle.Fill;
                    productFrmManualTest1.Location = new Point(0, 0);
                    this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                    productFrmManualTest1.SetCallback((string result) =>
                    {
                        if (this.productFrmManualTest1.FormResult == DialogResult.OK)
                        {
                            // Both answers send the same "msg_id=99" and restore the pane. The
                            // answer itself is not written to any row.
                            string services = "msg_id=99";
							_portManager.SendCommand(portName, services);
							Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
							splitContainer2.SplitterDistance = 65;
                            foreach (Control c in splitContainer2.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                           
                        }
                        else
                        {
                            string services = "msg_id=99";
							_portManager.SendCommand(portName, services);
							Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
							splitContainer2.SplitterDistance = 65;
                            foreach (Control c in splitContainer2.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                    });
                    this.productFrmManualTest1.Show();
                }
                else
                {
                    this.productFrmManualTest1.BringToFront();
                    this.productFrmManualTest1.Focus();
                }
            }
            else if (portName == labelusb2.Text)
            {
                hidePanel2ctr();
                if (productFrmManualTest2 == null || productFrmManualTest2.IsDisposed || productFrmManualTest2.Visible == false)
                {
                    this.productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    this.productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                    this.productFrmManualTest2.TopLevel = false;
                    productFrmManualTest2.Dock = DockStyle.Fill;
                    productFrmManualTest2.Location = new Point(0, 0);
                    this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                    productFrmManualTest2.SetCallback((string result) =>
                    {
                        if (this.productFrmManualTest2.FormResult == DialogResult.OK)
                        {
							string services = "msg_id=99";
							_portManager.SendCommand(portName, services);
							Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
						
							splitContainer3.SplitterDistance = 65;
                            foreach (Control c in splitContainer3.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                        else
                        {
                            string services = "msg_id=99";
							_portManager.SendCommand(portName, services);
							Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
					
                            splitContainer3.SplitterDistance = 65;
                            foreach (Control c in splitContainer3.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                    });
                    this.productFrmManualTest2.Show();
                }
                else
                {
                    this.productFrmManualTest2.BringToFront();
                    this.productFrmManualTest2.Focus();
                }
            }
        }
        /// <summary>
        /// Handles one complete reply line on a pool thread. The text before the first colon picks
        /// the handler. "HX-hxtcp" finishes the handshake, "HX-ftnum" builds the item grid,
        /// "HX-key_num" stores the expected key, and "HX-wifiinfo" updates two rows. Any other name
        /// goes straight to showautotestResult. A line with no colon is ignored. The handlers
        /// marshal their own UI work, because this body runs inside Task.Run.
        /// </summary>
        private async Task ParsingData(string PortName, string data)
        {		
            await Task.Run(() =>
            {
                // The line is split at the first colon into the name and the info. For
                // "HX-gps:01:45 02:41" the info is "01:45 02:41".
                var datas = data.Split(new[] { ':' }, 2);
                if (datas.Length > 1)
                {

                    if (datas[0].ToString() == "HX-hxtcp")
                    {
                        // The check computes SimpleEncrypt over the ASCII bytes of checkrandomstr,
                        // 14 bytes for a 14-digit timestamp. Its decimal text must equal the reply
                        // text exactly, with no trimming.
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(checkrandomstr);
                        uint result = SimpleEncrypt(bytes, bytes.Length);
                        if (datas[1].ToString() == result.ToString())
                       {
                            // A match claims a slot before the list is requested, so initDataGrid
                            // can find the port in labelusb1/labelusb2 when the HX-ftnum reply
                            // comes back.
                            UpdatePortStatus(PortName, 1); GetTestListCMD(PortName);
						}
                        else
                        {
						    AutoClosingMessageBox.Show("机器协议校验不通过", "错误", 40000);

							Log.Error(data + "握手协议校验不对");
							// A mismatch keeps the port out of both slots. timer1_Tick may later
							// send it a fresh handshake.
							UpdatePortStatus(PortName, 0);
						}
					    return;
				    }
				    if (datas[0].ToString() == "HX-ftnum")
				    {
					    // initDataGrid turns commas in this list into spaces when the operator
					    // cancels the picker.
					    initDataGrid(PortName, datas[1].ToString());
					    return;
				    }
					
					if (datas[0].ToString() == "HX-key_num")
					{
						try
						{
							// For "HX-key_num:key num=3 name:power", the text after "key num=" is
							// "3 name:power". Cutting at the first space leaves "3", so keynum
							// becomes 3, and keyname is everything after "name:", here "power". A
							// failed parse sets keynum to 0.
							string k = data.Substring(data.IndexOf("key num=") + 8);
							var p = k.IndexOf(" ");
							if (p > 0)
								k = k.Substring(0, p);
							int.TryParse(k, out keynum);
							string namestr = data.Substring(data.IndexOf("name:") + 5);
							keyname = namestr;
							// The replying unit's key panel shows the key name. keynum and keyname are
							// single fields shared by both units.
							var keyform = PortName == labelusb2.Text ? ProducKeyform2 : ProducKeyform1;
							// The key name goes to the panel of the slot whose label matches the
							// replying port. Any other port falls back to slot 1's panel.
							if (keyform != null)
							{
								this.Invoke((Action)(() =>
								{
									if (this.IsHandleCreated)
									{
										keyform.setDescText("按键测试：" + keyname);
									}
								}));
							}
						}
						catch (Exception ex)
						{
							Log.Error("解析HX-key_num失败: " + ex.Message);
						}
					}
					else if (datas[0].ToString() == "HX-key")
				    {
						// The verdict is worked out in showautotestResult by comparing the reply
						// against keynum.
						showautotestResult(PortName, "HX-key", data);
						return;
				    } 
					else if (datas[0].ToString() == "HX-wifiinfo")
					{
						string msgid = datas[0].ToString();
						string info = datas[1].ToString();
						try
						{
							// The first word of the info becomes the Wi-Fi filter for both slots,
							// taken from whichever device replied last.
							wifipre = info.Split(" ")[0];
							
						}
						catch
						{
						}
						showautotestResult(PortName, msgid, info);
						// Row "5" is marked in progress here. The Wi-Fi scan writes its signal and
						// verdict later.
						showautotestResult(PortName, "5", info);
						return;
					}
					else
				    {
					    string msgid = datas[0].ToString();
					    string info = datas[1].ToString();
					    showautotestResult(PortName, msgid, info);
				    }
                }
            }).ConfigureAwait(false);
        }
		/// <summary>
		/// Shuts down in order. The token is cancelled first so the port manager's work can stop.
		/// Then the cameras are stopped and disposed. Last, the port manager is disposed on the
		/// pool with a 3 s limit.
		/// </summary>
		private void TwoUsbDShowTestForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			_cts?.Cancel(); // 先取消任务，避免读取线程报错
			_dataQueue?.CompleteAdding(); // 完成队列，避免阻塞
			if (_cameraManager != null)
			{
				_cameraManager.StopAllCameras();
				_cameraManager.Dispose();
			}
			// Wait returns false on timeout. A warning is logged and closing goes on, while the
			// dispose task keeps running in the background.
			if (!Task.Run(() => _portManager?.Dispose()).Wait(3000))
			{
				Log.Warning("资源释放超时，强制关闭");
			}
		}

		private void doManualtest1()
        {
            // Starts the slot's next manual item. Rows are scanned in order among those with
            // method "2" or "0". The first row whose result cell formats as empty is run, or the
            // first row still reading "未开始" past CurrentTestOrderSort1. It is run through the
            // click handler as if clicked, and rows with any other result are skipped. Example:
            // with manual rows 6, 7 and 8, once row 6 has been clicked (CurrentTestOrderSort1 = 6)
            // and answered, the next call starts row 7. After row 8, the method finds nothing and
            // returns.
            foreach (DataGridViewRow gridrow in dtGridView1.Rows)
            {
                if (gridrow.Cells["testMethod"].Value.ToString() == "2" || gridrow.Cells["testMethod"].Value.ToString() == "0")
                {
                    var retunv = gridrow.Cells["testOK"].FormattedValue;
                    if (retunv != null && !string.IsNullOrEmpty(retunv.ToString()))
                    {
                        if (retunv.ToString() == "未开始")
                        {
                            // A not-started row at or before the last clicked index is passed
                            // over, so rows the operator skipped are not offered again.
                            if (CurrentTestOrderSort1 < gridrow.Index)
                            {
                                gridrow.Selected = true;
                                dtGridView1.CurrentCell = gridrow.Cells[1];
                                // The handler reads CurrentRow, not the event arguments, so
                                // setting CurrentCell first is what chooses the row.
                                dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                                return;
							}
                        }
                        continue;
                    }
                    else
                    {
                        // A row whose result cell formats as empty is started at once, whatever
                        // its position.
                        gridrow.Selected = true;
                        dtGridView1.CurrentCell = gridrow.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Same selection rule as doManualtest1, using slot 2's grid and CurrentTestOrderSort2.
        /// </summary>
        private void doManualtest2()
        {
            foreach (DataGridViewRow gridrow in dtGridView2.Rows)
            {
                if (gridrow.Cells["testMethod2"].Value.ToString() == "2" || gridrow.Cells["testMethod2"].Value.ToString() == "0")
                {
                    var retunv = gridrow.Cells["testOK2"].FormattedValue;
                    if (retunv != null && !string.IsNullOrEmpty(retunv.ToString()))
                    {
						if (retunv.ToString() == "未开始")
						{
							if (CurrentTestOrderSort2 < gridrow.Index)
							{
								gridrow.Selected = true;
								dtGridView2.CurrentCell = gridrow.Cells[1];
								dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
								return;
							}
						}
						continue;
                    }
                    else
                    {
                        gridrow.Selected = true;
                        dtGridView2.CurrentCell = gridrow.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Brings the main window back and to the front before an answer panel is shown inside it.
        /// A minimised window is restored to the maximised state.
        /// </summary>
        void RestoreParentForm()
        {
            // 1. 恢复被隐藏的最小化
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            // 2. 置于最顶层（确保在最前面显示）
            this.BringToFront();
            // 3. 激活窗口（自动切换到顶层，覆盖其他应用）
            this.Activate();
        }
        /// <summary>
        /// Writes a Wi-Fi signal result to row msgid of the slot holding portName, moving to the UI
        /// thread first. Empty info turns a row still reading "测试中" into a fail and leaves other
        /// results alone. Otherwise the info is parsed as an integer and passes when its absolute
        /// value is at most 55: "-48" passes and "-60" fails. Non-numeric info makes Int32.Parse
        /// throw.
        /// </summary>
        private void showWifiDBResult(string portName, string msgid, string info)
        {
			if (this.InvokeRequired)
			{
				this.Invoke(new Action(() => showWifiDBResult(portName, msgid, info)));
				return;
			}
			if (portName == labelusb1.Text)
			{
				foreach (DataGridViewRow gridrow in dtGridView1.Rows)
				{
					// Rows are matched on the hidden msgid column. The first match is updated and
					// the loop stops.
					if (gridrow.Cells["msgid"].Value?.ToString() == msgid)
					{


						DataGridViewCellStyle success = new DataGridViewCellStyle
						{
							ForeColor = Color.Green,               // 成功：绿色文字
							Font = new Font(dtGridView1.Font, FontStyle.Bold)
						};

						DataGridViewCellStyle error = new DataGridViewCellStyle
						{
							ForeColor = Color.Red,                 // 错误：红色文字
							Font = new Font(dtGridView1.Font, FontStyle.Bold)
						};
						if (info == "")
						{
							// The name "testok" reaches the testOK column because DataGridView
							// looks up column names without regard to case.
							if (gridrow.Cells["testok"].Value.ToString() == "测试中")
							{
								gridrow.Cells["testok"].Value = " 不通过";
								gridrow.Cells["testok"].Style = error;
							}
							break;
						}
						else
		
						if (Math.Abs(Int32.Parse(info)) <= 55)
						{
							gridrow.Cells["testvalue"].Value = info;
							gridrow.Cells["testok"].Value = "通过";
							gridrow.Cells["testok"].Style = success;
						}
						else
						{
							gridrow.Cells["testvalue"].Value = info;
							gridrow.Cells["testok"].Value = "不通过";
							gridrow.Cells["testok"].Style = error;
						}


						break;
					}
				}
			}
			else
			if (portName == labelusb2.Text)
			{
				foreach (DataGridViewRow gridrow in dtGridView2.Rows)
				{
					if (gridrow.Cells["msgid2"].Value?.ToString() == msgid)
					{


						DataGridViewCellStyle success = new DataGridViewCellStyle
						{
							ForeColor = Color.Green,               // 成功：绿色文字
							Font = new Font(dtGridView2.Font, FontStyle.Bold)
						};

						DataGridViewCellStyle error = new DataGridViewCellStyle
						{
							ForeColor = Color.Red,                 // 错误：红色文字
							Font = new Font(dtGridView2.Font, FontStyle.Bold)
						};
						if (info == "")
						{
							if (gridrow.Cells["testok2"].Value.ToString() == "测试中")
							{
								gridrow.Cells["testok2"].Value = "不通过";
								gridrow.Cells["testok2"].Style = error;
							}
							break;
						}
						else
	
						if (Math.Abs(Int32.Parse(info)) <= 55)
						{
							gridrow.Cells["testvalue2"].Value = info;
							gridrow.Cells["testok2"].Value = "通过";
							gridrow.Cells["testok2"].Style = success;
						}
						else
						{
							gridrow.Cells["testvalue2"].Value = info;
							gridrow.Cells["testok2"].Value = "不通过";
							gridrow.Cells["testok2"].Style = error;
						}


						break;
					}
				}
			}


		}
		/// <summary>
		/// Makes room for an answer panel in slot 1's upper pane. The splitter moves to 35% of the
		/// split container's height, capped at 200 px: a height of 329 gives 115, and a height of
		/// 700 gives 200. Every control already in the pane is hidden. showTestisOKForm's callback
		/// later sets the splitter back to 65 and shows the controls again.
		/// </summary>
		private void hidePanel1ctr()
        {
            if (((int)(splitContainer2.Height * (0.35))) > 200)
            {
                splitContainer2.SplitterDistance = 200;
            }
            else
            {
                splitContainer2.SplitterDistance = (int)(splitContainer2.Height * (0.35));
            }

            foreach (Control c in splitContainer2.Panel1.Controls)
            {
                c.Visible = false;
            }
        }
        /// <summary>
        /// Same as hidePanel1ctr, applied to slot 2's split container.
        /// </summary>
        private void hidePanel2ctr()
        {
            if (((int)(splitContainer3.Height * (0.35))) > 200)
            {
                splitContainer3.SplitterDistance = 200;
            }
            else
            {
                splitContainer3.SplitterDistance = (int)(splitContainer3.Height * (0.35));
            }

            foreach (Control c in splitContainer3.Panel1.Controls)
            {
                c.Visible = false;
            }
        }
        /// <summary>
        /// Records one reply in the grid of the slot holding portName and may open an answer panel.
        /// It first moves itself to the UI thread, so the Invoke calls below run inline. The row
        /// whose msgid cell equals msgid gets the raw info in its value column, then a verdict
        /// chosen by msgid. Names without their own rule pass when the info is non-empty.
        /// Afterwards the message goes to every open form implementing IMessageReceiver.
        /// </summary>
        private void showautotestResult(string portName, string msgid, string info)
        {
			if (this.InvokeRequired)
			{
				this.Invoke(new Action(() => showautotestResult(portName, msgid, info)));
				return;
			}
			if (portName == labelusb1.Text)
			{
				foreach (DataGridViewRow gridrow in dtGridView1.Rows)
				{
					// A "32" message is dropped entirely, including the IMessageReceiver
					// broadcast, unless slot 1's key panel is visible.
					if (msgid == "32")
					{
						if (!((ProducKeyform1 != null && ProducKeyform1.Visible == true)))
						{ return; }
					}
					// Only the first row with this msgid is updated. The break at the end stops
					// the scan.
					if (gridrow.Cells["msgid"].Value?.ToString() == msgid)
					{
						var value = info;
							// The raw reply is stored before any verdict, so a row shows what the
							// device sent even when its result is left unchanged.
							gridrow.Cells["testvalue"].Value = info;
						// 创建单元格样式
						DataGridViewCellStyle success = new DataGridViewCellStyle
						{
							ForeColor = Color.Green,               // 成功：绿色文字
							Font = new Font(dtGridView1.Font, FontStyle.Bold)
						};

						DataGridViewCellStyle stylerror = new DataGridViewCellStyle
						{
							ForeColor = Color.Red,                 // 错误：红色文字
							Font = new Font(dtGridView1.Font, FontStyle.Bold)
						};
						// Empty info fails every item, whatever its msgid.
						if (value == "")
						{
							gridrow.Cells["testok"].Value = "失败";
							gridrow.Cells["testok"].Style = stylerror;

						}
						else if (msgid == "HX-gps")
						{
							// GPS passes only when Tools.FHCheckGPSisOK accepts the text. A reply
							// with neither "fail" nor accepted data leaves the earlier result in
							// place.
							if (value.Contains("fail"))
							{
								gridrow.Cells["testok"].Value = "失败";
								gridrow.Cells["testok"].Style = stylerror;

							}
							else if (Tools.FHCheckGPSisOK(value))
							{
								gridrow.Cells["testok"].Value = "通过";
								gridrow.Cells["testok"].Style = success;

							}
						}
						else if (msgid == "HX-cpuid")
						{
							if (value.Contains("fail"))
							{
								gridrow.Cells["testok"].Value = "失败";
								gridrow.Cells["testok"].Style = stylerror;
							}
							else
							{
								gridrow.Cells["testok"].Value = "通过";
								gridrow.Cells["testok"].Style = success;
							}
						}
						else if (msgid == "HX-soundcontrol")
						{
						    if (value.Contains("ok"))
							{
							   gridrow.Cells["testok"].Value = "通过";
							   gridrow.Cells["testok"].Style = success;

							}
							else
							{
							   gridrow.Cells["testok"].Value = "失败";
							   gridrow.Cells["testok"].Style = stylerror;
							}
						}

						else if (msgid == "HX-photo")
						{
						    if (value.Contains("ok"))
							{
								gridrow.Cells["testok"].Value = "通过";
								gridrow.Cells["testok"].Style = success;

							}
							else
							{
								gridrow.Cells["testok"].Value = "失败";
								gridrow.Cells["testok"].Style = stylerror;
							}
						}
						else if (msgid == "HX-key_num")
						{
						}
						else if (msgid == "HX-key")
						{
							{
								try
								{
									// Passes only when the reply contains "ok" and the number
									// after "key=" equals keynum from the HX-key_num reply. With
									// keynum 3, "ok key=3" passes and "ok key=2" fails. A failed
									// TryParse gives 0, which fails unless keynum is also 0. The
									// operator's answer on the key panel writes the same cell, so
									// whichever arrives last stands.
									if (value.Contains("ok"))
									{
										var p = value.IndexOf("key=");
										if (p >= 0)
										{
											var k = value.Substring(p + 4);
											var kkk = 0;
											int.TryParse(k, out kkk);
											if (kkk == keynum)
											{
												gridrow.Cells["testok"].Value = "通过";
												gridrow.Cells["testok"].Style = success;
											}
											else
											{
												gridrow.Cells["testok"].Value = "失败";
												gridrow.Cells["testok"].Style = stylerror;

											}
										}
										else
										{
											gridrow.Cells["testok"].Value = "失败";
											gridrow.Cells["testok"].Style = stylerror;

										}
									}
									else
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;

									}


								}
								catch (Exception ex)
								{
									Log.Error("解析HX-key失败: " + ex.Message);
								}
							}

						}
						else if (msgid == "HX-wifiinfo")
						{
						    

							try
							{
								// Stores slot 1's SSID for ScanWifiList. An empty first word fails
								// the row.
								wifiname1 = info.Split(" ")[0];
								if (wifiname1 != "")
								{
									gridrow.Cells["testok"].Value = "通过";
									gridrow.Cells["testok"].Style = success;

								}
								else
								{
									gridrow.Cells["testok"].Value = "失败";
									gridrow.Cells["testok"].Style = stylerror;
								}

							}
							catch
							{
							}
						}
						else if (msgid == "5")
						{
							// Only marks the Wi-Fi signal row as in progress. showWifiDBResult
							// gives the verdict once the scan finds the SSID, or fails the row if
							// the final check runs while it still reads "测试中".
							gridrow.Cells["testok"].Value = "测试中";
						}
						else if (msgid == "HX-gsensor")
						{
						    if (value.Contains("fail"))
							 { 
								 gridrow.Cells["testok"].Value = "失败";
								 gridrow.Cells["testok"].Style =stylerror;

							 }
						    else
							 {
								gridrow.Cells["testok"].Value = "通过";
								gridrow.Cells["testok"].Style = success;

							 }

						}

						else if (msgid == "HX-sdcardstatus")
						{						   
						    // Passes only when the reply contains the exact substring "sdcard ok".
						    if (value.Contains("sdcard ok"))
							 {
						    	 gridrow.Cells["testok"].Value = "通过";
						    	 gridrow.Cells["testok"].Style = success;

							 }
						    else
							 {
						    	gridrow.Cells["testok"].Value = "失败";
						    	gridrow.Cells["testok"].Style = stylerror;
							 }

						}
						else if (msgid == "12")
						{						    
						    // Item "12" passes only on this exact sentence.
						    if (value == "The voice has been activated")
							{
								gridrow.Cells["testok"].Value = "通过";
								gridrow.Cells["testok"].Style = success;

							}
						    else
							{
								gridrow.Cells["testok"].Value = "失败";
								gridrow.Cells["testok"].Style = stylerror;

							}

						}
						else if (msgid == "31")
						{
							// The operator panel is built on the UI thread, where this method
							// moves itself on entry.
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "麦克风和喇叭测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "请对讲，然后听机器是否有播放你的对讲声音？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";

								// The row reads "正在测试" until the operator answers. Answers other
								// than OK or No leave it that way and do not advance the sequence.
								gridrow.Cells["testok"].Value = "正在测试";

								// Any open slot-1 panel is closed first, so only this question
								// occupies the pane.
								if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
								{
									this.productRecodingSoundCheckMicform1.Close();
								}
								if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
								{
									this.productFrmManualTest1.Close();
								}
								if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
								{
									this.ProducKeyform1.Close();
								}
								RestoreParentForm();
								hidePanel1ctr();
								this.productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, sc);
								this.productRecodingSoundCheckMicform1.setlabdescfont();
								this.productRecodingSoundCheckMicform1.notshowtimer();
								this.productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
								// With TopLevel off and Fill docking, the question panel sits
								// inside the pane freed by hidePanel1ctr instead of opening as a
								// separate window.
								this.productRecodingSoundCheckMicform1.TopLevel = false;
								productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform1.Location = new Point(0, 0);
								this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
								productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
								// The callback captures gridrow, so the answer is written to the
								// row that asked, even if the selection has moved since.
								productRecodingSoundCheckMicform1.SetCallback((string result) =>
								{
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok"].Value = "通过";
										gridrow.Cells["testok"].Style = success;

										doManualtest1();
									}
									else
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;

										doManualtest1();
									}
								});
								this.productRecodingSoundCheckMicform1.Show();
							});
						}
						else if (msgid == "32")
						{
							// A "32" message changes nothing while another slot-1 panel is open.
							// Otherwise the current row is marked in progress and the window is
							// raised.
							if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
							{
								return;
							}
							if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
							{
								return;
							}
							this.Invoke((Action)delegate
							{
								// This writes to the grid's current row, not the matched gridrow.
								dtGridView1.CurrentRow.Cells["testok"].Value = "正在测试";

								RestoreParentForm();

							});
						}
						else if (msgid == "33")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "开启红外灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "红外灯开启后是否有明显效果？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
								{
									this.productRecodingSoundCheckMicform1.Close();
								}
								if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
								{
									this.productFrmManualTest1.Close();
								}
								if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
								{
									this.ProducKeyform1.Close();
								}

								RestoreParentForm();
								hidePanel1ctr();
								this.productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, sc);

								this.productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform1.TopLevel = false;
								productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform1.Location = new Point(0, 0);
								this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
								productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
								productRecodingSoundCheckMicform1.notshowtimer();
								productRecodingSoundCheckMicform1.SetCallback((string result) =>
								{
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok"].Value = "通过";
										gridrow.Cells["testok"].Style = success;
										// Either answer to the IR-on question sends "msg_id=34" to
										// the device. A reply with id "34" is what opens the
										// IR-off question below.
										string services = "msg_id=34";
										_portManager.SendCommand(portName, services);
										doManualtest1();
									}
									else
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;
										string services = "msg_id=34";
										_portManager.SendCommand(portName, services);
										doManualtest1();
									}
								});
								this.productRecodingSoundCheckMicform1.Show();
							});

						}
						else if (msgid == "34")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "开启红外灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "红外灯关闭后是否有明显效果？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
								{
									this.productRecodingSoundCheckMicform1.Close();
								}
								if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
								{
									this.productFrmManualTest1.Close();
								}
								if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
								{
									this.ProducKeyform1.Close();
								}

								RestoreParentForm();
								hidePanel1ctr();
								this.productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, sc);

								this.productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform1.TopLevel = false;
								productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform1.Location = new Point(0, 0);
								this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
								productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
								productRecodingSoundCheckMicform1.notshowtimer();
								productRecodingSoundCheckMicform1.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok"].Value = "通过";
										gridrow.Cells["testok"].Style = success;

										doManualtest1();
									}
									else
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;
										doManualtest1();
									}

								});
								this.productRecodingSoundCheckMicform1.Show();

							});
						}
						else if (msgid == "35")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "Ledd灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "是否有看到Led灯在闪烁？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
								{
									this.productRecodingSoundCheckMicform1.Close();
								}
								if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
								{
									this.productFrmManualTest1.Close();
								}
								if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
								{
									this.ProducKeyform1.Close();
								}

								RestoreParentForm();
								hidePanel1ctr();
								this.productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, sc);
								this.productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform1.TopLevel = false;
								productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform1.Location = new Point(0, 0);
								this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
								productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
								productRecodingSoundCheckMicform1.notshowtimer();
								productRecodingSoundCheckMicform1.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok"].Value = "通过";
										gridrow.Cells["testok"].Style = success;

										doManualtest1();
									}
									else
									if (this.productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;
										doManualtest1();
									}

								});

								this.productRecodingSoundCheckMicform1.Show();

							});
						}
						else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
						{
							// Camera items 51 to 58 branch on the reply text. "Camera Switch"
							// refreshes slot 1's preview and asks whether the picture is right.
							// "Same Camera" asks without refreshing. "Not support" or "Not online"
							// fail the row and move on. Any other text leaves the row with its
							// earlier result.
							if (info.Contains("Camera Switch"))
							{
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									dtGridView1.CurrentCell = gridrow.Cells["testvalue"];
									// PerformClick runs btnrefresh1_Click, which restarts camera
									// index 0 after a one-second black frame.
									btnrefresh1.PerformClick();
									if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
									{
										this.productRecodingSoundCheckMicform1.Close();
									}
									if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
									{
										this.productFrmManualTest1.Close();
									}
									if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
									{
										this.ProducKeyform1.Close();
									}

									RestoreParentForm();
									hidePanel1ctr();
									this.productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);

									this.productFrmManualTest1.setlabdescfont();
									this.productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
									this.productFrmManualTest1.TopLevel = false;
									productFrmManualTest1.Dock = DockStyle.Fill;
									productFrmManualTest1.Location = new Point(0, 0);

									this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
									productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
									// The callback captures gridrow, so the answer goes to the
									// camera row that asked, even if another row became current.
									productFrmManualTest1.SetCallback((string result) =>
									{
									if (this.productFrmManualTest1.FormResult == DialogResult.OK)
										{
											gridrow.Cells["testok"].Value = "通过";
											gridrow.Cells["testok"].Style = success;

											doManualtest1();
										}
										else
										if (this.productFrmManualTest1.FormResult == DialogResult.No)
										{
											gridrow.Cells["testok"].Value = "失败";
											gridrow.Cells["testok"].Style = stylerror;
											doManualtest1();
										}

									});

									this.productFrmManualTest1.Show();
								});
								
							}
							else if (info.Contains("Same Camera"))
							{
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									dtGridView1.CurrentCell = gridrow.Cells["testvalue"];
									if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
									{
										this.productRecodingSoundCheckMicform1.Close();
									}
									if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
									{
										this.productFrmManualTest1.Close();
									}
									if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
									{
										this.ProducKeyform1.Close();
									}

									RestoreParentForm();
									hidePanel1ctr();
									this.productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
									this.productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
									this.productFrmManualTest1.TopLevel = false;
									productFrmManualTest1.Dock = DockStyle.Fill;
									productFrmManualTest1.Location = new Point(0, 0);
									this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
									productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
									productFrmManualTest1.SetCallback((string result) =>
									{
									if (this.productFrmManualTest1.FormResult == DialogResult.OK)
										{
											gridrow.Cells["testok"].Value = "通过";
											gridrow.Cells["testok"].Style = success;
											doManualtest1();
										}
										else if (this.productFrmManualTest1.FormResult == DialogResult.No)
										{
											gridrow.Cells["testok"].Value = "失败";
											gridrow.Cells["testok"].Style = stylerror;
											doManualtest1();
										}

									});

									this.productFrmManualTest1.Show();
								});
							}
							else if (info.Contains("Not support") || info.Contains("Not online"))
							{
								// Unsupported or offline cameras fail at once, and the sequence
								// moves on without asking a question.
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									gridrow.Cells["testok"].Value = "失败";
									gridrow.Cells["testok"].Style = stylerror;
									doManualtest1();

								});
							}
						}
						else
						{
							// Any msgid without its own branch passes on a non-empty reply.
							// HX-version is checked again just below.
							gridrow.Cells["testok"].Value = "通过";
							gridrow.Cells["testok"].Style = success;

						}




						this.Invoke((Action)delegate
						{
							// The first version reply from either slot becomes the reference in
							// textBoxVersion and keeps its pass. Later replies pass only if they
							// are equal. Example: slot 1 reports "A" and fills the box; slot 2
							// then reports "B" and fails. Clearing the box resets the reference.
							if (msgid == "HX-version")
							{
								if (textBoxVersion.Text == "")
								{
									textBoxVersion.Text = value;
								}
								else
								{
									if (textBoxVersion.Text == value)
									{
										gridrow.Cells["testok"].Value = "通过";
										gridrow.Cells["testok"].Style = success;
									}
									else
									{
										gridrow.Cells["testok"].Value = "失败";
										gridrow.Cells["testok"].Style = stylerror;
									}
								}

							}
							// Selecting the updated row moves the grid to the latest result.
							if (dtGridView1.Columns.Contains("testvalue"))
							{
								dtGridView1.CurrentCell = gridrow.Cells["testvalue"];
								gridrow.Selected = true;
							}

						});
						break;
					}
				}
			}
			else
			if (portName == labelusb2.Text)
			{
				// Slot 2 follows the same rules as slot 1 using the "2" column names. Only the
				// HX-key branch is written more compactly.
				foreach (DataGridViewRow gridrow in dtGridView2.Rows)
				{
					if (msgid == "32")
					{
						if (!((ProducKeyform2 != null && ProducKeyform2.Visible == true)))
						{ return; }
					}
					if (gridrow.Cells["msgid2"].Value?.ToString() == msgid)
					{
						var value = info;				
							gridrow.Cells["testvalue2"].Value = (value);
						// 创建单元格样式
						DataGridViewCellStyle success = new DataGridViewCellStyle
						{
							ForeColor = Color.Green,               // 成功：绿色文字
							Font = new Font(dtGridView2.Font, FontStyle.Bold)
						};

						DataGridViewCellStyle stylerror = new DataGridViewCellStyle
						{
							ForeColor = Color.Red,                 // 错误：红色文字
							Font = new Font(dtGridView2.Font, FontStyle.Bold)
						};
						if (value == "")
						{
							gridrow.Cells["testok2"].Value = "失败";
							gridrow.Cells["testok2"].Style = stylerror;

						}
						else if (msgid == "HX-gps")
						{
							if (value.Contains("fail"))
							{
								gridrow.Cells["testok2"].Value = ("失败");
								gridrow.Cells["testok2"].Style = stylerror;

							}
							else if (Tools.FHCheckGPSisOK(value))
							{
								gridrow.Cells["testok2"].Value = ("通过");
								gridrow.Cells["testok2"].Style = success;

							}
						}
					
						else if (msgid == "HX-cpuid")
						{
							if (value.Contains("fail"))
							{
								gridrow.Cells["testok2"].Value = "失败";
								gridrow.Cells["testok2"].Style = stylerror;
							}
							else
							{
								gridrow.Cells["testok2"].Value = "通过";
								gridrow.Cells["testok2"].Style = success;
							}
						}
						else if (msgid == "HX-soundcontrol")
						{
						    if (value.Contains("ok"))
							{
								gridrow.Cells["testok2"].Value = "通过";
								gridrow.Cells["testok2"].Style = success;

							}
							else
							{
								gridrow.Cells["testok2"].Value = "失败";
								gridrow.Cells["testok2"].Style = stylerror;
							}
						}

						else if (msgid == "HX-photo")
						{
						    if (value.Contains("ok"))
							{
						    	gridrow.Cells["testok2"].Value = "通过";
						    	gridrow.Cells["testok2"].Style = success;

							}
							else
							{
								gridrow.Cells["testok2"].Value = "失败";
								gridrow.Cells["testok2"].Style = stylerror;
							}
						}
						else if (msgid == "HX-key")
						{
							// As for unit 1: "ok" with the number after "key=" equal to keynum passes.
							var p = value.IndexOf("key=");
							var kkk = 0;
							if (p >= 0) int.TryParse(value.Substring(p + 4), out kkk);
							var passed = value.Contains("ok") && p >= 0 && kkk == keynum;
							gridrow.Cells["testok2"].Value = passed ? "通过" : "失败";
							gridrow.Cells["testok2"].Style = passed ? success : stylerror;
						}
						else if (msgid == "HX-wifiinfo")
						{

							try
							{
								wifiname2 = info.Split(" ")[0];
								if (wifiname2 != "")
								{
									gridrow.Cells["testok2"].Value = "通过";
									gridrow.Cells["testok2"].Style = success;
								}
								else
								{
									gridrow.Cells["testok2"].Value = "失败";
									gridrow.Cells["testok2"].Style = stylerror;
								}

							}
							catch
							{
							}

						}
						else if (msgid == "5")
						{
							gridrow.Cells["testok2"].Value = "测试中";

						}
						else if (msgid == "HX-gsensor")
						{
						    if (value.Contains("fail"))
							 {
								 gridrow.Cells["testok2"].Value = "失败";
								 gridrow.Cells["testok2"].Style = stylerror;

							 }
						    else
							 {
								gridrow.Cells["testok2"].Value = "通过";
								gridrow.Cells["testok2"].Style = success;

							 }

						}

						else if (msgid == "HX-sdcardstatus")
						{						   
						    if (value.Contains("sdcard ok"))
							 {
						    	 gridrow.Cells["testok2"].Value = "通过";
						    	 gridrow.Cells["testok2"].Style = success;

							 }
						    else
							 {
						    	gridrow.Cells["testok2"].Value = "失败";
						    	gridrow.Cells["testok2"].Style = stylerror;
							 }

						}
						else if (msgid == "12")
						{						    
						    if (value == "The voice has been activated")
							 {
						    	 gridrow.Cells["testok2"].Value = "通过";
						    	 gridrow.Cells["testok2"].Style = success; 
							 }
						    else
							 {
								gridrow.Cells["testok2"].Value = "失败";
								gridrow.Cells["testok2"].Style = stylerror;
							 }

						}
						else if (msgid == "31")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "麦克风和喇叭测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "请对讲，然后听机器是否有播放你的对讲声音？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok2"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
								{
									this.productRecodingSoundCheckMicform2.Close();
								}
								if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
								{
									this.productFrmManualTest2.Close();
								}
								if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
								{
									this.ProducKeyform2.Close();
								}
								RestoreParentForm();
								hidePanel2ctr();
								this.productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, sc);
								this.productRecodingSoundCheckMicform2.notshowtimer();
								this.productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform2.TopLevel = false;
								productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform2.Location = new Point(0, 0);
								this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
								productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
								productRecodingSoundCheckMicform2.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok2"].Value = "通过";
										gridrow.Cells["testok2"].Style = success;

										doManualtest2();
									}
									else
									if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok2"].Value = "失败";
										gridrow.Cells["testok2"].Style = stylerror;
										doManualtest2();
									}

								});

								this.productRecodingSoundCheckMicform2.Show();
							});
						}
						else if (msgid == "32")
						{
							if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
							{
								return;
							}
							if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
							{
								return;
							}
							this.Invoke((Action)delegate
							{
								dtGridView2.CurrentRow.Cells["testok2"].Value = "正在测试";

								RestoreParentForm();

							});
						}
						else if (msgid == "33")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "开启红外灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "红外灯开启后是否有明显效果？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok2"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
								{
									this.productRecodingSoundCheckMicform2.Close();
								}
								if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
								{
									this.productFrmManualTest2.Close();
								}
								if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
								{
									this.ProducKeyform2.Close();
								}

								RestoreParentForm();
								hidePanel2ctr();
								this.productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, sc);

								this.productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform2.TopLevel = false;
								productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform2.Location = new Point(0, 0);
								this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
								productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
								productRecodingSoundCheckMicform2.notshowtimer();
								productRecodingSoundCheckMicform2.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok2"].Value = "通过";
										gridrow.Cells["testok2"].Style = success;
										string services = "msg_id=34";
										_portManager.SendCommand(portName, services);
										doManualtest2();
									}
									else
									if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok2"].Value = "失败";
										gridrow.Cells["testok2"].Style = stylerror;
										string services = "msg_id=34";
										_portManager.SendCommand(portName, services);
										doManualtest2();
									}
								});

								this.productRecodingSoundCheckMicform2.Show();
							});

						}
						else if (msgid == "34")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "开启红外灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "红外灯关闭后是否有明显效果？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok2"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
								{
									this.productRecodingSoundCheckMicform2.Close();
								}
								if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
								{
									this.productFrmManualTest2.Close();
								}
								if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
								{
									this.ProducKeyform2.Close();
								}

								RestoreParentForm();
								hidePanel2ctr();
								this.productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, sc);

								this.productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform2.TopLevel = false;
								productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform2.Location = new Point(0, 0);
								this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
								productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
								productRecodingSoundCheckMicform2.notshowtimer();
								productRecodingSoundCheckMicform2.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok2"].Value = "通过";
										gridrow.Cells["testok2"].Style = success;

										doManualtest2();
									}
									else
									if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok2"].Value = "失败";
										gridrow.Cells["testok2"].Style = stylerror;
										doManualtest2();
									}

								});

								this.productRecodingSoundCheckMicform2.Show();
							});
						}
						else if (msgid == "35")
						{
							this.Invoke((Action)delegate
							{
								SolutionCmdModel sc = new SolutionCmdModel();
								sc.Id = 0;
								sc.CmdName = "Ledd灯测试";
								sc.TestMethod = 2;
								sc.TestMode = null;
								sc.CmdAttr = 2;
								sc.ImgSrc = null;
								sc.ListenKey = "15";
								sc.ListenValue = "15";
								sc.OrderSort = 1;
								sc.Param1 = "";
								sc.Param2 = "是否有看到Led灯在闪烁？";
								sc.ReturnKey = "";
								sc.ReturnValue = "";
								sc.SendCmd = "";
								gridrow.Cells["testok2"].Value = "正在测试";

								if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
								{
									this.productRecodingSoundCheckMicform2.Close();
								}
								if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
								{
									this.productFrmManualTest2.Close();
								}
								if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
								{
									this.ProducKeyform2.Close();
								}
								RestoreParentForm();
								hidePanel2ctr();
								this.productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, sc);
								this.productRecodingSoundCheckMicform2.notshowtimer();
								this.productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
								this.productRecodingSoundCheckMicform2.TopLevel = false;
								productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
								productRecodingSoundCheckMicform2.Location = new Point(0, 0);
								this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
								productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
								productRecodingSoundCheckMicform2.SetCallback((string result) =>
								{
								if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
									{
										gridrow.Cells["testok2"].Value = "通过";
										gridrow.Cells["testok2"].Style = success;

										doManualtest2();
									}
									else
									if (this.productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
									{
										gridrow.Cells["testok2"].Value = "失败";
										gridrow.Cells["testok2"].Style = stylerror;
										doManualtest2();
									}

								});

								this.productRecodingSoundCheckMicform2.Show();
							});
						}
						else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
						{
							// Same camera branches as slot 1, refreshing through btnrefresh2 and
							// its camera index 1.
							if (info.Contains("Camera Switch"))
							{
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									dtGridView2.CurrentCell = gridrow.Cells["testvalue2"];
									btnrefresh2.PerformClick();
									if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
									{
										this.productRecodingSoundCheckMicform2.Close();
									}
									if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
									{
										this.productFrmManualTest2.Close();
									}
									if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
									{
										this.ProducKeyform2.Close();
									}

									RestoreParentForm();
									hidePanel2ctr();
									this.productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
									this.productFrmManualTest2.setlabdescfont();
									this.productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
									this.productFrmManualTest2.TopLevel = false;
									productFrmManualTest2.Dock = DockStyle.Fill;
									productFrmManualTest2.Location = new Point(0, 0);
									this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
									productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
									productFrmManualTest2.SetCallback((string result) =>
									{
									if (this.productFrmManualTest2.FormResult == DialogResult.OK)
										{
											gridrow.Cells["testok2"].Value = "通过";
											gridrow.Cells["testok2"].Style = success;
											doManualtest2();
										}
										else
										if (this.productFrmManualTest2.FormResult == DialogResult.No)
										{
											gridrow.Cells["testok2"].Value = "失败";
											gridrow.Cells["testok2"].Style = stylerror;

											doManualtest2();
										}
									});

									this.productFrmManualTest2.Show();
								});
							}
							else if (info.Contains("Same Camera"))
							{
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									dtGridView2.CurrentCell = gridrow.Cells["testvalue2"];
									if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
									{
										this.productRecodingSoundCheckMicform2.Close();
									}
									if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
									{
										this.productFrmManualTest2.Close();
									}
									if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
									{
										this.ProducKeyform2.Close();
									}

									RestoreParentForm();
									hidePanel2ctr();
									this.productFrmManualTest2 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
									this.productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
									this.productFrmManualTest2.TopLevel = false;
									productFrmManualTest2.Dock = DockStyle.Fill;
									productFrmManualTest2.Location = new Point(0, 0);
									this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
									productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
									productFrmManualTest2.SetCallback((string result) =>
									{
									if (this.productFrmManualTest2.FormResult == DialogResult.OK)
										{
											gridrow.Cells["testok2"].Value = "通过";
											gridrow.Cells["testok2"].Style = success;
											doManualtest2();
										}
										else
										if (this.productFrmManualTest2.FormResult == DialogResult.No)
										{
											gridrow.Cells["testok2"].Value = "失败";
											gridrow.Cells["testok2"].Style = stylerror;
											doManualtest2();
										}

									});

									this.productFrmManualTest2.Show();
								});
							}
							else if (info.Contains("Not support") || info.Contains("Not online"))
							{
								this.Invoke((Action)delegate
								{
									gridrow.Selected = true;
									gridrow.Cells["testok2"].Value = ("失败");
									gridrow.Cells["testok2"].Style = stylerror;
									doManualtest2();

								});
							}
						}
						else
						{
							gridrow.Cells["testok2"].Value = "通过";
							gridrow.Cells["testok2"].Style = success;

						}




						// Slot 2 shares textBoxVersion with slot 1, so both devices are compared
						// against the first version reported.
						this.Invoke((Action)delegate
						{
							if (msgid == "HX-version")
							{
								if (textBoxVersion.Text == "")
								{
									textBoxVersion.Text = value;
								}
								else
								{
									if (textBoxVersion.Text == value)
									{
										gridrow.Cells["testok2"].Value = "通过";
										gridrow.Cells["testok2"].Style = success;
									}
									else
									{
										gridrow.Cells["testok2"].Value = "失败";
										gridrow.Cells["testok2"].Style = stylerror;
									}
								}

							}

							if (dtGridView2.Columns.Contains("testvalue2"))
							{
								dtGridView2.CurrentCell = gridrow.Cells["testvalue2"];
							}
							gridrow.Selected = true;
						});

						break;
					}
				}
			}

			// Forwards every handled reply to each open form implementing IMessageReceiver, as
			// "<info>__<msgid>" together with the port, for example "ok key=3__HX-key". This also
			// runs when the port belongs to neither slot.
			foreach (Form openForm in Application.OpenForms)
			{
				IMessageReceiver receiverForm = openForm as IMessageReceiver;
				if (receiverForm != null)
				{
					receiverForm.ReceiveMessage(info + "__" + msgid, portName);
				}
			}
		}

		/// <summary>
		/// Builds a slot's grid from an item list. If no selection exists yet, the first call opens
		/// the picker modally on the UI thread with the device's list. OK keeps the picker's
		/// returnKey, Cancel keeps the device's list with commas turned into spaces, and either way
		/// the method calls itself to build the grid for the same port. Once msgidlist is set,
		/// later calls ignore idlist, build the grid from msgidlist, and then run StartAutoTest.
		/// </summary>
		private void initDataGrid(string portName, string idlist, int keycount = 0)
        {

			if (msgidlist == "")
			{
				// While the picker is open, another call finds showtestlisting true and does
				// nothing, so that reply's list is never used.
				if (showtestlisting == false)
				{
					showtestlisting = true;
					this.Invoke((Action)delegate
					{
						if (this.IsHandleCreated)
						{
							testItemListform = new TestItemListForm(idlist, 1);
							testItemListform.BringToFront();
							// ShowDialog blocks here until the picker closes, and the thread that
							// called Invoke waits as well.
							testItemListform.ShowDialog(this);
							if (testItemListform.DialogResult == DialogResult.OK)
							{
								msgidlist = testItemListform.returnKey;
								showtestlisting = false;
								initDataGrid(portName, msgidlist,keycount);

							}
							else
							{
								msgidlist = idlist.Replace(",", " ");
								showtestlisting = false;
								initDataGrid(portName, msgidlist, keycount);
							}
						}
					});
				}
			}

			else
			{
		        // A port found in neither label gets no grid.
		        if (portName == labelusb1.Text)
				{
					Testlists1 = Testlists.ToDictionary(entry => entry.Key,
											 entry => (string)entry.Value.Clone());

					// Example: a msgidlist of "HX-version HX-gps HX-led" keeps those three
					// entries. StartAutoTest then queries the first two and, because HX-led is the
					// first manual item, begins the manual sequence.
					HashSet<string> allowedKeys = new HashSet<string>(msgidlist.Split(' '));

					var keysToRemove = Testlists1.Keys.Where(key => !allowedKeys.Contains(key)).ToList();
					foreach (var key in keysToRemove)
					{
						Testlists1.Remove(key);
					}
					presskeycount1 = keycount;
					// Resetting to 0 lets doManualtest1 start with the first not-started manual
					// row.
					CurrentTestOrderSort1 = 0;
					this.Invoke((Action)delegate
					{
						// Columns are filled in the order msgid, name, method, value, result.
						// "未开始" is the state doManualtest looks for.
						dtGridView1.Rows.Clear();
						foreach (var entry in Testlists1)
						{
							dtGridView1.Rows.Add(
									entry.Key,
								entry.Value.Split(";")[0],
								entry.Value.Split(";")[1],
								"", "未开始"
							);
						}
						dtGridView1.AllowUserToAddRows = false;
					});
					// Runs only after the grid is filled, because replies are matched to rows by
					// msgid.
					StartAutoTest(portName);

				}
				else if (portName == labelusb2.Text)
                {
					// Unit 2 keeps the same chosen items as unit 1.
					Testlists2 = Testlists.ToDictionary(entry => entry.Key,
											 entry => (string)entry.Value.Clone());
					HashSet<string> allowedKeys = new HashSet<string>(msgidlist.Split(' '));
					foreach (var key in Testlists2.Keys.Where(key => !allowedKeys.Contains(key)).ToList())
					{
						Testlists2.Remove(key);
					}

					presskeycount2 = keycount;
					CurrentTestOrderSort2 = 0;
					this.Invoke((Action)delegate
					{
						dtGridView2.Rows.Clear();
						foreach (var entry in Testlists2)
						{
							dtGridView2.Rows.Add(
									entry.Key,
								entry.Value.Split(";")[0],
								entry.Value.Split(";")[1],
								"", "未开始"
							);
						}
						dtGridView2.AllowUserToAddRows = false;
					});
					// Same start for slot 2. Its grid is filled and queried in the same table
					// order.
					StartAutoTest(portName);
				}
			}


		}

        /// <summary>
        /// Gives Testlists1/2 full copies, so they are not null before initDataGrid replaces them.
        /// </summary>
        private void TwoUsbDShowTestForm_Load(object sender, EventArgs e)
        {

            Testlists1 = Testlists.ToDictionary(entry => entry.Key,
                                     entry => (string)entry.Value.Clone());
            Testlists2 = Testlists.ToDictionary(entry => entry.Key,
                                     entry => (string)entry.Value.Clone());
        }
		/// <summary>
		/// Toggles slot 1's preview between its grid cell (panel4) and the whole middle area
		/// (panel2). The button text holds the state. BringToFront puts the moved panel above the
		/// table layout that also fills panel2.
		/// </summary>
		private void btnfull1_Click(object sender, EventArgs e)
		{
			if (btnfull1.Text == "全屏")
			{
				// 直接拿走panelVideo1
				panel4.Controls.Remove(panelVideo1);

				// 加到新位置 或 保存备用
				panel2.Controls.Add(panelVideo1);
				panelVideo1.Dock = DockStyle.Fill;
				panelVideo1.Location = new Point(0, 0);
				panelVideo1.BringToFront(); // 放到最顶层

				btnfull1.Text = "退出全屏";
			}
			else
			{
				// 拿走
				panel2.Controls.Remove(panelVideo1);

				// 加回去
				panel4.Controls.Add(panelVideo1);
				panelVideo1.Dock = DockStyle.Fill;
				panelVideo1.Location = new Point(0, 0);
				panelVideo1.BringToFront();

				btnfull1.Text = "全屏";
			}
		}

		/// <summary>
		/// Same toggle for slot 2, moving panelVideo2 between panel6 and panel2.
		/// </summary>
		private void btnfull2_Click(object sender, EventArgs e)
		{
			if (btnfull2.Text == "全屏")
			{
				// 直接拿走panelVideo2
				panel6.Controls.Remove(panelVideo2);

				// 加到新位置 或 保存备用
				panel2.Controls.Add(panelVideo2);
				panelVideo2.Dock = DockStyle.Fill;
				panelVideo2.Location = new Point(0, 0);
				panelVideo2.BringToFront(); // 放到最顶层

				btnfull2.Text = "退出全屏";
			}
			else
			{
				// 拿走
				panel2.Controls.Remove(panelVideo2);

				// 加回去
				panel6.Controls.Add(panelVideo2);
				panelVideo2.Dock = DockStyle.Fill;
				panelVideo2.Location = new Point(0, 0);
				panelVideo2.BringToFront();

				btnfull2.Text = "全屏";
			}
		}
        /// <summary>
        /// Restarts slot 1's camera. It shows a black frame, waits one second, starts camera index
        /// 0 again for the slot's port, and switches to StretchImage. Nothing happens while slot 1
        /// has no port.
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {
			if(labelusb1.Text != "")
			{
                Bitmap absolutelyBlackImage = new Bitmap(1, 1);
                absolutelyBlackImage.SetPixel(0, 0, Color.Black);
                pictureBox1.Image = absolutelyBlackImage;
                // The pause is an await, so the UI stays responsive between blanking the picture
                // and restarting the stream.
                await Task.Delay(1000);
                _cameraManager.StartCameraBySerialPort(labelusb1.Text, 0);
                // 强制刷新
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage; 
            }
		}
        /// <summary>
        /// Like btnrefresh1_Click but for camera index 1, without the one-second wait.
        /// </summary>
        private async void btnrefresh2_Click(object sender, EventArgs e)
        {
			if (labelusb2.Text != "")
			{
                Bitmap absolutelyBlackImage = new Bitmap(1, 1);
                absolutelyBlackImage.SetPixel(0, 0, Color.Black);
                pictureBox2.Image = absolutelyBlackImage;

                var portindex = _portManager.GetActivePorts().IndexOf(labelusb2.Text);

                _cameraManager.StartCameraBySerialPort(labelusb2.Text, 1);
                // 强制刷新
                pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage; 
            }

		}

		/// <summary>
		/// Starts or retests the current row of slot 1, and doManualtest1 also calls it directly.
		/// It uses CurrentRow rather than the clicked cell, and records the row index in
		/// CurrentTestOrderSort1 so the automatic sequence continues after this row. HX-led opens
		/// the LED question, HX-key runs the key test, and id "99" opens the final check. Any other
		/// item is simply queried again.
		/// </summary>
		private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dtGridView1.CurrentRow == null)
			{
				return;
			}
			string portName = labelusb1.Text;
			// Rows come only from initDataGrid, which always fills the msgid cell.
			string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;

            // Id "99" closes slot 1's panels, fails the Wi-Fi row if it is still in progress, and
            // opens the final results panel.
            if (msgid == "99")
			{
				if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
				{
					this.productRecodingSoundCheckMicform1.Close();
				}
				if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
				{
					this.productFrmManualTest1.Close();
				}
				if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
				{
					this.ProducKeyform1.Close();
				}

				dtGridView1.CurrentRow.Cells["testok"].Value = "正在测试";
				showWifiDBResult(portName, "5", "");

				showTestisOKForm(portName);
            }
			else if (msgid == "HX-led")
			{
				// Invoke from the UI thread runs inline. The returned panel is kept so later steps
				// can close it.
				this.Invoke((Action)delegate
				{
					this.productRecodingSoundCheckMicform1 = showLedForm(dtGridView1, "testok", portName, splitContainer2.Panel1, hidePanel1ctr, doManualtest1, productRecodingSoundCheckMicform1);
				});
			}
            else if (msgid == "HX-key")
            {
				// HX-key_num is requested first, so its reply sets keynum and the panel's key name
				// before the key reply is judged.
				var services = "$HX-key_num:?";
				_portManager.SendCommand(portName, services);

				if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
				{
					this.productRecodingSoundCheckMicform1.Close();
				}
				if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
				{
					this.productFrmManualTest1.Close();
				}
				if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
				{
					this.ProducKeyform1.Close();
				}
                // The row is marked before the panel opens. The panel's answer or the HX-key reply
                // replaces this mark.
                dtGridView1.CurrentRow.Cells["testok"].Value = "正在测试";
                SolutionCmdModel sc = new SolutionCmdModel();
                sc.Id = 1;
                sc.CmdName = "按键测试";
                sc.TestMethod = 2;
                sc.TestMode = null;
                sc.CmdAttr = 2;
                sc.ImgSrc = null;
                sc.ListenKey = "0";
                sc.ListenValue = msgid;
                sc.OrderSort = 1;
                sc.Param1 = "";
                sc.Param2 = "按键测试";
                sc.ReturnKey = "";
                sc.ReturnValue = "";
                sc.SendCmd = this.presskeycount1.ToString();
                DataGridViewCellStyle successvalue = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,               // 成功：绿色文字
                    Font = new Font(dtGridView1.Font, FontStyle.Bold)
                };

                DataGridViewCellStyle stylerrorvalue = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,                 // 错误：红色文字
                    Font = new Font(dtGridView1.Font, FontStyle.Bold)
                };
                RestoreParentForm();
                hidePanel1ctr();
                this.ProducKeyform1 = new ProducKeyON("1", portName, sc);
                this.ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                this.ProducKeyform1.TopLevel = false;
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                ProducKeyform1.Size = splitContainer2.Panel1.ClientSize;
                // Answers are written to whichever row is current when the operator answers.
                ProducKeyform1.SetCallback((string result) =>
                {
					if (this.ProducKeyform1.FormResult == DialogResult.OK)
					{
						dtGridView1.CurrentRow.Cells["testok"].Value = "通过";
						dtGridView1.CurrentRow.Cells["testok"].Style = successvalue;
						doManualtest1();
					}
					else
					if (this.ProducKeyform1.FormResult == DialogResult.No)
					{
						dtGridView1.CurrentRow.Cells["testok"].Value = "失败";
						dtGridView1.CurrentRow.Cells["testok"].Style = stylerrorvalue;
						doManualtest1();
					}

				});

				this.ProducKeyform1.Show();
				// Blocks the UI thread for 500 ms between showing the panel and asking the device
				// for a key press.
				Thread.Sleep(500);
				services = "$HX-key:?";
				_portManager.SendCommand(portName, services);


			}
			else
			{
				if (this.productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
				{
					this.productRecodingSoundCheckMicform1.Close();
				}
				if (this.productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
				{
					this.productFrmManualTest1.Close();
				}
				if (this.ProducKeyform1 != null && ProducKeyform1.Visible == true)
				{
					this.ProducKeyform1.Close();
				}
				hidePanel1ctr();
				// Any other row is retested by sending "$<key>:?". The reply handler then
				// fills the result.
				string services = "$" + msgid + ":?";
				_portManager.SendCommand(portName, services);
				Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
				dtGridView1.CurrentRow.Cells["testok"].Value = "正在测试";

				return;
			}
		}
		/// <summary>
		/// The "HX-led" step of either unit: the LED question is shown in the unit's panel, and the
		/// operator's answer sets the row and runs the unit's next manual item. Returns the new panel.
		/// </summary>
		private ProductRecodingSoundCheckMic showLedForm(DataGridView grid, string testok, string portName, Control panel, Action hidePanel, Action next, ProductRecodingSoundCheckMic form)
		{
			SolutionCmdModel sc = new SolutionCmdModel();
			sc.Id = 0;
			sc.CmdName = "Ledd灯测试";
			sc.TestMethod = 2;
			sc.TestMode = null;
			sc.CmdAttr = 2;
			sc.ImgSrc = null;
			sc.ListenKey = "15";
			sc.ListenValue = "15";
			sc.OrderSort = 1;
			sc.Param1 = "";
			sc.Param2 = "是否有看到Led灯在闪烁？";
			sc.ReturnKey = "";
			sc.ReturnValue = "";
			sc.SendCmd = "";
            DataGridViewCellStyle success = new DataGridViewCellStyle
            {
                ForeColor = Color.Green,               // 成功：绿色文字
                Font = new Font(grid.Font, FontStyle.Bold)
            };

            DataGridViewCellStyle stylerror = new DataGridViewCellStyle
            {
                ForeColor = Color.Red,                 // 错误：红色文字
                Font = new Font(grid.Font, FontStyle.Bold)
            };
            // The callback below reads grid.CurrentRow when the operator answers, so it follows
            // whatever row is current then.
            grid.CurrentRow.Cells[testok].Value = "正在测试";

            // Only a visible previous panel is closed. A hidden one is left alone.
            if (form != null && form.Visible == true)
			{
				form.Close();
			}

			RestoreParentForm();
			hidePanel();
			// The caller's field is updated only through the return value. The callback checks
			// this local instance.
			form = new ProductRecodingSoundCheckMic("-1", portName, sc);
			form.FormBorderStyle = FormBorderStyle.None;
			form.TopLevel = false;
			form.Dock = DockStyle.Fill;
			form.Location = new Point(0, 0);
			panel.Controls.Add(form);
			form.Size = panel.ClientSize;
			form.notshowtimer();
			form.SetCallback((string result) =>
			{
			if (form.FormResult == DialogResult.OK)
				{
					grid.CurrentRow.Cells[testok].Value = "通过";
					grid.CurrentRow.Cells[testok].Style = success;

					next();
				}
				else
				if (form.FormResult == DialogResult.No)
				{

					grid.CurrentRow.Cells[testok].Value = "失败";
					grid.CurrentRow.Cells[testok].Style = stylerror;
					next();
				}

			});

			form.Show();
			return form;
		}
		/// <summary>
		/// Slot 2 version of dtGridView1_CellContentClick. Unlike slot 1, its final branch leaves
		/// open panels and the upper pane as they are.
		/// </summary>
		private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dtGridView2.CurrentRow == null)
			{
				return;
			}
			string portName = labelusb2.Text;
			string msgid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            if (msgid == "99")
            {
                if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                {
                    this.productRecodingSoundCheckMicform2.Close();
                }
                if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                {
                    this.productFrmManualTest2.Close();
                }
                if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
                {
                    this.ProducKeyform2.Close();
                }

                dtGridView2.CurrentRow.Cells["testok2"].Value = "正在测试";
                showWifiDBResult(portName, "5", "");
                showTestisOKForm(portName);
            }
          
            else if (msgid == "HX-led")
			{
				this.Invoke((Action)delegate
				{
					this.productRecodingSoundCheckMicform2 = showLedForm(dtGridView2, "testok2", portName, splitContainer3.Panel1, hidePanel2ctr, doManualtest2, productRecodingSoundCheckMicform2);
				});
			}
            else if (msgid == "HX-key")
			{
				var services = "$HX-key_num:?";
				_portManager.SendCommand(portName, services);

				if (this.productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
				{
					this.productRecodingSoundCheckMicform2.Close();
				}
				if (this.productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
				{
					this.productFrmManualTest2.Close();
				}
				if (this.ProducKeyform2 != null && ProducKeyform2.Visible == true)
				{
					this.ProducKeyform2.Close();
				}

                dtGridView2.CurrentRow.Cells["testok2"].Value = "正在测试";
                SolutionCmdModel sc = new SolutionCmdModel();
                sc.Id = 1;
                sc.CmdName = "按键测试";
                sc.TestMethod = 2;
                sc.TestMode = null;
                sc.CmdAttr = 2;
                sc.ImgSrc = null;
                sc.ListenKey = "0";
                sc.ListenValue = msgid;
                sc.OrderSort = 1;
                sc.Param1 = "";
                sc.Param2 = "按键测试";
                sc.ReturnKey = "";
                sc.ReturnValue = "";
                sc.SendCmd = this.presskeycount2.ToString();

                DataGridViewCellStyle successvalue = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,               // 成功：绿色文字
                    Font = new Font(dtGridView2.Font, FontStyle.Bold)
                };

                DataGridViewCellStyle stylerrorvalue = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,                 // 错误：红色文字
                    Font = new Font(dtGridView2.Font, FontStyle.Bold)
                };
                RestoreParentForm();
                hidePanel2ctr();
                this.ProducKeyform2 = new ProducKeyON("1", portName, sc);
                this.ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                this.ProducKeyform2.TopLevel = false;
                ProducKeyform2.Dock = DockStyle.Fill;
                ProducKeyform2.Location = new Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize;
                ProducKeyform2.SetCallback((string result) =>
                {
					if (this.ProducKeyform2.FormResult == DialogResult.OK)
					{
						dtGridView2.CurrentRow.Cells["testok2"].Value = "通过";
						dtGridView2.CurrentRow.Cells["testok2"].Style = successvalue;
						doManualtest2();
					}
					else
					if (this.ProducKeyform2.FormResult == DialogResult.No)
					{
						dtGridView2.CurrentRow.Cells["testok2"].Value = "失败";
						dtGridView2.CurrentRow.Cells["testok2"].Style = stylerrorvalue;
						doManualtest2();
					}

				});

				this.ProducKeyform2.Show();
				Thread.Sleep(500);
				services = "$HX-key:?";
				_portManager.SendCommand(portName, services);

			}
			else
			{
				// Retest for slot 2 only sends the query and marks the row. The reply handler
				// writes the result.
				string services = "$" + msgid + ":?";
				_portManager.SendCommand(portName, services);
				Log.Error($"[{portName} 发送] {services}{Environment.NewLine}");
				dtGridView2.CurrentRow.Cells["testok2"].Value = "正在测试";
				return;
			}
		}
        /// <summary>
        /// Every 3000 ms, re-sends handshakes to ports that hold no slot. With two active ports and
        /// slot 1 free, the port that is not slot 2's is re-handshaken: every tick if slot 1's grid
        /// still has rows, or every fifth tick if it is empty. Slot 2's mirror checks run only when
        /// slot 1 is not free with an empty grid. With two ports, nothing is sent unless the other
        /// slot holds one of them. Other port counts than two or three do nothing.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
			if (_portManager != null)
			{
				if (_portManager.GetActivePorts().Count == 2)
				{
					if (dotest1 == false && dtGridView1.Rows.Count > 0)
					{
						if (labelusb2.Text == _portManager.GetActivePorts()[0])
						{
							Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
							SendCheckCMD(_portManager.GetActivePorts()[1]);
						}
						else
						if (labelusb2.Text == _portManager.GetActivePorts()[1])
						{
							Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
							SendCheckCMD(_portManager.GetActivePorts()[0]);
						}
					}
					if (dotest1 == false && dtGridView1.Rows.Count == 0)
					{
						waittimes1++;
						// Example: slot 1 is free with an empty grid and slot 2 holds one of the
						// two ports. Ticks 1 to 4 only count, and tick 5 re-sends to the other
						// port and resets the count.
						if (waittimes1 >= 5)
						{
							if (labelusb2.Text == _portManager.GetActivePorts()[0])
							{
								Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
								SendCheckCMD(_portManager.GetActivePorts()[1]);
							}
							else
							if (labelusb2.Text == _portManager.GetActivePorts()[1])
							{
								Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
								SendCheckCMD(_portManager.GetActivePorts()[0]);
							}
							waittimes1 = 0;
						}
					}
					else
					if (dotest2 == false && dtGridView2.Rows.Count > 0)
					{
						if (labelusb1.Text == _portManager.GetActivePorts()[0])
						{
							Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
							SendCheckCMD(_portManager.GetActivePorts()[1]);
						}
						else
						if (labelusb1.Text == _portManager.GetActivePorts()[1])
						{
							Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
							SendCheckCMD(_portManager.GetActivePorts()[0]);
						}
					}
					else
					if (dotest2 == false && dtGridView2.Rows.Count == 0)
					{
						waittimes2++;
						if (waittimes2 >= 5)
						{
							if (labelusb1.Text == _portManager.GetActivePorts()[0])
							{
								Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
								SendCheckCMD(_portManager.GetActivePorts()[1]);
							}
							else
							if (labelusb1.Text == _portManager.GetActivePorts()[1])
							{
								Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
								SendCheckCMD(_portManager.GetActivePorts()[0]);
							}
							waittimes2 = 0;
						}
					}
					else
					{
						// Reached when neither slot is waiting, so both counters restart.
						waittimes1 = 0;
						waittimes2 = 0;
					}
				}
				else
				if (_portManager.GetActivePorts().Count == 3)
				{
					// With three active ports, and only while the free slot's grid still has rows,
					// every port except the other slot's is re-handshaken on each tick.
					if (dotest1 == false && dtGridView1.Rows.Count > 0)
					{
						var item1 = _portManager.GetActivePorts().Where(item => item != labelusb2.Text).ToList();
						foreach (var item in item1)
						{
							Log.Error("启动重连=" + item);
							SendCheckCMD(item);
						}
					}
					else
					if (dotest2 == false && dtGridView2.Rows.Count > 0)
					{
						var item1 = _portManager.GetActivePorts().Where(item => item != labelusb1.Text).ToList();
						foreach (var item in item1)
						{
							Log.Error("启动重连=" + item);
							SendCheckCMD(item);
						}
					}
				}
			}


		}

        /// <summary>
        /// Lets the operator edit msgidlist once a device has sent a list. Grids built afterwards
        /// use the new selection. The picker is opened with 0 as its second argument, where
        /// initDataGrid passes 1. The button is hidden in the designer.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
			if (msgidlist != "")
			{
				testItemListform = new TestItemListForm(msgidlist, 0);
				testItemListform.ShowDialog();
				if (testItemListform.DialogResult == DialogResult.OK)
				{
					msgidlist = testItemListform.returnKey;
				}
			}
			else
			{
				AutoClosingMessageBox.Show("请先通过usb连接测试机器", "提示", 40000);
			}
        }

        private void dtGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Walks the Wi-Fi snapshot for networks whose SSID contains wifipre, strongest first. It
        /// sends the signal of the network named wifiname1 to slot 1's row "5", or of the one named
        /// wifiname2 to slot 2's. Every matching entry overwrites the row, so two entries of one
        /// SSID with signals 70 and 40 are handled 70 then 40, and the row ends with 40, which
        /// passes as |40| ≤ 55. If both devices report the same SSID, only slot 1 is updated.
        /// </summary>
        private void ScanWifiList()
		{
			var devices = WifiScan.WifiDevice.List();
			foreach (var device in devices)
			{
				// Null entries sort as signal 0 and are then skipped by the null check.
				foreach (var wifi in device.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
				{
					if (wifi != null)
					{
						if (wifi.SSID.Contains(wifipre))
						{
							Log.Information("找到机器SSID " + wifi.SSID);
							WifiScan.DevWifi dev = new WifiScan.DevWifi();
							dev.Signal = wifi.Signal;
							dev.SSID = wifi.SSID;
							dev.BSSID = wifi.BSSID;
							dev.testcout = 1;
							// SSID matching is exact. A network matching neither stored name is
							// only logged.
							if (wifi.SSID == wifiname1)
							{
								if (wifiname1 != "")
									showWifiDBResult(labelusb1.Text, "5", dev.Signal.ToString());
							}
							else
							if (wifi.SSID == wifiname2)
							{
								if (wifiname2 != "")
								showWifiDBResult(labelusb2.Text, "5", dev.Signal.ToString());
							}

						}
					}

				}
			}
		}
        /// <summary>
        /// Runs the scan on the pool and swallows any error, including a non-numeric signal
        /// rejected by showWifiDBResult, whose Invoke rethrows here. The tick does not wait for the
        /// task, so a scan lasting longer than 3000 ms overlaps the next one.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
			Task.Run(() =>
			{
				try
				{
					// With no wireless interface there is no scan, so row "5" stays in progress
					// until the final check fails it.
					if (LocalnetworkInterfacelist.Count > 0)
					{
						WifiScan.WifiApi.Snapshoot(wifipre);
						ScanWifiList();
					}
				}
				catch (Exception)
				{
				}
			});
		}
	}
}
