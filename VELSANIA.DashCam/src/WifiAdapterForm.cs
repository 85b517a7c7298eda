/*
 * Lets the user choose two different wireless adapters, one for internet access and one for the
 * camera, and stores both names in a JSON settings file. The constructor lists every adapter name
 * in both drop-downs and then preselects the names saved in the file. The two selection handlers
 * share _suppressSelection and the remembered previous picks. When a new pick matches the other
 * list, the changed list is reverted without the handlers running again. Saving edits the file's
 * text in place instead of reserializing it.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using static VELSANIA.DashCam.Production.WifiConnector;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    internal class WifiAdapterForm : Form
    {
        private GroupBox groupBox1;
        private ComboBox comboBoxLocal;
        private Button button1;
        private GroupBox groupBox3;
        private ComboBox comboBoxNet;
        private readonly string _configFilePath;
        /// <summary>
        /// Set while the code itself changes a selection, so the handlers ignore those changes.
        /// </summary>
        private bool _suppressSelection;
        /// <summary>
        /// Last accepted choice of each list, restored when a new pick matches the other list;
        /// empty when nothing is picked.
        /// </summary>
        private string _prevNetItem = "";
        private string _prevLocalItem = "";
        public WifiAdapterForm(IList<WirelessNetworkInterface> networkInterfaces, string configFilePath)
        {
            _configFilePath = configFilePath;
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            FillNetworkInterfaces(networkInterfaces);
            LoadConfiguredAdapterSelection(networkInterfaces);
        }

        private void LoadConfiguredAdapterSelection(IList<WirelessNetworkInterface> networkInterfaces)
        {
            try
            {
                // Raised first so that preselecting one list does not run the clash check against
                // the other.
                _suppressSelection = true;
                // Because the file is optional, a missing file gives no values, both keys fall
                // back to empty and nothing is preselected.
                var configuration = new ConfigurationBuilder()
                    .SetBasePath(Path.GetDirectoryName(_configFilePath) ?? ".")
                    .AddJsonFile(Path.GetFileName(_configFilePath), optional: true, reloadOnChange: false)
                    .Build();

                string wlanNet = configuration?["WLANNet"] ?? "";
                string wlanDevice = configuration?["WLANDevice"] ?? "";

                // A saved name is applied only if that adapter is still present and the two saved
                // names differ; if both keys name the same adapter, both lists stay unselected.
                if (networkInterfaces.Any(item => item.Name == wlanNet) && wlanNet != wlanDevice)
                {
                    comboBoxNet.SelectedItem = wlanNet;
                }

                if (networkInterfaces.Any(item => item.Name == wlanDevice) && wlanDevice != wlanNet)
                {
                    comboBoxLocal.SelectedItem = wlanDevice;
                }
            }
            catch (Exception ex)
            {
                Log.Error("加载无线网卡配置失败: " + ex.Message);
            }
            finally
            {
                // Runs even after a failure, so the handlers resume with the previous picks taken
                // from what is actually selected.
                _suppressSelection = false;
                _prevNetItem = comboBoxNet.SelectedItem as string ?? "";
                _prevLocalItem = comboBoxLocal.SelectedItem as string ?? "";
            }
        }

        private void FillNetworkInterfaces(IList<WirelessNetworkInterface> networkInterfaces)
        {
            comboBoxLocal.Items.Clear();
            comboBoxNet.Items.Clear();

            foreach (var networkInterface in networkInterfaces)
            {
                comboBoxLocal.Items.Add(networkInterface.Name);
                comboBoxNet.Items.Add(networkInterface.Name);
            }
        }

        private void comboBoxNet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_suppressSelection) return;
            var selectedNetItem = comboBoxNet.SelectedItem as string;
            if (selectedNetItem != null)
            {
                var localItem = comboBoxLocal.SelectedItem as string;
                // Ordinal comparison, so names must match exactly, case included.
                if (localItem != null && string.Equals(selectedNetItem, localItem, StringComparison.Ordinal))
                {
                    _suppressSelection = true;
                    comboBoxNet.SelectedItem = _prevNetItem;
                    _suppressSelection = false;
                    MessageBox.Show(@"上网和连相机不能使用同一张无线网卡", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Reached when there is no clash, including when the other list has no pick yet.
            _prevNetItem = comboBoxNet.SelectedItem as string ?? "";
        }

        private void comboBoxLocal_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_suppressSelection) return;
            var selectedNetItem = comboBoxNet.SelectedItem as string;
            if (selectedNetItem != null)
            {
                var localItem = comboBoxLocal.SelectedItem as string;
                if (localItem != null && string.Equals(selectedNetItem, localItem, StringComparison.Ordinal))
                {
                    _suppressSelection = true;
                    comboBoxLocal.SelectedItem = _prevLocalItem;
                    _suppressSelection = false;
                    MessageBox.Show(@"上网和连相机不能使用同一张无线网卡", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            _prevLocalItem = comboBoxLocal.SelectedItem as string ?? "";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Both lists need a pick before saving.
            if(comboBoxLocal.SelectedIndex < 0 || comboBoxNet.SelectedIndex < 0)
            {
                MessageBox.Show(@"请先选择上网和连相机分别使用的无线网卡", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);           
                return;
            }

            if (string.Equals(comboBoxNet.Text, comboBoxLocal.Text, StringComparison.Ordinal))
            {
                MessageBox.Show(@"上网和连相机不能使用同一张无线网卡", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                SaveSettings(new Dictionary<string, string>
                {
                    { "WLANNet", comboBoxNet.Text },
                    { "WLANDevice", comboBoxLocal.Text }
                });
                // OK tells the caller the file was written; on an exception the dialog stays open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show(@"保存失败:" + ex.Message, @"提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Changes only the given keys in the raw file text and keeps the rest of its content and
        /// layout.
        /// </summary>
        private void SaveSettings(IDictionary<string, string> settings)
        {
            var content = File.ReadAllText(_configFilePath);

            foreach (var setting in settings)
            {
                // Matches the quoted key, a colon and a JSON string value that may contain escaped
                // characters. Group 1 holds the key and colon, so only the value is replaced. The
                // match can occur anywhere in the file, and a non-string value does not match.
                var pattern = "(\"" + Regex.Escape(setting.Key) + "\"\\s*:\\s*)\"(?:[^\"\\\\]|\\\\.)*\"";
                if (Regex.IsMatch(content, pattern))
                {
                    // JsonConvert.ToString quotes and escapes the new value; the lambda stops a $
                    // in the value from being read as a substitution.
                    content = Regex.Replace(content, pattern, match =>
                        match.Groups[1].Value + JsonConvert.ToString(setting.Value));
                }
                else
                {
                    // A missing key is inserted just before the last closing brace in the file.
                    var lastBrace = content.LastIndexOf('}');
                    if (lastBrace < 0)
                    {
                        throw new InvalidDataException("appsettings.json 格式不正确");
                    }
                    var head = content.Substring(0, lastBrace).TrimEnd();
                    // A comma is added only when the text before the brace does not already end
                    // with an opening brace or a comma.
                    var separator = head.EndsWith("{") || head.EndsWith(",") ? "" : ",";
                    content = content.Insert(lastBrace, $"{separator}  \"{setting.Key}\": {JsonConvert.ToString(setting.Value)},{Environment.NewLine}");
                }
            }

            // Written once, after all keys are processed; an exception before this leaves the file
            // unchanged.
            File.WriteAllText(_configFilePath, content);
        }

        /// <summary>
        /// Places the internet list in the top group, the camera list in the lower group and the
        /// save button below them.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            comboBoxNet = new ComboBox();
            comboBoxLocal = new ComboBox();
            button1 = new Button();
            groupBox3 = new GroupBox();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();

            groupBox1.Controls.Add(comboBoxNet);
            groupBox1.Font = new Font("Microsoft YaHei UI", 13.875F, FontStyle.Bold, GraphicsUnit.Point, 134);
            groupBox1.Location = new Point(50, 35);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(540, 160);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = @"用来上网的wifi无线网卡";

            comboBoxNet.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxNet.FormattingEnabled = true;
            comboBoxNet.Location = new Point(30, 71);
            comboBoxNet.Name = "comboBoxNet";
            comboBoxNet.Size = new Size(480, 33);
            comboBoxNet.TabIndex = 0;
            comboBoxNet.SelectedIndexChanged += comboBoxNet_SelectedIndexChanged;

            comboBoxLocal.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxLocal.FormattingEnabled = true;
            comboBoxLocal.Location = new Point(30, 73);
            comboBoxLocal.Name = "comboBoxLocal";
            comboBoxLocal.Size = new Size(480, 33);
            comboBoxLocal.TabIndex = 0;
            comboBoxLocal.SelectedIndexChanged += comboBoxLocal_SelectedIndexChanged;

            button1.Location = new Point(206, 410);
            button1.Name = "button1";
            button1.Font = new Font("Microsoft YaHei UI", 13F, FontStyle.Bold, GraphicsUnit.Point, 134);
            button1.Size = new Size(172, 52);
            button1.TabIndex = 2;
            button1.Text = @"保存";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;

            groupBox3.Controls.Add(comboBoxLocal);
            groupBox3.Font = new Font("Microsoft YaHei UI", 13.875F, FontStyle.Bold, GraphicsUnit.Point, 134);
            groupBox3.Location = new Point(50, 230);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(540, 160);
            groupBox3.TabIndex = 3;
            groupBox3.TabStop = false;
            groupBox3.Text = @"用来连接相机的wifi无线网卡";

            ClientSize = new Size(640, 520);
            Controls.Add(groupBox3);
            Controls.Add(button1);
            Controls.Add(groupBox1);
            Name = "WifiAdapterForm";
            Text = @"设置无线网卡的用途";
            groupBox1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
