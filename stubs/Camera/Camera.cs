// Dash-camera stand-in: one camera's state and its replies, per chip family (FH, YZ, ICatch,
// TaiXin, GK, QZ/Allwinner, NTK/Novatek, Mstar, LAN = order-mode device). Every reply is made from
// the state below (clock, card, recorded files, keys pressed, properties written), which the
// stations' commands change and the test-control routes (Program.cs) may set.
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

sealed class CardFile
{
    public string Name = "";
    public DateTime Time;
    public bool Photo;
}

sealed class Camera
{
    // JSON text as devices write it (quotes and non-ASCII not escaped as \uXXXX).
    public static readonly JsonSerializerOptions Plain = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public string Ssid = "", Address = "", Family = "", Password = "";
    public string? Fetch;                       // LAN: reply format xml | text | json | flat (else by command style)
    public string Uuid = "", Firmware = "V1.0.0";
    public string Card = "ok";                  // ok | bad | none
    public string Channel = "";                 // 70mai: the channel reported as "devchannel" ("" = none)
    public bool Gsensor = true, Sim = true, Handshake = true;
    public int[] Gps = { 45, 41, 40, 38 };
    public int Cameras = 2, CurrentCamera, KeyNum = 2, Heartbeats;
    public string MsgIds = "2 3 4 6 7 8 9 10 11 12 13 14 15 16 17 18 31 32 33 34 35 51 52 98 99";
    public TimeSpan ClockOffset = new DateTime(2020, 1, 1) - DateTime.Now;
    public bool TimeSet, Ir;
    public DateTime FormattingUntil;
    public DateTime? RecordingSince;
    public string Mode = "record";              // record | playback | setting
    public readonly List<CardFile> Files = new();
    public readonly List<string> Keys = new();
    public readonly Dictionary<string, string> Props = new(StringComparer.OrdinalIgnoreCase);
    public readonly List<Socket> Pushes = new();

