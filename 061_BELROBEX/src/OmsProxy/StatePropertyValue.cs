using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// A state of an OMS proxy element (its connection or alarm state, as the OMS reports it),
    /// kept in memory from its initial value; a change is sent to the clients subscribed to state
    /// changes, as Node.SendCallbackForStates sends the current states.
    /// </summary>
    public class StatePropertyValue<T> : IConfiguredValue<T>
    {
        private IPropertyOP<T> owningProperty;
        private T state;

        public StatePropertyValue(T initialState)
        {
            state = initialState;
        }

        public IProperty OwningProperty
        {
            set { owningProperty = value as IPropertyOP<T>; }
        }

        public T Get(ref MethodResult result)
        {
            return state;
        }

        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            if (!EqualityComparer<T>.Default.Equals(nullableValue.Value, state))
            {
                state = nullableValue.Value;
                var element = owningProperty.ParentElement as Element;
                if (element != null)
                {
                    var data = new GenericPropertyData<T> { PropertyId = owningProperty.GetPropertyIdentifier(), Value = state };
                    element.ElementStateNotificationHandler.StateChange(element.GetElementAddress(), data);
                }
            }
            return true;
        }

        public void Delete(bool setToDefault, ref MethodResult result)
        {
            throw new NotSupportedException();
        }
    }
}
