using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// The value of a property as measured on the network element: Read and Write go to the
    /// element's SNMP agent (the property's OID followed by its row index), Get and Set act on the
    /// value kept here. A changed value re-checks the property's alarms and is sent to the clients
    /// subscribed to measured changes.
    /// </summary>
    public class MeasuredValue<T> : ICustomMeasuredValue<T>
    {
        private readonly IPropertyEM property;
        private readonly EMNotificationHandlerMeasuredPropertyChanges notificationHandler = new EMNotificationHandlerMeasuredPropertyChanges();
        private readonly object valueLock = new object();
        private NullableValue<T> value = new NullableValue<T>();

        public MeasuredValue(IPropertyEM property)
        {
            this.property = property;
        }

        public IProperty OwningProperty
        {
            set { }
        }

        public bool HasSubscribers
        {
            get { return notificationHandler.ClientsCount > 0; }
        }

        /// <summary>
        /// The value kept; until one was measured (or after it was invalidated) the result says
        /// propertyValueNotValid.
        /// </summary>
        public T Get(ref MethodResult result)
        {
            lock (valueLock)
            {
                if (value.ValueNotValid)
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                }
                return value.Value;
            }
        }

        /// <summary>
        /// Keeps the value; only a change re-checks the alarms and notifies. Always returns true.
        /// </summary>
        public bool Set(NullableValue<T> nullableValue, ref MethodResult result)
        {
            bool changed;
            lock (valueLock)
            {
                changed = nullableValue.ValueNotValid != value.ValueNotValid ||
                          (!nullableValue.ValueNotValid && !EqualityComparer<T>.Default.Equals(nullableValue.Value, value.Value));
                value = new NullableValue<T>(nullableValue.Value, nullableValue.ValueNotValid);
            }
            if (changed)
            {
                ForceAlarmCheck();
                property.SendNotification(notificationHandler, nullableValue);
            }
            return true;
        }

        public void Write(T newValue, bool forced, ref MethodResult result)
        {
            var snmpElement = property.SNMPElement;
            snmpElement.GetSnmpManager().Write(snmpElement.GetIpAddress(), Oid, newValue, SnmpType, ref result);
        }

        public virtual T Read(ref MethodResult result)
        {
            var snmpElement = property.SNMPElement;
            return snmpElement.GetSnmpManager().Read<T>(snmpElement.GetIpAddress(), Oid, SnmpType, ref result);
        }

        /// <summary>
        /// Invalidate only marks the value stale; every other mode reads it from the element. A
        /// failed read marks it stale and adds the read's errors to result.
        /// </summary>
        public void Update(PollingMode pollingMode, ref MethodResult result)
        {
            if (pollingMode == PollingMode.Invalidate)
            {
                InvalidateValue(false);
                return;
            }
            var readResult = new MethodResult();
            T measured = Read(ref readResult);
            var setResult = new MethodResult();
            if (readResult.Success)
            {
                Set(new NullableValue<T>(measured), ref setResult);
            }
            else
            {
                InvalidateValue(false);
                result.AddErrorCodes(readResult);
            }
        }

        /// <summary>
        /// A false argument marks the value stale; true leaves it as it is.
        /// </summary>
        public void InvalidateValue(bool valid)
        {
            if (!valid)
            {
                var result = new MethodResult();
                Set(new NullableValue<T>(), ref result);
            }
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            notificationHandler.ChangeSubscription(profile, type);
        }

        /// <summary>
        /// Alarm check errors are not returned.
        /// </summary>
        public void ForceAlarmCheck()
        {
            var result = new MethodResult();
            property.CheckForAlarms(ref result);
        }

        public void NotifySourceDataChanged(PropertyData[] data)
        {
            // measured values do not depend on other properties
        }

        private string Oid
        {
            get { return property.PropertyImplementationSNMP.GetOid() + property.GetPropertyIdentifier().RowIndex; }
        }

        private SNMPType SnmpType
        {
            get { return property.PropertyImplementationSNMP.GetSNMPType(); }
        }
    }
}
