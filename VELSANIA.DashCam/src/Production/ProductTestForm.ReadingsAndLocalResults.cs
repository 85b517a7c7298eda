/*
 * Reads test values from a device's HTTP interface, grades them against an expected value, and
 * stores and uploads the results per product. Both query methods use ifetchType to pick XML,
 * plain-text or JSON parsing, and return a string that starts with "1" for pass or "0" for fail,
 * optionally followed by ";" and the reading. SaveLocalTestResult and SaveLocalDeviceResult keep
 * one local row per product and command, and one per device, scoped to the form's ProcessId.
 * SubmitLocalTestResult then reads those rows back, checks that every command in Cmdlist has a
 * row, uploads complete products, and deletes their local rows once the upload succeeds.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using System.Net;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using Serilog;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Sends one GET to httpip + httpcmd and grades the reply according to ifetchType, cmdKey
        /// and okValue. The result is "1;value" or "0;value", a bare "1" or "0", or an empty
        /// string. A failed request and any parse or conversion error are rethrown to the caller.
        /// </summary>
        private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // Stays null only if the request throws, and that case never reaches the parsing
            // block.
            string result = null;

            try
            {
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                // HTTP/1.0 without keep-alive, so every query opens a new connection and the
                // device closes it after the reply.
                wReq.ProtocolVersion = HttpVersion.Version10;
                wReq.KeepAlive = false;
                HttpWebResponse wResp = (HttpWebResponse)wReq.GetResponse();
                Stream s = wResp.GetResponseStream();
                StreamReader sr = new StreamReader(s);

                result = sr.ReadToEnd();
                wResp.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // A reply that is read but empty or unmatched ends up as "0", while exceptions raised
            // below are rethrown rather than turned into "0".
            try
            {
                if (result != null)
                {
                    // XML replies are cut after the closing root tag, so any bytes the device
                    // sends after the document do not break LoadXml. For example,
                    // "<Function><A>1</A></Function>xyz" becomes "<Function><A>1</A></Function>".
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        string removestr = "</Function>";
                        string firstnodestr = "Function/";
                        // The root is Function by default, and LIST is used when no "</Function>"
                        // appears; firstnodestr becomes the XPath prefix for the key lookups.
                        int index = result.IndexOf(removestr);
                        if (index < 0)
                        {
                            removestr = "</LIST>";
                            firstnodestr = "LIST/";
                        }
                        index = result.IndexOf(removestr) + removestr.Length;
                        result = result.Substring(0, index);

                        XmlDocument xd = new XmlDocument();
                        xd.LoadXml(result);
                        // An empty cmdKey skips every lookup and falls through to the final "0".
                        if (cmdKey != "")
                        {
                            if (cmdKey.Contains(";"))
                            {
                                // Several keys separated by ';' are read, and their texts are
                                // joined with spaces after "1;". For example, keys "A;B" with
                                // texts "x" and "y" give "1;x y".
                                string[] cl = cmdKey.Split(";");
                                string vals = "";
                                for (int i = 0; i < cl.Count(); i++)
                                {
                                    string xn = firstnodestr + cl[i];
                                    XmlNode xnode = xd.SelectSingleNode(xn);
                                    // Values are collected only when okValue is empty, and keys
                                    // that are not found are skipped; if nothing is collected, the
                                    // empty string is returned.
                                    if (xnode != null && String.IsNullOrEmpty(okValue))
                                    {
                                        if (vals == "")
                                        {
                                            vals = "1;" + xnode.InnerText.ToString();
                                        }
                                        else
                                        {
                                            vals = vals + " " + xnode.InnerText.ToString();
                                        }
                                    }
                                }
                                return vals;
                            }
                            else
                            {
                                // A single key with an empty okValue passes whenever the node
                                // exists, and otherwise the node text must equal okValue exactly.
                                string xn = firstnodestr + cmdKey;
                                XmlNode xnode = xd.SelectSingleNode(xn);
                                if (xnode != null)
                                {
                                    if (String.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + xnode.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (xnode.InnerText.ToString() == okValue)
                                        {
                                            return "1;" + xnode.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0;" + xnode.InnerText.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // A missing node returns a bare "0" with no reading attached.
                                    return "0";
                                }
                            }
                        }

                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        // With no expected value, any reply that contains the text "error" fails;
                        // otherwise the value after the first '=' is reported.
                        if (String.IsNullOrEmpty(okValue))
                        {
                            if (result.Contains("error"))
                            {
                                return "0;";
                            }
                            else
                            {
                                // With keys separated by ';', the first reply line that contains
                                // any key and has exactly two '=' characters is reported as the
                                // first word after the first '=' plus the text after the second
                                // '='. For example, "fw = V1 build = 7" gives "1;V1 7".
                                if (cmdKey != "" && cmdKey.Contains(";"))
                                {
                                    string[] cl = cmdKey.Split(";");

                                    string[] cmdlines = result.Split("\n");
                                    foreach (var cmdline in cmdlines)
                                    {
                                        foreach (var cs in cl)
                                        {
                                            if (cmdline.Contains(cs))
                                            {
                                                if (cmdline.Split('=').Length == 3)
                                                {
                                                    if (cmdline.Split("=")[1].Trim().Split(' ').Length != 0)
                                                    {
                                                        return "1;" + cmdline.Split("=")[1].Trim().Split(' ')[0] + " " + cmdline.Split("=")[2].Trim();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // This fallback also runs when no keyed line matched. For example,
                                // "Version=1.2" gives "1;1.2"; a reply with no '=' throws here,
                                // and the exception goes to the caller.
                                return "1;" + result.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            // The whole reply must equal okValue for a bare "1"; otherwise the
                            // reply is checked line by line against cmdKey.
                            if (result == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                string[] cmdlines = result.Split("\n");
                                foreach (var cmdline in cmdlines)
                                {
                                    // Only the text before the first '$' on each line is examined,
                                    // so "volt=3.7$extra" is graded as "volt=3.7".
                                    string cmdName = cmdline.Split("$")[0];

                                    // The key match is case-insensitive and by substring, and the
                                    // first matching line decides the result.
                                    if (cmdKey.Length > 0 && cmdName.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        // A leading '>' or '<' means a decimal threshold that
                                        // includes its bound. For example, okValue ">3.5" with
                                        // "volt=3.7" returns "1;3.7", and with "volt=3.2" returns
                                        // "0;3.2".
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            if (Convert.ToDecimal(cmdName.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(cmdName.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(cmdName.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            if (Convert.ToDecimal(cmdName.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(cmdName.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(cmdName.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")
                                        {
                                            // "{a,b}" drops the first and last characters and
                                            // splits on commas; the line passes only if it
                                            // contains every listed part. The reported value is
                                            // everything after the first '='.
                                            var tempcs = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool fg = true;
                                            for (int i = 0; i < tempcs.Count(); i++)
                                            {
                                                fg = fg && cmdName.Contains(tempcs[i]);
                                            }
                                            if (fg)
                                            {
                                                return "1;" + cmdName.Substring(cmdName.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                return "0;" + cmdName.Substring(cmdName.IndexOf("=") + 1);
                                            }
                                        }
                                        else
                                        {
                                            // Without a prefix, the trimmed text after the first
                                            // '=' must equal okValue exactly.
                                            if (cmdName.Split("=")[1].Trim() == okValue)
                                            {
                                                return "1;" + okValue;
                                            }
                                            else
                                            {
                                                return "0;" + cmdName.Split("=")[1].Trim();
                                            }
                                        }
                                    }
                                }
                                // Reached when no line matched cmdKey. Here okValue is treated as
                                // plain text to find anywhere in the reply, and the reported value
                                // is cmdparam1, which is used nowhere else.
                                if (okValue.Length > 0 && result.Contains(okValue))
                                {
                                    return "1;" + cmdparam1;
                                }
                                else
                                {
                                    return "0";
                                }

                            }
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        if (string.IsNullOrEmpty(result))
                        {
                            return "0";
                        }
                        // The cast assumes the reply is a JSON object; any other JSON throws and
                        // is rethrown.
                        JObject jsonresult = (JObject)JsonConvert.DeserializeObject(result);
                        // A top-level key is compared with okValue exactly, so an empty okValue
                        // passes only when the value's string form is empty.
                        if (jsonresult.ContainsKey(cmdKey))
                        {
                            if (jsonresult[cmdKey].ToString() == okValue)
                            {
                                return "1;" + jsonresult[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + jsonresult[cmdKey].ToString();
                            }
                        }
                        else if (jsonresult.ContainsKey("Result"))
                        {
                            // Otherwise the "Result" property is itself parsed as a JSON object
                            // string, and the keys are looked up inside it.
                            string strRet = jsonresult["Result"].ToString();

                            jsonresult = (JObject)JsonConvert.DeserializeObject(strRet);
                            if (cmdKey != "")
                            {
                                // Comma-separated keys form an all-must-pass check, and the whole
                                // Result string is returned. For example, okValue ">50" with keys
                                // "a,b" and {"a":60,"b":40} gives "0;" plus the Result string
                                // because b fails.
                                if (cmdKey.Contains(","))
                                {
                                    string[] cl = cmdKey.Split(",");
                                    for (int i = 0; i < cl.Count(); i++)
                                    {
                                        // Missing keys are skipped, and okValue prefixes other
                                        // than '>' and '!' impose no check, so those cases end in
                                        // "1;".
                                        if (jsonresult.ContainsKey(cl[i]))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                if (Convert.ToInt32(jsonresult[cl[i]].ToString()) >= Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {

                                                    continue;
                                                }
                                                else
                                                {
                                                    return "0;" + strRet;
                                                }
                                            }
                                            else if (okValue.Substring(0, 1) == "!")
                                            {
                                                // '!' fails the test as soon as any listed key
                                                // equals the number after it.
                                                if (Convert.ToInt32(jsonresult[cl[i]].ToString()) == Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {

                                                    return "0;" + strRet;
                                                }
                                            }
                                        }
                                    }
                                    // An empty okValue makes Substring throw as soon as a listed
                                    // key is found, and the catch rethrows it.
                                    return "1;" + strRet;
                                }
                                else
                                {
                                    // Side effect on form state: when is70Mail is set, the value
                                    // under the key named by ChannelJson_for70Mai is copied into
                                    // Channel_for70Mai before the key is graded.
                                    if (jsonresult.ContainsKey(ChannelJson_for70Mai) && is70Mail)
                                    {
                                        Channel_for70Mai = jsonresult[ChannelJson_for70Mai].ToString();
                                    }
                                    if (jsonresult.ContainsKey(cmdKey))
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1;" + jsonresult[cmdKey].ToString();
                                        }
                                        else
                                        {
                                            if (jsonresult[cmdKey].ToString() == okValue)
                                            {
                                                return "1;" + jsonresult[cmdKey].ToString();
                                            }
                                            else
                                            {
                                                return "0;" + jsonresult[cmdKey].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        return "0";
                    }

                    // Also covers XML with an empty cmdKey, a JSON reply that has neither the key
                    // nor "Result", and an unknown ifetchType.
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes three readings about 200 ms apart, averages them, and grades the average. It waits
        /// at least 800 ms in total, and every HTTP call blocks its thread.
        /// </summary>
        private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            decimal sumnum = 0;
            await Task.Delay(200);
            int testtime = 0;
            // The divisor below is fixed at 3, so a reading that adds nothing still lowers the
            // average.
            while (testtime < 3)
            {

                string result = null;
                try
                {
                    HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    wReq.ProtocolVersion = HttpVersion.Version10;
                    wReq.KeepAlive = false;
                    HttpWebResponse wResp = (HttpWebResponse)wReq.GetResponse();
                    Stream s = wResp.GetResponseStream();
                    StreamReader sr = new StreamReader(s);

                    result = sr.ReadToEnd();
                    wResp.Close();
                }
                catch (Exception)
                {
                    // A failed request ends the reading and reaches the caller, which reports the
                    // command as failed. A reply that fails to parse still counts, and adds zero.
                    testtime = testtime - 1;
                    throw;
                }

                try
                {
                    if (result != null)
                    {
                        // Unlike the single query, XML here is parsed without trimming and only
                        // under the Function root. Each matching reading adds 1, so the average is
                        // the share of matches: two matches out of three give about 0.6667.
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument xd = new XmlDocument();
                            xd.LoadXml(result);
                            var xn = "Function/" + cmdKey;
                            XmlNode xnode = xd.SelectSingleNode(xn);
                            if (xnode != null)
                            {
                                if (xnode.InnerText.ToString() == okValue)
                                {
                                    sumnum = sumnum + 1;
                                }
                                else
                                {
                                    sumnum = sumnum + 0;
                                }
                            }
                            else
                            {
                                sumnum = sumnum + 0;
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // With no okValue, the number after the first '=' of the whole reply
                            // is added; a non-numeric value throws, is logged below, and adds
                            // zero.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                sumnum = sumnum + Convert.ToDecimal(result.Split("=")[1].Trim());
                            }
                            else
                            {
                                string[] cmdlines = result.Split("\n");
                                foreach (var cmdline in cmdlines)
                                {
                                    // Every line that contains cmdKey, case-insensitively, adds
                                    // its value, so two matching lines in one reply both count in
                                    // that reading.
                                    if (cmdline.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        sumnum = sumnum + Convert.ToDecimal(cmdline.Split("=")[1].Trim());
                                    }
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            // JSON readings always add zero, so the average for JSON is 0.
                            sumnum = sumnum + 0;
                        }
                    }
                    else
                    {
                        sumnum = sumnum + 0;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    sumnum = sumnum + 0;
                }
                // Also runs after the third reading, so one last delay comes before the result.
                await Task.Delay(200);
                testtime++;
            }



            // Decimal division; for example, 3.6 + 3.7 + 3.8 = 11.1 gives 3.7.
            decimal r = sumnum / 3;
            // An empty okValue always passes and reports the average.
            if (string.IsNullOrEmpty(okValue))
            {
                return "1;" + r.ToString();
            }
            // '>' and '<' include their bound; for example, an average of 3.7 against "<4" gives
            // "1;3.7".
            if (okValue.Substring(0, 1) == ">")
            {
                if (r >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + r.ToString();
                }
                else
                {
                    return "0;" + r.ToString();
                }
            }
            if (okValue.Substring(0, 1) == "<")
            {
                if (r <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + r.ToString();
                }
                else
                {
                    return "0;" + r.ToString();
                }
            }
            else
            {
                // A leading '=' is optional: "=1" and "1" are both compared with 1.
                if (r == Convert.ToDecimal(okValue.TrimStart('=')))
                {
                    return "1;" + r.ToString();
                }
                else
                {
                    return "0;" + r.ToString();
                }
            }
        }

        /// <summary>
        /// Inserts or updates the device row keyed by device ID, order and ProcessId. A null bar
        /// code is stored as "".
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            LocalDeviceResult model = new LocalDeviceResult
            {
                OrderId = orderId,
                ProcessId = Convert.ToInt32(ProcessId),
                DeviceIp = deviceIp,
                DeviceId = deviceId,
                DeviceBarNo = !string.IsNullOrEmpty(deviceBarNo) ? deviceBarNo : "",
                Tested = tested,
                AutoTested = autoTested,
                ManualTested = manualTested,
                CreatedOn = DateTime.Now
            };
            // ProcessId is a string field and is converted to an int here and in every query
            // below; a non-numeric value throws.
            var oldresults = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
            if (oldresults == null || oldresults.Count == 0)
            {
                _localTestResultService.AddLocalDeviceResult(model);
            }
            else
            {
                // Every matching row is overwritten; their Id, OrderId, ProcessId and CreatedOn
                // keep their old values.
                foreach (var oldresult in oldresults)
                {
                    oldresult.ManualTested = model.ManualTested;
                    oldresult.AutoTested = model.AutoTested;
                    oldresult.Tested = model.Tested;
                    oldresult.DeviceIp = model.DeviceIp;
                    oldresult.DeviceBarNo = model.DeviceBarNo;
                    _localTestResultService.UpdateLocalDeviceResult(oldresult);
                }
            }
        }

        /// <summary>
        /// Save Local Test Result
        /// </summary>
        private async Task SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            // Keeps at most one row per product, command name and process: earlier rows are
            // deleted, then the new one is added.
            LocalTestResult model = new LocalTestResult
            {
                OrderId = orderId,
                DeviceModeId = deviceModeId,
                ProcessId = Convert.ToInt32(ProcessId),
                ProductId = productId,
                OrderSort = orderSort,
                CmdName = cmdName,
                SendCmd = sendCmd,
                BarCode = !string.IsNullOrEmpty(barCode) ? barCode : "",
                Value = value,
                CmdValue = cmdvalue,
                TestMethod = testMethod,
                CreatedOn = DateTime.Now
            };
            // The match ignores OrderId and DeviceModeId, so re-testing a command in another order
            // replaces its earlier row.
            var exists = await _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == productId && t.CmdName == cmdName
            && t.ProcessId == Convert.ToInt32(ProcessId));

            foreach (var item in exists)
            {
                _localTestResultService.DeleteLocalTestResult(item.Id);
            }
            _localTestResultService.AddLocalTestResult(model);
        }

        /// <summary>
        /// Uploads the stored results of one product. Every command in Cmdlist except TestMethod 3
        /// must have a stored row first. Afterwards it shows a message that depends on which
        /// products uploaded, failed or were incomplete.
        /// </summary>
        private async Task SubmitLocalTestResult(int orderId, int deviceModelId, string productId)
        {
            // Commands with TestMethod 3 are not required for completeness.
            var testlist = Cmdlist.Where(t => t.TestMethod != 3).ToList();
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var productList = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProductId == productId && t.ProcessId == Convert.ToInt32(ProcessId));
           
            // The query above is already filtered by productId, so pl holds at most one ID.
            var pl = productList.Select(t => t.ProductId).Distinct().ToList();
            string errorlist = null;
            string nofinishlist = null;
            bool hasuploadOK = false;
            // errorlist stays null only when there are no stored rows; "" then means no upload has
            // failed yet, which the final check relies on.
            if (pl.Count > 0)
            {
                errorlist = "";
            }
            foreach (var product in pl)
            {
                var deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                // listDetail is a form field that is cleared per product and passed as
                // model.Details, so it is shared state.
                listDetail.Clear();
                bool IsPass = false;
                // A deferred query, evaluated again each time it is enumerated below; rows are
                // ordered by OrderSort.
                var detailResults = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t => new ResultModel
                {
                    Cmd = t.CmdName,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue
                });
                bool hasAllCmd = true;
                for (int i = 0; i < testlist.Count; i++)
                {
                    SolutionCmdModel scm = testlist[i];
                    if (scm == null || scm.CmdName == null)
                        continue;
                    string tempname = scm.CmdName;
                    // Only the first missing command matters: the product is added once to
                    // nofinishlist and the loop stops. With an empty command list, hasAllCmd stays
                    // true.
                    hasAllCmd = Array.Exists(detailResults.ToArray().Select(a => a.Cmd).ToArray(), element => element == tempname);

                    if (!hasAllCmd)
                    {
                        if (nofinishlist == null)
                        {
                            nofinishlist = product;
                            break;
                        }
                        else
                        {
                            if (nofinishlist.Contains(product))
                                break;
                            nofinishlist = nofinishlist + "," + product;
                        }
                        break;
                    }
                }
                if (hasAllCmd)
                {

                    // The product fails if any command row has Value "0"; every other value counts
                    // as a pass.
                    IsPass = !detailResults.Any(t => t.Value == "0");
                    var results = JsonConvert.SerializeObject(detailResults);
                    listDetail.Add(new TestResultDetailModel
                    {
                        IsPass = IsPass,
                        ProductId = product,
                        BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                        Result = results
                    });
                    if (listDetail.Count != 0)
                    {
                        TestResultModel model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        model.IsPass = IsPass;
                        model.Details = listDetail;
                        // token is the form's session value passed along with the upload.
                        bool hasUploaded = await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model);

                        // Local rows are removed only after a successful upload; after a failed
                        // upload they stay, so a later call can retry.
                        if (hasUploaded)
                        {
                            hasuploadOK = true;
                            var localResults = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId
                            && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId == product);
                            foreach (var item in localResults)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(item.Id);
                            }
                            // The device row is deleted at once, but its IP is removed from the
                            // global list 3000 ms later; the delay is not awaited.
                            if (deviceResult != null)
                            {
                                _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                                DelayedFunction.ExecuteAfterDelayAsync(() => {
                                    GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                                     }, 3000);
                            }
                        }
                        else
                        {
                            // Failed products are collected with commas, and a product already
                            // listed is not added again.
                            if (errorlist == null)
                                errorlist = product;
                            else if (!errorlist.Contains(product))
                                errorlist = errorlist + "," + product;
                        }
                    }
                }
            }
            // The success branch needs at least one stored product, no failed uploads and at least
            // one successful upload.
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                // Some products were still incomplete, so the grids are not cleared and a 10
                // second message lists them.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show(@"有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    // The grid lists are cleared and rebound on the UI thread, under
                    // lockerlistdevice. This is skipped when the form has no window handle.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            listResultModel.Clear();
                            listManulResultModel.Clear();
                            dtGridView.Refresh();
                            dtManual.Refresh();
                            lock (lockerlistdevice)
                            {
                                BindAfterUploadLocal();
                            }

                            AutoClosingMessageBox.Show("测试结果提交成功!", "提示", 3000);
                        }));
                    }

                }
            }
            else
            {
                // Failed uploads are reported together with any incomplete products in a single 10
                // second message.
                if (errorlist != null && errorlist.Length > 0)
                {
                    if (nofinishlist != null && nofinishlist.Length > 0)
                    {

                        AutoClosingMessageBox.Show(@"产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                    }
                    else
                    {

                        AutoClosingMessageBox.Show(@"产品ID：" + errorlist + "提交失败!", "提示", 10000);
                    }

                }
                else
                {
                    // With no failures, only the incomplete products are reported; when there were
                    // no stored rows at all, no message is shown.
                    if (nofinishlist != null && nofinishlist.Length > 0)
                    {

                        AutoClosingMessageBox.Show(@"存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                    }
                }
            }
        }


    }
}
