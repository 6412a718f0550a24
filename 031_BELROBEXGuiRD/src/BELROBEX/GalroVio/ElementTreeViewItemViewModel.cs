/*
 * Tree-view item model for one IElement, whose child items are built from the element's children
 * through an ITreeViewHandler. An item created with loadChildren gets a shared placeholder child
 * so the tree can show it as expandable. CheckDummyChildren or AddChild later replace that
 * placeholder with real children through LoadChildren. elementChildren maps each child element to
 * its item and is what SortChildren rebuilds Children from, in the handler's sort order.
 * UpdateTreeViewItem walks the loaded children recursively to refresh enabled state, status and
 * names.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;


namespace BELROBEX.GuiRD
{

    public class ElementTreeViewItemViewModel : TreeViewItemViewModel
    {

        #region Constructors
        /// <summary>
        /// itemHandler must not be null, since it is used at once for the item name. The extra name
        /// is fetched only when the handler offers extra items, and it receives the parent's
        /// element, or null at the root.
        /// </summary>
        public ElementTreeViewItemViewModel(ElementTreeViewControlViewModel treeViewModel, ElementTreeViewItemViewModel parentState, IElement element, ITreeViewHandler itemHandler, bool loadChildren)
            : base(treeViewModel, parentState)
        {
            Element = element;

            TreeViewItemLoadChildrenHandler = itemHandler;

            ItemName = TreeViewItemLoadChildrenHandler.GetItemName(element);

            if (TreeViewItemLoadChildrenHandler.ExtraItemsAvailable)
            {
                IElement parentElement = null;
                if (parentState != null)
                {
                    parentElement = parentState.Element;
                }
                ItemExtraName = TreeViewItemLoadChildrenHandler.GetItemExtraName(element, parentElement);
            }

            // The placeholder makes the item look expandable without loading anything yet.
            if (loadChildren)
            {
                Children.Add(dummyChild);
            }


            var newImage = new System.Windows.Media.ImageBrush();
            // The icon is looked up by element type name in the GUIResources assembly. If it is
            // missing, an error is logged and Image stays unset.
            Uri elementUri = new Uri("pack://application:,,,/GUIResources;Component/Icons/" + element.ElementType + ".png");
            if (ImageHelpMethods.IsUriValid(elementUri))
            {
                newImage.ImageSource = new BitmapImage(elementUri);
                Image = newImage;
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "pack://application:,,,/GUIResources;Component/Icons/{0}.png not found", element.ElementType);
            }
        }

        /// <summary>
        /// Used only to build the shared placeholder child.
        /// </summary>
        private ElementTreeViewItemViewModel()
        {

        }
        #endregion Constructors

        #region ViewModel Methods
        /// <summary>
        /// Maps each child element to its item; Children holds the same items in display order.
        /// </summary>
        private Dictionary<IElement, ElementTreeViewItemViewModel> elementChildren = new Dictionary<IElement, ElementTreeViewItemViewModel>();
        private EnumLedStatus ledStatus;

        /// <summary>
        /// True only while the placeholder is the single child, which means the real children have
        /// not been loaded.
        /// </summary>
        private bool HasDummyChild
        {
            get { return (Children.Count == 1) && (Children[0] == dummyChild); }
        }
        #endregion ViewModel Methods

        #region Properties
        public IElement Element { get; set; }

        /// <summary>
        /// Returns the base class of the element's runtime type, not the runtime type itself.
        /// </summary>
        public override Type ElementType
        {
            get { return Element.GetType().BaseType; }
        }

        /// <summary>
        /// The tree's LedVisible setting picks the source. None gives Invisible, Status asks the
        /// handler for the element's current status on every read, and Config returns the value
        /// last stored through the setter. The setter stores and notifies in every mode, but the
        /// stored value is read only in Config mode.
        /// </summary>
        public override EnumLedStatus ElementStatus
        {
            get
            {
                switch (ItsTreeViewModel.LedVisible)
                {
                    case EnumLedVisibility.None:
                        return EnumLedStatus.Invisible;

                    case EnumLedVisibility.Status:
                        return (ItsTreeViewModel as ElementTreeViewControlViewModel).TreeViewLoadChildrenHandler.GetItemStatus(Element);

                    case EnumLedVisibility.Config:
                        return ledStatus;

                    default:
                        return EnumLedStatus.Invisible;
                }
            }
            set
            {
                if (ledStatus != value)
                {
                    ledStatus = value;
                    OnPropertyChanged("ElementStatus");
                }
            }
        }

        public override string DebugName
        {
            get { return Element != null ? ToString() + Element.ElementAddressName : ToString(); }
        }
        #endregion Properties

        #region Private Members
        public ITreeViewHandler TreeViewItemLoadChildrenHandler { get; set; }
        #endregion
        #region Dummy Item
        /// <summary>
        /// A single static instance that every item uses as its placeholder; HasDummyChild compares
        /// against it by reference.
        /// </summary>
        private static ElementTreeViewItemViewModel dummyChild = new ElementTreeViewItemViewModel();
        #endregion Dummy Item
        #region Overridables
        /// <summary>
        /// Disposes every child item held in elementChildren, then empties the map.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            foreach (KeyValuePair<IElement, ElementTreeViewItemViewModel> keyValue in elementChildren)
            {
                keyValue.Value.Dispose();
            }

            elementChildren.Clear();
        }

        /// <summary>
        /// The item is enabled only when its element is enabled and its parent item, or the tree at
        /// the root, is enabled. If the name has changed, the parent re-sorts its children. Items
        /// still holding the placeholder stop here, so subtrees that were never loaded are not
        /// touched.
        /// </summary>
        public void UpdateTreeViewItem()
        {
            IsEnabled = Element.ElementEnabled && (Parent != null ? Parent.IsEnabled : ItsTreeViewModel.IsEnabled);
            ElementStatus = Element.ElementStatus;

            string currentItemName = TreeViewItemLoadChildrenHandler.GetItemName(Element);
            if ((ItemName != currentItemName) && (Parent != null))
            { // we have probably to sort again
                (Parent as ElementTreeViewItemViewModel).SortChildren();
            }
            ItemName = currentItemName;

            if (HasDummyChild)
            {
                return;
            }


            // Loops over a copy of Children, because a child whose name changed calls SortChildren
            // on this item, which clears and refills Children during the loop.
            foreach (TreeViewItemViewModel childItem in Children.ToList())
            {
                (childItem as ElementTreeViewItemViewModel).UpdateTreeViewItem();
            }
        }

        /// <summary>
        /// Rebuilds Children from elementChildren in the order given by the handler's GetSort
        /// comparison. Anything in Children that is not in the map, including the placeholder,
        /// disappears from the view.
        /// </summary>
        public void SortChildren()
        {
            List<IElement> sortedList = elementChildren.Keys.ToList();
            sortedList.Sort(TreeViewItemLoadChildrenHandler.GetSort);

            Children.Clear();

            foreach (IElement el in sortedList)
            {
                if (elementChildren.ContainsKey(el))
                {
                    this.Children.Add(elementChildren[el]);
                }
            }

        }

        protected override void CheckDummyChildren()
        {
            // Check if Children contains dummy child
            if (HasDummyChild)
            {
                Children.Remove(dummyChild);
                LoadChildren();
            }
        }

        /// <summary>
        /// Discards all current children and asks the handler for the element list. With no
        /// handler, or when GetChildren returns false, the item ends up with no children. Children
        /// are appended in the order returned, not sorted.
        /// </summary>
        protected override void LoadChildren()
        {
            Children.Clear();
            elementChildren.Clear();
            if (TreeViewItemLoadChildrenHandler == null)
                return;

            List<IElement> allChildren;
            if (TreeViewItemLoadChildrenHandler.GetChildren(this, out allChildren))
            {

                List<IElement> checkedChildren;
                List<ElementTreeViewItemViewModel> marked = new List<ElementTreeViewItemViewModel>();

                // checkedChildren is used only when the handler reports that checkboxes apply.
                bool hasCheckBox = TreeViewItemLoadChildrenHandler.GetCheckedChildren(this, out checkedChildren);
                foreach (var element in allChildren)
                {
                    var added = AddTreeViewItem(element, -1);
                    if (hasCheckBox && checkedChildren.Contains(element))
                    {
                        marked.Add(added);
                    }
                }

                // Check marks are set only after every child has been added.
                foreach (var item in marked)
                {
                    item.CheckboxChecked = EnumCheckBox.Checked;
                }

            }
        }

        /// <summary>
        /// Handles only an IElement that already has an item: that item is removed from the view,
        /// disposed and dropped from the map.
        /// </summary>
        public override void RemoveChild(object child)
        {
            IElement childBaseElement = child as IElement;
            if (childBaseElement != null)
            {
                if (elementChildren.ContainsKey(childBaseElement))
                {
                    Children.Remove(elementChildren[childBaseElement]);
                    elementChildren[childBaseElement].Dispose();
                    elementChildren.Remove(childBaseElement);
                }
            }
        }

        public override void AddChild(object child)
        {
            // If Polulate After Expanding => Relad child

            if (HasDummyChild)
            {
                Children.Remove(dummyChild);
                LoadChildren();
                return;
            }


            IElement childElement = child as IElement;
            if (childElement != null)
            {
                // The insert position is the new element's index in the sorted key list. For
                // example, existing keys that sort as [A, C] plus a new B give index 1, so B goes
                // between A and C, provided Children already follows that order.
                if (!elementChildren.ContainsKey(childElement))
                {
                    List<IElement> sortedList = elementChildren.Keys.ToList();
                    sortedList.Add(childElement);
                    sortedList.Sort(TreeViewItemLoadChildrenHandler.GetSort);

                    AddTreeViewItem(childElement, sortedList.IndexOf(childElement));
                }
            }
        }


        /// <summary>
        /// Returns the existing item when the element already has one. A new item is built with a
        /// placeholder, and CheckDummyChildren replaces it by loading that item's children at once.
        /// Adding an item therefore loads the subtree below it as far as the handler supplies
        /// children.
        /// </summary>
        private ElementTreeViewItemViewModel AddTreeViewItem(IElement el, int index)
        {
            if (elementChildren.ContainsKey(el))
            {
                return elementChildren[el];
            }

            ElementTreeViewItemViewModel item = new ElementTreeViewItemViewModel(ItsTreeViewModel as ElementTreeViewControlViewModel, this, el, TreeViewItemLoadChildrenHandler, true);
            item.IsEnabled = el.ElementEnabled && IsEnabled;
            item.CheckboxVisible = CheckboxVisible;
            item.CheckDummyChildren();
            if (CheckboxVisible)
            {
                item.CheckboxChangeByCode = true;
                item.CheckboxChecked = CheckboxChecked;
            }

            // An index of -1, or one past the end, appends the item.
            if ((index == -1) || (index > Children.Count))
            {
                Children.Add(item);
            }
            else
            {
                Children.Insert(index, item);
            }

            elementChildren.Add(el, item);

            return item;

        }
        #endregion Overridables

    }

}
