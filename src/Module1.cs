using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace melrito
{
    /// <summary>
    /// Native helper that every CGraph owns. CGraph reads these fields through obj().
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct helperBase
    {
        public int m_wrapClass;
        public int m_mode;
        /// <summary>
        /// GCHandle (as IntPtr) of the graph's store, a CGraphData.
        /// </summary>
        public IntPtr m_graph;
        public int m_numberOfNodeColors;
        public int m_numberOfEdgeColors;
    };

    /// <summary>
    /// Helper of a UML graph: the helperBase part first, so that a helperUML* reads as a helperBase*.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct helperUML
    {
        public helperBase m_base;
        public int m_wrapUupOwner;
    };

    /// <summary>
    /// One node of a graph store. Positions are centres.
    /// </summary>
    internal class CNodeData
    {
        public double m_x, m_y, m_width, m_height;
        public string m_label = "";
        public string m_color;
        public int m_layer = -1;
        public int m_cluster;
        public (double x, double y)? m_labelPosition;
        public IntPtr m_labelChars;

        ~CNodeData()
        {
            Marshal.FreeHGlobal(m_labelChars);
        }
    };

    /// <summary>
    /// One edge of a graph store.
    /// </summary>
    internal class CEdgeData
    {
        public int m_source, m_target;
        public CGraph.EEdgeType m_type;
        public string m_label = "";
        public string m_color;
        public List<(double x, double y)> m_bends = new List<(double x, double y)>();
        public (double x, double y)? m_labelPosition;
        public IntPtr m_labelChars;

        ~CEdgeData()
        {
            Marshal.FreeHGlobal(m_labelChars);
        }
    };

    /// <summary>
    /// The store behind a helper's m_graph: nodes, edges, clusters and the rectangle set by scaleToRect.
    /// </summary>
    internal unsafe class CGraphData
    {
        public List<CNodeData> m_nodes = new List<CNodeData>();
        public List<CEdgeData> m_edges = new List<CEdgeData>();
        /// <summary>
        /// Parent of each cluster; cluster 0 is the root and has none.
        /// </summary>
        public List<int> m_clusterParents = new List<int> { -1 };
        public System.Drawing.RectangleF? m_rect;
        public helperBase* m_helper;
    };

    /// <summary>
    /// The graph store, the file readers and writers and the layout algorithms that the wrapper calls.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Gate of CGraph.obj(): true only around an obj() call.
        /// </summary>
        public static bool objAccess;

        /// <summary>
        /// Text naming this library, read by CLicenser.packageInfo().
        /// </summary>
        public static readonly char* _package = (char*)Marshal.StringToHGlobalUni("melrito graph layout library");

        /// <summary>
        /// Result read by CLicenser.errorCode().
        /// </summary>
        public static int _result = 0;

        public static void* @new(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)size);
        }

        public static void delete(void* memory)
        {
            Marshal.FreeHGlobal((IntPtr)memory);
        }

        public static sbyte* stringToAnsi(string text)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(text);
        }

        /// <summary>
        /// Fills a new helper: a UML graph with an empty store.
        /// </summary>
        public static helperUML* constructHelperUML(helperUML* memory)
        {
            CGraphData g = new CGraphData();
            g.m_helper = (helperBase*)memory;
            memory->m_base.m_wrapClass = 2;
            memory->m_base.m_mode = 0;
            memory->m_base.m_graph = GCHandle.ToIntPtr(GCHandle.Alloc(g));
            memory->m_base.m_numberOfNodeColors = 0;
            memory->m_base.m_numberOfEdgeColors = 0;
            memory->m_wrapUupOwner = 0;
            return memory;
        }

        /// <summary>
        /// The store behind a helper's m_graph.
        /// </summary>
        public static CGraphData store(IntPtr graph)
        {
            return (CGraphData)GCHandle.FromIntPtr(graph).Target;
        }

        public static CGraphData store(helperBase* helper)
        {
            return store(helper->m_graph);
        }

        /// <summary>
        /// The helper of a graph, reached through HGraph.obj() under the objAccess gate.
        /// </summary>
        public static helperBase* helper(CGraph graph)
        {
            objAccess = true;
            void* obj = System.Runtime.CompilerServices.Unsafe.As<HGraph>(graph).obj();
            objAccess = false;
            return (helperBase*)obj;
        }

        public static CGraphData store(CGraph graph)
        {
            return store(helper(graph));
        }

        public static int createNode(helperBase* helper, float x, float y, float width, float height, string label)
        {
            CGraphData g = store(helper);
            g.m_nodes.Add(new CNodeData { m_x = x, m_y = y, m_width = width, m_height = height, m_label = label ?? "" });
            return g.m_nodes.Count - 1;
        }

        public static int createEdge(helperBase* helper, int source, int target, CGraph.EEdgeType type, string label)
        {
            CGraphData g = store(helper);
            g.m_edges.Add(new CEdgeData { m_source = source, m_target = target, m_type = type, m_label = label ?? "" });
            return g.m_edges.Count - 1;
        }

        public static int _numberOfNodes(helperBase* helper)
        {
            return store(helper).m_nodes.Count;
        }

        public static int _numberOfEdges(helperBase* helper)
        {
            return store(helper).m_edges.Count;
        }

        public static float _xPos(helperBase* helper, int node)
        {
            return (float)store(helper).m_nodes[node].m_x;
        }

        public static float _yPos(helperBase* helper, int node)
        {
            return (float)store(helper).m_nodes[node].m_y;
        }

        public static float _width(helperBase* helper, int node)
        {
            return (float)store(helper).m_nodes[node].m_width;
        }

        public static float _height(helperBase* helper, int node)
        {
            return (float)store(helper).m_nodes[node].m_height;
        }

        /// <summary>
        /// The label as unmanaged characters, kept with the node so that they stay valid after the call.
        /// </summary>
        public static char* _nodeLabel(helperBase* helper, int node)
        {
            CNodeData n = store(helper).m_nodes[node];
            return chars(ref n.m_labelChars, n.m_label);
        }

        public static char* _edgeLabel(helperBase* helper, int edge)
        {
            CEdgeData e = store(helper).m_edges[edge];
            return chars(ref e.m_labelChars, e.m_label);
        }

        private static char* chars(ref IntPtr cache, string text)
        {
            if (cache == IntPtr.Zero)
                cache = Marshal.StringToHGlobalUni(text);
            return (char*)cache;
        }

        public static void _setLayerInfo(helperBase* helper, int node, int layer)
        {
            store(helper).m_nodes[node].m_layer = layer;
        }

        /// <summary>
        /// Adds a cluster under parent (the root is 0) holding nodes, which leave their cluster.
        /// </summary>
        public static int createCluster(void* obj, int parent, CNodeIndex[] nodes)
        {
            CGraphData g = store((helperBase*)obj);
            g.m_clusterParents.Add(parent);
            foreach (CNodeIndex n in nodes)
                g.m_nodes[n].m_cluster = g.m_clusterParents.Count - 1;
            return g.m_clusterParents.Count - 1;
        }

        /// <summary>
        /// Called first by every layout: a run starts with the obj() gate shut, which the layout
        /// functions open and shut again around each obj() call.
        /// </summary>
        public static void initLayout()
        {
            objAccess = false;
        }
    };
}
