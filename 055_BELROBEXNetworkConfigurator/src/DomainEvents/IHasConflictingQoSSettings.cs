using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DomainEvents
{
  /// <summary>
  ///   Notifier when the Service wants the protocol to check for any conflicting communication
  ///   QoS settings based on the given ports
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     If the Service is adding a new port and the Ethernet or HypEth protocol has a vlan with
  ///     EDP it will check first if the existing send and receive settings are okay with the new port.
  ///     If any settings are not there it will raise this event to apply the same settings and return
  ///     any other ports that are conflicting settings.
  ///   </para>
  /// </remarks>
  public interface IHasConflictingQoSSettings : IDomainEvent
  {
    /// <summary>
    ///   The list of ports that the protocol needs to checks for conflicts.
    /// </summary>
    List<Address> PortsToCheck { get; set; }

    /// <summary>
    ///   All the ports that could not be updated due to a conflict.
    /// </summary>
    List<Address> ConflictingPorts { get; set; }

    /// <summary>
    ///   Gets or sets the requesting protocol.
    /// </summary>
    /// <value>
    ///   The requesting protocol.
    /// </value>
    INCProtocol RequestingProtocol { get; set; }
  }
}
