/*
 * Backs a wizard page that lists the interfaces already chosen for the PIM configuration, with one
 * row tag per interface. The wizard calls LoadPage, which rebuilds the rows from DataHandler
 * unless this page's number is flagged as loaded. PageLoaded then sets that flag and clears the
 * busy cursor, and NextPage shows the wait cursor again. The validity, success and previous-page
 * checks all return true, so this page never blocks navigation.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.ObjectModel;

namespace BELROBEX.Gui.WizardPIM
{
    public class WizardConfigIntPageViewModel : WizardBasePageViewModel
    {
        public ObservableCollection<PIMInterfaceConfigurationRowTag> InterfaceConfigurationRowTags { get; set; } = new ObservableCollection<PIMInterfaceConfigurationRowTag>();
        PIMDataHandler dataHandler;
        /// <summary>
        /// A new handler is built whenever ItsGuiWizard.WizardData refers to a different object,
        /// for example after another page stores a copy returned by the model, so reads do not stay
        /// bound to replaced data; if WizardData is not a PIMWizardData, the handler receives null.
        /// </summary>
        public PIMDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new PIMDataHandler(ItsGuiWizard.WizardData as PIMWizardData);
                }
                return dataHandler;
            }
        }

        public WizardConfigIntPageViewModel(GuiWizard gWiz)
           : base(gWiz)
        { }

        protected override void OnDispose()
        { }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPimConfigInterfacesPage");
            }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// The loaded flag is kept per page number, and WizardCreatePIMPageViewModel clears it when
        /// the interface selection changes, which forces this table to be rebuilt on the next
        /// visit.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
            FillInterfacesTable();
        }

        public override void PageLoaded()
        {
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        private void FillInterfacesTable()
        {
            // Clearing first keeps repeated loads from duplicating rows; the rows follow the order
            // of SelectedInterfaces.Values.
            InterfaceConfigurationRowTags.Clear();
            foreach (PIMInterface pimInterface in DataHandler.SelectedInterfaces.Values)
            {
                var rowTag = new PIMInterfaceConfigurationRowTag(pimInterface);
                InterfaceConfigurationRowTags.Add(rowTag);
            }
        }
    }
}
