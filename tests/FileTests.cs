/*
 * Checks reading and writing of GML and XML graph files through round trips and failure cases.
 * tempFile gives each test a fresh path in the temp folder. The gml text is read, written, read
 * back and written again, and the two written files must match exactly. The input covers string
 * escapes, unknown sections, unordered node ids and colours that differ only in case.
 */
using System;
using System.IO;
using melrito;
using Xunit;

public class FileTests
{
    /// <summary>
    /// Without text only a path is made and no file is created, so appending ".missing" gives a
    /// path that does not exist.
    /// </summary>
    internal static string tempFile(string text = null)
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        if (text != null)
            File.WriteAllText(file, text);
        return file;
    }

    /// <summary>
    /// Node ids 7, 3 and 9 are read back as indices 0, 1 and 2 in order of appearance; "#FF0000"
    /// and "#ff0000" count as one node colour.
    /// </summary>
    const string gml = @"graph [ directed 1 comment ""skipped [ \"" ]""
      node [ id 7 label ""A"" graphics [ x 10.5 y 20 w 30 h 20 fill ""#FF0000"" ] LabelGraphics [ x 10 y 40 ] unknown [ a 1 ] ]
      node [ id 3 label ""B \""b\"""" graphics [ x 100 y 20 w 30 h 20 fill ""#00FF00"" ] ]
      node [ id 9 label ""C"" graphics [ x 50 y 80 w 10 h 10 fill ""#ff0000"" ] ]
      edge [ source 7 target 3 label ""e"" type ""generalization"" graphics [ fill ""#000000"" Line [ point [ x 10 y 50 ] ] ] LabelGraphics [ x 1 y 2 ] ]
      edge [ source 9 target 3 graphics [ fill ""#0000FF"" ] ] ]";

    [Fact]
    public void gmlRoundTrip()
    {
        CGraph g = new CGraph();
        Assert.True(g.readGML(tempFile(gml)));
        string first = tempFile(), second = tempFile();
        g.writeGML(first);
        CGraph h = new CGraph();
        Assert.True(h.readGML(first));
        h.writeGML(second);
        // Comparing the second write with the first checks that a read-write pass is stable, not
        // that the output matches the input text.
        Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        Assert.Contains("type \"generalization\"", File.ReadAllText(first));
        Assert.Equal(3, h.NumberOfNodes);
        Assert.Equal(2, h.NumberOfEdges);
        Assert.Equal(10.5f, h.xPos(0));
        Assert.Equal(30f, h.width(1));
        Assert.Equal("B \"b\"", h.nodeLabel(1));
        Assert.Equal("e", h.edgeLabel(0));
        Assert.Equal(2, h.NumberOfNodeColors);
        Assert.Equal(2, h.NumberOfEdgeColors);
    }

    [Fact]
    public void xmlRoundTripAndNumberFormat()
    {
        CGraph g = new CGraph();
        Assert.True(g.readGML(tempFile(gml)));
        string first = tempFile(), second = tempFile();
        // With the "," and "" arguments the point 10, 50 is written as whole numbers; the last
        // part shows that "2" rounds 12.3456 to 12,35 with a comma.
        g.writeXML(first, ",", "");
        CGraph h = new CGraph();
        Assert.True(h.readXML(first));
        h.writeXML(second, ",", "");
        Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        Assert.Contains("<point x=\"10\" y=\"50\" />", File.ReadAllText(first));
        Assert.Equal(10.5f, h.xPos(0));
        Assert.Equal("B \"b\"", h.nodeLabel(1));
        Assert.Equal(2, h.NumberOfEdgeColors);

        CGraph k = new CGraph();
        k.createNode(10, 10, 12.3456f, 1, "A");
        k.writeXML(first, ",", "2");
        Assert.Contains("x=\"12,35\"", File.ReadAllText(first));
    }

    [Fact]
    public void missingOrBrokenFilesGiveFalse()
    {
        CGraph g = new CGraph();
        g.createNode(10, 10, 0, 0, "kept");
        Assert.False(g.readGML(tempFile() + ".missing"));
        // An unclosed bracket and an edge to the unknown id 5 must each make the read fail.
        Assert.False(g.readGML(tempFile("graph [ node [ id 0 ]")));
        Assert.False(g.readGML(tempFile("graph [ node [ id 0 ] edge [ source 0 target 5 ] ]")));
        Assert.False(g.readXML(tempFile() + ".missing"));
        Assert.False(g.readXML(tempFile("<graph><node id=\"0\" x=\"1\"")));
        // The node made before the failed reads must survive all of them.
        Assert.Equal("kept", g.nodeLabel(0));
    }
}
