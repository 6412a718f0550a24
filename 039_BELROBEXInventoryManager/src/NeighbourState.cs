using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Reacts to neighbour state changes on a link end point: clears cached IP data, moves unknown
    /// nodes to Connecting and asks the entry point to re-evaluate its state.
    /// </summary>
    public class NeighbourStateMeasuredValue : StatePropertyMeasuredValueIM<int>
    {
        readonly ILinkEndPoint endpoint;

        public NeighbourStateMeasuredValue(ILinkEndPoint endpoint)
        {
            this.endpoint = endpoint;
        }

        protected override void PostSetAction(int oldValue, int newValue)
        {
            //cache file maybe cannot resolve ip address, so setting nodeIp to null, it will be resolved again in Ipresolver
            if (oldValue == (int)NeighbourState.Values.ConfiguredPresentNoIp || oldValue == (int)NeighbourState.Values.UnconfiguredPresentNoIp)
            {
                // Leaving either NoIp state means the neighbour IP may now be resolvable, so
                // cached IP values are dropped and resolved again.
                endpoint.InvalidateCachedIpProperties();
            }

            var nodes = endpoint.Nodes;
            //update ConnectionState
            foreach (var node in nodes)
            {
                // Only nodes in Unknown are moved; nodes that already have a connection state are
                // left alone.
                if (node.ConnectionState == NodeConnectionState.Values.Unknown)
                    node.ConnectionState = NodeConnectionState.Values.Connecting;
            }

            //Finally also notify the EntryPoint (SNMPLink) that it needs to re-evaluate it's StateColor
            //this has to go over entrypoint since the call propagates from the nodes.
            var ep = endpoint.GetParent<IEntryPoint>();
            // Must go through the entry point because state colour propagates upward from the
            // nodes; the log is written only when the entry point's state actually changed.
            if (ep.EntryPointStateHelper.NotifyChildrenStateChange(nodes))
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, String.Format("EntryPoint {0} state change to {1} because Neighbour State Changed to {2} on {3}", ep, ep.MyPollState, (NeighbourState.Values)newValue, endpoint));

            // Called last so listeners see the updated node and entry point states.
            endpoint.NotifyNeighbourStateChanged();
        }
    }

    public class NeighbourStateProperty : Indication<int>
    {
        public NeighbourStateProperty(INetworkElementIM parent) : base
                        (
                            parent,
                            new NeighbourState(),
                            new NeighbourStateSNMP(),
                            new NeighbourStateMeasuredValue((ILinkEndPoint)parent)
                        )
        {
        }

        /// <summary>
        /// Called for both get responses and traps; the ints are cast to enum values only so the
        /// log output is readable.
        /// </summary>
        protected override void PostUpdateSnmpValueAction(int newMeasuredValue, int oldValue)
        {
            PostUpdateSnmpValueAction((NeighbourState.Values)newMeasuredValue, (NeighbourState.Values)oldValue);
        }

        /// <summary>
        /// Action after receiving a NeighbourState Property via Snmp in getResponse or trap.
        /// Logs the change and notifies the parent element that a trap was received.
        /// </summary>
        /// <param name="newMeasuredValue"></param>
        /// <param name="oldValue"></param>
        private void PostUpdateSnmpValueAction(NeighbourState.Values newMeasuredValue, NeighbourState.Values oldValue)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, String.Format("NeighbourState trap received for {0}: {1} -> {2}", ParentElement.GetElementAddress(), oldValue, newMeasuredValue));
            (Parent as ISNMPElement).NotifyTrapReceived(ParentElement, ParentElement);
        }
    }

    /// <summary>
    /// Property implementation class for the state property
    /// </summary>
    /// 
    /// See also:
    /// 
    /// <see cref="Values"/>
    public class NeighbourState : IPropertyImplementationCommon<int>
    {

        /// <summary>
        /// Declaration of Enum-values for the state property
        /// </summary>
        public enum Values
        {
            /// <summary>Graphical element has an invalid state.</summary>
            Invalid = 0,

            /// <summary>Graphical element is unconfigured or not present.</summary>
            UnconfiguredNotPresent = 1,

            /// <summary>Graphical element is configured but not present.</summary>
            ConfiguredNotPresent = 2,

            /// <summary>Graphical element is unconfigured but there's an unknown element present</summary>
            UnconfiguredUnknownPresent = 3,

            /// <summary>Graphical element is configured and it is present.</summary>
            ConfiguredPresent = 4,

            /// <summary>Graphical element is configured but there's an another element present</summary>
            ConfiguredUnknownPresent = 5,

            /// <summary>Unconfigured and ip address of remote neighbour prevents from termination</summary>
            UnconfiguredPresentNoIp = 6,

            /// <summary>Configured and ip address of remote neighbour prevents from presence check</summary>
            ConfiguredPresentNoIp = 7,

            /// <summary>Configured but not used.</summary>
            ConfiguredNotUsed = 8,            
        }

        /// <summary>
        /// Built once per type; every enum member needs an entry here or the GUI has no text for
        /// it.
        /// </summary>
        static Dictionary<int, string> enumToString = new Dictionary<int, string> {
            {(int)Values.Invalid,                       GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_Invalid", ModuleType.InventoryManager)},
            {(int)Values.UnconfiguredNotPresent,        GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredNotPresent", ModuleType.InventoryManager)},
            {(int)Values.ConfiguredNotPresent,          GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredNotPresent", ModuleType.InventoryManager)},
            {(int)Values.UnconfiguredUnknownPresent,    GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredUnknownPresent", ModuleType.InventoryManager)},
            {(int)Values.ConfiguredPresent,             GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredPresent", ModuleType.InventoryManager)},
            {(int)Values.ConfiguredUnknownPresent,      GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredUnknownPresent", ModuleType.InventoryManager)},
            {(int)Values.UnconfiguredPresentNoIp,       GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_UnconfiguredPresentNoIp", ModuleType.InventoryManager)},
            {(int)Values.ConfiguredPresentNoIp,         GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredPresentNoIp", ModuleType.InventoryManager)},
            {(int)Values.ConfiguredNotUsed,             GuiTranslation.Translate("BELROBEX.InventoryManager.NeighbourState+Values_ConfiguredNotUsed", ModuleType.InventoryManager)},            
        };

        public override Dictionary<int, string> GetEnums()
        {
            return enumToString;
        }

        public override PropertyType GetPropertyType() { return PropertyType.Indication; } 
    }

    public class NeighbourStateSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4 of the interfaces table.
            return DcnNetworkInterfacesTable.Oid + ".1.4.";
        }

        public override SNMPType GetSNMPType() { return SNMPType.Gauge; }
    }     
}
