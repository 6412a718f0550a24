/*
 * Defines a four-page accept wizard on top of GuiWizard that wraps the given Network in an
 * AcceptWizardModel, which its pages reach through the Model property. The constructor passes
 * fixed settings to the base, rejects a null network, overwrites the usage with Xtran, loads the
 * page view models from this assembly and then creates the model. The Xtran page table maps each
 * page view-model type name to its position, 1 to 4. The FEM table is always empty.
 */
using System;
using System.Collections.Generic;

using BELROBEX.EvveLia.AcceptWizard.ViewModel;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.AcceptWizard
{
    /// <summary>
    ///
    /// </summary>
    public class GuiAcceptWizard :
        GuiWizard
    {
        #region definitions of wizard constants

        /// <summary>
        /// Equals the number of entries in xTranWizardPageDefinitions, whose positions run from 1
        /// to 4.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 4;

        /// <summary>
        /// Keys are the short type names (Name, not FullName), so any page class that is renamed
        /// must stay in step with this table.
        /// </summary>
        private static readonly
            Dictionary<string, int> xTranWizardPageDefinitions =
            new Dictionary<string, int>()
            {
                {typeof (AcceptWizardConfirmBasePageViewModel).Name, 1},
                {typeof (AcceptWizardSelectCardsPageViewModel).Name, 2},
                {typeof (AcceptWizardConfirmPageViewModel).Name, 3},
                {typeof (AcceptWizardResultPageViewModel).Name, 4}
            };

        #endregion

        #region definition of class variables
        private readonly AcceptWizardModel model;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="network"></param>
        public GuiAcceptWizard(Network network)
            : base(NUMBER_OF_PAGES, 2,"AcceptWizard",AddressType.GenericAddress, "ProtocolType?", 
            EnumWizardUsage.UsedInFEM, EnumWizardCategory.eEq)
        {
            // The base constructor has already run by now, so this check only stops the model from
            // being built on a null network.
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

            // Replaces the UsedInFEM value given to the base constructor, so the wizard ends up
            // marked as used in Xtran.
            WizardUsage = EnumWizardUsage.UsedInXtran;
            // Pages are loaded from the assembly that holds the runtime type, before the model
            // field is set.
            LoadWizardPages(GetType().Assembly);
            model = new AcceptWizardModel(network);
        }
        #endregion

        #region wrapper props

        /// <summary>
        /// </summary>
        public AcceptWizardModel Model
        {
            get { return model; }
        }

        /// <summary>
        /// </summary>
        public override string WizardName
        {
            get
            {
                return
                    GuiTranslation.Translate(
                        "AcceptWizardName", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// </summary>
        public override Dictionary<string, int>
            XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        /// <summary>
        /// </summary>
        public override Dictionary<string, int>
            FemWizardPageDefinitions
        {
            // Returns a new empty dictionary on each call, so no page is defined for FEM use and
            // changes made by callers are not kept.
            get
            {
                return
                    new Dictionary<string, int>();
            }
        }

        #endregion

        #endregion
    }
}
