/*
 * An integer property implementation whose default value is zero.
 */
namespace BELROBEX.NetworkConfigurator
{
    public class MPLSVLANIndexProperty : PropertyContainer.NCPropertyImplementation<int>
    {
        public override int GetDefaultValue()
        {
            return 0;
        }
    }
}
