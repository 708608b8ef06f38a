using System;
using melrito;

/// <summary>
/// Lays out a small UML class graph hierarchically, prints each class's position and writes the
/// graph to a GML file (the first argument, or example.gml).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CGraph graph = new CGraph();
        CNodeIndex shape = graph.createNode(80, 40, 0, 0, "Shape");
        CNodeIndex circle = graph.createNode(80, 40, 0, 0, "Circle");
        CNodeIndex square = graph.createNode(80, 40, 0, 0, "Square");
        CNodeIndex canvas = graph.createNode(80, 40, 0, 0, "Canvas");
        graph.createEdge(circle, shape, CGraph.EEdgeType.generalization, "");
        graph.createEdge(square, shape, CGraph.EEdgeType.generalization, "");
        graph.createEdge(canvas, shape, CGraph.EEdgeType.association, "draws");

        CHierarchical style = new CHierarchical { ObjectDistance = 120, LayerDistance = 100 };
        style.layout(graph);
        for (CNodeIndex n = 0; n < graph.NumberOfNodes; n++)
            Console.WriteLine("{0}: {1}", graph.nodeLabel(n), graph.position(n));

        string file = args.Length > 0 ? args[0] : "example.gml";
        graph.writeGML(file);
        Console.WriteLine("written to " + file);
    }
}
