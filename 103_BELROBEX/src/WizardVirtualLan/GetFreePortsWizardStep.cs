using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardVirtualLan
{

	/// <summary>
	/// WizardStep-Handler zur Ermittlung der noch nicht mit dem virtuellen LAN verbundenen Ports
	/// </summary>
	internal class GetFreePortsWizardStep : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>
	{

		public GetFreePortsWizardStep(INetworkConfigurator nc)
			: base(nc)
		{
		}

		/// <summary>
		/// Sucht alle Ports der Knoten im Modell.
		/// Für jeden dieser Ports wird geprüft, ob er verfügbar, ein Virtual LAN Endport und kein Routerport ist.
		/// Wird der Port als gueltig angesehen, wird er in die verfuegbaren Ports aufgenommen, welche der Anwender selektieren kann.
		/// </summary>
		/// <param name="wizardDataHandler">Wizarddaten für den Ergebnis-Austausch</param>
		/// <param name="cookie">Cookie</param>
		/// <param name="result">(return-Parameter) Ergebnis der Methode</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// Rebuilt from scratch on every run and assigned as a whole, so ports taken since the
			// last run drop out of the list.
			List<Address> availablePorts = new List<Address>();
			foreach (INode node in AllNodesInModel)
			{
				// The explicit cast to Node throws InvalidCastException for any model node of
				// another INode type.
				foreach (INCPort nc in ((Node)node).PortList)
				{
					IVLanConnectedPort port = nc as IVLanConnectedPort;    // casts port to IVLanConnectedPort if it IS of that type

					// Ports of other types arrive here as null and are skipped.
					if (port != null && port.IsAvailable && port.IsVirtualLanEndPort && !port.IsRouterPort)
					{
						availablePorts.Add(port.Address);
					}
				}
			}
			wizardDataHandler.AvailablePorts = availablePorts;
		}
	}
}
