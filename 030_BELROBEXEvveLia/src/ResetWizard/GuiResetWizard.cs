/*
 * Sets up the reset wizard. The constructor rejects a null network and changes the usage to the
 * Xtran mode after the base constructor has taken the FEM value. It then loads the wizard pages
 * from this assembly and wraps the network in a ResetWizardModel, which pages read through Model.
 * The Xtran definitions map the four page view model type names to page numbers 1 to 4, while the
 * FEM definitions are empty.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.Download;
using System;
using System.Collections.Generic;

namespace BELROBEX.EvveLia.ResetWizard
{
    /// <summary>
    /// Reset wizard class
    /// </summary>
    public class GuiResetWizard : GuiWizard
    {
        /// <summary>
        /// Equals the four entries of xTranWizardPageDefinitions and is passed to the base
        /// constructor as the page count.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 4;

        /// <summary>
        /// Keys are simple type names without namespace, so two page classes sharing a name would
        /// make the initializer throw at type load.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            { typeof(BELROBEX.EvveLia.ResetWizard.ViewModel.ResetWizardConfirmBasePageViewModel       ).Name, 1},
            { typeof(BELROBEX.EvveLia.ResetWizard.ViewModel.ResetWizardSelectCardsPageViewModel      ).Name, 2},
            { typeof(BELROBEX.EvveLia.ResetWizard.ViewModel.ResetWizardConfirmPageViewModel          ).Name, 3},
            { typeof(BELROBEX.EvveLia.ResetWizard.ViewModel.ResetWizardResultPageViewModel           ).Name, 4},
        };

        private ResetWizardModel model;

        #region constructor
        /// <summary>
        /// GuiResetWizard constructor
        /// </summary>
        /// <param name="network">Network model</param>
        public GuiResetWizard(Network network) : base(NUMBER_OF_PAGES, 2, "ResetWizard", AddressType.CardAddress, "ProtocolType?", EnumWizardUsage.UsedInFEM, EnumWizardCategory.eEq)
        {
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

            // Replaces the UsedInFEM value given to the base constructor.
            this.WizardUsage = EnumWizardUsage.UsedInXtran;
            this.LoadWizardPages(GetType().Assembly);
            // Model stays null until here, including during LoadWizardPages.
            this.model = new ResetWizardModel(network);
        }
        #endregion

        #region properties
        /// <summary>
        /// Access to the model
        /// </summary>
        public ResetWizardModel Model
        {
            get { return model; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Wizard name
        /// </summary>
        public override string WizardName
        {
            get
            {
                return BELROBEX.GuiRD.GuiTranslation.Translate("ResetWizardName", BELROBEX.GuiRD.ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Wizard page definitions.
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        /// <summary>
        /// Wizard page definitions.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            // Returns a new empty dictionary on each call, so no FEM pages exist and caller
            // changes are not kept.
            get { return new Dictionary<string, int>(); }
        }
        #endregion
    }
}
