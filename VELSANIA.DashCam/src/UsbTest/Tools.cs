/*
 * Static helpers that parse comma-separated key/value text, download a file over HTTP, build an
 * identifier from a USB device ID, judge GPS status text, run a native handshake check, swap the
 * host address in an RTSP URL and read from an SQLite database. ParseKeyValueString leaves
 * ciphertext and iv values untrimmed, with their inner spaces, which is the space-separated
 * decimal form checkFHDevInfo turns into byte arrays for the native call. No state is shared
 * between calls; each method works only on its arguments.
 */
using System.Text.RegularExpressions;
using System.Net;
using System.Runtime.InteropServices;
using System.Data.SQLite;

namespace VELSANIA.DashCam.UsbTest
{
    public static class Tools
    {
        /// <summary>
        /// Native entry point used only by checkFHDevInfo, which treats a return value of 0 as
        /// success and any other value as failure.
        /// </summary>
        [DllImport("fh_handshake.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int fh_handshake_decrypt(byte[] text, int cipherlen, byte[] iv);
        /// <summary>
        /// Scans left to right with a cursor: a segment starting with "info:" is skipped up to and
        /// past its comma, then each key runs to the next ':' or '=', and its value runs to a
        /// terminating comma. If a key appears twice, the later value wins; if no separator
        /// remains, parsing stops and the pairs found so far are returned.
        /// </summary>
        public static Dictionary<string, string> ParseKeyValueString(string input)
        {
            var result = new Dictionary<string, string>();

            int pos = 0;
            while (pos < input.Length)
            {
                // Handle "info:" prefix
                if (input.Substring(pos).StartsWith("info:"))
                {
                    // IndexOf returns -1 when no comma follows, so pos becomes 0; that case is
                    // remapped to the end of input so the loop ends instead of restarting at the
                    // beginning.
                    pos = input.IndexOf(',', pos) + 1; 
                    if (pos == 0)
                    {
                        pos = input.Length;
                    }

                    continue;
                }

                // Find key-value separator
                int separatorPos = FindSeparatorPosition(input, pos);
                // Trailing text with no ':' or '=' is dropped rather than stored as a key with an
                // empty value.
                if (separatorPos == -1) break;

                // Extract key
                string key = input.Substring(pos, separatorPos - pos).Trim();
                pos = separatorPos + 1;

                // Handle special keys (ciphertext, iv)
                if (key == "ciphertext" || key == "iv")
                {
                    // A ciphertext or iv value may hold commas, so only a comma followed by ':',
                    // '=' or a letter ends it. For "iv:1 2,3,ciphertext:9", iv becomes "1 2,3"
                    // because the comma before "3" is followed by a digit.
                    int valueEndPos = input.Length;
                    for (int i = pos; i < input.Length; i++)
                    {
                        if (input[i] == ',' && i + 1 < input.Length)
                        {
                            char nextChar = input[i + 1];
                            if (nextChar == ':' || nextChar == '=' || char.IsLetter(nextChar))
                            {
                                valueEndPos = i;
                                break;
                            }
                        }
                    }

                    // This value is not trimmed, unlike normal values, so any leading or trailing
                    // spaces stay in it.
                    string value = input.Substring(pos, valueEndPos - pos);
                    result[key] = value;
                    pos = valueEndPos;
                }
                else
                {
                    // Normal value parsing
                    int valueEndPos = input.IndexOf(',', pos);
                    if (valueEndPos == -1) valueEndPos = input.Length;

                    // For normal keys the value ends at the very next comma, or at the end of
                    // input.
                    string value = input.Substring(pos, valueEndPos - pos).Trim();
                    result[key] = value;
                    pos = valueEndPos;
                }

                // Skip comma
                if (pos < input.Length && input[pos] == ',') pos++;
            }

            return result;
        }


        /// <summary>
        /// Streams the response body into path in 1 KB chunks and returns path on success. Any
        /// exception, such as a timeout, a non-success HTTP status or a file error, is caught and
        /// yields an empty string, so callers check for "" rather than catching.
        /// </summary>
        public static string HttpDownloadFile(string url, string path)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {
                request = WebRequest.Create(url) as HttpWebRequest;
                // Timeout is in milliseconds, so GetResponse waits up to 3 seconds.
                request.Timeout = 3000;
                response = request.GetResponse() as HttpWebResponse;
                using Stream stream = response.GetResponseStream();

                using Stream streamOutput = new FileStream(path, FileMode.Create);
                Byte[] bytes = new Byte[1024];
                int length = stream.Read(bytes, 0, bytes.Length);
                while (length > 0)
                {
                    streamOutput.Write(bytes, 0, length);
                    length = stream.Read(bytes, 0, bytes.Length);
                }
                streamOutput.Close();
                stream.Close();

                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                if (request != null)
                {
                    request.Abort();
                    request = null;
                }

                return path;
            }
            catch (Exception)
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
                return "";
            }

        }
        /// <summary>
        /// Unlike ParseKeyValueString, keys match case-insensitively, only '=' separates a key from
        /// its value, and commas inside double quotes do not split pairs. For a="x,y",b=2 the
        /// result is a → x,y and b → 2.
        /// </summary>
        public static Dictionary<string, string> ParseKeyValueString1(string input)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (string.IsNullOrEmpty(input))
                return result;

