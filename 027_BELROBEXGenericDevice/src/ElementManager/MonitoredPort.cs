using BELROBEX.Common.Model;

namespace BELROBEX.GenericDevice.ElementManager
{
    /// <summary>
    /// A port of a generic device in the element manager (its counterpart in the network
    /// configurator takes monitored links); the generated ports and the test ports derive from it
    /// and add their properties.
    /// </summary>
    public class MonitoredPort : BELROBEX.ElementManager.Port
    {
        public MonitoredPort(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }
    }
}
