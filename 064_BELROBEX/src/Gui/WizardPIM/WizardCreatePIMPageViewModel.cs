/*
 * Drives the page where the user names the PIM configuration and ticks VRF interfaces; each change
 * is sent to the model as a wizard step. Each step writes its inputs into DataHandler, sets
 * WizardStep and calls Statics.ItsIModel.WizardStep on the wizard data. InitializePIM and
 * RetrievePIM store the returned copy as ItsGuiWizard.WizardData when the step succeeds, so the
 * next DataHandler read wraps that copy if it is a new object. The isValid flag and pageMessage
 * hold the outcome of the latest step and feed IsValid and PageMessage. A change to the selection
 * clears the loaded flag of three dependent pages so that they rebuild.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardPIM
{
    public class WizardCreatePIMPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Holds the error text from the last failed InitializePIM or RetrievePIM; PageMessage
        /// returns it only while isValid is false.
        /// </summary>
        string pageMessage = String.Empty;
        private ICommand selectInterfaceCommand;

        public string PIMName
        {
            get { return pimName; }
            set
            {
                // Null and unchanged values are ignored, so no change event fires for them; the
                // text reaches DataHandler.Name only through CheckName.
                if (value != null && !value.Equals(pimName))
                {
                    pimName = value;
                    OnPropertyChanged("PIMName");
                }
            }
        }

        /// <summary>
        /// Read through DataHandler, so it follows the last loaded wizard data;
        /// SelectCommandExecute raises its change notification after InitializePIM reloads that
        /// data.
        /// </summary>
        public int ComponentNumber
        {
            get { return DataHandler.ComponentNumber; }
        }

        RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> validateComponentNumberCommand;
        RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> validateNameCommand;

        public ObservableCollection<PIMInterfaceSelectionRowTag> VRFInterfaceRowTags { get; set; } = new ObservableCollection<PIMInterfaceSelectionRowTag>();

        string pimName = String.Empty;
        PIMDataHandler dataHandler;
        /// <summary>
        /// A new handler is built whenever the wizard's WizardData object has been replaced, as
        /// InitializePIM and RetrievePIM do, so reads use the current copy.
        /// </summary>
        public PIMDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new PIMDataHandler(ItsGuiWizard.WizardData as PIMWizardData);
                }
                return dataHandler;
            }
        }
        /// <summary>
        /// Holds the outcome of the latest name check or model step; both IsValid and PageMessage
        /// depend on it.
        /// </summary>
        bool isValid;
        int holdTime;

        public WizardCreatePIMPageViewModel(GuiWizard gWiz)
           : base(gWiz)
        { }

        protected override void OnDispose()
        { }

        public override string DisplayName
        {
            get
            {
                if (ItsGuiWizard.ModifyAction)
                {
                    return GuiTranslation.Translate("TitleWizardModifyPage");
                }

                return GuiTranslation.Translate("TitleWizardCreatePage");
            }
        }

        public override string PageMessage()
        {
            if (!isValid)
                return pageMessage;

            return string.Empty;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// The page is valid only if all three conditions hold: a non-empty name, a selection that
        /// DataHandler reports as valid, and a successful latest step.
        /// </summary>
        public override bool IsValid()
        {
            if (string.IsNullOrEmpty(PIMName))
                return false;

            if (!DataHandler.HasValidInterfaceSelection)
                return false;

            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // A page already marked as loaded keeps its wizard data, so only the validity flag is
            // restored here.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                //name already initialized in wizard
                isValid = true;
                return;
            }
            // In modify mode, the existing PIM is fetched first and its name is copied into the
            // bound field; in create mode, a fresh PIM is initialized instead.
            if (ItsGuiWizard.ModifyAction)
            {
                RetrievePIM();
                PIMName = DataHandler.Name;
            }
            else
            {
                InitializePIM();
            }

            // Loaded is set in PageLoaded, so this initial fill happens before the first
            // PageLoaded; later refreshes come from SelectCommandExecute.
            if (!Loaded)
                FillInterfaceTable();
        }

        public override void PageLoaded()
        {
            Loaded = true;
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public ICommand SelectInterfaceCommand
        {
            // Created once and assigned to every row tag in FillInterfaceTable;
            // SelectCommandExecute ignores any parameter that is not a row tag.
            get { return selectInterfaceCommand ?? (selectInterfaceCommand = new RelayCommand<object>(param => { SelectCommandExecute(param); })); }
        }

        private void SelectCommandExecute(object param)
        {
            PIMInterfaceSelectionRowTag selectTag = param as PIMInterfaceSelectionRowTag;
            if (selectTag == null)
                return;
            MethodResult methodResult = MethodResult.OK;
            // True adds the pair of VRF address and interface address, while false or null removes
            // it; both addresses are parsed back from the strings the row was built with.
            if (selectTag.ElementSelected == true)
            {
                DataHandler.AddInterface(Address.FromString(selectTag.VirtualRouter), Address.FromString(selectTag.DisplayName), ref methodResult);
            }
            else
            {
                DataHandler.RemoveInterface(Address.FromString(selectTag.VirtualRouter), Address.FromString(selectTag.DisplayName), ref methodResult);
            }
            // The dependent pages are flagged first, then InitializePIM reloads DataHandler from
            // the model's result, and the table is rebuilt last so that its ticks match the new
            // SelectedInterfaces.
            ReloadOtherPages();
            InitializePIM();
            OnPropertyChanged("ComponentNumber");
            FillInterfaceTable();
        }

        public RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> ValidateNameCommand
        {
            get { return validateNameCommand ?? (validateNameCommand = new RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs>(this.CheckName)); }
        }
        /// <summary>
        /// Runs as the validation of the name editor. An empty value returns without a model call,
        /// and IsValid still rejects an empty name. Otherwise the ValidateName step runs; if it
        /// fails, the first error text is shown on the editor as critical and isValid is cleared.
        /// The data returned by this step is not stored.
        /// </summary>
        void CheckName(DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            DataHandler.Name = e.Value.ToString();
            DataHandler.WizardStep = PIMWizardStep.ValidateName;
            MethodResult result;
            Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            if (!result.Success)
            {
                e.SetError(result.Errors[0].ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                isValid = false;
            }
            else
            {
                isValid = true;
            }
        }

        /// <summary>
        /// Asks the model to initialize the PIM from the current wizard data with ports allowed. On
        /// failure, the error is logged and kept as the page message, the page becomes invalid, and
        /// the wizard data stays as it was. On success, the message is cleared.
        /// </summary>
        void InitializePIM()
        {
            DataHandler.AllowPorts = true;
            DataHandler.WizardStep = PIMWizardStep.InitializePIM;
            MethodResult methodResult;
            WCFWizardData wizardDataCopy = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString());
                pageMessage = methodResult.ToString();
                isValid = false;
                return;
            }
            pageMessage = String.Empty;
            isValid = true;
            // and save the data of the first page (input fields) in the structure and use this one again
            ItsGuiWizard.WizardData = wizardDataCopy;
            DataHandler.LoadWizardData(wizardDataCopy);
        }

        /// <summary>
        /// Fetches the PIM at ItsGuiWizard.ElementAddress for modify mode and stores the returned
        /// copy just as InitializePIM does. On failure, the message is logged and kept, and isValid
        /// keeps its previous value.
        /// </summary>
        void RetrievePIM()
        {
            DataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
            DataHandler.WizardStep = PIMWizardStep.RetrievePIM;
            MethodResult methodResult;
            WCFWizardData wizardDataCopy = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString());
                pageMessage = methodResult.ToString();
                return;
            }
            isValid = true;
            ItsGuiWizard.WizardData = wizardDataCopy;
            DataHandler.LoadWizardData(wizardDataCopy);
        }

        /// <summary>
        /// Builds one row per VLAN and then one row per router port for each available VRF, in that
        /// order. A row starts ticked when the key made of the VRF address and the VLAN or port
        /// address is in SelectedInterfaces. For example, a VRF with two VLANs and one port gives
        /// three rows.
        /// </summary>
        private void FillInterfaceTable()
        {
            VRFInterfaceRowTags.Clear();
            foreach (VRFData dataObject in DataHandler.AvailableVrfs)
            {
                foreach (VRFVirtualLan lan in dataObject.Vlans)
                {
                    PIMInterfaceSelectionRowTag rowTag = new PIMInterfaceSelectionRowTag(lan.VirtualLanAddress.ToString());
                    rowTag.SelectCommand = SelectInterfaceCommand;
                    rowTag.VirtualRouter = dataObject.VRFAddress.ToString();
                    if (DataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(dataObject.VRFAddress, lan.VirtualLanAddress)))
                    {
                        rowTag.ElementSelected = true;
                    }
                    VRFInterfaceRowTags.Add(rowTag);
                }

                foreach (VRFPort port in dataObject.RouterPorts)
                {
                    PIMInterfaceSelectionRowTag rowTag = new PIMInterfaceSelectionRowTag(port.PortAddress.ToString());
                    rowTag.SelectCommand = SelectInterfaceCommand;
                    rowTag.VirtualRouter = dataObject.VRFAddress.ToString();
                    if (DataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(dataObject.VRFAddress, port.PortAddress)))
                    {
                        rowTag.ElementSelected = true;
                    }
                    VRFInterfaceRowTags.Add(rowTag);
                }
            }
        }

        /// <summary>
        /// Clears the loaded flag of the three pages that depend on the interface selection, so a
        /// LoadPage that checks this flag, as WizardConfigIntPageViewModel does, rebuilds its
        /// content instead of returning early.
        /// </summary>
        private void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigIntPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectBsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectRvPointPageViewModel).Name), false);
        }
    }
}
