// Stand-in for the vendor's web API (Public.Webhost: sign-in, accounts, licence check, recharge,
// device models, solutions and commands, orders, production lines and steps, products, MES steps,
// test results and reports, update.xml) and for the MES server (POST /EIS/MES/helper/dllMain),
// which the test station talks to and which can't be had here.
// Keeps everything in memory, seeded from seed.json beside it; listens on 127.x.x.x only
// (default http://127.0.0.1:5080, or --urls http://127.0.0.1:PORT).
// The PC authorisation (POST /api/account/pctoken) always answers "noauthorization".
// A recharge order stays unpaid (status 0) until a test marks it paid through the test-only route
// POST /test/recharge/{orderNo}/pay. update.xml serves each app's seeded version until a test sets
// another through the test-only route POST /test/update/{appId}/{version}.
#nullable disable
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using WebApi;

var builder = WebApplication.CreateBuilder(args);
var urls = (builder.Configuration["urls"] ?? "http://127.0.0.1:5080").Split(';', StringSplitOptions.RemoveEmptyEntries);
foreach (var url in urls)
{
    // Only a literal 127.x.x.x address passes. A host name such as localhost fails
    // IPAddress.TryParse and is refused too. Any refused URL ends the program with exit code 2
    // before anything is bound.
    if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !IPAddress.TryParse(uri.Host, out var ip) || !ip.ToString().StartsWith("127."))
    {
        Console.Error.WriteLine("refused: the stand-in listens on 127.x.x.x only, not " + url);
        return 2;
    }
}
builder.WebHost.UseUrls(urls);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

var S = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
var web = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
// A refused request: 400 with {"message": ...} (clients that read the body anyway get default fields).
IResult Bad(string message) => Results.Json(new { message }, web, null, 400);
IResult Json(object value) => Results.Json(value, web);
Account Me(HttpContext ctx) => (Account)ctx.Items["user"];
string Q(HttpContext ctx, string key) => ctx.Request.Query[key].ToString();
int QI(HttpContext ctx, string key) => int.TryParse(Q(ctx, key), out var v) ? v : 0;
object Paged<T>(HttpContext ctx, IEnumerable<T> all) => Store.Page(all, QI(ctx, "page"), QI(ctx, "pageSize"));
bool Manager(Account a) => a.IsAdministrator || a.Roles.Split(',').Contains("1");

// Every /api route but registration and the time stamp needs a bearer token issued by /token.
app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value.ToLowerInvariant();
    if (path.StartsWith("/api/") && path != "/api/account/register" && path != "/api/timestamp")
    {
        var auth = ctx.Request.Headers.Authorization.ToString();
        Account user;
        lock (S)
        {
            // The expiry that /token announces (expires_in, .expires) is never checked here, so a
            // token stays valid as long as it is in S.Tokens. IsEnabled is read on every request,
            // so an account disabled after sign-in is refused at once.
            user = auth.StartsWith("Bearer ") && S.Tokens.TryGetValue(auth.Substring(7).Trim(), out var id)
                ? S.Accounts.FirstOrDefault(a => a.Id == id && a.IsEnabled) : null;
        }
        if (user == null)
        {
            ctx.Response.StatusCode = 401;
            return;
        }
        ctx.Items["user"] = user;
    }
    await next();
});

