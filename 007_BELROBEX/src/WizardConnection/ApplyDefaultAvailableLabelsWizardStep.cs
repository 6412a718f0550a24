namespace BELROBEX.WizardConnection
{
    using System.Linq;
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;

    /// <summary>
    /// Applies default labels for each LSP from the available labels
    /// </summary>
    internal class ApplyDefaultAvailableLabelsWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplyDefaultAvailableLabelsWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public ApplyDefaultAvailableLabelsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Handles the step
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">MethodResult to record status/error</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Groups the offered labels by LSP, as judged by the metadata comparer, so each LSP
            // gets exactly one label set.
            var groupedAvailableLabels = wizardDataHandler.AvailableLabels.GroupBy(label => label.LspLinkInfo.LSP, new LspInfoMetadataEqualityComparer());
            wizardDataHandler.LabelInformation.Clear();

            foreach (var labelsGroup in groupedAvailableLabels)
            {
                // Picks the group with the lowest LSP id; id -1 sorts last, so it is used only
                // when no other id exists for that LSP.
                var selectedLabels =
                    labelsGroup.GroupBy(lsp => lsp.LspLinkInfo.LSP.LspId)
                        .OrderBy(g => g.Key == -1 ? int.MaxValue : g.Key)
                        .First();
                wizardDataHandler.LabelInformation.AddRange(selectedLabels);
            }
        }
    }
}
