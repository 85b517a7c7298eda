/*
 * Runs a shared web-API host in a separate process for the test collection, counting fixture
 * instances so that the first constructor launches it and the last Dispose kills it. Start picks a
 * free loopback port, runs the DLL that FindDll locates through dotnet, and polls /api/timestamp
 * until the host answers. Only then does it point Public.Webhost and the MES host at that address.
 * Static helpers sign in through AccountService against the host, build Program's service
 * container on a per-test SQLite file, and store a signed-in user in that container and in
 * GlobalVars.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Services;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// Runs the web-API + MES stand-in (stubs/WebApi, built before the tests) on a free 127.0.0.1 port,
    /// points Public.Webhost and MESService.MesHost at it, and stops it when the last user is done.
    /// Use it with [Collection(WebApiStandIn.Collection)]. One server (one store) serves every test,
    /// so a test makes its own records (unique order numbers, product ids, SNs).
    /// Seed accounts: admin/admin123 (administrator), operator/op123456 (roles 4,5,7),
    /// customer1/cust1234 (self-created customer). Seed order "PO-2026-0001" (id 1) on line 1.
    /// </summary>
    public sealed class WebApiStandIn : IDisposable
    {
        public const string Collection = "WebApi stand-in";

        /// <summary>
        /// Guards _users and _server. Stop takes it again when called from Dispose, which works
        /// because C# locks are re-entrant.
        /// </summary>
        private static readonly object Gate = new object();
        /// <summary>
        /// Has its own lock because ErrorDataReceived runs on a thread-pool thread while Start may
        /// be reading the text.
        /// </summary>
        private static readonly StringBuilder Errors = new StringBuilder();
        private static Process _server;
        private static int _users;

        public static string BaseUrl { get; private set; }

        /// <summary>
        /// A single factory from a throwaway container, shared by every sign-in and every test.
        /// </summary>
        public static IHttpClientFactory HttpClientFactory { get; } =
            new ServiceCollection().AddHttpClient().BuildServiceProvider().GetService<IHttpClientFactory>();

        public WebApiStandIn()
        {
            lock (Gate)
            {
                // If Start throws, _users is not incremented, so the next constructor tries to
                // start the host again.
                if (_users == 0)
                {
                    Start();
                }
                _users++;
            }
        }

        public void Dispose()
        {
            lock (Gate)
            {
                // Pre-decrement: with two users the count drops to 1 and the host keeps running;
                // at 0 it is killed.
                if (--_users == 0)
                {
                    Stop();
                }
            }
        }

        /// <summary>Signs in through AccountService.GetTokenAsync as MainForm does; the reply's keys.</summary>
        public static Task<Dictionary<string, string>> SignInAsync(string user = "admin", string password = "admin123") =>
            new AccountService(null).GetTokenAsync(HttpClientFactory, user, password);

        /// <summary>The access token of a sign-in, or null when refused.</summary>
        public static async Task<string> TokenAsync(string user = "admin", string password = "admin123") =>
            (await SignInAsync(user, password)).TryGetValue("access_token", out var token) ? token : null;

        /// <summary>The services of Program.ConfigureServices, on the test's own store and with its own settings.</summary>
        public static ServiceProvider ProgramServices(string db, IDictionary<string, string> settings = null)
        {
            var services = new ServiceCollection();
            Program.ConfigureServices(services);
            // Builds a temporary provider only to read the IConfiguration that ConfigureServices
            // registered, so it can be layered below the test settings.
            var config = services.BuildServiceProvider().GetRequiredService<IConfiguration>();
            // Added after the original registration, so GetRequiredService resolves this one, and
            // the in-memory keys override equal keys from the base configuration.
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddConfiguration(config).AddInMemoryCollection(settings ?? new Dictionary<string, string>()).Build());
            // Clears Program's options so the AddDbContext below takes effect with the test's own
            // file.
            services.RemoveAll<DbContextOptions<SqLiteDbContext>>();
            services.AddDbContext<SqLiteDbContext>(o => o.UseSqlite("Data Source=" + db), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
            return services.BuildServiceProvider();
        }

        /// <summary>Signs in through the stand-in and stores the user as MainForm's login does; answers the token.</summary>
        public static string StoreSignIn(IServiceProvider sp, string user = "admin", string password = "admin123")
        {
            // Runs the async sign-in on the thread pool before blocking, so its awaits don't try
            // to resume on a UI thread that is waiting here.
            var reply = Task.Run(() => SignInAsync(user, password)).Result;
            // Reads the keys through the indexer, so a refused sign-in without access_token throws
            // KeyNotFoundException instead of storing a half-filled user.
            var info = new UserInfo
            {
                UserName = user, AccessToken = reply["access_token"], UserId = reply["id"], DisplayName = reply["displayname"], Phone = reply["phone"],
                Roles = reply["roles"], IsAdministrator = Convert.ToBoolean(reply["isadministrator"]), IsSelfCreate = Convert.ToBoolean(reply["isselfcreate"])
            };
            Assert.True(Task.Run(() => sp.GetRequiredService<IUserInfoService>().AddUserInfo(info)).Result);
            // Set after the store succeeds, so the global token matches the stored user.
            GlobalVars.AccessToken = info.AccessToken;
            GlobalVars.IsSelfCreate = info.IsSelfCreate;
            return info.AccessToken;
        }

        private static void Start()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped right away so the
            // child process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = "http://127.0.0.1:" + port;

            var dll = FindDll();
            // Uses the host that dotnet test reports in DOTNET_HOST_PATH, or else dotnet from
            // PATH. The DLL path is quoted in case it contains spaces.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", $"\"{dll}\" --urls {BaseUrl}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(dll)
            };
            _server = Process.Start(start);
            // The handler is attached before BeginErrorReadLine, so no early stderr line is
            // missed.
            _server.ErrorDataReceived += (s, e) => { lock (Errors) Errors.AppendLine(e.Data); };
            _server.BeginErrorReadLine();
            // Kills the child even if the test run ends without Dispose.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();

            using (var client = new HttpClient())
            {
                // Polls every 200 ms for up to 60 seconds.
                for (var until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
                {
                    try
                    {
                        // While nothing is listening yet, .Result wraps the connection failure in
                        // an AggregateException, which is ignored here. A non-success status also
                        // keeps the loop going.
                        if (client.GetAsync(BaseUrl + "/api/timestamp").Result.IsSuccessStatusCode) break;
                    }
                    catch (AggregateException)
                    {
                    }
                    // Stops waiting early if the process has died, and reports its collected
                    // stderr.
                    if (_server.HasExited || DateTime.Now > until)
                    {
                        Stop();
                        throw new InvalidOperationException("The web-API stand-in did not start: " + Errors);
                    }
                }
            }
            Public.Webhost = BaseUrl;
            Program.ApplySettings(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["MesHost"] = BaseUrl }).Build());
        }

        private static void Stop()
        {
            lock (Gate)
            {
                // Kill is only attempted on a live process. WaitForExit caps the wait at 5 s.
                // Nulling _server makes a later Stop, such as the ProcessExit handler, do nothing.
                if (_server != null && !_server.HasExited)
                {
                    _server.Kill();
                    _server.WaitForExit(5000);
                }
                _server = null;
            }
        }

        /// <summary>
        /// WebApi.dll beside the tests: artifacts layout (bin/WebApi/&lt;pivot&gt;) or the project's own
        /// bin/&lt;Configuration&gt;/net10.0; DASHCAM_WEBAPI_DLL overrides.
        /// </summary>
        private static string FindDll()
        {
            var set = Environment.GetEnvironmentVariable("DASHCAM_WEBAPI_DLL");
            if (!string.IsNullOrEmpty(set)) return set;
            // TrimEnd makes Name the last folder rather than an empty string.
            var here = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            for (var dir = here; dir != null; dir = dir.Parent)
            {
                // Checked from the test directory upward, nearest match first. For example, with
                // base …/bin/Tests/debug, the search at …/bin tries …/bin/WebApi/debug/WebApi.dll.
                // With base tests/X/bin/Debug/net10.0, here.Parent.Name is Debug, so the search at
                // the repository root tries stubs/WebApi/bin/Debug/net10.0/WebApi.dll.
                foreach (var dll in new[]
                {
                    Path.Combine(dir.FullName, "WebApi", here.Name, "WebApi.dll"),
                    Path.Combine(dir.FullName, "stubs", "WebApi", "bin", here.Parent?.Name ?? "Debug", "net10.0", "WebApi.dll"),
                })
                {
                    if (File.Exists(dll)) return dll;
                }
            }
            throw new FileNotFoundException("stubs/WebApi is not built: no WebApi.dll found above " + here.FullName);
        }
    }

    /// <summary>
    /// Ties the collection name to the fixture, so xunit creates one WebApiStandIn for every class
    /// in the collection.
    /// </summary>
    [CollectionDefinition(WebApiStandIn.Collection)]
    public class WebApiStandInCollection : ICollectionFixture<WebApiStandIn>
    {
    }
}
