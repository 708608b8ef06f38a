/*
 * Checks the basic CGraph store: creating nodes and edges, reading back positions, sizes and
 * labels, and the error codes for bad indices and values. graph is the builder used by the other
 * test classes. It spaces nodes 100 apart on the x axis so that no two start at the same place.
 */
using System.Drawing;
using melrito;
using Xunit;

public class GraphTests
{
    /// <summary>
    /// A graph of nodes 20 wide and height high at (100 i, 0), joined by edges of type other.
    /// </summary>
    internal static CGraph graph(float height, int nodes, params (int s, int t)[] edges)
    {
        CGraph g = new CGraph();
        for (int i = 0; i < nodes; i++)
            g.createNode(20, height, 100 * i, 0, "n" + i);
        // Every edge gets an empty label, and duplicates and self-loops are passed on as given.
        foreach ((int s, int t) e in edges)
            g.createEdge(e.s, e.t, CGraph.EEdgeType.other, "");
        return g;
    }

    [Fact]
    public void nodesAndEdgesReadBack()
    {
        CGraph g = new CGraph();
        CNodeIndex a = g.createNode(20, 10, 50, 40, "A");
        CNodeIndex b = g.createNode(30, 30, 0, 0, "B");
        g.createNode(1, 2, 3, 4, "C");
        CEdgeIndex e1 = g.createEdge(a, b, CGraph.EEdgeType.generalization, "e1");
        CEdgeIndex e2 = g.createEdge(a, b, CGraph.EEdgeType.generalization, "e2");
        Assert.Equal(3, g.NumberOfNodes);
        Assert.Equal(2, g.NumberOfEdges);
        // Edge indices count up from 0 in creation order, even for a parallel edge.
        Assert.Equal(1, (int)e2);
        Assert.Equal(new PointF(50, 40), g.position(a));
        // The position is the node centre, so the geometry starts half the size back: 50 - 20/2 =
        // 40 and 40 - 10/2 = 35.
        Assert.Equal(new RectangleF(40, 35, 20, 10), g.nodeGeometry(a));
        Assert.Equal(30f, g.width(b));
        // A plain int serves as a node index here.
        Assert.Equal(4f, g.yPos(2));
        Assert.Equal("B", g.nodeLabel(b));
        Assert.Equal("e1", g.edgeLabel(e1));
        Assert.Equal("e2", g.edgeLabel(e2));
    }

    [Fact]
    public void badIndicesAndLayersThrow()
    {
        CGraph g = new CGraph();
        g.createNode(10, 10, 0, 0, "A");
        g.createEdge(0, 0, CGraph.EEdgeType.other, "");
        Assert.Equal(CException.EErrorCode.wrongIndex, Assert.Throws<CException>(() => g.xPos(-1)).errorCode());
        Assert.Equal(CException.EErrorCode.wrongIndex, Assert.Throws<CException>(() => g.nodeLabel(g.NumberOfNodes)).errorCode());
        // With only one edge, index 1 is already out of range.
        Assert.Equal(CException.EErrorCode.wrongIndex, Assert.Throws<CException>(() => g.edgeLabel(1)).errorCode());
        Assert.Equal(CException.EErrorCode.wrongValue, Assert.Throws<CException>(() => g.setLayerInfo(0, -1)).errorCode());
    }

    [Fact]
    public void licenserReportsPackageAndZero()
    {
        CLicenser licenser = new CLicenser();
        Assert.Contains("melrito", licenser.packageInfo());
        Assert.Equal(0, licenser.errorCode());
    }
}
