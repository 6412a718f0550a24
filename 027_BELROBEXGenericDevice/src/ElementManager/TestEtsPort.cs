/*
 * Defines another MonitoredPort subtype whose only member is a pass-through constructor.
 */
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;

namespace BELROBEX.GenericDevice.ElementManager
{
    public class TestEtsPort : MonitoredPort
    {
        #region Constructors

        /// <summary>
        /// Hands the element manager, data and parent straight to the base constructor without
        /// checking them.
        /// </summary>
        public TestEtsPort(BELROBEX.ElementManager.ElementManager elementManager, NetworkElementData data, INetworkElement parent) : base(elementManager, data, parent)
        {
        }

        #endregion Constructors
    }
}
