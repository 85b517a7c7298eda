// Stand-in for the USB dash-camera unit that the serial test stations (UsbTest/*UsbDShowTestForm)
// talk to: it opens a pseudo-terminal, prints the path of its serial end (e.g. /dev/pts/5) on the
// first line of stdout, and answers the station's commands from the state it keeps.
//   dotnet UsbUnit.dll [--hx] [--fail] [--version V] [--ssid S] [--key-num N]
// FH units (default) read "msg_id=N ..." lines and answer {"msg_id":"N","info":"..."} lines;
// --hx units read "$HX-name:arg" lines and answer "HX-name:info" lines. --fail makes a unit whose
// items fail (G-sensor, GPS, SD card, voice, photo, cameras), not its handshake.
// stdin: "press K1 K2" presses keys; end of stdin ends the unit.
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

var unit = new Unit(args);
unit.Open();
Console.WriteLine(unit.SlavePath);
new Thread(unit.Serve) { IsBackground = true }.Start();
while (Console.ReadLine() is string line)
{
    if (line.StartsWith("press ")) unit.Press(line.Substring(6));
}

class Unit
{
    readonly bool Hx, Fail;
    readonly string Version = "1.0.3", Ssid = "USBCAM-", Password = "12345678";
    readonly int KeyNum = 2;
    readonly string Uuid = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
    TimeSpan ClockOffset;              // set by the station's time sync
    bool Synced, IrOn;
    int Photos;
    readonly List<string> Keys = new();
    int master, slave;
    public string SlavePath = "";

    public Unit(string[] args)
    {
        Hx = args.Contains("--hx");
        Fail = args.Contains("--fail");
        string? Arg(string name) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        Version = Arg("--version") ?? Version;
        Ssid = Arg("--ssid") ?? Ssid + Uuid.Substring(0, 4);
        KeyNum = int.Parse(Arg("--key-num") ?? "2");
    }

    DateTime Now => DateTime.Now + ClockOffset;

