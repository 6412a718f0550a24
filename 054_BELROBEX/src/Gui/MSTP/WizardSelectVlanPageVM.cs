using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation.Native;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD.Common;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// VM for the select VLAN wizard page.
    /// </summary>
    public class WizardSelectVlanPageVM : WizardBasePageViewModel
    {
        #region Members

        /// <summary>
        /// Holds the value last written through the InstanceId setter; DataHandler.InstanceId can
        /// change separately when the validation command runs.
        /// </summary>
        private int instanceId;
        private bool hasInvalidInstanceIdError;
        private string invalidInstanceIdErrorText;
        /// <summary>
        /// Filled by FillVlanList: { 0 } for the common instance, otherwise the server's available
        /// IDs. Stays empty until the page loads.
        /// </summary>
        private List<int> validInstanceIdList = new List<int>();
        /// <summary>
        /// The ID the page started with, restored by PrevPage when the user leaves with an invalid
        /// entry.
        /// </summary>
        private int originalInstanceId;
        /// <summary>
        /// Starts true so that an unloaded page does not block navigation. Cleared only by a failed
        /// server validation.
        /// </summary>
        private bool isValid = true;
        #endregion

        #region Properties

        /// <summary>
        /// Wizard data.
        /// </summary>
        public MstpDataHandler DataHandler { get; private set; }

        /// <summary>
        /// Service list.
        /// </summary>
        public ObservableCollection<ElementSelectRowTag> ServiceElements { get; private set; }

        /// <summary>
        /// Instance ID.
        /// </summary>
        public int InstanceId
        {
            get { return this.instanceId; }
            set
            {
                // Each write is pushed to the data handler and then the wizard data is reassigned,
                // so later pages read this ID.
                this.instanceId = value;
                OnPropertyChanged("InstanceId");
                this.DataHandler.InstanceId = value;
                this.ItsGuiWizard.WizardData = this.DataHandler.WizardData;
            }
        }

        /// <summary>
        /// Instance ID enabled.
        /// </summary>
        public bool InstanceIdEnabled
        {
            // The common instance always uses ID 0, so the editor is disabled when CIST is set.
            get { return !this.DataHandler.CIST; }
        }

        /// <summary>
        /// Has invalid instance ID error.
        /// </summary>
        public bool HasInvalidInstanceIdError
        {
            get { return this.hasInvalidInstanceIdError; }
            private set
            {
                this.hasInvalidInstanceIdError = value;
                OnPropertyChanged("HasInvalidInstanceIdError");
            }
        }

        /// <summary>
        /// Invalid instance ID error text.
        /// </summary>
        public string InvalidInstanceIdErrorText
        {
            get { return this.invalidInstanceIdErrorText; }
            private set
            {
                this.invalidInstanceIdErrorText = value;
                OnPropertyChanged("InvalidInstanceIdErrorText");
            }
        }

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gWiz">A reference to the view's gui wizard ancestor</param>
        #region Construction

        public WizardSelectVlanPageVM(GuiWizard gWiz) : base(gWiz)
        {
            this.ServiceElements = new ObservableCollection<ElementSelectRowTag>();
        }

        /// <summary>
        /// Dispose the view model.
        /// </summary>
        protected override void OnDispose()
        {
        }
        #endregion

        #region WizardBasePageViewModel

        /// <summary>
        /// Page's title.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardRingProtectionSelectVlanPage", ModuleType.Wizard); }
        }

        /// <summary>
        /// Returns <code>True</code> when the page has been successfully completed. E.g. Success remains <code>True</code> if a back navigation has been made.
        /// </summary>
        /// <returns>
        /// <code>True</code> if wizard page was completed successfully, <code>False</code> if not.
        /// </returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Returns <code>True</code> when all of the page's data contents are valid.
        /// </summary>
        /// <returns>
        /// <code>True</code> if the page's data is valid, <code>False</code> if not.
        /// </returns>
        public override bool IsValid()
        {
            // At least one service must be ticked. An empty service list therefore always makes
            // the page invalid.
            bool isSelectionValid = ServiceElements.Any(e => e.ElementSelected == true);

            // In a modify action a rejected instance ID does not block the page, because the ID
            // came from the existing configuration.
            if (isSelectionValid && (this.ItsGuiWizard.ModifyAction || isValid))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check all pages from this page to the current one are valid.
        /// </summary>
        /// <returns>
        /// <code>True</code> if the pages are valid, <code>False</code> if not.
        /// </returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Execute the step required to load the page's content.
        /// </summary>
        public override void LoadPage()
        {
            //If the flag is active, this page has already been loaded so there is no need to do anything else
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            FillVlanList();

            // For a new instance the first ID the server reports is proposed. If that list is
            // empty, FirstOrDefault gives 0.
            originalInstanceId = this.ItsGuiWizard.ModifyAction ? DataHandler.InstanceId : validInstanceIdList.FirstOrDefault();
            // Goes through the setter so the chosen ID reaches DataHandler before it is validated
            // below.
            InstanceId = originalInstanceId;

            MethodResult methodResult = MethodResult.OK;
            DataHandler.ValidateInstanceId(ref methodResult);
            // A load-time failure is shown straight away. Only the first error is displayed.
            if (!methodResult.Success)
            {
                isValid = false;

                HasInvalidInstanceIdError = true;
                this.InvalidInstanceIdErrorText = methodResult.Errors.First().ErrorText;
            }
        }

        /// <summary>
        /// Execute the step required when the page's content has been completely loaded.
        /// </summary>
        public override void PageLoaded()
        {
            // Marks the page as loaded so LoadPage skips the server call and keeps the user's
            // choices on later visits.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Perform the work that needs to be done when the user has clicked the Next page button. Which may
        /// not be actually necessary in the wizards current flow.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // A new handler is built over the current wizard data, so the selection is written
            // into that shared data and not into this page's DataHandler.
            MstpDataHandler dataHandler = new MstpDataHandler((MstpWizardData)this.ItsGuiWizard.WizardData);
            List<Address> servicesAddress = new List<Address>();
            foreach (var serviceItem in ServiceElements)
            {
                if (serviceItem.ElementSelected == true)
                {
                    servicesAddress.Add(serviceItem.ItsElement.ElementAddress);
                }
            }
            dataHandler.SelectedVlanServices = servicesAddress;
        }

        /// <summary>
        /// Perform the work that needs to be done when the user has clicked the Previous page button. Which may
        /// not be actually necessary in the wizards current flow.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Leaving backwards with a rejected ID puts back the original value and clears the
            // error, so the invalid ID does not stay in the wizard data.
            if (!isValid)
            {
                InstanceId = originalInstanceId;
                isValid = true;
                HasInvalidInstanceIdError = false;
                this.InvalidInstanceIdErrorText = string.Empty;
            }

        }

        /// <summary>
        /// Gets a list containing the pages whith a change in their visibility
        /// </summary>
        public override Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            return new Dictionary<int, PageVisibility>();
        }

        #endregion

        #region Commands

        private RelayCommand<ValidationEventArgs> validateInstanceIdCommand;
        public RelayCommand<ValidationEventArgs> ValidateInstanceIdCommand
        {
            get
            {
                return validateInstanceIdCommand ?? (validateInstanceIdCommand = new RelayCommand<ValidationEventArgs>(ValidateInstanceId));
            }
        }

        private void ValidateInstanceId(ValidationEventArgs e)
        {
            MethodResult methodResult = MethodResult.OK;

            // Skips validation while the user is still typing, so the server check runs only on
            // committed values.
            if ((e.Value == null) || (e.UpdateSource == UpdateEditorSource.ValueChanging))
            {
                return;
            }

            // Writes DataHandler directly without going through the InstanceId setter, so the
            // field and the wizard data reference are not updated here.
            this.DataHandler.InstanceId = Convert.ToInt32(e.Value);
            this.DataHandler.ValidateInstanceId(ref methodResult);
            if (!methodResult.Success)
            {
                // This path reads ErrorCodes, while LoadPage reads Errors.
                e.SetError(methodResult.ErrorCodes.First().ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                isValid = false;

                this.HasInvalidInstanceIdError = true;
                this.InvalidInstanceIdErrorText = methodResult.ErrorCodes.First().ErrorText;
            }
            else
            {
                e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
                isValid = true;

                this.HasInvalidInstanceIdError = false;
                this.InvalidInstanceIdErrorText = string.Empty;
            }
        }

        private ICommand selectChildServiceCommand;
        public ICommand SelectChildServiceCommand
        {
            get
            {
                // Ticking a service invalidates the config and summary pages so they rebuild from
                // the new selection.
                return selectChildServiceCommand ?? (selectChildServiceCommand = new RelayCommand(() => ReloadOtherPages()));
            }
        }

        #endregion

        #region Services

        private void ClearPage()
        {
            ServiceElements.Clear();
        }

        void FillVlanList()
        {
            // The handler is rebuilt from the wizard's current data, because the region page may
            // have replaced it.
            this.DataHandler = new MstpDataHandler((MstpWizardData)this.ItsGuiWizard.WizardData);

            DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetVlanServices;
            MethodResult methodResults;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResults);
            // On failure the list stays as it was and validInstanceIdList is not refreshed, so
            // LoadPage falls back to an ID of 0.
            if (!methodResults.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    "Mstp Wizard GetVlanBasedChildServicesForRegion step failure: {0}.", new object[] { methodResults.Errors[0].ErrorText });
                return;
            }

            DataHandler.LoadWizardData(wizardData);

            ServiceElements.Clear();

            foreach (MstpVlanService service in DataHandler.VlanServices)
            {
                //Getting the associated service element
                GUIModel.Service serviceElement = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(service.Address);

                ElementSelectRowTag el = new ElementSelectRowTag(serviceElement);
                el.ElementExtraInfo = service.VlanId.ToString();
                // Services the server marks as unavailable are shown but cannot be ticked. Earlier
                // selections are still pre-ticked from the data handler.
                el.ElementSelectedEnable = service.Available;
                el.ElementSelected = DataHandler.SelectedVlanServices.Contains(service.Address);
                el.SelectCommand = SelectChildServiceCommand;
                el.PropertiesVisible = true;

                ServiceElements.Add(el);
            }

            if(DataHandler.CIST)
            {
                validInstanceIdList = new List<int>() { 0 };
            }
            else
            {
                validInstanceIdList = DataHandler.AvailableInstanceIds;
            }
        }

        /// <summary>
        /// Reload the configuration and summary page data
        /// </summary>
        protected virtual void ReloadOtherPages()
        {
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name), false);
        }

        #endregion

        #region Min Max
        
        /// <summary>
        /// InstanceId Min value
        /// </summary>
        public int MinInstanceId
        {
            get { return 1; }
        }

        /// <summary>
        /// InstanceId Max value
        /// </summary>
        public int MaxInstanceId
        {
            get { return 64; }
        }
        #endregion

    }
}
