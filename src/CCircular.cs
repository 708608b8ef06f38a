using System;
using System.Runtime.InteropServices;

namespace melrito
{
    /// <summary>
    /// This class represent parameters which influence the circular layout style.
    /// </summary>
    public partial class CCircular : CLayoutStyleBase
    {
        /// <summary>
        /// Returns the distance between layers
        /// </summary>
        public double LayerDistance
        {
            get { return m_layerDistance; }
            /// <summary>
            /// Sets distance between layers. The layer distance determines the distance between two circles in the layer assignment.
            /// Must be greater or equal to 1.0f.
            /// </summary>
            set { m_layerDistance = value; }
        }
        /// <summary>
        /// Starts at 0, which is below the documented minimum of 1.0. The setter does not check the
        /// value.
        /// </summary>
        private Double m_layerDistance = 0;

        /// <summary>
        /// Returns the distance between ojects
        /// </summary>
        public double ObjectDistance
        {
            get { return m_objectDistance; }
            /// <summary>
            /// This parameter determines the distance between two nodes within one layer. In the default setting this is the distance between
            /// the boundaries of two nodes. Must be greater or equal to 1.0f.
            /// </summary>
            set { m_objectDistance = value; }
        }
        /// <summary>
        /// Starts at 0, which is below the documented minimum of 1.0.
        /// </summary>
        private Double m_objectDistance = 0;

        /// <summary>
        /// Returns the distance between circles
        /// </summary>
        public double CircleDistance
        {
            get { return m_circleDistance; }
            /// <summary>
            /// Sets the distance between circles in the circular layout style. It is a multiplier to LayerDistance. Must be greater or equal to 1.0f.
            /// </summary>
            set { m_circleDistance = value; }
        }
        /// <summary>
        /// This is a multiplier on LayerDistance. For example, 2.0 with a layer distance of 30
        /// gives 60 between circles.
        /// </summary>
        private Double m_circleDistance = 0;

        /// <summary>
        /// Returns the distance between connected components.
        /// </summary>
        public double ConnectedComponentDistance
        {
            get { return m_connectedComponentDistance; }
            /// <summary>
            /// Sets the distance between unconnected subgraphs in the x direction. It is a multiplier to the object distance. Must be greater or equal to 0.0.
            /// </summary>
            set { m_connectedComponentDistance = value; }
        }
        /// <summary>
        /// This is a multiplier on ObjectDistance. Starts at 0.0.
        /// </summary>
        private Double m_connectedComponentDistance = 0;

        /// <summary>
        /// Runs the circular layout with this style's parameters.
        /// </summary>
        protected override int _layout(CGraph graph)
        {
            Module1.initLayout();
            return Module1._circular(graph, this);
        }
    };


        /// <summary>
        /// This class represent parameters which influence the orthogonal layout style.
        /// </summary>
        public partial class COrthogonal : CLayoutStyleBase
        {
            /// <summary>
            /// Returns the distance between nodes
            /// </summary>
            public double Distance
            {
                get { return m_distance; }
                /// <summary>
                /// Sets distance between nodes. Must be greater or equal to 0.0f.
                /// </summary>
                set { m_distance = value; }
            }
            /// <summary>
            /// Starts at 0, which is the documented minimum.
            /// </summary>
            private double m_distance = 0;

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
            private double m_connectedComponentDistance = 0;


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
            /// Starts at 0, which is below the documented minimum of 0.02. The setter does not
            /// check the value.
            /// </summary>
            private double m_overhang = 0;

            /// <summary>
            /// Returns the optional number of iterations in the crossing minimization.
            /// </summary>
            public int QualityCrossMin
            {
                get { return m_qualityCrossMin; }
                /// <summary>
                /// Optional number of iterations in the crossing minimization. Quality should be less than 100.
                /// Greater numbers of iterations do increase the execution time and do not produce real better results.
                /// If this field is negative or zero, the number of iterations is determined automaitcally depending on
                /// the graph size.
                /// </summary>
                set { m_qualityCrossMin = value; }
            }
            /// <summary>
            /// A value of 0 or below means the engine chooses the iteration count.
            /// </summary>
            private int m_qualityCrossMin;

            /// <summary>
            /// Runs the orthogonal layout with this style's parameters.
            /// </summary>
            protected override int _layout(CGraph graph)
            {
                Module1.initLayout();
                return Module1._orthogonal(graph, this, -1);
            }
        };

 }
