/*
 * Keeps the active language and its key-to-text table for the whole game, created lazily on first
 * access to instance. On creation it restores the language saved in PlayerPrefs, or falls back to
 * the device language when nothing was saved. SetLang is the single path that changes language: it
 * reloads the table from the matching Localization component under Resources/Localization/, saves
 * the choice and raises OnChangedLanguage. UI components then read strings through GetText, or
 * load sprites from a per-language Resources folder.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace GameCore.Localization
{
    public class Localizer
    {
        private const string rootPath = "Localization/";
        private const string keyPref = "currentLang";
        private const LangCode defaultLang = LangCode.English;

        public static event Action<LangCode> OnChangedLanguage;
        public LangCode Language { get; private set; }
        private static Localizer _instance;
        public static Dictionary<string, string> dictionary = new Dictionary<string, string>();

        private Localizer()
        {            
            // "default" is a marker meaning no language has been saved yet.
            string loadedLanguage = PlayerPrefs.GetString(keyPref, "default");
            if (loadedLanguage.Equals("default"))
            {
                SetLang(deviceLang);
            }
            else
            {
                // The saved string is a LangCode name written by SetLang; a name not in the enum
                // makes Enum.Parse throw.
                LangCode lang = (LangCode)Enum.Parse(typeof(LangCode), loadedLanguage);
                SetLang(lang);
            }
        }

        public static LangCode deviceLang => ConvertSystemLanguage(Application.systemLanguage);

        public static LangCode ConvertSystemLanguage(SystemLanguage selected)
        {
            // Only Russian gets its own mapping; every other system language, English included,
            // gives English.
            switch (selected)
            {
                case SystemLanguage.English:
                    return LangCode.English;
                case SystemLanguage.Russian:
                    return LangCode.Russian;
                default:
                    return LangCode.English;
            }
        }

        public string[] GetKeys()
        {
            List<string> keys = new List<string>();
            foreach (var line in dictionary)
            {
                keys.Add(line.Key);
            }
            return keys.ToArray();
        }
        
        public static Localizer instance => _instance ?? (_instance = new Localizer());
        
        public static bool Inited()
        {
            return instance != null;
        }

        public void SetLang(LangCode code)
        {
            Language = code;
            // Replaces the static table as a whole, so callers always read one language's entries.
            dictionary = ReadFromTextAsset(rootPath, code);
            PlayerPrefs.SetString(keyPref, code.ToString());
            PlayerPrefs.Save();
            // Raised only after the table is loaded, so listeners that call GetText get the new
            // language.
            OnChangedLanguage?.Invoke(code);
        }

        public string GetText(string key)
        {
            // A missing key comes back unchanged, e.g. GetText("menu_play") returns "menu_play"
            // when there is no such entry.
            return dictionary.ContainsKey(key) ? dictionary[key] : key;
        }
 
        public Sprite GetSprite(string key)
        {
            // Builds a path such as "Localization/Russian/icon" from the current language and key.
            var sprite = Resources.Load<Sprite>(rootPath + Language + "/" + key);
            if (sprite == null)
            {
                Debug.LogWarning("Sprite " + key + " not found in " + Language + " language");
            }
            return sprite;
        }

        private Dictionary<string, string> ReadFromTextAsset(string path, LangCode lang)
        {
            // Loads every Localization component under the path and uses the first one whose
            // langCode matches.
            var localizations = Resources.LoadAll<Localization>(path);
            foreach (var item in localizations)
            {
                if (item.langCode == lang)
                {
                    return ReadFromTextAsset(item.asset, lang);
                }
            }
            return null;
        }

        private static Dictionary<string, string> ReadFromTextAsset(TextAsset textAsset, LangCode lang)
        {
            ReadFromAsset(textAsset, out var result);
            return result;
        }

        private static bool ReadFromAsset(TextAsset asset, out Dictionary<string, string> result)
        {
            var dictionary = new Dictionary<string, string>();
            result = dictionary;
            
            if (asset == null)
            {
                return false;
            }

            // Each line is one entry in the form key, tab, text; fields after the second are
            // ignored.
            var lines = asset.text.Split('\n');
            if (lines.Length < 1)
            {
                return false;
            }
            for (var i = 0; i < lines.Length; i++)
            {
                var keyAndText = lines[i].Split('\t');

                // Lines without a tab, such as blank lines, are skipped.
                if (keyAndText.Length < 2)
                {
                    continue;
                }

                // A literal backslash followed by n becomes a real newline, e.g. "Hello\nWorld" in
                // the file shows on two lines.
                keyAndText[1] = keyAndText[1].Replace("\\n", "\n");
                // A repeated key makes Dictionary.Add throw, so keys must be unique within a file.
                dictionary.Add(keyAndText[0], keyAndText[1]);
            }

            result = dictionary;
            return true;
        }
    }
}
