/*
 * Declares a registry of ISharedResource objects that can be added, removed one at a time or by
 * owning element, listed, and checked against an element and any extra elements about to be added.
 */
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.SharedResourceManager
{
  /// <summary>
  /// Keeps track of the shared resources and checks their usage
  /// </summary>
  public interface ISharedResourceManager
  {
    void AddSharedResource(ISharedResource resource);

    void RemoveSharedResource(ISharedResource resource);

    /// <summary>
    /// Reports problems through the ref MethodResult instead of a return value.
    /// </summary>
    void CheckSharedResourceUsage(INetworkConfigurator nc, IElementNc elementToAdd, List<IElementNc> extraElements, ref MethodResult result);

    void RemoveSharedResources(IElementNc resourceOwner);

    List<ISharedResource> SharedResources { get; }
  }
}
