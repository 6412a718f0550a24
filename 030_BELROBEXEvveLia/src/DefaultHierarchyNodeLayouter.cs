/*
 * Gathers the nodes flagged true by the "HierarchyNodes" data provider under a parent, taken as
 * the other end of each node's first edge. Each parent's group is then stacked in a column 30
 * apart, with their centers 50 to the left of the parent's left edge. The column is centered on
 * the parent's vertical middle. Bends on every edge of a moved node are cleared, so those edges
 * are drawn straight. Flagged nodes without edges are ignored.
 */
namespace BELROBEX.EvveLia
{
    using System.Collections.Generic;
    using System.Linq;

    using yWorks.yFiles.Algorithms;
    using yWorks.yFiles.Algorithms.Geometry;
    using yWorks.yFiles.Layout;
    using yWorks.yFiles.Layout.Labeling;
    using yWorks.yFiles.Util;

    public class DefaultHierarchyNodeLayouter : ILayouter
    {
        public const string HierarchyNodesDpKey = "HierarchyNodes";

        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            IDataProvider hierarchyNodes = (graph as Graph).GetDataProvider(HierarchyNodesDpKey);
            if (hierarchyNodes == null)
            {
                return;
            }
            Dictionary<Node, List<Node>> hierarchyToLeafDic = new Dictionary<Node, List<Node>>();
            foreach (Node node in graph.Nodes)
            {
                if (hierarchyNodes.GetBool(node) && node.Edges.Any())
                {
                    // Only the first edge decides the parent, whichever direction it points; any
                    // other edges of the node play no part in grouping.
                    Edge edge = node.Edges.First();
                    Node parentNode = edge.Source;
                    if (parentNode == node)
                        parentNode = edge.Target;

                    if (!hierarchyToLeafDic.ContainsKey(parentNode))
                    { 
                        hierarchyToLeafDic.Add(parentNode, new List<Node>());
                    }
                    hierarchyToLeafDic[parentNode].Add(node);
                }
            }

            foreach (var item in hierarchyToLeafDic)
            {
                Node parentNode = item.Key;
                INodeLayout parentLayout = graph.GetLayout(parentNode);
                // Starts the column so it is centered on the parent. For example, a parent with
                // Y=100 and height 40 and three leaves gives 100+20-2*0.5*30 = 90, so the leaves
                // are centered at 90, 120 and 150.
                double y = parentLayout.Y + parentLayout.Height * 0.5 - (item.Value.Count - 1) * 0.5 * 30;
                foreach(Node leaf in item.Value)
                {
                    graph.SetCenter(leaf, parentLayout.X - 50, y);
                    foreach (Edge edge in leaf.Edges)
                    {
                        graph.SetPoints(edge, YPointPath.EmptyPath);
                    }
                    y += 30;
                }
            }
        }
    }
}
