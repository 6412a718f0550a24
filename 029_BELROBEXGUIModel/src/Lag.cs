using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Handles Lag port
    /// </summary>
    public abstract class Lag : Port, ISwitchPort
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Lag" /> class.
        /// </summary>
        /// <param name="networkElementData">The network element data that defines the element</param>
        /// <param name="parent">The element's parent element</param>
        protected Lag(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            // Every Lag is marked as a LAG port when it is created.
            this.IsLag = true;
        }

        #endregion

        #region Methods

        public override Address GetElementAddress()
        {
            // The base port address is wrapped with the Lag subtype, so LAG ports are addressed
            // apart from plain ports.
            return Address.CreatePortAddress(base.GetElementAddress(), AddressSubtypes.LAG);
        }

        #endregion
    }
}
