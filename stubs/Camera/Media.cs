// Dash-camera stand-in: what the cameras show and store. A colour-bar picture made here; from it
// Debian's VLC (cvlc) makes the card's clip at start and the live video, an MPEG-TS stream over RTP
// that the cameras' RTSP service below hands to each viewer. The RTSP side answers the SAT>IP-style
// session (SETUP/PLAY on any path) that Debian's libvlc speaks: that build has no live555 client.
// Also the voice recording (raw PCM) and QZ's sunxi.db playback database.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

static class Media
{
    /// <summary>
    /// Every card file is served from these same bytes: a 320×240 colour-bar bitmap made here, one
    /// three-second clip made from it, and a two-second 1 kHz tone at 16 kHz. A real camera returns
    /// what it recorded.
    /// </summary>
    public static byte[] Image = Array.Empty<byte>(), Clip = Array.Empty<byte>(), Voice = Array.Empty<byte>();
    static string _dir = "";
    static readonly UdpClient Relay = new(new IPEndPoint(IPAddress.Loopback, 0));
    static readonly ConcurrentDictionary<IPEndPoint, byte> Viewers = new();
    static readonly List<Process> Vlcs = new();

    [DllImport("libc")] static extern uint geteuid();

    // Runs on the main thread, so the VLC children (started with a parent-death signal) end with it.
    public static void Init()
    {
        // Folders left by stand-ins that were killed outright go first.
        foreach (var stale in Directory.GetDirectories(Path.GetTempPath(), "dashcam-camera-*"))
            if (int.TryParse(Path.GetFileName(stale)["dashcam-camera-".Length..], out var pid) && !Directory.Exists("/proc/" + pid))
                try { Directory.Delete(stale, true); } catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
        _dir = Path.Combine(Path.GetTempPath(), "dashcam-camera-" + Environment.ProcessId);
        Directory.CreateDirectory(_dir);
        if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(_dir, (UnixFileMode)0x1FF);
        Image = ColourBars(320, 240);
        File.WriteAllBytes(Path.Combine(_dir, "bars.bmp"), Image);
        Voice = Tone(16000, 2, 1000);
        string clip = Path.Combine(_dir, "clip.mp4");
        using (var make = Vlc(Path.Combine(_dir, "bars.bmp"), "--image-duration=3",
            "--sout=#transcode{vcodec=h264,venc=x264{preset=ultrafast,keyint=10},fps=10,sfilter=marq{marquee=\"REC %Y-%m-%d %H:%M:%S\",size=24}}:std{access=file,mux=mp4,dst=" + clip + "}",
            "vlc://quit"))
            make.WaitForExit(30000);
        Clip = File.Exists(clip) ? File.ReadAllBytes(clip) : Array.Empty<byte>();
        if (Clip.Length == 0) Console.Error.WriteLine("camera stand-in: cvlc made no clip");
        int port = ((IPEndPoint)Relay.Client.LocalEndPoint!).Port;
        Vlc(Path.Combine(_dir, "bars.bmp"), "--image-duration=-1",
            "--sout=#transcode{vcodec=h264,venc=x264{preset=ultrafast,tune=zerolatency,keyint=10},fps=10,sfilter=marq{marquee=\"LIVE %H:%M:%S\",size=32}}:rtp{dst=127.0.0.1,port=" + port + ",mux=ts}");
        new Thread(Pump) { IsBackground = true }.Start();
    }

    public static void Stop()
    {
        lock (Vlcs) foreach (var p in Vlcs) try { p.Kill(); } catch { }
        try { Directory.Delete(_dir, true); } catch { }
    }

