using System;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Represents a custom state Configured Value.<br/>
    /// 
    /// It keeps the state in memory and notifies the parent element of changes. There's no ConfirmationValue!<br/>
    /// 
    /// Some notes about the IConfiguredValue methods:<br/>
    /// 1. The ChangeSubscription supports notification profiles 0 and 5 and triggers only on subscriptions.<br/>
    /// 2. The Get returns just the cached values without additional server communication and cannot fail.<br/>
    /// 3. The Set only keeps the CachedValue updated as it would be updated by the server subscription and cannot fail.<br/>
    /// 4. The Delete is reserved for future use and the method shouldn't be called atm.
    /// </summary>
    public class StatePropertyValue<T> : ICustomConfiguredValue<T>
    {
        /// <summary>
        /// The cached value.
        /// </summary>
        private T state = default(T);

        /// <summary>
        /// The parent property.
        /// </summary> 
        private IPropertyEM owningProperty;

        /// <summary>
        /// Only Normal subscriptions with profile Default or Restart push the cached state. Other
        /// profiles and types do nothing.
        /// </summary>
        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            if (type == SubscriptionType.Subscribe)
            {
                if ((profile == NotificationProfile.AllChanges || profile == NotificationProfile.StateChanges))
                {
                    // Simulate a notify
                    var id = owningProperty.GetPropertyIdentifier();
                    GenericPropertyData<T> pd = new GenericPropertyData<T>();
                    pd.PropertyId = id;
                    pd.Value = state;
                    pd.AlarmState = owningProperty.GetAlarmState();
                    // Unlike Set, this assumes NotificationHandlerStateChanges is not null.
                    owningProperty.ParentElement.NotificationHandlerStateChanges.StateChange(owningProperty.ParentElement.GetElementAddress(), pd);
                }
            }
        }

        public void NotifySourceDataChanged(PropertyData[] data)
        {
            // ignore notifications
        }

        public IProperty OwningProperty
        {
            set
            {
                owningProperty = value as IPropertyEM;
            }
        }

        /// <summary>
        /// Returns the cache without touching result. Before any Set it returns default(T).
        /// </summary>
        public T Get(ref MethodResult result)
        {
            return state;
        }

        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            // A null value is ignored, so the state cannot be cleared through Set. For
            // non-nullable value types, this check never filters anything out.
            if (nullableValue.Value != null)
            {
                // Check if the actual state changes and notify those listening
                if (!nullableValue.Value.Equals(state))
                {
                    Logging.Write(BELROBEX.Common.KnownTracer.ElementManager, BELROBEX.Common.TracingLevel.Debug, "State change : Element={0} Prop={1} old={2} -> new={3}", owningProperty.ParentElement.GetElementAddress(), owningProperty.Name, state, nullableValue.Value);
                    state = nullableValue.Value;

                    // Simulate a notify
                    var id = owningProperty.GetPropertyIdentifier();
                    GenericPropertyData<T> pd = new GenericPropertyData<T>();
                    pd.PropertyId = id;
                    pd.Value = state;
                    pd.AlarmState = owningProperty.GetAlarmState();
                    owningProperty.ParentElement.NotificationHandlerStateChanges?.StateChange(owningProperty.ParentElement.GetElementAddress(), pd);
                }
            }
            return true;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            // Any call throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
