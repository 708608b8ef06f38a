namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the hierarchical layout style.
    /// </summary>
    public partial class CHierarchical : CLayoutStyleBase
    {
        /// <summary>
        /// Returns the distance between nodes in one layer.
        /// </summary>
        public double ObjectDistance
        {
            get { return m_objectDistance; }
            /// <summary>
            /// This parameter determines the distance between two nodes within one layer. This is per default
            /// measured from midpoint to midpoint.
            /// </summary>
            set { m_objectDistance = value; }
        }
        /// <summary>
        /// Starts at 0.0. No validation is made on assignment.
        /// </summary>
        private double m_objectDistance;


        /// <summary>
        /// Returns the distance between layers.
        /// </summary>
        public double LayerDistance
        {
            get { return m_layerDistance; }
            /// <summary>
            /// The layer distance determines the distance between two layers in a layer assignment.
            /// </summary>
            set { m_layerDistance = value; }
        }
        private double m_layerDistance;

        /// <summary>
        /// Direction in which to draw the layers.
        /// </summary>
        public enum EDirection
        {
            /// <summary>
            /// Only two directions are offered for this style, unlike CTree.
            /// </summary>
            TopToBottom = 0,
            BottomToTop = 1
        };

        /// <summary>
        /// Direction in which to draw the layers.
        /// </summary>
        public EDirection Direction
        {
            get { return m_direction; }
            /// <summary>
            /// Direction in which to draw the layers.
            /// </summary>
            set { m_direction = value; }
        }
        /// <summary>
        /// Starts at TopToBottom (0).
        /// </summary>
        private EDirection m_direction;


        /// <summary>
        /// Whether to respect an earlier set layers.
        /// </summary>
        public bool RespectLayer
        {
            /// <summary>
            /// Whether to respect an earlier set layers.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_respectLayer; }
            /// <summary>
            /// Whether to respect an earlier set layers.
            /// </summary>
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_respectLayer = value; }
        }
        /// <summary>
        /// Starts false, so earlier layers set through CGraph.setLayerInfo are ignored unless this
        /// is turned on.
        /// </summary>
        private bool m_respectLayer;


        /// <summary>
        /// Returns the distance between connected components.
        /// </summary>
        public double ConnectedComponentDistance
        {
            get { return m_connectedComponentDistance; }
            /// <summary>
            /// Distance between unconnected subgraphs in the x direction. It is a multiplier to the node distance. Must be greater or equal to 0.0.
            /// </summary>
            set { m_connectedComponentDistance = value; }
        }
        /// <summary>
        /// This is a multiplier, not an absolute distance. For example, 2.0 with a node distance of
        /// 10 gives a gap of 20.
        /// </summary>
        private double m_connectedComponentDistance;

        /// <summary>
        /// Runs the hierarchical layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._hierarchical(graph, this);
        }
    };

}
