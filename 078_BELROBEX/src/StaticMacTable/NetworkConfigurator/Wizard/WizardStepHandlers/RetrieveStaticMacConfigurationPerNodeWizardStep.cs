/*
 * Counts the non-deleted static MAC entries on each node, across every static-MAC addon and every
 * port where that addon has the table enabled, and stores the totals in the wizard data.
 */
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    /// <summary>
    /// <para>Wizard step to count the static mac table entries per node</para>
    /// </summary>
    public class RetrieveStaticMacConfigurationPerNodeWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public RetrieveStaticMacConfigurationPerNodeWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary> Retreive configuration </summary>
        /// <param name="cookie">Reference to the cookie object</param>
        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            // The counts are cleared before the success check, so a failed base step leaves them
            // empty rather than stale.
            wizardDataHandler.StaticMacsPerNode.Clear();
            if (result.Success)
            {
                foreach (var addon in this.StaticMacHelpers)
                {
                    foreach (var port in addon.GetStaticMacTableEnabledPorts())
                    {
                        // A node reached through several ports or services adds up each port's
                        // count under the same node address.
                        wizardDataHandler.StaticMacsPerNode.AddToCounter(port.NodeAddress, addon.GetStaticMacTableForPort(port).GetNonDeleted().Count);
                    }
                }
            }
        }
    }
}
