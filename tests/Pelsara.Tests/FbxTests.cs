/*
 * Builds a small FBX object tree by hand, then checks its ASCII text output and its path queries.
 * Tree returns the file together with two of its inner nodes, so the query results can be compared
 * by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FbxSharp;
using Xunit;

public class FbxTests
{
    /// <summary>
    /// Wraps each value in an FbxValue. An empty children array becomes null rather than an empty
    /// list, and null values stay null.
    /// </summary>
    static FbxObject Node(string name, object[] values, bool isArray = false, params FbxObject[] children) =>
        new FbxObject(children.Length > 0 ? children.ToList() : null, name, false, isArray,
            values?.Select(v => new FbxValue(v)).ToList());

    static (FbxFile file, FbxObject cube, FbxObject vertices) Tree()
    {
        // Vertices is flagged as an array node, and the expected text writes it as Vertices:*3,
        // the count of its one child's three values.
        var vertices = Node("Vertices", null, true, Node("a", new object[] { 0, 1.5, -2 }));
        var cube = Node("Model", new object[] { 42L, "Model::Cube", "Mesh" }, false, vertices);
        // Built with the constructor's third argument true, which Node never passes. The expected
        // text still shows this node as a plain Model block with its two values.
        var light = new FbxObject(null, "Model", true, false, new List<FbxValue> { new FbxValue(43L), new FbxValue("Light") });
        var file = new FbxFile(new List<FbxObject> { Node("Objects", null, false, cube, light) });
        return (file, cube, vertices);
    }

    [Fact]
    public void WritesTreeAsAsciiFbx()
    {
        var text = Tree().file.ToFbxString();
        Assert.StartsWith("; FBX 7.5.0 project file\n", text);
        Assert.EndsWith("----\n\nObjects: { \n" +
            "\tModel: 42, \"Model::Cube\", \"Mesh\"  { \n" +
            "\t\tVertices:*3 { \n" +
            "\t\t\ta: 0, 1.5, -2 \n" +
            "\t\t}\n\n" +
            "\t}\n\n" +
            "\tModel: 43, \"Light\"  { \n" +
            "\t}\n\n" +
            "}\n\n", text);
    }

    [Fact]
    public void QueriesByPathAndValueFilters()
    {
        var (file, cube, vertices) = Tree();
        // Per the assertions: a quoted filter such as ?"MESH" matches "Mesh" regardless of case,
        // an unquoted Mesh matches nothing, and a leading or doubled slash is accepted. Several
        // filters must all match. GetObject throws when a path matches two nodes, or none, because
        // node names are matched case-sensitively.
        Assert.Same(vertices, file["Objects/Model?\"MESH\"/Vertices"]);
        Assert.Same(cube, file.GetObject("/Objects//Model?42?\"Model::Cube\""));
        Assert.Equal(2, file.GetObjects("Objects/Model").Count);
        Assert.Empty(file.GetObjects("Objects/Model?Mesh"));
        Assert.Throws<ArgumentOutOfRangeException>(() => file.GetObject("Objects/Model"));
        Assert.Throws<ArgumentOutOfRangeException>(() => file.GetObject("Objects/model"));
    }
}
