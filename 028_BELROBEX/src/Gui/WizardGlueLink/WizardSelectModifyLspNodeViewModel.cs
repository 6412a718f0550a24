/*
 * Node-selection page where the user picks the single node whose LSP label will be modified. The
 * base selector drives it through overrides. SetupDatahandler runs the
 * RetrieveAvaiableModifyLspLabelNodes step, and the graph is limited to the involved nodes and the
 * two chosen links. Selection toggles the handler's ModifyLspLabelNodeAddress, and the page is
 * valid only once that address is set. The link-selection page clears the address whenever the
 * chosen links change.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardGlueLink
{
    public class WizardSelectModifyLspNodeViewModel : WizardNodeSelectorViewModel
    {
        public WizardSelectModifyLspNodeViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardGlueLinkSelectModifyLspNodeLabel", ModuleType.Wizard); }
        }

        public override bool IsValid()
        {
            return (DataHandler.ModifyLspLabelNodeAddress != null);
        }

        protected override void SetupDatahandler()
        {
            DataHandler.WizardStep = GlueLinkWizardStep.RetrieveAvaiableModifyLspLabelNodes;

            MethodResult result;

            // The returned data replaces the wizard data only on success; otherwise the earlier
            // data and its node list stay in use.
            WCFWizardData resultWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            if (result.Success)
            {
                ItsGuiWizard.WizardData = resultWizardData;
            }
        }

        protected override List<Address> GetNodesAvailableToSelect()
        {
            return DataHandler.AvailableModifyLspLabelNodes;
        }

        protected override List<IElement> GetNodesToDisplayOnGraph()
        {
            // Keeps only those of the base class's nodes whose address is in InvolvedNodes.
            return base.GetNodesToDisplayOnGraph().Where(n => DataHandler.InvolvedNodes.Contains(n.ElementAddress)).ToList();
        }

        protected override List<Address> GetNodesSelected()
        {
            // When no node is chosen, this list holds a single null entry.
            return new List<Address> { DataHandler.ModifyLspLabelNodeAddress };
        }

        protected override List<IElement> GetLinksToDisplayOnGraph()
        {
            return base.GetLinksToDisplayOnGraph().Where(link => DataHandler.GlueLinkList.Contains(link.ElementAddress as LinkAddress)).ToList();
        }

        protected override List<Address> GetLinksSelected()
        {
            return DataHandler.GlueLinkList.Cast<Address>().ToList();
        }

        /// <summary>
        /// nDeselectSelect: null toggles, true forces a select, false forces a deselect. For
        /// example, clicking the chosen node with null clears the address and returns an empty
        /// list. Clicking another node with null makes it the chosen node and returns a list
        /// holding it. Passing false for a node that is not chosen matches neither branch and
        /// returns null.
        /// </summary>
        protected override List<IElement> GetElementSelected(IElement element, bool? nDeselectSelect)
        {
            List<IElement> links = null;

            if (element.ElementAddress.Equals(DataHandler.ModifyLspLabelNodeAddress) && nDeselectSelect != true)
            {
                DataHandler.ModifyLspLabelNodeAddress = null;
                links = new List<IElement>();
            }
            else if (nDeselectSelect != false)
            {
                DataHandler.ModifyLspLabelNodeAddress = element.ElementAddress;
                links = new List<IElement> {element};
            }
            
            return links;
        }
    }
}
