/*
 * Adds VRRP-specific access to VRRPMonitoringData on top of the generic monitoring data handler.
 * Interfaces exposes the data's own interface list, and AddInterface appends new entries to it.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class VRRPMonitoringDataHandler : MonitoringDataHandler<VRRPMonitoringData>
    {
        public VRRPMonitoringDataHandler(VRRPMonitoringData data) : base(data) { }

        public List<VRRPInterfaceMonitoringData> Interfaces
        {
            // Returns the list reference itself, so changes made through it change the wrapped
            // data.
            get { return Data.Interfaces; }
        }

        public void AddInterface(Address elementAddress, Address vrfAddress, Address interfaceAddress, string virtualIPAddress, int groupId, FullPropertyIdentifier propState,
            FullPropertyIdentifier propBecomeMaster, FullPropertyIdentifier propAdvertiseRcvd, FullPropertyIdentifier propAdvertiseIntervalErrors, FullPropertyIdentifier propAuthFailures,
            FullPropertyIdentifier propAuthTypeMismatch, FullPropertyIdentifier propVirtualMacAddress)
        {
            // Appends without checking for duplicates; the same arguments passed twice give two
            // entries.
            Interfaces.Add(new VRRPInterfaceMonitoringData(elementAddress, vrfAddress, interfaceAddress, virtualIPAddress, groupId, propState, propBecomeMaster, propAdvertiseRcvd,
                propAdvertiseIntervalErrors, propAuthFailures, propAuthTypeMismatch, propVirtualMacAddress));
        }
    }
}
