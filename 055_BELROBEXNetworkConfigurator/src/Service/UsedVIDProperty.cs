/*
 * An integer property on the shared property implementation whose default value is -1.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class UsedVIDProperty : NCPropertyImplementation<int>
    {
        public override int GetDefaultValue()
        {
            return -1;
        }
    }
}