// ---- sign-in, accounts, licence check, registration ----
app.MapPost("/token", async (HttpContext ctx) =>
{
    var form = await ctx.Request.ReadFormAsync();
    lock (S)
    {
        var a = S.Accounts.FirstOrDefault(x => x.LoginName == form["username"].ToString());
        if (form["grant_type"] != "password")
            return Results.Json(new Dictionary<string, string> { ["error"] = "unsupported_grant_type" }, web, null, 400);
        if (a == null || a.Password != form["password"].ToString() || !a.IsEnabled)
            return Results.Json(new Dictionary<string, string> { ["error"] = "invalid_grant", ["error_description"] = a != null && a.Password == form["password"].ToString() ? "账号已禁用" : "用户名或密码错误" }, web, null, 400);
        var token = Guid.NewGuid().ToString("N");
        S.Tokens[token] = a.Id;
        var now = DateTime.UtcNow;
        return Results.Json(new Dictionary<string, string>
        {
            ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = "86399", ["userName"] = a.LoginName,
            ["id"] = a.Id.ToString(), ["displayname"] = a.DisplayName, ["phone"] = a.PhoneNumber,
            ["isadministrator"] = a.IsAdministrator ? "true" : "false", ["roles"] = a.Roles,
            ["isselfcreate"] = a.IsSelfCreate ? "true" : "false", [".issued"] = now.ToString("R"), [".expires"] = now.AddDays(1).ToString("R")
        }, web);
    }
});
app.MapPost("/api/account/pctoken", () => Results.Text("noauthorization"));
app.MapGet("/api/timestamp", () => Results.Text(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
// A customer signs up on its own (self-created account: report role, pays for its tests).
app.MapPost("/api/account/register", (JsonObject m) =>
{
    lock (S)
    {
        string name = (string)m["userName"], pwd = (string)m["password"], company = (string)m["company"], phone = (string)m["phone"];
        if (new[] { name, pwd, company, phone }.Any(string.IsNullOrWhiteSpace)) return Results.Text("注册信息不完整", null, null, 400);
        if (S.Accounts.Any(a => a.LoginName == name)) return Results.Text("用户名已存在", null, null, 400);
        S.Accounts.Add(new Account { Id = Store.Next(S.Accounts.Select(a => a.Id)), LoginName = name, Password = pwd, DisplayName = name, Company = company, PhoneNumber = phone, IsSelfCreate = true, Roles = "7", CustomerId = name, CreatedBy = name, CreatedOn = Store.Now() });
        return Results.Text("Success");
    }
});
app.MapPost("/api/account/create", (HttpContext ctx, JsonObject m) =>
{
    lock (S)
    {
        string name = (string)m["userName"], pwd = (string)m["password"];
        if (!Manager(Me(ctx))) return Results.StatusCode(403);
        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(pwd)) return Bad("用户名和密码不能为空");
        if (S.Accounts.Any(a => a.LoginName == name)) return Bad("用户名已存在");
        S.Accounts.Add(new Account { Id = Store.Next(S.Accounts.Select(a => a.Id)), LoginName = name, Password = pwd, DisplayName = (string)m["displayName"], IsEnabled = (bool?)m["isEnabled"] ?? true, CustomerId = Me(ctx).CustomerId, CreatedBy = Me(ctx).LoginName, CreatedOn = Store.Now() });
        return Results.Ok();
    }
});
app.MapGet("/api/account/paged", (HttpContext ctx) =>
{
    lock (S) return Json(Paged(ctx, S.Accounts.Where(a => Store.Any(Q(ctx, "userName")) || a.LoginName.Contains(Q(ctx, "userName"))).Select(S.AccountView)));
});
app.MapGet("/api/account/detail", (HttpContext ctx) =>
{
    lock (S) { var a = S.Accounts.FirstOrDefault(x => x.LoginName == Q(ctx, "userName")); return Json(a == null ? null : S.AccountView(a)); }
});
app.MapPost("/api/account/password", (HttpContext ctx, JsonObject m) =>
{
    lock (S)
    {
        var a = S.Accounts.FirstOrDefault(x => x.LoginName == (string)m["userName"]);
        if (a == null) return Results.NotFound();
        if (a != Me(ctx) && !Manager(Me(ctx))) return Results.StatusCode(403);
        if (string.IsNullOrEmpty((string)m["password"])) return Bad("密码不能为空");
        a.Password = (string)m["password"];
        return Results.Ok();
    }
});
app.MapPost("/api/account/update", (HttpContext ctx, JsonObject m) =>
{
    lock (S)
    {
        var a = S.Accounts.FirstOrDefault(x => x.LoginName == (string)m["userName"]);
        if (a == null) return Results.NotFound();
        if (a != Me(ctx) && !Manager(Me(ctx))) return Results.StatusCode(403);
        if (string.IsNullOrWhiteSpace((string)m["displayName"])) return Bad("姓名不能为空");
        a.DisplayName = (string)m["displayName"];
        a.IsEnabled = (bool?)m["isEnabled"] ?? a.IsEnabled;
        return Results.Ok();
    }
});
app.MapGet("/api/account/role/paged", (HttpContext ctx) =>
{
    lock (S)
    {
        var rows = S.Accounts.Where(a => Store.Any(Q(ctx, "userName")) || a.LoginName.Contains(Q(ctx, "userName"))).Select(a =>
        {
            var row = new Dictionary<string, string> { ["loginName"] = a.LoginName, ["displayName"] = a.DisplayName };
            for (int i = 1; i <= 7; i++) row["role" + i] = a.Roles.Split(',').Contains(i.ToString()) ? "true" : "false";
            return row;
        });
        return Json(Paged(ctx, rows));
    }
});
app.MapGet("/api/role/list", () => { lock (S) return Json(S.Roles.OrderBy(r => r.OrderSort)); });
app.MapGet("/api/account/role/list", (HttpContext ctx) =>
{
    lock (S)
    {
        var roles = S.Accounts.FirstOrDefault(a => a.Id == QI(ctx, "userId"))?.Roles.Split(',') ?? Array.Empty<string>();
        return Json(S.Roles.OrderBy(r => r.OrderSort).Select(r => new { r.Id, r.Name, r.OrderSort, IsChecked = roles.Contains(r.Id.ToString()) }));
    }
});
app.MapPost("/api/account/role/update", (HttpContext ctx, JsonObject m) =>
{
    lock (S)
    {
        var a = S.Accounts.FirstOrDefault(x => x.LoginName == (string)m["userName"]);
        if (a == null) return Results.NotFound();
        if (!Manager(Me(ctx))) return Results.StatusCode(403);
        var roles = ((string)m["roles"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
        if (roles.Any(r => !S.Roles.Any(x => x.Id.ToString() == r))) return Bad("角色不存在");
        a.Roles = string.Join(",", roles);
        return Results.Ok();
    }
});

// ---- recharge (billing) ----
app.MapPost("/api/recharge/order/create", (HttpContext ctx, JsonObject m) =>
{
    lock (S)
    {
        string no = (string)m["order_no"], payType = (string)m["pay_type"];
        int quantity = (int?)m["quantity"] ?? 0;
        if (string.IsNullOrEmpty(no) || S.Recharges.Any(r => r.OrderNo == no)) return Bad("订单号无效或已存在");
        if (!S.Prices.TryGetValue(quantity.ToString(), out var amount)) return Bad("购买数量无效");
        if (payType != "wechat" && payType != "alipay") return Bad("支付方式无效");
        S.Recharges.Add(new Recharge { OrderNo = no, UserName = Me(ctx).LoginName, Quantity = quantity, Amount = amount, PayType = payType, CreatedOn = DateTime.UtcNow });
        return Json(new { order_no = no, qr_content = "stand-in-pay:" + payType + ":" + no + ":" + amount });
    }
});
app.MapGet("/api/recharge/order/query", (HttpContext ctx) =>
{
    lock (S)
    {
        var r = S.Recharges.FirstOrDefault(x => x.OrderNo == Q(ctx, "order_no") && x.UserName == Me(ctx).LoginName);
        return r == null ? Results.NotFound() : Json(new { status = r.Status, quantity = r.Quantity, amount = r.Amount, trade_type = 1 });
    }
});
app.MapGet("/api/recharge/records", (HttpContext ctx) =>
{
    lock (S)
        return Json(S.Recharges.Where(r => r.UserName == Me(ctx).LoginName).OrderByDescending(r => r.CreatedOn).Select(r => new
        {
            order_no = r.OrderNo, trade_type = 1, pay_type = r.PayType, quantity = r.Quantity, amount = r.Amount, status = r.Status,
            pay_platform_no = r.PayPlatformNo, created_on = r.CreatedOn, paid_on = r.PaidOn
        }));
});
app.MapGet("/api/recharge/tested/count", (HttpContext ctx) => { lock (S) return Results.Text(S.Quota(a => a == Me(ctx)).tested.ToString()); });
app.MapGet("/api/CumstomerPaylist/getCustomerPayAndTestNumber", (HttpContext ctx) =>
{
    lock (S)
    {
        var (paid, tested) = S.Quota(a => a.CustomerId == Q(ctx, "cumstomerID") || a.LoginName == Q(ctx, "cumstomerID"));
        return Json(new { paynumber = paid, testednumber = tested });
    }
});
// Test-only: marks a recharge order paid, standing for the payment platform's notice.
app.MapPost("/test/recharge/{orderNo}/pay", (string orderNo) =>
{
    lock (S)
    {
        var r = S.Recharges.FirstOrDefault(x => x.OrderNo == orderNo);
        if (r == null) return Results.NotFound();
        r.Status = 1;
        r.PaidOn = DateTime.UtcNow;
        r.PayPlatformNo = "P" + r.OrderNo;
        return Results.Ok();
    }
});

// ---- device models ----
app.MapGet("/api/device/paged", (HttpContext ctx) =>
{
    lock (S) return Json(Paged(ctx, S.Devices.Where(d => Store.Any(Q(ctx, "mode")) || d.Mode.Contains(Q(ctx, "mode"))).OrderByDescending(d => d.Id).Select(S.DeviceView)));
});
app.MapGet("/api/device/list", () => { lock (S) return Json(S.Devices.Where(d => d.IsEnabled)); });
app.MapGet("/api/device/detail", (HttpContext ctx) =>
{
    lock (S) { var d = S.Devices.FirstOrDefault(x => x.Id == QI(ctx, "modeId")); return Json(d == null ? null : S.DeviceView(d)); }
});
app.MapPost("/api/device/valid", (Device m) =>
{
    lock (S) { var d = S.Devices.FirstOrDefault(x => x.Mode == m.Mode); return Json(new { id = d?.Id ?? 0, mode = d?.Mode }); }
});
IResult SaveDevice(HttpContext ctx, Device m, bool create)
{
    lock (S)
    {
        var d = create ? m : S.Devices.FirstOrDefault(x => x.Id == m.Id);
        if (d == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(m.Mode)) return Bad("型号不能为空");
        if (S.Devices.Any(x => x.Mode == m.Mode && x.Id != d.Id)) return Bad("型号已存在");
        if (!S.Solutions.Any(s => s.Id == m.SolutionId)) return Bad("方案不存在");
        if (create)
        {
            m.Id = Store.Next(S.Devices.Select(x => x.Id));
            m.CreatedBy = Me(ctx).LoginName;
            m.CreatedOn = Store.Now();
            S.Devices.Add(m);
        }
        else
        {
            (d.Mode, d.OemBrand, d.Chip, d.Hardware, d.PressKey, d.Sensor, d.Wifi, d.Channels, d.Moniter, d.SolutionId, d.IsEnabled) =
                (m.Mode, m.OemBrand, m.Chip, m.Hardware, m.PressKey, m.Sensor, m.Wifi, m.Channels, m.Moniter, m.SolutionId, m.IsEnabled);
        }
        return Json(S.DeviceView(d));
    }
}
app.MapPost("/api/device/create", (HttpContext ctx, Device m) => SaveDevice(ctx, m, true));
app.MapPost("/api/device/update", (HttpContext ctx, Device m) => SaveDevice(ctx, m, false));
app.MapPost("/api/device/delete", (Device m) =>
{
    lock (S)
    {
        var d = S.Devices.FirstOrDefault(x => x.Id == m.Id);
        if (d == null) return Results.NotFound();
        if (S.Orders.Any(o => o.DeviceModeId == d.Id)) return Bad("该型号已有订单，不能删除");
        S.Devices.Remove(d);
        return Results.Ok();
    }
});
app.MapPost("/api/device/disabled", (Device m) =>
{
    lock (S)
    {
        var d = S.Devices.FirstOrDefault(x => x.Id == m.Id);
        if (d == null) return Results.NotFound();
        d.IsEnabled = false;
        return Results.Ok();
    }
});

// ---- solutions and commands ----
app.MapGet("/api/solution/list", () => { lock (S) return Json(S.Solutions); });
app.MapGet("/api/solution/detail", (HttpContext ctx) => { lock (S) return Json(S.Solutions.FirstOrDefault(s => s.Id == QI(ctx, "id"))); });
app.MapPost("/api/solution/valid", (Solution m) => { lock (S) return Json(S.Solutions.FirstOrDefault(s => s.Name == m.Name) ?? new Solution()); });
IResult SaveSolution(Solution m, bool create)
{
    lock (S)
    {
        var s = create ? m : S.Solutions.FirstOrDefault(x => x.Id == m.Id);
        if (s == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(m.Name)) return Bad("方案名称不能为空");
        if (S.Solutions.Any(x => x.Name == m.Name && x.Id != s.Id)) return Bad("方案名称已存在");
        if (create)
        {
            m.Id = Store.Next(S.Solutions.Select(x => x.Id));
            S.Solutions.Add(m);
        }
        else
        {
            (s.Name, s.Remark, s.IsEnabled, s.FetchType, s.ScamType, s.ConnectType, s.WriteSNType, s.MultipleTest) =
                (m.Name, m.Remark, m.IsEnabled, m.FetchType, m.ScamType, m.ConnectType, m.WriteSNType, m.MultipleTest);
        }
        return Results.Ok();
    }
}
app.MapPost("/api/solution/create", (Solution m) => SaveSolution(m, true));
app.MapPost("/api/solution/update", (Solution m) => SaveSolution(m, false));
app.MapPost("/api/solution/delete", (Solution m) =>
{
    lock (S)
    {
        var s = S.Solutions.FirstOrDefault(x => x.Id == m.Id);
        if (s == null) return Results.NotFound();
        if (S.Devices.Any(d => d.SolutionId == s.Id)) return Bad("方案已被产品型号使用，不能删除");
        S.Solutions.Remove(s);
        S.Commands.RemoveAll(c => c.SolutionId == s.Id);
        return Results.Ok();
    }
});
app.MapPost("/api/solution/disabled", (Solution m) =>
{
    lock (S)
    {
        var s = S.Solutions.FirstOrDefault(x => x.Id == m.Id);
        if (s == null) return Results.NotFound();
        s.IsEnabled = false;
        return Results.Ok();
    }
});
app.MapPost("/api/solution/copy", (JsonObject m) =>
{
    lock (S)
    {
        var from = S.Solutions.FirstOrDefault(x => x.Id == ((int?)m["fromSolutionId"] ?? 0));
        string name = (string)m["newSolutionName"];
        if (from == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(name) || S.Solutions.Any(x => x.Name == name)) return Bad("方案名称为空或已存在");
        var copy = JsonSerializer.Deserialize<Solution>(JsonSerializer.Serialize(from));
        copy.Id = Store.Next(S.Solutions.Select(x => x.Id));
        copy.Name = name;
        S.Solutions.Add(copy);
        foreach (var c in S.Commands.Where(c => c.SolutionId == from.Id).ToList())
        {
            var cc = JsonSerializer.Deserialize<Cmd>(JsonSerializer.Serialize(c));
            cc.Id = Store.Next(S.Commands.Select(x => x.Id));
            cc.SolutionId = copy.Id;
            S.Commands.Add(cc);
        }
        return Results.Ok();
    }
});
IEnumerable<Cmd> CmdsOf(Solution s) => S.Commands.Where(c => c.SolutionId == s?.Id).OrderBy(c => c.OrderSort).ThenBy(c => c.Id);
app.MapGet("/api/solution/cmd/paged", (HttpContext ctx) =>
{
    lock (S) return Json(Paged(ctx, S.Commands.Where(c => (QI(ctx, "solutionId") == 0 || c.SolutionId == QI(ctx, "solutionId")) && (Store.Any(Q(ctx, "cmdName")) || c.CmdName.Contains(Q(ctx, "cmdName")))).OrderBy(c => c.OrderSort)));
});
app.MapGet("/api/solution/cmd/list", (HttpContext ctx) => { lock (S) return Json(CmdsOf(S.Solutions.FirstOrDefault(s => s.Id == QI(ctx, "solutionId")))); });
app.MapGet("/api/solution/cmd/detail", (HttpContext ctx) => { lock (S) return Json(S.Commands.FirstOrDefault(c => c.Id == QI(ctx, "id"))); });
// The order's solution (order -> device model -> solution): its "获取设备ID" command (CmdAttr 1).
app.MapGet("/api/solution/cmd/order", (HttpContext ctx) =>
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.OrderNo == Q(ctx, "orderNo"));
        return Json(o == null ? null : CmdsOf(S.SolutionOf(o)).FirstOrDefault(c => c.CmdAttr == 1));
    }
});
app.MapGet("/api/solution/cmd/order/list", (HttpContext ctx) =>
{
    lock (S) { var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId")); return Json(o == null ? new List<Cmd>() : CmdsOf(S.SolutionOf(o)).ToList()); }
});
// The commands a step of the order's production line runs: the order's solution commands.
app.MapGet("/api/solution/cmd/process/list", (HttpContext ctx) =>
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId"));
        var p = S.Processes.FirstOrDefault(x => x.ProcessId == QI(ctx, "processId"));
        return Json(o == null || p == null || p.ProductLineId != o.ProductLineId ? new List<Cmd>() : CmdsOf(S.SolutionOf(o)).ToList());
    }
});
app.MapPost("/api/solution/cmd/valid", (Cmd m) => { lock (S) return Json(S.Commands.FirstOrDefault(c => c.SolutionId == m.SolutionId && c.CmdName == m.CmdName) ?? new Cmd()); });
IResult SaveCmd(Cmd m, bool create)
{
    lock (S)
    {
        var c = create ? m : S.Commands.FirstOrDefault(x => x.Id == m.Id);
        if (c == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(m.CmdName)) return Bad("指令名称不能为空");
        if (!S.Solutions.Any(s => s.Id == m.SolutionId)) return Bad("方案不存在");
        if (S.Commands.Any(x => x.SolutionId == m.SolutionId && x.CmdName == m.CmdName && x.Id != c.Id)) return Bad("指令名称已存在");
        if (create)
        {
            m.Id = Store.Next(S.Commands.Select(x => x.Id));
            S.Commands.Add(m);
        }
        else
        {
            S.Commands[S.Commands.IndexOf(c)] = m;
        }
        return Results.Ok();
    }
}
app.MapPost("/api/solution/cmd/create", (Cmd m) => SaveCmd(m, true));
app.MapPost("/api/solution/cmd/update", (Cmd m) => SaveCmd(m, false));
app.MapPost("/api/solution/cmd/delete", (Cmd m) => { lock (S) return S.Commands.RemoveAll(c => c.Id == m.Id) > 0 ? Results.Ok() : Results.NotFound(); });

