/*
 * Runs a WinForms payment window for buying test quantities. The left column picks a quantity tier
 * and a pay method, shows the tier's fixed total, asks IAccountService to create a recharge order,
 * and draws the returned QR content with QRCoder. It then polls the order's status on a UI timer
 * every 2 seconds. The right column lists paid recharge records with a purchased, used and
 * remaining summary. Two pieces of state tie the steps together: _orderVersion discards results of
 * order creation that a later selection change has made stale, and _pollTimer holds the one timer
 * that is polling, which StopPolling disposes and clears.
 */
#region

using System.Reflection;
using System.Threading.Tasks;
using QRCoder;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;

#endregion

namespace VELSANIA.DashCam;

/// <summary>
/// 支付界面
/// </summary>
public class PaymentForm : Form
{
    // 控件声明
    private GroupBox _grpQuantity = null!;
    private RadioButton _rbQty100000 = null!;
    private RadioButton _rbQty10000 = null!;
    private RadioButton _rbQty1000 = null!;
    private RadioButton _rbQty1 = null!;

    private GroupBox _grpPay = null!;
    private RadioButton _rbWeChat = null!;
    private RadioButton _rbAlipay = null!;
    private PictureBox _picWeChat = null!;
    private PictureBox _picAlipay = null!;

    private Label _lblTotalPrice = null!;
    private Label _lblFlowHint = null!;

    private Panel _panelQr = null!;
    private PictureBox _picQr = null!;
    private Label _lblQrInfo = null!;

    private Button _btnCreateOrder = null!;
    private Button _btnClose = null!;

    private DataGridView _dgvRecords = null!;
    private Label _lblSummary = null!;
    private Button _btnRefresh = null!;

    private readonly IUserInfoService _userInfoService;
    private readonly IAccountService _accountService;
    /// <summary>
    /// The form never calls the factory itself; it hands it to every IAccountService call.
    /// </summary>
    private readonly IHttpClientFactory _httpClientFactory;

    // 单价按数量固定：1台=0.01元、1000台=1000元、1万台=5000元、10万台=30000元
    private int SelectedQuantity
    {
        // Only 10万 and 1万 are tested; any other state, including no radio checked, falls back to
        // 1000. The getter therefore only yields 1000, 10000 or 100000, all of which are keys of
        // _priceTable.
        get
        {
            if (_rbQty100000.Checked)
                return 100000;
            else if (_rbQty10000.Checked)
                return 10000;
            else
                return 1000;
        }
    }

    /// <summary>
    /// Looks the selected tier up in _priceTable, so checking 1万 gives 5000m. An unknown quantity
    /// would make the dictionary indexer throw.
    /// </summary>
    private decimal SelectedAmount => _priceTable[SelectedQuantity];

    /// <summary>
    /// Values are the total price of a whole tier, not a unit price: 100000 maps to 30000 元 for all
    /// of them.
    /// </summary>
    private readonly Dictionary<int, decimal> _priceTable = new()
    {
        { 1, 0.01m },
        { 1000, 1000m },
        { 10000, 5000m },
        { 100000, 30000m }
    };
    /// <summary>
    /// Null while nothing is polling. StartPolling replaces it, and StopPolling stops, disposes and
    /// nulls it. PollOrderAsync compares the timer it captured with this field to tell whether its
    /// order is still the current one.
    /// </summary>
    private System.Windows.Forms.Timer? _pollTimer;
    /// <summary>
    /// Counts ticks for the current order and is reset in StartPolling. Polling gives up on the
    /// 61st tick.
    /// </summary>
    private int _pollCount = 0;
    /// <summary>
    /// Raised by every selection change and every create-order click. Async steps keep a copy from
    /// before their await and drop their result when the two differ.
    /// </summary>
    private int _orderVersion = 0;
    /// <summary>
    /// Shown in _lblFlowHint at the bottom of the left column. ResetQrArea clears only _lblQrInfo
    /// and leaves this text in place.
    /// </summary>
    private const string QrIdleHint = "操作步骤：\n" +
                                      "选择购买数量与支付方式后点击【生成订单】\n" +
                                      "使用微信/支付宝扫码完成支付\n" +
                                      "支付成功后，右侧将自动刷新支付记录";

    /// <summary>
    /// 构造函数
    /// </summary>
    public PaymentForm(
        IUserInfoService userInfoService,
        IAccountService accountService,
        IHttpClientFactory httpClientFactory
    )
    {
        // Services are stored before BuildLayout so the later steps and event handlers can reach
        // them.
        _userInfoService = userInfoService;
        _accountService = accountService;
        _httpClientFactory = httpClientFactory;

        AutoScaleMode = AutoScaleMode.Dpi;
        Font = new Font("微软雅黑", 9F);
        Text = "支付中心";
        StartPosition = FormStartPosition.CenterScreen;
        ClientSize = new Size(1320, 880);
        MinimumSize = new Size(1240, 860);
        MinimizeBox = true;
        MaximizeBox = true;
        WindowState = FormWindowState.Maximized;

        // Must run before the Checked assignments below, because the radio buttons are created
        // here.
        BuildLayout();

        // 首次默认选中 10w台
        _rbQty100000.Checked = true;
        // Setting Checked fires the CheckedChanged handlers. While the create button is still
        // enabled, they only update the price and raise _orderVersion.
        _rbWeChat.Checked = true;

        // With the default tier this shows "总价：30000 元".
        UpdateTotalPrice();
        LoadPayImages();
        // Starts with an empty QR picture and info text.
        ResetQrArea();

        // 打开窗口后自动加载支付记录
        Shown += async (s, e) => await RefreshRecordsAsync();

        // 关闭窗口时停止轮询，避免后台定时器继续触发
        FormClosing += (s, e) => StopPolling();
    }

