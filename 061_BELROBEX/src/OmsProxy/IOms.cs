using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// The OMS as the proxies use it: its service (forwarded to the OMS server in use) and the
    /// registration of the proxies' handlers for its notifications.
    /// </summary>
    public interface IOms : IWCFOms
    {
        void OmsElementAddedEvent(ElementManagerProxy proxy);

        void OmsElementDeletedEvent(ElementManagerProxy proxy);

        void OmsNameChangedEvent(ElementManagerProxy proxy);

        void OmsConnectionStateChangedEvent(ElementManagerProxy proxy);

        void OmsOperationalStateChangedEvent(ElementManagerProxy proxy);

        void OmsLinkAddedEvent(NetworkMonitorProxy proxy);

        void OmsLinkDeletedEvent(NetworkMonitorProxy proxy);

        void OmsLinkStateChangedEvent(NetworkMonitorProxy proxy);

        /// <summary>
        /// Pings the OMS server in use, switching to the other one when it does not answer; true
        /// when the connection came back (or was lost), so the proxies resynchronise.
        /// </summary>
        bool ConnectionAlive(NetworkMonitorProxy nmProxy, ElementManagerProxy emProxy);
    }

    /// <summary>
    /// Finds an element of the element manager proxy's tree by its address (null when it has none).
    /// </summary>
    public delegate IElement ElementProvider(Address address);
}