// ---- orders ----
app.MapGet("/api/v2/order/paged", (HttpContext ctx) =>
{
    lock (S)
        return Json(Paged(ctx, S.Orders.Where(o => (Store.Any(Q(ctx, "orderNo")) || o.OrderNo.Contains(Q(ctx, "orderNo"))) && (Store.Any(Q(ctx, "orderDate")) || o.CreatedOn.StartsWith(Q(ctx, "orderDate"))))
            .OrderByDescending(o => o.Id).Select(S.OrderView)));
});
app.MapGet("/api/v2/order/list", () => { lock (S) return Json(S.Orders.Select(S.OrderView)); });
app.MapGet("/api/v2/order/unFinishlist", () => { lock (S) return Json(S.Orders.Where(o => o.IsFinish == 0 || o.IsFinish == 3).Select(S.OrderView)); });
app.MapGet("/api/v2/order/finishlist", () => { lock (S) return Json(S.Orders.Where(o => o.IsFinish == 1).Select(S.OrderView)); });
app.MapGet("/api/v2/order/month/list", () => { lock (S) return Json(S.Orders.Select(o => o.CreatedOn.Substring(0, 7)).Distinct().OrderByDescending(m => m).Select(m => new { month = m })); });
app.MapGet("/api/v2/order/detail", (HttpContext ctx) =>
{
    lock (S) { var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId")); return Json(o == null ? null : S.OrderView(o)); }
});
app.MapGet("/api/v2/order/orderMoreinfo", (HttpContext ctx) =>
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId"));
        if (o == null) return Json(null);
        var s = S.SolutionOf(o);
        return Json(new { id = o.Id, order_no = o.OrderNo, device_model_id = o.DeviceModeId, scam_type = s?.ScamType ?? 0, multiple_test = s?.MultipleTest ?? 0, wifi = S.DeviceOf(o)?.Wifi });
    }
});
app.MapPost("/api/v2/order/valid", (Order m) => { lock (S) { var o = S.Orders.FirstOrDefault(x => x.OrderNo == m.OrderNo); return Json(o == null ? new { id = 0 } : S.OrderView(o)); } });
IResult SaveOrder(HttpContext ctx, Order m, bool create)
{
    lock (S)
    {
        var o = create ? m : S.Orders.FirstOrDefault(x => x.Id == m.Id);
        if (o == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(m.OrderNo)) return Bad("订单号不能为空");
        if (S.Orders.Any(x => x.OrderNo == m.OrderNo && x.Id != o.Id)) return Bad("订单号已存在");
        if (!S.Devices.Any(d => d.Id == m.DeviceModeId)) return Bad("产品型号不存在");
        if (m.Quantity <= 0) return Bad("订单数量必须大于0");
        if (m.Status > 3) return Bad("订单状态无效");
        // An order names no line: it takes the production line of its device model.
        var lineId = m.ProductLineId ?? S.Lines.FirstOrDefault(l => l.DeviceModeId == m.DeviceModeId)?.LineId;
        if (create)
        {
            m.Id = Store.Next(S.Orders.Select(x => x.Id));
            m.ProductLineId = lineId;
            m.IsFinish = m.Status;
            m.CreatedBy = Me(ctx).LoginName;
            m.CreatedOn = Store.Now();
            S.Orders.Add(m);
        }
        else
        {
            (o.OrderNo, o.DeviceModeId, o.DeliveryDate, o.Quantity, o.CustomerName, o.ProductLineId, o.Remark, o.IsFinish) =
                (m.OrderNo, m.DeviceModeId, m.DeliveryDate, m.Quantity, m.CustomerName, lineId, m.Remark, m.Status);
        }
        return Results.Ok();
    }
}
app.MapPost("/api/v2/order/create", (HttpContext ctx, Order m) => SaveOrder(ctx, m, true));
app.MapPost("/api/v2/order/update", (HttpContext ctx, JsonObject m) => SaveOrder(ctx, new Order
{
    Id = (int?)m["orderId"] ?? 0, OrderNo = (string)m["orderNo"], DeviceModeId = (int?)m["deviceModeId"] ?? 0, DeliveryDate = (string)m["deliveryDate"],
    Quantity = (int?)m["quantity"] ?? 0, CustomerName = (string)m["customerName"], ProductLineId = (int?)m["productLineId"], Remark = (string)m["remark"], Status = (byte?)m["status"] ?? 0
}, false));
Order OrderById(JsonObject m) => S.Orders.FirstOrDefault(x => x.Id == ((int?)m["orderId"] ?? 0));
app.MapPost("/api/v2/order/delete", (JsonObject m) =>
{
    lock (S)
    {
        var o = OrderById(m);
        if (o == null) return Results.NotFound();
        if (S.Products.Any(p => p.OrderId == o.Id) || S.Tests.Any(t => t.OrderId == o.Id)) return Bad("订单已有产品或测试记录，不能删除");
        S.Orders.Remove(o);
        return Results.Ok();
    }
});
app.MapPost("/api/v2/order/finish", (JsonObject m) => { lock (S) { var o = OrderById(m); if (o == null) return Results.NotFound(); o.IsFinish = 1; return Results.Ok(); } });
app.MapPost("/api/v2/order/unfinish", (JsonObject m) => { lock (S) { var o = OrderById(m); if (o == null) return Results.NotFound(); o.IsFinish = 0; return Results.Ok(); } });

