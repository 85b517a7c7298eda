/*
 * Queries per-machine test results for a product model and date range, shows them one page at a
 * time in a grid whose columns come from the returned data, and exports the full result to an .xls
 * file. Load sets the date pickers to the current month and, for a user flagged IsSelfCreate,
 * shows a bar with purchased, used and remaining test counts. Search, the paging buttons and the
 * page box all change requestModel.Page and call BindData, which fetches a page and rebuilds the
 * grid through ProcessCommandData, CreateColumns and AddDataRows. requestModel carries the filter
 * and paging state between these handlers, and export relies on BindData reloading every row
 * first. The details button opens a dialog for the machine ID in the clicked row.
 */
using System.Text.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Serilog;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using VELSANIA.DashCam.Production;



namespace VELSANIA.DashCam.Report
{
    public partial class SigleTestReport : Form
    {
        /// <summary>
        /// Kept after construction so services such as IHttpClientFactory and IAccountService can
        /// be resolved when they are needed, and so it can be passed on to the detail dialog.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        private readonly ISolutionService _solutionService;
        private readonly IProductLineService _productLineService;
        private readonly IOrderService _orderService;
        private readonly IProductProcessService _productProcessService;
        private readonly IProductMesService _productMesService;
        private readonly ITestResultService _testResultService;
        /// <summary>
        /// One request object reused for every query. BindData overwrites its filter fields on each
        /// call and copies the paging fields back from the response, and the paging handlers read
        /// Page and TotalPages from it.
        /// </summary>
        private readonly SigleTestProductRequestModel requestModel;

        // 新增：用于显示购买统计信息的标签和面板
        private Label _lblSummary;
        /// <summary>
        /// Built in code rather than in the designer, and hidden until Load finds a self-created
        /// user.
        /// </summary>
        private Panel _summaryBar;

        /// <summary>
        /// Filled from the user's access token in Load (self-created users only) and on every
        /// BindData, then handed to the detail dialog.
        /// </summary>
        private string token;
        private string orderNo;

        /// <summary>
        /// InitializeComponent has to run first, because SetupDataGridView restyles the designer's
        /// grid and SetupSummaryBar adds its panel to the form's Controls. GetService returns null
        /// for a service that is not registered, so a missing registration only surfaces when that
        /// field is first used.
        /// </summary>
        public SigleTestReport(ServiceProvider serviceProvider, string token)
        {
            InitializeComponent();
            this._serviceProvider = serviceProvider;
            this._userInfoService = serviceProvider.GetService<IUserInfoService>();
            this._configuration = serviceProvider.GetService<IConfiguration>();
            this._solutionService = serviceProvider.GetService<ISolutionService>();
            this._productLineService = serviceProvider.GetService<IProductLineService>();
            this._orderService = serviceProvider.GetService<IOrderService>();
            this._productProcessService = serviceProvider.GetService<IProductProcessService>();
            this._productMesService = serviceProvider.GetService<IProductMesService>();
            this._testResultService = serviceProvider.GetService<ITestResultService>();
            this.requestModel = new SigleTestProductRequestModel();

            SetupDataGridView();
            SetupSummaryBar();
        }

        /// <summary>
        /// 初始化购买统计信息栏
        /// </summary>
        private void SetupSummaryBar()
        {
            // It is added to the form after the fill-docked table, so it takes the bottom 30
            // pixels and the table keeps the space above it. Visible stays false until Load
            // decides to show it.
            _summaryBar = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 30,
                BackColor = Color.WhiteSmoke,
                Visible = false
            };

