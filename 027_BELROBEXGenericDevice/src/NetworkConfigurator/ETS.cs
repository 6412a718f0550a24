/*
 * ETS is a generic device that can also act as an external device in a redundant gigabit ethernet
 * ring. Given a ring id, it builds the list of property identifiers to read for that ring's status
 * on this device. Each identifier names this device's Address, the
 * RedundantGigabitEthernetRingStatusTable table, one column, and the ring id as text.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.MRP;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.GenericDevice.NetworkConfigurator
{
    public class ETS : GenericDevice, IRGERPExternalDevice
    {
        public ETS(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IRGERPExternalDevice reference. For example, ring id 3 gives nine identifiers, each
        /// carrying "3".
        /// </summary>
        List<FullPropertyIdentifier> IRGERPExternalDevice.GetProperties(int ringId)
        {
            return new List<FullPropertyIdentifier>()
            {
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RingStatusId", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "DeviceRole", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RingPortList1", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RingPortList2", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RingStatus", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RmMac", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "BlockedPort", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RoleTransitionCount", ringId.ToString()),
                new FullPropertyIdentifier(Address, "RedundantGigabitEthernetRingStatusTable", "RingStateTransitionCount", ringId.ToString()),
            };
        }
    }
}
