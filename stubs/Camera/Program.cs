// Stand-in for the dash cameras the stations drive over Wi-Fi (devices, not to be had here).
// Cameras and their loopback addresses come from the shared Wi-Fi file (DASHCAM_WIFI_FILE, else
// stubs/wifi.json found upwards from the working directory): each network with an address and a
// family is one camera. Per camera address it serves HTTP on port 80 (QZ also 8082), RTSP on 554
// (QZ also 8554), the FH push channel on TCP 5000 and the QZ heartbeat on TCP 9999.
// Start: dotnet run --project stubs/Camera [-- --control http://127.0.0.1:5081]
// Test-control routes (on the control address only; {ssid} names the camera):
//   GET  /_standin/cameras                  every camera's state
//   GET  /_standin/{ssid}                   one camera's state (clock, card, files, keys, mode ...)
//   POST /_standin/{ssid}         JSON      set state: card ok|bad|none, firmware, gsensor, sim,
//                                           handshake, gps [snr...], cameras, msgid, keynum, fetch, channel
//   POST /_standin/{ssid}/keys?k=K1%20K2    keys pressed: pushed as {"msg_id":"32","info":"Key value:K1 K2"}
//   POST /_standin/{ssid}/acc?plugged=false ACC out / in: {"msg_id":"98","info":"Acc Plugout|Acc Plugin"}
//   POST /_standin/{ssid}/push    text      pushes the text as it is
//   POST /_standin/{ssid}/drop              closes its push connections (Wi-Fi lost)
//   POST /_standin/{ssid}/select            answers its address when several share one and none is joined
//   POST /_standin/{ssid}/announce?to=127.0.0.1:9000   connects from the camera's address to a station's socket port
//                                           and greets it ("Hello!"; &udp=true: "Hello, UDP!" and its pushes as datagrams)
//   POST /_standin/quit
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

string? wifiFile = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); wifiFile == null && dir != null; dir = dir.Parent)
    if (File.Exists(Path.Combine(dir.FullName, "stubs", "wifi.json"))) wifiFile = Path.Combine(dir.FullName, "stubs", "wifi.json");
if (wifiFile == null) { Console.Error.WriteLine("camera stand-in: no Wi-Fi file (DASHCAM_WIFI_FILE or stubs/wifi.json)"); return 1; }

var cameras = (JsonNode.Parse(File.ReadAllText(wifiFile))?["networks"]?.AsArray() ?? new JsonArray())
    .Where(n => n?["address"] != null && n["family"] != null)
    .Select(n => new Camera(n!["ssid"]!.ToString(), n["address"]!.ToString(), n["family"]!.ToString(),
        n["password"]?.ToString() ?? "", n["fetch"]?.ToString()))
    .ToList();
var active = new Dictionary<string, Camera>();
foreach (var c in cameras) active.TryAdd(c.Address, c);
string joinedFile = Path.ChangeExtension(wifiFile, ".state.json");

// The camera at a local address. Where several share it (YZ, ICatch, TaiXin all at 192.168.169.1),
// the one the PC has joined answers (the SimpleWifi stand-in's state file beside the Wi-Fi file),
// else the one last selected, else the first in the file.
Camera? At(IPAddress? local)
{
    if (local == null) return null;
    var here = cameras.Where(c => c.Address == local.ToString()).ToList();
    if (here.Count > 1 && File.Exists(joinedFile))
    {
        try
        {
            var joined = JsonNode.Parse(File.ReadAllText(joinedFile))?["connections"]?.AsArray().Select(n => n?["ssid"]?.ToString()).ToList();
            if (here.FirstOrDefault(c => joined?.Contains(c.Ssid) == true) is Camera c) return c;
        }
        catch (Exception e) when (e is IOException or System.Text.Json.JsonException) { }
    }
    lock (active) return active.TryGetValue(local.ToString(), out var a) ? a : null;
}

Media.Init();

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var control = new Uri(builder.Configuration["control"] ?? "http://127.0.0.1:5081");
builder.WebHost.ConfigureKestrel(k =>
{
    k.Listen(IPAddress.Parse(control.Host), control.Port);
    foreach (var address in active.Keys) k.Listen(IPAddress.Parse(address), 80);
    foreach (var address in cameras.Where(c => c.Family == "QZ").Select(c => c.Address).Distinct()) k.Listen(IPAddress.Parse(address), 8082);
});
var app = builder.Build();

