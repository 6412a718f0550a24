/*
 * Backs the wizard page where the user picks the VLAN service that the IGMP setup applies to. On
 * first load it sends the InitializeIgmp step to the model, stores the returned wizard data, and
 * fills ServiceElements with the available VLANs sorted by address comparison. Choosing a service
 * writes that service's address into the wizard data and marks the page valid. It also flags the
 * VRF selection page as not loaded, so that page rebuilds its list on its next load.
 */
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIgmp
{
    public class WizardSelectServicePageViewModel : WizardIgmpPageViewModel
    {
        private bool isValid = false;
        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        private ElementRowTag selectedService;

        public ElementRowTag SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                // A null value is ignored, and the previous selection stays in place.
                if (value == null)
                {
                    return;
                }

                selectedService = value;
                OnPropertyChanged("SelectedService");

                // Only a Service element updates the wizard data and makes the page valid. Any
                // other element still becomes the selection and still triggers the reload.
                var service = SelectedService.ItsElement as GUIModel.Service;
                if (service != null)
                {
                    GetWizardDataHandler(ItsGuiWizard.WizardData).SelectedVLAN = service.ElementAddress;
                    // Nothing in this class resets isValid, so once a service has been chosen the
                    // page stays valid.
                    isValid = true;
                }
                // Runs after each non-null selection, even when the same row is chosen again.
                ReloadOtherPages();
            }
        }


        public WizardSelectServicePageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            ServiceElements = new ObservableCollection<ElementRowTag>();
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardIgmpSelectServicePage", ModuleType.Wizard);
            }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // PageLoaded sets Loaded, so the model call and the grid fill happen only the first
            // time the page loads.
            if (Loaded)
            {
                return;
            }

            MethodResult result;
            IIgmpDataHandler handler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            // The step is set on the handler's data before it is sent, and the model returns a new
            // wizard data object.
            handler.WizardStep = IgmpWizardStep.InitializeIgmp;
            WCFWizardData wizardData = GUIModel.Statics.ItsIModel.WizardStep(handler.WizardData, out result);

            // On failure the error is logged, and the wizard data and the service list are left as
            // they were.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
                return;
            }
            // Both the wizard and this handler take the returned data, so handlers created later
            // from ItsGuiWizard.WizardData see the available VLANs.
            ItsGuiWizard.WizardData = wizardData;
            handler.LoadWizardData(wizardData);

            // Get retrieved available VLANs
            List<Address> availableVlans = handler.AvailableVlans;
            // Sort VLANs by name
            availableVlans.Sort(GUIModel.Statics.ElementAddressCompare);

            //Populate Grid
            ServiceElements.Clear();
            // Addresses that the model cannot resolve to a Service are skipped, so the grid can
            // have fewer rows than there are available VLANs.
            foreach (var vlanAddress in availableVlans)
            {
                GUIModel.Service element = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(vlanAddress);

                if (element != null)
                {
                    var tag = new ElementRowTag(element);
                    ServiceElements.Add(tag);
                }
            }
        }

        public override void PageLoaded()
        {
            // Makes the next LoadPage return at once.
            Loaded = true;
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        //Workaround to displays
        protected virtual void ReloadOtherPages()
        {
            // Marks the VRF page's content as not loaded, so its LoadPage fetches the VRF list
            // again for the newly chosen service.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVrfsPageViewModel).Name), false);
        }
    }
}
