/*
 * Drives the MAC ACL wizard page where a VLAN service is chosen and stored in the wizard data.
 * LoadPage fills ServiceElements once per load: in modify mode it retrieves stored wizard data and
 * shows only the VLAN already chosen, selecting it; otherwise it lists every available VLAN sorted
 * by address. Setting SelectedService writes the VLAN address through a MACACLDataHandler and
 * marks the node, L3 ports and summary pages as not loaded so they rebuild. NextPage asks the
 * model to run the GetNodesAndPorts step when the target page is not yet loaded, and
 * GetNextPageDiff decides how far that target lies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardXSelectServicePageVM : WizardBasePageViewModel
    {
        #region properties
        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        private ElementRowTag selectedService;
        #endregion

        public WizardXSelectServicePageVM(GuiWizard gWiz)
            : base(gWiz)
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
                return GuiTranslation.Translate("TitleWizardXAclSelectServicePage", ModuleType.Wizard);
            }
        }

        public override Boolean IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Next is enabled only once a handler built over the current wizard data reports a
        /// SelectedVLAN.
        /// </summary>
        public override bool IsValid()
        {
            WCFWizardData tWizardData = ItsGuiWizard.WizardData;

            IMACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(tWizardData as NetworkConfigurator.Wizard.MacAclWizardData);

            if (wizDataHandlerGetMacAclWizardData.SelectedVLAN == null)
            {
                return false;
            }

            return true;
        }

        public override bool IsPreviousPageValid()
        {
            // In modify mode the VLAN is fixed, so going back is blocked.
            return !ItsGuiWizard.ModifyAction;
        }

        public override void LoadPage()
        {
            // If the page content already was loaded, no need to do it once again
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                // The loaded flag is set in PageLoaded, so rows are not added again on later
                // visits.
                return;
            }

            // Fill ServicesListView
            if (ItsGuiWizard.ModifyAction)
            {
                WCFWizardData guiWizardData;
                // If retrieval fails, the wizard data already held is used instead.
                if (ItsGuiWizard.RetrieveData(out guiWizardData))
                {
                    ItsGuiWizard.WizardData = guiWizardData;
                }

                var wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
                ElementRowTag elementRowTag = new ElementRowTag(
                    Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(wizDataHandlerGetMacAclWizardData.SelectedVLAN), null, false, false, "", "");

                ServiceElements.Add(elementRowTag);
                // Goes through the setter, so the VLAN is written and later pages are marked for
                // reload just as with a user click.
                SelectedService = elementRowTag;
            }
            else
            {
                var wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
                List<Address> vlAddresses = wizDataHandlerGetMacAclWizardData.AvailableVLans.Keys.ToList();
                // Sorting by ElementAddressCompare keeps the list order independent of the
                // dictionary's order.
                vlAddresses.Sort(Statics.ElementAddressCompare);
                foreach (Address address in vlAddresses)
                {
                    GUIModel.Service vlan = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(address);
                    // Addresses the model cannot resolve to a Service are left out of the list.
                    if (vlan != null)
                    {
                        // Fill ServicesListView
                        ElementRowTag elementRowTag = new ElementRowTag(vlan, null, false, false, "", "");
                        ServiceElements.Add(elementRowTag);
                    }
                }
            }
        }

        /// <summary>
        /// WizardSelectPortsPage updates
        /// </summary>
        public override void PageLoaded()
        {
            // Setting the flag here, once the page is shown, is what makes LoadPage return early
            // on later visits.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // In modify mode no nodes-and-ports step is run here.
            if (!ItsGuiWizard.ModifyAction)
            {
                // Get next page number considering the next page is equal to 0 (query returns 2) or 1(switch - query returns 1) or 2(csm - otherwise 1)
                int nextPageNumber = ItsGuiWizard.GetWizardPageNumber(GetType().Name) +
                    GetNextPageDiff();
                // Target page = this page's number + GetNextPageDiff(); with CSM ports present the
                // diff is 1, so the next page is prefilled only when not already loaded.
                if (!ItsGuiWizard.IsPageContentLoaded(nextPageNumber))
                {// if next page has to be filled
                    MethodResult errMsg;
                    MACACLDataHandler wizDataHandlerMacAclWizardStep = new MACACLDataHandler(ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
                    wizDataHandlerMacAclWizardStep.WizardStep = NetworkConfigurator.Wizard.MACACLWizardStep.GetNodesAndPorts;
                    // The model returns new wizard data for the step; only a successful step
                    // replaces ItsGuiWizard.WizardData.
                    WCFWizardData guiWizardData = Statics.ItsIModel.WizardStep(wizDataHandlerMacAclWizardStep.WizardData, out errMsg);
                    if (errMsg.Success)
                    {
                        ItsGuiWizard.WizardData = guiWizardData;
                    }
                    else
                    {
                        // On failure only the first error text is logged and the wizard keeps its
                        // previous data.
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                            "ACL Wizard GetNodesAndPorts step failure: {0}.",
                            errMsg.Errors[0].ErrorText);
                    }
                }
            }
        }

        /// <summary>
        /// Get next page diff for Wizard PreviousPage and NextPage commands.
        /// Acl wizard can have several types of next pages.
        /// It is necessary to calculate these pages.
        /// </summary>
        /// <returns></returns>
        public override int GetNextPageDiff()
        {
            // Get next page number considering the next page is equal to 
            // 0 (query returns 2) or 1(switch - query returns 1) or 2(csm - otherwise 1)
            // Determine next page
            WCFWizardData localWizardData = ItsGuiWizard.WizardData;
            MACACLDataHandler wizDataHandlerGetMacAclWizardData = new MACACLDataHandler(localWizardData as NetworkConfigurator.Wizard.MacAclWizardData);
            // CSM ports take precedence: any CSM port gives 1; only switch ports gives 2, skipping
            // one page; neither gives 1.
            if (wizDataHandlerGetMacAclWizardData.CSMPorts.Any())
            {
                return 1;
            }
            if (wizDataHandlerGetMacAclWizardData.SwitchPorts.Any())
            {
                return 2;
            }

            return 1;
        }

        protected virtual void ReloadOtherPages()
        {
            // Clearing these flags makes those pages' LoadPage run again for the newly chosen
            // VLAN.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSelectNodePageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSelectL3PortsPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSummaryPageVM).Name), false);
        }

        public ElementRowTag SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                // A null selection is ignored, so the previous choice and wizard data stay as they
                // were.
                if (value == null)
                {
                    return;
                }

                selectedService = value;
                OnPropertyChanged("SelectedService");

                // Only a Service element updates SelectedVLAN, but the other pages are marked for
                // reload in either case.
                var service = selectedService.ItsElement as GUIModel.Service;
                if (service != null)
                {
                    MACACLDataHandler dataHandler = new MACACLDataHandler(ItsGuiWizard.WizardData as NetworkConfigurator.Wizard.MacAclWizardData);
                    dataHandler.SelectedVLAN = service.ElementAddress;
                }

                ReloadOtherPages();
            }
        }
    }
}