// ---- production lines and process steps ----
app.MapGet("/api/production/line/list", () => { lock (S) return Json(S.Lines); });
app.MapGet("/api/production/line/detail", (HttpContext ctx) => { lock (S) return Json(S.Lines.FirstOrDefault(l => l.LineId == QI(ctx, "lineId"))); });
app.MapPost("/api/production/line/valid", (Line m) => { lock (S) return Json(S.Lines.FirstOrDefault(l => l.LineName == m.LineName) ?? new Line()); });
IResult SaveLine(Line m, bool create)
{
    lock (S)
    {
        var l = create ? m : S.Lines.FirstOrDefault(x => x.LineId == m.LineId);
        if (l == null) return Results.NotFound();
        if (string.IsNullOrWhiteSpace(m.LineName)) return Bad("生产线名称不能为空");
        if (S.Lines.Any(x => x.LineName == m.LineName && x.LineId != l.LineId)) return Bad("生产线名称已存在");
        if (!S.Devices.Any(d => d.Id == m.DeviceModeId)) return Bad("产品型号不存在");
        if (create)
        {
            m.LineId = Store.Next(S.Lines.Select(x => x.LineId));
            S.Lines.Add(m);
        }
        else
        {
            (l.LineName, l.DeviceModeId, l.IsEnabled) = (m.LineName, m.DeviceModeId, m.IsEnabled);
        }
        return Results.Ok();
    }
}
app.MapPost("/api/production/line/create", (Line m) => SaveLine(m, true));
app.MapPost("/api/production/line/update", (Line m) => SaveLine(m, false));
app.MapPost("/api/production/line/delete", (Line m) =>
{
    lock (S)
    {
        var l = S.Lines.FirstOrDefault(x => x.LineId == m.LineId);
        if (l == null) return Results.NotFound();
        if (S.Processes.Any(p => p.ProductLineId == l.LineId)) return Bad("生产线下有工序，不能删除");
        S.Lines.Remove(l);
        return Results.Ok();
    }
});
app.MapGet("/api/production/process/paged", (HttpContext ctx) =>
{
    lock (S)
        return Json(Paged(ctx, S.Processes.Where(p => (QI(ctx, "lineId") == 0 || p.ProductLineId == QI(ctx, "lineId")) && (Store.Any(Q(ctx, "processName")) || p.ProcessName.Contains(Q(ctx, "processName"))))
            .OrderBy(p => p.ProductLineId).ThenBy(p => p.OrderSort)));
});
app.MapGet("/api/production/process/list", (HttpContext ctx) => { lock (S) return Json(S.Processes.Where(p => p.ProductLineId == QI(ctx, "lineId")).OrderBy(p => p.OrderSort)); });
app.MapGet("/api/production/process/detail", (HttpContext ctx) => { lock (S) return Json(S.Processes.FirstOrDefault(p => p.ProcessId == QI(ctx, "processId"))); });
app.MapPost("/api/production/process/valid", (Process m) =>
{
    lock (S) return Json(S.Processes.FirstOrDefault(p => p.ProductLineId == m.ProductLineId && p.ProcessName == m.ProcessName) ?? new Process());
});
// {kind}: auto = 自动测试 (2), weight = 产品称重 (1), voltage = 电压电流测试 (6), packing = 产品装箱 (3),
// other = the processType posted. An update changes only the fields its post model carries.
var kinds = new Dictionary<string, int> { ["auto"] = 2, ["weight"] = 1, ["voltage"] = 6, ["packing"] = 3, ["other"] = 0 };
app.MapPost("/api/production/process/{kind}/{action}", (string kind, string action, JsonObject m) =>
{
    lock (S)
    {
        if (!kinds.ContainsKey(kind) || (action != "create" && action != "update")) return Results.NotFound();
        var old = action == "update" ? S.Processes.FirstOrDefault(p => p.ProcessId == ((int?)m["processId"] ?? 0)) : new Process();
        if (old == null) return Results.NotFound();
        var merged = JsonSerializer.SerializeToNode(old, web).AsObject();
        foreach (var (key, value) in m)
            if (key != "processId" && (action == "create" || (key != "productLineId" && key != "processType"))) merged[key] = value?.DeepClone();
        var p = merged.Deserialize<Process>(web);
        if (action == "create" && kind != "other") p.ProcessType = kinds[kind];
        if (!S.Lines.Any(l => l.LineId == p.ProductLineId)) return Bad("生产线不存在");
        if (string.IsNullOrWhiteSpace(p.ProcessName)) return Bad("工序名称不能为空");
        if (S.Processes.Any(x => x.ProductLineId == p.ProductLineId && x.ProcessName == p.ProcessName && x.ProcessId != p.ProcessId)) return Bad("工序名称已存在");
        if (p.SolutionCmdId != 0 && !S.Commands.Any(c => c.Id == p.SolutionCmdId)) return Bad("指令不存在");
        if (p.ProcessType == 3 && p.PackingQty <= 0) return Bad("装箱数量必须大于0");
        if (action == "create")
        {
            p.ProcessId = Store.Next(S.Processes.Select(x => x.ProcessId));
            S.Processes.Add(p);
        }
        else
        {
            S.Processes[S.Processes.IndexOf(old)] = p;
        }
        return Results.Ok();
    }
});
app.MapPost("/api/production/process/delete", (Process m) => { lock (S) return S.Processes.RemoveAll(p => p.ProcessId == m.ProcessId) > 0 ? Results.Ok() : Results.NotFound(); });

