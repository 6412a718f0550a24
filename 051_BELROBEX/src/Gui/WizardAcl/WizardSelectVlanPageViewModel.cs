/*
 * VLAN selection page of the MAC ACL wizard. LoadPage builds the list of VLANs in the wizard
 * data's AvailableVLans only once, sorted by Statics.ElementAddressCompare and skipping addresses
 * that have no configured Vlan in the model. Checking an item records it as SelectedVLAN and
 * clears WizardDataFetched, so the node page fetches nodes and ports again. IsValid stays false
 * until a VLAN is selected.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardSelectVlanPageViewModel : WizardBasePageViewModel
    {
        #region local members

        private ListViewControlViewModel listViewControlViewModel;

        #endregion local members

        public string WizardLabelLanSelect
        {
            get
            {
                return GuiTranslation.Translate("WizardLabelLanSelect");
            }
        }

        public ListViewControlViewModel ListViewControlViewModel
        {
            get
            {
                return listViewControlViewModel;
            }
        }

        public WizardSelectVlanPageViewModel(GuiWizard gWiz)
           : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
            if (listViewControlViewModel != null)
            {
                listViewControlViewModel.Checked -= ListViewControlViewModelItemChecked;
                listViewControlViewModel.UnChecked -= ListViewControlViewModelItemUnChecked;
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardAclVlanSelectionPage"); }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            // Reads SelectedVLAN from a handler over the current wizard data, so the page can only
            // move on after a check has stored one.
            MACACLDataHandler data = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            if (data.SelectedVLAN == null)
            {
                return false;
            }

            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Load, preload XML page
        /// </summary>
        public override void LoadPage()
        {
            // Loaded is set here rather than in PageLoaded, so going back and forth keeps the
            // first list and its event subscriptions; OnDispose removes the handlers.
            if (Loaded)
            {
                return;
            }

            Loaded = true;

            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            listViewControlViewModel = new ListViewControlViewModel(false);

            listViewControlViewModel.Checked += ListViewControlViewModelItemChecked;
            listViewControlViewModel.UnChecked += ListViewControlViewModelItemUnChecked;

            // Keys are element addresses. A key whose configured Vlan is missing from the model
            // gets no list item.
            var l = dataHandler.AvailableVLans.Keys.ToList();

            l.Sort(Statics.ElementAddressCompare);

            foreach (var unitProperty in l)
            {
                Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(unitProperty);

                if (vlan == null)
                {
                    continue;
                }

                // The new item is not kept in a variable; it is given listViewControlViewModel as
                // its parent.
                new ElementListViewItemViewModel(vlan, listViewControlViewModel);
            }
        }

        /// <summary>
        /// Load, preload XML page complete
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // No wizard step runs here; the wait cursor is cleared by the next page's PageLoaded.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void ListViewControlViewModelItemChecked(object sender, EventArgs e)
        {
            var listViewItemViewModel = sender as ListViewItemViewModel;

            if (listViewItemViewModel != null)
            {                    
                UpdateListViewChecks((ElementListViewItemViewModel)listViewItemViewModel, true);
            }
        }

        private void ListViewControlViewModelItemUnChecked(object sender, EventArgs e)
        {
            var listViewItemViewModel = sender as ListViewItemViewModel;

            if (listViewItemViewModel != null)
            {
                // Unchecking leaves SelectedVLAN unchanged, see UpdateListViewChecks.
                UpdateListViewChecks((ElementListViewItemViewModel)listViewItemViewModel, false);
            }
        }

        private void UpdateListViewChecks(ElementListViewItemViewModel listViewItemViewModel, Boolean isChecked)
        {
            MethodResult mr = new MethodResult(MethodResult.OK);

            using (new OverrideCursor(Cursors.Wait))
            {
                Vlan vlan = listViewItemViewModel.Element as Vlan;

                if (vlan != null)
                {
                    MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                    // Only a check has an effect: the VLAN becomes SelectedVLAN, and
                    // WizardDataFetched is cleared so WizardSelectNodePageViewModel.LoadPage runs
                    // its node and port fetch again. Unchecking changes nothing.
                    if (isChecked)
                    {
                        dataHandler.SelectedVLAN = vlan.ElementAddress;

                        ItsGuiWizard.WizardDataFetched = false;
                    }
                }
            }
        }
    }
}
