using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Every instance registers the IGMP protocol type with the owner's protocol factory when it is
    /// constructed, so the type is known before any step runs.
    /// </summary>
    public class IGMPWizard : NCWizard<IIgmpDataHandler, IIGMP>
    {
        #region Constructor

        /// <summary>
        /// Public Constructor. 
        /// registers the new type of protocol at the network configurator
        /// </summary>
        /// <param name="owner">network configurator wich owns this wizard</param>
        public IGMPWizard(INetworkConfigurator owner):base(owner)
        {
            //register the new type of protocol at the network configurator
            owner.ProtocolFactory.RegisterProtocolType(IGMP.IGMP.ProtocolTypeName, typeof(IGMP.IGMP), new IGMPType(owner));
        }

        #endregion

        #region Handler Method

        /// <summary>
        /// The class name serves as the wizard type, the same name IgmpWizardData passes to its
        /// base, so renaming the class changes both together.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(IGMPWizard).Name; }
        }

        /// <summary>
        /// Find Igmp Wizard Step Handler
        /// </summary>
        /// <param name="wizardDataHandler">IGMP Wizard DataHandler</param>
        /// <returns>the wizard step handler</returns>
        public override WizardStepHandler<IIgmpDataHandler, IIGMP> FindHandler(IIgmpDataHandler wizardDataHandler)
        {
            // Reset on every lookup so that only the create step commits. All other steps, and
            // unknown steps, which get no handler, leave nothing committed.
            CommitChanges = false;

            switch(wizardDataHandler.WizardStep)
            {
                case IgmpWizardStep.InitializeIgmp:
                    return new InitializeIgmpHandler(Owner);
                case IgmpWizardStep.CreateIgmp:
                    CommitChanges = true;
                    return new CreateIgmpHandler(Owner);
                case IgmpWizardStep.RetreiveIgmp:
                    return new RetreiveIgmpHandler(Owner);
                case IgmpWizardStep.RetrieveAvailableVrfs:
                    return new GetAvailableVrfsStepHandler(Owner);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Get Igmp Wizard Data Handler
        /// </summary>
        /// <param name="wizardData">Igmp Wizard Data</param>
        /// <returns></returns>
        public override IIgmpDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Throws InvalidCastException when given data of another wizard type.
            return new IgmpDataHandler((IgmpWizardData)wizardData);
        }

        /// <summary>
        /// Get the Igmp Wizard Name
        /// </summary>
        public override string WizardName
        {
            get { return WizardType; }
        }

        #endregion
    }
}