// ---- products (product id <-> bar code, per order) ----
IEnumerable<Product> ProductsOf(HttpContext ctx) => S.Products.Where(p => Store.Any(Q(ctx, "orderId")) || p.OrderId == QI(ctx, "orderId"));
app.MapGet("/api/production/product/paged", (HttpContext ctx) => { lock (S) return Json(Paged(ctx, ProductsOf(ctx))); });
app.MapGet("/api/production/product/pagedandhasbarcode", (HttpContext ctx) => { lock (S) return Json(Paged(ctx, ProductsOf(ctx).Where(p => !string.IsNullOrEmpty(p.BarCode)))); });
app.MapGet("/api/production/product/detail", (HttpContext ctx) => { lock (S) return Json(S.Products.FirstOrDefault(p => p.Id == QI(ctx, "id"))); });
app.MapGet("/api/production/product/brcode", (HttpContext ctx) => { lock (S) return Json(S.Products.FirstOrDefault(p => Q(ctx, "brcode") != "" && p.BarCode == Q(ctx, "brcode"))); });
app.MapGet("/api/production/product/productId", (HttpContext ctx) => { lock (S) return Json(S.Products.FirstOrDefault(p => p.ProductId == Q(ctx, "productId"))); });
app.MapGet("/api/production/product/productIdAndOrder", (HttpContext ctx) =>
{
    lock (S) return Json(S.Products.FirstOrDefault(p => p.ProductId == Q(ctx, "productId") && p.OrderId == QI(ctx, "orderid")));
});
app.MapGet("/api/production/product/GetProductByProductIdAndBarcode", (HttpContext ctx) =>
{
    lock (S) return Json(S.Products.FirstOrDefault(p => p.ProductId == Q(ctx, "productId") && p.BarCode == Q(ctx, "barcode") && p.OrderId == QI(ctx, "orderid")));
});
app.MapPost("/api/production/product/valid", (Product m) => { lock (S) return Json(S.Products.FirstOrDefault(p => p.ProductId == m.ProductId && p.OrderId == m.OrderId) ?? new Product()); });
app.MapPost("/api/production/product/validbybarcode", (Product m) => { lock (S) return Json(S.Products.FirstOrDefault(p => !string.IsNullOrEmpty(m.BarCode) && p.BarCode == m.BarCode) ?? new Product()); });
app.MapPost("/api/production/product/CheckProductIDCanAdd", (Product m) =>
{
    lock (S)
    {
        var p = S.Products.FirstOrDefault(x => x.ProductId == m.ProductId);
        return Json(p == null ? new { id = 0, orderId = 0, OrderNo = "" } : new { id = p.Id, orderId = p.OrderId, OrderNo = S.Orders.FirstOrDefault(o => o.Id == p.OrderId)?.OrderNo });
    }
});
IResult SaveProduct(Product m, bool barcode)
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.Id == m.OrderId);
        if (o == null) return Bad("订单不存在");
        if (string.IsNullOrWhiteSpace(m.ProductId)) return Bad("产品ID不能为空");
        var p = S.Products.FirstOrDefault(x => x.ProductId == m.ProductId && x.OrderId == m.OrderId);
        if (p != null && !barcode) return Bad("产品ID已录入该订单");
        if (!string.IsNullOrEmpty(m.BarCode) && S.Products.Any(x => x.BarCode == m.BarCode && x != p)) return Bad("条码已被其他产品使用");
        if (p == null && S.Products.Count(x => x.OrderId == o.Id) >= o.Quantity) return Bad("订单数量已满");
        if (p == null)
        {
            m.Id = Store.Next(S.Products.Select(x => x.Id));
            S.Products.Add(m);
        }
        else
        {
            p.BarCode = m.BarCode;
        }
        return Results.Ok();
    }
}
app.MapPost("/api/production/product/create", (Product m) => SaveProduct(m, false));
app.MapPost("/api/production/product/savebarcode", (Product m) => SaveProduct(m, true));
app.MapPost("/api/production/product/delete", (Product m) => { lock (S) return S.Products.RemoveAll(p => p.Id == m.Id) > 0 ? Results.Ok() : Results.NotFound(); });

