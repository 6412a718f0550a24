/*
 * Serves as the common base for accept-wizard pages and gives them typed access to the owning
 * GuiAcceptWizard and its model. The constructor requires that wizard type. The validity and
 * success checks all default to true, and LoadPage and NextPage clear any mouse cursor override.
 * BuildFilteredNetwork lets derived pages copy the wizard's network, keeping only the cards that
 * pass a predicate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.Download;
using System.Linq;

namespace BELROBEX.EvveLia.AcceptWizard.ViewModel
{
    /// <summary>
    ///
    /// </summary>
    public abstract class
        WizardAcceptBasePageViewModel :
        WizardBasePageViewModel
    {
        #region definition of class variables

        private readonly GuiAcceptWizard wizard;

        #endregion

        #region Constructors

        /// <summary>
        /// </summary>
        /// <param name="guiWizard"></param>
        public WizardAcceptBasePageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            // The `as` cast yields null for any wizard of another type, which turns into the
            // ArgumentException below instead of a later NullReferenceException.
            wizard = guiWizard as GuiAcceptWizard;
            if (wizard == null)
            {
                throw new ArgumentException(
                    "guiWizard must be a GuiAcceptWizard instance");
            }
        }

        #endregion

        #region definition of wrapper props

        /// <summary>
        ///
        /// </summary>
        protected GuiAcceptWizard Wizard
        {
            [SuppressMessage("Microsoft.Usage",
                "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return wizard; }
        }

        #endregion

        #region methods and functions

        /// <summary>
        /// </summary>
        /// <returns> </returns>
        public override bool IsValid()
        {
            // Default that lets navigation proceed; pages needing a real check override it.
            return true;
        }

        /// <summary>
        /// </summary>
        /// <returns>
        /// </returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// </summary>
        public override void LoadPage()
        {
            // Setting the override to null restores the normal cursor, for example after a wait
            // cursor set before the page switch.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// </summary>
        public override void PageLoaded()
        {
        }

        /// <summary>
        /// </summary>
        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// </summary>
        /// <param name="filterPredicate">
        /// </param>
        /// <returns>
        /// </returns>
        protected Network BuildFilteredNetwork(Func<Card, bool> filterPredicate)
        {
            // Builds a new Network of new Nodes that carry only the ElementAddress of each source
            // node, plus the original Card objects that match. Example: node A with three cards of
            // which one matches and node B with none matching gives a network with only A, holding
            // that one card.
            Network filteredNetwork = new Network();

            // Only direct Node children of the network and direct Card children of each node are
            // visited; deeper items are not.
            foreach (Node node in Wizard.Model.Network.Children.OfType<Node>())
            {
                Node filteredNode = new Node
                {
                    ElementAddress = node.ElementAddress
                };

                foreach (Card card in node.Children.OfType<Card>())
                {
                    if (filterPredicate.Invoke(card))
                    {
                        filteredNode.AddCard(card);
                    }
                }

                // Nodes left without a matching card are dropped, so an all-false predicate gives
                // an empty network.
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
