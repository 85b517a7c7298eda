/*
 * Starts the Windows Forms program and carries it from launch to its work window. A second copy
 * hands focus to the copy already running, and a non-elevated launch relaunches itself through the
 * administrator prompt. It then sets up per-level rolling log files, installs global exception
 * handlers, builds the dependency container and starts the singleton upload queue. It picks the
 * web host from Public.AppID and lets appsettings.json override it. Last, it shows MainForm and,
 * only on OK and after the local data check in VerifyLocalData, runs the work window for that
 * AppID; Public and GlobalVars carry the shared state.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using Serilog.Events;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("VELSANIA.DashCam.Tests")]

namespace VELSANIA.DashCam
{
    internal static class Program
    {
        /// <summary>
        /// Message and command values sent to the other instance's main window, so a minimized
        /// window is restored as well as brought forward.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_RESTORE = 0xF120;

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Single-instance check: another process counts as a running copy when its name equals
            // ours and its Id differs.
            System.Diagnostics.Process currentInstance = System.Diagnostics.Process.GetCurrentProcess();

            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
            {
                if (process.Id != currentInstance.Id && process.ProcessName == currentInstance.ProcessName)
                {
                    SetForegroundWindow(process.MainWindowHandle);
                    SendMessage(process.MainWindowHandle, WM_SYSCOMMAND, SC_RESTORE, 0);
                    // Only the first matching process is activated, and this launch ends before
                    // logging, services or elevation are touched.
                    return;
                }
            }


            // The elevation check comes after the instance check, so a second non-elevated launch
            // restores the existing window instead of raising a prompt.
            if (!IsRunAsAdmin())
            {
                // RestartAsAdmin ends the process itself through Environment.Exit, so this return
                // only keeps the flow readable.
                RestartAsAdmin();
                return;
            }

            // The folder is made under the working directory, while bjc builds the file paths from
            // AppContext.BaseDirectory.
            if (!Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), "Logs")))
            {
                Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "Logs"));
            }

            // 自定义日志格式
            string SerilogOutputTemplate = @"{NewLine}{NewLine}Date:{Timestamp:yyyy-MM-dd HH:mm:ss.fff} LogLevel：{Level}{NewLine}{Message}{NewLine}" +
                                           new string('-', 50) + // 分隔线
                                           "{NewLine}";

            // 配置全局 Serilog（控制台+文件）
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()              // 启用上下文丰富
                .MinimumLevel.Information()           // 设置全局最低级别
                .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                .WriteTo.Console(outputTemplate: SerilogOutputTemplate)  // 控制台使用自定义格式
                .WriteTo.Logger(lg =>
                {
                    // Each sub-logger admits exactly one level, so every level gets its own
                    // folder; daily rolling with a limit of 31 files keeps about a month, and the
                    // limit (long)1024*1024*1024 is 1,073,741,824 bytes (1 GiB) per file, after
                    // which Serilog stops writing to that file.
                    lg.Filter.ByIncludingOnly(p => p.Level == LogEventLevel.Debug)
                    .WriteTo.File(
                          path: bjc("Debug"),      // 按天生成文件
                          retainedFileCountLimit: 31,           // 保留31天
                          fileSizeLimitBytes : (long)1024 * 1024 * 1024,
                          rollingInterval: RollingInterval.Day,
                          outputTemplate: SerilogOutputTemplate);  // 文件使用自定义格式
                })
               .WriteTo.Logger(lg =>
               {
                   lg.Filter.ByIncludingOnly(p => p.Level == LogEventLevel.Information)
                   .WriteTo.File(
                       path: bjc("Information"),      // 按天生成文件
                       retainedFileCountLimit: 31,           // 保留31天
                       fileSizeLimitBytes: (long)1024 * 1024 * 1024,
                       rollingInterval: RollingInterval.Day,
                       outputTemplate: SerilogOutputTemplate);  // 文件使用自定义格式
               })
                .WriteTo.Logger(lg =>
                {
                    lg.Filter.ByIncludingOnly(p => p.Level == LogEventLevel.Warning)
                    .WriteTo.File(
                          path: bjc("Warning"),      // 按天生成文件
                          retainedFileCountLimit: 31,           // 保留31天
                          fileSizeLimitBytes: (long)1024 * 1024 * 1024,
                          rollingInterval: RollingInterval.Day,
                          outputTemplate: SerilogOutputTemplate);  // 文件使用自定义格式
                })
                .WriteTo.Logger(lg =>
                {
                    lg.Filter.ByIncludingOnly(p => p.Level == LogEventLevel.Error)
                    .WriteTo.File(
                          path: bjc("Error"),      // 按天生成文件
                          retainedFileCountLimit: 31,           // 保留31天
                          fileSizeLimitBytes: (long)1024 * 1024 * 1024,
                          rollingInterval: RollingInterval.Day,
                          outputTemplate: SerilogOutputTemplate);  // 文件使用自定义格式
                })
                 .WriteTo.Logger(lg =>
                 {
                     // Same pattern as the other levels; the rolling interval makes Serilog put
                     // the date between "log" and ".log" in each file name.
                     lg.Filter.ByIncludingOnly(p => p.Level == LogEventLevel.Fatal)
                  .WriteTo.File(
                        path: bjc("Fatal"),                 // 按天生成文件
                        retainedFileCountLimit: 31,           // 保留31天
                        fileSizeLimitBytes: (long)1024 * 1024 * 1024,
                        rollingInterval: RollingInterval.Day,
                        outputTemplate: SerilogOutputTemplate);  // 文件使用自定义格式
                 })
                .CreateLogger();


            // Sets the Windows Forms defaults; it has to run before any form or MessageBox is
            // created.
            ApplicationConfiguration.Initialize();

            // UI线程异常捕获
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // With CatchException mode, UI-thread exceptions arrive here instead of ending the
            // program, so after logging, the app keeps running.
            Application.ThreadException += (s, e) =>
            {
                Log.Error("UI线程未处理异常: " + (e.Exception?.ToString() ?? "null"));
                // A failing MessageBox is swallowed so that the handler itself never throws.
                try
                {
                    MessageBox.Show("程序发生未处理异常，已记录到日志，可继续运行。\r\n" + e.Exception?.Message, "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch { }
            };
            // 非UI线程异常捕获
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // ExceptionObject is not always an Exception; other objects are not logged, and
                // the process still terminates after this event.
                if (e.ExceptionObject is Exception ex)
                {
                    Log.Error("非UI线程未处理异常: " + ex);
                }
            };
            // Task异常捕获
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                // Marking the exception observed stops it from being escalated; it is then only
                // recorded in the log.
                e.SetObserved();
                Log.Error("未观察Task异常: " + (e.Exception?.ToString() ?? "null"));
            };

            // 配置 ServiceCollection
            var services = new ServiceCollection();
            // Every registration has to be made here, before BuildServiceProvider, because the
            // built provider cannot take new services.
            ConfigureServices(services);

            // 构建 ServiceProvider
            ServiceProvider serviceProvider = services.BuildServiceProvider();

            // 启动测试结果上传队列
            try
            {
                // The queue is a singleton, so this started instance is the same one
                // VerifyLocalData reads pending counts from; a failed start is only logged and
                // startup continues.
                var uploadQueue = serviceProvider.GetRequiredService<VELSANIA.DashCam.Core.Services.ITestResultUploadQueue>();
                uploadQueue.Start();
            }
            catch (Exception ex)
            {
                Log.Error("启动测试结果上传队列失败: " + ex);
            }

            // IsDecrypt is reset first so that only the branch for AppID_XHF turns it on.
            Public.IsDecrypt = false;

            // When no branch matches, Public.Webhost keeps the value it already had.
            if (Public.AppID == Public.AppID_FH)
            {
                Public.Webhost = Public.Webhost_FH;
            }
            else if (Public.AppID == Public.AppID_JWS)
            {
                Public.Webhost = Public.Webhost_JWS;
            }
            else if (Public.AppID == Public.AppID_Public 
                || Public.AppID == Public.AppID_KY 
                || Public.AppID == Public.AppID_VELSANIA 
                || Public.AppID == Public.AppID_ZH
                || Public.AppID == Public.AppID_TALRITEC)
            {
                Public.Webhost = Public.Webhost_KY;
            }
            else if (Public.AppID == Public.AppID_XHF)
            {
                Public.Webhost = Public.Webhost_XHF;
                // Only XHF sets onlyEditFireworksVersion to true and turns decryption on; XHFD
                // explicitly sets the flag back to false.
                GlobalVars.onlyEditFireworksVersion = true;
                Public.IsDecrypt = true;
            }
            else if (Public.AppID == Public.AppID_XHFD)
            {
                GlobalVars.onlyEditFireworksVersion = false;
                Public.Webhost = Public.Webhost_XHFData;
            }
            else if(Public.AppID == Public.AppID_OL)
            {
                Public.Webhost = Public.Webhost_OL;
            }

            // Runs after the AppID branch so that a non-empty Webhost in appsettings.json wins
            // over the AppID default.
            ApplySettings(serviceProvider.GetRequiredService<IConfiguration>());

            // FH goes straight to FHMain, with no MainForm and no local data check.
            if (Public.AppID == Public.AppID_FH)
            {
                Application.Run(new FHMain(serviceProvider));
            }
            else
            {
                // MainForm is modal; any result other than OK ends Main without opening a work
                // window.
                MainForm mainForm =  new MainForm(serviceProvider);
                mainForm.ShowDialog();

                if(mainForm.DialogResult == DialogResult.OK)
                {
                    // 开工前LedgerHash校验：命中防呆则要求二次输入密码解锁
                    if (!VerifyLocalData(serviceProvider))
                    {
                        return;
                    }

                    // An AppID in neither list opens no window and Main returns.
                    if (Public.AppID == Public.AppID_JWS || Public.AppID == Public.AppID_XHF || Public.AppID == Public.AppID_XHFD || Public.AppID == Public.AppID_OL || Public.AppID == Public.AppID_VELSANIA)
                    {
                        Application.Run(new FrmBase(serviceProvider));
                    }
                    else if (Public.AppID == Public.AppID_Public || Public.AppID == Public.AppID_KY || Public.AppID == Public.AppID_ZH || Public.AppID == Public.AppID_TALRITEC)
                    {
                        Application.Run(new BaseTestMain(serviceProvider));
                    }
                } 
            }
        }

        /// <summary>
        /// 开工前本地测试数据LedgerHash校验。校验失败时弹出防呆窗口要求二次输入密码解锁。
        /// 返回true表示放行（校验通过或解锁成功），false表示中止继续进入主窗口。
        /// </summary>
        internal static bool VerifyLocalData(ServiceProvider serviceProvider)
        {
            // Starts as null so the catch block can tell whether the guard itself could not be
            // resolved.
            LocalDataGuard guard = null;
            // Stays 0 when an exception occurs before the queue is asked for its count, and the
            // unlock form then receives 0.
            int pendingCount = 0;
            string failReason;

            try
            {
                guard = serviceProvider.GetRequiredService<LocalDataGuard>();
                var queue = serviceProvider.GetRequiredService<ITestResultUploadQueue>();
                pendingCount = queue.GetPendingCount();
                var pendingDetails = queue.GetPendingDetails();

                // A true result passes straight through; otherwise failReason carries the text the
                // unlock form shows.
                if (guard.VerifyBeforeWork(pendingCount, pendingDetails, out failReason))
                {
                    return true;
                }

                Log.Error("本地测试数据校验未通过: " + failReason);
            }
            catch (Exception ex)
            {
                Log.Error("开工前本地数据校验异常(需解锁): " + ex);
                // Without a guard the unlock form cannot be built, so the check fails closed.
                if (guard == null)
                {
                    return false;
                }
                // The exception message stands in as the reason shown to the user.
                failReason = ex.Message;
            }

            try
            {
                // The using statement disposes the form once the dialog has returned and its
                // Unlocked flag has been read.
                using var tamperForm = new TamperUnlockForm(guard, pendingCount, failReason);
                var result = tamperForm.ShowDialog();
                // Both conditions are required: closing with OK without a successful unlock still
                // refuses entry.
                return result == DialogResult.OK && tamperForm.Unlocked;
            }
            catch (Exception ex)
            {
                Log.Error("本地测试数据解锁异常: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Under UAC, an administrator account running with a non-elevated token still returns
        /// false here.
        /// </summary>
        private static bool IsRunAsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// The "runas" verb only takes effect with UseShellExecute set to true, and it is what
        /// raises the UAC prompt.
        /// </summary>
        private static void RestartAsAdmin()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.FileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            startInfo.Verb = "runas"; // 请求管理员权限

            try
            {
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // A declined prompt surfaces as Win32Exception; in either case this process then
                // exits with code 0.
                Console.WriteLine("用户取消了管理员权限提示");
            }

            Environment.Exit(0);
        }

        // appsettings.json 的 Webhost、MesHost 指定服务地址时以它为准；DeviceHosts 改写代码写定的设备地址
        internal static void ApplySettings(IConfiguration configuration)
        {
            // A missing or empty key leaves the current value untouched.
            if (!string.IsNullOrEmpty(configuration["Webhost"]))
            {
                Public.Webhost = configuration["Webhost"];
            }
            if (!string.IsNullOrEmpty(configuration["MesHost"]))
            {
                MESService.MesHost = configuration["MesHost"];
            }
            // Each child of DeviceHosts adds or overwrites the entry with the same key; a missing
            // section changes nothing.
            foreach (var pair in configuration.GetSection("DeviceHosts").GetChildren())
            {
                Public.DeviceHosts[pair.Key] = pair.Value;
            }
        }

        // 配置 ServiceProvider
        internal static void ConfigureServices(ServiceCollection services)
        {
            // The JSON file is optional and reloads on change, so a missing appsettings.json gives
            // a configuration with no keys.
            IConfigurationRoot config = new ConfigurationBuilder()
                .AddInMemoryCollection()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", true, true)
                .Build();

            // 注册 IConfiguration 实例
            services.AddSingleton<IConfiguration>(config);

            string currentDir = Directory.GetCurrentDirectory();
            string connectionString = config.GetSection("ConnectionStrings")["Default"];
            // The |DataDirectory| placeholder is replaced with the working directory, so the
            // SQLite file path depends on where the process was started.
            connectionString = connectionString.Replace("|DataDirectory|", currentDir);

            // 配置 SQLite
            services.AddDbContext<SqLiteDbContext>(
                options => options.UseSqlite(connectionString),
                contextLifetime: ServiceLifetime.Scoped,
                optionsLifetime: ServiceLifetime.Scoped
            );

            // 注册 HttpClientFactory
            services.AddHttpClient();

            // 注册服务
            services.AddScoped<ISettingService, SettingService>();

            // 手动创建并注入实例
            services.AddScoped<IAccountService>(x =>
            {
                // These services get the configuration object directly from the factory lambda
                // instead of being constructed by the container.
                return new AccountService(config);
            });

            services.AddScoped<IUserInfoService, UserInfoService>();

            services.AddScoped<ISolutionService>(x =>
            {
                return new SolutionService(config);
            });

            services.AddScoped<IOrderService>(x =>
            {
                return new OrderService(config);
            });

            services.AddScoped<IProductLineService>(x =>
            {
                return new ProductLineService(config);
            });

            services.AddScoped<IProductProcessService>(x =>
            {
                return new ProductProcessService(config);
            });

            services.AddScoped<IProductMesService>(x =>
            {
                return new ProductMesService(config);
            });

            services.AddScoped<IProductService>(x =>
            {
                return new ProductService(config);
            });

            services.AddScoped<ITestResultService>(x =>
            {
                return new TestResultService(config);
            });

            services.AddScoped<IDeviceService>(x =>
            {
                return new DeviceService(config);
            });

            services.AddScoped<ILocalTestResultService, LocalTestResultService>();

            // 开工前本地数据校验（单例，防呆解锁后可重复使用）
            services.AddSingleton<LocalDataGuard>();

            // LedgerHash账本：复用LocalDataGuard的ledger实现，避免两套哈希口径
            services.AddSingleton<ITestResultLedger>(sp => sp.GetRequiredService<LocalDataGuard>());

            // 测试结果上传队列
            services.AddSingleton<ITestResultUploadQueue>(sp =>
            {
                // The singleton queue must not hold on to the scoped SqLiteDbContext, so it
                // receives options built from the same connection string.
                var optionsBuilder = new DbContextOptionsBuilder<SqLiteDbContext>();
                optionsBuilder.UseSqlite(connectionString);
                var options = optionsBuilder.Options;
                // ITestResultService is scoped, but resolving it from the root provider here gives
                // an instance that lives as long as the queue.
                var testResultService = sp.GetRequiredService<ITestResultService>();
                var httpFactory = sp.GetRequiredService<IHttpClientFactory>();
                // GlobalVars.AccessToken 为静态字段，登录窗口赋值后队列可读到当前最新Token
                Func<string> tokenGetter = () => GlobalVars.AccessToken;
                // This is the same LocalDataGuard singleton that ITestResultLedger resolves to and
                // that VerifyLocalData checks against.
                var ledger = sp.GetRequiredService<LocalDataGuard>();
                return new TestResultUploadQueue(options, testResultService, httpFactory, tokenGetter, ledger);
            });
        }

        /// <summary>
        /// Builds a path per log level; for example, "Error" gives the base directory plus
        /// Logs\Error\log.log, which the rolling sink then dates.
        /// </summary>
        internal static string bjc(string LogEvent)
        {
            return Path.Combine(AppContext.BaseDirectory, "Logs", LogEvent, "log.log");
        }
    }
}