// ---- MES steps (per product and process step) ----
app.MapGet("/api/production/mes/paged", (HttpContext ctx) =>
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId"));
        var rows = S.Processes.Where(p => (o == null || p.ProductLineId == o.ProductLineId) && (Store.Any(Q(ctx, "processName")) || p.ProcessName.Contains(Q(ctx, "processName"))))
            .OrderBy(p => p.OrderSort).Select(p =>
            {
                var steps = S.MesSteps.Where(m => m.ProductProcessId == p.ProcessId && (o == null || m.OrderId == o.Id)).ToList();
                int pass = steps.Count(m => m.IsPass);
                return new
                {
                    orderId = o?.Id ?? 0, productProcessId = p.ProcessId.ToString(), productProcessName = p.ProcessName, p.ProcessType, p.OrderSort,
                    passQty = pass, notPassQty = steps.Count - pass, passRate = steps.Count == 0 ? 0 : Math.Round(pass * 100m / steps.Count, 2)
                };
            });
        return Json(Paged(ctx, rows));
    }
});
app.MapGet("/api/production/mes/product/paged", (HttpContext ctx) =>
{
    lock (S)
        return Json(Paged(ctx, S.MesSteps.Where(m => (QI(ctx, "processId") == 0 || m.ProductProcessId == QI(ctx, "processId")) && (QI(ctx, "OrderId") == 0 || m.OrderId == QI(ctx, "OrderId"))
            && (Store.Any(Q(ctx, "productId")) || m.ProductId == Q(ctx, "productId") || m.BarCode == Q(ctx, "productId")) && (Store.Any(Q(ctx, "barcode")) || m.BarCode == Q(ctx, "barcode")))
            .OrderByDescending(m => m.Id)));
});
MesStep FindStep(MesStep m) => S.MesSteps.FirstOrDefault(x => x.OrderId == m.OrderId && x.ProductId == m.ProductId && x.ProcessId == m.ProcessId);
app.MapPost("/api/production/mes/valid", (MesStep m) => { lock (S) return Json(FindStep(m) ?? new MesStep()); });
IResult SaveSteps(HttpContext ctx, List<MesStep> list, bool edit, bool packing)
{
    lock (S)
    {
        foreach (var m in list)
        {
            if (!S.Orders.Any(o => o.Id == m.OrderId)) return Bad("订单不存在");
            if (!int.TryParse(m.ProcessId, out var pid) || !S.Processes.Any(p => p.ProcessId == pid)) return Bad("工序不存在");
            if (string.IsNullOrWhiteSpace(m.ProductId)) return Bad("产品ID不能为空");
            if (packing && string.IsNullOrWhiteSpace(m.PackingBarCode)) return Bad("装箱条码不能为空");
            if (!edit && FindStep(m) != null) return Bad("该产品本工序已有记录");
        }
        foreach (var m in list)
        {
            var old = FindStep(m);
            m.ProductProcessId = int.Parse(m.ProcessId);
            m.ModifyOn = Store.Now();
            if (old == null)
            {
                m.Id = Store.Next(S.MesSteps.Select(x => x.Id));
                (m.CreatedBy, m.CreatedOn) = (Me(ctx).LoginName, m.ModifyOn);
                S.MesSteps.Add(m);
            }
            else
            {
                (old.BarCode, old.IsPass, old.Result, old.ModifyOn) = (m.BarCode, m.IsPass, m.Result, m.ModifyOn);
                old.PackingBarCode = m.PackingBarCode ?? old.PackingBarCode;
            }
        }
        return Results.Ok();
    }
}
app.MapPost("/api/production/mes/create", (HttpContext ctx, MesStep m) => SaveSteps(ctx, new List<MesStep> { m }, false, false));
app.MapPost("/api/production/mes/createoredit", (HttpContext ctx, MesStep m) => SaveSteps(ctx, new List<MesStep> { m }, true, false));
app.MapPost("/api/production/mes/packing/list/create", (HttpContext ctx, List<MesStep> list) => SaveSteps(ctx, list, true, true));

