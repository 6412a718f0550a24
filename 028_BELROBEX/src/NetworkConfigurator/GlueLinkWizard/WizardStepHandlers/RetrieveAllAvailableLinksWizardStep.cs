/*
 * Fills the wizard's AvailableLinks with the addresses of all WAN links that have at least one
 * possible second link, using the base class's GetAvailableSecondLinksForLink as the test.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    public class RetrieveAllAvailableLinksWizardStep : RetrieveSecondAvailableLinksWizardStep
    {
        public RetrieveAllAvailableLinksWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IGlueLinkWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            wizardDataHandler.AvailableLinks = NetworkConfigurator.WanLinks.Where(l => GetAvailableSecondLinksForLink(l).Count >= 1).Select(l => l.Address as LinkAddress).ToList();
        }
    }
}
