// Stand-in for the SmartLocalization plugin: LanguageManager reads the game's language files
// (Resources/Localization/<code>.txt in the build output, lines KEY=text) and answers texts by key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        /// <summary>
        /// Only the language code is taken; SmartLocalization's SmartCultureInfo also takes English
        /// name, native name and a right-to-left flag.
        /// </summary>
        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager
    {
        private static LanguageManager _instance;
        private Dictionary<string, string> _texts;

        public static LanguageManager Instance
        {
            get { return _instance ?? (_instance = new LanguageManager()); }
        }

        private LanguageManager()
        {
            ChangeLanguage(new SmartCultureInfo("en"));
        }

        public string GetTextValue(string key)
        {
            string text;
            return _texts.TryGetValue(key, out text) ? text : null;
        }

        // The machine's language when a file exists for it, else null.
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return File.Exists(FileOf(code)) ? new SmartCultureInfo(code) : null;
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            _texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(FileOf(culture.languageCode)))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    _texts[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
            }
        }

        private static string FileOf(string code)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", code + ".txt");
        }
    }
}
