/*
 * Backs the wizard control where an Ethernet service is set up as port-based or VLAN-based, with
 * its default VLAN id, local-service flag and E-Tree flag. Properties read and write wizard data
 * through a DatahandlerServiceWizardEthernet built over guiWizard.WizardData, and the VLAN, usage
 * and local-service setters then ask the owning page to rebuild its pages. InitControl has to run
 * before those setters, since it supplies that page. VLAN ids typed by the user are checked by
 * sending the wizard data to the model with the checkValidVlanSelection step, and the outcome
 * feeds IsValidControl and the error tooltip.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    public class EthernetServiceTypeControlVM : BaseControl, IServiceTypeControl
    {
        #region Fields
        private readonly GuiWizard guiWizard;
        /// <summary>
        /// Assigned only in InitControl; every setter that calls ReloadReconstructPages
        /// dereferences it.
        /// </summary>
        private WizardBasePageViewModel parentPage;

        /// <summary>
        /// Holds one of the two translated labels; VidBased compares it by string equality with
        /// vlanBased, so the label text doubles as the mode key.
        /// </summary>
        private string selectedEthUsage;

        /// <summary>
        /// Starts false, is set true by InitControl and by a passing CheckVlanId, and is what
        /// IsValidControl reports.
        /// </summary>
        private bool isVlanValid = false;
        private string invalidVlanIdResult;
        private RelayCommand<ValidationEventArgs> validateVlanIdCommand;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Each access builds a new handler over guiWizard.WizardData, so every read and write
        /// lands in the wizard data.
        /// </summary>
        private DatahandlerServiceWizardEthernet DataHandler => new DatahandlerServiceWizardEthernet(guiWizard.WizardData);

        public GuiWizard ItsGuiWizard => guiWizard;
        public bool VidBased { get { return selectedEthUsage == vlanBased; } }

        public bool ETreeEnabled
        {
            get { return DataHandler.ETreeEnabled; }
            set { DataHandler.ETreeEnabled = value; }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so both labels exist when the
        /// selection list is built.
        /// </summary>
        private readonly string portBased = GuiTranslation.Translate("ServiceWizardLabelEthernetUsagePortBased", ModuleType.Wizard);
        private readonly string vlanBased = GuiTranslation.Translate("ServiceWizardLabelEthernetUsageVLANBased", ModuleType.Wizard);

        public bool LocalServiceChecked
        {
            get { return DataHandler.IsLocalService; }
            set
            {
                // ClearAllData wipes the wizard data, so the service name, VLAN mode and VLAN id
                // are captured first and written back afterwards. The id comes through the VlanId
                // getter, so a port-based service restores 0, and a VLAN-based one with a stored
                // default of 1 restores 2.
                if (DataHandler.IsLocalService != value)
                {
                    string servName = DataHandler.ServiceName;
                    bool vidBased = VidBased;
                    int vids = VlanId;
                    guiWizard.WizardData.ClearAllData();
                    DataHandler.ServiceName = servName;
                    DataHandler.IsLocalService = value;
                    DataHandler.VlanBased = vidBased;
                    DataHandler.DefaultVlan = vids;

                    OnPropertyChanged("LocalServiceChecked");
                    parentPage.ReloadReconstructPages();
                }
            }
        }

        /// <summary>
        /// Local service can be switched only in VLAN-based mode and only when the wizard is not
        /// modifying an existing service.
        /// </summary>
        public bool LocalServiceEnabled => VidBased && !ItsGuiWizard.ModifyAction;

        public bool ETreeAvailable => DataHandler.ETreeAvailable;
        public int VlanId
        {
            get
            {
                // Port-based always reads 0; VLAN-based reads the stored default when it is above
                // 1, else 2. Stored 0 or 1 gives 2, stored 100 gives 100.
                if (VidBased)
                {
                    return DataHandler.DefaultVlan > 1 ? DataHandler.DefaultVlan : 2;
                }
                else
                    return 0;
            }

            set
            {
                // The comparison goes through the getter, so in VLAN mode with a stored default of
                // 0, setting 2 does nothing because the getter already reports 2.
                if (VlanId != value)
                {
                    DataHandler.DefaultVlan = value;
                    DataHandler.ReconfigureVlanTagUntagWithNewDefaultVlan(value);
                    // The second write leaves DefaultVlan at value once the tag/untag
                    // reconfiguration has run.
                    DataHandler.DefaultVlan = value;

                    parentPage.ReloadReconstructPages();
                    OnPropertyChanged("VlanId");
                }
            }
        }

        public string InvalidVlanIdResult
        {
            // While the id is valid, or no message is stored, the generic out-of-range tooltip is
            // returned; otherwise the text of the last rejection.
            get => isVlanValid || String.IsNullOrWhiteSpace(invalidVlanIdResult)
                ? GuiTranslation.Translate("ServiceWizardVlanOutOfRangeErrorTooltip", ModuleType.Wizard)
                : invalidVlanIdResult;
            set => invalidVlanIdResult = value;
        }

        public List<string> ServiceWizardEthUsageSelection { get; set; }

        public string SelectedEthUsage
        {
            get { return selectedEthUsage; }
            set
            {
                // A null selection is ignored and leaves the handler untouched.
                if (value == null)
                    return;

                selectedEthUsage = value;

                // VidBased now reflects the new selection, so VlanId yields 0 for port-based or at
                // least 2 for VLAN-based, and that value is stored as DefaultVlan.
                DataHandler.VlanBased = VidBased;
                DataHandler.DefaultVlan = VlanId;

                parentPage.ReloadReconstructPages();
                OnPropertyChanged("SelectedEthUsage");
                OnPropertyChanged("VidBased");
                OnPropertyChanged("VlanId");

                // Going to port-based clears the local flag through its setter, which wipes and
                // restores the wizard data if the flag was set; LocalServiceEnabled is refreshed
                // after that.
                if (selectedEthUsage == portBased)
                {
                    LocalServiceChecked = false;
                }

                OnPropertyChanged("LocalServiceEnabled");
            }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Starts in port-based mode; parentPage stays null until InitControl.
        /// </summary>
        public EthernetServiceTypeControlVM(GuiWizard gWiz)
        {
            guiWizard = gWiz;
            ServiceWizardEthUsageSelection = new List<string>() { portBased, vlanBased };
            selectedEthUsage = portBased;
        }

        #endregion Constructor

        #region Commands
        public RelayCommand<ValidationEventArgs> ValidateVlanIdCommand => validateVlanIdCommand
        ?? (validateVlanIdCommand = new RelayCommand<ValidationEventArgs>(CheckVlanId));
        #endregion

        #region Methods

        /// <summary>
        /// Null or empty editor values are skipped without touching the validity state.
        /// </summary>
        private void CheckVlanId(ValidationEventArgs e)
        {
            if (e.Value == null)
                return;
            if (string.IsNullOrEmpty(e.Value.ToString()))
                return;

            int vlanId = Convert.ToInt32(e.Value);

            // The candidate id is written into the wizard data before the check, so the model
            // validates the data as it would be with that id.
            IDatahandlerServiceWizardEthernet handler = DataHandler;
            handler.ReconfigureVlanTagUntagWithNewDefaultVlan(vlanId);
            handler.DefaultVlan = vlanId;

            handler.LoadBehavior = LoadBehavior.None;
            // LoadBehavior None and the checkValidVlanSelection step make the WizardStep call
            // below a VLAN check only.
            handler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection;

            var mResult = MethodResult.OK;
            Statics.ItsIModel.WizardStep(handler.WizardData, out mResult);
            // Only the two VLAN error codes in the GUI domain count as a rejection; the first
            // match marks the editor, stores the text, flags invalid and returns without
            // rebuilding pages. Any other error is passed over.
            foreach (var error in mResult.ErrorCodes)
            {
                if (error.SimpleCode == (int)NCErrorCode.vlanAlreadyInuseInPort || error.SimpleCode == (int)NCErrorCode.invalidVlanId)
                {
                    if (error.Domain == ErrorCode.ErrorDomain.GraphicalUserInterface)
                    {
                        e.SetError(error.ErrorText, ErrorType.Default);
                        InvalidVlanIdResult = error.ErrorText;
                        isVlanValid = false;
                        return;
                    }
                }
            }
            // No rejection found: the editor error is cleared, the id counts as valid and the
            // pages are rebuilt.
            InvalidVlanIdResult = String.Empty;
            e.SetError(string.Empty, ErrorType.None);
            isVlanValid = true;

            parentPage.ReloadReconstructPages();
        }

        #endregion

        #region IServiceTypeControl
        /// <summary>
        /// Resets to port-based and valid; the saved mode is read back only later by LoadControl.
        /// </summary>
        public void InitControl(WizardBasePageViewModel ownerPage)
        {
            parentPage = ownerPage;
            selectedEthUsage = portBased;

            isVlanValid = true;
        }

        /// <summary>
        /// The mode is read from the handler and set on the field directly, so no change
        /// notifications fire. The id goes through the VlanId setter only when the stored value is
        /// above 0: VLAN-based with stored 5 already reads 5 and nothing happens, while port-based
        /// with stored 5 reads 0, so 5 is written, tags are reconfigured and pages are rebuilt.
        /// </summary>
        public void LoadControl()
        {
            selectedEthUsage = DataHandler.VlanBased ? vlanBased : portBased;
            if (DataHandler.DefaultVlan > 0)
                VlanId = DataHandler.DefaultVlan;
        }

        public bool IsValidControl()
        {
            return isVlanValid;
        }

        /// <summary>
        /// Requests no page visibility changes.
        /// </summary>
        public Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            return new Dictionary<int, BasePageViewModel.PageVisibility>();
        }
        #endregion
    }
}
