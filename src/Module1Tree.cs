/*
 * Lays out each connected component as a rooted tree, but first checks that every component has
 * one edge fewer than it has nodes; if any does not, it returns noTree before any node moves. A
 * root is picked for each component, and a breadth-first search from it gives each node its
 * children and depth. A bottom-up measure pass and a top-down place pass then give every node a
 * breadth b and a depth d, in one of two styles. turn maps (b, d) to x and y for the direction,
 * and placeComponents moves the whole drawing to the origin and into the scaleToRect rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace melrito
{
    /// <summary>
    /// The tree layout.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Layered tree layout of a forest, in the normal or the orthogonal (alternating) style;
        /// noTree, with the positions unchanged, when a component is not a tree.
        /// </summary>
        public static int _tree(CGraph graph, CTree style)
        {
            CGraphData g = store(graph);
            int count = g.m_nodes.Count;
            List<int>[] neighbours = adjacency(count, g.m_edges.Select(e => (e.m_source, e.m_target)));
            List<List<int>> trees = components(neighbours);
            int[] treeOf = new int[count], edgesOf = new int[trees.Count];
            for (int i = 0; i < trees.Count; i++)
                trees[i].ForEach(v => treeOf[v] = i);
            // Each edge is counted in its source's component, which is also its target's. Self
            // loops and repeated edges count too, so a component with n nodes and n - 1 edges has
            // neither.
            g.m_edges.ForEach(e => edgesOf[treeOf[e.m_source]]++);
            // A connected component of n nodes with exactly n - 1 edges is a tree. For example,
            // three nodes joined by three edges give noTree.
            if (Enumerable.Range(0, trees.Count).Any(i => edgesOf[i] != trees[i].Count - 1))
                return (int)CException.EErrorCode.noTree;

            List<int>[] children = new List<int>[count];
            int[] depth = new int[count], incoming = new int[count], outgoing = new int[count];
            bool[] seen = new bool[count];
            g.m_edges.ForEach(e => { outgoing[e.m_source]++; incoming[e.m_target]++; });
            List<int> roots = new List<int>();
            foreach (List<int> tree in trees)
            {
                List<int> byIndex = tree.OrderBy(v => v).ToList();
                // With n - 1 edges the in-degrees sum to n - 1, so some node has no incoming edge,
                // and First always finds a source (and likewise a sink). For the nearest-to-point
                // choice, OrderBy is stable, so ties go to the lowest index.
                int root = style.RootSelection == CTree.ERootSelection.Source ? byIndex.First(v => incoming[v] == 0)
                    : style.RootSelection == CTree.ERootSelection.Sink ? byIndex.First(v => outgoing[v] == 0)
                    : byIndex.OrderBy(v => Math.Pow(g.m_nodes[v].m_x - style.m_rootX, 2) + Math.Pow(g.m_nodes[v].m_y - style.m_rootY, 2)).First();
                roots.Add(root);
                List<int> queue = new List<int> { root };
                seen[root] = true;
                for (int i = 0; i < queue.Count; i++)
                {
                    int v = queue[i];
                    // Unseen neighbours become children in neighbour order, which later sets their
                    // left-to-right order.
                    children[v] = neighbours[v].Where(w => !seen[w]).ToList();
                    children[v].ForEach(w => { seen[w] = true; depth[w] = depth[v] + 1; });
                    queue.AddRange(children[v]);
                }
            }

            // Layout space: breadth b across the levels, depth d down them.
            bool sideways = style.Direction == CTree.EDirection.LeftToRight || style.Direction == CTree.EDirection.RightToLeft;
            // When the layout runs sideways, breadth is the height because turn swaps the axes.
            Func<int, double> breadth = v => sideways ? g.m_nodes[v].m_height : g.m_nodes[v].m_width;
            Func<int, double> thickness = v => sideways ? g.m_nodes[v].m_width : g.m_nodes[v].m_height;
            double[] b = new double[count], d = new double[count];
            double cursor = 0;
            if (!style.OrthogonalLayoutStyle)
            {
                // A level's size is its thickest node. For sizes 20 and 30 with LevelDistance 10,
                // the centres are 10 and 10 + 10 + 10 + 15 = 45.
                int levels = count == 0 ? 0 : depth.Max() + 1;
                double[] levelSize = Enumerable.Range(0, levels).Select(k => Enumerable.Range(0, count).Where(v => depth[v] == k).Max(thickness)).ToArray();
                double[] levelCentre = new double[levels];
                for (int k = 0; k < levels; k++)
                    levelCentre[k] = k == 0 ? levelSize[0] / 2 : levelCentre[k - 1] + levelSize[k - 1] / 2 + style.LevelDistance + levelSize[k] / 2;

                // Each subtree's box: its width, its root's centre and each child box's left, from the box's left.
                double[] boxWidth = new double[count], centre = new double[count], offset = new double[count];
                Action<int> measure = null;
                measure = v =>
                {
                    double own = breadth(v), end = 0;
                    for (int i = 0; i < children[v].Count; i++)
                    {
                        int c = children[v][i];
                        measure(c);
                        // Two neighbouring leaf siblings sit SiblingDistance apart; any other
                        // neighbouring pair sits SubtreeDistance apart.
                        bool leaves = i > 0 && children[children[v][i - 1]].Count == 0 && children[c].Count == 0;
                        if (i > 0)
                            end += leaves ? style.SiblingDistance : style.SubtreeDistance;
                        offset[c] = end;
                        end += boxWidth[c];
                    }
                    if (children[v].Count == 0)
                    {
                        boxWidth[v] = own;
                        centre[v] = own / 2;
                        return;
                    }
                    int first = children[v][0], last = children[v][children[v].Count - 1];
                    // The parent is centred over its first and last children's centres. If it is
                    // wider than that span allows, all the children shift right. For example, a
                    // parent of width 100 with two leaves of width 20 and SiblingDistance 10 gives
                    // middle 25, shift 25 and centre 50.
                    double middle = (offset[first] + centre[first] + offset[last] + centre[last]) / 2, shift = Math.Max(0, own / 2 - middle);
                    children[v].ForEach(c => offset[c] += shift);
                    centre[v] = middle + shift;
                    // The box covers both the shifted children and the parent's right edge; in
                    // that example it is max(75, 100) = 100.
                    boxWidth[v] = Math.Max(end + shift, centre[v] + own / 2);
                };
                Action<int, double> place = null;
                place = (v, left) =>
                {
                    b[v] = left + centre[v];
                    d[v] = levelCentre[depth[v]];
                    children[v].ForEach(c => place(c, left + offset[c]));
                };
                foreach (int root in roots)
                {
                    measure(root);
                    place(root, cursor);
                    cursor += boxWidth[root] + style.SubtreeDistance;
                }
            }
            else
            {
                // Each subtree's extent left, right and down from its root's centre, and each child's offset from its parent.
                double[] left = new double[count], right = new double[count], down = new double[count], db = new double[count], dd = new double[count];
                Action<int> measure = null;
                measure = v =>
                {
                    left[v] = right[v] = breadth(v) / 2;
                    down[v] = thickness(v) / 2;
                    // The orthogonal style stacks children in two columns below the parent:
                    // even-indexed children go to the right and odd-indexed ones to the left. Each
                    // column starts LevelDistance below the parent's half thickness.
                    double[] top = { down[v] + style.LevelDistance, down[v] + style.LevelDistance };
                    for (int i = 0; i < children[v].Count; i++)
                    {
                        int c = children[v][i];
                        measure(c);
                        dd[c] = top[i % 2] + thickness(c) / 2;
                        // A child's centre lies LevelDistance beyond the parent's centre line plus
                        // the child's own extent on the facing side, so its subtree clears that
                        // line.
                        db[c] = i % 2 == 0 ? style.LevelDistance + left[c] : -(style.LevelDistance + right[c]);
                        top[i % 2] = dd[c] + down[c] + style.SiblingDistance;
                        down[v] = Math.Max(down[v], dd[c] + down[c]);
                        right[v] = Math.Max(right[v], db[c] + right[c]);
                        left[v] = Math.Max(left[v], left[c] - db[c]);
                    }
                };
                Action<int> place = null;
                place = v => children[v].ForEach(c =>
                {
                    b[c] = b[v] + db[c];
                    d[c] = d[v] + dd[c];
                    place(c);
                });
                foreach (int root in roots)
                {
                    measure(root);
                    // Trees sit side by side, each root placed at its left extent past the cursor,
                    // TreeDistance apart.
                    b[root] = cursor + left[root];
                    d[root] = thickness(root) / 2;
                    place(root);
                    cursor += left[root] + right[root] + style.TreeDistance;
                }
            }

            // RightToLeft maps to (-y, x), BottomToTop negates y, and LeftToRight swaps the two
            // axes.
            Func<double, double, (double x, double y)> turn = (x, y) => style.Direction == CTree.EDirection.TopToBottom ? (x, y)
                : style.Direction == CTree.EDirection.BottomToTop ? (x, -y) : style.Direction == CTree.EDirection.LeftToRight ? (y, x) : (-y, x);
            for (int v = 0; v < count; v++)
                (g.m_nodes[v].m_x, g.m_nodes[v].m_y) = turn(b[v], d[v]);
            foreach (CEdgeData e in g.m_edges)
            {
                e.m_bends.Clear();
                // The parent is whichever end lists the other as a child, whatever the edge's
                // direction.
                int parent = children[e.m_source].Contains(e.m_target) ? e.m_source : e.m_target, child = e.m_source + e.m_target - parent;
                // The single bend lies below the parent, at the child's depth, so the edge runs
                // down from the parent and then across into the child.
                if (style.OrthogonalLayoutStyle)
                    e.m_bends.Add(turn(b[parent], d[child]));
            }
            // With a gap of 0 and all nodes in one part, this moves the top-left corner to 0 and
            // applies the fit.
            placeComponents(g, new List<List<int>> { Enumerable.Range(0, count).ToList() }, 0);
            return 0;
        }
    };
}
