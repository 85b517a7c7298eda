/*
 * Shows the per-test detail records of one product in a read-only grid, one row per test run. The
 * constructor resolves services and styles the grid; when the form is shown, the handler fetches
 * the user info, stores its access token and starts BindTestDetail. BindTestDetail downloads the
 * records and turns each into one JSON line, with a test-time item and a pass item placed first.
 * ProcessCommandData turns those lines into headers and rows, which CreateColumns, AddDataRows
 * (with coloring) and AddRowNumbers then put on the grid. The token has to be set before
 * BindTestDetail runs, because it passes the token to the service.
 */
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Serilog;


namespace VELSANIA.DashCam.Report
{
    public partial class SigleTestDetail : Form
    {
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        private readonly ISolutionService _solutionService;

        private readonly IDeviceService _deviceService;
        private readonly ITestResultService _testResultService;

        /// <summary>
        /// Holds the form most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static SigleTestDetail frm;
        /// <summary>
        /// Filled in SigleTestDetail_Shown from the user info and passed to the detail query in
        /// BindTestDetail.
        /// </summary>
        private string token;

        /// <summary>
        /// An empty value makes BindTestDetail do nothing, so the grid stays blank.
        /// </summary>
        string productID = "";

        public SigleTestDetail(ServiceProvider serviceProvider, string pid)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _deviceService = _serviceProvider.GetService<IDeviceService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _testResultService = _serviceProvider.GetService<ITestResultService>();
            productID = pid;

            this.dtGridView.Dock = DockStyle.Fill;
            this.dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; // 自动调整列宽
            this.dtGridView.AllowUserToAddRows = false; // 禁止用户添加新行
            this.dtGridView.RowHeadersVisible = true; // 显示行头
            this.dtGridView.ReadOnly = true; // 设置为只读
            this.dtGridView.ScrollBars = ScrollBars.Both; // 启用滚动条

            // 设置DataGridView样式
            SetupDataGridView();
        }
        private void SetupDataGridView()
        {
            // 设置基本外观
            dtGridView.BackgroundColor = Color.White;
            dtGridView.BorderStyle = BorderStyle.FixedSingle;

            // 设置默认单元格样式
            dtGridView.DefaultCellStyle.Font = new Font("Microsoft YaHei UI", 9F);

            // 设置列头样式
            dtGridView.ColumnHeadersDefaultCellStyle.Font =
                new Font("Microsoft YaHei UI", 9F, FontStyle.Bold);
            // Header visual styles must be off, or WinForms ignores the header BackColor set on
            // the next line.
            dtGridView.EnableHeadersVisualStyles = false;
            dtGridView.ColumnHeadersDefaultCellStyle.BackColor = Color.LightSteelBlue;

            // 设置列头高度
            dtGridView.ColumnHeadersHeight = 30;

            // 设置行头样式
            dtGridView.RowHeadersWidth = 100;
            dtGridView.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dtGridView.RowHeadersDefaultCellStyle.Font =
                new Font("Microsoft YaHei UI", 9F, FontStyle.Bold);
            dtGridView.RowHeadersDefaultCellStyle.BackColor = Color.LightSteelBlue;
            dtGridView.RowHeadersDefaultCellStyle.ForeColor = Color.Black;
        }
        /// <summary>
        /// Builds a new form for the given product id and keeps it in the static frm field.
        /// </summary>
        public static SigleTestDetail CreateInstrance(ServiceProvider serviceProvider, string token, string pid)
        {
            frm = new SigleTestDetail(serviceProvider, pid);
            return frm;
        }


        private async void SigleTestDetail_Load(object sender, EventArgs e)
        {

        }


        (List<string> headers, List<List<string>> rows) ProcessCommandData(IEnumerable<string> jsonLines)
        {
            // 配置JSON反序列化选项
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            // 获取第一行用于构建表头
            string headerJson = jsonLines.FirstOrDefault();

            // With no lines at all there is no header source, so an empty header list and an empty
            // row list come back.
            if (headerJson == null)
                return (new List<string>(), new List<List<string>>());

            // 反序列化表头数据并提取cmd值构建表头
            var headerCommands = System.Text.Json.JsonSerializer.Deserialize<List<JsonElement>>(headerJson, options);

            // Column order comes only from the first line, so a cmd that shows up only in later
            // lines gets no column. Every item must have a "cmd" property; GetProperty throws if
            // it is missing.
            var headers = headerCommands.Select(item => item.GetProperty("cmd").GetString()).ToList();

            // 初始化数据行集合
            var rows = new List<List<string>>();

            // 处理每一行JSON数据
            foreach (var jsonLine in jsonLines)
            {
                // 反序列化当前行数据
                var testItems = System.Text.Json.JsonSerializer.Deserialize<List<JsonElement>>(jsonLine, options);

                // 构建键值对字典（处理cmd和value）
                var rowDict = new Dictionary<string, string>();
                foreach (var item in testItems)
                {
                    string cmd = item.GetProperty("cmd").GetString();
                    string value = "通过";
                    // Test time and software version show their raw cmdvalue. Every other item
                    // shows 通过 only when its "value" is exactly "1", for example
                    // {"cmd":"X","value":"0"} becomes 失败.
                    if (cmd == "测试时间")
                    {
                        value = item.GetProperty("cmdvalue").GetString();

                    }
                    else if (cmd == "软件版本号")
                    {
                        value = item.GetProperty("cmdvalue").GetString();
                    }
                    else
                    {
                        if (item.GetProperty("value").GetString() != "1")
                        {
                            value = "失败";
                        }
                        else
                        {
                            value = "通过";
                        }

                    }

                    // If the same cmd appears twice in one line, the later item overwrites the
                    // earlier one.
                    rowDict[cmd] = value;
                }
                // Cells follow header order, and a header missing from this line gets "". For
                // example, headers [测试时间, 测试是否通过, A] with a line lacking A give [time, 通过, ""]. So
                // every row has exactly as many cells as there are headers.
                List<string> dataRow;
                // 按照表头顺序构建当前行数据
                dataRow = headers.Select(
                    header => rowDict.TryGetValue(header, out var value) ? value : ""
                ).ToList();


                rows.Add(dataRow);
            }

            return (headers, rows);
        }

