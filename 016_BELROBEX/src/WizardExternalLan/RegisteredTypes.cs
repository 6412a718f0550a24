/*
 * Registers this module's wizard types by name. The server wizard is returned for the network
 * configurator, the GUI wizard for the GUI, and an empty dictionary for any other destination.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.WizardExternalLan
{
	public class RegisteredTypes : RegisteredTypesBase
	{
		public override Dictionary<string, Type> GetTypes(TypeDestination destination)
		{
			Dictionary<string, Type> dictionary = new Dictionary<string, Type>();
			TypeDestination typeDestination = destination;
			if (typeDestination == TypeDestination.NetworkConfiguratorWizard)
			{
				dictionary.Add(typeof (ExternalLanWizard).Name, typeof (ExternalLanWizard));
			}
			else if (typeDestination == TypeDestination.GuiWizard)
			{
				dictionary.Add(typeof (GuiExternalLanWizard).Name, typeof (GuiExternalLanWizard));
			}
			return dictionary;
		}
	}
}
