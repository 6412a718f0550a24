namespace BELROBEX.WizardConnection
{
    using System.Linq;
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;
    using LogEventCode = System.Int64;

    /// <summary>
    /// Get available logical rings, which are candidates to become the master ring of a subring. 
    /// </summary>
    internal class GetAvailableLogicalRingsWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailableLogicalRingsWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public GetAvailableLogicalRingsWizardStep(INetworkConfigurator nc)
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
            // Candidates are ring connections with RING topology that still have room for a
            // subring, below the configured maximum number of subrings per logical ring.
            wizardDataHandler.AvailableLogicalRings =
                NetworkConfigurator.ConnectionList.Where(
                    c =>
                        c is IRingXtranConnection && ((IXtranConnection) (c as IRingXtranConnection)).TopologyType == NCDefinitions.TopologyTypes.Ring && (c as IRingXtranConnection).SubRings.Count() < BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNumSubringsPerLogicalRing")).Select(c => c.Address).ToList();

            // An empty list is an error, as a subring cannot be created without a master ring.
            if (wizardDataHandler.AvailableLogicalRings.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noLogicalRingsAvailableToAddSubRings));
            }
        }
    }
}
