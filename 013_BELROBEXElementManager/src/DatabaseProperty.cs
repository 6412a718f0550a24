using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A property kept only in the database: it has a configured value and nothing on the element.
    /// </summary>
    public class DatabaseProperty<T> : PropertyEM<T>
    {
        /// <summary>
        /// A database property of the given implementation, its value kept as a configured value.
        /// </summary>
        public DatabaseProperty(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon)
            : base(parent, propertyImplementationCommon)
        {
            CreateValue(parent);
        }

        /// <summary>
        /// A database property whose value is kept by the given configured value.
        /// </summary>
        public DatabaseProperty(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, ConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon)
        {
            ConfiguredValue = configuredValue;
            ConfiguredValue.OwningProperty = this;
        }

        protected DatabaseProperty(IElement parent)
            : base(parent, PropertyType.DatabaseProperty)
        {
            CreateValue(parent);
        }

        protected DatabaseProperty(IElement parent, string rowIndex)
            : base(parent, rowIndex, PropertyType.DatabaseProperty)
        {
            CreateValue(parent);
        }

        protected DatabaseProperty(PropertyTable table, string rowIndex)
            : base(table, rowIndex, PropertyType.DatabaseProperty)
        {
            CreateValue(table.ParentElement);
        }

        private void CreateValue(IElement parent)
        {
            ConfiguredValue = new ConfiguredValue<T>(parent);
            ConfiguredValue.OwningProperty = this;
        }

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            (ConfiguredValue as ConfiguredValue<T>).ChangeSubscription(profile, type);
        }

        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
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

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            ConfiguredValue.Delete(false, ref result);
        }
    }
}
