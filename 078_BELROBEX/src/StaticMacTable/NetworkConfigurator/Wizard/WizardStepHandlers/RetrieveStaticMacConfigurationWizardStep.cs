/*
 * Loads the selected service's static MAC table for the selected port into the wizard data. It
 * also counts the entries that other port/service pairs hold on the same node, so the wizard can
 * show how much of the node is used elsewhere.
 */
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    /// <summary>
    /// <para>Wizard step to retrieve static mac table configuration</para>
    /// </summary>
    public class RetrieveStaticMacConfigurationWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public RetrieveStaticMacConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary> Retreive configuration </summary>
        /// <param name="cookie">Reference to the cookie object</param>
        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            // Both values are reset before the success check, so on failure, or when no addon or
            // port is found, the table is empty and the count is zero.
            wizardDataHandler.StaticMacTable.Clear();
            wizardDataHandler.OtherMacsOnNode = 0;
            if (result.Success)
            {
                //retreive single service
                var myAddon = GetMyAddon(wizardDataHandler);
                if (myAddon != null)
                {
                    var newPort = NetworkConfigurator.FindPort(wizardDataHandler.SelectedPortAddress);
                    if (newPort != null)
                    {
                        // The table holds every entry for the port, deleted ones included, unlike
                        // the counts below.
                        wizardDataHandler.StaticMacTable.AddRange(myAddon.GetStaticMacTableForPort(newPort));
                        var nodeAddress = wizardDataHandler.SelectedPortAddress.NodeAddress;
                        int totalOtherMacCount = 0;
                        foreach (var addon in this.StaticMacHelpers)
                        {
                            // A port is left out only if it is the selected port in the selected
                            // service; the same port in another service still counts, as does any
                            // other port on the node in the selected service.
                            var effectedPorts = addon.GetStaticMacTableEnabledPorts().Where(p =>
                                                                                   p.NodeAddress.Equals(nodeAddress) && (!p.Address.Equals(wizardDataHandler.SelectedPortAddress) || !addon.Service.Address.Equals(wizardDataHandler.SelectedServiceAddress)));
                            // Only non-deleted entries are summed, so for example two other ports
                            // with 4 and 6 live entries give OtherMacsOnNode 10.
                            totalOtherMacCount += effectedPorts.Sum(p => addon.GetStaticMacTableForPort(p).GetNonDeleted().Count);
                        }
                        wizardDataHandler.OtherMacsOnNode = totalOtherMacCount;
                    }
                }
            }
        }
    }
}
