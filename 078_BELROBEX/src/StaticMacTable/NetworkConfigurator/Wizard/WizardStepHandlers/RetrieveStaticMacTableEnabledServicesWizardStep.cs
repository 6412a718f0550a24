/*
 * Appends the service address of every supported static MAC addon to AvailableServices. It then
 * replaces StaticMacsPerService with each service's total of non-deleted static MACs, summed over
 * its enabled ports.
 */
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    public class RetrieveStaticMacTableEnabledServicesWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public RetrieveStaticMacTableEnabledServicesWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            if (result.Success && (StaticMacHelpers != null))
            {
                // Entries are appended to whatever AvailableServices already holds.
                foreach (var helper in StaticMacHelpers)
                {
                    wizardDataHandler.AvailableServices.Add(helper.Service.Address);
                }

                // For example, a service with enabled ports holding 3 and 4 non-deleted entries
                // maps to 7. ToDictionary throws if two addons share a service address.
                wizardDataHandler.StaticMacsPerService = StaticMacHelpers.ToDictionary(h => h.Service.Address,
                                h => h.GetStaticMacTableEnabledPorts().Sum(p => h.GetStaticMacTableForPort(p).GetNonDeleted().Count));
            }
        }
    }
}
