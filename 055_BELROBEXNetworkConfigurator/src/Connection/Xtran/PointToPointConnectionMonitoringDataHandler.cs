/*
 * Handler subclass that forwards its data to ConnectionMonitoringDataHandler; every member it
 * offers is inherited unchanged.
 */
namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class PointToPointConnectionMonitoringDataHandler : ConnectionMonitoringDataHandler
    {
        public PointToPointConnectionMonitoringDataHandler(ConnectionMonitoringData data)
            : base(data)
        {
        }
    }
}
