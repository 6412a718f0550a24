/*
 * Link tag with its own two-value status enum and a selection flag. GetCopy keeps the style and
 * status but binds another element. Equality and hashing both go by element address, so two tags
 * for one address count as one in sets and dictionaries. ItsElement must be set on both tags
 * before they are compared.
 */
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class LargeNetworkLinkTag : DefaultLinkTag
    {
        public enum EnumEdgeStatus
        {
            eDisabled,
			eLinkStatus
        }
        public EnumEdgeStatus EdgeStatus { get; set; }
        public bool IsSelected { get; set; }

        public LargeNetworkLinkTag(IEdgeStyle typeStyle, EnumEdgeStatus edgeStatus)
            : base(typeStyle)
        {
            EdgeStatus = edgeStatus;
        }

        public override DefaultLinkTag GetCopy(IElement element)
        {
            return new LargeNetworkLinkTag(DefaultLinkStyle, EdgeStatus)
            {
                ItsElement = element
            };
        }

        public override bool Equals(object obj)
        {
            var other = obj as LargeNetworkLinkTag;
            if (other == null)
            {
                return false;
            }
            return ItsElement.ElementAddress.Equals(other.ItsElement.ElementAddress);
        }

        public override int GetHashCode()
        {
            return ItsElement.ElementAddress.GetHashCode();
        }
    }
}
