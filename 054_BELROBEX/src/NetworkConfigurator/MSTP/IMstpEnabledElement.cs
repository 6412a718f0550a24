using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Interface functions for all Network Elements (typically Nodes) which support Spanning Tree
    /// </summary>
    public interface IMstpEnabledElement : IMstpParticipatingElement, ILoadableElementNC
    {
        /// <summary>
        /// Gets the port list
        /// </summary>
        ICollection<INCPort> PortList { get; }

        /// <summary>
        /// unloading all MSTP instances associated with network element
        /// </summary>
        /// <param name="helper"></param>
        /// <returns></returns>
        Scenario UnloadMstp(DeleteMstpHelper helper);

        /// <summary>
        /// modifying MSTP instances associated with network element
        /// </summary>
        /// <param name="helper"></param>
        /// <returns></returns>
        Scenario ModifyMstp(ModifyMstpHelper helper);

        /// <summary>
        /// gets port configuration having MSTP control
        /// </summary>
        /// <returns></returns>
        DataTable GetPortCtrlTable();

        /// <summary>
        /// gets maximum number of MSTP instances per card
        /// </summary>
        int MstpMaxInstancesPerCard { get; }

        /// <summary>
        /// gets network element forward time for monitoring Spanning Tree
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementForwardTimeMonitoringProperty();

        /// <summary>
        /// gets network element max age for monitoring Spanning Tree
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementMaxAgingMonitoringProperty();

        /// <summary>
        /// gets network element region for monitoring Spanning Tree
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementRegionMonitoringProperty();

        /// <summary>
        /// gets network element region revision for monitoring Spanning Tree
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementRevisionMonitoringProperty();

        /// <summary>
        /// gets network element priority of the MSTP instance for monitoring Spanning Tree
        /// </summary>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementBridgePriorityMonitoringProperty(int mstpInstanceId);

        /// <summary>
        /// gets network elements MAC address for monitoring Spanning Tree
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementMacAddressMonitoringProperty();

        /// <summary>
        /// gets network element regional root for monitoring Spanning Tree
        /// </summary>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementBridgeRegionalRootMonitoringProperty(int mstpInstanceId);

        /// <summary>
        /// gets common and internal (CIST) root address
        /// </summary>
        /// <returns></returns>
        FullPropertyIdentifier GetNetworkElementCSTRootAddressMonitoringProperty();
        
        /// <summary>
        /// Get port state (discarding, learning, forwarding...). This also includes the role. Please use GetPortRoleMonitoringProperty for getting the role
        /// </summary>
        /// <param name="port"></param>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortStateMonitoringProperty(INCPort port, int mstpInstanceId);

        /// <summary>
        /// Get port role (alternate, root, backup, designated...)
        /// </summary>
        /// <param name="port"></param>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortRoleMonitoringProperty(INCPort port, int mstpInstanceId);

        /// <summary>
        /// Get port path cost
        /// </summary>
        /// <param name="port"></param>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortPathCostMonitoringProperty(INCPort port, int mstpInstanceId);

        /// <summary>
        /// Get port priority
        /// </summary>
        /// <param name="port"></param>
        /// <param name="mstpInstanceId"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortPriorityMonitoringProperty(INCPort port, int mstpInstanceId);

        /// <summary>
        /// Get port link type (auto, point to point, shared)
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortLinkTypeMonitoringProperty(INCPort port);

        /// <summary>
        /// Get port root guard
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortRootGuardMonitoringProperty(INCPort port);

        /// <summary>
        /// Get port bpdu guard
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortBpduGuardMonitoringProperty(INCPort port);

        /// <summary>
        /// Gets whether the device is allowed to transmit BPDU packets on this link
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortBpduTransmitMonitoringProperty(INCPort port);

        /// <summary>
        /// Gets whether the device is allowed to receive BPDU packets on this link
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortBpduReceiveMonitoringProperty(INCPort port);

        /// <summary>
        /// Get port hello time
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortHelloTimeMonitoringProperty(INCPort port);

        /// <summary>
        /// Get port port fast
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        FullPropertyIdentifier GetPortFastMonitoringProperty(INCPort port);
    }
}
