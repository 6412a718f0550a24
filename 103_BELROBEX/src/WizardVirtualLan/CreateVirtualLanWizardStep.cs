using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// WizardStep-Handler zur erstellung eines virtuellen LANs
	/// </summary>
	internal class CreateVirtualLanWizardStep : VirtualLanWizardStepHandler
	{
		/// <summary>
		/// Holds the service built by this step so it can be deleted if reservation or
		/// deserialization fails.
		/// </summary>
		private IVirtualLan resultingService;

		/// <summary>
		/// Initializes a new instance of the CreateVirtualLanWizardStep class.
		/// </summary>
		/// <param name="ncOwner"></param>
		public CreateVirtualLanWizardStep(INetworkConfigurator ncOwner)
			: base(ncOwner)
		{
		}

		/// <summary>
		/// Erstellt ein virtuelles LAN mit den gegebenen Eingabedaten.
		/// </summary>
		/// <param name="wizardDataHandler">Wizarddaten</param>
		/// <param name="cookie">Cookie</param>
		/// <param name="result">(return-Parameter) Ergebnis der Methode</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			#region CHECKS

			// Prüfung 1: Wenn kein Port und keine externen LAN angegeben sind, dann kann dafür auch kein virtuelles LAN erzeugt werden
			if (wizardDataHandler.InsertedExternalLans.Count == 0 && wizardDataHandler.InsertedPorts.Count == 0)
			{
				// Both checks always run, so both errors can be reported together.
				result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotCreateEmptyCloud, wizardDataHandler.VirtualLanName));
			}

			// Prüfung 2: Falls ein Service unter der gegebenen Adresse bereits existiert, wird ein Fehler geworfen
			if (FindElement<IVirtualLan>(Address.CreateServiceAddress(wizardDataHandler.VirtualLanName, AddressSubtypes.VLAN)) != null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanAlreadyExists, wizardDataHandler.VirtualLanName));
			}

			#endregion CHECKS

			if (result.Success)
			{
				// Deserialization runs only when both checks passed.
				resultingService = DeserializeWizardData(wizardDataHandler, ref result);
			}

			if (result.Success)
			{
				// Reservation follows insertion of all ports and connections, so AllNodesToReserve
				// covers every node they reach.
				resultingService.ReserveService(resultingService.AllNodesToReserve, ref result);
			}

			if (result.Success)
			{
				// Loop awareness is applied only after the service was built and reserved.
				SetNodesLoopAwareIfLoopIsDetected(resultingService, wizardDataHandler);

				// Wizarddaten aktualisieren
				wizardDataHandler.CreatedVirtualLan = resultingService.Address;

				AddChangedElement(resultingService);
				AddLogEvent(cookie, LogEventCode.NCCreateVirtualLan, wizardDataHandler.CreatedVirtualLan);
			}
			else if (resultingService != null)
			{
				// The partly built VLAN is removed on failure so it does not stay in the model.
				resultingService.Delete();
			}
		}
	}
}
