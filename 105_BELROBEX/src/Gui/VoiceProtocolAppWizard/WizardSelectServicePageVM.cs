/*
 * Lets the user pick the voice service the wizard works on. LoadPage asks the model for the
 * available voice services, stores the returned data and fills ServiceElements with a sorted row
 * for each service it can resolve. Choosing a row stores the service address in the wizard data
 * and clears the loaded flags of the later pages, so they fetch again for the new service.
 * IsSuccess requires both a successful fetch and a selection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using DevExpress.Xpf.Core;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the service selection wizard page.
    /// See the base class WizardBasePageViewModel for documentation
    /// </summary>
    public class WizardSelectServicePageVM : WizardBasePageViewModel
    {
        private IVoiceProtocolAppWizardDataHandler dataHandler;

        public IVoiceProtocolAppWizardDataHandler DataHandler
        {
            get
            {
                // Rewraps the wizard's WizardData when it is replaced, so the address set by
                // SelectedService goes into the current data object.
                if(dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new VoiceProtocolAppWizardDataHandler(ItsGuiWizard.WizardData as VoiceProtocolAppWizardData);
                }
                return dataHandler; 
            }
        }

        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        private ElementRowTag selectedService;
        public ElementRowTag SelectedService
        {
            get => selectedService;
            set
            {
                // A null value is ignored, so clearing the grid selection keeps the previous
                // service.
                if(value == null)
                {
                    return;
                }
                selectedService = value;
                OnPropertyChanged(nameof(SelectedService));
                // Only a Service element updates SelectedServiceAddress, but the later pages are
                // invalidated for any non-null row.
                var service = SelectedService.ItsElement as GUIModel.Service;
                if (service != null)
                {
                    DataHandler.SelectedServiceAddress = service.ElementAddress;
                }                
                ReloadOtherPages();
            }
        }

        public WizardSelectServicePageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            ServiceElements = new ObservableCollection<ElementRowTag>();
        }

        protected override void OnDispose()
        {
        }

        //Name of the page as seen as it is placed in the treeView.
        public override string DisplayName
        {
            get { return (GuiTranslation.Translate("TitleWizardXVoiceProtocolAppSelectServicePage", ModuleType.Wizard)); }
        }

        private bool isSuccess;
        public override bool IsSuccess()
        {
            // IRD-18375: For modify case, if previous page fails, don't let the user continue!
            return isSuccess && SelectedService != null;
        }

        public override bool IsValid()
        {
            // Checks the address stored in the data rather than the grid row, so an address
            // already in the data satisfies it.
            if(DataHandler.SelectedServiceAddress == null)
            {
                return false;
            }

            return true;
        }

        //Allow browsing to the previous page always
        public override bool IsPreviousPageValid()
        {
            return (true);
        }

        public override void LoadPage()
        {
            DataHandler.WizardStep = VoiceProtocolAppWizardStep.GetAvailableVoiceServices;
            DataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult mr;
            WCFWizardData data = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mr);
            if(mr.Success)
            {
                ItsGuiWizard.WizardData = data;
                isSuccess = true;
            }
            else
            {
                // On failure the list below is still rebuilt from the current data, which was not
                // replaced.
                isSuccess = false;
                string message = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(mr.GetAggregatedLocalizedErrorMessages(), message, MessageBoxButton.OK, MessageBoxImage.Error);        //text, title, button, icon
            }

            var voiceServiceAddresses = DataHandler.AvailableVoiceServiceAddresses;
            // Sorts the handler's list in place, so the address order changes in the wizard data
            // too.
            voiceServiceAddresses.Sort(Statics.ElementAddressCompare);

            ServiceElements.Clear();
            foreach(var voiceServiceAddress in voiceServiceAddresses)
            {
                // Addresses that the model cannot resolve to a configured Service are skipped.
                var voiceService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(voiceServiceAddress);
                if (voiceService != null)
                {
                    ElementRowTag service = new ElementRowTag(voiceService, null, false, false);
                    ServiceElements.Add(service);
                }
            }
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        protected virtual void ReloadOtherPages()
        {
            // Clears the loaded flags of the service properties, FXS port and summary pages; the
            // load page is not reset.
            ItsGuiWizard.PageContentLoaded((ItsGuiWizard.GetWizardPageNumber(typeof(WizardVoiceServicePropertiesPageVM).Name)), false);
            ItsGuiWizard.PageContentLoaded((ItsGuiWizard.GetWizardPageNumber(typeof(WizardFxsPortPropertiesPageVM).Name)), false);
            ItsGuiWizard.PageContentLoaded((ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name)), false);
        }
    }
}
