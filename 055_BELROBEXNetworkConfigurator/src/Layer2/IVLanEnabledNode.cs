using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Layer2
{
  /// <summary>
  ///   Interface definition for Router+ (IR300+) and Router (IR100+ and Semantics1500) NC double nodes
  /// </summary>
  public interface IVLanEnabledNode : INode
  {
    /// <summary>
    /// Create the vlan on this node
    /// </summary>
    /// <param name="vlan">the vlan service</param>
    /// <returns>Scenario number required to perform the actions on the monitor object tree</returns>
    Scenario CreateVLAN(VLan vlan);

    /// <summary>
    /// Delete the vlan on this node for a given vlan Id.
    /// </summary>
    /// <remarks>Delete the virtual interface and router interface in the NCOrchestrator and the data agent mib tables</remarks>
    /// <param name="vid">the vlan Id</param>
    /// <param name="ifTableIndex">the interface table index</param>
    /// <returns>Scenario number required to perform the actions on the monitor object tree</returns>
    Scenario DeleteVLAN(int vid, int ifTableIndex);

    /// <summary>
    /// Post VLAN load actions
    /// </summary>
    /// <remarks>
    /// As the vlan mib does not have a modify function it uses delete and add.
    /// The IVL for instance does not have IP, so does not have table, no need to add it.
    /// </remarks>
    /// <param name="vid">the vid or the vlan that needs to have done post load actions</param>
    /// <returns>Scenario number required to perform the actions</returns>
    Scenario DoPostVLANLoadActions(int vid);

    /// <summary>
    /// Do post modify to a VLAN for a certain node.
    /// </summary>
    /// <remarks>
    /// As the vlan mib does not have a modify function it uses delete and add.
    /// The IVL for instance does not have IP, so does not have table, no need to add it.
    /// </remarks>
    /// <param name="expectedVLAN">the vlan that needs to have done post modify actions</param>
    /// <param name="measuredVLAN">Measued version of the vlan</param>
    /// <param name="insertedPorts">Ports that we possibly add to the vlan</param>
    /// <param name="removedPorts">Ports that we possibly remove from the vlan</param>
    /// <returns>Scenario number required to perform the actions </returns>
    Scenario DoPostVLANModifyActions(IVirtualLan expectedVLAN, IVirtualLan measuredVLAN, List<INCPort> insertedPorts, List<INCPort> removedPorts);

    /// <summary>
    /// Load port with vid
    /// </summary>
    /// <param name="port">Port to modify</param>
    /// <param name="vid">Vlan Id</param>
    /// <param name="trunking">Trunking type of the port</param>
    /// <param name="untagVID1">UntagVid1 of the port</param>
    /// <returns>Scenario number required to perform the actions</returns>
    Scenario LoadPortToVLan(INCPort port, int vid, bool trunking, bool untagVID1);

    /// <summary>
    /// Unload a port from a vlan with a given Id.
    /// </summary>
    /// <param name="port">Port to unload</param>
    /// <param name="vid">Vlan Id</param>
    /// <param name="trunking">is trunking</param>
    /// <param name="disablePort">should the port be disabled</param>
    /// <param name="portDeleted">is the port deleted from Networkconfigurator</param>
    /// <returns>Scenario number required to perform the actions</returns>
    Scenario UnloadPortFromVLan(INCPort port, int vid, bool trunking, bool disablePort, bool portDeleted = false);

    /// <summary>
    /// Gets the full property identifier of vlan id
    /// </summary>
    /// <param name="vid">The vid</param>
    /// <param name="ifTableIndex">The interface index of the table</param>
    /// <returns></returns>
    FullPropertyIdentifier GetVLANIdMonitoringProperty(int vid, int ifTableIndex);
    /// <summary>
    /// Gets the full property identifier of ipaddress
    /// </summary>
    /// <param name="vid">The vid</param>
    /// <param name="ifTableIndex">The interface index of the table</param>
    /// <returns></returns>
    FullPropertyIdentifier GetIPAddressMonitoringProperty(int vid, int ifTableIndex);
    /// <summary>
    /// Gets the full property identifier of ip routing
    /// </summary>
    /// <returns>Full property identifier pointing to monitoring property ip routing</returns>
    FullPropertyIdentifier GetIPRoutingMonitoringProperty();

    /// <summary>
    /// Gets the full property identifier of port type
    /// </summary>
    /// <param name="port">The port</param>
    /// <returns>Full property identifier pointing to monitoring property port type</returns>
    FullPropertyIdentifier GetPortTypeMonitoringProperty(INCPort port);
    /// <summary>
    /// Gets the full property identifier of accepted frames
    /// </summary>
    /// <param name="port">The port</param>
    /// <returns>Full property identifier pointing to monitoring property tagged frames</returns>
    FullPropertyIdentifier GetAcceptedFramesMonitoringProperty(INCPort port);
    /// <summary>
    /// Gets the full property identifier of PVID (the vlan id given to untagged/priority tagged frames)
    /// </summary>
    /// <param name="port">The port</param>
    /// <returns>Full property identifier pointing to monitoring property PVID</returns>
    FullPropertyIdentifier GetPVIDMonitoringProperty(INCPort port);
  }
}
