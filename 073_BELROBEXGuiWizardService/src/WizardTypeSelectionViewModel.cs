/*
 * Service wizard page where the user names the service and picks its type. LoadPage asks the model
 * for the available service wizards, skips SHDSL ones, and builds a display list plus forward and
 * reverse maps between wizard names and translated names. Choosing a type maps the display text
 * back to a wizard name and fetches that wizard from the factory as ReconstructGuiWizard. The page
 * then copies or clears that wizard's data, asks for the pages to be rebuilt, and installs its
 * ServiceTypeControl, which supplies validation and page visibility. Names are checked against the
 * model through ValidateCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class WizardTypeSelectionViewModel : WizardServicePageViewModel
    {
        #region private memebers

        private string selectedType = string.Empty;
        private string serviceName = string.Empty;
        /// <summary>
        /// Set by NextPage from the type control's validation and returned by IsSuccess.
        /// </summary>
        private bool isSuccess;
        /// <summary>
        /// Name state: set true when a non-empty name is stored and when CheckName passes, set
        /// false when CheckName finds that the name already exists; IsValid returns it last.
        /// </summary>
        private bool isValid;

        private IServiceTypeControl serviceTypeControl;
        private RelayCommand<ValidationEventArgs> validateCommand;
        /// <summary>
        /// Maps wizard name to translated text, and serviceWizardTranslateBack holds the reverse.
        /// Both are filled with Add, so a repeated wizard name, or two wizards with the same
        /// translation, throws ArgumentException.
        /// </summary>
        private Dictionary<string, string> serviceWizardTranslate = new Dictionary<string, string>();
        private Dictionary<string, string> serviceWizardTranslateBack = new Dictionary<string, string>();
        #endregion

        #region public memebers

        /// <summary>
        /// Display name for the Page
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardTypeSelection", ModuleType.Wizard); }
        }

        public string ServiceWizardLabelServiceName
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelServiceName", ModuleType.Wizard); }
        }


        public string ServiceWizardLabelTypeSelect
        {
            get { return GuiTranslation.Translate("ServiceWizardLabelTypeSelect", ModuleType.Wizard); }
        }

        public IServiceTypeControl ServiceTypeControl
        {
            get { return serviceTypeControl; }
            set
            {
                serviceTypeControl = value;
                OnPropertyChanged("ServiceTypeControl");
                // In create mode, setting a control clears the reconstructed wizard's data and
                // writes back the current service name; with no such wizard, or in modify mode, it
                // stops after the notification.
                ServiceWizardDataHandler serviceHandler = ReconstructGuiWizard?.GetDataHandler() as ServiceWizardDataHandler; if (serviceHandler == null || ItsGuiWizard.ModifyAction) return;
                serviceHandler.WizardData.ClearAllData();
                serviceHandler.ServiceName = serviceName;
            }
        }

        public string ServiceName
        {
            get { return serviceName; }
            // Raises no PropertyChanged; an empty value is stored without touching any wizard data
            // or isValid.
            set
            {
                serviceName = value;
                if (!string.IsNullOrEmpty(serviceName))
                {
                    GuiWizard gWiz = ItsGuiWizard;
                    // Writes the name into the reconstructed wizard when there is one, otherwise
                    // into the current wizard.
                    if (ReconstructGuiWizard != null) gWiz = ReconstructGuiWizard;
                    if (gWiz != null)
                    {
                        ServiceWizardDataHandler handler = new ServiceWizardDataHandler(gWiz.WizardData);
                        handler.ServiceName = serviceName;

                        isValid = true;
                    }
                }
            }
        }

        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                return validateCommand ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckName));
            }
        }

        /// <summary>
        /// Translated type names offered for selection, in the order the model returned them.
        /// </summary>
        public List<string> ServiceWizardServiceTypeSelection { get; set; }

        public string SelectedType
        {
            get { return selectedType; }
            set
            {
                selectedType = value;
                OnPropertyChanged("SelectedType");
                // Stays empty when the text has no entry in serviceWizardTranslateBack, e.g. for a
                // type that was skipped while loading.
                string wizardType = string.Empty;
                if (!string.IsNullOrEmpty(selectedType))
                {
                    ServiceWizardDataHandler handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                    if (serviceWizardTranslateBack.ContainsKey(selectedType))
                        wizardType = serviceWizardTranslateBack[selectedType];

                    // Only a changed type rebuilds the wizard; choosing the current type again
                    // just refreshes page visibility.
                    if (handler.ServiceType != wizardType)
                    {
                        handler.ServiceType = wizardType;
                        ItsGuiWizard.WizardData.WizardType = wizardType;
                        // ReconstructGuiWizard is the wizard of the chosen type; later steps and
                        // CheckName work on its data.
                        ReconstructGuiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(wizardType);

                        GuiServiceWizard serviceWizard = ReconstructGuiWizard as GuiServiceWizard;
                        if (serviceWizard != null)
                        {
                            ReconstructGuiWizard.AppControlFactory = ItsGuiWizard.AppControlFactory;
                            // Create mode starts the new wizard from empty data with the type and
                            // name set; modify mode copies all current data, so the existing
                            // service's settings carry over.
                            if (!ItsGuiWizard.ModifyAction)
                            {
                                ReconstructGuiWizard.WizardData.ClearAllData();
                                ReconstructGuiWizard.WizardData.WizardType = wizardType;
                                ServiceWizardDataHandler newHandler = new ServiceWizardDataHandler(ReconstructGuiWizard.WizardData);
                                newHandler.ServiceName = serviceName;
                                newHandler.ServiceType = selectedType;
                            }
                            else
                            {
                                ReconstructGuiWizard.WizardData.ImportData(ItsGuiWizard.WizardData);
                            }
                            ReconstructGuiWizard.ModifyAction = ItsGuiWizard.ModifyAction;
                            // The pages are rebuilt for the new wizard before its type control is
                            // set and initialized with this page.
                            OnReconstructPagesRequest(ReconstructGuiWizard);
                            ServiceTypeControl = serviceWizard.ServiceTypeControl;
                            ServiceTypeControl.InitControl(this);
                        }
                        else
                        {
                            // A wizard that is not a GuiServiceWizard leaves the page without a
                            // type control, so GetPageChanges returns no changes.
                            ServiceTypeControl = null;
                        }
                    }
                }
                // Runs on every set, including an empty or unchanged type.
                PagesVisibilityChange();
            }
        }

        #endregion

        #region public methods

        public WizardTypeSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Assigning an empty name only stores it, because the setter's wizard update needs a
            // non-empty name.
            ServiceName = string.Empty;
            ServiceWizardServiceTypeSelection = new List<string>();
        }

        protected override void OnDispose()
        {
        }

        #endregion

        #region public memebers

        private void ServiceTypeControl_ReloadPagesEvent(object sender, System.EventArgs e)
        {
            foreach (var page in ReconstructGuiWizard.XTranWizardPageDefinitions)
            {
                if(page.Value != ReconstructGuiWizard.GetWizardPageNumber(typeof(WizardTypeSelectionViewModel).Name) 
                    && page.Value != ReconstructGuiWizard.GetWizardPageNumber(typeof(WizardInfoPageViewModel).Name))
                    ReconstructGuiWizard.PageContentLoaded(page.Value, false);
            }
        }

        /// <summary>
        /// Determine if all properties of this page are valid
        /// </summary>
        /// <returns>true - valid</returns>
        public override bool IsValid()
        {
            // The page passes only with a name, a type and isValid true; a duplicate-name result
            // from CheckName turns isValid false.
            if (string.IsNullOrEmpty(ServiceName))
            {
                //ServiceName error
                return false;
            }
            if (string.IsNullOrEmpty(SelectedType))
            {
                //SelectedType error
                return false;
            }
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }


        public override bool IsSuccess()
        {
            return isSuccess;
        }


        /// <summary>
        /// Load data for the Page
        /// </summary>
        public override void LoadPage()
        {
            // Later visits, after PageLoaded has marked the page, only reselect the stored type
            // and reload the control; the wizard list is not fetched again, so the Add calls below
            // do not meet keys that are already present.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
                if (serviceWizardTranslate.ContainsKey(ItsGuiWizard.WizardData.WizardType))
                    SelectedType = serviceWizardTranslate[ItsGuiWizard.WizardData.WizardType];
                if (ServiceTypeControl != null)
                    ServiceTypeControl.LoadControl();
                return;
            }

            MethodResult mRes = new MethodResult(MethodResult.OK);

            ServiceWizardDataHandler sHandler = new ServiceWizardDataHandler("ServiceWizard");
            sHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.FindServiceWizards;
            WCFWizardData wizData = Statics.ItsIModel.WizardStep(sHandler.WizardData, out mRes);

            // On failure the page stays empty, with no types and no selection, and IsValid stays
            // false.
            if (!mRes.Success)
            {
                return;
            }
            // The returned data are merged into the current wizard and loaded into the handler,
            // whose ServiceWizards list drives the loop below.
            ItsGuiWizard.WizardData.ImportData(wizData);
            sHandler.LoadWizardData(wizData);
            if (ServiceTypeControl != null)
                ServiceTypeControl.InitControl(this);

            foreach (string serviceWizard in sHandler.ServiceWizards)
            {
                // Matched after ToUpper, so for example "x-shdsl" and "SHDSL" are both skipped.
                if (serviceWizard.ToUpper().Contains("SHDSL")) continue;

                serviceWizardTranslate.Add(serviceWizard, GuiTranslation.Translate(serviceWizard, ModuleType.Wizard));
                serviceWizardTranslateBack.Add(GuiTranslation.Translate(serviceWizard, ModuleType.Wizard), serviceWizard);
                ServiceWizardServiceTypeSelection.Add(GuiTranslation.Translate(serviceWizard, ModuleType.Wizard));
            }

            // Runs after the maps are filled, because both of its branches select a type through
            // them.
            CheckModifyService();


        }

        /// <summary>
        /// Modify mode loads the existing service at ElementAddress and selects its name and type;
        /// new mode selects the first listed type, or null when the list is empty.
        /// </summary>
        private void CheckModifyService()
        {

            if (ItsGuiWizard.ModifyAction)
            {
                MethodResult mRes;


                ServiceWizardDataHandler dataHandler = ItsGuiWizard.GetDataHandler() as ServiceWizardDataHandler;
                // IsModifying, retrieveService and CreatedService are set on the handler before
                // the wizard data are sent to the model.
                dataHandler.IsModifying = true;
                dataHandler.WizardData.WizardStep = (int) ServiceWizardDataHandler.ServiceWizardStep.retrieveService;
                dataHandler.CreatedService = ItsGuiWizard.ElementAddress;

                WCFWizardData wizData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mRes);

                if (!mRes.Success)
                {
                    // On failure only the first error is logged, and the page keeps its previous
                    // name and type.
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Service Wizard retrieveService step failure: {0}.", mRes.Errors[0].ErrorText);
                    return;
                }

                // The returned data replace the wizard data, so the handler is fetched again to
                // read the loaded name.
                ItsGuiWizard.WizardData = wizData;
                dataHandler = ItsGuiWizard.GetDataHandler() as ServiceWizardDataHandler;

                ServiceName = dataHandler.ServiceName;
                // A wizard name that is not among the loaded types, for example an SHDSL wizard,
                // leaves the type unselected, so IsValid keeps the page from being passed.
                if (serviceWizardTranslate.ContainsKey(ItsGuiWizard.WizardName))
                    SelectedType = serviceWizardTranslate[ItsGuiWizard.WizardName];

                if (ServiceTypeControl != null)
                    ServiceTypeControl.LoadControl();

            }
            else // New
            {
                SelectedType = ServiceWizardServiceTypeSelection.FirstOrDefault();
            }
        }

        public override void PageLoaded()
        {
            // Marks the page loaded so that the next LoadPage takes the short reselect path.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Operation to execute when leaving this Page onto the NEXT page
        /// </summary>
        public override void NextPage()
        {
            // Expects ServiceTypeControl to be set; its validation decides success, and the wait
            // cursor is shown only when moving on.
            isSuccess = ServiceTypeControl.IsValidControl();

            if (isSuccess)
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }


        public override Dictionary<int, PageVisibility> GetPageChanges()
        {
            // With no type control there are no visibility changes; otherwise the control decides
            // which pages show.
            if (ServiceTypeControl == null)
                return new Dictionary<int, PageVisibility>();

            return ServiceTypeControl.GetPageChanges();
        }

        #endregion
        #region private methods

        /// <summary>
        /// Bound through ValidateCommand. A null or empty value, or a missing reconstructed wizard,
        /// leaves isValid and the editor's error unchanged. Otherwise the name is sent with a
        /// checkValidService step. Only the serviceAlreadyExists code marks it invalid, using the
        /// first error's text; every other result, including other failures, clears the error.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            if (e.Value == null) return;
            if (string.IsNullOrEmpty(e.Value.ToString())) return;

            ServiceWizardDataHandler handler = ReconstructGuiWizard?.GetDataHandler() as ServiceWizardDataHandler;
            if (handler == null) return;
            handler.ServiceName = e.Value.ToString();
            handler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidService;
            handler.LoadBehavior = LoadBehavior.LoadToNetwork;
            MethodResult mr;
            Statics.ItsIModel.WizardStep(handler.WizardData, out mr);

            if (mr.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int) NCErrorCode.serviceAlreadyExists))
            {
                e.SetError(mr.Errors[0].ErrorText, ErrorType.Critical);
                isValid = false;
                return;
            }

            e.SetError(string.Empty, ErrorType.None);
            isValid = true;
            
        }

        #endregion
    }

}
