/*
 * Fills the connection wizard's selectable values: the address of every node in the model and a
 * fixed list of the topology codes 0 to 3.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection;

namespace BELROBEX.WizardConnection
{
    class GetAvailableNodesWizardStep : WizardStepHandler<IConnectionWizardDataHandler, IConnection>
    {
        public GetAvailableNodesWizardStep(INetworkConfigurator nc) : base(nc) { }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // ToList copies the addresses, so model changes show only after this step runs again.
            wizardDataHandler.AvailableNodes = AllNodesInModel.Select(node => node.Address).ToList();
            wizardDataHandler.AvailableTopologies = new List<int>{0,1,2,3};
        }
    }
}
