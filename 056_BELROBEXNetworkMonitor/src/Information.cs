using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// A property whose value the network monitor itself keeps (the connection and alarm states of
    /// its elements, groups and links): it is read and written through its configured value and is
    /// neither polled nor stored.
    /// </summary>
    public class Information<T> : Property<T>, IPropertyNM
    {
        public Information(IPropertyContainerNM parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IConfiguredValue<T> configuredValue)
            : base(parent, propertyImplementationCommon)
        {
            ConfiguredValue = configuredValue;
            ConfiguredValue.OwningProperty = this;
        }

        /// <summary>
        /// Get and set failures are not reported: the values are kept in memory.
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

        /// <summary>
        /// The monitor keeps one value, so the measured and the configured selection read the same
        /// (the link manager reads link states as measured).
        /// </summary>
        public override PropertyData GetPropertyData(Selection select, ref MethodResult result)
        {
            return base.GetPropertyData(Selection.Configured, ref result);
        }

        public IPropertyContainerNM ParentElement
        {
            get { return Parent as IPropertyContainerNM; }
        }

        public void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result)
        {
        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
        }
    }
}
