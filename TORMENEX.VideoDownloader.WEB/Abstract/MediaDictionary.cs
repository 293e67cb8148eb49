/*
 * Base for code-to-description lists read from embedded text resources. A subclass's Load calls
 * ReadDictionaryFromResources, which parses "code;description" pairs into two collections: a
 * dictionary used for lookups and a list that keeps the resource's order. IsCodeValid and GetLine
 * answer queries against the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries;

namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    public abstract class MediaDictionary
    {
        public YoutubeDictionaryType DictionaryType { get; protected set; }
        public List<MediaDictionaryLine> LoadedList { get; private set; }
        private Dictionary<string, MediaDictionaryLine> loadedDictionary;
               
        internal MediaDictionary()
        {
            this.loadedDictionary = new Dictionary<string, MediaDictionaryLine>();
            this.LoadedList = new List<MediaDictionaryLine>();
        }

        protected void ReadDictionaryFromResources(string resourceName)
        {
            // Clearing both collections first makes a repeated load replace the earlier contents
            // instead of adding to them.
            this.loadedDictionary.Clear();
            this.LoadedList.Clear();
            // The name is prefixed with this assembly's resource namespace. A missing resource
            // gives a null stream, and the StreamReader constructor then throws.
            using (var streamReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORMENEX.VideoDownloader.WEB.Resources." + resourceName)))
            {
                string text = streamReader.ReadToEnd();
                MatchCollection matches = parser.Matches(text);
                foreach (Match match in matches)
                {
                    string code = match.Groups["code"].Value.Trim();
                    string description = match.Groups["description"].Value.Trim();

                    // When a code appears more than once, the first line wins and later ones are
                    // skipped in both collections.
                    if (!this.loadedDictionary.ContainsKey(code))
                    {
                        var newLine = new MediaDictionaryLine(code, description);
                        this.loadedDictionary.Add(code, newLine);
                        this.LoadedList.Add(newLine);
                    }
                }
            }
        }

        /// <summary>
        /// The description stops at a semicolon or line break, while the code may begin with the
        /// previous line's line break, which Trim removes. For "en;English\r\nde;German" the codes
        /// are "en" and "de".
        /// </summary>
        private static readonly Regex parser = new Regex(@"(?<code>[^;]+);(?<description>[^;\r\n]+)");

        public abstract void Load();

        public bool IsCodeValid(string code)
        {
            return !String.IsNullOrEmpty(code) && this.loadedDictionary.ContainsKey(code);
        }

        public MediaDictionaryLine GetLine(string code)
        {
            // A null code throws here from the dictionary lookup, whereas IsCodeValid returns
            // false for null or empty codes.
            if (this.loadedDictionary.ContainsKey(code))
            {
                return this.loadedDictionary[code];
            }

            return null;
        }

    }
}
