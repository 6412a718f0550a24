using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// WizardStep-Handler zur Ermittlung der nicht belegten VLanId in einem Netzwerk
	/// </summary>
	public class GetAvailableVLANIdsWizardStep : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>
	{
		/// <summary>
		/// Initializes a new instance of the GetAvailableVLANIdsWizardStep class.
		/// </summary>
		/// <param name="nc"></param>
		public GetAvailableVLANIdsWizardStep(INetworkConfigurator nc)
			: base(nc)
		{
		}

		/// <summary>
		/// Mit dieser Methode werden alle freien VLAN Id ermittelt
		/// </summary>
		/// <param name="wizardDataHandler">Wizarddatenobjekt</param>
		/// <param name="cookie">Cookie</param>
		/// <param name="result">(return-Parameter) Ergebnis der Methode</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			List<int> availableVIDs = new List<int>();

			//Hole alle gültigen VIDs
			for (int i = 2; i <= VLan.MAXVID; i++)
			{
				if (VLan.IsValidVid(i))
				{
					availableVIDs.Add(i);
				}
			}

			//Entferne genutzten VIDs von dieser Liste
			foreach (IVirtualLan virtualLan in NetworkConfigurator.VirtualLanList)
			{
				// Removing an ID not in the list does nothing, so IDs that are invalid or already
				// removed are harmless.
				availableVIDs.Remove(virtualLan.UsedVID);
			}

			wizardDataHandler.AvailableVIDs = availableVIDs;

			if (availableVIDs.Count > 0)
			{
				wizardDataHandler.UsedVLanID = availableVIDs[0];
			}

			// Picks the lowest free ID, for example 4 when 2 and 3 are used. If none is free,
			// UsedVLanID keeps its previous value.
			for (int i = 2; i <= VLan.MAXVID; i++)
			{
				if (availableVIDs.Contains(i))
				{
					wizardDataHandler.UsedVLanID = i;
					break;
				}
			}
		}
	}
}
