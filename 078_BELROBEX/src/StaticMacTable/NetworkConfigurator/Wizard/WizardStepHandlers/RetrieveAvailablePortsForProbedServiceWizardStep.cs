/*
 * Fills AvailablePorts with the static-MAC-enabled ports of the service at
 * ProbePortsServiceAddress. It also replaces StaticMacsPerPort with a count of non-deleted entries
 * for each of those ports. AvailablePorts is always cleared first. When there is no probe address
 * or no matching addon, the list is left empty and StaticMacsPerPort keeps its earlier value.
 */
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    public class RetrieveAvailablePortsForProbedServiceWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public RetrieveAvailablePortsForProbedServiceWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            wizardDataHandler.AvailablePorts.Clear();

            // GetMyAddon would fall back to SelectedServiceAddress when the probe address is null;
            // this guard stops that fallback.
            if (result.Success && wizardDataHandler.ProbePortsServiceAddress != null)
            {
                IStaticMacTableAddon theHelper = GetMyAddon(wizardDataHandler);
                if (theHelper != null)
                {
                    var elements = theHelper.GetStaticMacTableEnabledPorts();
                    wizardDataHandler.AvailablePorts.AddRange(elements.ToAddressList());
                    // ToDictionary throws if two ports share an address.
                    wizardDataHandler.StaticMacsPerPort = elements.ToDictionary(p => p.Address,
                        p => theHelper.GetStaticMacTableForPort(p).GetNonDeleted().Count);
                }
            }
        }
    }
}
