using System;
using System.Collections.Generic;

using BELROBEX.Common;

using BELROBEX.NetworkConfigurator.Wizard;

using BELROBEX.Gui;

using BELROBEX.WizardMirroring;

using BELROBEX.Gui.MirroringProtocol;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Mirroring;

namespace BELROBEX.Mirroring
{
	/// <summary>
	/// Call to dynamically create instances of classes withou knowing them during Compile time.
	/// </summary>
	public class RegisteredTypes : RegisteredTypesBase
	{
		#region Public Methods

		/// <summary>
		/// Gets or sets dictionary with names of classes resp. cresp. types
		/// </summary>
		/// <param name="destination">The classe's destination if like NetworkConfigurator etc.</param>
		/// <returns>Dictionary<string, Type>(names (strings), types)</returns>
		public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
		{
			// Returns an empty dictionary for any destination not handled below.
			var registeredTypes = new Dictionary<string, System.Type>();

			if (destination == TypeDestination.NetworkConfiguratorWizard)
			{
				// Keys are plain type names, so they must stay the same as the names used
				// elsewhere, e.g. typeof(PortMirroringWizard).Name in GuiMirroringWizard.
				registeredTypes.Add(typeof(PortMirroringWizard).Name, typeof(PortMirroringWizard));
			}
			else if (destination == TypeDestination.GuiWizard)
			{
				registeredTypes.Add(typeof(GuiMirroringWizard).Name, typeof(GuiMirroringWizard));
			}
			else if (destination == TypeDestination.GUIProtocol)
			{
				registeredTypes.Add(typeof(PortMirroring).Name, typeof(PortMirroring));
			}
			else if (destination == TypeDestination.GUIProtocolType)
			{
				registeredTypes.Add(typeof(PortMirroringType).Name, typeof(PortMirroringType));
			}

			return registeredTypes;
		}

		#endregion

	}
}
