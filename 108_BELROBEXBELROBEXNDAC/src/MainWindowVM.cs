/*
 * Acts as the main window's view model: it owns one lazily built view model per mini app, turns
 * dock manager events into select, close and dispose calls on them, and runs the startup and
 * shutdown sequences. Most shared state lives in the static App and Statics members, and the
 * pass-through properties here read and write them directly. A mini app opens through ShowMiniApp,
 * which wraps its view model in a DocumentViewModel and adds it to the layout's Workspaces.
 * Closing goes through CloseDocumentViewModel, which disposes the view model and nulls its field
 * so the next read builds a fresh one. After logon, StartGuiModel begins a chain of model load
 * phases, each finished phase starting the next; the last phase reopens saved mini apps and
 * restores floating panels from a per-user binary blob.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using GalaSoft.MvvmLight.Command;
using EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.EasyBugReport;
using BELROBEX.GuiRD;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.UserManagement;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using static BELROBEX.EvveLia.MiniAppVM;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using GuiTranslation_ = BELROBEX.GuiRD.GuiTranslation;

namespace BELROBEX.BELROBEX_NDAC
{
    /// <summary>
    /// Other parts of the program reach mini apps, shutdown, logon and language through this
    /// instance via IAppInterface. Every mini app view model field below starts null and is filled
    /// on first read of its property, so reading a property is enough to create the view model.
    /// </summary>
    public class MainWindowVM : BaseControl, IAppInterface
    {
        #region Private Members
        /// <summary>
        /// Its Workspaces collection holds one DocumentViewModel per open mini app tab; ShowMiniApp
        /// adds to it, CloseDocumentViewModel removes from it, and DisposeMiniApps replaces the
        /// whole instance with a new, empty one.
        /// </summary>
        private DockLayoutManagerViewModel _dockLayoutManagerViewModel = new DockLayoutManagerViewModel();
        #endregion
        #region Public Members

        /// <summary>
        /// Assigned from outside this class. FloatMiniApp adds restored float groups to it, so it
        /// has to be set before RestoreDockLayout runs, while the other layout methods go through
        /// App.Mainwin.DockLayoutManager1 instead.
        /// </summary>
        public DockLayoutManager DockLayoutMgr { get; set; }
        #endregion

       
        /// <summary>
        /// Returns App.Mainwin, the same window whose dispatcher, DocumentHost and dock manager the
        /// methods below use.
        /// </summary>
        public Window GetGuiMainWindow()
        {
            return App.Mainwin;
        }

        /// <summary>
        /// Stores nothing itself: the getter and setter pass straight through to
        /// App.DatabaseConfigured, so every holder of this interface sees the same flag.
        /// </summary>
        public bool DatabaseConfigured
        {
            get { return App.DatabaseConfigured; }
            set { App.DatabaseConfigured = value; }
        }

        public bool AutoStartServers
        {
            get
            {
                return App.AutoStartServers;
            }
        }

        /// <summary>
        /// Also backed by App. WindowClosingCommand reads it: when it is true the window closes
        /// without any question being asked.
        /// </summary>
        public bool Closing
        {
            get { return App.Closing; }
            set { App.Closing = value; }
        }

        /// <summary>
        /// Hides the base Language member with one backed by App.Language, so a change made here is
        /// seen everywhere App.Language is read.
        /// </summary>
        public new string Language
        {
            get { return App.Language; }
            set
            {
                // Null, blank and case-insensitively equal values are ignored: setting "EN" while
                // App.Language is "en" changes nothing and raises no event.
                if (!String.IsNullOrWhiteSpace(value) && !App.Language.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    var previousLanguage = App.Language;
                    App.Language = value;
                    // Error texts are reinitialized after App.Language holds the new value and
                    // before OnLanguageChanged runs, so both work with the new language.
                    ErrorCode.InitializeErrorTexts();
                    OnLanguageChanged(new LanguageChangedEventArgs(previousLanguage, App.Language));
                }
            }
        }

        public string WindowTitle
        {
            get
            {
                // The title is rebuilt on each read. With LnmMode and ExpertMode both on it is the
                // translation of "TXCareClientLNMMode", a space, and the translation of
                // "TXCareClientExpertMode"; with both off it is just the translation of
                // "TXCareClient".
                var windowTitle = GuiTranslation_.Translate(App.LnmMode ? "TXCareClientLNMMode" : "TXCareClient", ModuleType.MainApp);
                if (App.ExpertMode)
                    windowTitle += " " + GuiTranslation_.Translate("TXCareClientExpertMode", ModuleType.MainApp);
                return windowTitle;
            }
        }

        private BitmapImage _bitmapimage;

        public ImageSource Icon
        {
            get 
            {
                // The image is built once, on first read, and LnmMode is checked only then; a
                // later change of mode does not change the returned icon. The same image is also
                // stored in Statics.Icon.
                if (_bitmapimage == null)
                {
                    var uri = LnmMode
                        ? Statics.Brand.GetImageUri("LNM_desktop.ico")
                        : Statics.Brand.GetImageUri("TX4_desktop.ico");
                    _bitmapimage = new BitmapImage(uri);
                    Statics.Icon = _bitmapimage;
                }
                return _bitmapimage;
            }
        }
        /// <summary>
        /// Passes through to Statics.UserCookie. A null cookie is treated as "not logged on" by
        /// WindowClosingCommand, RestoreDockLayout, SaveUserIdForTableLayout and the last load
        /// phase.
        /// </summary>
        public Cookie UserCookie
        {
            get
            {
                return Statics.UserCookie;
            }
            set
            {
                Statics.UserCookie = value;
            }
        }

        public string CurrentUserName
        {
            get { return App.CurrentUserName; }
            set { App.CurrentUserName = value; }
        }

        public string CurrentUserPassword
        {
            get { return App.CurrentUserPassword; }
            set { App.CurrentUserPassword = value; }
        }

        /// <summary>
        /// Set once in the constructor and copied to Statics.MainFactory. Every mini app view model
        /// built by the properties below receives this factory, so none of them may be read before
        /// the constructor assigns it.
        /// </summary>
        public IAppControlFactory MainFactory { get; private set; }

        private EquipmentVM _equipmentViewModel;
        public EquipmentVM ItsEquipmentVM
        {
            // Like every Its... property below, builds the view model on first read with
            // MainFactory and this object, then returns the same instance until
            // CloseDocumentViewModel or one of the dispose methods sets the field back to null.
            get { return _equipmentViewModel ?? (_equipmentViewModel = new EquipmentVM(MainFactory, this)); }

        }

        private ServicesVM _servicesViewModel;
        public ServicesVM ItsServicesVM
        {
            get { return _servicesViewModel ?? (_servicesViewModel = new ServicesVM(MainFactory, this)); }
        }

        private DatabasesVM _databasesViewModel;
        public DatabasesVM ItsDatabasesVM
        {
            get { return _databasesViewModel ?? (_databasesViewModel = new DatabasesVM(MainFactory, this)); } 
        }

        private UsersConfigVM _usersConfigViewModel;
        public UsersConfigVM ItsUsersConfigVM
        {
            get { return _usersConfigViewModel ?? (_usersConfigViewModel = new UsersConfigVM(MainFactory, this)); } 
        }

        private NetworkViewVM _networkViewModel;
        public NetworkViewVM ItsNetworkVM
        {
            get { return _networkViewModel ?? (_networkViewModel = new NetworkViewVM(MainFactory, this)); } 
        }

        private LargeNetworkViewVM _largeNetworkViewModel1;
        public LargeNetworkViewVM ItsLargeNetworkVM1
        {
            // The four large network properties share one class; the enum value passed in tells
            // each instance which of the four slots it fills, and CloseDocumentViewModel reports
            // that same value to the dashboard when the slot's tab closes.
            get { return _largeNetworkViewModel1 ?? (_largeNetworkViewModel1 = new LargeNetworkViewVM(MainFactory, this, Enum_MiniApp.MiniApp_LargeNetwork1)); }
        }

        private LargeNetworkViewVM _largeNetworkViewModel2;
        public LargeNetworkViewVM ItsLargeNetworkVM2
        {
            get { return _largeNetworkViewModel2 ?? (_largeNetworkViewModel2 = new LargeNetworkViewVM(MainFactory, this, Enum_MiniApp.MiniApp_LargeNetwork2)); }
        }

        private LargeNetworkViewVM _largeNetworkViewModel3;
        public LargeNetworkViewVM ItsLargeNetworkVM3
        {
            get { return _largeNetworkViewModel3 ?? (_largeNetworkViewModel3 = new LargeNetworkViewVM(MainFactory, this, Enum_MiniApp.MiniApp_LargeNetwork3)); }
        }

        private LargeNetworkViewVM _largeNetworkViewModel4;
        public LargeNetworkViewVM ItsLargeNetworkVM4
        {
            get { return _largeNetworkViewModel4 ?? (_largeNetworkViewModel4 = new LargeNetworkViewVM(MainFactory, this, Enum_MiniApp.MiniApp_LargeNetwork4)); }
        }

        private AdvancedVM _advancedViewModel;
        public AdvancedVM ItsAdvancedVM
        {
            get { return _advancedViewModel ?? (_advancedViewModel = new AdvancedVM(MainFactory, this)); } 
        }

        private AddonsVM _addonsViewModel;
        public AddonsVM ItsAddonsVM
        {
            get { return _addonsViewModel ?? (_addonsViewModel = new AddonsVM(MainFactory, this)); } 
        }

        private HelpVM _helpViewModel;
        public HelpVM ItsHelpVM
        {
            get { return _helpViewModel ?? (_helpViewModel = new HelpVM(MainFactory, this)); } 
        }
        
        private BootDaemonVM _bootDaemonManagementViewModel;
        public BootDaemonVM ItsBootDaemonManagementVM
        {
            get { return _bootDaemonManagementViewModel ?? (_bootDaemonManagementViewModel = new BootDaemonVM(MainFactory, this)); } 
        }

        private AlarmVM _alarmViewModel;
        public AlarmVM ItsAlarmVM
        {
            get { return _alarmViewModel ?? (_alarmViewModel = new AlarmVM(MainFactory, this)); } 
        }

        /// <summary>
        /// Unlike ItsAlarmVM, this returns the field as it stands and never builds the view model,
        /// so it is null until the alarm mini app has been created and again after it is closed.
        /// </summary>
        public AlarmVM GetAlarmVM
        {
            get { return _alarmViewModel; }
        }

        private EventLogVM _eventViewModel;
        public EventLogVM ItsEventLogVM
        {
            get { return _eventViewModel ?? (_eventViewModel = new EventLogVM(MainFactory, this)); } 
        }

        private LicensesVM _licensesViewModel;
        public LicensesVM ItsLicensesVM
        {
            get { return _licensesViewModel ?? (_licensesViewModel = new LicensesVM(MainFactory, this)); }
        }

        private InventoryVM _inventoryViewModel;
        public InventoryVM ItsInventoryVM
        {
            get { return _inventoryViewModel ?? (_inventoryViewModel = new InventoryVM(MainFactory, this)); } 
        }

        private DownLoadVM _downLoadViewModel;
        public DownLoadVM ItsDownLoadVM
        {
            get { return _downLoadViewModel ?? (_downLoadViewModel = new DownLoadVM(MainFactory, this)); } 
        }

        private ConfigViewsVM _configViewsViewModel;
        public ConfigViewsVM ItsConfigViewsVM
        {
            get { return _configViewsViewModel ?? (_configViewsViewModel = new ConfigViewsVM(MainFactory, this)); } 
        }

        private ProtocolsVM _protocolsViewModel;
        public ProtocolsVM ItsProtocolsVM
        {
            get { return _protocolsViewModel ?? (_protocolsViewModel = new ProtocolsVM(MainFactory, this)); }
        }

        private ProtocolsMonitorVM _protocolsMonitorViewModel;
        public ProtocolsMonitorVM ItsProtocolsMonitorVM
        {
            get { return _protocolsMonitorViewModel ?? (_protocolsMonitorViewModel = new ProtocolsMonitorVM(MainFactory, this)); }
        }

        private AssuranceVM _assuranceViewModel;
        public AssuranceVM ItsAssuranceVM
        {
            get { return _assuranceViewModel ?? (_assuranceViewModel = new AssuranceVM(MainFactory, this)); }
        }

        private OamVM _oamViewModel;
        public OamVM ItsOamVM
        {
            get { return _oamViewModel ?? (_oamViewModel = new OamVM(MainFactory, this)); }
        }
        
        private MiniAppTestVM _testViewModel;
        public MiniAppTestVM ItsTestVM
        {
            get { return _testViewModel ?? (_testViewModel = new MiniAppTestVM(MainFactory, this)); } 
        }
       
        /// <summary>
        /// Exposes the field's current instance; after DisposeMiniApps replaces the field, this
        /// returns the new, empty instance.
        /// </summary>
        public DockLayoutManagerViewModel DockLayoutManagerVM { get { return _dockLayoutManagerViewModel; } }

        #region MainApp



        private DCNVM _dcnVM;
        public DCNVM ItsDcnVm
        {
            get { return _dcnVM ?? (_dcnVM = new DCNVM(MainFactory, this)); } 
        }
        private DashBoardVM _dashBoardViewModel;
        public DashBoardVM ItsDASHBOARDVM
        {
            // The dashboard field is never nulled by CloseDocumentViewModel,
            // DisposeAllVMsAfterGuiModelInit or DisposeMiniApps, so once built the same dashboard
            // view model lives as long as this object.
            get { return _dashBoardViewModel ?? (_dashBoardViewModel = new DashBoardVM(MainFactory, this)); } 
        }

        
        #endregion


        public bool AutoLogon { get { return App.Autologon; } }

        public bool LnmMode { get { return App.LnmMode; } }

        public bool RemoteGui { get { return App.RemoteGui; } }

        private Navigator _navigator;
        public Navigator Navigator
        {
            // Built on first read and handed this object, the same way as the mini app view
            // models.
            get { return _navigator ?? (_navigator = new Navigator(this)); }
        }

        private int _selectedMiniAppTab;
        public int SelectedMiniAppTab
        {
            get { return _selectedMiniAppTab; }
            set
            {
                // Raises the change notification on every set, even when the value is unchanged.
                _selectedMiniAppTab = value;
                OnPropertyChanged("SelectedMiniAppTab");
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances; InitGui replaces it with a new reporter on
        /// each model start.
        /// </summary>
        public static EasyBugReporter EasyBugReporter { get; private set; }

        /// <summary>
        /// Visibility's default value is Visible, so the bug report control shows until InitGui
        /// sets it from the feature toggle.
        /// </summary>
        private Visibility _easyBugReportingVisibility;

        public Visibility EasyBugReportingVisibility
        {
            get { return _easyBugReportingVisibility; }
            set
            {
                _easyBugReportingVisibility = value;
                OnPropertyChanged("EasyBugReportingVisibility");
            }
        }

        /// <summary>
        /// Construction adjusts a WPF internal counter, creates the control factory and opens the
        /// dashboard tab, in that order.
        /// </summary>
        public MainWindowVM()
        {
            try
            {
                // Looks up the non-public MS.Internal.MemoryPressure type from the assembly that
                // defines BitmapImage, then its private static _totalMemory field; either lookup
                // can come back null, and then nothing is changed.
                Type memoryPressure = typeof(System.Windows.Media.Imaging.BitmapImage).Assembly.GetType("MS.Internal.MemoryPressure");
                if (memoryPressure != null)
                {
                    FieldInfo totalMemory = memoryPressure.GetField("_totalMemory", BindingFlags.Static | BindingFlags.NonPublic);
                    if (totalMemory != null)
                    {
                        // Static fields take a null target. Halving Int64.MinValue gives a large
                        // negative running total that still leaves room in both directions before
                        // the long range is exceeded.
                        totalMemory.SetValue(null, Int64.MinValue / 2);
                    }
                }
            }
            catch (Exception)
            {
            }
            

            // Any failure in the reflection block above is swallowed, so construction always
            // reaches this point. The factory has to be set before ShowMiniApp, because opening
            // the dashboard reads ItsDASHBOARDVM, which passes MainFactory to the new view model.
            MainFactory = new AppControlFactory();
            Statics.MainFactory = MainFactory;
            // Opens the dashboard tab at construction, so Workspaces is never empty before the
            // model has loaded.
            ShowMiniApp(Enum_MiniApp.MiniApp_DashBoard);
        }

        private ICommand _dockItemActivatedCommand;

        public ICommand DockItemActivatedCommand
        {
            get
            {
                // Each command is created once, on first read, and the same instance is returned
                // afterwards; it forwards the raw event args object to the handler.
                return _dockItemActivatedCommand ??
                       (_dockItemActivatedCommand = new RelayCommand<object>(param => DockItemActivated(param)));
            }
        }

        /// <summary>
        /// Handles a dock item becoming active: the newly active tab is marked selected and told
        /// MiniAppSelected, then the previously active tab is marked deselected and told
        /// MiniAppDeselected. Args of any other type, and items whose DataContext is not a
        /// DocumentViewModel, are ignored.
        /// </summary>
        private void DockItemActivated(object param)
        {
            var args = param as DockItemActivatedEventArgs;
            if (args != null)
            {
                var item = args.Item;
                var oldItem = args.OldItem;
                if (item != null)
                {
                    // The item is cast directly to FrameworkElement to reach its DataContext,
                    // which is where ShowMiniApp's DocumentViewModel sits.
                    var mydocumentVM = ((FrameworkElement)item).DataContext as DocumentViewModel;
                    if (mydocumentVM != null)
                    {
                        mydocumentVM.MySelected = true;
                        // Resets the tab colour to its default. DashBoardAlarm sets both colours
                        // to red, so an alarmed dashboard stays red when it is selected again.
                        mydocumentVM.MySelectedColor = mydocumentVM.DefaultSelectedColor;
                        var content = mydocumentVM.MyContent;
                        if (content != null)
                        {
                            content.MiniAppSelected();
                        }
                    }
                }

                // Handled after the new item, so a tab is always marked selected before the one it
                // replaces is marked deselected.
                if (oldItem != null)
                {
                    var mydocumentVM = ((FrameworkElement)oldItem).DataContext as DocumentViewModel;
                    if (mydocumentVM != null)
                    {
                        mydocumentVM.MySelected = false;
                        var content = mydocumentVM.MyContent;
                        if (content != null)
                        {
                            content.MiniAppDeselected();
                        }
                    }
                }
            }
        }

        private ICommand _dockItemDockingCommand;

        public ICommand DockItemDockingCommand
        {
            get
            {
                return _dockItemDockingCommand ??
                       (_dockItemDockingCommand = new RelayCommand<object>(param => DockItemDocked(param)));
            }
        }

        /// <summary>
        /// Handles a dock item being docked: the panel is stored in its DocumentViewModel's
        /// ItsItem, and when the docked item holds the dashboard the dock manager is asked to
        /// activate it.
        /// </summary>
        private void DockItemDocked(object param)
        {
            var args = param as DockItemDockingEventArgs;
            if (args != null)
            {
                var item = args.Item;
                if (item != null)
                {
                    var mydocumentVM = ((FrameworkElement)item).DataContext as DocumentViewModel;
                    if (mydocumentVM != null)
                    {
                        // Keeps a reference from the document to the panel that is showing it.
                        mydocumentVM.ItsItem = item;
                        var content = mydocumentVM.MyContent;
                        // The loop below only checks whether Workspaces holds any dashboard
                        // document; when it does, the panel being docked is activated and the loop
                        // stops.
                        if (content != null && content.MiniAppType == Enum_MiniApp.MiniApp_DashBoard)
                        {
                            foreach (DocumentViewModel item1 in _dockLayoutManagerViewModel.Workspaces)
                            {
                                if (item1.MyContent.MiniAppType == Enum_MiniApp.MiniApp_DashBoard)
                                {
                                    App.Mainwin.DockLayoutManager1.Activate(item);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private ICommand _dockItemClosedCommand;

        public ICommand DockItemClosedCommand
        {
            get
            {
                return _dockItemClosedCommand ??
                       (_dockItemClosedCommand = new RelayCommand<object>(param => DockItemClosed(param)));
            }
        }

        /// <summary>
        /// Runs after the dock manager has already closed a tab, which is why no cancel check
        /// happens here; closing checks live in DockItemClosing.
        /// </summary>
        private void DockItemClosed(object param)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DockItemClosedEvent");
            var args = param as DockItemClosedEventArgs;
            if (args != null)
            {
                var item = args.Item;
                if (item != null)
                {
                    var mydocumentVM = ((FrameworkElement)item).DataContext as DocumentViewModel;
                    if (mydocumentVM != null)
                    {
                        // Disposes the tab's view model and drops it from Workspaces; see
                        // CloseDocumentViewModel.
                        CloseDocumentViewModel(mydocumentVM);
                        
                    }
                }
            }
        }
        
        /// <summary>
        /// Tears down one open tab: unsubscribes its view model from model updates, disposes it,
        /// nulls the matching cached field so the next read of its property builds a fresh
        /// instance, and finally removes the document from Workspaces.
        /// </summary>
        private void CloseDocumentViewModel(DocumentViewModel documentViewModel)
        {
            var subscribeMiniApp = documentViewModel.MyContent as IViewModelUpdate;
            if (subscribeMiniApp != null)
            {
                // Unsubscribing is skipped while the GUI model is null, for example before the
                // first load or after it has been torn down.
                if (!Statics.ItsIModelIsNull)
                {
                    subscribeMiniApp.UnSubscribe();
                }
            }
            if (documentViewModel.MyContent != null)
            {
                // The content is disposed for every type, dashboard included, but only
                // non-dashboard types have their cached field cleared below.
                documentViewModel.MyContent.Dispose();
                if (documentViewModel.MyContent.MiniAppType != Enum_MiniApp.MiniApp_DashBoard)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CloseDocumentViewModel {0}", documentViewModel.MyContent.MiniAppType.ToString());
                    switch (documentViewModel.MyContent.MiniAppType)
                    {
                        case Enum_MiniApp.MiniApp_DCN:
                            _dcnVM?.Dispose();
                            _dcnVM = null;
                            break;
                        case Enum_MiniApp.MiniApp_DownLoad:
                            _downLoadViewModel?.Dispose();
                            _downLoadViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Network:
                            _networkViewModel?.Dispose();
                            _networkViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_LargeNetwork1:
                            _largeNetworkViewModel1?.Dispose();
                            _largeNetworkViewModel1 = null;
                            // Each large network slot also tells the dashboard which of the four
                            // slots has closed.
                            ItsDASHBOARDVM.LnmMiniAppClosed(Enum_MiniApp.MiniApp_LargeNetwork1);
                            break;
                        case Enum_MiniApp.MiniApp_LargeNetwork2:
                            _largeNetworkViewModel2?.Dispose();
                            _largeNetworkViewModel2 = null;
                            ItsDASHBOARDVM.LnmMiniAppClosed(Enum_MiniApp.MiniApp_LargeNetwork2);
                            break;
                        case Enum_MiniApp.MiniApp_LargeNetwork3:
                            _largeNetworkViewModel3?.Dispose();
                            _largeNetworkViewModel3 = null;
                            ItsDASHBOARDVM.LnmMiniAppClosed(Enum_MiniApp.MiniApp_LargeNetwork3);
                            break;
                        case Enum_MiniApp.MiniApp_LargeNetwork4:
                            _largeNetworkViewModel4?.Dispose();
                            _largeNetworkViewModel4 = null;
                            ItsDASHBOARDVM.LnmMiniAppClosed(Enum_MiniApp.MiniApp_LargeNetwork4);
                            break;
                        case Enum_MiniApp.MiniApp_Advanced:
                            _advancedViewModel?.Dispose();
                            _advancedViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Addons:
                            _addonsViewModel?.Dispose();
                            _addonsViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Help:
                            _helpViewModel?.Dispose();
                            _helpViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Equipment:
                            _equipmentViewModel?.Dispose();
                            _equipmentViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Services:
                            _servicesViewModel?.Dispose();
                            _servicesViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Assurance:
                            _assuranceViewModel?.Dispose();
                            _assuranceViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_BootDaemon:
                            _bootDaemonManagementViewModel?.Dispose();
                            _bootDaemonManagementViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Alarm:
                            _alarmViewModel?.Dispose();
                            _alarmViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_EventLog:
                            _eventViewModel?.Dispose();
                            _eventViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Licenses:
                            _licensesViewModel?.Dispose();
                            _licensesViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Inventory:
                            _inventoryViewModel?.Dispose();
                            _inventoryViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_ConfigViews:
                            _configViewsViewModel?.Dispose();
                            _configViewsViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Oam:
                            _oamViewModel?.Dispose();
                            _oamViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Test:
                            _testViewModel?.Dispose();
                            _testViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Protocols:
                            _protocolsViewModel?.Dispose();
                            _protocolsViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_ProtocolsMonitor:
                            _protocolsMonitorViewModel?.Dispose();
                            _protocolsMonitorViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Database:
                            _databasesViewModel?.Dispose();
                            _databasesViewModel = null;
                            break;
                        case Enum_MiniApp.MiniApp_Users:
                            _usersConfigViewModel?.Dispose();
                            _usersConfigViewModel = null;
                            break;
                    }
                }
            }
            // Runs even when MyContent is null, so a document without content is still removed
            // from Workspaces.
            _dockLayoutManagerViewModel.Workspaces.Remove(documentViewModel);
        }

        private ICommand _dockItemClosingCommand;

        public ICommand DockItemClosingCommand
        {
            get
            {
                return _dockItemClosingCommand ??
                       (_dockItemClosingCommand = new RelayCommand<object>(param => DockItemClosing(param)));
            }
        }
        /// <summary>
        /// Runs before a tab closes and can veto it by setting args.Cancel. A tab whose content
        /// says it cannot close is kept open with a message; otherwise its content gets
        /// OnClose(false) before the dock manager closes the tab, after which DockItemClosed
        /// disposes it.
        /// </summary>
        public void DockItemClosing(object param)
        {
            var args = param as ItemCancelEventArgs;
            if (args != null)
            {
                var item = args.Item;
                if (item != null)
                {
                    var mydocumentVM = ((FrameworkElement)item).DataContext as DocumentViewModel;
                    if (mydocumentVM != null)
                    {
                        // The dashboard is recognised by comparing the caption with the
                        // translation of the dashboard's enum name, which is the text GetMiniApp
                        // used as its caption.
                        if (mydocumentVM.MyCaption == GuiTranslation_.Translate(Enum_MiniApp.MiniApp_DashBoard.ToString()))
                        {
                            DXMessageBox.Show(Application.Current.MainWindow,
                                GuiTranslation_.Translate("MainAppDashboardMiniAppCannotBeClosedInfo", ModuleType.MainApp),
                                GuiTranslation_.Translate("MainAppDashboardMiniAppCannotBeClosed", ModuleType.MainApp),
                                MessageBoxButton.OKCancel, MessageBoxImage.Information);
                            // The message box result is not read: whatever button is pressed, the
                            // close is cancelled.
                            args.Cancel = true;

                        }
                        if (mydocumentVM.MyContent != null)
                        {
                            string errorMessage = string.Empty;
                            // CanClose returns false together with a message to show; the message
                            // box title is the same "cannot be closed" text used for the
                            // dashboard.
                            if (!mydocumentVM.MyContent.CanClose(out errorMessage))
                            {
                                DXMessageBox.Show(Application.Current.MainWindow, errorMessage,
                                    GuiTranslation_.Translate("MainAppDashboardMiniAppCannotBeClosed", ModuleType.MainApp),
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                                args.Cancel = true;
                                return;
                            }
                            // Called only after CanClose succeeded, so a vetoed tab never receives
                            // OnClose.
                            mydocumentVM.MyContent.OnClose(false);
                        }
                    }
                }
            }
        }

        private ICommand _windowClosingCommand;

        public ICommand WindowClosing
        {
            get
            {
                return _windowClosingCommand ?? (_windowClosingCommand =
                    new RelayCommand<CancelEventArgs>(WindowClosingCommand));
            }
        }

        /// <summary>
        /// Handles the window's closing event in three ways. With Closing false, a cookie and
        /// servers started, a Yes/No/Cancel question offers to save first. With Closing false and
        /// no cookie or no servers, a Yes/No question decides. With Closing true there is no
        /// question and the teardown runs at once.
        /// </summary>
        public void WindowClosingCommand(CancelEventArgs cancelEventArgs)
        {
            // Example: a logged-on user with running servers closes the window and gets the
            // three-button question; pressing No skips SaveUserSettings but still disposes
            // everything.
            if (!Closing && Statics.UserCookie != null && Statics.ItsServersStarted)
            {
                // The Yes/No button text keys are shared static settings of
                // DXMessageBoxButtonsHelper. They are saved here so they can be put back after
                // this one question, leaving every other message box with its usual labels.
                string yes = DXMessageBoxButtonsHelper.YesButtonTextKey;
                ModuleType yestype = DXMessageBoxButtonsHelper.YesButtonTextModuleType;
                string no = DXMessageBoxButtonsHelper.NoButtonTextKey;
                ModuleType notype = DXMessageBoxButtonsHelper.NoButtonTextModuleType;
                // For this one box only, Yes is relabelled as exit with saving and No as exit
                // without saving.
                DXMessageBoxButtonsHelper.YesButtonTextKey = "ExitWithSaving";
                DXMessageBoxButtonsHelper.YesButtonTextModuleType = ModuleType.MainApp;
                DXMessageBoxButtonsHelper.NoButtonTextKey = "ExitWithNoSaving";
                DXMessageBoxButtonsHelper.NoButtonTextModuleType = ModuleType.MainApp;

                var res = DXMessageBox.Show(GuiTranslation_.Translate("MainAppCloseQuestion", ModuleType.MainApp),
                        GuiTranslation_.Translate("MainAppCloseMainApp", ModuleType.MainApp), MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Question);

                // Restored right after the box returns and before any branch below can return, so
                // a Cancel answer cannot leave the custom labels in place.
                DXMessageBoxButtonsHelper.YesButtonTextKey = yes;
                DXMessageBoxButtonsHelper.YesButtonTextModuleType = yestype;
                DXMessageBoxButtonsHelper.NoButtonTextKey = no;
                DXMessageBoxButtonsHelper.NoButtonTextModuleType = notype;


                // Cancel keeps the window open and skips all teardown.
                if (res == MessageBoxResult.Cancel)
                {
                    cancelEventArgs.Cancel = true;
                    return;
                }
                // Only Yes saves; settings are written while the GUI model and WCF clients still
                // exist, before the teardown that follows.
                if (res == MessageBoxResult.Yes) 
                {
                    SaveUserSettings();
                }

                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WindowClosingCommand, Closing MiniApps");
                cancelEventArgs.Cancel = false;
                
                    // Teardown order: mini app view models first, then the model's WCF clients,
                    // then this object, so view models are disposed while the clients they may use
                    // still exist.
                    DisposeMiniApps();
                if(!Statics.ItsIModelIsNull) Statics.ItsIModel.DisposeAllWCFClients();
                
                Dispose();
                
            }
            else
            {
                if (!Closing)
                {    
                    // Reached when Closing is false but there is no cookie or the servers are not
                    // started; the question has only Yes and No, and nothing is saved.
                    if (Statics.UserCookie == null || !Statics.ItsServersStarted)
                    {
                        var res = DXMessageBox.Show(GuiTranslation_.Translate("MainAppCloseQuestion", ModuleType.MainApp), GuiTranslation_.Translate("MainAppCloseMainApp", ModuleType.MainApp), MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (res == MessageBoxResult.Yes)
                        {  
                            DisposeMiniApps();
                            if (!Statics.ItsIModelIsNull) Statics.ItsIModel.DisposeAllWCFClients();
                            Dispose();
                        }
                        // No keeps the window open. A null args object cannot be cancelled, and
                        // the method then just returns without any teardown.
                        if (res == MessageBoxResult.No && cancelEventArgs != null)
                        {
                            cancelEventArgs.Cancel = true;
                            
                            return;
                        }
                        return;
                    }

                }
                // Reached only when Closing is already true: the window closes with the same
                // teardown and no question.
                DisposeMiniApps();
                if (!Statics.ItsIModelIsNull) Statics.ItsIModel.DisposeAllWCFClients();
                Dispose();
               
                    
            }
        }

        /// <summary>
        /// Writes the user's open mini apps and floating layout. The user id is looked up first
        /// because SaveDockLayout stores the layout under Statics.SaveTableUserId.
        /// </summary>
        public void SaveUserSettings()
        {
            // Must run before SaveDockLayout; if the lookup fails, the id is -1 and the layout is
            // saved under -1.
            SaveUserIdForTableLayout();

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WindowClosingCommand, Saving settings for userId {0}", Statics.SaveTableUserId);

            ItsDASHBOARDVM.SerializeOpenMiniApps();
            SaveDockLayout();

        }
        
        /// <summary>
        /// Reads the current user's saved floating layout and floats each listed mini app again at
        /// its saved size and position. Any missing service or cookie logs a message and returns; a
        /// successful call with no data does nothing.
        /// </summary>
        public void RestoreDockLayout()
        {
            var methodResult = MethodResult.OK;

            if (Statics.IWCF_UM == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "RestoreDockLayout error, IWCF_UM null");
                return;
            }
            if (Statics.UserCookie == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "RestoreDockLayout error, Statics.UserCookie null");
                return;
            }
            // The user id comes from the session behind the cookie, not from CurrentUserName.
            UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out methodResult);
            if (methodResult.Success)
            {
                if (Statics.IWCF_DBS == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "RestoreDockLayout error, IWCF_DBS null");
                    return;
                }
                // The layout is stored under the table key "DOCKLAYOUTS" for that user id, the
                // same key SaveDockLayout writes.
                var data = Statics.IWCF_DBS.GetLayoutForUser("DOCKLAYOUTS", userInfo.UserId, false,
                    ref methodResult);
                // A failed call is logged in the branch below; a successful call that returns null
                // data is left silent.
                if (methodResult.Success && data != null)
                {
                    //deserialize
                    var stream = new MemoryStream(data);
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    // The binder limits which types the blob may name; any other type raises
                    // SerializationException, which the catch below logs along with any other read
                    // error, leaving the tabs docked.
                    formatter.Binder = new DockLayoutBinder();
                    try
                    {
                        var floatAndMiniApps =
                            (List<MyFloatPanelDockLayout>)formatter.Deserialize(stream);
                        // Entries are floated in their saved order; an entry whose mini app has no
                        // docked tab is skipped inside FloatMiniApp.
                        foreach (var floatAndMiniApp in floatAndMiniApps)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                                "RestoreDockLayout: restoring layout {0}, Width: {1}, Height {2}, Horizontal position {3}, Vertical Position {4}",
                                floatAndMiniApp.MiniAppType.ToString(), floatAndMiniApp.FloatSize.Width,
                                floatAndMiniApp.FloatSize.Height, floatAndMiniApp.FloatPosition.Y,
                                floatAndMiniApp.FloatPosition.X);
                            //float
                            FloatMiniApp(floatAndMiniApp.MiniAppType, floatAndMiniApp.FloatSize,
                                floatAndMiniApp.FloatPosition);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "RestoreDockLayout error {0}", ex.Message);
                    }
                }
                else if (!methodResult.Success)
                {
                    // The Errors of the failed result go into the log and nothing else changes.
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        "RestoreDockLayout Database GetLayoutForUser error {0}", methodResult.Errors);
                }
            }
        }
        
        /// <summary>
        /// Moves the docked tab of the given mini app into a new float group with the given size
        /// and location. It only searches DocumentHost, so a mini app that is not open, or is
        /// already floating, is left as it is.
        /// </summary>
        private void FloatMiniApp(Enum_MiniApp miniAppType, Size floatSize, Point floatPosition)
        {
            
            BaseLayoutItem item = null;
            if (App.Mainwin.DocumentHost.Items != null)
            {
                foreach (var _item in App.Mainwin.DocumentHost.Items)
                {
                    // The first docked item whose DocumentViewModel content has the requested type
                    // is used; items without a DocumentViewModel or without content are passed
                    // over.
                    if (_item.DataContext is DocumentViewModel && (_item.DataContext as DocumentViewModel).MyContent != null && (_item.DataContext as DocumentViewModel).MyContent.MiniAppType == miniAppType)
                    {
                        item = _item;
                        break;
                    }
                }
            }
            if (item != null)
            {

                var floatGroup = new FloatGroup
                {
                    FloatSize = floatSize,
                    FloatLocation = floatPosition
                };
                // The item goes into a fresh group, so each restored mini app floats in its own
                // window even if several shared one when saved.
                floatGroup.Items.Add(item);
                DockLayoutMgr.FloatGroups.Add(floatGroup);

            }
        }

        /// <summary>
        /// Serializes every floating mini app with the size and location of its float group and
        /// stores the bytes for the user in Statics.SaveTableUserId under "DOCKLAYOUTS". An empty
        /// list is still serialized and stored, which replaces any earlier layout with none.
        /// </summary>
        public void SaveDockLayout()
        {
            var methodResult = MethodResult.OK;
            //save all floating minapps
            var dockingLayout = new List<MyFloatPanelDockLayout>();
            // Docked tabs are not recorded; restoring leaves them where ShowMiniApp put them.
            foreach (var floatingGroup in App.Mainwin.DockLayoutManager1.FloatGroups)
            {
                foreach (var minappItem in floatingGroup.GetItems())
                {

                    if (minappItem.DataContext is DocumentViewModel)
                    {
                        // Each item records its group's geometry, so a group holding two mini apps
                        // gives two entries with the same size and position.
                        var layout = new MyFloatPanelDockLayout(floatingGroup.FloatSize, floatingGroup.FloatLocation,
                            (minappItem.DataContext as DocumentViewModel).MyContent.MiniAppType);
                        dockingLayout.Add(layout);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            "SaveDockLayout: saving layout {0}, Width: {1}, Height {2}, Horizontal position {3}, Vertical Position {4}",
                            (minappItem.DataContext as DocumentViewModel).MyContent.MiniAppType,
                            floatingGroup.FloatSize.Width, floatingGroup.FloatSize.Height,
                            floatingGroup.FloatLocation.Y, floatingGroup.FloatLocation.X);
                    }
                }
            }

            //serialize
            var stream = new MemoryStream();
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // The list is written with BinaryFormatter; RestoreDockLayout reads it back through
            // DockLayoutBinder, whose allowed list covers List<MyFloatPanelDockLayout> and the
            // types inside it.
            formatter.Serialize(stream, dockingLayout);


            //save to database
            if (Statics.IWCF_DBS != null)
            {
                // Nothing is stored when the database service is null; the result of the call is
                // not examined here.
                Statics.IWCF_DBS.InsertUpdateLayoutForUser("DOCKLAYOUTS", stream.ToArray(),
                    Statics.SaveTableUserId,
                    false, ref methodResult);
            }
        }

        /// <summary>
        /// Get information about a minapp, if it is floating for example
        /// </summary>
        /// <param name="miniApp"></param>
        /// <param name="floating"></param>
        /// <param name="floatSize"></param>
        /// <param name="floatPosition"></param>
        public void GetMiniAppInfo(Enum_MiniApp miniApp, out bool floating, out Size floatSize, out Point floatPosition)
        {
            // Defaults mean "docked, zero size, origin": they are what the caller gets when no
            // float group holds the mini app.
            floating = false;
            floatSize = new Size();
            floatPosition = new Point();
            foreach (var floatingGroup in App.Mainwin.DockLayoutManager1.FloatGroups)
            {
                foreach (var minappItem in floatingGroup.GetItems())
                {
                    // The loops do not stop on a match, so if the type appeared in several groups
                    // the last one scanned would supply the size and position.
                    if (minappItem.DataContext is DocumentViewModel && (minappItem.DataContext as DocumentViewModel).MyContent != null && (minappItem.DataContext as DocumentViewModel).MyContent.MiniAppType == miniApp)
                    {
                        floating = true;
                        floatSize = floatingGroup.FloatSize;
                        floatPosition = floatingGroup.FloatLocation;
                    }
                }
            }
        }
        /// <summary>
        /// Find userid belongging to the session
        /// </summary>
        public void SaveUserIdForTableLayout()
        {
            // The stored id is reset to -1 only when servers are started; otherwise the previous
            // value stays in place.
            if (Statics.ItsServersStarted)
            {
                MethodResult methodResult = new MethodResult();
                Statics.SaveTableUserId = -1;
                //Save userid for table layout
                if (Statics.UserCookie != null)
                {
                    // A null cookie or a failed lookup leaves the id at -1.
                    UserInfo userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out methodResult);
                    if (methodResult.Success)
                        Statics.SaveTableUserId = userInfo.UserId;
                }
            }
        }

        /// <summary>
        /// Returns the type of the active tab, looking through docked tabs first and float groups
        /// second, and falls back to the dashboard when nothing is active.
        /// </summary>
        public Enum_MiniApp GetActiveMiniApp()
        {

           
                // A docked active item is assumed to hold a DocumentViewModel with content; only
                // the floating branch below checks the DataContext type.
                if (App.Mainwin.DocumentHost.Items != null)
                {
                    foreach (var item in App.Mainwin.DocumentHost.Items)
                    {
                        if (item.IsActive)
                            return (item.DataContext as DocumentViewModel).MyContent.MiniAppType;
                    }
                }
                foreach (var floatingGroup in App.Mainwin.DockLayoutManager1.FloatGroups)
                {
                    foreach (var item in floatingGroup.GetItems())
                    {
                        if (item.IsActive && (item.DataContext is DocumentViewModel))
                            return (item.DataContext as DocumentViewModel).MyContent.MiniAppType;
                    }
                }
           
            // Reached when no item, docked or floating, reports IsActive.
            return Enum_MiniApp.MiniApp_DashBoard;
        }

        /// <summary>
        /// Opens a mini app if Workspaces has no document for it, then activates its panel. Calling
        /// it for a mini app that is already open only brings that tab to the front.
        /// </summary>
        public void ShowMiniApp(Enum_MiniApp miniAppType)
        {
            //if minapp not already shown
          
            var miniappDoc = _dockLayoutManagerViewModel.Workspaces.FirstOrDefault(item => item.MyContent.MiniAppType == miniAppType);
            // Each existing workspace document is assumed to have content, since its
            // MyContent.MiniAppType is read without a null check.
            if (miniappDoc == null)
            {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ShowMiniApp {0}, miniapp not found", miniAppType.ToString());
                    // Sets the wait cursor before building the document; it is not reset in this
                    // method.
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Builds the document, reading the lazy property so the view model is created
                    // if needed, and adds it to Workspaces, from which the dock manager creates
                    // the panel activated below.
                    miniappDoc = GetMiniAppDocument(miniAppType);
                    _dockLayoutManagerViewModel.Workspaces.Add(miniappDoc);
                    
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ShowMiniApp {0}, miniapp found", miniAppType.ToString());
            }

            //activate it
            var items = App.Mainwin.DockLayoutManager1.GetItems().OfType<DocumentPanel>().ToList();
            // The dock manager's items are copied to a list before the loop, and the first
            // DocumentPanel holding the requested type is activated.
            foreach (var item in items)
            {
                if (item.DataContext is DocumentViewModel && (item.DataContext as DocumentViewModel).MyContent?.MiniAppType == miniAppType)
                {
                    App.Mainwin.DockLayoutManager1.Activate(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps each mini app type to its view model property, an icon name and a colour group.
        /// Example: MiniApp_Alarm gives icon "../../Icons/miniapp_icon_alarms.png" and the colour
        /// resource "DashBoardViewGroupColor". Types without a case return null.
        /// </summary>
        private DocumentViewModel GetMiniAppDocument(Enum_MiniApp miniApp)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetMiniAppDocument {0}", miniApp.ToString());
            switch (miniApp)
            {
                case Enum_MiniApp.MiniApp_DashBoard:
                    // The dashboard is the only document built with allowClose false, and its
                    // colours are fixed to white instead of the group colour.
                    var docForDashBoard = GetMiniApp(miniApp, ItsDASHBOARDVM, "dashboard_normal", "Config", false);
                    docForDashBoard.MySelected = true;
                    docForDashBoard.MySelectedColor = Brushes.White;
                    docForDashBoard.DefaultSelectedColor = Brushes.White;
                    return docForDashBoard;
                case Enum_MiniApp.MiniApp_DCN:
                    return GetMiniApp(miniApp, ItsDcnVm, "links", "Config");
                case Enum_MiniApp.MiniApp_Equipment:
                    return GetMiniApp(miniApp, ItsEquipmentVM, "equipment", "Config");
                case Enum_MiniApp.MiniApp_Services:
                    return GetMiniApp(miniApp, ItsServicesVM, "services", "Config");
                case Enum_MiniApp.MiniApp_ConfigViews:
                    return GetMiniApp(miniApp, ItsConfigViewsVM, "configuration_logical_views", "Config");
                case Enum_MiniApp.MiniApp_Protocols:
                    return GetMiniApp(miniApp, ItsProtocolsVM, "protocols", "Config");
                case Enum_MiniApp.MiniApp_ProtocolsMonitor:
                    return GetMiniApp(miniApp, ItsProtocolsMonitorVM, "protocols_monitor", "View");
                case Enum_MiniApp.MiniApp_Test:
                    // Test and Oam both use the "counters" icon, under the Config and View groups
                    // respectively.
                    return GetMiniApp(miniApp, ItsTestVM, "counters", "Config");
                case Enum_MiniApp.MiniApp_Network:
                    return GetMiniApp(miniApp, ItsNetworkVM, "network", "View");
                case Enum_MiniApp.MiniApp_Alarm:
                    return GetMiniApp(miniApp, ItsAlarmVM, "alarms", "View");
                case Enum_MiniApp.MiniApp_EventLog:
                    return GetMiniApp(miniApp, ItsEventLogVM, "events", "View");
                case Enum_MiniApp.MiniApp_Oam:
                    return GetMiniApp(miniApp, ItsOamVM, "counters", "View");
                case Enum_MiniApp.MiniApp_Assurance:
                    return GetMiniApp(miniApp, ItsAssuranceVM, "assurance", "View");
                case Enum_MiniApp.MiniApp_LargeNetwork1:
                    return GetMiniApp(miniApp, ItsLargeNetworkVM1, "large_networks", "View");
                case Enum_MiniApp.MiniApp_LargeNetwork2:
                    return GetMiniApp(miniApp, ItsLargeNetworkVM2, "large_networks", "View");
                case Enum_MiniApp.MiniApp_LargeNetwork3:
                    return GetMiniApp(miniApp, ItsLargeNetworkVM3, "large_networks", "View");
                case Enum_MiniApp.MiniApp_LargeNetwork4:
                    return GetMiniApp(miniApp, ItsLargeNetworkVM4, "large_networks", "View");
                case Enum_MiniApp.MiniApp_Advanced:
                    return GetMiniApp(miniApp, ItsAdvancedVM, "notes", "Tools");
                case Enum_MiniApp.MiniApp_Addons:
                    return GetMiniApp(miniApp, ItsAddonsVM, "addons", "Tools");
                case Enum_MiniApp.MiniApp_Help:
                    return GetMiniApp(miniApp, ItsHelpVM, "help", "Tools");
                case Enum_MiniApp.MiniApp_DownLoad:
                    return GetMiniApp(miniApp, ItsDownLoadVM, "download", "Tools");
                case Enum_MiniApp.MiniApp_Database:
                    return GetMiniApp(miniApp, ItsDatabasesVM, "databases", "Admin");
                case Enum_MiniApp.MiniApp_Licenses:
                    return GetMiniApp(miniApp, ItsLicensesVM, "licenses", "Admin");
                case Enum_MiniApp.MiniApp_Inventory:
                    return GetMiniApp(miniApp, ItsInventoryVM, "inventory", "Tools");
                case Enum_MiniApp.MiniApp_Users:
                    return GetMiniApp(miniApp, ItsUsersConfigVM, "usersconfig", "Admin");
                case Enum_MiniApp.MiniApp_BootDaemon:
                    return GetMiniApp(miniApp, ItsBootDaemonManagementVM, "system", "Admin");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the view model for a type, building it through its lazy property if it does not
        /// exist yet, so calling this opens no tab but does create a view model. Unlisted types
        /// give null.
        /// </summary>
        public MiniAppVM GetMiniAppVM(Enum_MiniApp involvedMiniApp)
        {
            switch (involvedMiniApp)
            {
                case Enum_MiniApp.MiniApp_DashBoard:
                    return ItsDASHBOARDVM;
                case Enum_MiniApp.MiniApp_DCN:
                    return ItsDcnVm;
                case Enum_MiniApp.MiniApp_Equipment:
                    return ItsEquipmentVM;
                case Enum_MiniApp.MiniApp_Services:
                    return ItsServicesVM;
                case Enum_MiniApp.MiniApp_ConfigViews:
                    return ItsConfigViewsVM;
                case Enum_MiniApp.MiniApp_Protocols:
                    return ItsProtocolsVM;
                case Enum_MiniApp.MiniApp_ProtocolsMonitor:
                    return ItsProtocolsMonitorVM;
                case Enum_MiniApp.MiniApp_Test:
                    return ItsTestVM;
                case Enum_MiniApp.MiniApp_Network:
                    return ItsNetworkVM;
                case Enum_MiniApp.MiniApp_LargeNetwork1:
                    return ItsLargeNetworkVM1;
                case Enum_MiniApp.MiniApp_LargeNetwork2:
                    return ItsLargeNetworkVM2;
                case Enum_MiniApp.MiniApp_LargeNetwork3:
                    return ItsLargeNetworkVM3;
                case Enum_MiniApp.MiniApp_LargeNetwork4:
                    return ItsLargeNetworkVM4;
                case Enum_MiniApp.MiniApp_Alarm:
                    return ItsAlarmVM;
                case Enum_MiniApp.MiniApp_EventLog:
                    return ItsEventLogVM;
                case Enum_MiniApp.MiniApp_Licenses:
                    return ItsLicensesVM;
                case Enum_MiniApp.MiniApp_Inventory:
                    return ItsInventoryVM;
                case Enum_MiniApp.MiniApp_Oam:
                    return ItsOamVM;
                case Enum_MiniApp.MiniApp_Advanced:
                    return ItsAdvancedVM;
                case Enum_MiniApp.MiniApp_Addons:
                    return ItsAddonsVM;
                case Enum_MiniApp.MiniApp_Help:
                    return ItsHelpVM;
                case Enum_MiniApp.MiniApp_DownLoad:
                    return ItsDownLoadVM;
                case Enum_MiniApp.MiniApp_Database:
                    return ItsDatabasesVM;
                case Enum_MiniApp.MiniApp_BootDaemon:
                    return ItsBootDaemonManagementVM;
                case Enum_MiniApp.MiniApp_Users:
                    return ItsUsersConfigVM;
                case Enum_MiniApp.MiniApp_Assurance:
                    return ItsAssuranceVM;
            }
            return null;
        }

        /// <summary>
        /// Same mapping as GetMiniAppVM, but returns the fields as they stand, so a type whose view
        /// model has not been built, or has been closed, gives null and nothing is created.
        /// </summary>
        public MiniAppVM GetOpenMiniAppVM(Enum_MiniApp involvedMiniApp)
        {
            switch (involvedMiniApp)
            {
                case Enum_MiniApp.MiniApp_DashBoard:
                    return _dashBoardViewModel;
                case Enum_MiniApp.MiniApp_DCN:
                    return _dcnVM;
                case Enum_MiniApp.MiniApp_Equipment:
                    return _equipmentViewModel;
                case Enum_MiniApp.MiniApp_Services:
                    return _servicesViewModel;
                case Enum_MiniApp.MiniApp_ConfigViews:
                    return _configViewsViewModel;
                case Enum_MiniApp.MiniApp_Protocols:
                    return _protocolsViewModel;
                case Enum_MiniApp.MiniApp_ProtocolsMonitor:
                    return _protocolsMonitorViewModel;
                case Enum_MiniApp.MiniApp_Test:
                    return _testViewModel;
                case Enum_MiniApp.MiniApp_Network:
                    return _networkViewModel;
                case Enum_MiniApp.MiniApp_LargeNetwork1:
                    return _largeNetworkViewModel1;
                case Enum_MiniApp.MiniApp_LargeNetwork2:
                    return _largeNetworkViewModel2;
                case Enum_MiniApp.MiniApp_LargeNetwork3:
                    return _largeNetworkViewModel3;
                case Enum_MiniApp.MiniApp_LargeNetwork4:
                    return _largeNetworkViewModel4;
                case Enum_MiniApp.MiniApp_Alarm:
                    return _alarmViewModel;
                case Enum_MiniApp.MiniApp_EventLog:
                    return _eventViewModel;
                case Enum_MiniApp.MiniApp_Licenses:
                    return _licensesViewModel;
                case Enum_MiniApp.MiniApp_Inventory:
                    return _inventoryViewModel;
                case Enum_MiniApp.MiniApp_Oam:
                    return _oamViewModel;
                case Enum_MiniApp.MiniApp_Advanced:
                    return _advancedViewModel;
                case Enum_MiniApp.MiniApp_Addons:
                    return _addonsViewModel;
                case Enum_MiniApp.MiniApp_Help:
                    return _helpViewModel;
                case Enum_MiniApp.MiniApp_DownLoad:
                    return _downLoadViewModel;
                case Enum_MiniApp.MiniApp_Database:
                    return _databasesViewModel;
                case Enum_MiniApp.MiniApp_BootDaemon:
                    return _bootDaemonManagementViewModel;
                case Enum_MiniApp.MiniApp_Users:
                    return _usersConfigViewModel;
                case Enum_MiniApp.MiniApp_Assurance:
                    return _assuranceViewModel;
            }
            return null;
        }
        
        /// <summary>
        /// Captions use the enum name as the translation key, and tooltips use "ToolTip_" plus that
        /// name, for example "ToolTip_Alarm". The colour is the group's resource, DashBoard<group>GroupColor.
        /// </summary>
        private static DocumentViewModel GetMiniApp(Enum_MiniApp miniApp, MiniAppVM viewModel, string imageSource, string groupName, bool allowClose = true)
        {
            // TryFindResource gives null when no matching resource exists, and the cast then
            // leaves DefaultSelectedColor null. The caption and display name are both the
            // translated enum name.
            var mydocumentViewModel = new DocumentViewModel
            {
                MyContent = viewModel,
                DisplayName = GuiTranslation_.Translate(miniApp.ToString()),
                ToolTip = GuiTranslation_.Translate("ToolTip_" + miniApp),
                MyCaption = GuiTranslation_.Translate(miniApp.ToString()),
                CaptionImage = string.Format("../../Icons/miniapp_icon_{0}.png", imageSource),
                MyAllowClose = allowClose,
                DefaultSelectedColor = (Brush)Application.Current.TryFindResource(string.Format("DashBoard{0}GroupColor", groupName))
            };
            return mydocumentViewModel;
        }

        /// <summary>
        /// Closes the tab of one mini app type. Off the UI thread it queues itself on the main
        /// window's dispatcher and returns at once, so the tab is still open when the caller
        /// continues.
        /// </summary>
        public void CloseMiniApp(Enum_MiniApp miniAppType)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => CloseMiniApp(miniAppType)));
                return;
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CloseMiniApp {0}", miniAppType.ToString());
            // Only the first DocumentPanel holding the type is closed; the loop stops after it.
            var items = App.Mainwin.DockLayoutManager1.GetItems().OfType<DocumentPanel>().ToList();
            foreach (var item in items)
            {
                DocumentViewModel document = item.DataContext as DocumentViewModel;
                if (document != null && document.MyContent?.MiniAppType == miniAppType)
                {
                    try
                    {
                        // Goes straight to CloseDocumentViewModel, so CanClose and OnClose from
                        // DockItemClosing are not called on this path.
                        CloseDocumentViewModel(document);
                    }
                    catch (Exception exc)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "CloseMiniApp {0} exception: {1}", miniAppType, exc);
                    }
                    // An exception during teardown is logged and the loop still stops; a type with
                    // no open panel does nothing.
                    break;
                }
            }
        }

        /// <summary>
        /// Closes every open mini app except the dashboard and the listed types; excludeMiniApps
        /// must not be null. Each open view model first gets OnClose(true) and is unsubscribed,
        /// then its tab is closed.
        /// </summary>
        public void CloseAllMiniApps(List<Enum_MiniApp> excludeMiniApps)
        {
            foreach (var value in Enum.GetValues(typeof(Enum_MiniApp)))
            {
                // The dashboard is kept even when it is not in excludeMiniApps.
                if (!excludeMiniApps.Contains((Enum_MiniApp)value) && ((Enum_MiniApp)value != Enum_MiniApp.MiniApp_DashBoard))
                {
                    var miniApp = GetOpenMiniAppVM((Enum_MiniApp)value);
                    if (miniApp != null)
                    {
                        // GetOpenMiniAppVM never creates view models, so types that were never
                        // opened are skipped here and get only the CloseMiniApp call, which finds
                        // no panel.
                        miniApp.OnClose(true);
                    }
                    var subscribeMiniApp = GetOpenMiniAppVM((Enum_MiniApp)value) as IViewModelUpdate;
                    if (subscribeMiniApp != null)
                    {
                        subscribeMiniApp.UnSubscribe();
                    }
                    // Off the UI thread this is only queued, so ClearCaches below can run before
                    // the tabs are actually closed.
                    CloseMiniApp((Enum_MiniApp)value);
                }
            }
            // Clears the graph layout cache once, after all close requests have been made.
            ClearCaches();
        }

        /// <summary>
        /// Called by InitGui before a new model load, so view models built against the previous
        /// model are disposed and rebuilt on next read. Types without a case here, the dashboard
        /// among them, keep their view model.
        /// </summary>
        void DisposeAllVMsAfterGuiModelInit()
        {

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DisposeAllVMsAfterGuiModelInit");
            // Walking every enum value with a switch visits each listed field once; a field that
            // is already null is skipped.
            foreach (Enum_MiniApp value in Enum.GetValues(typeof(Enum_MiniApp)))
            {
                switch (value)
                {

                    case Enum_MiniApp.MiniApp_DCN:
                        if (_dcnVM != null)
                        {
                            _dcnVM.Dispose();
                            _dcnVM = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_DownLoad:
                        if (_downLoadViewModel != null)
                        {
                            _downLoadViewModel.Dispose();
                            _downLoadViewModel = null;
                        }
                        break;
                    case Enum_MiniApp.MiniApp_Network:
                        if (_networkViewModel != null)
                        {
                            _networkViewModel.Dispose();
                            _networkViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_LargeNetwork1:
                        if (_largeNetworkViewModel1 != null)
                        {
                            _largeNetworkViewModel1.Dispose();
                            _largeNetworkViewModel1 = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_LargeNetwork2:
                        if (_largeNetworkViewModel2 != null)
                        {
                            _largeNetworkViewModel2.Dispose();
                            _largeNetworkViewModel2 = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_LargeNetwork3:
                        if (_largeNetworkViewModel3 != null)
                        {
                            _largeNetworkViewModel3.Dispose();
                            _largeNetworkViewModel3 = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_LargeNetwork4:
                        if (_largeNetworkViewModel4 != null)
                        {
                            _largeNetworkViewModel4.Dispose();
                            _largeNetworkViewModel4 = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Equipment:
                        if (_equipmentViewModel != null)
                        {
                            _equipmentViewModel.Dispose();
                            _equipmentViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Services:
                        if (_servicesViewModel != null)
                        {
                            _servicesViewModel.Dispose();
                            _servicesViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Assurance:
                        if (_assuranceViewModel != null)
                        {
                            _assuranceViewModel.Dispose();
                            _assuranceViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Alarm:
                        if (_alarmViewModel != null)
                        {
                            _alarmViewModel.Dispose();
                            _alarmViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_EventLog:
                        if (_eventViewModel != null)
                        {
                            _eventViewModel.Dispose();
                            _eventViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Licenses:
                        if (_licensesViewModel != null)
                        {
                            _licensesViewModel.Dispose();
                            _licensesViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Inventory:
                        if (_inventoryViewModel != null)
                        {
                            _inventoryViewModel.Dispose();
                            _inventoryViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_ConfigViews:
                        if (_configViewsViewModel != null)
                        {
                            _configViewsViewModel.Dispose();
                            _configViewsViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Oam:
                        if (_oamViewModel != null)
                        {
                            _oamViewModel.Dispose();
                            _oamViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_Protocols:
                        if (_protocolsViewModel != null)
                        {
                            _protocolsViewModel.Dispose();
                            _protocolsViewModel = null;
                        };
                        break;
                    case Enum_MiniApp.MiniApp_ProtocolsMonitor:
                        if (_protocolsMonitorViewModel != null)
                        {
                            _protocolsMonitorViewModel.Dispose();
                            _protocolsMonitorViewModel = null;
                        }
                        break;
                    case Enum_MiniApp.MiniApp_Users:
                        if (_usersConfigViewModel != null)
                        {
                            _usersConfigViewModel.Dispose();
                            _usersConfigViewModel = null;
                        };
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing while the GUI model is null; otherwise each step of the chain down to the
        /// cache may be null and is skipped.
        /// </summary>
        private static void ClearCaches()
        {
            if (Statics.ItsIModelIsNull)
                return;
            Statics.ItsIModel?.GraphsLayoutService?.Cache?.Clear();

        }
        /// <summary>
        /// Lists each type whose view model field is set, in enum order. For Database and Users the
        /// view model counts only if a workspace document holds it; a built view model without a
        /// tab is left out.
        /// </summary>
        public List<Enum_MiniApp> GetAllOpenMiniApps()
        {
            var miniapps = new List<Enum_MiniApp>();
            foreach (var value in Enum.GetValues(typeof(Enum_MiniApp)))
            {
                bool addMiniApp = true;
                var miniApp = GetOpenMiniAppVM((Enum_MiniApp)value);
                if (miniApp != null)
                {
                    // Example: after GetMiniAppVM(MiniApp_Users) creates the view model without
                    // opening it, Users is not listed until ShowMiniApp adds its document.
                    if (miniApp.MiniAppType == Enum_MiniApp.MiniApp_Database || miniApp.MiniAppType == Enum_MiniApp.MiniApp_Users)
                    {
                        var document = _dockLayoutManagerViewModel.Workspaces.FirstOrDefault(item => item.MyContent.MiniAppType == miniApp.MiniAppType);
                        if (document == null)
                            addMiniApp = false;
                    }
                    if (addMiniApp)
                    {
                        miniapps.Add(miniApp.MiniAppType);
                    }
                }
            }
            return miniapps;
        }
        /// <summary>
        /// Same rule as GetAllOpenMiniApps, returning the view model objects instead of their
        /// types.
        /// </summary>
        public List<MiniAppVM> GetAllOpenMiniAppVMs()
        {
            var miniapps = new List<MiniAppVM>();
            foreach (var value in Enum.GetValues(typeof(Enum_MiniApp)))
            {
                bool addMiniApp = true;
                var miniApp = GetOpenMiniAppVM((Enum_MiniApp)value);
                if (miniApp != null)
                {
                    if (miniApp.MiniAppType == Enum_MiniApp.MiniApp_Database || miniApp.MiniAppType == Enum_MiniApp.MiniApp_Users)
                    {
                        var document = _dockLayoutManagerViewModel.Workspaces.FirstOrDefault(item => item.MyContent.MiniAppType == miniApp.MiniAppType);
                        if (document == null)
                            addMiniApp = false;
                    }
                    if (addMiniApp)
                    {
                        miniapps.Add(miniApp);
                    }
                }
            }
            return miniapps;
        }

        /// <summary>
        /// Closes the main window on the UI thread; a call from another thread is queued on the
        /// main window's dispatcher and returns before the window closes.
        /// </summary>
        public void Shutdown()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(Shutdown));
            }
            else
            {
                App.Mainwin.Close();
            }
        }

        public void ShowLogonScreen()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(ShowLogonScreen));
                return;
            }
            // Runs on the UI thread and blocks there until the logon dialog is closed.
            var logonScreen = new LogonScreen();
            logonScreen.ShowDialog();
        }

        /// <summary>
        /// Starts the model load chain on the UI thread, but only while the GUI model is null;
        /// later calls do nothing once a model exists.
        /// </summary>
        public void StartGuiModel()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(StartGuiModel));
                return;
            }
            if (Statics.ItsIModelIsNull)
                InitGui();
        }

        /// <summary>
        /// Turns the dashboard tab red when alarm is true and white otherwise, and sets InAlarm to
        /// match. Both colours are changed so DockItemActivated, which copies the default colour,
        /// keeps the alarm colour on reselection.
        /// </summary>
        public void DashBoardAlarm(bool alarm = false)
        {
            if (App.Mainwin.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => DashBoardAlarm(alarm)));
                return;
            }
            try
            {
                // Docked tabs are searched first; float groups are searched only when no docked
                // dashboard was found.
                bool found = false;
                if (App.Mainwin.DocumentHost.Items != null)
                {   
                    // Any DocumentViewModel in DocumentHost is assumed to have content here, since
                    // MyContent is read without a null check.
                    foreach (var mydocumentVM in App.Mainwin.DocumentHost.Items.Select(item => item.DataContext as DocumentViewModel).Where(dVM => dVM != null && dVM.MyContent.MiniAppType == Enum_MiniApp.MiniApp_DashBoard))
                    {
                        if (alarm)
                        {
                            mydocumentVM.MySelectedColor = Brushes.Red;
                            mydocumentVM.DefaultSelectedColor = Brushes.Red;
                        }
                        else
                        {
                            mydocumentVM.MySelectedColor = Brushes.White;
                            mydocumentVM.DefaultSelectedColor = Brushes.White;
                        }
                        mydocumentVM.InAlarm = alarm;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // The inner break stops after the first dashboard in a group, but every float
                    // group is still visited.
                    foreach (var floatingGroup in App.Mainwin.DockLayoutManager1.FloatGroups)
                    {
                        foreach (var mydocumentVM in floatingGroup.GetItems().Select(item => item.DataContext as DocumentViewModel).Where(dVM => dVM != null && dVM.MyContent.MiniAppType == Enum_MiniApp.MiniApp_DashBoard))
                        {
                            if (alarm)
                            { 
                                mydocumentVM.MySelectedColor = Brushes.Red;
                                mydocumentVM.DefaultSelectedColor = Brushes.Red;
                            }
                            else
                            {
                                mydocumentVM.MySelectedColor = Brushes.White;
                                mydocumentVM.DefaultSelectedColor = Brushes.White;
                            }
                            mydocumentVM.InAlarm = alarm;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while updating is logged and the colours stay as they were.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DashBoardAlarm exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Opens the mini apps named in App.Shortcut, a comma-separated list matched without regard
        /// to case. Example: "alarms,Help" opens Alarm and then Help, leaving Help active.
        /// </summary>
        private void AutoShowMiniApp()
        {
            if (App.Mainwin.Dispatcher.Thread != Thread.CurrentThread)
            {
                App.Mainwin.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(AutoShowMiniApp));
                return;
            }
            // Only an empty string is skipped; each item is matched as it stands, so "ALARMS,
            // HELP" opens only Alarm because " HELP" keeps its leading space.
            if (App.Shortcut != String.Empty)
            {
                foreach (var miniApp in App.Shortcut.Split(','))
                {
                    // Names with no case below are ignored.
                    switch (miniApp.ToUpper())
                    {
                        case "DATABASE":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Database);
                            break;
                        case "SERVERS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_BootDaemon);
                            break;
                        case "USERS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Users);
                            break;
                        case "LICENSES":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Licenses);
                            break;
                        case "DISCOVERY":
                            ShowMiniApp(Enum_MiniApp.MiniApp_DCN);
                            break;
                        case "NETWORKHARDWARE":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Equipment);
                            break;
                        case "CONNECTIONS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Services);
                            break;
                        case "LAYOUTS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_ConfigViews);
                            break;
                        case "PROTOCOLS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Protocols);
                            break;
                        case "NETWORK":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Network);
                            break;
                        // LARGENETWORK always opens the first of the four large network slots.
                        case "LARGENETWORK":
                            ShowMiniApp(Enum_MiniApp.MiniApp_LargeNetwork1);
                            break;
                        case "EVENTS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_EventLog);
                            break;
                        case "PERFORMANCE":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Oam);
                            break;
                        case "ALARMS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Alarm);
                            break;
                        case "PROTOCOLSMONITOR":
                            ShowMiniApp(Enum_MiniApp.MiniApp_ProtocolsMonitor);
                            break;
                        case "SOFTWARE":
                            ShowMiniApp(Enum_MiniApp.MiniApp_DownLoad);
                            break;
                        case "ADVANCED":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Advanced);
                            break;
                        case "ADDONS":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Addons);
                            break;
                        case "HELP":
                            ShowMiniApp(Enum_MiniApp.MiniApp_Help);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Used during window close: disposes the view models handled below and resets the layout
        /// view model. The dashboard is disposed but its field is kept.
        /// </summary>
        private void DisposeMiniApps()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DisposeMiniApps");
            _dashBoardViewModel?.Dispose();
            if (_equipmentViewModel != null)
            {
                _equipmentViewModel.Dispose();
                _equipmentViewModel = null;
            }
            if (_advancedViewModel != null)
            {
                _advancedViewModel.Dispose();
                _advancedViewModel = null;
            }
            if (_addonsViewModel != null)
            {
                _addonsViewModel.Dispose();
                _addonsViewModel = null;
            }
            if (_servicesViewModel != null)
            {
                _servicesViewModel.Dispose();
                _servicesViewModel = null;
            }
            if (_dcnVM != null)
            {
                _dcnVM.Dispose();
                _dcnVM = null;
            }
            if (_downLoadViewModel != null)
            {
                _downLoadViewModel.Dispose();
                _downLoadViewModel = null;
            }
            if (_networkViewModel != null)
            {
                _networkViewModel.Dispose();
                _networkViewModel = null;
            }
            if (_bootDaemonManagementViewModel != null)
            {
                _bootDaemonManagementViewModel.Dispose();
                _bootDaemonManagementViewModel = null;
            }
            if (_alarmViewModel != null)
            {
                _alarmViewModel.Dispose();
                _alarmViewModel = null;
            }
            if (_eventViewModel != null)
            {
                _eventViewModel.Dispose();
                _eventViewModel = null;
            }
            if (_licensesViewModel != null)
            {
                _licensesViewModel.Dispose();
                _licensesViewModel = null;
            }
            if (_inventoryViewModel != null)
            {
                _inventoryViewModel.Dispose();
                _inventoryViewModel = null;
            }
            if (_oamViewModel != null)
            {
                _oamViewModel.Dispose();
                _oamViewModel = null;
            }
            if (_protocolsViewModel != null)
            {
                _protocolsViewModel.Dispose();
                _protocolsViewModel = null;
            }
            if (_protocolsMonitorViewModel != null)
            {
                _protocolsMonitorViewModel.Dispose();
                _protocolsMonitorViewModel = null;
            }
            // Replacing the instance drops every workspace document without closing each one
            // through CloseDocumentViewModel.
            _dockLayoutManagerViewModel = new DockLayoutManagerViewModel();
        }

        /// <summary>
        /// Raised by OnLanguageChanged after captions and the window title are updated.
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;

        /// <summary>
        /// Re-translates the captions and tooltips of tabs docked in DocumentHost, raises a change
        /// for WindowTitle and then LanguageChanged. Tabs in float groups are not visited here.
        /// </summary>
        protected virtual void OnLanguageChanged(LanguageChangedEventArgs languageChangedEventArgs)
        {
            // Compared with !=, which is ordinal and case-sensitive; the Language setter already
            // blocks equal values, so from there this is always true.
            if (languageChangedEventArgs.PreviousLanguage != languageChangedEventArgs.CurrentLanguage)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Language has been changed from " + languageChangedEventArgs.PreviousLanguage + " to " + languageChangedEventArgs.CurrentLanguage);
                // Each document with a DocumentViewModel is assumed to have content, since
                // MyContent is read without a null check.
                if (App.Mainwin.DocumentHost.Items != null)
                {
                    foreach (var item in App.Mainwin.DocumentHost.Items)
                    {
                        var viewModelToUpdate = item.DataContext as DocumentViewModel;
                        if (viewModelToUpdate != null)
                        {
                            viewModelToUpdate.MyCaption = GuiTranslation_.Translate(viewModelToUpdate.MyContent.MiniAppType.ToString());
                            viewModelToUpdate.ToolTip = GuiTranslation_.Translate(viewModelToUpdate.MyContent.MiniAppType.ToString());
                        }
                    }
                }
                // Lets the view pull the new title, which WindowTitle builds from translations.
                OnPropertyChanged("WindowTitle");
                if (LanguageChanged != null)
                    LanguageChanged(this, languageChangedEventArgs);
            }
        }

        /// <summary>
        /// Prepares a fresh model load: sets bug report visibility, creates a new bug reporter,
        /// disposes view models tied to the old model, then creates a ModelInit and starts its
        /// first phase.
        /// </summary>
        private void InitGui()
        {
            EasyBugReportingVisibility = TxcareFeatureToggle.IsFeatureEnabled<FeatureEasyBugReport>() ? Visibility.Visible : Visibility.Hidden;
            EasyBugReporter = new EasyBugReporter();
            // Runs before the new model is resolved, so no view model outlives the model it was
            // built against.
            DisposeAllVMsAfterGuiModelInit();
            _modelInit = new ModelInit();
            // The handler is attached before any loading starts, so the first phase's completion
            // event reaches Model_LoadPhaseDone.
            _modelInit.LoadPhaseDone += Model_LoadPhaseDone;
            // Passes the cookie, debug, expert, export and language settings from App into the
            // model.
            Model.ResolveModelStatic(UserCookie, App.DebugEnabled, App.ExpertMode, App.ExportEnabled, App.Language);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start");
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start Load WCFdata");
            // Starts phase one; Model_LoadPhaseDone starts every later phase.
            _modelInit.LoadModelWCFdata();
        }



        /// <summary>
        /// Static, so a new InitGui on any instance replaces the shared loader; Model_LoadPhaseDone
        /// reads this field to start each next phase.
        /// </summary>
        private static ModelInit _modelInit;
        /// <summary>
        /// Drives the load chain: each finished phase starts the next, in the order WCF data,
        /// wizard data, configured model, measured model, connections, services, measurements,
        /// groups, protocols. After protocols it marks the model loaded and prepares the user
        /// interface.
        /// </summary>
        private void Model_LoadPhaseDone(object sender, EventArgs e)
        {

            // The args are cast straight to ModelInit.LoadPhaseEventArgs, so this handler expects
            // only that args type.
            var phase = (((ModelInit.LoadPhaseEventArgs)e).LoadPhase);
            switch (phase)
            {


                // Each case only starts the next phase; the next call into this handler comes from
                // that phase's completion.
                case ModelInit.EnumLoad.WcfdataFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load Wizard data");
                    _modelInit.LoadModelWizarddata();
                    break;
                case ModelInit.EnumLoad.WizardDataFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load configured model");
                    _modelInit.LoadModelConfiguredModel();

                    break;
                case ModelInit.EnumLoad.LoadConfiguredModelFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load measured model");
                    _modelInit.LoadModelMeasuredModel();

                    break;
                case ModelInit.EnumLoad.LoadMeasuredModelFinished:
                    // The stopwatch times only the LoadModelConnections call itself, which the log
                    // reports in milliseconds.
                    var sw = new Stopwatch();
                    sw.Start();
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load connections");
                    _modelInit.LoadModelConnections();
                    sw.Stop();
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Load Connections time={0}", sw.ElapsedMilliseconds);

                    break;
                case ModelInit.EnumLoad.LoadConnectionsFinished:
                    var sw1 = new Stopwatch();
                    sw1.Start();
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load services");
                    _modelInit.LoadModelServices();
                    sw1.Stop();
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Load Services time={0}", sw1.ElapsedMilliseconds);
                    break;
                case ModelInit.EnumLoad.LoadServicesFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load measurements");
                    _modelInit.LoadModelMeasurements();

                    break;
                case ModelInit.EnumLoad.LoadMeasurementsFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load groups");
                    _modelInit.LoadModelGroups();
                    break;
                case ModelInit.EnumLoad.LoadGroupsFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: Start load protocols");
                    _modelInit.LoadModelProtocols();
                    break;
                // Final phase: flag the model as loaded, start event timers, open shortcut mini
                // apps, optionally export properties, then restore open mini apps and the floating
                // layout.
                case ModelInit.EnumLoad.LoadProtocolsFinished:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GUI MODEL INIT: End");

                    _modelInit.ModelLoaded = true;
                    if (Statics.ItsIModel != null)
                    {
                        // Checked for null before each use because the model can be gone by the
                        // time the last phase finishes.
                        Statics.ItsIModel.StartEventTimers();
                    }
                    // Blocks the handling thread for 100 milliseconds between starting the event
                    // timers and opening mini apps.
                    Thread.Sleep(100);

                    if (Statics.ItsIModel != null)
                    {
                        // Shortcut mini apps open only for a logged-on user.
                        if (UserCookie != null)
                            AutoShowMiniApp();
                        // With export enabled, builds one sample element of each known network
                        // element type and writes its visible properties to a CSV file.
                        if (Statics.ItsIModel.AppExportEnabled)
                        {
                            var entries = new Dictionary<string, List<IProperty>>();
                            foreach (Type type in Statics.ItsIModel.GuiNetworkElementFactory.GetAllKnownTypes())
                            {
                                if (type != null)
                                {
                                    // Each sample element is built from a NetworkElementData with
                                    // a new, empty Address and the type's full name, and no
                                    // parent.
                                    var networkElementData = new NetworkElementData(new Address());
                                    networkElementData.Type = type.ToString();

                                    // Types whose full name contains "N50", "N70" or "Xtran" are
                                    // left out and never constructed.
                                    if (!type.ToString().Contains("N50") && !type.ToString().Contains("N70") && !type.ToString().Contains("Xtran"))
                                    {
                                        var networkElement = ConstructElement(type, networkElementData, null);
                                        // Types without a (NetworkElementData, INetworkElement)
                                        // constructor give null and are skipped; each entry maps
                                        // the type's short name to the constructed element's
                                        // property list.
                                        if (networkElement != null && !entries.ContainsKey(type.ToString()))
                                        {
                                            entries.Add(type.Name.ToString(),
                                                networkElement.Properties);
                                        }
                                    }
                                }
                            }
                            // No file is written and no message is shown when no element could be
                            // built.
                            if (entries.Count > 0)
                            {
                                Export(entries);
                            }
                        }

                        // Assigns the fixed culture name "EN-gb", whatever App.Language holds.
                        Statics.DefaultUserCulture = "EN-gb";
                        // RestoreDockLayout can float only mini apps that already have a docked
                        // tab in DocumentHost, so the dashboard reopens the saved mini apps first.
                        ItsDASHBOARDVM.DeSerializeOpenMiniApps();
                        RestoreDockLayout();
                        // Reads the field directly; the dashboard was created in the constructor,
                        // and ItsDASHBOARDVM was also read two lines above.
                        _dashBoardViewModel.GuiModelLoaded();
                    }
                    break;
            }
           
        }

        /// <summary>
        /// Writes the export beside the executable's parent folder and tells the user whether it
        /// worked. Example: an executable in "root\bin" gives "root\Logging\System
        /// Logging\NE_properties.csv".
        /// </summary>
        private void Export(Dictionary<string, List<IProperty>> entries)
        {
            var directory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // Cuts the path at its last backslash to step up one folder; a path without a
            // backslash is used unchanged.
            var index = directory.LastIndexOf("\\");
            if (index != -1)
            {
                directory = directory.Remove(index);
            }
            var fileName = directory + "\\Logging\\System Logging\\NE_properties.csv";
            // The Logging\System Logging folder must already exist, since FileStream does not
            // create folders; otherwise the write fails and the error box is shown.
            if (!SaveVersionTreeAsCsv(fileName, entries))
            {
                DXMessageBox.Show(Application.Current.MainWindow, "Failed to save the CSV file", "Error",
                    MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow,
                    String.Format("Performance counters exported to {0}", fileName), "Success", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Builds the CSV in memory and writes it in one pass, returning false only if opening or
        /// writing the file fails. FileMode.Create replaces any earlier export.
        /// </summary>
        private bool SaveVersionTreeAsCsv(string fileName, Dictionary<string, List<IProperty>> entries)
        {
            var headers = new List<string>();
            var headerToInsert = new List<string>();
            var headersSet = new HashSet<string>();

            // Three column headers, each ending in a space, form the first line.
            string header = "Ne Type ";
            headers.Add(header);
            headerToInsert.Add(header);
            headersSet.Add(header);
            header = "GUI Property ";
            headers.Add(header);
            headerToInsert.Add(header);
            headersSet.Add(header);
            header = "Property ";
            headers.Add(header);
            headerToInsert.Add(header);
            headersSet.Add(header);

            var list = new List<string>();

            var tmpCsvLine = CsvHandling.BuildCsvLine(headerToInsert);
            list.Add(tmpCsvLine);

            //basic properties..
            foreach (var key in entries)
            {
                // Each type starts with a row holding its name and a single space. Example: type
                // "Foo" with a visible property labelled "Speed" and named "LinkSpeed" gives rows
                // ("Foo", " ") and (" ", "Speed", "LinkSpeed").
                var rowValues = new List<string>();
                rowValues.Add(key.Key);
                rowValues.Add(" ");
                tmpCsvLine = CsvHandling.BuildCsvLine(rowValues);
                list.Add(tmpCsvLine);

                foreach (var property in key.Value)
                {
                    // Only properties whose GUI implementation reports them visible are written;
                    // the row list is cleared and reused for each one.
                    if (property.PropertyImplementationGUI.GetVisibility())
                    {
                        rowValues.Clear();
                        rowValues.Add(" ");
                        rowValues.Add(property.PropertyImplementationGUI.GetGuiLabel());
                        rowValues.Add(property.Name);
                        tmpCsvLine = CsvHandling.BuildCsvLine(rowValues);
                        list.Add(tmpCsvLine);
                    }
                }
            }

            try
            {
                // The lines are built before this try, so only opening and writing the file are
                // covered by the catch.
                using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (var myStream = new StreamWriter(fs))
                    {
                        foreach (var csvLine in list)
                        {
                            myStream.WriteLine(csvLine);
                        }
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                // Any file error is logged with the full exception and reported to Export as
                // false.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DownLoadVM :: SaveVersionTreeAsCsv - Exception: " + exc);
                return false;
            }
        }
        /// <summary>
        /// Creates an instance of type through its public (NetworkElementData, INetworkElement)
        /// constructor. A type without that constructor, or whose instance is not an
        /// INetworkElement, gives null.
        /// </summary>
        private INetworkElement ConstructElement(Type type, NetworkElementData networkElementData, INetworkElement parent)
        {
            INetworkElement networkElement = null;
            var constructorInfo = type.GetConstructor(new Type[] { typeof(NetworkElementData), typeof(INetworkElement) });
            if (constructorInfo != null)
            {
                networkElement = constructorInfo.Invoke(new object[] { networkElementData, parent }) as INetworkElement;
            }
            return networkElement;
        }

        /// <summary>
        /// Restricts the dock layout blob to the types that SaveDockLayout writes: the list, its
        /// element type, that type's array form, Size, Point and Enum_MiniApp.
        /// </summary>
        private sealed class DockLayoutBinder : SerializationBinder
        {
            private static readonly Type[] AllowedTypes =
            {
                typeof(List<MyFloatPanelDockLayout>),
                typeof(MyFloatPanelDockLayout),
                typeof(MyFloatPanelDockLayout[]),
                typeof(Size),
                typeof(Point),
                typeof(Enum_MiniApp)
            };

            /// <summary>
            /// Called once per type named in the stream; returning a listed type lets
            /// deserialization go on, and anything else ends it with an exception that
            /// RestoreDockLayout catches and logs.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The name is resolved from the type and assembly names recorded in the stream; an
                // unresolved name gives null and is rejected the same way as an unlisted one.
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && AllowedTypes.Contains(type))
                    return type;
                throw new SerializationException("Unexpected type in dock layout: " + typeName);
            }
        }
    }
 }
