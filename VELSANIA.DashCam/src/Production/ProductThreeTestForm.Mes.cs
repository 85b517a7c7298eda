/*
 * Uploads the results of three test slots to an MES system, one method per slot, each pairing its
 * barcode field with its own GetTestNResult tuple. Each upload makes two MES calls in order: first
 * a test-detail record, then a pass/fail PCBA record carrying the operator's display name. The
 * second call runs only if the first one succeeds. Small wrappers create a new MESService for each
 * call, log the outcome and return either its success flag or its full result. The form's Dispose
 * override also lives here.
 */
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Returns true only when both MES records are accepted. Any exception from reading
        /// results, fetching the user or calling MES is logged and turned into false, so callers
        /// see a single failure signal.
        /// </summary>
        private async Task<bool> uploadTest1ResultTOMES(bool isOK)
        {
            try
            {
                // errCode is not part of the detail record. It is kept only for the NG PCBA upload
                // below.
                var (iClassName, Test_status, reasonCode, errCode) = GetTest1Result();

                //3.上传测试结果
                if (await SetTestDetailByMes(barCode1, resCode, iClassName, Test_status, reasonCode))
                {
                    // The user is fetched only after the detail upload succeeds, so a rejected
                    // detail record never triggers this lookup.
                    var currentUser = await _userInfoService.GetUserInfo();
                    // isOK is the caller's verdict and chooses the PCBA result, separately from
                    // the Test_status already sent in the detail record. On OK the error code is
                    // sent as an empty string.
                    if (isOK)
                    {
                        if (!await SetPcbaDataByMes(barCode1, resCode, currentUser.DisplayName, "OK", ""))
                            return false;
                    }
                    else
                    {
                        if (!await SetPcbaDataByMes(barCode1, resCode, currentUser.DisplayName, "NG", errCode))
                            return false;
                    }
                }
                else
                {
                    // A rejected detail record stops here, so no PCBA result is sent.
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("上传MES系统测试信息记录失败: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Runs the same two-call sequence as the slot 1 upload, but with barCode2 and
        /// GetTest2Result.
        /// </summary>
        private async Task<bool> uploadTest2ResultTOMES(bool isOK)
        {
            try
            {
                var (iClassName, Test_status, reasonCode, errCode) = GetTest2Result();

                //3.上传测试结果
                if (await SetTestDetailByMes(barCode2, resCode, iClassName, Test_status, reasonCode))
                {
                    var currentUser = await _userInfoService.GetUserInfo();
                    if (isOK)
                    {
                        if (!await SetPcbaDataByMes(barCode2, resCode, currentUser.DisplayName, "OK", ""))
                            return false;
                    }
                    else
                    {
                        if (!await SetPcbaDataByMes(barCode2, resCode, currentUser.DisplayName, "NG", errCode))
                            return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("上传MES系统测试信息记录失败: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Runs the same sequence again for slot 3, using barCode3 and GetTest3Result.
        /// </summary>
        private async Task<bool> uploadTest3ResultTOMES(bool isOK)
        {
            try
            {
                var (iClassName, Test_status, reasonCode, errCode) = GetTest3Result();

                //3.上传测试结果
                if (await SetTestDetailByMes(barCode3, resCode, iClassName, Test_status, reasonCode))
                {
                    var currentUser = await _userInfoService.GetUserInfo();
                    if (isOK)
                    {
                        if (!await SetPcbaDataByMes(barCode3, resCode, currentUser.DisplayName, "OK", ""))
                            return false;
                    }
                    else
                    {
                        if (!await SetPcbaDataByMes(barCode3, resCode, currentUser.DisplayName, "NG", errCode))
                            return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("上传MES系统测试信息记录失败: " + ex.Message);
                return false;
            }
        }

        #region MES接口

        /// <summary>
        /// Returns the whole CheckMESResult rather than a bool, so the caller can read ErrorMessage
        /// as well as Success.
        /// </summary>
        private async Task<CheckMESResult> CheckRoutePassedByMes(string sn, string resCode)
        {
            // A new MESService is created on each call here and in the two helpers below, so no
            // service state is kept between calls.
            MESService mesService = new MESService();
            var result = await mesService.CheckRoutePassedAsync(sn, resCode);
            if (result.Success)
                Log.Error("SN工序验证通过！");
            else
                Log.Error("SN工序验证失败: " + result.ErrorMessage);

            return result;
        }

        private async Task<bool> SetPcbaDataByMes(string sn, string resCode, string iOperater, string iResult, string iErrCode)
        {
            MESService mesService = new MESService();
            var result = await mesService.SetPcbaDataAsync(sn, resCode, iOperater, iResult, iErrCode);
            if (result.Success)
                Log.Error("上传产品测试结果成功！");
            else
                Log.Error("上传产品测试结果失败: " + result.ErrorMessage);

            // Only the Success flag leaves this method. The error message goes to the log but does
            // not reach the caller.
            return result.Success;
        }

        private async Task<bool> SetTestDetailByMes(string sn, string resCode, string iClassName, string iTestResult, string iTestDetail)
        {
            MESService mesService = new MESService();
            var result = await mesService.SetTestDetailAsync(sn, resCode, iClassName, iTestResult, iTestDetail);
            if (result.Success)
                Log.Error("上传MES系统测试信息记录成功！");
            else
                Log.Error("上传MES系统测试信息记录失败: " + result.ErrorMessage);

            return result.Success;
        }

        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, which is the explicit
            // Dispose path. The base call below runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
