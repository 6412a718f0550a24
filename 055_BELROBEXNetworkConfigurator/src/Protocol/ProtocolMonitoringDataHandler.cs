using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// Monitoring data handler for protocol alarm monitoring specific functions.
    /// </summary>
    public class ProtocolMonitoringDataHandler<TProtocolMonitoringData> : MonitoringDataHandler<TProtocolMonitoringData>
        where TProtocolMonitoringData : ProtocolMonitoringData
    {
        /// <summary>
        /// Initializes a new instance of the ProtocolMonitoringDataHandler class.
        /// </summary>
        /// <param name="data">Monitoring data to handle</param>
        public ProtocolMonitoringDataHandler(TProtocolMonitoringData data) : base(data)
        {
        }
    }
}
