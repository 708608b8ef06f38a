using System;

namespace melrito
{
	/// <summary>
	/// Exception class which represent error code and wrapper.
	/// </summary>
	public class CException : Exception
	{
	    /// <summary>
	    /// Enum of error codes in the api
	    /// </summary>
		public enum EErrorCode
		{
			/// <summary>
			/// Values are passed as plain integers across the native boundary, so each member keeps
			/// its explicit number. Renumbering or reordering them changes which code a caller
			/// sees.
			/// </summary>
			invalidGraphType = 11,
			noBends = 10,
			notOrthogonal = 9,
			wrongType = 8,
			noTree = 7,
			insufficientMemory = 6,
			invalidLicense = 5,
			algorithmFailure = 4,
			wrongValue = 3,
			selfLoop = 2,
			wrongIndex = 1,
			/// <summary>
			/// Zero is also the code used by the parameterless constructor, so any exception built
			/// without a code reports unknown.
			/// </summary>
			unknown = 0,
		}

		/// <summary>
		/// Set only in the constructors and never changed afterwards, so an instance reports one
		/// code for its whole life.
		/// </summary>
		private EErrorCode m_errorCode;

	    /// <summary>
	    /// Constructor
	    /// </summary>
		public CException(EErrorCode errorCode)
		{
			m_errorCode = errorCode;
		}

	    /// <summary>
	    /// Constructor
	    /// </summary>
		public CException()
		{
			m_errorCode = EErrorCode.unknown;
		}

		/// <summary>
		/// This is a method rather than a property, so callers read the code with errorCode().
		/// </summary>
		public EErrorCode errorCode()
		{
			return m_errorCode;
		}
	};


	// struct helpers
	
	// node index helper struct

	/// <summary>
	/// Index of a node
	/// </summary>
	public struct CNodeIndex
	{
		/// <summary>
		/// Only the -1 constructor sets a sentinel. default(CNodeIndex) and fresh array elements
		/// hold 0, which is a valid first index.
		/// </summary>
		private int m_index;
		/// <summary>
		/// No range check is made here. Out-of-range values are only rejected later by the CGraph
		/// accessors, which throw wrongIndex.
		/// </summary>
		public CNodeIndex(int i)
		{
			m_index = i;
		}

        /// <summary>
        /// constructor
        /// </summary>
		public CNodeIndex()
		{
			// Only an explicit new CNodeIndex() gives -1. Every accessor in CGraph rejects -1,
			// because it checks for an index of 0 or more.
			m_index = -1;
		}

		/// <summary>
		/// The implicit conversion lets plain integers be passed wherever a node index is expected,
		/// for example createEdge(0, 1, ...).
		/// </summary>
		public static implicit operator CNodeIndex(int i)
		{
			return new CNodeIndex(i);
		}

		/// <summary>
		/// The implicit conversion back to int is what CGraph uses for its bounds checks against
		/// NumberOfNodes.
		/// </summary>
		public static implicit operator int(CNodeIndex i)
		{
			return i.m_index;
		}

		public override string ToString()
		{
			return m_index.ToString();
		}

		/// <summary>
		/// Returns a new index one higher and does not check bounds. For example, incrementing 4
		/// gives 5 even when the graph has only 5 nodes.
		/// </summary>
		public static CNodeIndex operator ++(CNodeIndex i)
		{
			return i.m_index + 1;
		}

		/// <summary>
		/// Decrementing index 0 gives -1, which is the same value as the unset sentinel.
		/// </summary>
		public static CNodeIndex operator --(CNodeIndex i)
		{
			return i.m_index - 1;
		}

		/// <summary>
		/// U1 marshals the bool result as a single byte for native callers. This marshalling
		/// attribute is repeated on every comparison operator.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator ==(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index == i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator !=(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index != i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index > i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >=(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index >= i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index < i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <=(CNodeIndex i1, CNodeIndex i2)
		{
			return i1.m_index <= i2.m_index;
		}
	};



	// edge index helper struct

	/// <summary>
	/// Index of an edge
	/// </summary>
	public struct CEdgeIndex
	{
		/// <summary>
		/// Same layout and rules as CNodeIndex: default(CEdgeIndex) holds 0, and only the explicit
		/// parameterless constructor gives -1.
		/// </summary>
		private int m_index;
		public CEdgeIndex(int i)
		{
			m_index = i;
		}

		/// <summary>
		/// The -1 sentinel falls below the range that edgeLabel accepts, so passing it throws
		/// wrongIndex.
		/// </summary>
		public CEdgeIndex()
		{
			m_index = -1;
		}

		public static implicit operator CEdgeIndex(int i)
		{
			return new CEdgeIndex(i);
		}

		public static implicit operator int(CEdgeIndex i)
		{
			return i.m_index;
		}