// ---- test results and reports ----
app.MapPost("/api/v2/testresult/submit", (HttpContext ctx, TestRecord m) =>
{
    lock (S)
    {
        if (!S.Orders.Any(o => o.Id == m.OrderId)) return Bad("订单不存在");
        if (string.IsNullOrWhiteSpace(m.ProductId)) return Bad("产品ID不能为空");
        m.Id = Store.Next(S.Tests.Select(t => t.Id));
        int next = Store.Next(S.Tests.SelectMany(t => t.Details).Select(d => d.Id));
        foreach (var d in m.Details ??= new List<Detail>()) d.Id = next++;
        (m.CreatedBy, m.CreatedOn) = (Me(ctx).LoginName, DateTime.Now);
        S.Tests.Add(m);
        return Results.Ok();
    }
});
app.MapPost("/api/sigleproducttestsubmit", (HttpContext ctx, SigleTest m) =>
{
    lock (S)
    {
        if (string.IsNullOrWhiteSpace(m.ProductId)) return Bad("产品ID不能为空");
        m.Id = Store.Next(S.SigleTests.Select(t => t.Id));
        (m.CreatedBy, m.CreatorRealName, m.CreatedOn) = (Me(ctx).LoginName, Me(ctx).DisplayName, DateTime.Now);
        S.SigleTests.Add(m);
        return Results.Ok();
    }
});
app.MapGet("/api/v2/testresult/detail", (HttpContext ctx) => { lock (S) return Json(S.Tests.SelectMany(t => t.Details).FirstOrDefault(d => d.Id == QI(ctx, "id"))); });
app.MapGet("/api/v2/testresult/product/detail", (HttpContext ctx) => { lock (S) return Json(S.Tests.Where(t => t.ProductId == Q(ctx, "productId")).SelectMany(t => t.Details).ToList()); });
app.MapGet("/api/v2/testresult/detail/paged", (HttpContext ctx) =>
{
    lock (S)
        return Json(Paged(ctx, S.Tests.Where(t => t.Id == QI(ctx, "id")).SelectMany(t => t.Details.Select(d => new
        {
            d.Id, d.ProductId, d.BarCode, d.IsPass, d.Result, t.CreatedBy, CreatedOn = t.CreatedOn.ToString("yyyy-MM-dd HH:mm:ss")
        }))));
});
// The latest result of each product per order and step, with the number of times it was tested.
IEnumerable<(TestRecord last, int count)> Latest(IEnumerable<TestRecord> tests) =>
    tests.GroupBy(t => (t.OrderId, t.ProcessId, t.ProductId)).Select(g => (g.OrderBy(t => t.Id).Last(), g.Count()));
app.MapGet("/api/v2/testresult/list", (HttpContext ctx) =>
{
    lock (S)
    {
        var rows = Latest(S.Tests.Where(t => QI(ctx, "orderId") == 0 || t.OrderId == QI(ctx, "orderId"))).GroupBy(x => (x.last.OrderId, x.last.ProcessId)).Select((g, i) =>
        {
            var o = S.Orders.First(x => x.Id == g.Key.OrderId);
            var p = S.Processes.FirstOrDefault(x => x.ProcessId == g.Key.ProcessId);
            var s = S.SolutionOf(o);
            int n = g.Count(), pass = g.Count(x => x.last.IsPass);
            return new
            {
                Id = i + 1, OrderId = o.Id, o.OrderNo, OrderQuantity = o.Quantity, DeviceModelId = o.DeviceModeId, S.DeviceOf(o)?.Mode,
                SolutionId = s?.Id ?? 0, SolutionName = s?.Name, Quantity = n, Unit = "台", PassQty = pass, NotPassQty = n - pass,
                PassRate = Math.Round(pass * 100m / n, 2), ProcessId = g.Key.ProcessId, p?.ProcessName, ProcessType = p?.ProcessType ?? 0
            };
        });
        return Json(Paged(ctx, rows.Where(r => Store.Any(Q(ctx, "processName")) || (r.ProcessName ?? "").Contains(Q(ctx, "processName")))));
    }
});
app.MapGet("/api/v2/testresult/orderprocess/list", (HttpContext ctx) =>
{
    lock (S)
        return Json(S.Tests.Where(t => t.OrderId == QI(ctx, "id")).Select(t => t.ProcessId).Distinct().Select(pid =>
        {
            var p = S.Processes.FirstOrDefault(x => x.ProcessId == pid);
            return new { orderId = QI(ctx, "id"), S.Orders.First(o => o.Id == QI(ctx, "id")).OrderNo, processId = pid, p?.ProcessName, ProcessType = p?.ProcessType ?? 0 };
        }).ToList());
});
object ProductRow(TestRecord t, int count) => new { t.Id, t.OrderId, DeviceModelId = t.DeviceModeId, t.Remark, t.ProcessId, t.ProductId, t.BarCode, t.IsPass, TestCount = count, ModifyOn = t.CreatedOn };
bool ProductFilter(HttpContext ctx, int orderId, int processId, string productId, string barCode) =>
    (QI(ctx, "orderId") == 0 || orderId == QI(ctx, "orderId")) && (QI(ctx, "processId") == 0 || processId == QI(ctx, "processId"))
    && (Store.Any(Q(ctx, "product")) || productId == Q(ctx, "product") || barCode == Q(ctx, "product"));
