/*
 * Lists the VLANs that the wizard data reports as available and lets the user pick exactly one of
 * them for IGMP snooping. LoadPage builds the list once, sorting the VLANs by address and marking
 * each row as selectable or not, with a remark. Checking a row writes its address into the wizard
 * data as the selected VLAN. Unchecking a row first clears all wizard data and resets the loaded
 * state of pages 3, 4 and 5, then removes the selection. The page also shows the multicast
 * forwarding mode, with a starred footnote.
 */
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.IGMPSnooping;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;

    public class WizardIgmpSnoopingSelectVlanPageViewModel : WizardBasePageViewModel
    {
        public string WizardLabelLanSelect
        {
            get { return GuiTranslation.Translate("WizardLabelLanSelect"); }
        }

        public string MulticastFwdModeText
        {
            get
            {
                // MacBased picks the MAC label and every other value picks the IP label; the
                // trailing "*" points to the footnote in MulticastFwdModeText2.
                return GuiTranslation.Translate(MulticastFwdMode == IGMPMulticastForwardModeProperty.Values.MacBased ? GuiTranslation.Translate("WizardLabelMulticastForwardingModeMac") + "*" : GuiTranslation.Translate("WizardLabelMulticastForwardingModeIp") + "*");
            }
        }

        public string MulticastFwdModeText2
        {
            get
            {
                // The leading asterisk matches the star on the forwarding-mode label, which makes
                // this text its footnote.
                return GuiTranslation.Translate("*" + GuiTranslation.Translate("WizardLabelIgmpSnoopingInfo"));
            }
        }

        /// <summary>
        /// Set only by NextPage and returned by IsSuccess, so it stays false until the user moves
        /// forward from this page.
        /// </summary>
        private bool success;
        private IGMPMulticastForwardModeProperty.Values multicastFwdMode;

        public IGMPMulticastForwardModeProperty.Values MulticastFwdMode
        {
            get
            {
                return multicastFwdMode;
            }

            private set
            {
                multicastFwdMode = value;
                // Only the derived text is announced, because that is the value the view shows.
                OnPropertyChanged("MulticastFwdModeText");
            }
        }

        /// <summary>
        /// Stays null until LoadPage creates it; IsValid reads it without a null check, so LoadPage
        /// must run before validation.
        /// </summary>
        public ListViewControlViewModel ListViewControlViewModel
        {
            get;
            private set;
        }

        public WizardIgmpSnoopingSelectVlanPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            ListViewControlViewModel = null;
        }

        /// <summary>
        /// Detaches the handlers that LoadPage attached. The null check covers a page that is
        /// disposed before it was ever loaded, and any exception is logged instead of thrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (ListViewControlViewModel != null)
                {
                    ListViewControlViewModel.Checked -= ListViewControlViewModelItemChecked;
                    ListViewControlViewModel.UnChecked -= ListViewControlViewModelItemUnChecked;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardIGMPSnoopingSelectVlanPage"); }
        }

        public override bool IsValid()
        {
            // Valid only with exactly one checked row: none, or two or more, both fail.
            if (ListViewControlViewModel.CheckedListViewItemList.Count == 1)
            {
                return true;
            }

            return false;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            // This guard makes LoadPage run only once, so coming back to the page keeps the
            // existing rows and checks and does not subscribe the handlers a second time.
            if (Loaded)
            {
                return;
            }

            Loaded = true;

            IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);

            ListViewControlViewModel = new ListViewControlViewModel(false);
            ListViewControlViewModel.Checked += ListViewControlViewModelItemChecked;
            ListViewControlViewModel.UnChecked += ListViewControlViewModelItemUnChecked;

            Dictionary<Address, AvailableVLan> availableVlans = wizDataHandler.AvailableVLans;

            List<Address> addressList = new List<Address>(wizDataHandler.AvailableVLans.Keys);
            // The keys are copied and sorted with ElementAddressCompare, so the rows appear in
            // address order and not in dictionary order.
            addressList.Sort(Statics.ElementAddressCompare);

            foreach (Address address in addressList)
            {
                Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(address);
                // An address that does not resolve to a configured Vlan in the model gets no row.
                if (vlan != null)
                {
                    // The item receives the list view model when it is built, and this method
                    // keeps no other reference to it.
                    ElementListViewItemViewModel lvi = new ElementListViewItemViewModel(vlan, ListViewControlViewModel);
                    // Selectable decides whether the row can be checked, and Remark gives the note
                    // shown beside it.
                    lvi.ListItemEnabled = availableVlans[address].Selectable;
                    lvi.ListItemRemark = availableVlans[address].Remark;
                }
            }

            // Assigning through the property raises the change notice for MulticastFwdModeText.
            MulticastFwdMode = wizDataHandler.MulticastForwardMode;
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that NextPage or PrevPage set on the page the user just left.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The wait cursor stays on until the next page's PageLoaded clears it.
            success = true;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void ListViewControlViewModelItemChecked(object sender, EventArgs e)
        {
            // Senders that are not list items are ignored.
            ElementListViewItemViewModel lvivm = sender as ElementListViewItemViewModel;
            if (lvivm != null)
            {
                UpdateListViewChecks(lvivm, true);
            }
        }

        private void ListViewControlViewModelItemUnChecked(object sender, EventArgs e)
        {
            ElementListViewItemViewModel lvivm = sender as ElementListViewItemViewModel;
            if (lvivm != null)
            {
                IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
                // Clearing the data and marking pages 3, 4 and 5 as not loaded forces later pages,
                // such as the summary page, to rebuild from whatever VLAN is chosen next.
                ItsGuiWizard.WizardData.ClearAllData();
                ItsGuiWizard.MultiplePageContentLoaded(new List<int> { 3, 4, 5 }, false);
                UpdateListViewChecks(lvivm, false);

                wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
            }
        }

        private void TextBoxControlViewModelRequestChange(object sender, EventArgs e)
        {
            if (sender is TextBoxControlViewModel)
            {
                IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
            }
        }

        /// <summary>
        /// The wait cursor lasts for the using block. Only an element whose type is exactly Vlan
        /// changes the selection: a checked row stores its address and an unchecked row stores
        /// null.
        /// </summary>
        private void UpdateListViewChecks(ElementListViewItemViewModel listViewItemViewModel, bool isChecked)
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                if (listViewItemViewModel.Element.GetType().Equals(typeof(Vlan)))
                {
                    Vlan vlan = listViewItemViewModel.Element as Vlan;

                    IgmpSnoopingWizardDataHandler wizDataHandler = new IgmpSnoopingWizardDataHandler(ItsGuiWizard.WizardData as IgmpSnoopingWizardData);
                    if (isChecked)
                    {
                        wizDataHandler.SelectedVLAN = vlan.ElementAddress;
                    }
                    else
                    {
                        wizDataHandler.SelectedVLAN = null;
                    }
                }
            }
        }
    }
}
