/*
 * A result kept in IMeasurement.Results under its transaction number, with an address, a start
 * time and details.
 */
using System;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// BELROBEX measurement or check result.
    /// </summary>
    public interface IResult : ISerializable
    {
        Address Address { get; }
        DateTime StartTime { get; }
        /// <summary>
        /// Settable, so details can be attached or replaced after the result exists.
        /// </summary>
        ResultDetails Details { get; set; }
        void Stop();
        void SendNotification();
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }
}
