namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the orthogonal layout style.
    /// The orthogonal UML style does additionally free some space for the edges.
    /// </summary>
    public class COrthogonalUML : COrthogonal
    {

        /// <summary>
        /// Direction into which to point with generalization type edges.
        /// </summary>
        public enum EDirection
        {
            /// <summary>
            /// Point North
            /// </summary>
            North = 0,
            /// <summary>
            /// Point South
            /// </summary>
            South = 1,
            /// <summary>
            /// Point East
            /// </summary>
            East = 2,
            /// <summary>
            /// Point West
            /// </summary>
            West = 3
        };

        /// <summary>
        /// Direction with which to point with generalization type edges. Default North.
        /// </summary>
        public EDirection GeneralizationDirection
        {
            get { return m_generalizationDirection; }
            /// <summary>
            /// Direction with which to point with generalization type edges. Default North.
            /// </summary>
            set { m_generalizationDirection = value; }
        }
        /// <summary>
        /// No initializer is given, so the field starts at 0, which is North.
        /// </summary>
        private EDirection m_generalizationDirection;

        /// <summary>
        /// Sealed so that subclasses cannot bypass passing the generalization direction. initLayout
        /// runs first, before every _orthogonal call.
        /// </summary>
        sealed protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            // The enum is passed as its raw integer, so North=0 through West=3 must keep their
            // values.
            return Module1._orthogonal(graph, this, (int)m_generalizationDirection);
        }
    };

}
