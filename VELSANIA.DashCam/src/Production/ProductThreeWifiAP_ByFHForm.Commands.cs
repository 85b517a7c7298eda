/*
 * Sends HTTP test commands to a device under test, turns each reply into a pass or fail string,
 * and stores per-device and per-command test results locally. AutoTestCMD and
 * AutoTestGetFWVersionCMD build a URL from the device address and command, read the whole reply,
 * parse it as XML, key=value text or JSON according to the shared ifetchType field, and check the
 * extracted value against okValue. Results follow a small string protocol: "1;value" passes,
 * "0;value" or "0" fails, and AutoTestCMD returns "-1" when the request or parsing throws.
 * AutoTestAverageCMD samples one command five times and judges the mean instead. The two Save
 * methods write through _localTestResultService under the shared lockerDB lock, tagging rows with
 * ProcessId.
 */
using System.IO;
using System;
using System.Windows.Forms;
using System.Linq;
using System.Net;
using System.Xml;
using VELSANIA.DashCam.Production;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Runs one test command and judges the reply. okValue selects the check: empty means any
        /// extracted value passes; otherwise it is an exact value, a "&gt;" minimum, a "&lt;"
        /// maximum or a "{a,b}" list of required substrings, and the last three apply only to the
        /// text format. cmdKey names the XML element, JSON property or text line to read, and a ";"
        /// in it asks for several values at once.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            string returnValue;
            try
            {
                // If cmdparam1 equals one of four placeholder tokens, that token inside httpcmd is
                // replaced by the PC's local clock in a matching format. The substituted text also
                // becomes cmdparam1, which the text fallback near the end returns as the value.
                // Any other cmdparam1 leaves httpcmd untouched.
                if (cmdparam1 == "date()")
                {
                    DateTime currentDateTime = System.DateTime.Now;
                    cmdparam1 = currentDateTime.ToString("yyyy-MM-dd");
                    httpcmd = httpcmd.Replace("date()", cmdparam1);
                }
                else if (cmdparam1 == "time()")
                {
                    DateTime currentDateTime = System.DateTime.Now;
                    cmdparam1 = currentDateTime.ToString("HH:mm:ss");
                    httpcmd = httpcmd.Replace("time()", cmdparam1);
                }
                else if (cmdparam1 == "datetime()")
                {
                    DateTime currentDateTime = System.DateTime.Now;
                    cmdparam1 = currentDateTime.ToString("yyyyMMddHHmmss");
                    httpcmd = httpcmd.Replace("datetime()", cmdparam1);
                }
                else if (cmdparam1 == "datetime$()")
                {
                    DateTime currentDateTime = System.DateTime.Now;
                    // This uses the same fields as the compact datetime form, but each pair is
                    // separated by a literal "$". "$" is not a .NET custom format specifier, so it
                    // is copied into the output as is.
                    cmdparam1 = currentDateTime.ToString("yyyy$MM$dd$HH$mm$ss");
                    httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
                }
                // The URL is plain concatenation, so the "/" between address and command must come
                // from one of the two arguments. HTTP/1.0 with KeepAlive off asks for a fresh
                // connection for each command.
                HttpWebRequest HttpWebRequest1 = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                HttpWebRequest1.ProtocolVersion = HttpVersion.Version10;
                // 15000 ms bounds the wait for the response. When it expires, GetResponse throws a
                // WebException, which lands in the catch below and yields "-1".
                HttpWebRequest1.Timeout = 15000;
                HttpWebRequest1.KeepAlive = false;
                // GetResponse also throws a WebException for HTTP error statuses such as 404 or
                // 500, so only successful replies reach the parsing below. The body is read as one
                // string, using the reader's default UTF-8 with byte-order-mark detection.
                HttpWebResponse HttpWebResponse1 = (HttpWebResponse)HttpWebRequest1.GetResponse();
                StreamReader HttpStreamReader = new StreamReader(HttpWebResponse1.GetResponseStream());
                string httpResult = HttpStreamReader.ReadToEnd();

                if (httpResult != null)
                {
                    // ifetchType, a field of this form, chooses the parser. The same value governs
                    // every method in this file.
                    if (ifetchType == (int)FetchType.Xml)
                    {
                        string returnEnd = "</Function>";
                        string rootElement = "Function/";
                        // The body is cut right after the first closing root tag, because
                        // XmlDocument.LoadXml rejects text after the root element. A Function root
                        // is tried first; if it is absent, both the cut and the XPath prefix
                        // switch to LIST.
                        int returnEndindex = httpResult.IndexOf(returnEnd);
                        if (returnEndindex >= 0)
                        {
                            returnEndindex = httpResult.IndexOf(returnEnd) + returnEnd.Length;
                        }
                        else
                        {
                            // When "</LIST>" is also absent, IndexOf gives -1 and the cut length
                            // becomes -1 + 7 = 6, so only the first six characters are kept. A
                            // body shorter than six characters makes Substring throw, which yields
                            // "-1".
                            returnEnd = "</LIST>";
                            rootElement = "LIST/";
                            returnEndindex = httpResult.IndexOf(returnEnd) + returnEnd.Length;
                        }
                        httpResult = httpResult.Substring(0, returnEndindex);
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(httpResult);
                        // An empty cmdKey gives "0" even when the XML parsed, so XML commands need
                        // a key.
                        if (cmdKey != "")
                        {
                            // Several ";"-separated keys are read in order from the same root. For
                            // example, "A;B" with <A>x</A><B>y</B> gives "1;x y". Missing elements
                            // are skipped, and a non-empty okValue turns collection off, so the
                            // result can be an empty string rather than "0".
                            if (cmdKey.Contains(";"))
                            {
                                string[] strs = new string[] { };
                                strs = cmdKey.Split(";");
                                string strReturnValue = "";
                                for (var i = 0; i < strs.Count(); i++)
                                {
                                    string strCmdkey = rootElement + strs[i];
                                    var node = xmlDoc.SelectSingleNode(strCmdkey);
                                    if (node != null && string.IsNullOrEmpty(okValue))
                                    {
                                        if (strReturnValue == "")
                                        {
                                            strReturnValue = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            strReturnValue = strReturnValue + " " + node.InnerText.ToString();
                                        }
                                    }
                                }
                                returnValue = strReturnValue;
                            }
                            else
                            {
                                // The XPath is relative to the document, so the root prefix plus
                                // key selects only a direct child of the root element. Deeper
                                // elements are not found and give "0".
                                string strCmdkey = rootElement + cmdKey;
                                var node = xmlDoc.SelectSingleNode(strCmdkey);
                                if (node != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        returnValue = "1;" + node.InnerText.ToString();
                                    }
                                    else
                                    {
                                        // InnerText must equal okValue exactly, case-sensitive,
                                        // and whitespace inside the element counts.
                                        if (node.InnerText.ToString() == okValue)
                                        {
                                            returnValue = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            returnValue = "0;" + node.InnerText.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // A missing element gives a bare "0" with no value part.
                                    returnValue = "0";
                                }
                            }
                        }
                        else
                        {
                            returnValue = "0";
                        }
                    }
                    else if (ifetchType == (int)FetchType.Text)
                    {
                        // Text replies are read as key=value content. With no okValue nothing is
                        // compared: any value that can be extracted passes.
                        if (string.IsNullOrEmpty(okValue))
                        {
                            // The "error" check is case-sensitive and covers the whole body, so
                            // "Error" does not trigger it. The failing result is "0;" with an
                            // empty value.
                            if (httpResult.Contains("error"))
                            {
                                returnValue = "0;";
                            }
                            else if (cmdKey != "" && cmdKey.Contains(";"))
                            {
                                // For multiple keys, lines are scanned in order and the first line
                                // that holds any key and has exactly two "=" signs wins. For
                                // example, "Ver=1.2 Date=abc" splits into "Ver", "1.2 Date" and
                                // "abc"; the first space-separated token of the middle part plus
                                // the trimmed last part give "1;1.2 abc".
                                var strs = cmdKey.Split(";");
                                var httpSendResults = httpResult.Split("\n");

                                foreach (var httpSendItem in httpSendResults)
                                {
                                    // 遍历查找其他字段
                                    foreach (var s in strs)
                                    {
                                        if (httpSendItem.Contains(s) && httpSendItem.Split("=").Length == 3 &&
                                            httpSendItem.Split("=")[1].Trim().Split(" ").Length > 0)
                                        {
                                            returnValue = "1;" + httpSendItem.Split("=")[1].Trim().Split(" ")[0]
                                                                         + " " + httpSendItem.Split("=")[2].Trim();
                                            return returnValue;
                                        }
                                    }
                                }

                                // If no line qualifies, the fallback takes the text between the
                                // first and second "=" of the whole body: "value=42\n" gives
                                // "1;42". A body with no "=" throws IndexOutOfRangeException and
                                // returns "-1".
                                returnValue = "1;" + httpResult.Split("=")[1].Trim();
                            }
                            else
                            {
                                // Single-key and keyless text commands skip line matching and use
                                // the same first-"=" extraction, so cmdKey plays no part here.
                                returnValue = "1;" + httpResult.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            // An exact match of the entire body against okValue passes with a bare
                            // "1" and no value. A trailing newline in the reply is enough to miss
                            // this test and fall through to line matching.
                            if (httpResult == okValue)
                            {
                                returnValue = "1";
                            }
                            else
                            {
                                // Lines are split on "\n" only, so CRLF replies leave a trailing
                                // "\r" on each line. Values taken after "=" are trimmed, which
                                // removes it.
                                var httpSendResults = httpResult.Split("\n");
                                foreach (var httpSendItem in httpSendResults)
                                {
                                    // Lines are matched to cmdKey by case-insensitive substring,
                                    // and the first matching line decides the result and returns
                                    // at once, even if a later line would pass. The key may also
                                    // match inside the value part of a line.
                                    if (cmdKey.Length > 0 && httpSendItem.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        // The first character of okValue picks the rule, and ">"
                                        // is an inclusive minimum. For example, okValue ">3.5"
                                        // with the line "VOL=3.6" gives "1;3.6", while "VOL=3.4"
                                        // gives "0;3.4".
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            // Convert.ToDecimal parses with the current culture,
                                            // so the test PC's decimal separator matters. A value
                                            // that is not a number throws FormatException, and the
                                            // method returns "-1".
                                            if (Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnValue = "1;" + Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                returnValue = "0;" + Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            // "<" is an inclusive maximum, checked the same way:
                                            // "<40" passes the line "TEMP=40" as "1;40".
                                            if (Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnValue = "1;" + Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                returnValue = "0;" + Convert.ToDecimal(httpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")
                                        {
                                            // For okValue "{ab,cd}", the first and last characters
                                            // are dropped and the rest splits on "," into "ab" and
                                            // "cd". The line passes only if it contains every
                                            // part, searched across the whole line including the
                                            // key. The reported value is everything after the
                                            // first "=", untrimmed.
                                            var judgeStrs = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool judgeBool = true;
                                            for (var s1 = 0; s1 < judgeStrs.Count(); s1++)
                                            {
                                                judgeBool = judgeBool && httpSendItem.Contains(judgeStrs[s1]);
                                            }
                                            if (judgeBool)
                                            {
                                                returnValue = "1;" + httpSendItem.Substring(httpSendItem.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                returnValue = "0;" + httpSendItem.Substring(httpSendItem.IndexOf("=") + 1);
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the trimmed text between the first and
                                            // second "=" must equal okValue exactly. A pass
                                            // reports okValue and a fail reports the device's
                                            // value.
                                            if (httpSendItem.Split("=")[1].Trim() == okValue)
                                            {
                                                returnValue = "1;" + okValue;
                                            }
                                            else
                                            {
                                                returnValue = "0;" + httpSendItem.Split("=")[1].Trim();
                                            }
                                        }
                                        return returnValue;
                                    }
                                }
                                //未找到对应的值按结果判断

                                if (okValue.Length > 0 && httpResult.Contains(okValue))
                                {
                                    // No line carried cmdKey, so the whole body is searched for
                                    // okValue. A pass reports cmdparam1: for placeholder commands
                                    // that is the date or time string sent, otherwise the raw
                                    // parameter.
                                    returnValue = "1;" + cmdparam1;
                                }
                                else
                                {
                                    returnValue = "0";
                                }
                            }
                        }
                    }
                    else if (ifetchType == (int)FetchType.Json)
                    {//保护操作判断
                        // JSON replies are judged on one top-level property.
                        if (string.IsNullOrEmpty(httpResult))
                        {
                            returnValue = "0";
                        }
                        else
                        {
                            // The cast expects the body to be a JSON object: an array or a bare
                            // value makes the cast or the lookup throw, and invalid JSON makes
                            // DeserializeObject throw, each ending in "-1".
                            var judgeObj = (JObject)JsonConvert.DeserializeObject(httpResult);
                            if (judgeObj.ContainsKey(cmdKey))
                            {
                                // JToken.ToString returns a string property's text without quotes,
                                // so okValue is written plainly, for example ok rather than "ok".
                                if (judgeObj[cmdKey].ToString() == okValue)
                                {
                                    returnValue = "1;" + judgeObj[cmdKey].ToString();
                                }
                                else
                                {
                                    returnValue = "0;" + judgeObj[cmdKey].ToString();
                                }
                            }
                            else if (judgeObj.ContainsKey("result") && judgeObj.ContainsKey("info"))
                            {
                                // When cmdKey is absent, a reply with both "result" and "info"
                                // passes if info splits on "," into exactly two parts, and the
                                // second part is reported untrimmed. For example, info "ok,123"
                                // gives "1;123". The value of "result" is not examined.
                                var judgeStrArray= judgeObj["info"].ToString().Split(",");
                                if (judgeStrArray.Count() == 2)
                                {
                                    returnValue = "1;" +judgeStrArray[1];
                                }
                                else
                                {
                                    returnValue = "0;";
                                }                                
                            }
                            else
                            {
                                returnValue = "0";
                            }
                        }
                    }
                    else
                    {
                        // A fetch type outside the three known formats fails every command with
                        // "0".
                        returnValue = "0";
                    }
                }
                else
                {
                    returnValue = "0";
                }
            }
            catch (Exception ex)
            {
                // A failure in the request, parsing or number conversion is logged with the full
                // URL and reported as "-1". This differs from the "0" returned for a failed
                // comparison.
                Log.Error(httpip + httpcmd + " 指令出错： " + ex.Message);
                returnValue = "-1";
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the same request and judging logic as AutoTestCMD, with three differences. No date
        /// or time placeholders are substituted. In the text format with an okValue, each line is
        /// cut at its first "$" before matching and parsing. An exception is logged by message only
        /// and returned as "0" rather than "-1", so a failed request reads the same as a failed
        /// check.
        /// </summary>
        private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            string returnValue;
            try
            {
                // No Timeout is set here, so HttpWebRequest's default of 100 seconds applies,
                // against 15 seconds in AutoTestCMD.
                HttpWebRequest HttpWebRequest1 = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                HttpWebRequest1.ProtocolVersion = HttpVersion.Version10;
                HttpWebRequest1.KeepAlive = false;
                HttpWebResponse HttpWebResponse1 = (HttpWebResponse)HttpWebRequest1.GetResponse();
                StreamReader HttpStreamReader = new StreamReader(HttpWebResponse1.GetResponseStream());

                string httpResult = HttpStreamReader.ReadToEnd();

                if (httpResult != null)
                {
                    if (ifetchType == (int)FetchType.Xml)
                    {
                        string returnEnd = "</Function>";
                        string rootElement = "Function/";
                        int returnEndindex = httpResult.IndexOf(returnEnd);
                        if (returnEndindex >= 0)
                        {
                            returnEndindex = httpResult.IndexOf(returnEnd) + returnEnd.Length;
                        }
                        else
                        {
                            returnEnd = "</LIST>";
                            rootElement = "LIST/";
                            returnEndindex = httpResult.IndexOf(returnEnd) + returnEnd.Length;
                        }
                        // Same cut after the first closing Function or LIST tag as in AutoTestCMD,
                        // with the same six-character outcome when neither tag exists.
                        httpResult = httpResult.Substring(0, returnEndindex);
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(httpResult);
                        if (cmdKey != "")
                        {
                            if (cmdKey.Contains(";"))
                            {
                                string[] strs = new string[] { };
                                strs = cmdKey.Split(";");
                                string strReturnValue = "";
                                for (var i = 0; i < strs.Count(); i++)
                                {
                                    string strCmdkey = rootElement + strs[i];
                                    var node = xmlDoc.SelectSingleNode(strCmdkey);
                                    if (node != null && string.IsNullOrEmpty(okValue))
                                    {
                                        if (strReturnValue == "")
                                        {
                                            strReturnValue = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            strReturnValue = strReturnValue + " " + node.InnerText.ToString();
                                        }
                                    }
                                }
                                returnValue = strReturnValue;
                            }
                            else
                            {
                                string strCmdkey = rootElement + cmdKey;
                                var node = xmlDoc.SelectSingleNode(strCmdkey);
                                if (node != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        returnValue = "1;" + node.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (node.InnerText.ToString() == okValue)
                                        {
                                            returnValue = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            returnValue = "0;" + node.InnerText.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    returnValue = "0";
                                }
                            }
                        }
                        else
                        {
                            returnValue = "0";
                        }
                    }
                    else if (ifetchType == (int)FetchType.Text)
                    {
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (httpResult.Contains("error"))
                            {
                                returnValue = "0;";
                            }
                            else if (cmdKey != "" && cmdKey.Contains(";"))
                            {
                                var strs = cmdKey.Split(";");
                                var httpSendResults = httpResult.Split("\n");
                                foreach (var httpSendItem in httpSendResults)
                                {
                                    foreach (var s in strs)
                                    {
                                        if (httpSendItem.Contains(s) && httpSendItem.Split("=").Length == 3
                                                                                        && httpSendItem.Split("=")[1].Trim().Split(" ").Length > 0)
                                        {
                                            returnValue = "1;" + httpSendItem.Split("=")[1].Trim().Split(" ")[0]
                                                                         + " " + httpSendItem.Split("=")[2].Trim();
                                            return returnValue;
                                        }
                                    }
                                }

                                returnValue = "1;" + httpResult.Split("=")[1].Trim();
                            }
                            else
                            {
                                returnValue = "1;" + httpResult.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            if (httpResult == okValue)
                            {
                                returnValue = "1";
                            }
                            else
                            {
                                var httpSendResults = httpResult.Split("\n");
                                foreach (var httpSendItem in httpSendResults)
                                {
                                    // Only the part before the first "$" is used for matching and
                                    // value parsing, so "FW=1.0.3$build" becomes "FW=1.0.3", and a
                                    // line without "$" is used whole. The body-level checks before
                                    // and after this loop still see the uncut reply.
                                    var splitHttpSendItem = httpSendItem.Split("$")[0];
                                    if (cmdKey.Length > 0 && splitHttpSendItem.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            if (Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnValue = "1;" + Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                returnValue = "0;" + Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            if (Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnValue = "1;" + Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {
                                                returnValue = "0;" + Convert.ToDecimal(splitHttpSendItem.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")
                                        {
                                            var judgeStrs = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool judgeBool = true;
                                            for (var s1 = 0; s1 < judgeStrs.Count(); s1++)
                                            {
                                                judgeBool = judgeBool && splitHttpSendItem.Contains(judgeStrs[s1]);
                                            }
                                            if (judgeBool)
                                            {
                                                returnValue = "1;" + splitHttpSendItem.Substring(splitHttpSendItem.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                returnValue = "0;" + splitHttpSendItem.Substring(splitHttpSendItem.IndexOf("=") + 1);
                                            }
                                        }
                                        else
                                        {
                                            if (splitHttpSendItem.Split("=")[1].Trim() == okValue)
                                            {
                                                returnValue = "1;" + okValue;
                                            }
                                            else
                                            {
                                                returnValue = "0;" + splitHttpSendItem.Split("=")[1].Trim();
                                            }
                                        }
                                        return returnValue;
                                    }
                                }
                                //未找到对应的值按结果判断
                                if (okValue.Length > 0 && httpResult.Contains(okValue))
                                {
                                    // cmdparam1 is returned exactly as passed in, since this
                                    // method never substitutes placeholders.
                                    returnValue = "1;" + cmdparam1;
                                }
                                else
                                {
                                    returnValue = "0";
                                }
                            }
                        }
                    }
                    else if (ifetchType == (int)FetchType.Json)
                    {//保护操作判断
                        if (string.IsNullOrEmpty(httpResult))
                        {
                            returnValue = "0";
                        }
                        else
                        {
                            var judgeObj = (JObject)JsonConvert.DeserializeObject(httpResult);
                            if (judgeObj.ContainsKey(cmdKey))
                            {
                                if (judgeObj[cmdKey].ToString() == okValue)
                                {
                                    returnValue = "1;" + judgeObj[cmdKey].ToString();
                                }
                                else
                                {
                                    returnValue = "0;" + judgeObj[cmdKey].ToString();
                                }
                            }
                            else if (judgeObj.ContainsKey("result") && judgeObj.ContainsKey("info"))
                            {
                                var judgeStrArray= judgeObj["info"].ToString().Split(",");
                                if (judgeStrArray.Count() == 2)
                                {
                                    returnValue = "1;" +judgeStrArray[1];
                                }
                                else
                                {
                                    returnValue = "0;";
                                }                                
                            }
                            else
                            {
                                returnValue = "0";
                            }
                        }
                    }
                    else
                    {
                        returnValue = "0";
                    }
                }
                else
                {
                    returnValue = "0";
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                returnValue = "0";
            }
            return returnValue;
        }

        /// <summary>
        /// Samples one command five times and judges the mean of the per-sample values against
        /// okValue. The method contains no await, so the whole run, sleeps included, executes
        /// synchronously on the caller's thread and the Task comes back already completed.
        /// Exceptions are stored in that Task and surface when it is awaited.
        /// </summary>
        private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            decimal averageValue = 0;
            for (int i = 0; i < 5; i++)
            {
                string strReturnValue = null;
                try
                {
                    HttpWebRequest HttpWebRequest1 = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    HttpWebRequest1.ProtocolVersion = HttpVersion.Version10;
                    HttpWebRequest1.KeepAlive = false;
                    HttpWebResponse HttpWebResponse1 = (HttpWebResponse)HttpWebRequest1.GetResponse();
                    StreamReader HttpStreamReader = new StreamReader(HttpWebResponse1.GetResponseStream());
                    strReturnValue = HttpStreamReader.ReadToEnd();
                }
                catch (Exception ex)
                {
                    // Any failed request ends the whole measurement by rethrowing, so samples
                    // already taken are discarded and no partial mean is returned.
                    i--;
                    throw ex; ;
                }
                try
                {
                    if (strReturnValue != null)
                    {
                        // In XML, each sample counts 1 when the element under Function equals
                        // okValue and 0 otherwise, so the mean is the fraction of matching
                        // samples: 4 of 5 gives 0.8. Unlike the other methods, the body is not cut
                        // after the root tag, so text after it makes LoadXml throw.
                        if (ifetchType == (int)FetchType.Xml)
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(strReturnValue);
                            string strCmdkey = "Function/" + cmdKey;
                            var node = xmlDoc.SelectSingleNode(strCmdkey);
                            if (node != null)
                            {
                                if (node.InnerText.ToString() == okValue)
                                {
                                    averageValue = averageValue + decimal.One;
                                }
                                else
                                {
                                    averageValue = averageValue + decimal.Zero;
                                }
                            }
                            else
                            {
                                averageValue = averageValue + decimal.Zero;
                            }
                        }
                        else if (ifetchType == (int)FetchType.Text)
                        {
                            // With no okValue, the number after the first "=" of the whole body is
                            // added: "LUX=120" adds 120.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                averageValue = averageValue +
                                                Convert.ToDecimal(strReturnValue.Split("=")[1].Trim());
                            }
                            else
                            {
                                // With okValue set, every line containing cmdKey,
                                // case-insensitive, is added, so a key that matches two lines adds
                                // both values to that sample. A sample with no matching line adds
                                // nothing but still counts as one of the five.
                                var httpSendResults = strReturnValue.Split("\n");
                                foreach (var httpSendItem in httpSendResults)
                                {
                                    if (httpSendItem.ToUpper().Contains(
                                            cmdKey.ToUpper()))
                                    {
                                        averageValue = averageValue + Convert.ToDecimal(
                                            httpSendItem.Split("=")[1]
                                                .Trim());
                                    }
                                }
                            }
                        }
                        else if (ifetchType == (int)FetchType.Json)
                        {
                            // JSON replies, like unknown formats, add 0, so their mean is always
                            // 0.
                            averageValue = averageValue + decimal.Zero;
                        }
                        else
                        {
                            averageValue = averageValue + decimal.Zero;
                        }
                    }
                    else
                    {
                        averageValue = averageValue + decimal.Zero;
                    }
                }
                catch (Exception ex)
                {
                    // Parse and conversion errors are rethrown as well, ending the measurement.
                    throw ex; ;
                }
                // Thread.Sleep blocks the calling thread for 60 ms after each sample, so one call
                // takes five request round trips plus about 300 ms.
                Thread.Sleep(60);
            }
            // The divisor is fixed at 5, whatever each sample contributed. For example, values 10,
            // 12, 11, 13 and 14 sum to 60, giving a mean of 12.
            decimal autoResultAg = averageValue / new decimal(5);
            // With no okValue, the mean passes unchecked and is reported as "1;" plus the mean in
            // current-culture format.
            if (string.IsNullOrEmpty(okValue))
            {
                return "1;" + autoResultAg.ToString();
            }
            // Both bounds are inclusive. For example, ">0.8" passes a mean of exactly 0.8 with
            // "1;0.8".
            if (okValue.Substring(0, 1) == ">")
            {
                if (autoResultAg >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + autoResultAg.ToString();
                }
                else
                {
                    return "0;" + autoResultAg.ToString();
                }
            }
            else if (okValue.Substring(0, 1) == "<")
            {
                if (autoResultAg <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + autoResultAg.ToString();
                }
                else
                {
                    return "0;" + autoResultAg.ToString();
                }
            }
            else
            {
                // Any other okValue is an exact target, with an optional leading "=" removed, so
                // "=12" and "12" both pass a mean of 12. Decimal equality ignores trailing zeros,
                // so a target of 12.0 matches too.
                if (autoResultAg ==
                    Convert.ToDecimal(okValue.TrimStart('=')))
                {
                    return "1;" + autoResultAg.ToString();
                }
                else
                {
                    return "0;" + autoResultAg.ToString();
                }
            }

        }
        /// <summary>
        /// 保存机器每个商品项测试数量
        /// </summary>
        /// <param name="deviceIp">机器IP</param>
        /// <param name="tested">已测数量</param>
        /// <param name="autoTested">自动已测数量</param>
        /// <param name="manualTested">手动已测数量</param>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            // Builds the row from the arguments. A null or empty bar number is stored as "", and
            // CreatedOn, the local time, is kept only if the row is inserted.
            var model = new LocalDeviceResult
            {
                OrderId = orderId,
                ProcessId = Convert.ToInt32(ProcessId),
                DeviceIp = deviceIp,
                DeviceId = deviceId,
                DeviceBarNo = !string.IsNullOrEmpty(deviceBarNo) ? deviceBarNo : "",
                Tested = tested,
                AutoTested = autoTested,
                ManualTested = manualTested,
                CreatedOn = System.DateTime.Now
            };
            // lockerDB serializes this lookup-then-write against other code that takes the same
            // lock. Two saves for one device therefore cannot both find nothing and insert twice.
            lock (lockerDB)
            {
                var lst = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                // Rows are keyed by device id, order id and process id, with ProcessId converted
                // to int on each use. If several rows match, each one receives the same values.
                if (lst != null && lst.Count() > 0)
                {
                    foreach (var lstmodel in lst)
                    {
                        // Counts, address and bar number overwrite the stored ones instead of
                        // adding to them, so each call must carry the full totals. The existing
                        // row keeps its own OrderId, ProcessId, DeviceId and CreatedOn.
                        lstmodel.ManualTested = model.ManualTested;
                        lstmodel.AutoTested = model.AutoTested;
                        lstmodel.Tested = model.Tested;
                        lstmodel.DeviceIp = model.DeviceIp;
                        lstmodel.DeviceBarNo = model.DeviceBarNo;
                        _localTestResultService.UpdateLocalDeviceResult(lstmodel);
                    }
                }
                else
                    _localTestResultService.AddLocalDeviceResult(model);
            }
        }
        /// <summary>
        /// Stores one command's result for a product, replacing any earlier result of the same
        /// command. It is async void with no await, so it runs to completion synchronously on the
        /// caller's thread. Exceptions are logged and swallowed, and the caller gets no sign of
        /// failure.
        /// </summary>
        private async void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            try
            {
                var model = new LocalTestResult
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
                    CreatedOn = System.DateTime.Now
                };
                // The query is awaited through .Result because a lock block cannot contain await.
                // The lock keeps the delete and insert together relative to other code that locks
                // lockerDB.
                lock (lockerDB)
                {
                    // Existing rows for the same product, command name and process are deleted one
                    // by one before the new row is added, so repeating a command replaces its
                    // result. Order, device mode and bar code take no part in the match.
                    var resultList = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == productId && t.CmdName == cmdName && t.ProcessId == Convert.ToInt32(ProcessId)).Result;
                    foreach (var result in resultList)
                    {
                        _localTestResultService.DeleteLocalTestResult(result.Id);
                    }
                    _localTestResultService.AddLocalTestResult(model);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. If the insert throws after the deletes, the earlier
                // rows are gone and no new row takes their place.
                Log.Error(ex.Message);
            }

        }
    }
}
