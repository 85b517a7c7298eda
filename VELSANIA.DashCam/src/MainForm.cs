/*
 * Runs the login window. On load it sets the button layout from Public.AppID and, unless the form
 * was created with the logout flag, clears the cached user record; when shown it refills the name
 * and password from the current user's registry and may show a first-run help tip. A login gets a
 * token from the account service, then sends that token with the machine identifier read at
 * construction to obtain a second token, which is encoded into the registry. On success the
 * returned fields go into the user-info service and GlobalVars, the credentials are saved, and the
 * form hides itself and opens TestSettingInit; a static field keeps one live instance, handed out
 * by CreateInstrance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Speech.Recognition;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System.Management;

namespace VELSANIA.DashCam
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Resolved from the provider in the constructor, so it is whatever the container holds, or
        /// null if nothing is registered.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Kept so later steps can resolve IHttpClientFactory on demand and hand the same provider
        /// to TestSettingInit.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        private readonly ISettingService _settingService;
        private readonly IAccountService _accountService;
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// The single live form returned by CreateInstrance; it is replaced only once it is null or
        /// disposed.
        /// </summary>
        private static MainForm frm;
        /// <summary>
        /// The logout flag, captured only when CreateInstrance builds a new form; MainForm_Load
        /// reads it and btnLogin_Click passes it on to TestSettingInit.
        /// </summary>
        private static bool isExit;
        /// <summary>
        /// Read once in the constructor and sent with every machine-token request in sumitPCInfo.
        /// </summary>
        string pcinfo = "";
        public MainForm(ServiceProvider serviceProvider)
        {
            // Controls must exist before any handler or setter here touches them, so the designer
            // setup runs first.
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _settingService = _serviceProvider.GetService<ISettingService>();
            _accountService = _serviceProvider.GetService<IAccountService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            // Read once per form; a later login on the same instance reuses this value.
            pcinfo = ComputerUniqueHelper.GetWindowsUUID();
        }
        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="uid"></param>
        private void writereg(string uid)
        {
            string regName = @"Software\rxtazws";

            // CreateSubKey opens the key, creating it if needed, so the first write on a new
            // machine also succeeds.
            using (RegistryKey sk1 = Registry.CurrentUser.CreateSubKey(regName))
            {
                if (sk1 != null)
                {
                    // Overwrites any earlier value, so only the most recent encoded machine token
                    // is kept.
                    sk1.SetValue("cz", uid);
                }
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <returns></returns>
        private string getreg()
        {
            string regName = @"Software\rxtazws";
            // OpenSubKey returns null when the key is absent, which is why the empty-string branch
            // exists.
            using (RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(regName))
            {
                if (sk1 != null)
                {
                    string tmp = sk1.GetValue("cz").ToString();
                    return tmp;
                }

                return "";
            }
        }

        /// <summary>
        /// 写入用户名
        /// </summary>
        /// <param name="username"></param>
        private void writeloginuser(string username)
        {
            string regName = @"Software\czloginuser";

            // The last name that logged in successfully, read back by MainForm_Shown to prefill
            // txtName.
            using (RegistryKey sk1 = Registry.CurrentUser.CreateSubKey(regName))
            {
                if (sk1 != null)
                {
                    sk1.SetValue("user", username);
                }
            }
        }

        /// <summary>
        /// 读取用户名
        /// </summary>
        /// <returns></returns>
        private string getloginuser()
        {
            string regName = @"Software\czloginuser";
            using (RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(regName))
            {
                if (sk1 != null)
                {
                    string tmp = sk1.GetValue("user").ToString();
                    return tmp;
                }

                return "";
            }
        }

        /// <summary>
        /// 写入用户密码
        /// </summary>
        /// <param name="usernpaswd"></param>
        private void writeloginpaswd(string usernpaswd)
        {
            string regName = @"Software\czloginpaswd";

            using (RegistryKey sk1 = Registry.CurrentUser.CreateSubKey(regName))
            {
                if (sk1 != null)
                {
                    // DPAPI with CurrentUser scope: only the same Windows account can unprotect
                    // these bytes, so copying the registry value to another account or machine
                    // makes geteloginpaswd fail.
                    byte[] protectedData = ProtectedData.Protect(Encoding.UTF8.GetBytes(usernpaswd), null, DataProtectionScope.CurrentUser);
                    // Stored as REG_BINARY so the reader can tell protected bytes apart from a
                    // plain string value by checking for byte[].
                    sk1.SetValue("password", protectedData, RegistryValueKind.Binary);
                }
            }
        }

        /// <summary>
        /// 读取用户密码
        /// </summary>
        /// <returns></returns>
        private string geteloginpaswd()
        {
            string regName = @"Software\czloginpaswd";
            using (RegistryKey sk1 = Registry.CurrentUser.OpenSubKey(regName))
            {
                if (sk1 != null)
                {
                    object value = sk1.GetValue("password");
                    // The pattern match both checks the stored type and binds the bytes for
                    // Unprotect.
                    if (value is byte[] protectedData)
                    {
                        try
                        {
                            return Encoding.UTF8.GetString(ProtectedData.Unprotect(protectedData, null, DataProtectionScope.CurrentUser));
                        }
                        catch (CryptographicException ex)
                        {
                            Log.Error(ex.Message);
                            return "";
                        }
                    }
                    // A value that is not binary is returned as its string form unchanged.
                    string tmp = value.ToString();
                    return tmp;
                }

                return "";
            }
        }
        /// <summary>
        /// 获取本机MAC地址
        /// </summary>
        /// <returns></returns>
        private string GetMacAddress()
        {
            try
            {
                string mac = "";
                // Lists every network adapter configuration through WMI.
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Takes the MAC of the first adapter whose IPEnabled is true and stops; if
                    // none matches, the result stays "".
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }

                }
                return mac;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "unknow";
            }
        }

        private string GetDiskID()
        {
            try
            {
                string diskId = "";
                ManagementClass mangnit = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = mangnit.GetInstances();
                // There is no break, so the Model of the last drive enumerated wins; with no
                // drives the result is "".
                foreach (ManagementObject mo in moc)
                {
                    diskId = (string)mo.Properties["Model"].Value;
                }
                return diskId;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                // Any WMI failure is logged and reported as "unknow", the same marker
                // GetMacAddress uses.
                return "unknow";
            }
        }
        /// <summary>  
        /// 获取主板序列号  
        /// </summary>  
        /// <returns></returns>  
        public static string GetBIOSSerialNumber()
        {
            try
            {
                System.Management.ManagementObjectSearcher mos = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
                string sSerialNumber = "";
                foreach (System.Management.ManagementObject m in mos.Get())
                {
                    // Only the first Win32_BIOS instance is read, with whitespace trimmed.
                    sSerialNumber = m.GetPropertyValue("SerialNumber").ToString().Trim();
                    break;
                }
                return sSerialNumber;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                // This helper returns "" on failure, not "unknow".
                return "";
            }
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public static MainForm CreateInstrance(ServiceProvider serviceProvider, bool logout)
        {
            // Recreates the form only when there is none or the previous one was disposed;
            // otherwise the existing form is returned and the logout argument is ignored.
            if (frm == null || frm.IsDisposed)
            {
                frm = new MainForm(serviceProvider);
                isExit = logout;
            }
            return frm;
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MainForm_Load(object sender, EventArgs e)
        {
            // Runs before the async work so the layout is settled before the first paint.
            ApplyAppIdLoginLayout();
            try
            {
                //判断是否需要登陆
                if (!isExit)
                {
                    // Without the logout flag the cached user record is removed at startup, so the
                    // login handler always writes a fresh record.
                    await _userInfoService.DeleteUserInfo();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show("加载失败,请联系管理员!", "提示");
            }
        }

        /// <summary>公共版显示「注册用户」；其他版本隐藏它并将「登录」按钮在分组内水平居中。</summary>
        private void ApplyAppIdLoginLayout()
        {
            // Only the public build may register new users from this window.
            bool isPublic = Public.AppID == Public.AppID_Public;
            buttonNewuser.Visible = isPublic;
            if (!isPublic)
            {
                // Centres horizontally and keeps Y: for example, a client width of 374 and a
                // button width of 96 give X = (374 - 96) / 2 = 139.
                btnLogin.Location = new Point((gbLogin.ClientSize.Width - btnLogin.Width) / 2, btnLogin.Location.Y);
            }
        }

        /// <summary>
        /// 登录按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnLogin_Click(object sender, EventArgs e)
        {
            // A splash window stays on screen while the network calls run.
            DashCam.LoadingForm SplashScreen = new DashCam.LoadingForm();
            SplashScreen.Show();
            // Centres the splash over this form; the handler below keeps it centred whenever the
            // form is moved.
            SplashScreen.Location = new Point(this.Location.X + (this.Width - SplashScreen.Width) / 2, this.Location.Y + (this.Height - SplashScreen.Height) / 2);

            EventHandler handler = null;
            handler = new EventHandler(delegate (object s, EventArgs ev)
            {
                // Guards against a move that fires after the splash was closed or hidden.
                if (SplashScreen != null && (!SplashScreen.IsDisposed) && SplashScreen.Visible)
                {
                    SplashScreen.Location = new Point(this.Location.X + (this.Width - SplashScreen.Width) / 2,
                      this.Location.Y + (this.Height - SplashScreen.Height) / 2);
                }
            });
            this.LocationChanged += handler;


            try
            {
                // Only the name is trimmed; the password is sent exactly as typed.
                var webResult = await GetToken(txtName.Text.Trim(), txtPassword.Text);
                // webResult is a Dictionary, so each of these filters gives a list of zero or one
                // pair, and Count > 0 tests whether the key was returned.
                List<KeyValuePair<string, string>> pairAccessToken = webResult.Where(d => d.Key.Equals("access_token")).ToList();
                // Thanks to short-circuiting, the machine-token request is made only when an
                // access_token is present; a false result from it falls through to the generic
                // failure message.
                if (pairAccessToken.Count > 0 && await sumitPCInfo(pairAccessToken.FirstOrDefault().Value) == true)
                {
                    List<KeyValuePair<string, string>> pairId = webResult.Where(d => d.Key.Equals("id")).ToList();
                    List<KeyValuePair<string, string>> pairDisplayName = webResult.Where(d => d.Key.Equals("displayname")).ToList();
                    List<KeyValuePair<string, string>> pairExpiresIn = webResult.Where(d => d.Key.Equals("expires_in")).ToList();
                    List<KeyValuePair<string, string>> pairExpires = webResult.Where(d => d.Key.Equals(".expires")).ToList();
                    List<KeyValuePair<string, string>> pairIssued = webResult.Where(d => d.Key.Equals(".issued")).ToList();
                    List<KeyValuePair<string, string>> pairPhone = webResult.Where(d => d.Key.Equals("phone")).ToList();
                    List<KeyValuePair<string, string>> pairIsAdministrator = webResult.Where(d => d.Key.Equals("isadministrator")).ToList();
                    List<KeyValuePair<string, string>> pairRoles = webResult.Where(d => d.Key.Equals("roles")).ToList();
                    List<KeyValuePair<string, string>> pairIsSelfCreate = webResult.Where(d => d.Key.Equals("isselfcreate")).ToList();
                    var flag = false;
                    UserInfo info = await _userInfoService.GetUserInfo();
                    // A new cache entry is written when nothing is cached or when a different name
                    // logs in; the same name keeps the existing record, including its older token.
                    if (info == null)
                    {
                        flag = true;
                    }
                    else if (info.UserName != txtName.Text.Trim())
                    {
                        flag = true;
                    }

                    if (flag)
                    {
                        flag = false;
                        // Deleting before adding keeps at most one cached user.
                        await _userInfoService.DeleteUserInfo();
                        await _userInfoService.AddUserInfo(
                new UserInfo()
                {
                    UserName = txtName.Text.Trim(),
                    AccessToken = pairAccessToken.Count > 0 ? pairAccessToken.FirstOrDefault().Value : "",
                    UserId = pairId.Count > 0 ? pairId.FirstOrDefault().Value : "",
                    DisplayName = pairDisplayName.Count > 0 ? pairDisplayName.FirstOrDefault().Value : "",
                    ExpiresIn = pairExpiresIn.Count > 0 ? pairExpiresIn.FirstOrDefault().Value : "",
                    Expires = pairExpires.Count > 0 ? pairExpires.FirstOrDefault().Value : "",
                    Issued = pairIssued.Count > 0 ? pairIssued.FirstOrDefault().Value : "",
                    Phone = pairPhone.Count > 0 ? pairPhone.FirstOrDefault().Value : "",
                    IsAdministrator = pairIsAdministrator.Count > 0 ? Convert.ToBoolean(pairIsAdministrator.FirstOrDefault().Value) : false,
                    Roles = pairRoles.Count > 0 ? pairRoles.FirstOrDefault().Value : "",
                    IsSelfCreate = pairIsSelfCreate.Count > 0 ? Convert.ToBoolean(pairIsSelfCreate.FirstOrDefault().Value) : false
                }
            );
                    }
                    // GlobalVars always gets the fresh token, even when the cached record was kept
                    // and still holds an older one.
                    GlobalVars.AccessToken = pairAccessToken.FirstOrDefault().Value;
                    GlobalVars.IsSelfCreate = pairIsSelfCreate.Count > 0 ? Convert.ToBoolean(pairIsSelfCreate.FirstOrDefault().Value) : false;
                    // Credentials are saved only after a successful login, so a failed attempt
                    // never replaces what gets prefilled next time.
                    writeloginuser(txtName.Text.Trim());
                    writeloginpaswd(txtPassword.Text);

                    {
                        // Unhooked before hiding so the IME setting is not forced again while this
                        // form sits hidden.
                        this.Activated -= MainForm_Activated;
                        this.LocationChanged -= handler;
                        // The logout flag is passed on so the next window knows how this session
                        // started.
                        TestSettingInit testSettingInfo = new TestSettingInit(_serviceProvider, isExit);
                        testSettingInfo.Show();
                        // Setting DialogResult matters if the form was opened with ShowDialog;
                        // Hide keeps the instance alive instead of disposing it.
                        DialogResult = DialogResult.OK;
                        Hide();
                        SplashScreen.Close();
                    }
                }
                else
                {
                    MessageBox.Show("登录失败,请检测用户名和密码!", "提示");
                }
            }
            finally
            {
                // Runs on success, failure and exceptions alike, so no handler is left holding the
                // splash; the IsDisposed check avoids closing it twice after the success path.
                this.LocationChanged -= handler;
                if (!SplashScreen.IsDisposed)
                {
                    SplashScreen.Close();
                }
            }
        }

        /// <summary>
        /// 登录认证
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private async Task<Dictionary<string, string>> GetToken(string userName, string password)
        {
            // Resolved on every call rather than stored, so each login uses the factory the
            // container currently supplies.
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            return await _accountService.GetTokenAsync(httpClientFactory, userName, password);
        }

        //获取文本密钥
        private static string GetStrSignature(string str)
        {
            // Returns the MD5 of the UTF-8 bytes as 32 uppercase hex characters, with the dashes
            // from BitConverter.ToString removed.
            byte[] result = Encoding.UTF8.GetBytes(str);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return BitConverter.ToString(md5.ComputeHash(result)).Replace("-", "");
        }

        /// <summary>
        /// 加密解密
        /// </summary>
        /// <param name="message"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string encryptcz(string message, string key)
        {
            int keyLength = key.Length;
            char[] plaintext = message.ToCharArray();
            char[] keyword = key.ToCharArray();

            // Each character is XORed with every key character in turn, so the net effect is an
            // XOR with the XOR of all key characters; applying the same key a second time restores
            // the text.
            for (int i = 0; i < message.Length; i++)
            {
                for (int j = 0; j < keyLength; j++)
                {
                    int temp = plaintext[i] ^ keyword[j];
                    plaintext[i] = (char)temp;
                }
            }
            return new string(plaintext);
        }

        /// <summary>
        /// 提交主机信息
        /// </summary>
        /// <returns></returns>
        private async Task<Boolean> sumitPCInfo(string accessToken)
        {
            // An empty or null token shows an error and skips the request.
            if (!string.IsNullOrEmpty(accessToken))
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var tokenstr = await _accountService.GetPCTokenAsync(httpClientFactory, accessToken, pcinfo);
                // The service signals failure through the sentinel strings "noauthorization" and
                // "error"; each shows its own message.
                if (tokenstr == "noauthorization")
                {
                    MessageBox.Show("请联系管理员授权：400-000-0000", "提示");
                    return false;
                }
                else if (tokenstr == "error")
                {
                    MessageBox.Show("登录授权出错", "提示");
                    return false;
                }
                else
                {
                    // Any other reply must split on "-" into exactly two parts: for example
                    // "abc-def" gives two parts and is encoded and stored, while "abcdef" gives
                    // one and returns false with no message.
                    if (tokenstr.Split("-").Count() == 2)
                    {
                        tokenstr = encryptcz(tokenstr, "fi756");
                        writereg(tokenstr);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                MessageBox.Show("登录出错", "提示");
                return false;
            }


        }

        /// <summary>
        /// 处理回车键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the password box runs the same login path; the handler is async void,
                // so this call returns at its first await.
                btnLogin_Click(sender, e);
            }
        }

        private void txtName_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 解决账号位空问题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Setting the name box's IME mode again each time the form is activated keeps text
            // entry in that box consistent.
            this.txtName.ImeMode = ImeMode.Disable;
        }

        /// <summary>
        /// The button is hidden in the designer, so this handler runs only if it is made visible
        /// elsewhere.
        /// </summary>
        private async void button2_Click(object sender, EventArgs e)
        {
            // Recognition is bound to the zh-CN culture, so a recognizer for that culture must be
            // installed or the constructor fails.
            SpeechRecognitionEngine recin = new SpeechRecognitionEngine(new System.Globalization.CultureInfo("zh-CN"));

            //SRGS添加选项
            Choices choices = new Choices(new string[] { "你好", "商标" });
            GrammarBuilder gramBuilder = new GrammarBuilder();
            gramBuilder.Append(choices);
            Grammar grammar = new Grammar(gramBuilder);
            // The grammar accepts only the two listed phrases; any other speech raises no
            // SpeechRecognized event.
            recin.LoadGrammar(grammar);

            // The static handler shows a message box for whichever phrase matched.
            recin.SpeechRecognized += new EventHandler<System.Speech.Recognition.SpeechRecognizedEventArgs>(rec_t_SpeechRecognized);
            // 以事件驱动的方式执行异步识别

            recin.SetInputToDefaultAudioDevice();
            // Multiple mode keeps listening after each match until the engine is stopped, so
            // recognition runs in the background while the comparisons below execute.
            recin.RecognizeAsync(System.Speech.Recognition.RecognizeMode.Multiple);

            // The image and audio files are looked up in the current working directory, which may
            // differ from the application folder.
            string path1 = Directory.GetCurrentDirectory() + "\\temp2.jpg";
            string path2 = Directory.GetCurrentDirectory() + "\\temp6.jpg";
            MessageBox.Show(ComparerTest.Core.OpencvCompare.OpencvCompareImage(path1, path2).ToString()??"");

            path1 = Directory.GetCurrentDirectory() + "\\1.wav";
            path2 = Directory.GetCurrentDirectory() + "\\2.wav";
            ComparerTest.Core.AudioAnalyzer audioAnalyzer = new ComparerTest.Core.AudioAnalyzer();
            audioAnalyzer.CreateFingerprintsFromFileAndFromAudioSamplesAndGetTheSameResultTest(path1, path2);
        }

        internal static void rec_t_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            if (e.Result.Text == "你好")
            {
                MessageBox.Show("你好");
            }
            if (e.Result.Text == "商标")
            {
                MessageBox.Show("商标");
            }
        }

        private void lblPassword_Click(object sender, EventArgs e)
        {

        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Prefilling happens on Shown, not Load, so the boxes are filled after the form first
            // appears; an absent key gives empty text.
            this.txtName.Text = getloginuser();
            this.txtPassword.Text = geteloginpaswd();
            // Replaces the designer's footer text with the version from Public.Version.
            this.label1.Text = "示例公司@版权所有 版本号V" + Public.Version;
            // Runs last so the tip opens over a form that is already filled in.
            ShowFirstRunHelpTipIfNeeded();
        }

        /// <summary>公共版：首次进入登录窗口时提示查看帮助，并打开 HTML 帮助。可通过删除注册表项 helpShownFirstRun 重新触发。</summary>
        private void ShowFirstRunHelpTipIfNeeded()
        {
            if (Public.AppID != Public.AppID_Public)
            {
                return;
            }
            try
            {
                const string subKey = @"Software\rxtazws";
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey))
                {
                    if (key?.GetValue("helpShownFirstRun") != null)
                    {
                        return;
                    }
                }
                // The marker is written before the message is shown, so the tip appears only once
                // even if the help page then fails to open.
                using (RegistryKey write = Registry.CurrentUser.CreateSubKey(subKey))
                {
                    write?.SetValue("helpShownFirstRun", "1");
                }

                const string message = "检测到您是第一次使用本软件，建议先查看《软件使用帮助》。\r\n\r\n点击“确定”后将为您打开帮助页面(使用系统默认浏览器)，关闭页面后回到登录窗口即可正常使用。";
                // Only OK can be returned from an OK-only box, so the help page opens whenever the
                // box is dismissed that way.
                DialogResult result = MessageBox.Show(this, message, "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (result == DialogResult.OK)
                {
                    OpenHelpFileInDefaultBrowser();
                }
            }
            catch (Exception ex)
            {
                // Registry or dialog failures are only logged, so the login window stays usable.
                Log.Error(ex.Message);
            }
        }

        /// <summary>用系统默认浏览器打开帮助 HTML；文件缺失或失败时给出提示。</summary>
        private void OpenHelpFileInDefaultBrowser()
        {
            // The application folder is tried first and the working directory second; the message
            // below appears only when neither holds the file.
            string helpPath = System.IO.Path.Combine(AppContext.BaseDirectory, "help.html");
            if (!System.IO.File.Exists(helpPath))
            {
                helpPath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "help.html");
            }
            if (!System.IO.File.Exists(helpPath))
            {
                MessageBox.Show(this, "未找到使用帮助文件(help.html)", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // UseShellExecute must be true so the .html path opens in its associated program;
                // otherwise Process.Start would try to run the file itself.
                System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = helpPath, UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show(this, "打开帮助文件失败，请手动打开 " + helpPath, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonNewuser_Click(object sender, EventArgs e)
        {
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // Shown modally with this form as owner, so the login window stays blocked until the
            // registration dialog closes.
            new NewUser(_accountService, httpClientFactory).ShowDialog(this);
        }
    }
}
