using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// A property of an inventory manager element: its common implementation names and types it,
    /// its SNMP implementation (if any) gives the OID read from the element, and its value holders
    /// keep the measured value (read from the element) and the configured one (database or
    /// program state). The kinds below differ only in the value holders they take by default.
    /// </summary>
    public class PropertyIM<T> : Property<T>, IPropertyIM, ITrapProperty
    {
        public PropertyIM(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp, IMeasuredValue<T> measuredValue, IConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon)
        {
            PropertyImplementationSNMP = propertyImplementationSnmp;
            MeasuredValue = measuredValue;
            ConfiguredValue = configuredValue;
            if (measuredValue != null)
            {
                measuredValue.OwningProperty = this;
            }
            if (configuredValue != null)
            {
                configuredValue.OwningProperty = this;
            }
        }

        /// <summary>
        /// The value of the selection this property's kind answers: the held value for database
        /// and information properties, the measured one for the others.
        /// </summary>
        public NullableValue<T> GetValue()
        {
            return GetValue(DefaultSelection(PropertyImplementationCommon.GetPropertyType()));
        }

        internal static Selection DefaultSelection(PropertyType type)
        {
            return type == PropertyType.DatabaseProperty || type == PropertyType.Information ? Selection.Configured : Selection.Measured;
        }

        public INetworkElementIM ParentElement
        {
            get { return Parent as INetworkElementIM; }
        }

        /// <summary>
        /// Reads the measured value from the element; properties without an SNMP implementation
        /// have nothing to read.
        /// </summary>
        public virtual void Update(ref MethodResult result)
        {
            if (PropertyImplementationSNMP != null)
            {
                (MeasuredValue as IMeasuredValueIM<T>)?.Update(ref result);
            }
        }

        public virtual void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
            (ConfiguredValue as IConfiguredValueIM<T>)?.Deserialize(database, setInDatabase, ref result);
        }

        /// <summary>
        /// Removes the stored configured value.
        /// </summary>
        public virtual void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if (ConfiguredValue is ConfiguredValueIM<T>)
            {
                ConfiguredValue.Delete(false, ref result);
            }
        }

        public virtual void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            (MeasuredValue as IMeasuredValueIM<T>)?.ChangeSubscription(profile, type);
            (ConfiguredValue as IConfiguredValueIM<T>)?.ChangeSubscription(profile, type);
        }

        public virtual void InvalidateCachedPropertyValue()
        {
            (MeasuredValue as MeasuredValueIM<T>)?.Invalidate();
        }

        /// <summary>
        /// A trap (or a get response handed on) brings the value: it is converted from its SNMP
        /// type and kept as the measured value, then PostUpdateSnmpValueAction sees the change.
        /// </summary>
        public void UpdateSnmpValue(object value, string index)
        {
            MethodResult result = MethodResult.OK;
            T newValue = ParentElement.SnmpManager.ConvertSnmpValue<T>(PropertyImplementationSNMP.GetSNMPType(), value, ref result);
            MethodResult getResult = new MethodResult();
            T oldValue = MeasuredValue.Get(ref getResult);
            MeasuredValue.Set(new NullableValue<T>(newValue, !result.Success), ref result);
            PostUpdateSnmpValueAction(newValue, oldValue);
        }

        protected virtual void PostUpdateSnmpValueAction(T newMeasuredValue, T oldValue)
        {
        }
    }

    /// <summary>
    /// Read from the element and kept until it is read again.
    /// </summary>
    public class Indication<T> : PropertyIM<T>
    {
        public Indication(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : this(parent, propertyImplementationCommon, propertyImplementationSnmp, null)
        {
        }

        public Indication(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp, MeasuredValueIM<T> measuredValue)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp, measuredValue ?? new MeasuredValueIM<T>(), null)
        {
        }
    }

    /// <summary>
    /// Read from the element on every get.
    /// </summary>
    public class ReadThrough<T> : PropertyIM<T>
    {
        public ReadThrough(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp, new MeasuredValueIM<T>(), null)
        {
        }
    }

    /// <summary>
    /// Read from and written to the element on every get and set.
    /// </summary>
    public class WriteThrough<T> : PropertyIM<T>
    {
        public WriteThrough(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp, new MeasuredValueIM<T>(), null)
        {
        }
    }

    /// <summary>
    /// Written to the element; the last value read or written is kept.
    /// </summary>
    public class CachedWriteThrough<T> : PropertyIM<T>
    {
        public CachedWriteThrough(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : this(parent, propertyImplementationCommon, propertyImplementationSnmp, null)
        {
        }

        public CachedWriteThrough(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp, MeasuredValueIM<T> measuredValue)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp, measuredValue ?? new MeasuredValueIM<T>(), null)
        {
        }
    }

    /// <summary>
    /// Kept in the configuration database.
    /// </summary>
    public class DatabaseProperty<T> : PropertyIM<T>
    {
        public DatabaseProperty(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon)
            : this(parent, propertyImplementationCommon, new ConfiguredValueIM<T>())
        {
        }

        public DatabaseProperty(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, ConfiguredValueIM<T> configuredValue)
            : base(parent, propertyImplementationCommon, null, null, configuredValue)
        {
        }
    }

    /// <summary>
    /// A value the program itself holds (not read from the element); Value reads and sets it.
    /// </summary>
    public class Information<T> : PropertyIM<T>
    {
        public Information(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon, null, null, configuredValue)
        {
        }

        public T Value
        {
            get
            {
                MethodResult result = new MethodResult();
                return ConfiguredValue.Get(ref result);
            }
            set
            {
                MethodResult result = new MethodResult();
                ConfiguredValue.Set(new NullableValue<T>(value), ref result);
            }
        }
    }

    /// <summary>
    /// A state the program holds, sent to the state change subscribers.
    /// </summary>
    public class StateInformation<T> : Information<T>
    {
        public StateInformation(INetworkElementIM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon, configuredValue)
        {
        }
    }
}
