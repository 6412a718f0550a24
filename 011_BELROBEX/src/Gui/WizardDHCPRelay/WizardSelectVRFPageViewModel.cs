/*
 * Drives the wizard page where the relay gets a name and one router from the VRF table. LoadPage
 * runs model steps through DHCPRelayDataHandler, retrieving the relay first when modifying and
 * then initializing it, and each successful step replaces the wizard's WizardData. Selecting a row
 * sets SelectedRouter. Name checks run a separate ValidateName step whose outcome is cached in
 * nameValid, and IsValid combines that flag with a non-empty name and a chosen router.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.NetworkConfigurator.DHCPRelay;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;

namespace BELROBEX.Gui.WizardDHCPRelay
{
    public class WizardSelectVRFPageViewModel : WizardBasePageViewModel
    {
        #region constructors

        public WizardSelectVRFPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            // nothing to construct here
        }
        #endregion constructors
        #region properties

        public ObservableCollection<ElementRowTag> VRFRowTags { get; set; } = new ObservableCollection<ElementRowTag>();

        public string Name
        {
            get { return DataHandler.Name; }
            set
            {
                if (value != DataHandler.Name)
                {
                    DataHandler.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public bool InformationOption
        {
            get { return DataHandler.RelayInformationOption; }
            set
            {
                if (value != DataHandler.RelayInformationOption)
                {
                    DataHandler.RelayInformationOption = value;
                    OnPropertyChanged("InformationOption");
                }
            }
        }

        #endregion properties

        #region overrides
        private DHCPRelayDataHandler dataHandler;

        /// <summary>
        /// A new handler is built whenever ItsGuiWizard.WizardData has been replaced, as after each
        /// successful wizard step, so the handler always wraps the current data. The as-cast passes
        /// null to the handler if the data is of another type.
        /// </summary>
        public DHCPRelayDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                    dataHandler = new DHCPRelayDataHandler(ItsGuiWizard.WizardData as DHCPRelayWizardData);
                return dataHandler;
            }
        }
        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardCreatePage"); } }

        /// <summary>
        /// nameValid starts false, so on a create action the page stays invalid until a non-empty
        /// name has passed CheckName and a router row is selected.
        /// </summary>
        public override bool IsValid()
        {
            if (string.IsNullOrEmpty(Name)) return false;
            return nameValid && DataHandler.SelectedRouter != null;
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
            // PageLoaded sets this page's flag, so coming back here skips the model steps and
            // keeps the current table and selection.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name))) return;  // page already loaded
            if (ItsGuiWizard.ModifyAction)
            {
                RetrieveDHCPRelay();
                MethodResult result;
                // Validates the retrieved name so nameValid matches it before the page is shown;
                // the result itself is not used here.
                CheckName(Name, out result);
            }
            InitializeDHCPRelay();
            FillVRFTable();
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion overrides

        #region aia methods
        /// <summary>
        /// Each step tags the handler with a step value and hands WizardData to the model. On
        /// failure the error is logged and WizardData is left as it was. On success the returned
        /// data replaces it, which makes DataHandler build a fresh handler.
        /// </summary>
        private void InitializeDHCPRelay()
        {
            DataHandler.WizardStep = DHCPRelayWizardStep.InitializeDHCPRelay;
            MethodResult result;
            var ret = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString());
                return;
            }
            ItsGuiWizard.WizardData = ret;
        }

        private void RetrieveDHCPRelay()
        {
            // Marks the run as a modify and passes the edited element's address as CreatedProtocol
            // before asking the model to retrieve it.
            DataHandler.IsModifying = true;
            DataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
            DataHandler.WizardStep = DHCPRelayWizardStep.RetrieveDHCPRelay;
            MethodResult result;
            var ret = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString());
                return;
            }
            ItsGuiWizard.WizardData = ret;
        }

        private void FillVRFTable()
        {
            VRFRowTags.Clear();
            foreach (var availableRouter in DataHandler.AvailableRouters)
            {
                // First throws if no protocol from GetProtocols matches the router address.
                var device = Statics.ItsIModel.GetProtocols().First(p => p.ElementAddress.Equals(availableRouter));
                var rowTag = new ElementRowTag(device, null) { SelectCommand = SelectCommand };
                if (ItsGuiWizard.ModifyAction)
                {
                    // When modifying, the checkbox is disabled so the router chosen for the
                    // existing relay cannot be changed.
                    rowTag.ElementSelectedEnable = false;
                }
                if (device.ElementAddress.Equals(DataHandler.SelectedRouter))
                {
                    rowTag.ElementSelected = true;
                }

                VRFRowTags.Add(rowTag);
            }
        }
        #endregion

        #region NAME VALIDATION
        private bool nameValid;
        private RelayCommand<ValidationEventArgs> validateNameCommand;

        public RelayCommand<ValidationEventArgs> ValidateNameCommand => validateNameCommand ?? (validateNameCommand = new RelayCommand<ValidationEventArgs>(CheckNameCommandExecute));

        private void CheckNameCommandExecute(ValidationEventArgs e)
        {
            // Empty input skips the model call and leaves nameValid unchanged; IsValid rejects an
            // empty Name on its own.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
                return;
            MethodResult result;
            CheckName((e.Value.ToString()), out result);
            if (!result.Success)
            {
                e.SetError(result.Errors[0].ErrorText, ErrorType.Critical);
            }
        }

        private void CheckName(string name, out MethodResult result)
        {
            // Uses a new handler on the current WizardData, with the ValidateName step and the
            // candidate name, instead of the cached DataHandler. Only the result is kept, and
            // nameValid follows its Success.
            DHCPRelayDataHandler dataHandler = new DHCPRelayDataHandler(ItsGuiWizard.WizardData)
            {
                WizardStep = DHCPRelayWizardStep.ValidateName,
                Name = name
            };
            Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);
            nameValid = result.Success;
        }
        #endregion NAME VALIDATION

        #region SELECT COMMAND
        private ICommand selectCommand;

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<object>(param => SelectCommandExecute(param));
                }
                return selectCommand;
            }
        }

        private void SelectCommandExecute(object param)
        {
            var rowTag = param as ElementRowTag;
            if (rowTag == null || rowTag.ElementDisplayName == null)
                return;

            // A null ElementSelected falls to the deselect branch. Example: with three rows,
            // checking the second disables rows one and three and stores its address. Unchecking
            // it re-enables all three and clears SelectedRouter.
            if (rowTag.ElementSelected != null && rowTag.ElementSelected == true)
            {
                foreach (var tag in VRFRowTags.Except(new[] {rowTag}))
                {
                    tag.ElementSelectedEnable = false;
                }

                DataHandler.SelectedRouter = rowTag.ItsElement.ElementAddress;
            }
            else
            {
                foreach (var tag in VRFRowTags)
                {
                    tag.ElementSelectedEnable = true;
                }

                DataHandler.SelectedRouter = null;
            }
            // Clears the loaded flag of the page numbered one after this one, so the wizard treats
            // that page's content as not loaded after a router change.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name) + 1, false);
        }
        #endregion
    }
}
