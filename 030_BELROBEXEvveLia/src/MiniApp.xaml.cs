/*
 * Hosts one mini app page inside a WPF user control. When the control loads, it reads its
 * DataContext as a MiniAppVM and, if that view model has no view yet, creates the concrete view
 * that matches its MiniAppType. It stores that view on the view model's ItsView and shows it as
 * the control's Content. The view model therefore owns the view across loads, so the same page
 * instance is reused instead of being rebuilt. Each control instance also gets a random GUID, so
 * its finalizer log line can be told apart from those of other instances.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represent any MiniApp in OneConfigurator
    /// This is a GUI wrapper of the choosen MiniApp
    /// </summary>
    public partial class MiniApp : UserControl
    {
        /// <summary>
        /// Holds the per-instance GUID text used only in the finalizer log; it stays empty until
        /// the constructor assigns it.
        /// </summary>
        private String uuidTest = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public MiniApp()
        {
            InitializeComponent();
            // The GUID is created once per control, so the debug line written at finalization can
            // be matched to this particular instance.
            uuidTest = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~MiniApp()
        {
            // Runs on the garbage collector's finalizer thread when the control is collected,
            // logging the runtime type name together with the instance GUID.
            Common.Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "{0} ({1}) ViewFinalized", this.GetType().Name, uuidTest);
        }

        /// <summary>
        /// WPF raises Loaded each time the control enters a visual tree, so this handler can run
        /// more than once for the same control; the ItsView check below keeps later runs from
        /// creating a second view.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext is the view_model associated with
            MiniAppVM viewmodel = DataContext as MiniAppVM;
            // A DataContext that is null or not a MiniAppVM leaves Content untouched and creates
            // no view.
            if (viewmodel == null)
            {
                return;
            }

            // Each view_model contains a reference to a view that it will display
            if (viewmodel.ItsView == null)
            {
                // The view is created only when the view model has none, so a later load, or
                // another MiniApp bound to the same view model, shows the cached instance and
                // keeps its state.
                switch (viewmodel.MiniAppType)
                {
                    case MiniAppVM.Enum_MiniApp.MiniApp_DashBoard:
                        viewmodel.ItsView = new DashBoard();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Equipment:
                        viewmodel.ItsView = new Equipment();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Services:
                        viewmodel.ItsView = new Services();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Network:
                        viewmodel.ItsView = new NetworkView();
                        break;
                    // All four large network types build a separate LargeNetworkView, and each one
                    // is cached on its own view model, so the pages do not share one view
                    // instance.
                    case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork1:
                        viewmodel.ItsView = new LargeNetworkView();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork2:
                        viewmodel.ItsView = new LargeNetworkView();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork3:
                        viewmodel.ItsView = new LargeNetworkView();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_LargeNetwork4:
                        viewmodel.ItsView = new LargeNetworkView();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Advanced:
                        viewmodel.ItsView = new Advanced();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Addons:
                        viewmodel.ItsView = new Addons();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Help:
                        viewmodel.ItsView = new HelpView();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_ConfigViews:
                        viewmodel.ItsView = new ConfigViews();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Alarm:
                        viewmodel.ItsView = new Alarm();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_BootDaemon:
                        viewmodel.ItsView = new BootDaemon();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_DCN:
                        viewmodel.ItsView = new DCN();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_EventLog:
                        viewmodel.ItsView = new EventLog();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_DownLoad:
                        viewmodel.ItsView = new DownLoad();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Oam:
                        viewmodel.ItsView = new Oam();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Test:
                        viewmodel.ItsView = new MiniAppTest();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Protocols:
                        viewmodel.ItsView = new Protocols();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_ProtocolsMonitor:
                        viewmodel.ItsView = new ProtocolsMonitor();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Database:
                        viewmodel.ItsView = new Databases();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Users:
                        viewmodel.ItsView = new UsersConfig();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Licenses:
                        viewmodel.ItsView = new Licenses();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Inventory:
                        viewmodel.ItsView = new Inventory();
                        break;
                    case MiniAppVM.Enum_MiniApp.MiniApp_Assurance:
                        viewmodel.ItsView = new Assurance();
                        break;
                    // An unlisted MiniAppType leaves ItsView null, so the assignment after the
                    // switch sets Content to null and clears whatever the control was showing.
                    default:
                        break;
                }
            }

            // We change the infrastructure content with the view
            this.Content = viewmodel.ItsView;

        }
    }
}
