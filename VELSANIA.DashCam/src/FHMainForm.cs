/*
 * Hosts the start screen of the test system. The first button shows the Wi-Fi test form through
 * its factory, and the second opens a new TwoUsbDShowTestForm. When the form is first shown, it
 * makes sure powershell.exe can be launched, then checks a remote XML file for a newer build. The
 * PowerShell step may append the system PowerShell folder to the machine PATH and relaunch this
 * program elevated. The update step may start Update.exe and then end the application two seconds
 * later through a shared static timer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Production;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Task = System.Threading.Tasks.Task;
using Timer = System.Threading.Timer;

namespace VELSANIA.DashCam;

public partial class FHMain : Form
{
    /// <summary>
    /// Shared by StartCloseTimer and TimerCallback. The field keeps the one-shot timer reachable
    /// until it fires and lets the callback dispose it; a second StartCloseTimer call would replace
    /// the reference.
    /// </summary>
    static Timer closeAppTimer;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Handed on to the Wi-Fi test form's factory so that form resolves its services from the same
    /// container.
    /// </summary>
    public readonly ServiceProvider _serviceProvider;
    public FHMain(ServiceProvider serviceProvider)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        // GetService returns null when IConfiguration is not registered; the null-forgiving
        // operator only silences the compiler warning and adds no check.
        _configuration = _serviceProvider.GetService<IConfiguration>()!;
        this.Text = $"星途产品测试系统 V{Public.Version}";
    }

    private void btnAPTest_Click(object sender, EventArgs e)
    {
        // The Wi-Fi form comes from a factory that receives the service provider, while the
        // serial-mode form in button1_Click is constructed directly.
        ProductTwoWifiAP_ByFHForm productTwoWifiAPByFhForm = ProductTwoWifiAP_ByFHForm.CreateSingleInstrance(_serviceProvider);
        productTwoWifiAPByFhForm.StartPosition = FormStartPosition.CenterScreen;
        productTwoWifiAPByFhForm.Show();
    }

    /// <summary>
    /// 检查两个路径是否存在包含或被包含关系
    /// </summary>
    /// <param name="path1">路径1</param>
    /// <param name="path2">路径2</param>
    /// <returns>如果存在包含关系返回true，否则返回false</returns>
    static bool IsPathContained(string path1, string path2)
    {
        // 获取两个路径的规范化绝对路径
        string fullPath1 = Path.GetFullPath(path1).TrimEnd('\\');
        string fullPath2 = Path.GetFullPath(path2).TrimEnd('\\');

        // 比较两个路径是否存在包含关系
        return fullPath1.StartsWith(fullPath2, StringComparison.OrdinalIgnoreCase) || fullPath2.StartsWith(fullPath1, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Runs once on a thread-pool thread. It disposes the timer that StartCloseTimer stored, then
    /// asks the WinForms message loop to close all forms and end.
    /// </summary>
    static void TimerCallback(Object state)
    {
        closeAppTimer.Dispose();
        Application.Exit();
    }

    static void StartCloseTimer()
    {
        // Create a Timer object that knows to call our TimerCallback method once after 2 seconds.
        TimeSpan delay = TimeSpan.FromSeconds(2f);

        // A due time of 2000 ms with period Timeout.Infinite makes the callback fire exactly once,
        // two seconds after the updater was started.
        closeAppTimer = new Timer(TimerCallback, null, (int)delay.TotalMilliseconds, Timeout.Infinite);
    }

    /// <summary>
    /// Downloads update.xml from Public.Webhost and picks the app element whose ID attribute equals
    /// Public.AppID. It compares that element's version with Public.Version. autocheck true
    /// suppresses the "no newer version" notice. Network, XML, missing-attribute and parse errors
    /// are all caught and only logged.
    /// </summary>
    private void checkupdate(bool autocheck)
    {
        try
        {
            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(new Uri(Public.Webhost + "/update.xml"));
            Request.ProtocolVersion = HttpVersion.Version10; // support for web site hosting
            // GetResponse blocks the calling thread for up to this 3000 ms timeout; from
            // FHMain_Shown that thread is the UI thread.
            Request.Timeout = 3000;
            Request.KeepAlive = false;
            HttpWebResponse Response = (HttpWebResponse)Request.GetResponse();
            Stream dataStream = Response.GetResponseStream();
            StreamReader reader = new StreamReader(dataStream);
            string retfile = reader.ReadToEnd();// 读取结果内容
            Response.Close();

            XmlDocument xmldoc = new XmlDocument();//创建XmlDocument对象
            xmldoc.LoadXml(retfile);//根据传入的方法，装载Xml数据
            // If no app element has a matching ID, nothing is shown at all, even for a manual
            // check.
            XmlNode node = xmldoc.SelectSingleNode("//app[@ID='" + Public.AppID + "']");
            if (node != null)
            {
                string newversion = node.Attributes["version"].Value;
                string newupdate = node.Attributes["update"].Value;
                string downloadurl = node.Attributes["downloadurl"].Value;
                string mustupdate = node.Attributes["mustupdate"].Value;

                // Versions are compared as floats. For example, local "1.2" against remote "1.3"
                // gives 1.2 < 1.3, so the update branch runs; an equal or lower remote version
                // goes to the else branch.
                if (float.Parse(Public.Version) < float.Parse(newversion))
                {
                    // With mustupdate "1" the user gets no choice. A notice closes itself after
                    // 3000 ms, the updater starts with the download URL as its only argument, and
                    // the app exits two seconds later.
                    if (mustupdate == "1")
                    {
                        AutoClosingMessageBox.Show($@"发现了重要的新版本，必须更新", "强制更新提示", 3000);

                        // Update.exe is resolved against the current working directory rather than
                        // the executable's folder.
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = Directory.GetCurrentDirectory() + @"\Update.exe",
                            Arguments = downloadurl,
                            UseShellExecute = true
                        };
                        System.Diagnostics.Process ph = new System.Diagnostics.Process
                        {
                            StartInfo = startInfo
                        };
                        ph.Start();
                        StartCloseTimer();


                    }
                    else
                    {
                        // Only a Yes answer starts the updater and the close timer; No leaves the
                        // application running on the old version.
                        if (MessageBox.Show($@"发现了新版本，是否立即更新？", "更新提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            ProcessStartInfo startInfo = new ProcessStartInfo
                            {
                                FileName = Directory.GetCurrentDirectory() + @"\Update.exe",
                                Arguments = downloadurl,
                                UseShellExecute = true
                            };
                            System.Diagnostics.Process ph = new System.Diagnostics.Process
                            {
                                StartInfo = startInfo
                            };
                            ph.Start();
                            StartCloseTimer();
                        }
                    }
                }
                else
                {
                    if (autocheck == false)
                    {
                        AutoClosingMessageBox.Show($@"未发现更新版本", "提示", 3000);
                    }
                }



            }

        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }



    }

    //使用async/await关键词，它会在后台运行，而前台的应用程序能够正常响应用户输入。
    private async void FHMain_Shown(object sender, EventArgs e)
    {
        // Awaited first. When it rewrites PATH and the relaunch succeeds, this process is killed,
        // so the update check below does not run.
        await AddPowerShellToPathAsync();
        // true marks an automatic check, so nothing is shown when the version is already current.
        checkupdate(true);
    }

    private static void RestartApplication()
    {
        // 重启当前应用程序
        string applicationPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        System.Diagnostics.Process.Start(new ProcessStartInfo
        {
            FileName = applicationPath,
            UseShellExecute = true
        });
        Environment.Exit(0);
    }
    /// <summary>
    /// 重启后，新进程会读取最新的系统 PATH
    /// </summary>
    private static void StartNewProcessWithUpdatedEnvironment()
    {
        // 重启当前应用程序
        string applicationPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        // Reads the machine-level value, because this process's own PATH still holds what it
        // inherited at launch.
        string updatedPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);

        var startInfo = new ProcessStartInfo
        {
            FileName = applicationPath,
            UseShellExecute = true, // 使用操作系统的默认shell来启动进程
            Verb = "runas"
        };

        // 设置环境变量到启动信息
        startInfo.EnvironmentVariables["PATH"] = updatedPath;

        try
        {
            System.Diagnostics.Process.Start(startInfo);
            Application.Exit();
            // Application.Exit only closes the forms; Kill then ends this process at once so the
            // old instance does not linger beside the new one.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        catch (Exception ex)
        {
            MessageBox.Show($"请手动重启应用程序");
        }
    }

    /// <summary>
    /// 添加PowerShell路径，刷新环境变量
    /// </summary>
    /// <returns></returns>
    private static async Task AddPowerShellToPathAsync()
    {
        var direc_path = Environment.GetFolderPath(Environment.SpecialFolder.System);
        // Builds the fixed Windows PowerShell location under the System folder, for example
        // C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe.
        var fullPath = Path.Combine(direc_path, "WindowsPowerShell", "v1.0", "powershell.exe");
        // When the executable is missing, opens the download page in the default browser, tells
        // the user, and returns without touching PATH.
        if (!File.Exists(fullPath))
        {
            //打开https://aka.ms/powershell-release?tag=stable
            string url = "https://aka.ms/powershell-release?tag=stable";
            try
            {
                // 使用默认浏览器打开指定的URL
                System.Diagnostics.Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                Log.Information("网页已成功打开！");

            }
            catch (Exception ex)
            {
                Log.Error("打开网页时出错: " + ex.Message);

            }
            MessageBox.Show($"请先安装PowerShell:https://aka.ms/powershell-release?tag=stable");
            return;
        }
        Log.Information($"Windows PowerShell 路径: {fullPath}");
        // 检查 powershell.exe 是否可以直接运行
        bool isPowerShellAccessible = false;
        try
        {
            // Probes whether the bare name powershell.exe resolves through this process's PATH by
            // running a command that exits with 0. A start failure, such as the file not being
            // found, counts as not accessible.
            var process = new System.Diagnostics.Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "powershell.exe",
                    Arguments = "-NoProfile -Command \"exit 0\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            // Blocks until the probe exits. Nothing is read from the redirected streams because
            // the command prints nothing.
            process.WaitForExit();
            isPowerShellAccessible = process.ExitCode == 0;
        }
        catch
        {
            isPowerShellAccessible = false;
        }

        if (isPowerShellAccessible)
        {
            Log.Information("powershell.exe 可以直接运行，无需修改 PATH。");
            return;
        }



        string envName = "PATH";
        // 获取系统环境变量
        string currentPath = Environment.GetEnvironmentVariable(envName, EnvironmentVariableTarget.Machine) ?? string.Empty;
        Log.Information($"当前系统环境变量 PATH: {currentPath}");

        // 如果当前PATH已经包含了PowerShell的路径，则直接退出
        var directoryName = Path.GetDirectoryName(fullPath);
        Log.Information($"目标路径: {directoryName}");
        // A plain case-sensitive substring test: the folder counts as present if its text appears
        // anywhere in the machine PATH, in which case PATH is left unchanged.
        if (currentPath.Contains(directoryName))
        {
            Log.Information("Windows PowerShell 路径已存在于系统环境变量中。");
            return;
        }

        // 控制长度检查
        if (currentPath.Length + directoryName.Length + 1 /* for ';' */ > 32767)
        {
            // 32767 is the maximum length of an environment variable value. For example, a
            // 32,700-character PATH plus a 45-character folder plus the separator gives 32,746,
            // which still passes.
            Log.Information($"环境变量 PATH 过长，无法添加新路径！");
            return;
        }

        // 构建新的路径环境变量
        var stringBuilder = new StringBuilder(currentPath);
        // Adds a separator only when needed, so "A;B" and "A;B;" both become "A;B;dir". An empty
        // machine PATH yields ";dir".
        if (!currentPath.EndsWith(";"))
        {
            stringBuilder.Append(';');
        }
        stringBuilder.Append(directoryName);

        var newPath = stringBuilder.ToString();
        Log.Information($"newPath={newPath}");
        // Writing the machine-level variable needs administrator rights and broadcasts a settings
        // change, so it runs on a pool thread. The message box and the relaunch therefore also
        // happen off the UI thread, and a failed write is only logged.
        await Task.Run(() =>
        {
            try
        {
            // 设置新的系统环境变量
            Environment.SetEnvironmentVariable(envName, newPath, EnvironmentVariableTarget.Machine);
            MessageBox.Show($"环境变量设置完成，请重启应用程序");
            StartNewProcessWithUpdatedEnvironment();
        }
        catch (Exception ex)
        {
            Log.Error($"设置环境变量时出错: {ex.Message}");
            }
        });

    }

    private void button1_Click(object sender, EventArgs e)
    {
        // A new window is created on every click, so repeated clicks open several serial-mode
        // forms side by side.
        TwoUsbDShowTestForm form = new TwoUsbDShowTestForm
        {
            StartPosition = FormStartPosition.CenterScreen
        };
        
        form.Show();
    }
}
