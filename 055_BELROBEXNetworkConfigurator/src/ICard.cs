using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for the CSM and its simulated cards
  /// </summary>
  public interface ICard : INetworkElementElementNc, ICanBeMeasuredModel
  {
    /// <summary>
    /// Returns the node this card is inside
    /// </summary>
    INode Node { get; }

    /// <summary>
    /// Find all ports for a certain physical port
    /// </summary>
    /// <param name="portName">name of port to find</param>
    /// <returns>Port</returns>
    Layer2.INCPort FindPort(string portName);

    /// <summary>
    /// Contains All Ports configured in this card.
    /// </summary>
    ICollection<Layer2.INCPort> PortList { get; }

    /// <summary>
    /// Indicates if the card has backend ports (e.g. GLC24PS card)
    /// </summary>
    bool HasBackendPorts { get; }


    /// <summary>
    /// Used while finalizing node and adds a warning if card type does not match detected card type
    /// or if slot contains two child cards of different type
    /// </summary>
    /// <returns></returns>
    bool HasConflictingCardTypes();

    /// <summary>
    /// Used to detect if inserted card-type differs from the detected card-type
    /// </summary>
    /// <returns></returns>
    bool HasConflictingDetectedCardTypes();

    /// <summary>
    /// Contains the slot number this card is configured in.
    /// </summary>
    int SlotNumber { get; }

    /// <summary>
    /// Checks if card has enough ports to support creation of a particular service (if there are enough available ports)
    /// </summary>
    /// <param name="service">service which has to be created</param>
    /// <param name="result">Holds error code if the card does not have enough ports</param>
    /// <returns>true if card has enough ports, false if not</returns>
    bool IsValidPortSelection(IService service, ref MethodResult result);

    /// <summary>
    /// Returns the extention parent card of a card, is null if there is no parent card
    /// </summary>
    /// <returns></returns>
    ICard GetExtensionParentCard();

    /// <summary>
    /// Returns the extension child card of a card, is null if there is no child card
    /// </summary>
    /// <returns></returns>
    ICard GetExtensionChildCard();
  }
}
