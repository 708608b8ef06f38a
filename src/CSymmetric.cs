namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the symmetric layout style.
    /// </summary>
    public partial class CSymmetric : CLayoutStyleBase
    {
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
        /// This is a multiplier on the node distance. Starts at 0.0.
        /// </summary>
        private double m_connectedComponentDistance;

        /// <summary>
        /// Returns the optional number of iterations in the crossing minimization. Quality should be less than 100.
        /// Greater numbers of iterations do increase the execution time and do not produce real better results.
        /// If this field is negative or zero, the number of iterations is determined automatically depending on
        /// the graph size.
        /// </summary>
        public int Quality
        {
            get { return m_quality; }
            /// <summary>
            /// Optional number of iterations in the crossing minimization. Quality should be less than 100.
            /// Greater numbers of iterations do increase the execution time and do not produce real better results.
            /// If this field is negative or zero, the number of iterations is determined automaitcally depending on
            /// the graph size.
            /// </summary>
            set { m_quality = value; }
        }
        /// <summary>
        /// A value of 0 or below lets the engine choose the iteration count, so the default 0 means
        /// automatic.
        /// </summary>
        private int m_quality;

        /// <summary>
        /// Layout styles
        /// </summary>
        public enum ETuning
        {
            /// <summary>
            /// Fine tuning new graph
            /// </summary>
            Fine = 0,
            /// <summary>
            /// Standard tuning new graph
            /// </summary>
            Standard = 1,
            /// <summary>
            /// Coarse tuning new graph
            /// </summary>
            Coarse = 2
        };

        /// <summary>
        /// Returns the value which influences whether fine, standard or coarse tuning of new graph.
        /// </summary>
        public ETuning Tuning
        {
            get { return m_tuning; }
            /// <summary>
            /// Value which influences whether fine, standard or coarse tuning of new graph.
            /// </summary>
            set { m_tuning = value; }
        }
        /// <summary>
        /// Starts at Fine (0).
        /// </summary>
        private ETuning m_tuning;

        /// <summary>
        /// Runs the symmetric layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._symmetric(graph, this);
        }
    };
}
