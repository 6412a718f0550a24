using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Property of a port in its element manager: whether a configured link ends at the port
    /// (set when the network configurator creates the link).
    /// </summary>
    public class HasConfiguredLink : NCPropertyImplementation<bool>
    {
        public override bool GetDefaultValue()
        {
            return false;
        }
    }
}