    /// <summary>
    /// 构建可拖动分割的两栏布局（充值 | 支付记录）
    /// </summary>
    private void BuildLayout()
    {
        // The left column gets a quarter of the working area but at least 620 px. A 1920 px screen
        // gives 480, so 620 is used; a 3840 px screen gives 960.
        int screenWidth = SystemInformation.WorkingArea.Width;
        int initialPayWidth = Math.Max(620, (int)(screenWidth * 1.0 / 4.0));

        SplitContainer split = new()
        {
            Dock = DockStyle.Fill,
            FixedPanel = FixedPanel.Panel1,
            SplitterWidth = 8,
            IsSplitterFixed = false,
            BackColor = Color.FromArgb(200, 210, 220)
        };
        // The split is sized before the minimum sizes and splitter distance are set, so both
        // panels' minimums fit inside its width (at least left width + 500).
        split.Size = new Size(Math.Max(ClientSize.Width, initialPayWidth + 500), ClientSize.Height);
        // FixedPanel.Panel1 keeps the left column's width when the window resizes, and the records
        // column takes the change.
        split.Panel1MinSize = initialPayWidth;
        split.SplitterDistance = initialPayWidth;
        split.Panel2MinSize = 420;

        BuildPayColumn(split.Panel1);
        BuildRecordsColumn(split.Panel2);

        Controls.Add(split);
    }

    /// <summary>
    /// 构建左栏（充值）
    /// </summary>
    private void BuildPayColumn(Panel parent)
    {
        // The Location values given below are only initial. LayoutPayColumnVertically recomputes
        // the vertical positions at the end of this method and on every resize.
        parent.BackColor = Color.White;

        // 购买数量
        _grpQuantity = new GroupBox
        {
            Font = F(11F),
            Location = new Point(30, 20),
            Size = new Size(560, 320),
            Text = "购买数量（可测试机台）"
        };

        // Radios placed directly in the same GroupBox are mutually exclusive, so exactly one tier
        // stays checked once one is set.
        _rbQty100000 = CreateQuantityRadio(
            "rbQty100000",
            "10万个（总价30000 元）",
            new Point(48, 65)
        );

        _rbQty10000 = CreateQuantityRadio(
            "rbQty10000",
            "1万个  （总价5000   元）",
            new Point(48, 144)
        );

        _rbQty1000 = CreateQuantityRadio(
            "rbQty1000",
            "1000个（总价1000  元）",
            new Point(48, 223)
        );

        // All three tiers share one handler, which fires for both the radio losing its check and
        // the one gaining it.
        _rbQty100000.CheckedChanged += RadioQuantity_CheckedChanged;
        _rbQty10000.CheckedChanged += RadioQuantity_CheckedChanged;
        _rbQty1000.CheckedChanged += RadioQuantity_CheckedChanged;

        _grpQuantity.Controls.AddRange(
            new Control[]
            {
                _rbQty100000,
                _rbQty10000,
                _rbQty1000,
            }
        );

        // 支付方式
        _grpPay = new GroupBox
        {
            Font = F(11F),
            Location = new Point(30, 222),
            Size = new Size(560, 230),
            Text = "支付方式"
        };

        // Both pay radios sit in _grpPay, so checking one unchecks the other.
        _rbWeChat = CreatePayRadio("rbWeChat", "微信支付", new Point(48, 60));

        _rbAlipay = CreatePayRadio("rbAlipay", "支付宝支付", new Point(48, 152));

        _rbWeChat.CheckedChanged += PayMethod_CheckedChanged;
        _rbAlipay.CheckedChanged += PayMethod_CheckedChanged;

        // The pay logos act as larger click targets; PicPay_Click maps each to its radio.
        _picWeChat = CreatePayPictureBox("picWeChat", new Point(250, 36));

        _picAlipay = CreatePayPictureBox("picAlipay", new Point(250, 128));

        _picWeChat.Click += PicPay_Click;
        _picAlipay.Click += PicPay_Click;

        // The pictures and radios are placed at different X offsets, so they sit side by side.
        _grpPay.Controls.AddRange(new Control[] { _picAlipay, _picWeChat, _rbAlipay, _rbWeChat });

        // 总价
        _lblTotalPrice = new Label
        {
            Font = F(14F, FontStyle.Bold),
            ForeColor = Color.Red,
            Location = new Point(30, 412),
            Size = new Size(560, 60),
            TextAlign = ContentAlignment.MiddleCenter,
            Text = "总价：0 元"
        };

        // 二维码区域
        _panelQr = new Panel
        {
            BorderStyle = BorderStyle.FixedSingle,
            BackColor = Color.White,
            Location = new Point(30, 500),
            Size = new Size(560, 560)
        };

        _picQr = new PictureBox
        {
            Location = new Point(30, 12),
            Size = new Size(500, 368),
            SizeMode = PictureBoxSizeMode.Zoom
        };

        _lblQrInfo = new Label
        {
            Font = F(9.5F),
            ForeColor = Color.FromArgb(80, 80, 80),
            Location = new Point(20, 388),
            Size = new Size(520, 60),
            TextAlign = ContentAlignment.MiddleCenter
        };

        _panelQr.Controls.Add(_picQr);
        _panelQr.Controls.Add(_lblQrInfo);

        // 按钮
        _btnCreateOrder = new Button
        {
            Text = "生成订单",
            Font = F(12F),
            Location = new Point(30, 724),
            Size = new Size(272, 52),
            UseVisualStyleBackColor = true,
            Cursor = Cursors.Hand
        };

        _btnCreateOrder.Click += BtnCreateOrder_Click;

        _btnClose = new Button
        {
            Text = "关闭",
            Font = F(12F),
            Location = new Point(318, 724),
            Size = new Size(272, 52),
            UseVisualStyleBackColor = true
        };

        _btnClose.Click += BtnClose_Click;

        // 操作流程提示
        _lblFlowHint = new Label
        {
            Font = F(9.5F),
            ForeColor = Color.FromArgb(110, 110, 110),
            Location = new Point(30, 0),
            Size = new Size(560, 60),
            TextAlign = ContentAlignment.TopLeft,
            Text = QrIdleHint
        };

        // All seven controls must be children of the panel before the layout pass positions them.
        parent.Controls.AddRange(
            new Control[]
            {
                _grpQuantity,
                _grpPay,
                _lblTotalPrice,
                _panelQr,
                _btnCreateOrder,
                _btnClose,
                _lblFlowHint
            }
        );

        // 纵向填满面板高度
        parent.Resize += (s, e) => LayoutPayColumnVertically(parent.ClientSize.Height);
        // Runs once now, because Resize is not guaranteed to fire before the form is first shown.
        LayoutPayColumnVertically(parent.ClientSize.Height);
    }

