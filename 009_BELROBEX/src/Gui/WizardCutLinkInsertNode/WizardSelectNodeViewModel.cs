/*
 * Lets the user pick the node that will be inserted into the previously chosen cut link.
 * SetupDatahandler asks the model for the candidate nodes through a wizard step, and the base
 * selector page then shows those nodes alongside the cut link as the selected link. Each selection
 * change updates the insert node address in the shared data handler. It also discards state that
 * later pages built from the previous choice.
 */
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardCutLinkInsertNode {
    /// <summary>
    /// Wizard page to select the node to be inserted 
    /// </summary>
    public class WizardSelectNodeViewModel : WizardNodeSelectorViewModel {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gWiz"> Reference to the used wizard</param>
        public WizardSelectNodeViewModel(GuiWizard gWiz) : base(gWiz) {
        }

        /// <summary>
        /// Wizard page title
        /// </summary>
        public override string DisplayName {
            get {
                return GuiTranslation.Translate("TitleWizardCutLinkInsertNodeSelectNode", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// The page is valid once a node has been selected
        /// </summary>
        /// <returns>If a node has been selected</returns>
        public override bool IsValid() {
            // The Next button is allowed only after GetElementSelected has stored an insert node
            // address.
            return this.DataHandler.InsertNodeAddress != null;
        }

        protected override void SetupDatahandler() {
            // The step value tells the model which work to perform. The wizard data is replaced
            // only on success, so a failed call leaves the current data in place.
            this.DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvaiableNodes;
            MethodResult methodResult;
            WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (methodResult.Success) {
                base.ItsGuiWizard.WizardData = newWizardData;
            }
        }

        protected override List<Address> GetNodesAvailableToSelect() {
            return this.DataHandler.AvailableNodes;
        }

        protected override List<Address> GetLinksSelected() {
            return new List<Address>() { this.DataHandler.CutLinkAddress };
        }

        /// <summary>
        /// A null nDeselectSelect toggles the selection, true only selects and false only
        /// deselects. For example, clicking the current insert node with null clears it and returns
        /// an empty list. If false is passed for a different node, nothing changes and null is
        /// returned.
        /// </summary>
        protected override List<IElement> GetElementSelected(IElement element, bool? nDeselectSelect) {
            List<IElement> list = null;
            if (element.ElementAddress.Equals(DataHandler.InsertNodeAddress) && nDeselectSelect != true) {
                DataHandler.InsertNodeAddress = null;
                list = new List<IElement>();
            } else if (nDeselectSelect != false) {
                DataHandler.InsertNodeAddress = element.ElementAddress;
                list = new List<IElement> { element };
            }

            // A changed insert node invalidates the port, LSP modify-node and LSP label pages.
            // Their content is therefore marked unloaded so that each one rebuilds from the new
            // choice.
            if (list != null) {
                DataHandler.PortTerminationList.Clear();
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(nameof(WizardSelectPortViewModel)), false);
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(nameof(WizardSelectModifyLspNodeViewModel)), false);
                this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(nameof(WizardSelectLspLabelViewModel)), false);
            }

            return list;
        }
    }
}
