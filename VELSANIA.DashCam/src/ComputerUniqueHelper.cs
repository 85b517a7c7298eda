/*
 * Reads a machine identifier on each call, from WMI on Windows NT or from the first machine-id
 * file found elsewhere. Any exception is logged, and the method then falls back to an empty
 * string.
 */
using System.Management;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 本机唯一标识
    /// </summary>
    public static class ComputerUniqueHelper
    {
        /// <summary>
        /// 获取本机UUID：Windows 取 WMI 的 Win32_ComputerSystemProduct.UUID，
        /// 其他系统（无 WMI）取 /etc/machine-id；都取不到时返回空串
        /// </summary>
        /// <returns></returns>
        public static string GetWindowsUUID()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                    {
                        // Only the first returned row is used; an empty result skips the loop and
                        // ends at the empty-string return.
                        foreach (ManagementObject m in mos.Get())
                        {
                            return m.GetPropertyValue("UUID").ToString().Trim();
                        }
                    }
                }
                else
                {
                    // Paths are tried in order, so /var/lib/dbus/machine-id is read only when
                    // /etc/machine-id is missing.
                    foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                    {
                        if (File.Exists(path))
                        {
                            return File.ReadAllText(path).Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            return "";
        }
    }
}
