using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // NMAssuranceNotificationHandler
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all notifications for measurements and results
    /// </summary>
    public class NMAssuranceNotificationHandler : NotificationHandler<IWCFNetworkMonitorCallback>, INMAssuranceNotificationHandler
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profiles
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Only Assurance or Undefined change the subscription, so measurement notifications
            // are kept separate from state and group traffic.
            if (profile == NotificationProfile.AssuranceChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for when a measurement is added
        /// </summary>
        /// <param name="address"></param>
        /// <param name="summary"></param>
        public void MeasurementAdded(Address address, MeasurementSummary summary)
        {
            // Measurement and result notifications each carry the address, plus a summary or
            // details object where one is given.
            DoCallback(new DataNMMeasurementAdded(address, summary));
        }

        /// <summary>
        /// Callback for when a measurement is deleted
        /// </summary>
        /// <param name="address"></param>
        public void MeasurementDeleted(Address address)
        {
            // Deletions carry only the address, since the deleted item has no summary left to
            // send.
            DoCallback(new DataNMMeasurementDeleted(address));
        }

        /// <summary>
        /// Callback for when a measurement's summary changes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="summary"></param>
        public void MeasurementSummaryChanged(Address address, MeasurementSummary summary)
        {
            DoCallback(new DataNMMeasurementSummaryChanged(address, summary));
        }

        /// <summary>
        /// Callback for when a measurement's result is added
        /// </summary>
        /// <param name="address"></param>
        /// <param name="summary"></param>
        public void ResultAdded(Address address, ResultSummary summary)
        {
            DoCallback(new DataNMResultAdded(address, summary));
        }

        /// <summary>
        /// Callback for when a measurement's result is deleted
        /// </summary>
        /// <param name="address"></param>
        public void ResultDeleted(Address address)
        {
            DoCallback(new DataNMResultDeleted(address));
        }

        /// <summary>
        /// Callback for when a measurement's result summary changes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="summary"></param>
        public void ResultSummaryChanged(Address address, ResultSummary summary)
        {
            DoCallback(new DataNMResultSummaryChanged(address, summary));
        }

        /// <summary>
        /// Callback for when a measurement's result's details change
        /// </summary>
        /// <param name="address"></param>
        /// <param name="details"></param>
        public void ResultDetailsChanged(Address address, ResultDetails details)
        {
            DoCallback(new DataNMResultDetailsChanged(address, details));
        }

        /// <summary>
        /// Callback for the measurement notification
        /// </summary>
        /// <param name="amountOfRunningMeasurement"></param>
        /// <param name="amountOfFailedMeasurement"></param>
        public void TileNotification(int amountOfRunningMeasurement, int amountOfFailedMeasurement)
        {
            // The two counts are passed through as given; no range check is made here.
            DoCallback(new DataNMMeasurementNotification(amountOfRunningMeasurement, amountOfFailedMeasurement));
        }
    }
}
