using System;
using System.Collections.Generic;
using System.Linq;

namespace melrito
{
    /// <summary>
    /// The hierarchical layout and the steps that every layout shares: components, layering,
    /// ordering, placing components side by side and fitting into the scaleToRect rectangle.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Layered (Sugiyama) layout: cycles broken, longest-path layers, barycenter ordering.
        /// </summary>
        public static int _hierarchical(CGraph graph, CHierarchical style)
        {
            CGraphData g = store(graph);
            List<(int s, int t)> edges = g.m_edges.Select(e => (e.m_source, e.m_target)).ToList();
            int[] layer = layering(g.m_nodes.Count, edges, g.m_nodes.Select(n => style.RespectLayer ? n.m_layer : -1).ToArray());
            List<int>[] neighbours = adjacency(g.m_nodes.Count, edges);
            List<List<int>> parts = components(neighbours);
            foreach (List<int> part in parts)
            {
                List<List<int>> rows = ordering(part, layer, neighbours, 4);
                for (int k = 0; k < rows.Count; k++)
                    for (int i = 0; i < rows[k].Count; i++)
                    {
                        g.m_nodes[rows[k][i]].m_x = (i - (rows[k].Count - 1) / 2.0) * style.ObjectDistance;
                        g.m_nodes[rows[k][i]].m_y = (style.Direction == CHierarchical.EDirection.BottomToTop ? -k : k) * style.LayerDistance;
                    }
            }
            foreach (CEdgeData e in g.m_edges)
                e.m_bends.Clear();
            placeComponents(g, parts, style.ConnectedComponentDistance * style.ObjectDistance);
            return 0;
        }

        /// <summary>
        /// Keeps rect as the coordinate system of the next layouts; with scaleNow the current
        /// drawing is fitted into it at once.
        /// </summary>
        public static void _scaleToRect(helperBase* helper, System.Drawing.RectangleF rect, bool scaleNow)
        {
            CGraphData g = store(helper);
            g.m_rect = rect;
            if (scaleNow)
                fit(g, rect);
        }

        /// <summary>
        /// Fits the drawing into rect with one scale factor for x and y; node sizes stay, bends and
        /// label positions move with their nodes, and every node rectangle ends inside rect.
        /// </summary>
        private static void fit(CGraphData g, System.Drawing.RectangleF rect)
        {
            if (g.m_nodes.Count == 0)
                return;
            double minX = g.m_nodes.Min(n => n.m_x), minY = g.m_nodes.Min(n => n.m_y);
            double spanX = g.m_nodes.Max(n => n.m_x) - minX, spanY = g.m_nodes.Max(n => n.m_y) - minY;
            double maxWidth = g.m_nodes.Max(n => n.m_width), maxHeight = g.m_nodes.Max(n => n.m_height);
            double roomX = rect.Width - maxWidth, roomY = rect.Height - maxHeight;
            double scale = Math.Max(0, Math.Min(spanX > 0 ? roomX / spanX : double.MaxValue, spanY > 0 ? roomY / spanY : double.MaxValue));
            if (scale == double.MaxValue)
                scale = 0;
            double left = rect.X + maxWidth / 2 + (roomX - scale * spanX) / 2, top = rect.Y + maxHeight / 2 + (roomY - scale * spanY) / 2;
            transform(g, Enumerable.Range(0, g.m_nodes.Count).ToList(), (x, y) => (left + scale * (x - minX), top + scale * (y - minY)));
        }

        /// <summary>
        /// Maps the centres and label positions of nodes, and the bends and label positions of
        /// their edges (by source).
        /// </summary>
        private static void transform(CGraphData g, List<int> nodes, Func<double, double, (double x, double y)> map)
        {
            Func<(double x, double y)?, (double x, double y)?> mapPoint = p => p == null ? null : map(p.Value.x, p.Value.y);
            HashSet<int> members = new HashSet<int>(nodes);
            foreach (int v in nodes)
            {
                CNodeData n = g.m_nodes[v];
                (n.m_x, n.m_y) = map(n.m_x, n.m_y);
                n.m_labelPosition = mapPoint(n.m_labelPosition);
            }
            foreach (CEdgeData e in g.m_edges.Where(e => members.Contains(e.m_source)))
            {
                e.m_bends = e.m_bends.Select(p => map(p.x, p.y)).ToList();
                e.m_labelPosition = mapPoint(e.m_labelPosition);
            }
        }

        /// <summary>
        /// Bounding box (left, top, right, bottom) of the node rectangles.
        /// </summary>
        private static (double left, double top, double right, double bottom) bounds(CGraphData g, IEnumerable<int> nodes)
        {
            return (nodes.Min(v => g.m_nodes[v].m_x - g.m_nodes[v].m_width / 2), nodes.Min(v => g.m_nodes[v].m_y - g.m_nodes[v].m_height / 2),
                nodes.Max(v => g.m_nodes[v].m_x + g.m_nodes[v].m_width / 2), nodes.Max(v => g.m_nodes[v].m_y + g.m_nodes[v].m_height / 2));
        }

