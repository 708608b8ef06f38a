using System;
using System.Drawing;

namespace melrito
{
    /// <summary>
    /// This is the main class to represents a graph.
    /// </summary>
public partial class CGraph
{
    /// <summary>
    /// Type of a graph edge.
    /// </summary>
    public enum EEdgeType
    {
        /// <summary>
        /// Unmarked edge type
        /// </summary>
        other = 0,

        /// <summary>
        /// Generalization type edge
        /// </summary>
        generalization = 1,

        /// <summary>
        /// Association type edge
        /// </summary>
        association = 2,

        /// <summary>
        /// Dependency type edge
        /// </summary>
        dependency = 3
    };

    /// <summary>
    /// Type of edge labels.
    /// </summary>
    public enum EEdgeLabelType
    {
        /// <summary>
        /// Edge label at the beginning of an edge
        /// </summary>
        begin1 = 0,
        /// <summary>
        /// Edge label at the beginning of an edge
        /// </summary>
        begin2 = 1,
        /// <summary>
        /// Edge label at the end of an edge
        /// </summary>
        end1 = 2,
        /// <summary>
        /// Edge label at the end of an edge
        /// </summary>
        end2 = 3,
        /// <summary>
        /// Edge label at the center of an edge
        /// </summary>
        mid = 4
    };

    /// <summary>
    /// Points to a native helper object owned by this graph. It is reached only through obj(),
    /// which returns it only while Module1.objAccess is true.
    /// </summary>
    protected unsafe void* m_obj;

    unsafe protected void* obj()
    {
        // This is an access gate. Every caller sets objAccess to true, calls obj(), then sets it
        // back to false straight away. Skipping the first step yields null.
        if (Module1.objAccess)
            return m_obj;
        else
            return null;
    }

    public unsafe CGraph()
    {
        // Allocates 568 bytes of native memory for the helper. The size must match what
        // constructHelperUML expects.
        helperUML* memory = (helperUML*)Module1.@new(568u);
        bool constructed = false;
        helperUML* helper;
        try
        {
            // If the allocation fails, m_obj stays null, and later accessors will dereference that
            // null.
            if (memory != null)
            {
                helper = Module1.constructHelperUML(memory);
                constructed = true;
            }
            else
            {
                helper = null;
                constructed = true;
            }
        }
        finally
        {
            // The memory is freed only if constructHelperUML threw. After a successful
            // construction, the helper owns the memory.
            if (!constructed)
            {
                Module1.delete(memory);
            }
        }
        m_obj = helper;
    }

    /// <summary>
    /// Adds a new node to the graph.
    /// </summary>
    /// <param name="width">Initial node width</param>
    /// <param name="height">Initial node height</param>
    /// <param name="xpos">Initial node x position.</param>
    /// <param name="ypos"> Initial node y position.</param>
    /// <param name="label">Node label</param>
    /// <returns>Node index</returns>
    public unsafe CNodeIndex createNode(float width, float height, float xpos, float ypos, 
        string label)
    {
        Module1.objAccess = true;
        void* helper = obj();
        Module1.objAccess = false;
        // The native call takes the position before the size, which is the reverse of this
        // method's parameter order.
        return new CNodeIndex(Module1.createNode((helperBase*)helper, xpos, ypos, width, 
            height, label));
    }

    /// <summary>
    /// Adds a new edge to the graph. You can repeat this function with the same argument (ni,nj and direction)
    /// to create a multiedge between two edges.
    /// </summary>
    /// <param name="ni">index of the source node</param>
    /// <param name="nj">index of the target node</param>
    /// <param name="type">Edge type.</param>
    /// <param name="label"> Label for this edge </param>
    /// <returns>Index of the new edge.</returns>
    public unsafe CEdgeIndex createEdge(CNodeIndex ni, CNodeIndex nj, CGraph.EEdgeType type,
        string label)
    {
        Module1.objAccess = true;
        void* helper = obj();
        Module1.objAccess = false;
        // No range check is made on ni or nj here, unlike the getters. Repeating the same pair
        // adds another edge rather than replacing the first.
        return new CEdgeIndex(Module1.createEdge((helperBase*)helper, ni, nj, 
            type, label));
    }

