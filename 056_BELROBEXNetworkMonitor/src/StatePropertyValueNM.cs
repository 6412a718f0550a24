using System;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// A state kept in memory by the network monitor. A change of the value is published through the
    /// state notification handler of the element that owns the property (the group or link handler
    /// for groups and links).
    /// </summary>
    public abstract class StatePropertyValueNM<T> : IConfiguredValue<T>
    {
        private T state = default(T);

        private Property<T> owningProperty;

        public IProperty OwningProperty
        {
            set { owningProperty = value as Property<T>; }
        }

        /// <summary>
        /// Returns the state without touching result; before any Set it is default(T).
        /// </summary>
        public T Get(ref MethodResult result)
        {
            return state;
        }

        /// <summary>
        /// Returns true and notifies when the state changes.
        /// </summary>
        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            if (nullableValue.Value == null || nullableValue.Value.Equals(state))
            {
                return false;
            }

            state = nullableValue.Value;
            var element = (IPropertyContainerNM)owningProperty.Parent;
            var data = new GenericPropertyData<T>
            {
                PropertyId = owningProperty.GetPropertyIdentifier(),
                Value = state,
                AlarmState = owningProperty.GetAlarmState()
            };
            Notify(element.StateNotificationHandler, element.ElementAddress, data);
            return true;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }

        protected abstract void Notify(INMStateNotificationHandler handler, Address address, PropertyData data);
    }

    public class ConnectionStatePropertyValueNM<T> : StatePropertyValueNM<T>
    {
        protected override void Notify(INMStateNotificationHandler handler, Address address, PropertyData data)
        {
            handler?.ConnectionStateChanged(address, data);
        }
    }

    public class AlarmStatePropertyValueNM<T> : StatePropertyValueNM<T>
    {
        protected override void Notify(INMStateNotificationHandler handler, Address address, PropertyData data)
        {
            handler?.AlarmStateChanged(address, data);
        }
    }
}
