/*
 * Holds child nodes and resolves slash-separated paths against them. A segment names the children
 * to descend into, matched by exact, case-sensitive name. A segment can carry "?value" filters
 * that each matched child must satisfy. GetObjects collects every match recursively, and GetObject
 * requires exactly one match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FbxSharp
{
    public abstract class FbxObjectContainer
    {
        protected List<FbxObject> objects;

        protected FbxObjectContainer(List<FbxObject> objects)
        {
            this.objects = objects;
        }

        public List<FbxObject> Objects => objects;

        public FbxObject this[string path] => GetObject(path);

        public FbxObject GetObject(string path)
        {
            // Throws instead of returning null, so use GetObjects when zero or several matches are
            // possible.
            var objects = GetObjects(path);
            if (objects.Count == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(path), "No match found for: " + path);
            }

            if (objects.Count > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(path), "More than one match found for: " + path);
            }

            return objects.Single();
        }

        public List<FbxObject> GetObjects(string path)
        {
            var results = new List<FbxObject>();
            GetObjects(path, results);
            return results;
        }

        private void GetObjects(string path, ICollection<FbxObject> results)
        {
            // An exhausted path makes this node the match. The document root is not an FbxObject,
            // so an empty path on it yields nothing.
            if (string.IsNullOrEmpty(path))
            {
                var fbxObject = this as FbxObject;
                if (fbxObject != null)
                {
                    results.Add(fbxObject);
                }

                return;
            }

            var splitPath = path.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
            var currentQuery = splitPath[0];
            var nextIndex = 1;
            // A leading "?" segment is a filter passed down from the parent, and failing it prunes
            // this whole branch.
            if (currentQuery.StartsWith("?"))
            {
                if (!MatchesQuery(currentQuery))
                {
                    return;
                }

                if (splitPath.Length == 1)
                {
                    var fbxObject = this as FbxObject;
                    if (fbxObject != null)
                    {
                        results.Add(fbxObject);
                    }

                    return;
                }

                currentQuery = splitPath[nextIndex];
                ++nextIndex;
            }

            // Leaf nodes have a null child list, so the search stops here.
            if (objects == null)
            {
                return;
            }

            // For "Model?Mesh/X", nameQuery is "Model", and each matching child receives "?Mesh/X"
            // so it tests the filter against itself first. With no rest, the child gets "?Mesh/",
            // and the split drops the trailing slash, so the child itself is the result.
            var queries = currentQuery.Split(new[] {'?'});
            var nameQuery = queries[0];
            var otherQueries =
                queries.Length <= 1 ? string.Empty : "?" + string.Join("?", queries, 1, queries.Length - 1) + "/";
            for (var i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                if (obj.Name.Equals(nameQuery, StringComparison.Ordinal))
                {
                    obj.GetObjects(otherQueries + string.Join("/", splitPath, nextIndex, splitPath.Length - nextIndex),
                        results);
                }
            }
        }

        /// <summary>
        /// Every "?"-separated part must match, so "?a?b" needs one value equal to a and another
        /// equal to b.
        /// </summary>
        private bool MatchesQuery(string currentQuery)
        {
            if (currentQuery.StartsWith("?"))
            {
                currentQuery = currentQuery.Substring(1);
            }

            var queries = currentQuery.Split(new[] {'?'});
            foreach (var query in queries)
            {
                if (!MatchesQueryPart(query))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Containers without values, such as the document root, match no filter.
        /// </summary>
        protected virtual bool MatchesQueryPart(string queryPart)
        {
            return false;
        }
    }
}
