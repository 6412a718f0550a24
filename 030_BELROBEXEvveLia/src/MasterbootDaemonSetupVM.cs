/*
 * Holds the boot daemon address settings for a remote GUI: a master address and an optional
 * redundant one, taken from either the LAN or the DCN addresses of the two supplied IPAddresses
 * objects, plus backup DCN addresses in one mode. The constructor reads the current setup from
 * Statics and picks a mode. Setting ModeSelected or UseRedundantSetup copies the matching
 * addresses into the bound string properties. Those two setters and ManualConfig end by calling
 * UpdateEnableView, which recomputes which fields can be edited, and IsValid checks the entered
 * addresses and backs ControlValid.
 */
namespace BELROBEX.EvveLia
{
    using System.Windows;

    using Common;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using GUIModel;

    using GuiRD;

    /// <summary>
    /// Derives from BaseControl and overrides its ControlValid; all change notification goes
    /// through the inherited OnPropertyChanged.
    /// </summary>
    public class MasterbootDaemonSetupVM : BaseControl
    {
        /// <summary>
        /// Backing field for UseRedundantSetup; the mode switches read it through the property, so
        /// it must hold its final value before ModeSelected runs for the redundant fields to fill.
        /// </summary>
        private bool useRedudantSetup;

        /// <summary>
        /// Mode index: 0 uses LAN addresses, 1 DCN addresses, 2 DCN plus backup DCN; -1 or any
        /// other value matches no case and leaves the main address fields as they were.
        /// </summary>
        private int modeSelected;

        private bool manualConfig;

        /// <summary>
        /// Address sets passed to the constructor; either may be null, in which case the fields
        /// filled from it are set to the empty value instead.
        /// </summary>
        private IPAddresses masterIpAddresses;

        private IPAddresses redundantIpAddresses;

        /// <summary>
        /// Only checked by IsValid, and only when XtranNetworkChecked is set.
        /// </summary>
        private string remoteClientDcnEntryNodeIpAddress = string.Empty;

        private string bootDaemonIpAdd = string.Empty;

        private string bootDaemonRedundantIpAdd = string.Empty;

        private string bootDaemonBackupDcnIpAdd = string.Empty;

        private string bootDaemonRedundantBackupDcnIpAdd = string.Empty;

        /// <summary>
        /// Never reassigned in this class, so it is the empty string written whenever an address
        /// set is missing or reports localhost.
        /// </summary>
        private string emptyIpAddress = string.Empty;

        public string BootDaemonIpAddress { get { return GuiTranslation.Translate("BootDaemonIpAddress"); } }

        public string ServerErrorText { get { return GuiTranslation.Translate("ValidIpAddress"); } }

        public string UseXtranNetwork
        {
            get
            {
                return GuiTranslation.Translate("UseXtranNetwork");
            }
        }

        public string RemoteGuiNodesSetup
        {
            get
            {
                return GuiTranslation.Translate("RemoteGuiNodesSetup");
            }
        }

        public int ModeSelected
        {
            get
            {
                return this.modeSelected;
            }

            set
            {
                this.modeSelected = value;
                this.OnPropertyChanged("ModeSelected");
                // The backup DCN fields are cleared first so that only mode 2 leaves them filled;
                // switching from 2 to 1, for example, empties both.
                this.BootDaemonBackupDcnIpAdd = string.Empty;
                this.BootDaemonRedundantBackupDcnIpAdd = string.Empty;
                switch (this.modeSelected)
                {
                    // LAN mode: no Xtran network and no backup DCN point. An address equal to
                    // localhost is replaced with the empty value, so IsValid fails until a real
                    // address is typed.
                    case 0:
                        this.XtranNetworkChecked = false;
                        this.BackupDcnPointUsed = false;
                        this.BootDaemonIpAdd = this.masterIpAddresses != null && this.masterIpAddresses.LANIpAddress != "localhost"
                                                   ? this.masterIpAddresses.LANIpAddress
                                                   : this.emptyIpAddress;
                        // The redundant address is filled only when redundant setup is on;
                        // otherwise it is cleared.
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup && this.redundantIpAddresses.LANIpAddress != "localhost"
                                                            ? this.redundantIpAddresses.LANIpAddress
                                                            : this.emptyIpAddress;
                        break;
                    // DCN mode: the same checks as mode 0 but reading DCNIpAddress, and the Xtran
                    // network is marked as used.
                    case 1:
                        this.XtranNetworkChecked = true;
                        this.BackupDcnPointUsed = false;
                        this.BootDaemonIpAdd = this.masterIpAddresses != null && this.masterIpAddresses.DCNIpAddress != "localhost"
                                                   ? this.masterIpAddresses.DCNIpAddress
                                                   : this.emptyIpAddress;
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup && this.redundantIpAddresses.DCNIpAddress != "localhost"
                                                            ? this.redundantIpAddresses.DCNIpAddress
                                                            : this.emptyIpAddress;
                        break;
                    // DCN with backup: also fills both backup DCN fields, each with the same null,
                    // redundant and localhost checks.
                    case 2:
                        this.XtranNetworkChecked = true;
                        this.BackupDcnPointUsed = true;
                        this.BootDaemonIpAdd = this.masterIpAddresses != null && this.masterIpAddresses.DCNIpAddress != "localhost"
                                                   ? this.masterIpAddresses.DCNIpAddress
                                                   : this.emptyIpAddress;
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup && this.redundantIpAddresses.DCNIpAddress != "localhost"
                                                            ? this.redundantIpAddresses.DCNIpAddress
                                                            : this.emptyIpAddress;
                        this.BootDaemonBackupDcnIpAdd = this.masterIpAddresses != null && this.masterIpAddresses.BackupDCNIpAddress != "localhost"
                                                             ? this.masterIpAddresses.BackupDCNIpAddress
                                                             : this.emptyIpAddress;
                        this.BootDaemonRedundantBackupDcnIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup
                                                                     && this.redundantIpAddresses.BackupDCNIpAddress != "localhost"
                                                                         ? this.redundantIpAddresses.BackupDCNIpAddress
                                                                         : this.emptyIpAddress;
                        break;
                }

                // Runs for every value, including -1, so the enable flags and the
                // XtranNetworkChecked notification follow the new mode.
                this.UpdateEnableView();
            }
        }

