/*
 * Controls how nodes may be moved into other group nodes: nodes tagged HierarchyNodeTag or
 * GroupNodeTag are refused, and every allowed reparent runs with automatic group-bounds adjustment
 * switched off.
 */
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class MyReparentNodeHandler : ReparentNodeHandler
    {
        public override bool CanReparent(IInputModeContext context, INode node)
        {
            if (node.Tag is HierarchyNodeTag)
            {
                return false;
            }
            if (node.Tag is GroupNodeTag)
            {
                return false;
            }
            return true;
        }

        public override void Reparent(IInputModeContext context, INode node, INode newParent)
        {
            IGroupedGraph groupedGraph = context.GetGroupedGraph();
            bool autoAdjustGroupNodeBounds = groupedGraph.AutoAdjustGroupNodeBounds;
            // The previous auto-adjust value is saved first and written back after SetParent, so
            // the parent keeps its bounds and the graph's setting is left as it was.
            groupedGraph.AutoAdjustGroupNodeBounds = false;
            groupedGraph.SetParent(node, newParent);
            groupedGraph.AutoAdjustGroupNodeBounds = autoAdjustGroupNodeBounds;
        }
    }
}
