// Stand-in for I2 Localization's LocalizationManager: the languages and texts come from the game's terms file (Resources/Localization/terms.txt: Term, then one tab-separated column per language).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> texts;
        static string currentLanguage;

        public static string CurrentLanguage
        {
            get { Load(); return currentLanguage; }
            set { Load(); currentLanguage = value; }
        }

        // In the file's column order.
        public static List<string> GetAllLanguages()
        {
            Load();
            return new List<string>(languages);
        }

        // The term's text in the current language; a term with no text there shows its name.
        internal static string GetTranslation(string term)
        {
            Load();
            int column = languages.IndexOf(currentLanguage);
            string[] row;
            if (texts.TryGetValue(term, out row) && column < row.Length && row[column] != string.Empty)
            {
                return row[column];
            }
            return term;
        }

        static void Load()
        {
            if (languages != null)
            {
                return;
            }
            string[] lines = Resources.Load<TextAsset>("Localization/terms").text.Split('\n');
            string[] header = lines[0].TrimEnd('\r').Split('\t');
            languages = new List<string>(header[1..]);
            texts = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line == string.Empty)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                texts[cells[0]] = cells[1..];
            }
            currentLanguage = languages[0];
        }
    }
}