        /// <summary>
        /// The last steps of every layout: the parts (components or trees) side by side from left
        /// to right, gap apart, tops aligned at 0; then the fit into the scaleToRect rectangle.
        /// </summary>
        private static void placeComponents(CGraphData g, List<List<int>> parts, double gap)
        {
            double cursor = 0;
            foreach (List<int> part in parts.Where(p => p.Count > 0))
            {
                (double left, double top, double right, double bottom) box = bounds(g, part);
                double start = cursor;
                transform(g, part, (x, y) => (x - box.left + start, y - box.top));
                cursor += box.right - box.left + gap;
            }
            if (g.m_rect != null)
                fit(g, g.m_rect.Value);
        }

        /// <summary>
        /// Neighbours of each node over edges, direction aside, without self loops and repeats.
        /// </summary>
        private static List<int>[] adjacency(int count, IEnumerable<(int s, int t)> edges)
        {
            List<int>[] neighbours = Enumerable.Range(0, count).Select(v => new List<int>()).ToArray();
            foreach ((int s, int t) e in edges)
                if (e.s != e.t && !neighbours[e.s].Contains(e.t))
                {
                    neighbours[e.s].Add(e.t);
                    neighbours[e.t].Add(e.s);
                }
            return neighbours;
        }

        /// <summary>
        /// Connected components, each in breadth-first order from its lowest node index.
        /// </summary>
        private static List<List<int>> components(List<int>[] neighbours)
        {
            bool[] seen = new bool[neighbours.Length];
            List<List<int>> parts = new List<List<int>>();
            for (int start = 0; start < seen.Length; start++)
            {
                if (seen[start])
                    continue;
                List<int> part = new List<int> { start };
                seen[start] = true;
                for (int i = 0; i < part.Count; i++)
                    foreach (int w in neighbours[part[i]].Where(w => !seen[w]))
                    {
                        seen[w] = true;
                        part.Add(w);
                    }
                parts.Add(part);
            }
            return parts;
        }

        /// <summary>
        /// Layer of each node: the edges that close a cycle in a depth-first search are turned
        /// round, and each node's layer is its longest path from a source. A node with a fixed
        /// layer (0 or more) keeps it.
        /// </summary>
        private static int[] layering(int count, List<(int s, int t)> edges, int[] fixedLayers)
        {
            List<int>[] outgoing = Enumerable.Range(0, count).Select(v => new List<int>()).ToArray();
            foreach ((int s, int t) e in edges.Where(e => e.s != e.t))
                outgoing[e.s].Add(e.t);
            List<int>[] acyclic = Enumerable.Range(0, count).Select(v => new List<int>()).ToArray();
            int[] state = new int[count];
            List<int> finished = new List<int>();
            Action<int> visit = null;
            visit = v =>
            {
                state[v] = 1;
                foreach (int w in outgoing[v])
                {
                    if (state[w] == 1)
                        acyclic[w].Add(v);
                    else
                        acyclic[v].Add(w);
                    if (state[w] == 0)
                        visit(w);
                }
                state[v] = 2;
                finished.Add(v);
            };
            for (int v = 0; v < count; v++)
                if (state[v] == 0)
                    visit(v);
            int[] layer = fixedLayers.Select(l => Math.Max(l, 0)).ToArray();
            for (int i = count - 1; i >= 0; i--)
                foreach (int w in acyclic[finished[i]].Where(w => fixedLayers[w] < 0))
                    layer[w] = Math.Max(layer[w], layer[finished[i]] + 1);
            return layer;
        }

        /// <summary>
        /// Rows of the nodes by layer, ordered within each by barycenter sweeps down and up.
        /// </summary>
        private static List<List<int>> ordering(List<int> nodes, int[] layer, List<int>[] neighbours, int sweeps)
        {
            List<List<int>> rows = Enumerable.Range(0, nodes.Max(v => layer[v]) + 1).Select(k => nodes.Where(v => layer[v] == k).ToList()).ToList();
            Dictionary<int, double> position = new Dictionary<int, double>();
            Action<List<int>> number = row => { for (int i = 0; i < row.Count; i++) position[row[i]] = i; };
            rows.ForEach(number);
            for (int sweep = 0; sweep < 2 * sweeps; sweep++)
            {
                bool down = sweep % 2 == 0;
                for (int i = 1; i < rows.Count; i++)
                {
                    int k = down ? i : rows.Count - 1 - i;
                    rows[k] = rows[k].OrderBy(v =>
                    {
                        List<int> across = neighbours[v].Where(w => down ? layer[w] < k : layer[w] > k).ToList();
                        return across.Count == 0 ? position[v] : across.Average(w => position[w]);
                    }).ToList();
                    number(rows[k]);
                }
            }
            return rows;
        }
    };
}
