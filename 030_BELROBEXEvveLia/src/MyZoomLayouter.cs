/*
 * Shifts the whole graph so that the source of the first edge flagged true by the "NewCenterEdge"
 * provider has its location at the origin; a source at (250, -80) moves every node by (-250, 80).
 * Without the provider or a flagged edge, nothing moves.
 */
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Util.Geom;
using YPoint = yWorks.yFiles.Algorithms.Geometry.YPoint;

namespace BELROBEX.EvveLia
{
    public class MyZoomLayouter : yWorks.yFiles.Layout.ILayouter
    {
        #region ILayouter Members

        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            //把上次点击的节点固定在之前的位置上
            IDataProvider edgeProvider = graph.GetDataProvider("NewCenterEdge");

            if (edgeProvider != null)
            {
                foreach (Edge edge in graph.Edges)
                {
                    if (edgeProvider.GetBool(edge)) //新中心点连接线，设置固定的对象
                    {
                        YPoint point = graph.GetLocation(edge.Source);
                        YPoint point2 = graph.GetLocation(edge.Target);

                        LayoutTool.GetBoundingBox(graph, graph.GetNodeCursor(), graph.GetEdgeCursor());

                        // MoveSubgraph takes a node cursor here, so nodes and their edges are
                        // shifted to bring the source location to the origin.
                        LayoutTool.MoveSubgraph(graph, graph.GetNodeCursor(), -point.X, -point.Y);
                        // Only the first flagged edge is used; later flagged edges are ignored.
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
