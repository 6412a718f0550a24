/*
 * Defines a string property for protocol names whose GetDefaultValue returns the empty string.
 */
using System.Runtime.Serialization.Json;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	public class ProtocolNameProperty : NCPropertyImplementation<string>
	{
		public override string GetDefaultValue()
		{
			return "";
		}
	}
}
