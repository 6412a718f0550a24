/*
 * Row tag for a group node that counts the nodes in the group, links to the group's graph view
 * model, and shows a selected or non-selected icon depending on whether the group is the default
 * layout. The node count is taken at construction and again only when UpdateNumberNodes is called.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Class based for Groups in the GroupRowTag, based on an ElementRowTag
    /// </summary>
    public class GroupRowTag : ElementRowTag
    {
        #region Fields

        private int numberNodes;
        private bool isDefaultLayout;

        #endregion Fields

        #region Properties

        public bool IsGroup
        {
            get
            {
                // True only when the row was given a parent element; a row built without a parent
                // is not treated as a group.
                return ItsParentElement != null;
            }
        }

        public bool IsDefaultLayout
        {
            get { return this.isDefaultLayout; }
            set
            {
                // The early return skips only grouped rows whose flag is unchanged; a row without
                // a parent reapplies its icon and text on every set, even with the same value.
                if (this.IsGroup && this.IsDefaultLayout == value)
                {
                    return;
                }

                this.isDefaultLayout = value;
                if (this.IsDefaultLayout == true)
                {
                    SetIcon(MyIcons.SelectedGrayIcon(), GuiTranslation.Translate("CVSelectedView", ModuleType.MainApp));
                }
                else
                {
                    this.ResetIcon(GuiTranslation.Translate("CVNonSelectedView", ModuleType.MainApp));
                }
            }
        }

        public IConfigGroupGraphVM GraphForThisGroup
        {
            get;
            set;
        }

        public GroupNode ItsGroupNode
        {
            get { return this.ItsElement as GroupNode; }
        }

        public int NumberNodes
        {
            get
            {return numberNodes;}
            private set
            {
                numberNodes = value;
                OnPropertyChanged("NumberNodes");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Base constructor with a proper element as input
        /// </summary>
        /// <param name="groupNode"></param>
        public GroupRowTag(IElement groupNode, IElement parentElement = null)
            : base(groupNode, parentElement)
        {
            UpdateNumberNodes();
        }

        #endregion Constructors

        #region Methods

        public void UpdateNumberNodes()
        {
            // Throws if the element is not a GroupNode, because ItsGroupNode is then null; the
            // constructor calls this, so such a row cannot be built.
            NumberNodes = ItsGroupNode.GetAllNodes().Count;
        }

        public override string ToString()
        {
            return ItsGroupNode.GetElementName();
        }

        #endregion Methods
    }
}
