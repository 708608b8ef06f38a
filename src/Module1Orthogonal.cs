using System;
using System.Collections.Generic;
using System.Linq;

namespace melrito
{
    /// <summary>
    /// The orthogonal, orthogonal UML and orthogonal cluster layouts.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Orthogonal layout: nodes on a grid of layered rows, edges drawn with axis-parallel
        /// segments. A generalizationDirection of 0 to 3 (North, South, East, West) layers over
        /// the generalization edges alone, superclasses towards that direction; -1 layers over all
        /// edges, top to bottom.
        /// </summary>
        public static int _orthogonal(CGraph graph, COrthogonal style, int generalizationDirection)
        {
            CGraphData g = store(graph);
            int count = g.m_nodes.Count;
            List<(int s, int t)> edges = g.m_edges.Select(e => (e.m_source, e.m_target)).ToList();
            List<(int s, int t)> layered = generalizationDirection < 0 ? edges
                : g.m_edges.Where(e => e.m_type == CGraph.EEdgeType.generalization).Select(e => (e.m_target, e.m_source)).ToList();
            int[] layer = layering(count, layered, Enumerable.Repeat(-1, count).ToArray());
            bool rowsAcross = generalizationDirection < (int)COrthogonalUML.EDirection.East;
            List<int>[] neighbours = adjacency(count, edges);
            List<List<int>> parts = components(neighbours);
            foreach (List<int> part in parts)
                grid(ordering(part, layer, neighbours, style.QualityCrossMin > 0 ? style.QualityCrossMin : Math.Min(20, 2 + count / 5)),
                    v => rowsAcross ? g.m_nodes[v].m_width : g.m_nodes[v].m_height, v => rowsAcross ? g.m_nodes[v].m_height : g.m_nodes[v].m_width,
                    style.Distance, (v, across, along) => (g.m_nodes[v].m_x, g.m_nodes[v].m_y) =
                        generalizationDirection == (int)COrthogonalUML.EDirection.South ? (across, -along)
                        : generalizationDirection == (int)COrthogonalUML.EDirection.East ? (-along, across)
                        : generalizationDirection == (int)COrthogonalUML.EDirection.West ? (along, across) : (across, along));
            g.m_edges.ForEach(e => route(g, e, style.Overhang));
            placeComponents(g, parts, style.ConnectedComponentDistance * style.Distance);
            return 0;
        }

        /// <summary>
        /// Orthogonal cluster layout: bottom-up, each cluster's own nodes and child clusters (as
        /// boxes) are laid out on a grid, and the cluster's box is their bounding box plus Distance
        /// on every side.
        /// </summary>
        public static int _orthogonalCluster(CClusterGraph graph, COrthogonalCluster style)
        {
            CGraphData g = store(graph);
            if (g.m_clusterParents.Count == 1)
                return _orthogonal(graph, new COrthogonal { Distance = style.Distance, Overhang = style.Overhang }, -1);
            int count = g.m_nodes.Count, clusters = g.m_clusterParents.Count;
            // Items: the nodes, then the clusters (count + cluster); positions relative to the centre of the cluster around them.
            double[] width = new double[count + clusters], height = new double[count + clusters], x = new double[count + clusters], y = new double[count + clusters];
            for (int v = 0; v < count; v++)
                (width[v], height[v]) = (g.m_nodes[v].m_width, g.m_nodes[v].m_height);
            Func<int, int, int> itemOf = (v, c) =>
            {
                int k = g.m_nodes[v].m_cluster;
                if (k == c)
                    return v;
                while (k > 0 && g.m_clusterParents[k] != c)
                    k = g.m_clusterParents[k];
                return k > 0 ? count + k : -1;
            };
            for (int c = clusters - 1; c >= 0; c--)
            {
                List<int> items = Enumerable.Range(0, count).Where(v => g.m_nodes[v].m_cluster == c)
                    .Concat(Enumerable.Range(1, clusters - 1).Where(k => g.m_clusterParents[k] == c).Select(k => count + k)).ToList();
                if (items.Count == 0)
                    continue;
                List<(int s, int t)> edges = g.m_edges.Select(e => (itemOf(e.m_source, c), itemOf(e.m_target, c))).Where(e => e.Item1 >= 0 && e.Item2 >= 0).ToList();
                int[] layer = layering(count + clusters, edges, Enumerable.Repeat(-1, count + clusters).ToArray());
                grid(ordering(items, layer, adjacency(count + clusters, edges), Math.Min(20, 2 + items.Count / 5)),
                    i => width[i], i => height[i], style.Distance, (i, across, along) => (x[i], y[i]) = (across, along));
                double left = items.Min(i => x[i] - width[i] / 2), top = items.Min(i => y[i] - height[i] / 2);
                width[count + c] = items.Max(i => x[i] + width[i] / 2) - left + 2 * style.Distance;
                height[count + c] = items.Max(i => y[i] + height[i] / 2) - top + 2 * style.Distance;
                items.ForEach(i => (x[i], y[i]) = (x[i] - left + style.Distance - width[count + c] / 2, y[i] - top + style.Distance - height[count + c] / 2));
            }
            for (int k = 1; k < clusters; k++)
                (x[count + k], y[count + k]) = (x[count + k] + x[count + g.m_clusterParents[k]], y[count + k] + y[count + g.m_clusterParents[k]]);
            for (int v = 0; v < count; v++)
                (g.m_nodes[v].m_x, g.m_nodes[v].m_y) = (x[v] + x[count + g.m_nodes[v].m_cluster], y[v] + y[count + g.m_nodes[v].m_cluster]);
            g.m_edges.ForEach(e => route(g, e, style.Overhang));
            placeComponents(g, new List<List<int>> { Enumerable.Range(0, count).ToList() }, 0);
            return 0;
        }