            // 分割键值对，考虑带引号的值
            var pairs = new List<string>();
            int start = 0;
            bool inQuotes = false;

            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == '"')
                {
                    // Each quote character flips the state, and quotes stay in the pair text until
                    // they are stripped below.
                    inQuotes = !inQuotes;
                }
                else if (!inQuotes && input[i] == ',')
                {
                    pairs.Add(input.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }

            if (start < input.Length)
            {
                pairs.Add(input.Substring(start).Trim());
            }

            // 处理每个键值对
            foreach (var pair in pairs)
            {
                if (string.IsNullOrWhiteSpace(pair))
                    continue;

                int equalPos = pair.IndexOf('=');
                // Pairs with no '=' or with '=' first, meaning an empty key, are skipped.
                if (equalPos <= 0) continue;

                string key = pair.Substring(0, equalPos).Trim();
                string value = equalPos < pair.Length - 1 ?
                    pair.Substring(equalPos + 1).Trim() :
                    string.Empty;

                // 去除引号
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                {
                    value = value.Substring(1, value.Length - 2);
                }

                result[key] = value;
            }

            return result;
        }

        /// <summary>
        /// Returns the index of the first ':' or '=' at or after startPos, or -1 if there is none.
        /// It does not stop at commas.
        /// </summary>
        private static int FindSeparatorPosition(string input, int startPos)
        {
            for (int i = startPos; i < input.Length; i++)
            {
                if (input[i] == ':' || input[i] == '=')
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Builds "VID_xxxx_PID_yyyy", plus "_" and the first two '&amp;' parts of the instance
        /// segment when present. For USB\VID_1234&amp;PID_5678\6&amp;ABC&amp;0&amp;1, the result is
        /// VID_1234_PID_5678_6&amp;ABC. It returns null for empty input, for a missing VID_ or
        /// PID_, or on any exception.
        /// </summary>
        public static string ExtractVidPid(this string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId))
                return null;

            try
            {
                // The input is uppercased so the "VID_" and "PID_" searches and the returned text
                // do not depend on the input's case.
                deviceId = deviceId.ToUpper();

                // 1. 找厂商ID (VID)
                int vidStart = deviceId.IndexOf("VID_");
                if (vidStart < 0) return null;
                int vidEnd = deviceId.IndexOf('&', vidStart);
                string vid = vidEnd > 0 ? deviceId.Substring(vidStart, vidEnd - vidStart) : deviceId.Substring(vidStart);

                // 2. 找产品ID (PID)
                int pidStart = deviceId.IndexOf("PID_");
                if (pidStart < 0) return null;
                int pidEnd = deviceId.IndexOfAny(new[] { '&', '\\', '#' }, pidStart);
                string pid = pidEnd > 0 ? deviceId.Substring(pidStart, pidEnd - pidStart) : deviceId.Substring(pidStart);

                // 3. 找唯一标识符
                string uniqueId = "";
                // In '#'-separated interface paths, the instance segment is taken from after the
                // second '#'. Otherwise it is the text after the last backslash.
                if (deviceId.Contains("#"))
                {
                    int lastSlash = deviceId.IndexOf('#');
                    int secondLastSlash = deviceId.IndexOf('#', lastSlash + 1);
                    if (secondLastSlash > 0)
                    {
                        string[] parts = deviceId.Substring(secondLastSlash + 1).Split('&');
                        if (parts.Length >= 2)
                            uniqueId = parts[0] + "&" + parts[1];
                    }
                }
                else if (deviceId.Contains("\\"))
                {
                    int lastBackslash = deviceId.LastIndexOf('\\');
                    if (lastBackslash > 0)
                    {
                        string[] parts = deviceId.Substring(lastBackslash + 1).Split('&');
                        if (parts.Length >= 2)
                            uniqueId = parts[0] + "&" + parts[1];
                    }
                }

                return string.IsNullOrEmpty(uniqueId) ? $"{vid}_{pid}" : $"{vid}_{pid}_{uniqueId}";
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Reads space-separated tokens and keeps those with a colon, taking the number between the
        /// first and second colon; unparsable numbers count as 0. For "01:45 02:38 03:41 04:50" the
        /// values are 45, 38, 41 and 50, so three are at least 40 and the result is true.
        /// </summary>
        public static bool FHCheckGPSisOK(string gpsData)
        {
            // 提取冒号后的数字（使用空格分割）
            var numbers = gpsData
                .Split(' ')
                .Where(part => part.Contains(':'))
                .Select(part => part.Split(':')[1])
                .Select(num => int.TryParse(num, out int val) ? val : 0)
                .ToArray();

            // 调试输出（可选）
            Console.WriteLine($"提取的数字: {string.Join(", ", numbers)}");


            // The threshold is inclusive, so a value of exactly 40 counts. Fewer than three such
            // values returns false.
            bool hasNumberAbove40 = numbers.Count(x => x >= 40) >= 3;
            // 调试输出（可选）
            Console.WriteLine($"是否有数据>40: {hasNumberAbove40}");


            if (hasNumberAbove40 == true)
            {
                return true;
            }
            return false;
        }

        // 主验证方法（传入空格分隔的十进制密文和IV字符串）
        public static bool checkFHDevInfo(string ciphertext, int cipherlen, string ivtext)
        {
            // 基础输入验证
            if (ciphertext == null || ciphertext.Length == 0)
                return false;
            if (ivtext == null || ivtext.Length == 0)
                return false;

            // byte.Parse throws on tokens above 255, on non-numeric tokens and on the empty tokens
            // left by doubled spaces; the catch turns all of these into false.
            try
            {
                // 将空格分隔的字符串转为byte数组
                byte[] cipherArray = ciphertext.Split(' ').Select(s => byte.Parse(s)).ToArray();

                // 将空格分隔的字符串转为byte数组
                byte[] ivArray = ivtext.Split(' ').Select(s => byte.Parse(s)).ToArray();

                // 调用底层解密验证
                if (fh_handshake_decrypt(cipherArray, cipherlen, ivArray) == 0)
                    return true;
                else
                    return false;

            }
            catch
            {
                return false;
            }
        }

        public static string ReplaceRtspIp(string originalUrl, string newIp)
        {
            if (string.IsNullOrWhiteSpace(originalUrl))
                return originalUrl;

            // 验证IP地址格式
            if (!IsValidIp(newIp))
                throw new ArgumentException("Invalid IP address format", nameof(newIp));

            // 更精确的正则表达式匹配IP部分
            string pattern = @"(?<=rtsp://|rtsp://[^/]+@)(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})(?::\d+)?";

            try
            {
                string result = Regex.Replace(
                    originalUrl,
                    pattern,
                    match =>
                    {
                        // 保留端口号(如果存在)
                        int colonPos = match.Value.IndexOf(':');
                        // The match starts with a digit, so any colon in it belongs to the port
                        // suffix, which is copied after the new IP.
                        return colonPos > 0 ?
                            newIp + match.Value.Substring(colonPos) :
                            newIp;
                    },
                    RegexOptions.IgnoreCase
                );

                // 验证替换后的URL是否有效
                return Uri.IsWellFormedUriString(result, UriKind.Absolute) ? result : originalUrl;
            }
            catch
            {
                return originalUrl; // 如果发生异常，返回原始URL
            }
        }

        /// <summary>
        /// Accepts four dot-separated octets from 0 to 255, each with one to three digits, so
        /// leading zeros such as "010" also pass.
        /// </summary>
        private static bool IsValidIp(string ip)
        {
            return Regex.IsMatch(ip,
                @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$");
        }

        /// <summary>
        /// 查询 MediaDir 表中的第一笔 dir 值
        /// </summary>
        public static string GetFirstDirValue(string connectionString)
        {
            // The connection is opened and disposed on every call, so nothing stays open between
            // queries.
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();

                using (var cmd = new SQLiteCommand("SELECT dir FROM MediaDir LIMIT 1", connection))
                {
                    object result = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when MediaDir has no rows, so this method then
                    // returns null. The query has no ORDER BY, so "first" means whichever row
                    // SQLite returns first.
                    return result?.ToString();
                }
            }
        }


        /// <summary>
        /// 执行查询并返回所有结果
        /// </summary>
        /// <param name="connectionString">数据库连接字符串</param>
        public static List<string> QueryMediaFile100(string connectionString)
        {
            List<string> mstringList = new List<string>();

            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();

                // The tabs inside the SQL text act as whitespace. LIMIT 10 caps the result at ten
                // rows.
                using (var cmd = new SQLiteCommand($"SELECT file \t\tFROM MediaFile100 \t\tLIMIT 10", connection))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // 处理每一行数据
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Each column becomes "name\tvalue\t". With the single selected
                            // column, the list holds at most ten entries such as "file\t<path>\t".
                            mstringList.Add($"{reader.GetName(i)}\t{reader[i]}\t");
                        }

                    }
                }
            }
            return mstringList;

        }
    }

}
