/*
 * Label tag that keeps a BaseControl reference, set in the constructor and replaceable later, next
 * to the label style held by DefaultLabelTag.
 */
using System.Windows.Media.Effects;
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class BaseControlLabelTag : DefaultLabelTag
    {
        public BaseControl BaseControlTest { get; set; }

        public BaseControlLabelTag(ILabelStyle labelStyle, BaseControl baseControl) : base(labelStyle)
        {
            BaseControlTest = baseControl;
        }
    }
}
