using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Values given to the network monitor at start. A server or factory left null is looked up
    /// (servers in the configuration database, element managers discovered) or created by the
    /// monitor itself.
    /// </summary>
    public class NetworkMonitorStartupParameters
    {
        public int Id { get; set; }

        public IWCFLogServer LogServer { get; set; }

        public IWCFAlarmServer AlarmServer { get; set; }

        public IWCFInventoryManager InventoryManager { get; set; }

        /// <summary>
        /// The element managers by component id, instead of those configured in the database.
        /// </summary>
        public Dictionary<int, IWCFElementManager> ElementManagers { get; set; }

        public NetworkElementFactory Factory { get; set; }

        public ServiceFactory ServiceFactory { get; set; }

        public Protocol.ProtocolFactory ProtocolFactory { get; set; }

        public MeasurementFactory MeasurementFactory { get; set; }
    }
}
