/*
 * Holds the forward and reverse labels of one LSP on one link, and reports each label change to
 * the view model of the shared LSP this entry belongs to.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses
{
    //
    //  Class for holding network topology LSP object with a reference to the LSP object
    //  of this specific LSP, not the shared one.
    //
    [System.Diagnostics.DebuggerDisplay("Fw: {ForwardLabel}, Rv: {ReverseLabel} for {LinkAddress}")]
    public class LspLinkLabelInfo
    {
        public LspInfo TheLsp
        {
            get;
            private set;
        }

        public LSPLinkInfo LinkInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// The constructor writes this field directly, so loading the initial value sends no
        /// ForwardLabelChanged call.
        /// </summary>
        private int forwardLabel;

        public int ForwardLabel
        {
            get { return forwardLabel; }
            set
            {
                forwardLabel = value;
                // Reports on every set, even when the value does not change, so
                // TheLsp.TheSharedLsp.OwnerVm must not be null.
                TheLsp.TheSharedLsp.OwnerVm.ForwardLabelChanged(value);
            }
        }

        /// <summary>
        /// Also written directly by the constructor, so the initial value sends no
        /// ReverseLabelChanged call.
        /// </summary>
        private int reverseLabel;

        public int ReverseLabel
        {
            get { return reverseLabel; }
            set
            {
                reverseLabel = value;
                TheLsp.TheSharedLsp.OwnerVm.ReverseLabelChanged(value);
            }
        }

        public bool IsProtection
        {
            // Read on each access from the owner's Lsp, so it follows changes there.
            get { return TheLsp.Lsp.IsProtection; }
        }

        public LinkAddress LinkAddress
        {
            get { return LinkInfo.Link; }
        }

        public LspLinkLabelInfo(LspInfo owner, LinkLabels linkLabels)
        {
            TheLsp = owner;

            LinkInfo = linkLabels.LspLinkInfo;
            this.forwardLabel = linkLabels.ForwardLabel;
            this.reverseLabel = linkLabels.ReverseLabel;
        }
    }
}
