/*
 * Event data carrying a modified connection, the kind of change it was, and the outcome.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class ConnectionModifiedDomainEvent : IDomainEvent
    {
        public MethodResult Result { get; set; }
        public Connection ModifiedConnection { get; set; }
        public ConnectionModificationType ModificationType { get; set; }
    }
}
