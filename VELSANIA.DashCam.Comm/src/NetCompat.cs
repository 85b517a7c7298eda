/*
 * Adds, as extension methods, string and dictionary calls that net48 lacks, so shared code written
 * against newer .NET also builds here. The class sits in namespace System, so the extensions are
 * in scope wherever System is imported. C# picks an extension only when no instance method fits
 * the call.
 */
using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// Members of newer .NET that the code calls and that net48 lacks, in one place.
    /// </summary>
    public static class NetCompat
    {
        public static string[] Split(this string s, string separator, StringSplitOptions options = StringSplitOptions.None)
        {
            // The single separator is wrapped in a one-element array so that the framework's array
            // overload does the split.
            return s.Split(new[] { separator }, options);
        }

        public static string[] Split(this string s, char separator, StringSplitOptions options)
        {
            return s.Split(new[] { separator }, options);
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            // TryGetValue avoids the KeyNotFoundException that the indexer would throw for a
            // missing key; a missing key yields defaultValue, or default(TValue) if none is given.
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool Contains(this string s, char value)
        {
            return s.IndexOf(value) >= 0;
        }

        public static bool StartsWith(this string s, char value)
        {
            // The length check makes an empty string return false instead of indexing past its
            // end; EndsWith below does the same, so "".EndsWith('/') is false and
            // "a/".EndsWith('/') is true.
            return s.Length > 0 && s[0] == value;
        }

        public static bool EndsWith(this string s, char value)
        {
            return s.Length > 0 && s[s.Length - 1] == value;
        }
    }
}
