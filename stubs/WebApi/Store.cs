// The in-memory store of the web-API stand-in (see Program.cs): the records it keeps, seeded from
// seed.json beside the program at start and lost when it stops.
#nullable disable
using System.Text.Json;

namespace WebApi;

public class Account
{
    public int Id { get; set; }
    public string LoginName { get; set; }
    public string Password { get; set; }
    public string DisplayName { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Company { get; set; }
    public string CustomerId { get; set; }
    public bool IsEnabled { get; set; } = true;
    public bool IsAdministrator { get; set; }
    public bool IsSelfCreate { get; set; }
    /// <summary>Comma-separated role ids 1-7, as the program splits them.</summary>
    public string Roles { get; set; } = "";
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
}

public class Role
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int OrderSort { get; set; }
}

public class Device
{
    public int Id { get; set; }
    public string Mode { get; set; }
    public string OemBrand { get; set; }
    public string Chip { get; set; }
    public string Hardware { get; set; }
    public string PressKey { get; set; }
    public string Sensor { get; set; }
    public string Wifi { get; set; }
    public string Channels { get; set; }
    public string Moniter { get; set; }
    public int SolutionId { get; set; }
    public bool IsEnabled { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
}

public class Solution
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Remark { get; set; }
    public bool IsEnabled { get; set; }
    public int FetchType { get; set; }
    public int ScamType { get; set; }
    public int ConnectType { get; set; }
    public int WriteSNType { get; set; }
    public int MultipleTest { get; set; }
}

public class Cmd
{
    public int Id { get; set; }
    public int SolutionId { get; set; }
    public string CmdName { get; set; }
    public string TestMode { get; set; }
    public int TestMethod { get; set; }
    public string ListenKey { get; set; }
    public string ListenValue { get; set; }
    public string SendCmd { get; set; }
    public string ReturnKey { get; set; }
    public string ReturnValue { get; set; }
    public int OrderSort { get; set; }
    public int CmdAttr { get; set; }
    public string ImgSrc { get; set; }
    public string Param1 { get; set; }
    public string Param2 { get; set; }
    public string Param3 { get; set; }
    public string Param4 { get; set; }
    public string Param5 { get; set; }
}

public class Line
{
    public int LineId { get; set; }
    public string LineName { get; set; }
    public int DeviceModeId { get; set; }
    public bool IsEnabled { get; set; }
}

public class Process
{
    public int ProcessId { get; set; }
    public int ProductLineId { get; set; }
    public string ProcessName { get; set; }
    public int ProcessType { get; set; }
    public int LeaderId { get; set; }
    public string LeaderName { get; set; }
    public decimal Weight { get; set; }
    public decimal Tolerance { get; set; }
    public int SolutionCmdId { get; set; }
    public int PackingQty { get; set; }
    public string Param1 { get; set; }
    public string Param2 { get; set; }
    public string Param3 { get; set; }
    public string Param4 { get; set; }
    public int OrderSort { get; set; }
}

public class Order
{
    public int Id { get; set; }
    public string OrderNo { get; set; }
    public int DeviceModeId { get; set; }
    public string DeliveryDate { get; set; }
    public int Quantity { get; set; }
    public string CustomerName { get; set; }
    public int? ProductLineId { get; set; }
    public string Remark { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
    /// <summary>0 正在生产, 1 已经完成, 2 客户取消, 3 生产返工 (the order form's status list).</summary>
    public byte IsFinish { get; set; }
    /// <summary>Sent by the order forms under this name.</summary>
    public byte Status { get; set; }
}

public class Product
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public string BarCode { get; set; }
    public string ProductId { get; set; }
}

public class MesStep
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public string BarCode { get; set; }
    public string ProductId { get; set; }
    public string PackingBarCode { get; set; }
    /// <summary>Posted as "processId" (a string) by the program.</summary>
    public string ProcessId { get; set; }
    public int ProductProcessId { get; set; }
    public bool IsPass { get; set; }
    public string Result { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
    public string ModifyOn { get; set; }
}

public class Detail
{
    public int Id { get; set; }
    public string ProductId { get; set; }
    public string BarCode { get; set; }
    public bool IsPass { get; set; }
    public string Result { get; set; }
}

