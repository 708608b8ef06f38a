/*
 * Checks the orthogonal layouts: nodes must not overlap, every edge segment must be horizontal or
 * vertical, and bends must leave node boxes by at least Overhang. Generalizations must point one
 * way, and clusters must stay together. paths rebuilds each edge as a polyline from a written GML
 * file. graph makes nodes of mixed sizes, all placed at the origin, so only the layout separates
 * them. A negative node count makes graph build a cluster graph instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using melrito;
using Xunit;

public class OrthogonalTests
{
    /// <summary>
    /// Each edge's path read from a written GML file: source centre, bends, target centre.
    /// </summary>
    internal static List<List<PointF>> paths(CGraph g)
    {
        string file = FileTests.tempFile();
        g.writeGML(file);
        // Splitting on "edge [" puts the node part first, and Skip(1) drops it; source and target
        // ids are taken as node indices, and their current centres start and end each path.
        return File.ReadAllText(file).Split("edge [").Skip(1).Select(edge =>
        {
            List<PointF> path = new List<PointF> { g.position(int.Parse(Regex.Match(edge, @"source (\d+)").Groups[1].Value)) };
            path.AddRange(Regex.Matches(edge, @"point \[ x (\S+) y (\S+) \]").Select(m => new PointF(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))));
            path.Add(g.position(int.Parse(Regex.Match(edge, @"target (\d+)").Groups[1].Value)));
            return path;
        }).ToList();
    }

    static RectangleF box(CGraph g, params int[] nodes)
    {
        return nodes.Select(v => g.nodeGeometry(v)).Aggregate(RectangleF.Union);
    }

    static CGraph graph(int nodes, params (int s, int t, CGraph.EEdgeType type)[] edges)
    {
        CGraph g = nodes < 0 ? new CClusterGraph() : new CGraph();
        // Widths cycle through 20, 30, 40 and heights through 10, 15, so for example node 4 is 30
        // by 10.
        for (int i = 0; i < Math.Abs(nodes); i++)
            g.createNode(20 + 10 * (i % 3), 10 + 5 * (i % 2), 0, 0, "");
        foreach ((int s, int t, CGraph.EEdgeType type) e in edges)
            g.createEdge(e.s, e.t, e.type, "");
        return g;
    }

    const CGraph.EEdgeType other = CGraph.EEdgeType.other, generalization = CGraph.EEdgeType.generalization;

    [Fact]
    public void nodesApartAndEdgesAxisParallelWithOverhang()
    {
        // Edge 6 is the self-loop on node 4, and edge 7 runs from node 5 into node 0.
        CGraph g = graph(6, (0, 1, other), (0, 2, other), (1, 3, other), (2, 3, other), (0, 3, other), (3, 4, other), (4, 4, other), (5, 0, other));
        new COrthogonal { Distance = 30, Overhang = 10 }.layout(g);
        for (int i = 0; i < 6; i++)
            for (int j = i + 1; j < 6; j++)
                Assert.False(g.nodeGeometry(i).IntersectsWith(g.nodeGeometry(j)));
        foreach (List<PointF> path in paths(g))
        {
            // Axis-parallel segments are checked with a small tolerance for float rounding.
            for (int i = 1; i < path.Count; i++)
                Assert.True(Math.Abs(path[i].X - path[i - 1].X) < 1e-3 || Math.Abs(path[i].Y - path[i - 1].Y) < 1e-3);
            if (path.Count > 2)
                foreach ((PointF end, PointF bend) in new[] { (path[0], path[1]), (path[path.Count - 1], path[path.Count - 2]) })
                {
                    // The node at a path end is found by its centre, which works because no two
                    // nodes overlap, as checked above.
                    RectangleF node = g.nodeGeometry(Enumerable.Range(0, 6).First(v => g.position(v) == end));
                    // The bend must lie at least Overhang 10 beyond the node box along x or y; for
                    // example, a bend 25 to the right of a 30 wide node is 25 - 15 = 10 outside.
                    Assert.True(Math.Max(Math.Abs(bend.X - end.X) - node.Width / 2, Math.Abs(bend.Y - end.Y) - node.Height / 2) >= 10 - 1e-3);
                }
        }
        // The self-loop needs four segments, which means three bends between a start and an end at
        // the same centre.
        Assert.Equal(4, paths(g)[6].Count - 1);
    }

    [Fact]
    public void generalizationsPointTowardsTheirDirection()
    {
        CGraph g = graph(4, (1, 0, generalization), (2, 0, generalization), (3, 1, generalization), (0, 3, other));
        COrthogonalUML style = new COrthogonalUML { Distance = 20, Overhang = 5 };
        style.layout(g);
        // Each generalization points from the specialised node to the general one, so by default
        // target 0 lies above sources 1 and 2, and those lie above 3; West turns this order into
        // left to right.
        Assert.True(g.yPos(0) < g.yPos(1) && g.yPos(1) == g.yPos(2) && g.yPos(1) < g.yPos(3));
        style.GeneralizationDirection = COrthogonalUML.EDirection.West;
        style.layout(g);
        Assert.True(g.xPos(0) < g.xPos(1) && g.xPos(1) == g.xPos(2) && g.xPos(1) < g.xPos(3));
    }

    [Fact]
    public void clustersLieTogetherApartFromOthers()
    {
        CClusterGraph g = (CClusterGraph)graph(-8, (0, 3, other), (1, 4, other), (2, 5, other), (6, 7, other), (0, 6, other));
        CClusterIndex a = g.createCluster(new CNodeIndex[] { 0, 1, 2 });
        CClusterIndex b = g.createCluster(g.RootCluster, new CNodeIndex[] { 3, 4, 5 });
        // Cluster a got index 1, so b comes next at 2.
        Assert.Equal(2, (int)b);
        g.createCluster(a, new CNodeIndex[] { 1, 2 });
        new COrthogonalCluster { Distance = 10, Overhang = 5 }.layout(g);
        RectangleF boxA = box(g, 0, 1, 2), boxB = box(g, 3, 4, 5), nested = box(g, 1, 2);
        Assert.False(boxA.IntersectsWith(boxB));
        // No node outside the nested cluster may touch its bounding box, and no node outside a may
        // touch a's box.
        Assert.All(Enumerable.Range(0, 8).Except(new[] { 1, 2 }), v => Assert.False(nested.IntersectsWith(g.nodeGeometry(v))));
        Assert.All(Enumerable.Range(0, 8).Except(new[] { 0, 1, 2 }), v => Assert.False(boxA.IntersectsWith(g.nodeGeometry(v))));
        // Zip pairs each point with the one before it; here the coordinates must match exactly.
        Assert.All(paths(g), path => Assert.All(path.Skip(1).Zip(path), s => Assert.True(s.First.X == s.Second.X || s.First.Y == s.Second.Y)));
    }
}
