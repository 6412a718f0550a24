/*
 * Collects, for every node of the network configurator, whether MAC limitation is enabled and
 * stores the address-to-flag map in the wizard data. It needs no node address and adds no errors
 * to result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;
using System.Collections.Generic;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class RetrieveEnabledConfigForAllNodesStepHandler : WizardStepHandler<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC>
    {
        public RetrieveEnabledConfigForAllNodesStepHandler(INetworkConfigurator nc) : base(nc) { }

        #region overrides of XtranMacTableWizardStep

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var allNodeEntries = new Dictionary<Address, bool>();
            foreach (var node in NetworkConfigurator.NodeList)
            {
                // Add throws if two nodes share an address.
                allNodeEntries.Add(node.Address,node.IsMacLimitationEnabled());
            }
            // Replaces the whole map, so entries left from an earlier call are dropped.
            wizardDataHandler.AllNodeMacLimitsEnabled= allNodeEntries;
        }

        #endregion
    }
}
