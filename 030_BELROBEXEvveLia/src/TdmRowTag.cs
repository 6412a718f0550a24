/*
 * Row tag that stores a TDM element's settings for a grid, including a group of hitless switching
 * values: the connection used, its VLAN id, buffer count and timeout. The constructor sets none of
 * them, so each starts at its type's default (0, false or null) until the caller assigns it, and
 * no change notices are raised.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class TdmRowTag : ElementRowTag
    {
        public TdmDefines.TdmType TdmType
        {
            get;
            set;
        }

        public bool HitlessSwitching
        {
            get;
            set;
        }

        public Address UsedConnectionForHitlessSwitching
        {
            get;
            set;
        }

        public int UsedVlanId
        {
            get;
            set;
        }

        public int UsedVlanIdForHitlessSwitching
        {
            get;
            set;
        }

        public int NumberOfFramesPerPacket
        {
            get;
            set;
        }

        public int PacketDelayVariation
        {
            get;
            set;
        }

        public bool ShortHaulLink
        {
            get;
            set;
        }

        public int NumberOfBuffersForHitlessSwitching
        {
            get;
            set;
        }

        public int HitlessSwitchingTimeout
        {
            get;
            set;
        }

        public TdmRowTag(IElement element) :
            base(element)
        {
        }
    }
}
