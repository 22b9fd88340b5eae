/*
 * Holds one language's name and a dictionary from key to text. GetString upper-cases the key
 * before looking it up, so only upper-case stored keys can be found. AddText stores keys exactly
 * as given and overwrites duplicates with a warning. SetMapping swaps in the caller's dictionary
 * instance wholesale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LanguageData
    {
        private string name;
        private Dictionary<string, string> mapping;

        public LanguageData(string name)
        {
            this.name = name;
            this.mapping = new System.Collections.Generic.Dictionary<string, string>();
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public Dictionary<string, string> Mapping
        {
            get
            {
                return mapping;
            }
        }

        public string GetString(string key)
        {
            // A null key throws here; a key with no entry returns null rather than throwing.
            key = key.ToUpper();

            if (mapping.ContainsKey(key))
            {
                return mapping[key];
            }

            return null;
        }

        public void SetMapping(Dictionary<string, string> mapping)
        {
            this.mapping = mapping;
        }

        public void AddText(string key, string value)
        {

            if (mapping.ContainsKey(key))
            {
                mapping[key] = value;
                Debug.LogWarningFormat("Key \"{0}\" already contains definition, overwriting with \"{1}\"", key, value);
            }
            else
            {
                mapping.Add(key, value);
            }
        }
    }
}
