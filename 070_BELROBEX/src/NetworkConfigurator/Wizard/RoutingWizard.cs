namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Routing;
    using BELROBEX.NetworkConfigurator.VRF;
    using System.Linq;

    /// <summary>
    /// This class implements the static routing wizard of Network Configurator which
    /// performs the following tasks:
    /// 1) Read a list of available/configured virtual routers
    /// 2) Read a list of possible next hop addresses
    /// 3) Creation of a new static routing protocol on a VRF
    /// 4) Read configured static routes on a VRF
    /// 5) Change the configured static routes on a VRF
    /// </summary>
    public class RoutingWizard : NCWizard<IStaticRoutingDataHandler, IStaticRouting>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Network Configurator instance this object belongs to.</param>
        public RoutingWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registers the static routing protocol type with the factory when the wizard is
            // built, so later steps that look up the type by name can find it.
            owner.ProtocolFactory.RegisterProtocolType(Routing.StaticRouting.ProtocolTypeName, typeof(Routing.StaticRouting), new StaticRoutingType(owner));
        }

        /// <summary>
        /// Get the type of the wizard.
        /// </summary>
        /// <returns>Wizard type</returns>
        public static string WizardType
        {
            get
            {
                return typeof(RoutingWizard).Name;
            }
        }

        /// <summary>
        /// Find the handler object link <see cref="NCWizard.StepHandler"/> based on 
        /// the given wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">Wizard data handler</param>
        /// <returns>Corresponding step handler object</returns>
        public override WizardStepHandler<IStaticRoutingDataHandler, IStaticRouting> FindHandler(IStaticRoutingDataHandler wizardDataHandler)
        {
            // Reset on every lookup so that read-only steps never commit; only the create and
            // change steps set it back to true.
            CommitChanges = false;
            switch (wizardDataHandler.WizardStep)
            {
                case StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveAvailableVRFs:
                    return new GetAvailableVrfStepHandler(Owner);
                case StaticRoutingDataHandler.StaticRoutingWizardStep.retrievePossibleDestinationsAndVias:
                    return new GetPossibleDestinationsAndViasWizardStep(Owner);
                case StaticRoutingDataHandler.StaticRoutingWizardStep.createStaticRoutingProtocol:
                    // Creating a protocol alters the configuration, so this step's changes must be
                    // committed.
                    CommitChanges = true;
                    return new CreateStaticRoutingWizardStep(Owner);
                case StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration:
                    return new RetrieveConfigurationWizardStep(Owner);
                case StaticRoutingDataHandler.StaticRoutingWizardStep.changeConfiguration:
                    // Changing the rules alters the configuration, so this step's changes must be
                    // committed.
                    CommitChanges = true;
                    return new StaticRoutingChangeConfigurationWizardStep(Owner);
                default:
                    // An unknown step gives no handler, and the caller has to handle the null.
                    return null;
            }
        }

        /// <summary>
        /// Get the data handler for this wizard.
        /// </summary>
        /// <param name="wizardData">Wizard data which is received from the caller (client)</param>
        /// <returns>Return the wizard data handler.</returns>
        public override IStaticRoutingDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new StaticRoutingDataHandler(wizardData);
        }

        /// <summary>
        /// Name of the wizard itself. It has to be unique among all existing wizards. 
        /// </summary>
        public override string WizardName
        {
            get
            {
                // The wizard name is the class name, which keeps it unique as long as no other
                // wizard class has the same name.
                return WizardType;
            }
        }
    }
}
