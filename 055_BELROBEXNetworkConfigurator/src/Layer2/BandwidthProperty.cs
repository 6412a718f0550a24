/*
 * Property type that holds an integer value on top of the generic property implementation.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Layer2
{
	public class BandwidthProperty : NCPropertyImplementation<int>
	{
        public BandwidthProperty() : base() { }
	}
}
