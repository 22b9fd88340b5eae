/*
 * Renders a parsed FBX document as ASCII text: a fixed comment header, then each top-level node
 * serialized at indent zero and followed by a line break.
 */
using System.Collections.Generic;
using System.Text;

namespace FbxSharp
{
    public class FbxFile : FbxObjectContainer
    {
        public FbxFile(List<FbxObject> objects) : base(objects)
        {
        }

        public string ToFbxString()
        {
            var sb = new StringBuilder();

            sb.Append("; FBX 7.5.0 project file\n; Copyright (C) 1997-2015 Autodesk Inc. and/or its licensors.\n; All rights reserved.\n; ----------------------------------------------------\n\n");
            for (var i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                // Each node writes its own nested children and their deeper indentation.
                sb.AppendLine(obj.ToFbxString(0));
            }

            return sb.ToString();
        }
    }
}
