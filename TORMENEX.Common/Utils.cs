using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using TORMENEX.Common.Json;

namespace TORMENEX.Common
{
    public static class Utils
    {
        /// <summary>
        /// Short text for a duration, for example "1 h 5 min", "3 min 20 s" or "45 s"; empty for null.
        /// </summary>
        public static string DurationToOptimalDescription(TimeSpan? duration)
        {
            if (duration == null)
                return string.Empty;

            var value = duration.Value;
            if (value.TotalHours >= 1)
                return string.Format("{0} h {1} min", (int)value.TotalHours, value.Minutes);
            if (value.TotalMinutes >= 1)
                return string.Format("{0} min {1} s", value.Minutes, value.Seconds);
            return string.Format("{0} s", value.Seconds);
        }

        /// <summary>
        /// File name from a title or the end of an address: the query after '?' is cut, characters
        /// that no file system takes are dropped, and a given extension is appended.
        /// </summary>
        public static string NormalizeFileName(string fileName, string extension)
        {
            string result = fileName ?? string.Empty;
            int queryIndex = result.IndexOf('?');
            if (queryIndex >= 0)
                result = result.Substring(0, queryIndex);

            char[] invalidChars = Path.GetInvalidFileNameChars().Concat("<>:\"/\\|?*").ToArray();
            result = new string(result.Where(c => !invalidChars.Contains(c) && !char.IsControl(c)).ToArray()).Trim();
            return result + extension;
        }

        /// <summary>
        /// True when text holds value, ignoring case; an empty or null value is found in any text.
        /// </summary>
        public static bool ContainsCaseInsensitive(this string text, string value)
        {
            if (string.IsNullOrEmpty(value))
                return true;
            return text != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Text with its HTML entities, such as "&amp;amp;", turned back into characters.
        /// </summary>
        public static string HtmlDecode(this string text)
        {
            return WebUtility.HtmlDecode(text);
        }
    
        /// <summary>
        /// Reads an object saved as JSON in the user's isolated storage; null when the file is
        /// missing or unreadable.
        /// </summary>
        public static T LoadObjectFromIsolatedStorage<T>(string fileName) where T : class
        {
            try
            {
                using (var storage = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (!storage.FileExists(fileName))
                        return null;
                    using (var reader = new StreamReader(storage.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
                        return JsonSerializator.Deserialize<T>(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return null;
            }
        }

        public static void SaveObjectInIsolatedStorage(string fileName, object value)
        {
            using (var storage = IsolatedStorageFile.GetUserStoreForAssembly())
            using (var writer = new StreamWriter(storage.OpenFile(fileName, FileMode.Create, FileAccess.Write)))
                writer.Write(JsonSerializator.Serialize(value));
        }
    }
}
