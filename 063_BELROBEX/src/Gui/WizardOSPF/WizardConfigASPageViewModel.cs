/*
 * Lets the user pick an existing OSPF autonomous system or type a new name, and writes the chosen
 * name into an OSPFDataHandler built from the wizard data. In modify mode, LoadPage reloads the
 * stored configuration. Otherwise it runs the InitializeOSPF wizard step and builds a list whose
 * first entry means create new. SelectedASIndex switches between new and existing mode and fills
 * AutonomousSystemName, while CheckAsName checks typed names against the existing ones. IsValid
 * combines a non-empty name with the isValid flag these two paths set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;



namespace BELROBEX.Gui.WizardOSPF
{
    public class WizardConfigASPageViewModel : WizardOspfPageViewModel
    {

        #region fields

        private int selectedAsIndex;

        private OSPFDataHandler dataHandler;

        private bool isValid;

        private RelayCommand<ValidationEventArgs> validateAutonomousSystemCommand;

        /// <summary>
        /// True while a new name is typed rather than a listed system chosen; only in this mode are
        /// names checked for duplicates.
        /// </summary>
        private bool createNewAs = true;

        private string autonomousSystemName = string.Empty;

        private List<string> autonomousSystemsList = new List<string>();

        /// <summary>
        /// Maps list positions 1..n to autonomous system names; position 0 is the create-new entry
        /// and has no key.
        /// </summary>
        private Dictionary<int, string> autonomousSystems = new Dictionary<int, string>();

        #endregion

        #region properties

        public bool CreateNewAs
        {
            get { return createNewAs; }
            set
            {
                if (value == createNewAs)
                {
                    return;
                }
                createNewAs = value;
                OnPropertyChanged("CreateNewAs");
            }
        }

        public OSPFDataHandler DataHandler
        {
            get { return dataHandler; }
            set { dataHandler = value; }
        }

        public string AutonomousSystemName
        {
            get { return autonomousSystemName; }
            set
            {
                if (value == autonomousSystemName)
                {
                    return;
                }
                autonomousSystemName = value;
                OnPropertyChanged("AutonomousSystemName");

                // An empty name is not copied, so clearing the field leaves
                // DataHandler.AutonomousSystem at its previous value; DataHandler must be set
                // before a non-empty name is assigned.
                if (!string.IsNullOrEmpty(autonomousSystemName))
                {
                    DataHandler.AutonomousSystem = autonomousSystemName;
                }
            }
        }

        public List<string> AutonomousSystemsList
        {
            get { return autonomousSystemsList; }
            set
            {
                autonomousSystemsList = value;
                OnPropertyChanged("AutonomousSystemsList");
            }
        }

        public int SelectedASIndex
        {
            get { return selectedAsIndex; }
            set
            {
                selectedAsIndex = value;
                OnPropertyChanged("SelectedASIndex");

                // -1 means no selection and changes nothing else. Index 0 clears the name and
                // switches to new mode. Any other index picks an existing system and marks the
                // page valid without CheckAsName, e.g. with names X and Y index 2 sets the name to
                // Y.
                if (value == -1)
                {
                    return;
                }

                AutonomousSystemName = string.Empty;

                if (selectedAsIndex == 0)
                {
                    CreateNewAs = true;
                    return;
                }

                CreateNewAs = false;
                isValid = true;
                if (autonomousSystems.ContainsKey(selectedAsIndex))
                {
                    AutonomousSystemName = autonomousSystems[selectedAsIndex];
                }
            }
        }

        public RelayCommand<ValidationEventArgs> ValidateAutonomousSystemCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return validateAutonomousSystemCommand ?? (validateAutonomousSystemCommand = new RelayCommand<ValidationEventArgs>(CheckAsName));
            }
        }

        #endregion

        public WizardConfigASPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleOSPFWizardASConfigurationPage");
            }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            // An empty name is invalid whatever isValid says; otherwise the result is the flag
            // left by the last CheckAsName call or existing-system selection.
            if (string.IsNullOrEmpty(AutonomousSystemName))
            {
                return false;
            }
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Once PageLoaded has marked this page loaded, returning to it keeps the existing
            // handler and selection instead of querying the model again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            DataHandler = new OSPFDataHandler(ItsGuiWizard.WizardData);

            // In modify mode the stored configuration is fetched and its autonomous system shown
            // in existing mode, without filling the list. If the fetch fails the name stays as it
            // was, empty on a first load, so IsValid returns false.
            if (ItsGuiWizard.ModifyAction)
            {
                WCFWizardData wizardData;
                if (!ItsGuiWizard.RetrieveData(out wizardData))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Ospf Wizard RetrieveData step failure");
                    return;
                }

                ItsGuiWizard.WizardData = wizardData;
                DataHandler.LoadWizardData(wizardData);
                CreateNewAs = false;
                AutonomousSystemName = DataHandler.AutonomousSystem;
                return;
            }

            FillAutonomousSystemsList();
        }

        /// <summary>
        /// Set cursor to arrow if needed.
        /// </summary>
        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);

            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
        }

        #region item methods

        /// <summary>
        /// Null or empty values return without touching the error or isValid. In new mode a name
        /// already in the list sets an error and makes the page invalid; anything else clears the
        /// error and marks it valid.
        /// </summary>
        private void CheckAsName(ValidationEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            if (createNewAs && autonomousSystemsList.Contains(e.Value.ToString()))
            {
                isValid = false;
                e.SetError(GuiTranslation.Translate("OspfDuplicatedAutonomousSystemName", ModuleType.Wizard), ErrorType.Default);
                return;
            }

            e.SetError(string.Empty, ErrorType.None);
            isValid = true;
        }

        private void FillAutonomousSystemsList()
        {
            DataHandler.WizardStep = OSPFWizardStep.InitializeOSPF;

            MethodResult result;
            // The step's returned data replaces the wizard data and is reloaded into the handler,
            // so DataHandler.AutonomousSystems reflects the model; on failure the first error is
            // logged and the list is left as it was.
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Ospf Wizard InitializeOSPF step failure: {0}.", result.Errors[0].ErrorText);
                return;
            }

            ItsGuiWizard.WizardData = wizardData;
            DataHandler.LoadWizardData(wizardData);

            autonomousSystemsList.Clear();
            autonomousSystems.Clear();
            CreateNewAs = false;

            var systems = new List<string>();
            // The translated create-new label takes index 0, so existing names start at 1 and the
            // keys of autonomousSystems match their list positions.
            systems.Add(GuiTranslation.Translate("OspfCreateNewAutonomousSystem", ModuleType.Wizard));

            int index = 1;
            foreach (string autonomousSystem in DataHandler.AutonomousSystems)
            {
                autonomousSystems.Add(index, autonomousSystem);
                systems.Add(autonomousSystem);
                index++;
            }

            // The list is assigned before the index so the view has its items when entry 0 is
            // selected; selecting 0 turns CreateNewAs back to true after it was set false above.
            AutonomousSystemsList = systems;
            SelectedASIndex = 0;
        }

        #endregion
    }
}
