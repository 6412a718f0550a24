/*
 * Backs a form for creating a DCN entry point. It holds the name, the entry IP, an optional
 * gateway for routed setups, SNMP v2 or v3 credentials and a deployment range, and reports through
 * ControlValid whether all of them are acceptable. Changing the IP, gateway or SNMP version
 * recomputes whether range detection may run, and outside expert mode that recomputation starts
 * detection at once. Detection runs on a BWImDetectSubnetRange worker. The worker's done event
 * fills the range fields, but results whose IP or gateway no longer match the form are discarded.
 * A typed range is checked by the server through ValidateDeploymentRangeCommand, and that outcome
 * feeds IsValid.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager.Helpers;
using ErrorCode = BELROBEX.Common.ErrorCode;


namespace BELROBEX.EvveLia
{
    public class DcnEntryPointCreateVM : BaseControl
    {
        private string dcnName;
        private string[] possibleIps;
        private string selectedIp = string.Empty;
        private string deploymentRangeStart;
        private string deploymentMask;
        private string snmpCommunity;
        private string snmpUser;
        private string snmpAuthPassword;
        private string snmpPrivPassword;
        private bool detectRangesEnabled;
        private int selectedSnmpProtocol;

        //in case when default v3 security is selected, this fields are storing values of prestored system user and password
        private string defaultSnmpUser;
        private string defaultSnmpPassword;

        /// <summary>
        /// The user and priv password arguments are treated as encrypted text. They are kept
        /// unchanged as the defaults used under default v3 security, and they are also decrypted
        /// through the Encrypted* setters into SnmpUser, SnmpAuthPassword and SnmpPrivPassword.
        /// Both passwords are seeded from snmpPrivPassword.
        /// </summary>
        public DcnEntryPointCreateVM(List<string> possibleIpAddresses, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword)
        {
            this.DetectedDeploymentRange = string.Empty;
            dcnName = string.Empty;
            // Initial range shown until detection or the user replaces it.
            deploymentRangeStart = "10.255.0.0";
            deploymentMask = "255.255.0";
            // selectedIp already starts empty, so this assignment raises nothing.
            SelectedIp = string.Empty;
            // The gateway field starts null, so this assignment raises a change and runs
            // CheckConditionForGetRanges. With SelectedIp still empty, that call only sets
            // DetectRangesEnabled to false.
            Gateway = string.Empty;
            this.snmpCommunity = snmpCommunity;
            EncryptedSnmpUser = defaultSnmpUser = snmpUser;
            EncryptedSnmpPrivPassword = EncryptedSnmpAuthPassword = defaultSnmpPassword = snmpPrivPassword;
            // Runs CheckConditionForGetRanges again. The form starts in v3 with default security
            // because defaultV3Security is initialised to true.
            SelectedSnmpProtocol = (int)SnmpVersionSelection.Snmpv3;
            // ToArray copies the list, so later changes to the caller's list do not reach the
            // form.
            PossibleIps = possibleIpAddresses.ToArray();
        }

        /// <summary>
        /// While true, the Encrypted* getters return the stored defaults, and no v3 user or
        /// passwords are required by CheckConditionForGetRanges or IsValid.
        /// </summary>
        private bool defaultV3Security = true;

        private bool isDeploymentRangeEnabled = true;
        /// <summary>
        /// Cleared while detection runs. Outside expert mode it also stays cleared after a
        /// successful detection, so the detected range is used as is.
        /// </summary>
        public bool IsDeploymentRangeEnabled
        {
            get
            {
                return isDeploymentRangeEnabled;
            }
            set
            {
                // Skips the notification when the value is unchanged.
                if (value == isDeploymentRangeEnabled)
                    return;
                isDeploymentRangeEnabled = value;
                OnPropertyChanged("IsDeploymentRangeEnabled");
            }
        }

        /// <summary>
        /// Set only by CheckConditionForGetRanges. The credential setters do not refresh it.
        /// </summary>
        public bool DetectRangesEnabled
        {
            get
            {
                return this.detectRangesEnabled;
            }
            set
            {
                if (value == detectRangesEnabled) return;
                this.detectRangesEnabled = value;
                OnPropertyChanged("DetectRangesEnabled");
            }
        }

        public string DcnName
        {
            get
            {
                return this.dcnName;
            }
            set
            {
                dcnName = value;
                OnPropertyChanged("DcnName");
            }
        }

        /// <summary>
        /// Written in this class only by IsRouted, which resets it to -1.
        /// </summary>
        public int SelectedRangeId { get; set; }

        public string SelectedIp
        {
            get
            {
                return this.selectedIp;
            }
            set
            {
                // Comparison goes through Equals on the current value, so assigning the same IP
                // again raises nothing and does not rerun the detection check.
                if (!selectedIp.Equals(value))
                {
                    selectedIp = value;
                    OnPropertyChanged("SelectedIp");
                    // When routed, the recheck waits until a gateway is entered. For example,
                    // routed with Gateway empty: picking an IP only updates SelectedIp and leaves
                    // DetectRangesEnabled as it was.
                    if (!this.IsRouted || !string.IsNullOrWhiteSpace(this.Gateway))
                    {
                        this.CheckConditionForGetRanges();
                    }
                }
            }
        }

        /// <summary>
        /// Text of the last successful detection, or empty. It is set without change notification,
        /// and outside expert mode a non-empty value locks the range editor.
        /// </summary>
        public string DetectedDeploymentRange { get; set; }
        /// <summary>
        /// Outcome of the last server validation of typed range text. IsValid consults it only when
        /// UseDeviceIpRange is true.
        /// </summary>
        private bool deploymentRangeValid = true;

        public string DeploymentRangeStart
        {
            get 
            {
                // Returns null while the device range is not used. Bindings and DeploymentRange
                // then see null, while the stored text is kept for when the option is turned back
                // on.
                return this.UseDeviceIpRange ? deploymentRangeStart : null;
            }
            set
            {
                deploymentRangeStart = value;
                OnPropertyChanged("DeploymentRangeStart");
                // DeploymentRangeString is derived from start and mask, so it must be announced as
                // well.
                OnPropertyChanged("DeploymentRangeString");
            }
        }

        public string DeploymentMask
        {
            get 
            {
                return this.UseDeviceIpRange ? this.deploymentMask : null;
            }
            set
            {
                deploymentMask = value;
                OnPropertyChanged("DeploymentMask");
                OnPropertyChanged("DeploymentRangeString");
            }
        }

        public string DeploymentRangeString
        {
            get 
            {
                return this.UseDeviceIpRange ? this.DeploymentRange.ToString() : null;
            }
            set
            {
                // Parses the whole text. Invalid text, or a range equal to the current one, is
                // ignored. A valid empty range clears both start and mask to empty strings.
                DeploymentRange range = new DeploymentRange(value);

                if (range.IsValid && !this.DeploymentRange.Equals(range))
                {
                    this.DeploymentRangeStart = range.IsEmpty ? "" : range.IpRangeStart.ToString();
                    this.DeploymentMask = range.IsEmpty ? "" : range.IpRangeMask.ToString();
                }
            }
        }

        private DeploymentRange DeploymentRange
        {
            get
            {
                // Rebuilt on every read from the public getters, so it follows UseDeviceIpRange at
                // that moment.
                return new DeploymentRange(this.DeploymentRangeStart, this.DeploymentMask);
            }
        }

        public string[] PossibleIps
        {
            get
            {
                return this.possibleIps;
            }
            set
            {
                possibleIps = value;
                OnPropertyChanged("PossibleIps");
            }
        }

        public int SelectedSnmpProtocol
        {
            get { return this.selectedSnmpProtocol; }
            set
            {
                this.selectedSnmpProtocol = value;
                OnPropertyChanged("SelectedSnmpProtocol");
                // Every assignment, even of the same value, reruns the detection check and may
                // start detection outside expert mode.
                this.CheckConditionForGetRanges();
            }
        }

        public bool DefaultV3Security
        {
            get { return this.defaultV3Security; }
            set
            {
                this.defaultV3Security = value;
                OnPropertyChanged("DefaultV3Security");
                // Clearing IP and gateway makes the user choose them again under the new
                // credential mode. When they held values, their setters also recompute
                // DetectRangesEnabled.
                this.SelectedIp = string.Empty;
                this.Gateway = string.Empty;
            }
        }

        /// <summary>
        /// The credential setters below only notify. DetectRangesEnabled is refreshed later, when
        /// IP, gateway or protocol change.
        /// </summary>
        public string SnmpCommunity
        {
            get
            {
                return this.snmpCommunity;
            }
            set
            {
                this.snmpCommunity = value;
                OnPropertyChanged("SnmpCommunity");
            }
        }

        public string SnmpUser
        {
            get
            {
                return this.snmpUser;
            }
            set
            {
                this.snmpUser = value;
                OnPropertyChanged("SnmpUser");
            }
        }

        public string SnmpAuthPassword
        {
            get
            {
                return this.snmpAuthPassword;
            }
            set
            {
                this.snmpAuthPassword = value;
                OnPropertyChanged("SnmpAuthPassword");
            }
        }

        public string SnmpPrivPassword
        {
            get
            {
                return this.snmpPrivPassword;
            }
            set
            {
                this.snmpPrivPassword = value;
                OnPropertyChanged("SnmpPrivPassword");
            }
        }

        private bool isRouted;

        public bool IsRouted
        {
            get { return this.isRouted; }
            set
            {
                this.isRouted = value;
                OnPropertyChanged("IsRouted");
                // isRouted is stored first, so the SelectedIp setter already sees the new mode
                // when it decides whether to recheck.
                this.SelectedIp = string.Empty;
                this.Gateway = string.Empty;
				this.SelectedRangeId = -1;
            }
        }


        private bool useDeviceIpRange = true;
        public bool UseDeviceIpRange
        {
            get { return this.useDeviceIpRange; }
            set
            {
                // The three range properties return null while this flag is false, so each must be
                // re-announced for bindings to pick up the switch.
                this.useDeviceIpRange = value;
                OnPropertyChanged("UseDeviceIpRange");
                OnPropertyChanged("DeploymentRangeStart");
                OnPropertyChanged("DeploymentMask");
                OnPropertyChanged("DeploymentRangeString");
            }
        }

        private string gateway;

        public string Gateway
        {
            get
            {
                return this.gateway;
            }
            set
            {
                // object.Equals tolerates the null initial value of the field.
                if (!object.Equals(this.gateway, value))
                {
                    this.gateway = value;
                    OnPropertyChanged("Gateway");
                    // Same rule as in SelectedIp: when routed, nothing is rechecked until the
                    // gateway is non-blank.
                    if (!this.IsRouted || !string.IsNullOrWhiteSpace(this.Gateway))
                    {
                        this.CheckConditionForGetRanges();
                    }
                }
            }
        }



        public string IpAddressHelpTooltip
        {
            get 
            {
                // Looked up through the translation table on every read.
                return GuiTranslation.Translate("EntrypointIpAddressHelpTooltip");    
            }
        }

        /// <summary>
        /// Under default v3 security the stored default is returned unchanged. Otherwise the plain
        /// text typed by the user is encrypted on each read. The setter goes the other way and
        /// decrypts into the plain property.
        /// </summary>
        public string EncryptedSnmpUser
        {
            get { return this.defaultV3Security ? this.defaultSnmpUser : Encryption.GetEncryptedPassword(this.SnmpUser); }
            set { this.SnmpUser = Encryption.GetDecryptedPassword(value); }
        }

        public string EncryptedSnmpAuthPassword
        {
            get { return this.defaultV3Security ? this.defaultSnmpPassword : Encryption.GetEncryptedPassword(this.SnmpAuthPassword); }
            set { this.SnmpAuthPassword = Encryption.GetDecryptedPassword(value); }
        }

        public string EncryptedSnmpPrivPassword
        {
            get { return this.defaultV3Security ? this.defaultSnmpPassword : Encryption.GetEncryptedPassword(this.SnmpPrivPassword); }
            set { this.SnmpPrivPassword = Encryption.GetDecryptedPassword(value); }
        }

        private System.Windows.Input.ICommand detectRangesCommand;
        public System.Windows.Input.ICommand DetectRangesCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return detectRangesCommand ?? (detectRangesCommand = new GalaSoft.MvvmLight.Command.RelayCommand(DetectRanges));
            }
        }

        /// <summary>
        /// Last range text passed through validation. It lets repeated validation of the same text
        /// skip the server call.
        /// </summary>
        private string prevValidatedRange;

        /// <summary>
        /// Worker started by the most recent DetectRanges call. Only this worker may restore the
        /// cursor when its result is stale.
        /// </summary>
        private BWImDetectSubnetRange activeDetection;

        private GalaSoft.MvvmLight.Command.RelayCommand<ValidationEventArgs> validateDeploymentRangeCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand<ValidationEventArgs> ValidateDeploymentRangeCommand
        {
            get
            {
                return this.validateDeploymentRangeCommand ?? (this.validateDeploymentRangeCommand = new GalaSoft.MvvmLight.Command.RelayCommand<ValidationEventArgs>(this.ValidateDeploymentRange));
            }
        }

        
        /// <summary>
        /// Editor validation handler. It checks the format first, then calls the server's
        /// VerifyNewDeploymentRange. Errors mark the editor as critical and clear
        /// deploymentRangeValid. Server warnings are shown as information but keep the range valid.
        /// </summary>
        private void ValidateDeploymentRange(ValidationEventArgs e)
        {
            string newDeploymentRange = (string)e.Value;

            // Same text as last time: returns without touching e, so deploymentRangeValid keeps
            // the earlier outcome.
            if (newDeploymentRange == prevValidatedRange)
                return;

            DeploymentRange range = new DeploymentRange(newDeploymentRange);

            if (!range.IsValid)
            {
                //  wrong format
                e.SetError(GuiTranslation.Translate("DCNNewDeploymentRangeNotValid"),ErrorType.Critical);
                deploymentRangeValid = false;
            }
            else
            {
                MethodResult result;
                // Synchronous call. Its outcome arrives only through the out parameter.
                Statics.ItsIModel.IWCF_IM.VerifyNewDeploymentRange(null, range.ToString(),
                                                        Statics.UserCookie, out result);
                if (!result.Success)
                {
                    e.SetError(result.GetAggregatedLocalizedErrorMessages(), ErrorType.Critical);
                    deploymentRangeValid = false;
                }
                else if (result.HasWarnings)
                {
                    e.SetError(result.GetAggregatedLocalizedErrorMessages(), ErrorType.Information);
                    deploymentRangeValid = true;
                }
                else
                {
                    e.SetError(string.Empty, ErrorType.None);
                    deploymentRangeValid = true;
                }
            }

            // Recorded after valid and invalid outcomes alike, so a rejected text is not sent
            // again until it changes.
            prevValidatedRange = newDeploymentRange;
            return;
        }

        /// <summary>
        /// Checks whether the given IP address and gateway are valid, and adds an error to the result if not. This check only involves IP, not subnet
        /// </summary>

        public static void CheckIpAddressAndSubnetMask(string ipAddress, string gateway, ref MethodResult result)
        {
            IPAddressHelper ipToCheck = null;

            //don't test if IP is empty
            if (ipAddress != ".../" && ipAddress != "")
            {
                ipToCheck = IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);
                // An all-zero address parses but is not accepted.
                if (ipToCheck != null && ipToCheck.IP.ToString().Equals("0.0.0.0"))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, ipAddress));
                }
            }

            // A null gateway means the unrouted case, and the gateway check is skipped.
            if (result.Success && gateway != null)
            {
                ipToCheck = IPAddressHelper.FromStringNoSuffix(gateway, ref result);
                // A gateway that fails to parse also gets an illegalIPAddress entry here.
                if (ipToCheck == null || ipToCheck.IP.ToString().Equals("0.0.0.0"))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, gateway));
                }
            }
        }

        /// <summary>
        /// Starts the detection of deployment range
        /// </summary>
        private void DetectRanges()
        {
            // Locks and clears the range fields so that an old range is neither shown nor edited
            // while detection runs.
            IsDeploymentRangeEnabled = false;
            DeploymentRangeStart = "";
            DeploymentMask = "";
            DetectedDeploymentRange = "";
            // The wait cursor stays until a result for the current IP and gateway arrives. A stale
            // result resets it only when no newer run has started.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // The worker captures the current IP and gateway, which the done handler compares with
            // the form later. Credentials are passed in their encrypted form.
            BWImDetectSubnetRange bw = new BWImDetectSubnetRange(this.SelectedIp, this.Gateway, false,
                                                                                    this.SnmpCommunity, this.EncryptedSnmpUser,
                                                                                    this.EncryptedSnmpAuthPassword,
                                                                                    this.EncryptedSnmpPrivPassword,
                                                                                    Statics.UserCookie);
            bw.BwDoneEvent += BwImDetectSubnetRange_BwDoneEvent;
            // Recorded before starting, so a late result from an earlier worker can tell that it
            // is no longer the latest.
            this.activeDetection = bw;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// This function is called if BWImDetectSubnetRange is done, 
        /// show the error to user, or show the range in the right controls.
        /// </summary>
        private void BwImDetectSubnetRange_BwDoneEvent(object sender, System.EventArgs e)
        {
            BWImDetectSubnetRange bw = (BWImDetectSubnetRange)sender;
            // A result is stale when the form's IP or gateway changed after this worker started.
            // In that case nothing is copied into the form.
            if (bw.SelectedIp != this.SelectedIp || bw.Gateway != this.Gateway)
            {
                // do not show the result of detection to the old SelectedIp
                if (bw == this.activeDetection)
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    IsDeploymentRangeEnabled = true;
                }
                return;
            }
            System.Windows.Input.Mouse.OverrideCursor = null;
            WizardDetectSubnetRangeEventArgs args = e as WizardDetectSubnetRangeEventArgs;
            this.DetectedDeploymentRange = string.Empty;
            if (args.Result.Success)
            {
                DeploymentRange range = new DeploymentRange(args.DeploymentRangeStart, args.DeploymentRangeMask);
                // A successful result that does not form a valid DeploymentRange leaves the fields
                // cleared and shows no message.
                if (range.IsValid)
                {
                    DeploymentRangeStart = range.IpRangeStart.ToString();
                    DeploymentMask = range.IpRangeMask.ToString();
                    DetectedDeploymentRange = range.ToString();
                }
            }
            else if (args.Result.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)IMErrorCode.InvalidRemoteUser))
            {
                this.DetectedDeploymentRange = string.Empty;
                // Authentication failed: clearing SelectedIp makes the user pick the IP again. Its
                // setter may also rerun the detection check, which then disables detection.
                this.SelectedIp = string.Empty;

                DXMessageBox.Show(
                        GuiTranslation.Translate("DCNSubRangeDetectionFailed") + Environment.NewLine +
                        GuiTranslation.Translate("SNMPAuthenticationFailed"),
                        GuiTranslation.Translate("Failure"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Warning);
            }
            else
            {
                this.DetectedDeploymentRange = string.Empty;
                DXMessageBox.Show(
                        GuiTranslation.Translate("DCNSubRangeDetectionFailed"),
                        GuiTranslation.Translate("Failure"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Warning);
            }

            // Re-enabled, then adjusted by mode. Outside expert mode the editor stays locked
            // whenever a range was detected; in expert mode it is always editable. For example,
            // non-expert mode with a detected range ends with IsDeploymentRangeEnabled false.
            IsDeploymentRangeEnabled = true;

            if (!Statics.ItsIModel.AppExpertMode)
            {
                if (DetectedDeploymentRange == String.Empty)
                    IsDeploymentRangeEnabled = true;
                else
                    IsDeploymentRangeEnabled = false;
            }
            else
            {
                IsDeploymentRangeEnabled = true;
            }

            // IsValid depends on the fields just changed, so ControlValid is re-announced to
            // listeners.
            OnPropertyChanged("ControlValid");
        }

        /// <summary>
        /// Decides whether detection may run. The IP must be set and pass the address check,
        /// together with the gateway when routed. On top of that, v2 needs a community, and v3
        /// without default security needs a user and both passwords. Protocol values other than v2
        /// and v3 leave the flag as it was.
        /// </summary>
        private void CheckConditionForGetRanges()
        {
            if (!string.IsNullOrEmpty(this.SelectedIp))
            {
                MethodResult result = MethodResult.OK;
                // The gateway is counted only when routed. Otherwise null is passed so that its
                // check is skipped.
                DcnEntryPointCreateVM.CheckIpAddressAndSubnetMask(this.SelectedIp, this.IsRouted ? this.Gateway : null, ref result);
                if (!result.Success)
                {
                    this.DetectRangesEnabled = false;
                }
                else if (selectedSnmpProtocol == (int)SnmpVersionSelection.Snmpv2)
                {
                    if (string.IsNullOrEmpty(this.snmpCommunity))
                    {
                        this.DetectRangesEnabled = false;
                    }
                    else
                    {
                        this.DetectRangesEnabled = true;
                    }
                }
                else if (selectedSnmpProtocol == (int)SnmpVersionSelection.Snmpv3)
                {
                    if (!this.defaultV3Security)
                    {
                        if (string.IsNullOrEmpty(this.snmpUser) || string.IsNullOrEmpty(this.snmpAuthPassword) || string.IsNullOrEmpty(this.snmpPrivPassword))
                        {
                            this.DetectRangesEnabled = false;
                        }
                        else
                        {
                            this.DetectRangesEnabled = true;
                        }
                    }
                    else
                    {
                        this.DetectRangesEnabled = true;
                    }
                }
            }
            else
            {
                this.DetectRangesEnabled = false;
            }

            // Outside expert mode detection starts automatically, and the flag is cleared first so
            // the manual command is not offered during this run. For example, in non-expert mode
            // with v3 default security and an unrouted IP picked, the flag is set true, reset to
            // false, and DetectRanges starts.
            if (!Statics.ItsIModel.AppExpertMode && detectRangesEnabled)
            {
                DetectRangesEnabled = false;
                DetectRanges();
            }
        }
     
        /// <summary>
        /// Recomputed on every read. Assignments are ignored.
        /// </summary>
        public override bool ControlValid
        {
            get
            {
                return this.IsValid();
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns false at the first failing check, in this order: name, range format, gateway
        /// when routed, IP presence, IP and gateway addresses, SNMP credentials, and finally the
        /// server range validation.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(this.DcnName))
            {
                return false;
            }

            if (!this.DeploymentRange.IsValid)
            {
                return false;
            }

            if (this.IsRouted && string.IsNullOrEmpty(this.Gateway))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.SelectedIp))
            {
                return false;
            }

            MethodResult result = MethodResult.OK;
            DcnEntryPointCreateVM.CheckIpAddressAndSubnetMask(this.SelectedIp, this.IsRouted ? this.Gateway : null, ref result);
            if (!result.Success)
            {
                return false;
            }

            if (this.selectedSnmpProtocol == (int)SnmpVersionSelection.Snmpv2)
            {
                if (string.IsNullOrEmpty(this.snmpCommunity))
                {
                    return false;
                }
            }
            else if (this.selectedSnmpProtocol == (int)SnmpVersionSelection.Snmpv3)
            {
                if (!this.defaultV3Security)
                {
                    if (string.IsNullOrEmpty(this.snmpUser) || string.IsNullOrEmpty(this.snmpAuthPassword) || string.IsNullOrEmpty(this.snmpPrivPassword))
                    {
                        return false;
                    }
                }
            }

            // When the device range is not used, the last server validation outcome is ignored.
            return !useDeviceIpRange || deploymentRangeValid;
        }
    }
}
