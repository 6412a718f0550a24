namespace BELROBEX.ElementManager
{
    using BELROBEX.Alarms;
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.SNMP;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class adds EM specific functionality to the Property
    /// Currently monitoring information
    /// Implements the interactive agent specification of the element manager
    /// </summary>
    public abstract class PropertyEM<T> : BELROBEX.Common.Property<T>, IPropertyEM
    {
        #region Fields

        /// <summary>
        /// Stores indexing number for the actual property, currently only used in the SNMP context,
        /// i.e. to identify individual properties of a specific property group in SNMP
        /// </summary>
        private string rowIndex;

        /// <summary>
        /// Indicates to which property table this PropertyEM belongs
        /// </summary>
        private PropertyTable table;

        private List<IPropertyGroup> propertyGroups = new List<IPropertyGroup>();
        #endregion

        #region Constructors
        /// <summary>
        /// Standard property constructor
        /// </summary>
        /// <param name="parent">Specifies the owner of the AlarmProperty</param>
        /// <param name="propertyImplementationCommon"></param>
        protected PropertyEM(IElement parent, BELROBEX.Common.IPropertyImplementationCommon<T> propertyImplementationCommon)
            : base(parent, propertyImplementationCommon)
        {
        }

        /// <summary>
        /// Standard property constructor
        /// </summary>
        /// <param name="parent">Specifies the owner of the AlarmProperty</param>
        /// <param name="propertyImplementationCommon"></param>
        /// <param name="propertyImplementationSnmp"></param>
        protected PropertyEM(IElement parent,
            BELROBEX.Common.IPropertyImplementationCommon<T> propertyImplementationCommon,
            BELROBEX.Common.IPropertyImplementationSNMP propertyImplementationSnmp)
            : base((IPropertyContainer)parent, propertyImplementationCommon)
        {
            // This overload casts parent to IPropertyContainer. A parent that does not implement
            // it throws InvalidCastException before the base constructor runs.
            PropertyImplementationSNMP = propertyImplementationSnmp;
        }

        /// <summary>
        /// Constructor which sets the parent table of this property
        /// </summary>
        /// <param name="table">The parent table</param>
        /// <param name="rowIndex">The row index with which the property should be constructed this way the element of the corresponding property table is created and not the property</param>
        protected PropertyEM(PropertyTable table, string rowIndex, BELROBEX.Common.IPropertyImplementationCommon<T> propertyImplementationCommon,
            BELROBEX.Common.IPropertyImplementationSNMP propertyImplementationSnmp)
            : this(table.ParentElement, propertyImplementationCommon, propertyImplementationSnmp)
        {
            // The chained constructor has already set the parent to table.ParentElement, so a null
            // table throws before these fields are assigned.
            this.rowIndex = rowIndex;
            this.table = table;
        }

        /// <summary>
        /// Used only in Unit Test to create a mock of this property.
        /// </summary>
        protected PropertyEM(IElement parent, PropertyType propertyType)
            : base(parent, new PropertyImplementationCommonStub<T>())
        {
            // The default row index "0" makes PropertyIdentifier non-null for test properties. The
            // overloads below replace it with the index they are given.
            rowIndex = "0";
            Name = this.GetType().Name;
            (PropertyImplementationCommon as PropertyImplementationCommonStub<T>).OwningProperty = this;
            (PropertyImplementationCommon as PropertyImplementationCommonStub<T>).SetPropertyType(propertyType);
            // Both stubs hold a back-reference to this property and pass most calls back to its
            // virtual methods. OwningProperty must therefore be set before any of those calls, and
            // that is why the assignments come right after each stub is created.
            PropertyImplementationSNMP = new PropertyImplementationSNMPStub<T>();
            (PropertyImplementationSNMP as PropertyImplementationSNMPStub<T>).OwningProperty = this;
            // The return value is discarded. The call runs the owning property's GetDefaultValue,
            // whose base version marks DefaultDefined as false on the implementation.
            PropertyImplementationCommon.GetDefaultValue();
        }

        protected PropertyEM(IElement parent, string rowIndex, PropertyType propertyType)
            : this(parent, propertyType)
        {
            this.rowIndex = rowIndex;
        }

        protected PropertyEM(PropertyTable table, string rowIndex, PropertyType propertyType)
            : this(table.ParentElement, rowIndex, propertyType)
        {
            // ParentElement is read from the table during chaining, so the table must be non-null
            // even in tests.
            this.table = table;
        }

        protected PropertyEM(IElement parent, string rowIndex,
            BELROBEX.Common.IPropertyImplementationCommon<T> propertyImplementationCommon,
            BELROBEX.Common.IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon)
        {
            this.rowIndex = rowIndex;
            PropertyImplementationSNMP = propertyImplementationSnmp;
        }

        #endregion

        #region Properties
        protected virtual string RowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        /// <summary>
        /// Gives back the property identifier of this alarm, depending on the row index and the table name if the index is not null
        /// otherwise only the property name
        /// </summary>
        public override PropertyIdentifier PropertyIdentifier
        {
            get
            {
                PropertyIdentifier propertyId = null;
                // A null RowIndex gives a null identifier, not a name-only one, so callers must
                // handle null. The unit-test constructors set the index to "0", which always
                // yields an identifier.
                if (RowIndex != null)
                {
                    propertyId = new PropertyIdentifier(this.Name, RowIndex);
                    if (table != null)
                    {
                        // The table may rewrite the identifier in place through ref, so the
                        // returned object can differ from the one built just above.
                        table.CompletePropertyIdentifier(ref propertyId);
                    }
                }
                return propertyId;
            }
        }

        /// <summary>
        /// Gets the ElementEM from the parent
        /// </summary>
        public IElement ParentElement
        {
            get
            {
                return this.Parent as IElement;
            }
        }

        /// <summary>
        /// Encapsuales section _table
        /// </summary>
        public PropertyTable Table
        {
            get
            {
                return table;
            }

            set
            {
                table = value;
            }
        }

        /// <summary>
        /// Contains the property groups this property is registered in
        /// </summary>
        public List<IPropertyGroup> Groups
        {
            get { return propertyGroups; }
        }

        /// <summary>
        /// PropertyType of this property used to distinguish between element properties or property groups
        /// only needed for dynamic elements managed by EM properties
        /// </summary>
        public BELROBEX.Common.PropertyType PropertyType
        {
            get { return PropertyImplementationCommon.GetPropertyType(); }
        }

        public virtual ISNMPElement SNMPElement
        {
            get { return ParentElement.GetSNMPElement(); }
        }
        #endregion

        #region Method load, save, checkUserRights

        /// <summary>
        /// Loads the values of this property either completely from hardware or partly
        /// see the underlying documentation for further information responsibilities for this method are the actual
        /// properties, there should not to be a base class implementation described in CL010.pdf
        /// </summary>
        /// <param name="forceLoadAllProperties">
        /// true if implemented properties should read all values regardless of value is true or false
        /// needed for table properties to be able to determine rows/elements
        /// </param>
        virtual public void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result)
        {
        }

        /// <summary>
        /// Saves the properties to the hardware, no implementation in base class required, Description in CL010
        /// The actual properties randlers are responsible for loading the stored information 
        /// </summary>
        virtual public void Save(ref MethodResult result)
        {
        }

        /// <summary>
        /// Returns the alarm data for the alarm code, empty alarmdata if the alarm code is not supported
        /// </summary>
        virtual public AlarmData GetAlarmData()
        {
            // The fallback alarm is Critical with the UnknownAlarm code, so a subclass that does
            // not override this reports any alarm as an unknown critical one.
            return new AlarmData(
                new AlarmCode(
                    1,
                    (int)AlarmCodes.UnknownAlarm),
                AlarmSeverity.Critical,
                AlarmTexts.GetMessage(AlarmCodes.UnknownAlarm),
                AlarmTexts.GetText(AlarmCodes.UnknownAlarm),
                AlarmTexts.GetHelp(AlarmCodes.UnknownAlarm));
        }
        #endregion

        virtual public void CheckForAlarms(ref MethodResult result) { }

        /// <summary>
        /// see base class
        /// basically the actual property depends on the encapsulated implementation class
        /// e.g. PropertyBoolean encapsulates PropertyImplementation<bool> and returns PropertyBoolean
        /// </summary>
        /// <returns></returns>
        public override AlarmState GetAlarmState()
        {
            return new AlarmState();
        }

        virtual public void CheckUserRights(PropertyAction action, Cookie cookie, ref MethodResult result)
        {
        }

        virtual public bool ShouldSetSaveSnmpAgentRequired
        {
            get { return true; }
        }

        public virtual void InvalidateMeasuredValue(bool valid)
        {
        }

        /// <summary>
        ///  Find out if this property is active in network polling or not
        /// </summary>
        public bool IsExcludedFromNetworkPolling { get; set; }

        /// <summary>
        /// Used to define maximum value by property
        /// </summary>
        /// <returns></returns>
        public virtual int GetMaximum()
        {
            // -1 is returned by GetMaximum, GetMinimum and GetStepSize alike when the property
            // defines no limit. Callers must not read it as a real bound.
            return -1;
        }

        /// <summary>
        /// Used to define minimum value by property
        /// </summary>
        /// <returns></returns>
        public virtual int GetMinimum()
        {
            return -1;
        }

        /// <summary>
        /// Used to define allowed step sizes for GUI
        /// </summary>
        /// <returns></returns>
        public virtual int GetStepSize()
        {
            return -1;
        }

        /// <summary>
        /// Extracts OID from given property.
        /// </summary>
        /// <returns></returns>
        public virtual string GetOid()
        {
            // Only concrete SNMP properties know their OID. The unit-test stub forwards to this
            // method, so tests on such properties need an override.
            throw new NotSupportedException();
        }

        public virtual SNMPType GetSNMPType()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refers to the ParentElement of the concrete implementation.
        /// </summary>
        public IAddressedElement Owner
        {
            get
            {
                return ParentElement;
            }
        }

        public virtual List<string> GetAlarmParameters()
        {
            return null;
        }

        public virtual T GetDefaultValue()
        {
            // Returning default(T) here also clears DefaultDefined, so code that reads that flag
            // treats the base default as no default. Overrides that supply a real default should
            // not call this base version.
            PropertyImplementationCommon.DefaultDefined = false;
            return default(T);
        }

        public virtual void ValidateValue(T value, ref MethodResult result)
        {
        }

        public virtual void PerformValidation(PropertyData newValue, SetTo setTo, ref MethodResult result)
        {
            // The single-entry dictionary is built only when the property belongs to at least one
            // group. With no groups, validation does nothing and result stays unchanged.
            if (Groups.Count > 0)
            {
                var validationValues = new Dictionary<PropertyData, SetTo>();
                validationValues[newValue] = setTo;
                foreach (IPropertyGroup group in Groups)
                {
                    // Every group gets the same dictionary and the same result, so errors from
                    // several groups add up in one MethodResult and a failure does not stop the
                    // later groups.
                    group.Validate(ParentElement.GetElementAddress(), validationValues, ref result);
                }
            }
        }

        public virtual void PerformValidation(string newValue, SetTo setTo, ref MethodResult result)
        {
            PropertyIdentifier propId = GetPropertyIdentifier();
            GenericPropertyData<T> data = new GenericPropertyData<T>();
            data.PropertyId = propId;
            data.AlarmState = GetAlarmState();

            // A result other than -1 means the string matched an enum entry, and that entry's
            // index becomes the value through Convert.ChangeType. Anything else goes through the
            // branch below.
            int indexOfEnumElement = PropertyImplementationCommon.StringToEnum(newValue);
            if (indexOfEnumElement != -1)
            {
                data.Value = (T)Convert.ChangeType(indexOfEnumElement, typeof(T));
            }
            else
            {
                // sometimes an integer is used for the enum, sometimes an actual displayed value 
                // (we get a localized string which still refers to an enum value, this string then has to be handled
                // as an integer
                object parameter = newValue;
                if (PropertyImplementationCommon.GetEnumType() != null)
                {
                    // Enum.Parse throws when the string names no member of the nested enum, and it
                    // is case sensitive by default. A numeric string such as "3" parses to member
                    // value 3 even when no member has that value.
                    parameter = (int) Enum.Parse(PropertyImplementationCommon.GetEnumType(), newValue);
                }
                // Convert.ChangeType throws FormatException or InvalidCastException when the
                // string cannot become T. No MethodResult is filled before the throw, so callers
                // see an exception rather than an error code.
                data.Value = (T)Convert.ChangeType(parameter, typeof(T));
            }
            PerformValidation(data, setTo, ref result);
        }

        public virtual bool HasMismatchingValues(ref MethodResult result)
        {
            // A mismatch alarm state is the only thing that counts as mismatching here. The base
            // GetAlarmState returns a fresh AlarmState, so the outcome depends on its default
            // Type.
            return GetAlarmState().Type == AlarmType.Mismatch;
        }
        /// <summary>
        /// Returns whether this property value is out of sync with what is on the element and configured in the configuration db
        /// </summary>
        public virtual bool NeedsToLoad(ref MethodResult result)
        {
            return HasMismatchingValues(ref result);
        }

        /// <summary>
        /// Returns whether this Property can be loaded at a specific point in time by an initiating agent. Certain properties could be dependent on other successful property loads (like alarm information)
        /// </summary>
        /// <param name="initiator">The agent that initiates the actual load</param>
        public bool CanBeLoadedByInitiator(IElement initiator)
        {
            // A null initiator always allows the load; otherwise the load is allowed only when the
            // initiator resolves to the same SNMP element as this property's parent, compared with
            // Equals.
            return initiator == null || SNMPElement.Equals(initiator.GetSNMPElement());
        }

        /// <summary>
        /// Notifies any dependent properties with the given data (usually data concerning this property). To be used after a valid measured or configured value comes in.
        /// </summary>
        /// <param name="selection">determines which of the dependent property values of the configured or measured values is notified</param>
        /// <param name="data">the data of this property</param>
        public virtual void NotifyDependentProperties(Selection selection, PropertyData data)
        {
            foreach (IPropertyGroup group in Groups)
            {
                group.NotifyDependentProperties(selection, data);
            }
        }

        public virtual void NotifyDependentProperties(Selection selection, PropertyData data, SetTo setTo)
        {
            foreach (IPropertyGroup group in Groups)
            {
                group.NotifyDependentProperties(selection, data, setTo);
            }
        }

        /// <summary>
        /// Notifies any dependent properties with the value stored in this property. To be used after a !valid measured value comes in.
        /// </summary>
        /// <param name="selection">determines which of the dependent property values of the configured or measured values is notified</param>
        public virtual void NotifyConfigurationOnlyDependentProperties(Selection selection)
        {
            MethodResult result = new MethodResult();
            // The result of the read is ignored, so groups may receive data from a failed read
            // without knowing it.
            PropertyData data = GetPropertyData(selection, ref result);
            foreach (IPropertyGroup group in Groups)
            {
                group.NotifyConfigurationOnlyDependentProperties(selection, data);
            }
        }

        public void UpdateSnmpValue(Object value, String index)
        {
            ConnectionState.Values connectionState = SNMPElement.GetConnectionState();
            // Values are taken over only in the Measuring or Ok connection states. In any other
            // state the incoming value is dropped without a trace and the measured value keeps its
            // old content.
            if (connectionState == ConnectionState.Values.Measuring || connectionState == ConnectionState.Values.Reachable)
            {
                MethodResult result = MethodResult.OK;
                // The conversion and the Set below share one result, which is never returned. A
                // failed conversion is still written as a valid measured value, because the second
                // argument to NullableValue is false.
                T status = SNMPElement.GetSnmpManager().ConvertSnmpValue<T>(
                                PropertyImplementationSNMP.GetSNMPType(),
                                value, ref result);
                this.MeasuredValue.Set(new NullableValue<T>(status, false), ref result);
            }
        }

        /// <summary>
        /// Utility method to make gathering parent values more convenient
        /// </summary>
        public TU GetParentPropertyValue<TU>(string propertyName, Selection selection, ref MethodResult result)
        {
            MethodResult innerResult = new MethodResult();
            // Errors are gathered in innerResult and copied into result only on failure, so a
            // successful lookup leaves the caller's result untouched.
            IProperty parentProperty = Parent.GetProperty(propertyName, ref innerResult);
            if(parentProperty != null && innerResult.Success)
            {
                TU propertyValue = parentProperty.GetPropertyValue<TU>(selection, ref innerResult);
                if(innerResult.Success)
                {
                    return propertyValue;
                }
            }
            // When the property is missing, or its value cannot be read, default(TU) is returned.
            // Callers must check result, because default(TU) can also be a valid value, such as 0
            // or false.
            result.AddErrorCodes(innerResult);
            return default(TU);
        }

        /// <summary>
        /// Utility method to make gathering table property values more convenient
        /// </summary>
        public TU GetTablePropertyValue<TU>(string rowIndex, string propertyName, Selection select, ref MethodResult result)
        {
            MethodResult innerResult = new MethodResult();
            // The row is looked up with the rowIndex argument. A null Table throws
            // here rather than being reported through result.
            IProperty tableProperty = Table.GetProperty(rowIndex, propertyName, false, ref innerResult);
            if (innerResult.Success)
            {
                TU propertyValue = tableProperty.GetPropertyValue<TU>(select, ref innerResult);
                if (innerResult.Success)
                {
                    return propertyValue;
                }
            }
            result.AddErrorCodes(innerResult);
            return default(TU);
        }

        public string TableName
        {
            get
            {
                // With no table this gives an empty string rather than null.
                return Table != null ? Table.Name : "";
            }
        }

        #region trap functionality

        /// <summary>
        /// Subscribes or unsubscribes this property to/from a trap event depending on the type
        /// </summary>
        /// <param name="profile">the subscriber wishing to subscribe to the traps</param>
        /// <param name="type">the subscription type, either subscribe or unsubscribe</param>
        public abstract void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Used by SNMP stack to check for updated values.
        /// </summary>
        public abstract void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result);

        /// <summary>
        /// Registers this property for traps at the trap handler.
        /// </summary>
        public abstract void RegisterForTraps();

        /// <summary>
        /// Unregisters this property for traps at the trap handler.
        /// </summary>
        public abstract void UnregisterForTraps();

        #endregion

        #region IConfigurableProperty Member

        public abstract void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);

        public abstract void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result);

        #endregion
    }

    public abstract class PropertyGroup : IPropertyGroup
    {
        private List<IPropertyEM> includedProperties = new List<IPropertyEM>();

        protected PropertyGroup()
        {
        }

        public List<IPropertyEM> IncludedProperties
        {
            get
            {
                return includedProperties;
            }
        }

        /// <summary>
        /// Gets or sets GroupName
        /// </summary>
        public string GroupName { get; set; }

        public void RegisterProperty(IPropertyEM property)
        {
            // Registration is kept two-way and idempotent. The group list and the property's
            // Groups list are each checked for duplicates, so calling it twice leaves one entry on
            // each side.
            if (!IncludedProperties.Contains(property))
            {
                IncludedProperties.Add(property);
            }
            if (!property.Groups.Contains(this))
            {
                property.Groups.Add(this);
            }
        }

        public void UnRegisterProperty(IPropertyEM property)
        {
            // This is the mirror of RegisterProperty. Unregistering a property that was never
            // registered changes nothing.
            if (IncludedProperties.Contains(property))
            {
                IncludedProperties.Remove(property);
            }
            if (property.Groups.Contains(this))
            {
                property.Groups.Remove(this);
            }
        }

        public virtual void Validate(Address address, Dictionary<PropertyData, SetTo> data, ref MethodResult result)
        {
        }

        /// <summary>
        /// Will notify all dependent properties given in the data parameter. The method is empty in the base class. Override this method for property groups that have dependent properties.
        /// </summary>
        /// <param name="data">the properties to be notified for dependencies</param>
        /// <param name="selection">specify which type of value is notified (measured or configured) on the dependent property groups</param>
        public virtual void NotifyDependentProperties(Selection selection, params PropertyData[] data)
        {
        }

        public virtual void NotifyConfigurationOnlyDependentProperties(Selection selection, params PropertyData[] data)
        {
        }

        public virtual void NotifyDependentProperties(Selection selection, PropertyData data, SetTo setTo)
        {
        }

        /// <summary>
        /// If the property contains a trapSelector this method is called to unsubscribe all dependent Properties of this group. The method is empty in the base class. Override this method for property groups that have dependent properties.
        /// </summary>
        /// <param name="sourceProperty">the property which contains the trapSelector</param>
        public virtual void NotifyOnlyDependentCommitProperties(IPropertyEM sourceProperty)
        {
        }
    }

    public class PropertyImplementationCommonStub<T> : IPropertyImplementationCommon<T>
    {
        private PropertyType type;
        private PropertyEM<T> owningProperty;

        public PropertyEM<T> OwningProperty
        {
            set { owningProperty = value; }
        }

        public override PropertyType GetPropertyType()
        {
            return type;
        }

        public void SetPropertyType(PropertyType propertyType)
        {
            this.type = propertyType;
        }

        public override int GetMaximum()
        {
            return owningProperty.GetMaximum();
        }

        public override int GetMinimum()
        {
            return owningProperty.GetMinimum();
        }

        public override int GetStepSize()
        {
            return owningProperty.GetStepSize();
        }

        public override void ValidateValue(T value, ref MethodResult result)
        {
            owningProperty.ValidateValue(value, ref result);
        }

        public override T GetDefaultValue()
        {
            // This guard keeps construction order safe: before OwningProperty is set, default(T)
            // is returned instead of a NullReferenceException. The other delegating members have
            // no such guard.
            if (owningProperty != null)
                return owningProperty.GetDefaultValue();
            return default(T);
        }

        public override Type GetEnumType()
        {
            if (owningProperty != null)
            {
                // The enum type is found by convention, as a nested type named "Values" on the
                // concrete property class. Classes without it give null, and PerformValidation
                // then converts the raw string straight to T.
                var enumType = owningProperty.GetType().GetNestedType("Values");
                if (enumType != null && enumType.IsEnum)
                    return enumType;
            }
            return null;
        }
    }

    public class PropertyImplementationSNMPStub<T> : IPropertyImplementationSNMP
    {
        private PropertyEM<T> owningProperty;

        public PropertyEM<T> OwningProperty
        {
            set { owningProperty = value; }
        }

        public override string GetOid()
        {
            return owningProperty.GetOid();
        }

        public override SNMPType GetSNMPType()
        {
            return owningProperty.GetSNMPType();
        }
    }

    /// <summary>
    /// Notification handler for all Properties which should report change notification to the application
    /// </summary>
    public static class PropertyNotificationExtensionMethods
    {
        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerConfiguredPropertyChanges notificationHandler)
        {
            MethodResult result = MethodResult.OK;
            // The read result is discarded, so a failed read still sends a notification carrying
            // whatever value came back.
            T status = property.GetPropertyValue<T>(Selection.Configured, ref result);
            SendNotification<T>(property, notificationHandler, status);
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerConfiguredPropertyChanges notificationHandler, T value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.ConfiguredPropertyChange(element.GetElementAddress(), data);
            }
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerConfiguredPropertyChanges notificationHandler, NullableValue<T> value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value.Value;
                // ValueNotValid is passed on, so receivers can tell a placeholder value from a
                // real one. The plain T overloads never set it.
                data.ValueNotValid = value.ValueNotValid;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.ConfiguredPropertyChange(element.GetElementAddress(), data);
            }
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerMeasuredPropertyChanges notificationHandler)
        {
            MethodResult result = MethodResult.OK;
            T status = property.GetPropertyValue<T>(Selection.Measured, ref result);
            SendNotification<T>(property, notificationHandler, status);
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerMeasuredPropertyChanges notificationHandler, T value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.MeasuredPropertyChange(element.GetElementAddress(), data);
            }
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerMeasuredPropertyChanges notificationHandler, NullableValue<T> value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value.Value;
                data.ValueNotValid = value.ValueNotValid;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.MeasuredPropertyChange(element.GetElementAddress(), data);
            }
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerStateChanges notificationHandler)
        {
            MethodResult result = MethodResult.OK;
            // State-change notifications send the measured value, not the configured one.
            T status = property.GetPropertyValue<T>(Selection.Measured, ref result);
            SendNotification<T>(property, notificationHandler, status);
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerStateChanges notificationHandler, T value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.StateChange(element.GetElementAddress(), data);
            }
        }

        public static void SendNotification<T>(this IPropertyEM property, EMNotificationHandlerStateChanges notificationHandler, NullableValue<T> value)
        {
            //Element analysis: Store different property ids for same property (needed in case of addressed parent with multiple owners containing element instances)
            //Map with element instance and property type that is changed in each instance
            foreach (IElement element in property.ParentElement.Owners)
            {
                PropertyIdentifier propId = property.GetPropertyIdentifier(element);
                GenericPropertyData<T> data = new GenericPropertyData<T>();
                data.PropertyId = propId;
                data.Value = value.Value;
                data.ValueNotValid = value.ValueNotValid;
                data.AlarmState = property.GetAlarmState();
                notificationHandler.StateChange(element.GetElementAddress(), data);
            }
        }
    }
}
