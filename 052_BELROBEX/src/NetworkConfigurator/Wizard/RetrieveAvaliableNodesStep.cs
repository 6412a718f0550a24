/*
 * Collects the addresses of all model nodes that can host mirroring and are currently reachable,
 * and replaces the wizard's AvailableNodes with them. SelectedDestinationPort runs this step
 * itself when that list is empty.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Mirroring;

// ReSharper disable once CheckNamespace
namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class RetrieveAvaliableNodesStep : AbstractXtranMirroringWizardStep
    {
        public RetrieveAvaliableNodesStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(
            IPortMirroringDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            var nodes = new List<Address>();
            foreach (var node in AllNodesInModel)
            {
                // Unreachable nodes are left out, so a node that becomes reachable later appears
                // only after this step runs again.
                if (node != null && node is IMirroringElement
                    && node.ConnectionState == ConnectionState.Values.Reachable)
                {
                    nodes.Add(((IAddressable)node).Address);
                }
            }
            wizardDataHandler.AvailableNodes = nodes;
        }
    }
}
