using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Translation
{
    /// <summary>
    /// Texts from Resources/Translations.txt: a header "key" then one column a language, one line a
    /// key, tab-separated.
    /// </summary>
    public class Translator
    {
        static string[] languages;
        static Dictionary<string, string[]> texts;

        readonly int column;

        public Translator(string language)
        {
            if (texts == null)
            {
                string[] lines = Resources.Load<TextAsset>("Translations").text.Split('\n').Select(e => e.TrimEnd('\r')).Where(e => e.Length > 0).ToArray();
                languages = lines[0].Split('\t').Skip(1).ToArray();
                texts = lines.Skip(1).Select(e => e.Split('\t')).ToDictionary(e => e[0], e => e.Skip(1).ToArray());
            }
            column = Math.Max(0, Array.IndexOf(languages, language));
        }

        /// <summary>
        /// The text of a key in this language; an unknown key gives itself.
        /// </summary>
        public string this[string key]
        {
            get { return texts.TryGetValue(key, out string[] row) && column < row.Length ? row[column] : key; }
        }

        public string[] GetAvailableLanguages()
        {
            return languages;
        }
    }
}
