/*
 * Carries what IGMP fills in before asking an IGMP-enabled element for an unload scenario: node
 * address, interface and VRF ids, and the last-instance flags.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public class IgmpCreateHelper : IIgmpHelper
    {
        public IgmpCreateHelper()
        {
        }

        public Address NodeAddress { get; set; }
        public int InterfaceId { get; set; }
        public int VRFId { get; set; }
        public bool IsLastIgmpInstanceOnVrf { get; set; }
        public bool IsLastIgmpInstanceOnVrfOwner { get; set; }

        public IgmpCreateHelper(Address nodeAddress)
        {
            NodeAddress = nodeAddress;
        }
    }
}
