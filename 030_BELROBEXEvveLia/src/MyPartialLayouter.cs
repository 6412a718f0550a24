/*
 * Partial layout stage that places nodes with ServicePortPartialInRingLayouter as its inner core
 * and routes the connecting edges organically. CanLayout and DoLayout delegate to the
 * PartialLayouter.
 */
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Partial;

namespace BELROBEX.EvveLia
{
 public class MyPartialLayouter : AbstractLayoutStage
    {
        public MyPartialLayouter(int nodeDistance = 30)
        {
           var servicePortLayouter = new ServicePortPartialInRingLayouter();

            // Components are assigned by the customized strategy and are not packed. Orientation
            // is auto-detected, and fixed groups keep their size. nodeDistance defaults to 30.
            var layouter = new PartialLayouter
            {
                CoreLayouter = servicePortLayouter,
                EdgeRoutingStrategy = EdgeRoutingStrategy.Organic,
                MinimalNodeDistance = nodeDistance,
                FixedGroupResizingEnabled = false,
                LayoutOrientation = LayoutOrientation.AutoDetect,
                ConsiderNodeAlignment = false,
                PackComponents = false,
                ComponentAssignmentStrategy = ComponentAssignmentStrategy.Customized
            };
            CoreLayouter = layouter;
        }

 
        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            DoLayoutCore(graph);
        }
    }
}
