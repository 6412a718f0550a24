/*
 * Keeps a property value only in memory and tells the owning property when a set changes it. Set
 * ignores null values and values equal to the cached one, so no notification is sent for them, and
 * it returns true in every case. Get returns the cached field without reading or touching the
 * result. A changing Set calls SendNotification on the owning property, so OwningProperty must
 * first be given an IPropertyEM. Subscription changes go to a notification handler created with
 * each instance.
 */
using System;
using System.Runtime.Remoting.Messaging;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    public partial class CachedPropertyValue<T> : ICustomConfiguredValue<T>
    {
        private T cachedValue;
        private IPropertyEM owningProperty = null;

        private EMNotificationHandlerConfiguredPropertyChanges notificationHandlerConfiguredPropertyChanges = new EMNotificationHandlerConfiguredPropertyChanges();


        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            notificationHandlerConfiguredPropertyChanges.ChangeSubscription(profile, type);
        }

        public void NotifySourceDataChanged(PropertyData[] data)
        {
        }

        #region IConfiguredValue<T> members

        public IProperty OwningProperty
        {
            set { owningProperty = value as IPropertyEM; }
        }

        public T Get(ref MethodResult result)
        {
            // Before any successful Set this is default(T).
            return cachedValue;
        }

        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            // A null value leaves the cache unchanged and sends nothing, yet Set still reports
            // true.
            if (nullableValue.Value != null)
            {
                // Equals is called on the new value, so setting the same value twice notifies only
                // once.
                if(!(nullableValue.Value.Equals(cachedValue)))
                {
                    cachedValue = nullableValue.Value;

                    owningProperty.SendNotification(notificationHandlerConfiguredPropertyChanges, cachedValue);
                }
            }
            return true;
        }

        #endregion
    }
}
