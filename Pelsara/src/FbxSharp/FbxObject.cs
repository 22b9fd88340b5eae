/*
 * Represents one FBX node with a name, an optional value list, a child list inherited from the
 * container, and flags for array syntax and forced empty braces. ToFbxString writes the node and
 * then its children recursively, one indent level deeper per depth. MatchesQueryPart lets the
 * container's path search filter nodes by their values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FbxSharp
{
    public class FbxObject : FbxObjectContainer
    {
        private readonly string name;
        private readonly List<FbxValue> values;
        private readonly bool hasEmptyBlock;
        private readonly bool isArray;

        public FbxObject(List<FbxObject> objects, string name, bool hasEmptyBlock, bool isArray,
            List<FbxValue> values) : base(objects)
        {
            this.name = name;
            this.hasEmptyBlock = hasEmptyBlock;
            this.isArray = isArray;
            this.values = values;
        }

        public List<FbxValue> Values => values;

        public string Name => name;

        public string ToFbxString(int indent)
        {
            var sb = new StringBuilder();
            sb.AppendIndent(indent);
            sb.Append(name);
            sb.Append(":");
            // A null value list omits the value section. Each value is followed by a space, and
            // every value but the last also gets a comma, so values 1 and 2 give "Name: 1, 2 ".
            if (values != null)
            {
                sb.Append(" ");
                for (var i = 0; i < values.Count; i++)
                {
                    sb.Append(values[i].ToFbxString());

                    if (i + 1 < values.Count)
                    {
                        sb.Append(",");
                    }

                    sb.Append(" ");
                }
            }

            if (isArray)
            {
                // The count comes from the first child's value list: a child holding 9 values
                // gives "*9", and no children gives "*0".
                var arraySize = 0;
                if (Objects.Count > 0)
                {
                    arraySize = Objects[0].values.Count;
                }

                sb.Append("*");
                sb.Append(arraySize);
            }

            // Braces are written when a child list exists, even an empty one, or when
            // hasEmptyBlock is set. When hasEmptyBlock is set, no children are printed inside the
            // braces.
            if (Objects != null || hasEmptyBlock)
            {
                sb.AppendLine(" { ");
                if (!hasEmptyBlock && Objects.Count > 0)
                {
                    foreach (var obj in Objects)
                    {
                        sb.AppendLine(obj.ToFbxString(indent + 1));
                    }
                }

                sb.AppendIndent(indent);
                sb.AppendLine("}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each value's serialized text is compared with the query part, ignoring case. A node with
        /// no values never matches.
        /// </summary>
        protected override bool MatchesQueryPart(string queryPart)
        {
            if (values == null)
            {
                return false;
            }

            foreach (var value in values)
            {
                if (value.ToFbxString().Equals(queryPart, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return ToFbxString(0);
        }
    }
}
