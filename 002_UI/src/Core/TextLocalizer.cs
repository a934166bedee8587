/*
 * Lazily loads a per-language text table from Resources and turns its key/value array into a
 * dictionary for lookups. Instance checks the current language on every access and swaps the
 * loaded table when the language has changed.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace Core
{
    public class TextLocalizer : ScriptableObject
    {
        public LocalizedTextData[] m_texts;

        private Dictionary<string, string> m_textsDictionary;

        private static TextLocalizer s_textLocalizer;
        private static string s_loadedLanguage; 
        
        public static TextLocalizer Instance
        {
            get
            {
                // For example, a Language value named German selects the asset
                // "TextLocalizer_german". If that asset is missing, "TextLocalizer_en" is used
                // instead.
                var currentLanguage = LocalizedText.Language.ToString().ToLower();
                
                if (s_textLocalizer == null)
                {
                    s_textLocalizer = Resources.Load("TextLocalizer_" + currentLanguage) as TextLocalizer ??
                                      Resources.Load("TextLocalizer_en") as TextLocalizer;

                    // Remembers the requested language, not the one loaded, so a fallback to
                    // English is not retried until the language changes.
                    s_loadedLanguage = currentLanguage;
                    s_textLocalizer.Init();
                }
                else if (s_loadedLanguage != currentLanguage)
                {
                    // The previous table is unloaded before the new one is loaded and rebuilt.
                    Resources.UnloadAsset(s_textLocalizer);

                    s_textLocalizer = Resources.Load("TextLocalizer_" + currentLanguage) as TextLocalizer ??
                    Resources.Load("TextLocalizer_en") as TextLocalizer;

                    s_loadedLanguage = currentLanguage;
                    s_textLocalizer.Init();
                }

                return s_textLocalizer;
            }
        }

        public void Init()
        {
            m_textsDictionary = new Dictionary<string, string>();
            foreach (var data in m_texts)
            {
                // Dictionary.Add throws on a duplicate key, so each m_key must appear only once in
                // m_texts.
                m_textsDictionary.Add(data.m_key, data.m_value);
            }
        }

        public string GetText(string key)
        {
            string text;
            if (m_textsDictionary.TryGetValue(key, out text))
            {
                return text;
            }

            // A missing key yields an empty string rather than the key itself.
            return string.Empty;
        }
    }
}
