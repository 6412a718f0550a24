using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a node's loop awareness needs to be set
  /// </summary>
  public interface ISetNodeLoopAwareness : IDomainEvent
  {
    #region Properties

    /// <summary>
    /// The node to set
    /// </summary>
    Node Node { get; }
    /// <summary>
    /// Is the node loop aware or not
    /// </summary>
    bool LoopAware { get; set; }
    #endregion Properties
  }
}
