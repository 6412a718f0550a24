using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.WizardExternalLan
{
	/// <summary>
	/// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
	/// also names the GUI half's wizard, so it is built with the GUI library.
	/// </summary>
	public class ServerRegisteredTypes : RegisteredTypesBase
	{
		public override Dictionary<string, Type> GetTypes(TypeDestination destination)
		{
			Dictionary<string, Type> dictionary = new Dictionary<string, Type>();
			if (destination == TypeDestination.NetworkConfiguratorWizard)
			{
				dictionary.Add(typeof (ExternalLanWizard).Name, typeof (ExternalLanWizard));
			}
			return dictionary;
		}
	}
}
