/*
 * Pairs a translation key with optional parameter delegates. Localized looks the key up through
 * Localization.Localize. It then calls each delegate at that moment and formats the text with
 * their results, so parameter values are read fresh on every access. Unity serializes only the
 * key; the readonly, non-serialized delegate array is not kept.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Pelsara.Localizations
{
    /// <summary>
    /// A serializable key used for translation.
    /// Use this for most translation purposes.
    /// </summary>
    [Serializable]
    public struct LocalizationKey
    {
        [SerializeField]
        string key;
        readonly LocalizationParameterDelegate[] parameterDelegates;

        public LocalizationKey(string key, params LocalizationParameterDelegate[] parameterDelegates)
        {
            this.key = key;
            this.parameterDelegates = parameterDelegates;
        }

        /// <summary>
        /// Takes only the other key's string; that key's delegates are replaced by the new ones.
        /// </summary>
        public LocalizationKey(LocalizationKey key, params LocalizationParameterDelegate[] parameterDelegates)
        {
            this.key = key.key;
            this.parameterDelegates = parameterDelegates;
        }

        /// <summary>
        /// Lets a plain string be used wherever a key is expected, with no parameters.
        /// </summary>
        public static implicit operator LocalizationKey(string key)
        {
            return new LocalizationKey(key);
        }

        public string Key
        {
            get
            {
                return key;
            }
        }

        public string Localized
        {
            get
            {
                // A null or empty key gives empty text instead of a NOLOC:-prefixed placeholder.
                if(string.IsNullOrEmpty(key))
                {
                    return string.Empty;
                }

                string text = Localization.Localize(key);

                if (parameterDelegates != null && parameterDelegates.Length > 0)
                {
                    object[] parameters = new object[parameterDelegates.Length];

                    for(int i=0; i<parameters.Length; i++)
                    {
                        parameters[i] = parameterDelegates[i]();
                    }

                    // string.Format throws a FormatException when the text uses a placeholder
                    // index past the delegate count, for example {1} with only one delegate.
                    return string.Format(text, parameters);
                }
                else
                {
                    return text;
                }
            }
        }

        public override string ToString()
        {
            return Key;
        }

        [PureAttribute]
        public string FormatLocalized(params object[] objs)
        {
            // The text is formatted a second time with objs, after any delegate parameters have
            // already been substituted.
            return string.Format(Localized, objs);
        }
    }

}