// Raw TCP: RTSP on 554 (QZ also 8554), FH pushes on 5000, QZ heartbeat on 9999.
void Serve(string address, int port, Action<Camera, Socket> handle)
{
    var listener = new TcpListener(IPAddress.Parse(address), port);
    listener.Start();
    new Thread(() =>
    {
        while (true)
        {
            var socket = listener.AcceptSocket();
            if (At(((IPEndPoint)socket.LocalEndPoint!).Address) is Camera cam)
                new Thread(() => { try { handle(cam, socket); } catch (SocketException) { } finally { socket.Dispose(); } }) { IsBackground = true }.Start();
            else socket.Dispose();
        }
    }) { IsBackground = true }.Start();
}

// A push connection: kept open for pushes until it closes; what the station sends is counted
// (the QZ heartbeat {"cmd_id":"4016"}).
void PushChannel(Camera cam, Socket socket)
{
    lock (cam.Pushes) cam.Pushes.Add(socket);
    var buffer = new byte[1024];
    try
    {
        for (int n; (n = socket.Receive(buffer)) > 0;)
            if (System.Text.Encoding.UTF8.GetString(buffer, 0, n).Contains("4016")) lock (cam) cam.Heartbeats++;
    }
    finally { lock (cam.Pushes) cam.Pushes.Remove(socket); }
}

foreach (var address in active.Keys)
{
    var families = cameras.Where(c => c.Address == address).Select(c => c.Family).ToHashSet();
    Serve(address, 554, (cam, s) => Media.Rtsp(s, cam.Address));
    if (families.Contains("QZ")) { Serve(address, 8554, (cam, s) => Media.Rtsp(s, cam.Address)); Serve(address, 9999, PushChannel); }
    if (families.Contains("FH")) Serve(address, 5000, PushChannel);
}

IResult Answer(Camera cam, HttpRequest req, int port)
{
    string path = Regex.Replace(req.Path.Value ?? "/", "/{2,}", "/");
    var q = req.Query;
    string rtsp = $"rtsp://{cam.Address}:554/live";
    bool thumb = path.EndsWith("/getthumbnail") || path.StartsWith("/thumb/") || q["cmd"] == "4001";
    if (cam.FindFile(path.EndsWith("/getthumbnail") ? q["file"].ToString() : path) is CardFile file)
        return thumb || file.Photo ? Results.Bytes(Media.Image, "image/bmp") : Results.Bytes(Media.Clip, "video/mp4", enableRangeProcessing: true);
    if (path.EndsWith("/voice.pcm")) return Results.Bytes(Media.Voice, "application/octet-stream");
    IResult Json(JsonNode node) => Results.Text(node.ToJsonString(Camera.Plain), "application/json");
    switch (cam.Family)
    {
        case "QZ" when port == 8082:
            if (path == "/tmp/.data/sqlite/sunxi.db")
                return Results.Bytes(Media.SunxiDb("mnt/extsd/video", cam.Files.Where(f => !f.Photo).Select(f => f.Name)), "application/octet-stream");
            if (path.StartsWith("/api/")) return Json(cam.Qz(path, q));
            break;
        case "GK":
            if (path.StartsWith("/cgi-bin/hisnet/")) return Results.Text(cam.Gk(path.Split('/').Last(), q), "text/plain");
            break;
        case "NTK" or "Mstar" or "LAN":
            bool novatek = q["custom"] == "1", config = path.EndsWith("/Config.cgi");
            if ((cam.Family == "NTK" && !novatek) || (cam.Family == "Mstar" && !config)) break;
            if (novatek && q["cmd"] == "3015") return Results.Text(cam.NtkList(), "text/xml");
            var (status, values, gps) = cam.Command(path, q, rtsp);
            string format = cam.Family == "NTK" ? "xml" : cam.Family == "Mstar" ? "text" : cam.Fetch ?? (novatek ? "xml" : config ? "text" : "json");
            return Results.Text(cam.Render(format, int.TryParse(q["cmd"], out var cmd) ? cmd : 0, status, values, gps),
                format == "xml" ? "text/xml" : format == "json" ? "application/json" : "text/plain");
        default:
            if (path.StartsWith("/app/") || path is "/setting" or "/playback")
            {
                var info = cam.App(path, q, rtsp);
                var reply = new JsonObject { ["result"] = info == null ? -1 : 0, ["info"] = info ?? "fail." };
                // A photo (factory test 9) as the order-mode photo step also reads it: ResultCode 0
                // and the picture at default_path in the nested "Result" text, which repeats the
                // values for the readers that look there first.
                if (info?.ToString() is string photo && photo.StartsWith("photo"))
                {
                    bool taken = photo.StartsWith("photo:");
                    reply["ResultCode"] = taken ? 0 : -1;
                    var inner = new JsonObject { ["result"] = 0, ["info"] = photo };
                    if (taken) inner["default_path"] = "/" + photo[6..].TrimStart('/');
                    reply["Result"] = inner.ToJsonString(Camera.Plain);
                }
                return Json(reply);
            }
            break;
    }
    return Results.NotFound();
}