            // The placeholder text stays in place until LoadPurchaseSummaryAsync replaces it with
            // the counts or an error message.
            _lblSummary = new Label
            {
                Dock = DockStyle.Fill,
                AutoSize = false,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 90, 158),
                Text = "正在加载购买统计…"
            };
            _summaryBar.Controls.Add(_lblSummary);
            this.Controls.Add(_summaryBar);
        }

        /// <summary>
        /// Overrides several designer values (header height 39 becomes 50, row header width 82
        /// becomes 10). EnableHeadersVisualStyles must be false, otherwise the system theme draws
        /// the headers and the LightSteelBlue back colours are ignored.
        /// </summary>
        private void SetupDataGridView()
        {
            // 设置基本属性
            dtGridView.BackgroundColor = Color.White;
            dtGridView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            dtGridView.DefaultCellStyle.Font = new Font("Microsoft YaHei UI", 9F);
            dtGridView.ColumnHeadersDefaultCellStyle.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Bold);
            dtGridView.EnableHeadersVisualStyles = false;
            dtGridView.ColumnHeadersDefaultCellStyle.BackColor = Color.LightSteelBlue;
            dtGridView.ColumnHeadersHeight = 50;
            dtGridView.RowHeadersWidth = 10;

            // 设置行头样式
            dtGridView.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dtGridView.RowHeadersDefaultCellStyle.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Bold);
            dtGridView.RowHeadersDefaultCellStyle.BackColor = Color.LightSteelBlue;
            dtGridView.RowHeadersDefaultCellStyle.ForeColor = Color.Black;
        }

        /// <summary>
        /// Holds the most recently created form. CreateInstrance builds a new form on every call
        /// and overwrites this field, so no instance is ever reused.
        /// </summary>
        static SigleTestReport frm;

        public static SigleTestReport CreateInstrance(ServiceProvider serviceProvider, string token)
        {
            frm = new SigleTestReport(serviceProvider, token);
            return frm;
        }

        /// <summary>
        /// Runs as async void, so every failure, including one from GetUserInfo, is caught here and
        /// logged rather than propagated.
        /// </summary>
        private async void SigleTestReport_Load(object sender, EventArgs e)
        {
            try
            {
                comboBoxModel.SelectedIndex = 0;
                lblPageSize.Text = "";
                lblTotalPage.Text = "";
                lblTotalCount.Text = "";
                txtCurrentPage.Text = "";
                // The range runs from day 1 of the current month to its last day. For example, in
                // a 30-day month, day 1 plus one month is the 1st of the next month, and minus one
                // day gives day 30.
                DateTime startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                dateTimePicker1.Value = startTime;
                DateTime endTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);
                dateTimePicker2.Value = endTime;
                var userInfo = await _userInfoService.GetUserInfo();
                // Only self-created users get the summary bar. For any other user, token stays
                // unset until the first BindData.
                if (userInfo != null && userInfo.IsSelfCreate)
                {
                    this.token = userInfo.AccessToken;
                    _summaryBar.Visible = true;
                    // The call continues on the UI thread after each of its awaits, so it can
                    // write to _lblSummary directly. Its own catch block handles its failures.
                    LoadPurchaseSummaryAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 加载用户购买统计：已购买数量（status==1）、已使用测试数量（testcount>0）、剩余可测数量
        /// </summary>
        private async Task LoadPurchaseSummaryAsync()
        {
            try
            {
                // User info is read again here. Without an access token the method returns quietly
                // and the bar keeps its placeholder text.
                var userInfo = await _userInfoService.GetUserInfo();
                if (userInfo == null || string.IsNullOrEmpty(userInfo.AccessToken))
                {
                    return;
                }

                // Both services are resolved at call time, so an unregistered service gives null
                // and shows the failure text instead of throwing.
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var accountService = _serviceProvider.GetService<IAccountService>();

                if (httpClientFactory == null || accountService == null)
                {
                    _lblSummary.Text = "购买统计加载失败：服务未初始化";
                    return;
                }

                // A null result is treated as an empty list below, and the quantity total then
                // comes out as zero.
                var records = await accountService.GetRechargeRecordsAsync(
                    httpClientFactory, userInfo.AccessToken);

                // 已成功支付的记录（status=1）
                var paidRecords = (records ?? new List<RechargeRecordItem>())
                    .Where(r => r.status == 1)
                    .ToList();

                // 已购买数量 = 所有已支付记录 quantity 之和
                // 已使用测试数量 = machine-info-sn/testcount>0 的总台数（真实机检数据）
                long usedCount = -1;
                // -1 serves as the "not fetched" sentinel. The separate try lets a failed count
                // still show the purchased total.
                try
                {
                    usedCount = await accountService.GetTestedMachineCountAsync(
                        httpClientFactory, userInfo.AccessToken);
                }
                catch (Exception ce)
                {
                    Log.Error("查询已测试台数失败: " + ce.Message);
                }
                // Sums quantity over records with status 1 only. Records with any other status do
                // not count toward the purchased amount.
                long totalQuantity = paidRecords.Sum(r => r.quantity);

                if (usedCount < 0)
                {
                    _lblSummary.Text = $"已购买测试数量 {totalQuantity:N0} 台   （已使用数量获取失败）";
                }
                else
                {
                    // The result can be negative: 100 purchased and 120 used gives -20. The N0
                    // format adds the current culture's group separators, so 1234 is shown as
                    // "1,234".
                    long remaining = totalQuantity - usedCount;
                    _lblSummary.Text =
                        $"已购买测试数量 {totalQuantity:N0} 台   " +
                        $"已使用测试数量 {usedCount:N0} 台   " +
                        $"剩余可测数量 {remaining:N0} 台";
                }

                // The note is appended to either message whenever there are no records at all,
                // even if a used count was fetched.
                if (records == null || records.Count == 0)
                {
                    _lblSummary.Text += "（暂无支付记录）";
                }
            }
            catch (Exception ex)
            {
                Log.Error("加载购买统计失败: " + ex.Message);
                _lblSummary.Text = "购买统计加载失败：" + ex.Message;
            }
        }

        /// <summary>
        /// Both pickers are compared by date only, so the time part they carry cannot make equal
        /// days fail the check.
        /// </summary>
        private async void btnSearch_Click(object sender, EventArgs e)
        {
            // 获取日期范围
            DateTime startDate = dateTimePicker1.Value.Date;
            DateTime endDate = dateTimePicker2.Value.Date;

            // 验证日期范围不超过两个月
            if (endDate < startDate)
            {
                AutoClosingMessageBox.Show("结束日期必须大于开始日期", "错误", 3000);
                // Clearing the grid keeps earlier results from sitting next to an error about the
                // new range.
                dtGridView.Rows.Clear();
                dtGridView.Columns.Clear();
                return;
            }
            // An end date exactly on the limit is allowed. AddMonths clamps to the end of the
            // target month, so a start on day 31 that lands in a 30-day month gives a limit of day
            // 30.
            var limitDate = startDate.AddMonths(2);
            if (endDate > limitDate)
            {
                AutoClosingMessageBox.Show("时间间隔不能大于两个月", "错误", 3000);
                dtGridView.Rows.Clear();
                dtGridView.Columns.Clear();
                return;
            }

            try
            {
                // Reset to page 1 because new filters can change how many pages exist.
                requestModel.Page = 1;
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// maxpagesize 0 means "use the configured default page size". Export passes the total
        /// count instead, so the whole result arrives as one page.
        /// </summary>
        private async Task BindData(int maxpagesize = 0)
        {
            var userInfo = await _userInfoService.GetUserInfo();
            // With no user info nothing is fetched, and the grid and paging state stay as they
            // were.
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

                // "所有" must stay the last item: the loop stops one short of it and joins all the
                // others with "|". Items A, B, C, 所有 give "A|B|C".
                if (comboBoxModel.Text == "所有")
                {
                    var s = "";
                    for (int i = 0; i < comboBoxModel.Items.Count - 1; i++)
                    {
                        if (s == "")
                        {
                            s = comboBoxModel.Items[i].ToString();
                        }
                        else
                        {
                            s = s + "|" + comboBoxModel.Items[i].ToString();
                        }
                    }
                    requestModel.ProductModel = s;
                }
                else
                {
                    requestModel.ProductModel = comboBoxModel.Text;
                }

                // The yyyy-MM-dd format sends whole days only, so the time component of the picker
                // values is dropped.
                requestModel.startday = dateTimePicker1.Value.ToString("yyyy-MM-dd");
                requestModel.endday = dateTimePicker2.Value.ToString("yyyy-MM-dd");
                requestModel.customerID = userInfo.UserName;
                requestModel.Token = token;

                if (maxpagesize == 0)
                {
                    // Convert.ToInt32 returns 0 for a null string, so a missing DefalutPageSize
                    // key sends a page size of 0.
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                }
                else
                {
                    requestModel.PageSize = maxpagesize;
                }

                var response = await _testResultService.GetSigleTestProductListAsync(httpClientFactory, token, requestModel);
                var datalist = response.Data.ToList();

                // Holds one JSON array per record. Each array is later parsed again by
                // ProcessCommandData.
                string[]? data = new string[datalist.Count()];
                for (int i = 0; i < datalist.Count(); i++)
                {
                    var options = new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true,
                        WriteIndented = true
                    };
                    // Five fixed entries come first in every row. The first four carry Value "1",
                    // so they are never shown as failures. The pass entry has an empty CmdValue
                    // and Value "1" or "0", which ProcessCommandData turns into 通过 or 失败.
                    List<CommandItem> row0 = new List<CommandItem>()
                    {
                        new CommandItem(){Cmd="机器方案",Value="1",CmdValue=datalist[i].ProductModel.ToString(),No=0},
                        new CommandItem(){Cmd="机器ID",Value="1",CmdValue=datalist[i].ProductId.ToString(),No=0},
                        new CommandItem(){Cmd="测试次数",Value="1",CmdValue=datalist[i].TestCount.ToString(),No=0},
                        new CommandItem(){Cmd="最后测试时间",Value="1",CmdValue=datalist[i].CreatedOn.ToString(),No=0},
                        new CommandItem(){Cmd="测试是否通过",Value=datalist[i].IsPass?"1":"0",CmdValue=""}
                    };

                    // A record without Result only gets the five fixed columns.
                    if (datalist[i].Result == null)
                    {
                        string jsonString = JsonSerializer.Serialize(row0, options);
                        data[i] = jsonString;
                    }
                    else
                    {
                        // Result is expected to hold a JSON array of CommandItem. InsertRange puts
                        // the fixed entries in front, so they become the leftmost columns whenever
                        // this record is the first one.
                        List<CommandItem> itemlist = JsonSerializer.Deserialize<List<CommandItem>>(datalist[i].Result.ToString(), options);
                        itemlist.InsertRange(0, row0);
                        string jsonString = JsonSerializer.Serialize(itemlist, options);
                        data[i] = jsonString;
                    }
                }

                // 处理命令行数据
                var (headers, rowsData) = ProcessCommandData(data);

                // 创建动态列
                CreateColumns(headers);

                // 添加数据行
                AddDataRows(rowsData);
                // The paging state is taken from the response rather than from the request. Text
                // is set before Page is copied back, so txtCurrentPage_TextChanged compares
                // against the requested page; when the server returns that same page, no second
                // query starts.
                lblPageSize.Text = response.PageSize.ToString();
                lblTotalPage.Text = response.TotalPages.ToString();
                lblTotalCount.Text = response.TotalItems.ToString();
                txtCurrentPage.Text = response.PageIndex.ToString();
                requestModel.Page = response.PageIndex;
                requestModel.PageSize = response.PageSize;
                requestModel.TotalCount = response.TotalItems;
                requestModel.TotalPages = response.TotalPages;
            }
        }

        /// <summary>
        /// The headers come from the first row alone. In later rows, a cmd missing from those
        /// headers is dropped, and a header the row lacks becomes an empty cell.
        /// </summary>
        private (List<string>, List<List<string>>) ProcessCommandData(IEnumerable<string> jsonLines)
        {
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            };

            // 获取标题列表
            var firstLine = jsonLines.FirstOrDefault();
            // No records gives empty lists, and CreateColumns then leaves only the details button
            // column.
            if (firstLine == null)
                return (new List<string>(), new List<List<string>>());

            // JsonElement.GetProperty is case-sensitive, so the lowercase names used here must
            // match the names that serialization produced in BindData. Otherwise a
            // KeyNotFoundException is thrown.
            var headers = JsonSerializer.Deserialize<List<JsonElement>>(firstLine, options)
                .Select(item => item.GetProperty("cmd").GetString()!)
                .ToList();

            // 处理所有行数据
            var rows = new List<List<string>>();
            foreach (var line in jsonLines)
            {
                var items = JsonSerializer.Deserialize<List<JsonElement>>(line, options);
                var rowDict = new Dictionary<string, string>();

                foreach (var item in items)
                {
                    var cmd = item.GetProperty("cmd").GetString();
                    // Defaults to 通过. The listed fixed columns and 软件版本号 show their cmdvalue text
                    // instead. Any other entry, including 测试是否通过, is 失败 unless value is exactly
                    // "1": {"cmd":"X","value":"0"} gives 失败.
                    var value = "通过";
                    if (cmd == "最后测试时间")
                    {
                        value = item.GetProperty("cmdvalue").GetString()!;

                    }
                    else if (cmd == "机器方案")
                    {
                        value = item.GetProperty("cmdvalue").GetString()!;

                    }
                    else if (cmd == "机器ID")
                    {
                        value = item.GetProperty("cmdvalue").GetString()!;

                    }
                    else if (cmd == "测试次数")
                    {
                        value = item.GetProperty("cmdvalue").GetString()!;

                    }
                    else if (cmd == "软件版本号")
                    {
                        value = item.GetProperty("cmdvalue").GetString()!;

                    }
                    else if (item.GetProperty("value").GetString() != "1")
                    {
                        value = "失败";

                    }

                    // If a cmd appears twice in one row, the later entry wins.
                    rowDict[cmd!] = value;


                }

                // Reorders each row to the header order so that positional Rows.Add lines cells up
                // with their columns.
                var orderedRow = headers.Select(header =>
                    rowDict.TryGetValue(header, out var value) ? value : "").ToList();

                rows.Add(orderedRow);
            }

            return (headers, rows);
        }

        /// <summary>
        /// Fill weights only set relative widths. With 机器ID at 34 and an item column at 12, the ID
        /// column gets about 34/12 of that column's width once the minimum widths are met.
        /// </summary>
        private void CreateColumns(List<string> headers)
        {
            // 清除现有列
            dtGridView.Columns.Clear();

            foreach (var header in headers)
            {

                // 根据列名设置不同的宽度
                int minWidth;
                int weight;

                switch (header)
                {
                    case "机器ID":
                        weight = 34;
                        minWidth = 150;
                        break;
                    case "软件版本号":
                        weight = 28;
                        minWidth = 120;
                        break;
                    case "最后测试时间":
                        weight = 26;
                        minWidth = 150;
                        break;
                    case "机器方案":
                        weight = 14;
                        minWidth = 100;
                        break;
                    case "测试是否通过":
                        weight = 14;
                        minWidth = 105;
                        break;
                    case "测试次数":
                        weight = 14;
                        minWidth = 90;
                        break;

                    default:
                        weight = 12;
                        minWidth = 100;
                        break;
                }

                // Name equals the header text, so cells can be looked up by header: the detail
                // click uses Cells["机器ID"] and export uses Cells[HeaderText].
                var column = new DataGridViewTextBoxColumn
                {
                    HeaderText = header,
                    Name = header,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, // 改为 Fill
                    FillWeight = weight, // 使用权重
                    MinimumWidth = minWidth
                };


                dtGridView.Columns.Add(column);


            }

            // 添加操作按钮列
            var detailButtonColumn = new DataGridViewButtonColumn
            {
                HeaderText = "操作",
                Text = "查看详情",
                UseColumnTextForButtonValue = true,
                Name = "DetailButton",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 102,
                MinimumWidth = 102,
                Resizable = DataGridViewTriState.False
            };
            // The name "DetailButton" is what CellContentClick checks, and export skips the column
            // by its header "操作".
            dtGridView.Columns.Add(detailButtonColumn);
        }

        /// <summary>
        /// Each string array fills columns from left to right and is one element shorter than the
        /// column count. The button column shows its fixed text through
        /// UseColumnTextForButtonValue.
        /// </summary>
        private void AddDataRows(List<List<string>> rows)
        {
            foreach (var rowData in rows)
            {
                dtGridView.Rows.Add(rowData.ToArray());
            }

            // 设置单元格颜色
            ApplyCellColors();
        }

        /// <summary>
        /// Colours are set per cell from the cell text. "成功" is also treated as success, although
        /// ProcessCommandData only produces 通过 and 失败.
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

                        // 设置失败为红色，通过为绿色
                        if (value == "失败")
                        {
                            cell.Style.ForeColor = System.Drawing.Color.Red;
                        }
                        else if (value == "成功" || value == "通过")
                        {
                            cell.Style.ForeColor = System.Drawing.Color.Green;
                        }
                    }
                }
            }
        }


        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Page 0, or a page already at 1, causes no query.
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        //上一页
        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing on page 1 or before any search, when Page is still 0.
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = requestModel.Page - 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // TotalPages stays 0 until a response arrives, so Next and Last do nothing before
                // the first search.
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.Page + 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page < requestModel.TotalPages)
                {
                    // Jumps straight to the last page reported by the latest response.
                    requestModel.Page = requestModel.TotalPages;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

        }

        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every change to the text that differs from the current page triggers a query.
                // Typing "12" loads page 1 and then page 12. Non-numeric text makes
                // Convert.ToInt32 throw, which is logged, and an out-of-range number is sent to
                // the server as is.
                if (!string.IsNullOrEmpty(txtCurrentPage.Text) && requestModel.Page != Convert.ToInt32(txtCurrentPage.Text))
                {
                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            //只能输入数字
            if (e.KeyChar != 8)//不是退格键
            {

                // KeyPress filters only typed keys; pasted text still reaches TextChanged, where
                // conversion failures are caught.
                if (e.KeyChar < 48 || e.KeyChar > 57)//不是数字
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Changes only the displayed value and colour of a column named "IsPass". The cell's
        /// stored value stays the same, and any text other than True or true is shown as 失败.
        /// </summary>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dtGridView.Columns[e.ColumnIndex].Name == "IsPass" && e.Value != null)
            {
                if (Convert.ToString(e.Value) == "True" || Convert.ToString(e.Value) == "true")
                {
                    e.Value = "通过";
                    e.CellStyle.ForeColor = System.Drawing.Color.Green;
                }
                else
                {
                    e.Value = "失败";
                    e.CellStyle.ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // 检查是否是详情按钮列
            if (dtGridView.Columns[e.ColumnIndex].Name == "DetailButton" && e.RowIndex >= 0)
            {
                dtGridView.Rows[e.RowIndex].Selected = true;

                var selectedRow = dtGridView.CurrentRow.Cells;

                // 获取当前行的机器ID
                var productId = dtGridView.CurrentRow.Cells["机器ID"].Value.ToString();
                string productid = "";
                // Keeps only the text after the first slash: "AB/123" becomes "123". An ID without
                // a slash is passed unchanged.
                if (productId.Contains('/'))
                {
                    productid = productId.Substring(productId.IndexOf('/') + 1);
                }
                else
                {
                    productid = productId;
                }
                // 显示弹窗
                SigleTestDetail form = SigleTestDetail.CreateInstrance(_serviceProvider, this.token, productid);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "测试结果明细表";
                // ShowDialog blocks until the detail form is closed.
                form.ShowDialog();
            }
        }
        private void btnAddProduct_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds an .xls workbook that mirrors the grid as it is at the moment of export: a header
        /// row, then one sheet row per grid row. The "操作" column is skipped, and i is kept separate
        /// from the grid's column index so no gaps are left in the sheet.
        /// </summary>
        private void export(string physicPath)
        {
            try
            {
                HSSFWorkbook book = new HSSFWorkbook();
                ISheet sheet = book.CreateSheet("测试结果");
                //设置单元格样式
                ICellStyle cellStyle = book.CreateCellStyle();
                cellStyle.FillForegroundColor = 10;
                cellStyle.FillPattern = FillPattern.SolidForeground;
                cellStyle.FillBackgroundColor = 10;
                ICellStyle cellStyle4 = book.CreateCellStyle();
                cellStyle4.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle4.TopBorderColor = 10;
                cellStyle4.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle4.BottomBorderColor = 10;
                cellStyle4.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle4.LeftBorderColor = 10;
                cellStyle4.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle4.RightBorderColor = 10;
                // An empty grid still produces a file, with an empty sheet.
                if (dtGridView.Rows.Count > 0)
                {
                    //创建表头
                    IRow headerRow = sheet.CreateRow(0);
                    int i = 0;

                    foreach (DataGridViewColumn tsp in dtGridView.Columns)
                    {
                        if (tsp.HeaderText != "操作")
                        {
                            ICell cell = headerRow.CreateCell(i);
                            cell.SetCellValue(tsp.HeaderText);
                            i++;
                        }


                    }
                    int rn = 1;
                    //创建行和单元格

                    foreach (DataGridViewRow row in dtGridView.Rows)
                    {
                        IRow newrow = sheet.CreateRow(rn);
                        i = 0;
                        foreach (DataGridViewColumn tsp in dtGridView.Columns)
                        {
                            if (tsp.HeaderText != "操作")
                            {

                                ICell cell = newrow.CreateCell(i);
                                // Looking cells up by HeaderText works because CreateColumns gives
                                // each column a Name equal to its header.
                                cell.SetCellValue(row.Cells[tsp.HeaderText].Value.ToString());
                                i++;
                            }

                        }
                        rn++;
                    }

                }
                // 写入Excel文件
                using (FileStream fs = new FileStream((string)physicPath, FileMode.Create, FileAccess.Write))
                {
                    // After writing, the export notice is closed and the file is handed to
                    // OpenFolder to be opened.
                    book.Write(fs, false);
                    AutoClosingMessageBox.close("导出报表");
                    OpenFolder(physicPath);
                }

            }
            catch (Exception ex)
            {
                // Every failure, from building the sheet to writing the file, ends with the same
                // message, and the method returns without rethrowing.
                AutoClosingMessageBox.Show("下载报表失败", "导出报表", 3000);
                return;
            }

        }

        private async void btnexport_Click(object sender, EventArgs e)
        {
            // Export needs at least one search, because the columns and TotalCount come from the
            // last query.
            if (dtGridView.Rows.Count == 0)
            {
                AutoClosingMessageBox.Show("请先查询", "", 3000);
                return;
            }

            // Posted to this form's own thread: a box shown from a pool thread brings a second UI
            // thread into Mono's X11 driver, which can crash it.
            BeginInvoke(new Action(() =>
            {
                AutoClosingMessageBox.Show("正在导出，导出成功后会自动打开文档(需要安装wps或excel软件)", "导出报表", 10000);
                return;

            }));
            // If the grid holds only the current page, the whole result is requested as a single
            // first page whose size is the total count, so the export can cover every row.
            if (dtGridView.Rows.Count != requestModel.TotalCount)
            {
                requestModel.Page = 1;
                await BindData(requestModel.TotalCount);
            }
            // 创建保存文件对话框
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "保存文件";
            saveFileDialog.Filter = "Excel 文件(*.xls)|*.xls";
            // The timestamp in the default name, accurate to the second, keeps repeated exports
            // from suggesting the same file name.
            saveFileDialog.FileName = $"测试结果_导出时间{DateTime.Now.ToString("yyyyMMddHHmmss")}.xls";

            // 显示保存对话框
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // 获取用户选择的文件路径
                string filePath = saveFileDialog.FileName;

                // 调用导出方法
                export(filePath);
            }
        }

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private static void OpenExcelFile(string filePath)
        {
            // UseShellExecute lets the shell find the executable by name, and the quotes keep a
            // path that contains spaces as one argument.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "EXCEL.EXE",
                Arguments = "\"" + filePath + "\"",
                UseShellExecute = true
            };
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = psi;
            p.Start();
        }

        #region 内网无人值守文件下载


        /// <summary>
        /// Shared between DownLoadFile and the completion callback, so the callback knows which
        /// file to open.
        /// </summary>
        private string excelfileName;
        /// <summary>
        /// 下载完成后操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)//会强行执行回调函数，所以应判断是否下载成功
            {

                // Opens the downloaded file and closes the export notice only when the download
                // succeeded.
                OpenFolder(excelfileName);
                AutoClosingMessageBox.close("导出报表");

            }
            else
            {
                AutoClosingMessageBox.Show("下载报表失败", "导出报表", 3000);
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="folderPath"></param>
        private static void OpenFolder(string folderPath)
        {
            // Given a file path, explorer.exe opens the file with the program registered for its
            // extension, so the exported .xls opens directly.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                Arguments = "\"" + folderPath + "\"",
                FileName = "explorer.exe"
            };
            System.Diagnostics.Process.Start(startInfo);
        }
        /// <summary>       
        /// 给定Web服务器URL地址和本地硬盘文件点下载文件        
        /// </summary>       
        /// <param name="strUrlFilePath">web服务器URL地址,例如:http://localhost/dll/basic.zip</param>        
        /// <param name="strLocalDirPath">本机存放目录地址,如：d://basic.zip</param>     
        public bool DownLoadFile(string strUrlFilePath, string strLocalDirPath)
        {
            // Any existing file at the target path is deleted before the download starts.
            WebClient client = new WebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            //新文件名称  
            excelfileName = strLocalDirPath;
            if (System.IO.File.Exists(excelfileName))
            {
                System.IO.File.Delete(excelfileName);
            }

            try
            {
                // Create throws for a malformed or unsupported address. That is logged and shown,
                // and execution still goes on to the download attempt.
                WebRequest request = WebRequest.Create(strUrlFilePath);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show("文件下载失败：" + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }


            try

            {
                client.DownloadFileAsync(new Uri(strUrlFilePath), excelfileName);

                // DownloadFileAsync returns right away, so true only means the download started.
                // The result is reported later in client_DownloadFileCompleted.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                AutoClosingMessageBox.close("导出报表");
                MessageBox.Show("文件下载失败：" + ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }
        #endregion

        private void SigleTestReport_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so this overrides the index 0 that Load set, and the first
            // search covers every model.
            comboBoxModel.SelectedItem = "所有";
        }
    }
}
