/*
 * Checks the tree layout: spacing of levels, siblings and subtrees, centring of parents, choice of
 * root, direction, forests, the alternating orthogonal style and the noTree error. All nodes come
 * from GraphTests.graph, so each is 20 wide and 10 high and starts 100 apart from the next on the
 * x axis.
 */
using System.IO;
using System.Linq;
using melrito;
using Xunit;

public class TreeTests
{
    [Fact]
    public void parentsAreCentredOverTheirChildren()
    {
        CGraph g = GraphTests.graph(10, 5, (0, 1), (0, 2), (0, 3), (1, 4));
        new CTree { SiblingDistance = 5, SubtreeDistance = 15, LevelDistance = 30 }.layout(g);
        // Each level step is LevelDistance 30 plus the node height 10.
        Assert.Equal(40f, g.yPos(1) - g.yPos(0));
        Assert.Equal(g.yPos(1), g.yPos(3));
        Assert.Equal(40f, g.yPos(4) - g.yPos(1));
        // Leaves 2 and 3 are width 20 plus SiblingDistance 5 apart; node 1 carries a subtree, so
        // it is 20 + SubtreeDistance 15 from node 2.
        Assert.Equal(25f, g.xPos(3) - g.xPos(2));
        Assert.Equal(35f, g.xPos(2) - g.xPos(1));
        Assert.Equal((g.xPos(1) + g.xPos(3)) / 2, g.xPos(0));
    }

    [Fact]
    public void rootSelectionDirectionAndForests()
    {
        CGraph g = GraphTests.graph(10, 5, (0, 1), (0, 2), (3, 4));
        CTree style = new CTree { SiblingDistance = 5, SubtreeDistance = 15, LevelDistance = 30, RootSelection = CTree.ERootSelection.Sink };
        style.layout(g);
        // With Sink roots, node 1 goes on top, node 0 below it and node 2 below that; node 3's
        // tree begins SubtreeDistance 15 to the right of node 2.
        Assert.True(g.yPos(1) < g.yPos(0) && g.yPos(0) < g.yPos(2));
        Assert.Equal(15f, g.nodeGeometry(3).Left - g.nodeGeometry(2).Right);

        style.RootSelection = CTree.ERootSelection.Coordinates;
        // The point just right of node 2's centre makes node 2 the root.
        style.setRootCoordinates(g.xPos(2) + 1, g.yPos(2));
        style.layout(g);
        Assert.True(g.yPos(2) < g.yPos(0) && g.yPos(0) < g.yPos(1));

        style.RootSelection = CTree.ERootSelection.Source;
        style.Direction = CTree.EDirection.LeftToRight;
        style.layout(g);
        // Left to right turns the level step into width 20 plus LevelDistance 30.
        Assert.Equal(50f, g.xPos(1) - g.xPos(0));
        Assert.Equal(g.xPos(1), g.xPos(2));
    }

    [Fact]
    public void orthogonalStyleAlternatesWithOneBendAnEdge()
    {
        CGraph g = GraphTests.graph(10, 4, (0, 1), (0, 2), (0, 3));
        new CTree { SiblingDistance = 5, LevelDistance = 30, OrthogonalLayoutStyle = true }.layout(g);
        // Children alternate sides of the parent: 1 on the right, 2 on the left, and 3 on the
        // right again, below 1 by height 10 plus SiblingDistance 5; every edge has exactly one
        // bend.
        Assert.Equal(30f, g.nodeGeometry(1).Left - g.xPos(0));
        Assert.Equal(30f, g.xPos(0) - g.nodeGeometry(2).Right);
        Assert.Equal(40f, g.yPos(1) - g.yPos(0));
        Assert.Equal(g.yPos(1), g.yPos(2));
        Assert.Equal(15f, g.yPos(3) - g.yPos(1));
        string file = FileTests.tempFile();
        g.writeGML(file);
        Assert.All(File.ReadAllText(file).Split("edge [").Skip(1), e => Assert.Single(e.Split("point [").Skip(1)));
    }

    [Fact]
    public void cyclesAndSelfLoopsAreNoTrees()
    {
        CGraph cycle = GraphTests.graph(10, 3, (0, 1), (1, 2), (2, 0));
        CGraph loop = GraphTests.graph(10, 2, (0, 1), (1, 1));
        Assert.Equal(CException.EErrorCode.noTree, Assert.Throws<CException>(() => new CTree().layout(cycle)).errorCode());
        Assert.Equal(CException.EErrorCode.noTree, Assert.Throws<CException>(() => new CTree().layout(loop)).errorCode());
        // The failed layout leaves node 1 at its starting x of 100.
        Assert.Equal(100f, loop.xPos(1));
    }
}