        private void CreateColumns(List<string> headers)
        { 

            // Removes the columns of any earlier binding before the new ones are added.
            dtGridView.Columns.Clear();
            foreach (var header in headers)
            {
                var column = new DataGridViewTextBoxColumn
                {
                    HeaderText = header,
                    Name = header,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                };
                dtGridView.Columns.Add(column);
            }
        }

        private void AddDataRows(List<List<string>> rows)
        {
            foreach (var row in rows)
            {
                // Values go into columns by position, which works because every row from
                // ProcessCommandData matches the header count.
                dtGridView.Rows.Add(row.ToArray());
            }

            // 在添加数据后应用颜色
            ApplyCellColors();
        }
        /// <summary>
        /// Writes 1-based numbers into the row headers, so it has to run after the rows are added.
        /// </summary>
        private void AddRowNumbers()
        {
            for (int i = 0; i < dtGridView.Rows.Count; i++)
            {
                dtGridView.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
        }

        /// <summary>
        /// Sets the text color cell by cell: 失败 or "0" turn red; 成功, 通过 or "1" turn green; any
        /// other text, such as times or versions, keeps the default color.
        /// </summary>
        private void ApplyCellColors()
        {
            foreach (DataGridViewRow row in dtGridView.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.Value != null)
                    {
                        string value = cell.Value.ToString();
                        if (value == "失败" || value == "0")
                        {
                            cell.Style.ForeColor = Color.Red;
                        }
                        else if (value == "成功" || value == "通过" || value == "1")
                        {
                            cell.Style.ForeColor = Color.Green;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it. Any failure in fetching or parsing is
        /// caught here and only its message is logged.
        /// </summary>
        private async void BindTestDetail()
        {
            if(productID != "")
            {
                try
                {
                    var factory = _serviceProvider.GetService<IHttpClientFactory>();


                    IList<SigleTestDetailResult> testResultdloemtailLt = await _testResultService.GetSigleTestProductDetailListAsync(factory, token, productID);


                    // Holds one JSON line per record, at the same index as the record.
                    string[] testDatalist = new string[testResultdloemtailLt.Count];

                    for (int i = 0; i < testResultdloemtailLt.Count; i++)
                    {


                        // 配置JSON反序列化选项
                        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, WriteIndented = true };

                        // Two synthetic items are put in front of the stored commands: 测试时间 with
                        // CreatedOn as its cmdvalue, and 测试是否通过 with "1" or "0" from IsPass. These
                        // become the first two columns whenever the first record produces the
                        // headers.
                        var headerCommands = new List<CommandItem> {
                            new CommandItem
                            {
                                Cmd = "测试时间",
                                Value = "1",
                                CmdValue = testResultdloemtailLt[i].CreatedOn.ToString(),
                             No=0,
                                CmdName=null
                            },new CommandItem
                            {
                                Cmd = "测试是否通过",
                                Value = testResultdloemtailLt[i].IsPass?"1":"0",
                             CmdValue = "" ,
                             No=0,
                                CmdName=null
                            }
                            };

                        // A record with no stored Result still gets a row, made of just the two
                        // synthetic items. If that record is first, the grid has only those two
                        // columns.
                        if (testResultdloemtailLt[i].Result == null)
                        {
                            // 序列化为字符串

                            string jsonString = System.Text.Json.JsonSerializer.Serialize(headerCommands, options);
                            testDatalist[i] = jsonString;
                        }
                        else
                        {
                            // 反序列化表头数据并提取cmd值构建表头
                            var preitems = System.Text.Json.JsonSerializer.Deserialize<List<CommandItem>>(testResultdloemtailLt[i].Result.ToString(), options);

                            // Inserting at index 0 keeps the time and pass items ahead of the
                            // record's own commands.
                            preitems.InsertRange(0, headerCommands);
                            string jsonString = System.Text.Json.JsonSerializer.Serialize(preitems, options);

                            testDatalist[i] = jsonString;

                        }


                    }



                    // 处理数据并生成表头和行数据
                    var processedData = ProcessCommandData(testDatalist);

                    // 创建表头
                    CreateColumns(processedData.headers);

                    // 添加数据行
                    AddDataRows(processedData.rows);

                    // Numbers the rows once all data rows are in the grid.
                    AddRowNumbers();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }       

        }


        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Acts only on a column named "IsPass". Columns are named after cmd text, so this
            // applies only when some cmd is literally "IsPass". Only the displayed text changes,
            // to 是 for "1" and 否 otherwise; the stored cell value stays the same.
            if (dtGridView.Columns[e.ColumnIndex].Name == "IsPass")
            {
                if (e.Value != null)
                {
                    if (Convert.ToString(e.Value) == "1")
                    {
                        e.Value = "是";
                    }
                    else
                    {
                        e.Value = "否";
                    }


                }
            }
        }

        /// <summary>
        /// Loading starts here rather than in Load, and only after the user info returns a token.
        /// If the user info is null, nothing is bound.
        /// </summary>
        private async void SigleTestDetail_Shown(object sender, EventArgs e)
        {
            try
            {
                var userinfo = await _userInfoService.GetUserInfo();

                if (userinfo != null)
                {
                    token = userinfo.AccessToken;
                    BindTestDetail();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
