/*
 * Handler subclass that only passes its data to ConnectionMonitoringDataHandler and adds no
 * behaviour of its own.
 */
namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class MeshedConnectionMonitoringDataHandler : ConnectionMonitoringDataHandler
    {
        public MeshedConnectionMonitoringDataHandler(ConnectionMonitoringData data)
            : base(data)
        {
        }
    }
}