    /// <summary>
    /// Gets the node position
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>Node position</returns>
    public System.Drawing.PointF position(CNodeIndex ni)
    {
        // Each call checks the index again, so an invalid node throws wrongIndex from xPos.
        return new System.Drawing.PointF(xPos(ni), yPos(ni));
    }

    /// <summary>
    /// Gets the node geometry
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>Node rectangle</returns>
    public System.Drawing.RectangleF nodeGeometry(CNodeIndex ni)
    {
        float nodeWidth = width(ni);
        float nodeHeight = height(ni);
        // The position is the node's centre, so the rectangle is shifted by half its size. For
        // example, centre (50,40) with size 20x10 gives the rectangle (40,35,20,10).
        return new System.Drawing.RectangleF(xPos(ni) - nodeWidth * 0.5f, yPos(ni) - nodeHeight * 0.5f, nodeWidth, nodeHeight);
    }

    /// <summary>
    /// Gets the x position of a node
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>x position</returns>
    public unsafe float xPos(CNodeIndex ni)
    {
        int nodeAsInt = ni;
        // Valid indices run from 0 to NumberOfNodes-1. Both -1 and NumberOfNodes throw wrongIndex.
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._xPos((helperBase*)helper, nodeAsInt);
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Gets the y position of a node
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>y position</returns>
    public unsafe float yPos(CNodeIndex ni)
    {
        int nodeAsInt = ni;
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._yPos((helperBase*)helper, nodeAsInt);
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Gets the width of a node
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>width</returns>
    public unsafe float width(CNodeIndex ni)
    {
        int nodeAsInt = ni;
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._width((helperBase*)helper, nodeAsInt);
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Gets the height of a node
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>height</returns>
    public unsafe float height(CNodeIndex ni)
    {
        int nodeAsInt = ni;
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._height((helperBase*)helper, nodeAsInt);
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Gets the label of node
    /// </summary>
    /// <param name="ni">Node index</param>
    /// <returns>Node label</returns>
    public unsafe string nodeLabel(CNodeIndex ni)
    {
        int nodeAsInt = ni;
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            // Copies the native characters into a managed string, so the result does not depend on
            // the native buffer afterwards.
            return new string(Module1._nodeLabel((helperBase*)helper, nodeAsInt));
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Gets the label of an edge
    /// </summary>
    /// <param name="ei">Edge index</param>
    /// <returns>Edge label</returns>
    public unsafe string edgeLabel(CEdgeIndex ei)
    {
        int edgeAsInt = ei;
        // Edges are checked against NumberOfEdges, not NumberOfNodes.
        if (edgeAsInt >= 0 && edgeAsInt < NumberOfEdges)
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return new string(Module1._edgeLabel((helperBase*)helper, edgeAsInt));
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }

    /// <summary>
    /// Reads a graph from XML file
    /// </summary>
    /// <param name="FileName">Name of file</param>
    /// <returns>true if no error</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool readXML(string FileName)
    {
        // Converts the file name to a native ANSI buffer, which is released with Module1.delete
        // before returning.
        sbyte* fileNameLocal = Module1.stringToAnsi(FileName);
        Module1.objAccess = true;
        void* modeHelper = obj();
        Module1.objAccess = false;
        // The mode is read from the helper and passed to the reader along with the native graph.
        int mode = ((helperBase*)modeHelper)->m_mode;
        Module1.objAccess = true;
        void* graphHelper = obj();
        Module1.objAccess = false;
        // The native reader takes the mode before the file name. _readGML in the non-UML branch
        // uses the same order.
        bool read = Module1._readXML(((helperBase*)graphHelper)->m_graph, mode, fileNameLocal);
        Module1.delete(fileNameLocal);
        return read;
    }

    /// <summary>
    /// Writes a graph to XML file
    /// </summary>
    /// <param name="fileName"> name of file</param>
    /// <param name="offset"> Optional offset for number precision representation. </param>
    /// <returns>true if no error</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool writeXML(string fileName, string delimiter, string offset)
    {
        sbyte* fileNameLocal = Module1.stringToAnsi(fileName);
        sbyte* delimiterLocal = Module1.stringToAnsi(delimiter);
        sbyte* offsetLocal = Module1.stringToAnsi(offset);
        Module1.objAccess = true;
        void* graphHelper = obj();
        Module1.objAccess = false;
        // The result is not inspected, so this method always returns true.
        Module1._writeXML(((helperBase*)graphHelper)->m_graph, fileNameLocal, delimiterLocal, offsetLocal);
        Module1.delete(fileNameLocal);
        Module1.delete(delimiterLocal);
        Module1.delete(offsetLocal);
        return true;
    }

    /// <summary>
    /// Reads a graph from Gml file.
    /// This function must be the last invoked
    /// </summary>
    /// <param name="fileName">Name of file</param>
    /// <returns>true if no error</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool readGML(string fileName)
    {
        bool read;
        sbyte* fileNameLocal = Module1.stringToAnsi(fileName);
        Module1.objAccess = true;
        void* typeHelper = obj();
        Module1.objAccess = false;
        // A wrap class value of 2 marks a UML helper. That branch reads the owner field from
        // helperUML, so the cast is valid only after this check.
        if (((helperBase*)typeHelper)->m_wrapClass == /*e_UMLWrapClass*/2)
        {
            Module1.objAccess = true;
            void* modeHelper = obj();
            Module1.objAccess = false;
            int mode = ((helperBase*)modeHelper)->m_mode;
            Module1.objAccess = true;
            void* ownerHelper = obj();
            Module1.objAccess = false;
            if (((helperBase*)ownerHelper)->m_wrapClass == /*e_UMLWrapClass*/2)
            {
                // Only the UML reader receives the owner value. Its argument order differs from
                // the plain _readGML call below.
                int wrapUupOwner = ((helperUML*)ownerHelper)->m_wrapUupOwner;
                Module1.objAccess = true;
                void* uml = obj();
                Module1.objAccess = false;
                if (((helperBase*)uml)->m_wrapClass == /*e_UMLWrapClass*/2)
                {
                    read = Module1._readGML(((helperBase*)uml)->m_graph, fileNameLocal, wrapUupOwner, mode);
                }
                else
                {
                    // The wrap class is checked again after each obj() call, and a mismatch throws
                    // invalidGraphType.
                    throw new CException(CException.EErrorCode.invalidGraphType);
                }
            }
            else
            {
                throw new CException(CException.EErrorCode.invalidGraphType);
            }
        }
        else
        {
            Module1.objAccess = true;
            void* modeHelper = obj();
            Module1.objAccess = false;
            int mode = ((helperBase*)modeHelper)->m_mode;
            Module1.objAccess = true;
            void* graphHelper = obj();
            Module1.objAccess = false;
            read = Module1._readGML(((helperBase*)graphHelper)->m_graph, mode, fileNameLocal);
        }
        // Freed on every path that returns normally. The invalidGraphType throws exit before this
        // point.
        Module1.delete(fileNameLocal);
        return read;
    }

    /// <summary>
    /// Writes a graph to Gml file.
    /// This function must be the last invoked.
    /// </summary>
    /// <param name="fileName">Name of file</param>
    /// <returns>true if no error</returns>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool writeGML(string fileName)
    {
        sbyte* fileNameLocal = Module1.stringToAnsi(fileName);
        Module1.objAccess = true;
        void* typeHelper = obj();
        Module1.objAccess = false;
        if (((helperBase*)typeHelper)->m_wrapClass == /*e_UMLWrapClass*/2)
        {
            Module1.objAccess = true;
            void* uml = obj();
            Module1.objAccess = false;
            if (((helperBase*)uml)->m_wrapClass == /*e_UMLWrapClass*/2)
            {
                // The UML path passes false as an extra argument to the writer.
                Module1._writeGML(((helperBase*)uml)->m_graph, fileNameLocal, false);
            }
            else
            {
                throw new CException(CException.EErrorCode.invalidGraphType);
            }
        }
        else
        {
            Module1.objAccess = true;
            void* graphHelper = obj();
            Module1.objAccess = false;
            Module1._writeGML(((helperBase*)graphHelper)->m_graph, fileNameLocal);
        }
        Module1.delete(fileNameLocal);
        // Always returns true. Any failure inside the native writer is not reported here.
        return true;
    }

    /// <summary>
    /// Returns the number of different node colors.
    /// </summary>
    public unsafe int NumberOfNodeColors
    {
        get
        {
            // The colours are sorted first, so the count read next is up to date. Without this
            // step, m_numberOfNodeColors could be stale.
            Module1._sortNodeColors(this);
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return ((helperBase*)helper)->m_numberOfNodeColors;
        }
    }

    /// <summary>
    /// Returns the number of different edge colors.
    /// </summary>
    public unsafe int NumberOfEdgeColors
    {

        // Unlike the node colour count, no sort is run first, so the value is whatever the helper
        // currently holds.
        get
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return ((helperBase*)helper)->m_numberOfEdgeColors;
        }
    }

    /// <summary>
    /// Returns the number of nodes.
    /// </summary>
    public unsafe int NumberOfNodes
    {
        get
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._numberOfNodes((helperBase*)helper);
        }
    }

    /// <summary>
    /// Returns the number of edges.
    /// </summary>
    public unsafe int NumberOfEdges
    {
        get
        {
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            return Module1._numberOfEdges((helperBase*)helper);
        }
    }

    /// <summary>
    /// Scales the current layout to a rectangle.
    /// 
    /// If this function is not invoked. You must ensure that the graph only has positive
    /// coordinates afterwards.
    /// </summary>
    /// <param name="rect">New coordinate system of the next layouts</param>
    public void scaleToRect(System.Drawing.RectangleF rect)
    {
        // Forwards to the overload with true as the second argument.
        scaleToRect(rect, true);
    }

    /// <summary>
    /// Scales the current layout to a rectangle.
    /// </summary>
    /// <param name="rect">New coordinate system of the next layouts</param>
    /// <param name="scaleNow">Whether the current layout is fitted into rect at once too</param>
    public unsafe void scaleToRect(System.Drawing.RectangleF rect, bool scaleNow)
    {
        Module1.objAccess = true;
        void* helper = obj();
        Module1.objAccess = false;
        Module1._scaleToRect((helperBase*)helper, rect, scaleNow);
    }

    /// <summary>
    /// The index is checked first and the layer second, so a bad index always reports wrongIndex
    /// even when the layer is negative too.
    /// </summary>
    public unsafe void setLayerInfo(CNodeIndex i, int layer)
    {
        int nodeAsInt = i;
        if (nodeAsInt >= 0 && nodeAsInt < NumberOfNodes)
        {
            // Layer 0 is accepted. Only negative layers throw wrongValue.
            if (layer < 0)
            {
                throw new CException(CException.EErrorCode.wrongValue);
            }
            Module1.objAccess = true;
            void* helper = obj();
            Module1.objAccess = false;
            Module1._setLayerInfo((helperBase*)helper, nodeAsInt, layer);
        }
        else
        {
            throw new CException(CException.EErrorCode.wrongIndex);
        }
    }
};

/// <summary>
/// Exposes the gated obj() publicly within the assembly. It still returns null unless the caller
/// first sets Module1.objAccess to true.
/// </summary>
internal class HGraph : CGraph
{
    public new unsafe void* obj()
    {
        return base.obj();
    }

    public HGraph()
    {
    }
};
}
