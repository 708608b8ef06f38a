/*
 * Checks the layered layout: spacing between and within layers, direction, cycles, fixed layers,
 * component spacing and scaling into a rectangle. Positions are node centres, so distances are
 * measured centre to centre unless node sides are named.
 */
using System.Drawing;
using melrito;
using Xunit;

public class HierarchicalTests
{
    static CGraph diamond()
    {
        return GraphTests.graph(10, 4, (0, 1), (0, 2), (1, 3), (2, 3));
    }

    [Fact]
    public void layersPointDownAndKeepDistances()
    {
        CGraph g = diamond();
        new CHierarchical { ObjectDistance = 50, LayerDistance = 80 }.layout(g);
        // Layer steps are exactly LayerDistance; nodes 1 and 2 share a layer 50 apart, and sink 3
        // lines up under source 0.
        Assert.Equal(80f, g.yPos(1) - g.yPos(0));
        Assert.Equal(80f, g.yPos(3) - g.yPos(1));
        Assert.Equal(g.yPos(1), g.yPos(2));
        Assert.Equal(50f, System.Math.Abs(g.xPos(2) - g.xPos(1)));
        Assert.Equal(g.xPos(0), g.xPos(3));
        // Half the width of 20 and half the height of 10 back from the centre, the top-left corner
        // must not be negative.
        Assert.True(g.xPos(0) - 10 >= 0 && g.yPos(0) - 5 >= 0);

        new CHierarchical { ObjectDistance = 50, LayerDistance = 80, Direction = CHierarchical.EDirection.BottomToTop }.layout(g);
        // BottomToTop puts node 3 two layers, 2 × 80, above node 0.
        Assert.Equal(-160f, g.yPos(3) - g.yPos(0));
    }

    [Fact]
    public void cyclesLayersAndComponents()
    {
        CGraph g = GraphTests.graph(10, 5, (0, 1), (1, 2), (2, 0), (3, 4));
        g.setLayerInfo(4, 3);
        CHierarchical style = new CHierarchical { ObjectDistance = 50, LayerDistance = 80, ConnectedComponentDistance = 2 };
        style.layout(g);
        Assert.Equal(new[] { 80f, 160f }, new[] { g.yPos(1) - g.yPos(0), g.yPos(2) - g.yPos(0) });
        Assert.Equal(80f, g.yPos(4) - g.yPos(3));
        // The gap of 100 between the components' facing node sides is 2 × the ObjectDistance of
        // 50, checked to 3 decimal places.
        Assert.Equal(100f, g.nodeGeometry(3).Left - g.nodeGeometry(0).Right, 3);

        style.RespectLayer = true;
        style.layout(g);
        // The layer 3 set for node 4 takes effect only with RespectLayer, which puts node 4 3 × 80
        // below node 3.
        Assert.Equal(240f, g.yPos(4) - g.yPos(3));
    }

    [Fact]
    public void scaleToRectFitsNowOrAtTheNextLayout()
    {
        CGraph g = diamond();
        CHierarchical style = new CHierarchical { ObjectDistance = 50, LayerDistance = 80 };
        style.layout(g);
        RectangleF rect = new RectangleF(100, 100, 60, 40);
        g.scaleToRect(rect);
        for (int i = 0; i < 4; i++)
            Assert.True(rect.Contains(g.nodeGeometry(i)));
        Assert.Equal(g.yPos(1), g.yPos(2));

        CGraph h = diamond();
        style.layout(h);
        PointF before = h.position(3);
        // Passing false leaves the positions unchanged; the next layout applies the rectangle.
        h.scaleToRect(rect, false);
        Assert.Equal(before, h.position(3));
        style.layout(h);
        for (int i = 0; i < 4; i++)
            Assert.True(rect.Contains(h.nodeGeometry(i)));
    }
}