		public override string ToString()
		{
			return m_index.ToString();
		}

		/// <summary>
		/// No bounds check is made. Range is only enforced against NumberOfEdges at the point of
		/// use.
		/// </summary>
		public static CEdgeIndex operator ++(CEdgeIndex i)
		{
			return i.m_index + 1;
		}

		public static CEdgeIndex operator --(CEdgeIndex i)
		{
			return i.m_index - 1;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator ==(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index == i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator !=(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index != i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index > i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >=(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index >= i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index < i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <=(CEdgeIndex i1, CEdgeIndex i2)
		{
			return i1.m_index <= i2.m_index;
		}
	};



	// label index helper struct

	/// <summary>
	/// Index of a label
	/// </summary>
	public struct CLabelIndex
	{
		/// <summary>
		/// Same rules as the other index structs: default(CLabelIndex) holds 0, and only the
		/// explicit parameterless constructor gives -1.
		/// </summary>
		private int m_index;
		public CLabelIndex(int i)
		{
			m_index = i;
		}

		public CLabelIndex()
		{
			m_index = -1;
		}

		public static implicit operator CLabelIndex(int i)
		{
			return new CLabelIndex(i);
		}

		public static implicit operator int(CLabelIndex i)
		{
			return i.m_index;
		}

		public override string ToString()
		{
			return m_index.ToString();
		}

		public static CLabelIndex operator ++(CLabelIndex i)
		{
			return i.m_index + 1;
		}

		public static CLabelIndex operator --(CLabelIndex i)
		{
			return i.m_index - 1;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator ==(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index == i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator !=(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index != i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index > i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >=(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index >= i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index < i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <=(CLabelIndex i1, CLabelIndex i2)
		{
			return i1.m_index <= i2.m_index;
		}
	};



	// cluster index helper struct

	/// <summary>
	/// Index of a cluster
	/// </summary>
	public struct CClusterIndex
	{
		/// <summary>
		/// Same rules as the other index structs. Here 0 also names the root cluster, as
		/// CClusterGraph.RootCluster shows.
		/// </summary>
		private int m_index;
		public CClusterIndex(int i)
		{
			m_index = i;
		}

		/// <summary>
		/// -1 names no cluster. RootCluster is 0, so this sentinel cannot be confused with the
		/// root.
		/// </summary>
		public CClusterIndex()
		{
			m_index = -1;
		}

		public static implicit operator CClusterIndex(int i)
		{
			return new CClusterIndex(i);
		}

		public static implicit operator int(CClusterIndex i)
		{
			return i.m_index;
		}

		public override string ToString()
		{
			return m_index.ToString();
		}

		public static CClusterIndex operator ++(CClusterIndex i)
		{
			return i.m_index + 1;
		}

		public static CClusterIndex operator --(CClusterIndex i)
		{
			return i.m_index - 1;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator ==(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index == i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator !=(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index != i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index > i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator >=(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index >= i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index < i2.m_index;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static bool operator <=(CClusterIndex i1, CClusterIndex i2)
		{
			return i1.m_index <= i2.m_index;
		}
	};



	// CLayoutStyleBase ...

	/// <summary>
	/// Abstract base class for all layout styles
	/// </summary>
	public abstract class CLayoutStyleBase
	{
		/// <summary>
		/// Creates also a new layout style in the static library. This is a different layout style object than from the API.
		/// </summary>
		/// <param name="graph">Graph</param>
		/// <returns>0 if no error</returns>
		abstract protected int _layout(CGraph graph);

		/// <summary>
		/// Lays out the graph in this style.
		/// </summary>
		/// <param name="graph">Graph</param>
		/// <exception cref="CException">The error code of a failing layout</exception>
		public void layout(CGraph graph)
		{
			int code = _layout(graph);
			if (code != 0)
				throw new CException((CException.EErrorCode)code);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CLayoutStyleBase()
		{
		}
	};


	// CClusterLayoutStyleBase ...

	/// <summary>
	/// Abstract base class for all cluster layout styles.
	/// </summary>
	public abstract class CClusterLayoutStyleBase
	{
        /// <summary>
        /// Creates also a new layout style in the static library. This is a different layout style object than from the API.
        /// </summary>
        /// <param name="graph">Graph</param>
        /// <returns>0 if no error</returns>
		abstract protected int _layout(CClusterGraph graph);

		/// <summary>
		/// Lays out the graph in this style.
		/// </summary>
		/// <param name="graph">Graph</param>
		/// <exception cref="CException">The error code of a failing layout</exception>
		public void layout(CClusterGraph graph)
		{
			int code = _layout(graph);
			if (code != 0)
				throw new CException((CException.EErrorCode)code);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CClusterLayoutStyleBase()
		{
		}
	};

}
