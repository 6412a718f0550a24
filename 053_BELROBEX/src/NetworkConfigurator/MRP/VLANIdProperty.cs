/*
 * An integer network-configurator property class with only an empty public constructor and no
 * overridden members.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public class VLANIdProperty : NCPropertyImplementation<int>
    {
        public VLANIdProperty()
            
        {  }
    }
}