    // cvlc refuses to run as root: there it runs as nobody. The parent-death signal ends it with us.
    static Process Vlc(params string[] args)
    {
        var psi = new ProcessStartInfo("setpriv") { RedirectStandardError = true, RedirectStandardOutput = true };
        if (geteuid() == 0) foreach (var a in new[] { "--reuid=65534", "--regid=65534", "--clear-groups" }) psi.ArgumentList.Add(a);
        foreach (var a in new[] { "--pdeathsig", "KILL", "env", "HOME=" + _dir, "cvlc", "--quiet", "--no-audio" }.Concat(args)) psi.ArgumentList.Add(a);
        var p = Process.Start(psi)!;
        p.OutputDataReceived += (s, e) => { };
        p.ErrorDataReceived += (s, e) => { };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        lock (Vlcs) Vlcs.Add(p);
        return p;
    }

    // Every RTP packet VLC sends goes on to each viewer that is playing.
    static void Pump()
    {
        var from = new IPEndPoint(IPAddress.Any, 0);
        while (true)
        {
            var packet = Relay.Receive(ref from);
            foreach (var viewer in Viewers.Keys) Relay.Send(packet, packet.Length, viewer);
        }
    }

    // One RTSP connection: OPTIONS, DESCRIBE, SETUP (UDP unicast), PLAY, GET_PARAMETER, TEARDOWN.
    public static void Rtsp(Socket socket, string address)
    {
        IPEndPoint? viewer = null;
        string session = Random.Shared.Next(0x10000000, int.MaxValue).ToString("X8");
        var remote = ((IPEndPoint)socket.RemoteEndPoint!).Address;
        using var stream = new NetworkStream(socket, true);
        using var reader = new StreamReader(stream, Encoding.ASCII);
        try
        {
            while (reader.ReadLine() is string first)
            {
                if (first.Length == 0) continue;
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string? line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                    if (line.IndexOf(':') is int i and > 0) headers[line[..i].Trim()] = line[(i + 1)..].Trim();
                if (headers.TryGetValue("Content-Length", out var cl) && int.TryParse(cl, out var n)) reader.ReadBlock(new char[n], 0, n);
                string method = first.Split(' ')[0], url = first.Split(' ').ElementAtOrDefault(1) ?? "";
                string status = "200 OK", extra = "", body = "";
                switch (method)
                {
                    case "DESCRIBE":
                        body = $"v=0\r\no=- 0 0 IN IP4 {address}\r\ns=DashCam\r\nc=IN IP4 {address}\r\nt=0 0\r\nm=video 0 RTP/AVP 33\r\na=rtpmap:33 MP2T/90000\r\na=control:stream=1\r\n";
                        extra = $"Content-Base: {url.TrimEnd('/')}/\r\nContent-Type: application/sdp\r\n";
                        break;
                    case "SETUP":
                        string transport = headers.GetValueOrDefault("Transport", "");
                        var ports = transport.Split(';').FirstOrDefault(p => p.StartsWith("client_port="))?[12..].Split('-');
                        if (transport.Contains("/TCP") || ports == null) { status = "461 Unsupported Transport"; break; }
                        viewer = new IPEndPoint(remote, int.Parse(ports[0]));
                        int relay = ((IPEndPoint)Relay.Client.LocalEndPoint!).Port;
                        extra = $"Session: {session};timeout=60\r\nTransport: RTP/AVP;unicast;client_port={ports[0]}-{ports.ElementAtOrDefault(1) ?? ports[0]};server_port={relay}-{relay + 1}\r\ncom.ses.streamID: 1\r\n";
                        // A session left unplayed is dropped after 3 s: Debian's libvlc (SAT>IP client),
                        // stopped between its SETUP and PLAY, sends no PLAY yet waits for its reply for
                        // ever, and the player's Stop with it; the closed connection ends that wait.
                        stream.ReadTimeout = 3000;
                        break;
                    case "PLAY":
                        if (viewer == null) { status = "455 Method Not Valid in This State"; break; }
                        Viewers[viewer] = 0;
                        stream.ReadTimeout = Timeout.Infinite;
                        extra = $"Session: {session}\r\nRange: npt=0.000-\r\n";
                        break;
                    case "TEARDOWN":
                        if (viewer != null) Viewers.TryRemove(viewer, out _);
                        extra = $"Session: {session}\r\n";
                        break;
                    case "OPTIONS" or "GET_PARAMETER":
                        extra = "Public: OPTIONS, DESCRIBE, SETUP, PLAY, TEARDOWN, GET_PARAMETER\r\n" + (headers.ContainsKey("Session") ? $"Session: {session}\r\n" : "");
                        break;
                    default: status = "405 Method Not Allowed"; break;
                }
                var reply = $"RTSP/1.0 {status}\r\nCSeq: {headers.GetValueOrDefault("CSeq", "0")}\r\n{extra}" +
                    (body.Length > 0 ? $"Content-Length: {body.Length}\r\n" : "") + "\r\n" + body;
                stream.Write(Encoding.ASCII.GetBytes(reply));
            }
        }
        catch (IOException) { }
        finally { if (viewer != null) Viewers.TryRemove(viewer, out _); }
    }

