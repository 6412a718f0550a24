/*
 * Receives element state changes as address plus property data, and subscription changes.
 */
using BELROBEX.Common;

namespace BELROBEX
{
    public interface IEMNotificationHandlerStateChanges
    {
        void StateChange(Address address, PropertyData data);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }
}
