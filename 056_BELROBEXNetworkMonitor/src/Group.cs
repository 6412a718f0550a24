/*
 * Models a monitored group that holds network elements and nested groups, and keeps one connection
 * state and one alarm state for the whole set. Membership is two-way: AddElement puts the element
 * in this group's list, puts this group in the element's OwningGroups and subscribes to the
 * element's state-change events, and RemoveElement undoes all three. When a member's state
 * changes, the matching handler asks StateCalculator for a new group state. SetConnectionState and
 * SetAlarmState raise this group's own event only on a real change, so a change climbs through
 * every owning group that subscribed. Both states are stored as properties in the property
 * container, so readers and GetGroupData see the same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor
{
    internal class Group : IGroup
    {
        /// <summary>
        /// Every recalculation goes through this calculator. While it is null,
        /// RecalculateConnectionState and RecalculateAlarmState do nothing, and Dispose sets it to
        /// null.
        /// </summary>
        private IGroupStateCalculator stateCalculator = new DefaultGroupStateCalculator();
        public IGroupStateCalculator StateCalculator
        {
            get { return stateCalculator;}
            set { stateCalculator = value; }
        }

        private IGroupManager GroupManager { get; set; }
        /// <summary>
        /// The address is built anew on each read from Name, Id and Number, so later changes to any
        /// of them show up in it.
        /// </summary>
        public Address ElementAddress { get { return Address.CreateGroupAddress(Name, Id, Number); } }
        private string name = string.Empty;
        public string Name { get { return name; } set { name = value; } }
        private int id = -1;
        public int Id { get { return id; } set { id = value; } }

        /// <summary>
        /// Reading returns Id. Assigning always throws NotSupportedException, so the database id
        /// can only change through Id.
        /// </summary>
        public int DbId
        {
            get { return Id; }
            set { throw new NotSupportedException(); }
        }

        private int number = -1;
        public int Number { get { return number; } set { number = value; } }
        /// <summary>
        /// Holds direct members only. Deeper members are reached through the recursive
        /// GroupExtensions helpers.
        /// </summary>
        private readonly IList<IGroupElement> elements = new ThreadsafeList<IGroupElement>();
        
        private readonly IPropertyContainer propertyContainerImpl = new PropertyContainer();

        public List<IProperty> Properties
        {
            get { return propertyContainerImpl.Properties; } 
        }

        /// <summary>
        /// Holds the groups this one belongs to, filled by their AddElement calls. An empty list
        /// makes IsRootGroup true.
        /// </summary>
        private readonly IList<IGroup> owningGroups = new ThreadsafeList<IGroup>();
        public IList<IGroup> OwningGroups { get { return owningGroups; } }

        public bool IsRootGroup { get { return OwningGroups.Count == 0; } }

        public INMStateNotificationHandler StateNotificationHandler
        {
            // The handler is resolved from the IoC container by name on every read and is not
            // cached.
            get { return IoContainer.Container.GetInstanceOfTypeByName<INMStateNotificationHandler>("GroupStateChanges"); }
        }

        public event EventHandler<GroupElementConnectionStateChangedEventArgs> GroupElementConnectionStateChanged;

        protected virtual void OnGroupElementConnectionStateChanged(
            GroupElementConnectionStateChangedEventArgs groupElementConnectionStateChangedEventArgs)
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot leave a null to invoke.
            var handler = GroupElementConnectionStateChanged;
            if (handler != null) handler(this, groupElementConnectionStateChangedEventArgs);
        }

        public event EventHandler<GroupElementAlarmStateChangedEventArgs> GroupElementAlarmStateChanged;

        protected virtual void OnGroupElementAlarmStateChanged(
            GroupElementAlarmStateChangedEventArgs groupElementAlarmStateChangedEventArgs)
        {
            var handler = GroupElementAlarmStateChanged;
            if (handler != null) handler(this, groupElementAlarmStateChangedEventArgs);
        }

        public Group(IGroupManager groupManager, string name)
        {
            this.GroupManager = groupManager;
            Name = name;

            // Each state property is registered before its setter runs, because the setters look
            // the property up by name and do nothing when it is missing. No handler is attached
            // yet, so any change event raised here reaches no subscriber.
            AddProperty(new Information<int>(this, new ConnectionState(), new ConnectionStatePropertyValueNM<int>()));
            SetConnectionState(ConnectionState.Values.Offline);

            AddProperty(new Information<int>(this, new AlarmStateProperty(), new AlarmStatePropertyValueNM<int>()));
            SetAlarmState(AlarmStateProperty.Values.InService);

        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    name = null;
                    StateCalculator = null;

                    if (owningGroups != null)
                    {
                        // The loop runs over a ToList snapshot because each RemoveElement call
                        // removes the owner from this group's owningGroups, which would otherwise
                        // change the list while it is enumerated. RemoveElement also detaches the
                        // owner's handlers and recalculates the owner's state.
                        foreach (IGroup owningGroup in owningGroups.ToList())
                        {
                            MethodResult result = MethodResult.OK;
                            owningGroup.RemoveElement(this, ref result);
                        }
                        owningGroups.Clear();
                    }

                    if (elements != null)
                    {
                        // Each member's back-reference to this group is removed before the list is
                        // cleared.
                        foreach (IGroupElement element in elements)
                        {
                            element.OwningGroups.Remove(this);
                        }
                        elements.Clear();
                    }
                    if (propertyContainerImpl != null) ((IDisposable)propertyContainerImpl).Dispose();
                }
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public Address GetAddress()
        {
            return ElementAddress;
        }

        public bool ContainsElement(IGroupElement element)
        {
            return elements.Contains(element);
        }

        /// <summary>
        /// Null, empty and whitespace-only names fail with groupNameInvalid. Names over 50
        /// characters fail with groupNameTooLong, so a 51-character name returns false. result is
        /// overwritten with OK first, so the outcome reflects this check alone.
        /// </summary>
        public static bool IsValidGroupName(string groupName, out MethodResult result)
        {
            result = MethodResult.OK;
            if (string.IsNullOrWhiteSpace(groupName))
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.groupNameInvalid));
                return false;
            }
            if (groupName.Length > 50)
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.groupNameTooLong));
                return false;
            }
            return true;
        }

        public bool AddElement(IGroupElement element, ref MethodResult result)
        {
            // Returns false without adding an error when result already failed or element is null,
            // so several calls can share one result and stop after the first error.
            if (!result.Success || element == null)
            {
                return false;
            }
            // Rejects the element when it is this group itself, or a group that already contains
            // this group somewhere below.
            if (this.CheckForCyclicalAssociation(element))
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.addingElementToGroupCausesCyclicalAssociation, element, this));
                return false;
            }

            // Rejects the element when any root above this group is the element or one of its
            // descendants, since linking it would close a loop through another path.
            var descendantsToCheck = new List<IGroupElement> { element };
            if (element is IGroup)
            {
                descendantsToCheck.AddRange((element as IGroup).GetDescendants());
            }
            if (this.GetRootGroups().Any(rg => descendantsToCheck.Contains(rg)))
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.addingElementToGroupCausesCyclicalAssociation, element));
                return false;
            }

            // Size and depth limits are checked only when a manager is present and only for group
            // elements. Plain nodes never hit them here.
            if (GroupManager != null)
            {
                if (element is IGroup)
                {
                    // Example: the largest root tree has 10 group descendants and the element has
                    // 3. Then 10 + 3 + 1 = 14, which is over a limit of 12, so the add is refused.
                    if ((this.CheckForMaxNumberGroupDescendantsReachedViolation(element as IGroup, GroupManager.MaxNumberGroupDescendants)))
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.maxNumberGroupDescendantsReached, GroupManager.MaxNumberGroupDescendants));
                        return false;
                    }
                    // Example: this group is 2 levels below its furthest root and the element has
                    // group depth 1. Then 2 + 1 + 1 = 4, which is over a limit of 3, so the add is
                    // refused.
                    if ((this.CheckForMaxGroupDepthViolation(element as IGroup, GroupManager.MaxGroupDepth)))
                    {
                        result.AddErrorCode(new NMMethodResult(NMErrorCode.maxGroupDepthReached, GroupManager.MaxGroupDepth));
                        return false;
                    }
                }
            }

            // Both links are made and the handlers subscribed before recalculating, so the new
            // member counts in the group state at once and its later changes reach this group.
            elements.Add(element);
            element.OwningGroups.Add(this);

            element.GroupElementConnectionStateChanged += OnGroupElementConnectionStateChanged;
            element.GroupElementAlarmStateChanged += OnGroupElementAlarmStateChanged;
            
            RecalculateConnectionState();
            RecalculateAlarmState();
            return true;
        }

        public bool RemoveElement(IGroupElement element, ref MethodResult result)
        {
            // Non-members also return false, so removing a member twice leaves state and
            // subscriptions untouched.
            if (!result.Success || element == null || !elements.Contains(element))
            {
                return false;
            }
            element.OwningGroups.Remove(this);
            elements.Remove(element);
            element.GroupElementConnectionStateChanged -= OnGroupElementConnectionStateChanged;
            element.GroupElementAlarmStateChanged -= OnGroupElementAlarmStateChanged;

            RecalculateConnectionState();
            RecalculateAlarmState();
            return true;
        }

        public List<IGroupElement> GetElements()
        {
            // Returns a copy, so callers can iterate it while membership changes.
            return new List<IGroupElement>(elements);
        }
        public List<IGroup> GetGroupElements()
        {
            return elements.OfType<IGroup>().ToList();
        }
        public List<IGroupElement> GetNodeElements()
        {
            return elements.Where(e => !(e is IGroup)).ToList();
        }

        /// <summary>
        /// Builds a snapshot with the address, the database id, both state properties and the
        /// addresses of the direct members. A state entry stays null when its property is missing.
        /// </summary>
        public GroupData GetGroupData()
        {
            GenericPropertyData<int> connectionStatePropertyData = null;
            GenericPropertyData<int> alarmStatePropertyData = null;
            var connectionStateInformation = GetProperty(typeof(ConnectionState).Name) as Information<int>;
            var alarmStateInformation = GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;

            if (connectionStateInformation != null)
            {
                connectionStatePropertyData = new GenericPropertyData<int>{ PropertyId = connectionStateInformation.GetPropertyIdentifier(), Value = connectionStateInformation.Value, AlarmState = connectionStateInformation.GetAlarmState()};
            }
            if (alarmStateInformation != null)
            {
                alarmStatePropertyData = new GenericPropertyData<int>{ PropertyId = alarmStateInformation.GetPropertyIdentifier(), Value = alarmStateInformation.Value, AlarmState = alarmStateInformation.GetAlarmState()};
            }
            var groupData = new GroupData(GetAddress()){ DatabaseId = id, ConnectionState = connectionStatePropertyData, AlarmState = alarmStatePropertyData};
            groupData.ElementAddresses.AddRange(elements.Select(e => e.GetAddress()).ToList());
            return groupData;
        }

        public ConnectionState.Values GetConnectionState()
        {
            var connectionState = GetProperty(typeof(ConnectionState).Name) as Information<int>;
            // Falls back to Offline when the property is missing.
            if (connectionState == null) return ConnectionState.Values.Offline;
            return (ConnectionState.Values)connectionState.Value;
        }

        protected virtual void SetConnectionState(ConnectionState.Values connectionState)
        {
            var conStateProperty = GetProperty(typeof(ConnectionState).Name) as Information<int>;
            if (conStateProperty != null)
            {
                ConnectionState.Values oldConnectionState = (ConnectionState.Values) conStateProperty.Value;
                // An equal value returns before the event fires, which ends the upward chain of
                // recalculations at this group.
                if (connectionState == oldConnectionState) return;

                conStateProperty.Value = (int) connectionState;
                OnGroupElementConnectionStateChanged(new GroupElementConnectionStateChangedEventArgs(oldConnectionState, connectionState));
                
            }
        }

        public AlarmStateProperty.Values GetAlarmState()
        {
            var alarmState = GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
            // Falls back to InService when the property is missing.
            if (alarmState == null) return AlarmStateProperty.Values.InService;
            return (AlarmStateProperty.Values)alarmState.Value;
        }

        protected virtual void SetAlarmState(AlarmStateProperty.Values alarmState)
        {
            var alarmStateProperty = GetProperty(typeof(AlarmStateProperty).Name) as Information<int>;
            if (alarmStateProperty != null)
            {
                AlarmStateProperty.Values oldAlarmState = (AlarmStateProperty.Values)alarmStateProperty.Value;
                if (alarmState == oldAlarmState) return;

                alarmStateProperty.Value = (int)alarmState;
                OnGroupElementAlarmStateChanged(new GroupElementAlarmStateChangedEventArgs(oldAlarmState, alarmState));
            }
        }

        /// <summary>
        /// Handles member events. The sender and the old and new values are ignored, and the state
        /// is recomputed over all members.
        /// </summary>
        private void OnGroupElementConnectionStateChanged(Object sender, GroupElementConnectionStateChangedEventArgs e)
        {
            RecalculateConnectionState();
        }

        private void OnGroupElementAlarmStateChanged(Object sender, GroupElementAlarmStateChangedEventArgs e)
        {
            RecalculateAlarmState();
        }

        /// <summary>
        /// Does nothing while StateCalculator is null. Otherwise the result passes through
        /// SetConnectionState, which filters out unchanged values.
        /// </summary>
        private void RecalculateConnectionState()
        {
            if (StateCalculator != null) SetConnectionState(StateCalculator.CalculateConnectionState(this));
        }

        private void RecalculateAlarmState()
        {
            if (StateCalculator != null) SetAlarmState(StateCalculator.CalculateAlarmState(this));
        }

        /// <summary>
        /// These property methods forward to propertyContainerImpl, the same store that holds the
        /// two state properties.
        /// </summary>
        public void AddProperty(IProperty property)
        {
            propertyContainerImpl.AddProperty(property);
        }

        public IProperty GetProperty(string propertyName)
        {
            return propertyContainerImpl.GetProperty(propertyName);
        }

        public IProperty GetProperty(string propertyName, ref MethodResult result)
        {
            return propertyContainerImpl.GetProperty(propertyName, ref result);
        }

        public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result)
        {
            return propertyContainerImpl.GetProperty(propertyIdentifier, ref result);
        }

        public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection)
        {
            return propertyContainerImpl.GetPropertyValue<T>(propertyName, selection);
        }

        public bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result)
        {
            return propertyContainerImpl.SetPropertyValue(data, setTo, ref result);
        }

        public List<string> GetPropertyNames()
        {
            return propertyContainerImpl.GetPropertyNames();
        }

        public void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
            propertyContainerImpl.CompletePropertyIdentifier(ref propertyIdentifier);
        }

        public override string ToString()
        {
            return GetAddress().ToString();
        }


        /// <summary>
        /// Severity is kept apart from the alarm state property. It stays Indeterminate unless a
        /// subclass overrides GetLocalAlarmSeverity.
        /// </summary>
        public void UpdateAlarmState()
        {
            Severity = GetLocalAlarmSeverity();
        }

        public virtual AlarmSeverity GetLocalAlarmSeverity()
        {
            return AlarmSeverity.Indeterminate;
        }

        public AlarmSeverity Severity
        {
            get;
            set;
        }

        /// <summary>
        /// These empty virtual hooks leave behaviour to subclasses.
        /// </summary>
        public virtual void UpdateLocalAlarmSeverity()
        {

        }

        public virtual void OnPropertyChanged(Address address, PropertyData data, Selection selection)
        {

        }
    }
}
