/*
 * A boolean network-configurator property whose GetDefaultValue override returns true.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.MRP
{
    internal class IsDataService : NCPropertyImplementation<bool>
    {
        public override bool GetDefaultValue()
        {
            return true;
        }
    }
}
