/*
 * Represents a node of a text tree whose Id is built from its ancestors' texts. Children added by
 * text are kept both in Children and in a text-keyed dictionary, so adding, removing and looking
 * up by text avoid duplicates. Each such child is created with this node as its parent and shares
 * this node's tree view model.
 */
namespace BELROBEX.GuiRD
{
    using System.Collections.Generic;

    public class StringTreeViewItemViewModel : TreeViewItemViewModel
    {
        /// <summary>
        /// New nodes start as Invisible until a status is assigned.
        /// </summary>
        private EnumLedStatus ledStatus = EnumLedStatus.Invisible;
        private string id;
        private string parentId;

        /// <summary>
        /// Mirrors the entries of Children that were added by text. Both collections are updated
        /// together, and the text key is what prevents duplicates.
        /// </summary>
        private Dictionary<string, StringTreeViewItemViewModel> stringChildren = new Dictionary<string, StringTreeViewItemViewModel>();
        public StringTreeViewItemViewModel(TreeViewControlViewModel treeViewModel, StringTreeViewItemViewModel parentState, string content, bool loadChildren)
            : base(treeViewModel, parentState)
        {
            this.StringContent = content;
            this.OnPropertyChanged("ItemName");
            // A root's Id is its text and its ParentId is empty. A child's Id is the parent's Id
            // with the child's own text appended without a separator, so parent "Line" and child
            // "A" give "LineA".
            if (parentState == null)
            {
                this.Id = content;
                this.ParentId = string.Empty;
            }
            else
            {
                this.Id = parentState.Id + content;
                this.ParentId = parentState.Id;
            }
        }

        private StringTreeViewItemViewModel()
        {
        }

        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        public string ParentId
        {
            get
            {
                return this.parentId;
            }

            set
            {
                this.parentId = value;
                this.OnPropertyChanged("ParentId");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the node has no children.
        /// </summary>
        private bool HasDummyChild
        {
          get { return this.Children.Count == 0; }
        }

        public string StringContent { get; set; }

        public override string ItemName => this.StringContent;

        public override EnumLedStatus ElementStatus
        {
            get
            {
                return this.ledStatus;
            }

            set
            {
                // PropertyChanged is raised only when the status actually changes.
                if (this.ledStatus != value)
                {
                    this.ledStatus = value;
                    this.OnPropertyChanged("ElementStatus");
                }
            }
        }

        public override void RemoveChild(object child)
        {
            // Only string arguments are handled; any other argument, or text not added through
            // this node's text overloads, is ignored.
            string stateChild = child as string;
            if (stateChild != null)
            {
                if (this.stringChildren.ContainsKey(stateChild))
                {
                    this.Children.Remove(this.stringChildren[stateChild]);
                    this.stringChildren.Remove(stateChild);
                }
            }
        }

        public override void AddChild(object child)
        {
            // Non-string arguments and text already present are ignored.
            string stateChild = child as string;
            if (stateChild != null)
            {
                if (!this.stringChildren.ContainsKey(stateChild))
                {
                    var childItem = new StringTreeViewItemViewModel(this.ItsTreeViewModel, this, stateChild, true);
                    this.Children.Add(childItem);
                    this.stringChildren.Add(stateChild, childItem);
                }
            }
        }

        public bool AddChild(string child, ref StringTreeViewItemViewModel itemVM)
        {
            // Returns true and sets itemVM only for new text. For existing text, itemVM is left as
            // passed in and the result is false, so GetChild must be used to fetch the existing
            // item.
            bool hasChanged = false;
            if (!this.stringChildren.ContainsKey(child))
            {
                itemVM = new StringTreeViewItemViewModel(this.ItsTreeViewModel, this, child, true);
                this.Children.Add(itemVM);
                this.stringChildren.Add(child, itemVM);
                hasChanged = true;
            }

            return hasChanged;
        }

        public bool GetChild(string item, ref StringTreeViewItemViewModel itemVM)
        {
            // When the text is found, the method returns true with itemVM set; otherwise itemVM
            // keeps its previous value.
            if (this.stringChildren.ContainsKey(item))
            {
                itemVM = this.stringChildren[item];
                return true;
            }

            return false;
        }

        public StringTreeViewItemViewModel GetChild(string item)
        {
            // Returns null for unknown text.
            if (this.stringChildren.ContainsKey(item))
            {
                return this.stringChildren[item];
            }

            return null;
        }
    }
}
