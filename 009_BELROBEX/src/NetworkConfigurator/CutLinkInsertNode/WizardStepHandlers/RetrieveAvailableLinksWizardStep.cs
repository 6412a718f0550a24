/*
 * Lists the WAN links that can be cut. A link qualifies when the inherited
 * GetAvailableNodesForLink finds at least one node that could be inserted into it, and the
 * qualifying links' addresses are stored in the wizard data. Unlike the base step, it needs no
 * selected cut link and adds no errors.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class RetrieveAvailableLinksWizardStep : RetrieveAvailableNodesWizardStep
    {
        public RetrieveAvailableLinksWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            List<IWanLink> availableLinks = NetworkConfigurator.WanLinks.Where((l) =>
            {
                var availableNodes = GetAvailableNodesForLink(l);
                return availableNodes.Count >= 1;
            }).ToList();

            wizardDataHandler.AvailableLinks = availableLinks.Select((l) => l.Address).ToList();
        }
    }
}
