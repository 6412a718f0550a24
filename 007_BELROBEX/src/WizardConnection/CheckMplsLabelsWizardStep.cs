namespace BELROBEX.WizardConnection
{
    using System;
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;
    using LogEventCode = System.Int64;

    /// <summary>
    /// Checks MPLS labels 
    /// look if manually selected labels to be used as service labels are available but not reserved and assigns them afterwards
    /// </summary>
    internal class CheckMplsLabelsWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckMplsLabelsWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public CheckMplsLabelsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Handles this step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Building the connection from the wizard data runs the label checks; the outcome is
            // carried only in the result.
            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, true, ref result);
        }
    }
}
