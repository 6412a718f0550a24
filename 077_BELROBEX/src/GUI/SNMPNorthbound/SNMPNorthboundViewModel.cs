/*
 * Backs the settings page of the SNMP northbound add-on. It holds the editable service settings:
 * listen and redundant address and port, refresh interval, SNMP v2 community, SNMP v3 user and
 * admin protocols and passwords, up to ten manager endpoints and heartbeat. It loads them from the
 * configured SN component through Statics.IWCF_MBD, writes them back there, and hosts counter and
 * monitor sub-view-models. Load wires the global DatabaseSelected, ModelLoaded and ServersStopped
 * events and fills the fields, while every setter marks the page dirty, which together with the
 * managers' own flags decides whether Save can run. Saving validates, adds or removes the SN
 * component with a matching license consume or release, then writes all settings as strings with
 * passwords encrypted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

using ComponentSettings = BELROBEX.ConfigurationDatabaseAccess.AppSettings.ComponentSettings;
using EndPoint = BELROBEX.Common.EndPoint;

namespace BELROBEX.GUI.SNMPNorthbound
{
    public class SNMPNorthboundViewModel : AddonViewModel
    {
        /// <summary>
        /// Size of the fixed Managers array; when loading, stored managers beyond this count are
        /// dropped.
        /// </summary>
        public const int MaximumNumberManagers = 10;

        public SNMPNorthboundViewModel(IAddon addon) : base(addon)
        {
            // The pack URI is built from the executing assembly's simple name, so the icon is
            // resolved as an embedded resource of whatever assembly this class is compiled into.
            Icon = new BitmapImage(new Uri("pack://application:,,,/" +
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Name +
                ";Component/GUI/Icons/snmp_northbound_addon.png"));
        }

        public override string DisabledReasonText
        {
            get
            {
                // A missing license manager is reported before a missing database; only when both
                // are present does the base class decide the reason.
                if (Statics.IWCF_LM == null)
                {
                    return GuiTranslation.Translate("AddonLockedLicenseManagerNotLoaded", ModuleType.MainApp);
                }
                else if (Statics.SelectedDatabaseSettings == null)
                {
                    return GuiTranslation.Translate("AddonLockedNoDatabaseSelected", ModuleType.MainApp);
                }
                return base.DisabledReasonText;
            }
        }

        private bool isSnmpNorthboundServiceEnabled;
        public bool IsSnmpNorthboundServiceEnabled
        {
            get => isSnmpNorthboundServiceEnabled;
            set
            {
                isSnmpNorthboundServiceEnabled = value;
                // Like every setter here, marks the page dirty even when the value is unchanged or
                // comes from loading; LoadComponentSettings and SaveComponentSettings clear the
                // flag afterwards.
                SettingsChanged = true;
                OnPropertyChanged(nameof(IsSnmpNorthboundServiceEnabled));
                // Both derived Are...SettingsEnabled flags combine this value, so bindings on them
                // must be told as well.
                OnPropertyChanged(nameof(AreSnmpV2SettingsEnabled));
                OnPropertyChanged(nameof(AreSnmpV3SettingsEnabled));
            }
        }

        private string ipAddress = string.Empty;
        public string IpAddress
        {
            get => ipAddress;
            set
            {
                ipAddress = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(IpAddress));
            }
        }

        private int portNumber;
        public int PortNumber
        {
            get => portNumber;
            set
            {
                portNumber = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(PortNumber));
            }
        }

        private string redundantIpAddress = string.Empty;
        public string RedundantIpAddress
        {
            get => redundantIpAddress;
            set
            {
                redundantIpAddress = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(RedundantIpAddress));
            }
        }

        private int redundantPortNumber;
        public int RedundantPortNumber
        {
            get => redundantPortNumber;
            set
            {
                redundantPortNumber = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(RedundantPortNumber));
            }
        }

        /// <summary>
        /// Saved with the invariant culture but read back with int.TryParse, so only whole-number
        /// stored values are applied; the allowed range is RefreshIntervalRangeMinimum to
        /// RefreshIntervalRangeMaximum.
        /// </summary>
        private double refreshInterval;
        public double RefreshInterval
        {
            get => refreshInterval;
            set
            {
                refreshInterval = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(RefreshInterval));
            }
        }

        private bool isSnmpV2Enabled;
        public bool IsSnmpV2Enabled
        {
            get => isSnmpV2Enabled;
            set
            {
                isSnmpV2Enabled = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(IsSnmpV2Enabled));
                OnPropertyChanged(nameof(AreSnmpV2SettingsEnabled));
            }
        }

        public bool AreSnmpV2SettingsEnabled
        {
            // True only when the service and v2 are both on; for example service off with v2 on
            // gives false.
            get => IsSnmpNorthboundServiceEnabled && IsSnmpV2Enabled;
        }

        private string community = string.Empty;
        public string Community
        {
            get => community;
            set
            {
                // Null or empty input becomes "public", so this setter never stores an empty
                // community; whitespace is kept as given.
                community = string.IsNullOrEmpty(value) ? "public" : value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(Community));
            }
        }

        private bool isSnmpV3Enabled;
        public bool IsSnmpV3Enabled
        {
            get => isSnmpV3Enabled;
            set
            {
                isSnmpV3Enabled = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(IsSnmpV3Enabled));
                OnPropertyChanged(nameof(AreSnmpV3SettingsEnabled));
            }
        }

        public bool AreSnmpV3SettingsEnabled
        {
            get => IsSnmpNorthboundServiceEnabled && IsSnmpV3Enabled;
        }

        public List<AuthenticationProtocol> AuthProtocolValues
        {
            // Builds a new list on each get, ordered by the enum's underlying values.
            get => Enum.GetValues(typeof(AuthenticationProtocol)).Cast<AuthenticationProtocol>().ToList();
        }

        public List<PrivacyProtocol> EncrProtocolValues
        {
            get => Enum.GetValues(typeof(PrivacyProtocol)).Cast<PrivacyProtocol>().ToList();
        }

        private AuthenticationProtocol authProtocol;
        public AuthenticationProtocol AuthProtocol
        {
            get => authProtocol;
            set
            {
                authProtocol = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(AuthProtocol));
            }
        }

        private string authPassword = string.Empty;
        /// <summary>
        /// Used both as the hint text and, on save, in place of a blank password when AuthProtocol
        /// is not None.
        /// </summary>
        private static string defaultAuthPassword = "public";
        public string AuthPassword
        {
            get => authPassword;
            set
            {
                authPassword = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(AuthPassword));
            }
        }

        /// <summary>
        /// Localized hint with the default password substituted as the format argument.
        /// </summary>
        public string AuthPasswordNullText
        {
            get => string.Format(GuiTranslation.Translate("PasswordNullText", ModuleType.MainApp), defaultAuthPassword);
        }

        private PrivacyProtocol encrProtocol;
        public PrivacyProtocol EncrProtocol
        {
            get => encrProtocol;
            set
            {
                encrProtocol = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(EncrProtocol));
            }
        }

        private string encrPassword = string.Empty;
        private static string defaultEncrPassword = "public";
        public string EncrPassword
        {
            get => encrPassword;
            set
            {
                encrPassword = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(EncrPassword));
            }
        }

        public string EncrPasswordNullText
        {
            get => string.Format(GuiTranslation.Translate("PasswordNullText", ModuleType.MainApp), defaultEncrPassword);
        }

        private AuthenticationProtocol authProtocolAdmin;
        public AuthenticationProtocol AuthProtocolAdmin
        {
            get => authProtocolAdmin;
            set
            {
                authProtocolAdmin = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(AuthProtocolAdmin));
            }
        }

        private string authPasswordAdmin = string.Empty;
        /// <summary>
        /// Admin defaults are "private" while the user-level defaults are "public".
        /// </summary>
        private static string defaultAuthPasswordAdmin = "private";
        public string AuthPasswordAdmin
        {
            get => authPasswordAdmin;
            set
            {
                authPasswordAdmin = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(AuthPasswordAdmin));
            }
        }

        public string AuthPasswordAdminNullText
        {
            get => string.Format(GuiTranslation.Translate("PasswordNullText", ModuleType.MainApp), defaultAuthPasswordAdmin);
        }

        private PrivacyProtocol encrProtocolAdmin;
        public PrivacyProtocol EncrProtocolAdmin
        {
            get => encrProtocolAdmin;
            set
            {
                encrProtocolAdmin = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(EncrProtocolAdmin));
            }
        }

        private string encrPasswordAdmin = string.Empty;
        private static string defaultEncrPasswordAdmin = "private";
        public string EncrPasswordAdmin
        {
            get => encrPasswordAdmin;
            set
            {
                encrPasswordAdmin = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(EncrPasswordAdmin));
            }
        }

        public string EncrPasswordAdminNullText
        {
            get => string.Format(GuiTranslation.Translate("PasswordNullText", ModuleType.MainApp), defaultEncrPasswordAdmin);
        }

        /// <summary>
        /// Ten ManagerData instances are created once and never replaced in this class, so bindings
        /// to individual entries stay valid; loading and defaults only overwrite their fields.
        /// </summary>
        public ManagerData[] Managers { get; private set; } = Enumerable.Range(0, MaximumNumberManagers).Select(i => new ManagerData()).ToArray();

        private bool isHeartbeatEnabled;
        public bool IsHeartbeatEnabled
        {
            get => isHeartbeatEnabled;
            set
            {
                isHeartbeatEnabled = value;
                SettingsChanged = true;
                OnPropertyChanged(nameof(IsHeartbeatEnabled));
            }
        }

        /// <summary>
        /// Cleared only at the end of LoadComponentSettings and SaveComponentSettings.
        /// </summary>
        public bool SettingsChanged { get; private set; }

        #region Counters

        private CounterControlVM counterControl;
        /// <summary>
        /// Gets whether or not the counter control is enabled.
        /// <para>(Counter control is enabled when counter control is not null and servers are started)</para>
        /// </summary>
        public bool CounterControlEnabled
        {
            // Re-evaluated on each get; bindings are notified only when CounterControl is
            // replaced.
            get => CounterControl != null && Statics.ItsServersStarted;
        }
        public CounterControlVM CounterControl
        {
            get => counterControl;
            private set
            {
                counterControl = value;
                // CounterControlEnabled depends on this value, so it is re-notified too.
                OnPropertyChanged(nameof(CounterControl));
                OnPropertyChanged(nameof(CounterControlEnabled));
            }
        }

        #endregion

        #region Monitor

        /// <summary>
        /// Gets whether or not the monitor control is enabled.
        /// <para>(Monitor control is enabled when monitor control is not null and servers are started)</para>
        /// </summary>
        public bool MonitorControlEnabled
        {
            get => MonitorControl != null && Statics.ItsServersStarted;
        }
        private SNMPCountersMonitorVM monitorControl;
        public SNMPCountersMonitorVM MonitorControl
        {
            get => monitorControl;
            private set
            {
                monitorControl = value;
                // MonitorControlEnabled depends on this value, so it is re-notified too.
                OnPropertyChanged(nameof(MonitorControl));
                OnPropertyChanged(nameof(MonitorControlEnabled));
            }
        }

        #endregion // monitor

        /// <summary>
        /// Bounds cover the full 16-bit port range.
        /// </summary>
        public const decimal PortNumberRangeMinimum = 0;
        public const decimal PortNumberRangeMaximum = 65535;
        public string SnmpIpAddressAndPortError
        {
            get => GetOutOfRangeErrorTooltip(PortNumberRangeMinimum, PortNumberRangeMaximum);
        }
        /// <summary>
        /// Bounds in the same unit as RefreshInterval.
        /// </summary>
        public const decimal RefreshIntervalRangeMinimum = 1;
        public const decimal RefreshIntervalRangeMaximum = 600;
        public string SnmpRefreshIntervalError
        {
            get => GetOutOfRangeErrorTooltip(RefreshIntervalRangeMinimum, RefreshIntervalRangeMaximum);
        }

        #region Buttons

        private ICommand saveSettingsCommand;
        public ICommand SaveSettingsCommand
        {
            // Created lazily once; its canExecute reads CanSaveSettings on each query.
            get => saveSettingsCommand ?? (saveSettingsCommand = new RelayCommand(SaveComponentSettings, () => CanSaveSettings));
        }
        /// <summary>
        /// Gets a value indicating whether or not the settings can be saved. This serves as a canExecute method for the command.
        /// </summary>
        private bool CanSaveSettings
        {
            get
            {
                // Dirty if any page field changed or any manager entry reports its own change.
                return (SettingsChanged || Managers.Any(m => m.SettingsChanged));
            }
        }

        #endregion

        protected override void OnDispose()
        {
            // Unsubscribing runs on a background worker, so Dispose does not wait for it to
            // finish.
            if (Statics.IWCF_SN != null)
            {
                BWUnSubscribe s = new BWUnSubscribe(EnumNdacServerId.eNdacSnmpNorthbound, NotificationProfile.AllChanges, Statics.UserCookie);
                s.RunWorkerAsync();
            }
            (CounterControl as BaseControl)?.Dispose();
            CounterControl = null;

            MonitorControl?.Dispose();
            MonitorControl = null;

            // Static events hold references to their handlers, so detaching lets this instance be
            // collected and stops Load from running on a disposed view model.
            Statics.DatabaseSelected -= OnDatabaseSelected;
            Statics.ModelLoaded -= OnModelLoaded;
            Statics.ServersStopped -= OnServersStopped;

            base.OnDispose();
        }

        protected override bool Load(bool alreadyLoaded)
        {
            // Handlers are attached only on the first load, because Load is re-run from
            // ModelLoaded and ServersStopped and would otherwise add duplicates.
            if (!alreadyLoaded)
            {
                Statics.DatabaseSelected += OnDatabaseSelected;
                Statics.ModelLoaded += OnModelLoaded;
                Statics.ServersStopped += OnServersStopped;
            }

            // When the SN service interface becomes available, counter and monitor controls are
            // created together, all counters are fetched and change notifications subscribed, both
            // asynchronously.
            if (CounterControl == null &&
                Statics.IWCF_SN != null)
            {
                // Create a counter control for the SNMP Northbound manager
                CounterControl = new CounterControlVM()
                {
                    Mode = CounterControlMode.SnmpNorthboundConfig
                };

                MonitorControl = new SNMPCountersMonitorVM();
                BWGetAllSnmpCounters c = new BWGetAllSnmpCounters(Statics.UserCookie);
                c.RunWorkerAsync();

                // Subscribe for counters
                BWSubscribe s = new BWSubscribe(EnumNdacServerId.eNdacSnmpNorthbound, NotificationProfile.AllChanges, Statics.UserCookie);
                s.RunWorkerAsync();
            }
            else if (CounterControl != null && Statics.IWCF_SN == null)
            {
                CounterControl.Dispose();
                CounterControl = null;

                MonitorControl.Dispose();
                MonitorControl = null;
            }

            // Settings are read only on the first load; later refreshes come from
            // OnDatabaseSelected.
            if (!alreadyLoaded)
            {
                LoadComponentSettings();
            }

            return true;
        }

        private void OnDatabaseSelected(object sender, DatabaseSelectedEventArgs e)
        {
            LoadComponentSettings();
        }
        private void OnModelLoaded(object sender, EventArgs e)
        {
            // Re-runs Load with IsLoaded, so after the first load only the counter and monitor
            // state is reconciled.
            Load(IsLoaded);
        }
        private void OnServersStopped(object sender, EventArgs e)
        {
            Load(IsLoaded);
        }

        /// <summary>
        /// Called when the selected database changes, or when the addon is first loaded.
        /// The settings are reset to their defaults before the stored values are applied.
        /// </summary>
        private void LoadComponentSettings()
        {
            // Defaults are applied first, so any key missing or unparsable in the store keeps its
            // default.
            SetDefaultSettings();

            MethodResult result;
            List<EndPoint> configuredComponents = Statics.IWCF_MBD.GetConfiguredComponents(out result);
            if (!result.Success)
            {
                // Returning here leaves the defaults in place and skips the flag reset at the end,
                // so SettingsChanged stays true from SetDefaultSettings.
                return;
            }

            // SingleOrDefault throws if more than one SN component is configured; none gives null.
            EndPoint snmp = configuredComponents.SingleOrDefault(ep => ep.ComponentType == ComponentType.SN);

            // The service counts as enabled exactly when an SN component exists.
            IsSnmpNorthboundServiceEnabled = (snmp != null);

            if (snmp == null)
            {
                return;
            }

            Dictionary<string, string> compSettings = Statics.IWCF_MBD.GetComponentSettings(snmp.Id, out result);
            if (!result.Success)
            {
                // A failed settings read is treated as an empty store: defaults stay but the
                // service remains enabled.
                compSettings = new Dictionary<string, string>();
            }

            // Each key is applied only if present and parsable; for example "SnmpPortNumber" =
            // "abc" leaves the default 161.
            if (compSettings.ContainsKey("SnmpIpAddress") &&
                IPAddress.TryParse(compSettings["SnmpIpAddress"], out IPAddress ip))
            {
                // Stores the address in IPAddress's normalized text form rather than the raw
                // stored string.
                IpAddress = ip.ToString();
            }

            if (compSettings.ContainsKey("SnmpPortNumber") &&
                int.TryParse(compSettings["SnmpPortNumber"], out int port))
            {
                PortNumber = port;
            }

            if (compSettings.ContainsKey("SnmpRedundantIpAddress") &&
                IPAddress.TryParse(compSettings["SnmpRedundantIpAddress"], out IPAddress secondaryIp))
            {
                RedundantIpAddress = secondaryIp.ToString();
            }

            if (compSettings.ContainsKey("SnmpRedundantPortNumber") &&
                int.TryParse(compSettings["SnmpRedundantPortNumber"], out int secondaryPort))
            {
                RedundantPortNumber = secondaryPort;
            }

            // A stored "30.5" fails int.TryParse and the default 30 is kept.
            if (compSettings.ContainsKey("SnmpRefreshInterval") &&
                int.TryParse(compSettings["SnmpRefreshInterval"], out int refreshInterval))
            {
                RefreshInterval = refreshInterval;
            }

            if (compSettings.ContainsKey("SnmpV2Enabled") &&
                bool.TryParse(compSettings["SnmpV2Enabled"], out bool snmpv2Enabled))
            {
                IsSnmpV2Enabled = snmpv2Enabled;
            }

            // Not parsed; an empty stored value becomes "public" through the setter.
            if (compSettings.ContainsKey("SnmpCommunity"))
            {
                Community = compSettings["SnmpCommunity"];
            }

            if (compSettings.ContainsKey("SnmpV3Enabled") &&
                bool.TryParse(compSettings["SnmpV3Enabled"], out bool snmpv3Enabled))
            {
                IsSnmpV3Enabled = snmpv3Enabled;
            }

            if (compSettings.ContainsKey("SnmpAuthProtocol") &&
                Enum.TryParse(compSettings["SnmpAuthProtocol"], out AuthenticationProtocol authProtocol))
            {
                AuthProtocol = authProtocol;
            }

            if (compSettings.ContainsKey("SnmpAuthPassword"))
            {
                // Passwords are stored encrypted and decrypted here for editing.
                AuthPassword = Encryption.GetDecryptedPassword(compSettings["SnmpAuthPassword"]);
            }

            if (compSettings.ContainsKey("SnmpEncrProtocol") &&
                Enum.TryParse(compSettings["SnmpEncrProtocol"], out PrivacyProtocol encrProtocol))
            {
                EncrProtocol = encrProtocol;
            }

            if (compSettings.ContainsKey("SnmpEncrPassword"))
            {
                EncrPassword = Encryption.GetDecryptedPassword(compSettings["SnmpEncrPassword"]);
            }

            if (compSettings.ContainsKey("SnmpAuthProtocolAdmin") &&
                Enum.TryParse(compSettings["SnmpAuthProtocolAdmin"], out AuthenticationProtocol authProtocolAdmin))
            {
                AuthProtocolAdmin = authProtocolAdmin;
            }

            if (compSettings.ContainsKey("SnmpAuthPasswordAdmin"))
            {
                AuthPasswordAdmin = Encryption.GetDecryptedPassword(compSettings["SnmpAuthPasswordAdmin"]);
            }

            if (compSettings.ContainsKey("SnmpEncrProtocolAdmin") &&
                Enum.TryParse(compSettings["SnmpEncrProtocolAdmin"], out PrivacyProtocol encrProtocolAdmin))
            {
                EncrProtocolAdmin = encrProtocolAdmin;
            }

            if (compSettings.ContainsKey("SnmpEncrPasswordAdmin"))
            {
                EncrPasswordAdmin = Encryption.GetDecryptedPassword(compSettings["SnmpEncrPasswordAdmin"]);
            }

            if (compSettings.ContainsKey("SnmpManagers"))
            {
                // Each tuple is an address and a port.
                List<Tuple<IPAddress, int>> managersList = ComponentSettings.DeserializeManagers(compSettings["SnmpManagers"]);
                // Copies at most ten entries; with 12 stored, only the first 10 are used.
                for (int i = 0, count = Math.Min(managersList.Count, MaximumNumberManagers); i < count; i++)
                {
                    Managers[i].IpAddress = managersList[i].Item1.ToString();
                    Managers[i].PortNumber = managersList[i].Item2;
                }
                // Clears slots after the stored entries; with 3 stored, slots 3 to 9 are emptied,
                // and with 10 or more none are.
                for (int i = managersList.Count; i < MaximumNumberManagers; i++)
                {
                    Managers[i].IpAddress = string.Empty;
                    Managers[i].PortNumber = 0;
                }
            }

            if (compSettings.ContainsKey("SnmpHeartbeatEnabled") &&
                bool.TryParse(compSettings["SnmpHeartbeatEnabled"], out bool heartbeatEnabled))
            {
                IsHeartbeatEnabled = heartbeatEnabled;
            }

            // User has not made any changes yet
            SettingsChanged = false;
            // Each ManagerData keeps its own flag, read by CanSaveSettings, so each is cleared as
            // well.
            foreach (ManagerData m in Managers)
            {
                m.SettingsChanged = false;
            }
        }

        private void SetDefaultSettings()
        {
            // Loopback address and port 161, the standard SNMP agent port, are the defaults.
            IpAddress = IPAddress.Loopback.ToString();
            PortNumber = 161;
            RedundantIpAddress = string.Empty;
            RedundantPortNumber = 161;
            RefreshInterval = 30;

            IsSnmpV2Enabled = true;
            Community = "public";

            IsSnmpV3Enabled = false;
            AuthProtocol = AuthenticationProtocol.Sha;
            AuthPassword = string.Empty;
            EncrProtocol = PrivacyProtocol.Aes128;
            EncrPassword = string.Empty;

            AuthProtocolAdmin = AuthenticationProtocol.Sha;
            AuthPasswordAdmin = string.Empty;
            EncrProtocolAdmin = PrivacyProtocol.Aes128;
            EncrPasswordAdmin = string.Empty;

            // All ten manager slots start empty.
            foreach (ManagerData m in Managers)
            {
                m.IpAddress = string.Empty;
                m.PortNumber = 0;
            }
            IsHeartbeatEnabled = false;
        }

        /// <summary>
        /// Save the component's settings.
        /// </summary>
        private void SaveComponentSettings()
        {
            // Validation runs only when the service is enabled; disabling proceeds to removal even
            // with invalid fields.
            if (IsSnmpNorthboundServiceEnabled &&
                !CheckSettingsValid())
            {
                return;
            }

            MethodResult result;
            List<EndPoint> configuredComponents = Statics.IWCF_MBD.GetConfiguredComponents(out result);
            if (!result.Success)
            {
                return;
            }

            EndPoint snmp = configuredComponents.SingleOrDefault(ep => ep.ComponentType == ComponentType.SN);

            if (IsSnmpNorthboundServiceEnabled &&
                snmp == null)
            {
                // A license is consumed only if the component was added; the license call's own
                // result is discarded.
                snmp = Statics.IWCF_MBD.AddComponent(1, ComponentType.SN, out result);
                if (result.Success)
                {
                    Statics.IWCF_LM.ConsumeLicense(LicenseType.SnmpNorthbound, null, true, Statics.UserCookie, out _);
                }
            }
            else if (!IsSnmpNorthboundServiceEnabled &&
                snmp != null)
            {
                Statics.IWCF_MBD.RemoveComponent(snmp.Id, out result);
                // Setting snmp to null makes the settings block below skip writing.
                snmp = null;

                if (result.Success)
                {
                    Statics.IWCF_LM.ReleaseLicense(LicenseType.SnmpNorthbound, null, Statics.UserCookie, out _);
                }
            }

            // result comes from the last service call made: the listing, the add or the remove.
            // For example, enabled with an existing component leaves the listing's result, so
            // settings are written.
            if (result.Success &&
                snmp != null)
            {
                // The whole dictionary is written each time, not only changed keys.
                Dictionary<string, string> compSettings = new Dictionary<string, string>
                {
                    { "SnmpIpAddress", IpAddress },
                    { "SnmpPortNumber", PortNumber.ToString() },
                    { "SnmpRedundantIpAddress", RedundantIpAddress },
                    { "SnmpRedundantPortNumber", RedundantPortNumber.ToString() },
                    { "SnmpRefreshInterval", RefreshInterval.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                    { "SnmpV2Enabled", IsSnmpV2Enabled.ToString() },
                    { "SnmpCommunity", Community },
                    { "SnmpV3Enabled", IsSnmpV3Enabled.ToString() },
                    { "SnmpAuthProtocol", AuthProtocol.ToString() },
                    { "SnmpAuthPassword", Encryption.GetEncryptedPassword(AuthProtocol != AuthenticationProtocol.None && string.IsNullOrWhiteSpace(AuthPassword) ? defaultAuthPassword : AuthPassword) },
                    { "SnmpEncrProtocol", EncrProtocol.ToString() },
                    { "SnmpEncrPassword", Encryption.GetEncryptedPassword(EncrProtocol != PrivacyProtocol.None && string.IsNullOrWhiteSpace(EncrPassword) ? defaultEncrPassword : EncrPassword) },
                    { "SnmpAuthProtocolAdmin", AuthProtocolAdmin.ToString() },
                    { "SnmpAuthPasswordAdmin", Encryption.GetEncryptedPassword(AuthProtocolAdmin != AuthenticationProtocol.None && string.IsNullOrWhiteSpace(AuthPasswordAdmin) ? defaultAuthPasswordAdmin : AuthPasswordAdmin) },
                    { "SnmpEncrProtocolAdmin", EncrProtocolAdmin.ToString() },
                    { "SnmpEncrPasswordAdmin", Encryption.GetEncryptedPassword(EncrProtocolAdmin != PrivacyProtocol.None && string.IsNullOrWhiteSpace(EncrPasswordAdmin) ? defaultEncrPasswordAdmin : EncrPasswordAdmin) },
                    { "SnmpManagers", ComponentSettings.SerializeManagers(Managers.Select(m => m.ToTuple()).Where(t => t != null).ToList()) },
                    { "SnmpHeartbeatEnabled", IsHeartbeatEnabled.ToString() }
                };
                Statics.IWCF_MBD.AddOrUpdateComponentSettings(snmp.Id, compSettings, out result);
            }

            // Only the first error's text is shown.
            if (!result.Success)
            {
                DXMessageBox.Show(
                    result.Errors[0].ErrorText,
                    GuiTranslation.Translate("SaveSettingsFailed", ModuleType.MainApp),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            else if (Statics.ItsServersStarted ||
                     Statics.ItsServersStartingStopping)
            {
                DXMessageBox.Show(
                    GuiTranslation.Translate("RestartMessage", ModuleType.MainApp),
                    GuiTranslation.Translate("SaveSuccess"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }

            // Changes were just saved, no need to save - at least without more changes being made
            SettingsChanged = false;
            // Reached on the failure path too, so Save becomes unavailable until another edit.
            foreach (ManagerData m in Managers)
            {
                m.SettingsChanged = false;
            }
        }

        /// <summary>
        /// Check that all settings are valid before saving.
        /// </summary>
        /// <returns>boolean indicating whether or not the settings are valid</returns>
        private bool CheckSettingsValid()
        {
            // At least one SNMP version must be enabled.
            if (!IsSnmpV2Enabled &&
                !IsSnmpV3Enabled)
            {
                DXMessageBox.Show(
                    GuiTranslation.Translate("SnmpV2NorV3Enabled", ModuleType.MainApp),
                    GuiTranslation.Translate("SnmpSaveSettingsFailed", ModuleType.MainApp),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            // All-zero and broadcast IPv4 addresses are rejected; IPv6 addresses have 16 bytes and
            // never match these arrays.
            var zeroIpAddress = new byte[] { 0, 0, 0, 0 };
            var broadcastIpAddress = new byte[] { 255, 255, 255, 255 };
            // The main address is required and must parse.
            if (string.IsNullOrWhiteSpace(IpAddress) ||
                !IPAddress.TryParse(IpAddress, out IPAddress ip) ||
                ip.GetAddressBytes().SequenceEqual(zeroIpAddress) ||
                ip.GetAddressBytes().SequenceEqual(broadcastIpAddress))
            {
                DXMessageBox.Show(
                    GuiTranslation.Translate("SnmpInvalidIpAddress", ModuleType.MainApp),
                    GuiTranslation.Translate("SnmpSaveSettingsFailed", ModuleType.MainApp),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            // && binds tighter than ||: a blank value passes because ip still holds the main
            // address already accepted, and a parse failure returns before ip is used.
            if (!string.IsNullOrWhiteSpace(RedundantIpAddress) && !IPAddress.TryParse(RedundantIpAddress, out ip) ||
                ip.GetAddressBytes().SequenceEqual(zeroIpAddress) ||
                ip.GetAddressBytes().SequenceEqual(broadcastIpAddress))
            {
                DXMessageBox.Show(
                    GuiTranslation.Translate("SnmpInvalidRedundantIpAddress", ModuleType.MainApp),
                    GuiTranslation.Translate("SnmpSaveSettingsFailed", ModuleType.MainApp),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
            foreach (ManagerData m in Managers)
            {
                // Same pattern per manager: a blank slot passes because ip still holds an address
                // parsed earlier, and an unparsable entry fails immediately.
                if (!string.IsNullOrWhiteSpace(m.IpAddress) && !IPAddress.TryParse(m.IpAddress, out ip) ||
                    ip.GetAddressBytes().SequenceEqual(zeroIpAddress) ||
                    ip.GetAddressBytes().SequenceEqual(broadcastIpAddress))
                {
                    DXMessageBox.Show(
                        GuiTranslation.Translate("SnmpInvalidManagerIpAddress", ModuleType.MainApp),
                        GuiTranslation.Translate("SnmpSaveSettingsFailed", ModuleType.MainApp),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Minimum and maximum are passed as format arguments to the translated template.
        /// </summary>
        private static string GetOutOfRangeErrorTooltip(decimal minimum, decimal maximum)
        {
            return string.Format(GuiTranslation.Translate($"OutOfRangeErrorTooltip", ModuleType.MainApp), minimum, maximum);
        }
    }
}
