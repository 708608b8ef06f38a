using System;
using System.Collections.Generic;

namespace melrito
{
    /// <summary>
    /// This is the class to represents a cluster graph.
    /// </summary>
public class CClusterGraph : CGraph
    {
        /// <summary>
        /// Adds a new cluster to the graph.
        /// </summary>
        /// <param name="parent">Parent cluster index</param>
        /// <param name="nodeList">List of the nodes in this cluster.</param>
        /// <returns>Index of the new cluster</returns>
        public unsafe CClusterIndex createCluster(CClusterIndex parent, CNodeIndex[] nodeList)
        {
            // Reads m_obj directly, without the objAccess gate that the CGraph methods use.
            // The node array is passed through without checks. The parent is passed as a plain
            // integer, with 0 meaning the root.
            return new CClusterIndex(Module1.createCluster(m_obj, parent, nodeList));
        }

        /// <summary>
        /// Adds a new cluster to the root cluster graph.
        /// </summary>
        /// <param name="nodeList">List of the nodes in this cluster</param>
        /// <returns>Index of the new cluster</returns>
        public CClusterIndex createCluster(CNodeIndex[] nodeList)
        {
            // New clusters made by this overload always hang under cluster 0.
            return createCluster(RootCluster, nodeList);
        }

        /// <summary>
        /// Returns the root cluster. (0)
        /// </summary>
        public CClusterIndex RootCluster
        {
            get
            {
                // The root is always index 0 and is not stored.
                return new CClusterIndex(0);
            }
        }
    };
}
