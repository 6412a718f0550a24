/*
 * Rebuilds the wizard's LSP label list with one entry for each LSP on the unchanged glued link.
 * Each entry gives the LSP's connections, its forward and reverse labels on that link, and the
 * endpoints of the link that will replace the glued pair.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    public class RetrieveLspLabelsWizardStep : AbstractGlueLinkWizardStep
    {
        public RetrieveLspLabelsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IGlueLinkWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The list is cleared first, so a failed lookup below leaves it empty; all three
            // lookups write to result, which is checked once after the last one.
            wizardDataHandler.LspLabels.Clear();
            wizardDataHandler.GetModifyLspNode(NetworkConfigurator, ref result);
            var newLinkAddress = wizardDataHandler.GetNewLinkAddress(NetworkConfigurator, ref result);
            var unchangedLink = wizardDataHandler.GetUnchangedLink(NetworkConfigurator, ref result);

            if (!result.Success) return;

            foreach (var lsp in unchangedLink.LSPs)
            {
                var lspLabel = new LspLabel()
                    {
                        LspAddress = lsp.Address,
                        ConnectionAddressString = string.Join("\r\n", lsp.Connections.ToAddressList()),
                        ForwardLabel = lsp.ForwardLabels[unchangedLink],
                        ReverseLabel = lsp.ReverseLabels[unchangedLink],
                        SourceNodeString = newLinkAddress.FirstEndPoint.NodeAddress.ToString(),
                        DestinationNodeString = newLinkAddress.SecondEndPoint.NodeAddress.ToString(),
                        IsProtectionPath = lsp.IsProtectionLsp
                    };
                wizardDataHandler.LspLabels.Add(lspLabel);
            }
        }
    }
}
