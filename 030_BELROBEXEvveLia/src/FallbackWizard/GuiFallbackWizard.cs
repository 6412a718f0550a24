/*
 * Wires the fallback wizard into the generic wizard framework and holds the model that all of its
 * pages share. The constructor rejects a null network, marks the wizard for XTran use, loads its
 * pages from this assembly and then creates a FallbackWizardModel over the network. The pages
 * reach that model through the Model property to read and flag cards.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.FallbackWizard
{
    public class GuiFallbackWizard : GuiWizard
    {
        private static readonly int NUMBER_OF_PAGES = 4;
        /// <summary>
        /// Maps each page view model's type name to its page number, 1 to 4, matching
        /// NUMBER_OF_PAGES.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
                { { typeof(ViewModel.FallbackWizardConfirmBasePageViewModel).Name, 1 }
                , { typeof(ViewModel.FallbackWizardSelectCardsPageViewModel).Name, 2 }
                , { typeof(ViewModel.FallbackWizardConfirmPageViewModel).Name, 3 }
                , { typeof(ViewModel.FallbackWizardResultPageViewModel).Name, 4 }
                };

        public override string WizardName
        {
            get
            {
                return GuiTranslation.Translate("FallbackWizardName", ModuleType.Wizard);
            }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get
            {
                return xTranWizardPageDefinitions;
            }
        }

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get
            {
                // A new empty dictionary is returned on every call, so the wizard defines no FEM
                // pages.
                return new Dictionary<string, int>();
            }
        }

        private FallbackWizardModel model;

        public GuiFallbackWizard(Network network) : base(NUMBER_OF_PAGES, 2, "FallbackWizard", AddressType.NodeAddress, "ProtocolType?", EnumWizardUsage.UsedInFEM, EnumWizardCategory.eEq)
        {
            if (network == null)
            {
                throw new ArgumentNullException("network");
            }
            // This replaces the usage value passed to the base constructor.
            WizardUsage = EnumWizardUsage.UsedInXtran;
            LoadWizardPages(GetType().Assembly);
            // The model is created only after the pages are loaded.
            this.model = new FallbackWizardModel(network);
        }

        public FallbackWizardModel Model
        {
            get
            {
                return model;
            }
        }
    }
}
