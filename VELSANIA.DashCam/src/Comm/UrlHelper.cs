/*
 * Checks that a string looks like an http or https URL: null or blank input fails at once,
 * otherwise a precompiled pattern requires the scheme followed by at least two characters, the
 * first not whitespace, '/', '$', '.', '?' or '#'.
 */
namespace VELSANIA.DashCam.Comm;

public static class UrlHelper
{
    // 预编译正则表达式以提高性能
    private static readonly System.Text.RegularExpressions.Regex UrlRegex = new System.Text.RegularExpressions.Regex(
        @"^https?:\/\/[^\s/$.?#].[^\s]*$",
        System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>
    /// 检查字符串是否为有效的 URL
    /// </summary>
    /// <param name="url">要检查的字符串</param>
    /// <returns>是否为有效的 URL</returns> 
    public static bool IsValidUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return false;

        return UrlRegex.IsMatch(url);
    }
}
