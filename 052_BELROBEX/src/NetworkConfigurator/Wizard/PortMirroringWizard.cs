using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using System;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	/// Wizard for configuring port mirroring sessions
	/// </summary>
	public class PortMirroringWizard : NCWizard<IPortMirroringDataHandler, ElementNc>
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="PortMirroringWizard" /> class.
		/// </summary>
		/// <param name="owner">The network configurator.</param>
		public PortMirroringWizard(INetworkConfigurator owner)
			: base(owner)
		{
			// Builds the mirroring type so that, through its constructor, it registers for the
			// aggregated-ports domain event when the owner is not measured. The instance itself is
			// not kept.
			new BELROBEX.Mirroring.NetworkConfigurator.Mirroring.MirroringType(owner);
		}

		/// <summary>
		///     Returns the name of the type of wizard 
		/// </summary>
		public static string WizardType
		{
			get { return typeof(PortMirroringWizard).Name; }
		}


		/// <summary>
		///     Method to find the wizard step handler matching the state of the given wizard data object
		/// </summary>
		/// <param name="wizardDataHandler">The wizard data handler.</param>
		/// <returns>The matching handler that can execute the wizard step</returns>
		public override WizardStepHandler<IPortMirroringDataHandler, ElementNc> FindHandler(
			IPortMirroringDataHandler wizardDataHandler)
		{
			// Maps each stored step to a fresh handler. A step value outside the enum throws
			// ArgumentOutOfRangeException.
			switch (wizardDataHandler.WizardStep)
			{
				case PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration:
					return new RetrieveConfigStepHandler(Owner);
				case PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration:
					return new ApplyConfigurationWizardStep(Owner);
				case PortMirroringDataHandler.PortMirroringWizardStep.getAvailableDestinationPorts:
					return new RetrieveAvailableDestinationPorts(Owner);
				case PortMirroringDataHandler.PortMirroringWizardStep.getAvailableSourcePorts:
					return new RetrieveAvailableSourcePorts(Owner);
				case PortMirroringDataHandler.PortMirroringWizardStep.getAvailableNodes:
					return new RetrieveAvaliableNodesStep(Owner);
				case PortMirroringDataHandler.PortMirroringWizardStep.selectedDestinationPort:
					return new SelectedDestinationPort(Owner);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		///     Method to wrap a wizard data object as a typed wizard data handler using the given wizard data object
		/// </summary>
		/// <param name="wizardData">The wizard data object</param>
		/// <returns>
		///     An object which wraps the given data object
		/// </returns>
		public override IPortMirroringDataHandler GetWizardDataHandler(WCFWizardData wizardData)
		{
			return new PortMirroringDataHandler(wizardData);
		}

		public override string WizardName
		{
			get { return WizardType; }
		}
	}
}
