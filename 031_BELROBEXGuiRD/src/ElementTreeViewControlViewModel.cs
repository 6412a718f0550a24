/*
 * Shows IElement objects as a tree. Root items are tracked in a dictionary keyed by element,
 * alongside the inherited TreeViewElements list that the view displays. Root order comes from
 * TreeViewLoadChildrenHandler.GetSort, so that handler must be set before adding, renaming or
 * inserting roots. Operations on a root element use the dictionary directly. Any other element is
 * located by a recursive walk of the children, which can return several items because one element
 * can appear under more than one parent. Those operations then apply to every item found.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Control Class for TreeView
    /// </summary>
    public class ElementTreeViewControlViewModel : TreeViewControlViewModel
    {

        /// <summary>
        /// Holds root items only. Children are reached through each item's Children, not through
        /// this map.
        /// </summary>
        private readonly Dictionary<IElement, ElementTreeViewItemViewModel> elementsModel = new Dictionary<IElement, ElementTreeViewItemViewModel>();
        /// <summary>
        /// Each new item receives the inverse of this flag as its last constructor argument.
        /// </summary>
        public bool TreeViewAsListView { get; private set; }

        /// <summary>
        /// Used both as the sort comparison for roots and as the default handler passed to new
        /// items.
        /// </summary>
        public ITreeViewHandler TreeViewLoadChildrenHandler { get; set; }

        /// <summary>
        /// Constructor for ElementTreeViewControlViewModel.
        /// </summary>
        /// <param name="treeViewAsListView"></param>
        public ElementTreeViewControlViewModel(bool treeViewAsListView = false, ITreeViewHandler treeHandler = null)
        {
            TreeViewAsListView = treeViewAsListView;
            TreeViewLoadChildrenHandler = treeHandler;
        }

        /// <summary>
        /// Add Element to treeview
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        public void AddElements<T>(List<T> elements) where T : IElement
        {
            // The elements are copied into a List of IElement so the comparison that takes
            // IElement can sort them.
            List<IElement> elementList = new List<IElement>();
            foreach (T item in elements)
            {
                elementList.Add(item);
            }
            elementList.Sort(TreeViewLoadChildrenHandler.GetSort);

            foreach (IElement element in elementList)
            {
                // Elements already shown as roots, or repeated within the input, are skipped. The
                // dictionary check catches the second copy once the first is added.
                if (!elementsModel.ContainsKey(element))
                {
                    ElementTreeViewItemViewModel treeViewItem = new ElementTreeViewItemViewModel(this,
                        null, element, TreeViewLoadChildrenHandler, !TreeViewAsListView);
                    // An item is enabled only if both the element and this whole control are
                    // enabled.
                    treeViewItem.IsEnabled = element.ElementEnabled && IsEnabled;
                    elementsModel.Add(element, treeViewItem);
                    // New roots are appended after the existing ones, sorted only among
                    // themselves. For example, existing [B] plus input [C, A] gives [B, A, C].
                    TreeViewElements.Add(treeViewItem);
                }
            }
        }

        /// <summary>
        /// Add Element to treeview
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elements"></param>
        public void AddElements<T>(Dictionary<T, ITreeViewHandler> elements) where T : IElement
        {
            Dictionary<IElement, ITreeViewHandler> elementList = new Dictionary<IElement, ITreeViewHandler>();
            foreach (var item in elements)
            {
                elementList.Add(item.Key, item.Value);
            }

            List<IElement> keys = new List<IElement>();
            foreach (var item in elementList.Keys)
            {
                keys.Add(item);
            }
            keys.Sort(TreeViewLoadChildrenHandler.GetSort);

            foreach (var element in keys)
            {
                if (!elementsModel.ContainsKey(element) && elementList.ContainsKey(element))
                {
                    // A null handler in the dictionary value falls back to the control-wide
                    // handler.
                    ElementTreeViewItemViewModel treeViewItem = new ElementTreeViewItemViewModel(this,
                        null, element, elementList[element] ?? TreeViewLoadChildrenHandler, !TreeViewAsListView);
                    treeViewItem.IsEnabled = element.ElementEnabled && IsEnabled;
                    elementsModel.Add(element, treeViewItem);
                    TreeViewElements.Add(treeViewItem);
                }
            }
        }

        /// <summary>
        /// Updates the element in the Treeview with given IElement. 
        /// Note: When element is not found in treeview root elements, the child elements are checked for matching IElement.
        /// </summary>
        /// <param name="element"></param>
        public void UpdateElement(IElement element)
        {
            //Search in root elements
            if (elementsModel.ContainsKey(element))
            {
                //If the sorting condition is true sort the items
                if (elementsModel[element].ItemName != element.ElementAddressName)
                {
                    // The name shown differs from the element's current address name, so the
                    // element was renamed. All roots are re-sorted and the list is rebuilt from
                    // scratch in the new order.
                    List<IElement> keys = new List<IElement>();
                    foreach (var item in elementsModel.Keys)
                    {
                        keys.Add(item);
                    }
                    keys.Sort(TreeViewLoadChildrenHandler.GetSort);

                    //Sort treeview based on the Elements
                    TreeViewElements.Clear();
                    foreach (var key in keys)
                    {
                        if (elementsModel.ContainsKey(key))
                        {
                            TreeViewElements.Add(elementsModel[key]);
                        }
                    }
                }
                
                // Refreshes the displayed data of the root item. The method returns here, so child
                // occurrences of the same element are not searched.
                elementsModel[element].UpdateTreeViewItem();

                return;
            }

            //Search in children
            List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();
            // For a non-root element, every occurrence under any parent is refreshed.
            if (FindElement(element, ref checkItem))
            {
                foreach (ElementTreeViewItemViewModel item in checkItem)
                {
                    item.UpdateTreeViewItem();
                }
            }
        }

        public ElementTreeViewItemViewModel AddElement(IElement element)
        {
            // Adding an element that is already a root returns the existing item instead of
            // creating a second one.
            if (elementsModel.ContainsKey(element))
            {
                return elementsModel[element];
            }

            ElementTreeViewItemViewModel treeViewItem = new ElementTreeViewItemViewModel(this, null,
                element, TreeViewLoadChildrenHandler, !TreeViewAsListView);
            treeViewItem.IsEnabled = element.ElementEnabled && IsEnabled;
            elementsModel.Add(element, treeViewItem);

            List<IElement> keys = new List<IElement>();
            foreach (var item in elementsModel.Keys)
            {
                keys.Add(item);
            }
            // The element is now in the key list twice, once from the dictionary and once from
            // this Add. For example, with roots A and C, adding B sorts to [A, B, B, C], and
            // IndexOf returns 1. Inserting at 1 gives [A, B, C]. This assumes TreeViewElements
            // already follows the GetSort order.
            keys.Add(element);
            keys.Sort(TreeViewLoadChildrenHandler.GetSort);

            TreeViewElements.Insert(keys.IndexOf(element), treeViewItem);
            // The newly inserted item is passed on as the selection change.
            TreeViewSelectionChanged(treeViewItem);

            return treeViewItem;
        }

        /// <summary>
        /// Deletes an element from the treeview
        /// </summary>
        /// <param name="element"></param>
        public void DeleteElement(IElement element)
        {
            if (elementsModel.ContainsKey(element))
            {
                // The item is taken out of the view before it is disposed. The dictionary entry is
                // removed last because the two lines before it still look the item up.
                TreeViewElements.Remove(elementsModel[element]);
                elementsModel[element].Dispose();
                elementsModel.Remove(element);
                TreeViewSelectionChanged();
            }
        }

        /// <summary>
        /// Triggers a refresh of the children
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public void ElementChildRefresh(IElement parent, IElement child)
        {
            // A root parent is refreshed directly. Otherwise every occurrence of the parent found
            // in the tree refreshes its children.
            if (elementsModel.ContainsKey(parent))
            {
                elementsModel[parent].RefreshChildren();
            }
            else
            {
                List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();
                if (FindElement(parent, ref checkItem))
                {
                    foreach (ElementTreeViewItemViewModel item in checkItem)
                    {
                        item.RefreshChildren();
                    }
                }
            }
        }

        /// <summary>
        /// Triggers a removal of the child
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public void ElementChildDeleted(IElement parent, IElement child)
        {
            // The child is removed from the root parent, or from every occurrence of the parent
            // found deeper in the tree.
            if (elementsModel.ContainsKey(parent))
            {
                elementsModel[parent].RemoveChild(child);
            }
            else
            {
                List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();
                if (FindElement(parent, ref checkItem))
                {
                    foreach (ElementTreeViewItemViewModel item in checkItem)
                    {
                        item.RemoveChild(child);
                    }
                }
            }
        }

        /// <summary>
        /// Triggers an addition of a child
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public void ElementChildAdded(IElement parent, IElement child)
        {
            // The addition is logged before the tree is touched, so the log entry is written even
            // when the parent is not found.
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "TreeView parent {0}, child {1} added", parent.ElementAddressName, child.ElementAddressName);
            // The child is added to the root parent, or to every occurrence of the parent found
            // deeper in the tree.
            if (elementsModel.ContainsKey(parent))
            {
                elementsModel[parent].AddChild(child);
            }
            else
            {
                List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();
                if (FindElement(parent, ref checkItem))
                {
                    foreach (ElementTreeViewItemViewModel item in checkItem)
                    {
                        item.AddChild(child);
                    }
                }
            }
        }

        /// <summary>
        /// Triggers to clear the tree view
        /// </summary>
        public void ClearTreeView()
        {
            // Both collections are cleared together so the dictionary and the displayed list stay
            // in step.
            TreeViewElements.Clear();
            elementsModel.Clear();
        }

        /// <summary>
        /// Public ElementCheckBos for the Element Tree ViewControl
        /// </summary>
        /// <param name="element"></param>
        /// <param name="checkBoxValue"></param>
        public void ElementCheckBox(IElement element, EnumCheckBox checkBoxValue)
        {
            // The check state is set on the root item, or else on every child occurrence of the
            // element.
            if (elementsModel.ContainsKey(element))
            {
                elementsModel[element].CheckboxChecked = checkBoxValue;
            }
            else
            {
                List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();
                if (FindElement(element, ref checkItem))
                {
                    foreach (ElementTreeViewItemViewModel item in checkItem)
                    {
                        item.CheckboxChecked = checkBoxValue;
                    }
                }
            }
        }

        /// <summary>
        /// Public ElementsCheckboxenabled for the Child Elements
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        public bool ElementCheckBoxEnabled(IElement parent, IElement child, bool checkBoxEnabled, ref ElementTreeViewItemViewModel itemViewModel)
        {
            // The out item is reset first, so a false result always leaves it null.
            itemViewModel = null;

            List<ElementTreeViewItemViewModel> checkItem = new List<ElementTreeViewItemViewModel>();

            // Only child occurrences are searched, so a child that is itself a root item never
            // matches.
            if (!FindElement(child, ref checkItem))
            {
                return false;
            }

            foreach (ElementTreeViewItemViewModel item in checkItem)
            {
                ElementTreeViewItemViewModel itemParent = item.Parent as ElementTreeViewItemViewModel;
                // The parent is compared by reference through the interface. The first occurrence
                // whose parent item holds that exact parent object is enabled or disabled and
                // returned.
                if (itemParent != null && itemParent.Element == parent)
                {
                    item.IsEnabled = checkBoxEnabled;
                    itemViewModel = item;
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// Find Element and child elements for given element. 
        /// The element might appear twice or more in list with
        /// different virtualId
        /// </summary>
        /// <param name="element"></param>
        /// <param name="findItemVM"></param>
        /// <returns></returns>
        private bool FindElement(IElement element, ref List<ElementTreeViewItemViewModel> findItemVM)
        {
            bool found = false;

            // Every root's subtree is searched, not only until the first hit, so all occurrences
            // are collected. The roots themselves are never compared against the element.
            foreach (var treeItem in elementsModel.Values)
            {
                if (FindChildElement(element, treeItem, ref findItemVM))
                {
                    found = true;
                }
            }

            return found;
        }

        private bool FindChildElement(IElement element, ElementTreeViewItemViewModel item, ref List<ElementTreeViewItemViewModel> findItemVM)
        {
            // Called on each item before its Children are read.
            item.CheckDummyChild();
            bool found = false;

            foreach (ElementTreeViewItemViewModel childItem in item.Children)
            {
                // Matching uses Equals. A match is still descended into, so nested occurrences of
                // the same element are found too.
                if (childItem.Element.Equals(element))
                {
                    findItemVM.Add(childItem);
                    found = true;
                }

                if (childItem.Children.Count > 0)
                {
                    if (FindChildElement(element, childItem, ref findItemVM))
                    {
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
