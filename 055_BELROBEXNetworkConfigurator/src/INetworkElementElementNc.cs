using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for extension of Common.ModelElement interface; containing 
  /// methods for dealing with the actions modifying a managed network element
  /// </summary>
  public interface INetworkElementElementNc : INetworkElement, IElementNc, ICanBeMeasuredModel
  {
    /// <summary>
    /// Contains the owner for the NC relation concept.
    /// </summary>
    ILoadableElementNC LoadOwner { get; }

    /// <summary>
    /// The element's row in the database (the network element and its NC properties share it).
    /// </summary>
    new int DatabaseId { get; set; }
  }
}
