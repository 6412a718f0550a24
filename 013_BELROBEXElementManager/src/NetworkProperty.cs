/*
 * An abstract generic base for element properties whose value is read from the network. Every
 * constructor creates a MeasuredValue<T> bound to this property, and the overrides pass
 * subscription changes, polling and invalidation on to it. Database serialization and trap
 * registration do nothing at this level. For each polling mode, the polling method decides whether
 * the measured value is refreshed, invalidated or left alone.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;

namespace BELROBEX.ElementManager
{
    public abstract class NetworkProperty<T> : PropertyEM<T>
    {
        protected NetworkProperty(IElement parent, PropertyType propertyType)
            : base(parent, propertyType)
        {
            MeasuredValue = new MeasuredValue<T>(this);
        }

        protected NetworkProperty(IElement parent, string rowIndex, PropertyType propertyType)
            : base(parent, rowIndex, propertyType)
        {
            MeasuredValue = new MeasuredValue<T>(this);
        }

        protected NetworkProperty(PropertyTable table, string rowIndex, PropertyType propertyType)
            : base(table, rowIndex, propertyType)
        {
            MeasuredValue = new MeasuredValue<T>(this);
        }

        protected NetworkProperty(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
        {
            MeasuredValue = new MeasuredValue<T>(this);
        }

        protected NetworkProperty(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {
            MeasuredValue = new MeasuredValue<T>(this);
        }

        /// <summary>
        /// This relies on MeasuredValue still being the MeasuredValue&lt;T&gt; set in the
        /// constructor. If it were replaced with another type, the cast would yield null and the
        /// call would throw.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            (MeasuredValue as MeasuredValue<T>).ChangeSubscription(profile, type);
        }

        public override void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
        }
        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            MeasuredValue<T> mv = MeasuredValue as MeasuredValue<T>;
            // Invalidate always updates. QuickPoll updates unless the property is excluded from
            // network polling. Normal also needs subscribers, so Normal with no subscribers skips
            // the update.
            if (pollingMode == PollingMode.Invalidate || (!IsExcludedFromNetworkPolling && (pollingMode == PollingMode.QuickPoll || (pollingMode == PollingMode.Normal && mv.HasSubscribers))))
            {
                mv.Update(pollingMode, ref result);
            }
            // The writable-only modes never poll this property. They invalidate its measured value
            // instead, whatever the exclusion flag is.
            if (pollingMode == PollingMode.WritableOnly || pollingMode == PollingMode.WritableOnlyQuick)
            {
                mv.Update(PollingMode.Invalidate, ref result);
            }
        }
        public override void RegisterForTraps()
        {
        }

        public override void UnregisterForTraps()
        {
        }

        public override void InvalidateMeasuredValue(bool valid)
        {
            // An excluded property is always marked invalid, whatever the caller passed.
            valid = !IsExcludedFromNetworkPolling & valid;
            (MeasuredValue as MeasuredValue<T>).InvalidateValue(valid);
        }
    }
}
