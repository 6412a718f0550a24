/*
 * Holds one editable pseudowire label row for the label selection page. The forward and reverse
 * label setters store the value and report it straight to the owning view model.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardService
{
    public class LabelInfo
    {
        private int forwardLabel;
        private int reverseLabel;
        private readonly WizardPseudoWireLabelSelectionViewModel itsVM;

        public int PseudoWireId { get; private set; }
        public string PseudoWireName { get; private set; }
        public int LspId { get; private set; }
        public int ForwardLabel
        {
            get { return forwardLabel; }
            // Every assignment, including a revert made by the view model itself, calls
            // ForwardLabelChanged with the new value.
            set { forwardLabel = value; itsVM.ForwardLabelChanged(value); }
        }
        public int ReverseLabel
        {
            get { return reverseLabel; }
            set { reverseLabel = value; itsVM.ReverseLabelChanged(value); }
        }
        public string EdgeNode1 { get; set; }
        public string EdgeNode2 { get; set; }

        public LabelInfo(WizardPseudoWireLabelSelectionViewModel vm, string pseudoWireName, int pseudoWireId, int lspId, int forwardLabel, int reverseLabel, List<Address> edgeNodes)
        {
            LspId = lspId;
            PseudoWireName = pseudoWireName;
            PseudoWireId = pseudoWireId;
            // The fields are set directly, not through the setters, so building a row reports no
            // label changes.
            this.forwardLabel = forwardLabel;
            this.reverseLabel = reverseLabel;
            // edgeNodes needs at least two entries: the first becomes EdgeNode1 and the second
            // EdgeNode2.
            EdgeNode1 = edgeNodes[0].ToString();
            EdgeNode2 = edgeNodes[1].ToString();
            this.itsVM = vm;
        }
    }
}
