/*
 * Lays out a graph store in two ways, each working part by part from components over the adjacency
 * lists: every part is placed around the origin, all edge bends are cleared, and placeComponents
 * sets the parts apart by a gap scaled from the style. depthFirst orders nodes so that neighbours
 * sit side by side, both on the inner circle and on the symmetric start circle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace melrito
{
    /// <summary>
    /// The circular and the symmetric layouts.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Circular layout: the nodes on cycles form the inner circle, the trees hanging off it go
        /// on outer circles by their distance from it.
        /// </summary>
        public static int _circular(CGraph graph, CCircular style)
        {
            CGraphData g = store(graph);
            int count = g.m_nodes.Count;
            List<int>[] neighbours = adjacency(count, g.m_edges.Select(e => (e.m_source, e.m_target)));
            // A node's extent along its circle is its box diagonal, about 89.4 for an 80 by 40
            // node.
            Func<int, double> diameter = v => Math.Sqrt(Math.Pow(g.m_nodes[v].m_width, 2) + Math.Pow(g.m_nodes[v].m_height, 2));
            // Indexed by node, not by part; each outer circle reads the angles of its inside
            // neighbours.
            double[] angle = new double[count];
            int[] degree = neighbours.Select(n => n.Count).ToArray();
            List<List<int>> parts = components(neighbours);
            foreach (List<int> part in parts)
            {
                // Take off the nodes of degree one again and again: what is left lies on cycles.
                List<int> peeled = part.Where(v => degree[v] <= 1).ToList();
                HashSet<int> off = new HashSet<int>(peeled);
                // peeled grows as it is walked, so a node left with degree one is peeled in turn;
                // a path hanging off a triangle goes entirely, leaving the triangle.
                for (int i = 0; i < peeled.Count; i++)
                    foreach (int w in neighbours[peeled[i]].Where(w => !off.Contains(w)))
                        if (--degree[w] == 1 && off.Add(w))
                            peeled.Add(w);
                // The nodes left lie on cycles and form the inner circle in depth-first order
                // among themselves; a tree leaves none, so its node of highest degree becomes the
                // lone centre.
                List<int> inner = peeled.Count < part.Count ? depthFirst(part.First(v => !off.Contains(v)), neighbours, w => !off.Contains(w))
                    : new List<int> { part.OrderByDescending(v => neighbours[v].Count).First() };
                HashSet<int> placed = new HashSet<int>(inner);

                // Circles by distance from the inner one; each node knows its neighbour on the circle inside.
                List<List<int>> circles = new List<List<int>> { inner };
                int[] inside = Enumerable.Repeat(-1, count).ToArray();
                // Circles are breadth-first layers by hops from the inner one; placed.Add tests
                // and marks at once, so a node next to two nodes of the last circle joins once,
                // under the first.
                while (placed.Count < part.Count)
                {
                    List<int> circle = new List<int>();
                    foreach (int v in circles[circles.Count - 1])
                        foreach (int w in neighbours[v].Where(w => placed.Add(w)))
                        {
                            inside[w] = v;
                            circle.Add(w);
                        }
                    circles.Add(circle);
                }
                double radius = 0, step = 0;
                foreach (List<int> circle in circles)
                {
                    // Sorting by the inside neighbour's angle in [0, 2π) keeps nodes that share an
                    // inside neighbour together; the sort is stable, so the inner circle keeps its
                    // depth-first order.
                    List<int> nodes = circle.OrderBy(v => inside[v] < 0 ? 0 : (angle[inside[v]] + 2 * Math.PI) % (2 * Math.PI)).ToList();
                    int k = nodes.Count;
                    // Slots on radius r lie 2r·sin(π/k) apart, so least fits the most demanding
                    // neighbouring pair: four 80 by 40 nodes with ObjectDistance 120 need (89.4 +
                    // 120) / 1.414 ≈ 148.1; a single node needs 0.
                    double least = k < 2 ? 0 : Enumerable.Range(0, k).Max(i => (diameter(nodes[i]) + diameter(nodes[(i + 1) % k])) / 2 + style.ObjectDistance) / (2 * Math.Sin(Math.PI / k));
                    // Each circle lies at least LayerDistance times CircleDistance outside the
                    // last, or further when its own nodes need more room; step is still 0 on the
                    // inner circle.
                    radius = Math.Max(radius + step, least);
                    step = style.LayerDistance * style.CircleDistance;
                    // Turn the circle so that its nodes lie near the angles of their neighbours inside.
                    double offset = Math.Atan2(Enumerable.Range(0, k).Sum(i => inside[nodes[i]] < 0 ? 0 : Math.Sin(angle[inside[nodes[i]]] - i * 2 * Math.PI / k)),
                        Enumerable.Range(0, k).Sum(i => inside[nodes[i]] < 0 ? 1 : Math.Cos(angle[inside[nodes[i]]] - i * 2 * Math.PI / k)));
                    // offset is the mean lead of the inside neighbours' angles over the slots
                    // i·2π/k; a node without one adds cosine 1 and no sine, so the inner circle
                    // gets offset 0.
                    for (int i = 0; i < k; i++)
                    {
                        angle[nodes[i]] = offset + i * 2 * Math.PI / k;
                        g.m_nodes[nodes[i]].m_x = radius * Math.Cos(angle[nodes[i]]);
                        g.m_nodes[nodes[i]].m_y = radius * Math.Sin(angle[nodes[i]]);
                    }
                }
            }
            // Every edge loses its bends and is left straight between its end nodes.
            g.m_edges.ForEach(e => e.m_bends.Clear());
            placeComponents(g, parts, style.ConnectedComponentDistance * style.ObjectDistance);
            return 0;
        }

        /// <summary>
        /// Symmetric layout by stress majorization on the graph-theoretic distances, from a start on
        /// a circle; Quality iterations at most, stopping once the stress changes by less than the
        /// Tuning's share of it.
        /// </summary>
        public static int _symmetric(CGraph graph, CSymmetric style)
        {
            CGraphData g = store(graph);
            int count = g.m_nodes.Count;
            // One hop should span twice the average larger side, at least 1: 80 by 40 nodes give
            // 160.
            double unit = count == 0 ? 1 : Math.Max(1, 2 * g.m_nodes.Average(n => Math.Max(n.m_width, n.m_height)));
            // Relative stress change that counts as settled: Fine 1e-4, Standard 1e-3, any other
            // Tuning 1e-2.
            double tolerance = style.Tuning == CSymmetric.ETuning.Fine ? 1e-4 : style.Tuning == CSymmetric.ETuning.Standard ? 1e-3 : 1e-2;
            List<int>[] neighbours = adjacency(count, g.m_edges.Select(e => (e.m_source, e.m_target)));
            List<List<int>> parts = components(neighbours);
            foreach (List<int> part in parts.Select(p => depthFirst(p[0], neighbours, w => true)))
            {
                int k = part.Count;
                double[,] distance = new double[k, k];
                for (int i = 0; i < k; i++)
                {
                    // A breadth-first search from part[i] gives hop counts, so each distance is
                    // hops times unit.
                    int[] hops = Enumerable.Repeat(-1, count).ToArray();
                    List<int> queue = new List<int> { part[i] };
                    hops[part[i]] = 0;
                    for (int q = 0; q < queue.Count; q++)
                        foreach (int w in neighbours[queue[q]].Where(w => hops[w] < 0))
                        {
                            hops[w] = hops[queue[q]] + 1;
                            queue.Add(w);
                        }
                    for (int j = 0; j < k; j++)
                        distance[i, j] = hops[part[j]] * unit;
                }
                // The start circle has circumference k·unit, so consecutive depth-first nodes
                // begin one unit of arc apart.
                double[] x = Enumerable.Range(0, k).Select(i => unit * k / (2 * Math.PI) * Math.Cos(2 * Math.PI * i / k)).ToArray();
                double[] y = Enumerable.Range(0, k).Select(i => unit * k / (2 * Math.PI) * Math.Sin(2 * Math.PI * i / k)).ToArray();
                Func<int, int, double> length = (i, j) => Math.Sqrt((x[i] - x[j]) * (x[i] - x[j]) + (y[i] - y[j]) * (y[i] - y[j]));
                Func<double> stress = () =>
                {
                    double sum = 0;
                    for (int i = 0; i < k; i++)
                        for (int j = i + 1; j < k; j++)
                            sum += (length(i, j) - distance[i, j]) * (length(i, j) - distance[i, j]) / (distance[i, j] * distance[i, j]);
                    return sum;
                };
                // A single node has stress 0 and skips the loop; without a positive Quality the
                // cap is 30 plus the node count, at most 200, e.g. 80 for 50 nodes.
                double before = stress();
                for (int iteration = 0; iteration < (style.Quality > 0 ? style.Quality : Math.Min(200, 30 + k)) && before > 0; iteration++)
                {
                    // Each node in turn moves to the minimum of the stress's majorant with the others fixed.
                    for (int i = 0; i < k; i++)
                    {
                        // Each node moves to the 1/d²-weighted average of the points at distance d
                        // from every other node toward it, already seeing nodes moved earlier in
                        // this sweep.
                        double weights = 0, nx = 0, ny = 0;
                        for (int j = 0; j < k; j++)
                        {
                            if (j == i)
                                continue;
                            double w = 1 / (distance[i, j] * distance[i, j]), apart = length(i, j);
                            weights += w;
                            nx += w * (x[j] + (apart > 0 ? distance[i, j] * (x[i] - x[j]) / apart : 0));
                            ny += w * (y[j] + (apart > 0 ? distance[i, j] * (y[i] - y[j]) / apart : 0));
                        }
                        (x[i], y[i]) = (nx / weights, ny / weights);
                    }
                    double after = stress();
                    // At Standard, stress falling from 10 to 9.995 changes by 0.005, under 0.01,
                    // and ends the run.
                    bool settled = Math.Abs(before - after) < tolerance * before;
                    before = after;
                    if (settled)
                        break;
                }
                for (int i = 0; i < k; i++)
                    (g.m_nodes[part[i]].m_x, g.m_nodes[part[i]].m_y) = (x[i], y[i]);
            }
            g.m_edges.ForEach(e => e.m_bends.Clear());
            placeComponents(g, parts, style.ConnectedComponentDistance * unit);
            return 0;
        }

        /// <summary>
        /// Depth-first order from start over the allowed nodes, so that neighbours follow each other.
        /// </summary>
        private static List<int> depthFirst(int start, List<int>[] neighbours, Func<int, bool> allowed)
        {
            // Preorder from start; Where runs lazily, so a neighbour reached deeper in the
            // recursion is skipped when the loop arrives at it. start itself is not tested by
            // allowed.
            List<int> order = new List<int>();
            HashSet<int> seen = new HashSet<int> { start };
            Action<int> visit = null;
            visit = v =>
            {
                order.Add(v);
                foreach (int w in neighbours[v].Where(w => allowed(w) && seen.Add(w)))
                    visit(w);
            };
            visit(start);
            return order;
        }
    };
}