app.MapGet("/api/v2/testresult/product/list", (HttpContext ctx) =>
{
    lock (S) return Json(Paged(ctx, Latest(S.Tests).Where(x => ProductFilter(ctx, x.last.OrderId, x.last.ProcessId, x.last.ProductId, x.last.BarCode)).Select(x => ProductRow(x.last, x.count))));
});
app.MapGet("/api/v2/testresult/mes/product/list", (HttpContext ctx) =>
{
    lock (S)
        return Json(Paged(ctx, S.MesSteps.Where(m => ProductFilter(ctx, m.OrderId, m.ProductProcessId, m.ProductId, m.BarCode)).Select(m => new
        {
            m.Id, m.OrderId, DeviceModelId = S.Orders.FirstOrDefault(o => o.Id == m.OrderId)?.DeviceModeId ?? 0, Remark = m.Result, ProcessId = m.ProductProcessId,
            m.ProductId, m.BarCode, m.IsPass, TestCount = 1, ModifyOn = DateTime.Parse(m.ModifyOn)
        })));
});
app.MapGet("/api/v2/testresult/producttest/list", (HttpContext ctx) =>
{
    lock (S)
        return Json(S.Tests.Where(t => t.OrderId == QI(ctx, "id")).Select(t =>
        {
            var o = S.Orders.First(x => x.Id == t.OrderId);
            var p = S.Processes.FirstOrDefault(x => x.ProcessId == t.ProcessId);
            return new { t.OrderId, o.OrderNo, t.ProcessId, p?.ProcessName, ProcessType = p?.ProcessType ?? 0, S.DeviceOf(o)?.Mode, SolutionName = S.SolutionOf(o)?.Name, t.ProductId, t.BarCode, t.IsPass, t.CreatedOn };
        }).ToList());
});
app.MapGet("/api/v2/testresult/export", (HttpContext ctx) =>
{
    lock (S)
    {
        var o = S.Orders.FirstOrDefault(x => x.Id == QI(ctx, "orderId"));
        if (o == null) return Results.NotFound();
        var csv = new StringBuilder("订单号,工序,产品ID,条码,结果,测试次数,时间\n");
        foreach (var (t, n) in Latest(S.Tests.Where(t => t.OrderId == o.Id)))
            csv.AppendLine($"{o.OrderNo},{S.Processes.FirstOrDefault(p => p.ProcessId == t.ProcessId)?.ProcessName},{t.ProductId},{t.BarCode},{(t.IsPass ? "通过" : "不通过")},{n},{t.CreatedOn:yyyy-MM-dd HH:mm:ss}");
        var name = $"{o.OrderNo}-{DateTime.Now:yyyyMMddHHmmss}.csv";
        S.Exports[name] = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
        return Json(new { fileName = name, fileUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}/export/{Uri.EscapeDataString(name)}" });
    }
});
app.MapGet("/export/{name}", (string name) => { lock (S) return S.Exports.TryGetValue(name, out var b) ? Results.File(b, "text/csv", name) : Results.NotFound(); });
app.MapGet("/api/v2/testresult/sigleproudcttestresultlist", (HttpContext ctx) =>
{
    lock (S)
    {
        var models = Q(ctx, "productmodel").Split('|');
        DateTime.TryParse(Q(ctx, "startday"), out var from);
        var to = DateTime.TryParse(Q(ctx, "endday"), out var end) ? end.AddDays(1) : DateTime.MaxValue;
        var rows = S.SigleTests.Where(t => (Store.Any(Q(ctx, "productmodel")) || models.Any(m => t.ProductModel?.StartsWith(m) == true)) && (Store.Any(Q(ctx, "customerID")) || t.UserId == Q(ctx, "customerID"))
                && t.CreatedOn >= from && t.CreatedOn < to)
            .GroupBy(t => t.ProductId).Select(g => (last: g.OrderBy(t => t.Id).Last(), count: g.Count())).OrderByDescending(x => x.last.Id)
            .Select(x => new { x.last.Id, x.last.ProductModel, x.last.Remark, x.last.ProductId, x.last.BarCode, TestCount = x.count, x.last.IsPass, x.last.CreatedOn, x.last.CreatedBy, x.last.CreatorRealName, x.last.Result });
        return Json(Paged(ctx, rows));
    }
});
app.MapGet("/api/v2/testresult/sigleproudcttestdetailresult", (HttpContext ctx) =>
{
    lock (S)
        return Json(S.SigleTests.Where(t => t.ProductId == Q(ctx, "productid")).OrderBy(t => t.Id)
            .Select(t => new { t.ProductModel, t.ProductId, t.BarCode, t.IsPass, t.Remark, t.CreatedOn, t.CreatedBy, t.CreatorRealName, t.Result }).ToList());
});

// ---- update.xml ----
app.MapGet("/update.xml", () =>
{
    lock (S)
        return Results.Text(new XDocument(new XElement("apps", S.Apps.Select(a => new XElement("app", new XAttribute("ID", a.Id), new XAttribute("version", a.Version),
            new XAttribute("update", a.Update), new XAttribute("downloadurl", a.DownloadUrl), new XAttribute("mustupdate", a.MustUpdate))))).ToString(), "text/xml; charset=utf-8");
});
// Test-only: sets the version update.xml serves for one app, standing for a release.
app.MapPost("/test/update/{appId}/{version}", (string appId, string version) =>
{
    lock (S)
    {
        var a = S.Apps.FirstOrDefault(x => x.Id == appId);
        if (a == null) return Results.NotFound();
        a.Version = version;
        return Results.Ok();
    }
});

// ---- MES server: one POST, the operation named by "type" ----
// CheckRoutePassed passes at the first station of the route, and at a later one only when the
// SN's last record at the station before it (SetTestDetail or SetPcbaData) says OK.
app.MapPost("/EIS/MES/helper/dllMain", (JsonObject m) =>
{
    lock (S)
    {
        string type = (string)m["type"], sn = (string)m["detail"]?["iSN"], res = (string)m["detail"]?["iResCode"];
        object Reply(string error) => new { code = "0", message = "success", requestId = Guid.NewGuid().ToString("N"), data = new { oErrMessage = error ?? "" } };
        if (type != "CheckRoutePassed" && type != "SetTestDetail" && type != "SetPcbaData")
            return Json(new { code = "1", message = "未知的接口类型: " + type, requestId = Guid.NewGuid().ToString("N") });
        if (string.IsNullOrEmpty(sn)) return Json(Reply("SN不能为空"));
        int station = S.MesRoute.IndexOf(res);
        if (station < 0) return Json(Reply("岗位资源编号不存在: " + res));
        if (type == "CheckRoutePassed")
        {
            if (station == 0) return Json(Reply(null));
            var last = S.MesRecords.LastOrDefault(r => r.Sn == sn && r.ResCode == S.MesRoute[station - 1]);
            return Json(Reply(last?.Result == "OK" ? null : $"SN {sn} 未通过上一工站 {S.MesRoute[station - 1]}"));
        }
        string result = (string)m["detail"][type == "SetTestDetail" ? "iTestResult" : "iResult"];
        if (result.Split('|').Any(r => r != "OK" && r != "NG")) return Json(Reply("测试结果只能是 OK 或 NG"));
        // A multi-part result such as OK|NG|OK is stored as NG, and only all-OK parts give OK.
        // CheckRoutePassed compares against this stored value.
        result = result.Split('|').All(r => r == "OK") ? "OK" : "NG";
        S.MesRecords.Add(new MesRecord
        {
            Type = type, Sn = sn, ResCode = res, Result = result, Time = DateTime.Now,
            Text = type == "SetTestDetail" ? $"{m["detail"]["iClassName"]}: {m["detail"]["iTestDetail"]}" : $"{m["detail"]["iOperater"]}: {m["detail"]["iErrCode"]}"
        });
        return Json(Reply(null));
    }
});

app.Run();
return 0;
