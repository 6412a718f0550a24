/*
 * Drives a wizard page where the user picks the service a ring protection setup will use and, when
 * the setup is port based, a VLAN id. LoadPage fills the service tables once. In modify mode it
 * uses the data the wizard already holds; otherwise it asks the model for available services,
 * affected local services and affected data services. Choosing a service copies its address,
 * port-based flag and VLAN id into the handler from CreateDataHandler and runs a server-side
 * service check. VLAN ids are checked separately in CheckVlanId, and IsValid needs both checks to
 * pass.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public abstract class WizardRingProtectionSelectVLANServiceVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Result of the VerifyServices check; PageMessage returns pageMessage while this is false.
        /// </summary>
        bool isValid = false;

        int vlanId;

        string pageMessage;

        ElementRowTag selectedService;

        /// <summary>
        /// Result of the last CheckVlanId call, which IsValid requires.
        /// </summary>
        bool isVlanIdValid;

        /// <summary>
        /// Error text from the last failed VLAN id check; a passing check sets it to empty.
        /// </summary>
        string invalidVlanIdResult;

        bool portBased;
        #region PublicProperties
        /// <summary>
        /// The constructor starts VlanId here, and LoadPage counts upward from it.
        /// </summary>
        public static int MinVlanId
        {
            get { return (int) VlanRange.VlanMinClient; }
        }

        /// <summary>
        /// The upward search in LoadPage stops at this value.
        /// </summary>
        public static int MaxVlanId
        {
            get { return (int) VlanRange.VlanMaxClient; }
        }

        public ObservableCollection<ElementRowTag> AvailableServices { get; set; }

        /// <summary>
        /// Holds the available services, affected local services and affected data services
        /// together; AffectedDataServices filters it for display.
        /// </summary>
        public ObservableCollection<ElementRowTag> AllAffectedDataServices { get; set; }

        /// <summary>
        /// Returns a new list on every call. With no selection, or a selected element that is not a
        /// Service, it returns all entries. With a port-based selection it returns none; otherwise
        /// it returns the VLAN-based entries other than the selection. For example, with VLAN-based
        /// S1 and S2 and port-based P, selecting S1 gives [S2].
        /// </summary>
        public List<ElementRowTag> AffectedDataServices
        {
            get
            {
                var service = (SelectedService?.ItsElement as GUIModel.Service);
                if (service == null)
                    return new List<ElementRowTag>(AllAffectedDataServices);

                // selected service is port based
                if(!service.VlanBased)
                    return new List<ElementRowTag>();
                
                // Entries whose element is not a Service count as not VLAN based; Except removes
                // the selected row by equality and also drops duplicate entries.
                return AllAffectedDataServices.Where(ds => ((ds.ItsElement as GUIModel.Service)?.VlanBased ?? false)).Except(new List<ElementRowTag>() { SelectedService }).ToList();
            }
        }

        public bool PortBased
        {
            get
            {
                return portBased;
            }
            set
            {
                portBased = value;
                
                // VlanBased is derived from PortBased, so both properties are announced together.
                OnPropertyChanged("PortBased");
                OnPropertyChanged("VlanBased");
            }
        }

        public bool VlanBased
        {
            get
            {
                return !PortBased;
            }
        }
        
        public int VlanId
        {
            get
            {
                return vlanId;
            }
            set
            {
                vlanId = value;
                
                OnPropertyChanged("VlanId");

                // Every assignment is copied into a handler, including the constructor's and each
                // step of the LoadPage search.
                CreateDataHandler().VlanId = value;
            }
        }

        public ElementRowTag SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                selectedService = value;

                // In modify mode nothing is written to the handler and no notifications are
                // raised.
                if (ItsGuiWizard.ModifyAction)
                {
                    // the vlanId was valid when it was entered
                    isValid = true;
                    return;
                }
                // Clearing the selection, as PageLoaded does, makes the page invalid outside
                // modify mode until a service is picked.
                if (SelectedService == null)
                {
                    isValid = false;
                    return;
                }
                var dataHandler = CreateDataHandler();
                dataHandler.SelectedServiceAddress = SelectedService.ItsElement.ElementAddress;
                
                // FillServicesTable leaves the extra info empty for port-based rows; any value of
                // zero or less is treated as port based below.
                var vlanId = SelectedService.ElementExtraInfo.ToInt();

                if (vlanId <= 0) // port based
                {
                    PortBased = true;

                    dataHandler.IsPortBased = true;
                }
                else
                {
                    PortBased = false;
                    // Goes through the property so the view is notified; for example, extra info
                    // "100" gives VlanId 100.
                    VlanId = vlanId;
                    dataHandler.VlanId = vlanId;

                    dataHandler.IsPortBased = false;
                }
                // Runs after the handler has been updated; the notifications then let the view
                // recompute the affected list for the new selection.
                CheckValid();
                OnPropertyChanged("SelectedService");
                OnPropertyChanged("AffectedDataServices");
            }
        }

        public string InvalidVlanIdResult
        {
            get
            {
                if (isVlanIdValid)
                    return GuiTranslation.Translate("RingProtectionVlanIdOutOfRangeErrorTooltip", ModuleType.Wizard);
                        
                return invalidVlanIdResult;
            }
            set
            {
                invalidVlanIdResult = value;
            }
        }
        #endregion

        protected abstract IRingProtectionDataHandler CreateDataHandler();

        public abstract string RingProtectionServiceRequirementsTooltip { get; }

        public WizardRingProtectionSelectVLANServiceVM(GuiWizard gWiz)
            : base(gWiz)
        {
            // Starts at the lowest client VLAN id; the setter already writes this value into a
            // handler.
            VlanId = MinVlanId;
            AvailableServices = new ObservableCollection<ElementRowTag>();
            AllAffectedDataServices = new ObservableCollection<ElementRowTag>();
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardRingProtectionSelectVlanServicePage", ModuleType.Wizard);
            }
        }

        public override bool IsValid()
        {
            // Outside modify mode a service must be chosen; in every mode both the service check
            // and the VLAN id check must have passed.
            if (!ItsGuiWizard.ModifyAction && SelectedService == null)
                return false;

            return isValid && isVlanIdValid;
        }

        public override string PageMessage()
        {
            if (!isValid)
                return pageMessage;

            return string.Empty;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;
            
            AvailableServices.Clear();
            AllAffectedDataServices.Clear();
            var dataHandler = CreateDataHandler();
            if (ItsGuiWizard.ModifyAction)
            {
                // The stored settings were accepted before, so both checks count as passed without
                // asking the server.
                isValid = true;
                isVlanIdValid = true;
                dataHandler.LoadWizardData(ItsGuiWizard.WizardData);

                PortBased = dataHandler.IsPortBased;
           
                // The stored id is restored only for a port-based setup; for a VLAN-based one it
                // travels as the selected row's extra info.
                if (dataHandler.IsPortBased)
                    VlanId = dataHandler.VlanId;

                AvailableServices.Clear();

                var selectedServiceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(dataHandler.SelectedServiceAddress);
                if (selectedServiceElement != null)
                {
                    var selectedService = new ElementRowTag(selectedServiceElement) { ElementExtraInfo = dataHandler.VlanId.ToString() };
                    // Assigns the field directly, so the setter's handler writes, check and
                    // notifications are skipped.
                    this.selectedService = selectedService;
                    AvailableServices.Add(selectedService);
                }

                AllAffectedDataServices.Clear();

                // Each stored data service becomes a row with its stored value as text; addresses
                // that no longer resolve to a configured service are skipped.
                foreach (var dataService in dataHandler.DataServices)
                {
                    var serviceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(dataService.Key);
                    if (serviceElement != null)
                    {
                        var service = new ElementRowTag(serviceElement) { ElementExtraInfo = dataService.Value.ToString() };
                        AllAffectedDataServices.Add(service);
                    }
                }
            }
            else
            {
                // Must run first because it sets PortBased, which decides whether CheckVlanId asks
                // the server at all.
                FillServicesTable();
                // When the page opens, the id is raised until the server accepts it. For example,
                // if 2 and 3 are taken and the start is 2, the id becomes 4. The loop stops when
                // the check passes or the maximum VLAN id is reached.
                isVlanIdValid = CheckVlanId(VlanId);
                while (!isVlanIdValid && VlanId < MaxVlanId)
                {
                    VlanId = VlanId + 1;
                    isVlanIdValid = CheckVlanId(VlanId);
                }
            }
        }

        public override void PageLoaded()
        {
            // Runs every time the page is shown. Outside modify mode the page becomes invalid
            // until a service is picked again; in modify mode the setter keeps it valid.
            SelectedService = null;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        public override void PrevPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        private RelayCommand<ValidationEventArgs> validateVlanIdCommand;

        public RelayCommand<ValidationEventArgs> ValidateVlanIdCommand
        {
            get
            {
                return validateVlanIdCommand
                       ?? (validateVlanIdCommand = new RelayCommand<ValidationEventArgs>(ValidateVlanId));
            }
        }

        /// <summary>
        /// Acts only while this page is current. The typed value is converted to an int and
        /// checked, and the editor shows InvalidVlanIdResult on failure or clears its error on
        /// success. The result also replaces isVlanIdValid, so IsValid follows the last typed
        /// value.
        /// </summary>
        private void ValidateVlanId(ValidationEventArgs e)
        {
            if (e.Value == null || !IsCurrentPage)
                return;

            int vlanId = Convert.ToInt32(e.Value);
            
            isVlanIdValid = CheckVlanId(vlanId);
            if (isVlanIdValid)
            {
                e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            }
            else
            {
                e.SetError(InvalidVlanIdResult, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
            }
        }

        /// <summary>
        /// When the setup is VLAN based, the check passes at once without a server call. Otherwise
        /// the id goes into a handler with the VerifyVlanId step, and the first network
        /// configuration error becomes InvalidVlanIdResult. Errors from any other domain are
        /// ignored.
        /// </summary>
        private bool CheckVlanId(int vlanId)
        {
            if (VlanBased)
            {
                InvalidVlanIdResult = string.Empty;
                return true;
            }
            var dataHandler = CreateDataHandler();
            
            dataHandler.VlanId = vlanId;

            dataHandler.WizardStep = RingProtectionWizardStep.VerifyVlanId;

            MethodResult mr;
            Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

            foreach (var error in mr.ErrorCodes)
            {
                if (error.Domain == ErrorCode.ErrorDomain.NetworkConfiguration)
                {
                    InvalidVlanIdResult = error.ErrorText;
                    return false;
                }
            }
            InvalidVlanIdResult = string.Empty;
            return true;
        }

        /// <summary>
        /// Requests services with the GetAvailableServices step. On failure it stores the
        /// aggregated error messages as the page message, marks the page invalid and logs the first
        /// error's text.
        /// </summary>
        void FillServicesTable()
        {
            MethodResult methodResult;
            var dataHandle = CreateDataHandler();
            dataHandle.WizardStep = RingProtectionWizardStep.GetAvailableServices;
            var data = Statics.ItsIModel.WizardStep(dataHandle.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                pageMessage = methodResult.GetAggregatedLocalizedErrorMessages(4);
                isValid = false;
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "MRP Wizard GetAvailableServices step failure: {0}.", methodResult.Errors[0].ErrorText);
                return;
            }

            ItsGuiWizard.WizardData = data;
            
            dataHandle.LoadWizardData(data);

            // True only when every available service is port based; All returns true on an empty
            // dictionary, so no available services also counts as port based.
            PortBased = dataHandle.AvailableServices.All((kvp) => kvp.Value == (int) VlanBasedType.VlanPortBased);

            foreach (var availableService in dataHandle.AvailableServices)
            {
                var serviceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(availableService.Key);
                if (serviceElement != null)
                {
                    // Port-based services get empty extra info and others their VLAN id as text,
                    // which the SelectedService setter reads back.
                    var service = new ElementRowTag(serviceElement)
                    {
                        ElementExtraInfo = availableService.Value == (int)VlanBasedType.VlanPortBased ? string.Empty : availableService.Value.ToString()
                    };

                    AvailableServices.Add(service);
                    AllAffectedDataServices.Add(service);
                }
            }
            foreach (var affectedLocalService in dataHandle.AffectedLocalServices)
            {
                var serviceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(affectedLocalService.Key);
                if (serviceElement != null)
                {
                    var service = new ElementRowTag(serviceElement)
                    {
                        ElementExtraInfo = affectedLocalService.Value == (int)VlanBasedType.VlanPortBased ? string.Empty : affectedLocalService.Value.ToString()
                    };
                    // Affected local services are offered for selection only when the model
                    // returned no available services; otherwise they appear only in the combined
                    // list.
                    if (dataHandle.AvailableServices.Count == 0)
                        AvailableServices.Add(service);

                    AllAffectedDataServices.Add(service);
                }
            }

            foreach (var dataService in dataHandle.AffectedDataServices)
            {
                var serviceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(dataService.Key);
                if (serviceElement != null)
                {
                    // Data services keep their raw value as text, with no port-based special case.
                    var service = new ElementRowTag(serviceElement)
                    {
                        ElementExtraInfo = dataService.Value.ToString()
                    };

                    AllAffectedDataServices.Add(service);
                }
            }
        }

        void CheckValid()
        {
            var gWiz = ItsGuiWizard as BELROBEX.MRP.Wizard.GuiRingProtectionWizard;

            // False when the wizard is not a ring protection wizard; otherwise the VerifyServices
            // step decides, and its message goes to pageMessage.
            isValid = gWiz != null && gWiz.DoValidStep(RingProtectionWizardStep.VerifyServices, out pageMessage, false);
        }
    }
}
