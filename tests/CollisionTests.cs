using System.Collections.Generic;
using Plugins.Collision.RayCast;
using Plugins.Collision.SeparatingAxis;
using SC.Basic.FixNum;
using UnityEngine;
using Xunit;

public class CollisionTests
{
    static FixVec2 V(float x, float y) => new FixVec2(x, y);
    static Circle C(float x, float y, float r) => new Circle { Center = V(x, y), Radius = r };

    /// <summary>
    /// Vector3 x/z become x/y and the y component is ignored; the far corner is passed first and
    /// the points begin at (x0, y0).
    /// </summary>
    static Polygon Box(float x0, float y0, float x1, float y1)
    {
        var box = new Polygon();
        box.createWithStartAndEnd(new Vector3(x1, 9, y1), new Vector3(x0, 0, y0));
        return box;
    }

    /// <summary>
    /// Outward means the normal has a positive dot with the vector from center to that point; the
    /// raw range 995..1005 tolerates fixed-point rounding of unit length.
    /// </summary>
    static void AssertOutwardUnitNormals(Polygon p)
    {
        Assert.Equal(p.Points.Count, p.Normals.Count);
        for (int i = 0; i < p.Points.Count; ++i)
        {
            Assert.True(p.Normals[i].Dot(p.Points[i] - p.Center) > 0, "normal " + i + " points inward");
            Assert.InRange(p.Normals[i].Dot(p.Normals[i]).Raw, 995, 1005);
        }
    }

    [Fact]
    public void StartAndEndBuildOutwardBoxThatMovesWithItsCenter()
    {
        var box = Box(1, 2, 3, 5);
        Assert.Equal(new List<FixVec2> { V(1, 2), V(3, 2), V(3, 5), V(1, 5) }, box.Points);
        Assert.Equal(new List<FixVec2> { V(0, -1), V(1, 0), V(0, 1), V(-1, 0) }, box.Normals);
        // A box keeps only two edge directions, since opposite edges are parallel.
        Assert.Equal(new List<FixVec2> { V(1, 0), V(0, 1) }, box.Edges);
        Assert.Equal(V(2, 3.5f), box.Center);
        Assert.Equal(new Assets.Plugins.SC.Basic.FixNum.FixRect { X = 1, Y = 2, Width = 2, Height = 3 }, box.Bounds);

        // Moving the center shifts points and bounds by the same amount; normals stay as they
        // were.
        box.updatePosition(V(0, 0));
        Assert.Equal(V(0, 0), box.Center);
        Assert.Equal(new List<FixVec2> { V(-1, -1.5f), V(1, -1.5f), V(1, 1.5f), V(-1, 1.5f) }, box.Points);
        Assert.Equal(new Assets.Plugins.SC.Basic.FixNum.FixRect { X = -1, Y = -1.5f, Width = 2, Height = 3 }, box.Bounds);
        AssertOutwardUnitNormals(box);
    }

    [Fact]
    public void PointsBuildEdgesBoundsAndCenterAfreshEachTime()
    {
        var p = new Polygon();
        // The second call must replace everything the first one built.
        p.initWithPoints(V(9, 9), V(8, 9), V(9, 8), V(7, 7));
        p.initWithPoints(V(0, 0), V(4, 0), V(0, 3));
        // Triangle (0,0),(4,0),(0,3): the hypotenuse normal is (3,4)/5 = (0.6,0.8) and the center
        // is the vertex average (4/3, 1).
        Assert.Equal(new List<FixVec2> { V(0, -1), V(0.6f, 0.8f), V(-1, 0) }, p.Normals);
        Assert.Equal(3, p.Edges.Count);
        Assert.Equal(V(1.333f, 1), p.Center);
        Assert.Equal(new Assets.Plugins.SC.Basic.FixNum.FixRect { Width = 4, Height = 3 }, p.Bounds);

        // A two-point segment has one edge but normals on both sides.
        p.initWithPoints(V(0, 0), V(2, 0));
        Assert.Equal(new List<FixVec2> { V(0, -1), V(0, 1) }, p.Normals);
        Assert.Single(p.Edges);

        // A diamond from x/z: two edge directions, four outward unit normals.
        p.createWithPoints(new Vector3(1, 0, 0), new Vector3(2, 5, 1), new Vector3(1, 0, 2), new Vector3(0, 0, 1));
        Assert.Equal(2, p.Edges.Count);
        Assert.Equal(V(1, 1), p.Center);
        Assert.Equal(new Assets.Plugins.SC.Basic.FixNum.FixRect { Width = 2, Height = 2 }, p.Bounds);
        AssertOutwardUnitNormals(p);
    }

    [Theory]
    [InlineData(-1, 1, 3, 1, true, 0.25f, -1, 0)] // enters through the left edge
    [InlineData(1, 1, 5, 1, true, 0, 0, 0)]       // starts inside
    [InlineData(-3, 1, -1, 1, false, 0, 0, 0)]    // stops short of the box
    [InlineData(3, -1, 5, 1, false, 0, 0, 0)]     // passes the corner
    [InlineData(-1, 3, 3, 3, false, 0, 0, 0)]     // parallel to the top edge, outside
    public void RayCastFindsEntryFractionAndNormal(float x1, float y1, float x2, float y2, bool hit, float fraction, float nx, float ny)
    {
        // Ray from x=-1 to x=3 spans 4 and meets x=0 after 1, hence fraction 0.25; a ray starting
        // inside reports 0 with a zero normal.
        var input = new RayCastInput { Point1 = V(x1, y1), Point2 = V(x2, y2), MaxFraction = 1 };
        Assert.Equal(hit, Box(0, 0, 2, 2).RayCast(out RayCastOutput output, ref input, 0));
        Assert.Equal((Fix)fraction, output.Fraction);
        Assert.Equal(V(nx, ny), output.Normal);
    }

