/*
 * Checks the spline types and the mesh extruder against geometry worked out by hand. Each test
 * that makes scene objects first calls Engine.Reset and builds its spline through Build, then
 * compares lengths, points and headings with Near or tolerant Assert.Equal calls. GetFPoint takes
 * a fraction of the whole spline split evenly across its segments; GetDPoint takes a distance
 * along it. The two biarc tests call the static BiarcInterpolation functions directly and make no
 * objects.
 */
using System.Reflection;
using Pelsara.Splines;
using Pelsara.Splines.MeshGeneration;
using UnityEngine;
using Xunit;

public class SplineTests
{
    /// <summary>
    /// Passes when the difference vector is shorter than the tolerance, so all three axes are
    /// checked at once.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");

    /// <summary>
    /// Makes a non-looping spline of type T on a new GameObject and adds segments until there are
    /// at least as many points as positions. Each point then gets its position, identity rotation
    /// and unit scale.
    /// </summary>
    static T Build<T>(params Vector3[] positions) where T : Spline
    {
        var spline = new GameObject("Spline").AddComponent<T>();
        spline.IsLooping = false;
        while (spline.PointCount < positions.Length) spline.AddSegment();
        for (int i = 0; i < positions.Length; i++)
            spline.SetSplinePointSimple(i, new SplinePoint { position = positions[i], rotation = Quaternion.identity, scale = Vector3.one });
        // A point set where it is moves no handle and updates the spline.
        spline.SetSplinePoint(0, spline.GetSplinePoint(0));
        return spline;
    }

    [Fact]
    public void LinearSplineFollowsStraightSegments()
    {
        Engine.Reset();
        var spline = Build<LinearSpline>(Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 0, 4));

