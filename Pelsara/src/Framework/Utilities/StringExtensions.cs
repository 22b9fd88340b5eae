/*
 * Converts identifier-style names into spaced, capitalised words.
 */
using System.Text;

namespace Pelsara.Framework.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// Turns a code name into words, as the inspector shows it: "m_maxHPValue" gives "Max HP Value".
        /// </summary>
        public static string GetHumanReadableText(this string text)
        {
            // Only the "m_" prefix is removed here; any other leading underscores are trimmed
            // next.
            if (text.StartsWith("m_"))
                text = text.Substring(2);
            text = text.TrimStart('_');
            var builder = new StringBuilder(text.Length + 8);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Words joined by an underscore keep their case, so "max_hp" gives "Max hp".
                if (c == '_')
                    c = ' ';
                else if (i > 0 && char.IsUpper(c) && text[i - 1] != '_'
                         && (!char.IsUpper(text[i - 1]) || (i + 1 < text.Length && char.IsLower(text[i + 1]))))
                    builder.Append(' ');
                // Only the first character is uppercased. For "HPValue", V starts a word because
                // the a after it is lowercase, giving "HP Value".
                builder.Append(builder.Length == 0 ? char.ToUpperInvariant(c) : c);
            }

            return builder.ToString();
        }
    }
}
