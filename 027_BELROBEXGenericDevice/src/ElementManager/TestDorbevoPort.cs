/*
 * Defines a port type that adds nothing to MonitoredPort beyond a matching constructor.
 */
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;

namespace BELROBEX.GenericDevice.ElementManager
{
    public class TestDorbevoPort : MonitoredPort
    {
        #region Constructors

        /// <summary>
        /// Forwards all three arguments unchanged to the MonitoredPort constructor, and no extra
        /// setup runs here.
        /// </summary>
        public TestDorbevoPort(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent) : base(elementManager, data, parent)
        {
        }

        #endregion Constructors
    }
}
