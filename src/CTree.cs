namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the tree layout style.
    /// </summary>
    public partial class CTree : CLayoutStyleBase
    {
        /// <summary>
        /// Returns the distance between siblings in a tree. (If the tree is normal, siblings are all of the children of a parent.
        /// In an orthogonal tree, where the nodes alternatingly right and left of the edge, siblings are all children pointing
        /// the same way).
        /// </summary>
        public double SiblingDistance
        {
            get { return m_siblingDistance; }
            /// <summary>
            /// Distance between siblings in a tree. (If the tree is normal, siblings are all of the children of a parent.
            /// In an orthogonal tree, where the nodes alternatingly right and left of the edge, siblings are all children pointing
            /// the same way). Must be greater or equal to 0.0f.
            /// </summary>
            set { m_siblingDistance = value; }
        }
        /// <summary>
        /// No check is made on assignment. The documented rule of being at least 0 is left to the
        /// layout engine.
        /// </summary>
        private double m_siblingDistance;

        /// <summary>
        /// Has no setter validation, like the other distances. Values are passed through unchanged.
        /// </summary>
        public double SubtreeDistance
        {
            get { return m_subtreeDistance; }
            set { m_subtreeDistance = value; }
        }
        private double m_subtreeDistance;

        /// <summary>
        /// Returns the distance between parent and child.
        /// </summary>
        public double LevelDistance
        {
            get { return m_levelDistance; }
            /// <summary>
            /// Distance between parent and child. Must be greater or equal to 0.0f.
            /// </summary>
            set { m_levelDistance = value; }
        }
        /// <summary>
        /// Unset fields start at 0.0, which sits on the documented lower bound.
        /// </summary>
        private double m_levelDistance;

        /// <summary>
        /// Returns the distance between two trees if the graph contains more than one tree.
        /// </summary>
        public double TreeDistance
        {
            get { return m_treeDistance; }
            /// <summary>
            /// Distance between two trees if the graph contains more than one tree. Does not have an effect if not alternating,
            /// because then the trees are drawn next to each other.
            /// </summary>
            set { m_treeDistance = value; }
        }
        /// <summary>
        /// Unset fields start at 0.0.
        /// </summary>
        private double m_treeDistance;

        /// <summary>
        /// Returns whether to use an orthogonal tree style.
        /// </summary>
        public bool OrthogonalLayoutStyle
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.
                UnmanagedType.U1)]
            get { return m_orthogonalLayoutStyle; }
            /// <summary>
            /// Whether to use an orthogonal tree style with alternating nodes or the more simple layout with all nodes in a subtree on one line.
            /// </summary>
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_orthogonalLayoutStyle = value; }
        }
        /// <summary>
        /// The U1 attributes on the accessors marshal this bool as one byte.
        /// </summary>
        private bool m_orthogonalLayoutStyle;

        /// <summary>
        /// Directions in which a tree can grow.
        /// </summary>
        public enum EDirection
        {
            /// <summary>
            /// Values 0 to 3 are fixed integer codes. Keep them stable if they are passed as
            /// integers like other enums here.
            /// </summary>
            TopToBottom = 0,
            BottomToTop = 1,
            LeftToRight = 2,
            /// <summary>
            /// Default direction
            /// </summary>
            RightToLeft = 3
        };

        /// <summary>
        /// Direction in which to grow the tree.
        /// </summary>
        public EDirection Direction
        {
            get { return m_direction; }
            /// <summary>
            /// Direction in which to grow the tree.
            /// </summary>
            set { m_direction = value; }
        }
        /// <summary>
        /// No initializer is given, so the field starts at TopToBottom (0), whatever the enum
        /// comment says about a default.
        /// </summary>
        private EDirection m_direction;


        /// <summary>
        /// Ways to determine the root node.
        /// </summary>
        public enum ERootSelection
        {
            /// <summary>
            /// Select nodes with only outgoing edges.
            /// </summary>
            Source = 0,
            /// <summary>
            /// Select nodes with only ingoing edges.
            /// </summary>
            Sink = 1,
            /// <summary>
            /// Use the node with specific coordinates. What is specified with CTree.setRootCoordinates
            /// </summary>
            Coordinates = 2
        };

        /// <summary>
        /// Way to select the root node:
        /// </summary>
        public ERootSelection RootSelection
        {
            get { return m_rootSelection; }
            /// <summary>
            /// Way to select the root node:
            /// Source: Select nodes with only outgoing edges.
            /// Sink: Select nodes with only ingoing edges.
            /// Coordinates: Use the node with specific coordinates. What is specified with CTree.setRootCoordinates
            /// Source is the default.
            /// </summary>
            set { m_rootSelection = value; }
        }
        /// <summary>
        /// Starts at Source (0), which matches the documented default.
        /// </summary>
        private ERootSelection m_rootSelection;

        /// <summary>
        /// Sets the point whose nearest node (by centre) is the root of each tree when RootSelection
        /// is Coordinates.
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        public void setRootCoordinates(double x, double y)
        {
            m_rootX = x;
            m_rootY = y;
        }
        /// <summary>
        /// The point set by setRootCoordinates; starts at 0, 0.
        /// </summary>
        internal double m_rootX, m_rootY;

        /// <summary>
        /// Runs the tree layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._tree(graph, this);
        }
    };

}
