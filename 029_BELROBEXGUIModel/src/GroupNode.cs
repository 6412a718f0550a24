/*
 * Models a tree of groups that organizes network elements in the GUI. Each GroupNode holds its own
 * element list, its child groups and a parent link, which AddGroup and RemoveGroup set and clear.
 * Query methods walk the tree recursively to find descendants, ancestors and the root. The
 * reparenting checks use these walks to refuse moves that would form a cycle or cross into another
 * tree. Connection and alarm state are read back from two Information<int> properties created in
 * the constructor; their GUI behaviour comes from GroupStateProperty.
 */
namespace BELROBEX.GUIModel
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.ElementManager;
    using BELROBEX.GuiRD;
    using IElement = BELROBEX.GuiRD.IElement;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GroupNode : NetworkElementGui
    {
        #region Public Fields

        /// <summary>
        /// A group cannot have the empty string as its name, so the default top group is also called default.
        /// The name needs to be consistent over clients and sessions so that is why it is a constant.
        /// </summary>
        public const string DEFAULT_GROUP_NAME = "default";

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Both lists are changed only through the Add and Remove methods below, which skip items
        /// already present, so neither list holds duplicates.
        /// </summary>
        private readonly List<IElement> nodes = new List<IElement>();
        private readonly List<GroupNode> groupNodes = new List<GroupNode>();

        /// <summary>
        /// Returned by GetElementAddress; set in the constructor and replaceable through
        /// SetElementAddress.
        /// </summary>
        private Address address;

        #endregion Private Fields

        #region Public Properties

        public int NetworkMonitorId { get; set; }

        /// <summary>
        /// The private setter means only AddGroup and RemoveGroup change the link, which keeps it
        /// in step with the parent's groupNodes list.
        /// </summary>
        public GroupNode ParentGroupNode { get; private set; }

        /// <summary>
        /// A group with no parent counts as a top group, and that includes a group just removed
        /// from its parent.
        /// </summary>
        public bool IsTopGroup => ParentGroupNode == null;

        public string ElementName
        {
            get
            {
                return this.GetElementName();
            }
        }

        public ConnectionState.Values ConnectionState
        {
            get
            {
                // Finds the property by the type name of ConnectionState and parses its visible
                // text. A missing property or non-numeric text gives NotMonitored. For example,
                // the text "2" is cast to enum value 2.
                var groupStateElement = this.GetProperty(typeof(ConnectionState).Name) as Information<int>;
                int groupStateInfoValue;
                if (groupStateElement != null
                    && int.TryParse(
                        groupStateElement.PropertyImplementationGUI.VisibleInfoValue, out groupStateInfoValue))
                {
                    return (ConnectionState.Values)groupStateInfoValue;
                }

                return BELROBEX.ElementManager.ConnectionState.Values.NotMonitored;
            }
        }

        public AlarmStateProperty.Values AlarmState
        {
            get
            {
                // Uses the same lookup-and-parse pattern as ConnectionState, but falls back to
                // Unknown.
                var groupAlarmStateElement = this.GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
                int groupAlarmStateInfoValue;
                if (groupAlarmStateElement != null
                    && int.TryParse(
                        groupAlarmStateElement.PropertyImplementationGUI.VisibleInfoValue, out groupAlarmStateInfoValue))
                {
                    return (AlarmStateProperty.Values)groupAlarmStateInfoValue;
                }

                return AlarmStateProperty.Values.Unknown;
            }
        }

        public override IModelNotifier ModelNotifier
        {
            get
            {
                // The getter always returns the configured root's notifier, so a value passed to
                // the setter is stored in the base but never returned here.
                return Statics.ItsIModel.ConfiguredRoot.ModelNotifier;
            }

            set
            {
                base.ModelNotifier = value;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        public GroupNode(Address address, string groupName)
        {
            this.address = address;
            var methodResult = MethodResult.OK;
            base.SetName(groupName, ref methodResult);
            // Both state properties share the GroupStateProperty behaviour and
            // GROUP_DEF_GENERIC_KEY; the getters above find them by their type names.
            this.AddProperty(new Information<int>(this, new ConnectionState(), new GroupStateProperty(), Model.GROUP_DEF_GENERIC_KEY));
            this.AddProperty(new Information<int>(this, new AlarmStateProperty(), new GroupStateProperty(), Model.GROUP_DEF_GENERIC_KEY));
        }

        #endregion Public Constructors

        #region Public Methods

        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    // Detaching from the parent also sets ParentGroupNode to null.
                    if (ParentGroupNode != null)
                    {
                        ParentGroupNode.RemoveGroup(this);
                    }
                    // Loops over the copies returned by GetGroups and GetNodes, because
                    // RemoveGroup and RemoveNode change the underlying lists during the loop.
                    // Child groups are detached here but not disposed.
                    var childGroups = GetGroups();
                    foreach (var group in childGroups)
                    {
                        RemoveGroup(group);
                    }
                    var childrens = GetNodes();
                    foreach (var node in childrens)
                    {
                        RemoveNode(node);
                    }
                }

                base.Dispose(disposing);
                this.IsDisposed = true;  // Always get the base class called before.
            }
        }

        public GroupNode GetRootGroup()
        {
            if (ParentGroupNode == null)
            {
                return this;
            }

            // Recurses up the parent chain, one call per level, until it reaches a group with no
            // parent.
            return ParentGroupNode.GetRootGroup();
        }

        public void AddNode(IElement node)
        {
            if (this.nodes.Contains(node))
            {
                return;
            }

            this.nodes.Add(node);
        }

        public void RemoveNode(IElement node)
        {
            // A null or unknown node is ignored instead of throwing.
            if (node == null || !this.nodes.Contains(node))
            {
                return;
            }

            this.nodes.Remove(node);
        }

        public void AddGroup(GroupNode group)
        {
            if (this.groupNodes.Contains(group))
            {
                return;
            }

            // If the group is already under another parent, it stays in that parent's list; only
            // its ParentGroupNode is switched to this group.
            this.groupNodes.Add(group);
            group.ParentGroupNode = this;
        }

        public void RemoveGroup(GroupNode group)
        {
            if (group == null || !this.groupNodes.Contains(group))
            {
                return;
            }

            this.groupNodes.Remove(group);
            group.ParentGroupNode = null;
        }

        public bool HasGroups()
        {
            return this.groupNodes.Count > 0;
        }

        public List<GroupNode> GetGroups()
        {
            // Returns a copy, so callers can change the result, or loop over it while the group
            // changes.
            var result = new List<GroupNode>();
            result.AddRange(this.groupNodes);

            return result;
        }

        /// <summary>
        /// Builds a depth-first list: the direct children first, then each child's descendants
        /// appended. For example, children A and B, where A has child C, give [A, B, C].
        /// </summary>
        public List<GroupNode> GetAllGroups()
        {
            var result = GetGroups();
            foreach (var groupNode in this.groupNodes)
            {
                result.AddRange(groupNode.GetAllGroups());
            }

            return result;
        }

        public List<IElement> GetNodes()
        {
            var result = new List<IElement>();
            result.AddRange(this.nodes);

            return result;
        }

        /// <summary>
        /// Walks the groups the same way for elements. An element held by several groups appears
        /// once for each of them.
        /// </summary>
        public List<IElement> GetAllNodes()
        {
            var result = GetNodes();
            foreach (var groupNode in this.groupNodes)
            {
                result.AddRange(groupNode.GetAllNodes());
            }

            return result;
        }

        public bool Contains(GroupNode groupNode)
        {
            // True when groupNode is anywhere below this group; a group never contains itself.
            return groupNode.HasAncestor(this);
        }

        public bool HasAncestor(GroupNode groupNode)
        {
            // A group is never its own ancestor, and null has no ancestors.
            if (groupNode == null || this == groupNode)
            {
                return false;
            }

            var ancestor = this;
            // Climbs from the parent upward and stops after checking the top group.
            while (ancestor.ParentGroupNode != null)
            {
                ancestor = ancestor.ParentGroupNode;
                if (ancestor == groupNode)
                {
                    return true;
                }
            }

            return false;
        }

        public override Address GetElementAddress()
        {
            return address;
        }

        public void SetElementAddress(Address elementAddress)
        {
            this.address = elementAddress;
        }

        // A group can be changed beneath its parent group if it has a parent group, or if it is the root group with siblings.
        public bool CanBeReparented()
        {
            if (IsTopGroup)
            {
                return false;
            }

            // For example, the only child of the top group returns false, a child with one sibling
            // under the top group returns true, and any deeper group returns true.
            return !ParentGroupNode.IsTopGroup || ParentGroupNode.GetGroups().Count > 1;
        }

        public bool CanBeParentedTo(GroupNode target)
        {
            // A group cannot be parented to itself.
            if (object.Equals(this, target))
            {
                return false;
            }

            // Both groups must belong to the same tree, that is, share the same root.
            if (!object.Equals(GetRootGroup(), target.GetRootGroup()))
            {
                return false;
            }

            // Moving a group under one of its own descendants would form a cycle.
            if (GetAllGroups().Contains(target))
            {
                return false;
            }

            // Returns false when this group is already directly under target, since there would be
            // nothing to move.
            return !target.GetGroups().Contains(this);
        }

        /// <summary>
        /// The short name (the description of the group in the Structure view) is
        /// visible(with the number of nodes it contains) for user driven groups.
        /// </summary>
        public override string GetShortName()
        {
            var shortName = base.GetShortName();
            // The count includes the elements of all descendant groups. For example, "Site" with 2
            // own and 3 nested elements shows "Site (5)".
            return string.Format("{0} ({1})", shortName, GetAllNodes().Count());
        }

        /// <summary>
        /// Gets the group that contains the node and is either this group or one of its direct or indirect children. 
        /// This is used to make sure the chosen group is expanded in the Structure pane in case the target node is collapsed.
        /// </summary>
        public GroupNode GetDescendantGroupContainingNode(IElement node)
        {
            // Checks this group's own elements first, then the descendants in GetAllGroups order,
            // and returns the first match; it returns null if none holds the node.
            if (GetNodes().Contains(node))
            {
                return this;
            }
            foreach (var line in GetAllGroups())
            {
                if (line.GetNodes().Contains(node))
                {
                    return line;
                }
            }

            return null;
        }

        #endregion Public Methods
    }

    public class GroupStateProperty : PropertyImplementationGUI<int>
    {
        #region Public Methods

        public override void LoadPropertyBehaviours()
        {
            // Builds the same behaviour shape as the alarm text cell in ConfiguredCard, but with
            // ImageButton in place of TextBox.
            base.StateChangeProperty = true;

            var supportedText = new GuiPropertyBehaviour(
                EGuiType.ImageButton,
                EGuiType.ImageButton,
                false,
                true,
                true,
                Common.EmType.eint,
                EIndicatorStatus.eIndicatorOff,
                base.EmPropertyType,
                null,
                true,
                false,
                80);
            PropertyBehaviours.Add(supportedText);
        }

        #endregion Public Methods
    }
}
