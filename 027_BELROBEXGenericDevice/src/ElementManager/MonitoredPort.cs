using BELROBEX.Common.Model;

namespace BELROBEX.GenericDevice.ElementManager
{
    public class MonitoredPort : BELROBEX.ElementManager.Port
    {
        public MonitoredPort(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }
    }
}
