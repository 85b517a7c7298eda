/*
 * Exercises the Core services for user info, device and test results, and settings against a
 * SQLite database file on disk. Each test writes through one service and reads back through a
 * service on a fresh context, so the values come from the file and not from an entity that the
 * writing context still tracks. Each test instance gets its own file name, and Dispose deletes the
 * file afterwards.
 */
using Microsoft.EntityFrameworkCore;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Services;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The local SQLite store through the Core services, on a real database file.
    /// </summary>
    public class LocalStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own file; the N format
        /// gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "dashcam-" + Guid.NewGuid().ToString("N") + ".db");

        /// <summary>
        /// Each call opens a separate context on the same file, so writer and reader never share
        /// one context.
        /// </summary>
        private SqLiteDbContext NewContext()
        {
            var options = new DbContextOptionsBuilder<SqLiteDbContext>().UseSqlite("Data Source=" + _file).Options;
            return new SqLiteDbContext(options);
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public async Task UserInfo_is_stored_read_back_in_a_new_context_and_deleted()
        {
            var service = new UserInfoService(NewContext());
            Assert.True(await service.AddUserInfo(new UserInfo { UserName = "op1", AccessToken = "tok", IsSelfCreate = true }));

            var stored = await new UserInfoService(NewContext()).GetUserInfo();
            Assert.Equal("op1", stored.UserName);
            Assert.Equal("tok", stored.AccessToken);
            Assert.True(stored.IsSelfCreate);

            Assert.True(await service.DeleteUserInfo());
            Assert.Null(await new UserInfoService(NewContext()).GetUserInfo());
            // With the row already gone, a second delete reports false.
            Assert.False(await service.DeleteUserInfo());
        }

        [Fact]
        public async Task Device_results_update_through_raw_sql_and_report_tested_only_when_both_halves_pass()
        {
            var service = new LocalTestResultService(NewContext());
            var device = new LocalDeviceResult { OrderId = 7, ProcessId = 3, DeviceId = "D1", CreatedOn = DateTime.Now };
            Assert.True(service.AddLocalDeviceResult(device));
            service.AddLocalDeviceResult(new LocalDeviceResult { OrderId = 7, ProcessId = 3, DeviceId = "D2", CreatedOn = DateTime.Now });

            device.AutoTested = 1;
            device.ManualTested = 1;
            device.DeviceIp = "127.0.0.1";
            // Only D1 gets both flags set; D2 keeps its defaults, which the test expects to read
            // back as Tested 0.
            Assert.True(service.UpdateLocalDeviceResult(device));

            var list = await new LocalTestResultService(NewContext()).GetLocalDeviceResultListAsync(d => d.OrderId == 7);
            // The test expects the rows back in insertion order.
            Assert.Equal(new[] { "D1", "D2" }, list.Select(d => d.DeviceId));
            Assert.Equal(1, list[0].Tested);
            Assert.Equal("127.0.0.1", list[0].DeviceIp);
            Assert.Equal(0, list[1].Tested);

            service.AddLocalTestResult(new LocalTestResult { OrderId = 7, CmdName = "ver", Value = "1.0", CreatedOn = DateTime.Now });
            // Truncating the device results is expected to clear the test results too, and
            // afterwards D1's id no longer names a row.
            Assert.True(service.TruncateLocalDeviceResult());
            Assert.Empty(service.GetLocalTestResultList(t => true));
            Assert.False(service.DeleteLocalDeviceResult(device.Id));
        }

        [Fact]
        public async Task Settings_are_added_found_by_name_and_updated()
        {
            var service = new SettingService(NewContext());
            // The test expects AddSetting and UpdateSetting to return 1 for the one row each
            // writes.
            Assert.Equal(1, await service.AddSetting(new Setting { Name = "WLANNet", Value = "wlan0" }));

            var reader = new SettingService(NewContext());
            var setting = await reader.GetSetting(s => s.Name == "WLANNet");
            Assert.Equal("wlan0", setting.Value);

            setting.Value = "wlan1";
            Assert.Equal(1, await reader.UpdateSetting(setting));
            Assert.Equal("wlan1", (await new SettingService(NewContext()).GetSetting(s => s.Name == "WLANNet")).Value);
            Assert.Null(await reader.GetSetting(s => s.Name == "none"));
        }
    }
}
