using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
	/// Base monitoring data for all type of protocols.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class ProtocolMonitoringData : MonitoringData
    {
        /// <summary>
        /// This has no body, so importing copies no protocol-level fields.
        /// </summary>
        protected void Import(ProtocolMonitoringData protocolMonitoringData)
        {
        }
    }
}
