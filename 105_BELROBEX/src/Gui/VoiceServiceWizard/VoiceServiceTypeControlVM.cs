/*
 * View model for the voice service wizard's type page, holding the VLAN, mode, DHCP, routable and
 * gateway inputs. Each setter writes straight into a data handler that wraps the current wizard
 * data, and some setters also reload pages or change page visibility. The handler is rebuilt
 * whenever the wizard's data object is replaced, because wizard steps return new data. InitControl
 * must attach the owner page before VlanId changes, since that setter calls the page without a
 * null check. IsValidControl runs the verification step, and GetPageChanges hides pages according
 * to mode and DHCP.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using static BELROBEX.GuiRD.GuiTranslation;
using static BELROBEX.Common.Logging;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class VoiceServiceTypeControlVM : BaseControl, IServiceTypeControl
    {
        public IGuiWizard ItsGuiWizard { get; }
        public bool ExpertMode => Statics.ItsIModel.AppExpertMode;

        private WizardBasePageViewModel parentPage;

        private IVoiceServiceWizardDataHandler dataHandler;
        private IVoiceServiceWizardDataHandler DataHandler
        {
            get
            {
                // The handler is rebuilt when ItsGuiWizard.WizardData no longer is the wrapped
                // object, for example after InitControl or IsValidControl assign loaded data, so
                // writes never land in replaced data.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                    dataHandler = new VoiceServiceWizardDataHandler(ItsGuiWizard.WizardData as VoiceServiceWizardData);
                return dataHandler;
            }
        }

        /// <summary>
        /// Stays at 3 until InitControl copies the handler's DefaultVlan.
        /// </summary>
        private int vlanId = 3;
        public int VlanId
        {
            get
            {
                return vlanId;
            }
            set
            {
                if (value == VlanId)
                    return;

                vlanId = value;

                // Tag and untag settings are reconfigured for the new VLAN before DefaultVlan is
                // stored, and dependent pages are rebuilt afterwards.
                DataHandler.ReconfigureVlanTagUntagWithNewDefaultVlan(vlanId);
                DataHandler.DefaultVlan = VlanId;

                parentPage.ReloadReconstructPages();

                OnPropertyChanged(nameof(VlanId));
            }
        }

        private RelayCommand<ValidationEventArgs> validateVlanIdCommand;

        public RelayCommand<ValidationEventArgs> ValidateVlanIdCommand => validateVlanIdCommand ?? (validateVlanIdCommand = new RelayCommand<ValidationEventArgs>(CheckVlanId));

        private bool isVlanValid;

        private string invalidVlanIdResult;

        public string InvalidVlanIdResult
        {
            get
            {
                // Falls back to the generic out-of-range tooltip when the VLAN is valid or no
                // specific message exists, so the text is never blank.
                if (isVlanValid || String.IsNullOrWhiteSpace(invalidVlanIdResult))
                    return Translate("VoiceServiceWizardVlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                return invalidVlanIdResult;
            }
            set
            {
                invalidVlanIdResult = value;
            }
        }

        public List<string> VoiceServiceModes { get; set; }

        private string selectedMode = String.Empty;
        public string SelectedMode
        {
            get
            {
                return selectedMode;
            }
            set
            {
                // Blank labels are ignored, which leaves the current mode in place.
                if (String.IsNullOrWhiteSpace(value))
                    return;

                selectedMode = value;
                // A label with no matching mode falls back to Mode.Server.
                DataHandler.SelectedMode = modePerLabel.ContainsKey(SelectedMode) ? modePerLabel[SelectedMode] : Mode.Server;
                OnPropertyChanged(nameof(SelectedMode));
                OnPropertyChanged(nameof(SettingsEnabled));
                OnPropertyChanged(nameof(GatewayIpAddressEnabled));
                // Passes the port selection page, found by its view model type name, to
                // PageContentLoaded with false after each mode change.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardVoiceServicePortSelectionViewModel).Name), false);
                // parentPage can still be null here because the constructor selects a mode before
                // InitControl runs.
                parentPage?.PagesVisibilityChange();
            }
        }

        /// <summary>
        /// Keys are localized labels; Dictionary.Add throws if two modes produce the same label.
        /// </summary>
        private readonly Dictionary<string, Mode> modePerLabel = new Dictionary<string, Mode>();

        public bool SettingsEnabled => DataHandler.SelectedMode != Mode.ServerLess;

        private bool useDhcpIpConfiguration;
        public bool UseDhcpIpConfiguration
        {
            get
            {
                return useDhcpIpConfiguration;
            }
            set
            {
                if (value == UseDhcpIpConfiguration)
                    return;

                useDhcpIpConfiguration = value;
                DataHandler.UseDhcpIpConfiguration = UseDhcpIpConfiguration;

                OnPropertyChanged(nameof(UseDhcpIpConfiguration));

                parentPage?.PagesVisibilityChange();
            }
        }

        private bool isRoutableService;
        public bool IsRoutableService
        {
            get
            {
                return isRoutableService;
            }
            set
            {
                if (value == IsRoutableService)
                    return;

                isRoutableService = value;
                DataHandler.IsRoutableService = IsRoutableService;

                OnPropertyChanged(nameof(IsRoutableService));
                OnPropertyChanged(nameof(GatewayIpAddressEnabled));
            }
        }

        /// <summary>
        /// The gateway is editable only outside ServerLess mode and only for routable services.
        /// </summary>
        public bool GatewayIpAddressEnabled => SettingsEnabled && IsRoutableService;

        private string gatewayIpAddress = String.Empty;
        public string GatewayIpAddress
        {
            get
            {
                return gatewayIpAddress;
            }
            set
            {
                // A null value skips the early return; IPAddress.TryParse fails on null or invalid
                // text, so the handler receives null while the typed text stays visible.
                if (value != null && value.Equals(GatewayIpAddress))
                    return;


                gatewayIpAddress = value;
                DataHandler.GatewayIpAddress = IPAddress.TryParse(GatewayIpAddress, out IPAddress ip) ? ip : null;

                OnPropertyChanged(nameof(GatewayIpAddress));
            }
        }

        public VoiceServiceTypeControlVM(IGuiWizard gWiz)
        {
            ItsGuiWizard = gWiz;
            foreach (Mode mode in Enum.GetValues(typeof(Mode)))
            {
                string displayValue = mode.ToLocalizedLabel();
                modePerLabel.Add(displayValue, mode);
            }

            var modeList = modePerLabel.Keys.ToList();
            // ServerLess is offered only in expert mode, and the first remaining label becomes the
            // initial selection.
            if (!Statics.ItsIModel.AppExpertMode)
                modeList.Remove(Mode.ServerLess.ToLocalizedLabel());
            VoiceServiceModes = modeList;

            if (VoiceServiceModes.Count > 0)
                SelectedMode = VoiceServiceModes[0];
        }

        public void InitControl(WizardBasePageViewModel ownerPage)
        {
            parentPage = ownerPage;

            // Free VLAN IDs are searched only for a new service with no default VLAN (-1); on
            // failure an error box is shown and the wizard data is left unchanged.
            if (DataHandler.DefaultVlan == -1 && !DataHandler.IsModifying)
            {
                DataHandler.SpecificWizardStep = ServiceEthernetWizardStep.findFreeVlanIds;
                var loaded = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out MethodResult result);
                if (!result.Success)
                {
                    string statusText = $"{GuiTranslation.Translate(ItsGuiWizard.WizardName)} {Translate("TitleActionFailed")} ";
                    DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), statusText, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
                else
                {
                    ItsGuiWizard.WizardData = loaded;
                }
            }

            // Values are copied through the setters, which return early when equal; for example, a
            // DefaultVlan of 5 differs from 3, so tag and untag are reconfigured and pages reload.
            VlanId = DataHandler.DefaultVlan;
            SelectedMode = DataHandler.SelectedMode.ToLocalizedLabel();
            UseDhcpIpConfiguration = DataHandler.UseDhcpIpConfiguration;
            IsRoutableService = DataHandler.IsRoutableService;
            GatewayIpAddress = DataHandler.GatewayIpAddress?.ToString();
        }

        public void LoadControl()
        { }

        public bool IsValidControl()
        {
            // Runs the verification step with LoadBehavior None; on success the returned data
            // replaces the wizard data, and on failure the errors are shown and false is returned.
            DataHandler.WizardStep = VoiceServiceServiceWizardStep.VerifyVoiceServiceParameters;
            DataHandler.LoadBehavior = LoadBehavior.None;
            var loaded = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out MethodResult result);
            if (result.Success)
            {
                ItsGuiWizard.WizardData = loaded;
                return true;
            }

            string statusText = $"{GuiTranslation.Translate(ItsGuiWizard.WizardName)} {Translate("TitleActionFailed")} ";
            DXMessageBox.Show(result.GetAggregatedLocalizedErrorMessages(), statusText, MessageBoxButton.OK, MessageBoxImage.Stop);

            return false;
        }

        public Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            var result = new Dictionary<int, BasePageViewModel.PageVisibility>();

            // Page numbers are resolved by view model type name from the reconstructed wizard.
            int indexVlans = parentPage.ReconstructGuiWizard.GetWizardPageNumber(typeof(WizardVoiceTagUntagSelectionViewModel).Name);
            int indexAddressAssignment = parentPage.ReconstructGuiWizard.GetWizardPageNumber(typeof(WizardVoiceServiceAddressAssignmentsViewModel).Name);

            // ServerLess hides the VLAN tag/untag page, and DHCP hides the address assignment
            // page; every other case shows them.
            result.Add(indexVlans, DataHandler.SelectedMode == Mode.ServerLess ? BasePageViewModel.PageVisibility.NotVisible : BasePageViewModel.PageVisibility.Visible);
            result.Add(indexAddressAssignment, DataHandler.UseDhcpIpConfiguration ? BasePageViewModel.PageVisibility.NotVisible : BasePageViewModel.PageVisibility.Visible);

            return result;
        }

        private void CheckVlanId(ValidationEventArgs e)
        {
            if (e.Value == null)
                return;
            // Empty text leaves the previous validation state untouched.
            if (string.IsNullOrEmpty($"{e.Value}"))
                return;

            int vlan = Convert.ToInt32(e.Value);

            var datahandler = DataHandler;
            // The candidate VLAN is written into the handler before the step runs, so DefaultVlan
            // changes even when the value is then rejected.
            datahandler.DefaultVlan = vlan;
            datahandler.LoadBehavior = LoadBehavior.None;
            datahandler.WizardData.WizardStep = 11;
            Statics.ItsIModel.WizardStep(datahandler.WizardData, out MethodResult result);
            // The error codes are copied before filtering; in the copy vlanTagUntagConfigInvalid
            // is ignored, and the copy is only logged, never shown.
            var tagUntagResult = new MethodResult(result.ErrorCodes.ToList());
            tagUntagResult.IgnoreErrorCode(NCErrorCode.vlanTagUntagConfigInvalid);
            // Only this filtered result decides whether the editor shows an error.
            result.FilterErrorCodes(NCErrorCode.invalidVlanId, NCErrorCode.voiceServiceRequiredVlanId);

            if (!result.Success)
            {
                // Only the first error text is shown in the editor and kept for the tooltip.
                e.SetError(result.Errors[0].ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                InvalidVlanIdResult = result.Errors[0].ErrorText;
                isVlanValid = false;
                return;
            }

            if (!tagUntagResult.Success)
            {
                Write(KnownTracer.GUI, TracingLevel.Warning, "CheckVlanId result = {0}", tagUntagResult);
            }

            // Clearing the message makes InvalidVlanIdResult return the generic tooltip again.
            InvalidVlanIdResult = string.Empty;
            e.SetError(String.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            isVlanValid = true;
        }
    }
}
