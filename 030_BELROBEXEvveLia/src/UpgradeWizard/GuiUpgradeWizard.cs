/*
 * Defines the firmware upgrade wizard: it configures the base GuiWizard with five pages, loads
 * page views from this type's assembly and builds an UpgradeWizardModel for the given network.
 * Page view models are mapped to their page numbers through the xTran definitions, while the FEM
 * definitions are empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.UpgradeWizard.View;
using BELROBEX.EvveLia.UpgradeWizard.ViewModel;
using BELROBEX.EvveLia.ViewModel.Download;

namespace BELROBEX.EvveLia.UpgradeWizard
{
    /// <summary>
    /// The upgrade wizard gui.
    /// </summary>
    public class GuiUpgradeWizard : GuiWizard
    {
        /// <summary>
        /// Created once in the constructor and exposed through Model; never replaced.
        /// </summary>
        private UpgradeWizardModel model;

        /// <summary>
        /// number of GUI-pages in the wizard
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 5;

        /// <summary>
        /// page-index for this wizard-GUI
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            {typeof (WizardInfoPageViewModel).Name, 1},
            {typeof (WizardSelectTypeAndFirmwareImagePageViewModel).Name, 2},
            {typeof (WizardSelectCardsPageViewModel).Name, 3}, 
            {typeof (WizardConfirmPageViewModel).Name, 4},
            {typeof (WizardResultPageViewModel).Name, 5} 
        };

         /// <summary>
        /// Creates a new instance of the GUI upgrade wizard.
        /// </summary>
        /// <param name="network">The network whose cards are upgraded; must not be null.</param>
         public GuiUpgradeWizard(Network network)
             : base(NUMBER_OF_PAGES, 2, "UpgradeWizard", AddressType.GenericAddress, "ProtocolType?", EnumWizardUsage.UsedInFEM, EnumWizardCategory.eEq)
        {
            // The base constructor has already run when this check throws.
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }

            WizardUsage = EnumWizardUsage.UsedInXtran;

            // Uses the runtime type's assembly, so a derived wizard in another assembly would load
            // its pages from there.
            LoadWizardPages(GetType().Assembly);

            model = new UpgradeWizardModel(network);
        }

        public UpgradeWizardModel Model
        {
            get
            {
                return model;
            }
        }

         public override string WizardName
        {
            // Looked up on every read, so the name follows the current translation.
            get { return GuiTranslation.Translate("UpgradeWizardName", ModuleType.Wizard); }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                // A new empty dictionary on every read, so callers may modify it without affecting
                // the wizard.
                return new Dictionary<string, int>();
            }
        }		
    }
}
