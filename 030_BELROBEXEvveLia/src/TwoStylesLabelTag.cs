/*
 * Label tag that adds a relative point for the detail style, a visibility flag and a label model
 * parameter; the constructor leaves all three unset.
 */
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class TwoStylesLabelTag : DefaultLabelTag
    {
        public PointD RelativePointInDetailStyle { get; set; }

        public bool LabelIsVisible { get; set; }

        public ILabelModelParameter LabelModelParameter { get; set; }

        public TwoStylesLabelTag(ILabelStyle defaultLabelStyle) : base(defaultLabelStyle)
        {
        }
    }
}
