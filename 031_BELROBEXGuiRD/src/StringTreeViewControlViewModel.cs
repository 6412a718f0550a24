/*
 * Keeps a tree of text items whose top-level entries are indexed by their text. Callers can add
 * roots without creating duplicates, mark a root and its direct children active, and look up a
 * descendant by its text under a given root.
 */
namespace BELROBEX.GuiRD
{
    using System;
    using System.Collections.Generic;

    public class StringTreeViewControlViewModel : TreeViewControlViewModel
    {
        /// <summary>
        /// Only top-level items are kept here; deeper items are reached through each item's
        /// Children.
        /// </summary>
        private Dictionary<string, StringTreeViewItemViewModel> model = new Dictionary<string, StringTreeViewItemViewModel>();

        public StringTreeViewItemViewModel AddItem(string item)
        {
            // Adding text that already exists returns the existing item and adds nothing, so each
            // root text appears only once in TreeViewElements.
            if (!this.model.ContainsKey(item))
            {
                StringTreeViewItemViewModel itemVM = new StringTreeViewItemViewModel(this, null, item, true);
                this.model.Add(item, itemVM);
                this.TreeViewElements.Add(itemVM);
            }

            return this.model[item];
        }

        public void ForceChildrenAndParentComplete(string parent)
        {
            if (this.model.ContainsKey(parent))
            {
                var parentew = this.model[parent];
                // Only direct children are set Active, not grandchildren, and an unknown parent is
                // ignored.
                foreach (TreeViewItemViewModel parentChild in parentew.Children)
                {
                    parentChild.ElementStatus = EnumLedStatus.Active;
                }

                parentew.ElementStatus = EnumLedStatus.Active;
            }
        }

        public StringTreeViewItemViewModel FindParent(string parent)
        {
            if (this.model.ContainsKey(parent))
            {
                return this.model[parent];
            }

            return null;
        }

        public bool FindChildInParent(string parent, string child, ref StringTreeViewItemViewModel findItemVM)
        {
            // Roots are matched by a linear scan with ordinal Equals. A null child returns the
            // root itself, and when nothing matches, findItemVM keeps its previous value.
            foreach (KeyValuePair<string, StringTreeViewItemViewModel> item in this.model)
            {
                if (item.Key.Equals(parent))
                {
                    if (child == null)
                    {
                        // if the child is null then we only search for the parent
                        findItemVM = item.Value;
                        return true;
                    }

                    StringTreeViewItemViewModel itemVM = null;
                    if (this.FindChildElement(child, item.Value, ref itemVM))
                    {
                        findItemVM = itemVM;
                        return true;
                    }
                }
            }

            return false;
        }

        private bool FindChildElement(string child, StringTreeViewItemViewModel item, ref StringTreeViewItemViewModel findItemVM)
        {
            // CheckDummyChild runs before each level is enumerated. The search is depth-first in
            // child order and returns the first item at any depth whose StringContent equals
            // child; every child must be a StringTreeViewItemViewModel, or the foreach cast
            // throws.
            item.CheckDummyChild();
            foreach (StringTreeViewItemViewModel childElement in item.Children)
            {
                if (childElement.StringContent.Equals(child))
                {
                    findItemVM = childElement;
                    return true;
                }

                if (childElement.Children.Count != 0)
                {
                    StringTreeViewItemViewModel childItemVM = null;
                    if (this.FindChildElement(child, childElement, ref childItemVM))
                    {
                        findItemVM = childItemVM;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
