/*
 * Sends HTTP GET commands to a device under test and judges each reply against an expected value,
 * then stores test outcomes locally. The reply is parsed as XML, plain text or JSON, depending on
 * the form-wide ifetchType. The result comes back as a string: a leading "1" means pass and "0"
 * means fail, and AutoTestCMD returns "-1" when the request or parsing throws. AutoTestAverageCMD
 * samples the same command five times and judges the mean instead of a single reading.
 * SaveLocalDeviceResult and SaveLocalTestResult write to the local result service under the shared
 * lockerDB lock. The first updates or inserts one record per device, order and process; the second
 * replaces any earlier result for the same product, command and process.
 */
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core;
using System.Net;
using System.Xml;
using Serilog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm
    {
        #region 自动测试
        /// <summary>
        /// Returns "1;value" on a pass, "0;value" or a bare "0" on a fail, and "-1" when anything
        /// throws. It returns "" when a multi-key XML lookup finds nothing usable. The parsing path
        /// is chosen by ifetchType alone. cmdKey names the XML node, text key or JSON key, and
        /// okValue is the expected value or a rule prefixed with '&gt;', '&lt;' or '{'.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            try
            {

                // When cmdparam1 is exactly one of four placeholder tokens, it is replaced by the
                // current local time in the matching format, and that same token inside httpcmd is
                // replaced too. The "datetime$()" form gives year, month, day, hour, minute and
                // second separated by '$'. The rewritten cmdparam1 is also what the text-branch
                // fallback returns on a pass.
                if (cmdparam1 == "date()")
                {
                    DateTime tDate = DateTime.Now;
                    cmdparam1 = tDate.ToString("yyyy-MM-dd");
                    httpcmd = httpcmd.Replace("date()", cmdparam1);
                }
                else if (cmdparam1 == "time()")
                {

                    DateTime tDate = DateTime.Now;
                    cmdparam1 = tDate.ToString("HH:mm:ss");
                    httpcmd = httpcmd.Replace("time()", cmdparam1);
                }
                else if (cmdparam1 == "datetime()")
                {

                    DateTime tDate = DateTime.Now;
                    cmdparam1 = tDate.ToString("yyyyMMddHHmmss");
                    httpcmd = httpcmd.Replace("datetime()", cmdparam1);
                }
                else if (cmdparam1 == "datetime$()")
                {

                    DateTime tDate = DateTime.Now;
                    cmdparam1 = tDate.ToString("yyyy$MM$dd$HH$mm$ss");
                    httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
                }

                #region http操作
                // The URL is plain concatenation, so httpip must carry the scheme and host and
                // httpcmd the path and query. The request uses HTTP/1.0 with no keep-alive and a
                // 10 second timeout, so every command opens its own connection. The using block
                // disposes the response after the whole body has been read into a string.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 10000;
                request.KeepAlive = false;
                string result;
                using (var response = request.GetResponse()) result = new StreamReader(response.GetResponseStream()).ReadToEnd();
                #endregion
                if (result != null)
                {
                    // XML replies are cut just after the first closing root tag, preferring
                    // </Function> and falling back to </LIST>, so trailing bytes after the root do
                    // not break LoadXml. startFlag becomes the XPath prefix for that root. If
                    // neither tag is present, IndexOf gives -1, so the cut length is -1 + 7 = 6;
                    // the six-character fragment then fails to load and the catch returns "-1".
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        string stopMark = "</Function>";
                        string startFlag = "Function/";
                        int ifileEndIndex = result.IndexOf(stopMark);
                        if (ifileEndIndex >= 0)
                        {
                            ifileEndIndex = result.IndexOf(stopMark) + stopMark.Length;
                        }
                        else
                        {
                            stopMark = "</LIST>";
                            startFlag = "LIST/";
                            ifileEndIndex = result.IndexOf(stopMark) + stopMark.Length;                //返回当前内容中，含有string参数第一次出现的位置
                        }
                        result = result.Substring(0, ifileEndIndex);//返回索引o开始，ifileEndIndex长度的内容
                        XmlDocument mydoc = new();
                        mydoc.LoadXml(result);

                        #region 读取设备信息
                        // With an empty cmdKey, no node is read and control falls through to the
                        // final "0".
                        if (cmdKey != "")
                        {
                            // With several ';'-separated keys, each node found contributes its
                            // text: the first is prefixed with "1;" and later ones are joined by
                            // spaces. Keys "A;B" with texts "x" and "y" give "1;x y". Nodes are
                            // collected only when okValue is empty. Otherwise, or when no key
                            // matches, the method returns an empty string rather than "0".
                            if (cmdKey.Contains(";"))
                            {
                                var keys = cmdKey.Split(";");
                                string values = "";
                                for (int m = 0; m < keys.Count(); m++)
                                {
                                    string path = startFlag + keys[m];
                                    XmlNode ss = mydoc.SelectSingleNode(path);
                                    if (ss != null)
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            if (values == "")
                                            {
                                                values = "1;" + ss.InnerText.ToString();
                                            }
                                            else
                                            {
                                                values += " " + ss.InnerText.ToString();
                                            }

                                        }
                                    }
                                }
                                return values;
                            }
                            else
                            {
                                // For a single key, the node text is compared with okValue exactly
                                // and case-sensitively. An empty okValue accepts any text. A
                                // missing node gives a bare "0".
                                string path = startFlag + cmdKey;
                                XmlNode ss = mydoc.SelectSingleNode(path);
                                if (ss != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + ss.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (ss.InnerText.ToString() == okValue)
                                        {
                                            return "1;" + ss.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0;" + ss.InnerText.ToString();
                                        }
                                    }
                                }
                                return "0";
                            }
                        }

                        #endregion
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        // Without an expected value, any reply containing "error" fails with "0;".
                        // Otherwise, with ';'-separated keys, it scans lines for the first one
                        // that contains any key and has exactly two '=' signs. That line returns
                        // the first word after the first '=' plus the text after the second. The
                        // line "k=12 ab=34" splits into "k", "12 ab" and "34", giving "1;12 34".
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (result.Contains("error"))
                            {
                                return "0;";
                            }
                            else
                            {
                                if (cmdKey != "" && cmdKey.Contains(";"))
                                {
                                    string[] cmdKeys = cmdKey.Split(";");

                                    string[] values = result.Split("\n");
                                    foreach (string value in values)
                                    {
                                        foreach (string key in cmdKeys)
                                        {
                                            if (value.Contains(key) && value.Split("=").Length == 3 && value.Split("=")[1].Trim().Split(" ").Length > 0)
                                            {
                                                return "1;" + value.Split("=")[1].Trim().Split(" ")[0] + " " + value.Split("=")[2].Trim();
                                            }
                                        }
                                    }
                                }

                                // The fallback returns the trimmed text between the first and
                                // second '=' of the whole reply, so "ver=1.0" gives "1;1.0". A
                                // reply with no '=' throws an index error, and the catch turns it
                                // into "-1".
                                return "1;" + result.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            // An exact whole-reply match passes with a bare "1". Otherwise the
                            // first line that contains cmdKey, compared case-insensitively,
                            // decides the result by the first character of okValue. Later matching
                            // lines are ignored.
                            if (result == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                string[] values = result.Split("\n");
                                foreach (string value in values)
                                {
                                    if (cmdKey.Length > 0 && value.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        // A leading '>' is an inclusive minimum: with okValue
                                        // ">3.5" and line "v=4", 4 >= 3.5 gives "1;4".
                                        // Convert.ToDecimal parses with the current culture, so
                                        // the decimal separator in device replies must match the
                                        // machine's culture.
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            if (Convert.ToDecimal(value.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(value.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(value.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            // A leading '<' is an inclusive maximum on the number
                                            // after the first '='. With "<10" and "t=12", the
                                            // result is "0;12".
                                            if (Convert.ToDecimal(value.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(value.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(value.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")
                                        {
                                            // A '{...}' rule drops the first and last characters
                                            // and splits the rest on commas. It passes only if the
                                            // line contains every piece as a substring. With
                                            // "{on,5}" and line "mode=on 5", the result is "1;on
                                            // 5". The returned text is everything after the first
                                            // '=', untrimmed.
                                            string[] compareValue = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool flag = true;

                                            for (int i = 0; i < compareValue.Count(); i++)
                                            {
                                                flag = flag && value.Contains(compareValue[i]);
                                            }
                                            if (flag)
                                            {
                                                return "1;" + value.Substring(value.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                return "0;" + value.Substring(value.IndexOf("=") + 1);
                                            }
                                        }
                                        else if (value.Split("=")[1].Trim() == okValue)
                                        {
                                            // A plain okValue must equal the trimmed text after
                                            // the first '='. On a pass the expected value is
                                            // echoed back.
                                            return "1;" + okValue;
                                        }
                                        else
                                        {
                                            return "0;" + value.Split("=")[1].Trim();
                                        }
                                    }
                                }
                                // When no line contains cmdKey, the reply passes if okValue
                                // appears anywhere in it. The result is then "1;" plus cmdparam1,
                                // which may be the substituted date or time rather than a value
                                // read from the device.
                                if (!string.IsNullOrEmpty(okValue) && result.Contains(okValue))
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
                        // An empty JSON reply fails. The cast to JObject throws for a top-level
                        // array or scalar, and that ends in "-1".
                        if (string.IsNullOrEmpty(result))
                        {
                            return "0";
                        }
                        JObject jobject = (JObject)JsonConvert.DeserializeObject(result);
                        // When the reply holds the key named by the channel-key field, its text is
                        // stored in a form field. This happens before pass or fail is decided, so
                        // the value persists beyond this call.
                        if (jobject.ContainsKey(ChannelJson_for70Mai))
                        {
                            Channel_for70Mai = jobject[ChannelJson_for70Mai].ToString();
                        }
                        // The key's token is compared as text with okValue, so {"x":"1"} with
                        // okValue "1" gives "1;1". A numeric 1 also prints as "1".
                        if (jobject.ContainsKey(cmdKey))
                        {
                            if (jobject[cmdKey].ToString() == okValue)
                            {
                                return "1;" + jobject[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + jobject[cmdKey].ToString();
                            }
                        }
                        else
                        {
                            // Without cmdKey in the reply, an object that has both "result" and
                            // "info" keys is judged by info alone. Splitting info on commas must
                            // give exactly two parts, and the second part is returned: "a,b" gives
                            // "1;b". The value of "result" is not examined.
                            if (jobject.ContainsKey("result") && jobject.ContainsKey("info"))
                            {
                                string[] keyInfo = jobject["info"].ToString().Split(",");
                                if (keyInfo.Count() == 2)
                                {
                                    return "1;" + keyInfo[1];
                                }
                                else
                                {
                                    return "0;";
                                }
                            }
                            else
                            {
                                return "0";
                            }
                        }
                    }
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Timeouts, connection errors, XML or JSON parse errors, missing '=' index errors
                // and decimal conversion errors all end here. Each is logged with the full URL,
                // and "-1" keeps these errors apart from an ordinary "0" fail.
                Log.Error(httpip + httpcmd + " 指令出错： " + ex.Message);
                return "-1";
            }

            // Reached only when no branch returned: an XML reply with an empty cmdKey, or an
            // ifetchType matching none of the three formats.
            return "0";
        }
        /// <summary>
        /// 获取固件版本号
        /// </summary>
        private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // Follows the same parsing rules as AutoTestCMD, with these differences. No date or
            // time placeholder is substituted, and no timeout is set, so the HttpWebRequest
            // default applies. The JSON branch does not capture the channel value. In the text
            // branch with an expected value, each line is cut at its first '$' before matching.
            // Errors are logged and returned as "0", so callers cannot tell an error from a fail.
            try
            {
                #region http操作
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                request.KeepAlive = false;
                string result = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()).ReadToEnd();
                #endregion
                if (result != null)
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        // Same root-tag trimming as the other method: </Function> is tried first
                        // and </LIST> second, and startFlag follows the root that was found.
                        string stopMark = "</Function>";
                        string startFlag = "Function/";
                        int ifileEndIndex = result.IndexOf(stopMark);
                        if (ifileEndIndex >= 0)
                        {
                            ifileEndIndex = result.IndexOf(stopMark) + stopMark.Length;
                        }
                        else
                        {
                            stopMark = "</LIST>";
                            startFlag = "LIST/";
                            ifileEndIndex = result.IndexOf(stopMark) + stopMark.Length;                //返回当前内容中，含有string参数第一次出现的位置
                        }
                        result = result.Substring(0, ifileEndIndex);//返回索引o开始，ifileEndIndex长度的内容
                        XmlDocument mydoc = new();
                        mydoc.LoadXml(result);

                        #region 读取设备信息
                        if (cmdKey != "")
                        {
                            if (cmdKey.Contains(";"))
                            {
                                var keys = cmdKey.Split(";");
                                string values = "";
                                for (int m = 0; m < keys.Count(); m++)
                                {
                                    string path = startFlag + keys[m];
                                    XmlNode ss = mydoc.SelectSingleNode(path);
                                    if (ss != null)
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            if (values == "")
                                            {
                                                values = "1;" + ss.InnerText.ToString();
                                            }
                                            else
                                            {
                                                values += " " + ss.InnerText.ToString();
                                            }

                                        }
                                    }
                                }
                                return values;
                            }
                            else
                            {
                                string path = startFlag + cmdKey;
                                XmlNode ss = mydoc.SelectSingleNode(path);
                                if (ss != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + ss.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (ss.InnerText.ToString() == okValue)
                                        {
                                            return "1;" + ss.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0;" + ss.InnerText.ToString();
                                        }
                                    }
                                }
                                return "0";
                            }
                        }

                        #endregion
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (result.Contains("error"))
                            {
                                return "0;";
                            }
                            else
                            {
                                if (cmdKey != "" && cmdKey.Contains(";"))
                                {
                                    string[] cmdKeys = cmdKey.Split(";");

                                    string[] values = result.Split("\n");
                                    foreach (string value in values)
                                    {
                                        foreach (string key in cmdKeys)
                                        {
                                            if (value.Contains(key) && value.Split("=").Length == 3 && value.Split("=")[1].Trim().Split(" ").Length > 0)
                                            {
                                                return "1;" + value.Split("=")[1].Trim().Split(" ")[0] + " " + value.Split("=")[2].Trim();
                                            }
                                        }
                                    }
                                }

                                // Returns the trimmed text between the first and second '=' of the
                                // reply. A reply without '=' throws and ends as "0" in the catch
                                // below.
                                return "1;" + result.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            if (result == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                string[] values = result.Split("\n");
                                foreach (string value in values)
                                {
                                    // Only the part of the line before the first '$' is searched
                                    // and parsed, so "ver=1.2$build" is treated as "ver=1.2". A
                                    // line without '$' is used whole.
                                    string _value = value.Split("$")[0];
                                    if (cmdKey.Length > 0 && _value.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            if (Convert.ToDecimal(_value.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(_value.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(_value.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            if (Convert.ToDecimal(_value.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                return "1;" + Convert.ToDecimal(_value.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                return "0;" + Convert.ToDecimal(_value.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")
                                        {
                                            string[] compareValue = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool flag = true;

                                            for (int i = 0; i < compareValue.Count(); i++)
                                            {
                                                flag = flag && _value.Contains(compareValue[i]);
                                            }
                                            if (flag)
                                            {
                                                return "1;" + _value.Substring(_value.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                return "0;" + _value.Substring(_value.IndexOf("=") + 1);
                                            }
                                        }
                                        else if (_value.Split("=")[1].Trim() == okValue)
                                        {
                                            return "1;" + okValue;
                                        }
                                        else
                                        {
                                            return "0;" + _value.Split("=")[1].Trim();
                                        }
                                    }
                                }
                                // The fallback echoes cmdparam1 unchanged, because this method
                                // performs no placeholder substitution.
                                if (!string.IsNullOrEmpty(okValue) && result.Contains(okValue))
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
                        // Unlike AutoTestCMD, no channel value is read from the reply here.
                        JObject jobject = (JObject)JsonConvert.DeserializeObject(result);
                        if (jobject.ContainsKey(cmdKey))
                        {
                            if (jobject[cmdKey].ToString() == okValue)
                            {
                                return "1;" + jobject[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + jobject[cmdKey].ToString();
                            }
                        }
                        else
                        {
                            if (jobject.ContainsKey("result") && jobject.ContainsKey("info"))
                            {
                                string[] keyInfo = jobject["info"].ToString().Split(",");
                                if (keyInfo.Count() == 2)
                                {
                                    return "1;" + keyInfo[1];
                                }
                                else
                                {
                                    return "0;";
                                }


                            }
                            else
                            {
                                return "0";
                            }
                        }
                    }
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without the URL, and the result looks like
                // an ordinary fail.
                Log.Error(ex.Message);
                return "0";
            }

            return "0";
        }
        #endregion

        /// <summary>
        /// Sends the same command five times with a 60 ms pause after each sample and sums one
        /// number per reply. It divides the sum by 5 and judges the average against okValue. The
        /// method contains no await, so it runs to completion on the calling thread, sleeps
        /// included. Any exception surfaces through the returned task instead of becoming a result
        /// string.
        /// </summary>
        private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            decimal totalValue = 0;

            for (int i = 0; i < 5; i++)
            {
                string result = null;

                #region http操作
                // A failed request is rethrown, which abandons the whole average; there is no
                // retry of the sample.
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    request.ProtocolVersion = HttpVersion.Version10;
                    request.KeepAlive = false;
                    result = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()).ReadToEnd();
                }
                catch (Exception ex)
                {
                    i--;
                    throw ex;
                }
                #endregion

                try
                {
                    if (result != null)
                    {
                        // In XML mode, each sample adds 1 when the Function/cmdKey node text
                        // equals okValue, so the average is the fraction of matching replies: 3 of
                        // 5 gives 0.6. Here the reply is loaded whole, without the trimming step,
                        // and only a Function root is looked up.
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument mydoc = new XmlDocument();
                            mydoc.LoadXml(result);

                            #region 读取设备信息
                            string path = "Function/" + cmdKey;
                            XmlNode ss = mydoc.SelectSingleNode(path);
                            if (ss != null)
                            {
                                if (ss.InnerText.ToString() == okValue)
                                {
                                    totalValue += 1;
                                }
                                else
                                {
                                    totalValue += 0;
                                }
                            }
                            else
                            {
                                totalValue += 0;
                            }
                            #endregion
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // In text mode with an empty okValue, the number after the first '='
                            // of the reply is added. Otherwise every line containing cmdKey,
                            // compared case-insensitively, adds its number, so a reply with two
                            // matching lines contributes twice to one sample.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                totalValue += Convert.ToDecimal(result.Split("=")[1].Trim());
                            }
                            else
                            {
                                string[] values = result.Split("\n");
                                foreach (string value in values)
                                {
                                    if (value.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        totalValue += Convert.ToDecimal(value.Split("=")[1].Trim());
                                    }
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            // JSON replies add nothing, so in JSON mode the average is always 0.
                            totalValue += 0;

                        }
                    }
                    else
                    {
                        totalValue += 0;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                System.Threading.Thread.Sleep(60);
            }

            // The divisor is fixed at 5, the loop count. For example, samples 10, 12, 11, 9 and 13
            // sum to 55, giving an average of 11.
            decimal avageValue = totalValue / 5;
            // With no expected value, the average always passes and is returned as the value.
            if (string.IsNullOrEmpty(okValue))
            {
                return "1;" + avageValue.ToString();
            }
            // The '>' and '<' rules are inclusive bounds on the average. ">10" with an average of
            // 11 gives "1;11", and "<10" with the same average gives "0;11".
            if (okValue.Substring(0, 1) == ">")
            {
                if (avageValue >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + avageValue.ToString();
                }
                else
                {
                    return "0;" + avageValue.ToString();
                }
            }
            else if (okValue.Substring(0, 1) == "<")
            {
                if (avageValue <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + avageValue.ToString();
                }
                else
                {
                    return "0;" + avageValue.ToString();
                }
            }
            else
            {
                // A leading '=' is optional: "=1" and "1" are both compared with 1.
                if (avageValue == Convert.ToDecimal(okValue.TrimStart('=')))
                {
                    return "1;" + avageValue.ToString();
                }
                else
                {
                    return "0;" + avageValue.ToString();
                }
            }
        }

        /// <summary>
        /// 保存生产测试工站记录
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            // A null or empty barcode is stored as an empty string.
            var deviceResult = new LocalDeviceResult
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
            // lockerDB serializes this read-then-write with SaveLocalTestResult, so a concurrent
            // call cannot insert a duplicate between the lookup and the insert.
            lock (lockerDB)
            {
                // Matches on device id, order and process. When matches exist, every one is
                // updated in place with the new test flags, IP and barcode; its CreatedOn is kept.
                // Otherwise one new record with the current time is added.
                var detail = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                if (detail != null && detail.Count != 0)
                {
                    foreach (var item in detail)
                    {
                        item.ManualTested = deviceResult.ManualTested;
                        item.AutoTested = deviceResult.AutoTested;
                        item.Tested = deviceResult.Tested;
                        item.DeviceIp = deviceResult.DeviceIp;
                        item.DeviceBarNo = deviceResult.DeviceBarNo;
                        _localTestResultService.UpdateLocalDeviceResult(item);
                    }
                }
                else
                {
                    _localTestResultService.AddLocalDeviceResult(deviceResult);
                }
            }
        }

        /// <summary>
        /// async void with no await inside: the caller cannot wait for it or observe failures.
        /// Every exception is caught and logged here instead.
        /// </summary>
        private async void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            try
            {
                var testResult = new LocalTestResult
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

                // Under the shared lock, earlier results for the same product, command name and
                // process are deleted before the new one is added. Each call therefore leaves only
                // its own row for that combination. The query's task is waited on with .Result
                // while the lock is held.
                lock (lockerDB)
                {
                    var entities = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == productId && t.CmdName == cmdName && t.ProcessId == Convert.ToInt32(ProcessId)).Result;
                    foreach (var item in entities)
                    {
                        _localTestResultService.DeleteLocalTestResult(item.Id);
                    }

                    _localTestResultService.AddLocalTestResult(testResult);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
