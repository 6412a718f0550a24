/*
 * Configures the shared node-selector page so the user picks the node whose LSP labels will be
 * changed. SetupDatahandler runs the RetrieveAvaiableModifyLspLabelNodes model step, and the
 * overrides then limit the graph to the involved nodes and the chosen cut link and make only the
 * nodes returned by the model selectable. GetElementSelected keeps a single chosen node, toggled
 * on repeated clicks, and when that choice changes it flags the LSP label page for reload.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Linq;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
    public class WizardSelectModifyLspNodeViewModel : WizardNodeSelectorViewModel
    {
        public WizardSelectModifyLspNodeViewModel(GuiWizard gWiz) : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCutLinkInsertNodeSelectModifyLspNodeLabel", ModuleType.Wizard); }
        }

        /// <summary>
        /// The wizard can move on only once a node has been chosen.
        /// </summary>
        public override bool IsValid()
        {
            return this.DataHandler.ModifyLspLabelNodeAddress != null;
        }

        protected override void SetupDatahandler()
        {
            DataHandler.WizardStep = CutLinkInsertNodeWizardStep.RetrieveAvaiableModifyLspLabelNodes;
            MethodResult methodResult;
            WCFWizardData pWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (methodResult.Success)
            {
                ItsGuiWizard.WizardData = pWizardData;
            }
        }

        protected override List<Address> GetNodesAvailableToSelect()
        {
            return DataHandler.AvailableModifyLspLabelNodes;
        }

        /// <summary>
        /// Keeps only the base nodes whose address is in InvolvedNodes.
        /// </summary>
        protected override List<IElement> GetNodesToDisplayOnGraph()
        {
            return base.GetNodesToDisplayOnGraph().Where(n => DataHandler.InvolvedNodes.Contains(n.ElementAddress)).ToList();
        }

        /// <summary>
        /// Always returns one entry, which is null while no node has been chosen.
        /// </summary>
        protected override List<Address> GetNodesSelected()
        {
            return new List<Address>() { DataHandler.ModifyLspLabelNodeAddress };
        }

        /// <summary>
        /// Only the cut link chosen on the link page is drawn, so the user sees which link the
        /// involved nodes belong to.
        /// </summary>
        protected override List<IElement> GetLinksToDisplayOnGraph()
        {
            return base.GetLinksToDisplayOnGraph().Where(link => link.ElementAddress.Equals(DataHandler.CutLinkAddress)).ToList();
        }

        protected override List<Address> GetLinksSelected()
        {
            return new List<Address>() { DataHandler.CutLinkAddress };
        }

        /// <summary>
        /// With nDeselectSelect null, clicking the current node clears it and clicking another
        /// selects it; true always selects and false only clears the current node. Returns an empty
        /// list after clearing, a list holding the element after selecting, and null when nothing
        /// changed.
        /// </summary>
        protected override List<IElement> GetElementSelected(IElement element, bool? nDeselectSelect)
        {
            List<IElement> elementsToUpdate = null;
            if (element.ElementAddress.Equals(DataHandler.ModifyLspLabelNodeAddress) && nDeselectSelect != true)
            {
                DataHandler.ModifyLspLabelNodeAddress = null;
                elementsToUpdate = new List<IElement>();
            }
            else
            {
                if (nDeselectSelect != false)
                {
                    DataHandler.ModifyLspLabelNodeAddress = element.ElementAddress;
                    elementsToUpdate = new List<IElement>() { element };                    
                }
            }

            // A null result means no change, so the LSP label page keeps its content; otherwise it
            // reloads the labels for the new node.
            if (elementsToUpdate != null)
            {
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof (WizardSelectLspLabelViewModel).Name), false);
            }

            return elementsToUpdate;
        }
    }
}
