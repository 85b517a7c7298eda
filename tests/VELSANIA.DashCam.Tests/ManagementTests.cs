/*
 * Signs in against a fresh temporary database, opens each management screen the way its button
 * does, and drives it on one UI thread. Handlers are called by reflection, and `Pump` runs
 * DoEvents until a grid column or label shows the expected value. Results are then checked through
 * the core services against WebApiStandIn. While a test body runs, a 100 ms WinForms timer posts
 * `AnswerDialogs`, which records and confirms message boxes, fills save dialogs from `_savePath`,
 * closes AutoClosingMessageBox and runs the `OnDialog` step on modal forms. `OnDialog` or
 * `_savePath` must be set before the handler that opens the dialog. A failure inside a dialog step
 * is kept in `_failure` and rethrown by the next `Pump`.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Order;
using VELSANIA.DashCam.Report;
using VELSANIA.DashCam.Solution;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The management screens behind FrmBase and BaseTestMain, each opened the way its button opens
    /// it after a sign-in, driven on one UI thread (handlers called, async work pumped with
    /// DoEvents) against the web-API stand-in. Message boxes are answered with their first button
    /// (OK / Yes); a save dialog gets the path the test names.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class ManagementTests : IDisposable
    {
        /// <summary>
        /// One factory shared by all tests, for the service calls that check what the screens
        /// saved.
        /// </summary>
        private static readonly IHttpClientFactory Http = WebApiStandIn.HttpClientFactory;
        /// <summary>
        /// Each test instance gets its own database file, and `Dispose` deletes it.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "mgmt-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Text of each message box answered, kept until `WaitMessage` removes it.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Forms already answered, so a form still open on a later tick is not answered twice.
        /// </summary>
        private readonly List<Form> _handled = new List<Form>();
        /// <summary>
        /// Holds one step at a time; a new `OnDialog` replaces the previous one.
        /// </summary>
        private Func<Form, bool> _onDialog;
        /// <summary>
        /// Static because `Pump` is static; `OnUi` clears it at the start of each body.
        /// </summary>
        private static Exception _failure;
        /// <summary>
        /// Used by one save dialog, then set back to null.
        /// </summary>
        private string _savePath;
        private ServiceProvider _sp;
        private string _token;

        /// <summary>
        /// The prefix plus 8 hex characters from a new GUID, so names differ between runs against
        /// shared data.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Runs a test body on the UI thread, answering dialogs while it runs.</summary>
        private void OnUi(Action body)
        {
            UiThread.Run(() =>
            {
                // Clears a failure left by an earlier test, so `Pump` does not rethrow it.
                _failure = null;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Answered from a posted message, not inside the timer callback.
                timer.Tick += (s, e) => SynchronizationContext.Current.Post(_ => AnswerDialogs(), null);
                timer.Start();
                try
                {
                    body();
                }
                finally
                {
                    timer.Dispose();
                    // Runs even when the body throws, closing every form this thread owns; the
                    // DoEvents after it processes the closes.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList()) form.Close();
                    Application.DoEvents();
                }
            });
        }

        public void Dispose()
        {
            // `_sp` is null when a test never signed in.
            _sp?.Dispose();
            File.Delete(_db);
        }

        /// <summary>Signs in as MainForm does (UserInfo row, GlobalVars) and builds Program's services.</summary>
        private void SignIn(string user = "admin", string password = "admin123", string pageSize = "20")
        {
            // Builds Program's services on this test's database, with the page size under the key
            // "DefalutPageSize".
            _sp = WebApiStandIn.ProgramServices(_db, new Dictionary<string, string> { ["DefalutPageSize"] = pageSize });
            // The token is passed to every service call the tests make directly.
            _token = WebApiStandIn.StoreSignIn(_sp, user, password);
        }

        /// <summary>
        /// Task.Run starts the call on the thread pool, away from the UI SynchronizationContext, so
        /// blocking here does not wait on this same thread.
        /// </summary>
        private static T Run<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();

        private static void Pump(Func<bool> done, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            // Stops early when a dialog step has failed, so that failure is reported instead of a
            // timeout.
            while (_failure == null && !done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                // DoEvents lets the timer, posted clicks and async continuations run while the
                // test waits.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Wraps the dialog's exception, so the original assert stays visible as the inner
            // exception.
            if (_failure != null) throw new Exception("a dialog check failed", _failure);
        }

        private static void Wait(int ms)
        {
            var watch = Stopwatch.StartNew();
            // Pumps for `ms` milliseconds, with a 60 s limit large enough not to trip first.
            Pump(() => watch.ElapsedMilliseconds > ms, "time", 60);
        }

        private static T F<T>(object o, string name)
        {
            // Walks up the base types, because GetField on a derived type does not return private
            // fields declared on its bases.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Looks the method up by name only and invokes it with `args`.
        /// </summary>
        private static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>
        /// Calls an event handler with a null sender and EventArgs.Empty.
        /// </summary>
        private static void Handler(Form form, string method) => Call(form, method, null, EventArgs.Empty);

        private static void Click(Form form, string button) => F<Button>(form, button).PerformClick();

        private static void Set(Form form, string control, string text) => F<Control>(form, control).Text = text;

        /// <summary>
        /// Searches top-level nodes only, and returns null when no node has that text.
        /// </summary>
        private static TreeNode Node(TreeView tree, string text) => tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);

        /// <summary>Clicks a grid button cell in the row whose key column holds key (the row becomes current, then CellContentClick).</summary>
        private static void ClickCell(Form form, string button, string keyColumn, string key)
        {
            var grid = F<DataGridView>(form, "dtGridView");
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[keyColumn].Value) == key);
            // Making the cell current first lets a handler that reads CurrentCell or the current
            // row see this row.
            grid.CurrentCell = row.Cells[button];
            Call(form, "dtGridView_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns[button].Index, row.Index));
        }

        private static List<string> Column(Form form, string column) =>
            F<DataGridView>(form, "dtGridView").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToList();

        /// <summary>Runs the next modal dialog through step until step returns true (the dialog is ready).</summary>
        private void OnDialog<T>(Func<T, bool> step) where T : Form => _onDialog = f => f is T t && step(t);

        private void AnswerDialogs()
        {
            // Only visible forms owned by this thread; other threads' forms are left alone.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToList())
            {
                var type = form.GetType().Name;
                // Clicks are posted, so a box the click opens is answered by a later tick.
                if (type == "MessageBoxForm" && !_handled.Contains(form))
                {
                    _handled.Add(form);
                    // Records the text before answering, so `WaitMessage` can match it.
                    _messages.Add(F<string>(form, "msgbox_text"));
                    // Presses the first button, OK or Yes.
                    form.BeginInvoke((Action)F<Button[]>(form, "buttons")[0].PerformClick);
                }
                else if (type == "DialogForm" && _savePath != null)
                {
                    var dialog = F<FileDialog>(form, "owner");
                    // Types `_savePath` into the file name box of the owning FileDialog, then
                    // presses its save button.
                    F<ComboBox>(dialog, "fileNameComboBox").Text = _savePath;
                    // Cleared at once, so a later save dialog is not answered with the same path.
                    _savePath = null;
                    form.BeginInvoke((Action)F<Button>(dialog, "openSaveButton").PerformClick);
                }
                else if (form is Production.AutoClosingMessageBox)
                {
                    form.Close();
                }
                else if (form.Modal && _onDialog != null && !_handled.Contains(form))
                {
                    try
                    {
                        if (_onDialog(form)) _handled.Add(form);
                    }
                    catch (Exception ex)
                    {
                        // A failed check inside a dialog ends the dialog; the test fails at its next wait.
                        _failure = ex;
                        _handled.Add(form);
                        // Closing ends the modal call that opened the dialog, so the test can go
                        // on to its next `Pump`.
                        form.Close();
                    }
                }
            }
        }

        private void WaitMessage(string text)
        {
            Pump(() => _messages.Contains(text), "message " + text);
            // Removes one occurrence, so the same text can be waited for again later.
            _messages.Remove(text);
        }

        private static T Open<T>(T form) where T : Form
        {
            // Shown modeless, so the test keeps control of the thread.
            form.Show();
            return form;
        }

        [Fact]
        public void Device_models_are_listed_added_edited_and_deleted_on_the_model_screen()
        {
            OnUi(() =>
            {
                SignIn();
                // Used only to check what the screen saved, through the web API.
                var devices = new DeviceService(null);
                var form = Open(FrmModeMain.CreateInstrance(_sp, null));
                // Every model stored is counted; the first page shows the newest (other tests add models).
                var stored = Run(() => devices.GetDeviceModePagedAsync(Http, _token, new DeviceModeRequestModel { Mode = "$$", Token = _token, PageSize = 100 }));
                Pump(() => Column(form, "Column1").Any() && F<Label>(form, "lblTotalCount").Text == stored.TotalItems.ToString(), "the stored models listed");

                var mode = Unique("M-");
                OnDialog<DevcieModeNewForm>(d =>
                {
                    // Returning false waits for the solutions to load before the dialog is filled.
                    if (F<ComboBox>(d, "cmbSolution").Items.Count == 0) return false;
                    Click(d, "btnSave");
                    // Saving with an empty model shows the required-field message in the dialog.
                    Assert.Equal("型号不能为空!", F<Label>(d, "lblModeMsg").Text);
                    Set(d, "txtMode", mode);
                    Set(d, "txtChip", "NT96670");
                    // Solution 1, which the later query checks through SolutionId.
                    F<ComboBox>(d, "cmbSolution").SelectedValue = 1;
                    Click(d, "btnSave");
                    return true;
                });
                // The dialog opens modally inside this call, so the step above has to be set
                // first.
                Handler(form, "btnNew_Click");
                WaitMessage("添加成功!");
                Pump(() => Column(form, "Column1").Contains(mode), "the new model in the list");

                OnDialog<DevcieModeNewForm>(d =>
                {
                    // The edit dialog counts as ready once it is filled with this model.
                    if (F<TextBox>(d, "txtMode").Text != mode) return false;
                    Set(d, "txtChip", "GK7205");
                    Click(d, "btnSave");
                    return true;
                });
                ClickCell(form, "btnEdit", "Column1", mode);
                WaitMessage("修改成功!");
                // Single fails unless exactly one model matches the unique name.
                var edited = Run(() => devices.GetDeviceModePagedAsync(Http, _token, new DeviceModeRequestModel { Mode = mode, Token = _token, PageSize = 10 })).Data.Single();
                Assert.Equal("GK7205", edited.Chip);
                Assert.Equal(1, edited.SolutionId);

                ClickCell(form, "btnDelete", "Column1", mode);
                WaitMessage("删除成功!");
                Pump(() => !Column(form, "Column1").Contains(mode), "the model gone from the list");
                // The deleted model no longer comes back from the web API.
                Assert.Empty(Run(() => devices.GetDeviceModePagedAsync(Http, _token, new DeviceModeRequestModel { Mode = mode, Token = _token, PageSize = 10 })).Data);
            });
        }

        [Fact]
        public void Orders_are_paged_by_the_typed_page_and_added_with_their_line_edited_and_deleted()
        {
            OnUi(() =>
            {
                // One item a page, so each page shows exactly one order.
                SignIn(pageSize: "1");
                var orders = new OrderService(null);
                var no = Unique("PO-");
                var form = Open(FrmOrderMain.CreateInstrance(_sp, null));
                Pump(() => Column(form, "Column8").Count == 1, "the first page");

                OnDialog<OrderNewForm>(d =>
                {
                    // Waits until both the model and process lists are loaded.
                    if (F<ComboBox>(d, "cmbDeviceMode").Items.Count == 0 || F<ComboBox>(d, "cmbProcess").Items.Count == 0) return false;
                    Set(d, "txtOrderNo", no);
                    Click(d, "btnSave");
                    // Order number alone fails validation on the customer.
                    Assert.Equal("客户不能为空!", F<Label>(d, "lblCusMsg").Text);
                    Set(d, "txtCustomerName", "客户A");
                    Set(d, "txtQuantity", "30");
                    F<ComboBox>(d, "cmbDeviceMode").SelectedValue = 1;
                    F<ComboBox>(d, "cmbProcess").SelectedValue = 1;
                    Click(d, "btnSave");
                    return true;
                });
                var tree = F<TreeView>(form, "treeLeft");
                // The current month's node is kept, to tell when the tree is rebuilt with a new
                // node.
                var month = Node(tree, DateTime.Now.ToString("yyyy-MM"));
                Handler(form, "btnNew_Click");
                WaitMessage("添加成功!");
                // The new order rebuilds the month list, whose first month then loads page 1: wait for
                // that, so its reply does not land after the pages typed below.
                Pump(() => Node(tree, DateTime.Now.ToString("yyyy-MM")) != null && Node(tree, DateTime.Now.ToString("yyyy-MM")) != month, "the month list rebuilt");
                // OrderDate "$$" together with the unique number finds just this order.
                var created = Run(() => orders.GetOrderPagedAsync(Http, _token, new OrderRequestModel { OrderNo = no, OrderDate = "$$", Token = _token, PageSize = 10 })).Data.Single();
                Assert.Equal(1, created.ProductLineId);
                Assert.Equal(30, created.Quantity);

                // One order a page, newest first: a newer order takes page 1, the typed page number 2 shows this one.
                var filler = Unique("PO-");
                // Created through the service, so it is newer than `no` and takes page 1.
                Assert.True(Run(() => orders.CreateOrderAsync(Http, _token, new OrderPostModel { OrderNo = filler, DeviceModeId = 1, Quantity = 1, CustomerName = "c", DeliveryDate = "2026-12-31" })));
                tree.SelectedNode = Node(tree, DateTime.Now.ToString("yyyy-MM"));
                // The month may be selected already (no AfterSelect): 查询 reloads it.
                Handler(form, "btnSearch_Click");
                // Page 1 holds only the newer filler order.
                Pump(() => Column(form, "Column8").SequenceEqual(new[] { filler }), "page 1");
                Set(form, "txtCurrentPage", "2");
                // Typing 2 in the page box, without pressing search, must load page 2.
                Pump(() => Column(form, "Column8").SequenceEqual(new[] { no }), "the typed page 2");
                // A search made from page 2 shows the first page of its own result.
                Set(form, "txtName", filler);
                Handler(form, "btnSearch_Click");
                // Searching from page 2 shows the filler on page 1 of its result.
                Pump(() => Column(form, "Column8").SequenceEqual(new[] { filler }), "the search's first page");
                Set(form, "txtName", "");
                Set(form, "txtCurrentPage", "2");
                // With the name cleared, typing 2 again brings back the first order.
                Pump(() => Column(form, "Column8").SequenceEqual(new[] { no }), "the typed page 2 again");

                OnDialog<OrderNewForm>(d =>
                {
                    // The edit dialog is ready once it shows the saved customer.
                    if (F<TextBox>(d, "txtCustomerName").Text != "客户A") return false;
                    Set(d, "txtQuantity", "45");
                    Click(d, "btnSave");
                    return true;
                });
                ClickCell(form, "btnEdit", "Column8", no);
                WaitMessage("修改成功!");
                var edited = Run(() => orders.GetOrderDetailAsync(Http, _token, created.Id));
                Assert.Equal(45, edited.Quantity);
                // Editing the quantity leaves the order's product line at 1.
                Assert.Equal(1, edited.ProductLineId);

                ClickCell(form, "btnDelete", "Column8", no);
                WaitMessage("删除成功!");
                // A deleted order's detail comes back as null.
                Assert.Null(Run(() => orders.GetOrderDetailAsync(Http, _token, created.Id)));
                int fillerId = Run(() => orders.GetOrderPagedAsync(Http, _token, new OrderRequestModel { OrderNo = filler, OrderDate = "$$", Token = _token, PageSize = 10 })).Data.Single().Id;
                // Deletes the filler as well, leaving no order behind from this test.
                Run(() => orders.DeleteOrderAsync(Http, _token, new OrderDeletePostModel { Id = fillerId }));
            });
        }

        [Fact]
        public void Lines_and_steps_are_added_by_type_edited_and_deleted_on_the_process_screen()
        {
            OnUi(() =>
            {
                SignIn();
                var processes = new ProductProcessService(null);
                var form = Open(FrmProcessMain.CreateInstrance(_sp, null));
                var tree = F<TreeView>(form, "treeLeft");
                // The seed line lists a step named "产品称重".
                Pump(() => Column(form, "Column1").Contains("产品称重"), "the seed line's steps");

                var line = Unique("L-");
                OnDialog<ProductLineNewForm>(d =>
                {
                    if (F<ComboBox>(d, "cmbDeviceMode").Items.Count == 0) return false;
                    Set(d, "txtLineName", line);
                    F<ComboBox>(d, "cmbDeviceMode").SelectedValue = 1;
                    Click(d, "btnSave");
                    return true;
                });
                Handler(form, "btnNew_Click");
                WaitMessage("添加成功!");
                Pump(() => Node(tree, line) != null, "the new line in the tree");
                tree.SelectedNode = Node(tree, line);
                // The node's Tag holds ';'-separated text whose first part is the line id.
                int lineId = Convert.ToInt32(tree.SelectedNode.Tag.ToString().Split(';')[0]);
                // A new line starts with no steps.
                Pump(() => F<Label>(form, "lblTotalCount").Text == "0", "the empty line");

                OnDialog<ProductProcessNewForm>(d =>
                {
                    // Loaded: the first type (weighing) shows weight and tolerance only.
                    if (F<ComboBox>(d, "cmbSolution").Items.Count == 0 || F<TextBox>(d, "txtParam1").Visible) return false;
                    // Switching to Other shows txtParam1 and hides the weight box; switching back
                    // to Weigh shows the weight box again.
                    F<ComboBox>(d, "cmbProcessType").SelectedValue = ((int)ProcessType.Other).ToString();
                    Assert.True(F<TextBox>(d, "txtParam1").Visible);
                    Assert.False(F<TextBox>(d, "txtWeight").Visible);
                    F<ComboBox>(d, "cmbProcessType").SelectedValue = ((int)ProcessType.Weigh).ToString();
                    Assert.True(F<TextBox>(d, "txtWeight").Visible);
                    Click(d, "btnSave");
                    // Saving without a step name shows the name message.
                    Assert.Equal("工序名称不能为空!", F<Label>(d, "lblNameMsg").Text);
                    Set(d, "txtProcessName", "称重");
                    Set(d, "txtWeight", "150.5");
                    Set(d, "txtTolerance", "3");
                    Click(d, "btnSave");
                    return true;
                });
                Handler(form, "btnAdd_Click");
                WaitMessage("添加成功!");
                Pump(() => Column(form, "Column1").Contains("称重"), "the new step in the grid");
                // The new line holds exactly one step.
                var step = Run(() => processes.GetProductProcessListAsync(Http, _token, lineId)).Single();
                Assert.Equal((int)ProcessType.Weigh, step.ProcessType);
                Assert.Equal(150.5m, step.Weight);

                OnDialog<ProductProcessNewForm>(d =>
                {
                    if (F<TextBox>(d, "txtProcessName").Text != "称重") return false;
                    // The step's type cannot be changed when it is edited.
                    Assert.False(F<ComboBox>(d, "cmbProcessType").Enabled);
                    Set(d, "txtTolerance", "5");
                    Click(d, "btnSave");
                    return true;
                });
                ClickCell(form, "btnEdit", "Column1", "称重");
                WaitMessage("修改成功!");
                // The tolerance saved through the edit dialog reads back as 5.
                Assert.Equal(5m, Run(() => processes.GetProductProcessDetailAsync(Http, _token, step.ProcessId)).Tolerance);

                ClickCell(form, "btnDelete", "Column1", "称重");
                WaitMessage("删除成功!");
                Pump(() => F<Label>(form, "lblTotalCount").Text == "0", "the step gone from the grid");
                Assert.Null(Run(() => processes.GetProductProcessDetailAsync(Http, _token, step.ProcessId)));
            });
        }

        [Fact]
        public void Solutions_and_their_commands_are_added_edited_copied_disabled_and_deleted()
        {
            OnUi(() =>
            {
                SignIn();
                var solutions = new SolutionService(null);
                var form = Open(FrmSolutionMain.CreateInstrance(_sp, null));
                var tree = F<TreeView>(form, "treeLeft");
                // Waits for the seed solution, which the tree goes back to later.
                Pump(() => Node(tree, "单路WiFi方案") != null, "the seed solution");

                var name = Unique("S-");
                OnDialog<SoluitonNewForm>(d =>
                {
                    Set(d, "txtSolutionName", name);
                    Click(d, "btnSave");
                    return true;
                });
                Handler(form, "btnNew_Click");
                WaitMessage("添加成功!");
                Pump(() => Node(tree, name) != null, "the new solution in the tree");
                tree.SelectedNode = Node(tree, name);
                // Solution nodes carry their integer id as Tag.
                int id = (int)tree.SelectedNode.Tag;
                // The selected solution's commands are listed by the one SolutionCmdForm inside
                // panelRight.
                var cmds = F<Panel>(form, "panelRight").Controls.OfType<SolutionCmdForm>().Single();
                Pump(() => F<Label>(cmds, "lblTotalCount").Text == "0", "the new solution's empty command list");

                OnDialog<SolutionCmdNewForm>(d =>
                {
                    // A command without a name shows lblCmdMsg and is not saved; the second save
                    // has the name.
                    if (F<ComboBox>(d, "cmbTestMethod").Items.Count == 0) return false;
                    Set(d, "txtTestMode", "1");
                    Set(d, "txtSendCmd", "/?custom=1&cmd=3012");
                    Click(d, "btnSave");
                    Assert.True(F<Label>(d, "lblCmdMsg").Visible);
                    Set(d, "txtCmdName", "固件版本");
                    Click(d, "btnSave");
                    return true;
                });
                Handler(cmds, "btnNew_Click");
                WaitMessage("添加成功!");
                Pump(() => Column(cmds, "Column1").Contains("固件版本"), "the new command in the list");

                OnDialog<SolutionCmdNewForm>(d =>
                {
                    if (F<TextBox>(d, "txtCmdName").Text != "固件版本") return false;
                    Set(d, "txtReturnValue", "V2.0");
                    Click(d, "btnSave");
                    return true;
                });
                ClickCell(cmds, "btnEdit", "Column1", "固件版本");
                WaitMessage("修改成功!");
                // Column7 shows the return value that was just set.
                Pump(() => Column(cmds, "Column7").Contains("V2.0"), "the edited command");

                var copy = Unique("C-");
                Handler(form, "btnCopy_Click");
                // Copying without a new name only shows the message.
                Assert.Equal("新方案名称不能为空!", F<Label>(form, "lblCopyMsg").Text);
                Set(form, "txtCopyName", copy);
                Handler(form, "btnCopy_Click");
                WaitMessage("复制成功!");
                Pump(() => Node(tree, copy) != null, "the copy in the tree");
                int copyId = (int)Node(tree, copy).Tag;
                // The copy carries the command's edited return value.
                Assert.Equal("V2.0", Run(() => solutions.GetSolutionCmdListAsync(Http, _token, copyId, false)).Single().ReturnValue);

                tree.SelectedNode = Node(tree, name);
                // Looked up again after selecting the node, and the one found is used from here
                // on.
                cmds = F<Panel>(form, "panelRight").Controls.OfType<SolutionCmdForm>().Single();
                Pump(() => Column(cmds, "Column1").Contains("固件版本"), "the solution's commands");
                ClickCell(cmds, "btnDelete", "Column1", "固件版本");
                WaitMessage("删除成功!");
                // Deleting the command empties the original solution.
                Assert.Empty(Run(() => solutions.GetSolutionCmdListAsync(Http, _token, id, false)));

                Handler(form, "btnDisabled_Click");
                WaitMessage("禁用成功!");
                // The solution is disabled through btnDisabled_Click, the screen's disable button.
                Assert.False(Run(() => solutions.GetSolutionDetailAsync(Http, _token, id)).IsEnabled);

                // After disabling, the tree moves to the seed solution; waiting for that keeps it
                // from overriding the reselect below.
                Pump(() => tree.SelectedNode != null && tree.SelectedNode.Text == "单路WiFi方案", "the tree rebound");
                tree.SelectedNode = Node(tree, name);
                Handler(form, "btnDelete_Click");
                WaitMessage("删除成功!");
                Pump(() => Node(tree, name) == null, "the solution gone from the tree");
                // The deleted solution's detail comes back as null.
                Assert.Null(Run(() => solutions.GetSolutionDetailAsync(Http, _token, id)));
            });
        }

        [Fact]
        public void Accounts_are_added_edited_with_a_checked_password_and_given_roles_in_the_settings_control()
        {
            OnUi(() =>
            {
                SignIn();
                // An empty form to host SystemControl, which is a control rather than a form.
                var host = Open(new Form());
                var control = new SystemControl(_sp) { Dock = DockStyle.Fill };
                host.Controls.Add(control);
                // The account screen is the SystemAccountForm in the settings split's right panel.
                var accounts = F<SplitContainer>(control, "scSetting").Panel2.Controls.OfType<SystemAccountForm>().Single();
                Pump(() => Column(accounts, "LoginName").Contains("admin"), "the account list");

                var user = Unique("u");
                Set(accounts, "txtNewUserName", user);
                Handler(accounts, "btnNew_Click");
                // The login name alone fails validation on the display name.
                Assert.Equal("姓名不能为空!", F<Label>(accounts, "lblNewMsg").Text);
                Set(accounts, "txtNewName", "张三");
                Set(accounts, "txtNewPwd", "pw123456");
                Handler(accounts, "btnNew_Click");
                WaitMessage("添加成功!");
                Set(accounts, "txtName", user);
                Handler(accounts, "btnSearch_Click");
                // Searching the unique login name leaves exactly that account.
                Pump(() => Column(accounts, "LoginName").SequenceEqual(new[] { user }), "the search for the new account");

                OnDialog<SystemAccountEditForm>(d =>
                {
                    if (F<TextBox>(d, "txtName").Text != "张三") return false;
                    Set(d, "txtName", "李四");
                    // Checking chkPwd makes the dialog change the password too.
                    F<CheckBox>(d, "chkPwd").Checked = true;
                    Set(d, "txtPwd", "new12345");
                    Set(d, "txtConfirmPwd", "other123");
                    Click(d, "btnSave");
                    // A mismatched confirmation shows the message and is not saved.
                    Assert.Equal("密码和确认密码不一致!", F<Label>(d, "lblPwdMsg").Text);
                    Set(d, "txtConfirmPwd", "new12345");
                    Click(d, "btnSave");
                    return true;
                });
                ClickCell(accounts, "btnEdit", "LoginName", user);
                WaitMessage("修改成功!");
                Pump(() => Column(accounts, "DisplayName").Contains("李四"), "the edited name");
                // Signing in with the new password returns an access token.
                Assert.True(Run(() => WebApiStandIn.SignInAsync(user, "new12345")).ContainsKey("access_token"));

                var tree = F<TreeView>(control, "treeSetting");
                // Selecting the role node puts SystemPremissionForm in the right panel.
                tree.SelectedNode = tree.Nodes["treeNodePremission"];
                var roles = F<SplitContainer>(control, "scSetting").Panel2.Controls.OfType<SystemPremissionForm>().Single();
                // Waits until the role column headers show their names.
                Pump(() => F<DataGridView>(roles, "dtGridView").Columns["Role1"].HeaderText == "管理用户", "the role names");
                Set(roles, "txtName", user);
                Handler(roles, "btnSearch_Click");
                Pump(() => Column(roles, "LoginName").SequenceEqual(new[] { user }), "the account's roles");
                var row = F<DataGridView>(roles, "dtGridView").Rows[0];
                row.Cells["Role3"].Value = true;
                row.Cells["Role7"].Value = true;
                // The row's save button stores the checked roles of that account.
                ClickCell(roles, "btnSave", "LoginName", user);
                WaitMessage("保存成功!");
                // The sign-in reply lists roles 3 and 7 as "3,7".
                Assert.Equal("3,7", Run(() => WebApiStandIn.SignInAsync(user, "new12345"))["roles"]);
                Pump(() => Convert.ToBoolean(F<DataGridView>(roles, "dtGridView").Rows[0].Cells["Role3"].Value), "the saved roles listed");
            });
        }

        [Fact]
        public void The_order_report_shows_steps_and_counts_exports_xlsx_and_opens_the_step_products()
        {
            OnUi(() =>
            {
                SignIn();
                var productId = Unique("D");
                // A passing result for order 1 at process 2, so the report has a product to list
                // under that step.
                Assert.True(Run(() => new TestResultService(null).SubmitTestResultAsync(Http, _token, new TestResultModel
                {
                    OrderId = 1, DeviceModeId = 1, ProcessId = 2, ProductId = productId, BarCode = "B" + productId, IsPass = true,
                    Details = new List<TestResultDetailModel> { new TestResultDetailModel { ProductId = productId, IsPass = true, Result = "FW=1.0" } }
                })));
                var form = Open(FrmTestResult.CreateInstrance(_sp, null));
                Pump(() => Column(form, "Column1").Contains("自动测试"), "the order's steps");
                // The tested and remaining counts are filled in.
                Assert.StartsWith("已测数量:", F<Label>(form, "labelTested").Text);
                Assert.StartsWith("剩余数量:", F<Label>(form, "labelLf").Text);

                // A longer file already at the chosen path is overwritten, not left with its old tail.
                var file = Path.Combine(Path.GetTempPath(), Unique("report-") + ".xlsx");
                // Leaves a 200000-byte file at the path, larger than the export.
                File.WriteAllBytes(file, new byte[200000]);
                _savePath = file;
                Handler(form, "btnExport_Click");
                // The file shrinks only if the export overwrote it whole.
                Pump(() => new FileInfo(file).Length < 200000, "the export");
                using (var stream = File.OpenRead(file))
                {
                    var sheet = new XSSFWorkbook(stream).GetSheet("测试结果");
                    Assert.Equal("订单号", sheet.GetRow(0).GetCell(0).StringCellValue);
                    // Rows 1 to LastRowNum, under the header row.
                    var rows = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).ToList();
                    // Column 2 holds the product id and column 6 holds "是" for a pass.
                    Assert.Contains(rows, r => r.GetCell(2).StringCellValue == productId && r.GetCell(6).StringCellValue == "是");
                }
                File.Delete(file);

                ClickCell(form, "btnEdit", "Column1", "自动测试");
                // The step's products open as a ProcessTestResult form, and exactly one is
                // expected.
                var products = Application.OpenForms.OfType<ProcessTestResult>().Single();
                Pump(() => Column(products, "ProductId").Contains(productId), "the step's products");
                products.Close();
            });
        }

        [Fact]
        public void The_single_device_report_lists_exports_xls_and_shows_details_and_a_payment_stays_unpaid()
        {
            OnUi(() =>
            {
                // One device a page: the export fetches every device, not just the page on screen.
                SignIn("customer1", "cust1234", pageSize: "1");
                var productId = Unique("D");
                var other = Unique("D");
                // `other` is submitted first, so with one device a page `productId` appears on
                // page 1 and `other` on page 2.
                foreach (var id in new[] { other, productId })
                {
                    Assert.True(Run(() => new TestResultService(null).SubmitProductTestResultAsync(Http, _token, new ProductTestResultRequestModel
                    {
                        UserId = "customer1", ProductModel = "联咏", ProductId = id, IsPass = true,
                        Result = "[{\"cmd\":\"固件版本\",\"value\":\"1\",\"cmdvalue\":\"V1\",\"no\":1}]"
                    })));
                }
                var report = Open(SigleTestReport.CreateInstrance(_sp, null));
                Handler(report, "btnSearch_Click");
                // The report builds its columns from the results, so it waits for the "机器ID"
                // column before reading it.
                Pump(() => F<DataGridView>(report, "dtGridView").Columns.Contains("机器ID") && Column(report, "机器ID").Contains(productId), "the device row");
                // The command column "固件版本" reads "通过" for a passing device.
                Assert.Equal("通过", F<DataGridView>(report, "dtGridView").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["机器ID"].Value == productId).Cells["固件版本"].Value);

                // The operator pages on before exporting.
                Handler(report, "btnNext_Click");
                Pump(() => Column(report, "机器ID").Contains(other), "the second page");
                var path = Path.Combine(Path.GetTempPath(), Unique("single-") + ".xls");
                _savePath = path;
                Handler(report, "btnexport_Click");
                // Waits for the file to appear, since the path is new.
                Pump(() => File.Exists(path), "the xls export");
                using (var stream = File.OpenRead(path))
                {
                    var sheet = new HSSFWorkbook(stream).GetSheet("测试结果");
                    // Every cell under the header, flattened, so both ids can be found wherever
                    // their column sits.
                    var ids = Enumerable.Range(1, sheet.LastRowNum).Select(i => sheet.GetRow(i).Cells.Select(c => c.StringCellValue).ToList()).SelectMany(c => c).ToList();
                    Assert.Contains(productId, ids);
                    // The export holds both devices even though the screen showed page 2.
                    Assert.Contains(other, ids);
                }
                File.Delete(path);

                OnDialog<SigleTestDetail>(d =>
                {
                    if (F<DataGridView>(d, "dtGridView").Rows.Count == 0) return false;
                    Assert.Equal("通过", F<DataGridView>(d, "dtGridView").Rows[0].Cells["固件版本"].Value);
                    // The step closes the dialog itself after checking it.
                    d.Close();
                    return true;
                });
                ClickCell(report, "DetailButton", "机器ID", productId);
                // The detail dialog was answered once, from the modal loop inside ClickCell.
                Assert.Single(_handled.OfType<SigleTestDetail>());

                var accounts = _sp.GetService<IAccountService>();
                var pay = Open(new PaymentForm(_sp.GetService<IUserInfoService>(), accounts, _sp.GetService<IHttpClientFactory>()));
                // Picks the 1000-unit package before the order is created.
                F<RadioButton>(pay, "_rbQty1000").Checked = true;
                Click(pay, "_btnCreateOrder");
                Pump(() => F<Label>(pay, "_lblQrInfo").Text.StartsWith("订单号："), "the QR code");
                Assert.NotNull(F<PictureBox>(pay, "_picQr").Image);
                // The order number is the first line of the QR label, after the "订单号：" prefix.
                var orderNo = F<Label>(pay, "_lblQrInfo").Text.Split('\n')[0].Substring("订单号：".Length);
                // Pumps 4.5 s, long enough for at least two payment polls.
                Wait(4500);
                Assert.True(F<int>(pay, "_pollCount") >= 2);
                // The create button stays disabled while the order waits for payment.
                Assert.False(F<Button>(pay, "_btnCreateOrder").Enabled);
                Assert.DoesNotContain("充值成功，可测试数量已增加！", _messages);
                // No payment is made, so the order status stays 0 and no top-up message appeared.
                Assert.Equal(0, Run(() => accounts.QueryRechargeOrderAsync(Http, _token, orderNo)).status);
                pay.Close();
            });
        }
    }
}
