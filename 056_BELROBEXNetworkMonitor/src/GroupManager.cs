using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor
{
    internal sealed class GroupManager : IGroupManager, IDisposable
    {
        #region Public Properties

        public IGroupFactory GroupFactory { get; private set; }

        #endregion

        #region Private Fields

        private readonly IDictionary<Address, IGroup> groups = new ThreadsafeDictionary<Address, IGroup>();
        private int maxNumberGroups = 100;
        private int maxNumberGroupDescendants = 100;
        private int maxGroupDepth = 10;
        private readonly object thisLock = new object();

        #endregion

        #region Properties

        private IConfigDbAccess DatabaseService { get; set; }
        private GroupElementProvider GroupElementProvider { get; set; }

        public INMGroupNotificationHandler GroupNotificationHandler
        {
            // Resolved from the container on every access rather than cached, so it reflects the
            // current registration at call time.
            get { return IoContainer.Container.GetInstanceOf<INMGroupNotificationHandler>(); }
        }

        public INMStateNotificationHandler StateNotificationHandler
        {
            // Uses the named registration "GroupStateChanges", which is separate from the default
            // state handler.
            get { return IoContainer.Container.GetInstanceOfTypeByName<INMStateNotificationHandler>("GroupStateChanges"); }
        }

        public List<IGroup> Groups
        {
            // Returns a snapshot copy, so callers can iterate it while groups are added or
            // removed.
            get { return groups.Values.ToList(); }
        }

        public List<IGroup> RootGroups
        {
            get { return groups.Values.Where(g => g.IsRootGroup).ToList(); }
        }

        public int MaxNumberGroups
        {
            get { return maxNumberGroups; }
            // Clamped to at least 1 so that a setting of zero or less cannot forbid every group.
            set { maxNumberGroups = Math.Max(value, 1); }
        }

        public int MaxNumberGroupDescendants
        {
            get { return maxNumberGroupDescendants; }
            // Negative settings are raised to 0. Zero is allowed for this limit and for
            // MaxGroupDepth.
            set { maxNumberGroupDescendants = Math.Max(value, 0); }
        }

        public int MaxGroupDepth
        {
            get { return maxGroupDepth; }
            set { maxGroupDepth = Math.Max(value, 0); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="groupFactory">The group factory</param>
        /// <param name="databaseService">The database service</param>
        public GroupManager(IGroupFactory groupFactory, IConfigDbAccess databaseService)
        {
            GroupFactory = groupFactory;
            DatabaseService = databaseService;

        }

        #endregion

        #region IDisposable Methods

        public bool IsDisposed { get; set; }

        /// <summary>
        /// Dispose.
        /// </summary> 
        private void Dispose(bool disposing)
        {
            // Guards against a second Dispose call disposing the groups twice.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (groups != null)
                    {
                        // Groups are disposed before the dictionary is cleared so that each one
                        // can release its resources while it is still reachable.
                        foreach (var group in groups.Values)
                            group.Dispose();

                        groups.Clear();
                    }

                    GroupFactory = null;
                    DatabaseService = null;
                    GroupElementProvider = null;
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Passed unchanged to every database call. Set it before Init, because loading already
        /// uses it.
        /// </summary>
        public int TransactionId { get; set; } = -1;

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="appSettings">The network monitor's app settings.</param>
        /// <param name="groupElementProvider">The group element provider.</param>
        /// <param name="result">The method result.</param>
        public void Init(IAppSettings appSettings, GroupElementProvider groupElementProvider, out MethodResult result)
        {
            result = MethodResult.OK;

            if (appSettings != null)
            {
                // Each current value is the default, so a missing setting keeps the value from the
                // field initialiser. The value then goes through the clamping setter.
                MaxNumberGroups = appSettings.GetSetting("MaxNumberGroups", MaxNumberGroups);
                MaxNumberGroupDescendants = appSettings.GetSetting("MaxNumberGroupDescendants", MaxNumberGroupDescendants);
                MaxGroupDepth = appSettings.GetSetting("MaxGroupDepth", MaxGroupDepth);

                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Max number groups = {0}", MaxNumberGroups);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Max number group descendants = {0}", MaxNumberGroupDescendants);
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Max group depth = {0}", MaxGroupDepth); 
            }

            // Without a provider, addresses that are not groups cannot be resolved, so loading is
            // skipped. Limits read above still apply.
            if (groupElementProvider == null)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.noGroupElementProviderSet));

                return;
            }

            GroupElementProvider = groupElementProvider;

            LoadAllGroups(out result);
        }

        /// <summary>
        /// Loads all groups.
        /// </summary>
        private void LoadAllGroups(out MethodResult result)
        {
            result = MethodResult.OK;

            Dictionary<Belrobex_Group, List<Belrobex_Networkelement>> groupNetworkElements;
            Dictionary<Belrobex_Group, List<Belrobex_Group>> chidlGroups;

            var groupsDb = DatabaseService.GetAllGroupsWithData(TransactionId, out groupNetworkElements, out chidlGroups, ref result);
            if (groupsDb == null || result.Success == false)
                return;

            var tmpGroups = new Dictionary<int, IGroup>();

            foreach (var groupDb in groupsDb)
            {
                // Groups are built through the same factory as runtime creation, so each group
                // gets this manager as its owner.
                var group = CreateGroup(groupDb.Group_Name);
                group.Id = groupDb.Group_Id;

                tmpGroups.Add(groupDb.Group_Id, group);
            }

            // Child links are resolved by database id, so every group must be created in the loop
            // above first. An id missing from groupsDb throws KeyNotFoundException.
            foreach (var kvp in chidlGroups)
            {
                var group = tmpGroups[kvp.Key.Group_Id];
                foreach (var item in kvp.Value)
                {
                    var childGroup = tmpGroups[item.Group_Id];
                    group.AddElement(childGroup, ref result);
                }
            }

            foreach (var kvp in groupNetworkElements)
            {
                var group = tmpGroups[kvp.Key.Group_Id];
                foreach (var item in kvp.Value)
                {
                    // Members are rebuilt from their stored address. They are added here without
                    // the group limits being checked by this manager and without database writes.
                    var element = GroupElementProvider(item.GetAddressFromDBNetworkElement());
                    group.AddElement(element, ref result);
                }
            }

            // The live dictionary is replaced only after the whole hierarchy has been built in
            // tmpGroups. A failed database read returns earlier and leaves the current groups
            // untouched.
            groups.Clear();
            foreach (var kvp in tmpGroups)
                groups.Add(kvp.Value.GetAddress(), kvp.Value);
        }

        /// <summary>
        /// Gets the data for all the groups.
        /// </summary>
        /// <param name="result">The method result</param>
        /// <returns>The groups data.</returns>
        public List<GroupData> GetGroupsData(out MethodResult result)
        {
            result = MethodResult.OK;

            return groups.Select(g => g.Value.GetGroupData()).ToList();
        }

        /// <summary>
        /// Gets the group whose name matches the one passed in.
        /// </summary>
        /// <param name="groupName">The name of the group whose data is to be retrieved.</param>
        /// <param name="result">The method result.</param>
        /// <returns>The group data</returns>
        public GroupData GetGroupData(string groupName, out MethodResult result)
        {
            result = MethodResult.OK;

            // Name matching ignores case, in line with the uniqueness checks in CreateGroup and
            // RenameGroup.
            var group = groups.FirstOrDefault(kvp => kvp.Key.Name.Equals(groupName, StringComparison.OrdinalIgnoreCase)).Value;
            if (group == null)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, groupName ?? "(null)"));
                return null;
            }

            return group.GetGroupData();
        }

        /// <summary>
        /// Creates and initializes a group.
        /// </summary>
        /// <param name="groupName">The group name.</param>
        /// <returns>The group.</returns>
        private IGroup CreateGroup(string groupName)
        {
            var group = GroupFactory.CreateGroup(this, groupName);

            return group;
        }

        /// <summary>
        /// Creates a group.
        /// </summary>
        /// <param name="groupName">The group name.</param>
        /// <param name="owningGroupAddress">The address of the client target group.</param>
        /// <param name="elements">Group elements to be added.</param>
        /// <param name="result">The method result.</param>
        public void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, out MethodResult result)
        {
            lock (thisLock)
            {
                if (!Group.IsValidGroupName(groupName, out result))
                    return;

                if (groups.Any(kvp => kvp.Key.Name.Equals(groupName, StringComparison.OrdinalIgnoreCase)))
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.groupNameAlreadyExists, groupName));
                    return;
                }

                // MaxNumberGroups is at least 1, so creating a first group is never blocked by the
                // limit.
                if (groups.Count >= MaxNumberGroups)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.maxNumberGroupsReached, MaxNumberGroups));
                    return;
                }

                var group = CreateGroup(groupName);

                // Add group to the database.
                var groupId = DatabaseService.AddGroup(TransactionId, new Belrobex_Group { Group_Name = groupName, Lnk_Belrobex_Components = group.Number }, ref result);
                // The group is kept when the database returned a non-negative id, even if result
                // reports an error.
                if (result.Success || groupId >= 0)
                {
                    group.Id = groupId;
                    groups.Add(group.GetAddress(), group);

                    GroupNotificationHandler.GroupCreated(group.GetAddress(), group.GetGroupData());
                }
                else
                {
                    group.Dispose();

                    return;
                }

                if (owningGroupAddress != null)
                {
                    MethodResult result2;
                    AddGroupElement(owningGroupAddress, group.GetAddress(), out result2);

                    result.AddErrorCodes(result2);
                }

                if (elements != null && elements.Count > 0)
                {
                    MethodResult result3;
                    AddGroupElements(group.GetAddress(), elements, out result3);

                    result.AddErrorCodes(result3);
                }

                // Any failure in adding the group to its owner or adding its members deletes the
                // new group again. The caller still gets the error codes in result, because
                // result4 is never merged.
                if (!result.Success)
                {
                    MethodResult result4;
                    // DontMove leaves the members of the half-built group where they are, so no
                    // other group is changed.
                    DeleteGroup(group.GetAddress(), false, GroupElementMoveMode.DoNotMove, out result4);
                }
            }
        }

        /// <summary>
        /// Renames a group.
        /// </summary>
        /// <param name="group">The address of the group whose name is to be changed.</param>
        /// <param name="newName">The new name of the group.</param>
        /// <param name="result">The method result.</param>
        public void RenameGroup(Address group, string newName, out MethodResult result)
        {
            lock (thisLock)
            {
                result = MethodResult.OK;

                if (group == null || groups.ContainsKey(group) == false)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                    return;
                }

                var g = groups[group];

                // A change that only differs in case counts as no change, because names are
                // compared ignoring case.
                if (g.Name.Equals(newName, StringComparison.OrdinalIgnoreCase))
                    return;

                // Runs after the same-name check, so renaming to the group's own name in different
                // case does not report "exists".
                if (groups.Any(kvp => kvp.Key.Name.Equals(newName, StringComparison.OrdinalIgnoreCase)))
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.groupNameAlreadyExists, newName));
                    return;
                }

                if (String.IsNullOrWhiteSpace(newName))
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.groupNameInvalid));
                    return;
                }

                DatabaseService.RenameGroup(TransactionId, new Belrobex_Group { Group_Id = g.Id, Group_Name = newName }, ref result);
                if (result.Success)
                {
                    // The key is derived from the name, so the entry must be removed under the old
                    // address and added again after the rename. Otherwise lookups by the new
                    // address would miss it.
                    groups.Remove(group);

                    g.Name = newName;
                    groups.Add(g.GetAddress(), g);

                    GroupNotificationHandler.GroupRenamed(group, g.GetAddress());
                }
            }
        }

        /// <summary>
        /// Deletes a group and optionally its child groups.
        /// </summary>
        /// <param name="group">The address of the group to delete.</param>
        /// <param name="deleteChildGroups">The flag indicating whether child groups are to be deleted.</param>
        /// <param name="groupElementMoveMode">The group element move mode.</param>
        /// <param name="result">The method result.</param>
        public void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, out MethodResult result)
        {
            lock (thisLock)
            {
                result = MethodResult.OK;

                if (group == null || groups.ContainsKey(group) == false)
                {
                    result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                    return;
                }

                var g = groups[group];

                // Recursion deletes child groups depth-first before this group. Each recursive
                // call overwrites result, so only the last outcome is kept.
                if (deleteChildGroups)
                {
                    var elements = g.GetGroupElements();
                    // Every element is passed on. Addresses that are not groups fail the "group
                    // not found" check in the recursive call and are left in place.
                    foreach (var element in elements)
                        DeleteGroup(element.GetAddress(), true, groupElementMoveMode, out result);
                }

                if (groupElementMoveMode != GroupElementMoveMode.DoNotMove)
                    MoveGroupElementsFromGroup(g, g.GetElements().ToList(), groupElementMoveMode, out result);

                // The group is unlinked from each owner before the database delete, so owners
                // never keep a reference to a disposed group.
                foreach (var owningGroup in g.OwningGroups)
                    RemoveGroupElements(owningGroup, new List<IGroupElement> { g }, out result);

                DatabaseService.DeleteGroup(TransactionId, g.Id, ref result);
                if (result.Success)
                {
                    // The dictionary is keyed by address, and the address is derived from the
                    // name. The entry is removed before Dispose so that Groups never returns a
                    // disposed group.
                    groups.Remove(group);

                    g.Dispose();

                    GroupNotificationHandler.GroupDeleted(g.GetAddress());
                }
            }
        }

        /// <summary>
        /// Adds a new group element.
        /// </summary>
        /// <param name="group">The address of the group to which the group element is to be added.</param>
        /// <param name="element">The address of the group element to be added.</param>
        /// <param name="result">The method result</param>
        public bool AddGroupElement(Address group, Address element, out MethodResult result)
        {
            // Returns true only when at least one element was actually added. An element that is
            // already a member yields false.
            return AddGroupElements(group, new List<Address>() { element }, out result).Count > 0;
        }

        public List<Address> AddGroupElements(Address group, List<Address> elements, out MethodResult result)
        {
            result = MethodResult.OK;

            // A null list returns an empty result without error. A null or unknown group reports
            // GroupNotFound.
            if (elements == null)
                return new List<Address>();

            if (group == null || groups.ContainsKey(group) == false)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                return new List<Address>();
            }
            // Addresses that cannot be resolved are reported in result and dropped. The rest are
            // still added.
            var tmpElements = GetGroupElements(elements, ref result);
            MethodResult result2;
            var addedElements = AddGroupElements(groups[group], tmpElements, out result2);
            result.AddErrorCodes(result2);
            return addedElements.Select(e => e.GetAddress()).ToList();
        }

        /// <summary>
        /// Adds new group elements.
        /// </summary>
        /// <param name="group">The group into which the group elements are to be added.</param>
        /// <param name="elements">The group elements to be added.</param>
        /// <param name="result">The method result.</param>
        /// <returns>The added network elements.</returns>
        private List<IGroupElement> AddGroupElements(IGroup group, List<IGroupElement> elements, out MethodResult result)
        {
            lock (thisLock)
            {
                result = MethodResult.OK;

                if (group == null || elements == null)
                    return new List<IGroupElement>();

                var sourceRootGroups = new List<IGroup>();
                var nodes = new List<INode>();
                foreach (var elem in elements)
                {
                    if (group.AddElement(elem, ref result))
                    {
                        if (elem is IGroup)
                            sourceRootGroups.Add(elem as IGroup);

                        if (elem is INode)
                            nodes.Add(elem as INode);
                    }
                }

                var result2 = MethodResult.OK;

                if (sourceRootGroups.Count > 0)
                    DatabaseService.InsertGroupsInGroup(TransactionId, group.Id, sourceRootGroups.Select(g => g.Id).ToList(), ref result2);

                if (nodes.Count > 0)
                    DatabaseService.InsertNodesInGroup(TransactionId, group.Id, nodes.Select(n => n.DatabaseId).ToList(), ref result2);

                // A database failure is followed by a rollback of the in-memory adds, so memory
                // and database stay in step. Both inserts write into the same result2, so one
                // failing batch also reverts the other batch, even if that one was stored.
                if (!result2.Success)
                {
                    result.AddErrorCodes(result2);

                    foreach (var rg in sourceRootGroups)
                    {
                        var result3 = MethodResult.OK;
                        group.RemoveElement(rg, ref result3);
                    }
                    sourceRootGroups.Clear();

                    foreach (var n in nodes)
                    {
                        var result3 = MethodResult.OK;
                        group.RemoveElement(n, ref result3);
                    }
                    nodes.Clear();
                }

                var addedElements = new List<IGroupElement>();
                addedElements.AddRange(sourceRootGroups);
                addedElements.AddRange(nodes);

                if (addedElements.Count > 0)
                    GroupNotificationHandler.GroupElementsAdded(group.GetAddress(), addedElements.Select(e => e.GetAddress()).ToList());

                return addedElements;
            }
        }

        /// <summary>
        /// Removes a group element.
        /// </summary>
        /// <param name="group">The address of the group from which the group element is to be removed.</param>
        /// <param name="element">The address of the group element to remove.</param>
        /// <param name="result">The method result.</param>
        public bool RemoveGroupElement(Address group, Address element, out MethodResult result)
        {
            return RemoveGroupElements(group, new List<Address>() { element }, out result).Count > 0;
        }

        public List<Address> RemoveGroupElements(Address group, List<Address> elements, out MethodResult result)
        {
            result = MethodResult.OK;

            if (elements == null)
                return new List<Address>();

            if (group == null || groups.ContainsKey(group) == false)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                return new List<Address>();
            }

            var tmpElements = GetGroupElements(elements, ref result);
            MethodResult result2;
            var removedGroups = RemoveGroupElements(groups[group], tmpElements, out result2);
            result.AddErrorCodes(result2);
            return removedGroups.Select(e => e.GetAddress()).ToList();
        }

        /// <summary>
        /// Removes group elements from a group.
        /// </summary>
        /// <param name="group">The group from which the network elements are to be removed.</param>
        /// <param name="elements">The group elements to be removed.</param>
        /// <param name="result">The method result.</param>
        /// <returns>The removed network element.</returns>
        private List<IGroupElement> RemoveGroupElements(IGroup group, List<IGroupElement> elements, out MethodResult result)
        {
            lock (thisLock)
            {
                result = MethodResult.OK;

                if (group == null || elements == null)
                    return new List<IGroupElement>();

                var rootGroups = new List<IGroup>();
                var nodes = new List<INode>();
                foreach (var elem in elements)
                {
                    if (group.RemoveElement(elem, ref result))
                    {
                        if (elem is IGroup)
                            rootGroups.Add(elem as IGroup);

                        if (elem is INode)
                            nodes.Add(elem as INode);
                    }
                }

                var result2 = MethodResult.OK;

                if (rootGroups.Count > 0)
                    DatabaseService.RemoveGroupsFromGroup(TransactionId, group.Id, rootGroups.Select(g => g.Id).ToList(), ref result2);

                if (nodes.Count > 0)
                    DatabaseService.RemoveNodesFromGroup(TransactionId, group.Id, nodes.Select(n => n.DatabaseId).ToList(), ref result2);

                // This mirrors the rollback in AddGroupElements. The in-memory removal is undone
                // when either database delete fails, and no removal notification is sent.
                if (!result2.Success)
                {
                    result.AddErrorCodes(result2);

                    foreach (var rg in rootGroups)
                    {
                        var result3 = MethodResult.OK;
                        group.AddElement(rg, ref result3);
                    }
                    rootGroups.Clear();

                    foreach (var n in nodes)
                    {
                        var result3 = MethodResult.OK;
                        group.AddElement(n, ref result3);
                    }
                    nodes.Clear();
                }

                var removedElements = new List<IGroupElement>();
                removedElements.AddRange(rootGroups);
                removedElements.AddRange(nodes);

                if (removedElements.Count > 0)
                    GroupNotificationHandler.GroupElementsRemoved(group.GetAddress(), removedElements.Select(e => e.GetAddress()).ToList());

                return removedElements;
            }
        }

        /// <summary>
        /// Moves a group element from one group to one or more other groups.
        /// </summary>
        /// <param name="group">The address of the group from which the group element is to be removed.</param>
        /// <param name="element">The address of the group element to move.</param>
        /// <param name="groupElementMoveMode">The group element move mode</param>
        /// <param name="result">The method result</param>
        public bool MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, out MethodResult result)
        {
            return MoveGroupElementsFromGroup(group, new List<Address>() { element }, groupElementMoveMode, out result).Count > 0;
        }

        public List<Address> MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode,
            out MethodResult result)
        {
            result = MethodResult.OK;

            if (elements == null)
                return new List<Address>();

            if (group == null || groups.ContainsKey(group) == false)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                return new List<Address>();
            }

            var tmpElements = GetGroupElements(elements, ref result);
            MethodResult result2;
            var movedElements = MoveGroupElementsFromGroup(groups[group], tmpElements, groupElementMoveMode, out result2);
            result.AddErrorCodes(result2);
            return movedElements.Select(e => e.GetAddress()).ToList();
        }

        /// <summary>
        /// Moves one or more network elements from one group to one or more other groups.
        /// </summary>
        /// <param name="group">The group from which the network element should be removed.</param>
        /// <param name="elements">The elements to move.</param>
        /// <param name="groupElementMoveMode">The group element move mode.</param>
        /// <param name="result">The method result</param>
        private IEnumerable<IGroupElement> MoveGroupElementsFromGroup(IGroup group, List<IGroupElement> elements, GroupElementMoveMode groupElementMoveMode, out MethodResult result)
        {
            lock (thisLock)
            {
                IList<IGroup> targetGroups;

                switch (groupElementMoveMode)
                {
                    case GroupElementMoveMode.DoNotMove:
                        targetGroups = new List<IGroup>(); // do not move
                        break;

                    case GroupElementMoveMode.MoveToOwningGroups:
                        targetGroups = group.OwningGroups;
                        break;

                    case GroupElementMoveMode.MoveToRootGroups:
                        // A group that has no owners is itself a root. Moving its elements "to the
                        // root" would add them back to the same group, so nothing is moved.
                        if (group.OwningGroups.Count == 0)
                        {
                            result = MethodResult.OK;
                            return new List<IGroupElement>(); // do not move, not even to the root
                        }

                        targetGroups = group.GetRootGroups();
                        break;

                    default:
                        throw new ArgumentException("New or unknown group element move mode.");
                }

                // Elements are removed before they are added to the targets. An element that fails
                // to be removed is never added elsewhere, so it cannot end up in both places.
                var removedElements = RemoveGroupElements(group, elements, out result);

                // Each call overwrites result, so only the outcome of the last target group
                // reaches the caller.
                foreach (var tg in targetGroups)
                    AddGroupElements(tg, removedElements, out result);

                return removedElements;
            }
        }

        /// <summary>
        /// Moves a element to a group.
        /// </summary>
        /// <param name="group">The address of the group to which the element is to be moved.</param>
        /// <param name="element">The address of the element to be moved.</param>
        /// <param name="result">The method result.</param>
        public bool MoveGroupElementToGroup(Address group, Address element, out MethodResult result)
        {
            return MoveGroupElementsToGroup(group, new List<Address>() { element }, out result).Count > 0;
        }

        public List<Address> MoveGroupElementsToGroup(Address group, List<Address> elements, out MethodResult result)
        {
            result = MethodResult.OK;

            if (elements == null)
                return new List<Address>();

            if (group == null || groups.ContainsKey(group) == false)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, group != null ? group.ToString() : "(null)"));
                return new List<Address>();
            }

            var tmpElements = GetGroupElements(elements, ref result);
            MethodResult result2;
            var movedElements = MoveGroupElementsToGroup(groups[group], tmpElements, out result2);
            result.AddErrorCodes(result2);
            return movedElements.Select(e => e.GetAddress()).ToList();
        }

        private IEnumerable<IGroupElement> MoveGroupElementsToGroup(IGroup group, IEnumerable<IGroupElement> elements,
            out MethodResult result)
        {
            lock (thisLock)
            {
                var targetGroupRootGroups = group.GetRootGroups();

                var elementsToMove = new List<IGroupElement>();
                var elementGroups = new Dictionary<IGroupElement, List<IGroup>>();
                var groupToElements = new Dictionary<IGroup, List<IGroupElement>>();
                foreach (var elem in elements)
                {
                    // Reference comparison stops a group from being moved into itself. Elements
                    // the target already contains are skipped, so they are never removed from
                    // their current groups.
                    if (((object)elem != (object)group) && (group.ContainsElement(elem) == false))
                    {
                        // Determine the groups to which the element should be removed from.
                        var groupsFrom = elem.OwningGroups.Where(g => g.GetRootGroups().Any(rg => targetGroupRootGroups.Contains(rg))).ToList();

                        // Remember all groups to which the element should be moved to including the root groups from which the element 
                        // should be removed (this is actually a move operation).
                        elementsToMove.Add(elem);
                        // Keeps each element's source groups so that an element the target rejects
                        // can be put back where it was.
                        elementGroups.Add(elem, groupsFrom);

                        // Remember all groups from which the element should be removed and the corresponding elements.
                        foreach (var groupFrom in groupsFrom)
                        {
                            if (!groupToElements.ContainsKey(groupFrom))
                                groupToElements.Add(groupFrom, new List<IGroupElement>());

                            groupToElements[groupFrom].Add(elem);
                        }
                    }
                }

                // Remove elements from all relevant groups.
                foreach (var kvp in groupToElements)
                    RemoveGroupElements(kvp.Key, kvp.Value, out result);

                // Add elements to target group.
                var movedElements = AddGroupElements(group, elementsToMove, out result);

                // If not all elements were added then add them back.
                if (movedElements.Count != elementsToMove.Count)
                {
                    foreach (var elem in elementsToMove.Except(movedElements).ToList())
                    {
                        foreach (var g in elementGroups[elem])
                        {
                            MethodResult result2;
                            AddGroupElements(g, new List<IGroupElement>() { elem }, out result2);
                        }
                    }
                }

                return movedElements;
            }
        }

        /// <summary>
        /// Group addresses resolve only against groups this manager has loaded. Other addresses go
        /// through the element provider. Null entries are skipped silently, without an error code.
        /// </summary>
        private List<IGroupElement> GetGroupElements(List<Address> elementAddresses, ref MethodResult result)
        {
            var g = new List<IGroupElement>();

            if (elementAddresses != null)
            {
                foreach (var address in elementAddresses)
                {
                    if (address != null)
                    {
                        if (address.AddressType == AddressType.GroupAddress)
                        {
                            if (groups.ContainsKey(address) == false)
                                result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownGroup, address));
                            else
                                g.Add(groups[address]);
                        }
                        else
                        {
                            var element = GroupElementProvider(address);
                            if (element == null)
                                result.AddErrorCode(new NMMethodResult(NMErrorCode.invalidGroupElementAddress, address));
                            else
                                g.Add(element);
                        }
                    }
                }
            }

            return g;
        }

        /// <summary>
        /// Change subscription for state changes.
        /// </summary>
        /// <param name="address">Address of the object whose subscription is to be changed.</param>
        /// <param name="profile">The notification profile.</param>
        /// <param name="type">Subscribtion type (Subscribe or Override).</param>
        /// <param name="result">The method result.</param>
        public void ChangeSubscription(Address address, NotificationProfile profile, SubscriptionType type, ref MethodResult result)
        {
            // Only a subscription addressed to the manager itself changes both the group and the
            // group-state notification handlers. Other address types are ignored.
            if (address.AddressType == AddressType.AllGroupsAddress)
            {
                GroupNotificationHandler.ChangeSubscription(profile, type);
                StateNotificationHandler.ChangeSubscription(profile, type);
            }
        }

        /// <summary>
        /// Handler that is invoked when a new element is added to the network.
        /// </summary>
        /// <param name="element">The new element</param>
        public void GroupElementCreated(IGroupElement element)
        {
            // Groups are skipped because new groups are placed explicitly through CreateGroup.
            // Only new network elements are offered to root groups.
            if (element == null || (element is IGroup))
                return;

            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GroupElementCreated. Adding new element {0} to root groups.", element);

            // A root group that already holds the element anywhere below it is skipped, so the
            // element is not added a second time at root level.
            foreach (var rg in RootGroups.Where(rg => !rg.ContainsDescendant(element)))
            {
                MethodResult result;
                AddGroupElements(rg, new List<IGroupElement>() { element }, out result);
            }
        }

        /// <summary>
        /// Handler that is invoked when an existing element is deleted from the network.
        /// </summary>
        /// <param name="element">The deleted element</param>
        public void GroupElementDeleted(IGroupElement element)
        {
            if (element == null || (element is IGroup))
                return;

            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "GroupElementDeleted. Removing element {0} from owning groups.", element);

            // The groups are removed one at a time. Depending on how IGroup exposes OwningGroups,
            // removing the element while iterating may change this collection.
            foreach (var g in element.OwningGroups)
            {
                MethodResult result;
                RemoveGroupElements(g, new List<IGroupElement>() { element }, out result);
            }
        }

        /// <summary>
        /// Called when configuration was re-loaded. The new nodes that were loaded need to be added to each group.
        /// 'Add' is used since existent elements will be ignored.
        /// </summary>
        /// <param name="elements">New network nodes</param>
        public void AddNewNodesToRootGroups(List<IGroupElement> elements)
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddNewNodesToRootGroups : Checking to see if any nodes have to be added to any groups.");

            foreach (IGroup rg in RootGroups)
            {
                // Get the current node descendants of the group.
                var descendants = rg.GetNodeDescendants();

                // Get the nodes that are not currently part of the group.
                var nodesToAdd = elements.Except(descendants).ToList();

                // Add the nodes to the group.
                if (nodesToAdd.Count > 0)
                {
                    MethodResult result;
                    AddGroupElements(rg, nodesToAdd, out result);

                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "AddNewNodesToRootGroups : Added element(s) {0} to group {1}.",
                        string.Join(", ", from n in nodesToAdd select n.GetAddress()), rg.GetAddress());
                }
            }
        }

        #endregion
    }
}
