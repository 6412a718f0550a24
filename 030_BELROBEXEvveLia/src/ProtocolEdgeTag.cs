/*
 * Edge tag for a protocol element, holding a bus-end flag, a label position, a bus length and
 * tooltip text. The tooltip shown is exactly the ToolTip property.
 */
using yWorks.Canvas.Geometry.Structs;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ProtocolEdgeTag : ModelItemTag
    {
        public bool BusEnd { get; set; }
        
        public PointD LabelPosition { get; set; }
        
        public double BusLength { get; set; }

        public string ToolTip { get; set; }

        public ProtocolEdgeTag(IElement element) : base(element)
        {
        }

        protected override string GetToolTipText()
        {
            return ToolTip;
        }
    }
}
