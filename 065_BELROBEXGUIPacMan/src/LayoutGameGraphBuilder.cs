using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BELROBEX.GUIModel;

namespace BELROBEX.GUI.PacMan
{
    /// <summary>
    /// Builds the level from a stored network view layout: each node of the layout becomes a game
    /// node, each link (its points run from the source port through the bends to the target port)
    /// a game link between the nodes at its ends. No layout gives an empty graph.
    /// </summary>
    internal class LayoutGameGraphBuilder : IGameGraphBuilder
    {
        private readonly GraphLayoutInfo layout;

        public LayoutGameGraphBuilder(GraphLayoutInfo layout)
        {
            this.layout = layout;
        }

        public GameGraph BuildGameGraph(DrawingVisual parentVisual)
        {
            GameGraph gameGraph = new GameGraph(parentVisual);
            if (layout == null)
            {
                return gameGraph;
            }

            foreach (GraphLayoutInfo.NodeLayoutData nodeData in layout.NodeData.Values)
            {
                gameGraph.Nodes.Add(new GameGraphNode(nodeData.Position, new Size(nodeData.Size.X, nodeData.Size.Y)));
            }

            foreach (List<Point> points in layout.LinkBendPoints.Values)
            {
                if (points.Count < 2 || gameGraph.Nodes.Count == 0)
                {
                    continue;
                }

                GameGraphNode sourceNode = GetNodeAt(gameGraph, points[0]);
                GameGraphNode targetNode = GetNodeAt(gameGraph, points[points.Count - 1]);
                gameGraph.Links.Add(new GameGraphLink(sourceNode, targetNode, points.Skip(1).Take(points.Count - 2).ToList()));
            }

            return gameGraph;
        }

        /// <summary>
        /// The node whose rectangle holds the port, else the node whose center is closest
        /// </summary>
        private static GameGraphNode GetNodeAt(GameGraph gameGraph, Point port)
        {
            return gameGraph.Nodes.FirstOrDefault(n => new Rect(n.TopLeftPosition, n.Size).Contains(port))
                ?? gameGraph.Nodes.OrderBy(n => n.CenterPosition.Distance(port)).First();
        }
    }
}
