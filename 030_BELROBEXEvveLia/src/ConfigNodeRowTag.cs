/*
 * Row tag for a configuration node that may be linked to a group row; it exposes the linked
 * group's name for display and announces a name change whenever the group link is replaced.
 */
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Class based for Groups in the ConfigNodeRowTag, based on an ElementRowTag
    /// </summary>
    public class ConfigNodeRowTag : ElementRowTag
    {
        #region Fields

        private GroupRowTag groupRowTag;

        #endregion Fields

        #region Properties

        public GroupRowTag GroupRowTag
        {
            get { return this.groupRowTag; }
            set
            {
                this.groupRowTag = value;
                // GroupName is computed from GroupRowTag and has no setter of its own, so its
                // notice has to be raised here as well.
                this.OnPropertyChanged("GroupRowTag");
                this.OnPropertyChanged("GroupName");
            }
        }

        public string GroupName
        {
            get
            {
                if (this.GroupRowTag == null)
                {
                    return string.Empty;
                }
                else
                {
                    // Falls back to an empty string both when no group is linked and when the
                    // linked row's element is not a GroupNode, so either case shows as blank.
                    var node = this.GroupRowTag.ItsElement as GUIModel.GroupNode;
                    if (node == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return node.Name;
                    }
                }
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Base constructor with an element as input
        /// </summary>
        /// <param name="node"></param>
        public ConfigNodeRowTag(IElement node)
            : base(node)
        {
        }

        #endregion Constructors
    }
}
