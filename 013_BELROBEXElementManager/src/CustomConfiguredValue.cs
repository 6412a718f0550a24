using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Represents a custom Configured Value.
    /// </summary>
    public interface ICustomConfiguredValue<T> : IConfiguredValue<T>
    {
        /// <summary>
        /// Changes the subscription profile.
        /// </summary>
        /// <param name="profile">The profile for which the values of the configured value should be subscribed.<br/>
        /// The profiles showing normal operation are mainly 0 and 5, all the other profiles show a specialized meaning.</param>
        /// <param name="type">The kind of subscription desired.<br/>
        /// A subscription type of the normal kind is NOT a reset, all the other types make the configured value "forget" 
        /// the last received cache and re-request the entire configuration.
        /// </param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Receives dependent-group changes. Implementations may ignore these.
        /// </summary>
        void NotifySourceDataChanged(PropertyData[] data);
    }

    /// <summary>
    /// Counterpart of ICustomConfiguredValue for the measured square.
    /// </summary>
    public interface ICustomMeasuredValue<T> : IMeasuredValue<T>
    {
        void NotifySourceDataChanged(PropertyData[] data);
    }
}
