using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// WizardStep-Handler zur Ermittlung der Konfiguration eines virtuellen LAN
	/// </summary>
	internal class GetVirtualLanConfigurationWizardStep : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>
	{
		/// <summary>
		/// Initializes a new instance of the GetVirtualLanConfigurationWizardStep class.
		/// </summary>
		/// <param name="nc"></param>
		public GetVirtualLanConfigurationWizardStep(INetworkConfigurator nc)
			: base(nc)
		{
		}

		/// <summary>
		/// Sucht die Konfiguration eines Service anhand des Namens und sammelt diese in den Wizarddaten. Wird kein Service mit dem gegebenen Name gefunden
		/// so wird in diesem Schritt ein Fehler geworfen.
		/// </summary>
		/// <param name="wizardDataHandler">Wizarddaten die eingegeben werden sollen</param>
		/// <param name="cookie">Cookie</param>
		/// <param name="result">(return-Parameter) Ergebnis der Methode</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// CreatedVirtualLan holds the address of the VLAN being edited. If none is found, the
			// block below is skipped.
			VirtualLan selectedVLan = FindElement<VirtualLan>(wizardDataHandler.CreatedVirtualLan);
			if (selectedVLan == null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, wizardDataHandler.CreatedVirtualLan));
			}

			if (result.Success)
			{
				wizardDataHandler.VirtualLanName = selectedVLan.ServiceName;
				wizardDataHandler.UsedVLanID = selectedVLan.UsedVID;

				// All lists are cleared before refilling, so the wizard shows exactly the stored
				// configuration.
				wizardDataHandler.ClearAvailableExternalLans();
				wizardDataHandler.ClearInsertedPorts();
				foreach (INCPort port in selectedVLan.InsertedPorts)
				{
					wizardDataHandler.InsertPort(port.Address);
				}

				wizardDataHandler.ClearInsertedExternalLans();
				foreach (ExternalLan extLan in selectedVLan.ConnectionList)
				{
					Address extLanAdress = extLan.Address;
					// Connected LANs are also listed as available, so they stay selectable even if
					// no longer free for other services.
					wizardDataHandler.AddAvailableExternalLan(extLanAdress);
					wizardDataHandler.InsertConnection(extLanAdress);

					// Tagging is read back from the VID. A LAN carrying this VLAN's ID counts as
					// tagged, matching the rule DeserializeWizardData applies when writing.
					if (extLan.Vid == selectedVLan.UsedVID)
					{
						wizardDataHandler.InsertConnectionForTagging(extLanAdress);
					}
				}
			}
		}
	}
}
