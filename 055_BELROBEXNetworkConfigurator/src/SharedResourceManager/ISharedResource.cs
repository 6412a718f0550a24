using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.SharedResourceManager
{
  /// <summary>
  /// A limited resource of a node that is shared between several elements
  /// </summary>
  public interface ISharedResource
  {
    /// <summary>
    /// Name and Unit are used for display and error text, for example a count of used entries per
    /// node.
    /// </summary>
    string Name { get; }

    string Unit { get; }

    INode Node { get; }

    /// <summary>
    /// Only elements for which this returns true count against this resource.
    /// </summary>
    bool IsAffectedBy(IElementNc element);

    /// <summary>
    /// Counts the current usage plus elementsToBeAdded, so a planned addition can be checked
    /// against MaxUsableResources before it is made.
    /// </summary>
    int CountUsedResources(INetworkConfigurator nc, List<IElementNc> elementsToBeAdded);

    int MaxUsableResources { get; }

    List<string> ExtraInfo { get; }

    List<string> Remarks { get; }

    /// <summary>
    /// Reports into result that adding elementToBeAdded would exceed the resource limit.
    /// </summary>
    void GenerateError(ref MethodResult result, IElementNc elementToBeAdded);
  }
}
