/*
 * Runs the dashboard mini-app. It builds the grouped tiles, connects the GUI to the boot daemon
 * and then to the user, database and license managers, and keeps the tiles' texts, colors, enabled
 * state and alarm flags in step with what those servers report. Load fills the tiles and the alarm
 * table, starts the user-event timer and calls DashBoardLoaded. InitializeDashboard then pings the
 * boot daemon on a worker thread and passes the outcome to BootDaemonPing, which re-posts itself
 * to the dispatcher. After a successful ping, a status-polling thread feeds UpdateStatus.
 * UpdateStatus moves the dashboard between the servers-started and servers-not-started states, and
 * the started state creates the remaining service clients and starts a watchdog thread that keeps
 * pinging them. Server callbacks are queued and drained by the polling thread or a timer, and the
 * proxies and flags shared through Statics are disposed and replaced in a fixed order before
 * reuse.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.DatabaseServer;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.IocContainer;
using BELROBEX.UserManagement;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using SubscriptionProfile = BELROBEX.GUIModel.SubscriptionProfile;

namespace BELROBEX.EvveLia
{
    public class DashBoardVM : MiniAppVM, IViewModelUpdate
    {
        /// <summary>
        /// Upper limit on large-network windows open at once. It matches the four LargeNetwork1..4
        /// mini-app values and the four numbered buttons that StartLargeNetworkVwMiniApp and
        /// LnmMiniAppClosed keep in step.
        /// </summary>
        private const int MAX_LNM_COUNT = 4;

        /// <summary>
        /// One tile collection per dashboard group, bound by the view. FillItems adds to them once,
        /// skipping mini-apps that are not available in large-network mode. IsMiniAppTilePresent
        /// searches them to decide whether a saved mini-app may be reopened, and
        /// CheckTileUserRights walks them to refresh enabled state.
        /// </summary>
        private readonly ObservableCollection<TileItemVM> configurationItems = new ObservableCollection<TileItemVM>();

        private readonly ObservableCollection<TileItemVM> viewMonitorItems = new ObservableCollection<TileItemVM>();

        private readonly ObservableCollection<TileItemVM> administrationItems = new ObservableCollection<TileItemVM>();

        private readonly ObservableCollection<TileItemVM> toolsItems = new ObservableCollection<TileItemVM>();

        /// <summary>
        /// FillItems adds no tiles to this group, but IsMiniAppTilePresent still searches it.
        /// </summary>
        private readonly ObservableCollection<TileItemVM> otnItems = new ObservableCollection<TileItemVM>();

        /// <summary>
        /// Connection settings fetched from the boot daemon when the user-database dialog opens.
        /// They are handed to that dialog's view model as its starting point.
        /// </summary>
        private DbSettings dbSettings;

        /// <summary>
        /// Filled with the chosen server and password by UserDatabaseCreate or SelectUserDatabase.
        /// ConnectWithUserManager then passes it to the boot daemon through SetUserRepository.
        /// </summary>
        private DbSettings userDbSettings;
        /// <summary>
        /// Last daemon status that UpdateStatus handled; it starts as Stopped.
        /// GotoDashBoardState_LogonOk forces it to Failed, so the next comparison against a real
        /// status counts as a change and is logged.
        /// </summary>
        private Status prevStatus = Status.Stopped;
        /// <summary>
        /// True until UpdateStatus has handled its first non-running status. This lets a first
        /// status equal to prevStatus, such as Stopped at startup, still reach
        /// GotoDashBoardState_ServersNotStarted.
        /// </summary>
        private bool firstStatusUpdate = true;
        /// <summary>
        /// Per-mini-app alarm flags. The application as a whole is reported in alarm while any
        /// entry is true. FillAlarmDictionary fills it with every Enum_MiniApp value.
        /// </summary>
        private readonly ThreadsafeDictionary<Enum_MiniApp, bool> miniAppAlarmDict = new ThreadsafeDictionary<Enum_MiniApp, bool>();
        /// <summary>
        /// Addresses of measured but not yet configured (promotable) nodes, cards and links. Its
        /// counts drive the discovery tile texts and its alarm color through UpdateDCNTile.
        /// </summary>
        private readonly ThreadsafeList<Address> measuredNotConfiguredElements = new ThreadsafeList<Address>();
        /// <summary>
        /// Status callbacks from the boot daemon are queued here. The polling thread of
        /// StartPinging dequeues one per pass, so UpdateStatus runs on that thread and not on the
        /// callback thread.
        /// </summary>
        private ConcurrentQueue<ServerStatus> statusUpdateQueue = new ConcurrentQueue<ServerStatus>();
        /// <summary>
        /// Guards DashBoardLoaded so InitializeDashboard runs only once for this instance.
        /// </summary>
        private bool alreadyLoaded;
        /// <summary>
        /// Set while GotoDashBoardState_ServersNotStarted tears the GUI down. Calls that arrive in
        /// the meantime are ignored.
        /// </summary>
        private bool stoppingGui;
        /// <summary>
        /// Tile view models created by FillItems. They are kept as fields so that status handlers
        /// can change texts, colors, icons and enabled state directly, even for tiles not added to
        /// a visible group.
        /// </summary>
        private TileItemVM networkHardWareConfigTileVM;
        private TileItemVM servicesConfigTileVM;
        private TileItemVM viewsConfigTileVM;
        private TileItemVM dcnConfigTileVM;
        private TileItemVM protocolsConfigTileVM;
        private TileItemVM protocolsMonitorTileVM;
        private TileItemVM alarmViewTileVM;
        private TileItemVM eventLogViewTileVM;
        private TileItemVM networkViewTileVM;
        private TileItemVM largeNetworkViewTileVM;
        private TileItemVM oamViewTileItemVM;
        private TileItemVM assuranceViewTileVM;
        private TileItemVM databaseAdminTileVM;
        private TileItemVM systemAdminTileVM;
        private TileItemVM usersAdminTileVM;
        private TileItemVM licensesAdminTileVM;
        private TileItemVM downloadToolTileVM;
        private TileItemVM inventoryToolTileVM;
        private TileItemVM addonsToolTileVM;
        private TileItemVM advancedToolTileVM;
        private TileItemVM helpToolTileVM;
        /// <summary>
        /// The dashboard starts logged off: only logon is offered until GotoDashBoardState_LogonOk
        /// swaps both flags.
        /// </summary>
        private bool logoffButtonEnabled = false;
        private bool logonButtonEnabled = true;
        /// <summary>
        /// Prevents a second client and model initialization while
        /// GotoDashBoardState_ServersStarted is already doing one.
        /// </summary>
        private bool guiModelInitializing;
        /// <summary>
        /// Watchdog thread running CheckWCFConnections. StartCheckingWCF creates it only while this
        /// is null, and StopCheckingWCF sets it back to null.
        /// </summary>
        private Thread checkWCFThread = null;
        /// <summary>
        /// Loop flag of CheckWCFConnections. The thread sets it to true itself, and StopCheckingWCF
        /// sets it to false.
        /// </summary>
        private bool threadRunning;
        /// <summary>
        /// User-manager callbacks are turned into command objects and queued here. um_eventTimer
        /// drains them, so the WCF callback threads only enqueue.
        /// </summary>
        private readonly ConcurrentQueue<UM_WCF_Command_Object> umEventQueue = new ConcurrentQueue<UM_WCF_Command_Object>();
        /// <summary>
        /// Thread-pool timer created in Load that drains umEventQueue. Its first tick comes after 2
        /// s and then every 100 ms.
        /// </summary>
        private Timer um_eventTimer = null;
        /// <summary>
        /// Serial key read from the license manager in ConnectToLicenseManagerLicenses. The About
        /// window shows it, and it also gates an extra image there.
        /// </summary>
        private string serialKey;
        /// <summary>
        /// Combines each alarm server's alarm count and highest severity into totals for the alarm
        /// tile. ConnectToAlarmServer recreates it, dropping older figures.
        /// </summary>
        private AlarmSeverityAggregator alarmSeverityAggregator = new AlarmSeverityAggregator();

        /// <summary>
        /// Translation keys for tile headers. FillItems uses them when creating the tiles, and
        /// UpdateTileHeaders uses them again after a language change. The protocols configuration
        /// and protocols monitor tiles share the same key text.
        /// </summary>
        private static string headerhelptooltilekey = "Help";
        private static string headeraddonstooltilekey = "AddOns";
        private static string headerinventorytooltilekey = "Inventory";
        private static string headeradvancedtooltilekey = "Advanced";
        private static string headerdownloadtooltilekey = "Download";
        private static string headeralarmviewtilekey = "Alarms";
        private static string headerassuranceviewtilekey = "Assurance";
        private static string headereventlogviewtilekey = "Events";
        private static string headeroamviewtilekey = "Oam";
        private static string headerlargenetworkviewtilekey = "Large Network";
        private static string headernetworkviewtilekey = "Network";
        private static string headerprotocolsconfigtilekey = "Protocols";
        private static string headerprotocolsmonitortilekey = "Protocols";
        private static string headerviewsconfigtilekey = "Layouts";
        private static string headerservicesconfigtilekey = "Connections";
        private static string headernetworkhardwareconfigtilekey = "Network Hardware";
        private static string headerdnconfigtilekey = "Discovery";
        private static string headerlicensesadmintilekey = "Licenses";
        private static string headerusersadmintilekey = "Users";
        private static string headersystemadmintilekey = "Servers";
        private static string headerdatabaseadmintilekey = "Database";
        /// <summary>
        /// Loop flag and single-start guard of the status-polling thread created by StartPinging.
        /// </summary>
        private bool isPinging = false;
        private Thread pingThread;
        /// <summary>
        /// True while the latest status reported a redundancy problem. While set, the system tile
        /// shows the redundancy error text instead of the daemon status, and GuiModelLoaded keeps
        /// the alarm color.
        /// </summary>
        private bool redundancyErrors = false;
        /// <summary>
        /// Counts transitions into Unreachable seen by UpdateStatus. When it reaches
        /// maxUnreachables (5), the dashboard enters the servers-not-started state. It resets when
        /// another non-running status is handled.
        /// </summary>
        private int unreachableCount = 0;
        private readonly int maxUnreachables = 5;
        /// <summary>
        /// Loop flag and single-start guard of the IP reachability thread in StartIpPinging. It is
        /// cleared after the first failed ping, which ends that thread.
        /// </summary>
        private bool isIpPinging = false;
        private Thread ipPingThread;
        /// <summary>
        /// Last untranslated status key and its module for the system tile. UpdateTileUpperTexts
        /// replays them after a language change so the text is translated again.
        /// </summary>
        private string statusForGui;
        private ModuleType moduleType;
        /// <summary>
        /// Last raw numbers and flags shown on the tiles, stored by the SetUpperRight... methods.
        /// They exist so UpdateTileUpperTexts can rebuild every translated tile text for a new
        /// language.
        /// </summary>
        private int amountOfEvents = 0;
        private int amountOfAlarms = 0;
        private int deviceCount = 0;
        private int linkCount = 0;
        private int amountOfRunningMeasurements = 0;
        private int amountOfFailedMeasurements = 0;
        /// <summary>
        /// Null means the license state is not known yet. It is treated like a found license file,
        /// so no warning text is shown.
        /// </summary>
        private bool? licenseFileFound = null;
        /// <summary>
        /// Last database tile text or key and whether it must be translated. Both are kept for
        /// retranslation on a language change.
        /// </summary>
        private string textKeyDatabaseAdmin;
        private bool textKeyDatabaseAdminNeedsToBeTranslated;
        /// <summary>
        /// Readable names for the flag passed to UpdateMiniAppAlarmDict.
        /// </summary>
        private const bool InAlarm = true;
        private const bool NoAlarm = false;
        /// <summary>
        /// Counts calls to ConnectionWithServersFailed. Only the first call shows the shutdown
        /// dialog; later calls return at once.
        /// </summary>
        private int shutdownQuestionWindowOpenCounter = 0;
        private bool shutdownQuestionWindowOpen = false;
        /// <summary>
        /// Commands created lazily by their properties on first binding and then reused.
        /// </summary>
        private ICommand logonLogoffCommand;
        private ICommand aboutCommand;
        private ICommand keyDownCommand;

        /// <summary>
        /// Delegate types used to re-post a method to the dispatcher with BeginInvoke when it is
        /// called from a worker thread.
        /// </summary>
        private delegate void PerformAutoLogonDelegate();

        private delegate void ConnectionWithServersFailedDelegate(string message, string title);

        private delegate void IpPingFailedDelegate();

        /// <summary>
        /// Raised by the polling thread for each status it takes. Load subscribes UpdateStatus, so
        /// handlers run on that polling thread.
        /// </summary>
        public delegate void ServerStatusChangeDelegate(ServerStatus status);

        public event ServerStatusChangeDelegate ServerStatusChangeEvent;

        private delegate bool ShowCreateUserDatabaseDelegate();

        /// <summary>
        /// Read-only access for binding. The collection instance never changes, only its contents.
        /// </summary>
        public ObservableCollection<TileItemVM> ConfigurationItems
        {
            get { return configurationItems; }
        }

        public ObservableCollection<TileItemVM> ViewMonitorItems
        {
            get { return viewMonitorItems; }
        }

        public ObservableCollection<TileItemVM> OTNItems
        {
            get{return otnItems;}
        }

        public ObservableCollection<TileItemVM> AdministrationItems
        {
            get { return administrationItems; }
        }


        public ObservableCollection<TileItemVM> ToolsItems
        {
            get { return toolsItems; }
        }

        /// <summary>
        /// Translated on every read, so raising PropertyChanged for these labels
        /// (UpdateTitleLabels) is enough to show a new language.
        /// </summary>
        public string LabelConfiguration
        {
            get { return GuiTranslation.Translate("DashboardConfiguration", ModuleType.Dashboard).ToUpper(); }
        }

        public string LabelViewMonitor
        {
            get { return GuiTranslation.Translate("DashboardViewMonitor", ModuleType.Dashboard).ToUpper(); }
        }

        public string LabelAdministration
        {
            get { return GuiTranslation.Translate("DashboardAdministration", ModuleType.Dashboard).ToUpper(); }
        }

        public string LabelTools
        {
            get { return GuiTranslation.Translate("DashboardTools", ModuleType.Dashboard).ToUpper(); }
        }

        public string LabelCustom
        {
            get { return GuiTranslation.Translate("DashboardCustom", ModuleType.Dashboard).ToUpper(); }
        }

        /// <summary>
        /// Button captions, translated on read and refreshed through UpdateToolTips after a
        /// language change.
        /// </summary>
        public string DashBoardLogonButton
        {
            get { return GuiTranslation.Translate("DashBoardLogonButton", ModuleType.Dashboard).ToUpper(); }
        }

        public string DashBoardLogoffButton
        {
            get { return GuiTranslation.Translate("DashBoardLogoffButton", ModuleType.Dashboard).ToUpper(); }
        }

        public string DashBoardAboutButton
        {
            get { return GuiTranslation.Translate("DashBoardAboutButton", ModuleType.Dashboard).ToUpper(); }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool LogonButtonEnabled
        {
            get
            {
                return logonButtonEnabled;
            }

            set
            {
                logonButtonEnabled = value;
                this.OnPropertyChanged("LogonButtonEnabled");
            }
        }

        public bool LogoffButtonEnabled
        {
            get
            {
                return logoffButtonEnabled;
            }

            set
            {
                logoffButtonEnabled = value;
                this.OnPropertyChanged("LogoffButtonEnabled");
            }
        }

        /// <summary>
        /// Resolved from the IoC container on each access rather than cached in a field.
        /// </summary>
        private IRouteTableHelper RouteTableHelper { get { return IoContainer.Container.GetInstanceOf<IRouteTableHelper>(); } }

        /// <summary>
        /// Set after new generic device files were saved. BootDaemonPing then skips the logon
        /// screen, because a restart question has already been posted.
        /// </summary>
        private bool RestartNeeded { get; set; }

        //=================================================================================================================================
        public DashBoardVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            // Identifies this view model as the dashboard mini-app to the base class and to the
            // app interface.
            MiniAppType = Enum_MiniApp.MiniApp_DashBoard;
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "MiniAppVM constructor {0}", this.MiniAppType);
            // Marks the GUI model as absent until the servers-started path creates it.
            // CheckTileUserRights, Subscribe and OnDispose all read this flag.
            Statics.ItsIModelIsNull = true;
            // Copies connection settings from the application config into Statics. Boolean
            // settings count as false when missing, except ConnectedToMaster, which counts as
            // true, so a fresh configuration first tries the master address.
            Statics.MasterBootDaemonIpAddress = AppConfig.Load().GetAppSetting("ServerIp");
            string remote = AppConfig.Load().GetAppSetting("XtranNetworkUsed");
            Statics.IsRemoteGuiOverXtranNetwork = !String.IsNullOrEmpty(remote) && Convert.ToBoolean(remote);
            Statics.MasterBootDaemonRedundantIpAddress = AppConfig.Load().GetAppSetting("RedundantServerIp");
            string redundant = AppConfig.Load().GetAppSetting("RedundantUsed");
            Statics.IsRedundantSetupUsed = !String.IsNullOrEmpty(redundant) && Convert.ToBoolean(redundant);
            string connectedToMaster = AppConfig.Load().GetAppSetting("ConnectedToMaster");
            Statics.IsConnectedToMaster = string.IsNullOrEmpty(connectedToMaster) || Convert.ToBoolean(connectedToMaster);
            Statics.MasterBootDaemonIpAddressBackupDcn = AppConfig.Load().GetAppSetting("ServerIpRedundantDiscoveryPoint");
            Statics.MasterBootDaemonRedundantIpAddressBackupDcn = AppConfig.Load().GetAppSetting("RedundantServerIpRedundantDiscoveryPoint");
            Statics.NodeIpAddress = AppConfig.Load().GetAppSetting("NodeIpAddress");
            string dcnBackup = AppConfig.Load().GetAppSetting("RedundantDiscoveryPointUsed");
            Statics.IsBackupDcnSetupUsed = !String.IsNullOrEmpty(dcnBackup) && Convert.ToBoolean(dcnBackup);
            string numberOfPropertyWindows = AppConfig.Load().GetAppSetting("NumberPropertyWindows");
            // Uses 3 property windows when the setting is empty. Any other value goes through
            // Convert.ToInt32.
            Statics.NumberPropertyWindows = string.IsNullOrEmpty(numberOfPropertyWindows) ? 3 : Convert.ToInt32(numberOfPropertyWindows);

        }

        //=================================================================================================================================
        protected override bool Load(bool alreadyLoaded)
        {
            // The base passes true when the view was loaded before. Nothing is rebuilt then, so
            // tiles, the alarm table and the timer are created only once.
            if (alreadyLoaded)
                return true;

            // Tiles must exist first: the alarm handling, the timer's handlers and DashBoardLoaded
            // all write to the tile fields.
            FillItems(AppInterface.LnmMode);

            FillAlarmDictionary();

            // The AutoResetEvent is only passed as timer state; um_EventTimer_Elapsed does not use
            // it.
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            TimerCallback tcb = new TimerCallback(um_EventTimer_Elapsed);
            um_eventTimer = new Timer(tcb, autoEvent, 2000, 100);

            // Must be subscribed before StartPinging runs, because the polling thread raises
            // ServerStatusChangeEvent without checking for handlers.
            ServerStatusChangeEvent += UpdateStatus;
            DashBoardLoaded();

            // Reports success whatever happens later. Connection problems surface through dialogs
            // and tile states instead.
            return true; //Success always true
        }
        //=================================================================================================================================
        ~DashBoardVM()
        {
            // Hands over to the base disposal with disposing set to false.
            Dispose(false);
        }

        //=================================================================================================================================
        protected override void OnDispose()
        {
            // Stops model notifications and the watchdog thread first, because both use proxies
            // that are disposed below.
            UnSubscribe();
            StopCheckingWCF();
            // ItsIModelIsNull tells whether ItsIModel holds a live model.
            if (!Statics.ItsIModelIsNull)
            {
                Statics.ItsIModel.Dispose();
            }
            if (Statics.IWCF_MBD != null)
            {
                Statics.IWCF_MBD.Dispose();
            }
            // With a logged-on user, the table-layout user id is saved and the session is logged
            // off. Then the subscription is ended, the callback handlers are detached and the
            // proxy is disposed.
            if (Statics.IWCF_UM != null)
            {
                MethodResult result;
                if (Statics.UserCookie != null)
                {
                    AppInterface.SaveUserIdForTableLayout();
                    Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);
                }
                Statics.IWCF_UM.Unsubscribe(NotificationProfile.AllChanges, Statics.UserCookie, out result);
                Statics.IWCF_UM.UserAddedEvent -= this.IWCF_UM_UserAddedEvent;
                Statics.IWCF_UM.UserDeletedEvent -= this.IWCF_UM_UserDeletedEvent;
                Statics.IWCF_UM.UserModifiedEvent -= this.IWCF_UM_UserModifiedEvent;
                Statics.IWCF_UM.UserLoggedOffEvent -= this.IWCF_UM_UserLoggedOffEvent;
                Statics.IWCF_UM.TriggerKeepSessionAliveEvent -= this.IWCF_UM_TriggerKeepSessionAliveEvent;
                Statics.IWCF_UM.Dispose();
            }

            // Stops the timer that drains user-manager events.
            if (um_eventTimer != null)
            {
                um_eventTimer.Dispose();
            }

            // The status-polling thread and the IP ping thread are aborted rather than signalled
            // through their flags. The IP ping thread exists only if StartIpPinging was called.
            if (pingThread != null)
            {
                pingThread.Abort();
            }

            if (ipPingThread != null)
            {
                ipPingThread.Abort();
            }
        }

        //=================================================================================================================================
        #region Manage miniApps

        private void StartDcnMiniApp()
        {
            // Tile click actions passed to TileItemVM in FillItems. Each one only asks the app
            // interface to show its mini-app.
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_DCN);
        }

        private void StartUsersMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Users);
        }

        private void StartLicensesMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Licenses);
        }

        private void StartInventoryMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Inventory);
        }

        private void StartEqMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Equipment);
        }

        private void StartServMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Services);
        }

        private void StartConfViewsMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_ConfigViews);
        }

        private void StartProtocolsConfigMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Protocols);
        }

        private void StartProtocolsMonitorMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_ProtocolsMonitor);
        }

        private void StartNetworkVwMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Network);
        }

        /// <summary>
        /// Actions of the four numbered buttons on the large-network tile. Each brings its own
        /// instance forward.
        /// </summary>
        private void ShowLNM1MiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork1);
        }

        private void ShowLNM2MiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork2);
        }

        private void ShowLNM3MiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork3);
        }

        private void ShowLNM4MiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork4);
        }

        private void StartLargeNetworkVwMiniApp()
        {
            // Open large-network instances are found by checking whether the mini-app name
            // contains the large-network prefix, compared in lower case.
            var openLNMs = AppInterface.GetAllOpenMiniApps().AsQueryable().Where(x => x.ToString().ToLower().Contains("miniapp_largenetwork")).ToList();
            // The buttons are first synced with what is really open, so the button of an instance
            // closed elsewhere disappears.
            largeNetworkViewTileVM.Button1Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork1);
            largeNetworkViewTileVM.Button2Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork2);
            largeNetworkViewTileVM.Button3Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork3);
            largeNetworkViewTileVM.Button4Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork4);

            // Opens the lowest-numbered free instance and shows its button. Example: with
            // instances 1 and 3 open, the count is 2 < 4; 1 is taken and 2 is free, so instance 2
            // opens. With all four open, a message is shown instead.
            if (openLNMs.Count < MAX_LNM_COUNT)
            {
                if (!openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork1))
                {
                    AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork1);
                    largeNetworkViewTileVM.Button1Visible = true;
                }
                else if (!openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork2))
                {
                    AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork2);
                    largeNetworkViewTileVM.Button2Visible = true;
                }
                else if (!openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork3))
                {
                    AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork3);
                    largeNetworkViewTileVM.Button3Visible = true;
                }
                else if (!openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork4))
                {
                    AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork4);
                    largeNetworkViewTileVM.Button4Visible = true;
                }
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("MaxLnmsReached", ModuleType.Dashboard),
                    GuiTranslation.Translate("MaxLnmsReachedTitle", ModuleType.Dashboard),
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void StartAdvancedMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Advanced);
        }

        private void StartAddonsMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Addons);
        }

        private void StartHelpMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Help);
        }

        private void StartBdMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_BootDaemon);
        }

        private void StartDatabaseMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Database);
        }

        private void StartAlMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Alarm);
        }

        private void StartOamCommandMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Oam);
        }

        private void StartEventMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_EventLog);
        }

        private void StartAssuranceMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_Assurance);
        }

        #endregion

        //=================================================================================================================================
        public ICommand LogonLogoffCommand
        {
            get
            {
                // The command is created on first use and reused afterwards.
                if (logonLogoffCommand == null)
                {
                    logonLogoffCommand = new RelayCommand(() => this.LogonLogoff());
                }

                return logonLogoffCommand;
            }
        }

        private void StartDLMiniApp()
        {
            AppInterface.ShowMiniApp(Enum_MiniApp.MiniApp_DownLoad);
        }

        //=================================================================================================================================
        public ICommand AboutCommand
        {
            get
            {
                // Created on first use and reused afterwards.
                return aboutCommand ?? (aboutCommand = new RelayCommand(this.AboutCommandPressed));
            }
        }

        private void AboutCommandPressed()
        {
            // Version info is read from the file of the executing assembly.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            BitmapImage logo = ImageHelpMethods.LoadImage(Statics.Brand.GetImageUriCompanyLogo());
            NdacAboutControlViewModel about = new NdacAboutControlViewModel(fileVersionInfo, logo, this.serialKey);
            // The extra image is enabled only when a serial key was read and the current user name
            // equals one fixed name, compared case-insensitively.
            if (this.serialKey != null)
            {
                about.DarumaImageVisible = this.AppInterface.CurrentUserName.Equals("daruma", StringComparison.OrdinalIgnoreCase);
            }

            // A fixed-size tool window with a single OK button level.
            ToolWindowViewModel viewModel = new ToolWindowViewModel(GuiTranslation.Translate("TXCareInfo", ModuleType.MainApp), about, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            viewModel.OKButtonVisible = false;
            viewModel.AddButtonsLevel(string.Empty, false, false, GuiTranslation.Translate("ButtonOK"), true, true);
            // After the window is shown, each open mini-app's docking state is written to the log.
            // Floating ones also get their position and size.
            viewModel.ShowWindow();
            // Any exception raised while logging is swallowed, so the About action itself never
            // fails.
            try
            {
                if (Statics.ItsServersStarted)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "          TxCare Windows information");
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "---------------------------------------------");
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Open MiniApps:");
                    MethodResult result = MethodResult.OK;

                    List<Enum_MiniApp> openMiniApps = this.AppInterface.GetAllOpenMiniApps();

                    foreach (var miniAppType in openMiniApps)
                    {
                        var vm = this.AppInterface.GetMiniAppVM(miniAppType);
                        bool isFloating;
                        Size size;
                        Point point;
                        this.AppInterface.GetMiniAppInfo(miniAppType, out isFloating, out size, out point);
                        if (isFloating)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "   - {0}, floating, Position {1}, Size {2}", miniAppType.ToString(), point, size);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "   - {0}, Not floating", miniAppType.ToString());
                        }
                    }
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "---------------------END---------------------");
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "TxCare Windows information, servers not started");
                }
            }
            catch (Exception)
            {
            }
        }

        //=================================================================================================================================
        public void LnmMiniAppClosed(Enum_MiniApp miniApp)
        {
            // Called when a large-network instance closes. It hides the buttons of instances that
            // are no longer open, using the same name test as StartLargeNetworkVwMiniApp.
            var openLNMs = AppInterface.GetAllOpenMiniApps().AsQueryable().Where(x => x.ToString().ToLower().Contains("miniapp_largenetwork")).ToList();
            largeNetworkViewTileVM.Button1Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork1);
            largeNetworkViewTileVM.Button2Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork2);
            largeNetworkViewTileVM.Button3Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork3);
            largeNetworkViewTileVM.Button4Visible = openLNMs.Contains(Enum_MiniApp.MiniApp_LargeNetwork4);
        }

        public void GuiModelLoaded()
        {
            // The database mini-app, if it exists, is told whether the servers are started.
            DatabasesVM databasesVm = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Database) as DatabasesVM;
            databasesVm?.SetServerStartedState(Statics.ItsServersStarted);

            MethodResult result = MethodResult.OK;

            // Seeds the unconfigured list from the freshly loaded model: promotable measured
            // nodes, their promotable card children and promotable measured links. Children of
            // other address types are skipped.
            var measuredNodes = Statics.ItsIModel.GetMeasuredNodes();
            foreach (var measuredNode in measuredNodes)
            {
                if (measuredNode.IsPromotable)
                {
                    measuredNotConfiguredElements.Add(measuredNode.ElementAddress);
                }
                foreach (var measuredVisualChild in measuredNode.GetListChildren(ref result))
                {
                    if (measuredVisualChild.IsPromotable && measuredVisualChild.ElementAddress.AddressType == AddressType.CardAddress)
                    {
                        measuredNotConfiguredElements.Add(measuredVisualChild.ElementAddress);
                    }
                }
            }

            var measuredLinks = Statics.ItsIModel.GetMeasuredLinks(ref result);
            foreach (var measuredLink in measuredLinks)
            {
                if (measuredLink.IsPromotable)
                {
                    measuredNotConfiguredElements.Add(measuredLink.ElementAddress);
                }
            }

            // Subscribing needs the model and comes after the seeding. Later changes keep the list
            // current through ElementUpdated, ElementAdded and ElementDeleted.
            Subscribe();
            // Refreshes the discovery tile from the seeded list and the tile rights from the now
            // present model.
            UpdateDCNTile();
            CheckTileUserRights();

            // Without a redundancy error, the system tile shows the daemon status, in the alarm
            // color only for NotReachableOverDCN. With a redundancy error it keeps the alarm color
            // and the redundancy error text.
            if (!redundancyErrors)
            {
                if (DaemonStatus == Status.NotReachableOverDCN)
                {
                    systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, true);
                    systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                }
                else
                {
                    systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, false);
                    systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                }
                SetUpperRightText1SystemAdminTile(DaemonStatus.ToString(), ModuleType.Dashboard);
            }
            else
            {
                systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                SetUpperRightText1SystemAdminTile("BDTileRedundantError", ModuleType.MainApp);
            }

            // Reports unknown element types once the model is up.
            CheckForStartUpWarnings();
        }

        /// <summary>
        /// Collects the descriptions of unknown node-type database elements from every element
        /// manager, without duplicates. Failed calls and null lists are skipped. If any were found,
        /// one dialog lists them comma-separated; if none were found, no dialog appears.
        /// </summary>
        private static void CheckForStartUpWarnings()
        {
            var unknownElementDescriptions = new List<string>();
            foreach (var emProxy in Statics.IWCF_EMs.Values)
            {
                MethodResult result;
                var unknownElements = emProxy.GetUnknownDatabaseElements(out result);
                if (result.Success && unknownElements != null)
                {
                    foreach (var unknownElement in unknownElements.Where(t => t.Item3 == AddressType.NodeAddress))
                    {
                        if (!unknownElementDescriptions.Contains(unknownElement.Item2))
                        {
                            unknownElementDescriptions.Add(unknownElement.Item2);
                        }
                    }
                }
            }
            if (unknownElementDescriptions.Count > 0)
            {
                string unknownElementList = string.Join(", ", unknownElementDescriptions);
                string message = string.Format(GuiTranslation.Translate("UnknownDatabaseElements", ModuleType.MainApp), unknownElementList);
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("UnknownExternalDeviceTypes", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        public string GuiStatus
        {
            // Translated status text of the system tile. It is null while the tile has not been
            // created yet.
            get { return systemAdminTileVM?.UpperRightText1; }
        }

        //=================================================================================================================================
        /// <summary>
        ///     This method initializes the server, when the dashBoardView is loaded for the first time (dashBoardView.triggers.
        /// </summary>
        public void DashBoardLoaded()
        {
            // alreadyLoaded is set only after InitializeDashboard returns. The connection attempt
            // itself keeps running on its own thread.
            if (!alreadyLoaded)
            {
                InitializeDashboard();
                alreadyLoaded = true;
            }
        }

        //=================================================================================================================================
        public void InitializeDashboard()
        {
            MethodResult result = new MethodResult();

            // A new Guid per initialization identifies this GUI in every Ping call to the servers.
            Statics.Guid = Guid.NewGuid();

            // A remote GUI first adds routes (only when the remote network flag is set) and points
            // the client endpoints at the chosen remote daemon.
            if (AppInterface.RemoteGui)
            {
                SetRoutesForRemoteGuiOverXtran();
                InitializeRemoteGui(false, ref result);
            }

            // abort the previously running thread
            if (this.pingThread != null)
            {
                // This field is the status-polling thread from StartPinging. isPinging is cleared
                // so that StartPinging can start a new one later. The local pingThread below is a
                // separate connect thread and does not replace the field.
                this.pingThread.Abort();
                this.isPinging = false;
            }

            // Element and network monitor proxies are dropped and the other server proxies are
            // disposed. InitializeWCFClients creates new ones once the servers run.
            Statics.IWCF_EMs.Clear();
            Statics.IWCF_NMs.Clear();

            if (Statics.IWCF_NC != null)
            {
                Statics.IWCF_NC.Dispose();
            }

            if (Statics.IWCF_IM != null)
            {
                Statics.IWCF_IM.Dispose();
            }

            if (Statics.IWCF_LM != null)
            {
                Statics.IWCF_LM.Dispose();
            }

            if (Statics.IWCF_MBD != null)
            {
                Statics.IWCF_MBD.Dispose();
            }
            // A fresh boot daemon proxy from its named client config. TryPing replaces it again
            // before each attempt.
            Statics.IWCF_MBD = new WCFMasterBootDaemonQueuedCallbackClient("WCFMasterBootDaemonClientConfig");

            // Connecting is skipped when InitializeRemoteGui reported an error, for example when
            // no address is configured.
            if (result.Success)
            {
                SetUpperRightText1SystemAdminTile("Connecting", ModuleType.Dashboard);
                // The connect work runs on a worker thread because TryPing sleeps and retries for
                // up to about 20 seconds. Its outcome reaches the UI through BootDaemonPing, which
                // re-posts itself to the dispatcher.
                Thread pingThread = new Thread(() =>
                {
                    // Local GUI: one TryPing, and the result is reported whether it succeeded or
                    // failed.
                    if (!AppInterface.RemoteGui)
                    {
                        TryPing(ref result);
                        BootDaemonPing(result);
                        return;
                    }

                    // Remote GUI: RemoteTryPing reports a success itself. On failure in a
                    // redundant setup, the other server is tried once by flipping
                    // IsConnectedToMaster. Only a final failure is reported here.
                    RemoteTryPing(ref result);
                    if (!result.Success)
                    {
                        if (AppInterface.RemoteGui && Statics.IsRedundantSetupUsed)
                        {
                            // Switch address used, first redundant if master didn't succeed, then master if redundant didn't succeed.
                            Statics.IsConnectedToMaster = !Statics.IsConnectedToMaster;
                            RemoteTryPing(ref result);
                        }

                        if (!result.Success)
                        {
                            BootDaemonPing(result);
                        }
                    }
                });
                pingThread.Start();
            }
        }

        private void RemoteTryPing(ref MethodResult result)
        {
            // Errors from an earlier attempt are cleared, so this attempt is judged on its own.
            result.ClearErrors();
            // Reset bootdaemon proxy because it is being closed in TryPing if connection is not reached
            if (Statics.IWCF_MBD != null)
            {
                Statics.IWCF_MBD.Dispose();
            }
            InitializeRemoteGui(false, ref result);
            // The address chosen by IsConnectedToMaster is shown as the system tile's second line
            // and used for the local route.
            var remoteIpAddress = Statics.IsConnectedToMaster ? Statics.MasterBootDaemonIpAddress : Statics.MasterBootDaemonRedundantIpAddress;
            systemAdminTileVM.UpperRightText2 = remoteIpAddress;
            SetLocalRoutesToMasterOrRedundantBootdaemon(remoteIpAddress);

            // Primary path: rewrite the endpoints, ping, and on success hand over to
            // BootDaemonPing.
            if (result.Success)
            {
                TryPing(ref result);
            }
            if (result.Success)
            {
                BootDaemonPing(result);
            }

            else if (Statics.IsBackupDcnSetupUsed && Statics.IsRemoteGuiOverXtranNetwork)
            {
                // Reset bootdaemon proxy because it is being closed in TryPing if connection is not reached
                result.ClearErrors();
                if (Statics.IWCF_MBD != null)
                {
                    Statics.IWCF_MBD.Dispose();
                }
                // Backup path, used only when both the backup discovery point and the remote
                // network are configured. It repeats the same steps with the backup address of the
                // master or redundant server.
                InitializeRemoteGui(true, ref result);
                var remoteIpAddressBackupDcn = Statics.IsConnectedToMaster ? Statics.MasterBootDaemonIpAddressBackupDcn : Statics.MasterBootDaemonRedundantIpAddressBackupDcn;
                systemAdminTileVM.UpperRightText2 = remoteIpAddressBackupDcn;
                SetLocalRoutesToMasterOrRedundantBootdaemon(remoteIpAddressBackupDcn);
                if (result.Success)
                {
                    TryPing(ref result);
                }
                if (result.Success)
                {
                    BootDaemonPing(result);
                }
            }

            // remember what BD connection has been used
            if (result.Success)
            {
                // Saves which server answered, so the next start tries it first. The config is
                // written under the shared config mutex with a 10 s wait; if the mutex is not
                // acquired, the choice is simply not saved.
                using (var mutexHelper = new MutexHelper(AppConfig.Mutex, 10000))
                {
                    if (mutexHelper.MutexAcquired)
                    {
                        // Update names of endpoints
                        AppConfig config = AppConfig.Load();
                        Dictionary<string, string> appSettings = config.GetAppSettings();

                        appSettings["ConnectedToMaster"] = Statics.IsConnectedToMaster.ToString();
                        config.UpdateAppSettings(appSettings);
                        config.Save();
                    }
                }
            }
        }

        private void TryPing(ref MethodResult result)
        {
            // Only the outcome of this attempt counts.
            result.ClearErrors();
            // Reset bootdaemon proxy because it is being closed if it could not reach BD earlier
            if (Statics.IWCF_MBD != null)
            {
                Statics.IWCF_MBD.Dispose();
            }

            // A new proxy for every attempt, because an earlier failed one may already be closed.
            Statics.IWCF_MBD = new WCFMasterBootDaemonQueuedCallbackClient("WCFMasterBootDaemonClientConfig");
            // Sleeps 2 s before each ping and stops on success or after 20 s. Example with failing
            // pings that return at once: pings happen near 2, 4, …, 20 s, ten in all. Even a
            // reachable daemon costs the first 2 s.
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Ping BootDaemon for max 20 seconds, try again after 2 seconds
            do
            {
                Thread.Sleep(2000);
                Statics.IWCF_MBD.Ping(Statics.Guid, out result);
            }
            while (!result.Success && stopwatch.ElapsedMilliseconds < 20000);

            stopwatch.Stop();

            // Generic device files are synced whenever a master address is configured, even after
            // a failed ping. That method returns at its first failed server call.
            if (!String.IsNullOrWhiteSpace(Statics.MasterBootDaemonIpAddress))
            {
                UpdateGeneratedGenericDeviceFiles();
            }

            // Feature-toggle overrules are fetched only after a successful ping. The same result
            // variable receives this call's outcome, which is then what TryPing reports.
            if (result.Success)
            {
                // Check for implementation specific feature toggle overrules on the server
                var featureToggleOverrules = Statics.IWCF_MBD.GetCurrentFeatureToggleOverrules(out result);
                if (result.Success)
                {
                    FeatureToggleOverrules.ConfigureCurrentOverruledFeatures(featureToggleOverrules);
                }
            }

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "TryPing for MBD ipaddress {0}. Result = {1}", Statics.IWCF_MBD.EndpointAddressUri, result);
        }

        private void UpdateGeneratedGenericDeviceFiles()
        {
            // Compares the server's hashes of generated generic-device files with the local
            // modules folder, downloads only the changed files and saves them. A failed hash or
            // download call, or no changed files, means nothing is written.
            var genericDeviceManager = IoContainer.Container.GetInstanceOf<IGenericDeviceManager>();

            MethodResult result;
            var generatedGenericDeviceHashes = Statics.IWCF_MBD.GetGeneratedGenericDeviceFileHashes(out result);
            if (!result.Success)
            {
                return;
            }

            var changedFiles = genericDeviceManager.GetGeneratedGenericDeviceFilesToUpdate(BELROBEX.CodeGeneration.HelperClasses.GenericDeviceFileLocation.ModulesFolder, generatedGenericDeviceHashes, out result);
            if (changedFiles.Count == 0)
            {
                return;
            }

            var generatedGenericDeviceFiles = Statics.IWCF_MBD.GetGeneratedGenericDeviceFiles(changedFiles, out result);
            if (!result.Success)
            {
                return;
            }

            genericDeviceManager.SaveGeneratedGenericDeviceFiles(generatedGenericDeviceFiles, true, out result);
            // Set before the restart question is posted, so BootDaemonPing, which may run first,
            // does not open the logon screen on top of it.
            RestartNeeded = true;
            // Yes ends this process at once; No keeps the GUI running with the new files on disk.
            Action restartFunction = () =>
                {
                    if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ADGenericDeviceRestartRemoteGuiContent", ModuleType.MainApp),
                        GuiTranslation.Translate("ADGenericDeviceRestartRemoteGuiTitle", ModuleType.MainApp),
                        MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                };
            // Posted to the dispatcher because this runs on the connect thread and the message box
            // needs the UI thread.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, restartFunction);
        }

        public event EventHandler BootDaemonPingSuccess;

        private delegate void BootDaemonPingDelegate(MethodResult result);
        private void BootDaemonPing(MethodResult result)
        {
            // Called from the connect thread. It re-posts itself with the same result, so all tile
            // and dialog work runs on the UI thread.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new BootDaemonPingDelegate(BootDaemonPing), result);
                return;
            }

            // Replaces the connecting text: the tile shows Stopped only when the last known status
            // is Stopped, otherwise it is empty until UpdateStatus sets it. The address line is
            // cleared too.
            SetUpperRightText1SystemAdminTile(this.DaemonStatus == Status.Stopped ? Status.Stopped.ToString() : string.Empty);
            systemAdminTileVM.UpperRightText2 = string.Empty;

            if (result.Success)
            {
                // The order matters. The database server proxy comes first because CheckDatabase
                // uses it. Then the license and user managers, then the database check, which may
                // start the servers. Status polling and the daemon subscriptions come last.
                ConnectWithDatabaseServer();
                ConnectWithLicenseManager();
                ConnectWithUserManager();
                systemAdminTileVM.ForceEnable = false;
                CheckDatabase();

                StartPinging();
                Statics.IWCF_MBD.StatusChangeEvent += this.MasterBootDaemonClient_StatusChangeEvent;
                Statics.IWCF_MBD.EndpointsChangeEvent += this.MasterBootDaemonClient_EndpointsChangeEvent;
                Statics.IWCF_MBD.Subscribe(NotificationProfile.AllChanges, new Cookie(), out result);

                // With no session yet, the dashboard logs on automatically when configured.
                // Otherwise it shows the logon screen, unless a restart question is pending. An
                // existing session is kept as it is.
                if (AppInterface.UserCookie == null || AppInterface.UserCookie.SessionId == Guid.Empty)
                {
                    // Start gui without asking for logon
                    if (AppInterface.AutoLogon)
                    {
                        PerformAutoLogon();
                    }
                    else
                    {
                        if (!RestartNeeded)
                        {
                            ShowLogonScreen();
                        }
                    }
                }

                // Tells listeners that the boot daemon answered and the connect sequence ran.
                if (BootDaemonPingSuccess != null)
                {
                    BootDaemonPingSuccess.Invoke(this, new ObjectEventArgs(true, String.Empty));
                }

            }
            else
            {
                // Remote GUI failure shows the connection message and force-enables the system
                // tile so its mini-app can still be opened. A local failure leads to the shutdown
                // dialog instead.
                if (AppInterface.RemoteGui)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BootDaemonPing failed for Remote GUI: {0}", result);
                    DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("RemoteGuiConnection", ModuleType.Dashboard),
                        GuiTranslation.Translate("RemoteGuiConnectionTitle", ModuleType.Dashboard),
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    systemAdminTileVM.ForceEnable = true;
                    CheckTileUserRights();
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "BootDaemonPing failed: {0}", result);
                    ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
                }
            }

        }
        private void ConnectWithUserManager()
        {
            // Replaces any earlier user-manager proxy.
            if (Statics.IWCF_UM != null)
            {
                Statics.IWCF_UM.Dispose();
            }
            Statics.IWCF_UM = new WCFUserManagementClient("WCFUserManagementClientConfig");
            MethodResult result;
            // If the daemon has no user repository, the user is asked to create or select a user
            // database. The wait cursor is cleared first. Cancelling leads to the shutdown dialog;
            // otherwise the choice stored in userDbSettings is registered with the daemon,
            // together with a new master DbSettings.
            if (!Statics.IWCF_MBD.UserRepositoryConfigured(out result))
            {
                // Database instance unknown or not configured
                Mouse.OverrideCursor = null;
                if (!ShowCreateUserDatabase())
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectWithUserManager: No user database: {0}", result);
                    ConnectionWithServersFailed("NoUserDatabaseDefined", "NoUserDatabaseDefinedTitle");
                }
                else
                {
                    DbSettings masterDbSettings = new DbSettings();
                    Statics.IWCF_MBD.SetUserRepository(masterDbSettings, userDbSettings, out result);
                    if (!result.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "SetUserRepository failed: " + result.Errors);
                    }
                }
            }

            // The user manager is pinged in every case. Failure offers shutdown; success attaches
            // the callback handlers and subscribes with the current user cookie.
            Statics.IWCF_UM.Ping(Statics.Guid, out result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectWithUserManager: UM Ping failed: {0}", result);
                ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
            }
            else
            {
                // The handlers only enqueue commands; um_eventTimer processes them.
                Statics.IWCF_UM.UserAddedEvent += IWCF_UM_UserAddedEvent;
                Statics.IWCF_UM.UserDeletedEvent += IWCF_UM_UserDeletedEvent;
                Statics.IWCF_UM.UserModifiedEvent += IWCF_UM_UserModifiedEvent;
                Statics.IWCF_UM.UserLoggedOffEvent += IWCF_UM_UserLoggedOffEvent;
                Statics.IWCF_UM.TriggerKeepSessionAliveEvent += IWCF_UM_TriggerKeepSessionAliveEvent;
                Statics.IWCF_UM.SwitchoverEvent += IWCF_UM_SwitchoverEvent;
                Statics.IWCF_UM.Subscribe(NotificationProfile.AllChanges, Statics.UserCookie, out result);
            }
        }


        private void ConnectWithDatabaseServer()
        {
            // Same pattern as the other Connect methods: dispose the old proxy, create one from
            // its named config, ping once and offer shutdown on failure. There is no retry.
            if (Statics.IWCF_DBS != null)
            {
                Statics.IWCF_DBS.Dispose();
            }
            Statics.IWCF_DBS = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            MethodResult result;
            Statics.IWCF_DBS.Ping(Statics.Guid, out result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectWithDatabaseServer: DBS Ping failed: {0}", result);
                ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
            }
        }
        private void ConnectWithLicenseManager()
        {
            if (Statics.IWCF_LM != null)
            {
                Statics.IWCF_LM.Dispose();
            }

            // License manager proxy. CheckTileUserRights enables the licenses tile only while this
            // proxy is set and database settings are known.
            Statics.IWCF_LM = new LM_WCF_Client("WCFLicenseManagerClientConfig");
            MethodResult result;
            Statics.IWCF_LM.Ping(Statics.Guid, out result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectWithLicenseManager: LM Ping failed: {0}", result);
                ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
            }
        }

        public void InitializeRemoteGui(bool dcnBackup, ref MethodResult result)
        {
            if (!String.IsNullOrEmpty(Statics.MasterBootDaemonIpAddress))
            {
                // Create and replace currenct configured endpoint names with a new one using the right ipadress
                // The locally installed AppServerClient.config cointains endpoint names like 'WCFClientConfig_UsermanagementService'
                // Because IWCF_MBD endpoint is used to configure the other endpoints we have to update this endpoint with the remote GUI master BD ipadress.
                // Update the endpoints based on the running config (AppConfig.Application.exe.config) but with
                // the remote ipaddress
                EndPoint epUm = AppConfig.Load().GetClientEndpoint("WCFUserManagementClientConfig");
                EndPoint epDbs = AppConfig.Load().GetClientEndpoint("WCFDatabaseServerClientConfig");
                EndPoint epBd = AppConfig.Load().GetClientEndpoint("WCFMasterBootDaemonClientConfig");
                EndPoint epLm = AppConfig.Load().GetClientEndpoint("WCFLicenseManagerClientConfig");
                // Picks the address. The master is used when connected to the master or when no
                // redundancy is used; otherwise the redundant server. dcnBackup chooses the backup
                // discovery-point variant. Example: redundancy used, IsConnectedToMaster false,
                // dcnBackup true → the redundant backup address.
                string ipAddress = string.Empty;
                if (Statics.IsConnectedToMaster || !Statics.IsRedundantSetupUsed)
                {
                    ipAddress = dcnBackup ? Statics.MasterBootDaemonIpAddressBackupDcn : Statics.MasterBootDaemonIpAddress;
                }
                else
                {
                    ipAddress = dcnBackup ? Statics.MasterBootDaemonRedundantIpAddressBackupDcn : Statics.MasterBootDaemonRedundantIpAddress;
                }
                // An empty chosen address adds an error and leaves the endpoints unchanged. No
                // dialog is shown on this path.
                if (ipAddress == string.Empty)
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.noIpAddressConfiguredForRemoteGUI));
                    return;
                }

                // All four endpoints get the same host; only AddressHost is changed on each.
                epBd.AddressHost = ipAddress;
                epUm.AddressHost = ipAddress;
                epDbs.AddressHost = ipAddress;
                epLm.AddressHost = ipAddress;
                var endpoints = new List<EndPoint>();
                endpoints.Add(epBd);
                endpoints.Add(epUm);
                endpoints.Add(epDbs);
                endpoints.Add(epLm);
                // The new endpoints are written and reloaded into the running client configuration
                // under the shared config mutex, waiting up to 10 s. If the mutex is not acquired,
                // the endpoints stay as they were and no error is added.
                using (var mutexHelper = new MutexHelper(AppConfig.Mutex, 10000))
                {
                    if (mutexHelper.MutexAcquired)
                    {
                        AppConfig.Load().UpdateClientEndpoints(endpoints).Save().RefreshClientEndPoints();
                    }
                }
            }
            else
            {
                // No master address at all adds an error, shows a dialog and force-enables the
                // system tile.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.noIpAddressConfiguredForRemoteGUI));
                DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("RemoteGuiConnection", ModuleType.Dashboard),
                        GuiTranslation.Translate("RemoteGuiConnectionTitle", ModuleType.Dashboard),
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                systemAdminTileVM.ForceEnable = true;
                CheckTileUserRights();
            }
        }

        private bool CheckReportEngineEnabled()
        {
            // True when the daemon call succeeds and a report-engine component is among the
            // configured components. The inventory tile depends on this check.
            var result = MethodResult.OK;
            var components = Statics.IWCF_MBD.GetConfiguredComponents(out result);
            if (result.Success && components.SingleOrDefault(ep => ep.ComponentType == ComponentType.REP) != null)
            {
                return true;
            }

            return false;
        }

        private bool ShowCreateUserDatabase()
        {
            // Off the UI thread it only posts itself and returns false at once; the result of the
            // posted call is not used.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowCreateUserDatabaseDelegate(ShowCreateUserDatabase));
                return false;
            }

            MethodResult result = MethodResult.OK;
            bool databaseActionOk = false;
            // The daemon's current connection settings seed the dialog, and userDbSettings starts
            // empty until a database is created or selected.
            dbSettings = Statics.IWCF_MBD.GetConnectionsettings(out result);
            userDbSettings = new DbSettings();

            CreateMySqlUserDatabaseControlViewModel createMySqlUserDatabaseControlViewModel = new CreateMySqlUserDatabaseControlViewModel(dbSettings);

            ToolWindowViewModel viewModel = new ToolWindowViewModel(GuiTranslation.Translate("DBUserDatabaseCreationSelection", ModuleType.MainApp),
                createMySqlUserDatabaseControlViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            // Two button levels: the first offers Next, the second the create-or-select button.
            // Both offer Cancel.
            viewModel.AddButtonsLevel(GuiTranslation.Translate("WPFWizardButtonNext"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            viewModel.AddButtonsLevel(GuiTranslation.Translate("SelectCreateUserDatabase", ModuleType.Dashboard), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            // OK handler. On level 1 it moves the content to its next page. Then, if the content
            // is valid, it creates a new user database or selects an existing one, and records
            // success in databaseActionOk, which the method reads after the window closes.
            viewModel.OKButtonEvent+=(s, e) =>
                                         {
                                             ToolWindowViewModel wm = s as ToolWindowViewModel;
                                             if (wm == null || !(wm.ItsContent is CreateMySqlUserDatabaseControlViewModel))
                                             {
                                                 return;
                                             }
                                             CreateMySqlUserDatabaseControlViewModel content = wm.ItsContent as CreateMySqlUserDatabaseControlViewModel;
                                             if (wm.CurrentLevel == 1)
                                             {
                                                 content.GotoNextPage();
                                             }
                                             if ((wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).ControlValid)
                                             {
                                                 if ((wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).CreateDatabase)
                                                 {
                                                     UserDatabaseCreate((wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).ConnectedServer,
                                                                        (wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).SelectedDatabase,
                                                                        (wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).UserName,
                                                                        (wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).Password,
                                                                        (wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).SQLPassword,
                                                                        ref databaseActionOk);
                                                 }
                                                 else
                                                 {
                                                     MethodResult result1 = MethodResult.OK;
                                                     SelectUserDatabase((wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).SelectedServer, (wm.ItsContent as CreateMySqlUserDatabaseControlViewModel).SQLPassword, ref result1);
                                                     if (!result1.Success)
                                                     {
                                                         databaseActionOk = false;
                                                         return;
                                                     }
                                                     databaseActionOk = true;
                                                 }
                                             }
                                         };

            // A closed or cancelled window gives false, and so does an OK without a successful
            // create or select. Otherwise the content's validity decides.
            if (viewModel.ShowWindow() == false)
            {
                return false;
            }

            if (!databaseActionOk)
            {
                return false;
            }
            return createMySqlUserDatabaseControlViewModel.ControlValid;
        }

        private void UserDatabaseCreate(string selectedServer, string selectedDatabase, string username, string password, string sqlpassword, ref bool actionOk)
        {
            MethodResult result = MethodResult.OK;

            // Lists the databases on the chosen server with the given administrator credentials. A
            // failure shows a server error and ends with actionOk false.
            List<string> databases = Statics.IWCF_DBS.GetDatabasesOfServer(selectedServer, null, username, password, false, Statics.UserCookie, ref result);

            if (!result.Success)
            {
                actionOk = false;
                ShowMessage("DbUserDatabaseServerError", "DBError", MessageBoxImage.Error);
                return;
            }

            bool userDatabaseFound = false;
            // Looks for the fixed user database name, compared in upper case.
            foreach (string database in databases)
            {
                if (database.ToUpper() == "TXCARE_USERS".ToUpper())
                {
                    userDatabaseFound = true;
                    break;
                }
            }

            // An existing user database needs confirmation. OK deletes it first, Cancel stops
            // here. A failed delete stops before anything is created.
            if (userDatabaseFound)
            {
                if (DXMessageBox.Show(string.Format(GuiTranslation.Translate("DBQuestionUserdatabaseExists", ModuleType.MainApp), selectedDatabase, selectedServer),
                    GuiTranslation.Translate("DbTitleUserDatabaseExists", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                {
                    actionOk = false;
                    return;
                }
                else
                {
                    DeleteUserDatabase(selectedServer, null, username, password, ref result);
                }
            }

            if (!result.Success)
            {
                ShowMessage("DbUserCreation failed: " + result, "DBError", MessageBoxImage.Error);
                actionOk = false;
                return;
            }

            // Creates the database, then its database user with the SQL password, then the admin
            // account with that password encrypted. Each failure shows a message and leaves
            // actionOk false.
            Statics.IWCF_DBS.CreateUserDatabase(selectedServer, "TXCARE_USERS", username, password, true, Statics.UserCookie, ref result);

            if (!result.Success)
            {
                ShowMessage("DbUserDatabaseCreationfailed: " + result, "DBError", MessageBoxImage.Error);
                actionOk = false;
                return;
            }

            Statics.IWCF_DBS.CreateUserForUserDatabase(selectedServer, "TXCARE_USERS", username, password, "TXCARE_USERS", "TXCare_Admin", sqlpassword, Statics.UserCookie, ref result);

            if (!result.Success)
            {
                ShowMessage("DbUserCreation failed: " + result, "DBError", MessageBoxImage.Error);
                actionOk = false;
                return;
            }

            Statics.IWCF_DBS.InsertUser(selectedServer, "TXCARE_USERS", "TXCare_Admin", sqlpassword, "TXCare_Admin", Encryption.GetEncryptedPassword(sqlpassword), DEFINES.TXCARE_ADMIN_DEFAULT_CULTURE, 1, Statics.UserCookie, ref result);

            SetCursor(null);

            // Only after the admin account is inserted are the server and password stored in
            // userDbSettings for SetUserRepository.
            if (result.Success)
            {
                userDbSettings.DatabaseServer = selectedServer;
                userDbSettings.Password = sqlpassword;
                ShowMessage("DbUserDatabaseCreated", "DBSuccess");
                actionOk = true;
            }
            else
            {
                actionOk = false;
                ControlValid = false;
                ShowMessage("DbUserDatabaseCreationfailed: " + result, "DBError", MessageBoxImage.Error);
            }
        }

        private void SelectUserDatabase(string databaseServer, string sqlPassword, ref MethodResult result)
        {
            // Selects an existing user database through the fixed admin account and the given SQL
            // password.
            SetCursor(Cursors.Wait);
            try
            {
                List<string> databases = Statics.IWCF_DBS.GetDatabasesOfServer(databaseServer, null, "TXCare_Admin", sqlPassword, false, Statics.UserCookie, ref result);

                // A failed listing marks the control invalid and shows a server error. The caller
                // sees the failed result and reports no action.
                if (!result.Success)
                {
                    SetCursor(null);
                    ControlValid = false;
                    ShowMessage("DbUserDatabaseServerError", "DBError", MessageBoxImage.Error);
                    return;
                }

                databases.Sort();
                foreach (string database in databases)
                {
                    // Compared in upper case against the fixed name. Only a match stores the
                    // server and password in userDbSettings; no match leaves result successful but
                    // changes nothing.
                    if (database.ToUpper() == "TXCARE_USERS")
                    {
                        SetCursor(null);
                        userDbSettings.DatabaseServer = databaseServer;
                        userDbSettings.Password = sqlPassword;
                        ShowMessage("DbUserDatabaseSelected", "DBSuccess");
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the server call becomes an invalid-server error on result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidDatabaseServer));
                SetCursor(null);
                ShowMessage("DbUserDatabaseServerError", "DBError", MessageBoxImage.Error);
                ControlValid = false;
            }
        }

        private void LogonLogoff()
        {
            MethodResult result = MethodResult.OK;
            var umOk = true;
            // Over the remote network, the user manager counts as usable only when the servers are
            // started and it answers a ping.
            if (Statics.IsRemoteGuiOverXtranNetwork)
            {
                if (Statics.ItsServersStarted)
                {
                    Statics.IWCF_UM.Ping(Statics.Guid, out result);
                    if (!result.Success)
                    {
                        umOk = false;
                    }
                }
                else
                {
                    umOk = false;
                }
            }

            // Normal logoff asks whether to save. Yes saves the table-layout user id, the open
            // mini-apps and the dock layout. No logs off without saving. Cancel keeps the session.
            if (this.LogoffButtonEnabled && Statics.ItsServersStarted && umOk)
            {
                var yesButtonTextKey = DXMessageBoxButtonsHelper.YesButtonTextKey;
                var yesButtonTextModuleType = DXMessageBoxButtonsHelper.YesButtonTextModuleType;
                var noButtonTextKey = DXMessageBoxButtonsHelper.NoButtonTextKey;
                var noButtonTextModuleType = DXMessageBoxButtonsHelper.NoButtonTextModuleType;
                // The message box helper's button captions are shared settings. They are swapped
                // for this question and restored right after, before any other dialog can use
                // them.
                DXMessageBoxButtonsHelper.YesButtonTextKey = "LogoffWithSaving";
                DXMessageBoxButtonsHelper.YesButtonTextModuleType = ModuleType.Dashboard;
                DXMessageBoxButtonsHelper.NoButtonTextKey = "LogoffWithNoSaving";
                DXMessageBoxButtonsHelper.NoButtonTextModuleType = ModuleType.Dashboard;

                var logoffMessageBoxResult = DXMessageBox.Show(GuiTranslation.Translate("DashBoardLogoffQuestionText", ModuleType.Dashboard),
                                    GuiTranslation.Translate("DashBoardLogoffQuestionQuestion", ModuleType.Dashboard),
                                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                DXMessageBoxButtonsHelper.YesButtonTextKey = yesButtonTextKey;
                DXMessageBoxButtonsHelper.YesButtonTextModuleType = yesButtonTextModuleType;
                DXMessageBoxButtonsHelper.NoButtonTextKey = noButtonTextKey;
                DXMessageBoxButtonsHelper.NoButtonTextModuleType = noButtonTextModuleType;
                switch (logoffMessageBoxResult)
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.Yes:
                        AppInterface.SaveUserIdForTableLayout();
                        SerializeOpenMiniApps();
                        AppInterface.SaveDockLayout();
                        break;
                }
                // The server is told first, then the dashboard resets to the logged-off state.
                Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);
                GotoDashBoardState_LogOff();
                return;
            }

            // Logoff while servers or the user manager are not usable is a plain Yes/No without
            // saving, since SerializeOpenMiniApps needs started servers.
            if (this.logoffButtonEnabled)
            {
                if (!Statics.ItsServersStarted || !umOk)
                {
                    if (DXMessageBox.Show(GuiTranslation.Translate("DashBoardLogoffQuestionText", ModuleType.Dashboard),
                                          GuiTranslation.Translate("DashBoardLogoffQuestionQuestion", ModuleType.Dashboard),
                                          MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);
                        GotoDashBoardState_LogOff();
                    }
                    return;
                }
            }

            // When neither logoff path applies and logon is possible, the logon screen opens.
            if (this.LogonButtonEnabled)
            {
                ShowLogonScreen();
            }
        }

        private void UpdateDCNTile()
        {
            // An empty list clears both counters, restores the normal color and clears the
            // discovery alarm.
            if (measuredNotConfiguredElements.Count == 0)
            {
                this.SetUpperRightText1dcnConfigTile(0);
                this.SetUpperRightText2dcnConfigTile(0);
                this.dcnConfigTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardConfigGroupColor");
                UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_DCN, NoAlarm);
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UpdateDCNTile END no entries");
                return;
            }

            // Links are counted separately; every other address type counts as a device. Example:
            // two nodes, one card and one link show 3 devices and 1 link, and the tile turns to
            // its alarm color.
            int elementCount = 0;
            int linkCount = 0;
            foreach (var address in measuredNotConfiguredElements)
            {
                if (address.AddressType == AddressType.LinkAddress)
                {
                    linkCount++;
                }
                else
                {
                    elementCount++;
                }
            }
            dcnConfigTileVM.UpperRightColor1 = Colors.Black.ToString();
            dcnConfigTileVM.UpperRightColor2 = Colors.Black.ToString();
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_DCN, InAlarm);
            SetUpperRightText1dcnConfigTile(elementCount);
            SetUpperRightText2dcnConfigTile(linkCount);
            this.dcnConfigTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardConfigGroupAlarmColor");
        }

        private void SetRoutesForRemoteGuiOverXtran()
        {
            // Adds routes to the master and, with redundancy, to the redundant server. Each call
            // does nothing when its address is empty or the remote network flag is off.
            if (Statics.IsRemoteGuiOverXtranNetwork)
            {
                this.SetLocalRoutesToMasterOrRedundantBootdaemon(Statics.MasterBootDaemonIpAddress);
                if (Statics.IsRedundantSetupUsed)
                {
                    this.SetLocalRoutesToMasterOrRedundantBootdaemon(Statics.MasterBootDaemonRedundantIpAddress);
                }
            }
        }

        private void SetLocalRoutesToMasterOrRedundantBootdaemon(string selectedIpAddress)
        {
            if (string.IsNullOrEmpty(selectedIpAddress) || !Statics.IsRemoteGuiOverXtranNetwork)
            {
                return;
            }
            var defaultMask = "255.255.255.240";
            var nodeIp = new BELROBEX.InventoryManager.MaskedIpAddress(Statics.NodeIpAddress, defaultMask);
            // Looks for the local IPv4 address that lies in the same /28 subnet as the configured
            // node.
            var localIpAddress = this.GetpossibleIpAddresses()
                .Select(ip => new BELROBEX.InventoryManager.MaskedIpAddress(ip, defaultMask))
                .SingleOrDefault(ip => ip.IsInSameSubnet(nodeIp));
            MethodResult result = MethodResult.OK;
            // The route target is the /28 network of the chosen address. Example: a last octet of
            // 37 rounds down to a multiple of 16, giving a network last octet of 32.
            var networkAddress = IPAddressHelper.FromString(selectedIpAddress + "/28", ref result).NetworkAddress.ToString();
            // The route through the node is added only when a local address shares the node's
            // subnet and the node answers a ping.
            if (localIpAddress != null && PingHelper.PingIpAddress(Statics.NodeIpAddress))
            {
                this.RouteTableHelper.AddRoute(networkAddress, "255.255.255.240", Statics.NodeIpAddress, cache: false);
            }
        }

        private List<string> GetpossibleIpAddresses()
        {
            // Collects the IPv4 unicast addresses of interfaces that are up. Any exception returns
            // the addresses gathered so far.
            var ipAddresses = new List<string>();
            try
            {
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface networkInterface in networkInterfaces)
                {
                    // Ignore if the interface is not operational.
                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    var unicastIpAddressInformations = networkInterface.GetIPProperties().UnicastAddresses;
                    foreach (UnicastIPAddressInformation unicastIpAddress in unicastIpAddressInformations)
                    {
                        if (unicastIpAddress.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            ipAddresses.Add(unicastIpAddress.Address.ToString());
                        }
                    }
                }

                return ipAddresses;
            }
            catch (Exception)
            {
                return ipAddresses;
            }
        }

        private void GotoDashBoardState_DatabaseOk()
        {
            MethodResult result = new MethodResult();
            // On success the database name is shown untranslated on the database tile with the
            // normal color. If the info call fails, the tile keeps its look, but the database
            // alarm is still cleared.
            var databaseInfo = Statics.IWCF_DBS.GetDatabaseinformation(Statics.UserCookie, out result);
            if (result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, string.Format("Database '{0}' Ok, initializing daemon and logging in.", databaseInfo.DatabaseName));
                databaseAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
                databaseAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                SetUpperRightText1DatabaseAdminTile(databaseInfo.DatabaseName, false);
            }
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_Database, NoAlarm);
        }

        private void GotoDashBoardState_DatabaseNotOk(string errorTextKey)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Database not Ok.");
            // Alarm color, an empty lower-left text and the translated error key on the upper
            // right. Sets the database alarm flag.
            databaseAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
            databaseAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
            databaseAdminTileVM.LowerLeftColor1 = Colors.Black.ToString();
            databaseAdminTileVM.LowerLeftText1 = string.Empty;
            SetUpperRightText1DatabaseAdminTile(errorTextKey, true);
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_Database, InAlarm);
        }

        private void GotoDashBoardState_LogonOk()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Logon OK");
            // Swaps the logon and logoff buttons, shows the user name on the users tile and clears
            // the users alarm.
            this.LogoffButtonEnabled = true;
            this.LogonButtonEnabled = false;
            usersAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
            usersAdminTileVM.UpperRightText1 = AppInterface.CurrentUserName;
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_Users, NoAlarm);
            // Forces prevStatus away from any real status, so the next comparison in
            // GotoDashBoardState_ServersStarted or UpdateStatus counts as a change.
            this.prevStatus = Status.Failed;

            MethodResult result;
            // On success the user's culture becomes the GUI language, which raises the
            // language-change path.
            UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out result);
            if (result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Used culture for user is " + userInfo.Culture);
                AppInterface.Language = userInfo.Culture;
            }

            // If the servers already run (Running, or NotReachableOverDCN), the GUI model is
            // started now. Otherwise UpdateStatus starts it when Running arrives and a cookie
            // exists.
            if (this.DaemonStatus == Status.Running || this.DaemonStatus == Status.NotReachableOverDCN)
            {
                this.GotoDashBoardState_ServersStarted(this.DaemonStatus);
            }
            this.CheckTileUserRights();
        }

        protected override void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            // Rebuilds every translated text: tile headers and tile values, group labels, and
            // button captions.
            UpdateTextTiles();
            UpdateTitleLabels();
            UpdateToolTips();
        }

        public void GotoDashBoardState_LogOff()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Logged off.");
            // Swaps the buttons back and sets the users alarm, so the application shows an alarm
            // while no one is logged on.
            this.LogoffButtonEnabled = false;
            this.LogonButtonEnabled = true;
            this.UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_Users, InAlarm);
            AppInterface.UserCookie = null;
            this.CheckTileUserRights();
            // Passes an empty list, whereas GotoDashBoardState_ServersNotStarted lists the
            // database, system, help, add-ons and advanced mini-apps.
            List<Enum_MiniApp> save = new List<Enum_MiniApp>();
            AppInterface.CloseAllMiniApps(save);
            this.usersAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
            this.usersAdminTileVM.UpperRightText1 = string.Empty;
        }

        private void GotoDashBoardState_ServersStarted(Status status)
        {
            // A started server clears the system alarm.
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, NoAlarm);
            if (status != prevStatus)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Server status changed from {0} to {1}", prevStatus, status);
                prevStatus = status;
            }

            // Model setup runs only with a configured database, and only once:
            // guiModelInitializing and ItsIModelIsNull both guard it.
            if (AppInterface.DatabaseConfigured)
            {
                if (!guiModelInitializing && Statics.ItsIModelIsNull)
                {
                    this.guiModelInitializing = true;
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Gui model not yet intialized, initializing now.");
                    // Endpoints are fetched from the daemon and written to the config before
                    // clients are created from them.
                    List<EndPoint> endpoints = UpdateWcfEndpoints();

                    MethodResult result = new MethodResult();
                    InitializeWCFClients(endpoints, ref result);

                    // On success: apply the feature toggles, show the starting text, subscribe the
                    // alarm, log and license tile events, start the watchdog and start the model.
                    // On failure these steps are skipped.
                    if (result.Success)
                    {
                        FeatureToggleOverrules.ConfigureCurrentOverruledFeatures(Statics.IWCF_MBD.GetCurrentFeatureToggleOverrules(out result));
                        SetUpperRightText1SystemAdminTile("StartingGUI", ModuleType.Dashboard);
                        ConnectToAlarmServer();
                        ConnectToLicenseManagerLicenses();
                        StartCheckingWCF();
                        AppInterface.StartGuiModel();
                    }

                    this.guiModelInitializing = false;
                }
                // Set whenever the database is configured, also when model setup was skipped
                // because a model already exists.
                Statics.ItsServersStarted = true;
                Statics.ItsServersFailed = false;
            }
            else
            {
                // Without a configured database on a remote GUI, the system tile is force-enabled
                // and the database tile force-disabled.
                if (AppInterface.RemoteGui)
                {
                    systemAdminTileVM.ForceEnable = true;
                    databaseAdminTileVM.ForceDisable = true;
                    CheckTileUserRights();
                    return;
                }
            }

        }

        private void GotoDashBoardState_ServersNotStarted(Status status)
        {
            // ProcessesDown marks the servers as failed; every other status clears that mark.
            if (status == Status.ProcessesDown)
            {
                Statics.ItsServersFailed = true;
            }
            else
            {
                Statics.ItsServersFailed = false;
            }

            // Calls that arrive while a teardown is running are ignored.
            if (!stoppingGui)
            {
                databaseAdminTileVM.ForceDisable = false;
                systemAdminTileVM.ForceEnable = false;
                stoppingGui = true;

                // Mini-apps are closed only when the status really changed. The database, system,
                // help, add-ons and advanced mini-apps stay open.
                if (status != prevStatus)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Server status changed from {0} to {1}, closing miniapps.", prevStatus, status);
                    List<Enum_MiniApp> save = new List<Enum_MiniApp>();
                    save.Add(Enum_MiniApp.MiniApp_Database);
                    save.Add(Enum_MiniApp.MiniApp_BootDaemon);
                    save.Add(Enum_MiniApp.MiniApp_Help);
                    save.Add(Enum_MiniApp.MiniApp_Addons);
                    save.Add(Enum_MiniApp.MiniApp_Advanced);
                    AppInterface.CloseAllMiniApps(save);
                }

                // Stopped is a normal state and shows no alarm. Any other status that reaches here
                // sets the system tile and its alarm flag.
                if (status == Status.Stopped)
                {
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, NoAlarm);
                    systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, NoAlarm);
                }
                else
                {
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, InAlarm);
                    systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, InAlarm);
                }
                systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                SetUpperRightText1SystemAdminTile(status.ToString(), ModuleType.Dashboard);

                // The alarm, event and discovery tiles go back to zero counts and their normal
                // colors.
                SetUpperRightText1AlarmViewTile(0);
                alarmViewTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardViewGroupColor");

                SetUpperRightText1EventLogViewTile(0);
                eventLogViewTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardViewGroupColor");

                SetUpperRightText1dcnConfigTile(0);
                SetUpperRightText2dcnConfigTile(0);
                dcnConfigTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardConfigGroupColor");

                // Cleared before the model is disposed and ItsIModelIsNull is set. That way
                // CheckTileUserRights below disables every model-dependent tile.
                Statics.ItsServersStarted = false;

                UnSubscribe();
                StopCheckingWCF();

                if (!Statics.ItsIModelIsNull)
                {
                    Statics.ItsIModel.Dispose();
                    Statics.ItsIModelIsNull = true;
                }

                CheckTileUserRights();

                // The unconfigured list is rebuilt by GuiModelLoaded the next time a model loads.
                this.measuredNotConfiguredElements.Clear();
                stoppingGui = false;

                // The database mini-app is told that the servers have stopped.
                var databasesVm = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Database) as DatabasesVM;
                databasesVm?.SetServerStartedState(Statics.ItsServersStarted);
            }
        }

        private void FillAlarmDictionary()
        {
            // Every mini-app starts without alarm except the database, which starts in alarm until
            // UpdateDatabaseSettings finds it OK. Load calls this only once.
            foreach (Enum_MiniApp item in Enum.GetValues(typeof(Enum_MiniApp)))
            {
                this.miniAppAlarmDict.Add(item, false);
            }
            this.miniAppAlarmDict[Enum_MiniApp.MiniApp_BootDaemon] = false;
            this.miniAppAlarmDict[Enum_MiniApp.MiniApp_Database] = true;
            this.miniAppAlarmDict[Enum_MiniApp.MiniApp_Users] = false;
        }

        private void FillItems(bool lnmMode)
        {
            // Each tile gets its translated header, group color, icon, click action, required
            // privilege and mini-app type. It is added to its group unless large-network mode is
            // on and the mini-app is not available there. The field is set in every case, so later
            // updates can always reach the tile.
            Brush adminColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
            this.databaseAdminTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerdatabaseadmintilekey, ModuleType.Dashboard), adminColor, "../Icons/dashboard_icon_database.png",
                this.StartDatabaseMiniApp, StaticPrivileges.Database_Administration, Enum_MiniApp.MiniApp_Database);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Database))
                this.administrationItems.Add(this.databaseAdminTileVM);
            this.systemAdminTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headersystemadmintilekey, ModuleType.Dashboard), adminColor, "../Icons/dashboard_icon_system.png",
                this.StartBdMiniApp, StaticPrivileges.System_Administration, Enum_MiniApp.MiniApp_BootDaemon);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_BootDaemon))
                this.administrationItems.Add(this.systemAdminTileVM);
            this.usersAdminTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerusersadmintilekey, ModuleType.Dashboard), adminColor, "../Icons/dashboard_icon_users.png",
                this.StartUsersMiniApp, StaticPrivileges.User_Administration, Enum_MiniApp.MiniApp_Users);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Users))
                this.administrationItems.Add(this.usersAdminTileVM);
            this.licensesAdminTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerlicensesadmintilekey, ModuleType.Dashboard), adminColor, "../Icons/dashboard_icon_licenses.png",
                this.StartLicensesMiniApp, StaticPrivileges.License_Administration, Enum_MiniApp.MiniApp_Licenses);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Licenses))
                this.administrationItems.Add(this.licensesAdminTileVM);
            Brush configColor = (Brush)Application.Current.TryFindResource("DashBoardConfigGroupColor");
            this.dcnConfigTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerdnconfigtilekey, ModuleType.Dashboard), configColor, "../Icons/dashboard_icon_links.png",
                this.StartDcnMiniApp, StaticPrivileges.DCN_Configuration, Enum_MiniApp.MiniApp_DCN);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_DCN))
                this.configurationItems.Add(this.dcnConfigTileVM);
            this.networkHardWareConfigTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headernetworkhardwareconfigtilekey, ModuleType.Dashboard), configColor, "../Icons/dashboard_icon_equipment.png",
                this.StartEqMiniApp, StaticPrivileges.Network_Hardware_Configuration, Enum_MiniApp.MiniApp_Equipment);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Equipment))
                this.configurationItems.Add(this.networkHardWareConfigTileVM);
            this.servicesConfigTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerservicesconfigtilekey, ModuleType.Dashboard), configColor, "../Icons/dashboard_icon_services.png",
                this.StartServMiniApp, StaticPrivileges.Service_Configuration, Enum_MiniApp.MiniApp_Services);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Services))
                this.configurationItems.Add(this.servicesConfigTileVM);
            this.viewsConfigTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerviewsconfigtilekey, ModuleType.Dashboard), configColor, "../Icons/dashboard_icon_configuration_logical_views.png",
                this.StartConfViewsMiniApp, StaticPrivileges.Custom_View_Configuration, Enum_MiniApp.MiniApp_ConfigViews);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_ConfigViews))
                this.configurationItems.Add(this.viewsConfigTileVM);
            this.protocolsConfigTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerprotocolsconfigtilekey, ModuleType.Dashboard), configColor, "../Icons/dashboard_icon_protocols.png",
                this.StartProtocolsConfigMiniApp, StaticPrivileges.Protocols_Configuration, Enum_MiniApp.MiniApp_Protocols);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Protocols))
                this.configurationItems.Add(this.protocolsConfigTileVM);
            Brush viewColor = (Brush)Application.Current.TryFindResource("DashBoardViewGroupColor");
            this.networkViewTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headernetworkviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_network.png",
                this.StartNetworkVwMiniApp, StaticPrivileges.View_Network, Enum_MiniApp.MiniApp_Network);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Network))
                this.viewMonitorItems.Add(this.networkViewTileVM);
            // The large-network tile opens a free instance on click and carries four extra actions
            // for its numbered buttons. Its availability and type use instance 1.
            this.largeNetworkViewTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerlargenetworkviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_large_networks.png",
                this.StartLargeNetworkVwMiniApp, StaticPrivileges.View_Network, Enum_MiniApp.MiniApp_LargeNetwork1,
                this.ShowLNM1MiniApp, this.ShowLNM2MiniApp, this.ShowLNM3MiniApp, this.ShowLNM4MiniApp);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_LargeNetwork1))
                this.viewMonitorItems.Add(this.largeNetworkViewTileVM);
            this.oamViewTileItemVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headeroamviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_counters.png",
                this.StartOamCommandMiniApp, StaticPrivileges.View_OAM, Enum_MiniApp.MiniApp_Oam);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Oam))
                this.viewMonitorItems.Add(this.oamViewTileItemVM);
            this.eventLogViewTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headereventlogviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_events.png",
                this.StartEventMiniApp, StaticPrivileges.View_Event_logging, Enum_MiniApp.MiniApp_EventLog);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_EventLog))
                this.viewMonitorItems.Add(this.eventLogViewTileVM);
            this.assuranceViewTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerassuranceviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_assurance.png",
                this.StartAssuranceMiniApp, StaticPrivileges.View_Active_alarms, Enum_MiniApp.MiniApp_Assurance);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Assurance))
                this.viewMonitorItems.Add(this.assuranceViewTileVM);
            this.alarmViewTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headeralarmviewtilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_alarms.png",
                this.StartAlMiniApp, StaticPrivileges.View_Active_alarms, Enum_MiniApp.MiniApp_Alarm);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Alarm))
                this.viewMonitorItems.Add(this.alarmViewTileVM);
            this.protocolsMonitorTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerprotocolsmonitortilekey, ModuleType.Dashboard), viewColor, "../Icons/dashboard_icon_protocols_monitor.png",
                this.StartProtocolsMonitorMiniApp, StaticPrivileges.ProtocolsMonitor, Enum_MiniApp.MiniApp_ProtocolsMonitor);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_ProtocolsMonitor))
                this.viewMonitorItems.Add(this.protocolsMonitorTileVM);
            Brush toolsColor = (Brush)Application.Current.TryFindResource("DashBoardToolsGroupColor");
            this.downloadToolTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerdownloadtooltilekey, ModuleType.Dashboard), toolsColor, "../Icons/dashboard_icon_download.png",
                this.StartDLMiniApp, StaticPrivileges.Software_Downloading, Enum_MiniApp.MiniApp_DownLoad);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_DownLoad))
                this.toolsItems.Add(this.downloadToolTileVM);
            this.advancedToolTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headeradvancedtooltilekey, ModuleType.Dashboard), toolsColor, "../Icons/dashboard_icon_notes.png",
                this.StartAdvancedMiniApp, StaticPrivileges.Advanced_Configuration, Enum_MiniApp.MiniApp_Advanced);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Advanced))
                this.toolsItems.Add(this.advancedToolTileVM);
            this.inventoryToolTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerinventorytooltilekey, ModuleType.Dashboard), toolsColor, "../Icons/dashboard_icon_inventory.png",
                this.StartInventoryMiniApp, StaticPrivileges.Inventory_Tool, Enum_MiniApp.MiniApp_Inventory);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Test))
                this.toolsItems.Add(this.inventoryToolTileVM);
            this.addonsToolTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headeraddonstooltilekey, ModuleType.Dashboard), toolsColor, "../Icons/dashboard_icon_addons.png",
                this.StartAddonsMiniApp, StaticPrivileges.MonitorTools, Enum_MiniApp.MiniApp_Addons);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Addons))
                this.toolsItems.Add(this.addonsToolTileVM);
            this.helpToolTileVM = new TileItemVM(GuiTranslation.Translate(DashBoardVM.headerhelptooltilekey, ModuleType.Dashboard), toolsColor, "../Icons/dashboard_icon_help.png",
                this.StartHelpMiniApp, StaticPrivileges.MonitorTools, Enum_MiniApp.MiniApp_Help);
            if (!lnmMode || Enum_MiniApp_Extensions.AvailableInLnmMode(Enum_MiniApp.MiniApp_Help))
                this.toolsItems.Add(this.helpToolTileVM);

            // Inventory starts disabled until CheckTileUserRights finds a report engine, and help
            // is always enabled.
            this.inventoryToolTileVM.ForceDisable = true;
            this.helpToolTileVM.ForceEnable = true;
        }

        private void SetUpperRightText1SystemAdminTile(string status, ModuleType module = ModuleType.Dashboard)
        {
            // Stores the key and module for retranslation, then shows the translated text. Callers
            // pass either a status name from Status.ToString() or a text key.
            this.statusForGui = status;
            this.moduleType = module;
            this.systemAdminTileVM.UpperRightText1 = GuiTranslation.Translate(status, module);
        }

        private void SetUpperRightText1EventLogViewTile(int amountOfEvents)
        {
            // Stores the count, then picks singular or plural: 1 shows "1 Event", 5 shows "5
            // Events", and 0 clears the text.
            this.amountOfEvents = amountOfEvents;
            if (amountOfEvents == 0)
            {
                this.eventLogViewTileVM.UpperRightText1 = String.Empty;
            }
            else
            {
                string eventOrEventsKey = amountOfEvents == 1 ? "Event" : "Events";
                this.eventLogViewTileVM.UpperRightText1 = string.Format("{0} {1}", amountOfEvents, GuiTranslation.Translate(eventOrEventsKey, ModuleType.Dashboard));
            }
        }

        private void SetUpperRightText1AlarmViewTile(int amountOfAlarms)
        {
            // Same singular and plural rule as the event tile, using Alarm or Alarms.
            this.amountOfAlarms = amountOfAlarms;
            if (amountOfAlarms == 0)
            {
                this.alarmViewTileVM.UpperRightText1 = String.Empty;
            }
            else
            {
                var alarmOrAlarmsKey = amountOfAlarms == 1 ? "Alarm" : "Alarms";
                this.alarmViewTileVM.UpperRightText1 = string.Format("{0} {1}", amountOfAlarms, GuiTranslation.Translate(alarmOrAlarmsKey, ModuleType.Dashboard));
            }
        }

        private void SetUpperRightText1dcnConfigTile(int deviceCount)
        {
            this.deviceCount = deviceCount;
            // Zero clears the text; otherwise the translated label and the count are joined, e.g.
            // 3 shows "<UnconfiguredDevices text>: 3".
            var deviceCountString = deviceCount == 0 ? String.Empty : GuiTranslation.Translate("UnconfiguredDevices", ModuleType.Dashboard) + ": " + deviceCount;
            this.dcnConfigTileVM.UpperRightText1 = deviceCountString;
        }

        private void SetUpperRightText2dcnConfigTile(int linkCount)
        {
            this.linkCount = linkCount;
            // Same pattern as the device count, on the tile's second line.
            var linkCountString = linkCount == 0 ? String.Empty : GuiTranslation.Translate("UnconfiguredLinks", ModuleType.Dashboard) + ": " + linkCount;
            this.dcnConfigTileVM.UpperRightText2 = linkCountString;
        }

        private void SetUpperRightText1LicensesAdminTile(bool? licenseFileFound)
        {
            this.licenseFileFound = licenseFileFound;
            // Null (unknown) and true show nothing; only false shows the translated
            // no-license-file text.
            this.licensesAdminTileVM.UpperRightText1 = (licenseFileFound ?? true) ? String.Empty : GuiTranslation.Translate("NoLicenseFile");
        }

        private void SetUpperRightText1AssuranceViewTile(int amountOfRunningMeasurements)
        {
            this.amountOfRunningMeasurements = amountOfRunningMeasurements;
            // Zero clears the text; otherwise the translated label and the running count are
            // shown.
            var amountOfRunningMeasurementsString = amountOfRunningMeasurements == 0 ? String.Empty : GuiTranslation.Translate("RunningMeasurements", ModuleType.Dashboard) + ": " + amountOfRunningMeasurements;
            this.assuranceViewTileVM.UpperRightText1 = amountOfRunningMeasurementsString;
        }

        private void SetUpperRightText2AssuranceViewTile(int amountOfFailedMeasurements)
        {
            this.amountOfFailedMeasurements = amountOfFailedMeasurements;
            // Zero clears the second line; otherwise the translated label and the failed count are
            // shown. Nm_TileNotificationEvent sets its color.
            var amountOfFailedMeasurementsString = amountOfFailedMeasurements == 0 ? String.Empty : GuiTranslation.Translate("FailedMeasurements", ModuleType.Dashboard) + ": " + amountOfFailedMeasurements;
            this.assuranceViewTileVM.UpperRightText2 = amountOfFailedMeasurementsString;
        }

        private void SetUpperRightText1DatabaseAdminTile(string textKey, bool needsToBeTranslated)
        {
            this.textKeyDatabaseAdmin = textKey;
            this.textKeyDatabaseAdminNeedsToBeTranslated = needsToBeTranslated;
            // A null key is stored but leaves the tile text as it was.
            if (textKey == null)
            {
                return;
            }
            // Database names are shown as they are, while error keys are translated.
            this.databaseAdminTileVM.UpperRightText1 = needsToBeTranslated ? GuiTranslation.Translate(textKey, ModuleType.Dashboard) : textKey;
        }

        private void UpdateTextTiles()
        {
            this.UpdateTileHeaders();
            this.UpdateTileUpperTexts();
        }

        private void UpdateTileUpperTexts()
        {
            // Replays each stored value through its setter, so every tile text is translated again
            // in the new language.
            this.SetUpperRightText1SystemAdminTile(this.statusForGui, this.moduleType);
            this.SetUpperRightText1EventLogViewTile(this.amountOfEvents);
            this.SetUpperRightText1AlarmViewTile(this.amountOfAlarms);
            this.SetUpperRightText1dcnConfigTile(this.deviceCount);
            this.SetUpperRightText2dcnConfigTile(this.linkCount);
            this.SetUpperRightText1LicensesAdminTile(this.licenseFileFound);
            this.SetUpperRightText1AssuranceViewTile(this.amountOfRunningMeasurements);
            this.SetUpperRightText2AssuranceViewTile(this.amountOfFailedMeasurements);
            this.SetUpperRightText1DatabaseAdminTile(this.textKeyDatabaseAdmin, this.textKeyDatabaseAdminNeedsToBeTranslated);
        }

        private void UpdateTileHeaders()
        {
            // Headers are set again from the same keys FillItems used.
            this.helpToolTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerhelptooltilekey, ModuleType.Dashboard);
            this.addonsToolTileVM.Header = GuiTranslation.Translate(DashBoardVM.headeraddonstooltilekey, ModuleType.Dashboard);
            this.inventoryToolTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerinventorytooltilekey, ModuleType.Dashboard);
            this.advancedToolTileVM.Header = GuiTranslation.Translate(DashBoardVM.headeradvancedtooltilekey, ModuleType.Dashboard);
            this.downloadToolTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerdownloadtooltilekey, ModuleType.Dashboard);

            this.alarmViewTileVM.Header = GuiTranslation.Translate(DashBoardVM.headeralarmviewtilekey, ModuleType.Dashboard);
            this.assuranceViewTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerassuranceviewtilekey, ModuleType.Dashboard);
            this.eventLogViewTileVM.Header = GuiTranslation.Translate(DashBoardVM.headereventlogviewtilekey, ModuleType.Dashboard);
            this.oamViewTileItemVM.Header = GuiTranslation.Translate(DashBoardVM.headeroamviewtilekey, ModuleType.Dashboard);
            this.largeNetworkViewTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerlargenetworkviewtilekey, ModuleType.Dashboard);
            this.networkViewTileVM.Header = GuiTranslation.Translate(DashBoardVM.headernetworkviewtilekey, ModuleType.Dashboard);
            this.protocolsConfigTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerprotocolsconfigtilekey, ModuleType.Dashboard);
            this.protocolsMonitorTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerprotocolsmonitortilekey, ModuleType.Dashboard);

            this.viewsConfigTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerviewsconfigtilekey, ModuleType.Dashboard);
            this.servicesConfigTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerservicesconfigtilekey, ModuleType.Dashboard);
            this.networkHardWareConfigTileVM.Header = GuiTranslation.Translate(DashBoardVM.headernetworkhardwareconfigtilekey, ModuleType.Dashboard);
            this.dcnConfigTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerdnconfigtilekey, ModuleType.Dashboard);

            this.licensesAdminTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerlicensesadmintilekey, ModuleType.Dashboard);
            this.usersAdminTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerusersadmintilekey, ModuleType.Dashboard);
            this.systemAdminTileVM.Header = GuiTranslation.Translate(DashBoardVM.headersystemadmintilekey, ModuleType.Dashboard);
            this.databaseAdminTileVM.Header = GuiTranslation.Translate(DashBoardVM.headerdatabaseadmintilekey, ModuleType.Dashboard);
        }

        private void UpdateTitleLabels()
        {
            this.OnPropertyChanged("LabelAdministration");
            this.OnPropertyChanged("LabelConfiguration");
            this.OnPropertyChanged("LabelViewMonitor");
            this.OnPropertyChanged("LabelTools");
            this.OnPropertyChanged("LabelCustom");
        }
        private void UpdateToolTips()
        {

            this.OnPropertyChanged("DashBoardLogonButton");
            this.OnPropertyChanged("DashBoardLogoffButton");
            this.OnPropertyChanged("DashBoardAboutButton");

        }

        private void CheckTileUserRights()
        {
            // The system tile is disabled while no database is configured.
            this.systemAdminTileVM.ForceDisable = AppInterface.DatabaseConfigured == false;
            // The model's absence stands for servers not started. Every model-dependent tile is
            // force-disabled until a model exists.
            bool serversNotStarted = Statics.ItsIModelIsNull;
            this.networkHardWareConfigTileVM.ForceDisable = serversNotStarted;
            this.servicesConfigTileVM.ForceDisable = serversNotStarted;
            this.viewsConfigTileVM.ForceDisable = serversNotStarted;
            this.dcnConfigTileVM.ForceDisable = serversNotStarted;
            this.protocolsConfigTileVM.ForceDisable = serversNotStarted;
            this.alarmViewTileVM.ForceDisable = serversNotStarted;
            this.eventLogViewTileVM.ForceDisable = serversNotStarted;
            this.networkViewTileVM.ForceDisable = serversNotStarted;
            this.largeNetworkViewTileVM.ForceDisable = serversNotStarted;
            this.oamViewTileItemVM.ForceDisable = serversNotStarted;
            this.assuranceViewTileVM.ForceDisable = serversNotStarted;
            this.protocolsMonitorTileVM.ForceDisable = serversNotStarted;
            this.downloadToolTileVM.ForceDisable = serversNotStarted;
            // Help stays enabled in every state.
            this.helpToolTileVM.ForceEnable = true;
            // Licenses need both a license manager proxy and known database settings.
            this.licensesAdminTileVM.ForceDisable = Statics.IWCF_LM == null || Statics.SelectedDatabaseSettings == null;

            // Check all lists individually as well as it will update the colors of the alarm groups.
            foreach (var tileItemVm in this.ViewMonitorItems)
            {
                // CheckIsEnabled is run on every tile of each group, so the ForceEnable and
                // ForceDisable values set above take effect.
                tileItemVm.CheckIsEnabled();
            }

            foreach (var tileItemVm in this.ToolsItems)
            {
                tileItemVm.CheckIsEnabled();
            }

            foreach (var tileItemVm in this.ConfigurationItems)
            {
                tileItemVm.CheckIsEnabled();
            }

            foreach (var tileItemVm in this.AdministrationItems)
            {
                tileItemVm.CheckIsEnabled();
            }

            var result = MethodResult.OK;
            // Inventory is disabled again on every pass. It is enabled only with a model and a
            // configured report engine, which costs a daemon call on each rights check.
            this.inventoryToolTileVM.ForceDisable = true;
            if (!serversNotStarted && this.CheckReportEngineEnabled())
            {
                this.inventoryToolTileVM.ForceDisable = false;
                this.inventoryToolTileVM.CheckIsEnabled();
            }
        }

        private void PerformAutoLogon()
        {
            // Re-posts itself to the UI thread when called from the connect thread.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new PerformAutoLogonDelegate(PerformAutoLogon));
                return;
            }

            // Logs on with the stored user name and password. Success with a valid session goes to
            // the logged-on state; any failure goes to the logged-off state.
            var result = this.UserLogon();
            if (result.Success)
            {
                if (AppInterface.UserCookie != null && AppInterface.UserCookie.SessionId != Guid.Empty)
                {
                    GotoDashBoardState_LogonOk();
                }
            }
            else
            {
                GotoDashBoardState_LogOff();
            }
        }

        //=================================================================================================================================
        private List<EndPoint> UpdateWcfEndpoints()
        {
            MethodResult result;
            // Fetches all server endpoints from the daemon. For a remote GUI, localhost and the
            // manager endpoints are pointed at the daemon's host.
            List<EndPoint> endpoints = Statics.IWCF_MBD.GetWcfEndpoints(out result);
            if (result.Success)
            {
                // Update endpoint names with current selected ipaddress and update application config
                ReplaceLocalhostForRemoteGui(endpoints);
                // Writes the endpoints into the application config and, if present, the scripting
                // config, under the shared config mutex. A missing scripting config is logged and
                // reported by dialog but does not stop the method.
                using (var mutexHelper = new MutexHelper(AppConfig.Mutex, 10000))
                {
                    if (mutexHelper.MutexAcquired)
                    {
                        //Update config files  
                        AppConfig.Load().UpdateClientEndpoints(endpoints).Save().RefreshClientEndPoints();
                        try
                        {
                            var pythonScriptingConfig = AppConfig.Load(@"..\Scripting\python.exe.config");
                            if (pythonScriptingConfig != null)
                            {
                                pythonScriptingConfig.UpdateClientEndpoints(endpoints).Save();
                            }
                        }
                        catch (FileNotFoundException e)
                        {
                            Logging.LogException(e, KnownTracer.GUI);
                            ShowScriptingExeConfigNotFoundDialog();
                        }
                    }
                }

                return endpoints;
            }

            // A failed fetch returns an empty list, so InitializeWCFClients then creates no
            // clients.
            return new List<EndPoint>();
        }

        private void ShowScriptingExeConfigNotFoundDialog()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(ShowScriptingExeConfigNotFoundDialog));
                return;
            }

            DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("ScriptingExeConfigNotFound", ModuleType.Dashboard),
                GuiTranslation.Translate("ScriptingExeConfigNotFoundTitle", ModuleType.Dashboard),
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private delegate void ShowLogonScreenDelegate();

        private void ShowLogonScreen()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // Re-posts itself to the UI thread when called from the connect thread.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowLogonScreenDelegate(ShowLogonScreen));
                return;
            }

            try
            {
                MethodResult result;
                // The user manager is pinged first; if it does not answer, an error dialog appears
                // instead of the logon screen.
                Statics.IWCF_UM.Ping(Statics.Guid, out result);
                if (result.Success)
                {
                    AppInterface.ShowLogonScreen();
                    // After the logon screen closes, a valid session restores the saved mini-apps
                    // and the dock layout before entering the logged-on state.
                    // DeSerializeOpenMiniApps restores nothing while the servers are not started.
                    if (AppInterface.UserCookie != null && AppInterface.UserCookie.SessionId != Guid.Empty)
                    {
                        DeSerializeOpenMiniApps();
                        AppInterface.RestoreDockLayout();
                        GotoDashBoardState_LogonOk();
                    }
                    else
                    {
                        GotoDashBoardState_LogOff();
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ShowLogonScreen Result={0}.", result);
                    ShowMessageUMNotReachable();
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e, KnownTracer.GUI);
                ShowMessageUMNotReachable();
            }
        }

        private static void ShowMessageUMNotReachable()
        {
            DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("UserMgrNotReachable", ModuleType.Dashboard),
                GuiTranslation.Translate("UserMgrNotReachableTitle", ModuleType.Dashboard),
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private MethodResult UserLogon()
        {
            MethodResult result = MethodResult.OK;
            try
            {
                UserAuthenticationData userAuthenticationData = new UserAuthenticationData();
                userAuthenticationData.UserName = AppInterface.CurrentUserName;
                // The password is encrypted before it is sent for authentication.
                userAuthenticationData.EncryptedPassword = Encryption.GetEncryptedPassword(AppInterface.CurrentUserPassword);
                AppInterface.UserCookie = Statics.IWCF_UM.Authenticate(userAuthenticationData, out result, true);

                // A session without readable user info gets its session id set to Guid.Empty. The
                // failed result also sends PerformAutoLogon to the logged-off state.
                if (result.Success)
                {
                    var userInfo = Statics.IWCF_UM.GetUserInfo(AppInterface.UserCookie.SessionId, out result);
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Logon user. Used culture for user is " + userInfo.Culture);
                        AppInterface.Language = userInfo.Culture;
                    }
                    else
                    {
                        AppInterface.UserCookie.SessionId = Guid.Empty;
                    }
                }
                else
                {
                    // Failed authentication leaves a new cookie with an empty session id rather
                    // than null, so later checks on SessionId work.
                    AppInterface.UserCookie = new Cookie();
                    AppInterface.UserCookie.SessionId = Guid.Empty;
                }

                return result;
            }
            catch (Exception)
            {
                // An exception is reported as invalid input and also leaves a cookie with an empty
                // session id.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
                AppInterface.UserCookie = new Cookie();
                AppInterface.UserCookie.SessionId = Guid.Empty;
                return result;
            }
        }

        /// <summary>
        /// Last boot-daemon status, taken from the first child of a ServerStatus in UpdateStatus.
        /// </summary>
        private Status DaemonStatus { get; set; }

        //=================================================================================================================================
        private void StartPinging()
        {
            // A second call while the thread runs does nothing.
            if (this.isPinging)
                return;

            this.isPinging = true;
            this.pingThread = new Thread(() =>
            {
                // pingCount starts at 3000, so the first pass polls the daemon at once. Each pass
                // sleeps 10 ms, so PingStatus and CheckBD_UM_DBS run every 3000 passes, about
                // every 30 s plus call time. In between, each pass takes at most one queued
                // status.
                int pingCount = 3000;
                while (this.isPinging)
                {
                    pingCount++;
                    ServerStatus serverStatus = null;
                    if (pingCount >= 3000)
                    {
                        MethodResult result;
                        serverStatus = Statics.IWCF_MBD.PingStatus(out result);

                        CheckBD_UM_DBS();
                        pingCount = 0;
                    }
                    else
                    {
                        this.statusUpdateQueue.TryDequeue(out serverStatus);
                    }

                    if (serverStatus != null)
                    {
                        // Raised on this polling thread, so UpdateStatus runs here; the dialog
                        // methods it calls post themselves to the dispatcher.
                        ServerStatusChangeEvent(serverStatus);
                    }

                    Thread.Sleep(10);
                }
            });
            this.pingThread.Name = "MBD Ping";
            this.pingThread.Start();
        }

        //=================================================================================================================================
        private void StartIpPinging(string bootDaemonIpAdd)
        {
            // An empty address or an already running thread means nothing to do.
            if (String.IsNullOrEmpty(bootDaemonIpAdd))
                return;


            if (isIpPinging)
                return;

            isIpPinging = true;
            // Pings the address every 500 ms. The first failure offers to close the GUI and ends
            // the loop.
            ipPingThread = new Thread(() =>
            {
                while (isIpPinging)
                {
                    if (!PingHelper.PingIpAddress(bootDaemonIpAdd))
                    {
                        IpPingFailed();
                        isIpPinging = false;
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
            });
            ipPingThread.Start();
        }

        private void IpPingFailed()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                // Re-posts itself to the UI thread, where the dialog can be shown.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new IpPingFailedDelegate(IpPingFailed));
                return;
            }
            KillGui(GuiTranslation.Translate("ServerNotReachable", ModuleType.Dashboard),
                    GuiTranslation.Translate("ServerNotReachableTitle", ModuleType.Dashboard));
        }

        private void KillGui(string messageText, string messageTittle)
        {
            // OK kills the first process found with this application's assembly name; Cancel keeps
            // the GUI running.
            if (DXMessageBox.Show(Application.Current.MainWindow, messageText, messageTittle, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                Process.GetProcessesByName(Application.ResourceAssembly.GetName().Name)[0].Kill();
            }
        }

        private void MasterBootDaemonClient_StatusChangeEvent(ServerStatus status)
        {
            // Only queues the status; the polling thread later raises ServerStatusChangeEvent with
            // it.
            this.statusUpdateQueue.Enqueue(status);
        }


        private void UpdateStatus(ServerStatus status)
        {
            // A status without children carries nothing to show.
            if (status.Children.Count == 0)
            {
                return;
            }

            // One child shows the single-server icon and two children the redundant-pair icon. Any
            // other count keeps the current icon.
            if (status.Children.Count == 1)
            {
                systemAdminTileVM.ImageSource = "../Icons/dashboard_icon_system.png";
            }
            else if (status.Children.Count == 2)
            {
                systemAdminTileVM.ImageSource = "../Icons/dashboard_icon_systems.png";
            }

            // State changes are handled only when the first child's status differs from
            // DaemonStatus. A repeated status only passes through the redundancy check below.
            if (this.DaemonStatus != status.Children[0].Status)
            {
                // Cleared so the redundancy check below sets the error text again if the flags are
                // still present.
                redundancyErrors = false;
                this.DaemonStatus = status.Children[0].Status;
                // DatabaseChanged reloads the database settings and tells the database mini-app,
                // if it exists.
                if (this.DaemonStatus == Status.DatabaseChanged)
                {
                    UpdateDatabaseSettings();

                    DatabasesVM databasesVm = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Database) as DatabasesVM;
                    if (databasesVm != null)
                    {
                        databasesVm.DatabaseChanged();
                    }
                }

                // These Statics flags mirror the new status for other parts of the GUI.
                if (this.DaemonStatus == Status.Starting || this.DaemonStatus == Status.Stopping)
                {
                    Statics.ItsServersStartingStopping = true;
                }
                else
                {
                    Statics.ItsServersStartingStopping = false;
                }

                if (this.DaemonStatus == Status.Stopped)
                {
                    Statics.ItsServersStopped = true;
                }
                else
                {
                    Statics.ItsServersStopped = false;
                }

                // Running starts the GUI model only when a user cookie exists; otherwise
                // GotoDashBoardState_LogonOk starts it later.
                if (this.DaemonStatus == Status.Running)
                {
                    if (Statics.UserCookie != null)
                    {
                        GotoDashBoardState_ServersStarted(this.DaemonStatus);
                    }
                }
                else if (this.DaemonStatus == Status.Unreachable)
                {
                    //Daemon not down but seems notreachable.
                    MasterUnReachable();
                    // Each move into Unreachable offers to close the GUI and adds to the count,
                    // and the fifth one enters the servers-not-started state. Only changes of
                    // status are counted, so the status has to leave Unreachable and return each
                    // time.
                    unreachableCount++;
                    if (unreachableCount >= maxUnreachables)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Failed to ping master boot daemon, shutting down miniapps");
                        this.firstStatusUpdate = false;
                        GotoDashBoardState_ServersNotStarted(this.DaemonStatus);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Failed to ping master boot daemon, {0}/{1}", unreachableCount, maxUnreachables);
                    }
                }
                else if (this.prevStatus == Status.Running && this.DaemonStatus == Status.NotReachableOverDCN)
                {
                    // NotReachableOverDCN right after Running only marks the system tile with
                    // alarm and the status text. The servers stay started.
                    this.systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, InAlarm);
                    this.systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                    SetUpperRightText1SystemAdminTile(status.Children[0].Status.ToString(), ModuleType.Dashboard);
                }
                else if (this.prevStatus != this.DaemonStatus || this.firstStatusUpdate)
                {
                    // Any other change, or the very first status, resets the unreachable count and
                    // enters the servers-not-started state, for example on Stopped, Starting or
                    // ProcessesDown.
                    this.unreachableCount = 0;
                    this.firstStatusUpdate = false;
                    GotoDashBoardState_ServersNotStarted(this.DaemonStatus);
                }
                // Remembered for the next comparison.
                this.prevStatus = this.DaemonStatus;
            }

            // Check if there are redundancy based errors.
            if (status.NotReachableOverDCN ||
                status.NotReachableOverLAN ||
                status.DatabasesCantBeSynced ||
                status.BothServersRunning ||
                status.ReplicationNOK)
            {
                // Any redundancy flag sets the alarm color, the error text and the system alarm
                // once. While the flags persist, nothing is repeated.
                if (!redundancyErrors)
                {
                    this.systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                    this.systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                    SetUpperRightText1SystemAdminTile("BDTileRedundantError", ModuleType.MainApp);
                    redundancyErrors = true;
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, InAlarm);
                }
            }
            else if (redundancyErrors)
            {
                // When the flags clear, the tile returns to the plain status: normal color for
                // Stopped or Running, alarm color for every other status.
                if (status.Children[0].Status == Status.Stopped || status.Children[0].Status == Status.Running)
                {
                    this.systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, NoAlarm);
                }
                else
                {
                    this.systemAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupAlarmColor");
                    UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_BootDaemon, InAlarm);
                }
                this.systemAdminTileVM.UpperRightColor1 = Colors.Black.ToString();
                SetUpperRightText1SystemAdminTile(status.Children[0].Status.ToString(), ModuleType.Dashboard);
                redundancyErrors = false;
            }
        }

        private void MasterBootDaemonClient_EndpointsChangeEvent(List<EndPoint> endpoints)
        {
            // Update endpoint names with selected ipaddress and update application config
            ReplaceLocalhostForRemoteGui(endpoints);
            // Writes the changed endpoints into the application and scripting configs under the
            // shared config mutex, as UpdateWcfEndpoints does.
            using (var mutexHelper = new MutexHelper(AppConfig.Mutex, 10000))
            {
                if (mutexHelper.MutexAcquired)
                {
                    //Update config files  
                    AppConfig.Load().UpdateClientEndpoints(endpoints).Save().RefreshClientEndPoints();
                    var pythonScriptingConfig = AppConfig.Load(@"..\Scripting\python.exe.config");
                    if (pythonScriptingConfig != null)
                    {
                        pythonScriptingConfig.UpdateClientEndpoints(endpoints).Save();
                    }
                }
            }
        }

        private void ReplaceLocalhostForRemoteGui(List<EndPoint> endpoints)
        {
            if (AppInterface.RemoteGui)
            {
                // Takes the host already written into the boot daemon endpoint as the remote
                // address. Endpoints on localhost and the user, database and license manager
                // endpoints get that host. A local GUI keeps the daemon's endpoints unchanged.
                string ipAddress = AppConfig.Load().GetClientEndpoint("WCFMasterBootDaemonClientConfig").AddressHost;
                if (String.IsNullOrWhiteSpace(ipAddress))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UpdateEndpoint: No IP address");
                    return;
                }

                foreach (var ep in endpoints.Where(ep => ep.AddressHost.Equals("localhost", StringComparison.OrdinalIgnoreCase) || ep.Name.Equals("WCFUserManagementClientConfig") || ep.Name.Equals("WCFDatabaseServerClientConfig") || ep.Name.Equals("WCFLicenseManagerClientConfig")))
                {
                    ep.AddressHost = ipAddress;
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UpdateEndpoint {0} to {1}", ep.Contract, ep.AddressHost);
                }
            }
        }

        //=================================================================================================================================
        private void ConnectToAlarmServer()
        {
            MethodResult result = new MethodResult();
            // A fresh aggregator drops counts from earlier connections.
            alarmSeverityAggregator = new AlarmSeverityAggregator();

            if (Statics.IWCF_LogServer != null)
            {
                // Removing before adding keeps exactly one handler, even though the watchdog calls
                // this method again when an alarm server reconnects.
                Statics.IWCF_LogServer.TileNotificationEvent -= LogServerClient_TileNotificationEvent;
                Statics.IWCF_LogServer.TileNotificationEvent += LogServerClient_TileNotificationEvent;
                Statics.IWCF_LogServer.Subscribe(NotificationProfile.AllChanges, new Cookie(), out result);
            }

            // Alarm servers are subscribed to tile notifications only when result reports success
            // after the log server step.
            if (result.Success && Statics.IWCF_AlarmServers != null)
            {
                Statics.IWCF_AlarmServers.DisposeTileNotificationEvent(AlarmServerClient_TileNotificationEvent);
                Statics.IWCF_AlarmServers.HandleTileNotificationEvent(AlarmServerClient_TileNotificationEvent);
                Statics.IWCF_AlarmServers.Subscribe(BELROBEX.Alarms.SubscriptionProfile.TileNotifications(), new Cookie(), out result);
            }
        }

        private void ConnectToLicenseManagerLicenses()
        {
            MethodResult result = new MethodResult();

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Licenses Tile Subscribe ...");
            // Only the concrete license client raises tile updates; any other implementation skips
            // this step.
            var lmClient=Statics.IWCF_LM as LM_WCF_Client;
            if (lmClient != null)
            {
                lmClient.LicenseUsageTileUpdateEvent -= this.LicenseManagerClient_LicensesTileNotificationEvent;
                lmClient.LicenseUsageTileUpdateEvent += this.LicenseManagerClient_LicensesTileNotificationEvent;
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Licenses Tile Subscribe Event handler");
                // The initial state is pulled once. The serial key is stored for the About window,
                // the tile color is set and the license-file text is shown.
                var licenseStatus = lmClient.RetrieveLicenceInformation(new Cookie(), out result);
                if (result.Success)
                {
                    this.serialKey = licenseStatus.CDKey;
                    LicenseManagerClient_LicensesTileNotificationEvent(licenseStatus.TileSeverity);
                    this.SetUpperRightText1LicensesAdminTile(licenseStatus.LicenseFileFound);
                }
            }
        }

        private void AlarmServerClient_TileNotificationEvent(WCFAlarmServerClient sender, int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            // Each server's count and highest severity replace that server's earlier entry. The
            // tile shows the total over all servers, colored by the highest severity, or the
            // normal color when the total is zero. hasNewAlarms alone sets the alarm flag.
            alarmSeverityAggregator.SetAlarmData(sender.AlarmServerId, amountOfAlarms, highestSeverity);
            SetUpperRightText1AlarmViewTile(alarmSeverityAggregator.TotalNumberOfAlarms);
            if (alarmSeverityAggregator.TotalNumberOfAlarms == 0)
            {
                this.alarmViewTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardViewGroupColor");
            }
            else
            {
                this.alarmViewTileVM.BackColor = new SeverityToBackgroundConverter().Convert<Brush>(alarmSeverityAggregator.MaxSeverity, null, null);
            }
            UpdateMiniAppAlarmDict(Enum_MiniApp.MiniApp_Alarm, hasNewAlarms);
        }

        private void LogServerClient_TileNotificationEvent(int amountOfEvents)
        {
            SetUpperRightText1EventLogViewTile(amountOfEvents);
        }

        private void LicenseManagerClient_LicensesTileNotificationEvent(LicensesTileSeverity alarmLevel)
        {
            // Any level other than None indexes this array by its integer value to pick the
            // severity color.
            var severities = new[] { AlarmSeverity.Warning, AlarmSeverity.Critical, AlarmSeverity.Major };
            if (alarmLevel == LicensesTileSeverity.None)
            {
                this.licensesAdminTileVM.BackColor = (Brush)Application.Current.TryFindResource("DashBoardAdminGroupColor");
            }
            else
            {
                this.licensesAdminTileVM.BackColor = new SeverityToBackgroundConverter().Convert<Brush>(severities[(int)alarmLevel], null, null);
            }
        }

        private void CheckDatabase()
        {
            // Servers are started automatically only with a working database and auto-start
            // enabled.
            UpdateDatabaseSettings();

            if (AppInterface.DatabaseConfigured && AppInterface.AutoStartServers)
            {
                MethodResult result;
                Statics.IWCF_MBD.Start(out result);
            }
        }

        public void UpdateDatabaseSettings()
        {
            // Cleared first and set again only after the full database check succeeds.
            // CheckTileUserRights uses it for the licenses tile.
            Statics.SelectedDatabaseSettings = null;
            DbSettings settings = GetLocalConnectionSettings();
            // The local registry settings and the database server both get the daemon's connection
            // settings before the check.
            CommonDbAccess.UpdateRegistrySettings(settings.ToRegistrySettings());

            MethodResult result;
            Statics.IWCF_DBS.SetDatabaseSettings(settings, Statics.UserCookie, out result);

            MethodResult resultserver = MethodResult.OK;
            // A failed connection check with a successful result means the server is not
            // reachable. The invalid-server and invalid-database codes get their own texts; any
            // other code changes no state.
            if (!Statics.IWCF_DBS.CheckDatabaseServerConnection(Statics.UserCookie, ref resultserver))
            {
                if (AppInterface.RemoteGui)
                {
                    systemAdminTileVM.ForceEnable = true;
                }
                if (resultserver.Success)
                {
                    AppInterface.DatabaseConfigured = false;
                    GotoDashBoardState_DatabaseNotOk("DataBaseServerNotReachable");
                }
                else if (resultserver.ErrorCodes[0].SimpleCode == (int)DBErrorCode.InvalidDatabaseServer)
                {
                    AppInterface.DatabaseConfigured = false;
                    GotoDashBoardState_DatabaseNotOk("DataBaseServerInvalidServer");
                }
                else if (resultserver.ErrorCodes[0].SimpleCode == (int)DBErrorCode.InvalidDatabase)
                {
                    AppInterface.DatabaseConfigured = false;
                    GotoDashBoardState_DatabaseNotOk("DataBaseServerInvalidDatabase");
                }
            }
            else if (!Statics.IWCF_DBS.CheckDatabaseServerAuthentication(Statics.UserCookie, ref resultserver))
            {
                // The server answers but rejects the credentials.
                systemAdminTileVM.ForceEnable = false;
                AppInterface.DatabaseConfigured = false;
                GotoDashBoardState_DatabaseNotOk("DataBaseServerAuthenticationFailed");
            }
            else
            {
                MethodResult resulta = new MethodResult();


                systemAdminTileVM.ForceEnable = false;
                // The database is OK only when its information can be read. On failure the
                // database tile gets an empty error key.
                Databaseinformation di = Statics.IWCF_DBS.GetDatabaseinformation(Statics.UserCookie, out resulta);

                if (!resulta.Success)
                {
                    AppInterface.DatabaseConfigured = false;

                    GotoDashBoardState_DatabaseNotOk(string.Empty);
                }
                else
                {
                    Statics.SelectedDatabaseSettings = di;
                    AppInterface.DatabaseConfigured = true;
                    GotoDashBoardState_DatabaseOk();
                }
            }
            // Rights are refreshed because DatabaseConfigured and SelectedDatabaseSettings may
            // have changed.
            CheckTileUserRights();

            // Called again to refresh CachedDbSettings; the returned value is not used here.
            GetLocalConnectionSettings();
        }

        public static DbSettings CachedDbSettings { get; private set; }

        public static DbSettings GetLocalConnectionSettings()
        {
            MethodResult result;
            // The cache is updated only on a successful call, and the call's return value is
            // passed back in every case.
            var ret = Statics.IWCF_MBD.GetConnectionsettings(out result);
            if (result.Success)
            {
                CachedDbSettings = ret;
            }
            return ret;
        }

        //=================================================================================================================================
        private void UpdateMiniAppAlarmDict(Enum_MiniApp miniApp, bool inAlarm)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UpdateMiniAppAlarmDict: {0} : {1}", miniApp, inAlarm);
            bool alarmStateChange = false;

            // Unknown mini-apps are ignored. The overall alarm is recomputed and reported only
            // when a flag really changes, and it stays true while any flag is true. Example: the
            // database flag is the only true one; setting it false reports false.
            if (miniAppAlarmDict.ContainsKey(miniApp))
            {
                if (miniAppAlarmDict[miniApp] != inAlarm)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UpdateMiniAppAlarmDict: {0} : alarm set to {1}", miniApp, inAlarm);
                    miniAppAlarmDict[miniApp] = inAlarm;
                    alarmStateChange = true;
                }
            }

            if (alarmStateChange)
            {
                var overAllInAlarmState = miniAppAlarmDict.Any(kvp => kvp.Value);
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UpdateMiniAppAlarmDict: overAllInAlarmState set to {0}", overAllInAlarmState);
                AppInterface.DashBoardAlarm(overAllInAlarmState);
            }

        }

        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: ElementUpdated {0}", element.ElementAddress.ToString());

            // Checks the measured model for the element's current state. Elements not in the
            // measured model are ignored.
            IElement checkIModel = Statics.ItsIModel.ModelGetMeasuredElement<IElement>(element.ElementAddress);
            if (checkIModel != null)
            {
                // An element that is no longer promotable is removed from the list, and the tile
                // is refreshed.
                if (!checkIModel.IsPromotable)
                {
                    if (measuredNotConfiguredElements.Contains(element.ElementAddress))
                    {
                        measuredNotConfiguredElements.Remove(element.ElementAddress);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: measuredNotConfiguredElements element removed: {0}", element.ElementAddress.ToString());
                    }
                    UpdateDCNTile();
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: measuredNotConfiguredElements element added: {0}", element.ElementAddress.ToString());
                    // A newly promotable node or card is added; a link is added only when neither
                    // of its directions is listed yet.
                    if (!measuredNotConfiguredElements.Contains(element.ElementAddress))
                    {
                        if (element.ElementAddress.AddressType == AddressType.NodeAddress ||
                            element.ElementAddress.AddressType == AddressType.CardAddress)
                        {
                            measuredNotConfiguredElements.Add(element.ElementAddress);
                        }
                        if (element.ElementAddress.AddressType == AddressType.LinkAddress &&
                            CheckLinkEntry(element.ElementAddress as LinkAddress))
                        {
                            measuredNotConfiguredElements.Add(element.ElementAddress);
                        }
                        UpdateDCNTile();
                    }
                }
            }
        }

        public void ElementNameChanged(IElement element)
        {
        }

        protected override void ProcessUnhandledAddedElements(List<MiniAppVM.AddedElementsData> unhandledAddedElements)
        {
            // Replays added elements the base class did not handle through ElementAdded.
            foreach (var data in unhandledAddedElements)
            {
                foreach (var child in data.ChildElements)
                {
                    ElementAdded(data.ParentElement, child);
                }
            }
        }

        private void ElementAdded(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: ElementAdded {0}", childElement.ElementAddress.ToString());

            // Only promotable elements of the measured model are added; the tile is refreshed in
            // every case.
            IElement checkIModel = Statics.ItsIModel.ModelGetMeasuredElement<IElement>(childElement.ElementAddress);
            if (checkIModel != null && checkIModel.IsPromotable)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: measuredNotConfiguredElements element added: {0}", childElement.ElementAddress.ToString());

                if (childElement.ElementAddress.AddressType == AddressType.NodeAddress ||
                    childElement.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    measuredNotConfiguredElements.Add(childElement.ElementAddress);
                }
                if (childElement.ElementAddress.AddressType == AddressType.LinkAddress &&
                    CheckLinkEntry(childElement.ElementAddress as LinkAddress))
                {
                    measuredNotConfiguredElements.Add(childElement.ElementAddress);
                }
            }
            UpdateDCNTile();
        }

        private bool CheckLinkEntry(LinkAddress elementAddress)
        {
            // A link counts once per pair of endpoints, so A–B and B–A are the same. Example: B–A
            // is listed and A–B arrives, so this returns false and nothing is added.
            if (measuredNotConfiguredElements.Contains(elementAddress))
            {
                return false;
            }

            var linkReverse = new LinkAddress(elementAddress.SecondEndPoint, elementAddress.FirstEndPoint);
            if (measuredNotConfiguredElements.Contains(linkReverse))
            {
                return false;
            }

            return true;
        }

        protected override void ProcessUnhandledDeletedElements(List<MiniAppVM.DeletedElementsData> unhandledDeletedElements)
        {
            // Replays deleted elements the base class did not handle through ElementDeleted.
            foreach (var data in unhandledDeletedElements)
            {
                foreach (var child in data.ChildElements)
                {
                    ElementDeleted(data.ParentElement, child);
                }
            }
        }

        private void ElementDeleted(IElement parentElement, IElement childElement)
        {
            // Removes the deleted address if it was listed.
            if (measuredNotConfiguredElements.Contains(childElement.ElementAddress))
            {
                measuredNotConfiguredElements.Remove(childElement.ElementAddress);
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Dashboard miniapp: measuredNotConfiguredElements element removed: {0}", childElement.ElementAddress.ToString());
            }

            // Deleting an entry point clears the whole list.
            if (childElement is EntryPoint)
            {
                measuredNotConfiguredElements.Clear();
            }

            UpdateDCNTile();
        }

        //=================================================================================================================================
        public void Subscribe()
        {
            // Registers for configured-model, configured-link and unconfigured-element changes.
            // Without a model it does nothing, and UnSubscribe mirrors it.
            if (!Statics.ItsIModelIsNull)
            {
                Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
                Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
                Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            }
        }

        //=================================================================================================================================
        public void UnSubscribe()
        {
            if (!Statics.ItsIModelIsNull)
            {
                Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
                Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
                Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            }
        }

        private delegate void MasterUnReachableDelegate();

        private void MasterUnReachable()
        {
            // Re-posts itself to the UI thread, then offers to close the GUI.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new MasterUnReachableDelegate(MasterUnReachable));
                return;
            }
            KillGui(GuiTranslation.Translate("ServerNotReachable", ModuleType.Dashboard),
                    GuiTranslation.Translate("ServerNotReachableTitle", ModuleType.Dashboard));
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
            //Left empty by purpose
        }

        public void InitializeWCFClients(List<EndPoint> endpoints, ref MethodResult result)
        {
            // A new alarm server dictionary on each call; every other client is overwritten per
            // endpoint type.
            Statics.IWCF_AlarmServers = new Dictionary<Guid, WCFAlarmServerClient>();
            int alarmServerClientCount = 0;

            // Creates one client per endpoint according to its component type and pings it with
            // retries. Only a log server that never answers stops the method early, before
            // OnServersStarted. Otherwise result holds the outcome of the last endpoint handled.
            foreach (EndPoint ep in endpoints)
            {
                if (ep.ComponentType == ComponentType.LOG)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Log server configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_LogServer = new WCFLogServerQueuedCallbackClient(ep.Name, AppInterface.Language);
                    // Log server: up to 3 pings, each after a 500 ms pause.
                    int logTryCount = 3;
                    do
                    {
                        Thread.Sleep(500);
                        Statics.IWCF_LogServer.Ping(Statics.Guid, out result);
                        logTryCount--;
                    }
                    while (!result.Success && logTryCount > 0);

                    if (!result.Success)
                    {
                        return;
                    }
                }
                else if (ep.ComponentType == ComponentType.ALARM)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Alarm server configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);

                    WCFAlarmServerClient alarmServer;
                    // The first alarm server gets the container-created queued client; further
                    // ones get a different client type.
                    if (alarmServerClientCount == 0)
                    {
                        alarmServer = IoContainer.Container.GetInstanceOf<WCFAlarmServerQueuedCallbackClient>(new Dictionary<string, object>
                        {
                            { "endpoint", ep.Name },
                            { "language", AppInterface.Language }
                        });
                        alarmServerClientCount++;
                    }
                    else
                    {
                        alarmServer = new Alarmserver_oms_wcf_client(ep.Name, AppInterface.Language);
                    }
                    Statics.IWCF_AlarmServers.Add(alarmServer.AlarmServerId, alarmServer);
                    // Critical alarm servers get 30 tries and others 3, 50 ms apart. A
                    // non-critical one that does not answer is treated as OK.
                    int alarmTryCount = alarmServer.IsCritical() ? 30 : 3;
                    do
                    {
                        alarmServer.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        alarmTryCount--;
                    }
                    while (!result.Success && alarmTryCount > 0);
                    if (!alarmServer.IsCritical())
                    {
                        result = MethodResult.OK;
                    }
                }
                else if (ep.ComponentType == ComponentType.IM)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Inventory manager configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_IM = (IIM_WCF_Client)IoContainer.Container.GetInstanceOf<IM_WCF_Client>(new Dictionary<string, object> { { "endpoint", ep.Name } });
                    // Up to 30 tries, 50 ms apart: about 1.5 s plus call time for a service that
                    // never answers.
                    int imTryCount = 30;
                    do
                    {
                        Statics.IWCF_IM.PingExtended(Statics.Guid, out result);
                        Thread.Sleep(50);
                        imTryCount--;
                        if (result.Success)
                            break;
                    } while (imTryCount > 0);
                }
                else if (ep.ComponentType == ComponentType.LM)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "License manager configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_LM = (ILM_WCF_Client)IoContainer.Container.GetInstanceOf<LM_WCF_Client>(new Dictionary<string, object> { { "endpoint", ep.Name } });
                    int lmTryCount = 30;
                    do
                    {
                        Statics.IWCF_LM.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        lmTryCount--;
                        if (result.Success)
                            break;
                    } while (lmTryCount > 0);
                }
                else if (ep.ComponentType == ComponentType.NC)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Network configurator configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_NC = IoContainer.Container.GetInstanceOf<INC_WCF_Client>(new Dictionary<string, object> { { "endpoint", ep.Name } });
                    int ncTryCount = 30;
                    do
                    {
                        Statics.IWCF_NC.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        ncTryCount--;
                        if (result.Success)
                            break;
                    } while (ncTryCount > 0);
                }
                else if (ep.ComponentType == ComponentType.DBS)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Database Server configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_DBS = new DBS_WCF_Client(ep.Name);
                    int dbsTryCount = 30;
                    do
                    {
                        Statics.IWCF_DBS.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        dbsTryCount--;
                        if (result.Success)
                            break;
                    } while (dbsTryCount > 0);
                }
                else if (ep.ComponentType == ComponentType.EM)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ElementManager {0} configured with WCF endpoint {1} {2}", ep.DisplayName, ep.Name, ep.AddressHost);
                    IEM_WCF_Client emClient = IoContainer.Container.GetInstanceOf<IEM_WCF_Client>(new Dictionary<string, object> { { "uniqueId", ep.Id }, { "endpoint", ep.Name } });
                    int emTryCount = 30;
                    do
                    {
                        emClient.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        emTryCount--;
                    } while (!result.Success && emTryCount > 0);

                    // Element manager clients are stored under their endpoint id even when their
                    // pings failed.
                    Statics.IWCF_EMs[ep.Id] = emClient;
                }
                else if (ep.ComponentType == ComponentType.NM)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NetworkMonitor {0} configured with WCF endpoint {1} {2}", ep.DisplayName, ep.Name, ep.AddressHost);
                    INM_WCF_Client nmClient = IoContainer.Container.GetInstanceOf<INM_WCF_Client>(new Dictionary<string, object> { { "uniqueId", ep.Id }, { "endpoint", ep.Name } });
                    int nmTryCount = 30;
                    do
                    {
                        nmClient.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        nmTryCount--;
                    } while (!result.Success && nmTryCount > 0);


                    Statics.IWCF_NMs[ep.Id] = nmClient;
                    // Network monitor tile events feed the assurance tile.
                    nmClient.TileNotificationEvent += this.Nm_TileNotificationEvent;
                }
                else if (ep.ComponentType == ComponentType.AS)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "AppScheduler {0} configured with WCF endpoint {1} {2}", ep.DisplayName, ep.Name, ep.AddressHost);
                    Statics.IWCF_SCH = new SCH_WCF_Client(ep.Name);
                    int schTryCount = 30;
                    do
                    {
                        Statics.IWCF_SCH.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        schTryCount--;
                        if (result.Success)
                            break;
                    } while (schTryCount > 0);
                }
                else if (ep.ComponentType == ComponentType.SN)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SNMP Northbound Server configured with WCF endpoint {0} {1}", ep.Name, ep.AddressHost);
                    Statics.IWCF_SN = new SN_WCF_Client(ep.Name);
                    int snTryCount = 30;
                    do
                    {
                        Statics.IWCF_SN.Ping(Statics.Guid, out result);
                        Thread.Sleep(50);
                        snTryCount--;
                    } while (!result.Success && snTryCount > 0);
                }
            }
            // Called after the whole endpoint list is handled.
            Statics.OnServersStarted();
        }

        private void Nm_TileNotificationEvent(int amountOfRunningMeasurements, int amountOfFailedMeasurements)
        {
            // Shows the running count, then the failed count in red when non-zero and black
            // otherwise.
            SetUpperRightText1AssuranceViewTile(amountOfRunningMeasurements);
            if (amountOfFailedMeasurements == 0)
            {
                assuranceViewTileVM.UpperRightColor2 = Colors.Black.ToString();
            }
            else
            {
                assuranceViewTileVM.UpperRightColor2 = Colors.Red.ToString();
            }
            SetUpperRightText2AssuranceViewTile(amountOfFailedMeasurements);
        }

        //=================================================================================================================================
        private void CheckBD_UM_DBS()
        {
            MethodResult dbsResult, umResult, bdResult;

            // Pings the daemon, the user manager and the database server. Each failure is logged
            // as either a broken callback to the GUI or a broken call to the server.
            Statics.IWCF_MBD.Ping(Statics.Guid, out bdResult);

            if (!bdResult.Success)
            {
                if (bdResult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback Master bootdaemon => GUI failed");
                }
                else
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => Master bootdaemon failed");
                }
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Communication GUI => Master bootdaemon OK");
            }

            Statics.IWCF_UM.Ping(Statics.Guid, out umResult);

            if (!umResult.Success)
            {
                if (umResult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback UserManager => GUI failed");
                }
                else
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => UserManager failed");
                }
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Communication GUI => UserManager OK");
            }

            Statics.IWCF_DBS.Ping(Statics.Guid, out dbsResult);

            if (!dbsResult.Success)
            {
                if (dbsResult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback database server => GUI failed");
                }
                else
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => Database server failed");
                }
            }
            else
            {
                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Communication GUI => Database server OK");
            }

            // A daemon failure leads to the shutdown dialog and takes precedence. A database or
            // user manager failure logs the user off first, then offers shutdown.
            if (!bdResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "CheckBD_UM_DBS: BD Ping failed: {0}", bdResult);
                ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
            }
            else if (!dbsResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "CheckBD_UM_DBS: DBS Ping failed: {0}", dbsResult);
                ConnectionWithUMServerFailed("ConnectionWithUMServerFailed", "ConnectionWithServersFailedTitle");
            }
            else if (!umResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "CheckBD_UM_DBS: UM Ping failed: {0}", umResult);
                ConnectionWithUMServerFailed("ConnectionWithUMServerFailed", "ConnectionWithServersFailedTitle");
            }
        }

        //=================================================================================================================================
        public void StartCheckingWCF()
        {
            // Starts the watchdog only when none is running.
            if (this.checkWCFThread == null)
            {
                this.checkWCFThread = new Thread(CheckWCFConnections);
                this.checkWCFThread.Name = "Thread to check WCF connections";
                this.checkWCFThread.Start();
            }
        }

        //=================================================================================================================================
        public void StopCheckingWCF()
        {
            try
            {
                // The loop flag is cleared first, then the thread is aborted and joined. The field
                // is reset in finally, so StartCheckingWCF can start a new watchdog.
                this.threadRunning = false;
                if (this.checkWCFThread != null)
                {
                    this.checkWCFThread.Abort();
                    this.checkWCFThread.Join();
                }
            }
            catch (ThreadAbortException)
            {
                // ignore
            }
            finally
            {
                this.checkWCFThread = null;
            }
        }

        //=================================================================================================================================
        private void CheckWCFConnections()
        {
            this.threadRunning = true;
            // Without element managers the ping interval cannot be read, so the shutdown dialog is
            // offered.
            if (Statics.IWCF_EMs.Count == 0)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "CheckWCFConnections: No EM servers.");
                ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
                return;
            }

            MethodResult result;
            // Interval between rounds = ServerPingInterval × (multiplier + 1), read from the first
            // element manager and used as milliseconds. Example: 5000 and 2 give 15000.
            int serverPingInterval = Convert.ToInt32(Statics.IWCF_EMs.First().Value.GetComponentSetting("ServerPingInterval", out result));
            int serverPingIntervalMultiplier = Convert.ToInt32(Statics.IWCF_EMs.First().Value.GetComponentSetting("ServerPingIntervalMultiplier", out result));
            int serverPingIntervalInMilliseconds = serverPingInterval * (serverPingIntervalMultiplier + 1);

            try
            {
                // Three failed rounds in a row, 1 s apart, trigger the shutdown dialog, and a
                // fully successful round resets the counter. After the third failure the counter
                // stays at zero or below, so each further failed round calls again;
                // ConnectionWithServersFailed ignores repeats.
                int tryCount = 3;
                while (threadRunning)
                {
                    MethodResult allResult = new MethodResult();
                    MethodResult pingresult;

                    //LogServer
                    Statics.IWCF_LogServer.Ping(Statics.Guid, out pingresult);

                    if (!pingresult.Success)
                    {
                        if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback LogServer => GUI failed");
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => Logserver failed");
                        }
                        allResult.AddErrorCode(pingresult.ErrorCodes);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => LogServer OK");
                    }

                    //AlarmServer
                    foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in Statics.IWCF_AlarmServers)
                    {
                        // Only critical alarm servers count as errors. For non-critical ones
                        // ConnectServers records a lost link: on loss the subscription is renewed
                        // and that server's alarms are removed from the alarm view; on return it
                        // is renewed and the alarm view reconnects.
                        kvp.Value.Ping(Statics.Guid, out pingresult);
                        if (!pingresult.Success && kvp.Value.IsCritical())
                        {
                            if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback AlarmServer => GUI failed");
                            }
                            else
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => AlarmServer failed");
                            }

                            allResult.AddErrorCode(pingresult.ErrorCodes);
                        }
                        else if (pingresult.Success && !kvp.Value.IsCritical())
                        {
                            if (kvp.Value.ConnectServers)
                            {
                                ConnectToAlarmServer();
                                if (AppInterface.GetAlarmVM != null)
                                {
                                    AppInterface.ItsAlarmVM.ConnectToAlarmServer();
                                }
                            }
                            kvp.Value.ConnectServers = false;
                        }
                        else if (!pingresult.Success && !kvp.Value.IsCritical())
                        {
                            if (!kvp.Value.ConnectServers)
                            {
                                ConnectToAlarmServer();
                                if (AppInterface.GetAlarmVM != null)
                                {
                                    AppInterface.ItsAlarmVM.RemoveAlarmsFromAlarmServer(kvp.Value.AlarmServerId);
                                }
                            }
                            kvp.Value.ConnectServers = true;
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => AlarmServer OK");
                        }
                    }

                    //InventoryManager
                    Statics.IWCF_IM.Ping(Statics.Guid, out pingresult);
                    if (!pingresult.Success)
                    {
                        if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback IM => GUI failed");
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => IM failed");
                        }
                        allResult.AddErrorCode(pingresult.ErrorCodes);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => IM OK");
                    }

                    //NetworkConfigurator
                    Statics.IWCF_NC.Ping(Statics.Guid, out pingresult);
                    if (!pingresult.Success)
                    {
                        if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback NC => GUI failed");
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => NC failed");
                        }
                        allResult.AddErrorCode(pingresult.ErrorCodes);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => NC OK");
                    }

                    //ElementManagers
                    foreach (int id in Statics.IWCF_EMs.Keys)
                    {
                        Statics.IWCF_EMs[id].Ping(Statics.Guid, out pingresult);
                        if (!pingresult.Success)
                        {
                            if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback EM {0} => GUI failed", id);
                            }
                            else
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => EM {0} failed", id);
                            }
                            allResult.AddErrorCode(pingresult.ErrorCodes);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => EM {0} OK", id);
                        }
                    }

                    //NetworkMonitors
                    foreach (int id in Statics.IWCF_NMs.Keys)
                    {
                        Statics.IWCF_NMs[id].Ping(Statics.Guid, out pingresult);
                        if (!pingresult.Success)
                        {
                            if (pingresult.Contains(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Callback NM {0} => GUI failed", id);
                            }
                            else
                            {
                                Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Communication GUI => NM {0} failed", id);
                            }
                            allResult.AddErrorCode(pingresult.ErrorCodes);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Communication GUI => NM {0} OK", id);
                        }
                    }

                    // Only when the round had errors does the retry count go down.
                    if (!allResult.Success)
                    {
                        tryCount--;
                        if (tryCount > 0)
                        {
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "CheckWCFConnections: communication failed: {0}", allResult);
                            ConnectionWithServersFailed("ConnectionWithServersFailed", "ConnectionWithServersFailedTitle");
                        }
                    }
                    else
                    {
                        tryCount = 3;
                        Thread.Sleep(serverPingIntervalInMilliseconds);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Check WCF connections thread stopped with exception: {0}", e.ToString());
            }
        }

        //=================================================================================================================================
        private void ConnectionWithServersFailed(string message, string title)
        {
            // Logs even when called from a worker thread, then re-posts itself to the UI thread.
            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectionWithServersFailed: {0} - {1}", title, message);
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ConnectionWithServersFailedDelegate(ConnectionWithServersFailed), message, title);
                return;
            }
            // Only the first call shows the dialog. OK kills every process with this application's
            // assembly name.
            this.shutdownQuestionWindowOpenCounter++;
            if (shutdownQuestionWindowOpenCounter > 1 || this.shutdownQuestionWindowOpen == true)
            {
                this.shutdownQuestionWindowOpen = true;
                return;
            }

            if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(message, ModuleType.Dashboard),
                                  GuiTranslation.Translate(title, ModuleType.Dashboard), MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                foreach (Process p in Process.GetProcessesByName(Application.ResourceAssembly.GetName().Name))
                {
                    p.Kill();
                }
            }
        }

        private delegate void ConnectionWithUMServerFailedDelegate(string message, string title);

        private void ConnectionWithUMServerFailed(string message, string title)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "ConnectionWithUMServerFailed: {0} - {1}", title, message);
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ConnectionWithUMServerFailedDelegate(ConnectionWithUMServerFailed), message, title);
                return;
            }
            // Saves the table-layout user id and logs the user off before the dialog, which then
            // offers to kill every process of this application.
            AppInterface.SaveUserIdForTableLayout();
            MethodResult result;

            Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);
            GotoDashBoardState_LogOff();

            if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(message, ModuleType.Dashboard),
                                  GuiTranslation.Translate(title, ModuleType.Dashboard), MessageBoxButton.OK, MessageBoxImage.Error) == MessageBoxResult.OK)
            {
                foreach (Process p in Process.GetProcessesByName(Application.ResourceAssembly.GetName().Name))
                {
                    p.Kill();
                }
            }
        }

        private delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image);

        private void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Information)
        {
            // Both message and title are passed through translation in the MainApp module. Callers
            // sometimes pass text that is already composed.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowMessageDelagate(ShowMessage), message, title, image);
                return;
            }
            DXMessageBox.Show(GuiTranslation.Translate(message, ModuleType.MainApp),
                              GuiTranslation.Translate(title, ModuleType.MainApp), MessageBoxButton.OK, image);
        }

        private bool DeleteUserDatabase(string databaseServer, string datebaseName, string userName, string password, ref MethodResult result)
        {
            // Shows the wait cursor during the call. Any exception returns false; otherwise the
            // server's result decides.
            SetCursor(Cursors.Wait);

            try
            {
                Statics.IWCF_DBS.DeleteUserDatabase(databaseServer, datebaseName, userName, password, Statics.UserCookie, ref result);
            }
            catch (Exception)
            {
                SetCursor(null);
                return false;
            }

            SetCursor(null);
            return result.Success;
        }

        private delegate void SetCursorDelagate(Cursor cursor);
        private void SetCursor(Cursor cursor)
        {
            // The cursor is set on the UI thread. Null clears an override.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new SetCursorDelagate(SetCursor), cursor);
                return;
            }
            Mouse.OverrideCursor = cursor;
        }

        private void IWCF_UM_UserModifiedEvent(UserInfo userInfo)
        {
            // Callback handlers only enqueue a command object; the timer handles the commands in
            // arrival order.
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.UserModified, userInfo));
        }

        private void IWCF_UM_UserDeletedEvent(UserInfo userInfo)
        {
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.UserDeleted, userInfo));
        }

        private void IWCF_UM_UserAddedEvent(UserInfo userInfo)
        {
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.UserAdded, userInfo));
        }

        private void IWCF_UM_TriggerKeepSessionAliveEvent()
        {
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.KeepAlive));
        }

        private void IWCF_UM_UserLoggedOffEvent(Guid sessionId, string userName)
        {
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.UserLogoff, sessionId, userName));
        }

        private void IWCF_UM_SwitchoverEvent()
        {
            umEventQueue.Enqueue(new UM_WCF_Command_Object(UmEventType.Switchover));
        }

        private UM_WCF_Command_Object ReadFromUmEventQueue()
        {
            UM_WCF_Command_Object item;
            // Returns null when the queue is empty, which ends the drain loop.
            if (!umEventQueue.TryDequeue(out item))
            {
                item = null;
            }
            return item;
        }

        private void um_EventTimer_Elapsed(Object stateInfo)
        {
            // Drains the whole queue on each tick, on a thread-pool thread. Both continue and
            // break move on to the next command, since break only leaves the switch.
            for (UM_WCF_Command_Object cmd = ReadFromUmEventQueue(); cmd != null; cmd = ReadFromUmEventQueue())
            {
                switch (cmd.Eventtype)
                {
                    case UmEventType.UserAdded:
                        UserAdded(cmd.UserInfo);
                        continue;
                    case UmEventType.UserDeleted:
                        UserDeleted(cmd.UserInfo);
                        continue;
                    case UmEventType.UserModified:
                        Usermodified(cmd.UserInfo);
                        continue;
                    case UmEventType.UserLogoff:
                        UserLogoff(cmd.SessionId, cmd.UserName);
                        continue;
                    case UmEventType.Switchover:
                        this.Switchover();
                        continue;
                    case UmEventType.KeepAlive:
                        KeepAlive();
                        break;
                }
            }
        }

        //=================================================================================================================================
        private void Usermodified(UserInfo userInfo)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "User modified, user: {0}", userInfo.Name);

            // Forwarded only when the users mini-app view model exists.
            UsersConfigVM userconfigmini = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Users) as UsersConfigVM;
            if (userconfigmini != null)
            {
                userconfigmini.UserModifiedEvent(userInfo);
            }
        }

        //=================================================================================================================================
        private void UserDeleted(UserInfo userInfo)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "User deleted, user: {0}", userInfo.Name);

            UsersConfigVM userconfigmini = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Users) as UsersConfigVM;
            if (userconfigmini != null)
            {
                userconfigmini.UserDeletedEvent(userInfo);
            }
        }

        //=================================================================================================================================
        private void UserAdded(UserInfo userInfo)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "User added, user: {0}", userInfo.Name);

            UsersConfigVM userconfigmini = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_Users) as UsersConfigVM;
            if (userconfigmini != null)
            {
                userconfigmini.UserAddedEvent(userInfo);
            }
        }

        //=================================================================================================================================
        private void UserLogoff(Guid sessionId, string userName)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "User logon at other location");

            // Reacts only when the session logged off elsewhere is this GUI's own session. The
            // user is informed and the dashboard goes to the logged-off state.
            if (Statics.UserCookie != null && Statics.UserCookie.SessionId != Guid.Empty && Statics.UserCookie.SessionId == sessionId)
            {
                ShowMessage(string.Format(GuiTranslation.Translate("DbUserLogonAtOtherLocation", ModuleType.MainApp), userName), "Logoff");
                GotoDashBoardState_LogOff();
            }
        }

        private void Switchover()
        {
            // After a switchover any active session is ended with a message.
            if (Statics.UserCookie != null && Statics.UserCookie.SessionId != Guid.Empty)
            {
                ShowMessage(String.Format(GuiTranslation.Translate("SwitchedOver", ModuleType.MainApp)),
                    GuiTranslation.Translate("SwitchedOverMessageBoxTitle"));
                GotoDashBoardState_LogOff();
            }
        }

        //=================================================================================================================================
        private void KeepAlive()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "KeepAlive check");
            MethodResult result = MethodResult.OK;
            // Keeps the server session open only while a valid session exists.
            if (Statics.UserCookie != null && Statics.UserCookie.SessionId != Guid.Empty)
            {
                Statics.IWCF_UM.KeepSessionAlive(Statics.UserCookie.SessionId, out result);
            }
        }

        //=================================================================================================================================
        private static byte[] MiniAppsToBytes(IEnumerable<Enum_MiniApp> miniApps)
        {
            // Format: an Int32 count followed by one Int32 per mini-app value, as written by
            // BinaryWriter. Example: two mini-apps give 4 + 2 × 4 = 12 bytes.
            var values = miniApps.Select(miniApp => (int)miniApp).ToList();
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                writer.Write(values.Count);
                foreach (int value in values)
                {
                    writer.Write(value);
                }
                writer.Flush();
                return ms.ToArray();
            }
        }

        private static List<Enum_MiniApp> MiniAppsFromBytes(byte[] bytes)
        {
            var miniApps = new List<Enum_MiniApp>();
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                // Rejects a negative count or one larger than the 4-byte slots left: 12 bytes
                // allow at most (12 − 4) / 4 = 2. Values not defined in Enum_MiniApp are skipped.
                // A buffer shorter than 4 bytes makes ReadInt32 throw, which
                // DeSerializeOpenMiniApps catches.
                int count = reader.ReadInt32();
                if (count < 0 || count > (bytes.Length - 4) / 4)
                {
                    return miniApps;
                }

                for (int i = 0; i < count; i++)
                {
                    int value = reader.ReadInt32();
                    if (Enum.IsDefined(typeof(Enum_MiniApp), value))
                    {
                        miniApps.Add((Enum_MiniApp)value);
                    }
                }
            }
            return miniApps;
        }

        //=================================================================================================================================
        public void SerializeOpenMiniApps()
        {
            // Saving needs started servers, because layouts are stored through the database
            // server; otherwise an info dialog appears.
            if (Statics.ItsServersStarted)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SerializeOpenMiniApps, servers started");
                MethodResult result = MethodResult.OK;
                List<Enum_MiniApp> openMiniApps = AppInterface.GetAllOpenMiniApps();
                Enum_MiniApp openActiveMiniApp = AppInterface.GetActiveMiniApp();

                // Two records per user: all open mini-apps, and the active one, both in the
                // MiniAppsToBytes format.
                Statics.IWCF_DBS.InsertUpdateLayoutForUser("OPEN_MINI_APPS", MiniAppsToBytes(openMiniApps), Statics.SaveTableUserId, false, ref result);

                Statics.IWCF_DBS.InsertUpdateLayoutForUser("ACTIVE_MINI_APP", MiniAppsToBytes(new[] { openActiveMiniApp }), Statics.SaveTableUserId, false, ref result);

                foreach (Enum_MiniApp openMiniAppType in openMiniApps)
                {
                    // Each open mini-app then saves its own layout and, if its view supports it,
                    // the view's layout.
                    MiniAppVM miniApp = AppInterface.GetMiniAppVM(openMiniAppType);

                    if (miniApp != null)
                    {
                        miniApp.SaveLayoutSettings();
                        ISerializeLayout serializeLayout = miniApp.ItsView as ISerializeLayout;
                        if (serializeLayout != null)
                        {
                            serializeLayout.SaveLayoutSettings();
                        }
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SerializeOpenMiniApps, servers not started");
                DXMessageBox.Show(GuiTranslation.Translate("SaveOnlyWhenServersAreRunning", ModuleType.MainApp),
                    GuiTranslation.Translate("Info", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        //=================================================================================================================================
        public bool IsMiniAppTilePresent(Enum_MiniApp miniAppType)
        {
            // True when any group has a tile for the type. In the view group, any large-network
            // type matches the large-network tile, which is registered with instance 1. The
            // inventory tile also needs a configured report engine.
            foreach (TileItemVM tile in configurationItems)
            {
                if (tile.MiniAppType == miniAppType)
                {
                    return true;
                }
            }

            foreach (TileItemVM tile in viewMonitorItems)
            {
                if (tile.MiniAppType == miniAppType)
                {
                    return true;
                }

                if (miniAppType.ToString().ToUpper().Contains("LARGENETWORK"))
                {
                    if (tile.MiniAppType.ToString().ToUpper().Contains("LARGENETWORK"))
                    {
                        return true;
                    }
                }
            }

            foreach (TileItemVM tile in administrationItems)
            {
                if (tile.MiniAppType == miniAppType)
                {
                    return true;
                }
            }

            foreach (TileItemVM tile in toolsItems)
            {
                if (tile.MiniAppType == miniAppType)
                {
                    if (tile.MiniAppType == Enum_MiniApp.MiniApp_Inventory)
                    {
                        return CheckReportEngineEnabled();
                    }

                    return true;
                }
            }

            foreach (TileItemVM tile in otnItems)
            {
                if (tile.MiniAppType == miniAppType)
                {
                    return true;
                }
            }
            return false;
        }

        //=================================================================================================================================
        public void DeSerializeOpenMiniApps()
        {
            try
            {
                // Restoring needs started servers, a user manager, a user cookie and a database
                // server; otherwise the method returns without restoring.
                if (Statics.ItsServersStarted)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeSerializeOpenMiniApps, server started");
                    MethodResult result = MethodResult.OK;
                    if (Statics.IWCF_UM == null)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "DeSerializeOpenMiniApps error, IWCF_UM null");
                        return;
                    }

                    if (Statics.UserCookie == null)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "DeSerializeOpenMiniApps error, Statics.UserCookie null");
                        return;
                    }

                    var userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out result);
                    if (result.Success)
                    {
                        if (Statics.IWCF_DBS == null)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "DeSerializeOpenMiniApps error, IWCF_DBS null");
                            return;
                        }

                        // Reopens the saved mini-apps that still have a tile and shows the buttons
                        // of reopened large-network instances.
                        byte[] bytes1 = Statics.IWCF_DBS.GetLayoutForUser("OPEN_MINI_APPS", userInfo.UserId, false, ref result);
                        if (result.Success && bytes1 != null)
                        {
                            var openMiniApps = MiniAppsFromBytes(bytes1);
                            if (openMiniApps != null)
                            {
                                foreach (Enum_MiniApp openMiniAppType in openMiniApps)
                                {
                                    if (IsMiniAppTilePresent(openMiniAppType))
                                    {
                                        AppInterface.ShowMiniApp(openMiniAppType);
                                        if (openMiniAppType == Enum_MiniApp.MiniApp_LargeNetwork1)
                                        {
                                            largeNetworkViewTileVM.Button1Visible = true;
                                        }
                                        else if (openMiniAppType == Enum_MiniApp.MiniApp_LargeNetwork2)
                                        {
                                            largeNetworkViewTileVM.Button2Visible = true;
                                        }
                                        else if (openMiniAppType == Enum_MiniApp.MiniApp_LargeNetwork3)
                                        {
                                            largeNetworkViewTileVM.Button3Visible = true;
                                        }
                                        else if (openMiniAppType == Enum_MiniApp.MiniApp_LargeNetwork4)
                                        {
                                            largeNetworkViewTileVM.Button4Visible = true;
                                        }
                                    }
                                }
                            }
                        }

                        // The saved active mini-app is shown last, so it ends up in front.
                        byte[] bytes2 = Statics.IWCF_DBS.GetLayoutForUser("ACTIVE_MINI_APP", userInfo.UserId, false, ref result);
                        if (result.Success && bytes2 != null)
                        {
                            var activeMiniApps = MiniAppsFromBytes(bytes2);
                            if (activeMiniApps.Count > 0 && IsMiniAppTilePresent(activeMiniApps[0]))
                            {
                                AppInterface.ShowMiniApp(activeMiniApps[0]);
                            }
                        }
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DeSerializeOpenMiniApps, server not started");
                }
            }
            catch (Exception e)
            {
                // Any exception, including a too-short byte buffer, is logged and restoring stops.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DeSerializeOpenMiniApps exception: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Rolling buffer of the names of recently pressed keys.
        /// </summary>
        private string typedCode = string.Empty;
        private string secretCode = "ILLUMINATI";
        public ICommand KeyDownCommand
        {
            get
            {
                // Created on first use and reused afterwards.
                return this.keyDownCommand ?? (this.keyDownCommand = new RelayCommand<System.Windows.Input.KeyEventArgs>(OnKeyDown));
            }
        }
        /// <summary>
        /// Appends each key's name from the Key enum, so a letter key adds one character. Only the
        /// last N characters are kept, N being the length of the fixed sequence. On a
        /// case-insensitive match the large-network tile's triangle becomes visible; this method
        /// never hides it again.
        /// </summary>
        private void OnKeyDown(System.Windows.Input.KeyEventArgs eventArgs)
        {
            this.typedCode = this.typedCode + eventArgs.Key;
            if (this.typedCode.Length >= this.secretCode.Length)
            {
                this.typedCode = this.typedCode.Substring(this.typedCode.Length - this.secretCode.Length);
                if (this.largeNetworkViewTileVM != null && this.typedCode.Equals(this.secretCode, StringComparison.OrdinalIgnoreCase))
                {
                    this.largeNetworkViewTileVM.TriangleVisibility = Visibility.Visible;
                }
            }
        }
    }
}
