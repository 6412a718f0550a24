/*
 * Lets the user read, change, reset and reboot a node's front-port IP settings through
 * Statics.IWCF_IM. NodeIpAddress names the node that every service call targets. The six other
 * bound properties hold the primary and redundant address, mask and gateway: a ping fills them in
 * and an apply sends them. Each command runs its service call in a new BackgroundWorker, reads the
 * MethodResult in the completed handler, and writes progress and outcome lines with
 * AddOutputMessage. Failures become text through ShowError, and reset and reboot first ask for
 * confirmation in a DXMessageBox.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

#endregion

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Class implements the functionality of Manage Node IP Address tool view
    /// </summary>
    public class ManageNodeIpToolViewModel : AdvancedToolViewModel
    {
        #region Properties
        /// <summary>
        /// Localized name of the Tool in the Module selected folder
        /// </summary>
        public override string Name
        {
            // The key is translated on every read, so nothing is cached and the three read-only
            // texts show whatever GuiTranslation returns at that moment.
            get { return GuiTranslation.Translate("AVManageNodeIpToolName", ModuleType.MainApp); }
        }

        /// <summary>
        /// Localized description of the Tool in the Module
        /// </summary>
        public override string Description
        {
            get { return GuiTranslation.Translate("AVManageNodeIpDescription", ModuleType.MainApp); }
        }

        /// <summary>
        /// Localized disabled reason text for the tool
        /// </summary>
        public override string DisabledReasonText
        {
            get { return GuiTranslation.Translate("AdvancedToolLockedRoutedDcnDisabled", ModuleType.MainApp); }
        }

        /// <summary>
        /// The address of the node the commands talk to. Ping failure, reset and reboot clear the
        /// six fields below but never this one; only ClearIp with parameter "0" empties it.
        /// </summary>
        private string nodeIpAddress = string.Empty;

        /// <summary>
        /// Gets or sets the node IP address.
        /// </summary>
        /// <value>
        /// The node IP address.
        /// </value>
        public string NodeIpAddress
        {
            get { return nodeIpAddress; }
            set
            {
                nodeIpAddress = value;
                // Each setter raises PropertyChanged with the literal property name, so renaming a
                // property means changing this string too, or bound controls stop refreshing.
                OnPropertyChanged("NodeIpAddress");
            }
        }

        /// <summary>
        /// The primary new address, which goes with SubnetMask and DefaultGateway. A successful
        /// ping fills all three, and an apply copies them into PortIpSettings.
        /// </summary>
        private string nodeNewIpAddress = string.Empty;

        /// <summary>
        /// Gets or sets the new node IP address.
        /// </summary>
        /// <value>
        /// The new node IP address.
        /// </value>
        public string NodeNewIpAddress
        {
            get { return nodeNewIpAddress; }
            set
            {
                nodeNewIpAddress = value;
                OnPropertyChanged("NodeNewIpAddress");
            }
        }

        private string defaultGateway = string.Empty;

        /// <summary>
        /// Gets or sets the default gateway.
        /// </summary>
        /// <value>
        /// The default gateway.
        /// </value>
        public string DefaultGateway
        {
            get { return defaultGateway; }
            set
            {
                defaultGateway = value;
                OnPropertyChanged("DefaultGateway");
            }
        }

        private string subnetMask = string.Empty;

        /// <summary>
        /// Gets or sets the subnet mask.
        /// </summary>
        /// <value>
        /// The subnet mask.
        /// </value>
        public string SubnetMask
        {
            get { return subnetMask; }
            set
            {
                subnetMask = value;
                OnPropertyChanged("SubnetMask");
            }
        }

        /// <summary>
        /// The Red-prefixed trio mirrors the primary trio and maps to the Red* members of
        /// PortIpSettings, both in the ping reply and in the apply request.
        /// </summary>
        private string redNodeNewIpAddress = string.Empty;

        /// <summary>
        /// Gets or sets the new redundant node IP address.
        /// </summary>
        /// <value>
        /// The new redundant node IP address.
        /// </value>
        public string RedNodeNewIpAddress
        {
            get { return redNodeNewIpAddress; }
            set
            {
                redNodeNewIpAddress = value;
                OnPropertyChanged("RedNodeNewIpAddress");
            }
        }

        private string redDefaultGateway = string.Empty;

        /// <summary>
        /// Gets or sets the redundant default gateway.
        /// </summary>
        /// <value>
        /// The redundant default gateway.
        /// </value>
        public string RedDefaultGateway
        {
            get { return redDefaultGateway; }
            set
            {
                redDefaultGateway = value;
                OnPropertyChanged("RedDefaultGateway");
            }
        }

        private string redSubnetMask = string.Empty;

        /// <summary>
        /// Gets or sets the redundant subnet mask.
        /// </summary>
        /// <value>
        /// The redundant subnet mask.
        /// </value>
        public string RedSubnetMask
        {
            get { return redSubnetMask; }
            set
            {
                redSubnetMask = value;
                OnPropertyChanged("RedSubnetMask");
            }
        }

        #region Ping command
        private ICommand pingCommand;
        public ICommand PingCommand
        {
            get
            {
                // The command is created on the first read and reused after that, so every binding
                // shares one instance; the can-execute lambda is evaluated afresh each time it is
                // queried.
                return (this.pingCommand) ?? (this.pingCommand = new RelayCommand(PingNode, () => CanPingNode));
            }
        }

        private bool CanPingNode
        {
            get
            {
                // Only an empty string disables ping; any other value is passed to the service
                // unchanged.
                return (this.NodeIpAddress != string.Empty);
            }
        }

        /// <summary>
        /// The ping worker fills this field and its completed handler reads it, but only when the
        /// call succeeded; each ping overwrites it.
        /// </summary>
        private PortIpSettings pingIpSettings;
        private void PingNode()
        {
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVPingNodeIpAddress", ModuleType.MainApp), NodeIpAddress));
            // A new worker is created for each ping. DoWork runs off the UI thread, while
            // RunWorkerCompleted is raised on the thread that called RunWorkerAsync.
            var bgWorkerPingNode = new BackgroundWorker();
            bgWorkerPingNode.DoWork += BgWorkerPingNode_DoWork;
            bgWorkerPingNode.RunWorkerCompleted += BgWorkerPingNode_RunWorkerCompleted;
            // RunWorkerAsync returns at once, and the outcome arrives later in
            // BgWorkerPingNode_RunWorkerCompleted.
            bgWorkerPingNode.RunWorkerAsync();
        }

        private void BgWorkerPingNode_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult methodResult;
            // The service returns the settings and reports success or failure through
            // methodResult, which reaches the completed handler through e.Result.
            this.pingIpSettings = Statics.IWCF_IM.PingNodeFrontPortIpAddressSettings(this.NodeIpAddress, Statics.UserCookie, out methodResult);
            e.Result = methodResult;
        }

        private void BgWorkerPingNode_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, e.Result is not read and methodResult stays null, so the failure
            // branch below runs and reports the exception's message.
            var methodResult = e.Error == null ? e.Result as MethodResult : null;
            // On success the six returned values are copied into the bound properties, and each
            // setter raises its own change notification.
            if ((methodResult != null) && methodResult.Success)
            {
                this.NodeNewIpAddress = pingIpSettings.FrontPortIpAddress;
                this.SubnetMask = pingIpSettings.FrontPortNetworkMask;
                this.DefaultGateway = pingIpSettings.GatewayIpAddress;
                this.RedNodeNewIpAddress = pingIpSettings.RedFrontPortIpAddress;
                this.RedSubnetMask = pingIpSettings.RedFrontPortNetworkMask;
                this.RedDefaultGateway = pingIpSettings.RedGatewayIpAddress;

                AddOutputMessage(string.Format(GuiTranslation.Translate("AVPingResultSuccess", ModuleType.MainApp), NodeIpAddress));
            }
            else
            {
                // On any failure, whether an exception or an unsuccessful result, the six fields
                // are blanked so the form no longer shows values from an earlier ping.
                this.NodeNewIpAddress = "";
                this.SubnetMask = "";
                this.DefaultGateway = "";
                this.RedNodeNewIpAddress = "";
                this.RedSubnetMask = "";
                this.RedDefaultGateway = "";

                // ShowError is created even when the worker threw, but in that case its output is
                // not requested.
                ShowError er = new ShowError(methodResult);
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVPingResultFailed", ModuleType.MainApp), NodeIpAddress));
                // If the worker threw, the exception text is shown; otherwise ShowError builds the
                // message from the failed MethodResult.
                AddOutputMessage(e.Error != null ? e.Error.Message : er.GetMessageOutput());
            }
        } 
        #endregion // Ping command

        #region Apply Ip address command
        private ICommand applyIpCommand;
        public ICommand ApplyIpCommand
        {
            get
            {
                // The command parameter is ignored; ApplyIp always works from the current property
                // values.
                return applyIpCommand ?? (applyIpCommand = new RelayCommand<object>(param => this.ApplyIp(), param => this.CanApplyIp));
            }
        }

        private bool CanApplyIp
        {
            get
            {
                // This always returns true, so apply stays enabled and empty fields are sent as
                // empty strings.
                return true;
            }
        }

        private void ApplyIp()
        {
            // Every value about to be sent is first echoed to the output, so the log records the
            // request even if the call later fails.
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyNodeIpAddress", ModuleType.MainApp), NodeIpAddress));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyNewNodeIpAddress", ModuleType.MainApp), NodeNewIpAddress));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplySubnetMask", ModuleType.MainApp), SubnetMask));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyDefaultGateway", ModuleType.MainApp), DefaultGateway));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyRedNewNodeIpAddress", ModuleType.MainApp), RedNodeNewIpAddress));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyRedSubnetMask", ModuleType.MainApp), RedSubnetMask));
            AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyRedDefaultGateway", ModuleType.MainApp), RedDefaultGateway));
            var bgWorkerApplyIp = new BackgroundWorker();
            bgWorkerApplyIp.DoWork += BgWorkerApplyIp_DoWork;
            bgWorkerApplyIp.RunWorkerCompleted += BgWorkerApplyIp_RunWorkerCompleted;
            bgWorkerApplyIp.RunWorkerAsync();
        }

        private void BgWorkerApplyIp_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult methodResult;
            // The settings are built on the worker thread from the properties as they stand when
            // DoWork runs.
            var portIpSettings = new PortIpSettings()
            {
                FrontPortIpAddress = NodeNewIpAddress,
                FrontPortNetworkMask = SubnetMask,
                GatewayIpAddress = DefaultGateway,
                RedFrontPortIpAddress = RedNodeNewIpAddress,
                RedFrontPortNetworkMask = RedSubnetMask,
                RedGatewayIpAddress = RedDefaultGateway
            };
            // NodeIpAddress selects the node to change, and the new values travel in
            // portIpSettings.
            Statics.IWCF_IM.SetNodeFrontPortIpAddressSettings(NodeIpAddress, portIpSettings, Statics.UserCookie, out methodResult);
            e.Result = methodResult;
        }

        private void BgWorkerApplyIp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker exception is reported before e.Result is touched, because reading Result on
            // a completed-with-error event throws.
            if (e.Error != null)
            {
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyResultFailed", ModuleType.MainApp), NodeIpAddress));
                AddOutputMessage(e.Error.Message);
                return;
            }
            var methodResult = e.Result as MethodResult;
            // If there is no MethodResult, the handler ends without writing any output line.
            if (methodResult == null)
            {
                return;
            }
            // Success writes one line. A failed result writes the failure line followed by the
            // text ShowError builds from its error codes.
            if (methodResult.Success)
            {
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyResultSuccess", ModuleType.MainApp), NodeIpAddress));
            }
            else
            {
                ShowError er = new ShowError(methodResult);
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVApplyResultFailed", ModuleType.MainApp), NodeIpAddress));
                AddOutputMessage(er.GetMessageOutput());
            }
        } 
        #endregion // Apply Ip address command

        #region Clear command
        private ICommand clearIpCommand;
        public ICommand ClearIpCommand
        {
            get
            {
                // The command parameter chooses which field to clear; see ClearIp.
                return this.clearIpCommand ?? (this.clearIpCommand = new RelayCommand<object>(this.ClearIp, param => this.CanClearIp));
            }
        }

        private bool CanClearIp
        {
            get
            {
                return true;
            }
        }

        private void ClearIp(object param)
        {
            // The parameter's text picks one field, "0" through "6" in property order; for
            // example, a button bound with parameter 3 clears DefaultGateway. Any other value
            // matches no case and clears nothing.
            switch (param.ToString())
            {
                case "0":
                    this.NodeIpAddress = string.Empty;
                    break;
                case "1":
                    this.NodeNewIpAddress = string.Empty;
                    break;
                case "2":
                    this.SubnetMask = string.Empty;
                    break;
                case "3":
                    this.DefaultGateway = string.Empty;
                    break;
                case "4":
                    this.RedNodeNewIpAddress = string.Empty;
                    break;
                case "5":
                    this.RedSubnetMask = string.Empty;
                    break;
                case "6":
                    this.RedDefaultGateway = string.Empty;
                    break;
            }
        } 
        #endregion // Clear command

        #region Restore front port IP address to factory default command
        private ICommand factoryIpCommand;
        public ICommand FactoryIpCommand
        {
            get
            {
                // The parameter is ignored; the reset always targets NodeIpAddress.
                return factoryIpCommand ?? (factoryIpCommand = new RelayCommand<object>(this.FactoryIp, param => this.CanFactoryIp));
            }
        }

        private bool CanFactoryIp
        {
            get
            {
                return true;
            }
        }

        private void FactoryIp(object param)
        {
            // Nothing is sent unless the user confirms. Any result other than OK leaves the node
            // and the fields untouched.
            var messageBoxResult = DXMessageBox.Show(
                String.Format(GuiTranslation.Translate("AVQuestionIpToFactory", ModuleType.MainApp)),
                GuiTranslation.Translate("AVTitleIpToFactory", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVResetToFactoryIpAddress", ModuleType.MainApp), NodeIpAddress));
                var bgWorkerFactoryIp = new BackgroundWorker();
                bgWorkerFactoryIp.DoWork += BgWorkerFactoryIp_DoWork;
                bgWorkerFactoryIp.RunWorkerCompleted += BgWorkerFactoryIp_RunWorkerCompleted;
                bgWorkerFactoryIp.RunWorkerAsync();
            }
        }

        private void BgWorkerFactoryIp_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult methodResult;
            // Asks the service to reset the front-port settings of the node at NodeIpAddress.
            Statics.IWCF_IM.ClearNodeFrontPortIpAddressSettings(NodeIpAddress, Statics.UserCookie, out methodResult);
            e.Result = methodResult;
        }

        private void BgWorkerFactoryIp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // As in the ping handler, an exception or a missing result sends control to the
            // failure branch without e.Result being read.
            var methodResult = e.Error == null ? e.Result as MethodResult : null;
            if ((methodResult != null) && methodResult.Success)
            {
                // After a successful reset the six fields are blanked, while NodeIpAddress is
                // kept, so ping stays enabled for the same node.
                this.NodeNewIpAddress = string.Empty;
                this.DefaultGateway = string.Empty;
                this.SubnetMask = string.Empty;
                this.RedNodeNewIpAddress = string.Empty;
                this.RedDefaultGateway = string.Empty;
                this.RedSubnetMask = string.Empty;

                AddOutputMessage(string.Format(GuiTranslation.Translate("AVResetToFactoryResultSuccess", ModuleType.MainApp), NodeIpAddress));
            }
            else
            {
                ShowError er = new ShowError(methodResult);
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVResetToFactoryResultFailed", ModuleType.MainApp), NodeIpAddress));
                AddOutputMessage(e.Error != null ? e.Error.Message : er.GetMessageOutput());
            }
        }
        #endregion Restore front port IP address to factory default command

        #region Reboot Node Command
        private ICommand rebootCommand;
        public ICommand RebootCommand
        {
            get
            {
                return this.rebootCommand ?? (this.rebootCommand = new RelayCommand<object>(this.RebootNode, param => CanReboot));
            }
        }

        private bool CanReboot
        {
            get
            {
                return true;
            }
        }

        private void RebootNode(object param)
        {
            // Like the reset, the reboot runs only after the user confirms with OK.
            var messageBoxResult = DXMessageBox.Show(
                String.Format(GuiTranslation.Translate("AVQuestionReboot", ModuleType.MainApp)),
                GuiTranslation.Translate("AVTitleReboot", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVRebootNode", ModuleType.MainApp), NodeIpAddress));
                var bgWorkerReboot = new BackgroundWorker();
                bgWorkerReboot.DoWork += BgWorkerReboot_DoWork;
                bgWorkerReboot.RunWorkerCompleted += BgWorkerReboot_RunWorkerCompleted;
                bgWorkerReboot.RunWorkerAsync();
            }
        }

        private void BgWorkerReboot_DoWork(object sender, DoWorkEventArgs e)
        {
            // The six fields are cleared before the reboot call, whatever its outcome. These
            // setters run on the worker thread, so their change notifications are raised from
            // there.
            this.NodeNewIpAddress = string.Empty;
            this.DefaultGateway = string.Empty;
            this.SubnetMask = string.Empty;
            this.RedNodeNewIpAddress = string.Empty;
            this.RedDefaultGateway = string.Empty;
            this.RedSubnetMask = string.Empty;
            MethodResult methodResult;
            // Only NodeIpAddress is used to address the node.
            Statics.IWCF_IM.RebootNode(NodeIpAddress, Statics.UserCookie, out methodResult);
            e.Result = methodResult;
        }

        private void BgWorkerReboot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var methodResult = e.Error == null ? e.Result as MethodResult : null;
            // This handler only logs success or failure; it does not touch the fields already
            // cleared in DoWork.
            if ((methodResult != null) && methodResult.Success)
            {
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVRebootNodeResultSuccess", ModuleType.MainApp), NodeIpAddress));
            }
            else
            {
                ShowError er = new ShowError(methodResult);
                AddOutputMessage(string.Format(GuiTranslation.Translate("AVRebootNodeResultFailed", ModuleType.MainApp), NodeIpAddress));
                AddOutputMessage(e.Error != null ? e.Error.Message : er.GetMessageOutput());
            }
        }
        #endregion Reboot Node Command

        #endregion // Properties

        /// <summary>
        /// Initializes a new instance of the ManageNodeIpToolViewModel class.
        /// </summary>
        public ManageNodeIpToolViewModel()
        {
        }
    }
}
