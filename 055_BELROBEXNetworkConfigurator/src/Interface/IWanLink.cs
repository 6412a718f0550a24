using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  ///   Wan Link's interface class
  /// </summary>
  public interface IWanLink : ILink
  {
    /// <summary>
    /// Adds the LSP to the link.
    /// </summary>
    /// <param name="lsp">The LSP.</param>
    void AddLSP(ILSP lsp);

    /// <summary>
    /// Removes the LSP to the link.
    /// </summary>
    /// <param name="lsp">The LSP.</param>
    void RemoveLSP(ILSP lsp);

    /// <summary>
    /// Gets the <see cref="ILSP"/> for this link.
    /// </summary>
    List <ILSP> LSPs { get; }

    /// <summary>
    /// Gets the MPLS vlan index.
    /// </summary>
    int MplsVlanIndex { get; }

    /// <summary>
    /// Gets the maximum capacity of the wan link
    /// </summary>
    ulong Capacity { get; }

    /// <summary>
    /// Gets the maximum transmission unit
    /// </summary>
    int Mtu { get; }

    /// <summary>
    /// Gets or sets the vlan id used in the wancall
    /// </summary>
    int LinkVlanID { get; set; }

    /// <summary>
    /// actual capacity of a link
    /// </summary>
    long ActualCapacity { get; }

    /// <summary>
    /// actual reserved bandwidth of a link
    /// </summary>
    long ReservedBandwidth { get; }

    /// <summary>
    /// actual reserved Layer-1 bandwidth of the link
    /// </summary>
    long ReservedLayer1Bandwidth { get; }

    /// <summary>
    /// Gets the Layer-2 capacity of this link. This value is bigger than the normal maximum
    /// because of encapsulation overhead.
    /// </summary>
    long Layer2Capacity { get; }

    /// <summary>
    /// DCN profile of this link.
    /// </summary>
    LinkDcnBandwidthProfile DcnBandwidthProfile { get; }

    /// <summary>
    /// Gets the maximum number of BFD sessions that this module can support for the physical link.
    /// </summary>
    int MaxNumberOfBfdSessions { get; }

    /// <summary>
    /// Gets the maximum bandwidth of the hosted Connections using this link in KB/s.
    /// </summary>
    ulong ShaperCapacity { get; }

    /// <summary>
    /// Returns the next available lsp Id for this link and the specified lsp.
    /// </summary>
    /// <param name="lsp">The lsp.</param>
    /// <param name="source">if set to <c>true</c> [source].</param>
    /// <param name="excludedLspIds">The excluded lsp ids.</param>
    /// <returns></returns>
    int NextAvailableLspId(ILSP lsp, bool source, List<int> excludedLspIds);

    /// <summary>
    /// Gets the layer2 capacity based on a given iWan capacity.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    /// <param name="newElements">new elements that will be affected.</param>
    /// <returns></returns>
    long GetLayer2Capacity(ulong capacity = 0, IElementNc[] newElements = null);

    /// <summary>
    /// Gets the used layer1 bandwidth.
    /// </summary>
    /// <param name="newElements">new elements that will be affected.</param>
    /// <returns></returns>
    long GetUsedLayer1Capacity(IElementNc[] newElements = null);
  }
}
