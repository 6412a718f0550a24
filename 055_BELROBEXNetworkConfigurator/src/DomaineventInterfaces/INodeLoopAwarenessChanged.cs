using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when loop awareness is changed
  /// </summary>
  public interface INodeLoopAwarenessChanged : IDomainEvent
  {
    #region Properties

    /// <summary>
    /// The node that changed
    /// </summary>
    Node Node { get; }
    /// <summary>
    /// Is the node loop aware or not
    /// </summary>
    bool LoopAware { get; set; }
    #endregion Properties
  }
}
