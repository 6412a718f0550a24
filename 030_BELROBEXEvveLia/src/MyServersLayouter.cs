/*
 * Reshapes edges of a server view by name: edges tagged through "AllEdgesInServerMiniApp" whose
 * ModelItemTag name matches one of the four constants get their bends cleared and, where needed,
 * two new bends, while node positions stay untouched. Primary edges run straight unless a
 * redundant edge exists; in that case they bend above their ends, and the redundant edges bend
 * below.
 */
using System;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Util.Geom;

namespace BELROBEX.EvveLia
{
    public class MyServersLayouter : ILayouter
    {
        /// <summary>
        /// DoLayout matches these names exactly; the two redundant names also contain "Redundant",
        /// which is the text the redundancy check searches for.
        /// </summary>
        public const string XTRAN_SOUCRE_EDGE = "XtranSourceEdge";
        public const string XTRAN_TARGET_EDGE = "XtranTargetEdge";

        public const string REDUNDANT_XTRAN_SOUCRE_EDGE = "RedundantXtranSourceEdge";
        public const string REDUNDANT_XTRAN_TARGET_EDGE = "RedundantXtranTargetEdge";
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {


            IDataProvider nodeTag = graph.GetDataProvider("AllNodesInServerMiniApp");
            IDataProvider edgeTag = graph.GetDataProvider("AllEdgesInServerMiniApp");

            // Both providers must exist, though only the edge provider is read.
            if (nodeTag != null && edgeTag != null)
            {
                bool withRedundancy = false;

                //判断是否带有备用链路
                foreach (Edge edge in graph.Edges)
                {
                    // This first pass must finish before any rerouting, because whether primary
                    // edges bend depends on every edge: any tag name containing "Redundant" sets
                    // withRedundancy.
                    ModelItemTag tag = edgeTag.Get(edge) as ModelItemTag;
                    if (tag != null && tag.ItsName.Contains("Redundant"))
                    {
                        withRedundancy = true;
                    }
                }
                foreach (Edge edge in graph.Edges)
                {
                    ModelItemTag tag = edgeTag.Get(edge) as ModelItemTag;
                    if (tag != null)
                    {
                        if (tag.ItsName.Equals(XTRAN_SOUCRE_EDGE))
                        {
                            graph.GetEdgeLayout(edge).ClearPoints();
                            // Bends sit 100 in from each end and 30 above the end points; a source
                            // point (0,100) and target (500,100) give bends (100,70) and (400,70).
                            if (withRedundancy)
                            {
                                graph.GetEdgeLayout(edge).AddPoint(graph.GetSourcePointAbs(edge).X + 100, graph.GetSourcePointAbs(edge).Y - 30);
                                graph.GetEdgeLayout(edge).AddPoint(graph.GetTargetPointAbs(edge).X - 100, graph.GetTargetPointAbs(edge).Y - 30);
                            }
                        }
                        else if (tag.ItsName.Equals(XTRAN_TARGET_EDGE))
                        {
                            // Routed the same way as the source edge kind.
                            graph.GetEdgeLayout(edge).ClearPoints();
                            if (withRedundancy)
                            {
                                graph.GetEdgeLayout(edge).AddPoint(graph.GetSourcePointAbs(edge).X + 100, graph.GetSourcePointAbs(edge).Y - 30);
                                graph.GetEdgeLayout(edge).AddPoint(graph.GetTargetPointAbs(edge).X - 100, graph.GetTargetPointAbs(edge).Y - 30);
                            }
                        }
                        else if (tag.ItsName.Equals(REDUNDANT_XTRAN_SOUCRE_EDGE))
                        {
                            graph.GetEdgeLayout(edge).ClearPoints();
                            // Redundant edges always bend 30 below instead, giving (100,130) and
                            // (400,130) for the same ends, so they stay clear of the primary
                            // edge's bends.
                            graph.GetEdgeLayout(edge).AddPoint(graph.GetSourcePointAbs(edge).X + 100, graph.GetSourcePointAbs(edge).Y + 30);
                            graph.GetEdgeLayout(edge).AddPoint(graph.GetTargetPointAbs(edge).X - 100, graph.GetTargetPointAbs(edge).Y + 30);
                        }
                        else if (tag.ItsName.Equals(REDUNDANT_XTRAN_TARGET_EDGE))
                        {
                            graph.GetEdgeLayout(edge).ClearPoints();
                            graph.GetEdgeLayout(edge).AddPoint(graph.GetSourcePointAbs(edge).X + 100, graph.GetSourcePointAbs(edge).Y + 30);
                            graph.GetEdgeLayout(edge).AddPoint(graph.GetTargetPointAbs(edge).X - 100, graph.GetTargetPointAbs(edge).Y + 30);
                        }
                    }
                }


            }
        }
    }
}
