using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Layer2
{
  /// <summary>
  /// Interface for the Virtual LAN
  /// </summary>
  public interface IVirtualLan : IVrfEnabledInterface
  {
    /// <summary>
    /// returns if this vlan can be deleted.
    /// </summary>
    /// <param name="result">method result</param>
    /// <returns></returns>
    bool CanBeDeleted(ref MethodResult result);

    /// <summary>
    /// Deletes the vlan.
    /// </summary>
    void Delete();

    /// <summary>
    /// Gets or sets the VID used by the vlan.
    /// </summary>
    int UsedVID { get; set; }

    /// <summary>
    /// List of all nodes on which the vlan needs to be reserved.
    /// </summary>
    List<INode> AllNodesToReserve { get; }

    /// <summary>
    /// Gets the vlan used on the given node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns></returns>
    VLan GetUsedVLanForNode(INode node);

    /// <summary>
    /// Loads the service to the nodes.
    /// </summary>
    /// <returns>The scenario and result per element</returns>
    Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> LoadService();

    /// <summary>
    /// Unloads the service from the nodes.
    /// </summary>
    /// <returns>The scenario and result per node</returns>
    Dictionary<Node, KeyValuePair<Scenario, MethodResult>> UnloadService();
  }
}
