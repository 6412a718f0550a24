/*
 * String-valued property that overrides the base default, so a new instance starts from an empty
 * string rather than the base default value.
 */
using System;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Layer2
{
	public class CreationStateProperty : NCPropertyImplementation<String>
	{
		public override string GetDefaultValue()
		{
			return "";
		}
	}
}
