namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the orthogonal cluster layout style.
    /// </summary>
    public partial class COrthogonalCluster : CClusterLayoutStyleBase
    {
        /// <summary>
        /// Returns the distance between Nodes.
        /// </summary>
        public double Distance
        {
            get { return m_distance; }
            /// <summary>
            /// Distance between Nodes. Must be greater or equal to 0.0f.
            /// </summary>
            set { m_distance = value; }
        }
        /// <summary>
        /// Starts at 0.0.
        /// </summary>
        private double m_distance;

        /// <summary>
        /// Returns the shortest edge between two nodes.
        /// </summary>
        public double Overhang
        {
            get { return m_overhang; }
            /// <summary>
            /// Shortest edge between two nodes. In the effect that the edges protrude before they are bend.
            /// Must be greater or equal to 0.02f.
            /// </summary>
            set { m_overhang = value; }
        }
        /// <summary>
        /// Starts at 0, which is below the documented minimum of 0.02. The setter does not check
        /// the value.
        /// </summary>
        private double m_overhang;

        /// <summary>
        /// Runs the orthogonal cluster layout with this style's parameters.
        /// </summary>
        protected override int _layout(CClusterGraph graph)
        {
            Module1.initLayout();
            return Module1._orthogonalCluster(graph, this);
        }
};
}