public class TestRecord
{
    public int Id { get; set; }
    public int OrderId { get; set; }
    public int DeviceModeId { get; set; }
    public int ProcessId { get; set; }
    public string ProductId { get; set; }
    public string BarCode { get; set; }
    public bool IsPass { get; set; }
    public string Remark { get; set; }
    public List<Detail> Details { get; set; } = new();
    public string CreatedBy { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class SigleTest
{
    public int Id { get; set; }
    public string UserId { get; set; }
    public string ProductModel { get; set; }
    public string ProductId { get; set; }
    public string BarCode { get; set; }
    public string Mac { get; set; }
    public bool IsPass { get; set; }
    public string Remark { get; set; }
    public string Result { get; set; }
    public string CreatedBy { get; set; }
    public string CreatorRealName { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class Recharge
{
    public string OrderNo { get; set; }
    public string UserName { get; set; }
    public int Quantity { get; set; }
    public decimal Amount { get; set; }
    public string PayType { get; set; }
    /// <summary>0 unpaid, 1 paid.</summary>
    public int Status { get; set; }
    public string PayPlatformNo { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime? PaidOn { get; set; }
}

/// <summary>One SetTestDetail or SetPcbaData call received by the MES stand-in.</summary>
public class MesRecord
{
    public string Type { get; set; }
    public string Sn { get; set; }
    public string ResCode { get; set; }
    public string Result { get; set; }
    public string Text { get; set; }
    public DateTime Time { get; set; }
}

public class App
{
    public string Id { get; set; }
    public string Version { get; set; }
    public string Update { get; set; }
    public string DownloadUrl { get; set; }
    public string MustUpdate { get; set; }
}

public class Store
{
    public List<Role> Roles { get; set; } = new();
    public List<Account> Accounts { get; set; } = new();
    public Dictionary<string, decimal> Prices { get; set; } = new();
    public List<Device> Devices { get; set; } = new();
    public List<Solution> Solutions { get; set; } = new();
    public List<Cmd> Commands { get; set; } = new();
    public List<Line> Lines { get; set; } = new();
    public List<Process> Processes { get; set; } = new();
    public List<Order> Orders { get; set; } = new();
    public List<Product> Products { get; set; } = new();
    public List<App> Apps { get; set; } = new();
    /// <summary>MES resource codes (stations) in route order.</summary>
    public List<string> MesRoute { get; set; } = new();

    public List<MesStep> MesSteps { get; set; } = new();
    public List<TestRecord> Tests { get; set; } = new();
    public List<SigleTest> SigleTests { get; set; } = new();
    public List<Recharge> Recharges { get; set; } = new();
    public List<MesRecord> MesRecords { get; set; } = new();
    public Dictionary<string, int> Tokens { get; set; } = new();
    public Dictionary<string, byte[]> Exports { get; set; } = new();

    public static Store Load(string file) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(file), new JsonSerializerOptions(JsonSerializerDefaults.Web));

    public static int Next(IEnumerable<int> ids) => ids.DefaultIfEmpty(0).Max() + 1;

    public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    /// <summary>"" and "$$" mean no filter, as the forms send them.</summary>
    public static bool Any(string filter) => string.IsNullOrEmpty(filter) || filter == "$$";

    public static object Page<T>(IEnumerable<T> all, int page, int pageSize)
    {
        var list = all.ToList();
        if (pageSize < 1) pageSize = 18;
        if (page < 1) page = 1;
        return new
        {
            page,
            per_page = pageSize,
            total_count = list.Count,
            total_page = (list.Count + pageSize - 1) / pageSize,
            items = list.Skip((page - 1) * pageSize).Take(pageSize).ToList()
        };
    }

    public Device DeviceOf(Order o) => Devices.FirstOrDefault(d => d.Id == o.DeviceModeId);
    public Solution SolutionOf(Order o) => Solutions.FirstOrDefault(s => s.Id == DeviceOf(o)?.SolutionId);

    public object OrderView(Order o) => new
    {
        o.Id, o.OrderNo, o.DeviceModeId, DeviceMode = DeviceOf(o)?.Mode, o.DeliveryDate, o.Quantity, o.CustomerName,
        o.ProductLineId, o.Remark, o.CreatedBy, o.CreatedOn, o.IsFinish
    };

    public object DeviceView(Device d) => new
    {
        d.Id, d.Mode, d.OemBrand, d.Chip, d.Hardware, d.PressKey, d.Sensor, d.Wifi, d.Channels, d.Moniter, d.SolutionId,
        SolutionName = Solutions.FirstOrDefault(s => s.Id == d.SolutionId)?.Name, d.CreatedBy, d.CreatedOn, d.IsEnabled
    };

    public object AccountView(Account a) => new
    {
        a.Id, a.LoginName, a.DisplayName, a.Email, IsEnabled = a.IsEnabled ? "true" : "false", Avatar = "",
        a.PhoneNumber, a.CreatedOn, a.CreatedBy
    };

    /// <summary>Paid quantity bought and machines tested (distinct product ids) by the given accounts.</summary>
    public (long paid, long tested) Quota(Func<Account, bool> who)
    {
        var names = Accounts.Where(who).Select(a => a.LoginName).ToHashSet();
        return (Recharges.Where(r => r.Status == 1 && names.Contains(r.UserName)).Sum(r => (long)r.Quantity),
                SigleTests.Where(t => names.Contains(t.UserId)).Select(t => t.ProductId).Distinct().LongCount());
    }
}
