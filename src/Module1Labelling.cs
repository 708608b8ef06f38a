using System;
using System.Collections.Generic;
using System.Linq;

namespace melrito
{
    /// <summary>
    /// The labelling and advanced labelling layouts. They place label centres on the drawing that
    /// the graph holds and move no node and no bend. A label's box is 7 units wide per character
    /// and 12 high.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Node labels centred below their nodes, MarginDistance below; edge labels halfway along
        /// their edges, on the edge (MidOnEdge), EdgeDistance straight above it (Absolute) or
        /// EdgeDistance to the left of its direction.
        /// </summary>
        public static int _labelling(CGraph graph, CLabelling style)
        {
            CGraphData g = store(graph);
            foreach (CNodeData n in g.m_nodes.Where(n => n.m_label.Length > 0))
                n.m_labelPosition = (n.m_x, n.m_y + n.m_height / 2 + style.MarginDistance + 6);
            foreach (CEdgeData e in g.m_edges.Where(e => e.m_label.Length > 0))
            {
                ((double x, double y) at, (double x, double y) direction) = along(g, e, 0.5);
                e.m_labelPosition = style.MidOnEdge ? at : style.Absolute ? (at.x, at.y - style.EdgeDistance - 6)
                    : beside(at, direction, 1, style.EdgeDistance, e.m_label);
            }
            return 0;
        }

        /// <summary>
        /// Edge labels Distance beside their lines: halfway, then a quarter and three quarters
        /// along, each on the left and then on the right; the first candidate whose box overlaps
        /// no node and no label placed before wins, else the first one.
        /// </summary>
        public static int _labellingAdvanced(CGraph graph, CLabellingAdvanced style)
        {
            CGraphData g = store(graph);
            List<((double x, double y) centre, double width, double height)> taken = g.m_nodes.Select(n => ((n.m_x, n.m_y), n.m_width, n.m_height)).ToList();
            foreach (CEdgeData e in g.m_edges.Where(e => e.m_label.Length > 0))
            {
                double width = 7 * e.m_label.Length;
                List<(double x, double y)> candidates = new[] { 0.5, 0.25, 0.75 }.SelectMany(f => new[] { 1, -1 }.Select(side =>
                {
                    ((double x, double y) at, (double x, double y) direction) = along(g, e, f);
                    return beside(at, direction, side, style.Distance, e.m_label);
                })).ToList();
                (double x, double y) place = candidates.FirstOrDefault(c => taken.All(t =>
                    Math.Abs(c.x - t.centre.x) >= (width + t.width) / 2 || Math.Abs(c.y - t.centre.y) >= (12 + t.height) / 2), candidates[0]);
                e.m_labelPosition = place;
                taken.Add((place, width, 12));
            }
            return 0;
        }

        /// <summary>
        /// The point at a fraction of the edge's length (source centre, bends, target centre) and
        /// the direction of the segment there.
        /// </summary>
        private static ((double x, double y) at, (double x, double y) direction) along(CGraphData g, CEdgeData e, double fraction)
        {
            CNodeData s = g.m_nodes[e.m_source], t = g.m_nodes[e.m_target];
            List<(double x, double y)> path = new[] { (s.m_x, s.m_y) }.Concat(e.m_bends).Append((t.m_x, t.m_y)).ToList();
            Func<int, double> length = i => Math.Sqrt(Math.Pow(path[i + 1].x - path[i].x, 2) + Math.Pow(path[i + 1].y - path[i].y, 2));
            double rest = fraction * Enumerable.Range(0, path.Count - 1).Sum(length);
            for (int i = 0; ; i++)
            {
                double segment = length(i);
                if (rest <= segment || i == path.Count - 2)
                {
                    (double x, double y) direction = segment > 0 ? ((path[i + 1].x - path[i].x) / segment, (path[i + 1].y - path[i].y) / segment) : (1, 0);
                    double share = segment > 0 ? Math.Min(rest / segment, 1) : 0;
                    return ((path[i].x + share * direction.x * segment, path[i].y + share * direction.y * segment), direction);
                }
                rest -= segment;
            }
        }

        /// <summary>
        /// Centre of a label's box distance from the line at a point, on the left (side 1) or the
        /// right (side -1) of the line's direction.
        /// </summary>
        private static (double x, double y) beside((double x, double y) at, (double x, double y) direction, int side, double distance, string label)
        {
            (double x, double y) normal = (side * direction.y, -side * direction.x);
            double reach = distance + Math.Abs(normal.x) * 7 * label.Length / 2 + Math.Abs(normal.y) * 6;
            return (at.x + normal.x * reach, at.y + normal.y * reach);
        }
    };
}
