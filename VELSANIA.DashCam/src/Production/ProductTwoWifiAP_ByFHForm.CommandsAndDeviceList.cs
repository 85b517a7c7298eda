/*
 * Runs device test commands over HTTP and keeps each device's test results in a local store until
 * they are uploaded. The two AutoTest methods fetch a device URL and read the reply as XML, plain
 * text or JSON, depending on the form's ifetchType field. They return a string such as "1;value"
 * for a pass or "0;value" for a failed check. The local save methods write device rows and
 * per-command rows under the shared lockerDB lock. SubmitLocalTestResult later groups those rows
 * by product, uploads each complete set and deletes it locally once the server accepts it. Other
 * helpers load the order's device-ID query command, look up barcodes, register products against an
 * order and reload grid data.
 */
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using VELSANIA.DashCam.Comm;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System.Collections.Concurrent;
using DirectShowLib;


using System.Threading.Tasks;




namespace VELSANIA.DashCam.Production;

public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
{
    /// <summary>
    /// 根据url返回值，处理后返回的值
    /// AutoTestGetFWVersionCMD返回格式是 ok；值，如 ok；2.0.1.28      or err；1
    /// </summary>
    /// <param name="httpip">界面传过来的IP</param>
    /// <param name="httpcmd">需要访问的URL</param>
    /// <param name="cmdKey">需要截取的关键字</param>
    /// <param name="okValue">需要判断的正常值</param>
    /// <returns></returns>
    private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
    {
        string jsonString;
        int endIndex;
        string keyword;
        string xpathPrefix;
        XmlDocument doc;
        string[] keys;
        string result;
        int i;
        string newXPathExpression;
        XmlNode node;
        string returnvalue;
        // Results follow one convention: "1;value" means the reading passed, "0;value" means it
        // failed its check, and a bare "0" means nothing usable came back or an exception
        // (network, XML, parsing, index) was caught below.
        try
        {
            // The URL is the plain concatenation of httpip and httpcmd, so httpip must carry the
            // scheme and host. Each call opens a fresh request and reads the whole body as one
            // string, whatever its format.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
            // 设置使用HTTP/1.0协议发送请求
            request.ProtocolVersion = HttpVersion.Version10;
            // 禁用Keep-Alive
            request.KeepAlive = false;

            // 使用请求和HTTP设置获取响应
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            // 为响应创建一个数据流读取器
            StreamReader reader = new StreamReader(response.GetResponseStream()!);

            jsonString = reader.ReadToEnd();

            if (jsonString != null)
            {
                // ifetchType is a form field set outside this method and decides how the whole
                // body is parsed. A value matching none of the three branches falls through to the
                // final "0".
                if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                {
                    keyword = "</Function>";
                    xpathPrefix = "Function/";
                    // The reply may carry bytes after the root element, so the body is cut right
                    // after the first closing Function tag, or else after the first closing LIST
                    // tag. The XPath prefix follows the root that was found.
                    endIndex = jsonString.IndexOf(keyword);
                    if (endIndex >= 0)
                    {
                        //接受GetConnection的QUERY
                        endIndex = jsonString.IndexOf(keyword) + keyword.Length;
                    }
                    else
                    {
                        keyword = "</LIST>";
                        xpathPrefix = "LIST/";
                        endIndex = jsonString.IndexOf(keyword) + keyword.Length;
                    }
                    // For "<Function><Status>0</Status></Function>junk" the cut keeps everything
                    // up to and including "</Function>" and drops "junk", so LoadXml sees a single
                    // root.
                    jsonString = jsonString.Substring(0, endIndex);

                    // 创建XmlDocument对象并加载XML字符串
                    doc = new XmlDocument();
                    doc.LoadXml(jsonString);


                    // An empty cmdKey selects nothing and ends at the final return "0".
                    if (cmdKey != "")
                    {
                        // With several keys, the text of each node found is joined: the first gets
                        // the "1;" prefix and the rest follow after a space. For example, keys
                        // "Ssid;Pass" with texts "cam" and "123" give "1;cam 123". Texts are
                        // collected only when okValue is empty and missing nodes are skipped, so
                        // the result can be an empty string.
                        if (cmdKey.Contains(";"))
                        {
                            //多个要绑定的
                            keys = cmdKey.Split(";");  //输出["Key1", "Key2"]
                            result = "";

                            for (i = 0; i < keys.Count(); i++)
                            {
                                newXPathExpression = xpathPrefix + keys[i];
                                node = doc.SelectSingleNode(newXPathExpression);
                                if (node != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        if (result == "")
                                        {
                                            result = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            result = result + " " + node.InnerText.ToString();
                                        }
                                    }
                                }
                            }
                            return result;
                        }
                        else
                        {
                            // With a single key and no okValue, any text found passes. Otherwise
                            // the text must equal okValue exactly: with okValue "0", text "0"
                            // gives "1;0" and text "3" gives "0;3". A missing node returns "0".
                            newXPathExpression = xpathPrefix + cmdKey;
                            node = doc.SelectSingleNode(newXPathExpression);
                            if (node != null)
                            {
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    returnvalue = "1;" + node.InnerText.ToString(); ;
                                }
                                else
                                {
                                    if (node.InnerText.ToString() == okValue)
                                    {
                                        returnvalue = "1;" + node.InnerText.ToString(); ;
                                    }
                                    else
                                    {
                                        returnvalue = "0;" + node.InnerText.ToString(); ;
                                    }
                                }
                                return returnvalue;
                            }
                            return "0";
                        }
                    }
                }
                else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                {
                    // Without okValue the reply is read as a value, and any occurrence of "error"
                    // in it counts as a failure.
                    if (string.IsNullOrEmpty(okValue))
                    {
                        // 处理错误情况
                        if (jsonString.Contains("error"))
                        {
                            return "0;";
                        }

                        // For a list of keys, the first line that holds any key and has exactly
                        // two '=' signs wins. The first word after the first '=' is joined with
                        // the text after the second '=', so "ssid=cam chan=6" gives "1;cam 6".
                        if (cmdKey != "" && cmdKey.Contains(";"))
                        {
                            var lines = jsonString.Split("\n");
                            var keysplit = cmdKey.Split(";");
                            foreach (var line in lines)
                            {
                                foreach (var singlekey in keysplit)
                                {
                                    if (line.Contains(singlekey))
                                    {
                                        if (line.Split("=").Length == 3)
                                        {
                                            var firstvalue = line.Split("=")[1].Trim();
                                            if (firstvalue.Split(" ").Length > 0)
                                            {
                                                return "1;" + firstvalue.Split(" ")[0] + " " + line.Split("=")[2].Trim();
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        return "1;" + jsonString.Split("=")[1].Trim();
                    }
                    else
                    {
                        // A reply equal to okValue as a whole passes, with no value attached.
                        if (jsonString == okValue)
                        {
                            return "1";
                        }

                        var lines = jsonString.Split("\n");
                        foreach (var line in lines)
                        {
                            //先默认返回结果都是带等号
                            string test = line.Split("$")[0];
                            // Only the first line whose part before any '$' contains cmdKey,
                            // ignoring case, is judged. Its value is the text after the first '='.
                            if (cmdKey.Length > 0 && test.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // A leading '>' makes the rest of okValue a lower bound that the
                                // value may equal: line "rssi=-45" with ">-60" gives "1;-45". A
                                // non-numeric value throws and ends as "0".
                                if (okValue.Substring(0, 1) == ">")
                                {
                                    //大于的时候，只判断数值大小
                                    if (Convert.ToDecimal(test.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1;" + Convert.ToDecimal(test.Split("=")[1].Trim());
                                    }
                                    else
                                    {
                                        return "0;" + Convert.ToDecimal(test.Split("=")[1].Trim());
                                    }

                                }
                                else if (okValue.Substring(0, 1) == "<")
                                {
                                    //小于的时候，只判断数值大小
                                    if (Convert.ToDecimal(test.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1;" + Convert.ToDecimal(test.Split("=")[1].Trim());
                                    }
                                    else
                                    {
                                        return "0;" + Convert.ToDecimal(test.Split("=")[1].Trim());
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "{")
                                {
                                    //这里只处理几个值的对比
                                    keys = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    var allContains = true;

                                    // 检查response中是否包含keys中的每一个元素
                                    for (i = 0; i < keys.Count(); i++)
                                    {
                                        allContains = allContains && test.Contains(keys[i]);
                                    }

                                    if (allContains)
                                    {
                                        return "1;" + test.Substring(test.IndexOf("=") + 1);
                                    }
                                    else
                                    {
                                        return "0;" + test.Substring(test.IndexOf("=") + 1);

                                    }
                                }
                                else
                                {
                                    // Any other okValue is compared exactly with the trimmed text
                                    // after the first '='.
                                    if (test.Split("=")[1].Trim() == okValue)
                                    {
                                        return "1;" + okValue;
                                    }
                                    return "0;" + test.Split("=")[1].Trim();
                                }
                            }
                        }
                        // When no line matched cmdKey, finding okValue anywhere in the reply still
                        // passes, but reports cmdparam1 instead of a value read from the device.
                        if (okValue.Length > 0)
                        {
                            if (jsonString.Contains(okValue))
                            {
                                //加上用户输入的值
                                return "1;" + cmdparam1;
                            }
                        }
                        return "0";
                    }

                }
                else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                {
                    // 定义要查找的关键字
                    if (string.IsNullOrEmpty(jsonString))
                    {
                        return "0";
                    }
                    // The reply must be a JSON object. Its cmdKey property is converted to a
                    // string and compared exactly with okValue.
                    var RegJson = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString)!;
                    if (RegJson.ContainsKey(cmdKey))
                    {
                        if (RegJson[cmdKey]!.ToString() == okValue)
                        {
                            return "1;" + RegJson[cmdKey]!.ToString();
                        }
                        return "0;" + RegJson[cmdKey]!.ToString();
                    }
                    else
                    {
                        // Without cmdKey, a reply holding both "result" and "info" passes only
                        // when info splits into exactly two comma-separated parts. The second part
                        // is reported, so info "ok,1.2.3" gives "1;1.2.3".
                        if (RegJson.ContainsKey("result")&& RegJson.ContainsKey("info"))
                        {
                            var values = RegJson["info"]!.ToString().Split(",");
                            if(values.Count() == 2)
                            {
                                return "1;" + values[1];
                            }
                            else
                            {
                                return "0;";
                            }
                        }
                    }
                    return "0";
                }
            }
            else
            {
                return "0";
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
            return "0";
        }
        return "0";
    }


    /// <summary>
    ///根据url返回值，处理后返回的值
    /// AutoTestGetFWVersionCMD返回格式是 ok；值，如 ok；2.0.1.28      or err；1
    /// </summary>
    /// <param name="httpip">界面传过来的IP</param>
    /// <param name="httpcmd">需要访问的URL</param>
    /// <param name="cmdKey">需要截取的关键字</param>
    /// <param name="okValue">需要判断的正常值</param>
    /// <returns></returns>
    private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
    {

        // Takes five readings of the same URL and judges their mean against okValue with the same
        // '>' and '<' rules as the single-reading method. The method contains no await, so it runs
        // to completion on the calling thread, including the pauses.
        string jsonString;
        decimal total = 0;
        decimal averageValue;
        // A failed request or parse is rethrown out of the loop, so one bad reading aborts the
        // whole average instead of producing "0".
        for (int i = 0; i < 5; i++)
        {
            jsonString = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);

                // 设置使用HTTP/1.0协议发送请求
                request.ProtocolVersion = HttpVersion.Version10;

                // 禁用Keep-Alive
                request.KeepAlive = false;

                // 使用请求和HTTP设置获取响应
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // 为响应创建一个数据流读取器
                StreamReader reader = new StreamReader(response.GetResponseStream()!);

                jsonString = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                i--;
                throw ex;
            }
            try
            {
                if (jsonString != null)
                {
                    // In XML mode a reading counts 1 when Function/cmdKey equals okValue and 0
                    // otherwise. The mean is therefore the share of matching readings, from 0 to
                    // 1.
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        // 创建XmlDocument对象并加载XML字符串
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(jsonString);

                        // 定义XPath表达式来选择接受元素
                        string newXPathExpression = $"Function/{cmdKey}";
                        // 选择接受元素
                        XmlNode node = doc.SelectSingleNode(newXPathExpression);
                        if (node != null)
                        {
                            if (node.InnerText.ToString() == okValue)
                            {
                                total += 1;
                            }
                            else
                            {
                                total += 0;
                            }
                        }
                        else
                        {
                            total += 0;
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        // In text mode without okValue, the value after the first '=' of the reply
                        // is summed. With okValue, every line containing cmdKey (ignoring case)
                        // adds its value, so two matching lines in one reply both count.
                        if (string.IsNullOrEmpty(okValue))
                        {
                            total += Convert.ToDecimal(jsonString.Split("=")[1].Trim());
                        }
                        else
                        {
                            var aa = jsonString.Split("\n");
                            foreach (var aaa in aa)
                            {
                                if (aaa.ToUpper().Contains(cmdKey.ToUpper()))
                                {
                                    total += Convert.ToDecimal(aaa.Split("=")[1].Trim());
                                }
                            }
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        // JSON replies add nothing, so in that mode the mean is always 0.
                        total += 0;
                    }
                }
                else
                {
                    total += 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Thread.Sleep blocks the calling thread for 60 ms between readings.
            Thread.Sleep(60);
        }

        // The divisor is fixed at 5. Readings 10, 12, 11, 9 and 13 total 55 and give 11, and with
        // okValue ">10" the result is "1;11".
        averageValue = total / 5;
        if (string.IsNullOrEmpty(okValue))
        {
            return "1;" + averageValue;
        }
        if (okValue.Substring(0, 1) == ">")
        {
            //大于的时候，只判断数值大小
            if (averageValue >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
            {
                return "1;" + averageValue;
            }
            else
            {
                return "0;" + averageValue;
            }
        }
        else if (okValue.Substring(0, 1) == "<")
        {
            //小于的时候，只判断数值大小
            if (averageValue <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
            {
                return "1;" + averageValue;
            }
            else
            {
                return "0;" + averageValue;
            }
        }
        else
        {
            // Any other okValue, with leading '=' signs removed, must equal the mean exactly. In
            // XML mode okValue "1" therefore passes only when all five nodes read "1".
            if (averageValue == Convert.ToDecimal(okValue.TrimStart('=')))
            {
                return "1;" + averageValue;
            }
            else
            {
                return "0;" + averageValue;
            }
        }
    }

    private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
    {

        // Upserts the device's status row, keyed by device ID, order and the form's ProcessId.
        // Matching rows get the new flags, IP and barcode; otherwise a new row is added. A null or
        // empty barcode is stored as an empty string.
        LocalDeviceResult deviceResultsModel = new LocalDeviceResult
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
        // lockerDB serialises this lookup-then-write with the other lockerDB sections in this
        // form, so two concurrent saves do not both find no row and both insert.
        lock (lockerDB)
        {
            var dbdeviceResultModel = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
            if (dbdeviceResultModel != null && dbdeviceResultModel.Count > 0)
            {
                foreach (var item in dbdeviceResultModel)
                {
                    // CreatedOn of an existing row is kept; only the test flags, IP and barcode
                    // are overwritten.
                    item.ManualTested = deviceResultsModel.ManualTested;
                    item.AutoTested = deviceResultsModel.AutoTested;
                    item.Tested = deviceResultsModel.Tested;
                    item.DeviceIp = deviceResultsModel.DeviceIp;
                    item.DeviceBarNo = deviceResultsModel.DeviceBarNo;
                    _localTestResultService.UpdateLocalDeviceResult(item);
                }
            }
            else
            {
                _localTestResultService.AddLocalDeviceResult(deviceResultsModel);
            }
        }
    }

    /// <summary>
    /// Declared async void but it never awaits, so it finishes before returning. Errors are logged
    /// inside and never reach the caller.
    /// </summary>
    private async void SaveLocalTestResult(int orderId, int deviceModeId
        , string productId, string cmdName, string sendCmd, string value, string cmdvalue,int orderSort, int testMethod, string barCode)
    {
        try
        {
            // Replaces earlier results for the same product, command name and process: they are
            // deleted before the new row is added. The match ignores the order ID, so rows from
            // any order are replaced.
            LocalTestResult testResultsModel = new LocalTestResult
            {
                OrderId = orderId,
                DeviceModeId = deviceModeId,
                ProcessId = Convert.ToInt32(ProcessId),
                ProductId = productId,
                OrderSort=orderSort,
                CmdName = cmdName,
                SendCmd = sendCmd,
                BarCode = !string.IsNullOrEmpty(barCode) ? barCode : "",
                Value = value,
                CmdValue = cmdvalue,
                TestMethod = testMethod,
                CreatedOn = DateTime.Now
            };
            lock (lockerDB)
            {
                // await is not allowed inside a lock body, so the async query is waited on with
                // .Result while the lock is held.
                var datalist = _localTestResultService.GetLocalTestResultListAsync(t =>
                                                        t.ProductId == productId && t.CmdName == cmdName && t.ProcessId == Convert.ToInt32(ProcessId)).Result;
                foreach(var data in datalist)
                {
                    _localTestResultService.DeleteLocalTestResult(data.Id);
                }
                _localTestResultService.AddLocalTestResult(testResultsModel);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }
    /// <summary>
    /// 只会提交TestMethod不等于3的测试覆盖结果
    /// </summary>
    private async Task SubmitLocalTestResult(int orderId, int deviceModelId, string productId, int indexgrid)
    {
        // Commands with TestMethod 3 are not required. Every other command in Cmdlist must have a
        // stored result before a product is uploaded.
        List<SolutionCmdModel> testlist = Cmdlist.Where(t => t.TestMethod != 3).ToList();
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();


        var ProductList = await _localTestResultService.GetLocalTestResultListAsync(t =>
                             t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProductId == productId && t.ProcessId == Convert.ToInt32(ProcessId)                                 );
        // The query already filters on productId, so devicelist holds that single ID or is empty.
        var devicelist = ProductList.Select(t => t.ProductId).Distinct().ToList();

        //表示有多个product提交的时候，有错误的情况，全部的列表
        string errorlist = null;
        string nofinishlist = null;
        bool hasuploadOK = false;
        // errorlist changes from null to "" once there is a product. The final branch uses this to
        // tell "nothing to submit" apart from "submitted without errors".
        if (devicelist.Count() > 0)
        {
            errorlist = "";
        }
        foreach (var product in devicelist)
        {
            var deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));

            // listDetail is a shared form field and is cleared per product, so each upload carries
            // only that product's detail.
            listDetail.Clear();
            string jsonString = ""; // JSON 响应字符串

            bool isPass = false;
            bool hasallTest = true;  //输出是否所有cmd都有测试结果
            // alltestlist is a deferred query, ordered by OrderSort with CmdName exposed as Cmd.
            // It is re-run over ProductList each time it is enumerated below.
            var alltestlist = ProductList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t =>
            {
                return new ResultModel
                {
                    Cmd = t.CmdName,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue
                };
            });
            // At the first required command with no stored result, the product joins nofinishlist
            // and the scan stops with hasallTest false. With an empty testlist, hasallTest stays
            // true.
            for(var i = 0;i< testlist.Count;i++)
            {
                var test = testlist[i];
                if (test != null &&　test.CmdName!=null)
                { 
                    string tempname = test.CmdName;
                    hasallTest = Array.Exists(alltestlist.Select(a => a.Cmd!).ToArray(), element => element == tempname);
                    if (!hasallTest)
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
                            else
                            {
                                nofinishlist = nofinishlist + "," + product;
                                break;
                            }
                        }
                    }
                }
            }
            if (hasallTest)
            {
                // A product passes unless some stored Value is exactly "0". The detail's Result is
                // the ordered result list serialised as JSON.
                isPass=!(alltestlist.Any(t => t.Value == "0"));
                jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(alltestlist);
                listDetail.Add(new TestResultDetailModel
                {
                    IsPass = isPass,
                    ProductId = product,
                    BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                    Result = jsonString,
                });

                if (listDetail.Count != 0)
                {
                    TestResultModel model = new TestResultModel
                    {
                        OrderId = orderId,
                        DeviceModeId = deviceModelId,
                        ProcessId = Convert.ToInt32(ProcessId),
                        ProductId = product,
                        BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                        IsPass = isPass,
                        Details = listDetail
                    };


                    // On success the product's local test rows and its device row are deleted, so
                    // it is not uploaded again. A rejected upload keeps them and adds the product
                    // to errorlist.
                    if (await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model))
                    {
                        hasuploadOK = true;
                        var datalist = await _localTestResultService.GetLocalTestResultListAsync(t =>
                                   t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId)
                                    && t.ProductId == product);
                        foreach (var data in datalist)
                        {
                            await _localTestResultService.DeleteLocalTestResultAsync(data.Id);
                        }

                        if (deviceResult != null)
                        {
                            _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                            DelayedFunction.ExecuteAfterDelayAsync(() =>
                            {
                                GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                            }, 3000);   //延后3S读取,防止在更新函数为更新完成就重读了新的列表
                        }
                    }
                    else
                    {
                        if (errorlist == null)
                        {
                            errorlist = product;
                        }
                        else
                        {
                            if (!errorlist.Contains(product))
                            {
                                errorlist = errorlist + "," + product;
                            }
                        }
                    }
                }
            }
        }
        // The success message needs products, no failures and at least one upload that worked.
        // Otherwise failures are reported, then unfinished products. With no stored rows at all,
        // nothing is shown.
        if (errorlist != null && errorlist == "" && hasuploadOK )
        {
            if (nofinishlist != null && nofinishlist.Length > 0)
            {
                AutoClosingMessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
            }
            else if (this.IsHandleCreated)
            {
                // Grid work is sent to the UI thread and skipped while the window handle does not
                // exist. indexgrid 1 or 2 selects which grid's result list is cleared.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (indexgrid == 1)
                    {
                        listResultModel.Clear();
                        dtGridView1.Refresh();

                        TipMessage tip = new TipMessage("表格1的测试结果提交成功!", "提示", 3000, dtGridView1.Width / 2, this.Height / 2);
                        // The grid's top-left corner is converted to screen and then back to form
                        // coordinates. The tip is placed 30 px left of it and one tip height
                        // lower.
                        Point screenPoint = dtGridView1.PointToScreen(Point.Empty);
                        Point clientPoint = this.PointToClient(screenPoint);
                        tip.Location = new Point(clientPoint.X - 30, clientPoint.Y + tip.Size.Height);
                        tip.Show(this);
                    }
                    else if (indexgrid == 2)
                    {
                        listResultModel2.Clear();
                        dtGridView2.Refresh();

                        TipMessage tip = new TipMessage("表格2的测试结果提交成功!", "提示", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, this.Height / 2);
                        Point screenPoint = dtGridView2.PointToScreen(Point.Empty);
                        Point clientPoint = this.PointToClient(screenPoint);
                        tip.Location = new Point(clientPoint.X - 30, clientPoint.Y + tip.Size.Height);
                        tip.Show(this);
                    }
                }));
            }
        }
        else if (errorlist != null && errorlist.Length > 0)
        {
            if (nofinishlist != null && nofinishlist.Length > 0)
            {
                AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
            }
            else
            {
                AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示", 10000);
            }
        }
        else if (nofinishlist != null && nofinishlist.Length > 0)
        {
            AutoClosingMessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
        }
    }
    /// <summary>
    /// async void, so the caller cannot await it: QueryDeviceIDCMD and QueryDeviceIDKey may still
    /// hold earlier values right after it returns.
    /// </summary>
    private async void getDeviceIDCMD()
    {
        listdevice.Clear();
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        var querySolution = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Comm.Public.IsDecrypt);
        if (querySolution != null)
        {
            // An empty SendCmd or ReturnKey leaves the previous command or key in place.
            if (!string.IsNullOrEmpty(querySolution.SendCmd))
            {
                QueryDeviceIDCMD = querySolution.SendCmd;
            }
            if (!string.IsNullOrEmpty(querySolution.ReturnKey))
            {
                QueryDeviceIDKey = querySolution.ReturnKey;
            }
        }
    }
    private async Task<string> GetProductBarByIdAsync(string prdID)
    {
        try
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // lblOrderId.Text is parsed as the order ID. A non-numeric label throws and, like a
            // failed lookup or a missing barcode, yields "".
            var dbprd = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, int.Parse(lblOrderId.Text)); //获取产品信息
            if (dbprd != null)
            {
                if (dbprd.BarCode != null)
                {
                    return dbprd.BarCode;
                }
                else
                    return "";
            }
            else
            {
                return "";
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
            return "";
        }
    }

    private async void cleardeviceIP(string DeviceIP)
    {
        // Blanks the IP of the first entry with that IP instead of removing the entry, then
        // rebinds the grid and awaits indexLastIPGrid.
        var t1 = listdevice.Any(t => t.DeviceIP == DeviceIP);
        if (listdevice != null && listdevice.Count > 0 && t1)
        {
            LocalDevice deviceIPList = new LocalDevice();
            foreach (var item in listdevice)
            {
                if (item.DeviceIP == DeviceIP)
                {
                    //记住清理的值
                    item.DeviceIP = "";
                    break;
                }
            }
            BindGrid(listdevice);
            await indexLastIPGrid();
        }

    }
    private async void updatedeviceList(string DeviceIP, string deviceId, string devicebarno)
    {
    }
    private async Task indexLastIPGrid()
    {
    }
    private async Task<bool> AddProduct(string sorderID, string sproductID)
    {
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        ProductPostModel productModel = new ProductPostModel
        {
            OrderId = Convert.ToInt32(sorderID),
            BarCode = "",
            ProductId = sproductID
        };
        // Any reply other than "0" blocks the add. Its first ';' field is compared with sorderID,
        // and the second is shown as the other order: reply "12;A100" for order "15" reports A100.
        var IsValidProduct = await _productService.isInOrderValidProductAsync(httpClientFactory, token, productModel);
        if (IsValidProduct != "0")
        {
            if (IsValidProduct.Split(";")[0] == sorderID)
            {
                MessageBox.Show("设备已经在该订单里录入过!", "提示");
                return false;
            }
            else
            {
                if (IsValidProduct.Split(";")[0] != sorderID)
                {
                    MessageBox.Show("设备" + sproductID + "已经在另一个订单: " + IsValidProduct.Split(";")[1] + " 里录入过，请丢到一边!", "提示");
                    return false;
                }
            }
        }
        //申请录入通过后提交到后台
        if (await _productService.CreateProductAsync(httpClientFactory, token, productModel))
        {
            return true;
        }
        else
        {
            MessageBox.Show("添加失败!", "提示");
            return false;
        }
    }
    private void BindGrid(IList<LocalDevice> list)
    {
    }
    #region 通讯-结束      
    #region 设置产品测试结果并收集数据到本地
    /// <summary>
    /// 方法执行失败,测试结果为失败时,双击对应测试结果设置为通过  
    /// 描述:每个产品对应的测试项目
    /// </summary>
    private async void SetTestResult1(TestMethod testMethod, string DeviceID)
    {
        // Under lockerDB, reloads every stored result for DeviceID in the current process into
        // listResultModel, with Cmd holding SendCmd and Cmdname the command name, then refreshes
        // grid 1 on the UI thread. The list is replaced only when the window handle exists.
        lock (lockerDB)
        {
            var dbdatalist = _localTestResultService.GetLocalTestResultListAsync(t =>
                 t.ProductId == DeviceID && t.ProcessId== Convert.ToInt32(ProcessId)
            );
            if (this.IsHandleCreated)
            {
                listResultModel = dbdatalist.Result.Select(t => new ResultModel
                {
                    Cmd = t.SendCmd,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue,
                    Cmdname = t.CmdName,
                }).ToList();
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    dtGridView1.Refresh();
                }));
            }
        }
    }
    #endregion
    #endregion

}