    /// <summary>
    /// 左栏纵向排列：自上而下依次放置各控件，操作流程提示贴近面板底部
    /// </summary>
    private void LayoutPayColumnVertically(int panelHeight)
    {
        // Returns when the controls are not built yet.
        if (_grpQuantity == null ||
            _btnCreateOrder == null) return;

        const int bottomMargin = 12; // 流程提示与面板底部的间距

        // Both buttons share this height, and the flow hint is placed below them.
        int buttonHeight = _btnCreateOrder.Height;

        // 1. 二维码区域
        const int qrFixedHeight = 460; // 固定高度
        // The QR panel height is fixed, and its inner layout is redone for that height before the
        // panel is placed.
        _panelQr.Height = qrFixedHeight;
        LayoutQrArea(qrFixedHeight);

        // 2. 从上往下排列：购买数量 → 支付方式 → 支付方式图标  → 总价 → 二维码 → 按钮
        int y = 20;

        // With the built sizes, the stack runs y=20 → 350 (after 320+10) → 586 (after 230+6) → 654
        // (after 60+8). The QR panel ends at 1114, and the buttons sit at 1164.
        _grpQuantity.SetBounds(30, y, _grpQuantity.Width, _grpQuantity.Height);
        LayoutQuantityRadios(_grpQuantity.Height);
        y += _grpQuantity.Height + 10;

        _grpPay.SetBounds(30, y, _grpPay.Width, _grpPay.Height);
        y += _grpPay.Height + 6;

        _lblTotalPrice.SetBounds(30, y, _lblTotalPrice.Width, _lblTotalPrice.Height);
        y += _lblTotalPrice.Height + 8;

        _panelQr.SetBounds(30, y, _panelQr.Width, qrFixedHeight);
        y += qrFixedHeight;
        // Leaves a 50 px gap between the QR panel and the buttons.
        y += 50;

        _btnCreateOrder.SetBounds(30, y, _btnCreateOrder.Width, buttonHeight);
        // The close button keeps a fixed X of 318, beside the 272-wide create button at 30.
        _btnClose.SetBounds(318, y, _btnClose.Width, buttonHeight);

        // 操作流程提示：左对齐
        if (_lblFlowHint != null)
        {
            // Measures the hint wrapped to the label's width, so multi-line text gets its full
            // height.
            Size fitSize = TextRenderer.MeasureText(
                _lblFlowHint.Text,
                _lblFlowHint.Font,
                new Size(_lblFlowHint.Width, int.MaxValue),
                TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl
            );

            // The hint is never shorter than 60 px and adds 6 px of slack to the measured height.
            int hintHeight = Math.Max(60, fitSize.Height + 6);
            // The hint is pinned 12 px above the panel bottom but never closer than 8 px under the
            // buttons. With panelHeight 1000 and hint 60, hintTop 928 is below 1164+52+8, so 1224
            // is used and the hint falls below the visible area.
            int hintTop = panelHeight - bottomMargin - hintHeight;
            int btnBottom = y + buttonHeight;

            if (hintTop < btnBottom + 8)
                hintTop = btnBottom + 8;

            _lblFlowHint.SetBounds(30, hintTop, _lblFlowHint.Width, hintHeight);
        }
    }