    static byte[] ColourBars(int w, int h)
    {
        int[] bars = { 0xFFFFFF, 0xFFFF00, 0x00FFFF, 0x00FF00, 0xFF00FF, 0xFF0000, 0x0000FF, 0x000000 };
        int stride = (w * 3 + 3) & ~3;
        var bmp = new byte[54 + stride * h];
        void Put(int at, int value, int size) { for (int i = 0; i < size; i++) bmp[at + i] = (byte)(value >> (8 * i)); }
        bmp[0] = (byte)'B'; bmp[1] = (byte)'M';
        Put(2, bmp.Length, 4); Put(10, 54, 4); Put(14, 40, 4); Put(18, w, 4); Put(22, h, 4); Put(26, 1, 2); Put(28, 24, 2);
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                Put(54 + y * stride + x * 3, bars[x * bars.Length / w], 3);
        return bmp;
    }

    static byte[] Tone(int rate, int seconds, int hz)
    {
        var pcm = new byte[rate * seconds * 2];
        for (int i = 0; i < rate * seconds; i++)
            BitConverter.GetBytes((short)(8000 * Math.Sin(2 * Math.PI * hz * i / rate))).CopyTo(pcm, 2 * i);
        return pcm;
    }

    // ---------- QZ: the playback database /tmp/.data/sqlite/sunxi.db ----------

    [DllImport("libsqlite3.so.0")] static extern int sqlite3_open(string file, out IntPtr db);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_exec(IntPtr db, string sql, IntPtr cb, IntPtr arg, IntPtr err);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_prepare_v2(IntPtr db, string sql, int n, out IntPtr stmt, IntPtr tail);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_bind_text(IntPtr stmt, int i, byte[] text, int n, IntPtr destructor);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_step(IntPtr stmt);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_finalize(IntPtr stmt);
    [DllImport("libsqlite3.so.0")] static extern int sqlite3_close(IntPtr db);

    public static byte[] SunxiDb(string dir, IEnumerable<string> files)
    {
        string path = Path.Combine(_dir, $"sunxi-{Guid.NewGuid():N}.db");
        sqlite3_open(path, out var db);
        sqlite3_exec(db, "CREATE TABLE MediaDir(dir TEXT); CREATE TABLE MediaFile100(file TEXT);", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        void Insert(string sql, string value)
        {
            sqlite3_prepare_v2(db, sql, -1, out var stmt, IntPtr.Zero);
            var text = Encoding.UTF8.GetBytes(value);
            sqlite3_bind_text(stmt, 1, text, text.Length, new IntPtr(-1));
            sqlite3_step(stmt);
            sqlite3_finalize(stmt);
        }
        Insert("INSERT INTO MediaDir(dir) VALUES(?)", dir);
        foreach (var f in files) Insert("INSERT INTO MediaFile100(file) VALUES(?)", f);
        sqlite3_close(db);
        var bytes = File.ReadAllBytes(path);
        File.Delete(path);
        return bytes;
    }
}
