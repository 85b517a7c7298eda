/*
 * Runs a visual inspection dialog in which an operator marks a unit as passing, or picks
 * appearance defects from a fixed grid, and then submits. The constructor builds the designer
 * controls and fills the grid with defect rows. Ticking a check cell switches the form into defect
 * mode, while choosing the pass option disables the grid and clears every tick. Submitting, by
 * button or by a matching remote message passed to ReceiveMessage, joins the ticked rows into
 * comma-separated name and code strings, hands them to the callback set by SetCallback and closes
 * the form.
 */
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class FrmProductionTestVisual : Form, IMessageReceiver
    {
        /// <summary>
        /// Cleared by UnselectAllRows; no other code shown here reads or sets it.
        /// </summary>
        private bool isHeaderChecked = false;
        /// <summary>
        /// ReceiveMessage acts only on messages whose sender address is contained in this string.
        /// </summary>
        private string IP;
        /// <summary>
        /// Receives the joined defect names and codes when the form is submitted; if it is null,
        /// the form just closes.
        /// </summary>
        private Action<string, string> _callback;
        public void SetCallback(Action<string, string> callback)
        {
            _callback = callback;
        }
        /// <summary>
        /// Numeric text of a FetchType value; ReceiveMessage parses it with int.Parse, so it must
        /// hold an integer or that call throws.
        /// </summary>
        private string fetchType = "0";
        /// <summary>
        /// Message text that triggers a remote submit, compared for exact equality with the
        /// incoming text.
        /// </summary>
        public string okkeystr = "";
        public string nokeystr = "";
        public FrmProductionTestVisual(string sfetchType, string ip)
        {
            IP = ip;
            fetchType = sfetchType;
            // The grid only exists after InitializeComponent, so rows can be added only after this
            // call.
            InitializeComponent();
            AddSampleData();
        }

        private void SetupDataGridView()
        {
            // Builds its own three columns with names that differ from the designer's ColumnCheck,
            // ColumnName and ColumnCode, then fills the rows and sets edit-on-enter.
            DataGridViewCheckBoxColumn chkColumn = new DataGridViewCheckBoxColumn
            {
                HeaderText = "选择",
                Name = "CheckBoxColumn",
                Width = 60
            };

            DataGridViewTextBoxColumn nameColumn = new DataGridViewTextBoxColumn
            {
                HeaderText = "不良名称",
                Name = "NameColumn",
                Width = 150
            };

            DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn
            {
                HeaderText = "不良代码",
                Name = "CodeColumn",
                Width = 150
            };

            dataGridView1.Columns.AddRange(chkColumn, nameColumn, codeColumn);
            AddSampleData();
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
        }

        private void AddSampleData()
        {
            // Values are positional and follow the designer column order: check state, defect
            // name, defect code. Every row starts unticked.
            dataGridView1.Rows.Add(false, "TYPE-C舌片破损", "TYPE-CBS");
            dataGridView1.Rows.Add(false, "USB夹异物", "ZSTXX");
            dataGridView1.Rows.Add(false, "漏装指示灯", "LZZSD");
            dataGridView1.Rows.Add(false, "指示灯下陷", "ZSDXX");
            dataGridView1.Rows.Add(false, "LED灯不亮", "LEDDBL");
            dataGridView1.Rows.Add(false, "镜头粘胶", "JDZJ"); 
            dataGridView1.Rows.Add(false, "镜头异物", "JTYW");
            dataGridView1.Rows.Add(false, "前镜头模组玻璃划伤", "QJTMZBLHS");
            dataGridView1.Rows.Add(false, "液晶屏内有异物", "YJPNYYW"); 
            dataGridView1.Rows.Add(false, "显示屏露光", "XSPLG"); 
            dataGridView1.Rows.Add(false, "TP漏光", "TPLG");
            dataGridView1.Rows.Add(false, "TP夹异物", "YW");
            dataGridView1.Rows.Add(false, "液晶屏表面有异物", "YJPBMYW");   
            dataGridView1.Rows.Add(false, "屏暗", "PA"); 
            dataGridView1.Rows.Add(false, "屏白印", "PBY"); 
            dataGridView1.Rows.Add(false, "触摸TP破角", "TPPJ"); 
            dataGridView1.Rows.Add(false, "屏内异物", "PNYW"); 
            dataGridView1.Rows.Add(false, "防尘网下陷", "FCWXX"); 
            dataGridView1.Rows.Add(false, "防尘网破损", "FCWPS"); 
            dataGridView1.Rows.Add(false, "漏贴防尘网", "LTFCW"); 
            dataGridView1.Rows.Add(false, "按键卡死", "AJKS"); 
            dataGridView1.Rows.Add(false, "按键无手感", "AJWSG"); 
            dataGridView1.Rows.Add(false, "按键下陷", "AJXX"); 
            dataGridView1.Rows.Add(false, "按键不灵敏", "AJBLH"); 
            dataGridView1.Rows.Add(false, "按键破损", "AJPS"); 
            dataGridView1.Rows.Add(false, "底壳破损", "DKBS"); 
            dataGridView1.Rows.Add(false, "底壳鼓包", "DKGB"); 
            dataGridView1.Rows.Add(false, "底壳压伤", "DKYS"); 
            dataGridView1.Rows.Add(false, "装饰条划伤", "ZSTHS"); 
            dataGridView1.Rows.Add(false, "装饰条下陷", "ZSTXX");
            dataGridView1.Rows.Add(false, "面壳掉漆", "MKDX"); 
            dataGridView1.Rows.Add(false, "面壳发白", "MKFB"); 
            dataGridView1.Rows.Add(false, "面壳缺胶", "MKQJ"); 
            dataGridView1.Rows.Add(false, "面壳灯孔位漏光", "MKDKLG"); 
            dataGridView1.Rows.Add(false, "外壳漏光", "WKLG"); 
            dataGridView1.Rows.Add(false, "合壳有段差", "HKYDC"); 
            dataGridView1.Rows.Add(false, "底壳掉皮", "DKDP"); 
            dataGridView1.Rows.Add(false, "底壳丝印不良", "DKSYBL"); 
            dataGridView1.Rows.Add(false, "卡槽露线", "KCLX"); 
            dataGridView1.Rows.Add(false, "卡槽不弹卡", "KCBTK");
            dataGridView1.Rows.Add(false, "卡槽不锁卡", "KCBSK");
            dataGridView1.Rows.Add(false, "支架壳破损", "ZJBS");
            dataGridView1.Rows.Add(false, "机内异响", "JNYX");
            dataGridView1.Rows.Add(false, "漏打螺丝", "LDLS");
            dataGridView1.Rows.Add(false, "螺帽破损", "LMBS");
        }


        private void UnselectAllRows()
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // AllowUserToAddRows is false, so the grid has no new-row placeholder; the
                // IsNewRow test skips it if that setting changes.
                if (!row.IsNewRow && row.Cells["ColumnCheck"] != null)
                {
                    row.Cells["ColumnCheck"].Value = false;
                }
            }
            isHeaderChecked = false;
            // Forces a repaint so the cleared ticks show at once.
            dataGridView1.Invalidate();
        }






        private void radioButtonError_CheckedChanged(object sender, EventArgs e)
        {
            // The two radio buttons share the form as their container, so they are mutually
            // exclusive and this handler fires on both check and uncheck. The grid accepts input
            // only in defect mode.
            dataGridView1.Enabled = radioButtonError.Checked;
            if (!radioButtonError.Checked)
            {
                // Clearing every tick when the operator switches to pass means a passing submit
                // sends two empty strings.
                UnselectAllRows();
            }
        }



        /// <summary>
        /// 获取选中的缺陷信息
        /// </summary>
        /// <returns>返回一个包含名称和代码的元组</returns>
        public (string names, string codes) GetSelectedDefects()
        {
            List<string> nameList = new List<string>();
            List<string> codeList = new List<string>();

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // Columns are read by index (0 check, 1 name, 2 code), so reordering the designer
                // columns changes what is read here.
                if (!row.IsNewRow && row.Cells[0].Value != null && (bool)row.Cells[0].Value == true)
                {
                    string name = row.Cells[1].Value?.ToString() ?? "";
                    string code = row.Cells[2].Value?.ToString() ?? "";

                    // A row is included only if both its name and its code are non-empty, which
                    // keeps the two lists the same length and in matching order.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(code))
                    {
                        nameList.Add(name);
                        codeList.Add(code);
                    }
                }
            }

            // For example, ticking 屏暗 and 屏白印 gives ("屏暗,屏白印", "PA,PBY"); with nothing ticked both
            // strings are empty.
            string selectedDefectName = string.Join(",", nameList);
            string selectedDefectCode = string.Join(",", codeList);

            return (selectedDefectName, selectedDefectCode);
        }

        /// <summary>
        /// 处理选中的数据
        /// </summary>
        private void ProcessSelectedData()
        {
            var (names, codes) = GetSelectedDefects();

            if (_callback != null)
            {
                // The callback runs before Close, so the caller gets the result while the form is
                // still open.
                _callback(names, codes);
            }

            this.Close();
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            ProcessSelectedData();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                // Clicks on the check column are toggled by hand: the current value is read,
                // inverted, and committed with EndEdit.
                dataGridView1.BeginEdit(false);

                if (dataGridView1.Rows[e.RowIndex].Cells[0] is DataGridViewCheckBoxCell chk)
                {
                    bool currentValue = chk.Value != null && (bool)chk.Value;
                    chk.Value = !currentValue;
                    dataGridView1.EndEdit();
                    // Ticking a box, but not unticking one, switches the form into defect mode.
                    // This fires radioButtonError_CheckedChanged, which enables the grid.
                    if (!currentValue)
                    {
                        radioButtonError.Checked = true;
                    }
                }
            }
        }

        public async void ReceiveIPMessage(string ip)
        {
        }

        /// <summary>
        /// May be called off the UI thread, so each submit is marshalled with BeginInvoke.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (IP != null)
            {
                if (IP.Contains(fromip))
                {
                    if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                    {
                        System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                        // With no resolver, external entities and DTDs are not fetched while the
                        // serial payload is parsed. A payload that is not well-formed XML is
                        // ignored.
                        xmldoc.XmlResolver = null;
                        try
                        {
                            xmldoc.LoadXml(message);
                        }
                        catch (System.Xml.XmlException)
                        {
                            return;
                        }
                        // Expects a root element named Function with a child element named String;
                        // any other shape leaves ss3 null, and nothing happens.
                        var ss2 = "Function/String";
                        var ss3 = xmldoc.SelectSingleNode(ss2);
                        if (ss3 != null)
                        {
                            var stringtxt = ss3.InnerText.ToString();
                            if (stringtxt == okkeystr)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    // The Enabled check is made on the UI thread. PerformClick
                                    // then runs buttonOK_Click, which submits and closes the form
                                    // the same way a manual click does.
                                    if (buttonOK.Enabled)
                                    {
                                        buttonOK.PerformClick();
                                    }
                                }));
                            }
                            else if (stringtxt == nokeystr)
                            {
                            }
                        }
                    }
                    else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                    {
                        // In text mode the whole message must equal okkeystr exactly.
                        string stringtxt = message;
                        if (stringtxt == okkeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (buttonOK.Enabled)
                                {
                                    buttonOK.PerformClick();
                                }
                            }));
                        }
                        else if (stringtxt == nokeystr)
                        {
                        }
                    }
                    else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                    {
                        // The message is compared whole against okkeystr; it is not parsed as
                        // JSON.
                        string stringtxt = message;
                        if (stringtxt == okkeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (buttonOK.Enabled)
                                {
                                    buttonOK.PerformClick();
                                }
                            }));
                        }
                        else if (stringtxt == nokeystr)
                        {
                        }
                    }
                }
            }
        }
    }
}
