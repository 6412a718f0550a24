/*
 * Element tag for a group node with an opacity. ItsGroupNode returns the element as a GroupNode,
 * or null for any other element type. New tags are flagged for re-rendering and show no tooltip.
 */
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class GroupNodeTag : DefaultElementTag
    {
        public double Opacity { get; set; }

        public GroupNode ItsGroupNode
        {
            get { return ItsElement as GroupNode; }
        }

        public GroupNodeTag(IDefaultNodeStyle nodeStyle, bool nodeEnabledStatus, bool showElementStatus, double opacity = 1.0) : base(nodeStyle)
        {
            NodeEnabledStatus = nodeEnabledStatus;
            ShowElementStatus = showElementStatus;
            Opacity = opacity;
            ReRenderElement = true;
        }

        public override DefaultElementTag GetCopy(IElement element)
        {
            // The copy keeps the style, both status flags and the opacity, but is bound to the
            // given element.
            return new GroupNodeTag(DefaultNodeStyle, NodeEnabledStatus, ShowElementStatus, Opacity)
            {
                Opacity = Opacity,
                ItsElement = element
            };
        }

        public override bool ShowToolTip
        {
            get { return false; }
        }
    }
}