        /// <summary>
        /// Places rows on a grid: each row as deep as its deepest item, each column (by position in
        /// the rows) as wide as its widest, gap apart between boundaries; put gets each item's
        /// centre across and along the rows.
        /// </summary>
        private static void grid(List<List<int>> rows, Func<int, double> across, Func<int, double> along, double gap, Action<int, double, double> put)
        {
            double[] columns = Enumerable.Range(0, rows.Max(r => r.Count)).Select(i => rows.Where(r => r.Count > i).Max(r => across(r[i]))).ToArray();
            double rowStart = 0;
            foreach (List<int> row in rows.Where(r => r.Count > 0))
            {
                double depth = row.Max(along), columnStart = 0;
                for (int i = 0; i < row.Count; i++)
                {
                    put(row[i], columnStart + columns[i] / 2, rowStart + depth / 2);
                    columnStart += columns[i] + gap;
                }
                rowStart += depth + gap;
            }
        }

        /// <summary>
        /// Draws an edge with axis-parallel segments that leave its source and enter its target
        /// straight for at least overhang: straight where the centres line up, else a Z through the
        /// middle of the vertical or horizontal gap between the nodes, else a U over both.
        /// </summary>
        private static void route(CGraphData g, CEdgeData e, double overhang)
        {
            CNodeData s = g.m_nodes[e.m_source], t = g.m_nodes[e.m_target];
            double gapY = Math.Abs(t.m_y - s.m_y) - (s.m_height + t.m_height) / 2, gapX = Math.Abs(t.m_x - s.m_x) - (s.m_width + t.m_width) / 2;
            double top = Math.Min(s.m_y - s.m_height / 2, t.m_y - t.m_height / 2) - overhang;
            double middleY = (s.m_y + t.m_y) / 2 + (s.m_height - t.m_height) / 4 * Math.Sign(t.m_y - s.m_y);
            double middleX = (s.m_x + t.m_x) / 2 + (s.m_width - t.m_width) / 4 * Math.Sign(t.m_x - s.m_x);
            e.m_bends.Clear();
            if (s == t)
                e.m_bends.AddRange(new[] { (s.m_x, top), (s.m_x + s.m_width / 2 + overhang, top), (s.m_x + s.m_width / 2 + overhang, s.m_y) });
            else if (s.m_x == t.m_x || s.m_y == t.m_y)
                return;
            else if (gapY >= 2 * overhang)
                e.m_bends.AddRange(new[] { (s.m_x, middleY), (t.m_x, middleY) });
            else if (gapX >= 2 * overhang)
                e.m_bends.AddRange(new[] { (middleX, s.m_y), (middleX, t.m_y) });
            else
                e.m_bends.AddRange(new[] { (s.m_x, top), (t.m_x, top) });
        }
    };
}
