using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  ///   Interface for node group item manager
  /// </summary>
  public interface IHierarchicalIdManager<TParentType, TChildType>
    where TParentType : IElementNc
    where TChildType : IElementNc
  {
    /// <summary>
    ///   reserves an id for the node group item
    /// </summary>
    /// <param name = "parentElement"></param>
    /// <param name = "childElement">node group item </param>
    /// <param name = "id">node group item id </param>
    void ReserveId(TParentType parentElement, TChildType childElement, int id);

    /// <summary>
    ///   unreserves an id that is reserved
    /// </summary>
    /// <param name = "parentElement"></param>
    /// <param name = "childElement">node group item </param>
    /// <param name = "id">id of the node group item</param>
    void UnReserveId(TParentType parentElement, TChildType childElement, int id);

    /// <summary>
    ///   gets all assigned ids of the node group
    /// </summary>
    /// <param name = "parentElement"></param>
    Dictionary<int, string> GetUsedIdsForElement(TParentType parentElement, List<TChildType> childElementsToExclude);
  }
}
