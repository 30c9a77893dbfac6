/*
 * Loads a CSV language table keyed by text id and serves the string for the device language. Init
 * must run before any GetText call, as GameStart does first; until then the table is empty and
 * every lookup returns an empty string.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using UnityEngine;

    public class MultiLanguageMgr
    {
        private static Dictionary<string, string[]> _languageConfig = new Dictionary<string, string[]>();
        public static LanguageType LType = LanguageType.Chinese;

        public static void Init(string path)
        {
            _languageConfig = CSVHelper.Read(path);
            // Only three system languages are mapped; any other leaves LType at its previous
            // value, Chinese by default.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                    LType = LanguageType.Chinese;
                    break;

                case SystemLanguage.ChineseTraditional:
                    LType = LanguageType.ChineseTraditional;
                    break;

                case SystemLanguage.English:
                    LType = LanguageType.English;
                    break;
            }
        }

        /// <summary>
        /// Columns by language are 1 Chinese, 2 English and 3 traditional Chinese; an id missing
        /// from the table gives an empty string.
        /// </summary>
        public static string GetText(int id)
        {
            if (_languageConfig.ContainsKey(id.ToString()))
            {
                switch (LType)
                {
                    case LanguageType.Chinese:
                        return _languageConfig[id.ToString()][1];

                    case LanguageType.ChineseTraditional:
                        return _languageConfig[id.ToString()][3];

                    case LanguageType.English:
                        return _languageConfig[id.ToString()][2];
                }
            }
            return string.Empty;
        }
    }
}
