/*
 * Turns a localization CSV TextAsset into LanguageData. The first row's second cell gives the
 * language name. Each later row with exactly two cells becomes an upper-cased key and its text,
 * and rows of any other length are skipped. LoadLanguageData catches and logs parsing exceptions
 * and returns null, while ParseTextFile lets them propagate.
 */
using System.Collections.Generic;
using Pelsara.Framework.Helpers.CommaSeperatedValues;
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LanguageDataFactory
    {
        protected string fileLocation;

        public LanguageDataFactory()
        {

        }

        public LanguageData LoadLanguageData(string language)
        {
            // Looks the asset up by language name, and the language name may fall back to the
            // first available asset.
            TextAsset asset = LocalizationData.Instance.GetCurrentLanguageTextAsset(language);
            return LoadLanguageData(asset);
        }

        public LanguageData LoadLanguageData(TextAsset asset)
        {
            if (asset != null)
            {
                try
                {
                    LanguageData languageData = ParseTextFile(asset);
                    return languageData;
                }
                catch (System.Exception e)
                {
                    Debug.LogWarningFormat("Language data parsing failed!");
                    Debug.LogException(e);
                }
            }
            else
            {
                Debug.LogWarningFormat("Language file {0} not found!", asset);
            }
            return null;
        }

        public LanguageData ParseTextFile(TextAsset asset)
        {
            if (asset == null)
            {
                return null;
            }

            return ParseTextFile(asset.text);
        }

        protected LanguageData ParseTextFile(string text)
        {
            List<List<string>> grid = new List<List<string>>();

            CsvReader.Parse(text, grid);

            // Converts list to dictionary.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Row 0 is the header that carries the language name, so entries start at row 1.
            for (int i = 1; i < grid.Count; ++i) // Start on second line.
            {
                if (grid[i].Count == 2)
                {
                    // Value can be empty.
                    string key = grid[i][0];
                    key = key.ToUpper();
                    string value = grid[i][1];
                    // Add throws on a duplicate key, including keys that differ only in case such
                    // as "hello" and "HELLO". Through LoadLanguageData, that failure discards the
                    // whole file.
                    dictionary.Add(key, value);
                }
            }

            // Throws if the text parsed to no rows or the header row has fewer than two cells.
            LanguageData data = new LanguageData(grid[0][1]); // Row 0. Column 1.
            data.SetMapping(dictionary);

            return data;
        }

        string FilePath(string file)
        {
            return fileLocation + file;
        }
    }
}
