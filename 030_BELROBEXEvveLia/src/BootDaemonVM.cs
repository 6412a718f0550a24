/*
 * Shows the boot daemon setup as an editable graph and drives the redundancy and server commands
 * around it. The graph has a master node, a cloud node for the xtran network, an optional
 * redundant node and a GUI node, with address labels on the edges. Status arrives from
 * PingMasterDaemon and from the dashboard's ServerStatusChangeEvent through UpdateStatus, which
 * stores it in serverStatus. On the UI dispatcher it then merges the status into DaemonStatus,
 * recolours the graph and refreshes the RedundantStats table. Every redraw starts with
 * RemoveGraphModel, then DrawNonRedundantGraph, optionally DrawRedundantGraph and FillGraph, then
 * DrawRemoteGuiConnection and UpdateGraphStatus, because each step reads node and label fields set
 * by the earlier ones. Slow server calls run on a BackgroundWorker or a thread-pool delegate while
 * the busy indicator is shown.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Linq;
    using System.ComponentModel;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Canvas.Model;
    using yWorks.Support;
    using yWorks.Support.Extensions;
    using yWorks.yFiles.UI;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.LabelModels;
    using yWorks.yFiles.UI.Model;

    using BELROBEX.Common;
    using BELROBEX.Common.Util;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;

    /// <summary>
    /// Boot Daemon view model.
    /// </summary>
    public class BootDaemonVM : MiniAppVM
    {
        /// <summary>
        /// Translated text of the master label.
        /// </summary>
        private readonly string masterTextLabel = GuiTranslation.Translate("BDMasterLabel", ModuleType.MainApp);

        /// <summary>
        /// Translated text of the redundant label.
        /// </summary>
        private readonly string redundantTextLabel = GuiTranslation.Translate("BDRedundantLabel", ModuleType.MainApp);

        /// <summary>
        /// Start the full setup command.
        /// </summary>
        private ICommand startCommand;

        /// <summary>
        /// Stop the full setup command.
        /// </summary>
        private ICommand stopCommand;

        /// <summary>
        /// Set the remote setup command.
        /// </summary>
        private ICommand remoteSetupCommand;

        /// <summary>
        /// Set the remote node access command.
        /// </summary>
        private ICommand remoteNodeAccessCommand;

        /// <summary>
        /// The last received server status.
        /// </summary>
        private ServerStatus serverStatus;

        /// <summary>
        /// The master boot daemon node
        /// </summary>
        private INode masterNodeView;

        /// <summary>
        /// The redundant boot daemon node
        /// </summary>
        private INode redNodeView;

        /// <summary>
        /// The local gui node
        /// </summary>
        private INode cloudNodeView;

        /// <summary>
        /// The edge representation for lan ip address
        /// </summary>
        private IEdge lanEdgeView;

        /// <summary>
        /// The edge representation for xtran ip address (master)
        /// </summary>
        private IEdge xtranSourceEdgeView;

        /// <summary>
        /// The edge representation for xtran ip address (redundant)
        /// </summary>
        private IEdge xtranTargetEdgeView;

        /// <summary>
        /// The node that represents the GUI.
        /// </summary>
        private INode guiNodeView;

        /// <summary>
        /// The edge representation to the master boot daemon computer
        /// </summary>
        private IEdge guiMasterEdgeView;

        /// <summary>
        /// The edge representation to the redundant boot daemon computer
        /// </summary>
        private IEdge guiRedundantEdgeView;

        /// <summary>    
        /// the not reachable lan label in graph
        /// </summary>    
        private ILabel notReachableLanLabel;

        /// <summary>    
        /// the not reachable xtran label in graph
        /// </summary>  
        private ILabel notReachableXtranLabel;

        /// <summary>
        /// Master DCN xtran edit label
        /// </summary>
        private TextLabelTag masterXtranLabelTag;

        /// <summary>
        /// Redundant DCN xtran edit label
        /// </summary>
        private TextLabelTag redundantXtranLabelTag;

        /// <summary>
        /// Master node/lan edit label
        /// </summary>
        private TextLabelTag masterLanLabelTag;

        /// <summary>
        /// Redundant node/lan edit label
        /// </summary>
        private TextLabelTag redundantLanLabelTag;

        /// <summary>
        /// Master node DCN xtran edit label
        /// </summary>
        private TextLabelTag masterXtranNodeLabelTag;

        /// <summary>
        /// Redundant node DCN xtran edit label
        /// </summary>
        private TextLabelTag redundantXtranNodeLabelTag;

        /// <summary>
        /// Master node tag to set nodes extra highlight
        /// </summary>
        private ModelItemTag masterNodeTag;

        /// <summary>
        /// Redundant node tag to set nodes extra highlight
        /// </summary>
        private ModelItemTag redundantNodeTag;

        /// <summary>
        /// Backup Master DCN xtran edit label
        /// </summary>
        private TextLabelTag backupMasterXtranLabelTag;

        /// <summary>
        /// Backup Redundant DCN xtran edit label
        /// </summary>
        private TextLabelTag backupRedundantXtranLabelTag;

        /// <summary>
        /// Backup Master node DCN xtran edit label
        /// </summary>
        private TextLabelTag backupMasterXtranNodeLabelTag;

        /// <summary>
        /// Backup Redundant node DCN xtran edit label
        /// </summary>
        private TextLabelTag backupRedundantXtranNodeLabelTag;

        /// <summary>
        /// The dual access label on the cloud
        /// </summary>
        private TextLabelTag dualAccessLabelTag;

        /// <summary>
        /// style for backbone xtran
        /// </summary>
        private IEdgeStyle xtranEdgeStyle;

        /// <summary>
        /// style for gui edge to local node
        /// </summary>
        private IEdgeStyle guiLocalEdgeStyle;

        /// <summary>
        /// style for gui edge to non-local node
        /// </summary>
        private IEdgeStyle guiEdgeStyle;

        /// <summary>    
        /// label style for common labels    
        /// </summary>
        private ILabelStyle commonLabelStyle;

        /// <summary>    
        /// label style for red cross    
        /// </summary>    
        private ILabelStyle redCrossLabelStyle;

        /// <summary>
        /// The style for edit ip address
        /// </summary>
        private MyXamlLabelStyle myIpEditStyle;

        /// <summary>
        /// The style for ip address
        /// </summary>
        private MyXamlLabelStyle myIpLabelStyle;

        /// <summary>
        /// The style for flag
        /// </summary>
        private MyXamlLabelStyle myCheckboxLabelStyle;

        /// <summary>
        /// Converter for server status to brush
        /// </summary>
        private StatusToBrushConverter statusToBrushConverter;

        /// <summary>
        /// Node-to-tag map. RemoveGraphModel replaces it with a new instance on every redraw and
        /// registers that instance under "AllNodesInServerMiniApp", so an instance fetched from the
        /// registry before a redraw is no longer the registered one.
        /// </summary>
        private IMapper<INode, ModelItemTag> nodeMapper = new DictionaryMapper<INode, ModelItemTag>();

        /// <summary>
        /// Edge-to-tag map, replaced and re-registered under "AllEdgesInServerMiniApp" on every
        /// redraw. The xtran edges get named tags here so they can be found through the registry.
        /// </summary>
        private IMapper<IEdge, ModelItemTag> edgeMapper = new DictionaryMapper<IEdge, ModelItemTag>();

        /// <summary>
        /// Default value for added X-Margin
        /// </summary>
        private int xMargin = 450;

        /// <summary>
        /// Grid row for check graph
        /// </summary>
        private GridLength checkGraphRow = new GridLength(2, GridUnitType.Star);

        /// <summary>
        /// Grid row for check redundant status
        /// </summary>
        private GridLength checkRedundantStatusRow = new GridLength(0, GridUnitType.Pixel);

        /// <summary>
        /// It is true, if gui is connected to master boot daemon
        /// </summary>
        private bool isConnectedToMaster;

        /// <summary>
        /// The user action question to an server problem.
        /// </summary>
        private string userActionQuestion;

        /// <summary>
        /// It is true, if server status row is visible
        /// </summary>
        private bool serverStatusVisible;

        /// <summary>
        /// It is true, if user action question part is visible
        /// </summary>
        private bool userActionQuestionVisible;

        /// <summary>
        /// Show the create redundancy command.
        /// </summary>
        private ICommand createRedundancyCommand;

        /// <summary>
        /// Delete redundancy command.
        /// </summary>
        private ICommand deleteRedundancyCommand;

        /// <summary>
        /// Save redundancy command.
        /// </summary>
        private ICommand saveRedundancyCommand;

        /// <summary>
        /// Start redundancy command.
        /// </summary>
        private ICommand startRedundancyCommand;

        /// <summary>
        /// Stop redundancy command.
        /// </summary>
        private ICommand stopRedundancyCommand;

        /// <summary>
        /// Switch over redundancy command.
        /// </summary>
        private ICommand switchOverRedundancyCommand;

        /// <summary>
        /// Switch over redundancy command from the gui view.
        /// </summary>
        private ICommand guiSwitchOverRedundancyCommand;

        /// <summary>
        /// Dual access (2 wires)
        /// </summary>
        private ICommand dualAccessCommand;

        /// <summary>
        /// User server selection during problems command.
        /// </summary>
        private ICommand userActionCommand;

        /// <summary>
        /// The edge representation for the redundant xtran ip address (master)
        /// </summary>
        private IEdge redundantXtranSourceEdgeView;

        /// <summary>
        /// The edge representation for the redundant xtran ip address (redundant)
        /// </summary>
        private IEdge redundantXtranTargetEdgeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="BootDaemonVM"/> class.
        /// </summary>
        /// <param name="mainFactory">Gui factory structure</param>
        /// <param name="appInterface">Interface for gui-controls</param>
        public BootDaemonVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            // The type has to be set before the log line below, which prints it.
            this.MiniAppType = Enum_MiniApp.MiniApp_BootDaemon;

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "MiniAppVM constructor {0}", this.MiniAppType);

            // Both collections must exist before any drawing or status update. InitGraphModel, the
            // can-execute getters and UpdateMasterStatus all read DaemonStatus without a null
            // check.
            this.DaemonStatus = new ObservableCollection<ServerStatusModel>();
            this.RedundantStats = new ObservableCollection<RedundantStatus>();

            // Styles go first because every Draw method reads the style fields, and the graph-done
            // event below can start a draw.
            this.InitStyles();

            // This overrides the field initializer: the graph row takes one star and the status
            // table row is zero pixels high. The table stays hidden until
            // VisibleRedundantStatus(true) resizes the rows.
            this.checkGraphRow = new GridLength(1, GridUnitType.Star);
            this.checkRedundantStatusRow = new GridLength(0, GridUnitType.Pixel);

            this.MyGraphBase = new GraphDefaultVM(false, false);
            // Each time the graph base reports its model is ready, the whole graph is rebuilt from
            // the latest ping through InitGraphModel.
            this.MyGraphBase.InitGraphModelDone += delegate(object sender, EventArgs args)
            {
                this.InitGraphModel();
            };
            this.MyGraphBase.SameGraphControlOnReload = true;
        }

        /// <summary>
        /// Gets the mini app interface (Contains all information about the MiniApp graph).
        /// </summary>
        public IMyGraphBase MyGraphBase { get; private set; }

        /// <summary>
        /// Gets or sets the daemon status
        /// </summary>
        public ObservableCollection<ServerStatusModel> DaemonStatus { get; set; }

        /// <summary>
        /// Gets or sets the redundant status
        /// </summary>
        public ObservableCollection<RedundantStatus> RedundantStats { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether view server status
        /// </summary>
        public bool ServerStatusVisible
        {
            get
            {
                return this.serverStatusVisible;
            }

            set
            {
                // PropertyChanged is raised on every set, even when the value does not change.
                // VisibleRedundantStatus sets this to false and then possibly to true in the same
                // call, so bindings can see both values.
                this.serverStatusVisible = value;
                this.OnPropertyChanged("ServerStatusVisible");
            }
        }

        /// <summary>
        /// Gets the server status to start and stop selected server
        /// </summary>
        public ServerStatus ServerStatus
        {
            get
            {
                // Holds the last status stored by UpdateStatus and is null until the first ping or
                // dashboard event. UpdateStatus assigns it on the caller's thread before
                // dispatching, so it can be replaced from a worker thread.
                return this.serverStatus;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a user question is visible
        /// </summary>
        public bool UserActionQuestionVisible
        {
            get
            {
                return this.userActionQuestionVisible;
            }

            set
            {
                this.userActionQuestionVisible = value;
                this.OnPropertyChanged("UserActionQuestionVisible");
            }
        }

        /// <summary>
        /// Gets or sets user questions that show the user what he/she can do
        /// </summary>
        public string UserActionQuestion
        {
            get
            {
                return this.userActionQuestion;
            }

            set
            {
                this.userActionQuestion = value;
                this.OnPropertyChanged("UserActionQuestion");
            }
        }

        /// <summary>
        /// Gets or sets master or redundant selection to start server
        /// </summary>
        public int MasterRedundantSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether stopping servers ...
        /// </summary>
        public bool StoppingServers { get; set; }

        /// <summary>
        /// Gets or sets the grid row to use greather heigth for graph render control (when redundant status is not visible)
        /// </summary>
        public GridLength CheckGraphRow
        {
            get
            {
                return this.checkGraphRow;
            }

            set
            {
                this.checkGraphRow = value;
                this.OnPropertyChanged("CheckGraphRow");
            }
        }

        /// <summary>
        /// Gets or sets the grid row to use greather heigth for redundant status (when graphcontrol is not important)
        /// </summary>
        public GridLength CheckRedundantStatusRow
        {
            get
            {
                return this.checkRedundantStatusRow;
            }

            set
            {
                this.checkRedundantStatusRow = value;
                this.OnPropertyChanged("CheckRedundantStatusRow");
            }
        }

        /// <summary>
        /// Gets start the full boot daemon setup command.
        /// </summary>
        public ICommand StartCommand
        {
            get
            {
                // The command is created once on first access. The can-execute lambda reads
                // CanStart each time the command is queried, so enabling follows the static server
                // flags and the login state.
                if (this.startCommand == null)
                {
                    this.startCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.Start();
                        },
                        (object param) => this.CanStart);
                }

                return this.startCommand;
            }
        }

        /// <summary>
        /// Gets stop the full boot daemon setup command
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                if (this.stopCommand == null)
                {
                    this.stopCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.Stop();
                        },
                        (object param) => this.CanStop);
                }

                return this.stopCommand;
            }
        }

        /// <summary>
        /// Gets set the remote setup command
        /// </summary>
        public ICommand RemoteSetupCommand
        {
            get
            {
                if (this.remoteSetupCommand == null)
                {
                    this.remoteSetupCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.RemoteSetup();
                        },
                        (object param) => this.CanRemoteSetup);
                }

                return this.remoteSetupCommand;
            }
        }

        /// <summary>
        /// Gets show the remote node access list setup command
        /// </summary>
        public ICommand RemoteNodeAccessCommand
        {
            get
            {
                if (this.remoteNodeAccessCommand == null)
                {
                    this.remoteNodeAccessCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.RemoteNodeAccessSetup();
                        },
                        (object param) => this.CanRemoteNodeAccessSetup);
                }

                return this.remoteNodeAccessCommand;
            }
        }

        /// <summary>
        /// Gets the show the create redundancy command
        /// </summary>
        public ICommand CreateRedundancyCommand
        {
            get
            {
                if (this.createRedundancyCommand == null)
                {
                    this.createRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.CreateRedundancy();
                        },
                        (object param) => this.CanCreateRedundancy);
                }

                return this.createRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether create redundancy is available
        /// </summary>
        private bool CanCreateRedundancy
        {
            get
            {
                // Creation is offered only once a status has been received and it reports
                // NotConfigured. Before the first ping, serverStatus is null and the command stays
                // disabled.
                return this.serverStatus != null && this.serverStatus.Status == Status.NotConfigured;
            }
        }

        /// <summary>
        /// Gets the delete redundancy command
        /// </summary>
        public ICommand DeleteRedundancyCommand
        {
            get
            {
                if (this.deleteRedundancyCommand == null)
                {
                    this.deleteRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.DeleteRedundancy();
                        },
                        (object param) => this.CanDeleteRedundancy);
                }

                return this.deleteRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether delete redundancy is available
        /// </summary>
        private bool CanDeleteRedundancy
        {
            get
            {
                // A remote GUI whose single top-level status has no children has nothing drawn;
                // InitGraphModel returns early in the same case. Every redundancy command refuses
                // that state. Example: RemoteGui true, DaemonStatus = [top entry with zero
                // Children], so the result is false.
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                if (this.serverStatus == null)
                {
                    return false;
                }

                // An Unknown status blocks deletion, the same as no status at all.
                if (this.serverStatus.Status == Status.Unknown)
                {
                    return false;
                }

                // Any known, configured state such as running or stopped allows deletion.
                return this.serverStatus.Status != Status.NotConfigured;
            }
        }

        /// <summary>
        /// Gets the save redundancy command
        /// </summary>
        public ICommand SaveRedundancyCommand
        {
            get
            {
                if (this.saveRedundancyCommand == null)
                {
                    this.saveRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.SaveRedundancy();
                        },
                        (object param) => this.CanSaveRedundancy);
                }

                return this.saveRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether save redundancy is available
        /// </summary>
        private bool CanSaveRedundancy
        {
            get
            {
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                if (this.serverStatus == null || this.serverStatus.Status == Status.Unknown)
                {
                    return false;
                }

                // The address check also fails while the redundant labels do not exist, so saving
                // is unavailable until DrawRedundantGraph has created them.
                return this.CheckIpAddressNotEmpty();
            }
        }

        /// <summary>
        /// Gets the start redundancy command
        /// </summary>
        public ICommand StartRedundancyCommand
        {
            get
            {
                if (this.startRedundancyCommand == null)
                {
                    this.startRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.StartRedundancy();
                        },
                        (object param) => this.CanStartRedundancy);
                }

                return this.startRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether start redundancy is available
        /// </summary>
        private bool CanStartRedundancy
        {
            get
            {
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                // Only the first DaemonStatus entry is checked. It is the single top-level entry
                // that UpdateMasterStatus maintains.
                if (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status == Status.NotConfigured)
                {
                    return false;
                }

                if (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status == Status.Unknown)
                {
                    return false;
                }

                // A start that is still running on the background worker keeps the busy flag set,
                // which stops a second start.
                return !this.BusyIndicatorIsBusy;
            }
        }

        /// <summary>
        /// Gets the stop redundancy command
        /// </summary>
        public ICommand StopRedundancyCommand
        {
            get
            {
                if (this.stopRedundancyCommand == null)
                {
                    this.stopRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.StopRedundancy();
                        },
                        (object param) => this.CanStopRedundancy);
                }

                return this.stopRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether stop redundancy is available
        /// </summary>
        private bool CanStopRedundancy
        {
            get
            {
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                if (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status == Status.NotConfigured)
                {
                    return false;
                }

                // When DaemonStatus is empty, neither check above applies and stopping is allowed.
                return true;
            }
        }

        /// <summary>
        /// Gets the switch over redundancy command
        /// </summary>
        public ICommand SwitchOverRedundancyCommand
        {
            get
            {
                if (this.switchOverRedundancyCommand == null)
                {
                    this.switchOverRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.SwitchOverRedundancy();
                        },
                        (object param) => this.CanSwitchOverRedundancy);
                }

                return this.switchOverRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether switch over redundancy is available
        /// </summary>
        private bool CanSwitchOverRedundancy
        {
            get
            {
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                // Switch-over is offered only when the top-level status is Unknown, or when no
                // status has arrived yet and DaemonStatus is empty. Every other state returns
                // false.
                if (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status != Status.Unknown)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the switch over redundancy command from the gui view
        /// </summary>
        public ICommand GuiSwitchOverRedundancyCommand
        {
            get
            {
                if (this.guiSwitchOverRedundancyCommand == null)
                {
                    this.guiSwitchOverRedundancyCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.QuestionGuiSwitchOverRedundancy();
                        },
                        (object param) => this.CanGuiSwitchOverRedundancy);
                }

                return this.guiSwitchOverRedundancyCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gui switch over redundancy is available
        /// </summary>
        private bool CanGuiSwitchOverRedundancy
        {
            get
            {
                if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                    && this.DaemonStatus[0].Children.Count == 0)
                {
                    return false;
                }

                if (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status != Status.Unknown)
                {
                    return false;
                }

                // Unlike the server-side switch-over, this one also requires the GUI to run as a
                // remote GUI.
                return this.CanRemoteSetup;
            }
        }

        /// <summary>
        /// Gets dual access (2 wires)
        /// </summary>
        public ICommand DualAccessCommand
        {
            get
            {
                if (this.dualAccessCommand == null)
                {
                    // No can-execute is given, so the command is always enabled. DualAccess gets
                    // the command parameter and treats anything that is not a TextLabelTag as
                    // unchecked.
                    this.dualAccessCommand = new RelayCommand<object>(
                        (object param) =>
                        {
                            this.DualAccess(param);
                        });
                }

                return this.dualAccessCommand;
            }
        }

        /// <summary>
        /// Gets user server selection during problems command
        /// </summary>
        public ICommand UserActionCommand
        {
            get
            {
                // The command is created lazily with ??=-style assignment. Being parameterless,
                // its execute and can-execute delegates take no argument.
                return this.userActionCommand ?? (this.userActionCommand = new RelayCommand(
                   () =>
                     {
                         this.UserAction();
                     },
                   () => this.CanUserAction));
            }
        }

        /// <summary>   
        /// Gets a value indicating whether a user action can be executed.   
        /// </summary>    
        private bool CanUserAction
        {
            get
            {
                // The same busy flag that UserAction sets blocks a second server selection while
                // one is still in progress.
                return !this.BusyIndicatorIsBusy;
            }
        }

        /// <summary>
        /// Load the boot daemon view: configure interaction, register for status changes and draw the graph.
        /// </summary>
        /// <param name="alreadyLoaded">true, if already loaded</param>
        /// <returns>always true</returns>
        protected override bool Load(bool alreadyLoaded)
        {
            // A reload skips setup, so the dashboard subscription below is added only once per
            // load of this view model.
            if (alreadyLoaded)
            {
                return true;
            }

            this.ConfigureInteraction();

            // UpdateStatus is hooked to the dashboard's status event, so status changes pushed by
            // the dashboard reach this view without pinging.
            DashBoardVM dashBoardVM = this.AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
            if (dashBoardVM != null)
            {
                dashBoardVM.ServerStatusChangeEvent += this.UpdateStatus;
            }

            // InitGraphModel pings by itself before drawing. The ping that follows refreshes
            // status and graph colours once the graph exists.
            this.InitGraphModel();

            this.PingMasterDaemon();

            return true;
        }
        
        protected override void OnDispose()
        {
            try
            {
                // Exceptions from base disposal are logged with the concrete type name and
                // swallowed, so disposal never throws from here.
                base.OnDispose();
            }
            catch (Exception exception)
            {
                Logging.Write(
                    KnownTracer.GUI,
                    TracingLevel.Error,
                    "OnDispose {0}: {1}",
                    this.GetType().Name,
                    exception.ToString());
            }
        }

        /// <summary>
        /// Create graph layout and style
        /// </summary>
        private void InitGraphModel()
        {
            // Pinging first makes DaemonStatus and serverStatus current before the checks below
            // decide what to draw.
            this.PingMasterDaemon();

            this.RemoveGraphModel();
            // A remote GUI with no child statuses ends with an empty graph. The redundancy
            // commands are disabled in the same state.
            if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                && this.DaemonStatus[0].Children.Count == 0)
            {
                return;
            }

            this.DrawNonRedundantGraph();

            // The status table is hidden first and shown again only if the redundant part is drawn
            // below.
            this.VisibleRedundantStatus(false);

            // With a null status, as when the ping gave nothing, or with NotConfigured, only the
            // master side is drawn and the table stays hidden.
            if (this.serverStatus != null && this.serverStatus.Status != Status.NotConfigured)
            {
                this.DrawRedundantGraph();

                this.FillGraph();

                this.VisibleRedundantStatus(true);
            }

            this.DrawRemoteGuiConnection();

            this.UpdateGraphStatus();
        }

        /// <summary>
        /// Init all styles. Graph rendering, text label rendering, edge rendering!
        /// </summary>
        private void InitStyles()
        {
            // White three-pixel lines with smoothing 50 are shared by the xtran, LAN and backup
            // xtran edges.
            this.xtranEdgeStyle = new PolylineEdgeStyle(new System.Windows.Media.Pen(System.Windows.Media.Brushes.White, 3)) { Smoothing = 50 };

            this.commonLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 12, System.Windows.Media.Brushes.Black);

            // A red bold 40-point style for the "X" labels that DrawRedundantGraph puts on the LAN
            // edge and the cloud. UpdateGraphStatus switches those labels through
            // ElementExtraHighlight on their tags.
            this.redCrossLabelStyle = new MyInvLabelStyle(
                    new SimpleLabelStyle(
                        new System.Windows.Media.Typeface(
                            new System.Windows.Media.FontFamily("Arial"),
                            System.Windows.FontStyles.Normal,
                            System.Windows.FontWeights.Bold,
                            System.Windows.FontStretches.Normal),
                        40,
                        System.Windows.Media.Brushes.Red));

            // Each label style is a XAML template found by its key: editable addresses, read-only
            // addresses and the dual-access check box.
            this.myIpEditStyle = new MyXamlLabelStyle("IpEditTemplate");
            this.myIpLabelStyle = new MyXamlLabelStyle("IpLabelTemplate");
            this.myCheckboxLabelStyle = new MyXamlLabelStyle("CheckBoxLabelTemplate");

            double arrowSpacing = 20.0;
            double lineThickness = 5;
            // Edges to the local GUI get an empty arrow every 20 units. Edges to a remote GUI use
            // the same 5-pixel white line without an arrow.
            this.guiLocalEdgeStyle = new MyEdgeStyle(System.Windows.Media.Brushes.White, new MyEmptyArrow(arrowSpacing), lineThickness);

            lineThickness = 5;
            this.guiEdgeStyle = new MyEdgeStyle(System.Windows.Media.Brushes.White, DefaultArrow.None, lineThickness);
          
            this.statusToBrushConverter = new StatusToBrushConverter();
        }

        /// <summary>
        /// Create redundancy
        /// </summary>
        private void CreateRedundancy()
        {
            // default!
            MethodResult result;
            // The same literal address is sent for all three fields. FillGraph later loads
            // whatever the server stored into the labels, where the user can edit it and save it
            // with SaveRedundancy.
            IPAddresses newIpAddresses = new IPAddresses() { DCNIpAddress = "1.2.3.4", LANIpAddress = "1.2.3.4", NodeIpAddress = "1.2.3.4" };
            Statics.IWCF_MBD.ConfigureRedundantBootDaemon(newIpAddresses, Statics.UserCookie, out result);

            // On failure the graph is left as it was and only a translated message with the result
            // text is shown.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Create Redundancy Failure {0}", result.ToString());
                DevExpress.Xpf.Core.DXMessageBox.Show(
                    GuiTranslation.Translate("ConfigureRedundancyFailed: ") + result.ToString(),
                    GuiTranslation.Translate("Failure"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            // Only the first warning is displayed. Success without warnings is just logged.
            if (result.HasWarnings)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                        GuiTranslation.Translate(result.Warnings[0].ErrorText),
                        GuiTranslation.Translate("Warning"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Information);
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Create Redundancy Success");
            }

            // The graph is rebuilt in full with the redundant part, regardless of serverStatus,
            // which is not refreshed here. FillGraph then reads the addresses that were just
            // configured.
            this.RemoveGraphModel();
            this.DrawNonRedundantGraph();
            this.DrawRedundantGraph();
            this.DrawRemoteGuiConnection();

            this.FillGraph();
            this.VisibleRedundantStatus(true);
            this.UpdateGraphStatus();
        }

        /// <summary>
        /// Delete redundancy after user confirmation
        /// </summary>
        private void DeleteRedundancy()
        {
            // The server call runs only after the user confirms with OK. Cancel returns without
            // any change.
            if (DevExpress.Xpf.Core.DXMessageBox.Show(
                    GuiTranslation.Translate("BDDeleteRedundantText", ModuleType.MainApp),
                    GuiTranslation.Translate("BDDeleteRedundantQuestion", ModuleType.MainApp),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                MethodResult result;
                Statics.IWCF_MBD.RemoveRedundantBootDaemon(Statics.UserCookie, out result);

                if (result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Remove Redundancy Success");
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Remove Redundancy Failure {0}", result.ToString());

                    DevExpress.Xpf.Core.DXMessageBox.Show(
                        GuiTranslation.Translate("RemoveRedundancyFailed: ") + result.ToString(),
                        GuiTranslation.Translate("Failure"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    // A failed removal leaves the existing graph, including the redundant node, in
                    // place.
                    return;
                }

                // The graph is rebuilt without the redundant node and the table is hidden.
                // UpdateGraphStatus is not called, so the new master node has no status colour
                // until the next status update.
                this.RemoveGraphModel();
                this.VisibleRedundantStatus(false);
                this.DrawNonRedundantGraph();
                this.DrawRemoteGuiConnection();
            }
        }

        /// <summary>
        /// Remove graph from diagrammer and reset all igraphmodeltag variabels to null!
        /// </summary>
        private void RemoveGraphModel()
        {
            this.MyGraphBase.RemoveGraphModel();

            // The registry entries are removed before the new mappers are added under the same
            // names, so each name always refers to the current map.
            this.MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("AllNodesInServerMiniApp");
            this.nodeMapper = new DictionaryMapper<INode, ModelItemTag>();
            this.MyGraphBase.ItsGraphVM.MapperRegistry.AddMapper("AllNodesInServerMiniApp", this.nodeMapper);

            this.MyGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("AllEdgesInServerMiniApp");
            this.edgeMapper = new DictionaryMapper<IEdge, ModelItemTag>();
            this.MyGraphBase.ItsGraphVM.MapperRegistry.AddMapper("AllEdgesInServerMiniApp", this.edgeMapper);

            // Nulling these makes the null checks in FillGraph, CheckIpAddressNotEmpty,
            // UpdateGraphStatus and RemoteSetup treat the graph as not drawn. xtranSourceEdgeView,
            // xtranTargetEdgeView and dualAccessLabelTag are not reset here; the next draw
            // overwrites them.
            this.masterNodeView = null;
            this.redNodeView = null;
            this.cloudNodeView = null;
            this.lanEdgeView = null;
            this.redundantXtranSourceEdgeView = null;
            this.redundantXtranTargetEdgeView = null;

            this.notReachableLanLabel = null;
            this.notReachableXtranLabel = null;

            this.masterXtranLabelTag = null;
            this.redundantXtranLabelTag = null;
            this.masterLanLabelTag = null;
            this.redundantLanLabelTag = null;
            this.masterXtranNodeLabelTag = null;
            this.redundantXtranNodeLabelTag = null;
            this.backupMasterXtranLabelTag = null;
            this.backupRedundantXtranLabelTag = null;
            this.backupMasterXtranNodeLabelTag = null;
            this.backupRedundantXtranNodeLabelTag = null;
            this.masterNodeTag = null;
            this.redundantNodeTag = null;

            this.guiNodeView = null;
            this.guiMasterEdgeView = null;
            this.guiRedundantEdgeView = null;
        }

        /// <summary>
        /// Save the redundancy ip addresses
        /// </summary>
        private void SaveRedundancy()
        {
            MethodResult result;
            // The master addresses come straight from the edge labels. This needs the redundant
            // graph to be drawn, which the command's can-execute enforces through
            // CheckIpAddressNotEmpty.
            IPAddresses masterIpAddresses = new IPAddresses()
            {
                DCNIpAddress = this.masterXtranLabelTag.Text,
                LANIpAddress = this.masterLanLabelTag.Text,
                NodeIpAddress = this.masterXtranNodeLabelTag.Text,
            };

            // check if value was set more than once ...
            masterIpAddresses.BackupDCNIpAddress = this.backupMasterXtranLabelTag != null ? this.backupMasterXtranLabelTag.Text : string.Empty;
            // The backup tags are null while dual access is off, because DrawDualAccess(false)
            // clears them. The backups are then sent as empty strings.
            masterIpAddresses.BackupNodeIpAddress = this.backupMasterXtranNodeLabelTag != null ? this.backupMasterXtranNodeLabelTag.Text : string.Empty;

            IPAddresses redundantIpAddresses = new IPAddresses()
            {
                DCNIpAddress = this.redundantXtranLabelTag.Text,
                LANIpAddress = this.redundantLanLabelTag.Text,
                NodeIpAddress = this.redundantXtranNodeLabelTag.Text,
            };

            // check if value was set more than once ...
            redundantIpAddresses.BackupDCNIpAddress = this.backupRedundantXtranLabelTag != null ? this.backupRedundantXtranLabelTag.Text : string.Empty;
            redundantIpAddresses.BackupNodeIpAddress = this.backupRedundantXtranNodeLabelTag != null ? this.backupRedundantXtranNodeLabelTag.Text : string.Empty;

            // The master is sent first with the flag true, and the redundant side follows with
            // false.
            Statics.IWCF_MBD.ChangeRedundancyIPAddresses(true, masterIpAddresses, Statics.UserCookie, out result);

            // If the master update fails, the redundant update is not sent. FillGraph reloads the
            // server's values into the labels, replacing the user's unsaved edits.
            if (!result.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                        result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText),
                        GuiTranslation.Translate("TitleActionFailed"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                this.FillGraph();
                return;
            }

            // If this second call fails, the master change from the first call is already stored
            // on the server.
            Statics.IWCF_MBD.ChangeRedundancyIPAddresses(false, redundantIpAddresses, Statics.UserCookie, out result);

            if (!result.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                        result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText),
                        GuiTranslation.Translate("TitleActionFailed"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                this.FillGraph();
                return;
            }
        }

        /// <summary>
        /// Start redundancy
        /// </summary>
        private void StartRedundancy()
        {
            // Starting needs all primary addresses filled in. The same check gates the save
            // command.
            if (!this.CheckIpAddressNotEmpty())
            {
                // empty Ip Address found!
                DevExpress.Xpf.Core.DXMessageBox.Show(
                       GuiTranslation.Translate("StartRedundancyInvalidIpAddress", ModuleType.MainApp),
                       GuiTranslation.Translate("Failure"),
                       MessageBoxButton.OK,
                       MessageBoxImage.Error);
                return;
            }

            // A label still in edit mode holds text that may not be saved, so the user is asked to
            // save first. The backup labels are not checked.
            if (this.masterLanLabelTag.InEditMode ||
                this.masterXtranLabelTag.InEditMode ||
                this.masterXtranNodeLabelTag.InEditMode ||
                this.redundantLanLabelTag.InEditMode ||
                this.redundantXtranLabelTag.InEditMode ||
                this.redundantXtranNodeLabelTag.InEditMode)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                       GuiTranslation.Translate("StartRedundancySaveIpAddress", ModuleType.MainApp),
                       GuiTranslation.Translate("Failure"),
                       MessageBoxButton.OK,
                       MessageBoxImage.Error);
                return;
            }

            // The busy flag also disables StartRedundancyCommand and UserActionCommand until the
            // worker completes.
            this.BusyIndicatorBusyContent = GuiTranslation.Translate("BDStartRedundancyWait", ModuleType.MainApp);
            this.BusyIndicatorIsBusy = true;

            // A new worker is created on each start. Because it is started from the UI thread, its
            // completion handler runs back on the UI thread.
            BackgroundWorker bgWorkerStartRedundancy = new BackgroundWorker();
            bgWorkerStartRedundancy.DoWork += this.BgWorkerStartRedundancy_DoWork;
            bgWorkerStartRedundancy.RunWorkerCompleted += this.BgWorkerStartRedundancy_RunWorkerCompleted;
            bgWorkerStartRedundancy.RunWorkerAsync();
        }

        /// <summary>
        /// Do work: Start redundancy: Start master
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void BgWorkerStartRedundancy_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult result;
            // Runs on a worker thread and touches no UI. The result travels to the completion
            // handler through e.Result.
            Statics.IWCF_MBD.StartRedundancy(Statics.UserCookie, out result);

            e.Result = result;
        }

        /// <summary>
        /// Run Worker Completed: Start redundancy: Start master
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void BgWorkerStartRedundancy_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The busy state is cleared first, whatever the outcome, so the commands are enabled
            // again.
            this.BusyIndicatorBusyContent = string.Empty;
            this.BusyIndicatorIsBusy = false;

            // A result that is not a MethodResult gives null, and then nothing further happens.
            MethodResult result = e.Result as MethodResult;

            if (result != null)
            {
                if (result.Success)
                {
                    // A successful start locks all address labels and the dual-access box against
                    // editing. StopRedundancy enables them again.
                    this.masterLanLabelTag.IsEnabled = false;
                    this.masterXtranLabelTag.IsEnabled = false;
                    this.masterXtranNodeLabelTag.IsEnabled = false;
                    this.dualAccessLabelTag.IsEnabled = false;
                    // The backup tags exist only while dual access is checked, which is why each
                    // backup group is guarded.
                    if (this.dualAccessLabelTag.CheckBoxLabelIsChecked)
                    {
                        this.backupMasterXtranLabelTag.IsEnabled = false;
                        this.backupMasterXtranNodeLabelTag.IsEnabled = false;
                    }

                    this.redundantLanLabelTag.IsEnabled = false;
                    this.redundantXtranLabelTag.IsEnabled = false;
                    this.redundantXtranNodeLabelTag.IsEnabled = false;
                    if (this.dualAccessLabelTag.CheckBoxLabelIsChecked)
                    {
                        this.backupRedundantXtranLabelTag.IsEnabled = false;
                        this.backupRedundantXtranNodeLabelTag.IsEnabled = false;
                    }

                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Start Redundancy Success");
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Start Redundancy Failure {0}", result.ToString());

                    // The first error code is shown above the full multi-line result.
                    DevExpress.Xpf.Core.DXMessageBox.Show(
                            result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + result.ToMultiLineString(),
                            GuiTranslation.Translate("TitleActionFailed"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Stop redundancy
        /// </summary>
        private void StopRedundancy()
        {
            MethodResult result;
            // This runs synchronously on the UI thread, unlike StartRedundancy.
            Statics.IWCF_MBD.StopRedundancy(Statics.UserCookie, out result);

            if (result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Stop Redundancy Success");
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Stop Redundancy Failure {0}", result.ToString());

                DevExpress.Xpf.Core.DXMessageBox.Show(
                        result.ToMultiLineString(),
                        GuiTranslation.Translate("Failure"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                return;
            }

            // The labels are unlocked only when all primary addresses are present. Otherwise they
            // stay disabled even though the stop succeeded.
            if (!this.CheckIpAddressNotEmpty())
            {
                return;
            }

            this.masterLanLabelTag.IsEnabled = true;
            this.masterXtranLabelTag.IsEnabled = true;
            this.masterXtranNodeLabelTag.IsEnabled = true;
            this.dualAccessLabelTag.IsEnabled = true;
            if (this.dualAccessLabelTag.CheckBoxLabelIsChecked)
            {
                this.backupMasterXtranLabelTag.IsEnabled = true;
                this.backupMasterXtranNodeLabelTag.IsEnabled = true;
            }

            this.redundantLanLabelTag.IsEnabled = true;
            this.redundantXtranLabelTag.IsEnabled = true;
            this.redundantXtranNodeLabelTag.IsEnabled = true;
            if (this.dualAccessLabelTag.CheckBoxLabelIsChecked)
            {
                this.backupRedundantXtranLabelTag.IsEnabled = true;
                this.backupRedundantXtranNodeLabelTag.IsEnabled = true;
            }
        }

        /// <summary>
        /// Switch over redundancy
        /// </summary>
        private void SwitchOverRedundancy()
        {
            MethodResult result;
            // A synchronous call. Success and failure each end in a message box, and the graph is
            // not redrawn here.
            Statics.IWCF_MBD.SwitchOver(Statics.UserCookie, out result);

            if (result.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                    GuiTranslation.Translate("BDSwitchOverRedundancySuccess", ModuleType.MainApp),
                    GuiTranslation.Translate("Success"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            else
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                    result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + result.ToMultiLineString(),
                    GuiTranslation.Translate("TitleActionFailed"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Ask whether the user is sure to switch over
        /// </summary>
        private void QuestionGuiSwitchOverRedundancy()
        {
            // The prompt names the daemon the GUI would move to. If the GUI is connected to the
            // master, the redundant label text goes into the message; otherwise the master label
            // text does.
            if (DevExpress.Xpf.Core.DXMessageBox.Show(
                    string.Format(GuiTranslation.Translate("BDGuiSwitchoverText", ModuleType.MainApp), this.isConnectedToMaster ? this.redundantTextLabel : this.masterTextLabel),
                    GuiTranslation.Translate("BDGuiSwitchoverQuestion", ModuleType.MainApp),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // A confirmed switch-over ends the GUI process after the settings are written.
                this.GuiSwitchOverRedundancy(true);
            }
        }

        /// <summary>
        /// Switch the gui connection over to the other boot daemon
        /// </summary>
        /// <param name="killGui">kill gui after close</param>
        private void GuiSwitchOverRedundancy(bool killGui = false)
        {
            // Without a redundant setup there is no second daemon to connect to, so only a warning
            // is shown.
            if (!Statics.IsRedundantSetupUsed)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                       GuiTranslation.Translate("BDGuiSwitchoverWarning", ModuleType.MainApp),
                       GuiTranslation.Translate("BDGuiSwitchoverQuestion", ModuleType.MainApp),
                       MessageBoxButton.OK,
                       MessageBoxImage.Warning);
                return;
            }

            // Only change if master available ...
            bool connectedToMaster = true;
            MethodResult result;
            if (this.DaemonStatus.Count > 0)
            {
                foreach (ServerStatusModel serverStatus in this.DaemonStatus[0].Children)
                {
                    if (serverStatus.RedundancySetup == RedundancySetup.Master)
                    {
                        connectedToMaster = false;
                    }
                }
            }

            // The shared settings file is written only under the named mutex, with a 10-second
            // wait. If the mutex is not acquired, nothing is written, but the logoff below still
            // happens.
            using (MutexHelper mutex = new MutexHelper(AppConfig.Mutex, 10000))
            {
                if (mutex.MutexAcquired)
                {
                    AppConfig appConfig = AppConfig.Load();
                    Dictionary<string, string> values = appConfig.GetAppSettings();

                    // always inverse status
                    values["ConnectedToMaster"] = connectedToMaster.ToString();

                    appConfig.UpdateAppSettings(values);
                    appConfig.Save();
                }
            }

            // close and logoff this user, save the tablelayout before login as other user!
            this.AppInterface.SaveUserIdForTableLayout();
            // The logoff result is not checked.
            Statics.IWCF_UM.LogOff(Statics.UserCookie, out result);

            if (killGui)
            {
                // This kills the current GUI process. It ends the GUI so that it comes back up
                // against the server chosen above.
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                // Without killing the process, all mini apps except these five are closed. The
                // dashboard is then reinitialised, and the one-shot handler below redraws once its
                // ping succeeds.
                DashBoardVM dashBoardVM = this.AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
                if (dashBoardVM != null)
                {
                    // Close miniapps
                    List<Enum_MiniApp> dontCloseMiniApp = new List<Enum_MiniApp>();
                    dontCloseMiniApp.Add(Enum_MiniApp.MiniApp_Database);
                    dontCloseMiniApp.Add(Enum_MiniApp.MiniApp_BootDaemon);
                    dontCloseMiniApp.Add(Enum_MiniApp.MiniApp_Help);
                    dontCloseMiniApp.Add(Enum_MiniApp.MiniApp_Addons);
                    dontCloseMiniApp.Add(Enum_MiniApp.MiniApp_Advanced);

                    this.AppInterface.CloseAllMiniApps(dontCloseMiniApp);

                    dashBoardVM.BootDaemonPingSuccess += this.DashBoardVM_BootDaemonPingSuccess;
                    dashBoardVM.InitializeDashboard();
                }
            }
        }

        /// <summary>
        /// Redraw the graph after the boot daemon ping succeeded
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void DashBoardVM_BootDaemonPingSuccess(object sender, EventArgs e)
        {
            DashBoardVM dashBoardVM = sender as DashBoardVM;
            if (dashBoardVM != null)
            {
                // The handler unsubscribes itself so it runs only once per GUI switch-over.
                dashBoardVM.BootDaemonPingSuccess -= this.DashBoardVM_BootDaemonPingSuccess;
            }

            // Clearing forces UpdateMasterStatus into the branch that adds a fresh top-level entry
            // for the new connection.
            this.DaemonStatus.Clear();
            MethodResult result = MethodResult.OK;
            // A failed ping leaves DaemonStatus empty. The graph is then drawn from the remaining
            // state.
            ServerStatus status = Statics.IWCF_MBD.PingStatus(out result);
            if (result.Success)
            {
                // UpdateMasterStatus is called directly, not through UpdateStatus, so the
                // serverStatus field read below still holds the previous status.
                this.UpdateMasterStatus(status);
            }

            this.RemoveGraphModel();
            if (this.CanRemoteSetup && this.DaemonStatus.Count == 1
                && this.DaemonStatus[0].Children.Count == 0)
            {
                return;
            }

            this.DrawNonRedundantGraph();

            // The redundant part is drawn and filled only when the stored status is configured.
            // Unlike InitGraphModel, the status table is not shown or hidden here.
            if (this.serverStatus.Status != Status.NotConfigured)
            {
                this.DrawRedundantGraph();
                this.FillGraph();
            }

            this.DrawRemoteGuiConnection();
            this.UpdateGraphStatus();
        }

        /// <summary>
        /// Show or hide the dual access structure
        /// </summary>
        /// <param name="param">check</param>
        private void DualAccess(object param)
        {
            // The parameter is expected to be the check-box label tag. For any other object isDual
            // stays false, and the dual edges are removed.
            TextLabelTag tmpParam = param as TextLabelTag;
            bool isDual = false;

            if (tmpParam != null)
            {
                isDual = tmpParam.CheckBoxLabelIsChecked;
            }

            // The edges and backup tags are created or removed first, so the fill or clear that
            // follows works on the right tags.
            this.DrawDualAccess(isDual);
            if (isDual)
            {
                // fill dual values
                this.FillDualAccess();
            }
            else
            {
                // clear values, if master and redundant setting available
                this.ClearDualAccess();
            }
        }

        /// <summary>
        /// Select master or redundant in problem state
        /// </summary>
        private void UserAction()
        {
            // The wait text depends on StoppingServers, which SetServerStatus sets according to
            // the question shown.
            this.BusyIndicatorBusyContent = this.StoppingServers ? GuiTranslation.Translate("BDUserActionStoppingServersWait", ModuleType.MainApp) : GuiTranslation.Translate("BDUserActionDataBaseWait", ModuleType.MainApp);
            this.BusyIndicatorIsBusy = true;

            BackgroundWorker bgWorkerUserAction = new BackgroundWorker();
            bgWorkerUserAction.DoWork += this.BgWorkerUserAction_DoWork;
            bgWorkerUserAction.RunWorkerCompleted += this.BgWorkerUserAction_RunWorkerCompleted;
            bgWorkerUserAction.RunWorkerAsync();
        }

        /// <summary>
        /// Do work: select master or redundant in problem state
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void BgWorkerUserAction_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult result = MethodResult.OK;
            // MasterRedundantSelection 1 passes false, and any other value, 0 included, passes
            // true.
            Statics.IWCF_MBD.SelectActiveServer(this.MasterRedundantSelection == 1 ? false : true, Statics.UserCookie, out result);

            e.Result = result;
        }

        /// <summary>
        /// RunWorker completed: select master or redundant in problem state
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void BgWorkerUserAction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.BusyIndicatorBusyContent = string.Empty;
            this.BusyIndicatorIsBusy = false;

            MethodResult result = e.Result as MethodResult;

            if (result != null)
            {
                // The result goes to ShowError whether or not the call succeeded.
                ShowError showError = new ShowError(result, string.Empty);
                showError.Show(true);
            }
        }

        /// <summary>
        /// <para>
        /// Configure the interactions.
        /// This is where the default behavior gets set, so that the
        /// view can react and understand these differnet modes.
        /// </para>
        /// </summary>
        private void ConfigureInteraction()
        {
            this.MyGraphBase.ViewIsChecked = true;
        }

        /// <summary>
        /// Create master and xtran node and edge structure
        /// </summary>
        private void DrawNonRedundantGraph()
        {
            // The master node is a 100x100 box at (0,300). Its tag is kept in masterNodeTag so
            // UpdateGraph can colour it by status.
            this.masterNodeTag = new ModelItemTag("MasterBD");
            this.masterNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(0, 300, 100, 100), MyStyles.BootDeamonNodeStyle(), this.masterNodeTag);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.masterNodeView, ExteriorLabelModel.North, this.commonLabelStyle, this.masterTextLabel);

            // The cloud node sits xMargin (450) units to the right of the master, on the same row.
            this.cloudNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(this.xMargin, 300, 100, 100), MyStyles.CloudNodeStyle());
            // The XTRAN caption sits inside the cloud, near its bottom, inset by 15 units.
            InteriorLabelModel ilm = new InteriorLabelModel { Insets = new InsetsD(15) };
            this.MyGraphBase.ItsGraphVM.AddLabel(this.cloudNodeView, ilm.CreateParameter(InteriorLabelModel.Position.South), this.commonLabelStyle, GuiTranslation.Translate("XTRAN", ModuleType.MainApp));

            // This master-to-cloud edge carries the master's DCN and node address labels once
            // DrawRedundantGraph runs.
            this.xtranSourceEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.masterNodeView, this.cloudNodeView, this.xtranEdgeStyle);
            this.edgeMapper[this.xtranSourceEdgeView] = new ModelItemTag("XtranSourceEdge");

            // check last state !
            if (!this.CanRemoteSetup)
            {
                var guiMasterEdge = new ModelItemTag("GuiMasterEdge");

                // remote gui is local gui!
                if (this.DaemonStatus.Count > 0)
                {
                    // it is sorted master, redundant (index0 = master)
                    foreach (ServerStatusModel status in this.DaemonStatus[0].Children)
                    {
                        if (status.RedundancySetup == RedundancySetup.Master)
                        {
                            guiMasterEdge.ElementExtraHighlight = true;
                            guiMasterEdge.ExtraHighlightBrush = System.Windows.Media.Brushes.Green;
                            this.guiNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(0, 100, 100, 100), MyStyles.GuiNodeStyle());
                            this.guiMasterEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.masterNodeView, this.guiNodeView, this.guiLocalEdgeStyle, guiMasterEdge);
                        }
                    }
                }
            }

            // The view is fitted only once a graph control exists, since this can run before the
            // control is created.
            if (this.MyGraphBase.ItsGraphControl != null)
            {
                this.MyGraphBase.ItsGraphControl.FitGraphBounds();
            }
        }

        /// <summary>
        /// Create master, xtran and redundant node and edge structure
        /// </summary>
        private void DrawRedundantGraph()
        {
            this.redundantNodeTag = new ModelItemTag("RedundantBD");
            // The redundant node mirrors the master at x = 2 × 450 = 900. It gets its own tag for
            // status colouring.
            this.redNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(this.xMargin * 2, 300, 100, 100), MyStyles.BootDeamonNodeStyle(), this.redundantNodeTag);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.redNodeView, ExteriorLabelModel.North, this.commonLabelStyle, this.redundantTextLabel);

            // check last state !
            if (!this.CanRemoteSetup)
            {
                // For a local GUI connected to the redundant daemon, the GUI node goes above the
                // redundant node at (900,100) with a green edge. This overwrites any GUI node set
                // by DrawNonRedundantGraph.
                var guiRedEdge = new ModelItemTag("GuiRedEdge");

                // remote gui is local gui!
                if (this.DaemonStatus.Count > 0)
                {
                    // it is sorted master, redundant (index1 = redundant)
                    foreach (ServerStatusModel status in this.DaemonStatus[0].Children)
                    {
                        if (status.RedundancySetup == RedundancySetup.Redundant)
                        {
                            guiRedEdge.ElementExtraHighlight = true;
                            guiRedEdge.ExtraHighlightBrush = System.Windows.Media.Brushes.Green;
                            this.guiNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(this.xMargin * 2, 100, 100, 100), MyStyles.GuiNodeStyle());
                            this.guiRedundantEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.redNodeView, this.guiNodeView, this.guiLocalEdgeStyle, guiRedEdge);
                        }
                    }
                }
            }

            // The cloud-to-redundant edge completes the path master, xtran, redundant. The
            // redundant side's xtran labels hang on this edge.
            this.xtranTargetEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.cloudNodeView, this.redNodeView, this.xtranEdgeStyle);
            this.edgeMapper[this.xtranTargetEdgeView] = new ModelItemTag("XtranTargetEdge");

            // The LAN edge runs under both nodes. Bends at (50,500) and (950,500) sit under the
            // node centres (50 and 900+50) and below their bottom edge at y 400, forming a U
            // shape.
            this.lanEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.masterNodeView, this.redNodeView, this.xtranEdgeStyle);
            this.MyGraphBase.ItsGraphVM.AddBend(this.lanEdgeView, 0, new PointD(50, 500));
            this.MyGraphBase.ItsGraphVM.AddBend(this.lanEdgeView, 1, new PointD(this.xMargin * 2 + 50, 500));

            // While the top-level status is Unknown, every label tag below is created with false
            // as its second argument, and with true otherwise.
            bool changeInvisible = (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status == Status.Unknown);
            // The master DCN address sits at the master end of the master-to-cloud edge. The
            // master node address sits at the cloud end. Every editable tag is bound to
            // SaveRedundancyCommand.
            this.masterXtranLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.xtranSourceEdgeView, NinePositionsEdgeLabelModel.SourceCentered, this.myIpEditStyle, string.Empty, this.masterXtranLabelTag);

            this.masterXtranNodeLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.xtranSourceEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpEditStyle, string.Empty, this.masterXtranNodeLabelTag);

            // The redundant side mirrors the master side: the DCN address goes at the redundant
            // end of the cloud edge and the node address at the cloud end.
            this.redundantXtranLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.xtranTargetEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpEditStyle, string.Empty, this.redundantXtranLabelTag);

            this.redundantXtranNodeLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.xtranTargetEdgeView, NinePositionsEdgeLabelModel.SourceCentered, this.myIpEditStyle, string.Empty, this.redundantXtranNodeLabelTag);

            // The LAN addresses sit at each end of the LAN edge, the master address at its source
            // and the redundant address at its target.
            this.masterLanLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.lanEdgeView, NinePositionsEdgeLabelModel.SourceCentered, this.myIpEditStyle, string.Empty, this.masterLanLabelTag);

            this.redundantLanLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible);
            this.MyGraphBase.ItsGraphVM.AddLabel(this.lanEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpEditStyle, string.Empty, this.redundantLanLabelTag);

            // The red crosses sit at the LAN edge's centre and the cloud centre. Each gets its own
            // tag, which UpdateGraphStatus reads back from the label to switch the cross.
            this.notReachableLanLabel = this.MyGraphBase.ItsGraphVM.AddLabel(this.lanEdgeView, NinePositionsEdgeLabelModel.CenterCentered, this.redCrossLabelStyle, "X", new ModelItemTag());
            this.notReachableXtranLabel = this.MyGraphBase.ItsGraphVM.AddLabel(this.cloudNodeView, InteriorLabelModel.Center, this.redCrossLabelStyle, "X", new ModelItemTag());

            // The dual-access check box under the cloud sends its command through
            // DualAccessCommand. SetInitText supplies its caption.
            this.dualAccessLabelTag = new TextLabelTag(this.DualAccessCommand, !changeInvisible);
            this.dualAccessLabelTag.SetInitText(GuiTranslation.Translate("BDDualAccessLabel", ModuleType.MainApp));
            this.MyGraphBase.ItsGraphVM.AddLabel(this.cloudNodeView, ExteriorLabelModel.South, this.myCheckboxLabelStyle, string.Empty, this.dualAccessLabelTag);

            if (this.MyGraphBase.ItsGraphControl != null)
            {
                this.MyGraphBase.ItsGraphControl.FitGraphBounds();
            }
        }

        /// <summary>
        /// Draws the remote GUI node and its edges to the daemons, then marks the edge of the
        /// daemon the GUI is connected to.
        /// </summary>
        private void DrawRemoteGuiConnection()
        {
            // Only a remote GUI gets this drawing. A local GUI is drawn by the two Draw methods
            // above.
            if (!this.CanRemoteSetup)
            {
                return;
            }

            // The tags are created unnamed and attached to the edges now. The highlight is set on
            // the same objects at the end, once the connection state is read.
            ModelItemTag guiMasterEdge = new ModelItemTag();
            // Over xtran, the GUI node sits at (450,150), directly above the cloud at (450,300).
            // Otherwise it goes below at y 600: under the cloud when a redundant setup is used,
            // under the master when it is not.
            if (Statics.IsRemoteGuiOverXtranNetwork)
            {
                this.guiNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(this.xMargin, 150, 100, 100), MyStyles.GuiNodeStyle());
                this.guiMasterEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.guiNodeView, this.masterNodeView, this.guiEdgeStyle, guiMasterEdge);
            }
            else
            {
                int newXMargin = Statics.IsRedundantSetupUsed ? this.xMargin : 0;
                this.guiNodeView = this.MyGraphBase.ItsGraphVM.CreateNode(new RectD(newXMargin, 600, 100, 100), MyStyles.GuiNodeStyle());
                this.guiMasterEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.guiNodeView, this.masterNodeView, this.guiEdgeStyle, guiMasterEdge);
            }

            // Without xtran, the configured master address is shown on the edge with the read-only
            // label style.
            if (!Statics.IsRemoteGuiOverXtranNetwork)
            {
                // Do not show edit!
                TextLabelTag masterEditLabelTag = new TextLabelTag { Text = Statics.MasterBootDaemonIpAddress };
                this.MyGraphBase.ItsGraphVM.AddLabel(
                    this.guiMasterEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpLabelStyle, string.Empty, masterEditLabelTag);
            }

            ModelItemTag guiRedundantEdge = new ModelItemTag();
            // The redundant edge is drawn only when a redundant setup is configured and the
            // redundant node was actually drawn.
            if (Statics.IsRedundantSetupUsed && this.redNodeView != null)
            {
                if (Statics.IsRemoteGuiOverXtranNetwork)
                {
                    this.guiRedundantEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.guiNodeView, this.redNodeView, this.guiEdgeStyle, guiRedundantEdge);
                }
                else
                {
                    this.guiRedundantEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.guiNodeView, this.redNodeView, this.guiEdgeStyle, guiRedundantEdge);
                }

                if (!Statics.IsRemoteGuiOverXtranNetwork)
                {
                    // Do not show edit!
                    TextLabelTag redundantEditLabelTag = new TextLabelTag { Text = Statics.MasterBootDaemonRedundantIpAddress };
                    this.MyGraphBase.ItsGraphVM.AddLabel(
                        this.guiRedundantEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpLabelStyle, string.Empty, redundantEditLabelTag);
                }
            }

            // Over xtran, both edges pass through the GUI and cloud centres, offset by 2.5 to the
            // left and right so the two lines sit side by side. Example: GUI centre (500,200) and
            // cloud centre (500,350) give master bends (497.5,200) and (497.5,350).
            if (Statics.IsRemoteGuiOverXtranNetwork)
            {
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 0, new PointD(this.guiNodeView.Layout.GetCenter().X - 2.5, this.guiNodeView.Layout.GetCenter().Y));
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 1, new PointD(this.cloudNodeView.Layout.GetCenter().X - 2.5, this.cloudNodeView.Layout.GetCenter().Y));
                if (this.redNodeView != null && this.guiRedundantEdgeView != null)
                {
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 0, new PointD(this.guiNodeView.Layout.GetCenter().X + 2.5, this.guiNodeView.Layout.GetCenter().Y));
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 1, new PointD(this.cloudNodeView.Layout.GetCenter().X + 2.5, this.cloudNodeView.Layout.GetCenter().Y));
                }
            }
            else
            {
                // Without xtran, the master edge climbs 100 above the GUI centre, runs left to 180
                // left of the master centre, then rises to the master's height. Example: GUI
                // centre (500,650) and master centre (50,350) give (497.5,650), (497.5,550),
                // (-130,550), (-130,350).
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 0, new PointD(this.guiNodeView.Layout.GetCenter().X - 2.5, this.guiNodeView.Layout.GetCenter().Y));
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 1, new PointD(this.guiNodeView.Layout.GetCenter().X - 2.5, this.guiNodeView.Layout.GetCenter().Y - 100));
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 2, new PointD(this.masterNodeView.Layout.GetCenter().X - 180, this.guiNodeView.Layout.GetCenter().Y - 100));
                this.MyGraphBase.ItsGraphVM.AddBend(this.guiMasterEdgeView, 3, new PointD(this.masterNodeView.Layout.GetCenter().X - 180, this.masterNodeView.Layout.GetCenter().Y));

                if (this.redNodeView != null && this.guiRedundantEdgeView != null)
                {
                    // The redundant edge mirrors that route to the right, ending 180 right of the
                    // redundant centre. Example: redundant centre (950,350) gives a last bend at
                    // (1130,350).
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 0, new PointD(this.guiNodeView.Layout.GetCenter().X + 2.5, this.guiNodeView.Layout.GetCenter().Y - 100));
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 1, new PointD(this.guiNodeView.Layout.GetCenter().X + 2.5, this.guiNodeView.Layout.GetCenter().Y - 100));
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 2, new PointD(this.redNodeView.Layout.GetCenter().X + 180, this.guiNodeView.Layout.GetCenter().Y - 100));
                    this.MyGraphBase.ItsGraphVM.AddBend(this.guiRedundantEdgeView, 3, new PointD(this.redNodeView.Layout.GetCenter().X + 180, this.redNodeView.Layout.GetCenter().Y));
                }
            }

            // check last state !
            if (this.DaemonStatus.Count > 0)
            {
                // it is sorted master, redundant (index0 = master)
                foreach (ServerStatusModel status in this.DaemonStatus[0].Children)
                {
                    if (status.RedundancySetup == RedundancySetup.Master)
                    {
                        guiMasterEdge.ElementExtraHighlight = true;
                        guiMasterEdge.ExtraHighlightBrush = System.Windows.Media.Brushes.Green;
                        this.isConnectedToMaster = true;
                    }

                    if (status.RedundancySetup == RedundancySetup.Redundant)
                    {
                        guiRedundantEdge.ElementExtraHighlight = true;
                        guiRedundantEdge.ExtraHighlightBrush = System.Windows.Media.Brushes.Green;
                        this.isConnectedToMaster = false;
                    }
                }
            }
        }

        /// <summary>
        /// Add/Remove a redundant xtran structure
        /// </summary>
        /// <param name="isDual">Dual is used, if true</param>
        /// <param name="redundant">if redundant is no more existing</param>
        private void DrawDualAccess(bool isDual, bool redundant = true)
        {
            // Turning dual access off deletes both backup edges with their labels. Turning it on
            // adds a second master-to-cloud and cloud-to-redundant edge, each with two editable
            // labels.
            if (!isDual)
            {
                // set to zero for save function
                this.backupMasterXtranLabelTag = null;
                this.backupMasterXtranNodeLabelTag = null;
                if (this.redundantXtranSourceEdgeView != null)
                {
                    // The labels are copied into a list first, because removing them while
                    // enumerating the edge's Labels would change the collection being enumerated.
                    List<yWorks.yFiles.UI.Model.ILabel> labels = new List<ILabel>();
                    foreach (yWorks.yFiles.UI.Model.ILabel item in this.redundantXtranSourceEdgeView.Labels)
                    {
                        labels.Add(item);
                    }

                    foreach (yWorks.yFiles.UI.Model.ILabel labelToDelete in labels)
                    {
                        this.MyGraphBase.ItsGraphVM.Remove(labelToDelete);
                    }

                    this.MyGraphBase.ItsGraphVM.Remove(this.redundantXtranSourceEdgeView);
                }

                // set to zero for save function
                this.backupRedundantXtranLabelTag = null;
                this.backupRedundantXtranNodeLabelTag = null;
                if (this.redundantXtranTargetEdgeView != null)
                {
                    List<yWorks.yFiles.UI.Model.ILabel> labels = new List<ILabel>();
                    foreach (yWorks.yFiles.UI.Model.ILabel item in this.redundantXtranTargetEdgeView.Labels)
                    {
                        labels.Add(item);
                    }

                    foreach (yWorks.yFiles.UI.Model.ILabel labelToDelete in labels)
                    {
                        this.MyGraphBase.ItsGraphVM.Remove(labelToDelete);
                    }

                    this.MyGraphBase.ItsGraphVM.Remove(this.redundantXtranTargetEdgeView);
                }
            }
            else
            {
                // The backup edges run parallel to the primary xtran edges between the same nodes.
                // Their names in the edge map identify them.
                this.redundantXtranSourceEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.masterNodeView, this.cloudNodeView, this.xtranEdgeStyle);
                this.edgeMapper[this.redundantXtranSourceEdgeView] = new ModelItemTag("RedundantXtranSourceEdge");

                this.redundantXtranTargetEdgeView = this.MyGraphBase.ItsGraphVM.CreateEdge(this.cloudNodeView, this.redNodeView, this.xtranEdgeStyle);
                this.edgeMapper[this.redundantXtranTargetEdgeView] = new ModelItemTag("RedundantXtranTargetEdge");

                // The same Unknown-state rule as in DrawRedundantGraph decides the second argument
                // of the new tags.
                bool changeInvisible = (this.DaemonStatus.Count > 0 && this.DaemonStatus[0].Status == Status.Unknown);
                this.backupMasterXtranLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible) { ReRenderElement = true };
                this.MyGraphBase.ItsGraphVM.AddLabel(this.redundantXtranSourceEdgeView, NinePositionsEdgeLabelModel.SourceCentered, this.myIpEditStyle, string.Empty, this.backupMasterXtranLabelTag);

                this.backupMasterXtranNodeLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible) { ReRenderElement = true };
                this.MyGraphBase.ItsGraphVM.AddLabel(this.redundantXtranSourceEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpEditStyle, string.Empty, this.backupMasterXtranNodeLabelTag);

                this.backupRedundantXtranLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible) { ReRenderElement = true };
                this.MyGraphBase.ItsGraphVM.AddLabel(this.redundantXtranTargetEdgeView, NinePositionsEdgeLabelModel.TargetCentered, this.myIpEditStyle, string.Empty, this.backupRedundantXtranLabelTag);

                this.backupRedundantXtranNodeLabelTag = new TextLabelTag(this.SaveRedundancyCommand, !changeInvisible) { ReRenderElement = true };
                this.MyGraphBase.ItsGraphVM.AddLabel(this.redundantXtranTargetEdgeView, NinePositionsEdgeLabelModel.SourceCentered, this.myIpEditStyle, string.Empty, this.backupRedundantXtranNodeLabelTag);
            }

            // The primary labels are flagged for re-rendering because adding or removing edges
            // moves them.
            this.masterXtranLabelTag.ReRenderElement = true;
            this.masterXtranNodeLabelTag.ReRenderElement = true;
            this.redundantXtranLabelTag.ReRenderElement = true;
            this.redundantXtranNodeLabelTag.ReRenderElement = true;

            // The new layout is animated over 500 ms. OnLayoutDoneHandler then flags the labels
            // again and repaints.
            var startLayout = new MyServersLayouter();
            this.MyGraphBase.ItsGraphControl.MorphLayout(startLayout, TimeSpan.FromMilliseconds(500), this.OnLayoutDoneHandler);
        }

        /// <summary>
        /// Refresh edit values
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="args">arguments</param>
        private void OnLayoutDoneHandler(object sender, EventArgs args)
        {
            // After the morph, the labels are flagged again so their editors redraw at their final
            // positions.
            this.masterXtranLabelTag.ReRenderElement = true;
            this.masterXtranNodeLabelTag.ReRenderElement = true;
            this.redundantXtranLabelTag.ReRenderElement = true;
            this.redundantXtranNodeLabelTag.ReRenderElement = true;

            // The backup tags exist only while the box is checked, so they are touched only then.
            if (this.dualAccessLabelTag.CheckBoxLabelIsChecked)
            {
                this.backupMasterXtranLabelTag.ReRenderElement = true;
                this.backupMasterXtranNodeLabelTag.ReRenderElement = true;
                this.backupRedundantXtranLabelTag.ReRenderElement = true;
                this.backupRedundantXtranNodeLabelTag.ReRenderElement = true;
            }

            this.MyGraphBase.InvalidateDisplays();
        }

        /// <summary>
        /// Fill the boot daemon ip addresses
        /// </summary>
        private void FillGraph()
        {
            MethodResult result;
            IPAddresses masterIp = null;
            IPAddresses redundantIp = null;
            // One call returns both address sets, master and redundant.
            Statics.IWCF_MBD.GetRedundancyIPAddresses(out masterIp, out redundantIp, Statics.UserCookie, out result);

            // On failure only a message is shown and the labels keep their current text.
            if (!result.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                       GuiTranslation.Translate("BDGetRedundancyIPAddressesFailed: ", ModuleType.MainApp) + result.ToString(),
                       GuiTranslation.Translate("Failure"),
                       MessageBoxButton.OK,
                       MessageBoxImage.Error);
                return;
            }

            // Each label is filled only if it exists. The tags are null until DrawRedundantGraph
            // runs and after RemoveGraphModel.
            if (this.masterLanLabelTag != null)
            {
                this.masterLanLabelTag.SetInitText(masterIp.LANIpAddress);
            }

            if (this.redundantLanLabelTag != null)
            {
                this.redundantLanLabelTag.SetInitText(redundantIp.LANIpAddress);
            }

            if (this.masterXtranLabelTag != null)
            {
                this.masterXtranLabelTag.SetInitText(masterIp.DCNIpAddress);
            }

            if (this.masterXtranNodeLabelTag != null)
            {
                this.masterXtranNodeLabelTag.SetInitText(masterIp.NodeIpAddress);
            }

            if (this.redundantXtranLabelTag != null)
            {
                this.redundantXtranLabelTag.SetInitText(redundantIp.DCNIpAddress);
            }

            if (this.redundantXtranNodeLabelTag != null)
            {
                this.redundantXtranNodeLabelTag.SetInitText(redundantIp.NodeIpAddress);
            }

            // If any of the four backup addresses is set, the dual-access box is checked. When all
            // are empty, the box is left as it is, not cleared.
            if (!string.IsNullOrEmpty(masterIp.BackupDCNIpAddress) || !string.IsNullOrEmpty(masterIp.BackupNodeIpAddress)
                || !string.IsNullOrEmpty(redundantIp.BackupDCNIpAddress) || !string.IsNullOrEmpty(redundantIp.BackupNodeIpAddress))
            {
                // its dual
                this.dualAccessLabelTag.CheckBoxLabelIsChecked = true;
            }

            this.MyGraphBase.InvalidateDisplays();
            return;
        }

        /// <summary>
        /// Fill the boot daemon backup ip addresses
        /// </summary>
        private void FillDualAccess()
        {
            MethodResult result;
            IPAddresses masterIp = null;
            IPAddresses redundantIp = null;
            // The addresses are fetched again from the server rather than taken from the labels,
            // so the backup fields show the stored values.
            Statics.IWCF_MBD.GetRedundancyIPAddresses(out masterIp, out redundantIp, Statics.UserCookie, out result);

            if (!result.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(
                       GuiTranslation.Translate("BDGetRedundancyIPAddressesFailed: ", ModuleType.MainApp) + result.ToString(),
                       GuiTranslation.Translate("Failure"),
                       MessageBoxButton.OK,
                       MessageBoxImage.Error);
                return;
            }

            // The checks matter when dual access was just turned off and the tags are null.
            if (this.backupMasterXtranLabelTag != null)
            {
                this.backupMasterXtranLabelTag.SetInitText(masterIp.BackupDCNIpAddress);
            }

            if (this.backupMasterXtranNodeLabelTag != null)
            {
                this.backupMasterXtranNodeLabelTag.SetInitText(masterIp.BackupNodeIpAddress);
            }

            if (this.backupRedundantXtranLabelTag != null)
            {
                this.backupRedundantXtranLabelTag.SetInitText(redundantIp.BackupDCNIpAddress);
            }

            if (this.backupRedundantXtranNodeLabelTag != null)
            {
                this.backupRedundantXtranNodeLabelTag.SetInitText(redundantIp.BackupNodeIpAddress);
            }

            return;
        }

        /// <summary>
        /// Clear the boot daemon backup ip addresses
        /// </summary>
        private void ClearDualAccess()
        {
            // Called from DualAccess after DrawDualAccess(false) has already nulled the backup
            // tags, so these checks skip all four. The save below then sends empty backup
            // addresses.
            if (this.backupMasterXtranLabelTag != null)
            {
                this.backupMasterXtranLabelTag.SetInitText(string.Empty);
            }

            if (this.backupMasterXtranNodeLabelTag != null)
            {
                this.backupMasterXtranNodeLabelTag.SetInitText(string.Empty);
            }

            if (this.backupRedundantXtranLabelTag != null)
            {
                this.backupRedundantXtranLabelTag.SetInitText(string.Empty);
            }

            if (this.backupRedundantXtranNodeLabelTag != null)
            {
                this.backupRedundantXtranNodeLabelTag.SetInitText(string.Empty);
            }

            // The save runs at once, without waiting for the user to press save, so the cleared
            // backups are stored immediately.
            this.SaveRedundancyCommand.Execute(null);

            return;
        }

        /// <summary>
        /// Show a flag which component is not reachable and color master and redundant status
        /// </summary>
        private void UpdateGraphStatus()
        {
            // Nothing is drawn, for example a remote GUI without child statuses, so there is
            // nothing to colour.
            if (this.masterNodeTag == null)
            {
                return;
            }

            if (this.DaemonStatus.Count <= 0)
            {
                return;
            }

            // The cross tags are read back from the labels. Both are non-null only after
            // DrawRedundantGraph.
            ModelItemTag notReachableLanTag = this.notReachableLanLabel != null ? this.notReachableLanLabel.Tag as ModelItemTag : null;
            ModelItemTag notReachableXtranTag = this.notReachableXtranLabel != null ? this.notReachableXtranLabel.Tag as ModelItemTag : null;
            if (notReachableLanTag != null && notReachableXtranTag != null)
            {
                notReachableLanTag.ElementExtraHighlight = false;
                notReachableXtranTag.ElementExtraHighlight = false;

                // NotRunning shows both crosses. Unknown shows each cross by its own reachability
                // flag. Any other status hides both.
                switch (this.DaemonStatus[0].Status)
                {
                    case Status.NotRunning:
                        // both not reachable
                        notReachableLanTag.ElementExtraHighlight = true;
                        notReachableXtranTag.ElementExtraHighlight = true;
                        break;
                    case Status.Unknown:
                        notReachableXtranTag.ElementExtraHighlight = this.DaemonStatus[0].NotReachableOverDCN;
                        notReachableLanTag.ElementExtraHighlight = this.DaemonStatus[0].NotReachableOverLAN;
                        break;

                    default:
                        break;
                }
            }

            // The user question is refreshed from the same top-level status.
            this.SetServerStatus(this.DaemonStatus[0]);

            // Only the first two children are coloured: the master and the redundant daemon, or
            // whichever of them the server reports.
            if (this.DaemonStatus[0].Children.Count > 0)
            {
                this.UpdateGraph(this.DaemonStatus[0].Children[0]);
            }

            if (this.DaemonStatus[0].Children.Count > 1)
            {
                this.UpdateGraph(this.DaemonStatus[0].Children[1]);
            }

            this.MyGraphBase.InvalidateDisplays();
        }

        /// <summary>
        /// This method is used to paint the master and redundant nodes and keep this colors over time while running the gui.
        /// </summary>
        /// <param name="rowTag">to check server status</param>
        private void UpdateGraph(ServerStatusModel rowTag)
        {
            // cell tag to get the master or redundant extra highlight
            System.Windows.Media.Brush resultBrush = this.statusToBrushConverter.Convert<System.Windows.Media.Brush>(rowTag.Status, null, System.Globalization.CultureInfo.CurrentCulture);

            switch (rowTag.RedundancySetup)
            {
                // master gui connection is handled above!
                case RedundancySetup.Master:
                    // Master and ConnectedToMaster both colour the master node. Other setup values
                    // leave every node unchanged.
                    this.masterNodeTag.ExtraHighlightBrush = resultBrush;
                    break;

                case RedundancySetup.ConnectedToMaster:
                    // Interpretation of masterNode is correct
                    this.masterNodeTag.ExtraHighlightBrush = resultBrush;
                    break;

                case RedundancySetup.Redundant:
                    {
                        // here redundant node must be valid, do not check before!
                        if (this.redundantNodeTag != null)
                        {
                            // The redundant node exists only when the redundant graph is drawn, so
                            // a missing tag skips colouring.
                            this.redundantNodeTag.ExtraHighlightBrush = resultBrush;
                        }

                        break;
                    }

                case RedundancySetup.ConnectedToRedundant:
                    {
                        // here redundant node must be valid, do not check before!
                        if (this.redundantNodeTag != null)
                        {
                            this.redundantNodeTag.ExtraHighlightBrush = resultBrush;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// <para>
        /// Ping the master boot daemon and update the status with the result
        /// </para>
        /// </summary>
        private void PingMasterDaemon()
        {
            MethodResult result;

            // The call result is not checked, and the returned status is passed on as is. Start
            // and StartStopThread call this from worker threads, which is why UpdateStatus
            // dispatches.
            ServerStatus status = Statics.IWCF_MBD.PingStatus(out result);

            this.UpdateStatus(status);
        }

        /// <summary>
        /// Only for master redundancy update status
        /// </summary>
        /// <param name="status">Server Status</param>
        private void UpdateStatus(ServerStatus status)
        {
            // The field is set on the caller's thread before dispatching, so the can-execute
            // getters see the new status at once.
            this.serverStatus = status;

            // Invoke is synchronous, so a worker-thread caller waits until the collections and the
            // graph are updated on the UI thread.
            Application.Current.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        this.UpdateMasterStatus(status);
                    }));
        }

        /// <summary>
        /// Only for master redundancy update status
        /// </summary>
        /// <param name="status">Server Status</param>
        private void UpdateMasterStatus(ServerStatus status)
        {
            // The first status becomes the single top-level DaemonStatus entry. Its name is
            // replaced in place with the translated RedundancyStatus text and key before it is
            // converted to a model.
            if (this.DaemonStatus.Count == 0)
            {
                status.Name = GuiTranslation.Translate("RedundancyStatus", ModuleType.MainApp);
                status.NamePrefixKey = "RedundancyStatus";
                this.DaemonStatus.Add(status.ToModel());
            }
            else
            {
                // On Stopped, the children are dropped before merging, so Update re-adds them as
                // fresh models.
                if (status.Status == Status.Stopped)
                {
                    // Delete all or restart all, than render new node which will cause a flackering ...
                    this.DaemonStatus[0].Children.Clear();
                }

                // Merging into the existing model keeps the same objects, so bound views update in
                // place.
                this.Update(this.DaemonStatus[0], status);

                // for master gui switch the redundancy server should only run,
                // if master is not running and redundancy is used
                Statics.RedundancyStarted = (status.Status != Status.NotRunning) && (status.Status != Status.NotConfigured);
            }

            this.UpdateGraphStatus();
            this.UpdateTableStatus();
        }

        /// <summary>
        /// Method: DaemonStatus should be updated
        /// </summary>
        /// <param name="statusTo">Copy to status</param>
        /// <param name="statusFrom">Copy from status</param>
        private void Update(ServerStatusModel statusTo, ServerStatus statusFrom)
        {
            // The status and the five problem flags are copied onto the existing model, which
            // raises its own change notifications.
            statusTo.Status = statusFrom.Status;
            statusTo.NotReachableOverDCN = statusFrom.NotReachableOverDCN;
            statusTo.NotReachableOverLAN = statusFrom.NotReachableOverLAN;
            statusTo.ReplicationNOK = statusFrom.ReplicationNOK;
            statusTo.BothServersRunning = statusFrom.BothServersRunning;
            statusTo.DatabasesCantBeSynced = statusFrom.DatabasesCantBeSynced;

            // Doing a statement/view that is collection something whilst you are enumerating it is not permitted, simple copy list and iterate and modify the list than
            // MSDN : You can still modify items in the collection as long as you are not adding to it.
            //        In order to remove elements while iterating a foreach loop, make a copy of the collection first and iterate through that.
            ServerStatusModel[] childrenOld = new ServerStatusModel[statusTo.Children.Count];
            // The children are copied into an array first, so entries can be removed from the live
            // collection while iterating.
            statusTo.Children.CopyTo(childrenOld, 0);

            foreach (ServerStatusModel child in childrenOld)
            {
                // Matching is by Name only. Children the server no longer reports are removed.
                if (!statusFrom.Children.Exists(status => status.Name == child.Name))
                {
                    statusTo.Children.Remove(child);
                }
            }

            // Children are updated recursively by name, or appended when new. Example: model [A,B]
            // and server [B,C] give [B,C], with B updated in place and C appended. With duplicate
            // names, the first match is updated.
            foreach (ServerStatus child in statusFrom.Children)
            {
                ServerStatusModel childTo = statusTo.Children.FirstOrDefault(serverStatusModel => serverStatusModel.Name == child.Name);
                if (childTo != null)
                {
                    this.Update(childTo, child);
                }
                else
                {
                    statusTo.Children.Add(child.ToModel());
                }
            }
        }

        /// <summary>
        /// Update the table with redundant status keys
        /// </summary>
        private void UpdateTableStatus()
        {
            // The five rows are created once, in a fixed order that the index assignments below
            // depend on: DCN, LAN, replication, database sync, both running.
            if (this.RedundantStats.Count == 0)
            {
                this.RedundantStats.Add(new RedundantStatus(GuiTranslation.Translate("BDRedundantStatusNotReachableOverDCN", ModuleType.MainApp), null));
                this.RedundantStats.Add(new RedundantStatus(GuiTranslation.Translate("BDRedundantStatusNotReachableOverLAN", ModuleType.MainApp), null));
                this.RedundantStats.Add(new RedundantStatus(GuiTranslation.Translate("BDRedundantStatusReplicationNOK", ModuleType.MainApp), null));
                this.RedundantStats.Add(new RedundantStatus(GuiTranslation.Translate("BDRedundantStatusDatabasesCantBeSynced", ModuleType.MainApp), null));
                this.RedundantStats.Add(new RedundantStatus(GuiTranslation.Translate("BDRedundantStatusBothServersRunning", ModuleType.MainApp), null));
            }

            // This is a guard before indexing rows 0 to 4.
            if (this.RedundantStats.Count < 5)
            {
                return;
            }

            // The flags are shown only in the Unknown state. In every other state all five cells
            // are reset to null.
            if (this.serverStatus.Status == Status.Unknown)
            {
                this.RedundantStats[0].StatusValue = this.serverStatus.NotReachableOverDCN;
                this.RedundantStats[1].StatusValue = this.serverStatus.NotReachableOverLAN;
                this.RedundantStats[2].StatusValue = this.serverStatus.ReplicationNOK;
                this.RedundantStats[3].StatusValue = this.serverStatus.DatabasesCantBeSynced;
                this.RedundantStats[4].StatusValue = this.serverStatus.BothServersRunning;
            }
            else
            {
                this.RedundantStats[0].StatusValue = null;
                this.RedundantStats[1].StatusValue = null;
                this.RedundantStats[2].StatusValue = null;
                this.RedundantStats[3].StatusValue = null;
                this.RedundantStats[4].StatusValue = null;
            }
        }

        /// <summary>
        /// Setup the grid to see more details the table view is needed
        /// </summary>
        /// <param name="redundant">Redundant server is used!</param>
        private void VisibleRedundantStatus(bool redundant)
        {
            // The reset leaves only the graph visible: the table row is zero pixels and the status
            // row is hidden.
            this.CheckGraphRow = new GridLength(2, GridUnitType.Star);
            this.CheckRedundantStatusRow = new GridLength(0, GridUnitType.Pixel);
            this.ServerStatusVisible = false;

            if (redundant)
            {
                this.ServerStatusVisible = true;

                this.UpdateTableStatus();

                this.CheckGraphRow = new GridLength(2, GridUnitType.Star);
                // With redundancy the rows split 2:1, so the graph gets two thirds of the height
                // and the table one third.
                this.CheckRedundantStatusRow = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Ask user what to do
        /// </summary>
        /// <param name="status">current status</param>
        public void SetServerStatus(ServerStatusModel status)
        {
            // Each call starts hidden, so a question shows only while its condition still holds.
            this.UserActionQuestionVisible = false;

            // If either network is unreachable, no question is shown, even if the database or
            // both-running flags are set.
            if (status.NotReachableOverDCN || status.NotReachableOverLAN)
            {
                // not reachable, no question. we can not start server
            }
            else
            {
                // A database sync problem takes precedence over both servers running.
                // StoppingServers picks the wait text in UserAction.
                if (status.DatabasesCantBeSynced)
                {
                    // db inconsistency, question servers must be stopped (redundant or master)
                    this.UserActionQuestionVisible = true;
                    this.UserActionQuestion = GuiTranslation.Translate("BDRedundantStatusDatabasesCantBeSyncedQuestion", ModuleType.MainApp);
                    this.StoppingServers = false;
                }
                else
                {
                    // both server are running, question: which one must run
                    if (status.BothServersRunning)
                    {
                        this.UserActionQuestionVisible = true;
                        this.UserActionQuestion = GuiTranslation.Translate("BDRedundantStatusBothServersRunningQuestion", ModuleType.MainApp);
                        this.StoppingServers = true;
                    }
                }
            }
        }

        #region Start and Stop Servers

        /// <summary>
        /// If start redundant boot manager is available
        /// </summary>
        private bool CanStart
        {
            get
            {
                // Starting needs a logged-in session with a non-empty id and a configured
                // database. Servers also must not already be started, failed, or starting or
                // stopping.
                return this.AppInterface.UserCookie != null
                       && this.AppInterface.DatabaseConfigured
                       && this.AppInterface.UserCookie.SessionId != Guid.Empty
                       && Statics.ItsServersStarted == false
                       && Statics.ItsServersFailed == false
                       && Statics.ItsServersStartingStopping == false;
            }
        }

        /// <summary>
        /// Shows a Message (Thread safe)
        /// </summary>
        /// <param name="message">message to show</param>
        /// <param name="title">Title to show</param>
        /// <param name="image">Image to show</param>
        private delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image);

        /// <summary>
        /// Shows a Message (Thread safe)
        /// </summary>
        /// <param name="message">message to show</param>
        /// <param name="title">Title to show</param>
        /// <param name="image">Image to show</param>
        private void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Asterisk)
        {
            // When called off the UI thread, the same method is queued on the dispatcher with the
            // same arguments and returns at once. It then runs again on the UI thread and takes
            // the else branch.
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new ShowMessageDelagate(this.ShowMessage),
                    message,
                    title,
                    image);
            }
            else
            {
                // Message and title are translation keys in the main app module, not display text.
                DevExpress.Xpf.Core.DXMessageBox.Show(
                    GuiTranslation.Translate(message, ModuleType.MainApp),
                    GuiTranslation.Translate(title, ModuleType.MainApp),
                    MessageBoxButton.OK,
                    image);
            }
        }

        /// <summary>
        /// Start the boot manager
        /// </summary>
        private void Start()
        {
            this.BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);
            this.BusyIndicatorIsBusy = true;
            // The busy indicator and wait cursor are not cleared here. The CanStop getter clears
            // them once stopping becomes possible.
            Mouse.OverrideCursor = Cursors.Wait;

            // The start call and the follow-up ping run in this lambda, which is started
            // asynchronously so the UI thread is not blocked.
            ThreadStart threadStart = () =>
            {
                MethodResult result;
                Statics.IWCF_MBD.Start(out result);
                if (!result.Success)
                {
                    // This is off the UI thread, so the error goes through ShowMessage. Only the
                    // first error text is shown, as a translation key.
                    this.ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                }

                // The ping runs after failure too, so the view shows the servers' actual state.
                this.PingMasterDaemon();
            };

            threadStart.BeginInvoke(null, null);
        }

        /// <summary>
        /// If stop master/redundant boot manager is available
        /// </summary>
        private bool CanStop
        {
            get
            {
                // Stopping needs a logged-in session and servers that are not already stopped.
                bool canStop = this.AppInterface.UserCookie != null && this.AppInterface.UserCookie.SessionId != Guid.Empty && (Statics.ItsServersStopped == false);
                // Reading this can-execute also ends a start's busy state and cursor as soon as
                // stopping becomes possible.
                if (canStop && this.BusyIndicatorIsBusy)
                {
                    this.BusyIndicatorBusyContent = string.Empty;
                    this.BusyIndicatorIsBusy = false;

                    Mouse.OverrideCursor = null;
                }

                return canStop;
            }
        }

        /// <summary>
        /// Stop master/redundant boot manager
        /// </summary>
        private void Stop()
        {
            MethodResult result = MethodResult.OK;

            // is download manager running ? user should stop manually before stop gui ....
            if (!Statics.ItsIModelIsNull)
            {
                // Only with a loaded model: the addresses still upgrading are listed, and Cancel
                // aborts the stop.
                List<Address> noUpgradeStopStatus = Statics.ItsIModel.IWCF_IM.CheckUpgradeStatus(Statics.UserCookie, out result);
                if (noUpgradeStopStatus != null && noUpgradeStopStatus.Count != 0)
                {
                    if (DevExpress.Xpf.Core.DXMessageBox.Show(
                                        GuiTranslation.Translate("DLDownloadInProgressText", ModuleType.Download)
                                        + "\n\n"
                                        + noUpgradeStopStatus.ToSeparatedString("\n")
                                        + "\n\n"
                                        + GuiTranslation.Translate("DLDownloadInProgressContinueText", ModuleType.Download),
                                        GuiTranslation.Translate("DLDownloadInProgressTitle", ModuleType.Download),
                                        MessageBoxButton.OKCancel,
                                        MessageBoxImage.Information)
                                        == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // Yes saves the table layout, the open mini apps and the dock layout first. No
                // skips saving, but the servers are still stopped below.
                if (DevExpress.Xpf.Core.DXMessageBox.Show(
                    GuiTranslation.Translate("StopServersQuestion", ModuleType.MainApp),
                    GuiTranslation.Translate("StopServers", ModuleType.MainApp),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.AppInterface.SaveUserIdForTableLayout();
                    DashBoardVM dashBoardVM = this.AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
                    if (dashBoardVM != null)
                    {
                        dashBoardVM.SerializeOpenMiniApps();
                    }

                    this.AppInterface.SaveDockLayout();
                }
            }

            // Without a loaded model, the servers are stopped without any question.
            this.StartStopThread();
        }

        /// <summary>
        /// Stop server in another thread, let gui save his settings in this thread
        /// </summary>
        public void StartStopThread()
        {
            ThreadStart threadStart = () =>
            {
                MethodResult result;
                // The stop result is not checked. The ping that follows reports the resulting
                // state.
                Statics.IWCF_MBD.Stop(out result);

                this.PingMasterDaemon();
            };

            threadStart.BeginInvoke(null, null);
        }

        #endregion

        #region Remote MasterBootdaemon Connection Setup

        /// <summary>
        /// If remote node access setup is available
        /// </summary>
        private bool CanRemoteNodeAccessSetup
        {
            get
            {
                // null-check
                if (this.serverStatus == null || this.serverStatus.Children.Count == 0)
                {
                    return false;
                }

                if (Statics.IsRemoteGuiOverXtranNetwork)
                {
                    // dont allow set remote nodes, because we view xtran ips ... 
                    return false;
                }

                // The first child, the master in the server's ordering, must be running to accept
                // the node list.
                return this.serverStatus.Children[0].Status == Status.Running;
            }
        }

        /// <summary>
        /// Remote node access setup.
        /// </summary>
        private void RemoteNodeAccessSetup()
        {
            MethodResult result = MethodResult.OK;

            if (result.Success)
            {
                // The dialog's view model collects the list. It is sent to the server only if the
                // window closes with OK.
                RemoteNodesAccessSetupVM nodes = new RemoteNodesAccessSetupVM();

                ToolWindowViewModel setup = new ToolWindowViewModel(GuiTranslation.Translate("RemoteGuiNodesSetup"), nodes, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
                setup.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

                if (setup.ShowWindow(Statics.MainWindow))
                {
                    // The list goes through the model interface, not the boot daemon interface,
                    // and each outcome gets its own message.
                    Statics.ItsIModel.IWCF_IM.SetRemoteNodeList(nodes.RemoteNodeList, Statics.UserCookie, out result);

                    if (result.Success)
                    {
                        // remote node list set success                                    
                        DevExpress.Xpf.Core.DXMessageBox.Show(
                                GuiTranslation.Translate("RemoteNodeListSetSuccess"),
                                GuiTranslation.Translate("Success"),
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                    }
                    else
                    {
                        // remote node list set fail                                    
                        DevExpress.Xpf.Core.DXMessageBox.Show(
                            GuiTranslation.Translate("RemoteNodeListSetFail"),
                            GuiTranslation.Translate("Failure"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// If remote setup is available
        /// </summary>
        private bool CanRemoteSetup
        {
            get
            {
                // Reports whether this GUI runs remotely. It gates the remote setup and decides
                // which GUI drawing path is used.
                return this.AppInterface.RemoteGui;
            }
        }

        /// <summary>
        /// Remote boot daemon configuration
        /// </summary>
        private void RemoteSetup()
        {
            // by default use lan ip              
            IPAddresses masterIp = new IPAddresses();
            // The configured master address fills the LAN field, or the DCN field when the GUI
            // uses xtran. The other field comes from the graph label if it is drawn, and is empty
            // otherwise.
            if (!string.IsNullOrEmpty(Statics.MasterBootDaemonIpAddress))
            {
                // we should override by appsettings
                if (!Statics.IsRemoteGuiOverXtranNetwork)
                {
                    masterIp.LANIpAddress = Statics.MasterBootDaemonIpAddress;
                    masterIp.DCNIpAddress = string.Empty;
                    if (this.masterXtranLabelTag != null)
                    {
                        masterIp.DCNIpAddress = this.masterXtranLabelTag.Text;
                    }
                }
                else
                {
                    masterIp.DCNIpAddress = Statics.MasterBootDaemonIpAddress;
                    masterIp.LANIpAddress = string.Empty;
                    if (this.masterLanLabelTag != null)
                    {
                        masterIp.LANIpAddress = this.masterLanLabelTag.Text;
                    }
                }
            }
            else
            {
                // Without a configured address, both fields come from the graph labels, which are
                // empty strings when the labels do not exist.
                masterIp.LANIpAddress = string.Empty;
                masterIp.DCNIpAddress = string.Empty;
                if (this.masterLanLabelTag != null)
                {
                    masterIp.LANIpAddress = this.masterLanLabelTag.Text;
                }

                if (this.masterXtranLabelTag != null)
                {
                    masterIp.DCNIpAddress = this.masterXtranLabelTag.Text;
                }
            }

            // A configured backup DCN address takes precedence over the backup label. With
            // neither, the field keeps its default.
            if (!string.IsNullOrEmpty(Statics.MasterBootDaemonIpAddressBackupDcn))
            {
                masterIp.BackupDCNIpAddress = Statics.MasterBootDaemonIpAddressBackupDcn;
            }
            else if (this.backupMasterXtranLabelTag != null)
            {
                masterIp.BackupDCNIpAddress = this.backupMasterXtranLabelTag.Text;
            }

            IPAddresses redundantIp = new IPAddresses();
            // The redundant side follows the same rules. Its xtran branch also copies the
            // configured backup, which the check below sets again when it is non-empty.
            if (!string.IsNullOrEmpty(Statics.MasterBootDaemonRedundantIpAddress))
            {
                if (!Statics.IsRemoteGuiOverXtranNetwork)
                {
                    redundantIp.LANIpAddress = Statics.MasterBootDaemonRedundantIpAddress;
                    redundantIp.DCNIpAddress = string.Empty;
                    if (this.redundantXtranLabelTag != null)
                    {
                        redundantIp.DCNIpAddress = this.redundantXtranLabelTag.Text;
                    }
                }
                else
                {
                    redundantIp.DCNIpAddress = Statics.MasterBootDaemonRedundantIpAddress;
                    redundantIp.BackupDCNIpAddress = Statics.MasterBootDaemonRedundantIpAddressBackupDcn;
                    redundantIp.LANIpAddress = string.Empty;
                    if (this.redundantLanLabelTag != null)
                    {
                        redundantIp.LANIpAddress = this.redundantLanLabelTag.Text;
                    }
                }
            }
            else
            {
                redundantIp.LANIpAddress = string.Empty;
                redundantIp.DCNIpAddress = string.Empty;
                if (this.redundantLanLabelTag != null)
                {
                    redundantIp.LANIpAddress = this.redundantLanLabelTag.Text;
                }

                if (this.redundantXtranLabelTag != null)
                {
                    redundantIp.DCNIpAddress = this.redundantXtranLabelTag.Text;
                }
            }

            if (!string.IsNullOrEmpty(Statics.MasterBootDaemonRedundantIpAddressBackupDcn))
            {
                redundantIp.BackupDCNIpAddress = Statics.MasterBootDaemonRedundantIpAddressBackupDcn;
            }
            else if (this.backupRedundantXtranLabelTag != null)
            {
                redundantIp.BackupDCNIpAddress = this.backupRedundantXtranLabelTag.Text;
            }

            MasterbootDaemonSetupVM masterbootdaemonsetup = new MasterbootDaemonSetupVM(masterIp, redundantIp);

            ToolWindowViewModel setup = new ToolWindowViewModel(GuiTranslation.Translate("RemoteClientSetup"), masterbootdaemonsetup, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            // The OK button is labelled save-and-shutdown, because confirming ends the process.
            setup.AddButtonsLevel(GuiTranslation.Translate("BDSaveRemoteAndGuiShutdown", ModuleType.MainApp), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

            if (setup.ShowWindow(Statics.MainWindow))
            {
                // remote gui settings changed
                // update appsettings, no watcherlistener is existing !             
                using (MutexHelper mutex = new MutexHelper(AppConfig.Mutex, 10000))
                {
                    // The settings are written only under the named mutex, with a 10-second wait.
                    // The matching static fields are updated alongside so the current process sees
                    // the same values.
                    if (mutex.MutexAcquired)
                    {
                        AppConfig appConfig = AppConfig.Load();
                        Dictionary<string, string> values = appConfig.GetAppSettings();

                        // Null entries from the dialog are stored as empty strings so the settings
                        // file never holds null for these keys.
                        string bootDaemonIP = string.IsNullOrEmpty(masterbootdaemonsetup.BootDaemonIpAdd) ? string.Empty : masterbootdaemonsetup.BootDaemonIpAdd;
                        values["ServerIp"] = bootDaemonIP;
                        Statics.MasterBootDaemonIpAddress = bootDaemonIP;
                        values["XtranNetworkUsed"] = masterbootdaemonsetup.XtranNetworkChecked.ToString();
                        Statics.IsRemoteGuiOverXtranNetwork = masterbootdaemonsetup.XtranNetworkChecked;

                        string redundantBootDaemonIP = string.IsNullOrEmpty(masterbootdaemonsetup.BootDaemonRedundantIpAdd) ? string.Empty : masterbootdaemonsetup.BootDaemonRedundantIpAdd;
                        values["RedundantServerIp"] = redundantBootDaemonIP;
                        Statics.MasterBootDaemonRedundantIpAddress = redundantBootDaemonIP;
                        values["RedundantUsed"] = masterbootdaemonsetup.UseRedundantSetup.ToString();
                        Statics.IsRedundantSetupUsed = masterbootdaemonsetup.UseRedundantSetup;

                        // always master because all buts on boot daemon will initiate master, we can only overwrite settings!
                        values["ConnectedToMaster"] = true.ToString();
                        Statics.IsConnectedToMaster = true;

                        string backupBootDaemonIP = string.IsNullOrEmpty(masterbootdaemonsetup.BootDaemonBackupDcnIpAdd) ? string.Empty : masterbootdaemonsetup.BootDaemonBackupDcnIpAdd;
                        values["ServerIpRedundantDiscoveryPoint"] = backupBootDaemonIP;
                        Statics.MasterBootDaemonIpAddressBackupDcn = backupBootDaemonIP;
                        string redundantBackupBootDaemonIP = string.IsNullOrEmpty(masterbootdaemonsetup.BootDaemonRedundantBackupDcnIpAdd) ? string.Empty : masterbootdaemonsetup.BootDaemonRedundantBackupDcnIpAdd;
                        values["RedundantServerIpRedundantDiscoveryPoint"] = redundantBackupBootDaemonIP;
                        Statics.MasterBootDaemonRedundantIpAddressBackupDcn = redundantBackupBootDaemonIP;
                        values["RedundantDiscoveryPointUsed"] = masterbootdaemonsetup.BackupDcnPointUsed.ToString();
                        Statics.IsBackupDcnSetupUsed = masterbootdaemonsetup.BackupDcnPointUsed;

                        // The node address is stored as the dialog returns it, without the
                        // empty-string normalisation used above.
                        values["NodeIpAddress"] = masterbootdaemonsetup.RemoteClientDcnEntryNodeIpAddress;
                        Statics.NodeIpAddress = masterbootdaemonsetup.RemoteClientDcnEntryNodeIpAddress;

                        appConfig.UpdateAppSettings(values);
                        appConfig.Save();
                    }
                }

                // No shutdown, otherwise databasesinodac is not correctly filled
                Process.GetCurrentProcess().Kill();
            }
        }
        #endregion Remote MasterBootdaemon Connection Setup       

        /// <summary>
        /// Check if two valid ipadresses exist
        /// </summary>
        /// <returns>true if no ip address is empty</returns>
        private bool CheckIpAddressNotEmpty()
        {
            // A missing tag means the redundant graph is not drawn, and that counts as not filled
            // in.
            if (this.masterLanLabelTag == null ||
                this.masterXtranLabelTag == null ||
                this.redundantLanLabelTag == null ||
                this.redundantXtranLabelTag == null)
            {
                return false;
            }

            // Exact comparison with the empty string: any other text passes, including whitespace.
            if (this.masterLanLabelTag.Text == string.Empty ||
                this.masterXtranLabelTag.Text == string.Empty ||
                this.redundantLanLabelTag.Text == string.Empty ||
                this.redundantXtranLabelTag.Text == string.Empty)
            {
                // empty Ip Address found!
                return false;
            }

            if (this.masterXtranNodeLabelTag == null || this.redundantXtranLabelTag == null)
            {
                return false;
            }

            // The node-address labels are the last required fields. The backup labels are never
            // checked here.
            if (this.masterXtranNodeLabelTag.Text == string.Empty ||
                this.redundantXtranNodeLabelTag.Text == string.Empty)
            {
                return false;
            }

            return true;
        }
    }
}
