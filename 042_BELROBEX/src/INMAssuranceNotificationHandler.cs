using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Notification interface for Network monitor observers.
    /// </summary>
    public interface INMAssuranceNotificationHandler
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Inform clients about a new measurement that has been added.
        /// </summary>
        /// <param name="address">New measurement address.</param>
        /// <param name="summary">Measurement summary.</param>
        void MeasurementAdded(Address address, MeasurementSummary summary);

        /// <summary>
        /// Inform clients about a measurement that has been deleted.
        /// </summary>
        /// <param name="address">Measurement address.</param>
        void MeasurementDeleted(Address address);

        /// <summary>
        /// Inform clients about a change in the state of a measurement.
        /// </summary>
        /// <param name="address">Measurement address.</param>
        /// <param name="summary">Measurement summary.</param>
        void MeasurementSummaryChanged(Address address, MeasurementSummary summary);

        /// <summary>
        /// Inform clients about a new result that has been added.
        /// </summary>
        /// <param name="address">New result address.</param>
        /// <param name="summary">Result summary.</param>
        void ResultAdded(Address address, ResultSummary summary);

        /// <summary>
        /// Inform clients about a result that has been deleted.
        /// </summary>
        /// <param name="address">Result address.</param>
        void ResultDeleted(Address address);

        /// <summary>
        /// Inform clients about a change in the summary of a result.
        /// </summary>
        /// <param name="address">Result address.</param>
        /// <param name="summary">Result summary.</param>
        void ResultSummaryChanged(Address address, ResultSummary summary);

        /// <summary>
        /// Inform clients about a change in the details of a result.
        /// </summary>
        /// <param name="address">Result address.</param>
        /// <param name="details">Result details.</param>
        void ResultDetailsChanged(Address address, ResultDetails details);

        /// <summary>
        /// Inform clients about the number of running and failed measurements.
        /// </summary>
        /// <param name="amountOfRunningMeasurements">Amount of running measurements.</param>
        /// <param name="amountOfFailedMeasurements">Amount of failed measurements.</param>
        void TileNotification(int amountOfRunningMeasurements, int amountOfFailedMeasurements);
    }
}
