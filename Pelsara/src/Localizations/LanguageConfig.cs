/*
 * Serializable per-language settings: a language string and an inspector-set array of font pairs.
 * HasReplacementForFont looks up the replacement font for a given source font, giving null and
 * false when no pair matches.
 */
using UnityEngine;

namespace Pelsara.Localizations
{
    [System.Serializable]
    public struct FontReplacement
    {
        [SerializeField]
        private Font original;
        [SerializeField]
        private Font replacement;

        public Font Original { get { return original; } }
        public Font Replacement { get { return replacement; } }
    }

    [System.Serializable]
    public struct LanguageConfig
    {
        [SerializeField,LanguageChoiceAttribute]
        private string language;
        [SerializeField]
        private FontReplacement[] fontReplacements;

        public string Language { get { return language; } }

        public bool HasReplacementForFont(Font sourceFont, out Font targetReplacementFont)
        {
            // Linear scan in array order, so with duplicate originals the earliest entry wins; the
            // comparison uses Unity's Object equality.
            foreach (var replacement in fontReplacements)
            {
                if (replacement.Original == sourceFont)
                {
                    targetReplacementFont = replacement.Replacement;
                    return true;
                }
            }
            targetReplacementFont = null;
            return false;
        }        
    }
}
