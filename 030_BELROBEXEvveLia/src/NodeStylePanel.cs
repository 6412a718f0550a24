/*
 * Previews a picked node on one internal placeholder node and builds a separate node for dragging.
 * ApplyItem copies the picked node's tag and style onto the placeholder, replaces its labels with
 * one label below it showing the tag's DisplayName, and refits the view.
 */
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Geometry;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class NodeStylePanel : StylePanel<INode>
    {
        private readonly INode dummyNode;
        private readonly SizeD defaultDragSize = new SizeD(600,600);

        public NodeStylePanel()
        {
            // The placeholder is created once, at (10, 10), 90 wide and 0 high, and is reused for
            // every preview.
            dummyNode = PanelGraphControl.Graph.CreateNode(new RectD(10, 10, 90, 0));
            PanelGraphControl.FitContent();
        }

        protected override void ApplyItem(INode node)
        {
            if (node == null)
            {
                return;
            }
            dummyNode.Tag = node.Tag;
            // Labels are removed from index 0 until none are left, which clears the previous
            // preview's label.
            while (dummyNode.Labels.Count > 0)
            {
                PanelGraphControl.Graph.Remove(dummyNode.Labels[0]);
            }
            var customTag = node.Tag as ModelItemTag;
            if (customTag != null)
            {
                PanelGraphControl.Graph.AddLabel(dummyNode, ExteriorLabelModel.South, customTag.DisplayName);
            }
            PanelGraphControl.Graph.SetStyle(dummyNode, node.Style);
            PanelGraphControl.FitContent();
        }

        protected override INode PrepareForDrag(INode item)
        {
            if (item == null)
            {
                // A null item still yields an empty SimpleNode rather than null.
                return new SimpleNode();
            }
            // The drag node has the "DragNodeTemplate" style, a 600 by 600 layout at the origin
            // and the item's tag.
            var nodeStyle = new NodeControlNodeStyle("DragNodeTemplate");
            var result = new SimpleNode
            {
                Style = nodeStyle,
                Layout = new MutableRectangle(PointD.Origin, defaultDragSize)
            };
            result.Tag = item.Tag;
            return result;
        }     
    }
}
