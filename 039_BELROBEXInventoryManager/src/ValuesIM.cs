using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The measured value of a property: read from (and written to) the owning element over SNMP
    /// at the property's OID plus its row index; the last value read is cached and sent to the
    /// measured property change subscribers when it changes.
    /// </summary>
    public class MeasuredValueIM<T> : IMeasuredValueIM<T>
    {
        private readonly object valueLock = new object();

        protected NullableValue<T> CachedValue { get; set; } = new NullableValue<T>(default(T), true);

        protected PropertyIM<T> OwningPropertyIM { get; private set; }

        protected IMNotificationHandlerMeasuredPropertyChanges NotificationHandlerMeasuredPropertyChanges { get; } = new IMNotificationHandlerMeasuredPropertyChanges();

        public IProperty OwningProperty
        {
            set { OwningPropertyIM = value as PropertyIM<T>; }
        }

        public virtual T Get(ref MethodResult result)
        {
            lock (valueLock)
            {
                if (CachedValue.ValueNotValid)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                }
                return CachedValue.Value;
            }
        }

        /// <summary>
        /// Keeps the value; subscribers are told when it changed. Returns whether it changed.
        /// </summary>
        public virtual bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            bool changed;
            lock (valueLock)
            {
                changed = nullableValue.ValueNotValid != CachedValue.ValueNotValid ||
                          (!nullableValue.ValueNotValid && !EqualityComparer<T>.Default.Equals(nullableValue.Value, CachedValue.Value));
                CachedValue = new NullableValue<T>(nullableValue.Value, nullableValue.ValueNotValid);
            }
            if (changed && OwningPropertyIM?.ParentElement != null)
            {
                NotificationHandlerMeasuredPropertyChanges.MeasuredPropertyChange(OwningPropertyIM.ParentElement.GetElementAddress(), new GenericPropertyData<T>
                {
                    PropertyId = OwningPropertyIM.GetPropertyIdentifier(),
                    Value = nullableValue.Value,
                    ValueNotValid = nullableValue.ValueNotValid,
                    AlarmState = OwningPropertyIM.GetAlarmState()
                });
            }
            return changed;
        }

        public virtual void Write(T value, bool forced, ref MethodResult result)
        {
            ISNMPElement element = OwningPropertyIM.ParentElement;
            element.SnmpManager.Write(element.IpAddress, Oid, value, OwningPropertyIM.PropertyImplementationSNMP.GetSNMPType(), ref result);
            if (result.Success)
            {
                MethodResult setResult = new MethodResult();
                Set(new NullableValue<T>(value), ref setResult);
            }
        }

        public virtual T Read(ref MethodResult result)
        {
            ISNMPElement element = OwningPropertyIM.ParentElement;
            return element.SnmpManager.Read<T>(element.IpAddress, Oid, OwningPropertyIM.PropertyImplementationSNMP.GetSNMPType(), ref result);
        }

        /// <summary>
        /// Reads the value from the element and keeps it; a failed read leaves it not valid.
        /// </summary>
        public virtual void Update(ref MethodResult result)
        {
            MethodResult readResult = new MethodResult();
            T value = Read(ref readResult);
            MethodResult setResult = new MethodResult();
            Set(new NullableValue<T>(value, !readResult.Success), ref setResult);
            if (!readResult.Success)
            {
                result.AddErrorCodes(readResult);
            }
        }

        public virtual void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            NotificationHandlerMeasuredPropertyChanges.ChangeSubscription(profile, type);
        }

        /// <summary>
        /// Marks the cached value not valid, so it is read again.
        /// </summary>
        public void Invalidate()
        {
            lock (valueLock)
            {
                CachedValue = new NullableValue<T>(CachedValue.Value, true);
            }
        }

        private string Oid
        {
            get { return OwningPropertyIM.PropertyImplementationSNMP.GetOid() + OwningPropertyIM.GetPropertyIdentifier().RowIndex; }
        }
    }

    /// <summary>
    /// A measured state: PostSetAction runs after each change with the old and new value.
    /// </summary>
    public class StatePropertyMeasuredValueIM<T> : MeasuredValueIM<T>
    {
        public override bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            T oldValue = CachedValue.Value;
            bool changed = base.Set(nullableValue, ref result);
            if (changed)
            {
                PostSetAction(oldValue, nullableValue.Value);
            }
            return changed;
        }

        protected virtual void PostSetAction(T oldValue, T newValue)
        {
        }
    }

    /// <summary>
    /// A configured value kept in the configuration database (through the inventory manager's
    /// property handler) and cached; a value never stored reads as the property's default.
    /// </summary>
    public class ConfiguredValueIM<T> : IConfiguredValueIM<T>
    {
        private IPropertyHandler<T> propertyHandler;

        protected T CachedValue { get; set; }

        protected bool SetInDatabase { get; set; }

        protected PropertyIM<T> OwningPropertyIM { get; private set; }

        protected IInventoryManager IM
        {
            get { return IoContainer.Container.GetInstanceOf<IInventoryManager>(); }
        }

        protected IMNotificationHandlerConfiguredPropertyChanges NotificationHandlerConfiguredPropertyChanges { get; } = new IMNotificationHandlerConfiguredPropertyChanges();

        protected IPropertyHandler<T> PropertyHandler
        {
            get
            {
                if (propertyHandler == null)
                {
                    MethodResult result = new MethodResult();
                    propertyHandler = IM.Database.GetPropertyHandler<T>(typeof(T), ConfigDbAccess.PropertyHandlerType.NetworkElementPropertyHandler, ref result);
                }
                return propertyHandler;
            }
        }

        public IProperty OwningProperty
        {
            set { OwningPropertyIM = value as PropertyIM<T>; }
        }

        public virtual T Get(ref MethodResult result)
        {
            if (SetInDatabase)
            {
                return CachedValue;
            }
            IPropertyImplementationCommon<T> common = OwningPropertyIM.PropertyImplementationCommon;
            if (!(common.DefaultDefined && common.DefaultSet))
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
            }
            return common.GetDefaultValue();
        }

        /// <summary>
        /// Writes the value to the database and caches it; returns whether it changed. Configured
        /// property change subscribers are told of a change.
        /// </summary>
        public virtual bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            PropertyHandler.Write(-1, OwningPropertyIM.Name, nullableValue.Value, !nullableValue.ValueNotValid, OwningPropertyIM.ParentElement.DatabaseId, OwningPropertyIM.GetPropertyIdentifier().RowIndex, ref result);
            if (!result.Success)
            {
                return false;
            }
            bool changed = !SetInDatabase || !EqualityComparer<T>.Default.Equals(nullableValue.Value, CachedValue);
            SetInDatabase = true;
            CachedValue = nullableValue.Value;
            if (changed)
            {
                NotificationHandlerConfiguredPropertyChanges.ConfiguredPropertyChange(OwningPropertyIM.ParentElement.GetElementAddress(), new GenericPropertyData<T>
                {
                    PropertyId = OwningPropertyIM.GetPropertyIdentifier(),
                    Value = nullableValue.Value,
                    AlarmState = OwningPropertyIM.GetAlarmState()
                });
            }
            return changed;
        }

        public virtual void Delete(bool setToDefault, ref MethodResult result)
        {
            PropertyHandler.Delete(-1, OwningPropertyIM.Name, OwningPropertyIM.ParentElement.DatabaseId, OwningPropertyIM.GetPropertyIdentifier().RowIndex, ref result);
            if (result.Success)
            {
                SetInDatabase = false;
                CachedValue = default(T);
            }
        }

        /// <summary>
        /// Loads the stored value into the cache.
        /// </summary>
        public virtual void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
            bool isSet;
            T value = PropertyHandler.Read(-1, OwningPropertyIM.Name, OwningPropertyIM.ParentElement.DatabaseId, OwningPropertyIM.GetPropertyIdentifier().RowIndex, out isSet, ref result);
            if (result.Success && isSet)
            {
                CachedValue = value;
                SetInDatabase = true;
            }
        }

        public virtual void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            NotificationHandlerConfiguredPropertyChanges.ChangeSubscription(profile, type);
        }
    }

    /// <summary>
    /// A state the program holds in memory (poll state, connection state, expected state).
    /// </summary>
    public class StatePropertyValueIM<T> : IConfiguredValueIM<T>
    {
        protected NullableValue<T> CachedValue { get; set; } = new NullableValue<T>(default(T), true);

        protected PropertyIM<T> OwningPropertyIM { get; private set; }

        protected IInventoryManager IM
        {
            get { return IoContainer.Container.GetInstanceOf<IInventoryManager>(); }
        }

        public IProperty OwningProperty
        {
            set { OwningPropertyIM = value as PropertyIM<T>; }
        }

        public virtual T Get(ref MethodResult result)
        {
            if (CachedValue.ValueNotValid)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
            }
            return CachedValue.Value;
        }

        /// <summary>
        /// Keeps the state; the element's state change subscribers are told when it changed.
        /// </summary>
        public virtual bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            bool changed = !CachedValue.Equals(nullableValue);
            CachedValue = nullableValue;
            if (changed && OwningPropertyIM?.ParentElement?.NotificationHandlerStateChanges != null)
            {
                OwningPropertyIM.ParentElement.NotificationHandlerStateChanges.StateChange(OwningPropertyIM.ParentElement.GetElementAddress(), new GenericPropertyData<T>
                {
                    PropertyId = OwningPropertyIM.GetPropertyIdentifier(),
                    Value = nullableValue.Value,
                    ValueNotValid = nullableValue.ValueNotValid,
                    AlarmState = OwningPropertyIM.GetAlarmState()
                });
            }
            return changed;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            CachedValue = new NullableValue<T>(default(T), true);
        }

        public void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
        }
    }

    /// <summary>
    /// A value the program holds in memory only.
    /// </summary>
    public class CachedValueIM<T> : CachedValue<T>, IConfiguredValueIM<T>
    {
        public void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
        }
    }
}