    public void Open()
    {
        master = posix_openpt(O_RDWR | O_NOCTTY);
        if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) throw new IOException("no pseudo-terminal");
        SlavePath = Marshal.PtrToStringAnsi(ptsname(master))!;
        // The unit keeps its serial end open in raw mode: no echo, no line editing, no CR/LF mapping.
        slave = open(SlavePath, O_RDWR | O_NOCTTY);
        var tio = new byte[256];
        tcgetattr(slave, tio);
        cfmakeraw(tio);
        tcsetattr(slave, 0, tio);
    }

    public void Serve()
    {
        var buffer = new byte[4096];
        var line = new StringBuilder();
        while (true)
        {
            int n = read(master, buffer, buffer.Length);
            if (n <= 0) { Thread.Sleep(50); continue; }
            foreach (char c in Encoding.ASCII.GetString(buffer, 0, n))
            {
                if (c != '\r' && c != '\n') { line.Append(c); continue; }
                if (line.Length > 0)
                {
                    string command = line.ToString();
                    line.Clear();
                    string? reply;
                    lock (this) reply = Hx ? AnswerHx(command) : AnswerFh(command);
                    if (reply != null) Send(reply);
                }
            }
        }
    }

    void Send(string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text + "\r\n");
        lock (Keys) write(master, bytes, bytes.Length);
    }

    public void Press(string keys)
    {
        // Keys come only from "press" lines on stdin, not from buttons. They pile up until a
        // factory reset clears them. An FH unit also sends each press at once as an unasked msg_id
        // 32 line.
        lock (this) Keys.AddRange(keys.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (!Hx) Send(Json("32", "Key value:" + keys));
    }

    static string Json(string id, string info) => new JsonObject { ["msg_id"] = id, ["info"] = info }.ToJsonString();

    // ---------- FH: "msg_id=N [arg]" → {"msg_id":"N","info":"..."} ----------

    const string FhItems = "2 3 4 5 6 7 8 9 10 11 12 31 32 33 34 35 51 52 99";

    string? AnswerFh(string command)
    {
        if (!command.StartsWith("msg_id=")) return null;
        var parts = command.Substring(7).Split(' ', 2);
        string id = parts[0];
        switch (id)
        {
            case "00":
                // The unit keeps no clock of its own, unlike a camera with a real-time clock. A
                // sync only stores the offset from the host clock, which Now adds back. Until the
                // first sync, the time query (6) answers empty.
                if (parts.Length > 1 && DateTime.TryParse(parts[1], out var t)) { ClockOffset = t - DateTime.Now; Synced = true; }
                return null;
            case "1": return Json(id, $"{HandshakeFields()},msgid:{FhItems},key num:{KeyNum}");
            case "2": return Json(id, "Version=" + Version);
            case "3": return Json(id, "UUID=" + Uuid);
            case "4": return Json(id, $"ssid={Ssid},password={Password}");
            case "5": return Json(id, "ap started");
            case "6": return Json(id, Synced ? Now.ToString("yyyy-MM-dd HH:mm:ss") : "");
            // These answers are fixed text, not readings, and the same holds for GPS (8), SD speed
            // (10) and power (11). --fail only swaps in the failure text, and the power answer
            // never changes.
            case "7": return Json(id, Fail ? "Gsensor not found" : "Gsensor x=0.01 y=0.02 z=0.98");
            case "8": return Json(id, string.Join(' ', (Fail ? new[] { 22, 18, 41 } : new[] { 45, 41, 43, 30 }).Select((snr, i) => $"{i + 1:00}:{snr}")));
            // No picture is taken. The answer only names the next number, IMG0001.jpg first, and
            // factory reset (99) restarts the count.
            case "9": return Json(id, Fail ? "" : $"photo saved IMG{++Photos:0000}.jpg");
            case "10": return Json(id, Fail ? "SD card is abnormal" : "write 12.5MB/s read 21.3MB/s");
            case "11": return Json(id, "current 180mA voltage 12.02V");
            case "12": return Json(id, Fail ? "The voice is not activated" : "The voice has been activated");
            case "31": return Json(id, "mic and speaker on");
            case "32": return Json(id, "Key value:" + string.Join(' ', Keys));
            case "33": IrOn = true; return Json(id, "ir led on");
            case "34": IrOn = false; return Json(id, "ir led off");
            case "35": return Json(id, "led blinking");
            case "51": case "52": return Json(id, Fail ? "Not online" : "Camera Switch");
            case "99": Reset(); return Json(id, "factory reset");
            default: return null;
        }
    }

    // The check block for the station's fh_handshake_decrypt: "FH:<id>" with PKCS#7 padding, XORed
    // with a fresh 16-byte iv (the same well-formed block the camera stand-in sends).
    string HandshakeFields()
    {
        var iv = RandomNumberGenerator.GetBytes(16);
        var payload = Encoding.ASCII.GetBytes("FH:" + Uuid).ToList();
        int pad = 16 - payload.Count % 16;
        payload.AddRange(Enumerable.Repeat((byte)pad, pad));
        var cipher = payload.Select((b, i) => (byte)(b ^ iv[i % 16])).ToArray();
        return $"ciphertext:{string.Join(' ', cipher)},cipherlen:{cipher.Length},iv:{string.Join(' ', iv)}";
    }

    void Reset()
    {
        ClockOffset = TimeSpan.Zero;
        Synced = IrOn = false;
        Photos = 0;
        Keys.Clear();
    }

    // ---------- HX: "$HX-name:arg" → "HX-name:info" ----------

    const string HxItems = "HX-version,HX-cpuid,HX-wifiinfo,5,HX-systemtime,HX-gsensor,HX-gps,HX-sdcardstatus,HX-soundcontrol,HX-photo,HX-led,HX-key,HX-mic";

    string? AnswerHx(string command)
    {
        if (!command.StartsWith("$HX-")) return null;
        var parts = command.Substring(1).Split(':', 2);
        string name = parts[0], arg = parts.Length > 1 ? parts[1] : "";
        string? info = name switch
        {
            "HX-synctime" => SyncHx(arg),
            "HX-hxtcp" => SimpleEncrypt(Encoding.ASCII.GetBytes(arg)).ToString(),
            "HX-ftnum" => HxItems,
            "HX-version" => Version,
            "HX-cpuid" => Uuid,
            "HX-wifiinfo" => Ssid + " " + Password,
            "HX-systemtime" => Synced ? Now.ToString("yyyyMMddHHmmss") : "fail",
            "HX-gsensor" => Fail ? "fail" : "x=0.01 y=0.02 z=0.98",
            "HX-gps" => Fail ? "fail" : "01:45 02:41 03:43",
            "HX-sdcardstatus" => Fail ? "sdcard error" : "sdcard ok",
            "HX-soundcontrol" => Fail ? "fail" : "ok",
            "HX-photo" => Fail || ++Photos < 1 ? "fail" : "ok",
            "HX-key_num" => $"key num={KeyNum} name:power menu",
            "HX-key" => "ok key=" + Keys.Count,
            "HX-led" or "HX-mic" => "ok",
            "HX-reset" => ResetHx(),
            _ => null,
        };
        return info == null ? null : name + ":" + info;
    }

    string SyncHx(string time)
    {
        if (DateTime.TryParseExact(time, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out var t))
        {
            ClockOffset = t - DateTime.Now;
            Synced = true;
            return "ok";
        }
        return "fail";
    }

    string ResetHx()
    {
        Reset();
        return "ok";
    }

    // The answer to the station's HX challenge (the station checks it with the same mix).
    static uint SimpleEncrypt(byte[] data)
    {
        uint sA = 0x20260611, sB = 0x9E3779B9;
        for (int i = 0; i < data.Length; i++)
        {
            sB ^= (uint)(data[i] << ((i % 4) * 8));
            sB ^= sB >> 16;
            sB ^= sB << 5;
            sA ^= data[i];
            sA ^= sA << 7;
            sA ^= sA >> 3;
            uint t = sB ^ sA;
            t ^= t << 11;
            t ^= t >> 17;
            sB += t;
            sA += t;
        }
        return (sB ^ sA) ^ 0x20260611;
    }

    const int O_RDWR = 2, O_NOCTTY = 0x100;
    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern int open(string path, int flags);
    [DllImport("libc")] static extern int read(int fd, byte[] buffer, int count);
    [DllImport("libc")] static extern int write(int fd, byte[] buffer, int count);
    [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
    [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
}
