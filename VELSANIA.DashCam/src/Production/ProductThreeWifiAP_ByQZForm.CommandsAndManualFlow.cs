/*
 * Runs the HTTP checks, the manual-test flow and the local result storage for a form that tests
 * devices side by side in three grids, dtGridView1 to dtGridView3. AutoTestCMD,
 * AutoTestGetFWVersionCMD and AutoTestAverageCMD each send a GET to a device and reduce the reply
 * to a result string. The shared ifetchType field decides whether the reply is parsed as XML,
 * key=value text or JSON. That string mostly begins with 1 for a pass or 0 for a fail, followed by
 * ';' and the value read. The ManualTestGrid*Next methods walk one grid to open its next pending
 * manual item; once every row has a result they send the closing device commands, submit the
 * result and free that grid's device slot. SumTestOK folds a grid's rows into automatic, manual
 * and overall flags and stores them through SaveLocalDeviceResult, and both database writers
 * serialise on lockerDB.
 */
using VELSANIA.DashCam.Comm;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : System.Windows.Forms.Form, IMessageReceiver
    {
        #region 指令逻辑集合

        /// <summary>
        /// 任务指令故障判断方法 httpip：IP地址 httpcmd：http指令 cmdparam1：指令参数（可以省略） cmdKey：取值接近名称(包含多个读取值通过分号隔开 可以为空，为空时取cgi的所有节点值) okValue：正确值
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <param name="cmdparam1"></param>
        /// <param name="cmdKey"></param>
        /// <param name="okValue"></param>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // Returns "1;value" on a pass, "0;value" or a bare "0" on a fail, and "-1" when the
            // request, parsing or a conversion throws. The multi-key XML case returns the joined
            // values or an empty string. The -1 is the only way a caller can tell a broken request
            // from a check that ran and failed.
            string output = null;
            try
            {
                // When cmdparam1 is one of the four placeholder tokens, the same token inside
                // httpcmd is replaced by the current local time in the matching format. cmdparam1
                // itself becomes that formatted string, which the text fallback further down can
                // echo back as the value. Any other cmdparam1 leaves httpcmd untouched and is used
                // only by that fallback.
                if (cmdparam1 == "date()")
                {
                    DateTime dateTime = DateTime.Now;
                    cmdparam1 = dateTime.ToString("yyyy-MM-dd");
                    httpcmd = httpcmd.Replace("date()", cmdparam1);
                }
                else if (cmdparam1 == "time()")
                {
                    DateTime dateTime = DateTime.Now;
                    cmdparam1 = dateTime.ToString("HH:mm:ss");
                    httpcmd = httpcmd.Replace("time()", cmdparam1);
                }
                else if (cmdparam1 == "datetime()")
                {
                    DateTime dateTime = DateTime.Now;
                    cmdparam1 = dateTime.ToString("yyyyMMddHHmmss");
                    httpcmd = httpcmd.Replace("datetime()", cmdparam1);
                }
                else if (cmdparam1 == "datetime$()")
                {
                    // The single clock reading becomes six '$'-separated fields, in year, month,
                    // day, hour, minute, second order, each zero-padded except the four-digit
                    // year.
                    DateTime dateTime = DateTime.Now;
                    cmdparam1 = dateTime.ToString("yyyy$MM$dd$HH$mm$ss");
                    httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
                }
                // httpip and httpcmd are joined with no separator, so httpip must carry scheme and
                // host, and httpcmd must start with whatever path separator the device expects.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                // A device that does not answer within ten seconds raises a WebException, which
                // the catch turns into -1. HTTP/1.0 with keep-alive off gives every command its
                // own connection.
                request.Timeout = 10 * 1000;
                request.KeepAlive = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                // The whole body is read into memory before the response is closed, so all later
                // parsing works on this string alone.
                output = reader.ReadToEnd();
                response.Close();

                if (output != null)
                {
                    // ifetchType is a form field, not a parameter, so the same command is
                    // interpreted according to whichever reply format is currently configured. A
                    // value outside the three cases falls through to the final return of 0.
                    switch (ifetchType)
                    {
                        case (int)(FetchType.ByXml): // httpcmd方式
                            // Everything after the closing root tag is cut off before parsing, so
                            // bytes the device appends after the document do not make LoadXml
                            // fail. Replies whose root is Function are searched under Function/.
                            string codeend = "</Function>";
                            string codestart = "Function/";
                            int endIndex = output.IndexOf(codeend);

                            //兼容单路
                            if (endIndex < 0)
                            {
                                codeend = "</LIST>";
                                codestart = "LIST/";
                                // Replies without </Function> fall back to a LIST root. If neither
                                // closing tag exists, IndexOf gives -1 and endIndex becomes 6, the
                                // length of </LIST> minus one. The six-character prefix that
                                // remains normally fails to parse, and the method returns -1 from
                                // the catch.
                                endIndex = output.IndexOf(codeend) + codeend.Length;
                            }
                            else
                            {
                                endIndex = output.IndexOf(codeend) + codeend.Length;
                            }

                            // endIndex already includes the closing tag's length, so the kept text
                            // ends exactly on the '>' of the root's closing tag.
                            output = output.Substring(0, endIndex);
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.LoadXml(output);//取cgi的指定节点值
                            // An empty cmdKey skips node lookup entirely, so the method ends with
                            // 0 even when the XML parsed.
                            if (cmdKey != "")
                            {
                                //组合多个节点
                                if (cmdKey.Contains(";"))
                                {
                                    // Each key becomes its own child path under the chosen root.
                                    // Found nodes are joined with spaces behind a single leading
                                    // 1, so keys A;B with texts x and y give "1;x y". Missing
                                    // nodes are skipped silently. When okValue is set nothing is
                                    // appended at all, so the result is an empty string rather
                                    // than 0.
                                    string[] code = cmdKey.Split(";");//取节点
                                    string value = "";
                                    for (int j = 0; j < code.Count(); j++)
                                    {
                                        string newcmdKey = codestart + code[j];
                                        XmlNode node = xmldoc.SelectSingleNode(newcmdKey);
                                        if (node != null && string.IsNullOrEmpty(okValue))
                                        {
                                            if (value == "")
                                            {
                                                value = "1" + ";" + node.InnerText.ToString();
                                            }
                                            else
                                            {
                                                value = value + " " + node.InnerText.ToString();
                                            }
                                        }
                                    }
                                    return value;
                                }
                                else
                                {
                                    // With no okValue, any node that is found passes and its text
                                    // is returned. Otherwise the node text must equal okValue
                                    // exactly, including case and surrounding whitespace.
                                    string newcmdKey = codestart + cmdKey;//取指定节点
                                    XmlNode node = xmldoc.SelectSingleNode(newcmdKey);
                                    if (node != null)
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1" + ";" + node.InnerText.ToString();
                                        }
                                        else if (node.InnerText.ToString() == okValue)
                                        {
                                            return "1" + ";" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0" + ";" + node.InnerText.ToString();
                                        }
                                    }
                                    else
                                    {
                                        // A missing node returns a bare 0 with no ';' or value
                                        // part, unlike the mismatch case above.
                                        return "0";
                                    }
                                }
                            }
                            break;
                        case (int)(FetchType.ByText): // webcmd方式
                            {
                                // Without okValue this branch only extracts a value. A reply
                                // containing the lowercase word error anywhere fails at once with
                                // "0;".
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    if (output.Contains("error"))
                                    {
                                        return "0" + ";";
                                    }
                                    else if (cmdKey != "" && cmdKey.Contains(";"))
                                    {
                                        // Only lines with exactly two '=' signs qualify. The first
                                        // word after the first '=' is returned together with the
                                        // text after the second '='. For the line ver=1.2 build=7
                                        // the parts are ver, "1.2 build" and "7", giving "1;1.2
                                        // 7". The first qualifying line in reply order wins,
                                        // whichever key it matched.
                                        string[] code = cmdKey.Split(";");//取节点
                                        string[] list = output.Split("\n");//取节点
                                        foreach (string item in list)
                                        {
                                            foreach (string item1 in code)
                                            {
                                                if (item.Contains(item1) && item.Split("=").Length == 3 && item.Split("=")[1].Trim().Split(" ").Length > 0)
                                                {
                                                    return "1" + ";" + item.Split("=")[1].Trim().Split(" ")[0] + " " + item.Split("=")[2].Trim();
                                                }
                                            }
                                        }
                                    }

                                    // Fallback for a single key, or when no line qualified: the
                                    // reply "temp=36\n" gives "1;36". A reply without any '='
                                    // makes index 1 out of range, which the catch turns into -1.
                                    return "1" + ";" + output.Split("=")[1].Trim();
                                }
                                else
                                {
                                    // An exact match of the whole reply passes with a bare 1 and
                                    // no value part.
                                    if (output == okValue)
                                    {
                                        return "1";
                                    }
                                    string[] list = output.Split("\n");
                                    foreach (string item in list)
                                    {
                                        // Lines are matched on cmdKey as a case-insensitive
                                        // substring, and the first matching line decides the
                                        // result; later lines are never examined. The first
                                        // character of okValue selects the rule: '>' for a
                                        // minimum, '<' for a maximum, '{' for a set of required
                                        // substrings, anything else for exact equality.
                                        if (cmdKey.Length > 0 && item.ToUpper().Contains(cmdKey.ToUpper()))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                // okValue ">3.5" with the line volt=3.8 compares 3.8
                                                // >= 3.5 and returns "1;3.8", so the bound is
                                                // inclusive. Convert.ToDecimal reads with the
                                                // current culture, and a value that is not a number
                                                // throws, ending in -1.
                                                if (Convert.ToDecimal(item.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "1" + ";" + Convert.ToDecimal(item.Split("=")[1].Trim());
                                                }
                                                else
                                                {
                                                    return "0" + ";" + Convert.ToDecimal(item.Split("=")[1].Trim());
                                                }
                                            }
                                            else if (okValue.Substring(0, 1) == "<")
                                            {
                                                // Same parsing as the minimum rule, with an
                                                // inclusive upper bound: okValue "<5" passes the
                                                // line cur=5 and returns "1;5".
                                                if (Convert.ToDecimal(item.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "1" + ";" + Convert.ToDecimal(item.Split("=")[1].Trim());
                                                }
                                                else
                                                {
                                                    return "0" + ";" + Convert.ToDecimal(item.Split("=")[1].Trim());
                                                }

                                            }
                                            else if (okValue.Substring(0, 1) == "{")
                                            {
                                                // okValue "{a,b}" has its first and last characters
                                                // dropped, leaving "a,b". Every part must occur
                                                // somewhere in the whole matched line, key included.
                                                // Either way, the value returned is everything after
                                                // the first '=', untrimmed.
                                                string[] valuenum = okValue.Substring(1, okValue.Length - 2).Split(',');//取节点
                                                bool result = true;
                                                for (int j = 0; j < valuenum.Count(); j++)
                                                {
                                                    result = result && item.Contains(valuenum[j]);
                                                }

                                                if (result == true)
                                                {
                                                    return "1" + ";" + item.Substring(item.IndexOf("=") + 1);
                                                }
                                                else
                                                {
                                                    return "0" + ";" + item.Substring(item.IndexOf("=") + 1);
                                                }

                                            }
                                            else if (item.Split("=")[1].Trim() == okValue)
                                            {
                                                return "1" + ";" + okValue;
                                            }
                                            else
                                            {
                                                return "0" + ";" + item.Split("=")[1].Trim();
                                            }
                                        }
                                    }
                                    // When no line mentioned cmdKey, a reply that merely contains
                                    // okValue still passes. The value part is then cmdparam1,
                                    // which holds the formatted time when a placeholder was used.
                                    if (okValue.Length > 0)
                                    {
                                        if (output.Contains(okValue))
                                        {
                                            return "1" + ";" + cmdparam1;
                                        }
                                    }
                                }
                                return "0";
                            }
                        case (int)(FetchType.ByJson): // API方式
                            // JSON replies must be objects; an array or other top-level value
                            // makes the cast throw, and the method returns -1.
                            if (string.IsNullOrEmpty(output))
                            {
                                return "0";
                            }
                            var jsonObj = (JObject)JsonConvert.DeserializeObject(output);
                            // A present key is compared by its string form against okValue, so
                            // numbers and booleans compare by their JSON text.
                            if (jsonObj.ContainsKey(cmdKey))
                            {
                                if (jsonObj[cmdKey].ToString() == okValue)
                                {
                                    return "1" + ";" + jsonObj[cmdKey].ToString();
                                }
                                else
                                {
                                    return "0" + ";" + jsonObj[cmdKey].ToString();
                                }
                            }
                            else
                            {
                                // Without the key, a reply holding both result and info is read as
                                // info split on commas. Exactly two parts pass with the second as
                                // the value, so info "name,1.0" gives "1;1.0". Any other count
                                // gives "0;", and a reply with neither shape falls through to 0.
                                if (jsonObj.ContainsKey("result") && jsonObj.ContainsKey("info"))
                                {
                                    string[] strfwv = jsonObj["info"].ToString().Split(",");
                                    if (strfwv.Count() == 2)
                                        return "1" + ";" + strfwv[1];

                                    else
                                        return "0" + ";";
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The full URL is logged, so a failed command can be traced to its device address.
                Serilog.Log.Error(httpip + httpcmd + " 指令出错： " + ex.Message);
                return "-1";
            }

            return "0";
        }

        /// <summary>
        /// 获取固件版本号
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <param name="cmdparam1"></param>
        /// <param name="cmdKey"></param>
        /// <param name="okValue"></param>
        private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // Reply handling and return format follow AutoTestCMD, with three differences. No date
            // or time placeholder is substituted. No timeout is set, so HttpWebRequest's default
            // applies. Any exception returns 0 instead of -1, so a failed request looks the same
            // as a failed check.
            string output = null;
            try
            {
                // HTTP/1.0 with keep-alive off, as in AutoTestCMD, so each call opens its own
                // connection.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                request.KeepAlive = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                output = reader.ReadToEnd();

                if (output != null)
                {
                    switch (ifetchType)
                    {
                        case (int)(FetchType.ByXml): // httpcmd方式
                            string codeend = "</Function>";
                            string codestart = "Function/";
                            // The XML handling matches AutoTestCMD: text after </Function> or,
                            // failing that, </LIST> is cut off, and keys are resolved under the
                            // matching root.
                            int endIndex = output.IndexOf(codeend);

                            //兼容单路
                            if (endIndex < 0)
                            {
                                codeend = "</LIST>";
                                codestart = "LIST/";
                                endIndex = output.IndexOf(codeend) + codeend.Length;
                            }
                            else
                            {
                                endIndex = output.IndexOf(codeend) + codeend.Length;
                            }

                            output = output.Substring(0, endIndex);
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.LoadXml(output);//取cgi的指定节点值
                            if (cmdKey != "")
                            {
                                //组合多个节点
                                if (cmdKey.Contains(";"))
                                {
                                    // With okValue set, no node is appended, so a multi-key
                                    // request yields an empty string, which is neither the 1 nor
                                    // the 0 form.
                                    string[] code = cmdKey.Split(";");//取节点
                                    string value = "";
                                    for (int j = 0; j < code.Count(); j++)
                                    {
                                        string newcmdKey = codestart + code[j];
                                        XmlNode node = xmldoc.SelectSingleNode(newcmdKey);
                                        if (node != null && string.IsNullOrEmpty(okValue))
                                        {
                                            if (value == "")
                                            {
                                                value = "1" + ";" + node.InnerText.ToString();
                                            }
                                            else
                                            {
                                                value = value + " " + node.InnerText.ToString();
                                            }
                                        }
                                    }
                                    return value;
                                }
                                else
                                {
                                    string newcmdKey = codestart + cmdKey;//取指定节点
                                    XmlNode node = xmldoc.SelectSingleNode(newcmdKey);
                                    if (node != null)
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1" + ";" + node.InnerText.ToString();
                                        }
                                        else if (node.InnerText.ToString() == okValue)
                                        {
                                            return "1" + ";" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0" + ";" + node.InnerText.ToString();
                                        }
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                            }
                            break;
                        case (int)(FetchType.ByText): // webcmd方式 webcmd比较特殊
                            {
                                // This no-okValue path reads the reply without stripping '$'
                                // suffixes, so a value taken here keeps anything after a '$'.
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    if (output.Contains("error"))
                                    {
                                        return "0" + ";";
                                    }
                                    else if (cmdKey != "" && cmdKey.Contains(";"))
                                    {
                                        string[] code = cmdKey.Split(";");//取节点
                                        string[] list = output.Split("\n");//取节点
                                        foreach (string item in list)
                                        {
                                            foreach (string item1 in code)
                                            {
                                                if (item.Contains(item1) && item.Split("=").Length == 3 && item.Split("=")[1].Trim().Split(" ").Length > 0)
                                                {
                                                    return "1" + ";" + item.Split("=")[1].Trim().Split(" ")[0] + " " + item.Split("=")[2].Trim();
                                                }
                                            }
                                        }
                                    }

                                    return "1" + ";" + output.Split("=")[1].Trim();
                                }
                                else
                                {
                                    if (output == okValue)
                                    {
                                        return "1";
                                    }
                                    string[] list = output.Split("\n");
                                    foreach (string item in list)
                                    {
                                        // Each line is cut at its first '$' before matching, so
                                        // fwver=1.0.3$extra is handled as fwver=1.0.3. A line
                                        // without '$' is used whole. Only the cut part is searched
                                        // for cmdKey, parsed and compared.
                                        string newitme = item.Split("$")[0];
                                        if (cmdKey.Length > 0 && newitme.ToUpper().Contains(cmdKey.ToUpper()))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                if (Convert.ToDecimal(newitme.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "1" + ";" + Convert.ToDecimal(newitme.Split("=")[1].Trim());
                                                }
                                                else
                                                {
                                                    return "0" + ";" + Convert.ToDecimal(newitme.Split("=")[1].Trim());
                                                }
                                            }
                                            else if (okValue.Substring(0, 1) == "<")
                                            {
                                                if (Convert.ToDecimal(newitme.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "1" + ";" + Convert.ToDecimal(newitme.Split("=")[1].Trim());
                                                }
                                                else
                                                {
                                                    return "0" + ";" + Convert.ToDecimal(newitme.Split("=")[1].Trim());
                                                }

                                            }
                                            else if (okValue.Substring(0, 1) == "{")
                                            {
                                                string[] valuenum = okValue.Substring(1, okValue.Length - 2).Split(',');//取节点
                                                bool result = true;
                                                for (int j = 0; j < valuenum.Count(); j++)
                                                {
                                                    result = result && newitme.Contains(valuenum[j]);
                                                }

                                                if (result == true)
                                                {
                                                    return "1" + ";" + newitme.Substring(newitme.IndexOf("=") + 1);
                                                }
                                                else
                                                {
                                                    return "0" + ";" + newitme.Substring(newitme.IndexOf("=") + 1);
                                                }

                                            }
                                            else if (newitme.Split("=")[1].Trim() == okValue)
                                            {
                                                return "1" + ";" + okValue;
                                            }
                                            else
                                            {
                                                return "0" + ";" + newitme.Split("=")[1].Trim();
                                            }
                                        }
                                    }
                                    // The fallback searches the uncut reply, so okValue can still
                                    // be found in text that follows a '$'.
                                    if (okValue.Length > 0)
                                    {
                                        if (output.Contains(okValue))
                                        {
                                            return "1" + ";" + cmdparam1;
                                        }
                                    }
                                }
                                return "0";
                            }
                        case (int)(FetchType.ByJson): // API方式
                            if (string.IsNullOrEmpty(output))
                            {
                                return "0";
                            }
                            var jsonObj = (JObject)JsonConvert.DeserializeObject(output);
                            if (jsonObj.ContainsKey(cmdKey))
                            {
                                if (jsonObj[cmdKey].ToString() == okValue)
                                {
                                    return "1" + ";" + jsonObj[cmdKey].ToString();
                                }
                                else
                                {
                                    return "0" + ";" + jsonObj[cmdKey].ToString();
                                }
                            }
                            else
                            {
                                // As in AutoTestCMD, a reply holding result and info with exactly
                                // two comma-separated info parts yields the second part.
                                if (jsonObj.ContainsKey("result") && jsonObj.ContainsKey("info"))
                                {
                                    string[] strfwv = jsonObj["info"].ToString().Split(",");
                                    if (strfwv.Count() == 2)
                                        return "1" + ";" + strfwv[1];

                                    else
                                        return "0" + ";";
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, without the URL, and the 0 returned matches an
                // ordinary failed check.
                Serilog.Log.Error(ex.Message);
                return "0";
            }

            return "0";
        }

        /// <summary>
        /// 自动测试平均值
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <param name="cmdKey"></param>
        /// <param name="okValue"></param>
        private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            // Samples the same URL five times and averages the readings. total collects either 1/0
            // scores or parsed numbers, depending on ifetchType. The method contains no await, so
            // all five requests and the pauses run on the calling thread before the task
            // completes.
            decimal total = 0;
            for (int i = 0; i < 5; i++)
            {
                string output = null;
                try
                {
                    // No timeout is set, so each sample can wait up to the request default. A
                    // request failure is rethrown, which ends the whole average rather than
                    // counting that sample as zero.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    request.ProtocolVersion = HttpVersion.Version10;
                    request.KeepAlive = false;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    Stream stream = response.GetResponseStream();
                    StreamReader reader = new StreamReader(stream);
                    output = reader.ReadToEnd();
                }
                catch (Exception ex)
                {
                    i--;
                    throw ex;
                }

                try
                {
                    if (output != null)
                    {
                        switch (ifetchType)
                        {
                            // XML replies are parsed whole, with no truncation after the root and
                            // only the Function/ root, unlike AutoTestCMD. Each sample scores 1
                            // when the node text equals okValue, so the average becomes a pass
                            // rate: three matches out of five give 0.6.
                            case (int)(FetchType.ByXml): // httpcmd方式
                                XmlDocument xmldoc = new XmlDocument();
                                xmldoc.LoadXml(output);//取cgi的指定节点值
                                string newcmdKey = "Function/" + cmdKey;//取指定节点
                                XmlNode node = xmldoc.SelectSingleNode(newcmdKey);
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
                                break;
                            case (int)(FetchType.ByText): // webcmd方式
                                {
                                    // Without okValue, the number after the first '=' of the whole
                                    // reply is added. With okValue, every line containing cmdKey
                                    // is added, so two matching lines in one reply both count
                                    // toward a sum that is still divided by five.
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        total += Convert.ToDecimal(output.Split("=")[1].Trim());
                                    }
                                    else
                                    {
                                        string[] list = output.Split("\n");
                                        foreach (string item in list)
                                        {
                                            if (item.ToUpper().Contains(cmdKey.ToUpper()))
                                            {
                                                total += Convert.ToDecimal(item.Split("=")[1].Trim());
                                            }
                                        }
                                    }
                                    break;
                                }
                            // JSON replies add nothing, so with that format the average is always
                            // 0.
                            case (int)(FetchType.ByJson): // API方式
                                total += 0;
                                break;
                        }
                    }
                    else
                    {
                        total += 0;
                    }
                }
                catch (Exception ex)
                {
                    // Parse and conversion errors are rethrown too, so one malformed reading
                    // abandons the remaining samples.
                    throw ex;
                }
                // A 60 ms pause separates samples. Thread.Sleep blocks the current thread for that
                // time.
                Thread.Sleep(60);
            }

            // Readings 10, 12, 11, 9 and 13 sum to 55 and average 11. With no okValue that returns
            // "1;11". The '>' and '<' rules below are inclusive bounds on the average.
            decimal averagenum = total / Convert.ToDecimal(5);
            if (string.IsNullOrEmpty(okValue))
            {
                return "1" + ";" + averagenum;
            }
            if (okValue.Substring(0, 1) == ">")
            {
                if (averagenum >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1" + ";" + averagenum;
                }
                else
                {
                    return "0" + ";" + averagenum;
                }
            }
            else if (okValue.Substring(0, 1) == "<")
            {
                if (averagenum <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1" + ";" + averagenum;
                }
                else
                {
                    return "0" + ";" + averagenum;
                }

            }
            else if ((averagenum == Convert.ToDecimal(okValue.TrimStart('='))))
            {
                return "1" + ";" + averagenum;
            }
            else
            {
                return "0" + ";" + averagenum;
            }
        }

        #endregion

        #region 自动化操作
        /// <summary>
        /// Advances grid 1 by one step. It either opens the first manual row (testMethod "2") that
        /// still needs an answer and returns, or, when none remains, judges the whole grid and
        /// closes out the device at DeviceIP. Being async void, it cannot be awaited, and control
        /// returns to its caller at its first await.
        /// </summary>
        private async void ManualTestGrid1Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView1.Rows)
            {
                // A blank result always opens the row. A result other than 通过 reopens the row only
                // when the row's 序号 is above CurrentTestOrderSort1. With CurrentTestOrderSort1 at
                // 4, a failed row numbered 3 is passed over and one numbered 6 is opened again.
                if (current.Cells["testMethod"].Value.ToString() == "2" )
                {
                    object formattedValue = current.Cells["testOK"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        // A manual row that has a result is skipped if it passed, or if its 序号 is
                        if ((formattedValue.ToString() == "通过")|| this.CurrentTestOrderSort1 >= Convert.ToInt32(current.Cells["序号"].Value.ToString()))
                        {         
                            continue;
                        }
                        // Selecting the row and moving the current cell first makes SelectedCells
                        // refer to this row. Its row index is then handed to the manual click
                        // handler as if column 3 had been clicked.
                        current.Selected = true;
                        dtGridView1.CurrentCell = current.Cells[1];
                        this.dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        // Returning after one opened row keeps a single manual item in progress. A
                        // later call rescans from the first row.
                        return;
                    }
                    else
                    {
                        current.Selected = true;
                        dtGridView1.CurrentCell = current.Cells[1];
                        this.dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // Every row is tallied, automatic and manual alike. The result is 1 when all read 通过,
            // 0 when some result is non-empty but different, and -1 as soon as a blank result is
            // met. A -1 enters neither branch below, so the grid stays open and its device slot is
            // kept.
            foreach (object row in dtGridView1.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }
            
            if (testresult == 1)//所有项目测试完成
            {
                // BeginInvoke queues the video stop on the UI thread without waiting for it. The
                // IsHandleCreated check keeps BeginInvoke from being called on a form that has no
                // window handle.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide1(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                // Each request runs inside an awaited Task.Run with a ten second
                                // limit, and its errors are swallowed. Awaiting inside the loop
                                // sends the commands strictly one after another, in the order
                                // written.
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                // Order and device mode come from label text. Non-numeric text makes
                // Convert.ToInt32 throw, which stops this method before the result is submitted or
                // the slot is cleared.
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // The trailing 1 identifies grid 1. The slot fields are cleared only after this
                // awaited submission, so it still sees deviceId1; clearing them and resetting
                // dotesting1 then frees the grid for the next device.
                await SubmitLocalTestResult(orderID, itype, deviceId1, 1);
                
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    // The tip is placed by converting the grid's top-left corner to form
                    // coordinates, then moving 30 pixels left and one tip height down.
                    TipMessage tipMsgBox1 = new TipMessage("表格1机器测试通过!", "成功", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2);
                    Point screenLocation = dtGridView1.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox1.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox1.Size.Height);
                    tipMsgBox1.Show(this);
                })); }
            }
            else if(testresult == 0)//测试失败
            {
                // Failure follows the same shutdown sequence as a pass. The closing commands come
                // from ListenKey instead of SendCmd, and the tip reports failure.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide1(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.ListenKey.Contains(";"))
                        {
                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                // Submission and slot reset match the pass branch, so the next device can start in
                // grid 1 either way.
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                await SubmitLocalTestResult(orderID, itype, deviceId1, 1);
                
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    TipMessage tipMsgBox1 = new TipMessage("表格1机器测试失败!", "失败", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2);
                    Point screenLocation = dtGridView1.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox1.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox1.Size.Height);
                    tipMsgBox1.Show(this);
                })); }
            }
            
        }
        /// <summary>
        /// Grid 2 counterpart of ManualTestGrid1Next. It uses the testMethod2, testOK2 and 序号2
        /// columns, CurrentTestOrderSort2, dtManual2_CellContentClick and the deviceId2, testip2
        /// and dotesting2 slot.
        /// </summary>
        private async void ManualTestGrid2Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView2.Rows)
            {
                if (current.Cells["testMethod2"].Value.ToString() == "2")
                {
                    object formattedValue = current.Cells["testOK2"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        // The same reopen rule as grid 1, with the row's 序号2 compared against
                        // CurrentTestOrderSort2.
                        if ((formattedValue.ToString() == "通过") || this.CurrentTestOrderSort2 >= Convert.ToInt32(current.Cells["序号2"].Value.ToString()))
                        {
                            continue;
                        }
                        current.Selected = true;
                        dtGridView2.CurrentCell = current.Cells[1];
                        this.dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                    else
                    {
                        current.Selected = true;
                        dtGridView2.CurrentCell = current.Cells[1];
                        this.dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // Same tally as grid 1: a blank result gives -1 and leaves the grid waiting, and any
            // other non-通过 result gives 0.
            foreach (object row in dtGridView2.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK2"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }

            if (testresult == 1)//所有项目测试完成
            {
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide2(); })); }
                // The closing commands come from the same shared Cmdlist entry as the other grids,
                // sent to this grid's DeviceIP.
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // Grid number 2 tells the submission which slot the result belongs to. deviceId2,
                // testip2 and dotesting2 are reset only after it completes.
                await SubmitLocalTestResult(orderID, itype, deviceId2, 2);
                

                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    // This tip's X argument adds the grid's Location.X. Its final Location is
                    // still set from the grid's screen origin on the lines below.
                    TipMessage tipMsgBox = new TipMessage("表格2机器测试通过!", "成功", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2);
                    Point screenLocation = dtGridView2.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
            else if (testresult == 0)//测试失败
            {
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide2(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.ListenKey.Contains(";"))
                        {
                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // The failure branch submits and resets grid 2's slot in the same way as the pass
                // branch.
                await SubmitLocalTestResult(orderID, itype, deviceId2, 2);
                

                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格2机器测试失败!", "失败", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2);
                    Point screenLocation = dtGridView2.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
        }
        /// <summary>
        /// Grid 3 counterpart of ManualTestGrid1Next. It uses the testMethod3, testOK3 and 序号3
        /// columns, CurrentTestOrderSort3, dtManual3_CellContentClick and the deviceId3, testip3
        /// and dotesting3 slot.
        /// </summary>
        private async void ManualTestGrid3Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView3.Rows)
            {
                if (current.Cells["testMethod3"].Value.ToString() == "2")
                {
                    object formattedValue = current.Cells["testOK3"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        if ((formattedValue.ToString() == "通过") || this.CurrentTestOrderSort3 >= Convert.ToInt32(current.Cells["序号3"].Value.ToString()))
                        {
                            continue;
                        }
                        current.Selected = true;
                        dtGridView3.CurrentCell = current.Cells[1];
                        this.dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                    else
                    {
                        current.Selected = true;
                        dtGridView3.CurrentCell = current.Cells[1];
                        this.dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // A blank testOK3 anywhere leaves testresult at -1, so neither closing branch runs
            // until every row has an answer.
            foreach (object row in dtGridView3.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK3"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }

            if (testresult == 1)//所有项目测试完成
            {
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide3(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // Grid number 3 marks the slot. The slot fields are cleared only after the awaited
                // submission has used deviceId3.
                await SubmitLocalTestResult(orderID, itype, deviceId3, 3);
                

                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格3机器测试通过!", "成功", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2);
                    Point screenLocation = dtGridView3.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
            else if (testresult == 0)//测试失败
            {
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide3(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        // On failure, ListenKey supplies the commands, split on ';' exactly as
                        // SendCmd is on a pass.
                        if (model.ListenKey.Contains(";"))
                        {

                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                await SubmitLocalTestResult(orderID, itype, deviceId3, 3);
                

                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格3机器测试失败!", "失败", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2);
                    Point screenLocation = dtGridView3.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
        }

        /// <summary>
        /// Splits the chosen grid's rows by the TestMode column: "1" counts toward the automatic
        /// flag, anything else toward the manual flag. Each flag starts at 1 and drops to 0 on any
        /// blank or non-通过 result, so a grid without manual rows keeps manualtestresult at 1.
        /// </summary>
        private void SumTestOK(LocalDevice device, int gridindex)
        {

            int autotestresult = 1;
            int manualtestresult = 1;
            try
            {
                // gridindex picks the grid and its suffixed column names; grid 1's result column
                // is testOK, with no suffix.
                if (gridindex == 1)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView1.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK"].FormattedValue;
                        if (dataGridViewRow.Cells["TestMode1"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 2)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView2.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK2"].FormattedValue;
                        if (dataGridViewRow.Cells["TestMode2"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 3)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView3.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK3"].FormattedValue;
                        if (dataGridViewRow.Cells["TestMode3"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while reading cells is shown and logged but does not stop the save.
                // The flags keep whatever values they had reached.
                Serilog.Log.Error(ex.Message);
                MessageBox.Show("SumTestOK1:" + ex.Message.ToString());
            }
            try
            {
                // The device object is updated in place before saving, so anyone holding it sees
                // the new values. Tested is 1 only when both flags are 1.
                device.AutoTested = autotestresult;
                device.ManualTested = manualtestresult;
                if ((autotestresult == 1) && (manualtestresult == 1))
                {
                    device.Tested = 1;
                }
                else
                {
                    device.Tested = 0;
                }

                //保存内存中测试结果
                SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            }
            catch (Exception ex)
            {
                MessageBox.Show("SumTestOK2:" + ex.Message.ToString());
                Serilog.Log.Error(ex.Message);
            }
        }
        #endregion

        #region 操作数据库
        /// <summary>
        /// Upserts the per-device summary, keyed by DeviceId, OrderId and ProcessId. Matching rows
        /// get the new flags, IP and barcode; with no match a new row is added. CreatedOn is set
        /// only when a row is first added. A null or empty barcode is stored as an empty string.
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            // 字段保存方法  
            LocalDeviceResult localDeviceResult = new LocalDeviceResult()
            {
                OrderId = orderId,
                ProcessId = Convert.ToInt32(ProcessId),
                DeviceIp = deviceIp,
                DeviceId = deviceId,
                DeviceBarNo = !string.IsNullOrEmpty(deviceBarNo) ? deviceBarNo : "",
                Tested = tested,
                AutoTested = autoTested,
                ManualTested = manualTested,
                CreatedOn = DateTime.Now,
            };

            // lockerDB is shared with SaveLocalTestResult, so this lookup and the update or insert
            // after it are not interleaved with another save made through the same lock.
            lock (lockerDB)
            {
                // ProcessId is converted on every use. A non-numeric value throws here, and this
                // method has no handler, so the exception reaches the caller's catch.
                var data = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                if (data != null && data.Count > 0)
                {
                    // If several rows already match the key, each one receives the same new
                    // values.
                    foreach (var item in data)
                    {
                        item.ManualTested = localDeviceResult.ManualTested;
                        item.AutoTested = localDeviceResult.AutoTested;
                        item.Tested = localDeviceResult.Tested;
                        item.DeviceIp = localDeviceResult.DeviceIp;
                        item.DeviceBarNo = localDeviceResult.DeviceBarNo;
                        _localTestResultService.UpdateLocalDeviceResult(item);
                    }
                }
                else
                {
                    _localTestResultService.AddLocalDeviceResult(localDeviceResult);
                }
            }
        }

        /// <summary>
        /// Stores one command's result, replacing earlier rows with the same ProductId, CmdName and
        /// ProcessId. OrderId is not part of that key, so a rerun under another order replaces the
        /// previous row. Errors are logged and not rethrown.
        /// </summary>
        private async void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            try
            {
                // 字段保存方法  
                LocalTestResult localTestResult = new LocalTestResult()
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
                    CreatedOn = DateTime.Now,
                };

                // await cannot appear inside a lock block, so the lookup is waited on with
                // .Result. The deletes and the insert then all happen under lockerDB.
                lock (lockerDB)
                {
                    var data = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == productId && t.CmdName == cmdName && t.ProcessId == Convert.ToInt32(ProcessId)).Result;
                    foreach (var item in data)
                    {
                        _localTestResultService.DeleteLocalTestResult(item.Id);
                    }
                    // Deleting before adding leaves the new row as the only stored result for that
                    // product, command and process among saves made through this method.
                    _localTestResultService.AddLocalTestResult(localTestResult);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }
        #endregion
    }
}