    /// <summary>
    /// 按面板高度重新分配二维码图片与提示文字区域
    /// </summary>
    private void LayoutQrArea(int panelHeight)
    {
        // Returns when the QR controls do not exist yet.
        if (_picQr == null ||
            _lblQrInfo == null) return;
        
        // The label width comes from this constant (560−40=520), while the image width uses the
        // panel's actual client width.
        const int panelWidth = 560;

        // 提示文字自适应多行，保证完整显示（底部贴边）
        Size fitSize = TextRenderer.MeasureText(
            _lblQrInfo.Text,
            _lblQrInfo.Font,
            new Size(520, int.MaxValue),
            TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl
        );

        // The hint keeps at least 60 px even when the text is empty.
        int qrHintHeight = Math.Max(60, fitSize.Height + 6);

        const int bottomMargin = 8;
        // With panelHeight 460 and a 60 px hint, the hint starts at 460−8−60=392.
        int hintTop = panelHeight - bottomMargin - qrHintHeight;

        _lblQrInfo.SetBounds(20, hintTop, panelWidth - 40, qrHintHeight);

        // 二维码图片左右各留 30 像素，占据提示文字上方的区域，高度至少 160
        const int qrTop = 12;

        // Leaves 30 px on each side of the image.
        int qrWidth = _panelQr.ClientSize.Width - 60;
        // The image fills from y=12 to 8 px above the hint, so 392−8−12=372 in the example, with a
        // floor of 160 px for tall hint text.
        int qrSize = Math.Max(160, hintTop - 8 - qrTop);

        _picQr.SetBounds(30, qrTop, qrWidth, qrSize);
    }



     /// <summary>
    /// 在数量分组框内纵向均匀排列数量单选框
    /// </summary>
    private void LayoutQuantityRadios(int groupHeight)
    {
        // Does nothing while _rbQty1 is null, so the radios keep their Location from
        // BuildPayColumn.
        if (_rbQty1 == null) return;

        // 4 个单选框高度相同
        RadioButton[] radios = new[] { _rbQty100000, _rbQty10000, _rbQty1000, _rbQty1 };
        // The tallest radio is used as the row height, so the last radio still fits above the
        // bottom margin.
        int radioHeight = radios.Max(r => r.Height); // 取一个代表高度

        // GroupBox 顶部标题约 34，底部留出约 22 像素间距
        int usableTop = 34;
        // Example: a group 320 high gives usable 34..298, so usableHeight is 264.
        int usableBottom = groupHeight - 22;
        // If the radio height is 30, the gap is (264−30)/3 = 78 and the tops are 34, 112, 190,
        // 268.
        int usableHeight = usableBottom - usableTop;

        // 可用高度减去一个单选框高度，均分到 3 条间隔上
        int gap = usableHeight > radioHeight
            ? (usableHeight - radioHeight) / (radios.Length - 1)
            : 0;

        // Only Top changes; each radio's X position stays as created.
        for (int i = 0; i < radios.Length; i++)
        {
            radios[i].Top = usableTop + gap * i;
        }
    }

    /// <summary>
    /// 构建右栏（支付记录）
    /// </summary>
    private void BuildRecordsColumn(Panel parent)
    {
        // The 12 px padding frames the toolbar, grid and summary bar inside the right panel.
        parent.BackColor = Color.FromArgb(245, 247, 250);
        parent.Padding = new Padding(12);

        // ---- 顶部工具栏：标题 + 刷新 ----
        Panel toolbar = new()
        {
            Dock = DockStyle.Top,
            Height = 70,
            Padding = new Padding(2, 8, 2, 20)
        };

        _btnRefresh = new Button
        {
            Text = "刷新记录",
            Font = F(10F),
            Dock = DockStyle.Right,
            Width = 150,
            UseVisualStyleBackColor = true,
            Cursor = Cursors.Hand,
            Margin = new Padding(2, 2, 2, 2)
        };

        // Goes through RefreshRecordsAsync, which ignores the click while a refresh is already
        // running.
        _btnRefresh.Click += async (s, e) => await RefreshRecordsAsync();

        Label lblTitle = new()
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Font = F(13F, FontStyle.Bold),
            ForeColor = Color.FromArgb(40, 60, 90),
            Text = "支付充值记录"
        };

        // A left spacer about as wide as the right-docked refresh button keeps the Fill-docked
        // title visually centred.
        Panel space = new() { Dock = DockStyle.Left, Width = 152 };

        toolbar.Controls.Add(lblTitle);
        toolbar.Controls.Add(_btnRefresh);
        toolbar.Controls.Add(space);

