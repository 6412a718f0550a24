using DevExpress.Xpf.Core;
using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.DatabaseServer;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Media;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Statics class for the GUI framework.
    /// </summary>
    public static class Statics
    {
        private static IGuiAddonFactory guiAddonFactory;
        /// <summary>
        /// Property for the IGuiAddonFactory implementation.
        /// </summary>
        public static IGuiAddonFactory GuiAddonFactory
        {
            // Resolved from the container on first read and then cached, so later registrations in
            // the container are not seen. The null-coalescing assignment is not locked, so two
            // threads reading first at the same time may each resolve an instance.
            get { return guiAddonFactory ?? (guiAddonFactory = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IGuiAddonFactory>()); }
        }
        private static IGuiExternalMiniAppFactory guiExternalMiniAppFactory;
        /// <summary>
        /// Property for the IGuiExternalMiniAppFactory implementation.
        /// </summary>
        public static IGuiExternalMiniAppFactory GuiExternalMiniAppFactory
        {
            // Same lazy caching as GuiAddonFactory: one container lookup, then the stored instance
            // is returned for the rest of the process.
            get { return guiExternalMiniAppFactory ?? (guiExternalMiniAppFactory = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IGuiExternalMiniAppFactory>()); }
        }
        /// <summary>
        /// Property for local GUI model.
        /// </summary>
        public static IModel ItsIModel { get; set; }
        /// <summary>
        /// Property indicating the status of local GUI model (null or not).
        /// </summary>
        public static bool ItsIModelIsNull { get; set; }

        /// <summary>
        /// Event which is to be raised when database has been selected
        /// </summary>
        public static event EventHandler<DatabaseSelectedEventArgs> DatabaseSelected;

        /// <summary>
        /// Method raising the event when database is selected.
        /// </summary>
        /// <param name="databaseSelectedEventArgs"></param>
        public static void OnDatabaseSelected(DatabaseSelectedEventArgs databaseSelectedEventArgs)
        {
            // Checks for subscribers because raising an event with no handlers would throw. The
            // sender is null since the event is static and has no owning instance.
            if (DatabaseSelected != null)
                DatabaseSelected(null, databaseSelectedEventArgs);
        }

        /// <summary>
        /// Event which is to be raised when GuiModel has been loaded
        /// </summary>
        public static event EventHandler<EventArgs> ModelLoaded;
        /// <summary>
        /// Method raising the event when GuiModel is loaded.
        /// </summary>
        public static void OnModelLoaded()
        {
            // Raised with a null sender and EventArgs.Empty, so handlers can tell nothing from the
            // arguments and must read the static state themselves.
            if (ModelLoaded != null)
                ModelLoaded(null, EventArgs.Empty);
        }
        /// <summary>
        /// Event which is to be raised when server start is finished
        /// </summary>
        public static event EventHandler<EventArgs> ServersStarted;
        /// <summary>
        /// Method raising the event when server start is finished.
        /// </summary>
        public static void OnServersStarted()
        {
            // Only raises the event. ItsServersStarted is a separate flag that the caller has to
            // set.
            if (ServersStarted != null)
                ServersStarted(null, EventArgs.Empty);
        }
        /// <summary>
        /// Event which is to be raised when server stop is finished
        /// </summary>
        public static event EventHandler<EventArgs> ServersStopped;
        /// <summary>
        /// Method raising the event when server stop is finished.
        /// </summary>
        public static void OnServersStopped()
        {
            // Only raises the event. ItsServersStopped has to be set by the caller.
            if (ServersStopped != null)
                ServersStopped(null, EventArgs.Empty);
        }
        /// <summary>
        /// Property to indicate that the command to start the local servers is finished.
        /// </summary>
        public static bool ItsServersStarted { get; set; }

        /// <summary>
        /// Property to indicate that the command to start the local servers has failed.
        /// </summary>
        public static bool ItsServersFailed { get; set; }
        /// <summary>
        /// Property to indicate that the servers are starting or stopping.
        /// </summary>
        public static bool ItsServersStartingStopping { get; set; }

        /// <summary>
        /// Property to indicate that the command to stop the local servers is finished.
        /// </summary>
        public static bool ItsServersStopped { get; set; }

        /// <summary>
        /// Property to indicate start of redundancy
        /// </summary>
        public static bool RedundancyStarted { get; set; }

        /// <summary>
        /// Property for the model initialization.
        /// </summary>
        public static ModelInit ItsModelInit { get; set; }

        /// <summary>
        /// Property to indicate that the code runs under unit tests.
        /// </summary>
        public static bool UnitTesting { get; set; }

        /// <summary>
        /// Property to contain IElementNameComparer implementation
        /// </summary>
        public static IElementNameComparer ElementNameCompare
        {
            // Not cached, unlike the factories above. Each read asks the container again, so the
            // lifetime of the returned instance depends on how the type is registered.
            get { return BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IElementNameComparer>(); }
        }
        /// <summary>
        /// Property to contain IVersionComparer implementation
        /// </summary>
        public static IVersionComparer VersionCompare
        {
            // Resolved on every read. Keep a local copy in loops instead of reading this property
            // repeatedly.
            get { return BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IVersionComparer>(); }
        }
        /// <summary>
        /// Property to contain IElementAddressComparer implementation
        /// </summary>
        public static IElementAddressComparer ElementAddressCompare
        {
            // Resolved on every read, with the same registration-dependent lifetime as the other
            // comparers.
            get { return BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IElementAddressComparer>(); }
        }
        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Master Boot Daemon.
        /// </summary>
        public static WCFMasterBootDaemonQueuedCallbackClient IWCF_MBD { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Network Configurator.
        /// </summary>
        public static INC_WCF_Client IWCF_NC { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Inventory Manager.
        /// </summary>
        public static IIM_WCF_Client IWCF_IM { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Log Manager.
        /// </summary>
        public static ILM_WCF_Client IWCF_LM { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for User Management.
        /// </summary>
        public static WCFUserManagementClient IWCF_UM { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Databaseserver.
        /// </summary>
        public static WCFDatabaseServerClient IWCF_DBS { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Logserver.
        /// </summary>
        public static WCFLogServerQueuedCallbackClient IWCF_LogServer { get; set; }


        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for Scheduler.
        /// </summary>
        public static WCFAppSchedulerClient IWCF_SCH { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for SNMP Northbound.
        /// </summary>
        public static WCFSNMPNorthboundClient IWCF_SN { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for the Alarm Servers.
        /// </summary>
        public static Dictionary<Guid, WCFAlarmServerClient> IWCF_AlarmServers { get; set; }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for the Element Managers.
        /// </summary>
        static Dictionary<int, IEM_WCF_Client> iwcf_ems = new Dictionary<int, IEM_WCF_Client>();
        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for the Element Managers.
        /// </summary>
        public static Dictionary<int, IEM_WCF_Client> IWCF_EMs
        {
            get
            {
                // Starts as an empty dictionary, so reads before any assignment get an empty map
                // rather than null. Keys are int element manager numbers.
                return iwcf_ems;
            }
            set
            {
                // Replaces the whole map. Code holding the previous reference keeps using the old
                // dictionary, and null can be assigned.
                iwcf_ems = value;
            }
        }

        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for the Network Managers.
        /// </summary>
        static Dictionary<int, INM_WCF_Client> iwcf_nms = new Dictionary<int, INM_WCF_Client>();
        /// <summary>
        /// Property to contain WCF, Windows Communication Foundation for the Network Managers.
        /// </summary>
        public static Dictionary<int, INM_WCF_Client> IWCF_NMs
        {
            get
            {
                // Starts empty, not null, before the first assignment.
                return iwcf_nms;
            }
            set
            {
                // Replaces the whole map, so earlier references stay on the old dictionary.
                iwcf_nms = value;
            }
        }

        /// <summary>
        /// Property to contain UserCookie for logging in purpose
        /// </summary>
        public static Cookie UserCookie { get; set; }

        /// <summary>
        /// Property describing the default user culture
        /// </summary>
        public static string DefaultUserCulture { get; set; }

        /// <summary>
        /// Property to contain UserId for table savoing information
        /// </summary>
        public static int SaveTableUserId { get; set; }

        /// <summary>
        /// Property wheter remote GUI is connected with Xtranet.
        /// </summary>
        public static bool IsRemoteGuiOverXtranNetwork { get; set; }

        /// <summary>
        /// Property to contain master bootdaemon IpAddress
        /// </summary>
        public static string MasterBootDaemonIpAddress { get; set; }
        
        /// <summary>
        /// Property to contain master bootdaemon redundancy IpAddress
        /// </summary>
        public static string MasterBootDaemonRedundantIpAddress { get; set; }

        /// <summary>
        /// Checker to indicate whether the redundant setup is used in the order to choose bootdaemon IpAddress or not
        /// </summary>
        public static bool IsRedundantSetupUsed { get; set; }

        /// <summary>
        /// Property to contain flag to represent if locally running GUI is connected to master bootdaemon or not<br/>
        /// </summary>
        public static bool IsConnectedToMaster { get; set; }

        /// <summary>
        /// Property to contain GUID for all application during that application appearance. It can change only when reboot of application is required<br/>
        /// </summary>
        public static Guid Guid { get; set; }

        /// <summary>
        /// Property to contain master bootdaemon backup dcn IpAddress
        /// </summary>
        public static string MasterBootDaemonIpAddressBackupDcn { get; set; }
        
        /// <summary>
        /// Property to contain master bootdaemon backupdcn redundancy IpAddress
        /// </summary>
        public static string MasterBootDaemonRedundantIpAddressBackupDcn { get; set; }

        /// <summary>
        /// Property to contain bootdaemon ip address, in which the application at the moment is connected
        /// </summary>
        public static string NodeIpAddress { get; set; }

        /// <summary>
        /// Checker to indicate whether the backup dcn setup is used in the order to choose bootdaemon IpAddress or not
        /// </summary>
        public static bool IsBackupDcnSetupUsed { get; set; }

        /// <summary>
        /// Property to indicate how many property windows are open
        /// </summary>
        public static int NumberPropertyWindows { get; set; }

        /// <summary>
        /// Property to indicate if the update service mini app must be created by this GUI client or not.
        /// This property add support for redundancy since there is no need that more than one service mini app is created.
        /// </summary>
        public static bool UpdateServiceMiniAppElementCreatedByThisClient { get; set; }

        private static IBrand brand;

        /// <summary>
        /// That is the property implementation for the IBrand interface of the Brand assembly.
        /// </summary>
        public static IBrand Brand
        {
            // Lazily resolved once and cached, like the factory properties.
            get { return brand ?? (brand = BELROBEX.IocContainer.IoContainer.Container.GetInstanceOf<IBrand>()); }
        }

        /// <summary>
        /// Property that contains the icon for the GUI
        /// </summary>
        public static ImageSource Icon { get; set; }

        //Select Database
        private static Databaseinformation selectedDatabaseSettings;
        /// <summary>
        /// Property containing DatabaseSettings after selection
        /// </summary>
        public static Databaseinformation SelectedDatabaseSettings
        {
            get
            {
                return selectedDatabaseSettings;
            }
            set
            {
                // The field is stored before the event is raised, so handlers reading
                // SelectedDatabaseSettings see the new value.
                selectedDatabaseSettings = value;
                // Raised on every set, including null and the same value assigned again.
                // Subscribers must tolerate repeats.
                OnDatabaseSelected(new DatabaseSelectedEventArgs(SelectedDatabaseSettings));
            }
        }

        /// <summary>
        /// Main app control factory instance to be used in other classes.
        /// </summary>
        public static IAppControlFactory MainFactory { get; set; }

        /// <summary>
        /// Static view model for Block Actions Window.
        /// </summary>
        public static BlockActionsWindowViewModel BlockActionsWindowViewModel { get; set; }

        /// <summary>
        /// Mainwindow of the GUI.
        /// </summary>
        public static System.Windows.Window MainWindow { get; set; }

    }

    /// <summary>
    /// Event arguments carrying the selected database settings.
    /// </summary>
    public class DatabaseSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The selected database settings.
        /// </summary>
        public Databaseinformation SelectedDatabaseSettings { get; }

        /// <summary>
        /// Creates the event arguments for the selected database settings.
        /// </summary>
        /// <param name="selectedDatabaseSettings">Databaseinformation</param>
        public DatabaseSelectedEventArgs(Databaseinformation selectedDatabaseSettings)
        {
            // Captured once at construction. The getter-only property cannot be changed by
            // handlers.
            SelectedDatabaseSettings = selectedDatabaseSettings;
        }
    }
}
