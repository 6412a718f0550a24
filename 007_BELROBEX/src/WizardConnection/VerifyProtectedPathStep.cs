namespace BELROBEX.WizardConnection
{
    using System;
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;
    using LogEventCode = System.Int64;

    internal class VerifyProtectedPathStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyProtectedPathStep" /> class
        /// </summary>
        /// <param name="nc">instance of class NetworkConfigurator</param>
        public VerifyProtectedPathStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Handles this step
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">MethodResult to record status/error</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Passes false to the deserializer, unlike the create and label check steps.
            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, false, ref result);

            if (result.Success)
            {
                // Data is written back only on success, so the wizard keeps its previous values
                // after a failed verification.
                SerializeToDatahandler(wizardDataHandler);
            }
        }
    }
}
