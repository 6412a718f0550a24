using BELROBEX.NetworkConfigurator.Types;
using BELROBEX.NetworkConfigurator.IED;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Icons;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Element.Content;
using BELROBEX.NetworkConfigurator.Strings;
using BELROBEX.NetworkConfigurator.Element.Features;
using BELROBEX.Common.Configuration;
using BELROBEX.ElementManager.Element.Content;
using BELROBEX.ElementManager.Element.Components;

namespace BELROBEX.GenericDevice.NetworkConfigurator
{
    /// <summary>
    /// Base for the generic device types; ETS and TestETS derive from it.
    /// </summary>
    public class GenericDevice : Node
    {
        public GenericDevice(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
        }

        /// <summary>
        /// Every subclass reports the GenericDevice family unless it overrides this again.
        /// </summary>
        public override BELROBEX.Common.ElementFamilyType GetElementFamilyType()
        {
            return BELROBEX.Common.ElementFamilyType.GenericDevice;
        }
    }
}
