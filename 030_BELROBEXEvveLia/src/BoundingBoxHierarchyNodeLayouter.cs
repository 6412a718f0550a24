/*
 * Places the nodes flagged true by the "HierarchyNodes" data provider around a padded bounding box
 * of the graph. Each flagged node is first moved onto the top-left corner of the source of its
 * incoming edges. Then the graph's bounding box is grown by 40 on every side. Each flagged node is
 * assigned, by its center, to one of four quadrants and to whichever of the two nearby sides
 * (vertical or horizontal) is closer. Each of the eight groups is then spread evenly along its
 * half of that side. Without that provider, nothing is moved.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;

    using yWorks.yFiles.Algorithms;
    using yWorks.yFiles.Layout;
    using yWorks.yFiles.Util;
    using yWorks.yFiles.Util.Geom;

    public class BoundingBoxHierarchyNodeLayouter : ILayouter
    {
        /// <summary>
        /// Key under which the caller must register a node data provider whose GetBool marks the
        /// nodes this layouter moves.
        /// </summary>
        public const string HierarchyNodesDpKey = "HierarchyNodes";

        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            // The lookup goes through the Graph base type, so only a provider registered on this
            // graph instance is found; without one the layout is left untouched.
            IDataProvider hierarchyNodes = (graph as Graph).GetDataProvider(HierarchyNodesDpKey);
            if (hierarchyNodes == null)
            {
                return;
            }

            // Width and height come from the first flagged node whose width is not near zero. They
            // are used later to pull the right-side and bottom-side nodes inward so they stay
            // inside the box.
            double width = 0;
            double height = 0;
            foreach (Node node in graph.Nodes)
            {
                if (hierarchyNodes.GetBool(node))
                {
                    if (Math.Abs(width) < 0.0001)
                    {
                        width = graph.GetLayout(node).Width;
                        height = graph.GetLayout(node).Height;
                    }
                    // With several incoming edges the node ends on the last source visited; a
                    // flagged node with no incoming edges keeps its place for now.
                    foreach (Edge edge in node.InEdges)
                    {
                        INodeLayout parentLayout = graph.GetLayout(edge.Source);
                        graph.SetLocation(node, parentLayout.X, parentLayout.Y);
                    }
                }
            }

            // The bounding box is taken after the moves above, so it and every center used below
            // reflect the new positions.
            Rectangle bounding = graph.GetBoundingBox();
            Rectangle expanded = new Rectangle((int)bounding.X - 40, (int)bounding.Y - 40, 
                (int)bounding.Width + 80, (int)bounding.Height + 80);
     
            // top1 holds the box's X (its left edge) and left1 its Y (its top edge); right1 and
            // bottom1 are the opposite edges and middleX/middleY the center lines.
            double top1 = expanded.X;
            double left1 = expanded.Y;
            double middleX = expanded.X + expanded.Width / 2;
            double middleY = expanded.Y + expanded.Height / 2;
            double right1 = expanded.X + expanded.Width;
            double bottom1 = expanded.Y + expanded.Height;

            // Indexes 0 to 3 are the top-left, top-right, bottom-left and bottom-right quadrants;
            // dicVert collects nodes bound for a left or right side, dicHor those bound for the
            // top or bottom side.
            Dictionary<int, List<Node>> dicHor = new Dictionary<int, List<Node>>();
            Dictionary<int, List<Node>> dicVert = new Dictionary<int, List<Node>>();
            for (int i = 0; i < 4; i++)
            {
                dicHor.Add(i, new List<Node>());
                dicVert.Add(i, new List<Node>());
            }

            foreach (Node node in graph.Nodes)
            {
                if (hierarchyNodes.GetBool(node))
                {
                    INodeLayout layout = graph.GetLayout(node);
                    double x = layout.X + layout.Width / 2;
                    double y = layout.Y + layout.Height / 2;
                    // A center lying exactly on middleX or middleY matches none of the four
                    // branches, so that node stays where the first loop put it.
                    if (x < middleX && y < middleY)
                    {
                        // Compares the distance to the left edge with the distance to the top
                        // edge. For example, with the box at (0,0), a center at (10,50) is 10 from
                        // the left and 50 from the top, so it goes to the left side.
                        if (x - top1 < y - left1)
                        {
                            dicVert[0].Add(node);
                        }
                        else
                        {
                            dicHor[0].Add(node);
                        }
                    }
                    else if (x > middleX && y < middleY)
                    {
                        if (right1 - x < y - left1)
                        {
                            dicVert[1].Add(node);
                        }
                        else
                        {
                            dicHor[1].Add(node);
                        }
                    }
                    else if (x < middleX && y > middleY)
                    {
                        if (x - top1 < bottom1 - y)
                        {
                            dicVert[2].Add(node);
                        }
                        else
                        {
                            dicHor[2].Add(node);
                        }
                    }
                    else if (x > middleX && y > middleY)
                    {
                        if (right1 - x < bottom1 - y)
                        {
                            dicVert[3].Add(node);
                        }
                        else
                        {
                            dicHor[3].Add(node);
                        }
                    }
                }
            }

            // Splits half the box width into count+1 equal gaps. For example, a width of 400 with
            // 3 nodes gives 200/4 = 50, so the nodes' left corners land at 50, 100 and 150 from
            // the left edge, along the top edge.
            double xAxis = expanded.Width / 2 / (dicHor[0].Count + 1);
            double xLoc = top1 + xAxis;
            double yLoc = left1;
            foreach (Node node in dicHor[0])
            {
                graph.SetLocation(node, xLoc, yLoc);
                xLoc += xAxis;
            }

            double yAxis = expanded.Height / 2 / (dicVert[0].Count + 1);
            xLoc = top1;
            yLoc = left1 + yAxis;
            foreach (Node node in dicVert[0])
            {
                graph.SetLocation(node, xLoc, yLoc);
                yLoc += yAxis;
            }

            xAxis = expanded.Width / 2 / (dicHor[1].Count + 1);
            xLoc = middleX + xAxis;
            yLoc = left1;
            foreach (Node node in dicHor[1])
            {
                graph.SetLocation(node, xLoc, yLoc);
                xLoc += xAxis;
            }

            yAxis = expanded.Height / 2 / (dicVert[1].Count + 1);
            // Right-side nodes are placed with their left corner one node width in from the right
            // edge, using the width captured in the first loop rather than each node's own width.
            xLoc = top1 + expanded.Width - width;
            yLoc = left1 + yAxis;
            foreach (Node node in dicVert[1])
            {
                graph.SetLocation(node, xLoc, yLoc);
                yLoc += yAxis;
            }

            xAxis = expanded.Width / 2 / (dicHor[2].Count + 1);
            xLoc = top1 + xAxis;
            // Bottom-side nodes sit one captured height above the bottom edge, so their lower edge
            // meets the box's bottom edge.
            yLoc = left1 + expanded.Height - height;
            foreach (Node node in dicHor[2])
            {
                graph.SetLocation(node, xLoc, yLoc);
                xLoc += xAxis;
            }

            yAxis = expanded.Height / 2 / (dicVert[2].Count + 1);
            xLoc = top1;
            yLoc = middleY + yAxis;
            foreach (Node node in dicVert[2])
            {
                graph.SetLocation(node, xLoc, yLoc);
                yLoc += yAxis;
            }

            xAxis = expanded.Width / 2 / (dicHor[3].Count + 1);
            xLoc = middleX + xAxis;
            yLoc = left1 + expanded.Height - height;
            foreach (Node node in dicHor[3])
            {
                graph.SetLocation(node, xLoc, yLoc);
                xLoc += xAxis;
            }

            yAxis = expanded.Height / 2 / (dicVert[3].Count + 1);
            xLoc = top1 + expanded.Width - width;
            yLoc = middleY + yAxis;
            foreach (Node node in dicVert[3])
            {
                graph.SetLocation(node, xLoc, yLoc);
                yLoc += yAxis;
            }
        }
    }
}
