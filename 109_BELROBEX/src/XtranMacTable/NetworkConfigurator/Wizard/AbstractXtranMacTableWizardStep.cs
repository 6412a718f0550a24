/*
 * Base for MAC-table wizard steps that need the target node and its per-service limit helpers.
 * HandleThisStep looks up the node from NodeAddress and loads its helper list into Node and
 * MacTableHelpers, which derived steps read after calling the base. If the node is not found, an
 * error is added to result and MacTableHelpers stays null.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public abstract class AbstractXtranMacTableWizardStep : WizardStepHandler<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC>
    {
        public INode Node { get; set; }
        public List<IMaxMacTableEntries> MacTableHelpers { get; set; }

        protected AbstractXtranMacTableWizardStep(INetworkConfigurator nc) : base(nc) { }

        /// <summary>
        /// Loads the helpers only once per instance. If MacTableHelpers is already set, neither the
        /// node nor the helpers are fetched again, even if NodeAddress has changed.
        /// </summary>
        private void FindMacTableHelper(IXtranMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (MacTableHelpers == null)
            {
                Node = FindElement<INode>(wizardDataHandler.NodeAddress);
                // Node is left null here and MacTableHelpers stays null, and derived steps test
                // both before doing any work.
                if (Node == null)
                {
                    result.AddErrorCode(new BELROBEX.Common.NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.NodeAddress));
                    return;
                }
                MacTableHelpers = Node.GetAllMacTableEntriesConfigurations();
            }
        }

        #region overrides of XtranMacTableWizardStep

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            FindMacTableHelper(wizardDataHandler, ref result);
        }

        #endregion
    }
}
