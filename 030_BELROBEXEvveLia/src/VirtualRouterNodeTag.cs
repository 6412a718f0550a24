/*
 * Node tag whose tooltip text starts as the element name and can be replaced. An info brush can be
 * turned on and off, and each change flags the node for re-rendering.
 */
using System.Windows.Media;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class VirtualRouterNodeTag : ModelItemTag
    {
        public Brush InfoBrush { get; private set; }
        public bool InfoBrushEnabled { get; private set; }

        public bool Highlight { get; set; }

        public string LayoutInfo { get; set; }

        public string ToolTipText { get; set; }   

        public VirtualRouterNodeTag(IElement element) : base(element)
        {
            ToolTipText = element.GetElementName();
        }

        public void SetInfoBrush(Brush brush)
        {
            InfoBrush = brush;
            InfoBrushEnabled = true;
            ReRenderElement = true;
        }

        protected override string GetToolTipText()
        {
            return ToolTipText;
        }

        public void ClearInfoBrush()
        {
            // Clearing keeps the last brush but disables it, so readers must check
            // InfoBrushEnabled before using InfoBrush.
            InfoBrushEnabled = false;
            ReRenderElement = true;
        }
    }
}
