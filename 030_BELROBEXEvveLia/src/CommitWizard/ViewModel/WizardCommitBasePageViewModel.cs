using System;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.CommitWizard.ViewModel
{
    /// <summary>
    /// Base for the commit wizard pages; it accepts only a GuiCommitWizard and by default
    /// accepts every page as valid and successful.
    /// </summary>
    public abstract class WizardCommitBasePageViewModel : WizardBasePageViewModel
    {
        private GuiCommitWizard wizard;
        protected GuiCommitWizard Wizard
        {
            get
            {
                return this.wizard;
            }
        }

        public WizardCommitBasePageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
            // The constructor fails fast here, so pages can use Wizard without null checks.
            this.wizard = guiWizard as GuiCommitWizard;
            if (this.wizard == null)
            {
                throw new ArgumentException("guiWizard must be a GuiCommitWizard instance");
            }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            Mouse.OverrideCursor = null;
        }

        public override void PageLoaded()
        {
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Builds a two-level tree of new nodes holding the original card objects that match the
        /// predicate; only direct node children of the network are scanned.
        /// </summary>
        protected Network BuildFilteredNetwork(Func<Card, bool> filterPredicate)
        {
            Network filtered = new Network();
            foreach (Node node in Wizard.Model.Network.Children.OfType<Node>())
            {
                Node nodeCopy = new Node
                {
                    ElementAddress = node.ElementAddress
                };

                foreach (Card card in node.Children.OfType<Card>())
                {
                    if (filterPredicate(card))
                    {
                        nodeCopy.AddCard(card);
                    }
                }

                // add only non empty nodes
                if (nodeCopy.Children.Count > 0)
                {
                    filtered.AddNode(nodeCopy);
                }
            }
            return filtered;
        }
    }
}
