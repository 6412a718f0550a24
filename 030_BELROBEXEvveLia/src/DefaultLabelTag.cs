/*
 * Base label tag that stores a label style. GetCopy builds a new tag with the same style for
 * another element and names it by that element's address.
 */
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class DefaultLabelTag : ModelItemTag
    {
        public ILabelStyle LabelStyle { get; set; }

        public DefaultLabelTag(ILabelStyle labelStyle)
        {
            LabelStyle = labelStyle;
        }

        public virtual DefaultLabelTag GetCopy(IElement element)
        {
            return new DefaultLabelTag(LabelStyle)
            {
                ItsElement = element,
                ItsName = element.ElementAddress.ToString()
            };
        }
    }
}
