/*
 * A string property on the shared property implementation whose default value is an empty string.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class VirtualLanName : NCPropertyImplementation<string>
    {
        public override string GetDefaultValue()
        {
            return "";
        }
    }
}
