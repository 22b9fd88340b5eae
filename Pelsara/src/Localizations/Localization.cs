using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Pelsara.Localizations
{
    public class Localization
    {
        private static Dictionary<string, string> tagReplacements = new Dictionary<string, string>();

        public static event System.Action OnLanguageChangeEvent;

        private static LanguageData currentLanguageData;
        private static LanguageDataFactory dataFactory;

        public const string NO_LOCALIZATION_FOUND_PREFIX = "NOLOC:";
        private static CultureInfo cultureInfo;

        public static CultureInfo CultureInfo
        {
            get
            {
                return cultureInfo;
            }
        }

        public static string Localize(string key, bool checkForStringReplacements = true, LanguageData languageData = null)
        {
            if (!initialized)
            {
                Initialize();
            }

            if (languageData == null)
            {
                languageData = currentLanguageData;
            }

            string result = null;

            if (languageData != null)
            {
                result = languageData.GetString(key);
            }

            if (string.IsNullOrEmpty(result))
            {
                result = NO_LOCALIZATION_FOUND_PREFIX + key;
            }

            if (checkForStringReplacements)
            {
                result = CheckStringReplacements(result);
            }

            return result;
        }

        public static bool HasKey(string key)
        {
            if (!initialized)
            {
                Initialize();
            }

            if (currentLanguageData == null)
            {
                return true;
            }

            string result = null;

            if (currentLanguageData != null)
            {
                result = currentLanguageData.GetString(key);
            }

            return !string.IsNullOrEmpty(result);
        }

        private static string CheckStringReplacements(string result)
        {
            foreach (var pair in tagReplacements)
            {
                result = result.Replace(pair.Key, pair.Value);
            }
            return result;
        }

        public static string Localize(string key, string targetLanguage)
        {
            if (!initialized)
            {
                Initialize();
            }
            LanguageData languageData = dataFactory.LoadLanguageData(targetLanguage);
            return Localize(key, false, languageData);
        }

        private static bool initialized = false;

        public static void Initialize()
        {
            if (dataFactory == null)
            {
                dataFactory = new LanguageDataFactory();
            }
            
            if (LocalizationData.Instance == null)
            {
                return;
            }
            
            currentLanguageData = dataFactory.ParseTextFile(LocalizationData.Instance.GetCurrentLanguageTextAsset());
            initialized = true;
        }

        private static string currentLanguageName;

        public static void ChangeLanguage(string language, bool force = false)
        {
            if (!initialized)
            {
                Initialize();
            }
            if (!force && string.Equals(currentLanguageName, language))
            {
                return;
            }

            currentLanguageName = language;
            currentLanguageData = dataFactory.ParseTextFile(LocalizationData.Instance.GetCurrentLanguageTextAsset(language));


            var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
#if UNITY_WSA
            cultureInfo = cultures.FirstOrDefault(x => x.EnglishName.IndexOf(currentLanguageData.Name, System.StringComparison.OrdinalIgnoreCase) >= 0);
#else
            cultureInfo = cultures.FirstOrDefault(r => r.EnglishName.ToUpper() == currentLanguageData.Name.ToUpper());
#endif

            DispatchOnLanguageChangedEvent();
        }

        private static void DispatchOnLanguageChangedEvent()
        {
            if (OnLanguageChangeEvent != null)
            {
                OnLanguageChangeEvent();
            }
        }

        public static bool GetLanguageConfig(out LanguageConfig targetLanguageConfig)
        {
            for (int i = 0; i < LocalizationData.Instance.LanguageConfig.Length; i++)
            {
                LanguageConfig languageConfig = LocalizationData.Instance.LanguageConfig[i];
                if (string.Equals(languageConfig.Language, currentLanguageName))
                {
                    targetLanguageConfig = languageConfig;
                    return true;
                }
            }

            targetLanguageConfig = default(LanguageConfig);
            return false;
        }

        public static string GetLanguage()
        {
            if (!initialized)
            {
                Initialize();
            }
            return currentLanguageData.Name;
        }

        public static CultureInfo GetCultureInfo()
        {
            return cultureInfo;
        }

        public static void AddStringReplacement(string targetString, string replacementString)
        {
            tagReplacements["%" + targetString + "%"] = replacementString;
        }
    }
}
