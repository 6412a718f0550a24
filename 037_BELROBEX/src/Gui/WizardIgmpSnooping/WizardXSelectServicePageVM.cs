/*
 * Lets the user pick which VLAN service the IGMP snooping wizard works on. LoadPage reads the
 * multicast forwarding mode and the available VLAN keys from the wizard data. It sorts the keys by
 * their text and adds one row for each key that resolves to a configured Service element.
 * Selecting a row stores that service's address as the handler's SelectedVLAN, which IsValid
 * checks. The selection also clears the loaded marks of the node-port, properties and summary
 * pages so they reload for the new VLAN. IsSuccess becomes true only once NextPage has run.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using IGMPSnoopingWizardDataHandler = BELROBEX.NetworkConfigurator.IGMPSnooping.IgmpSnoopingWizardDataHandler;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class WizardXSelectServicePageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Set only by NextPage and never set back to false in this class.
        /// </summary>
        private bool success;
        private ElementRowTag selectedService;
        private IGMPMulticastForwardModeProperty.Values multicastFwdMode;

        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        public ElementRowTag SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                // A null value is ignored, so the last selection stays when the view clears its
                // binding.
                if (value == null)
					return;

                selectedService = value;
                OnPropertyChanged("SelectedService");

                // An element that is not a Service leaves SelectedVLAN unchanged but still causes
                // the other pages to reload.
                var service = SelectedService.ItsElement as GUIModel.Service;
                if (service != null)
                {
                    var handler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
                    handler.SelectedVLAN = service.ElementAddress;
                }

                ReloadOtherPages();
            }
        }

        public string MulticastFwdModeText
        {
            get
            {
                // The MacBased mode picks the MAC label, and any other value picks the IP label.
                // The chosen text is translated again, and a colon is appended.
                return GuiTranslation.Translate(multicastFwdMode == IGMPMulticastForwardModeProperty.Values.MacBased ?
                            GuiTranslation.Translate("WizardLabelMulticastForwardingModeMac") : 
                            GuiTranslation.Translate("WizardLabelMulticastForwardingModeIp")) + ":";
            }
        }

        public string MulticastFwdModeText2
        {
            get
            {
                return GuiTranslation.Translate("WizardLabelIgmpSnoopingInfo");
            }
        }

        public IGMPMulticastForwardModeProperty.Values MulticastFwdMode
        {
            get
            {
                return multicastFwdMode;
            }
            private set
            {
                multicastFwdMode = value;
                // The text property is notified because its value is derived from this mode.
                OnPropertyChanged("MulticastFwdModeText");
            }
        }

        public WizardXSelectServicePageVM(GuiWizard gWiz): base(gWiz)
        {
            ServiceElements = new ObservableCollection<ElementRowTag>();
        }

        protected override void OnDispose()
        {
        }

        #region IPageViewModel interface implementation

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardXIgmpSnoopingSelectServicePage", ModuleType.Wizard);
            }
        }

        public override bool IsValid()
        {
            var wizardDataHandler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
            // Next stays blocked until a selection has stored a VLAN.
            if (wizardDataHandler.SelectedVLAN == null)
                return false;

            return true;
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
            // This check also prevents duplicate rows, because ServiceElements is never cleared
            // and a second load would append to it.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            var wizardDataHandler = new IGMPSnoopingWizardDataHandler(ItsGuiWizard.WizardData);
            MulticastFwdMode = wizardDataHandler.MulticastForwardMode;

            // The order is textual, not numeric; keys whose text is "10" and "9" sort as "10",
            // "9".
            var existingVLANs = wizardDataHandler.AvailableVLans.Keys.OrderBy(a => a.ToString());
            foreach (var existingVLAN in existingVLANs)
            {
                // Keys with no configured Service element are skipped and get no row.
                var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(existingVLAN);
                if (service != null)
                {
                    var elementRowTag = new ElementRowTag(service, null, false, false, "", "");
                    ServiceElements.Add(elementRowTag);
                }
            }
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            success = true;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion

        protected virtual void ReloadOtherPages()
        {
            // Clearing these marks makes each page's LoadPage run again when that page is next
            // shown.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXNodePortPropertiesPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXPropertiesPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSummaryPageVM).Name), false);
        }
    }
}
