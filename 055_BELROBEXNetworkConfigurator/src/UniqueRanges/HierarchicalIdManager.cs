using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.UniqueRanges
{
    /// <summary>
    /// Ids that child elements hold within a parent element (such as the VLAN ids services use on
    /// a card): several children may hold the same id on one parent.
    /// </summary>
    public class HierarchicalIdManager<TParentType, TChildType> : IHierarchicalIdManager<TParentType, TChildType>
        where TParentType : IElementNc
        where TChildType : IElementNc
    {
        private readonly Dictionary<TParentType, Dictionary<int, List<TChildType>>> reservations = new Dictionary<TParentType, Dictionary<int, List<TChildType>>>();

        public void ReserveId(TParentType parentElement, TChildType childElement, int id)
        {
            lock (reservations)
            {
                Dictionary<int, List<TChildType>> ids;
                if (!reservations.TryGetValue(parentElement, out ids))
                {
                    reservations[parentElement] = ids = new Dictionary<int, List<TChildType>>();
                }
                List<TChildType> holders;
                if (!ids.TryGetValue(id, out holders))
                {
                    ids[id] = holders = new List<TChildType>();
                }
                if (!holders.Contains(childElement))
                {
                    holders.Add(childElement);
                }
            }
        }

        public void UnReserveId(TParentType parentElement, TChildType childElement, int id)
        {
            lock (reservations)
            {
                Dictionary<int, List<TChildType>> ids;
                List<TChildType> holders;
                if (reservations.TryGetValue(parentElement, out ids) && ids.TryGetValue(id, out holders))
                {
                    holders.Remove(childElement);
                    if (holders.Count == 0)
                    {
                        ids.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// The ids children hold on the parent, apart from the given children, each with the names
        /// of its holders.
        /// </summary>
        public Dictionary<int, string> GetUsedIdsForElement(TParentType parentElement, List<TChildType> childElementsToExclude)
        {
            var used = new Dictionary<int, string>();
            lock (reservations)
            {
                Dictionary<int, List<TChildType>> ids;
                if (reservations.TryGetValue(parentElement, out ids))
                {
                    foreach (var id in ids)
                    {
                        var holders = id.Value.Where(c => childElementsToExclude == null || !childElementsToExclude.Contains(c)).ToList();
                        if (holders.Count > 0)
                        {
                            used[id.Key] = string.Join(", ", holders.Select(c => c.ElementName));
                        }
                    }
                }
            }
            return used;
        }
    }
}
