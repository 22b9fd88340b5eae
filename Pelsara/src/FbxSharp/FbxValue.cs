using System;
using System.Globalization;

namespace FbxSharp
{
    /// <summary>
    /// One value of a node. Strings are written in quotes, a char as a bare token (for example
    /// T or Y) and numbers in invariant culture.
    /// </summary>
    public class FbxValue
    {
        private readonly object value;

        public FbxValue(object value)
        {
            this.value = value;
        }

        public object Value => value;

        public string ToFbxString()
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case string text:
                    return "\"" + text.Replace("\"", "&quot;") + "\"";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public override string ToString()
        {
            return ToFbxString();
        }
    }
}