    [Fact]
    public void WalkCollisionReportsTangentAndPushOut()
    {
        // Radii 1 and 1 at distance 1.5 overlap; at exactly 2 they only touch, which does not
        // count.
        var circles = SeparatingAxisChecker.walkCollision(C(0, 0, 1), C(1.5f, 0, 1));
        Assert.True(circles.Intersect);
        Assert.Equal(V(0, 1.5f), circles.IntersetInfo[0].IntersetEdge);
        Assert.False(SeparatingAxisChecker.walkCollision(C(0, 0, 1), C(2, 0, 1)).Intersect);

        // 0.05 below the bottom edge: pushed to 1.01 below it, i.e. 0.96 further down.
        var box = SeparatingAxisChecker.walkCollision(C(1, -0.05f, 1), Box(0, 0, 2, 2));
        Assert.True(box.Intersect);
        Assert.Single(box.IntersetInfo);
        Assert.Equal(V(-2, 0), box.IntersetInfo[0].IntersetEdge);
        Assert.Equal(V(0, -0.96f), box.IntersetInfo[0].crossVector);
        // 1.1 below the bottom edge leaves a 0.1 gap, so no contact.
        Assert.False(SeparatingAxisChecker.walkCollision(C(1, -1.1f, 1), Box(0, 0, 2, 2)).Intersect);
    }

    [Fact]
    public void CircleMovedThroughShapeCollidesAtItsNewPlace()
    {
        Shape circle = C(0, 0, 1);
        // updatePosition called through the base Shape still moves the circle; bounds are center ±
        // radius.
        circle.updatePosition(V(3, 1));
        Assert.Equal(V(3, 1), circle.Center);
        Assert.Equal(new Assets.Plugins.SC.Basic.FixNum.FixRect { X = 2, Y = 0, Width = 2, Height = 2 }, circle.Bounds);
        Assert.True(SeparatingAxisChecker.walkCollision(circle, Box(0, 0, 2.5f, 2)).Intersect);
        // At (3,1) with radius 1 the circle reaches only x=2, clear of a box ending at x=1.
        Assert.False(SeparatingAxisChecker.sightCollision(circle, Box(-1, -1, 1, 1)));
    }

    [Fact]
    public void SightCollisionTestsEveryAxisInEitherOrder()
    {
        var box = Box(0, 0, 2, 2);
        Assert.True(SeparatingAxisChecker.sightCollision(C(0, 0, 1), C(1.5f, 0, 1)));
        Assert.False(SeparatingAxisChecker.sightCollision(C(0, 0, 1), C(2, 0, 1)));
        // The corner at (2,2) is about 0.71 from (2.5,2.5) but about 1.13 from (2.8,2.8); x and y
        // overlap in both, so only the corner axis separates the second one.
        foreach (var (circle, hit) in new[] { (C(2.5f, 2.5f, 1), true), (C(3.5f, 1, 1), false), (C(2.8f, 2.8f, 1), false) })
        {
            Assert.Equal(hit, SeparatingAxisChecker.sightCollision(circle, box));
            Assert.Equal(hit, SeparatingAxisChecker.sightCollision(box, circle));
        }

        Assert.True(SeparatingAxisChecker.sightCollision(box, Box(1, 1, 3, 3)));
        // A 0.1 gap along x separates them.
        Assert.False(SeparatingAxisChecker.sightCollision(box, Box(2.1f, 0, 3, 2)));
        // Only the diamond's own diagonal axis separates it from the box.
        var diamond = new Polygon();
        diamond.createWithPoints(new Vector3(2.6f, 0, 1.6f), new Vector3(3.6f, 0, 2.6f), new Vector3(2.6f, 0, 3.6f), new Vector3(1.6f, 0, 2.6f));
        Assert.False(SeparatingAxisChecker.sightCollision(box, diamond));
        Assert.False(SeparatingAxisChecker.sightCollision(diamond, box));
    }

    [Theory]
    [InlineData(1, -1, 1, 3, true)]   // crosses at (1, 0)
    [InlineData(0, 1, 4, 1, false)]   // parallel
    [InlineData(5, -1, 5, 3, false)]  // beyond the first segment's end
    public void LineSegmentsIntersectOnlyWithinBoth(float x3, float y3, float x4, float y4, bool hit)
    {
        // The first segment runs (0,0) to (4,0); a miss leaves the out point at zero.
        Assert.Equal(hit, SeparatingAxisChecker.LineSegementsIntersect(new Vector2(0, 0), new Vector2(4, 0), new Vector2(x3, y3), new Vector2(x4, y4), out Vector2 at));
        Assert.Equal(hit ? new Vector2(1, 0) : Vector2.zero, at);
    }
}
