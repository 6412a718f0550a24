using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  /// Interface for label manager
  /// </summary>
  public interface IReservationManager
  {
    /// <summary>
    /// checks if a label can be used between 2 nodes
    /// </summary>
    /// <param name="label"></param>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    bool IsValidLabel(int label, INode sourceNode, INode destinationNode, ref MethodResult result);
    /// <summary>
    /// gets a number of available label numbers
    /// </summary>
    /// <param name="source"></param>
    /// <param name="destination"></param>
    /// <param name="number"></param>
    /// <param name="excludedLabels"></param>
    /// <returns></returns>
    List<int> FindAvailableLabels(INode source, INode destination, int number, IEnumerable<int> excludedLabels = null);
    /// <summary>
    /// reserves a label for the given owner
    ///  a owner can be a connection, link or service
    /// </summary>
    /// <param name="owner">owner of the labels to be reserved</param>
    /// <param name="source">source node</param>
    /// <param name="destination">destination node</param>
    /// <param name="labelsToReserve">labels that should be reserved</param>
    /// <param name="result"></param>
    /// <returns></returns>
    bool ReserveLabels(System.Guid owner, INode source, INode destination, IEnumerable<int> labelsToReserve, ref MethodResult result);
    /// <summary>
    /// undeserves a label for the given owner
    /// a owner can be a connection, link or service
    /// </summary>
    /// <param name="owner">the owner that is requesting to unreserve</param>
    List<int> UnreserveLabels(System.Guid owner);

    /// <summary>
    /// Unreserves the labels for the given owners
    /// </summary>
    /// <param name="owners"></param>
    /// <returns></returns>
    Dictionary<System.Guid, List<int>> UnreserveLabels(IEnumerable<System.Guid> owners);

    /// <summary>
    /// Gets the used labels.
    /// </summary>
    /// <param name="nc">The nc.</param>
    /// <returns></returns>
    List<LabelOwner> GetUsedLabels(INetworkConfigurator nc);
  }

  /// <summary>
  /// Type of label
  /// </summary>
  public enum LabelType
  {
    /// <summary>
    /// Unknown label type
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Label of a label switch path
    /// </summary>
    LSP = 1,
    /// <summary>
    /// Label of a pseudo wire
    /// </summary>
    PseudoWire = 2,
  }

  /// <summary>
  /// Type of label manager
  /// </summary>
  public enum ReservationManagerTypes
  {
    /// <summary>
    /// MPLS label manager
    /// </summary>
    MplsLabelManager,
    /// <summary>
    /// RAPS maintenance identifier manager
    /// </summary>
    RapsMaintenanceIdManager
  }
}
