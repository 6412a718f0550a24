/*
 * Wraps an IgmpSnoopingMonitoringData object for one VLAN service and gives it typed getters,
 * setters and add methods. Every read and write goes straight through to the wrapped Data. The
 * list properties return the data's own list instances, so the Add methods change the wrapped
 * object directly. The forward mode is stored as an int and cast to
 * IGMPMulticastForwardModeProperty.Values on read.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class IgmpSnoopingMonitoringDataHandler : MonitoringDataHandler<IgmpSnoopingMonitoringData>
    {
        public IgmpSnoopingMonitoringDataHandler(IgmpSnoopingMonitoringData data)
            : base(data)
        {}
        /// <summary>
        /// C# enum casts do not validate, so an int with no matching member is returned unchanged
        /// as that numeric value.
        /// </summary>
        public IGMPMulticastForwardModeProperty.Values ForwardMode { get { return (IGMPMulticastForwardModeProperty.Values)Data.ForwardMode; } }
        public Address VlanServiceAddress { get { return Data.VlanServiceAddress; } }
        public List<IgmpSnoopingMonitoringDataPort> Ports { get { return Data.Ports; } }
        public List<IgmpSnoopingMonitoringDataModule> Modules { get { return Data.Modules; } }
        public List<IgmpSnoopingMonitoringMulticastData> MultiCastForwardEntries { get { return Data.MulticastForwardEntries; } }

        /// <summary>
        /// Stores the raw int with no range check. ForwardMode reads it back.
        /// </summary>
        public void SetForwardMode(int forwardMode)
        {
            Data.ForwardMode = forwardMode;
        }

        public void SetVlanService(Address vlanServiceAddress)
        {
            Data.VlanServiceAddress = vlanServiceAddress;
        }

        /// <summary>
        /// Appends on every call, so adding the same port twice gives two entries.
        /// </summary>
        public void AddPort(Address portAddress, int portHardwareNumber, bool isStaticRouterPort)
        {
            Ports.Add(new IgmpSnoopingMonitoringDataPort(portAddress, portHardwareNumber, isStaticRouterPort));
        }

        /// <summary>
        /// Apart from cardAddress, the twenty arguments are property identifiers, one for each
        /// counter or port list of the card. They are passed through to the module constructor in
        /// exactly this order.
        /// </summary>
        public void AddModule(Address cardAddress,
                              FullPropertyIdentifier rxGenQryProp,
                              FullPropertyIdentifier rxGrpQryProp,
                              FullPropertyIdentifier rxGrpSrcQryProp,
                              FullPropertyIdentifier rxAsmRepsProp,
                              FullPropertyIdentifier rxSsmRepProp,
                              FullPropertyIdentifier rxSsmAllowMsgsProp,
                              FullPropertyIdentifier rxSsmBlockMsgsProp,
                              FullPropertyIdentifier rxAsmLeavesProp,
                              FullPropertyIdentifier txGenQryProp,
                              FullPropertyIdentifier txGrpQryProp,
                              FullPropertyIdentifier txGrpSrcQryProp,
                              FullPropertyIdentifier txAsmRepProp,
                              FullPropertyIdentifier txSsmRepsProp,
                              FullPropertyIdentifier txAsmLeavesProp,
                              FullPropertyIdentifier unsuccessJoinsProp,
                              FullPropertyIdentifier activeJoinsProp,
                              FullPropertyIdentifier activeGroupsProp,
                              FullPropertyIdentifier droppedPkgsProp,
                              FullPropertyIdentifier routerPortListProp,
                              FullPropertyIdentifier blockedPortListProp)
        {
            // All arguments after the address share one type. If two are swapped the code still
            // compiles but stores the identifiers under the wrong fields, so the order must match
            // the constructor's parameters.
            Modules.Add(new IgmpSnoopingMonitoringDataModule(cardAddress,
                                                             rxGenQryProp,
                                                             rxGrpQryProp,
                                                             rxGrpSrcQryProp,
                                                             rxAsmRepsProp,
                                                             rxSsmRepProp,
                                                             rxSsmAllowMsgsProp,
                                                             rxSsmBlockMsgsProp,
                                                             rxAsmLeavesProp,
                                                             txGenQryProp,
                                                             txGrpQryProp,
                                                             txGrpSrcQryProp,
                                                             txAsmRepProp,
                                                             txSsmRepsProp,
                                                             txAsmLeavesProp,
                                                             unsuccessJoinsProp,
                                                             activeJoinsProp,
                                                             activeGroupsProp,
                                                             droppedPkgsProp,
                                                             routerPortListProp,
                                                             blockedPortListProp));
        }

        /// <summary>
        /// This overload always appends, even when an equal entry is already present.
        /// </summary>
        public void AddMulticastForwardEntry(Address portAddress, int vlanId, string sourceAddress, string groupAddress)
        {
            MultiCastForwardEntries.Add(new IgmpSnoopingMonitoringMulticastData(portAddress, vlanId, sourceAddress, groupAddress));
        }
        /// <summary>
        /// Unlike the overload above, this one goes through AddIfNotInList. Passing the same entry
        /// twice therefore leaves it in the list only once, judged by that helper's comparison.
        /// </summary>
        public void AddMulticastForwardEntry(IgmpSnoopingMonitoringMulticastData data)
        {
            MultiCastForwardEntries.AddIfNotInList(data);
        }

    }
}
