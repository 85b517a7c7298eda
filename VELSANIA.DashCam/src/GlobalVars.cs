/*
 * Holds process-wide static settings and a small INI reader and writer that scan the file line by
 * line. WriteIniValue rewrites the whole file: it replaces the first matching key inside the named
 * section, inserts the key right after the section header when the key is absent, or appends a new
 * section at the end. ReadIniValue returns the trimmed text after the first '=' of the matching
 * key, or null when the file, section or key is missing.
 */
using System.ComponentModel;

namespace VELSANIA.DashCam
{
    public class GlobalVars
    {
        /// <summary>
        /// A BindingList raises list-changed events, so data-bound controls see additions and
        /// removals.
        /// </summary>
        public static IList<string> deviceIPlist = new BindingList<string>();
        public static int scamtype = 0;
        public static int conncettype = 0;
        public static int FetchType = 1;
        public static string? localIP;//本机IP
        public static int comindex = -1;
        public static bool onlyEditFireworksVersion = false;
        public static bool onlyShowMyData = false;//只显示自己的数据
        public static bool EntertestUI = false;//进入测试UI

        public static void WriteIniValue(string filePath, string section, string key, string value)
        {
            if (!File.Exists(filePath))
            {
                // A missing file is created holding only this section and key, with '\n' line
                // endings.
                File.WriteAllText(filePath, $"[{section}]\n{key}={value}\n");
                return;
            }

            var lines = File.ReadAllLines(filePath);
            bool sectionFound = false;
            bool keyFound = false;

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();

                // Section names match case-insensitively here, but ReadIniValue matches them
                // case-sensitively.
                if (line.Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase))
                {
                    sectionFound = true;
                    continue;
                }

                // Matching is on the prefix "key=", so a line written as "key = value" is not
                // found and a second entry is inserted instead.
                if (sectionFound && line.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = key + "=" + value;
                    keyFound = true;
                    break;
                }

                // The next header ends the section, so a same-named key in a later section is
                // never changed.
                if (sectionFound && line.StartsWith("["))
                {
                    break;
                }
            }

            if (sectionFound && !keyFound)
            {
                var updatedLines = new List<string>(lines);
                // FindIndex returns the first matching header, the same one the loop above
                // entered, so the new key lands directly beneath it.
                int index = updatedLines.FindIndex(line => line.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
                updatedLines.Insert(index + 1, key + "=" + value);
                lines = updatedLines.ToArray();
            }
            else if (!sectionFound)
            {
                var updatedLines = new List<string>(lines);
                updatedLines.Add("[" + section + "]");
                updatedLines.Add(key + "=" + value);
                lines = updatedLines.ToArray();
            }

            File.WriteAllLines(filePath, lines);
        }

        public static string? ReadIniValue(string filePath, string section, string key)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            var lines = File.ReadAllLines(filePath);
            bool isInSection = false;

            foreach (var line in lines)
            {
                var trimmedLine = line.Trim();

                // Header matching is a case-sensitive prefix test, so a line such as "[ab]x" also
                // opens section "ab".
                if (trimmedLine.StartsWith("[" + section + "]"))
                {
                    isInSection = true;
                }
                else if (isInSection && trimmedLine.StartsWith(key + "="))
                {
                    // Splitting into at most two parts keeps later '=' signs in the value:
                    // "url=a=b" returns "a=b".
                    return trimmedLine.Split(new[] { '=' }, 2)[1].Trim();
                }
                else if (isInSection && trimmedLine.StartsWith("["))
                {
                    break;
                }
            }

            return null;
        }

        public static string AccessToken = "";
        public static bool IsSelfCreate = false;
    }
}
