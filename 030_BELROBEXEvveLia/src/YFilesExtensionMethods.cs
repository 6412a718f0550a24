/*
 * Layout-graph helper that reports whether two edges' routed paths cross. It tests every segment
 * of one edge's path against every segment of the other's, and returns true at the first pair with
 * an intersection point.
 */
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Layout;

namespace BELROBEX.EvveLia
{
    public static class YFilesExtensionMethods
    {
        public static bool Intersects(this Edge edge, Edge otherEdge, LayoutGraph graph)
        {
            var edgePath = graph.GetPath(edge);
            var otherEdgePath = graph.GetPath(otherEdge);

            for (int n = 0; n < edgePath.LineSegmentCount; n++)
            {
                for (int m = 0; m < otherEdgePath.LineSegmentCount; m++)
                {
                    // Any non-null intersection counts, including a shared endpoint.
                    if (LineSegment.GetIntersection(edgePath.GetLineSegment(n), otherEdgePath.GetLineSegment(m)) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