IResult Control(HttpContext ctx, string[] parts)
{
    if (parts.Length == 1 && parts[0] == "cameras") return Results.Text(new JsonArray(cameras.Select(c => { lock (c) return (JsonNode)c.State(); }).ToArray()).ToJsonString(Camera.Plain), "application/json");
    if (parts.Length == 1 && parts[0] == "quit") { app.Lifetime.StopApplication(); return Results.Ok(); }
    var cam = cameras.FirstOrDefault(c => c.Ssid == parts[0]);
    if (cam == null) return Results.NotFound();
    var q = ctx.Request.Query;
    string body = new StreamReader(ctx.Request.Body).ReadToEndAsync().Result;
    lock (cam)
    {
        switch (parts.ElementAtOrDefault(1))
        {
            case null when ctx.Request.Method == "POST": cam.Apply(JsonNode.Parse(body)!.AsObject()); break;
            case "keys": cam.PressKeys(q["k"].ToString()); break;
            case "acc": cam.Acc(q["plugged"] != "false"); break;
            case "push": cam.Push(body); break;
            case "drop": lock (cam.Pushes) foreach (var s in cam.Pushes.ToList()) s.Shutdown(SocketShutdown.Both); break;
            case "select": lock (active) active[cam.Address] = cam; break;
            case "announce":
                var to = IPEndPoint.Parse(q["to"].ToString());
                bool udp = q["udp"] == "true";
                var socket = new Socket(AddressFamily.InterNetwork, udp ? SocketType.Dgram : SocketType.Stream, udp ? ProtocolType.Udp : ProtocolType.Tcp);
                socket.Bind(new IPEndPoint(IPAddress.Parse(cam.Address), 0));
                socket.Connect(to);
                // The device greets the station's port (a TCP station reads the greeting before it takes the next device);
                // over UDP it sends its pushes there as datagrams.
                socket.Send(System.Text.Encoding.UTF8.GetBytes(udp ? "Hello, UDP!" : "Hello!"));
                if (udp) { lock (cam.Pushes) cam.Pushes.Add(socket); break; }
                new Thread(() => { try { PushChannel(cam, socket); } catch (SocketException) { } finally { socket.Dispose(); } }) { IsBackground = true }.Start();
                break;
            case null: break;
            default: return Results.NotFound();
        }
        return Results.Text(cam.State().ToJsonString(Camera.Plain), "application/json");
    }
}

app.Run(async ctx =>
{
    IResult result;
    if (ctx.Connection.LocalPort == control.Port && ctx.Request.Path.StartsWithSegments("/_standin", out var rest))
        result = Control(ctx, rest.Value!.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray());
    else if (At(ctx.Connection.LocalIpAddress) is Camera cam)
        lock (cam) result = Answer(cam, ctx.Request, ctx.Connection.LocalPort);
    else result = Results.NotFound();
    await result.ExecuteAsync(ctx);
});
app.Lifetime.ApplicationStopping.Register(Media.Stop);
app.Run();
return 0;
