using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A property whose value the element manager itself keeps (states, card slot and type): it is
    /// read and written through its custom configured value, never polled, trapped or stored.
    /// </summary>
    public class Information<T> : PropertyEM<T>
    {
        public Information(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, ICustomConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon)
        {
            ConfiguredValue = configuredValue;
            ConfiguredValue.OwningProperty = this;
        }

        /// <summary>
        /// Get and set failures are not reported: the custom values keep the state in memory.
        /// </summary>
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
                ConfiguredValue.Set(new NullableValue<T>(value, false), ref result);
            }
        }

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            (ConfiguredValue as ICustomConfiguredValue<T>).ChangeSubscription(profile, type);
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
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
        }
    }
}