        /// <summary>
        /// Plain auto-properties that raise no change notification themselves; UpdateEnableView
        /// raises it for XtranNetworkChecked.
        /// </summary>
        public bool XtranNetworkChecked { get; set; }

        public bool BackupDcnPointUsed { get; set; }

        public bool ManualConfig
        {
            get
            {
                return this.manualConfig;
            }

            set
            {
                this.manualConfig = value;
                this.OnPropertyChanged("ManualConfig");
                // Toggling manual mode only changes which fields are editable; addresses already
                // filled in stay as they are.
                this.UpdateEnableView();
            }
        }

        /// <summary>
        /// Set once in the constructor: false when no master boot daemon address is stored, which
        /// forces manual entry.
        /// </summary>
        public bool ManualConfigEnabled { get; set; }

        public string BootDaemonIpAdd
        {
            get
            {
                return this.bootDaemonIpAdd;
            }

            set
            {
                this.bootDaemonIpAdd = value;
                this.OnPropertyChanged("BootDaemonIpAdd");
            }
        }

        public string RemoteClientDcnEntryNodeIpAddress
        {
            get
            {
                return this.remoteClientDcnEntryNodeIpAddress;
            }

            set
            {
                this.remoteClientDcnEntryNodeIpAddress = value;
                this.OnPropertyChanged("RemoteClientDcnEntryNodeIpAddress");
            }
        }

        public string BootDaemonRedundantIpAdd
        {
            get
            {
                return this.bootDaemonRedundantIpAdd;
            }

            set
            {
                this.bootDaemonRedundantIpAdd = value;
                this.OnPropertyChanged("BootDaemonRedundantIpAdd");
            }
        }

        public string BootDaemonBackupDcnIpAdd
        {
            get
            {
                return this.bootDaemonBackupDcnIpAdd;
            }

            set
            {
                this.bootDaemonBackupDcnIpAdd = value;
                this.OnPropertyChanged("BootDaemonBackupDcnIpAdd");
            }
        }

        public string BootDaemonRedundantBackupDcnIpAdd
        {
            get
            {
                return this.bootDaemonRedundantBackupDcnIpAdd;
            }

            set
            {
                this.bootDaemonRedundantBackupDcnIpAdd = value;
                this.OnPropertyChanged("BootDaemonRedundantBackupDcnIpAdd");
            }
        }

        public bool UseRedundantSetup
        {
            get
            {
                return this.useRedudantSetup;
            }

            set
            {
                this.useRedudantSetup = value;
                this.OnPropertyChanged("UseRedundantSetup");
                // Re-derives the redundant fields for the current mode. Unlike the ModeSelected
                // setter there is no localhost check here, so such an address is copied as it is;
                // with modeSelected at -1 no case matches and nothing changes.
                switch (this.modeSelected)
                {
                    case 0:
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup ? this.redundantIpAddresses.LANIpAddress : string.Empty;
                        break;
                    case 1:
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup ? this.redundantIpAddresses.DCNIpAddress : string.Empty;
                        break;
                    // Mode 2 also refreshes the redundant backup DCN field; the master fields are
                    // not touched here.
                    case 2:
                        this.BootDaemonRedundantIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup ? this.redundantIpAddresses.DCNIpAddress : string.Empty;
                        this.BootDaemonRedundantBackupDcnIpAdd = this.redundantIpAddresses != null && this.UseRedundantSetup ? this.redundantIpAddresses.BackupDCNIpAddress : string.Empty;
                        break;
                }

                this.UpdateEnableView();
            }
        }

