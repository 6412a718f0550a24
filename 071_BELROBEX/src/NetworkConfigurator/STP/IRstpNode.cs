using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.STP
{
    /// <summary>
    /// Interface to access a node element.
    /// </summary>
    public interface IRstpNode : INode
    {
        Scenario UnloadMstInstance(int instanceId, List<int> portsToIgnore);
        Scenario SetBridgeId(int bridgeId, int instanceId);
        Scenario SetRegion(string name);
        Scenario SetCompatibility(MstpProtocolType.Values compatibility);
        Scenario SetForwardTime(int forwardTime);
        Scenario SetHelloTime(int helloTime);
        /// <summary>
        /// Per-port overload, beside the node-wide hello time above.
        /// </summary>
        Scenario SetHelloTime(IRstpPort port, int helloTime);
        Scenario SetMaxAging(int maxAging);
        Scenario SetRevision(int revision);
        /// <summary>
        ///     Sets the <see cref="bool" /> <paramref name="enabled" /> flag for a port to inhibit spanning-tree event.
        /// </summary>
        /// <param name="port">The <see cref="INCPort" />.</param>
        /// <param name="mstInstanceId">The msti instance id (-1 for common and internal spanning-tree instance).</param>
        /// <param name="enabled">The value of the force state <see cref="bool" /> setting.</param>
        /// <returns>
        ///     The <see cref="Scenario" />.
        /// </returns>
        Scenario SetForcePortState(IRstpPort port, int mstInstanceId, bool enabled);

        // Register Monitoring Properties

        FullPropertyIdentifier GetNetworkElementForwardTimeMonitoringProperty(IRstpNode node);
        FullPropertyIdentifier GetNetworkElementMaxAgingMonitoringProperty(IRstpNode node);
        FullPropertyIdentifier GetNetworkElementRegionMonitoringProperty(IRstpNode node);
        FullPropertyIdentifier GetNetworkElementRevisionMonitoringProperty(IRstpNode node);
        /// <summary>
        /// Bridge-level monitoring properties take an instance ID instead of a node.
        /// </summary>
        FullPropertyIdentifier GetNetworkElementBridgePriorityMonitoringProperty(int stpInstanceId);
        FullPropertyIdentifier GetNetworkElementMacAddressMonitoringProperty(IRstpNode node);
        FullPropertyIdentifier GetNetworkElementBridgeRegionalRootMonitoringProperty(int stpInstanceId);
        FullPropertyIdentifier GetPortStateMonitoringProperty(INCPort port, int stpInstanceId);
        FullPropertyIdentifier GetPortRoleMonitoringProperty(INCPort port, int stpInstanceId);
        FullPropertyIdentifier GetPortPathCostMonitoringProperty(INCPort port, int stpInstanceId);
        FullPropertyIdentifier GetPortPriorityMonitoringProperty(INCPort port, int stpInstanceId);
        /// <summary>
        /// Link type takes no instance ID, while the other port monitoring properties do.
        /// </summary>
        FullPropertyIdentifier GetPortLinkTypeMonitoringProperty(INCPort port);

        Scenario AddVLANToInstance(int vlanId, int instanceId);
        Scenario RemoveVLANFromInstance(int vlanId, int instanceId);

        // port properties

        Scenario SetPortFast(IRstpPort port, bool configuration);
        /// <summary>
        /// Fast-start and link type are set per port only. Priority and cost below also take an
        /// instance ID.
        /// </summary>
        Scenario SetLinkType(IRstpPort port, MStpLinkType linkType);
        Scenario SetPriority(IRstpPort port, int priority, int instanceId);
        Scenario SetCost(IRstpPort port, int cost, int instanceId);
    }
}
