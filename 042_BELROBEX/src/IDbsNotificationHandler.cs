/*
 * Receives database server notifications: subscription changes, plus default graph and graph
 * layout changes identified by graph name.
 */
using BELROBEX.Common;

namespace BELROBEX
{
    public interface IDbsNotificationHandler
    {
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
        void DefaultGraphChanged(string graphName);
        void GraphLayoutChanged(string graphName, GuiViewData guiViewData);
    }
}