        /// <summary>
        /// The four enable flags are written only by UpdateEnableView, which also raises their
        /// notifications.
        /// </summary>
        public bool MasterEnabled { get; set; }

        public bool RedundantEnabled { get; set; }

        public bool MasterAndBackupDcnEnabled { get; set; }

        public bool RedundantAndBackupDcnEnabled { get; set; }

        /// <summary>
        /// True when Statics already holds a master boot daemon address.
        /// </summary>
        public bool RemoteConfigured { get; set; }

        public MasterbootDaemonSetupVM(IPAddresses masterIpAddress, IPAddresses redundantIpAddress)
        {
            this.RemoteConfigured = !string.IsNullOrEmpty(Statics.MasterBootDaemonIpAddress);
            this.masterIpAddresses = masterIpAddress;
            this.redundantIpAddresses = redundantIpAddress;
            // Assigned after both address sets are stored and before any ModeSelected call: its
            // setter runs the mode switch with the field still at 0, filling the redundant LAN
            // address first, and ModeSelected later sees the final flag.
            this.UseRedundantSetup = Statics.IsRedundantSetupUsed;
            this.RemoteClientDcnEntryNodeIpAddress = Statics.NodeIpAddress;
            // Defaults for an existing configuration; overridden just below when none exists.
            this.ManualConfig = false;
            this.ManualConfigEnabled = true;
            // No stored address: start in manual mode with the checkbox locked, and -1 selects no
            // mode, so BootDaemonIpAdd stays empty.
            if (string.IsNullOrEmpty(Statics.MasterBootDaemonIpAddress))
            {
                this.ManualConfig = true;
                this.ManualConfigEnabled = false;
                this.ModeSelected = -1;
                return;
            }

            // Over the Xtran network the mode comes from the backup DCN flag alone: backup used
            // gives 2, otherwise 1.
            if (Statics.IsRemoteGuiOverXtranNetwork)
            {
                this.ModeSelected = Statics.IsBackupDcnSetupUsed ? 2 : 1;
            }
            else if (masterIpAddress != null)
            {
                // Reached only when not over Xtran and masterIpAddress is not null; when it is
                // null no mode is assigned, the setter never runs and the main address fields stay
                // empty. The stored address is compared with the LAN address first, then DCN, and
                // matching neither gives -1.
                if (masterIpAddress.LANIpAddress == Statics.MasterBootDaemonIpAddress)
                {
                    this.ModeSelected = 0;
                }
                else if (masterIpAddress.DCNIpAddress == Statics.MasterBootDaemonIpAddress)
                {
                    this.ModeSelected = 1;
                }
                else
                {
                    this.ModeSelected = -1;
                }
            }
        }

        /// <summary>
        /// The setter discards its value and the getter re-runs IsValid on each read.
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
        /// Checks in order: master address present and valid, redundant address present and valid
        /// when redundant setup is on, and the DCN entry node address valid when the Xtran network
        /// is used. The backup DCN fields are not checked. Example: mode 0 with redundant off needs
        /// only a valid BootDaemonIpAdd.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(this.BootDaemonIpAdd))
            {
                return false;
            }

            if (!this.BootDaemonIpAdd.IsValidIPAddress(false))
            {
                return false;
            }

            if (this.UseRedundantSetup && string.IsNullOrEmpty(this.BootDaemonRedundantIpAdd))
            {
                return false;
            }

            if (this.UseRedundantSetup && this.BootDaemonRedundantIpAdd != null && !this.BootDaemonRedundantIpAdd.IsValidIPAddress(false))
            {
                return false;
            }

            if (this.XtranNetworkChecked)
            {
                if (this.RemoteClientDcnEntryNodeIpAddress == null || !this.RemoteClientDcnEntryNodeIpAddress.IsValidIPAddress(false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each flag is manualConfig ANDed with the settings that make that field relevant; e.g.
        /// manual on, redundant off, mode 2 gives MasterEnabled and MasterAndBackupDcnEnabled true
        /// and both redundant flags false.
        /// </summary>
        private void UpdateEnableView()
        {
            this.MasterEnabled = this.manualConfig;
            this.RedundantEnabled = this.manualConfig && this.UseRedundantSetup;
            this.OnPropertyChanged("MasterEnabled");
            this.OnPropertyChanged("RedundantEnabled");

            this.MasterAndBackupDcnEnabled = this.manualConfig && this.BackupDcnPointUsed;
            this.RedundantAndBackupDcnEnabled = this.manualConfig && this.UseRedundantSetup && this.BackupDcnPointUsed;
            this.OnPropertyChanged("MasterAndBackupDcnEnabled");
            this.OnPropertyChanged("RedundantAndBackupDcnEnabled");

            // XtranNetworkChecked has no notifying setter, so its change from ModeSelected is
            // published here.
            this.OnPropertyChanged("XtranNetworkChecked");
        }
    }
}
