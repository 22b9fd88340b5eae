/*
 * Empty Unity PropertyAttribute; LanguageConfig applies it to its language field.
 */
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LanguageChoiceAttribute : PropertyAttribute
    {
    }
}
