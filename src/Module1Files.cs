/*
 * Saves a graph store as GML or XML text and reads either back, and counts distinct colours. The
 * writers turn node positions, sizes, labels, colours and label positions, and edge ends, types
 * and bends into text and hand it to writeFile. Each reader parses into fresh node and edge lists
 * and, only when parsing succeeds, passes them to replaceContent, which swaps them into the store,
 * resets the clusters and recounts edge colours in the helper. gmlList, gmlToken and gmlFind make
 * a small GML parser; xmlNumber and xmlPoint accept either decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace melrito
{
    /// <summary>
    /// The GML and XML readers and writers, and the colour counts.
    /// </summary>
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// Writes the graph as GML; leaveOutTypes leaves out the UML edge types.
        /// </summary>
        public static bool _writeGML(IntPtr graph, sbyte* fileName, bool leaveOutTypes = true)
        {
            CGraphData g = store(graph);
            // Node ids are list indices, which edges name as source and target.
            StringBuilder text = new StringBuilder("graph [\n  directed 1\n");
            for (int i = 0; i < g.m_nodes.Count; i++)
            {
                CNodeData n = g.m_nodes[i];
                text.Append("  node [\n    id " + i + "\n    label " + gmlString(n.m_label) + "\n    graphics [\n");
                // Round-trip invariant numbers read back as the same doubles whatever the culture.
                text.Append("      x " + number(n.m_x) + "\n      y " + number(n.m_y) + "\n      w " + number(n.m_width) + "\n      h " + number(n.m_height) + "\n");
                if (n.m_color != null)
                    text.Append("      fill " + gmlString(n.m_color) + "\n");
                text.Append("    ]\n" + gmlLabelGraphics(n.m_labelPosition) + "  ]\n");
            }
            foreach (CEdgeData e in g.m_edges)
            {
                text.Append("  edge [\n    source " + e.m_source + "\n    target " + e.m_target + "\n    label " + gmlString(e.m_label) + "\n");
                // A type goes out only when leaveOutTypes is false and the type is not other, as
                // the member name that edgeType parses back; an absent type reads back as other.
                if (!leaveOutTypes && e.m_type != CGraph.EEdgeType.other)
                    text.Append("    type \"" + e.m_type + "\"\n");
                // Edges without colour or bends get no graphics block; the reader copes because
                // gmlFind on a null list returns null.
                if (e.m_color != null || e.m_bends.Count > 0)
                {
                    text.Append("    graphics [\n");
                    if (e.m_color != null)
                        text.Append("      fill " + gmlString(e.m_color) + "\n");
                    if (e.m_bends.Count > 0)
                    {
                        text.Append("      Line [\n");
                        foreach ((double x, double y) p in e.m_bends)
                            text.Append("        point [ x " + number(p.x) + " y " + number(p.y) + " ]\n");
                        text.Append("      ]\n");
                    }
                    text.Append("    ]\n");
                }
                text.Append(gmlLabelGraphics(e.m_labelPosition) + "  ]\n");
            }
            // The final bracket closes the graph list; false means writeFile failed.
            return writeFile(fileName, text.Append("]\n").ToString());
        }

        /// <summary>
        /// Reads a GML file into a UML graph; owner and mode are taken as given.
        /// </summary>
        public static bool _readGML(IntPtr graph, sbyte* fileName, int owner, int mode)
        {
            // owner is not used.
            return _readGML(graph, mode, fileName);
        }

        /// <summary>
        /// Replaces the graph's content with the GML file's; false, and the graph unchanged, when
        /// the file is missing or broken.
        /// </summary>
        public static bool _readGML(IntPtr graph, int mode, sbyte* fileName)
        {
            // Parsing fills lists apart from the store, so any exception leaves the store
            // untouched and returns false.
            List<CNodeData> nodes = new List<CNodeData>();
            List<CEdgeData> edges = new List<CEdgeData>();
            try
            {
                string text = File.ReadAllText(Marshal.PtrToStringAnsi((IntPtr)fileName));
                int position = 0;
                // The top level must parse to its end and hold a graph list; without one the loop
                // meets null, throws, and the read fails.
                List<(string key, object value)> content = (List<(string key, object value)>)gmlFind(gmlList(text, ref position, true), "graph");
                // File ids map to new indices: ids 5 and 9 become nodes 0 and 1, so an edge from 9
                // to 5 becomes 1 to 0. A repeated id, or an edge naming an id not yet read,
                // throws, so nodes must come before their edges.
                Dictionary<int, int> ids = new Dictionary<int, int>();
                foreach ((string key, object value) item in content)
                {
                    // Non-list items such as directed 1 give null here and match neither key, so
                    // they are skipped.
                    List<(string key, object value)> values = item.value as List<(string key, object value)>;
                    List<(string key, object value)> graphics = gmlFind(values, "graphics") as List<(string key, object value)>;
                    if (item.key == "node")
                    {
                        // GML numbers parse as double, hence the unboxing before the cast, and a
                        // missing id fails the read; a missing label reads as "" and a missing x,
                        // y, w or h as 0.
                        ids.Add((int)(double)gmlFind(values, "id"), nodes.Count);
                        nodes.Add(new CNodeData
                        {
                            m_label = (string)gmlFind(values, "label") ?? "",
                            m_x = (double)(gmlFind(graphics, "x") ?? 0.0),
                            m_y = (double)(gmlFind(graphics, "y") ?? 0.0),
                            m_width = (double)(gmlFind(graphics, "w") ?? 0.0),
                            m_height = (double)(gmlFind(graphics, "h") ?? 0.0),
                            m_color = (string)gmlFind(graphics, "fill"),
                            m_labelPosition = gmlPoint(gmlFind(values, "LabelGraphics")),
                        });
                    }
                    else if (item.key == "edge")
                    {
                        CEdgeData e = new CEdgeData
                        {
                            m_source = ids[(int)(double)gmlFind(values, "source")],
                            m_target = ids[(int)(double)gmlFind(values, "target")],
                            m_label = (string)gmlFind(values, "label") ?? "",
                            m_type = edgeType((string)gmlFind(values, "type")),
                            m_color = (string)gmlFind(graphics, "fill"),
                            m_labelPosition = gmlPoint(gmlFind(values, "LabelGraphics")),
                        };
                        // Only point entries of Line become bends, each needing numeric x and y.
                        foreach ((string key, object value) point in (gmlFind(graphics, "Line") as List<(string key, object value)>) ?? new List<(string key, object value)>())
                            if (point.key == "point")
                                e.m_bends.Add(gmlPoint(point.value).Value);
                        edges.Add(e);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            replaceContent(store(graph), nodes, edges);
            return true;
        }

        /// <summary>
        /// Writes the graph as XML: delimiter is the decimal separator ("" is "."), offset the
        /// number of decimals ("" or not a number: as many as each value needs).
        /// </summary>
        public static bool _writeXML(IntPtr graph, sbyte* fileName, sbyte* delimiter, sbyte* offset)
        {
            CGraphData g = store(graph);
            // A null or empty delimiter keeps the point; PtrToStringAnsi gives null for a null
            // pointer.
            string separator = Marshal.PtrToStringAnsi((IntPtr)delimiter);
            int decimals;
            // A non-negative integer offset gives that many fixed decimals and anything else
            // round-trip text: offset "2" with delimiter "," writes 1.5 as 1,50.
            string format = int.TryParse(Marshal.PtrToStringAnsi((IntPtr)offset), out decimals) && decimals >= 0 ? "F" + decimals : "R";
            Func<double, string> xmlNumber = v => string.IsNullOrEmpty(separator) ? v.ToString(format, CultureInfo.InvariantCulture)
                : v.ToString(format, CultureInfo.InvariantCulture).Replace(".", separator);
            XElement root = new XElement("graph");
            for (int i = 0; i < g.m_nodes.Count; i++)
            {
                CNodeData n = g.m_nodes[i];
                // Colour and label position attributes come from xmlOptional only when set.
                root.Add(new XElement("node", new XAttribute("id", i), new XAttribute("label", n.m_label),
                    new XAttribute("x", xmlNumber(n.m_x)), new XAttribute("y", xmlNumber(n.m_y)),
                    new XAttribute("width", xmlNumber(n.m_width)), new XAttribute("height", xmlNumber(n.m_height)),
                    xmlOptional(n.m_color, n.m_labelPosition, xmlNumber)));
            }
            for (int i = 0; i < g.m_edges.Count; i++)
            {
                CEdgeData e = g.m_edges[i];
                // The edge id is written but _readXML does not read it; type is the enum member
                // name.
                root.Add(new XElement("edge", new XAttribute("id", i), new XAttribute("source", e.m_source),
                    new XAttribute("target", e.m_target), new XAttribute("type", e.m_type), new XAttribute("label", e.m_label),
                    xmlOptional(e.m_color, e.m_labelPosition, xmlNumber),
                    e.m_bends.Select(p => new XElement("point", new XAttribute("x", xmlNumber(p.x)), new XAttribute("y", xmlNumber(p.y))))));
            }
            return writeFile(fileName, root.ToString() + "\n");
        }

        /// <summary>
        /// Replaces the graph's content with what writeXML wrote, with either decimal separator;
        /// false, and the graph unchanged, when the file is missing or broken.
        /// </summary>
        public static bool _readXML(IntPtr graph, int mode, sbyte* fileName)
        {
            List<CNodeData> nodes = new List<CNodeData>();
            List<CEdgeData> edges = new List<CEdgeData>();
            try
            {
                XElement root = XElement.Load(Marshal.PtrToStringAnsi((IntPtr)fileName));
                // Any other root name fails with the store unchanged.
                if (root.Name != "graph")
                    return false;
                Dictionary<string, int> ids = new Dictionary<string, int>();
                // All nodes are read before any edge, so element order does not matter here,
                // unlike in GML. x, y, width and height are required: a missing one makes .Value
                // throw and the read fail.
                foreach (XElement node in root.Elements("node"))
                {
                    ids.Add((string)node.Attribute("id"), nodes.Count);
                    nodes.Add(new CNodeData
                    {
                        m_label = (string)node.Attribute("label") ?? "",
                        m_x = xmlNumber(node, "x").Value,
                        m_y = xmlNumber(node, "y").Value,
                        m_width = xmlNumber(node, "width").Value,
                        m_height = xmlNumber(node, "height").Value,
                        m_color = (string)node.Attribute("color"),
                        m_labelPosition = xmlPoint(node, "labelX", "labelY"),
                    });
                }
                foreach (XElement edge in root.Elements("edge"))
                {
                    // source and target must equal a node's id text exactly.
                    CEdgeData e = new CEdgeData
                    {
                        m_source = ids[(string)edge.Attribute("source")],
                        m_target = ids[(string)edge.Attribute("target")],
                        m_label = (string)edge.Attribute("label") ?? "",
                        m_type = edgeType((string)edge.Attribute("type")),
                        m_color = (string)edge.Attribute("color"),
                        m_labelPosition = xmlPoint(edge, "labelX", "labelY"),
                    };
                    foreach (XElement point in edge.Elements("point"))
                        e.m_bends.Add(xmlPoint(point, "x", "y").Value);
                    edges.Add(e);
                }
            }
            catch (Exception)
            {
                return false;
            }
            replaceContent(store(graph), nodes, edges);
            return true;
        }

        /// <summary>
        /// Sorts the graph's distinct node colours and stores their count in the helper.
        /// </summary>
        public static void _sortNodeColors(CGraph graph)
        {
            helperBase* h = helper(graph);
            // helper opens the obj() gate for its call; the count goes to the helper, not the
            // store.
            h->m_numberOfNodeColors = colorCount(store(h).m_nodes.Select(n => n.m_color));
        }

        private static int colorCount(IEnumerable<string> colors)
        {
            // Case is ignored and nulls are dropped: Red, red, blue and an uncoloured node count
            // 2.
            return new SortedSet<string>(colors.Where(c => c != null), StringComparer.OrdinalIgnoreCase).Count;
        }

        /// <summary>
        /// Puts what a reader read in place of the graph's content, and counts its edge colours.
        /// </summary>
        private static void replaceContent(CGraphData g, List<CNodeData> nodes, List<CEdgeData> edges)
        {
            g.m_nodes = nodes;
            g.m_edges = edges;
            // Clusters shrink to the root alone, matching the new nodes, whose m_cluster is 0; the
            // node colour count is left as it was.
            g.m_clusterParents = new List<int> { -1 };
            // m_helper is the helper whose constructHelperUML built this store.
            g.m_helper->m_numberOfEdgeColors = colorCount(edges.Select(e => e.m_color));
        }

        private static bool writeFile(sbyte* fileName, string text)
        {
            // Any write failure, such as a bad path, gives false instead of an exception.
            try
            {
                File.WriteAllText(Marshal.PtrToStringAnsi((IntPtr)fileName), text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static CGraph.EEdgeType edgeType(string name)
        {
            CGraph.EEdgeType type;
            // Names are matched case-sensitively; null or unknown ones give other.
            return Enum.TryParse(name, out type) ? type : CGraph.EEdgeType.other;
        }

        private static string number(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string gmlString(string text)
        {
            // Backslashes are doubled before quotes are escaped, else the backslash added for each
            // quote would be doubled too: a"b becomes "a\"b".
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static string gmlLabelGraphics((double x, double y)? position)
        {
            // Nothing is written when there is no label position.
            return position == null ? "" : "    LabelGraphics [\n      x " + number(position.Value.x) + "\n      y " + number(position.Value.y) + "\n    ]\n";
        }

        /// <summary>
        /// Parses GML key-value pairs up to the closing bracket (or, at the top, the end of the text).
        /// Values are strings, numbers (double) or lists.
        /// </summary>
        private static List<(string key, object value)> gmlList(string text, ref int i, bool top)
        {
            // Example: graph [ node [ id 0 ] ] parses to graph holding node holding id 0.0.
            List<(string key, object value)> list = new List<(string key, object value)>();
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                    i++;
                // A nested list must end at ']' and the top level only at the end of the text;
                // either mismatch throws. i steps past the ']' so the caller resumes after it.
                if (i >= text.Length || text[i] == ']')
                {
                    if (top != (i >= text.Length))
                        throw new FormatException("unbalanced brackets");
                    i++;
                    return list;
                }
                string key = gmlToken(text, ref i);
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                    i++;
                if (i >= text.Length)
                    throw new FormatException("key without value");
                if (text[i] == '[')
                {
                    i++;
                    list.Add((key, gmlList(text, ref i, false)));
                }
                else if (text[i] == '"')
                {
                    StringBuilder value = new StringBuilder();
                    // A backslash takes the next character literally, undoing gmlString; an
                    // unclosed string runs off the text and throws.
                    for (i++; text[i] != '"'; i++)
                        value.Append(text[i] == '\\' ? text[++i] : text[i]);
                    i++;
                    list.Add((key, value.ToString()));
                }
                else
                    list.Add((key, double.Parse(gmlToken(text, ref i), CultureInfo.InvariantCulture)));
            }
        }

        private static string gmlToken(string text, ref int i)
        {
            int start = i;
            // A token stops at whitespace, a bracket or a quote; an empty one, such as a '[' where
            // a key belongs, throws.
            while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '[' && text[i] != ']' && text[i] != '"')
                i++;
            if (i == start)
                throw new FormatException("token expected");
            return text.Substring(start, i - start);
        }

        private static object gmlFind(List<(string key, object value)> list, string key)
        {
            // The first matching key wins; a null list or no match gives null, the default tuple's
            // value.
            return list?.FirstOrDefault(item => item.key == key).value;
        }

        private static (double x, double y)? gmlPoint(object list)
        {
            List<(string key, object value)> values = list as List<(string key, object value)>;
            // null for anything but a list; a list must hold numeric x and y, else unboxing
            // throws.
            return values == null ? null : ((double)gmlFind(values, "x"), (double)gmlFind(values, "y"));
        }

        private static XAttribute[] xmlOptional(string color, (double x, double y)? labelPosition, Func<double, string> xmlNumber)
        {
            List<XAttribute> attributes = new List<XAttribute>();
            if (color != null)
                attributes.Add(new XAttribute("color", color));
            if (labelPosition != null)
            {
                attributes.Add(new XAttribute("labelX", xmlNumber(labelPosition.Value.x)));
                attributes.Add(new XAttribute("labelY", xmlNumber(labelPosition.Value.y)));
            }
            return attributes.ToArray();
        }

        private static double? xmlNumber(XElement element, string name)
        {
            string value = (string)element.Attribute(name);
            // Commas become points before parsing, so either separator reads back; null when the
            // attribute is missing.
            return value == null ? null : double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        private static (double x, double y)? xmlPoint(XElement element, string x, string y)
        {
            // No x attribute means no point; with x present, y must be too.
            return element.Attribute(x) == null ? null : (xmlNumber(element, x).Value, xmlNumber(element, y).Value);
        }
    };
}
