using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Base of settings and readings: a property with a configured value kept in the database and
    /// a measured value read from the element, so the two can be compared.
    /// </summary>
    public abstract class DatabaseNetworkProperty<T> : PropertyEM<T>
    {
        protected DatabaseNetworkProperty(IElement parent, PropertyType propertyType)
            : base(parent, propertyType)
        {
            CreateValues(parent);
        }

        protected DatabaseNetworkProperty(IElement parent, string rowIndex, PropertyType propertyType)
            : base(parent, rowIndex, propertyType)
        {
            CreateValues(parent);
        }

        protected DatabaseNetworkProperty(PropertyTable table, string rowIndex, PropertyType propertyType)
            : base(table, rowIndex, propertyType)
        {
            CreateValues(table.ParentElement);
        }

        protected DatabaseNetworkProperty(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
        {
            CreateValues(parent);
        }

        protected DatabaseNetworkProperty(IElement parent, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {
            CreateValues(parent);
        }

        protected DatabaseNetworkProperty(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {
            CreateValues(table.ParentElement);
        }

        private void CreateValues(IElement parent)
        {
            ConfiguredValue = new ConfiguredValue<T>(parent);
            ConfiguredValue.OwningProperty = this;
            MeasuredValue = new MeasuredValue<T>(this);
        }

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            (ConfiguredValue as ConfiguredValue<T>).ChangeSubscription(profile, type);
            (MeasuredValue as MeasuredValue<T>).ChangeSubscription(profile, type);
        }

        /// <summary>
        /// As for network properties: Invalidate always passes; otherwise the element is read on
        /// QuickPoll, or on Normal polls while someone subscribes to the value.
        /// </summary>
        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            MeasuredValue<T> mv = MeasuredValue as MeasuredValue<T>;
            if (pollingMode == PollingMode.Invalidate || (!IsExcludedFromNetworkPolling && (pollingMode == PollingMode.QuickPoll || (pollingMode == PollingMode.Normal && mv.HasSubscribers))))
            {
                mv.Update(pollingMode, ref result);
            }
        }

        public override void InvalidateMeasuredValue(bool valid)
        {
            (MeasuredValue as MeasuredValue<T>).InvalidateValue(!IsExcludedFromNetworkPolling & valid);
        }

        public override void RegisterForTraps()
        {
        }

        public override void UnregisterForTraps()
        {
        }

        public override void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
            (ConfiguredValue as ConfiguredValue<T>).Deserialize(database, setInDatabase, ref result);
        }

        /// <summary>
        /// Removes the stored value from the database.
        /// </summary>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            ConfiguredValue.Delete(false, ref result);
        }
    }
}
