/*
 * Checks the circular and symmetric layouts on small graphs by measuring distances from the
 * centroid of chosen nodes, which serves as the circle centre. cycle builds a directed ring of 20
 * by 20 nodes. assertRegularCycle requires every ring node to be as far from that centroid as node
 * 0, and every pair of consecutive nodes to be equally spaced.
 */
using System;
using System.Drawing;
using System.Linq;
using melrito;
using Xunit;

public class CircularTests
{
    /// <summary>
    /// Edges i to (i + 1) mod n close the ring, so cycle(6) ends with the edge from 5 back to 0.
    /// </summary>
    static CGraph cycle(int n)
    {
        return GraphTests.graph(20, n, Enumerable.Range(0, n).Select(i => (i, (i + 1) % n)).ToArray());
    }

    static double distance(PointF a, PointF b)
    {
        return Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2));
    }

    static PointF centre(CGraph g, params int[] nodes)
    {
        return new PointF(nodes.Average(v => g.xPos(v)), nodes.Average(v => g.yPos(v)));
    }

    /// <summary>
    /// Compares each radius with node 0's and each gap from i to i + 1 with the expected edge,
    /// including the closing gap from n - 1 back to 0, within the given tolerance.
    /// </summary>
    static void assertRegularCycle(CGraph g, int n, double edge, double tolerance)
    {
        PointF c = centre(g, Enumerable.Range(0, n).ToArray());
        for (int i = 0; i < n; i++)
        {
            Assert.Equal(distance(c, g.position(0)), distance(c, g.position(i)), tolerance);
            Assert.Equal(edge, distance(g.position(i), g.position((i + 1) % n)), tolerance);
        }
    }

    [Fact]
    public void cycleLiesOnOneCircleWithEqualGaps()
    {
        CGraph g = cycle(6);
        new CCircular { ObjectDistance = 10, LayerDistance = 30, CircleDistance = 1 }.layout(g);
        // sqrt(800) is the diagonal of a 20 by 20 node, so the expected gap is that diagonal plus
        // the ObjectDistance of 10, about 38.28.
        assertRegularCycle(g, 6, Math.Sqrt(800) + 10, 0.01);
    }

    [Fact]
    public void treesGoOnOuterCircles()
    {
        CGraph g = GraphTests.graph(20, 5, (0, 1), (1, 2), (2, 0), (2, 3), (3, 4));
        CCircular style = new CCircular { ObjectDistance = 10, LayerDistance = 30, CircleDistance = 1 };
        style.layout(g);
        // Nodes 0 to 2 form the cycle and 3, 4 hang off node 2 as a path, so each step outward
        // must lie farther from the cycle's centroid.
        PointF c = centre(g, 0, 1, 2);
        double inner = distance(c, g.position(0)), tail = distance(c, g.position(3));
        Assert.True(inner < tail && tail < distance(c, g.position(4)));
        style.CircleDistance = 2;
        style.layout(g);
        Assert.True(distance(centre(g, 0, 1, 2), g.position(3)) > tail + 20);

        CGraph star = GraphTests.graph(20, 5, (0, 1), (2, 0), (0, 3), (0, 4));
        style.layout(star);
        PointF hub = centre(star, 1, 2, 3, 4);
        // The star has no cycle, so node 0 is expected at the centroid of its four neighbours,
        // which all share one radius; the integer 2 means decimal places, not a tolerance.
        Assert.Equal(0, distance(hub, star.position(0)), 2);
        Assert.All(new[] { 2, 3, 4 }, v => Assert.Equal(distance(hub, star.position(1)), distance(hub, star.position(v)), 2));
    }

    [Fact]
    public void symmetricCycleIsRegularAndComponentsLieApart()
    {
        CGraph g = cycle(6);
        new CSymmetric().layout(g);
        assertRegularCycle(g, 6, distance(g.position(0), g.position(1)), 0.5);

        CGraph two = GraphTests.graph(20, 4, (0, 1), (2, 3));
        new CSymmetric { ConnectedComponentDistance = 2, Tuning = CSymmetric.ETuning.Coarse }.layout(two);
        // The expected 80 is 2 times the edge length of 40 asserted on the next line, measured
        // between the facing node sides of the two components.
        Assert.Equal(80, Math.Min(two.nodeGeometry(2).Left, two.nodeGeometry(3).Left) - Math.Max(two.nodeGeometry(0).Right, two.nodeGeometry(1).Right), 2);
        Assert.Equal(40, distance(two.position(0), two.position(1)), 1);
    }
}
