/*
 * A boolean network-configurator property class with only an empty constructor and no overridden
 * members.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.MRP
{
    internal class PortBasedProperty : NCPropertyImplementation<bool>
    {
        public PortBasedProperty()
            
        {  }
    }
}
