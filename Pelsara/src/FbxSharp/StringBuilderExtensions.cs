using System.Text;

namespace FbxSharp
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// One tab per indent level.
        /// </summary>
        public static StringBuilder AppendIndent(this StringBuilder sb, int indent)
        {
            return sb.Append('\t', indent);
        }
    }
}
