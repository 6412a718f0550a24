using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when protocol is responsible for saving other element
  /// </summary>
  public interface IAddProtocolToSave : IDomainEvent
  {
    /// <summary>
    /// The address of the protocol to save
    /// </summary>
    Address ProtocolAddress { get; }
  }
}
