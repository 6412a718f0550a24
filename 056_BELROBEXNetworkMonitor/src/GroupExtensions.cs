/*
 * Provides recursive queries over group trees, used by Group.AddElement to reject cycles and to
 * enforce the descendant-count and depth limits. Downward walks follow the element lists, and
 * upward walks follow OwningGroups. A member may sit in several groups, so the list results pass
 * through Distinct. Every walk assumes the structure has no cycles, which AddElement checks before
 * linking anything.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    internal static class GroupExtensions
    {
        public static List<IGroup> GetRootGroups(this IGroup group)
        {
            // A group with no owners is its own root. Otherwise the roots of every owner are
            // merged, so a group under two trees returns both roots once each.
            if (group.IsRootGroup) return new List<IGroup> { group };
            return group.OwningGroups.SelectMany(og => og.GetRootGroups()).Distinct().ToList();
        }

        public static bool CheckForCyclicalAssociation(this IGroup group, IGroupElement element)
        {
            if (group == null || element == null) return false;
            if (element == group) return true;
            if (!(element is IGroup)) return false;
            return (element as IGroup).ContainsDescendant(group);
        }

        public static bool CheckForMaxNumberGroupDescendantsReachedViolation(this IGroup group, IGroup element, int maxNumberGroupDescendants)
        {
            if (group == null || element == null) return false;
            // Adds the group descendants of the largest root tree, the element's group descendants
            // and one for the element itself, then compares the total with the limit.
            return group.GetRootGroups().Max(rg => rg.GetGroupDescendants().Count) + element.GetGroupDescendants().Count + 1 > maxNumberGroupDescendants;
        }
        public static bool CheckForMaxGroupDepthViolation(this IGroup group, IGroup element, int maxGroupDepth)
        {
            if (group == null || element == null) return false;
            // Adds the longest owner chain above this group, the element's own nesting and one for
            // the new level.
            return group.GetDistanceToFurthestRootGroup() + element.GetGroupDepth() + 1 > maxGroupDepth;
        }

        public static bool ContainsDescendant(this IGroup group, IGroupElement element)
        {
            if (group == null || element == null) return false;
            foreach (var groupElement in group.GetElements())
            {
                if (groupElement == element) return true;
                // For a node member the as cast gives null, and the extension's null check then
                // returns false, so only groups are searched deeper.
                if ((groupElement as IGroup).ContainsDescendant(element)) return true;
            }
            return false;
        }

        public static List<IGroupElement> GetDescendants(this IGroup group)
        {
            // Starts from the direct node members, then adds each subgroup together with
            // everything under it.
            var ret = group.GetNodeElements();
            foreach (var groupElement in group.GetGroupElements())
            {
                ret.Add(groupElement);
                ret.AddRange(groupElement.GetDescendants());
            }
            return ret.Distinct().ToList();
        }

        public static List<IGroup> GetGroupDescendants(this IGroup group)
        {
            var ret = new List<IGroup>();
            foreach (var groupElement in group.GetGroupElements())
            {
                ret.Add(groupElement);
                ret.AddRange(groupElement.GetGroupDescendants());
            }
            return ret.Distinct().ToList();
        }
        public static List<IGroupElement> GetNodeDescendants(this IGroup group)
        {
            var ret = group.GetNodeElements();
            foreach (var groupElement in group.GetGroupElements())
            {
                ret.AddRange(groupElement.GetNodeDescendants());
            }
            return ret.Distinct().ToList();
        }

        public static int GetGroupDepth(this IGroup group)
        {
            // Counts nested group levels below this group: a group without subgroups gives 0, and
            // one holding only leaf subgroups gives 1.
            var groups = group.GetGroupElements();
            if (groups.Count == 0) return 0;
            return groups.Max(g => g.GetGroupDepth()) + 1;
        }
        public static int GetDepth(this IGroup group)
        {
            var groups = group.GetGroupElements();
            // Unlike GetGroupDepth, a level of plain nodes counts here: a group with only nodes
            // gives 1, and an empty group gives 0.
            if (groups.Count == 0) return (group.GetNodeElements().Count > 0 ? 1 : 0);
            return groups.Max(g => g.GetDepth()) + 1;
        }

        public static int GetDistanceToFurthestRootGroup(this IGroup group)
        {
            var owningGroups = group.OwningGroups;
            if (owningGroups.Count == 0) return 0;
            // Gives the longest owner chain up to a root. For root, A and B nested in turn, B
            // gives 2.
            return owningGroups.Max(g => g.GetDistanceToFurthestRootGroup()) + 1;
        }
    }
}
