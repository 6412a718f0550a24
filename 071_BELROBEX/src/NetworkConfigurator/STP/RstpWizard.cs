namespace BELROBEX.NetworkConfigurator.STP
{
	using Scenarios;
	using Common;
	using Interface;
	using Layer2;
	using Protocol;
	using Port;
	using Wizard;

	/// <summary>
	/// Implements the specific factory protocol wizard for an RSTP.
	/// </summary>
	public class RstpWizard : NCWizard<IRstpWizardDataHandler, MstpProtocol>
	{
		/// <summary>
		/// Gets the wizard type.
		/// </summary>
		public static string WizardType
		{
			get { return typeof(RstpWizard).Name; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RstpWizard"/> class.
		/// Constructor of the RSTP wizard.
		/// </summary>
		/// <param name="owner">The network configurator with which this object will communicate.</param>
		public RstpWizard(INetworkConfigurator owner) : base(owner) 
		{
            // The protocol type is registered when the wizard is built, so the factory knows it
            // before any step runs.
            owner.ProtocolFactory.RegisterProtocolType(MstpProtocol.ProtocolTypeName, typeof(MstpProtocol), new MstpProtocolType(owner));
		}

        /// <summary>
        /// Overrides method to create handler with specific parameter.
        /// </summary>
        /// <param name="wizardDataHandler">RstpWizardDataHandler</param>
        /// <returns>The handler of the requested wizard step, or null if the step is unknown.</returns>
        public override WizardStepHandler<IRstpWizardDataHandler, MstpProtocol> FindHandler(IRstpWizardDataHandler wizardDataHandler)
		{
            // This is reset on every call, so only the enable and change steps commit their
            // changes, and only for the step just chosen.
            CommitChanges = false;
			WizardStepHandler<IRstpWizardDataHandler, MstpProtocol> handler = null;

			if (wizardDataHandler.RstpWizardStep == RstpWizardStep.getAvailableVirtualLans)
			{
                handler = new GetAvailableVirtualLansWizardStep(Owner);
			}
            else if (wizardDataHandler.RstpWizardStep == RstpWizardStep.provideDefaultValues)
            {
                handler = new CalculateRstpDefaultsWizardStep(Owner);
            }
            else if (wizardDataHandler.RstpWizardStep == RstpWizardStep.enableConfiguration)
			{
                CommitChanges = true;
                handler = new EnableRstpProtocolWizardStep(Owner);
			}
			else if (wizardDataHandler.RstpWizardStep == RstpWizardStep.retrieveCurrentConfiguration)
			{
				handler = new RetrieveRstpConfigurationWizardstep(Owner);
			}
			else if (wizardDataHandler.RstpWizardStep == RstpWizardStep.changeConfiguration)
			{
				CommitChanges = true;
                handler = new ChangeRstpConfigurationWizardstep(Owner);
			}
            else if (wizardDataHandler.RstpWizardStep == RstpWizardStep.getAvailableInstanceIDs)
            {
                handler = new GetAvailableInstanceIdsStepHandler(Owner);
            }

			// An unknown step gives null, and nothing is committed for it.
			return handler;		
		}

		/// <summary>
		/// Overrides method to create IRstpWizardDataHandler with specific properties.
		/// </summary>
		/// <param name="wizardData">WCF object with needed data</param>
		/// <returns>The RSTP wizard data handler.</returns>
		public override IRstpWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
		{
            return new RstpWizardDataHandler(wizardData);
		}

        /// <summary>
        /// Gets Wizard name for specific wizard class.
        /// </summary>
        public override string WizardName
        {
            get { return WizardType; }
        }
	}
}