        // ---- 表格 ----
        _dgvRecords = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            RowHeadersVisible = false,
            MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = Color.White,
            BorderStyle = BorderStyle.FixedSingle,
            EnableHeadersVisualStyles = true,
            AutoGenerateColumns = false,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize
        };

        // The columns must exist before FillRecords adds rows. AutoGenerateColumns=false keeps the
        // grid from creating any others.
        BuildRecordsGridColumns();

        // ---- 底部汇总行 ----
        Panel summaryBar = new()
        {
            Dock = DockStyle.Bottom,
            Height = 58,
            Padding = new Padding(12, 6, 12, 6)
        };

        // "加载中…" stays visible until the first refresh triggered from the Shown event replaces it.
        _lblSummary = new Label
        {
            Dock = DockStyle.Fill,
            AutoSize = false,
            TextAlign = ContentAlignment.MiddleLeft,
            Font = F(10F),
            ForeColor = Color.FromArgb(100, 120, 140),
            Text = "加载中…"
        };

        summaryBar.Controls.Add(_lblSummary);

        // WinForms 停靠顺序：后添加的控件先获取空间，
        // 须先加 Fill 表格，再加工具栏(Top)与汇总栏(Bottom)，否则表格会被顶部栏挡住
        parent.Controls.Add(_dgvRecords);
        parent.Controls.Add(summaryBar);
        parent.Controls.Add(toolbar);
    }

    /// <summary>
    /// 构建支付记录表格的列定义
    /// </summary>
    private void BuildRecordsGridColumns()
    {
        (string name, string header, int width, DataGridViewContentAlignment align)[] cols =
        {
            ("OrderNo",   "订单号",   220, DataGridViewContentAlignment.MiddleLeft),
            ("TradeType", "类型",      55, DataGridViewContentAlignment.MiddleCenter),
            ("PayType",   "支付方式",  90, DataGridViewContentAlignment.MiddleCenter),
            ("Quantity",  "数量(台)",  90, DataGridViewContentAlignment.MiddleRight),
            ("Amount",    "金额(元)", 100, DataGridViewContentAlignment.MiddleRight),
            ("CreatedOn", "下单时间", 160, DataGridViewContentAlignment.MiddleCenter),
            ("PaidOn",    "支付时间", 160, DataGridViewContentAlignment.MiddleCenter),
            ("PlatformNo","交易号",   170, DataGridViewContentAlignment.MiddleLeft),
        };

        // The width in each tuple is used as FillWeight, a relative share in Fill mode rather than
        // pixels. SizeColumnsToContent later overwrites it. The tuple order must match the value
        // order passed to Rows.Add in FillRecords.
        foreach (var col in cols)
        {
            _dgvRecords.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = col.name,
                HeaderText = col.header,
                FillWeight = col.width,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = col.align }
            });
        }
    }

    /// <summary>
    /// Each radio gets its own Font instance from F, and AutoSize sizes it to its text.
    /// </summary>
    private RadioButton CreateQuantityRadio(string name, string text, Point location)
    {
        return new RadioButton
        {
            Name = name,
            Text = text,
            AutoSize = true,
            Font = F(11F),
            Location = location
        };
    }

    private RadioButton CreatePayRadio(string name, string text, Point location)
    {
        return new RadioButton
        {
            Name = name,
            Text = text,
            AutoSize = true,
            Font = F(11F),
            Location = location
        };
    }

    /// <summary>
    /// Zoom scales the logo to fit 292×58 while keeping its aspect ratio. The hand cursor signals
    /// that the logo can be clicked.
    /// </summary>
    private PictureBox CreatePayPictureBox(string name, Point location)
    {
        return new PictureBox
        {
            Name = name,
            Location = location,
            Size = new Size(292, 58),
            SizeMode = PictureBoxSizeMode.Zoom,
            Cursor = Cursors.Hand
        };
    }

    /// <summary>
    /// Each call returns a new Font in the same family as the form font.
    /// </summary>
    private static Font F(float size, FontStyle style = FontStyle.Regular)
    {
        return new Font("微软雅黑", size, style);
    }

    private void RadioQuantity_CheckedChanged(object? sender, EventArgs e)
    {
        // Reacts only for the radio that became checked, so one switch updates the price and order
        // state once, not twice.
        if (((RadioButton)sender!).Checked)
        {
            UpdateTotalPrice();
            OrderSelectionChanged();
        }
    }

    private void PayMethod_CheckedChanged(object? sender, EventArgs e)
    {
        // Same filter as the quantity handler. The price does not depend on the pay method, so
        // only the order state is reset.
        if (((RadioButton)sender!).Checked)
        {
            OrderSelectionChanged();
        }
    }

    /// <summary>
    /// 购买数量/支付方式改变：使当前正在生成中的订单作废
    /// </summary>
    private void OrderSelectionChanged()
    {
        // Raising the version also covers clicks still waiting for user info, since the create
        // button is disabled only after that step.
        _orderVersion++;
        // A disabled create button means an order is being created or polled. That order is
        // dropped: polling stops, the QR code is cleared and the button is enabled again.
        if (_btnCreateOrder != null && !_btnCreateOrder.Enabled)
        {
            StopPolling();
            ResetQrArea();
            _btnCreateOrder.Enabled = true;
        }
    }

    private void UpdateTotalPrice()
    {
        // The "0.##" format prints 30000 as "30000" and 0.01 as "0.01".
        _lblTotalPrice.Text = $"总价：{SelectedAmount:0.##} 元";
    }

    private void LoadPayImages()
    {
        try
        {
            // Logos are read from manifest resources embedded in this assembly. A missing resource
            // yields a null stream, and that logo stays empty.
            Assembly asm = typeof(PaymentForm).Assembly;

            using (Stream? wechatStream = asm.GetManifestResourceStream("VELSANIA.DashCam.weixinpay.png"))
            using (Bitmap? wechat = wechatStream != null ? new Bitmap(wechatStream) : null)
            {
                // The image is copied into a new Bitmap, so the stream and the decoded source can
                // be disposed when the using blocks end. A Bitmap loaded from a stream needs that
                // stream kept open.
                if (wechat != null)
                    _picWeChat.Image = new Bitmap(wechat);
            }

            using (Stream? alipayStream = asm.GetManifestResourceStream("VELSANIA.DashCam.alipay.png"))
            using (Bitmap? alipay = alipayStream != null ? new Bitmap(alipayStream) : null)
            {
                if (alipay != null)
                    _picAlipay.Image = new Bitmap(alipay);
            }
        }
        catch (Exception ex)
        {
            // Failure is only logged; the form still opens without logos.
            Log.Error("加载支付图片失败: " + ex.Message);
        }
    }

    private void PicPay_Click(object? sender, EventArgs e)
    {
        // Setting Checked raises PayMethod_CheckedChanged, the same as clicking the radio.
        if (sender == _picWeChat)
            _rbWeChat.Checked = true;
        else if (sender == _picAlipay)
            _rbAlipay.Checked = true;
    }

    private void ResetQrArea()
    {
        // The old image is detached from the picture box before it is disposed, so the control
        // never paints a disposed image.
        Image? oldImg = _picQr.Image;
        _picQr.Image = null;
        oldImg?.Dispose();

        _lblQrInfo.Text = string.Empty;
    }

    /// <summary>
    /// 调用后台支付接口创建充值订单，展示二维码并轮询订单状态
    /// </summary>
    private async void BtnCreateOrder_Click(object? sender, EventArgs e)
    {
        // 记录本次操作对应的订单版本，等待期间若用户改了数量/支付方式则丢弃本轮结果
        _orderVersion++;
        // This copy is compared after each await; a selection change in between raises
        // _orderVersion and makes the click's result stale.
        int orderVersion = _orderVersion;

        // With the defaults set in the constructor one tier and one method are always checked, so
        // these messages show only if both were cleared.
        if (!_rbQty1000.Checked && !_rbQty10000.Checked && !_rbQty100000.Checked)
        {
            MessageBox.Show("请选择购买数量!", "提示");
            return;
        }

        if (!_rbWeChat.Checked && !_rbAlipay.Checked)
        {
            MessageBox.Show("请选择支付方式!", "提示");
            return;
        }

        // These codes are sent to the service, and FormatPayType maps the same codes back for the
        // records grid.
        string payTypeCode = _rbWeChat.Checked ? "wechat" : "alipay";
        string payTypeName = _rbWeChat.Checked ? "微信支付" : "支付宝支付";

        int quantity = SelectedQuantity;
        decimal amount = SelectedAmount;

        // 从用户服务获取登录 token
        UserInfo userInfo = await _userInfoService.GetUserInfo();

        // 等待期间若用户改了选项则丢弃本轮结果
        if (_orderVersion != orderVersion)
            return;

        // Returns before the button is disabled, so the user can retry.
        if (userInfo == null || string.IsNullOrEmpty(userInfo.AccessToken))
        {
            MessageBox.Show("未获取到登录信息，请重新登录!", "提示");
            return;
        }

        // The button stays disabled until creation fails, polling times out, the order is paid, or
        // the selection changes.
        _btnCreateOrder.Enabled = false;

        try
        {
            // 17 digits of local time to the millisecond plus a 4-digit random number from 1000 to
            // 9998, since Next's upper bound is exclusive.
            string orderNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(1000, 9999);

            // 商户订单号由本地生成，调用后台创建订单
            CreateRechargeOrderResult? result =
                await _accountService.CreateRechargeOrderAsync(
                    _httpClientFactory, userInfo.AccessToken, orderNo, quantity, payTypeCode);

            // 等待期间若用户改了选项则丢弃本轮结果
            if (_orderVersion != orderVersion)
                return;

            if (result == null || string.IsNullOrEmpty(result.qrContent))
            {
                // A reply without QR content counts as a failure, and the button is enabled again
                // for a retry.
                Log.Error("创建充值订单成功但未返回二维码内容: " + orderNo);
                MessageBox.Show("创建订单失败：未获取到支付二维码内容，请重试!", "提示");
                _btnCreateOrder.Enabled = true;
                return;
            }

            // The order number returned by the service, not the local one, is displayed and
            // polled.
            ShowPayQrCode(result.orderNo, amount, payTypeName, result.qrContent);
            StartPolling(result.orderNo, userInfo.AccessToken);
        }
        catch (Exception ex)
        {
            // 等待期间若用户改了选项则丢弃本轮错误
            if (_orderVersion != orderVersion)
                return;

            Log.Error($"创建充值订单失败: {ex}");
            MessageBox.Show("创建订单失败：" + ex.Message, "提示");
            _btnCreateOrder.Enabled = true;
        }
    }

    /// <summary>
    /// 根据支付平台返回的二维码内容生成二维码并展示
    /// </summary>
    private void ShowPayQrCode(string orderNo, decimal amount, string payTypeName, string qrContent)
    {
        try
        {
            // On empty content the picture is cleared, and the method returns before the info text
            // is set.
            if (string.IsNullOrEmpty(qrContent))
            {
                Log.Error("二维码内容为空，无法生成支付二维码");
                _picQr.Image = null;
                return;
            }

            using QRCodeGenerator generator = new();
            using QRCode qrCode = new(generator.CreateQrCode(qrContent, QRCodeGenerator.ECCLevel.Q));

            Image? oldQr = _picQr.Image;
            // ECC level Q at 8 pixels per module. The bitmap is copied so it outlives the QRCode
            // disposed at the end of the using scope; the old image is disposed only after the
            // replacement is shown.
            _picQr.Image = new Bitmap(qrCode.GetGraphic(8));
            oldQr?.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error("生成支付二维码失败: " + ex.Message);
            // If QR generation fails, the picture is left empty, but the order number and amount
            // below are still shown.
            _picQr.Image = null;
        }

        // Example: "订单号：…\n请使用微信支付扫码支付，金额 30000 元".
        _lblQrInfo.Text = $"订单号：{orderNo}\n请使用{payTypeName}扫码支付，金额 {amount:0.##} 元";

        // 提示文字变化后重算二维码与提示区域，保证提示文字完整显示
        LayoutQrArea(_panelQr.Height);
    }

    /// <summary>
    /// 订单轮询，每 2 秒查询一次订单状态，查询成功后弹出相应提示
    /// </summary>
    private void StartPolling(string orderNo, string token)
    {
        // Any earlier timer is stopped first, so only one order is polled at a time. Each timer's
        // lambda captures its own orderNo and token.
        StopPolling();
        _pollCount = 0;

        // A Windows Forms timer ticks on the UI thread, so the async handler runs and resumes on
        // the UI thread and can touch controls directly.
        _pollTimer = new System.Windows.Forms.Timer();
        _pollTimer.Interval = 2000;
        _pollTimer.Tick += async (s, e) => await PollOrderAsync(orderNo, token);
        _pollTimer.Start();
    }

    private async Task PollOrderAsync(string orderNo, string token)
    {
        // Incremented before the check, so 60 queries run and the 61st tick ends polling. The
        // timer is paused during each query, so the real wait is at least 120 s.
        _pollCount++;

        // 120 秒超时停止查询
        if (_pollCount > 60)
        {
            StopPolling();
            // The message box is modal, and the form may be disposed by the time it closes, hence
            // the IsDisposed check after it.
            MessageBox.Show("支付确认超时（2分钟），请确认是否已完成付款。", "提示");
            if (!IsDisposed)
            {
                _btnCreateOrder.Enabled = true;
                ResetQrArea();
            }
            return;
        }

        // The timer is paused while the query runs so ticks do not overlap, and resumed afterwards
        // only if it still belongs to the current order.
        System.Windows.Forms.Timer? timer = _pollTimer;
        timer?.Stop();

        try
        {
            var detail =
                await _accountService.QueryRechargeOrderAsync(_httpClientFactory, token, orderNo);

            // Status 1 counts as paid here and is also the filter for the records grid. Any other
            // status keeps polling.
            if (detail.status == 1)
            {
                // A paid order is reported even when the query comes back after a newer order
                // started; the newer order's polling, QR code and button are then left alone.
                bool current = timer != null && timer == _pollTimer;
                if (current)
                    StopPolling();
                MessageBox.Show("充值成功，可测试数量已增加！", "提示");
                if (IsDisposed)
                    return;
                if (current)
                {
                    _btnCreateOrder.Enabled = true;
                    ResetQrArea();
                }
                await RefreshRecordsAsync();
            }
        }
        catch (Exception ex)
        {
            // 查询订单失败静默重试，不影响继续轮询
            Log.Error("查询充值订单状态失败: " + ex.Message);
        }

        // The timer restarts only if no StopPolling or StartPolling ran meanwhile. In those cases
        // _pollTimer no longer matches, and the captured timer may already be disposed.
        if (timer != null && timer == _pollTimer)
            timer.Start();
    }

    private void StopPolling()
    {
        // Calling this again after the timer is gone does nothing.
        if (_pollTimer != null)
        {
            _pollTimer.Stop();
            _pollTimer.Dispose();
            _pollTimer = null;
        }
    }

    /// <summary>
    /// 查询当前账号充值记录并刷新右栏列表（打开窗口加载、手动刷新、支付成功后都会调用）
    /// </summary>
    private async Task RefreshRecordsAsync()
    {
        // The refresh button's Enabled state doubles as a re-entry guard. Calls from Shown, the
        // button and a paid poll return at once while one refresh is running.
        if (!_btnRefresh.Enabled)
            return;

        _btnRefresh.Enabled = false;
        _lblSummary.Text = "正在加载支付记录…";

        try
        {
            UserInfo userInfo = await _userInfoService.GetUserInfo();

            // The form can be closed during any await, so disposal is checked after each one
            // before controls are touched.
            if (IsDisposed)
                return;

            if (userInfo == null || string.IsNullOrEmpty(userInfo.AccessToken))
            {
                MessageBox.Show("未获取到登录信息，请重新登录!", "提示");
                return;
            }

            var records = await _accountService.GetRechargeRecordsAsync(
                _httpClientFactory, userInfo.AccessToken);

            if (IsDisposed)
                return;

            // 只展示已支付成功的充值记录
            var paidRecords = (records ?? new List<RechargeRecordItem>())
                .Where(r => r.status == 1)
                .ToList();
            
            // −1 means "unknown". This query's failure is logged and does not stop the records
            // from being shown.
            long usedCount = -1;
            try
            {
                usedCount = await _accountService.GetTestedMachineCountAsync(
                    _httpClientFactory, userInfo.AccessToken);
            }
            catch (Exception ex)
            {
                Log.Error("查询已测试台数失败: " + ex.Message);
            }

            if (IsDisposed)
                return;

            FillRecords(paidRecords, usedCount);
        }
        catch (Exception ex)
        {
            Log.Error("查询支付记录失败: " + ex.Message);

            if (!IsDisposed)
                _lblSummary.Text = "加载失败：" + ex.Message;
        }
        finally
        {
            // The button is enabled again on every path except disposal, so the next refresh is
            // not blocked.
            if (!IsDisposed)
                _btnRefresh.Enabled = true;
        }
    }

    /// <summary>
    /// 按当前显示的内容（含表头）测量列宽，加上余量后作为各列最小宽度与填充权重，
    /// 再恢复填充模式。
    /// </summary>
    private void SizeColumnsToContent()
    {
        if (IsDisposed || _dgvRecords.Columns.Count == 0)
            return;

        // Fill mode is switched off so AutoResizeColumns can measure natural widths from the
        // header and the visible rows only.
        _dgvRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        _dgvRecords.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

        foreach (DataGridViewColumn col in _dgvRecords.Columns)
        {
            // 16 px of margin is added, so a measured 84 becomes 100. That value is the column's
            // minimum width and also its fill weight, so leftover space is shared in proportion to
            // content.
            int width = col.Width + 16;
            col.MinimumWidth = width;
            col.FillWeight = width;
        }

        _dgvRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
    }

    private void FillRecords(List<RechargeRecordItem> records, long usedCount)
    {
        if (IsDisposed)
            return;

        // Rows are rebuilt from scratch on each refresh.
        _dgvRecords.Rows.Clear();

        long totalQuantity = 0;

        foreach (RechargeRecordItem r in records)
        {
            // The purchased total is the sum of quantity over the rows passed in, whatever their
            // tradeType.
            totalQuantity += r.quantity;

            // Values follow the column order from BuildRecordsGridColumns. Missing times become
            // empty strings, and present ones are converted to local time.
            _dgvRecords.Rows.Add(
                r.orderNo ?? "",
                r.tradeType == 2 ? "退款" : "充值",
                FormatPayType(r.payType),
                r.quantity.ToString("N0"),
                r.amount.ToString("0.##"),
                r.createdOn.HasValue ? r.createdOn.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") : "",
                r.paidOn.HasValue ? r.paidOn.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") : "",
                r.payPlatformNo ?? ""
            );
        }

        if (usedCount < 0)
        {
            _lblSummary.Text = $"已购买测试数量 {totalQuantity:N0} 台   （已使用数量获取失败）";
        }
        else
        {
            // Example: 11,000 purchased minus 2,500 used gives 8,500 remaining.
            long remainingCount = totalQuantity - usedCount;
            _lblSummary.Text =
                $"已购买测试数量 {totalQuantity:N0} 台   " +
                $"已使用测试数量 {usedCount:N0} 台   " +
                $"剩余可测数量 {remainingCount:N0} 台";
        }

        // The note is appended after either summary form.
        if (records.Count == 0)
            _lblSummary.Text += "（暂无支付记录）";
        
        // Runs after the rows exist, so the measurement sees the new content.
        SizeColumnsToContent();
    }

    /// <summary>
    /// 平台支付类型码转换为界面展示名称
    /// </summary>
    private static string FormatPayType(string? payType)
    {
        // The comparison ignores case, so "WeChat" also matches. Unknown codes pass through
        // unchanged, and null becomes "".
        if (string.Equals(payType, "wechat", StringComparison.OrdinalIgnoreCase))
            return "微信支付";
        if (string.Equals(payType, "alipay", StringComparison.OrdinalIgnoreCase))
            return "支付宝";

        return payType ?? "";
    }

    private void BtnClose_Click(object? sender, EventArgs e)
    {
        // The timer is stopped before Close, so no tick runs during shutdown.
        StopPolling();
        Close();
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        // 
        // PaymentForm
        // 
        ClientSize = new Size(846, 506);
        Name = "PaymentForm";
        WindowState = FormWindowState.Maximized;
        ResumeLayout(false);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only on explicit disposal is the timer stopped, so no tick can reach disposed
            // controls.
            StopPolling();
        }

        base.Dispose(disposing);
    }
}
