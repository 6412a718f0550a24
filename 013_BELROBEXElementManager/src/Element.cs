/*
 * Models one element in a tree of network elements, holding standalone properties, named property
 * tables and child elements, and builds new elements of registered types by reflection. Load,
 * Save, UpdateMeasuredValue and Invalidate walk own properties first, then every table, then
 * recurse into the children; Deserialize handles tables before properties and then rebuilds
 * children from a source element. The alarm state is kept in an Information<int>
 * AlarmStateProperty that the data constructor adds, and UpdateAlarmState folds the worst severity
 * of properties, table rows and children into it before asking the parent to recompute.
 * DependencyGroupManager is a fluent helper that attaches a dependency group to an element and
 * registers trigger and dependent properties with both the group and the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;

namespace BELROBEX.ElementManager
{
    public class Element : NetworkElement, IElement
    {
        /// <summary>
        /// Element manager that created this element; Serialize uses its Id as the component link
        /// and Deserialize passes it to CreateElement for rebuilt children. The parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly ElementManager em;

        /// <summary>
        /// Backing field for NotificationHandlerStateChanges; null means the handler is inherited
        /// from the parent.
        /// </summary>
        private EMNotificationHandlerStateChanges notificationHandlerStateChanges;

        /// <summary>
        /// Null when there is no parent or the parent does not implement IElement, which ends the
        /// upward lookups in NotificationHandlerStateChanges and NodeAddress.
        /// </summary>
        private IElement ParentIElement
        {
            get { return Parent as IElement; }
        }

        /// <summary>
        /// When no handler is set here, the getter asks the parent, which in turn may ask its own
        /// parent, so the nearest ancestor with a handler wins. Assigning null restores that
        /// inheritance.
        /// </summary>
        public virtual EMNotificationHandlerStateChanges NotificationHandlerStateChanges
        {
            get
            {
                if ((notificationHandlerStateChanges == null) && (ParentIElement != null))
                {
                    return ParentIElement.NotificationHandlerStateChanges;
                }
            
                return notificationHandlerStateChanges;
            }
            set { notificationHandlerStateChanges = value; }
        }

        /// <summary>
        /// Keyed by the runtime type name of each table (see AddPropertyTable), which is why the
        /// generic accessors look tables up with typeof(TTable).Name.
        /// </summary>
        private readonly Dictionary<string, PropertyTable> propertyTables = new Dictionary<string, PropertyTable>();

        /// <summary>
        /// Returned directly by PropertyGroups, so callers such as DependencyGroupManager add to
        /// this list itself.
        /// </summary>
        private readonly List<IPropertyGroup> propertyGroups = new List<IPropertyGroup>();

        /// <summary>
        /// Tracks the WCF callback channels subscribed through ChangeSubscriptionEM for the
        /// measured, configured and all-changes profiles.
        /// </summary>
        private readonly SubscriptionKeeper<IWCFElementManagerCallback> measuredPropertySubscription = new SubscriptionKeeper<IWCFElementManagerCallback>();

        /// <summary>
        /// Only wires the subscription events; unlike the data constructor it sets neither Parent
        /// nor the manager and adds no alarm state property.
        /// </summary>
        protected Element()
        {
            measuredPropertySubscription.FirstSubscriberAddedEvent += MeasuredPropertySubscription_FirstSubscriberAddedEvent;
            measuredPropertySubscription.NoSubscribersLeftEvent += MeasuredPropertySubscription_NoSubscribersLeftEvent;
        }

        /// <summary>
        /// Adds the alarm state property right away because GetAlarmSeverity and SetAlarmSeverity
        /// look it up by name on every call.
        /// </summary>
        protected Element(ElementManager em, INetworkElement parent, NetworkElementData data)
            : base(data)
        {
            this.Parent = parent;
            this.em = em;

            // information is always mandatory, so we add it initially
            AddProperty(new Information<int>(this, new AlarmStateProperty(), new StatePropertyValue<int>()));

            measuredPropertySubscription.FirstSubscriberAddedEvent += MeasuredPropertySubscription_FirstSubscriberAddedEvent;
            measuredPropertySubscription.NoSubscribersLeftEvent += MeasuredPropertySubscription_NoSubscribersLeftEvent;
        }

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing. Tables are always disposed, while
        /// standalone properties are disposed only when Owners reports at most one owner; the base
        /// Owners returns just this element, so overrides that report more owners leave the
        /// properties alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // in case of overlap, the properties are disposed by the overlapping element
                    foreach (var property in Properties)
                    {
                        // The test does not depend on the current property, so either every
                        // property is disposed or none is.
                        if (Owners.Count <= 1)
                        {
                            ((IDisposable)property).Dispose();
                        }
                    }

                    foreach (var propertyTable in propertyTables.Values)
                    {
                        propertyTable.Dispose();
                    }
                }

                base.Dispose(disposing);

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Looks up the type registered for data.Type and invokes its public constructor taking
        /// (ElementManager, NetworkElementData, INetworkElement), in that order; derived element
        /// types must expose that exact signature. An unknown type or a missing constructor adds an
        /// error and returns null, and a constructed object that is not an IElement also comes back
        /// as null.
        /// </summary>
        public static IElement CreateElement(ElementManager elementManager, NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            IElement element = null;

            if (elementManager.RegisteredTypes.ContainsType(data.Type))
            {
                var elementType = elementManager.RegisteredTypes.GetType(data.Type);

                // If the type is known but GetType yields null, the method returns null without
                // adding an error.
                if (elementType != null)
                {
                    var constructor = elementType.GetConstructor(new[] { typeof(ElementManager), typeof(NetworkElementData), typeof(INetworkElement) });
                    if (constructor != null)
                    {
                        element = constructor.Invoke(new object[] { elementManager, data, parent }) as IElement;
                    }
                    else
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementTypeDoesNotContainConstructorWithData));
                    }
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, data.Type));
            }

            return element;
        }

        public ElementManager EM
        {
            get { return em; }
        }

        public List<IPropertyGroup> PropertyGroups
        {
            get { return propertyGroups; }
        }

        /// <summary>
        /// On a miss it appends tableNotFound, writes a debug trace and returns null; on a hit the
        /// result is left untouched.
        /// </summary>
        public PropertyTable GetPropertyTable(string tableName, ref MethodResult result)
        {
            if (propertyTables.ContainsKey(tableName))
            {
                return propertyTables[tableName];
            }

            result.AddErrorCode(new EMMethodResult(EMErrorCode.tableNotFound));
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "GetPropertyTable: Table {0} not found.", tableName);
            return null;
        }

        /// <summary>
        /// Returns a new list, so changing it does not affect the registered tables.
        /// </summary>
        public List<string> GetPropertyTableNames()
        {
            return propertyTables.Keys.ToList();
        }

        /// <summary>
        /// The table is found by typeof(TTable).Name and the property by typeof(T).Name. Errors go
        /// into a local result that is discarded, so callers see failure only as null; with
        /// createRowIfNotExists the table may create the row.
        /// </summary>
        public IProperty GetProperty<TTable, T>(string rowIndex, bool createRowIfNotExists = false)
        {
            MethodResult result = MethodResult.OK;
            PropertyTable referencedTable = GetPropertyTable(typeof(TTable).Name, ref result);
            if (referencedTable == null)
            {
                return null;
            }

            return referencedTable.GetProperty(rowIndex, typeof(T).Name, createRowIfNotExists, ref result) as IPropertyEM;
        }


        /// <summary>
        /// Note the generic order TProp, TTable, T, which differs from SetTablePropertyValue. The
        /// row must already exist, since the table lookup here does not create rows.
        /// </summary>
        public void SetPropertyValue<TProp, TTable, T>(T value, string rowIndex, SetTo setTo, ref MethodResult result)
        {
            GenericPropertyData<T> propertyData = new GenericPropertyData<T>()
            {
                PropertyName = typeof(TProp).Name,
                Value = value,
                RowIndex = rowIndex,
                TableName = typeof(TTable).Name
            };

            PropertyTable table = GetPropertyTable(propertyData.TableName, ref result);

            // This tests result.Success rather than the returned table, so a result that already
            // holds an error on entry also stops here, and a missing table leaves both
            // tableNotFound and propertyNotFound in the result.
            if (!result.Success)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
                return;
            }

            IPropertyEM property = table.GetProperty(rowIndex, propertyData.PropertyName, ref result) as IPropertyEM;
            if (property == null)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
                return;
            }

            property.SetPropertyData(propertyData, setTo, ref result);
        }

        /// <summary>
        /// Returns default(T) and appends propertyNotFound when the property or row is missing;
        /// otherwise the value read for the given selection is cast directly to T.
        /// </summary>
        public T GetPropertyValue<TProp, TTable, T>(string rowIndex, Selection selection, ref MethodResult result)
        {
            IPropertyEM property = GetProperty<TTable, TProp>(rowIndex, false) as IPropertyEM;
            if (property == null)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
            }
            else
            {
                return (T)property.GetPropertyData(selection, ref result).GetValue();
            }

            return default(T);
        }

        /// <summary>
        /// Hook for derived types; the base element creates no children.
        /// </summary>
        public virtual void CreateChildren(ref MethodResult result)
        {
        }

        /// <summary>
        /// Delegates to the parent, so an element whose Parent is not an IElement needs an
        /// override, as the cast would give null.
        /// </summary>
        public virtual ISNMPElement GetSNMPElement()
        {
            return (Parent as IElement).GetSNMPElement();
        }

        /// <summary>
        /// Always asks the INode ancestor's SNMP element, regardless of any override of
        /// GetSNMPElement on this element.
        /// </summary>
        public virtual string GetIpAddress()
        {
            return GetParent<INode>().GetSNMPElement().GetIpAddress();
        }

        public virtual void UpdateAlarmState()
        {
            MethodResult result = new MethodResult();
            // An offline or unreachable connection sets Unknown and returns at once, without
            // looking at children or notifying the parent.
            if (GetSNMPElement().GetConnectionState() == ConnectionState.Values.Offline ||
                GetSNMPElement().GetConnectionState() == ConnectionState.Values.Unreachable)
            {
                SetAlarmSeverity(AlarmStateProperty.Values.Unknown);
                return;
            }

            // Starts from the element's own severity and stops scanning as soon as Critical is
            // reached, since nothing can exceed it.
            AlarmSeverity max_severity = GetLocalAlarmSeverity();
            if (max_severity != AlarmSeverity.Critical)
            {
                foreach (IPropertyEM property in Properties)
                {
                    var state = property.GetAlarmState();
                    if (state.Severity > max_severity)
                    {
                        max_severity = state.Severity;
                    }
                    if (max_severity == AlarmSeverity.Critical)
                    {
                        break;
                    }
                }
            }

            if (max_severity != AlarmSeverity.Critical)
            {
                foreach (var propertyTable in propertyTables.Values)
                {
                    // Both table properties and whole rows count. The result is shared across
                    // tables, so any table failure returns without setting the state or notifying
                    // the parent.
                    var properties = propertyTable.GetProperties(ref result);
                    var rows = propertyTable.GetRows(ref result);
                    if (!result.Success)
                    {
                        return;
                    }
                    foreach (IPropertyEM property in properties)
                    {
                        var state = property.GetAlarmState();
                        if (state.Severity > max_severity)
                        {
                            max_severity = state.Severity;
                        }
                        if (max_severity == AlarmSeverity.Critical)
                        {
                            break;
                        }
                    }
                    foreach (var row in rows)
                    {
                        var state = row.Value.GetAlarmState();
                        if (state.Severity > max_severity)
                        {
                            max_severity = state.Severity;
                        }
                        if (max_severity == AlarmSeverity.Critical)
                        {
                            break;
                        }
                    }
                    if (max_severity == AlarmSeverity.Critical)
                    {
                        break;
                    }
                }
            }

            // Maps severity to state: None, Indeterminate and Warning all count as InService,
            // while Minor, Major and Critical map to the matching OutOfService value. For example,
            // a worst severity of Warning yields InService.
            AlarmStateProperty.Values current_state = AlarmStateProperty.Values.Unknown;

            switch (max_severity)
            {
                case AlarmSeverity.None:
                case AlarmSeverity.Indeterminate:
                case AlarmSeverity.Warning:
                    current_state = AlarmStateProperty.Values.InService;
                    break;
                case AlarmSeverity.Minor:
                    current_state = AlarmStateProperty.Values.OutOfServiceMinor;
                    break;
                case AlarmSeverity.Major:
                    current_state = AlarmStateProperty.Values.OutOfServiceMajor;
                    break;
                case AlarmSeverity.Critical:
                    current_state = AlarmStateProperty.Values.OutOfServiceCritical;
                    break;
            }

            // Children are compared by enum value, with a larger value taken as worse: own
            // OutOfServiceMinor and one child at OutOfServiceMajor give OutOfServiceMajor. If
            // GetChildren fails, the state is set from this element alone.
            if (current_state != AlarmStateProperty.Values.OutOfServiceCritical)
            {
                var children = GetChildren(ref result);

                if (result.Success)
                {
                    foreach (var child in children)
                    {
                        var elem = child.Value as IElement;
                        if (elem.GetAlarmSeverity() > current_state)
                        {
                            current_state = elem.GetAlarmSeverity();
                        }
                        if (current_state == AlarmStateProperty.Values.OutOfServiceCritical)
                        {
                            break;
                        }
                    }
                }
            }

            SetAlarmSeverity(current_state);

            // Each ancestor then recomputes from its own properties and all its children, so a
            // change bubbles up to the root.
            var indentElement = Parent as IElement;
            if (indentElement != null)
            {
                indentElement.UpdateAlarmState();
            }
        }

        /// <summary>
        /// Overwrites the state on this element and its whole subtree without recomputing from
        /// properties, and does not notify the parent.
        /// </summary>
        public virtual void SetAndPropagateAlarmSeverity(AlarmStateProperty.Values state)
        {
            SetAlarmSeverity(state);

            MethodResult result = new MethodResult();
            var children = GetChildren(ref result);
            if (result.Success)
            {
                foreach (var child in children)
                {
                    (child.Value as IElement).SetAndPropagateAlarmSeverity(state);
                }
            }
        }

        /// <summary>
        /// Reads the integer stored in the alarm state property added by the data constructor and
        /// converts it to the enum.
        /// </summary>
        public AlarmStateProperty.Values GetAlarmSeverity()
        {
            return (AlarmStateProperty.Values)Convert.ToInt32((GetProperty(typeof(AlarmStateProperty).Name) as Information<int>).Value);
        }

        /// <summary>
        /// Only the three listed profiles add or remove the current WCF callback channel in the
        /// subscription keeper; other profiles skip that step. A keeper failure stops everything
        /// else, and after that the change is passed on to properties, tables and, if requested,
        /// children, stopping at the first failure.
        /// </summary>
        public void ChangeSubscriptionEM(NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            switch (profile)
            {
                case NotificationProfile.MeasuredPropertyChanges:
                case NotificationProfile.AllChanges:
                case NotificationProfile.ConfiguredPropertyChanges:
                    if (type == SubscriptionType.Subscribe)
                    {
                        measuredPropertySubscription.AddSubscriber(NotificationHandler<IWCFElementManagerCallback>.GetCallbackChannel(), ref result);
                    }
                    else
                    {
                        measuredPropertySubscription.RemoveSubscriber(NotificationHandler<IWCFElementManagerCallback>.GetCallbackChannel(), ref result);
                    }
                    break;
            }

            if (result.Success)
            {
                foreach (var property in Properties)
                {
                    (property as IPropertyEM).ChangeSubscription(profile, type);
                }

                foreach (var propertyTable in propertyTables.Values)
                {
                    propertyTable.ChangeSubscription(profile, type, ref result);
                    if (!result.Success)
                    {
                        return;
                    }
                }

                if (applyToChildren)
                {
                    var children = GetChildren(ref result);
                    if (result.Success)
                    {
                        foreach (var child in children)
                        {
                            (child.Value as IElement).ChangeSubscriptionEM(profile, applyToChildren, type, ref result);
                            if (!result.Success)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each identifier is resolved separately, with childResult cleared each time. Identifiers
        /// that do not resolve are skipped silently, and their errors never reach result. An empty
        /// TableName means a standalone property, otherwise the property is taken from that table
        /// and row.
        /// </summary>
        public void ChangeSubscriptionEM(List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            MethodResult childResult = new MethodResult();
            foreach (var property in properties)
            {
                childResult.Clear();
                IPropertyEM prop = null;
                if (string.IsNullOrEmpty(property.TableName))
                {
                    prop = GetProperty(property, ref childResult) as IPropertyEM;
                }
                else
                {
                    var table = GetPropertyTable(property.TableName, ref childResult);
                    if (childResult.Success)
                    {
                        prop = table.GetProperty(property.RowIndex, property.PropertyName, ref childResult) as IPropertyEM;
                    }
                }
                if (prop != null)
                {
                    prop.ChangeSubscription(profile, type);
                }
            }

            // The same identifier list is passed to every child, so it is matched again against
            // each child's own properties.
            if (applyToChildren)
            {
                var children = GetChildren(ref result);
                if (result.Success)
                {
                    foreach (var child in children)
                    {
                        (child.Value as IElement).ChangeSubscriptionEM(properties, profile, applyToChildren, type, ref result);
                        if (!result.Success)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Kept virtual so derived types can add steps and still reach the shared logic through
        /// InternalLoad.
        /// </summary>
        public virtual void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result, IElement initiator)
        {
            InternalLoad(phase, forceLoadAllProperties, ref result, initiator);
        }

        /// <summary>
        /// The initiator must not be null, as its address is read first. Errors from properties,
        /// tables and children accumulate in result without ending the walk, while a failure of
        /// GetChildren itself only skips the children.
        /// </summary>
        protected void InternalLoad(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result, IElement initiator)
        {
            Address elementAddress = initiator.GetElementAddress();
            foreach (IPropertyEM property in Properties)
            {
                if (property.CanBeLoadedByInitiator(initiator))
                {
                    property.Load(phase, forceLoadAllProperties, ref result);
                }

                // For Setting<int>, Setting<string> and Setting<bool> properties outside the
                // Commit and AddToScenario phases, a ScenarioStepProcessed event is raised when
                // loading is forced, the property is a command, or its values mismatch. This
                // happens even when the initiator cannot load the property, and the event carries
                // the initiator's address. With forceLoadAllProperties set, the other two checks
                // are skipped.
                if (phase != LoadPhase.Commit && phase != LoadPhase.AddToScenario &&
                        (forceLoadAllProperties || property.IsCommandProperty() || property.HasMismatchingValues(ref result)) &&
                        (property is Setting<int> || property is Setting<string> || property is Setting<bool>))
                {
                    Common.DomainEvents.Raise(new ScenarioStepProcessed { Node = elementAddress });
                }
            }

            foreach (var propertyTable in propertyTables.Values)
            {
                propertyTable.Load(phase, forceLoadAllProperties, ref result, initiator);
            }

            MethodResult childResult = new MethodResult();
            var children = GetChildren(ref childResult);
            if (childResult.Success)
            {
                foreach (var child in children)
                {
                    IElement extensionElement = child.Value as IElement;
                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Debug, "Load Element({0})", extensionElement.GetElementAddress());
                    extensionElement.Load(phase, forceLoadAllProperties, ref result, initiator);
                }
            }
        }

        /// <summary>
        /// Returns this element's address if it is an INode, otherwise the nearest INode ancestor's
        /// address, or null when none exists.
        /// </summary>
        public Address NodeAddress
        {
            get
            {
                if (this is INode)
                {
                    return GetElementAddress();
                }

                if (ParentIElement != null)
                {
                    return ParentIElement.NodeAddress;
                }

                return null;
            }
        }

        /// <summary>
        /// Dispose uses the count of this list to decide whether this element owns its properties.
        /// </summary>
        public virtual List<IElement> Owners
        {
            get { return new List<IElement> { this }; }
        }

        /// <summary>
        /// Does not stop on failure: every property, table and child is saved, and all errors
        /// accumulate in result. Children are skipped only when the children cannot be listed.
        /// </summary>
        public void Save(ref MethodResult result)
        {
            foreach (IPropertyEM property in Properties)
            {
                property.Save(ref result);
            }

            foreach (var propertyTable in propertyTables.Values)
            {
                propertyTable.Save(ref result);
            }

            MethodResult childResult = new MethodResult();
            var children = GetChildren(ref childResult);
            if (childResult.Success)
            {
                foreach (var child in children)
                {
                    IElement extensionElement = child.Value as IElement;
                    extensionElement.Save(ref result);
                }
            }
        }
        /// <summary>
        /// Counts matching properties recursively across standalone properties, every table and all
        /// descendants; the result of listing children is not checked.
        /// </summary>
        public int GetNumberOfProperties(Func<IProperty, bool> predicate)
        {
            MethodResult result = MethodResult.OK;
            return Properties.Count(predicate) +
                   propertyTables.Sum(x => x.Value.GetNumberOfProperties(predicate)) +
                   GetChildren<IElement>(ref result).Sum(c => c.GetNumberOfProperties(predicate));
        }

        public virtual void UpdateMeasuredValue(PollingMode pollingMode, IElement initiator, ref MethodResult result)
        {
            // With the test switch on and the debug node state not on, nothing is polled.
            if (ForTestingOnly.IsEnabled && ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.on)
            {
                return;
            }

            // Stops at the first failure, leaving later properties, tables and children unpolled
            // and the Unknown-to-InService step below skipped.
            foreach (IPropertyEM property in Properties)
            {
                if (property.CanBeLoadedByInitiator(initiator))
                {
                    property.UpdateMeasuredValue(pollingMode, ref result);
                    if (!result.Success)
                    {
                        return;
                    }
                }
            }

            foreach (var propertyTable in propertyTables.Values)
            {
                propertyTable.UpdateMeasuredValue(pollingMode, initiator, ref result);
                if (!result.Success)
                {
                    return;
                }
            }

            var children = GetChildren(ref result);
            if (result.Success)
            {
                foreach (var child in children)
                {
                    var element = child.Value as IElement;
                    element.UpdateMeasuredValue(pollingMode, initiator, ref result);
                    if (!result.Success)
                    {
                        return;
                    }
                }
            }

            // After a full successful pass, an element still at Unknown is set to InService
            // directly, without calling UpdateAlarmState.
            if (GetAlarmSeverity() == AlarmStateProperty.Values.Unknown)
            {
                SetAlarmSeverity(AlarmStateProperty.Values.InService);
            }
        }

        /// <summary>
        /// Errors are ignored throughout. Tables receive a null initiator while standalone
        /// properties are filtered by the initiator, and the result is cleared before listing
        /// children so earlier failures do not block the recursion.
        /// </summary>
        public void Invalidate(IElement initiator)
        {
            MethodResult result = new MethodResult();

            foreach (IPropertyEM property in Properties)
            {
                if (property.CanBeLoadedByInitiator(initiator))
                {
                    property.UpdateMeasuredValue(PollingMode.Invalidate, ref result);
                }
            }

            foreach (var propertyTable in propertyTables.Values)
            {
                propertyTable.UpdateMeasuredValue(PollingMode.Invalidate, null, ref result);
            }

            result.Clear();
            var children = GetChildren(ref result);
            if (result.Success)
            {
                foreach (var child in children)
                {  
                    (child.Value as IElement).Invalidate(initiator);
                }
            }
        }

        /// <summary>
        /// Default is false; derived types can override it to request a load of all properties.
        /// </summary>
        public virtual bool NeedsToForceLoadOfAllproperties()
        {
            return false;
        }

        /// <summary>
        /// The base element has no extension child, so it reports noExtensionChildPresent and
        /// returns null.
        /// </summary>
        public virtual INetworkElement GetExtensionChild(ref MethodResult result)
        {
            result.AddErrorCode(new EMMethodResult(EMErrorCode.noExtensionChildPresent));
            return null;
        }

        /// <summary>
        /// The key is the table's runtime type name, so a second table of the same type makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddPropertyTable(PropertyTable table)
        {
            propertyTables.Add(table.GetType().Name, table);            
        }

        public List<PropertyTable> GetPropertyTables()
        {
            return propertyTables.Values.ToList();
        }

        /// <summary>
        /// The generic order is TTable, TProp, T, unlike SetPropertyValue. Passing true to
        /// GetProperty lets the table create a missing row, and TableName is left unset on the
        /// data. The forced flag is passed through to the property.
        /// </summary>
        public void SetTablePropertyValue<TTable, TProp, T>(string rowIndex, T value, SetTo setTo, ref MethodResult result, bool forced)
        {
            GenericPropertyData<T> propertyData = new GenericPropertyData<T>
            {
                PropertyName = typeof(TProp).Name,
                Value = value,
                RowIndex = rowIndex
            };

            IProperty property = this.GetProperty<TTable, TProp>(rowIndex, true);
            if (property == null)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyNotFound));
                return;
            }

            property.SetPropertyData(propertyData, setTo, ref result, forced);
        }

        public virtual void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Parent must be a non-null INetworkElement. A parent DatabaseId of -1 is stored as a
            // null link, so a parent has to be serialized first for the link to be set.
            int parentDatabaseId = ((Parent as IElement) as INetworkElement).DatabaseId;
            Belrobex_Networkelement belrobexNetworkelement = new Belrobex_Networkelement()
            {
                NetworkElement_Number = Number,
                NetworkElement_Name = Name,
                NetworkElement_XtranId = Id,
                Lnk_Belrobex_NetworkElements = parentDatabaseId != -1 ? parentDatabaseId : (int?)null,
                Lnk_Belrobex_Components = EM.Id,
            };

            // Stores the new row id in DatabaseId, which Unserialize and GetPropertiesFromDb later
            // rely on.
            DatabaseId = database.InsertNetworkElement(transactionId, belrobexNetworkelement, Type, ref result);
        }

        /// <summary>
        /// Each step copies its errors into result and clears propResult, so one failing table or
        /// property does not stop the rest. Tables are restored before standalone properties.
        /// </summary>
        public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            MethodResult propResult = new MethodResult();
            var dbProperties = GetPropertiesFromDb(database, ref propResult);
            if (!propResult.Success)
            {
                result.AddErrorCode(propResult.Errors);
                propResult.Clear();
            }

            foreach (var propertyTable in GetPropertyTables())
            {
                propertyTable.Deserialize(database, dbProperties, ref propResult);
                if (!propResult.Success)
                {
                    result.AddErrorCode(propResult.Errors);
                    propResult.Clear();
                }
            }

            foreach (IPropertyEM property in Properties)
            {
                // The lookup key is the property name and row index joined by a dot; for example,
                // a property Gain in row 1 is matched against the entry "Gain.1".
                property.Deserialize(database, dbProperties.Contains($"{property.Name}.{property.GetPropertyIdentifier().RowIndex}"), ref propResult);
                if (propResult.Success)
                {
                    // Dependents are notified only after a successful deserialize, using the
                    // configured selection.
                    property.NotifyConfigurationOnlyDependentProperties(Selection.Configured);
                }
                else
                {
                    result.AddErrorCode(propResult.Errors);
                    propResult.Clear();
                }
            }

            MethodResult childResult = new MethodResult();
            // The first extra argument is the source NetworkElement. Each of its children is
            // recreated with CreateElement, deserialized against that source child, and then added
            // through AddToChildren, which registers its properties for traps.
            if (deserializationInfo.Length > 0)
            {
                var networkElement = deserializationInfo[0] as NetworkElement;
                if (networkElement != null)
                {
                    var children = networkElement.GetChildren<NetworkElement>(ref childResult);
                    if (childResult.Success)
                    {
                        foreach (var children2 in children)
                        {
                            var child = CreateElement(EM, children2.GetNetworkElementData(false), this, ref childResult);
                            if (childResult.Success)
                            {
                                (child as ISerializable).Deserialize(database, ref childResult, children2);
                                if (!childResult.Success)
                                {
                                    result.AddErrorCode(childResult.Errors);
                                    childResult.Clear();
                                }

                                // The child is added even when its own deserialization reported
                                // errors.
                                AddToChildren(child, ref childResult);
                                if (!childResult.Success)
                                {
                                    result.AddErrorCode(childResult.Errors);
                                    childResult.Clear();
                                }
                            }
                            else
                            {
                                result.AddErrorCode(childResult.Errors);
                                childResult.Clear();
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(childResult.Errors);
                        childResult.Clear();
                    }
                }
                else
                {
                    result.AddErrorCode(childResult.Errors);
                    childResult.Clear();
                }
            }

            // Only node-level elements log completion, to keep the trace to one line per node.
            if (AddressType == AddressType.NodeAddress)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information , "Deserialize node {0} finished : result = {1}", GetElementAddress(), result);
            }
        }

        /// <summary>
        /// Runs the cleanup hook before deleting this element's row by DatabaseId.
        /// </summary>
        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            CleanupBeforeUnserialize();
            database.DeleteNetworkElement(transactionId, DatabaseId, ref result);
        }

        /// <summary>
        /// Hook for derived types; the base element has nothing to clean up.
        /// </summary>
        public virtual void CleanupBeforeUnserialize()
        {}

        /// <summary>
        /// Called when the element leaves its parent, so that it can take its properties out of
        /// the groups of other elements it registered them in.
        /// </summary>
        public virtual void UnRegister()
        {}

        /// <summary>
        /// Returns the configured property names stored for this element's DatabaseId; Deserialize
        /// matches them against name and row index.
        /// </summary>
        public List<string> GetPropertiesFromDb(IConfigDbAccess database, ref MethodResult result)
        {
            return database.GetConfiguredPropertiesForPropertyType(
                -1,
                ConfigDbAccess.PropertyHandlerType.NetworkElementPropertyHandler,
                DatabaseId, ref result);
        }

        /// <summary>
        /// Default contribution of the element itself to UpdateAlarmState; derived types override
        /// it to report their own severity.
        /// </summary>
        public virtual AlarmSeverity GetLocalAlarmSeverity()
        {
            return AlarmSeverity.None;
        }

        /// <summary>
        /// Writes only this element's state; unlike UpdateAlarmState it does not notify the parent.
        /// </summary>
        public void SetAlarmSeverity(AlarmStateProperty.Values severity)
        {
            (GetProperty(typeof(AlarmStateProperty).Name) as Information<int>).Value = (int)severity;
        }

        private void MeasuredPropertySubscription_NoSubscribersLeftEvent()
        {
        }

        private void MeasuredPropertySubscription_FirstSubscriberAddedEvent()
        {
        }

        /// <summary>
        /// After the base adds the child successfully, each of the child's standalone properties is
        /// registered for traps. Table properties and grandchildren are not touched here, and every
        /// property must be an IPropertyEM.
        /// </summary>
        public override void AddToChildren(INetworkElement element, ref MethodResult result)
        {
            base.AddToChildren(element, ref result);

            if (result.Success)
            {
                foreach (var property in element.Properties)
                {
                    (property as IPropertyEM).RegisterForTraps();
                }
            }
        }

        /// <summary>
        /// Mirrors AddToChildren by unregistering the child's standalone properties from traps,
        /// then calls UnRegister when the child is an Element.
        /// </summary>
        public override void RemoveFromChildren(INetworkElement element, ref MethodResult result)
        {
            base.RemoveFromChildren(element, ref result);

            if (result.Success)
            {
                foreach (var property in element.Properties)
                {
                    (property as IPropertyEM).UnregisterForTraps();
                }
                (element as Element)?.UnRegister();
            }
        }

        /// <summary>
        /// Each call creates a new group with the given name and returns a builder, as in
        /// AddDependencyGroup("x").WithTriggerProperty(a).WithDependentProperty(b).
        /// </summary>
        public DependencyGroupManager AddDependencyGroup(string name)
        {
            return new DependencyGroupManager(this, new DependencyGroup(name));
        }

        /// <summary>
        /// Explicit interface member that exposes the base IsDisposing through IElement.
        /// </summary>
        bool IElement.IsDisposing => IsDisposing;
    }

    /// <summary>
    /// Fluent builder that ties one dependency group to an owner element.
    /// </summary>
    public class DependencyGroupManager
    {
        private readonly IElement owner;
        private readonly DependencyGroup dependencyGroup;

        public DependencyGroupManager(IElement owner, DependencyGroup dependencyGroup)
        {
            this.owner = owner;
            this.dependencyGroup = dependencyGroup;

            // Adds the group to the owner only if List.Contains, which uses Equals, does not
            // already find it.
            if (!owner.PropertyGroups.Contains(dependencyGroup))
            {
                owner.PropertyGroups.Add(dependencyGroup);
            }
        }

        /// <summary>
        /// Registers the property with the group as a trigger and adds it to the owner's
        /// properties, returning this for chaining.
        /// </summary>
        public DependencyGroupManager WithTriggerProperty(IPropertyEM property)
        {
            dependencyGroup.RegisterProperty(property);
            owner.AddProperty(property);
            return this;
        }

        /// <summary>
        /// Registers the property with the group as a dependent, then adds it to the owner after
        /// casting it to Common.IProperty.
        /// </summary>
        public DependencyGroupManager WithDependentProperty(IDependentProperty property)
        {
            dependencyGroup.RegisterDependentProperty(property);
            owner.AddProperty(property as Common.IProperty);
            return this;
        }
    }
}
