/*
 * Defines a string-typed property whose only customization is overriding its default value.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Connection
{
    public class ExternalLanNameProperty : NCPropertyImplementation<string>
    {
        public override string GetDefaultValue()
        {
            return "";
        }
    }
}
