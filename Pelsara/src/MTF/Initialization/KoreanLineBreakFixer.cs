/*
 * Adds Korean characters, read from a text asset at start-up, to TextMesh Pro's global
 * line-breaking rules.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Pelsara.MTF.Initialization
{
    public class KoreanLineBreakFixer : MonoBehaviour
    {
        private const string EXCLUDED_CHARS = " 1234567890?!{}()";
        private HashSet<char> excludedList;
        [SerializeField]
        TextAsset koreanCSVFile;

        private void Awake()
        {
            excludedList = new HashSet<char>(EXCLUDED_CHARS.ToCharArray());

            Dictionary<int, char> korRuleset = TMP_Settings.linebreakingRules.leadingCharacters;
            string textData = koreanCSVFile.text;

            // Each character of the asset, apart from space, digits and the listed brackets and
            // marks, goes into the leadingCharacters table keyed by its code; ContainsKey stops
            // Add throwing on repeats.
            for (int i = 0; i < textData.Length; ++i)
            {
                var c = textData[i];
                var v = (int) c;
                if (excludedList.Contains(c) == false && korRuleset.ContainsKey(v) == false)
                {
                    korRuleset.Add(v, c);
                }
            }
        }
    }
}
