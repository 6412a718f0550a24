/*
 * Label tag with a three-value status. It always shows its own tooltip, VrfToolTip, never one
 * taken from its owner, and places it 20 units right of and below the label anchor.
 */
using System.Windows;
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class VrfLabelTag : ModelItemTag
    {
        public enum EnumVrfLabelStatus
        {
            eVrfNotUsed, eVrfUsed, eQuerier
        }
        public EnumVrfLabelStatus LabelStatus { get; set; }

        public string VrfToolTip { get; set; }

        /// <summary>
        /// The status defaults to not used.
        /// </summary>
        public VrfLabelTag(EnumVrfLabelStatus status = EnumVrfLabelStatus.eVrfNotUsed)
        {
            LabelStatus = status;
        }

        protected override string GetToolTipText()
        {
            return VrfToolTip;
        }

        public override bool ShowToolTip
        {
            get
            {
                return true;
            }
        }

        public override bool ShowLabelToolTipFromOwner
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A label anchored at (100, 50) puts the tooltip corner at (120, 70); an item that is not
        /// a label gets (0, 0).
        /// </summary>
        protected override Point GetToolTipPosition(AutomatableGraphControl graphControl, IModelItem modelItem, double toolTipWidth, double toolTipHeight)
        {
            var label = modelItem as ILabel;
            if (label != null)
            {
                var x = label.Layout.AnchorX + 20;
                var y = label.Layout.AnchorY + 20;
                return new Point(x, y);
            }
            return new Point();
        }

    }
}
