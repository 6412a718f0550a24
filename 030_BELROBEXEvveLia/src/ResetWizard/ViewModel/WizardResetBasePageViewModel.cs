using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.EvveLia.ResetWizard.ViewModel
{
    /// <summary>
    /// ViewModel for Reset wizard page.
    /// </summary>
    public abstract class WizardResetBasePageViewModel : GuiRD.WizardBasePageViewModel
    {
        #region fields
        private GuiResetWizard wizard;
        #endregion

        #region constructors
        /// <summary>
        /// WizardResetBasePageViewModel constructor
        /// </summary>
        public WizardResetBasePageViewModel(GuiRD.GuiWizard guiWizard) : base(guiWizard)
        {
            // Every reset page relies on the reset-wizard model, so any other wizard type is
            // rejected at construction.
            this.wizard = guiWizard as GuiResetWizard;
            if (this.wizard == null)
            {
                throw new ArgumentException("guiWizard must be a GuiResetWizard instance");
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Reset wizard
        /// </summary>
        protected GuiResetWizard Wizard
        {
            get { return this.wizard; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Indicates if the selected information is valid and the next page can be displayed
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Indicates if the selected information is valid and the previous page can be displayed
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Indicates if wizard is success
        /// </summary>
        /// <returns>True if success</returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Called just before the page is loaded 
        /// </summary>
        public override void LoadPage()
        {
            // Ensure that the cursor is visible again if left busy from the page before
            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Called just after the page has been loaded
        /// </summary>
        public override void PageLoaded()
        {

        }

        /// <summary>
        /// Called just before the next page is loaded 
        /// </summary>
        public override void NextPage()
        {
            // Ensure that the cursor is visible again if left busy from the page before
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Builds network model based on a filter predicate. Nodes with no cards left
        /// will be removed.
        /// </summary>
        /// <param name="filterPredicate">Predicate selecting the cards to keep</param>
        /// <returns>The filtered network</returns>
        protected Network BuildFilteredNetwork(Func<Card, bool> filterPredicate)
        {
            // The copy holds only matching cards, grouped under new node objects that carry the
            // original node addresses.
            Network filteredNetwork = new Network();
            foreach (var node in this.Wizard.Model.Network.Children.OfType<Node>())
            {
                Node filteredNode = new Node() { ElementAddress = node.ElementAddress };
                foreach (var card in node.Children.OfType<Card>())
                {
                    if (filterPredicate(card))
                    {
                        // The original card object is added, not a copy.
                        filteredNode.AddCard(card);
                    }
                }

                // Put node to the filtered network only it has cards
                if (filteredNode.Children.Count > 0)
                {
                    filteredNetwork.AddNode(filteredNode);
                }
            }

            return filteredNetwork;
        }
        #endregion
    }
}