        // The length is 3 along x plus 4 along z. Distance 5 lies 2 into the second segment, which
        // heads +z.
        Assert.Equal(7f, spline.TotalLength, 4);
        var point = spline.GetDPoint(5f);
        Near(new Vector3(3, 0, 2), point.position);
        Near(Vector3.forward, point.GetForward());
    }

    [Fact]
    public void CatmullSplinePassesThroughPointsAndMeasuresByDistance()
    {
        Engine.Reset();
        var curve = Build<CatmullSpline>(Vector3.zero, new Vector3(1, 0, 1), new Vector3(2, 0, 0));
        // Three points make two segments, so F = 0.5 ends the first segment at the middle point.
        Near(new Vector3(1, 0, 1), curve.GetFPoint(0.5f).position);
        // t = 0.5 in the first segment, with the missing neighbour clamped to the first point.
        Near(new Vector3(0.4375f, 0, 0.5625f), curve.GetFPoint(0.25f).position);

        var line = Build<CatmullSpline>(Vector3.zero, new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(0, 0, 3));
        // Evenly spaced points on a line give length 3, and F = 1 maps to the whole distance. The
        // point check allows a looser 0.02.
        Assert.Equal(3f, line.TotalLength, 3);
        Assert.Equal(3f, line.GetDistance(1f), 3);
        Near(new Vector3(0, 0, 0.5f), line.GetDPoint(0.5f).position, 0.02f);
    }

    [Fact]
    public void BezierSplineEvaluatesEverySegment()
    {
        Engine.Reset();
        var spline = Build<BezierSpline>(Vector3.zero, new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(0, 0, 3),
            new Vector3(0, 0, 4), new Vector3(1, 0, 5), new Vector3(2, 0, 5));

        // Seven points make two cubic segments: indices 0, 3 and 6 are anchors and the rest are
        // controls. The second segment weights (0,0,3), (0,0,4), (1,0,5) and (2,0,5), giving x =
        // 5/8 and z = 35/8.
        Assert.Equal(PointType.Anchor, spline.GetPointType(3));
        Assert.Equal(PointType.Control, spline.GetPointType(4));
        // Second segment at t = 0.5: weights 1/8, 3/8, 3/8, 1/8.
        Near(new Vector3(0.625f, 0, 4.375f), spline.GetFPoint(0.75f).position);
        // The first segment's four points lie evenly along z, so distance 1.5 gives z = 1.5.
        Near(new Vector3(0, 0, 1.5f), spline.GetDPoint(1.5f).position);
    }

    [Fact]
    public void MovingABezierAnchorCarriesItsControls()
    {
        Engine.Reset();
        var spline = Build<BezierSpline>(Vector3.zero, new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(0, 0, 3),
            new Vector3(0, 0, 4), new Vector3(1, 0, 5), new Vector3(2, 0, 5));

        // The anchor moves by (1,0,0), and its neighbouring controls 2 and 4 shift by the same
        // offset.
        spline.SetSplinePoint(3, new SplinePoint { position = new Vector3(1, 0, 3), rotation = Quaternion.identity, scale = Vector3.one });
        Near(new Vector3(1, 0, 2), spline.GetSplinePoint(2).position);
        Near(new Vector3(1, 0, 4), spline.GetSplinePoint(4).position);
    }

    [Fact]
    public void BiarcSplineFollowsQuarterCircle()
    {
        Engine.Reset();
        // Start (0,0,0) heading +z, end (2,0,2) heading +x: a quarter circle of radius 2 around (2,0,0).
        var spline = Build<BiarcSpline>(Vector3.zero, new Vector3(0, 0, 1), new Vector3(1, 0, 2), new Vector3(2, 0, 2));

        // Point 1 sets the start heading and point 2 the end heading toward point 3. The length is
        // a quarter of 2π·2, which is π.
        Assert.Equal(Mathf.PI, spline.TotalLength, 3);
        Assert.Equal(PointType.Invisible, spline.GetPointType(1));
        // Distance π/4 on radius 2 is an angle of π/8. That gives (2 − 2cos22.5°, 0, 2sin22.5°)
        // with heading (sin22.5°, 0, cos22.5°).
        var point = spline.GetDPoint(Mathf.PI / 4f); // 22.5 degrees along the circle
        Near(new Vector3(0.1522f, 0, 0.7654f), point.position);
        Near(new Vector3(0.3827f, 0, 0.9239f), point.GetForward());
    }

    [Fact]
    public void ExtruderBuildsRingPerKeptPointAndQuadPerEdge()
    {
        Engine.Reset();
        var spline = Build<LinearSpline>(Vector3.zero, new Vector3(0, 0, 5), new Vector3(5, 0, 5));
        var shape = new GameObject("Shape").AddComponent<ExtrudeShape>();
        var left = new VertexData { point = new Vector3(-1, 0, 0), normal = Vector3.up };
        var top = new VertexData { point = new Vector3(0, 1, 0), normal = Vector3.up };
        var right = new VertexData { point = new Vector3(1, 0, 0), normal = Vector3.up };
        // Two edges share the top vertex, making an open profile of three vertices.
        shape.CreateNewEdge(left, top);
        shape.CreateNewEdge(top, right);
        // An edge set made from vertex pairs keeps each different pair once.
        var set = new EdgeDataSet();
        set.Add(left, top);
        set.Add(top, right);
        set.Add(top, right);
        Assert.Equal(2, set.Count);

        var go = new GameObject("Road");
        var extruder = go.AddComponent<SplineMeshExtruder>();
        extruder.MeshFilter = go.AddComponent<MeshFilter>();
        extruder.Spline = spline;
        // The shape is written into the private field by reflection before UpdateContent builds
        // the mesh.
        typeof(SplineMeshExtruder).GetField("extrudeShape", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(extruder, shape);
        extruder.UpdateContent();

        // 10 samples over length 10; only the first, the first after the corner and the last are kept.
        var mesh = extruder.MeshFilter.sharedMesh;
        // Samples fall at 10k/9. Three kept rings of three vertices give 9 vertices. Each of the 2
        // gaps has 2 edges of 2 triangles with 3 indices each, which makes 24.
        Assert.Equal(9, mesh.vertices.Length);
        Assert.Equal(2 * 2 * 3 * 2, mesh.triangles.Length);
        // Second ring at distance 50/9 faces +x, so the shape's right side points to -z.
        Near(new Vector3(5f / 9f, 0, 4), mesh.vertices[5]);
        // Index 8 is the right vertex of the last ring at (5,0,5), moved 1 toward -z.
        Near(new Vector3(5, 0, 4), mesh.vertices[8]);
    }

    [Fact]
    public void BiarcOfPointsOnCircleHasCircleRadius()
    {
        var biarc = BiarcInterpolation.ComputeBiarcs(Vector3.zero, Vector3.forward, new Vector3(2, 0, 2), Vector3.right);

        // Both ends lie on the circle of radius 2 around (2,0,0), so both arcs take that radius.
        // Half the length is 45° around it.
        Assert.Equal(2f, biarc.arcOne.radius, 3);
        Assert.Equal(2f, biarc.arcTwo.radius, 3);
        Assert.Equal(Mathf.PI, biarc.TotalLength, 3);
        Near(new Vector3(2 - Mathf.Sqrt(2), 0, Mathf.Sqrt(2)), BiarcInterpolation.GetBiarcPoint(biarc, 0.5f));
        Near(new Vector3(2, 0, 2), BiarcInterpolation.GetBiarcPoint(biarc, 1f));
    }

    [Fact]
    public void BiarcWithParallelTangentsAcrossGapMakesTwoSemicircles()
    {
        var biarc = BiarcInterpolation.ComputeBiarcs(Vector3.zero, Vector3.forward, new Vector3(4, 0, 0), Vector3.forward);

        // The 4-unit gap becomes two unit semicircles centred at (1,0,0) and (3,0,0), for 2π in
        // all. The quarter fractions land at the first one's top, the joint and the second one's
        // bottom.
        Assert.Equal(1f, biarc.arcOne.radius, 4);
        Assert.Equal(2f * Mathf.PI, biarc.TotalLength, 3);
        Near(new Vector3(1, 0, 1), BiarcInterpolation.GetBiarcPoint(biarc, 0.25f));
        Near(new Vector3(2, 0, 0), BiarcInterpolation.GetBiarcPoint(biarc, 0.5f));
        Near(new Vector3(3, 0, -1), BiarcInterpolation.GetBiarcPoint(biarc, 0.75f));
    }
}