    public Camera(string ssid, string address, string family, string password, string? fetch)
    {
        (Ssid, Address, Family, Password, Fetch) = (ssid, address, family, password, fetch);
        Uuid = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(ssid)))[..16];
        Firmware = family + "_V1.0.0";
        // A card as it comes from the line: two clips recorded at the unset clock.
        Files.Add(new CardFile { Name = FileName(Now.AddMinutes(-2)), Time = Now.AddMinutes(-2) });
        Files.Add(new CardFile { Name = FileName(Now.AddMinutes(-1)), Time = Now.AddMinutes(-1) });
    }

    public DateTime Now => DateTime.Now + ClockOffset;
    bool CardOk => Card == "ok";
    bool Formatting => DateTime.Now < FormattingUntil;
    IEnumerable<CardFile> Clips => Files.Where(f => !f.Photo);

    void SetClock(DateTime t) { ClockOffset = t - DateTime.Now; TimeSet = true; }

    string FileName(DateTime t, bool photo = false) => (photo ? "IMG" : "MOV") + t.ToString("yyyyMMdd_HHmmss") + (photo ? ".JPG" : ".MP4");

    // Where a file lies on the card, in the form each family names it.
    public string CardPath(CardFile f) => Family switch
    {
        "GK" => "sd/norm/" + f.Name,
        "QZ" => "mnt/extsd/video/" + f.Name,
        "NTK" or "LAN" => "A:\\CARDV\\" + (f.Photo ? "PHOTO" : "MOVIE") + "\\" + f.Name,
        "Mstar" => "SD/Normal/F/" + f.Name,
        _ => "/DCIM/" + (f.Photo ? "PHOTO" : "LOOP") + "/" + f.Name,
    };

    public bool StartRecording()
    {
        if (!CardOk) return false;
        RecordingSince ??= Now;
        return true;
    }

    public bool StopRecording()
    {
        if (RecordingSince is not DateTime since) return CardOk;
        Files.Add(new CardFile { Name = FileName(since), Time = since });
        RecordingSince = null;
        return true;
    }

    CardFile? TakePhoto()
    {
        if (!CardOk) return null;
        var f = new CardFile { Name = FileName(Now, true), Time = Now, Photo = true };
        Files.Add(f);
        return f;
    }

    bool Format()
    {
        if (!CardOk) return false;
        Files.Clear();
        RecordingSince = null;
        FormattingUntil = DateTime.Now.AddSeconds(2);
        return true;
    }

    void FactoryReset()
    {
        ClockOffset = new DateTime(2020, 1, 1) - DateTime.Now;
        TimeSet = Ir = false;
        Mode = "record";
        Props.Clear();
        Keys.Clear();
    }

    // ---------- pushes (TCP 5000 clients, and the LAN device's own connection to the station) ----------

    public void Push(string text)
    {
        var data = Encoding.UTF8.GetBytes(text);
        lock (Pushes)
            foreach (var s in Pushes.ToList())
                try { s.Send(data); } catch { Pushes.Remove(s); }
    }

    public void PressKeys(string keys)
    {
        Keys.AddRange(keys.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        Push(new JsonObject { ["msg_id"] = "32", ["info"] = "Key value:" + keys }.ToJsonString(Plain));
    }

    public void Acc(bool plugged) => Push(new JsonObject { ["msg_id"] = "98", ["info"] = plugged ? "Acc Plugin" : "Acc Plugout" }.ToJsonString(Plain));

    // ---------- FH handshake and factory-test items (/app/factorytest?msg_id=N) ----------

    // The FH identity carries a block for the station's fh_handshake_decrypt check: "FH:<id>" with
    // PKCS#7 padding, XORed with a fresh 16-byte iv (stubs/native/fh_handshake.c undoes it).
    string HandshakeFields()
    {
        var iv = RandomNumberGenerator.GetBytes(16);
        var payload = Encoding.ASCII.GetBytes("FH:" + Uuid).ToList();
        int pad = 16 - payload.Count % 16;
        payload.AddRange(Enumerable.Repeat((byte)pad, pad));
        var cipher = payload.Select((b, i) => (byte)(b ^ iv[i % 16])).ToArray();
        if (!Handshake) cipher[^1] ^= 0x5A;     // a damaged block, which the check refuses
        return $"ciphertext:{string.Join(' ', cipher)},cipherlen:{cipher.Length},iv:{string.Join(' ', iv)}";
    }

    public string FactoryTest(int id, string rtsp)
    {
        string sim(string prefix, string value) => prefix + (Sim ? value : "not connect");
        switch (id)
        {
            case 1: return $"rtsp address:{rtsp},{HandshakeFields()},msgid:{MsgIds},key num:{KeyNum}";
            case 2: return "Version=" + Firmware;
            case 3: return "UUID=" + Uuid;
            case 4: return Ssid + " " + Password;
            case 6: return Now.ToString("yyyy-MM-dd HH:mm:ss");
            case 7: return Gsensor ? "Gsensor x:0.01 y:0.02 z:0.98" : "Gsensor not found";
            case 8: return string.Join(' ', Gps.Select((snr, i) => $"{i + 1:00}:{snr}"));
            case 9: return TakePhoto() is CardFile p ? "photo:" + CardPath(p) : "photo failed";
            case 10: return CardOk ? "write:12.5MB/s read:21.3MB/s" : "SD card is abnormal";
            case 11: return "current:180mA voltage:12.02V";
            case 12: return "voice active";
            case 13: return sim("IMEI: ", "86" + string.Concat(Uuid.Take(13).Select(c => (char)('0' + c % 10))));
            case 14: return sim("ICCID: ", "8986" + Uuid);
            case 15: return sim("ModuleMaker: ", "StandIn");
            case 16: return sim("ModuleName: ", "LTE-Cat1");
            case 17: return sim("ModuleVer: ", "1.0.0");
            case 18: return "sigLevel: " + (Sim ? "23" : "0");
            case 31: return "mic and speaker test started";
            case 32: return "keys pressed: " + Keys.Count;
            case 33: Ir = true; return "ir on";
            case 34: Ir = false; return "ir off";
            case 35: return "led on";
            case >= 51 and <= 58:
                if (id - 51 >= Cameras) return "Not support";
                if (id - 51 == CurrentCamera) return "Same Camera";
                CurrentCamera = id - 51;
                return "Camera Switch";
            case 98: return "acc test started";
            case 99: FactoryReset(); return "reset success";
        }
        return "Not support";
    }

    // ---------- /app/... JSON (FH, YZ, ICatch, TaiXin, and QZ's port 80) ----------

    // Returns the reply's "info" (a string, object or array), or null for a failed command.
    public JsonNode? App(string path, IQueryCollection q, string rtsp)
    {
        string ok = Family == "FH" || Family == "QZ" ? "set success" : "success.";
        string name = path.TrimEnd('/').Split('/').Last();
        string param = q["param"].ToString(), value = q["value"].ToString();
        switch (name)
        {
            case "setsystime":
                if (!DateTime.TryParseExact(q["date"].ToString(), "yyyyMMddHHmmss", null, 0, out var t)) return null;
                SetClock(t);
                return ok;
            case "factorytest": return FactoryTest(int.TryParse(q["msg_id"], out var id) ? id : 0, rtsp);
            case "producttest": return Uuid;
            case "getrecduration": return new JsonObject { ["duration"] = RecordingSince is DateTime s ? (int)(Now - s).TotalSeconds : 0 };
            case "enterrecorder": Mode = "record"; return ok;
            case "exitrecorder": Mode = "idle"; return ok;
            case "playback": Mode = param == "enter" ? "playback" : "record"; return ok;
            case "setting": Mode = param == "enter" ? "setting" : "record"; return ok;
            case "getdeviceattr":
                return new JsonObject
                {
                    ["uuid"] = Uuid, ["softver"] = Firmware, ["otaver"] = Firmware, ["hwver"] = "HW1.0",
                    ["ssid"] = Ssid, ["bssid"] = Bssid, ["camnum"] = Cameras, ["curcamid"] = CurrentCamera,
                };
            case "getsdinfo":
                return new JsonObject
                {
                    ["status"] = Card == "none" ? "-1" : !CardOk ? "2" : Formatting ? "1" : "0",
                    ["total"] = CardOk ? "29.7" : "0", ["free"] = CardOk ? (29.7 - 0.05 * Files.Count).ToString("0.00") : "0",
                };
            case "sdformat": return Format() ? ok : null;
            case "setparamvalue":
                if (param == "rec") return (value == "1" ? StartRecording() : StopRecording()) ? ok : null;
                Props[param] = value;
                return ok;
            case "getparamvalue": return new JsonObject { [param] = Props.GetValueOrDefault(param, "") };
            case "getmediainfo": return new JsonObject { ["rtsp"] = rtsp, ["transport"] = "udp", ["port"] = 554 };
            case "getfilelist":
                if (!CardOk) return null;
                int start = int.TryParse(q["start"], out var a) ? a : 0, end = int.TryParse(q["end"], out var b) ? b : int.MaxValue;
                var files = new JsonArray(Clips.Skip(start).Take((int)Math.Min(int.MaxValue, (long)end - start + 1)).Select(f => (JsonNode)new JsonObject
                {
                    ["name"] = CardPath(f), ["size"] = Media.Clip.Length.ToString(), ["type"] = "2",
                    ["createtime"] = new DateTimeOffset(f.Time).ToUnixTimeSeconds().ToString(),
                    ["createtimestr"] = f.Time.ToString("yyyy-MM-dd HH:mm:ss"),
                }).ToArray());
                return new JsonArray(new JsonObject { ["folder"] = "LOOP", ["count"] = files.Count, ["files"] = files });
        }
        return null;
    }

    public string Bssid => string.Join(':', Uuid[..12].Chunk(2).Select(c => new string(c)));

    // ---------- GK: /cgi-bin/hisnet/*.cgi, plain text ----------

    public string Gk(string cgi, IQueryCollection q)
    {
        const string success = "Success\r\n";
        switch (cgi)
        {
            case "client.cgi": return success;
            case "getdeviceattr.cgi":
                return $"var uuid=\"{Uuid}\";\r\nvar softversion=\"{Firmware}\";\r\nvar model=\"GK-CAM\";\r\n";
            case "setsystime.cgi":
                if (!DateTime.TryParseExact(q["-time"].ToString(), "yyyyMMddHHmmss", null, 0, out var t)) return "SvrFuncResult=\"-1\"\r\n";
                SetClock(t);
                return success;
            case "getsdstatus.cgi": return $"var sdstatus=\"{(CardOk && !Formatting ? 1 : 0)}\";\r\n";
            case "sdcommand.cgi": return $"var sdstatus=\"{(Format() ? 1 : 0)}\";\r\n";
            case "workmodecmd.cgi":
                return (q["-cmd"] == "start" ? StartRecording() : StopRecording()) ? success : "SvrFuncResult=\"-1\"\r\n";
            case "getdirfilelist.cgi":
                if (!CardOk) return "SvrFuncResult=\"-2222\"\r\n";
                return string.Concat(Clips.Select(f => CardPath(f) + ";")) + "\r\n";
        }
        return "SvrFuncResult=\"-1\"\r\n";
    }

    // ---------- QZ (Allwinner): port 8082 /api/getdeviceinfo and /api/setdeviceinfo, JSON ----------

    public JsonObject Qz(string path, IQueryCollection q)
    {
        int cmd = int.TryParse(q["cmd"], out var c) ? c : 0;
        string str = q["str"].ToString(), par = q["par"].ToString();
        string value = "0";
        var reply = new JsonObject { ["Cmd"] = cmd };
        switch (cmd)
        {
            case 2001: reply["Version"] = Firmware; reply["info"] = Firmware; break;
            case 2004: reply["disk_status"] = Card == "none" ? 1 : !CardOk ? 2 : 0; break;
            case 3005 when DateTime.TryParse(str, out var d): SetClock(d.Date + Now.TimeOfDay); break;
            case 3005 when DateTime.TryParseExact(str, "yyyyMMddHHmmss", null, 0, out var dt): SetClock(dt); break;
            case 3006 when TimeSpan.TryParse(str, out var tod): SetClock(Now.Date + tod); break;
            case 1013: value = Card == "none" ? "-1" : Format() ? "0" : "-2"; break;
            case 1100: value = (par == "1" ? StartRecording() : StopRecording()) ? "0" : "-1"; break;
            case 3033: Mode = "record"; break;
            case 3034: Mode = "record"; break;
            default: value = "-256"; break;
        }
        reply["Value"] = value;
        reply["info"] ??= value == "0" ? "Success" : "Fail";
        if (Channel != "") reply["devchannel"] = Channel;
        return reply;
    }

    // ---------- Novatek (?custom=1&cmd=N), Mstar (/cgi-bin/Config.cgi) and the LAN device ----------

    // The command's outcome as a status and named values; Render gives it the device's format.
    public (int status, List<(string key, string value)> values, bool gps) Command(string path, IQueryCollection q, string rtsp)
    {
        var v = new List<(string, string)>();
        if (q["custom"] == "1")
        {
            int cmd = int.TryParse(q["cmd"], out var c) ? c : 0;
            string par = q["par"].ToString(), str = q["str"].ToString();
            int st = 0;
            switch (cmd)
            {
                case 3012: v.Add(("String", Firmware)); break;
                case 3005 when DateTime.TryParse(str, out var d): SetClock(d.Date + Now.TimeOfDay); break;
                case 3006 when TimeSpan.TryParse(str, out var tod): SetClock(Now.Date + tod); break;
                case 3005 or 3006: st = -1; break;
                case 3017: st = Card == "none" ? -1 : CardOk ? 0 : -2; break;
                case 3010: st = Card == "none" ? -1 : Format() ? 0 : -2; break;
                case 2001: st = (par == "1" ? StartRecording() : StopRecording()) ? 0 : -1; break;
                case 3001: Mode = par == "2" ? "playback" : "record"; break;
                case 3028 or 4004 or 1003: break;
                default:
                    if (str != "" || par != "") Props[cmd.ToString()] = str != "" ? str : par;
                    else if (Props.TryGetValue(cmd.ToString(), out var stored)) v.Add(("String", stored));
                    else st = -256;
                    break;
            }
            return (st, v, false);
        }
        if (path.EndsWith("Config.cgi", StringComparison.OrdinalIgnoreCase))
        {
            string prop = q["property"].ToString(), value = q["value"].ToString();
            if (q["action"] == "set")
            {
                bool done = (prop, value) switch
                {
                    ("Video", "recordon") => StartRecording(),
                    ("Video", "recordoff") => StopRecording(),
                    ("Video", "capture") => TakePhoto() != null,
                    ("Playback", _) => (Mode = value == "enter" ? "playback" : "record") != null,
                    _ => (Props[prop] = value) != null,
                };
                return (done ? 0 : -1, v, false);
            }
            switch (prop.ToLowerInvariant())
            {
                case "camera.menu.uuid": v.Add(("Camera.Menu.DeviceUUID", Uuid)); break;
                case "camera.menu.fwversion": v.Add(("Camera.Menu.FWversion", Firmware)); break;
                case "recpath":
                    var last = Clips.LastOrDefault();
                    if (last == null || !CardOk) return (-1, v, false);
                    v.Add(("F", CardPath(last) + " R=" + CardPath(last).Replace("/F/", "/R/")));
                    break;
                case "gps": return (0, GpsValues(), true);
                default:
                    if (!Props.TryGetValue(prop, out var stored)) return (-1, v, false);
                    v.Add((prop, stored));
                    break;
            }
            return (0, v, false);
        }
        // /app/... in the LAN device's format: the info of the JSON API, spread into named values.
        string name = path.TrimEnd('/').Split('/').Last();
        if (name == "getgps") return (0, GpsValues(), true);
        if (name == "takephoto")
        {
            if (TakePhoto() is not CardFile photo) return (-1, v, false);
            v.Add(("FPATH", CardPath(photo)));
            v.Add(("default_path", CardPath(photo).Replace("A:", "").Replace('\\', '/')));
            return (0, v, false);
        }
        var info = App(path, q, rtsp);
        if (info == null) return (-1, v, false);
        if (name == "producttest") v.Add(("uuid", Uuid));
        if (info is JsonObject o) v.AddRange(o.Select(p => (p.Key, p.Value?.ToString() ?? "")));
        else v.Add(("info", info.ToString()));
        if (Channel != "") v.Add(("devchannel", Channel));
        return (0, v, false);
    }

    List<(string, string)> GpsValues() => new()
    {
        ("timestamp", Now.ToString("yyyy-MM-dd HH:mm:ss")), ("lng", "113.943"), ("lat", "22.532"), ("num", Gps.Length.ToString()),
    };

    // XML <Function> (Novatek), text "0\nOK\nkey=value" lines (Mstar), or JSON with the values in the
    // nested "Result" text the order-mode LAN stations read ("flat": also at the top level, as the
    // Wi-Fi three-camera station reads them).
    public string Render(string format, int cmd, int status, List<(string key, string value)> values, bool gps)
    {
        if (format == "xml")
        {
            var f = new XElement("Function", new XElement("Cmd", cmd), new XElement("Status", status),
                values.Select(p => new XElement(p.key, p.value)));
            if (gps) f.Add(new XElement("LIST", Gps.Select((snr, i) => new XElement("SAT", new XElement("SatNum", i + 1), new XElement("SNR", snr)))));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n" + f;
        }
        if (format == "text")
        {
            if (status != 0) return "-1\nerror\n";
            if (gps)
                return "0\nOK\n" + string.Join(',', values.Where(p => p.key is "lng" or "lat").Select(p => p.key + "=" + p.value)
                    .Concat(Gps.Select((snr, i) => $"num={i + 1} snr={snr}"))) + "\n";
            return "0\nOK\n" + string.Concat(values.Select(p => $"{p.key}={p.value}\n"));
        }
        var inner = new JsonObject(values.Select(p => KeyValuePair.Create(p.key, (JsonNode?)p.value)));
        if (gps) inner["sat"] = new JsonArray(Gps.Select((snr, i) => (JsonNode)new JsonObject { ["SatNum"] = i + 1, ["SNR"] = snr }).ToArray());
        var json = new JsonObject { ["result"] = status, ["ResultCode"] = status };
        if (format == "flat") foreach (var p in values) json[p.key] = p.value;
        json["Result"] = inner.ToJsonString(Plain);
        return json.ToJsonString(Plain);
    }

    // ---------- NTK file list (cmd=3015) ----------

    public string NtkList() => "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n" + new XElement("LIST",
        (CardOk ? Files : new List<CardFile>()).Select(f => new XElement("ALLFile", new XElement("File",
            new XElement("NAME", f.Name), new XElement("FPATH", CardPath(f)),
            new XElement("SIZE", f.Photo ? Media.Image.Length : Media.Clip.Length),
            new XElement("TIMECODE", new DateTimeOffset(f.Time).ToUnixTimeSeconds()),
            new XElement("TIME", f.Time.ToString("yyyy/MM/dd HH:mm:ss")), new XElement("ATTR", 32)))));

    // A card file named by the request's last path segment (any directory form), or null.
    public CardFile? FindFile(string path)
    {
        string last = path.Replace('\\', '/').TrimEnd('/').Split('/').Last();
        return CardOk ? Files.FirstOrDefault(f => f.Name.Equals(last, StringComparison.OrdinalIgnoreCase)) : null;
    }

    public JsonObject State() => new()
    {
        ["ssid"] = Ssid, ["address"] = Address, ["family"] = Family, ["uuid"] = Uuid, ["firmware"] = Firmware,
        ["card"] = Card, ["gsensor"] = Gsensor, ["sim"] = Sim, ["handshake"] = Handshake,
        ["gps"] = new JsonArray(Gps.Select(g => (JsonNode)g).ToArray()), ["cameras"] = Cameras, ["msgid"] = MsgIds,
        ["keynum"] = KeyNum, ["clock"] = Now.ToString("yyyy-MM-dd HH:mm:ss"), ["timeSet"] = TimeSet, ["mode"] = Mode,
        ["recording"] = RecordingSince != null, ["ir"] = Ir, ["heartbeats"] = Heartbeats,
        ["keys"] = string.Join(' ', Keys), ["pushClients"] = Pushes.Count,
        ["files"] = new JsonArray(Files.Select(f => (JsonNode)CardPath(f)).ToArray()),
        ["props"] = new JsonObject(Props.Select(p => KeyValuePair.Create(p.Key, (JsonNode?)p.Value))),
    };

    // The test-control route's state change: any of card, firmware, gsensor, sim, handshake, gps,
    // cameras, msgid, keynum, fetch, channel.
    public void Apply(JsonObject s)
    {
        foreach (var (key, node) in s)
        {
            switch (key)
            {
                case "card": Card = node!.ToString(); break;
                case "firmware": Firmware = node!.ToString(); break;
                case "gsensor": Gsensor = (bool)node!; break;
                case "sim": Sim = (bool)node!; break;
                case "handshake": Handshake = (bool)node!; break;
                case "gps": Gps = node!.AsArray().Select(n => (int)n!).ToArray(); break;
                case "cameras": Cameras = (int)node!; break;
                case "msgid": MsgIds = node!.ToString(); break;
                case "keynum": KeyNum = (int)node!; break;
                case "fetch": Fetch = node?.ToString(); break;
                case "channel": Channel = node!.ToString(); break;
            }
        }
    }
}
