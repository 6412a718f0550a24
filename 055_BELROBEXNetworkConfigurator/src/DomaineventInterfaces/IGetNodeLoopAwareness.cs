using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a protocol needs to know if the node is loop aware or not
  /// </summary>
  public interface IGetNodeLoopAwareness : ISingleActionDomainEvent
  {
    #region Properties

    /// <summary>
    /// The node to check for
    /// </summary>
    Node Node { get; }
    /// <summary>
    /// Is the node loop aware or not
    /// </summary>
    bool LoopAware { get; set; }
    #endregion Properties
  }
}
