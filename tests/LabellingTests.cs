/*
 * Checks where the labelling styles place node and edge labels, reading the positions back from
 * written GML. labels expects the LabelGraphics blocks to list node labels first and edge labels
 * after. It parses the numbers with the invariant culture.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using melrito;
using Xunit;

public class LabellingTests
{
    /// <summary>
    /// Label positions read from a written GML file: the nodes' first, then the edges'.
    /// </summary>
    static PointF[] labels(CGraph g)
    {
        string file = FileTests.tempFile();
        g.writeGML(file);
        return Regex.Matches(File.ReadAllText(file), @"LabelGraphics \[\s+x (\S+)\s+y (\S+)")
            .Select(m => new PointF(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToArray();
    }

    /// <summary>
    /// Every node is 20 by 10, and the single edge runs from node 0 to node 1.
    /// </summary>
    static CGraph graph(params PointF[] nodes)
    {
        CGraph g = new CGraph();
        foreach (PointF p in nodes)
            g.createNode(20, 10, p.X, p.Y, "n");
        g.createEdge(0, 1, CGraph.EEdgeType.other, "ab");
        return g;
    }

    [Fact]
    public void labelsBelowNodesAndBesideEdges()
    {
        // The two nodes start on top of each other, and the hierarchical layout separates them
        // vertically before labelling.
        CGraph g = graph(new PointF(0, 0), new PointF(0, 0));
        new CHierarchical { ObjectDistance = 50, LayerDistance = 80 }.layout(g);
        CLabelling style = new CLabelling { MarginDistance = 3, EdgeDistance = 4 };
        style.layout(g);
        PointF[] at = labels(g);
        Assert.Equal(new PointF(g.xPos(0), g.nodeGeometry(0).Bottom + 3 + 6), at[0]);
        Assert.Equal(new PointF(g.xPos(1), g.nodeGeometry(1).Bottom + 3 + 6), at[1]);
        // The edge is vertical after the layout, so its label sits EdgeDistance plus an offset to
        // the right, at the edge's mid height.
        Assert.Equal(new PointF(g.xPos(0) + 4 + 7, (g.yPos(0) + g.yPos(1)) / 2), at[2]);

        style.MidOnEdge = true;
        style.layout(g);
        // MidOnEdge puts the label on the edge's midpoint itself.
        Assert.Equal(new PointF(g.xPos(0), (g.yPos(0) + g.yPos(1)) / 2), labels(g)[2]);

        CGraph slanted = graph(new PointF(0, 0), new PointF(100, 100));
        new CLabelling { Absolute = true, EdgeDistance = 4 }.layout(slanted);
        Assert.Equal(new PointF(50, 40), labels(slanted)[2]);
    }

    [Fact]
    public void advancedLabelMovesToAFreeCandidate()
    {
        // Node 2 lies near the straight edge from node 0 to node 1, so that edge's label has to
        // move to another candidate spot.
        CGraph g = graph(new PointF(0, 0), new PointF(200, 0), new PointF(100, -20));
        new CLabellingAdvanced { Distance = 5 }.layout(g);
        Assert.Equal(new PointF(100, 11), labels(g).Single());
    }
}
