namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the advanced labelling layout style.
    /// </summary>
public partial class CLabellingAdvanced : CLayoutStyleBase
    {

        /// <summary>
        /// Returns the distance between a label and its line.
        /// </summary>
        public double Distance
        {
            get { return m_distance; }
            /// <summary>
            /// The distance between a label and its line. Should be greater or equal to 0.0f.
            /// </summary>
            set { m_distance = value; }
        }
        /// <summary>
        /// Starts at 0.0, which is the documented minimum.
        /// </summary>
        private double m_distance;

        /// <summary>
        /// Runs the advanced labelling layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._labellingAdvanced(graph, this);
        }
};
}
