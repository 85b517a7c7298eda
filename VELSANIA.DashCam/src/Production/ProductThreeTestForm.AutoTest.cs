/*
 * Runs automatic production tests against devices over HTTP and stores their outcomes. The query
 * methods send a GET request built from a base address and a command path. They parse the reply as
 * XML, key=value text or JSON, chosen by the form's ifetchType field. The verdict comes back as a
 * string: "1;value" for a pass, and "0;value" or a bare "0" for a fail. The averaging variant
 * takes five readings and grades their mean instead of a single reply. The two save methods write
 * per-command and per-device rows through _localTestResultService, each inside the lockerDB lock
 * so that lookup and write happen as one step.
 */
using VELSANIA.DashCam.Core.Entities;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using VELSANIA.DashCam.Core.Services;

using VELSANIA.DashCam.Core.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Serilog;
using Newtonsoft.Json.Linq;

namespace VELSANIA.DashCam.Production
{
    partial class ProductThreeTestForm
    {
        /// <summary>
        /// Sends one test command and grades the reply. cmdparam1 can trigger placeholder
        /// substitution and is echoed by the final fallback pass. cmdKey names the value to read,
        /// and okValue is either the expected value or a rule prefixed by a symbol. The result is
        /// "1;value" on a pass and "0;value" when a value was read but failed. A bare "0" means
        /// nothing usable was found or something threw.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            string backValue;
            try
            {
                // When cmdparam1 is one of four placeholder tokens, that same token inside httpcmd
                // is replaced with the current local time. cmdparam1 becomes that text as well, so
                // the fallback at the end reports it. "date()" gives year-month-day with hyphens
                // and "time()" gives 24-hour hours:minutes:seconds. "datetime()" gives fourteen
                // digits with no separators, and "datetime$()" gives the same six fields joined by
                // '$'. Any other cmdparam1 leaves httpcmd untouched.
                if (cmdparam1 == "date()")
                {
                    DateTime time = DateTime.Now;
                    cmdparam1 = time.ToString("yyyy-MM-dd");
                    httpcmd = httpcmd.Replace("date()", cmdparam1);
                }
                else if (cmdparam1 == "time()")
                {
                    DateTime time = DateTime.Now;
                    cmdparam1 = time.ToString("HH:mm:ss");
                    httpcmd = httpcmd.Replace("time()", cmdparam1);
                }
                else if (cmdparam1 == "datetime()")
                {
                    DateTime time = DateTime.Now;
                    cmdparam1 = time.ToString("yyyyMMddHHmmss");
                    httpcmd = httpcmd.Replace("datetime()", cmdparam1);
                }
                else if (cmdparam1 == "datetime$()")
                {
                    DateTime time = DateTime.Now;
                    cmdparam1 = time.ToString("yyyy$MM$dd$HH$mm$ss");
                    httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
                }
                // The URL is plain string concatenation with no separator inserted, so httpip and
                // httpcmd together must form the full address. HTTP/1.0 with keep-alive off asks
                // for a fresh connection on each call.
                HttpWebRequest webrequest;
                webrequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                webrequest.ProtocolVersion = HttpVersion.Version10;
                webrequest.KeepAlive = false;
                // GetResponse throws a WebException on network failure or an error status. The
                // catch at the end turns that into "0".
                var webobj = (HttpWebResponse)webrequest.GetResponse();
                StreamReader backResult = new StreamReader(webobj.GetResponseStream());
                string returnParams = backResult.ReadToEnd();
                webobj.Close();
                if (returnParams is not null)
                {
                    // ifetchType selects how the body is read. A value matching none of the three
                    // FetchType members falls through to "0".
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))//xml
                    {

                        // The body is cut just after the first closing "</Function>" tag, so any
                        // bytes the device appends after the root element are dropped before
                        // parsing. Node paths are then built under "Function/". Replies rooted in
                        // a LIST element use "</LIST>" and "LIST/" instead.
                        string createstr = "</Function>";
                        string createProNode = "Function/";
                        int number = returnParams.IndexOf(createstr);
                        if (number >= 0)
                        {
                            number = returnParams.IndexOf(createstr) + createstr.Length;
                        }
                        else
                        {
                            createstr = "</LIST>";
                            createProNode = "LIST/";
                            number = returnParams.IndexOf(createstr) + createstr.Length;
                        }
                        returnParams = returnParams.Substring(0, number);
                        XmlDocument ddoc = new XmlDocument();
                        ddoc.LoadXml(returnParams);

                        #region 根据TestMethod类型处理
                        // An empty cmdKey skips every lookup and ends at the final "0", even when
                        // the XML parsed.
                        if (cmdKey != "")
                        {
                            // In the multi-key form, text is collected only when okValue is empty.
                            // Each found node's text is joined with single spaces behind one "1;"
                            // prefix, and missing keys are skipped. Keys "A;B" with texts "3" and
                            // "7" give "1;3 7". If no key is found, or okValue is set, the result
                            // is an empty string rather than "0".
                            if (cmdKey.Contains(";"))
                            {
                                string[] cmdkeyarr = cmdKey.Split(";");
                                string retunvalue = "";
                                for (int i = 0; i < cmdkeyarr.Count(); i++)
                                {
                                    string retcmdparams = createProNode + cmdkeyarr[i];
                                    XmlNode retvalue = ddoc.SelectSingleNode(retcmdparams);
                                    if (retvalue != null && string.IsNullOrEmpty(okValue))
                                    {
                                        if (retunvalue == "")
                                        {
                                            retunvalue = "1;" + retvalue.InnerText.ToString();
                                        }
                                        else
                                        {
                                            retunvalue += " " + retvalue.InnerText.ToString();
                                        }
                                    }
                                }
                                return retunvalue;
                            }
                            else
                            {
                                // With a single key, a node found with an empty okValue always
                                // passes and reports its text. Otherwise the text must equal
                                // okValue exactly, case included. A missing node gives "0".
                                string retcmdparam = createProNode + cmdKey;
                                System.Xml.XmlNode retvalue = ddoc.SelectSingleNode(retcmdparam);
                                if (retvalue != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + retvalue.InnerText.ToString();
                                    }
                                    if (retvalue.InnerText.ToString() == okValue)
                                    {
                                        return "1;" + retvalue.InnerText.ToString();
                                    }
                                    else
                                    {
                                        return "0;" + retvalue.InnerText.ToString();
                                    }
                                }
                                return "0";
                            }
                        }
                        #endregion
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))//ini
                    {
                        // For key=value text replies, an empty okValue means read only, with no
                        // check. Any reply containing lowercase "error" fails with "0;" and an
                        // empty value part.
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (returnParams.Contains("error"))
                            {
                                return "0;";
                            }
                            // For a multi-key read, lines are scanned in reply order. The first
                            // line that contains any key and has exactly two '=' signs wins. It
                            // reports the first word of the middle part plus the trimmed last
                            // part, so "ver=1.2 build=34" gives "1;1.2 34". Lines with a single
                            // '=' never match here.
                            if (cmdKey != "" && cmdKey.Contains(";"))
                            {
                                var mutiKey = cmdKey.Split(";");
                                foreach (var line in returnParams.Split("\n"))
                                {
                                    foreach (var key in mutiKey)
                                    {
                                        if (line.Contains(key))
                                        {
                                            if (line.Split("=").Length == 3)
                                            {
                                                if (line.Split("=")[1].Trim().Split(" ").Length > 0)
                                                {
                                                    return "1;" + line.Split("=")[1].Trim().Split(" ")[0] + " " + line.Split("=")[2].Trim();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Without a multi-key hit, the value is the text between the first and
                            // second '=' of the whole reply, trimmed and cut at the first newline.
                            // "ver=1.0\nmode=2" gives "1;1.0". A reply with no '=' makes the index
                            // throw, and the catch returns "0".
                            return "1;" + returnParams.Split("=")[1].Trim().Split("\n")[0];
                        }
                        // With okValue set, a reply equal to it as a whole passes at once. The
                        // result is a bare "1" with no value part.
                        if (returnParams == okValue)
                        {
                            return "1";
                        }

                        // Each line is tested for cmdKey without regard to case, and the first
                        // matching line decides the result. Later lines are never examined. The
                        // value read is the text after the line's first '='.
                        foreach (var line in returnParams.Split("\n"))
                        {
                            if (cmdKey.Length > 0 && line.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // The first character of okValue picks the rule. ">" is an
                                // inclusive lower bound: with ">30", "fps=30" passes and "fps=29"
                                // gives "0;29". A value that is not a decimal number makes
                                // Convert.ToDecimal throw, ending in "0".
                                if (okValue.Substring(0, 1) == ">")
                                {

                                    if (Convert.ToDecimal(line.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {

                                        return "1;" + Convert.ToDecimal(line.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {

                                        return "0;" + Convert.ToDecimal(line.Split("=")[1].Trim()).ToString();
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "<")
                                {
                                    // "<" is an inclusive upper bound: "<5" passes a value of
                                    // exactly 5.
                                    if (Convert.ToDecimal(line.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {

                                        return "1;" + Convert.ToDecimal(line.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {

                                        return "0;" + Convert.ToDecimal(line.Split("=")[1].Trim()).ToString();
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "{")
                                {
                                    //可以支持 1920x1080,1280x720这种格式
                                    string[] okStringArray = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    // In the "{...}" form, the braces are stripped and the
                                    // comma-separated items must all appear somewhere in the whole
                                    // line, not only in its value. "{1920x1080,1280x720}" passes
                                    // the line "res=1920x1080,1280x720,640x480". The reported
                                    // value is everything after the first '=', untrimmed.
                                    bool flag = true;
                                    for (int s = 0; s < okStringArray.Count(); s++)
                                    {
                                        flag = flag && line.Contains(okStringArray[s]);
                                    }
                                    if (flag)
                                    {
                                        return "1;" + line.Substring(line.IndexOf("=") + 1);
                                    }
                                    else
                                    {
                                        return "0;" + line.Substring(line.IndexOf("=") + 1);
                                    }
                                }
                                else if (line.Split("=")[1].Trim() == okValue)
                                {
                                    // With no prefix, the trimmed value must equal okValue
                                    // exactly, case included. A pass reports okValue and a fail
                                    // reports the value actually read.
                                    return "1;" + okValue;
                                }
                                else
                                {
                                    return "0;" + line.Split("=")[1].Trim();
                                }
                            }
                        }
                        //适用于菜单key找不到，但是命令有回复，比如机芯NVRAM恢复出厂设置
                        if (okValue.Length > 0 && returnParams.Contains(okValue))
                        {
                            // This fallback runs only when no line contained cmdKey. The whole
                            // reply passes if it contains okValue anywhere. It reports cmdparam1,
                            // after any placeholder substitution, instead of a device value.
                            return "1;" + cmdparam1;
                        }
                        else
                        {
                            return "0";
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))//json
                    {
                        // For JSON replies, an empty body fails at once.
                        if (string.IsNullOrEmpty(returnParams))
                        {
                            return "0";
                        }
                        // The body must parse to a JSON object, and an array or scalar makes the
                        // cast throw, ending in "0". A top-level key equal to cmdKey is compared
                        // to okValue exactly. There is no empty-okValue pass here, so an empty
                        // okValue passes only an empty value.
                        dynamic stuff1 = (JObject)JsonConvert.DeserializeObject(returnParams);
                        //json返回有两种类型的，ossd返回123格式的，VOSD返回{Result = {‘123’}}格式的，都做兼容处理
                        if (stuff1.ContainsKey(cmdKey))
                        {
                            if (stuff1[cmdKey].ToString() == okValue)
                            {
                                return "1;" + stuff1[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + stuff1[cmdKey].ToString();
                            }
                        }
                        else if (stuff1.ContainsKey("Result"))
                        {
                            // Otherwise the "Result" member is turned to text and parsed again, so
                            // its text must itself be a JSON object. Both pass and fail in the
                            // comma-list form report that whole text.
                            string cmdvalue = stuff1["Result"].ToString();
                            dynamic stuff2 = (JObject)JsonConvert.DeserializeObject(cmdvalue);
                            if (cmdKey != "")
                            {
                                // In a comma-separated key list, each key present in Result is
                                // checked as an integer. ">" rejects values below the bound, so
                                // equal passes, and "!" rejects a value equal to the number. Other
                                // prefixes check nothing, and absent keys are ignored, so a list
                                // with no key present passes. With ">50" and values 60 and 40, the
                                // result is "0;" plus Result. okValue needs at least one character
                                // once a listed key is present, or Substring throws.
                                if (cmdKey.Contains(","))
                                {
                                    string[] keys = cmdKey.Split(",");
                                    for (int i = 0; i < keys.Count(); i++)
                                    {
                                        if (stuff2.ContainsKey(keys[i]))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                if (Convert.ToInt32(stuff2[keys[i]].ToString()) < Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "0;" + cmdvalue;
                                                }
                                            }
                                            else if (okValue.Substring(0, 1) == "!")
                                            {
                                                if (Convert.ToInt32(stuff2[keys[i]].ToString()) == Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "0;" + cmdvalue;
                                                }
                                            }
                                        }
                                    }
                                    return "1;" + cmdvalue;
                                }
                                else
                                {
                                    //行车记录仪，使用GetAllSetting返回的Json串是pad访问的镜头，后视是pad1，否则读出来的Channel会跳来跳去，一会pad，一会pad1
                                    if (stuff2.ContainsKey(ChannelJson_for70Mai) && is70Mail == true)
                                    {
                                        // When is70Mail is set and Result holds the key named by
                                        // ChannelJson_for70Mai, its value is stored in the form
                                        // field Channel_for70Mai. This happens before cmdKey is
                                        // looked up, so the field changes even if the command then
                                        // fails.
                                        Channel_for70Mai = stuff2[ChannelJson_for70Mai].ToString();
                                    }
                                    // A single key works as in the XML form: an empty okValue
                                    // passes with the value, otherwise an exact match is needed. A
                                    // missing key, or an empty cmdKey, falls through to "0".
                                    if (stuff2.ContainsKey(cmdKey))
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1;" + stuff2[cmdKey].ToString();
                                        }
                                        if (stuff2[cmdKey].ToString() == okValue)
                                        {
                                            return "1;" + stuff2[cmdKey].ToString();
                                        }
                                        else
                                        {
                                            return "0;" + stuff2[cmdKey].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, parsing or number conversion is logged with the
                // address and command, then reported as a plain "0". Nothing propagates to the
                // caller.
                Serilog.Log.Error(httpip + " AutoTestCMD 出错：" + httpcmd + " " + ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Sends and grades like AutoTestCMD, with three differences. No placeholder substitution
        /// takes place, so httpcmd goes out as given and cmdparam1 is only echoed by the fallback.
        /// A read-only text value is not cut at a newline. Lines are cut at their first '$' before
        /// key matching. Errors are logged with the message only.
        /// </summary>
        private string AutoTestGetFWVersionCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
          
            try
            {
                HttpWebRequest webrequest;
                webrequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                webrequest.ProtocolVersion = HttpVersion.Version10;
                webrequest.KeepAlive = false;
                var webobj = (HttpWebResponse)webrequest.GetResponse();
                StreamReader backResult = new StreamReader(webobj.GetResponseStream());
                string returnParams = backResult.ReadToEnd();
                webobj.Close();
                if (returnParams is not null)
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))//xml
                    {

                        // The XML reply is trimmed and rooted exactly as in AutoTestCMD.
                        string createstr = "</Function>";
                        string createProNode = "Function/";
                        int number = returnParams.IndexOf(createstr);
                        if (number >= 0)
                        {
                            number = returnParams.IndexOf(createstr) + createstr.Length;
                        }
                        else
                        {
                            createstr = "</LIST>";
                            createProNode = "LIST/";
                            number = returnParams.IndexOf(createstr) + createstr.Length;
                        }
                        returnParams = returnParams.Substring(0, number);
                        XmlDocument ddoc = new XmlDocument();
                        ddoc.LoadXml(returnParams);

                        #region 根据TestMethod类型处理
                        if (cmdKey != "")
                        {
                            if (cmdKey.Contains(";"))
                            {
                                string[] cmdkeyarr = cmdKey.Split(";");
                                string retunvalue = "";
                                for (int i = 0; i < cmdkeyarr.Count(); i++)
                                {
                                    string retcmdparams = createProNode + cmdkeyarr[i];
                                    XmlNode retvalue = ddoc.SelectSingleNode(retcmdparams);
                                    if (retvalue != null && string.IsNullOrEmpty(okValue))
                                    {
                                        if (retunvalue == "")
                                        {
                                            retunvalue = "1;" + retvalue.InnerText.ToString();
                                        }
                                        else
                                        {
                                            retunvalue += " " + retvalue.InnerText.ToString();
                                        }
                                    }
                                }
                                return retunvalue;
                            }
                            else
                            {
                                string retcmdparam = createProNode + cmdKey;
                                System.Xml.XmlNode retvalue = ddoc.SelectSingleNode(retcmdparam);
                                if (retvalue != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + retvalue.InnerText.ToString();
                                    }
                                    if (retvalue.InnerText.ToString() == okValue)
                                    {
                                        return "1;" + retvalue.InnerText.ToString();
                                    }
                                    else
                                    {
                                        return "0;" + retvalue.InnerText.ToString();
                                    }
                                }
                                return "0";
                            }
                        }
                        #endregion
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))//ini
                    {
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (returnParams.Contains("error"))
                            {
                                return "0;";
                            }
                            if (cmdKey != "" && cmdKey.Contains(";"))
                            {
                                var mutiKey = cmdKey.Split(";");
                                foreach (var line in returnParams.Split("\n"))
                                {
                                    foreach (var key in mutiKey)
                                    {
                                        if (line.Contains(key))
                                        {
                                            if (line.Split("=").Length == 3)
                                            {
                                                if (line.Split("=")[1].Trim().Split(" ").Length > 0)
                                                {
                                                    return "1;" + line.Split("=")[1].Trim().Split(" ")[0] + " " + line.Split("=")[2].Trim();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Only the ends are trimmed here, so "ver=1.0\nmode=2" gives
                            // "1;1.0\nmode" with the newline kept inside the value.
                            return "1;" + returnParams.Split("=")[1].Trim();
                        }
                        if (returnParams == okValue)
                        {
                            return "1";
                        }

                        foreach (var line in returnParams.Split("\n"))
                        {
                            // Everything from the first '$' on is dropped before matching and
                            // reading. "fw=V1.2$build7" is graded as "fw=V1.2", so the tail never
                            // affects the key match or the value.
                            string newline = line.Split("$")[0];
                            if (cmdKey.Length > 0 && newline.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                if (okValue.Substring(0, 1) == ">")
                                {

                                    if (Convert.ToDecimal(newline.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {

                                        return "1;" + Convert.ToDecimal(newline.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {

                                        return "0;" + Convert.ToDecimal(newline.Split("=")[1].Trim()).ToString();
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "<")
                                {
                                    if (Convert.ToDecimal(newline.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {

                                        return "1;" + Convert.ToDecimal(newline.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {

                                        return "0;" + Convert.ToDecimal(newline.Split("=")[1].Trim()).ToString();
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "{")
                                {
                                    //可以支持 1920x1080,1280x720这种格式
                                    string[] okStringArray = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    bool flag = true;
                                    for (int s = 0; s < okStringArray.Count(); s++)
                                    {
                                        flag = flag && newline.Contains(okStringArray[s]);
                                    }
                                    if (flag)
                                    {
                                        return "1;" + newline.Substring(newline.IndexOf("=") + 1);
                                    }
                                    else
                                    {
                                        return "0;" + newline.Substring(newline.IndexOf("=") + 1);
                                    }
                                }
                                else if (newline.Split("=")[1].Trim() == okValue)
                                {
                                    return "1;" + okValue;
                                }
                                else
                                {
                                    return "0;" + newline.Split("=")[1].Trim();
                                }
                            }
                        }
                        //适用于菜单key找不到，但是命令有回复，比如机芯NVRAM恢复出厂设置
                        if (okValue.Length > 0 && returnParams.Contains(okValue))
                        {
                            // As in AutoTestCMD, the fallback pass reports cmdparam1 unchanged,
                            // since this method does no substitution.
                            return "1;" + cmdparam1;
                        }
                        else
                        {
                            return "0";
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))//json
                    {
                        if (string.IsNullOrEmpty(returnParams))
                        {
                            return "0";
                        }
                        dynamic stuff1 = (JObject)JsonConvert.DeserializeObject(returnParams);
                        //json返回有两种类型的，ossd返回123格式的，VOSD返回{Result = {‘123’}}格式的，都做兼容处理
                        if (stuff1.ContainsKey(cmdKey))
                        {
                            if (stuff1[cmdKey].ToString() == okValue)
                            {
                                return "1;" + stuff1[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + stuff1[cmdKey].ToString();
                            }
                        }
                        else if (stuff1.ContainsKey("Result"))
                        {
                            string cmdvalue = stuff1["Result"].ToString();
                            dynamic stuff2 = (JObject)JsonConvert.DeserializeObject(cmdvalue);
                            if (cmdKey != "")
                            {
                                if (cmdKey.Contains(","))
                                {
                                    string[] keys = cmdKey.Split(",");
                                    for (int i = 0; i < keys.Count(); i++)
                                    {
                                        if (stuff2.ContainsKey(keys[i]))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                if (Convert.ToInt32(stuff2[keys[i]].ToString()) < Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "0;" + cmdvalue;
                                                }
                                            }
                                            else if (okValue.Substring(0, 1) == "!")
                                            {
                                                if (Convert.ToInt32(stuff2[keys[i]].ToString()) == Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "0;" + cmdvalue;
                                                }
                                            }
                                        }
                                    }
                                    return "1;" + cmdvalue;
                                }
                                else
                                {
                                    //行车记录仪，使用GetAllSetting返回的Json串是pad访问的镜头，后视是pad1，否则读出来的Channel会跳来跳去，一会pad，一会pad1
                                    if (stuff2.ContainsKey(ChannelJson_for70Mai) && is70Mail==true)
                                    {
                                        Channel_for70Mai = stuff2[ChannelJson_for70Mai].ToString();
                                    }
                                    if (stuff2.ContainsKey(cmdKey))
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1;" + stuff2[cmdKey].ToString();
                                        }
                                        if (stuff2[cmdKey].ToString() == okValue)
                                        {
                                            return "1;" + stuff2[cmdKey].ToString();
                                        }
                                        else
                                        {
                                            return "0;" + stuff2[cmdKey].ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Unlike AutoTestCMD, the log entry holds only the exception message, without
                // address or command.
                Log.Error(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Grades the mean of five readings against okValue, using the same "&gt;", "&lt;" and
        /// equality rules as the text form. Unlike the other two query methods, request and parsing
        /// errors are rethrown, so the returned task faults and no partial average is produced.
        /// </summary>
        private async Task<string> AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            //取连续5次测试结果，平值作为最终结果
            decimal SumNum = 0;
            // testtime advances only after a reading completes, so the loop stops after exactly
            // five readings.
            int testtime = 0;//测试次数几次
            while (testtime < 5)
            {
                // Reset for each reading so an earlier reply is never reused.
                string returnParams = null;
                try
                {
                    HttpWebRequest webrequest;
                    webrequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    webrequest.ProtocolVersion = HttpVersion.Version10;
                    webrequest.KeepAlive = false;
                    var webobj = (HttpWebResponse)webrequest.GetResponse();
                    StreamReader backResult = new StreamReader(webobj.GetResponseStream());
                    returnParams = backResult.ReadToEnd();
                    webobj.Close();
                }
                catch (Exception ex)
                {
                    testtime -= 1;
                    // A failed request ends the whole measurement by rethrowing out of the method.
                    throw ex;
                }

                try
                {
                    if (returnParams is not null)
                    {
                        // Each reading is scored by the reply format chosen in ifetchType.
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))//xml
                        {
                            // Text after the closing "</Function>" tag is dropped before parsing. Each
                            // reading adds 1 when the node equals okValue, so the average is the
                            // fraction of matching readings. With three matches out of five, the
                            // average is 0.6.
                            int number = returnParams.IndexOf("</Function>");
                            if (number >= 0)
                            {
                                returnParams = returnParams.Substring(0, number + "</Function>".Length);
                            }
                            XmlDocument ddoc = new XmlDocument();
                            ddoc.LoadXml(returnParams);
                            string retcmdparams = "Function/" + cmdKey;
                            System.Xml.XmlNode retvalue = ddoc.SelectSingleNode(retcmdparams);
                            if (retvalue != null)
                            {
                                if (retvalue.InnerText.ToString() == okValue)
                                {
                                    SumNum += 1;
                                }
                                else
                                {
                                    SumNum += 0;
                                }
                            }
                            else
                            {
                                SumNum += 0;
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))//ini
                        {
                            // In text replies, an empty okValue adds the value between the first
                            // and second '=' of the whole reply, which must be a decimal number.
                            // With okValue set, every line containing cmdKey, ignoring case, adds
                            // its value. Two matching lines in one reply both count, but the sum
                            // is still divided by 5. An empty cmdKey matches every line.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                SumNum += Convert.ToDecimal(returnParams.Split("=")[1].Trim());
                            }
                            else
                            {
                                foreach (var line in returnParams.Split("\n"))
                                {
                                    if (line.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        SumNum += Convert.ToDecimal(line.Split("=")[1].Trim());
                                    }
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))//json
                        {
                            // JSON readings add nothing, so a JSON device always averages 0.
                            SumNum += 0;
                        }
                    }
                    else
                    {
                        SumNum += 0;
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                // A 100 ms pause follows each reading, so five readings take at least half a
                // second plus request time.
                await Task.Delay(100);
                testtime++;
            }
            // The divisor is fixed at five. Readings 10, 12, 11, 13 and 14 sum to 60, giving 12.
            // With ">11" the result is "1;12", and with "<11" it is "0;12".
            decimal returnRes = SumNum / 5;
            // An empty okValue always passes and reports the average.
            if (string.IsNullOrEmpty(okValue))
            {
                return "1;" + returnRes.ToString();
            }
            else if (okValue.Substring(0, 1) == ">")
            {

                if (returnRes >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {

                    return "1;" + returnRes.ToString();
                }
                else
                {

                    return "0;" + returnRes.ToString();
                }
            }
            else if (okValue.Substring(0, 1) == "<")
            {
                if (returnRes <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {

                    return "1;" + returnRes.ToString();
                }
                else
                {

                    return "0;" + returnRes.ToString();
                }
            }
            else
            {
                // Otherwise the average must equal okValue exactly; a leading '=' is optional, so
                // "=12" and "12" both match an average of 12.
                if (returnRes == Convert.ToDecimal(okValue.TrimStart('=')))
                {

                    return "1;" + returnRes.ToString();
                }
                else
                {

                    return "0;" + returnRes.ToString();
                }
            }
        }

        /// <summary>
        /// Hands the device to BulkAutoTestGridDevice with mode 1 and returns its result unchanged.
        /// </summary>
        private async Task<bool> AutotestDevice1(LocalDevice device, bool filter)
        {
            //通过Web机测试
            return await BulkAutoTestGridDevice(device, filter, 1);
        }

        /// <summary>
        /// Same hand-off with mode 2.
        /// </summary>
        private async Task<bool> AutotestDevice2(LocalDevice device, bool filter)
        {
            //通过SoC机接口测试

            return await BulkAutoTestGridDevice(device, filter, 2);

        }

        /// <summary>
        /// Same hand-off with mode 3.
        /// </summary>
        private async Task<bool> AutotestDevice3(LocalDevice device, bool filter)
        {
            //通过摄像头机接口测试

            return await BulkAutoTestGridDevice(device, filter, 3);


        }
        /// <summary>
        /// Stores the test-state counters for one device. Rows are keyed by DeviceId, OrderId and
        /// the form's ProcessId. There is no catch here, so a failing service call or a non-numeric
        /// ProcessId reaches the caller.
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            // A null or empty bar code is stored as "". CreatedOn is set only on a new row,
            // because the update path below does not copy it.
            LocalDeviceResult r = new LocalDeviceResult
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
            // Holding lockerDB across lookup and write stops two callers that share the lock from
            // both inserting a row for the same device.
            lock (lockerDB)
            {
                var resultlist = _localTestResultService.GetLocalDeviceResultList(
                t=>t.DeviceId==deviceId
                 &&t.OrderId == orderId
                 && t.ProcessId == Convert.ToInt32(ProcessId)
                );
                // Every matching row gets the counters, IP and bar code overwritten, while keys
                // and CreatedOn stay as first saved. A row is inserted only when none match, so
                // repeated saves do not duplicate.
                if (resultlist != null && resultlist.Count > 0)
                {
                    foreach (var item in resultlist)
                    {
                        item.ManualTested = r.ManualTested;
                        item.AutoTested = r.AutoTested;
                        item.Tested = r.Tested;
                        item.DeviceIp = r.DeviceIp;
                        item.DeviceBarNo = r.DeviceBarNo;
                        _localTestResultService.UpdateLocalDeviceResult(item);
                    }
                }
                else
                {
                    _localTestResultService.AddLocalDeviceResult(r);
                }
            }
           
        }
        /// <summary>
        /// Stores one command's outcome and replaces any earlier one. The method contains no await,
        /// so it runs to completion on the calling thread before returning, even though callers
        /// cannot await it. Any error is only logged.
        /// </summary>
        private async void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort,int testMethod,string barCode)
        {
            try
            {
                // ProductId and BarCode carry the two identifiers passed in. A null or empty bar
                // code becomes "".
                LocalTestResult r = new LocalTestResult
                {
                    OrderId = orderId,
                    DeviceModeId = deviceModeId,
                    ProcessId = Convert.ToInt32(ProcessId),
                    ProductId = productId,//IMEI
                    OrderSort = orderSort,
                    CmdName = cmdName,
                    SendCmd = sendCmd,
                    BarCode = !string.IsNullOrEmpty(barCode) ? barCode : "",//SOC IMEI
                    Value = value,
                    CmdValue = cmdvalue,
                    TestMethod = testMethod,
                    CreatedOn = DateTime.Now
                };
                // Blocking on .Result is needed because await cannot appear inside a lock body.
                // The lock makes the delete-then-add pair one step for every caller that takes
                // lockerDB.
                lock (lockerDB)
                {
                    // All earlier rows with the same ProductId, CmdName and ProcessId are deleted
                    // before the new row is added. OrderId is not part of the filter, so a rerun
                    // under another order also replaces them. If the add throws after the deletes,
                    // the old rows are already gone and the error is only logged.
                    var results = _localTestResultService.GetLocalTestResultListAsync(
                    t=>t.ProductId==productId
                    &&t.CmdName==cmdName
                     && t.ProcessId == Convert.ToInt32(ProcessId)
                    ).Result;
                    foreach (var item in results)
                    {
                        _localTestResultService.DeleteLocalTestResult(item.Id);
                    }
                    _localTestResultService.AddLocalTestResult(r);
                }
               
            }
            catch (Exception ex) { Serilog.Log.Error(ex.Message); }
        }
    }

}
