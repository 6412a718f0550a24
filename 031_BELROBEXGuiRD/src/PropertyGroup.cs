namespace BELROBEX.GuiRD
{
    /// <summary>
    /// PropertyGroup base class
    /// </summary>
    public class PropertyGroup
    {
        /// <summary>
        /// Group id and definition are set only by the constructor; no member changes them
        /// afterwards.
        /// </summary>
        private int groupId;
        private string groupName;
        private string groupDefinition;
        private bool expanded;
        private bool expertExpanded;
        private bool visible;

        /// <summary>
        /// Publicproperty property for the GroupId
        /// </summary>
        public int GroupId
        {
            get { return groupId; }
        }

        /// <summary>
        /// Public property for the GroupName
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
            // The value is treated as a translation key, so assigning text that is already
            // translated translates it once more.
            set { groupName = GuiTranslation.Translate(value, ModuleType.Properties); }
        }

        /// <summary>
        /// Public property for the GroupDefinition 
        /// </summary>
        public string GroupDefinition
        {
            get { return groupDefinition; }
        }

        /// <summary>
        /// Public property for the Expanded flag
        /// </summary>
        public bool Expanded
        {
            // Plain field access with no change notification; a bound view only picks up a new
            // value when it reads the property again.
            get { return expanded; }
            set { expanded = value; }
        }

        /// <summary>
        /// Public property for technology viewState is set to expert.
        /// </summary>
        public bool ExpertExpanded
        {
            get { return expertExpanded; }
            set { expertExpanded = value; }
        }

        /// <summary>
        /// Public property for the elements visibilty. Elements can be visible, but don't have to people by default viewing a technology setup in simple mode.
        /// The user can decide to change from viewState from simple to expert, which exposes expert elements.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// PropertyGroup constuctor:
        /// -assign all class properties from given constructor parameters
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupDef"></param>
        /// <param name="groupNameKey"></param>
        /// <param name="expanded"></param>
        /// <param name="expertExpanded"></param>
        /// <param name="visible"></param>
        public PropertyGroup(int groupId, string groupDef, string groupNameKey, bool expanded, bool expertExpanded, bool visible)
        {
            this.groupId = groupId;
            groupDefinition = groupDef;
            // Translated the same way as the GroupName setter, so a name from either path goes
            // through ConfDefiner translation.
            groupName = GuiTranslation.Translate(groupNameKey, ModuleType.Properties);
            this.expanded = expanded;
            this.expertExpanded = expertExpanded;
            this.visible = visible;
        }
    }
}
