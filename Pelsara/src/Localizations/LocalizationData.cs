/*
 * A ScriptableObject that lists the available language CSV assets and the current language.
 * Instance loads it from Resources by type name and sets the language to english whenever the
 * current one is empty. GetCurrentLanguageTextAsset maps a language name to its asset and falls
 * back to the first asset. GetMatchingLanguage picks the asset whose name shares the most words
 * with a query, using SplitString to break names into words and LanguageDistance to score them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pelsara.Localizations
{
    /// <summary>
    /// Definition of work language option object.
    /// </summary>
    [CreateAssetMenu(fileName = "Localization Data", menuName = "Pelsara/Localization/Create LocalizationData Scriptable Object")]
    public class LocalizationData : ScriptableObject
    {
        public const string GENERIC_LOCALIZATION_FILENAME = "localization_strings.csv";
        private const string DEFAULT_LANGUAGE = "english";

        private static LocalizationData instance;

        [HideInInspector, SerializeField, LanguageChoiceAttribute]
        private string currentLanguage;
#pragma warning disable CS0618
        public string CurrentLanguage { get { return currentLanguage; } }
#pragma warning restore CS0618

        [SerializeField]
        private LanguageConfig[] languageConfig;
        public LanguageConfig[] LanguageConfig { get { return languageConfig; } }

        /// <summary>
        /// Import location inside Unity relative
        /// </summary>
        [HideInInspector, SerializeField]
        private string importLocation;
        public string ImportLocation { get { return importLocation; } }

        [SerializeField]
        private List<TextAsset> availableRawLanguages;
        [HideInInspector, SerializeField]
        private string saveLocationAssetRelative;

        public string SaveLocationAssetRelative { get { return saveLocationAssetRelative; } }
        /// <summary>
        /// Removes "Assets" from dataPath to get the project root, then appends the asset-relative
        /// path. For example, /proj/Assets with Assets/Loc gives /proj/Assets/Loc.
        /// </summary>
        public string SaveLocation { get { return UnityEngine.Application.dataPath.Replace("Assets", string.Empty) + saveLocationAssetRelative; } }

        public static LocalizationData Instance
        {
            get
            {
                if (instance == null)
                {
                    // Resources.Load searches every Resources folder for an asset named
                    // LocalizationData.
                    instance = Resources.Load<LocalizationData>(typeof(LocalizationData).Name);
                }
                if (instance == null)
                {
                    // This only logs an error and returns null, so Instance is null when the asset
                    // is missing and callers must check for it.
                    instance = CreateLocalizationDataIfNotExist();
                }

                if (instance == null)
                {
                    return null;
                }

                // Checked on every access, so a cleared language reverts to english the next time
                // Instance is read.
                if (string.IsNullOrEmpty(instance.CurrentLanguage))
                {
                    instance.SetDefaultLanguage(DEFAULT_LANGUAGE);
                }

                return instance;
            }
        }

        void SetDefaultLanguage(string defaultLanguage)
        {
            currentLanguage = defaultLanguage;
        }

        static LocalizationData CreateLocalizationDataIfNotExist()
        {
            Debug.LogError("Attempted to create LocalizationData.asset during runtime. Please create this asset in the editor.");
            return null;
        }

        public void SetDefaultImportLocation(string targetImportLocation)
        {
            this.importLocation = targetImportLocation;
        }

        public void SetSaveLocation(string targetSavePath)
        {
            // Only logs an error; execution continues and the Substring below still runs.
            if (!targetSavePath.StartsWith(Application.dataPath))
            {
                Debug.LogError("Need to be inside project folder");
            }
            // The dataPath prefix is cut off and "Assets" is put back in its place. For example,
            // dataPath /proj/Assets with /proj/Assets/Loc gives Assets/Loc.
            this.saveLocationAssetRelative = "Assets" + targetSavePath.Substring(UnityEngine.Application.dataPath.Length);
        }

        /// <summary>
        /// A null or empty language means the current one. Names must equal the asset name exactly,
        /// including case. With no match, an error is logged and the first asset is returned; with
        /// no assets at all, the result is null.
        /// </summary>
        public TextAsset GetCurrentLanguageTextAsset(string language = null)
        {
            if (string.IsNullOrEmpty(language))
            {
                language = currentLanguage;
            }

            if (availableRawLanguages == null || availableRawLanguages.Count == 0)
            {
                return null;
            }
            
            for (int i = 0; i < availableRawLanguages.Count; i++)
            {
                TextAsset asset = availableRawLanguages[i];
                if (string.Equals(asset.name, language))
                {
                    return asset;
                }
            }
            
            Debug.LogError("Cannot find text asset for language " + language);

            return availableRawLanguages[0];
        }

        public string[] GetLanguageOptions()
        {
            List<string> languageOptions = new List<string>();
            // Null entries in the list are skipped, so only existing assets are offered.
            for (int i=0; i<availableRawLanguages.Count; i++)
            {
                TextAsset assetText = availableRawLanguages[i];
                if (assetText == null)
                {
                    continue;
                }
                languageOptions.Add(assetText.name);
            }
            return languageOptions.ToArray();
        }

        /// <summary>
        /// Returns the asset name with the lowest LanguageDistance, as long as that distance is
        /// strictly below 1. If no name shares a word with the query, defaultLanguage is returned
        /// even if no asset has that name. On ties, the earlier asset in the list wins.
        /// </summary>
        public string GetMatchingLanguage(string queryLanguage, string defaultLanguage = DEFAULT_LANGUAGE)
        {
            float closestDistance = 1f;
            string closestLanguage = defaultLanguage;
            for (int i=0; i< availableRawLanguages.Count; i++)
            {
                var textAsset = availableRawLanguages[i];
                if (textAsset == null)
                {
                    continue;
                }
                float distance = LanguageDistance(queryLanguage, textAsset.name);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestLanguage = textAsset.name;
                }
            }
            return closestLanguage;
        }

        /// <summary>
        /// Characters that end a word in a language name. Upper-case letters also start a new word,
        /// as SplitString shows.
        /// </summary>
        static readonly char[] languageNamePartSeparators = new[] { ' ', '(', '-', ')', '[', ']', '-' };

        /// <summary>
        /// Splits a name into lower-case words, breaking at separators and before each upper-case
        /// letter. For example, "Portuguese (Brazil)" gives portuguese and brazil, and "EnglishUS"
        /// gives english, u and s, since each capital starts a new word.
        /// </summary>
        static List<string> SplitString(string s)
        {
            var r = new List<string>();
            var sb = new System.Text.StringBuilder();

            for(int i = 0; i < s.Length; i++)
            {
                var c = s[i];

                if(System.Array.IndexOf(languageNamePartSeparators, c) >= 0 || char.IsUpper(c))
                {
                    if (sb.Length > 0)
                    {
                        r.Add(sb.ToString());
                        sb.Remove(0, sb.Length);
                    }

                    if (char.IsUpper(c))
                    {
                        sb.Append(char.ToLower(c));
                    }
                }
                else
                {
                    sb.Append(char.ToLower(c));
                }
            }

            if(sb.Length > 0)
            {
                r.Add(sb.ToString());
            }
            return r;
        }

        /// <summary>
        /// Returns the fraction of words that are not shared, counting from both sides: 0 when the
        /// word sets match and 1 when nothing is shared. For example, "english" against "English
        /// (UK)" gives [english] and [english, u, k]; max is 4, two matches leave 2, and the result
        /// is 0.5. Two names with no words give 0/0, which is NaN and never beats the current
        /// closest distance.
        /// </summary>
        static float LanguageDistance(string from, string to)
        {
            List<string> fromSplit = SplitString(from);
            List<string> toSplit = SplitString(to);

            int maxPossibleScore = fromSplit.Count + toSplit.Count;
            int score = maxPossibleScore;

            for(int i = 0; i < fromSplit.Count; i++)
            {
                var s = fromSplit[i];

                if (toSplit.Contains(s))
                {
                    score -= 1;
                }
            }

            for(int i = 0; i < toSplit.Count; i++)
            {
                var s = toSplit[i];
                if(fromSplit.Contains(s))
                {
                    score -= 1;
                }
            }

            return (float)score / maxPossibleScore;
        }
    }
}
