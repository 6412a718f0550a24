/*
 * Layout stage that runs its core layouter first. It then removes all bends from each edge whose
 * RouteEdgeDpKey provider value is true, so those edges run straight between their endpoints. Only
 * the flagged edges lose the routing the core produced.
 */
namespace BELROBEX.EvveLia
{
    using System.Linq;

    using yWorks.yFiles.Algorithms;
    using yWorks.yFiles.Layout;

    /// <summary>
    ///     Handle EdgeVO with route=1 style, set these edges with strainght lines after the layout is finished
    /// </summary>
    public class StraightEdgeLayouter : AbstractLayoutStage
    {
        public StraightEdgeLayouter()
            : base()
        {
        }

        public StraightEdgeLayouter(ILayouter coreLayouter)
            : base(coreLayouter)
        {
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            DoLayoutCore(graph);

            // The provider is looked up after the core layout, so a missing provider leaves every
            // core route unchanged.
            IDataProvider routeEdgeDataProvider = (graph as Graph).GetDataProvider(RouteEdgeDpKey);
            if (routeEdgeDataProvider == null)
                {
                return;
                }

            foreach (Edge edge in graph.Edges.Where(e => routeEdgeDataProvider.GetBool(e)))
                {
                    // Setting an empty path overwrites whatever route the core layouter gave this
                    // edge.
                    graph.SetPoints(edge, yWorks.yFiles.Algorithms.Geometry.YPointPath.EmptyPath);
                }
        }

        #region Inner Types

        /// <summary>
        /// Callers register an edge data provider on the graph under this key to choose which edges
        /// get straightened.
        /// </summary>
        public static readonly object RouteEdgeDpKey = "RouteEdgeDpKey";

        #endregion
    }
}
