namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the labelling layout style.
    /// </summary>
public partial class CLabelling : CLayoutStyleBase
    {
        /// <summary>
        /// Returns the distances definition mode for this layout.
        /// </summary>
        public bool Absolute
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_absolute; }
            /// <summary>
            /// Distances definition mode. For arbitrary positioning of labels (absolute = true) or for
            /// labels defined as line-related, but parallelly to the edge at a definite distance.
            /// </summary>
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_absolute = value; }
        }
        /// <summary>
        /// Starts false, so labels are edge-related rather than absolutely positioned.
        /// </summary>
        private bool m_absolute;

        /// <summary>
        /// Returns the distance between a node and its label.
        /// </summary>
        public double MarginDistance
        {
            get { return m_marginDistance; }
            /// <summary>
            /// The distance between a node and its label. Should be greater or equal to 0.0f.
            /// </summary>
            set { m_marginDistance = value; }
        }
        /// <summary>
        /// Starts at 0.0.
        /// </summary>
        private double m_marginDistance;

        /// <summary>
        /// Returns the distance between an edge and its label.
        /// </summary>
        public double EdgeDistance
        {
            get { return m_edgeDistance; }
            /// <summary>
            /// The distance between an edge and its label. Should be greater or equal to 0.0f.
            /// </summary>
            set { m_edgeDistance = value; }
        }
        /// <summary>
        /// Starts at 0.0.
        /// </summary>
        private double m_edgeDistance;

        /// <summary>
        /// Returns whether to put a label on the edge or to the side of the edge.
        /// </summary>
        public bool MidOnEdge
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_midOnEdge; }
            /// <summary>
            /// Put mid label on edge (true) or at the side of the edge (false).
            /// </summary>
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_midOnEdge = value; }
        }
        /// <summary>
        /// Starts false, so mid labels sit beside the edge.
        /// </summary>
        private bool m_midOnEdge;

        /// <summary>
        /// Runs the labelling layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._labelling(graph, this);
        }
};



}
