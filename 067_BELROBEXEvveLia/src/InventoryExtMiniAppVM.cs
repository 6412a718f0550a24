using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The reports mini app that the inventory screen (InventoryVM) finds by its name among the
    /// types registered for GuiExternalMiniApp. Its view model is made on the first LoadMiniApp and
    /// kept between openings.
    /// </summary>
    public class InventoryExtMiniAppVM : IExternalMiniApp
    {
        public string Name
        {
            get { return MiniAppVM.Enum_MiniApp.MiniApp_Inventory.ToString(); }
        }

        public ExternalMiniAppViewModel ViewModel { get; private set; }

        public ResourceDictionary ResourceDictionary { get; private set; }

        public InventoryExtMiniAppVM()
        {
            ResourceDictionary = new ResourceDictionary();
            ResourceDictionary.Source = new Uri( string.Format( "/{0};component/GUI/RD_ReportServerMiniApp.xaml", Assembly.GetExecutingAssembly().GetName().Name ), UriKind.Relative );
        }

        public void LoadMiniApp()
        {
            ViewModel = new InventoryExtMiniAppViewModel( this );
        }
    }

    /// <summary>
    /// The reports and the result files of the report server (component REP, endpoint
    /// WCFReportServerClientConfig): create, delete, run, schedule and unschedule reports; list,
    /// show, download and delete result files. The rows follow the server's report callbacks.
    /// </summary>
    public class InventoryExtMiniAppViewModel : ExternalMiniAppViewModel
    {
        private WCFReportServerClient client;
        private ReportRowTag selectedReport;
        private ReportFileRowTag selectedReportFile;
        private ReportConfigControlVM reportConfigControl;
        private object reportFileDocument;
        private bool busyIndicatorIsBusy;
        private string busyIndicatorBusyContent = string.Empty;

        public ObservableCollection<ReportRowTag> AllReports { get; private set; }
        public ObservableCollection<ReportRowTag> AllReportsSelection { get; private set; }
        public ObservableCollection<ReportFileRowTag> AllReportFiles { get; private set; }
        public ObservableCollection<ReportFileRowTag> AllReportFilesSelection { get; private set; }

        /// <summary>
        /// The followed report; its settings are shown in ReportConfigControl.
        /// </summary>
        public ReportRowTag SelectedReport
        {
            get { return selectedReport; }
            set
            {
                selectedReport = value;
                OnPropertyChanged( "SelectedReport" );
                ReportConfigControl = selectedReport == null ? null : CreateReportConfigControl( selectedReport.Report );
            }
        }

        public ReportFileRowTag SelectedReportFile
        {
            get { return selectedReportFile; }
            set { selectedReportFile = value; OnPropertyChanged( "SelectedReportFile" ); }
        }

        public ReportConfigControlVM ReportConfigControl
        {
            get { return reportConfigControl; }
            private set { reportConfigControl = value; OnPropertyChanged( "ReportConfigControl" ); }
        }

        /// <summary>
        /// The selected result file as read from the server, shown in the PDF viewer.
        /// </summary>
        public object ReportFileDocument
        {
            get { return reportFileDocument; }
            private set { reportFileDocument = value; OnPropertyChanged( "ReportFileDocument" ); }
        }

        public bool BusyIndicatorIsBusy
        {
            get { return busyIndicatorIsBusy; }
            set { busyIndicatorIsBusy = value; OnPropertyChanged( "BusyIndicatorIsBusy" ); }
        }

        public string BusyIndicatorBusyContent
        {
            get { return busyIndicatorBusyContent; }
            set { busyIndicatorBusyContent = value; OnPropertyChanged( "BusyIndicatorBusyContent" ); }
        }

        public InventoryExtMiniAppViewModel( IExternalMiniApp externalMiniApp ) : base( externalMiniApp )
        {
            AllReports = new ObservableCollection<ReportRowTag>();
            AllReportsSelection = new ObservableCollection<ReportRowTag>();
            AllReportFiles = new ObservableCollection<ReportFileRowTag>();
            AllReportFilesSelection = new ObservableCollection<ReportFileRowTag>();
        }

        #region Load and dispose

        protected override bool Load( bool alreadyLoaded )
        {
            if ( !alreadyLoaded )
            {
                // The mini app keeps this view model between openings: loaded again, it is live
                // again, so that closing the screen disposes it (its subscription) once more.
                IsDisposed = false;
                MethodResult result;
                client = new WCFReportServerClient( "WCFReportServerClientConfig" );
                client.ReportStatusUpdateEvent += OnReportStatusUpdate;
                client.ReportAddedEvent += OnReportAdded;
                client.ReportDeletedEvent += OnReportDeleted;
                // The ping makes the server know this client's callback channel, which the
                // subscription is told on.
                client.Ping( Statics.Guid, out result );
                if ( result.Success )
                {
                    client.Subscribe( NotificationProfile.AllChanges, Statics.UserCookie, out result );
                }
                Logging.Write( KnownTracer.GUI, TracingLevel.Information, "InventoryExtMiniApp: report server subscribed {0}", result );
            }

            LoadReportsAndFiles( true );
            return true;
        }

        protected override void OnDispose()
        {
            if ( client != null )
            {
                MethodResult result;
                client.Unsubscribe( NotificationProfile.AllChanges, Statics.UserCookie, out result );
                client.ReportStatusUpdateEvent -= OnReportStatusUpdate;
                client.ReportAddedEvent -= OnReportAdded;
                client.ReportDeletedEvent -= OnReportDeleted;
                client.Dispose();
                client = null;
            }

            base.OnDispose();
        }

        /// <summary>
        /// Reads the report list (when asked) and the result file list in the background, with the
        /// busy indicator shown, and fills the grids when both are read.
        /// </summary>
        private void LoadReportsAndFiles( bool withReports )
        {
            Dictionary<string, ReportType> reports = null;
            List<string> files = null;
            MethodResult result = MethodResult.OK;

            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += ( sender, e ) =>
            {
                if ( withReports )
                {
                    reports = client.GetReportList( Statics.UserCookie, out result );
                }
                if ( result.Success )
                {
                    files = client.GetReportFileList( Statics.UserCookie, out result );
                }
            };
            bgWorker.RunWorkerCompleted += ( sender, e ) =>
            {
                BusyIndicatorIsBusy = false;
                if ( reports != null )
                {
                    AllReports.Clear();
                    foreach ( var report in reports.Values )
                    {
                        AllReports.Add( new ReportRowTag( report, report.ReportStatus ) );
                    }
                }
                if ( files != null )
                {
                    AllReportFiles.Clear();
                    foreach ( var file in files )
                    {
                        AllReportFiles.Add( CreateReportFileRow( file ) );
                    }
                }
                ShowError( result );
            };

            BusyIndicatorBusyContent = GuiTranslation.Translate( "CommonPleaseWait", ModuleType.MainApp );
            BusyIndicatorIsBusy = true;
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The server names a result file "&lt;type&gt;^&lt;report name&gt;^&lt;yyyy-MM-dd HH-mm-ss&gt;.&lt;format&gt;"; a
        /// file named otherwise shows no report name and date.
        /// </summary>
        private static ReportFileRowTag CreateReportFileRow( string file )
        {
            string[] parts = Path.GetFileNameWithoutExtension( file ).Split( '^' );
            return new ReportFileRowTag( file, Path.GetExtension( file ).TrimStart( '.' ),
                parts.Length == 3 ? parts[1] : string.Empty, parts.Length == 3 ? parts[2] : string.Empty );
        }

        private ReportConfigControlVM CreateReportConfigControl( ReportType report )
        {
            if ( report is ReportTypeTimedEventReport )
            {
                MethodResult result;
                int timeFrame = client.GetTimedEventTimeFrame( Statics.UserCookie, out result );
                return new TimedEventConfigurationReportConfigControlVM( report, timeFrame );
            }
            if ( report is ReportTypeEventReport )
                return new EventConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeFiberOpticsReport )
                return new FiberOpticsConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeHardwareInventory )
                return new HardWareInventoryReportConfigControlVM( report );
            if ( report is ReportTypeLinkConfiguration )
                return new LinkConfigurationReportConfigControlVM( report );
            if ( report is ReportTypePortOccupancyReport )
                return new PortOccupancyConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeServiceConfiguration )
                return new ServiceConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeSoftwareReport )
                return new SoftWareConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeSyncEReport )
                return new SyncEConfigurationReportConfigControlVM( report );
            if ( report is ReportTypeTunnelConfigurationReport )
                return new TunnelConfigurationReportConfigControlVM( report );
            return new ReportConfigControlVM( report );
        }

        private static void ShowError( MethodResult result )
        {
            if ( !result.Success )
                ToolWindowViewModel.ShowErrorMessage( result, GuiTranslation.Translate( "TitleActionFailed" ), Application.Current.MainWindow );
        }

        #endregion Load and dispose

        #region Report server callbacks

        // The callbacks come on WCF threads; the rows are changed on the GUI thread.
        private void OnReportStatusUpdate( string reportName, int reportId, ReportStatus reportStatus )
        {
            Application.Current.Dispatcher.BeginInvoke( new Action( () =>
            {
                var row = AllReports.FirstOrDefault( r => r.DisplayName == reportName );
                if ( row != null )
                {
                    row.ReportStatus = reportStatus;
                }
            } ) );
        }

        private void OnReportAdded( ReportType report )
        {
            Application.Current.Dispatcher.BeginInvoke( new Action( () =>
            {
                if ( !AllReports.Any( r => r.DisplayName == report.ReportName ) )
                {
                    AllReports.Add( new ReportRowTag( report, report.ReportStatus ) );
                }
            } ) );
        }

        private void OnReportDeleted( string reportName )
        {
            Application.Current.Dispatcher.BeginInvoke( new Action( () =>
            {
                var row = AllReports.FirstOrDefault( r => r.DisplayName == reportName );
                if ( row != null )
                {
                    AllReports.Remove( row );
                    if ( SelectedReport == row )
                    {
                        SelectedReport = null;
                    }
                }
            } ) );
        }

        #endregion Report server callbacks

        #region Report commands

        private ICommand createReportCommand;
        public ICommand CreateReportCommand
        {
            get { return createReportCommand ?? ( createReportCommand = new RelayCommand( CreateReport ) ); }
        }

        /// <summary>
        /// The report wizard creates the report on the server; its row comes with ReportAdded.
        /// </summary>
        private void CreateReport()
        {
            var wizardVM = new WizardDialogViewModel( new GuiBaseInventory( client ), Statics.Icon );
            wizardVM.ShowWindow( Statics.MainWindow );
        }

        private ICommand deleteReportCommand;
        public ICommand DeleteReportCommand
        {
            get { return deleteReportCommand ?? ( deleteReportCommand = new RelayCommand( DeleteReport, () => AllReportsSelection.Count > 0 ) ); }
        }

        /// <summary>
        /// The rows go with ReportDeleted.
        /// </summary>
        private void DeleteReport()
        {
            if ( DXMessageBox.Show( GuiTranslation.Translate( "IMDeleteReportText", ModuleType.MainApp ),
                GuiTranslation.Translate( "IMDeleteReportQuestion", ModuleType.MainApp ),
                MessageBoxButton.OKCancel, MessageBoxImage.Question ) != MessageBoxResult.OK )
            {
                return;
            }

            MethodResult result;
            client.DeleteReports( AllReportsSelection.Select( r => r.DisplayName ).ToList(), Statics.UserCookie, out result );
            ShowError( result );
        }

        private ICommand startReportCommand;
        public ICommand StartReportCommand
        {
            get { return startReportCommand ?? ( startReportCommand = new RelayCommand( StartReport, () => SelectedReport != null ) ); }
        }

        /// <summary>
        /// The run's statuses come with ReportStatusUpdate.
        /// </summary>
        private void StartReport()
        {
            MethodResult result;
            client.RunReport( SelectedReport.DisplayName, Statics.UserCookie, out result );
            ShowError( result );
        }

        private ICommand scheduleReportCommand;
        public ICommand ScheduleReportCommand
        {
            get { return scheduleReportCommand ?? ( scheduleReportCommand = new RelayCommand( ScheduleReportPage, () => SelectedReport != null ) ); }
        }

        /// <summary>
        /// The dialog is shown again for as long as OkEventHandler refuses its times.
        /// </summary>
        private void ScheduleReportPage()
        {
            InventoryScheduleReportVM schedule = new InventoryScheduleReportVM( SelectedReport.DisplayName );
            ToolWindowViewModel t = new ToolWindowViewModel( GuiTranslation.Translate( "IMCreateScheduledReportContent", ModuleType.MainApp ), schedule, Statics.Icon );
            t.AddButtonsLevel( GuiTranslation.Translate( "ASSchedule", ModuleType.MainApp ), true, true, "Cancel", true, true );

            t.PreOKButtonEvent += OkEventHandler;
            t.ShowWindow( Statics.MainWindow );
            while ( schedule.ParametersInvalidated )
            {
                schedule.ParametersInvalidated = false;
                t.ShowWindow( Statics.MainWindow );
            }
        }

        private void OkEventHandler( object sender, EventArgs e )
        {
            ToolWindowViewModel t = sender as ToolWindowViewModel;
            InventoryScheduleReportVM schedule = t == null ? null : t.ItsContent as InventoryScheduleReportVM;
            if ( schedule == null )
                return;

            if ( !schedule.IsValid )
            {
                schedule.ParametersInvalidated = true;
                DXMessageBox.Show( Application.Current.MainWindow, GuiTranslation.Translate( "IMInvalidScheduleTime", ModuleType.MainApp ), GuiTranslation.Translate( "Error" ), MessageBoxButton.OK, MessageBoxImage.Asterisk );
                return;
            }

            WCFAppSchedulerTimeInfo tInfo = new WCFAppSchedulerTimeInfo( -1 );
            tInfo.StartTime = schedule.StartDate.Date + schedule.StartTime.TimeOfDay;
            if ( schedule.PeriodicChecked )
            {
                tInfo.NumberRepeats = schedule.RepeatingForever ? -1 : schedule.ConfiguredRepeats;
                tInfo.TimeSpan = new TimeSpan( schedule.ConfiguredTimeIntervalDays, schedule.ConfiguredTimeIntervalHours,
                    schedule.ConfiguredTimeIntervalMins, schedule.ConfiguredTimeIntervalSecs );
            }

            MethodResult result;
            int scheduledActionId = client.ScheduleReport( schedule.ReportName, tInfo, Statics.UserCookie, out result );
            var row = AllReports.FirstOrDefault( r => r.DisplayName == schedule.ReportName );
            if ( result.Success && row != null )
            {
                row.Report.ScheduledActionId = scheduledActionId;
                row.Report.SchedulerTimeInfos = new List<WCFAppSchedulerTimeInfo> { tInfo };
                row.ReportScheduled = true;
                if ( row == SelectedReport )
                    ReportConfigControl = CreateReportConfigControl( row.Report );
            }
            ShowError( result );
        }

        private ICommand unScheduleReportCommand;
        public ICommand UnScheduleReportCommand
        {
            get { return unScheduleReportCommand ?? ( unScheduleReportCommand = new RelayCommand( UnScheduleReport, () => SelectedReport != null && SelectedReport.ReportScheduled ) ); }
        }

        private void UnScheduleReport()
        {
            MethodResult result;
            client.UnscheduleReport( SelectedReport.DisplayName, Statics.UserCookie, out result );
            if ( result.Success )
            {
                SelectedReport.Report.ScheduledActionId = -1;
                SelectedReport.ReportScheduled = false;
                ReportConfigControl = CreateReportConfigControl( SelectedReport.Report );
            }
            ShowError( result );
        }

        #endregion Report commands

        #region Result file commands

        private ICommand refreshReportFilesListCommand;
        public ICommand RefreshReportFilesListCommand
        {
            get { return refreshReportFilesListCommand ?? ( refreshReportFilesListCommand = new RelayCommand( () => LoadReportsAndFiles( false ) ) ); }
        }

        private ICommand selectReportFileCommand;
        public ICommand SelectReportFileCommand
        {
            get { return selectReportFileCommand ?? ( selectReportFileCommand = new RelayCommand( SelectReportFile, () => SelectedReportFile != null && string.Equals( SelectedReportFile.ReportFileType, "pdf", StringComparison.OrdinalIgnoreCase ) ) ); }
        }

        private void SelectReportFile()
        {
            byte[] data = ReadReportFile( SelectedReportFile.DisplayName );
            if ( data != null )
            {
                ReportFileDocument = new MemoryStream( data );
            }
        }

        private ICommand downloadReportFileCommand;
        public ICommand DownloadReportFileCommand
        {
            get { return downloadReportFileCommand ?? ( downloadReportFileCommand = new RelayCommand( DownloadReportFile, () => SelectedReportFile != null ) ); }
        }

        private void DownloadReportFile()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = SelectedReportFile.DisplayName;
            bool? saved = dlg.ShowDialog();
            if ( !saved.HasValue || !saved.Value )
            {
                return;
            }

            byte[] data = ReadReportFile( SelectedReportFile.DisplayName );
            if ( data == null )
            {
                return;
            }

            try
            {
                File.WriteAllBytes( dlg.FileName, data );
            }
            catch ( Exception exception )
            {
                DXMessageBox.Show( Application.Current.MainWindow, exception.Message, GuiTranslation.Translate( "Error" ), MessageBoxButton.OK, MessageBoxImage.Hand );
            }
        }

        /// <summary>
        /// The file's bytes, or null (told to the user) when the server has no such file.
        /// </summary>
        private byte[] ReadReportFile( string fileName )
        {
            using ( Stream stream = client.GetReportFile( fileName, Statics.UserCookie ) )
            {
                if ( stream == null )
                {
                    Logging.Write( KnownTracer.GUI, TracingLevel.Error, "InventoryExtMiniApp: report file {0} not read", fileName );
                    DXMessageBox.Show( Application.Current.MainWindow, GuiTranslation.Translate( "IMReportFileNotRead", ModuleType.MainApp ), GuiTranslation.Translate( "TitleActionFailed" ), MessageBoxButton.OK, MessageBoxImage.Information );
                    return null;
                }

                var memory = new MemoryStream();
                stream.CopyTo( memory );
                return memory.ToArray();
            }
        }

        private ICommand deleteReportFilesCommand;
        public ICommand DeleteReportFilesCommand
        {
            get { return deleteReportFilesCommand ?? ( deleteReportFilesCommand = new RelayCommand( DeleteReportFiles, () => AllReportFilesSelection.Count > 0 ) ); }
        }

        private void DeleteReportFiles()
        {
            MethodResult result;
            client.DeleteReportFiles( AllReportFilesSelection.Select( f => f.DisplayName ).ToList(), Statics.UserCookie, out result );
            ShowError( result );
            LoadReportsAndFiles( false );
        }

        #endregion Result file commands
    }
}
