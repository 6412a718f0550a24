/*
 * Backs a screen for the database server's configuration databases, the local backup files and the
 * backups kept on node CSM cards, and lets the user select, create, delete, back up, restore,
 * migrate and copy them. Service calls run on raw threads, on BackgroundWorkers or directly in
 * dialog handlers. Most helpers that touch the UI re-post themselves to the application dispatcher
 * when called from another thread. The shared dbSettings object holds the working server,
 * database, user and password, and its property setters write into it and start a refresh. A
 * dialog handler and the node transfer workers share the nodeDict and fileName fields.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GUIModel;
using BELROBEX.CommonDatabase;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Derives from MiniAppVM. The base supplies AppInterface, the busy indicator properties and
    /// OnPropertyChanged, which this class uses to disable its commands while a background
    /// operation runs.
    /// </summary>
    public class DatabasesVM : MiniAppVM
    {
        /// <summary>
        /// Upper limit of backups per node. ShowBackupNodeSelection refuses the whole copy when a
        /// ticked CSM's node already reports this many files or more, e.g. 5 files gives 5 &gt;= 5
        /// and is refused, while 4 passes.
        /// </summary>
        private static readonly int MAX_NUMBER_OF_DATABASE_ON_NODE = 5;

		/// <summary>
		/// Working connection settings, taken from DashBoardVM at Load and again in
		/// DatabaseChanged. SelectedServer, SelectedDatabase, UserName and Password read and write
		/// through this object, so it must be non-null before those setters run.
		/// </summary>
		private DbSettings dbSettings;

        /// <summary>
        /// One delegate type for each method that re-posts itself to the application dispatcher
        /// with BeginInvoke when called from a worker thread. Each signature must match the method
        /// it wraps, because BeginInvoke passes the extra arguments by position.
        /// </summary>
        private delegate void ClearAllDatabaseselectionDelagate();
        private delegate void ClearAllDatabasesDelagate();
        private delegate void DatabaseChangedDelagate();
        private delegate void FillBackupDatabasesDelagate();
        private delegate void FillDatabasesTableDelegate();
        private delegate void FillNodeDatabasesAsyncDelagate();
        private delegate void FillNodeDatabasesDelagate();
        private delegate void SetCursorDelagate(Cursor cursor);
        private delegate void ShowBackupNodeSelectionDelagate(string fileName);
        private delegate void ShowDatabaseCreateDelegate();
        private delegate void ShowDatabaseCredentialsDelegate();
        private delegate void ShowMessageDelagate(string message, string title, MessageBoxImage image);

        /// <summary>
        /// Names of the valid configuration databases from the last RefreshDatabases, in sorted
        /// order. FillDatabasesTable builds rows from it, create and delete edit it in place, and
        /// the restore dialog checks a new name against it.
        /// </summary>
        private List<string> databaseList;
        /// <summary>
        /// True while RefreshDatabases queries the server. IsDatabaseValid,
        /// DatabaseTableSelectionChanged and the select and migrate checks refuse to act while it
        /// is set.
        /// </summary>
        private bool isRefreshingDatabases;
        private DatabaseRowTag selectedDatabaseRowTag;
        private NodeDatabaseRowTag selectedNodeDatabaseRowTag;
        private ObservableCollection<NodeDatabaseRowTag> allNodeDatabases;
        private ObservableCollection<NodeDatabaseRowTag> allNodeDatabasesSelection;
        private ObservableCollection<NodeDatabaseRowTag> allBackupDatabasesSelection;
        /// <summary>
        /// Set at the end of the first FormLoaded. Until then the SelectedServer setter does not
        /// start a refresh and SetServerStartedState returns at once.
        /// </summary>
        private bool formLoaded;
        private string selectedNodeDatabase;
        /// <summary>
        /// Row of the databases tree that the view expands. FillDatabasesTable sets it to the
        /// server row after each rebuild.
        /// </summary>
        private RowTag expandedNode;

        //start threads
        Thread createDatabaseThread;
        /// <summary>
        /// Worker threads for create, list refresh, node listing and delete. Each starter method
        /// aborts the previous thread of its kind before it starts a new one.
        /// </summary>
        Thread databaseThread;
        Thread nodeDatabaseThread;
        Thread deleteDatabaseThread;

        /// <summary>
        /// True while CreateDatabase or DeleteDatabase runs on its thread, which makes
        /// CanRefreshDatabases return false. Both methods reset it on their early exits and at
        /// their normal end.
        /// </summary>
        private bool createDeleteBusy;


        /// <summary>
        /// Raises a change notification so the view can expand the given row.
        /// </summary>
        public RowTag ExpandedNode
        {
            get { return expandedNode; }
            set
            {
                expandedNode = value;
                OnPropertyChanged("ExpandedNode");
            }
        }

        protected string Name { get; private set; }

        /// <summary>
        /// Server and database of the settings read at Load or at the last DatabaseChanged. They
        /// are used to detect a change of configuration, to mark the active row, and to block
        /// deleting or migrating the active database.
        /// </summary>
        private string configDatabase = string.Empty;
        private string configDatabaseServer = string.Empty;

        /// <summary>
        /// Sets the mini-app type before it is logged, and creates all six collections so that
        /// bindings find non-null lists before Load runs. Settings are not read here.
        /// </summary>
        public DatabasesVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Database;

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "MiniAppVM constructor {0}", this.MiniAppType);
            
            InitTables();

            NodeDatabaseText = string.Empty;
        }

        private string nodeDatabaseText = string.Empty;
        /// <summary>
        /// Status text for the node table. FillNodeDatabasesAsync sets a retrieving message, and
        /// FillNodeDatabases clears it once it has walked the nodes.
        /// </summary>
        public string NodeDatabaseText
        {
            get { return nodeDatabaseText; }
            set 
            { 
                nodeDatabaseText = value;
                OnPropertyChanged("NodeDatabaseText");
            }
        }

        /// <summary>
        /// On a repeat load only FormLoaded runs, which clears the three selections. On the first
        /// load the settings are read and both snapshots are taken, and SelectedServer is set while
        /// formLoaded is still false, so that setter does not refresh. The single refresh then
        /// comes from FormLoaded. If the dashboard returns null settings, both snapshots are null
        /// and the setter ignores the null value.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                FormLoaded();
                return true;
            }

            dbSettings = DashBoardVM.GetLocalConnectionSettings();
            configDatabase = dbSettings?.DatabaseFile;
            configDatabaseServer = dbSettings?.DatabaseServer;

            SelectedServer = configDatabaseServer;

            FormLoaded();

            return true;
        }

        /// <summary>
        /// Stops the periodic refresh timer, if one was created, before the base disposes the mini
        /// app.
        /// </summary>
        protected override void OnDispose()
        {
            if (refreshTimer != null)
            {
                refreshTimer.Dispose();
            }
            base.OnDispose();
        }


        /// <summary>
        /// Rows of the databases tree. The first is a server row with an empty parent id, and each
        /// database row that follows names the server row's id as its parent.
        /// </summary>
        public ObservableCollection<DatabaseRowTag> AllDatabases { get; private set; }

        /// <summary>
        /// Rows selected in the databases tree. The command checks act only on a single non-server
        /// row here, or on the first row.
        /// </summary>
        public ObservableCollection<DatabaseRowTag> AllDatabasesSelection { get; private set; }

        public ObservableCollection<NodeDatabaseRowTag> AllNodeDatabases
        {
            get { return allNodeDatabases; }
            set { allNodeDatabases = value; }
        }

        public ObservableCollection<NodeDatabaseRowTag> AllNodeDatabasesSelection
        {
            get { return allNodeDatabasesSelection; }
            set { allNodeDatabasesSelection = value; }
        }

        /// <summary>
        /// Local backup files, as rows without a parent, rebuilt by FillBackupDatabases.
        /// </summary>
        public ObservableCollection<NodeDatabaseRowTag> AllBackupDatabases { get; private set; }

        public ObservableCollection<NodeDatabaseRowTag> AllBackupDatabasesSelection
        {
            get { return allBackupDatabasesSelection; }
            set { allBackupDatabasesSelection = value; }
        }

        /// <summary>
        /// A null or empty value is ignored. A leading ".\" is replaced by the machine's host name:
        /// with host pc1, ".\inst" becomes "pc1\inst", because Substring(1) keeps the backslash.
        /// The value is written into dbSettings and the selected row is dropped. Once the form has
        /// loaded, the database list is then reloaded on a new thread.
        /// </summary>
        public string SelectedServer
        {
            get
            {
                if (this.dbSettings != null)
                {
                    return this.dbSettings.DatabaseServer;
                }

                return null;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.StartsWith(@".\"))
                    {
                        value = System.Net.Dns.GetHostName() + value.Substring(1);
                    }
                    this.dbSettings.DatabaseServer = value;
                    OnPropertyChanged("SelectedServer");
                    SelectedDatabaseRowTag = null;
                    if (formLoaded)
                    {
                        RefreshDatabasesAsync();
                    }
                }
            }
        }

        public DatabaseRowTag SelectedDatabaseRowTag
        {
            get { return selectedDatabaseRowTag; }
            set
            {
                selectedDatabaseRowTag = value;
                OnPropertyChanged("SelectedDatabaseRowTag");
            }
        }

        public NodeDatabaseRowTag SelectedNodeDatabaseRowTag
        {
            get { return selectedNodeDatabaseRowTag; }
            set
            {
                selectedNodeDatabaseRowTag = value;
                OnPropertyChanged("SelectedNodeDatabaseRowTag");
            }
        }

        /// <summary>
        /// Reads and writes dbSettings.DatabaseFile directly, so picking a row changes the working
        /// settings, and SaveDatabaseSettings later sends them as they stand. The setter assumes
        /// dbSettings is non-null.
        /// </summary>
        public string SelectedDatabase
        {
            get
            {
                if (this.dbSettings != null)
                {
                    return this.dbSettings.DatabaseFile;
                }

                return null;
            }
            set { this.dbSettings.DatabaseFile = value; }
        }

        public string SelectedNodeDatabase
        {
            get { return this.selectedNodeDatabase; }
            set { this.selectedNodeDatabase = value; }
        }

        protected bool IsFilteringDatabases { get; set; }

        /// <summary>
        /// Changing the user or the password restarts the database list refresh, because the server
        /// query uses these credentials. Unlike SelectedServer, this happens even before the form
        /// has loaded.
        /// </summary>
        public string UserName
        {
            get { return this.dbSettings.User; }
            set
            {
                this.dbSettings.User = value;
                RefreshDatabasesAsync();
            }
        }

        public string Password
        {
            get { return this.dbSettings.Password; }
            set
            {
                this.dbSettings.Password = value;
                RefreshDatabasesAsync();
            }
        }

        /// <summary>
        /// Can be called from any thread. Off the dispatcher thread it re-posts itself and returns,
        /// the pattern the other delegate-backed helpers follow. It re-reads the local settings.
        /// Only when the server or database differ from the snapshot does it clear both database
        /// tables, take a new snapshot and assign SelectedServer, which reloads the list once the
        /// form has loaded.
        /// </summary>
        public void DatabaseChanged()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DatabaseChangedDelagate(this.DatabaseChanged));
                return;
            }

            dbSettings = DashBoardVM.GetLocalConnectionSettings();
            if (dbSettings != null)
            {
                if ((configDatabase != dbSettings.DatabaseFile) || (configDatabaseServer != dbSettings.DatabaseServer))
                {
                    AllDatabases.Clear();
                    AllDatabasesSelection.Clear();

                    configDatabase = dbSettings.DatabaseFile;
                    configDatabaseServer = dbSettings.DatabaseServer;
                    // Assigning through the property applies the ".\" host-name rule and starts
                    // RefreshDatabasesAsync when the form is loaded.
                    SelectedServer = configDatabaseServer;
                }
            }
 
            // close other miniapps than myself when user has change of architecture
            if (AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) is DashBoardVM) // Only close if dashboard is acvtive!
            {
                // The database screen, help, add-ons and advanced mini apps stay open, and the
                // rest are closed.
                List<Enum_MiniApp> exceptions = new List<Enum_MiniApp>();
                exceptions.Add(Enum_MiniApp.MiniApp_Database);
                exceptions.Add(Enum_MiniApp.MiniApp_Help);
                exceptions.Add(Enum_MiniApp.MiniApp_Addons);
                exceptions.Add(Enum_MiniApp.MiniApp_Advanced);
                AppInterface.CloseAllMiniApps(exceptions);
            }
        }

        /// <summary>
        /// Closing is refused only while the busy indicator is up, during a restore, a settings
        /// save, a node copy or a node retrieve, and the reason is a translated text. Otherwise the
        /// reason is empty.
        /// </summary>
        public override bool CanClose(out string cannotCloseReason)
        {
            if (BusyIndicatorIsBusy)
            {
                cannotCloseReason = GuiTranslation.Translate("DatabaseMiniAppCannotBeClosedActionOngoingInfo", ModuleType.MainApp);
            }
            else
            {
                cannotCloseReason = string.Empty;
            }
            return !BusyIndicatorIsBusy;
        }

        public bool IsRefreshingDatabases
        {
            get { return isRefreshingDatabases; }
            set { isRefreshingDatabases = value; }
        }



        /// <summary>
        /// Each collection is created once here. Later code clears and refills the same instances
        /// and never replaces them.
        /// </summary>
        private void InitTables()
        {

            AllDatabases = new ObservableCollection<DatabaseRowTag>();
            AllDatabasesSelection = new ObservableCollection<DatabaseRowTag>();
            AllNodeDatabases = new ObservableCollection<NodeDatabaseRowTag>();
            AllNodeDatabasesSelection = new ObservableCollection<NodeDatabaseRowTag>();
            AllBackupDatabases = new ObservableCollection<NodeDatabaseRowTag>();
            AllBackupDatabasesSelection = new ObservableCollection<NodeDatabaseRowTag>();
        }



        /// <summary>
        /// Returns at once before the first FormLoaded. After that it reassigns the database from
        /// the settings, replays the selection handlers and reloads the node backup table on a new
        /// thread.
        /// </summary>
        public void SetServerStartedState(bool serversStarted)
        {
            if (formLoaded == false)
            {
                return;
            }

            this.SelectedDatabase = dbSettings.DatabaseFile;
            DatabaseTableSelectionChanged();
            BackupDatabaseTableSelectionChanged();
            FillNodeDatabasesAsync();
        }


        /// <summary>
        /// Runs on the BackgroundWorker started by SelectDatabase. The settings are passed to the
        /// model service together with the application's auto-start flag.
        /// </summary>
        public void SaveDatabaseSettings()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Going to save database settings");
            MethodResult result;
            Statics.IWCF_MBD.Initialize(this.dbSettings, AppInterface.AutoStartServers, out result);
        }


        /// <summary>
        /// Backs up the selected database with the given comment. The service call blocks the
        /// calling thread, here the dialog's OK handler. An exception restores the cursor and
        /// returns false without a message. On success the local backup table is rebuilt and the
        /// database list reloaded so that the row data is current. On failure the first error
        /// code's text is shown and all errors are logged.
        /// </summary>
        private bool BackupDatabase(string comment)
        {
            MethodResult errors = new MethodResult();

            SetCursor(Cursors.Wait);
            try
            {
                Statics.IWCF_DBS.BackupLocalDatabase(this.SelectedServer, this.SelectedDatabase, UserName, Password, comment, Statics.UserCookie, out errors);
            }
            catch (Exception)
            {
                SetCursor(null);
                return false;
            }
            SetCursor(null);

            if (errors.Success)
            {
                ShowMessage("DBDatabaseBackupSuccess", "DBSuccess", MessageBoxImage.Information);

                FillBackupDatabases();
                RefreshDatabasesAsync();     // update infromation in AllDatabases
            }
            else
            {
                ShowMessage(errors.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to backup the database: {0}", errors.Errors.ToCommaSeparatedString());
            }

            return errors.Success;
        }

		/// <summary>
		/// Runs on createDatabaseThread. The name is first checked by the service, and a refusal is
		/// reported as an existing database. After the create call, only the later validity check
		/// decides whether the name joins databaseList and the table is redrawn. The create result
		/// does not decide this. The method returns errors.Success as it stands after that check.
		/// </summary>
		private bool CreateDatabase(string newDatabaseName)
		{
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Creating database " + newDatabaseName + "...");

			SetCursor(Cursors.Wait);
			createDeleteBusy = true;

			MethodResult errors = new MethodResult();
			try
			{
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Verifying database name...");

				// The database argument is null here, so only the new name is checked against the
				// selected server.
				if (!Statics.IWCF_DBS.CheckValidDatabaseName(this.SelectedServer, null, UserName, Password, newDatabaseName, Statics.UserCookie, ref errors))
				{
					ShowMessage("DBDatabaseAlreadyExists", "DBError", MessageBoxImage.Error);
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Database already exists", MessageBoxImage.Error);
					SetCursor(null);
					createDeleteBusy = false;
					return false;
				}

                Statics.IWCF_DBS.CreateConfigurationDatabase(this.SelectedServer, newDatabaseName, UserName, Password, true, null, "", Statics.UserCookie, ref errors);

			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Creating database " + newDatabaseName + " failed: " + ex.Message);
				SetCursor(null);
				createDeleteBusy = false;
				return false;
			}
			SetCursor(null);

			if (errors.Success)
			{
				ShowMessage("DBCreatedDatabase", "DBSuccess", MessageBoxImage.Information);
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Created database " + newDatabaseName);
			}
			else
			{
				ShowMessage(errors.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
				Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to create database: {0}", errors.Errors.ToCommaSeparatedString());
			}

            // Runs after both the success and the failure message, and outside the try block.
            if (Statics.IWCF_DBS.CheckValidBelrobexDatabase(this.SelectedServer, null, UserName, Password, newDatabaseName, Statics.UserCookie, ref errors))
            {
                databaseList.Add(newDatabaseName);
                FillDatabasesTable();
            }
            else
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Failed to create database for an unknown reason.", MessageBoxImage.Error);
                ShowMessage("DBCreateDatabaseFailed", "DBError", MessageBoxImage.Error);
            }

			createDeleteBusy = false;

			return errors.Success;
		}


        /// <summary>
        /// An empty name is ignored. A running create thread is aborted before the new one starts.
        /// </summary>
        private void CreateDatabaseAsync(string newDatabaseName)
        {
            if (string.IsNullOrEmpty(newDatabaseName))
                return;

            if (createDatabaseThread != null) createDatabaseThread.Abort();

            createDatabaseThread = new Thread(delegate() { CreateDatabase(newDatabaseName); });
            createDatabaseThread.Start();
        }


        // refereshes the AllDatabases table by deleting the selected row
        private bool DeleteDatabase()
        {
            // Deletes SelectedDatabase on SelectedServer from deleteDatabaseThread. On success the
            // name is removed from databaseList and FillDatabasesTable re-posts itself to the
            // dispatcher. On failure the first error is shown. An exception ends the call with
            // false and no message.
            SetCursor(Cursors.Wait);

            MethodResult errors = new MethodResult();
			createDeleteBusy = true;
            try
            {
                Statics.IWCF_DBS.DeleteConfigurationDatabase(this.SelectedServer, this.SelectedDatabase, UserName, Password, Statics.UserCookie, ref errors);
            }
            catch (Exception)
            {
                SetCursor(null);
				createDeleteBusy = false;
                return false;
            }
            SetCursor(null);
            if (errors.Success)
            {
                ShowMessage("DBDatabaseDeleted", "DBSuccess", MessageBoxImage.Information);

                databaseList.Remove(SelectedDatabase);
                FillDatabasesTable();
            }
            else
            {
                ShowMessage(errors.Errors[0].ToString(), "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to delete the database: {0}", errors.Errors.ToCommaSeparatedString());
            }

			createDeleteBusy = false;

			return errors.Success;
        }

        /// <summary>
        /// Aborts a previous delete thread, then runs DeleteDatabase on a new one. DeleteDb asks
        /// for confirmation before calling this.
        /// </summary>
        private void DeleteDatabaseAsync()
        {
            if (deleteDatabaseThread != null) deleteDatabaseThread.Abort();

            deleteDatabaseThread = new Thread(delegate() { DeleteDatabase(); });
            deleteDatabaseThread.Start();
        }



        /// <summary>
        /// Checks the backup name only by its shape: without the extension it must split on '_'
        /// into at least three parts, name, date and time. For example cfg_12345678_123456.bak
        /// gives three. The method then asks for the target database name. The answer is
        /// lower-cased and refused when it is empty or already in databaseList; otherwise
        /// DbsRestoreDatabase runs.
        /// </summary>
        private void RestoreDatabase(string backupFile)
        {
            MethodResult errors = new MethodResult();

            //Check if valid backup file
            if (System.IO.Path.GetFileNameWithoutExtension(backupFile).Split('_').Length < 3) 
            {
                ShowMessage("DBInvalidRestoreFile", "DBError", MessageBoxImage.Error);                
            }else
            {
                //Inputdialog to send to restore
                var myViewModel = new InputDialogControlViewModel(GuiTranslation.Translate("DBDatabaseName", ModuleType.MainApp), "\\w{0,23}");
                var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("DBDatabaseRestore", ModuleType.MainApp), myViewModel, Statics.Icon, System.Windows.SizeToContent.WidthAndHeight, ResizeMode.CanResize);
                toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
                toolWindow.OKButtonEvent += (object s, EventArgs e) => 
                {
                    if (!string.IsNullOrEmpty(myViewModel.InputResult.ToLower()))
                    {
                        // Refuses a name that is already listed as a configuration database on the
                        // server.
                        if (databaseList.Contains(myViewModel.InputResult.ToLower()))
                        {
                            ShowMessage("DBRestoreDatabaseAlreadyExists", "DBError", MessageBoxImage.Error);
                        }
                        else
                        {
                            DbsRestoreDatabase(backupFile, myViewModel.InputResult.ToLower());
                        }                       
                    }
                    else
                    {
                        ShowMessage("DBRestoreDatabaseNameEmpty", "DBError", MessageBoxImage.Error);
                    }
                };
                toolWindow.ShowWindow(null);
            }           
        }

        /// <summary>
        /// Splits the backup name back into its parts for the question text. All parts but the last
        /// two are rejoined with '_' as the database name. The second-to-last part gets '/'
        /// inserted at positions 2 and 5, and the last gets ':' the same way. For
        /// cfg_a_12345678_123456.bak this gives the name cfg_a, 12/34/5678 and 12:34:56. At least
        /// three parts are needed, which RestoreDatabase checks; with two, Substring would get a
        /// negative length.
        /// </summary>
        private void DbsRestoreDatabase(string backupFile, string databaseName)
        {
            MethodResult errors = new MethodResult();

            string[] splittedText = Path.GetFileNameWithoutExtension(backupFile).Split('_');
            string dateString = string.Empty;
            string backupDateString = string.Empty;
            string backupTimeString = string.Empty;

            for (int i = 0; i < splittedText.Length-2; i++)
            {
                dateString = dateString + splittedText[i] + "_";
            }

            dateString = dateString.Substring(0, dateString.Length-1);
            backupDateString = splittedText[splittedText.Length - 2].Insert(2, "/");
            backupDateString = backupDateString.Insert(5, "/");
            backupTimeString = splittedText[splittedText.Length - 1].Insert(2, ":");
            backupTimeString = backupTimeString.Insert(5, ":");

            string questionText = string.Format(GuiTranslation.Translate("DbRestoreDatabaseQuestion", ModuleType.MainApp), dateString, backupDateString, backupTimeString, databaseName);
                
            // Cancel ends the restore with nothing changed, and OK continues.
            if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(questionText, ModuleType.MainApp),
                GuiTranslation.Translate("DbRestoreDatabaseQuestionContinue", ModuleType.MainApp),
                MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            { return; }

            // The busy indicator goes up before the worker starts and comes down in its completed
            // handler, which also keeps the screen from closing in the meantime.
            try
            {
                SetCursor(Cursors.Wait);
                BusyIndicatorBusyContent = GuiTranslation.Translate("DatabaseRestoringIndication", ModuleType.MainApp);
                BusyIndicatorIsBusy = true;

                BackgroundWorker getTableDataWorker = new BackgroundWorker();
                getTableDataWorker.DoWork += new DoWorkEventHandler(BgWorkerRestoreDatabase_DoWork);
                getTableDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkerRestoreDatabase_RunWorkerCompleted);

                MyDatabaseRestoreWorkerContext bwContext = new MyDatabaseRestoreWorkerContext();
                bwContext.BackupFile = backupFile;
                bwContext.DatabaseName = databaseName;

                getTableDataWorker.RunWorkerAsync(bwContext);
            }
            catch (Exception ex)
            {
                BusyIndicatorIsBusy = false;
                ShowMessage(ex.Message, "DBError", MessageBoxImage.Error);
                SetCursor(null);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The service result becomes e.Result for the completed
        /// handler, which runs on the thread that started the worker, here the dispatcher.
        /// </summary>
        private void BgWorkerRestoreDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            MyDatabaseRestoreWorkerContext bwContext = e.Argument as MyDatabaseRestoreWorkerContext;

            MethodResult errors = MethodResult.OK;
            Statics.IWCF_DBS.RestoreLocalDatabase(this.SelectedServer, bwContext.BackupFile, UserName, Password, bwContext.DatabaseName, Statics.UserCookie, out errors);


            e.Result = errors;
        }


        /// <summary>
        /// On success both database tables are cleared and RefreshDatabases runs directly on this
        /// thread so the restored database appears. On failure the first error code's text is shown
        /// and all errors are logged.
        /// </summary>
        void BgWorkerRestoreDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MethodResult result = e.Result as MethodResult;

            BusyIndicatorIsBusy = false;
            SetCursor(null);

            if (result.Success)
            {
                ShowMessage("DBDatabaseRestoreSuccess", "DBSuccess", MessageBoxImage.Information);
                // Cleared first because RefreshDatabases adds its server row to the collection
                // without clearing it.
                this.AllDatabases.Clear();
                this.AllDatabasesSelection.Clear();
                RefreshDatabases();
            }
            else
            {
                ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to restore the database: {0}", result.Errors.ToCommaSeparatedString());
            }
        }


        /// <summary>
        /// The checks run in order: a server is set, no refresh is running, a database is selected,
        /// and a version can be read. A version equal to the executable's major.minor.build text
        /// passes. Any difference records an error, so the result is false even if the user then
        /// runs the migration. A newer database only gets an error box, while an older one offers
        /// MigrateDatabase.
        /// </summary>
        private bool IsDatabaseValid()
        {
            MethodResult result = MethodResult.OK;

            if (string.IsNullOrEmpty(SelectedServer))
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Is database valid? No: is refreshing servers and no server was selected.");               
                return false;
            }

            if (string.IsNullOrEmpty(this.SelectedServer))
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Is database valid? No: No server selected.");
                return false;
            }

            if (isRefreshingDatabases)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Is database valid? No: is refreshing databases.");
                return false;
            }

            if (string.IsNullOrEmpty(this.SelectedDatabase))
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Is database valid? No: no database selected");
                return false;
            }

            // Verify database version                                
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Verifying database version...");
            string databaseVersion = GetDatabaseVersion();
            if (string.IsNullOrEmpty(databaseVersion))
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Is database valid? No: no database version found");
                DXMessageBox.Show(Application.Current.MainWindow, string.Format(GuiTranslation.Translate("NoDatabaseVersion", ModuleType.Dashboard), this.SelectedDatabase), GuiTranslation.Translate("InvalidDatabaseVersionTitle", ModuleType.Dashboard), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // Compared as plain strings first, e.g. "3.2.15" against "3.2.15" passes.
            // CustomVersion objects are built only when the strings differ, to decide which one is
            // newer.
            string appVersion = GetExeVersion();
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Selected database Version: {0}, current TXCare version {1}", databaseVersion, appVersion);
            if (databaseVersion != appVersion)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.dbIncorrectDatabaseVersion));
                CustomVersion dbVersion = new CustomVersion(databaseVersion, '.');
                CustomVersion exeVersion = new CustomVersion(appVersion, '.');

                if (dbVersion > exeVersion)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, string.Format(GuiTranslation.Translate("InvalidDatabaseVersion2", ModuleType.Dashboard), databaseVersion, appVersion), GuiTranslation.Translate("InvalidDatabaseVersionTitle", ModuleType.Dashboard), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (DXMessageBox.Show(Application.Current.MainWindow, string.Format(GuiTranslation.Translate("InvalidDatabaseVersion", ModuleType.Dashboard), databaseVersion, appVersion), GuiTranslation.Translate("InvalidDatabaseVersionTitle", ModuleType.Dashboard), MessageBoxButton.OKCancel, MessageBoxImage.Error) == MessageBoxResult.OK)
                    {
                        this.MigrateDatabase();
                    }
                }              
            }
            return result.Success;
        }

        /// <summary>
        /// Rebuilds AllDatabases on the dispatcher thread from databaseList: one server row, then
        /// one row per name with its version and size from the service, each a child of the server
        /// row. Every name costs one service call. The row matching the settings database becomes
        /// SelectedDatabaseRowTag, but the final Selected flags come from RefreshSelectedDatabase,
        /// which compares with configDatabase instead.
        /// </summary>
        private void FillDatabasesTable()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new FillDatabasesTableDelegate(this.FillDatabasesTable));
                return;
            }
            MethodResult errors = MethodResult.OK;

            AllDatabases.Clear();
            DatabaseData data = new DatabaseData(false, true);
            DatabaseRowTag serverTag = new DatabaseRowTag(this.SelectedServer, string.Empty, data);
            AllDatabases.Add(serverTag);

            foreach (string database in databaseList)
            {
                string version = string.Empty;
                string totalSize = string.Empty;
                Statics.IWCF_DBS.GetDatabaseinfo(this.SelectedServer, null, UserName, Password, database, out version, out totalSize, Statics.UserCookie, ref errors);

                DatabaseData databaseData = new DatabaseData(false, false, version, totalSize);
                DatabaseRowTag databaseTag = new DatabaseRowTag(database, serverTag.Id, databaseData);
                AllDatabases.Add(databaseTag);
                if (database.Equals(this.dbSettings.DatabaseFile))
                {
                    this.SelectedDatabase = database;
                    SelectedDatabaseRowTag = databaseTag;
                    databaseTag.DatabaseData.Selected = true;
                }
            }

            // Expands the server row and clears the wait cursor left by the refresh.
            ExpandedNode = serverTag;
            SetCursor(null);
            RefreshSelectedDatabase();
        }


        //in use
        private void ShowDatabaseCredentials()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowDatabaseCredentialsDelegate(this.ShowDatabaseCredentials));
                return;
            }

            // Opens the server and credentials dialog on the current settings. On OK the server,
            // user and password are copied into dbSettings. SelectedServer is then assigned again,
            // so the host-name rule and the refresh apply, and the settings go to the model
            // service with auto-start off.
            MySqlDatabaseCredentialsControlViewModel myViewModel = new MySqlDatabaseCredentialsControlViewModel(this.dbSettings);
            var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("DBDatabaseServerSelection", ModuleType.MainApp), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            toolWindow.OKButtonEvent += (object s, EventArgs e) =>
            {
                this.dbSettings.DatabaseServer = myViewModel.SelectedServer;
                this.dbSettings.User = myViewModel.UserName;
                this.dbSettings.Password = myViewModel.Password;
                SelectedServer = myViewModel.SelectedServer;
                MethodResult result;
                Statics.IWCF_MBD.Initialize(this.dbSettings, false, out result);
            };
            toolWindow.ShowWindow(null);
        }


        /// <summary>
        /// Asks for a new database name. The answer is lower-cased and handed to
        /// CreateDatabaseAsync, so the create itself runs off the dispatcher thread.
        /// </summary>
        private void ShowDatabaseCreate()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowDatabaseCreateDelegate(this.ShowDatabaseCreate));
                return;
            }

            // The second argument is the input pattern given to the dialog, word characters from
            // zero up to 23; the restore dialog uses the same pattern.
            var myViewModel = new InputDialogControlViewModel(GuiTranslation.Translate("DBDatabaseName", ModuleType.MainApp), "\\w{0,23}");
            var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("DBDatabaseCreate", ModuleType.MainApp), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            toolWindow.OKButtonEvent += (object s, EventArgs e) =>
            {
				CreateDatabaseAsync(myViewModel.InputResult.ToLower());
            };
            toolWindow.ShowWindow(null);
        }


        /// <summary>
        /// Lets the user tick CSM cards that should receive the backup named fileName. For each
        /// ticked card with a memory card, the parent node's IP is looked up, the card's address is
        /// mapped to that IP in nodeDict, and the node's backup list is read. If a ticked card's
        /// node holds MAX_NUMBER_OF_DATABASE_ON_NODE files or more, no copy starts and those cards
        /// are named in one error. Otherwise, when at least one card was mapped, the copy runs on a
        /// BackgroundWorker.
        /// </summary>
        private void ShowBackupNodeSelection(string fileName)
        {
			MethodResult result = MethodResult.OK;
			
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowBackupNodeSelectionDelagate(this.ShowBackupNodeSelection), fileName);
                return;
            }

            DatabaseBackupNodeSelectionViewModel myViewModel = new DatabaseBackupNodeSelectionViewModel();
            var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("BackupNodeSelection"), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            toolWindow.OKButtonEvent += (object s, EventArgs e) =>
            {
                SetCursor(Cursors.Wait);

                // nodeDict is shared with the node workers, so it is emptied before each selection
                // to drop the entries of earlier transfers.
                nodeDict.Clear();
                List<string> nodesNotBackupedDueToLFMSize = new List<string>();
                List<BackupDatabaseinfo> dbBackupsOnNode = new List<BackupDatabaseinfo>();
                bool dbLfmSizeOk = true;

                foreach (NodeDatabaseBackupRowTag rowTag in myViewModel.CsmElements)
                {
                    if (rowTag.NodeChecked && Statics.ItsIModelIsNull == false) 
                    {
                        bool memoryCardPresent = Statics.IWCF_IM.MemoryCardPresentOnCsm(rowTag.ItsElement.ElementAddress, Statics.UserCookie, out result);
                        // Uses the non-short-circuit & operator. Both values are already known,
                        // and the card is used only when the call succeeded and reported a memory
                        // card.
                        if (result.Success & memoryCardPresent)
                        {
                            Dictionary<Address, string> IpAdresses = Statics.IWCF_IM.GetIpAddressForNodes(new List<Address>() { rowTag.ItsElement.Parent.ElementAddress }, Statics.UserCookie, out result);
                            if (result.Success)
                            {
                                this.nodeDict.Add(rowTag.ItsElement.ElementAddress, IpAdresses[rowTag.ItsElement.Parent.ElementAddress]);

                                //Check if 5 databaseBackup already exists on device, in that case don't let it do a backup
                                List<Address> nodeAddresses = new List<Address>();
                                nodeAddresses.Add(rowTag.ItsElement.ElementAddress);

                                // The node is the card's parent address, and the list is requested
                                // for this one card through the node's IP.
                                dbBackupsOnNode = Statics.IWCF_DBS.GetDatabaseListFromNode(nodeAddresses[0].ParentAddress, nodeAddresses, this.nodeDict[rowTag.ItsElement.ElementAddress], Statics.UserCookie, out result);
                            }
                        }

                        if ( (result.Success == true) && (dbBackupsOnNode != null) && (dbBackupsOnNode.Count >= MAX_NUMBER_OF_DATABASE_ON_NODE))
                        {
                            nodesNotBackupedDueToLFMSize.Add(rowTag.ItsElement.ElementAddressName);                            
                            dbLfmSizeOk = false; 
                        }
                    }
                }

                if (dbLfmSizeOk == false)
                {
                    SetCursor(null);
                    string errorString = string.Format(GuiTranslation.Translate("DbBackupToNodeToManyBackups", ModuleType.MainApp), nodesNotBackupedDueToLFMSize.ToSeparatedString(", "));                    
                    DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(errorString, ModuleType.MainApp), GuiTranslation.Translate("DBError", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // When no card was mapped, for example none ticked or none with a memory card,
                // only the cursor is restored.
                if (this.nodeDict.Count != 0)
                {
                    this.BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);
                    this.BusyIndicatorIsBusy = true;
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The worker reads the file name from this field and gets no argument.
                    this.fileName = fileName;
                    BackgroundWorker putBackupDatabaseOnNodesWorker = new BackgroundWorker();
                    putBackupDatabaseOnNodesWorker.DoWork += new DoWorkEventHandler(this.BgWorkerPutBackupDatabaseOnNodes_DoWork);
                    putBackupDatabaseOnNodesWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgWorkerPutBackupDatabaseOnNodes_RunWorkerCompleted);
                    putBackupDatabaseOnNodesWorker.RunWorkerAsync();
                }
                else
                {
                    SetCursor(null);
                }
            };
            toolWindow.ShowWindow(null);
        }

        //in use
        private void BgWorkerPutBackupDatabaseOnNodes_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starts the copy under a new communication id and blocks this worker thread until the
            // helper reports completion. Only the first collected result is passed on, so the
            // completed handler reports one outcome for all cards.
            MethodResult result = MethodResult.OK;

            LongRunningWcfCallHelper longRunningHelper = new LongRunningWcfCallHelper(Guid.NewGuid(), Statics.IWCF_DBS);
            Statics.IWCF_DBS.PutBackupDatabaseOnNodes(nodeDict, fileName, Statics.UserCookie, longRunningHelper.CommunicationId);
            List<MethodResult> allResults = longRunningHelper.WaitForCommunicationTocomplete();
            result.AddErrorCodes(allResults.FirstOrDefault());

            e.Result = allResults.FirstOrDefault();
        }

        //in use
        private void BgWorkerPutBackupDatabaseOnNodes_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Lowers the busy indicator and cursor, then reports the result. On success the node
            // table is reloaded to show the new file.
            this.BusyIndicatorBusyContent = string.Empty;
            this.BusyIndicatorIsBusy = false;
            Mouse.OverrideCursor = null;

            MethodResult result = e.Result as MethodResult;

            if (result.Success)
            {
                ShowMessage("DBDatabaseCopiedToNode", "DBSuccess", MessageBoxImage.Information);
                FillNodeDatabasesAsync();
            }
            else
            {
                ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to create database: {0}", result.Errors.ToCommaSeparatedString());
            }
        }

        //in use
        private void ShowMessage(string message, string title, MessageBoxImage image = MessageBoxImage.Asterisk)
        {
            // message and title are translation keys; the error paths pass a service error text
            // instead, which also goes through the translator. Off the dispatcher thread the box
            // is queued, so a worker caller continues before it is shown.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new ShowMessageDelagate(this.ShowMessage),
                    message,
                    title,
                    image);
                return;
            }

            DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(message, ModuleType.MainApp), GuiTranslation.Translate(title, ModuleType.MainApp), MessageBoxButton.OK, image);
        }

        //in use
        private void SetCursor(Cursor cursor)
        {
            // Sets the application-wide override cursor, and null returns to normal cursors. Off
            // the dispatcher thread the change is queued and not applied at once.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new SetCursorDelagate(this.SetCursor),
                    cursor);
                return;
            }
            Mouse.OverrideCursor = cursor;
        }

        /// <summary>
        /// Maps a CSM or node address to the IP of its node. ShowBackupNodeSelection fills it for
        /// the copy worker, and BgWorkerGetBackupDatabaseFromNode_DoWork replaces it with a
        /// one-entry lookup.
        /// </summary>
        private Dictionary<Address, string> nodeDict = new Dictionary<Address, string>();

        //in use
        private void FillNodeDatabasesAsync()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new FillNodeDatabasesAsyncDelagate(this.FillNodeDatabasesAsync));
                return;
            }

            // Shows the retrieving message, queues the clearing of both node collections, and
            // starts a thread for FillNodeDatabases after aborting any running one. Without a
            // server it stops after queueing the clear.
            this.NodeDatabaseText = GuiTranslation.Translate("DBRetrieveInfoFromNodes", ModuleType.MainApp);

            // Both this clear and the walk that FillNodeDatabases posts back use the same
            // dispatcher at equal priority. Because the clear is queued first, it runs before the
            // walk.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {          
                this.AllNodeDatabases.Clear();
                this.AllNodeDatabasesSelection.Clear();
            }));
            
            if (string.IsNullOrEmpty(SelectedServer))
                return;

            if (nodeDatabaseThread != null) nodeDatabaseThread.Abort();

            try
            {
                nodeDatabaseThread = new Thread(new ThreadStart(this.FillNodeDatabases));
                nodeDatabaseThread.Start();               
            }
            catch (Exception ex)
            {
                Logging.WriteToEventLog(ex.ToString());
                if (ex.InnerException != null)
                {
                    Logging.WriteToEventLog(ex.InnerException.ToString());
                }
            }
        }

        /// <summary>
        /// Started on nodeDatabaseThread, it only re-posts itself, so the walk over measured nodes
        /// runs on the dispatcher thread. For each node with a known IP it adds a node row whose
        /// comment says the list is being fetched, plus one child row per card whose name contains
        /// csm in any case. A BWGetDatabaseListFromNode then fetches that node's backups and raises
        /// BwDoneEvent. Nodes without an IP are only logged.
        /// </summary>
        private void FillNodeDatabases()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new FillNodeDatabasesDelagate(this.FillNodeDatabases));
                return;
            }

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "FillNodeDatabases Begin");
            MethodResult result = MethodResult.OK;

            if (Statics.ItsIModelIsNull == false)
            {
                foreach (MeasuredNode node in Statics.ItsIModel.GetMeasuredNodes())
                {
                    Dictionary<Address, string> dict = Statics.IWCF_IM.GetIpAddressForNodes(new List<Address> { node.ElementAddress }, Statics.UserCookie, out result);
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, string.Format("FillNodeDatabases Measured Node: {0}, ip address: {1}", node.ElementAddress, dict[node.ElementAddress]));

                        IEnumerable<MeasuredCard> csms = node.GetAllChildrenOfType<MeasuredCard>(true).Where(card => card.ElementAddress.Name.ToLower().Contains("csm"));
                        NodeDatabaseData nodeData = new NodeDatabaseData(GuiTranslation.Translate("DbGettingFileList", ModuleType.MainApp));
                        NodeDatabaseRowTag nodeTag = new NodeDatabaseRowTag(node.ElementAddressName, string.Empty, nodeData);
                        AllNodeDatabases.Add(nodeTag);
                        foreach (MeasuredCard csm in csms)
                        {
                            NodeDatabaseData csmData = new NodeDatabaseData(string.Empty);
                            NodeDatabaseRowTag csmTag = new NodeDatabaseRowTag(csm.ElementAddressName, nodeTag.Id, csmData);
                            AllNodeDatabases.Add(csmTag);
                        }

                        BWGetDatabaseListFromNode bw = new BWGetDatabaseListFromNode(node, csms, dict[node.ElementAddress]);
                        bw.BwDoneEvent += BWGetDatabaseListFromNode_BwDoneEvent;
                        bw.RunWorkerAsync();
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, string.Format("FillNodeDatabases Measured Node: {0}, NO ip address, error {1}", node.ElementAddress, result.ToString()));
                    }
                }
            }
            // Cleared once the per-node workers have started, not when their lists arrive; each
            // list fills in later through BWGetDatabaseListFromNode_BwDoneEvent.
            this.NodeDatabaseText = string.Empty;
            SetCursor(null);
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "FillNodeDatabases End");
        }

        //in use
        void BWGetDatabaseListFromNode_BwDoneEvent(object sender, EventArgs e)
        {
            // Places one worker's backup list under its rows. The node row and the CSM rows are
            // found by display name in AllNodeDatabases. Arguments of another type are ignored. A
            // missing node row drops a successful result, an empty or null list marks the node row
            // as empty, and a failed result marks it with an error text.
            DatabaseListFromNodeEventArgs args = e as DatabaseListFromNodeEventArgs;

            if (args != null)
            {
                NodeDatabaseRowTag nodeTag = null;
                List<NodeDatabaseRowTag> csmTags = new List<NodeDatabaseRowTag>();
                foreach (NodeDatabaseRowTag tag in AllNodeDatabases)
                {
                    if (tag.DisplayName == args.MeasuredNode.ElementAddressName)
                    {
                        nodeTag = tag;
                    }
                    else if (args.MeasuredCsms.Any(csm => csm.ElementAddressName == tag.DisplayName))
                    {
                        csmTags.Add(tag);
                    }
                }

                // On failure no child rows are added, and only the node row's comment changes.
                if (args.Result.Success)
				{
					if (nodeTag == null)
					{
						return;
					}

					if (args.DatabaseList != null)
					{
						if (args.DatabaseList.Count == 0)
						{
							nodeTag.NodeDatabaseData.Comment = GuiTranslation.Translate("DbGettingFileListEmpty", ModuleType.MainApp);
						}
						else
						{
							foreach (BackupDatabaseinfo backupDatabaseinfo in args.DatabaseList)
                            { 
                                // A backup whose NodeAddress text equals a CSM row's name goes
                                // under that CSM row; any other address goes under the node row.
                                NodeDatabaseRowTag csmNodeTag = csmTags.FirstOrDefault(csm => csm.DisplayName.Equals(backupDatabaseinfo.NodeAddress.ToString())) ?? nodeTag;

                                NodeDatabaseData nodeData = new NodeDatabaseData(args.MeasuredNode.ElementAddress, backupDatabaseinfo.DatabaseFile, backupDatabaseinfo.BackupDate, backupDatabaseinfo.BackupTime, backupDatabaseinfo.TxCareVersion, backupDatabaseinfo.Comment);
                                nodeData.DatabaseBackupFolder = backupDatabaseinfo.DatabaseFolder;

								NodeDatabaseRowTag childTag = new NodeDatabaseRowTag(string.Empty, csmNodeTag.Id, nodeData);
								AllNodeDatabases.Add(childTag);
							}
							nodeTag.NodeDatabaseData.Comment = string.Empty;
						}
					}
					else
					{
						nodeTag.NodeDatabaseData.Comment = GuiTranslation.Translate("DbGettingFileListEmpty", ModuleType.MainApp);
					}
				}
				else
				{
					if (nodeTag != null)
					{
						nodeTag.NodeDatabaseData.Comment = GuiTranslation.Translate("DbGettingFileListError", ModuleType.MainApp);
					}
				}
            }
        }      

        //in use
        private void FillBackupDatabases()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new FillBackupDatabasesDelagate(this.FillBackupDatabases));
                return;
            }

            // Rebuilds the local backup table on the dispatcher thread from the service's list.
            // Rows have no parent and no node address. On failure the table stays empty and the
            // first error is shown.
            MethodResult result = MethodResult.OK;

            AllBackupDatabases.Clear();
            AllBackupDatabasesSelection.Clear();

            var localBackupDatabases = Statics.IWCF_DBS.GetLocalDatabaseBackupList(Statics.UserCookie, out result);

            if (result.Success)
            {
                if (localBackupDatabases != null)
                {
                    foreach (BackupDatabaseinfo backupDatabaseinfo in localBackupDatabases)
                    {
                        NodeDatabaseData data = new NodeDatabaseData(null, backupDatabaseinfo.DatabaseFile, backupDatabaseinfo.BackupDate, backupDatabaseinfo.BackupTime, backupDatabaseinfo.TxCareVersion, backupDatabaseinfo.Comment);
                        NodeDatabaseRowTag localDatabaseTag = new NodeDatabaseRowTag(string.Empty, string.Empty, data);
                        AllBackupDatabases.Add(localDatabaseTag);
                    }
                }
            }
            else
            {
                ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
            }
        }

        //in use
        private void ClearAllDatabases()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new ClearAllDatabasesDelagate(this.ClearAllDatabases));
                return;
            }
            AllDatabases.Clear();
        }

        //in use
        private void ClearAllDatabaseselection()
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new ClearAllDatabaseselectionDelagate(this.ClearAllDatabaseselection));
                return;
            }
            AllDatabasesSelection.Clear();
        }

        //in use
        private void RefreshDatabasesAsync()
        {
            // Shows the wait cursor, clears both database collections, then reloads them through
            // RefreshDatabases on a new thread, aborting any refresh already running. Without a
            // server nothing is loaded.
            this.SetCursor(Cursors.Wait);

            ClearAllDatabases();
            ClearAllDatabaseselection();

            if (string.IsNullOrEmpty(this.SelectedServer))
                return;

            // An abort raises ThreadAbortException inside RefreshDatabases, whose handler empties
            // databaseList.
            if (databaseThread != null) databaseThread.Abort();

            try
            {
                databaseThread = new Thread(new ThreadStart(this.RefreshDatabases));
                databaseThread.Start();
            }
            catch (Exception ex)
            {
                Logging.WriteToEventLog(ex.ToString());
                if (ex.InnerException != null)
                {
                    Logging.WriteToEventLog(ex.InnerException.ToString());
                }
            }
        }

        //in use
        private void RefreshDatabases()
        {
            // Runs on databaseThread, or directly after a restore or a migration. It adds the
            // server row, asks the service for every database on the server, sorts the names, and
            // keeps only those that pass the configuration-database check, one service call per
            // name. A non-empty list is drawn by FillDatabasesTable. An empty one is reported as
            // none found, but only once the form has loaded. A failed query or a timeout shows a
            // communication error.
            try
            {
                MethodResult result = MethodResult.OK;

                IsRefreshingDatabases = true;
                SetCursor(Cursors.Wait);

                DatabaseData data = new DatabaseData(false, true);
                DatabaseRowTag serverTag = new DatabaseRowTag(this.SelectedServer, string.Empty, data);
                AllDatabases.Add(serverTag);

                List<string> allDatabases = Statics.IWCF_DBS.GetDatabasesOfMySqlServer(this.SelectedServer, UserName, Password, false, Statics.UserCookie, ref result);

                // A failed query leaves databaseList as it was and adds nothing beyond the server
                // row.
                if (!result.Success)
                {
                    IsRefreshingDatabases = false;
                    SetCursor(null);
                    ShowMessage("DbCommunicationError", "DBError", MessageBoxImage.Error);
                    return;
                }

                // Sorted before filtering, so databaseList and the table keep the default string
                // order.
                allDatabases.Sort();
                databaseList = allDatabases;

                // Filtering works on a copy so names can be removed while the loop walks the
                // original list.
                List<string> filteredDatabases = new List<string>(allDatabases);

                IsFilteringDatabases = true;
                foreach (string dbname in allDatabases)
                {
                    if (Statics.IWCF_DBS.CheckValidBelrobexDatabase(this.SelectedServer, null, UserName, Password, dbname, Statics.UserCookie, ref result) == false)
                    {
                        filteredDatabases.Remove(dbname);
                    }
                }
                // From here databaseList holds only the names that passed, e.g. five names on the
                // server with two passing leaves two.
                databaseList = filteredDatabases;
                IsFilteringDatabases = false;


                if (databaseList.Count != 0)
                {
                    FillDatabasesTable();
                } else if (formLoaded)
                {
                    SetCursor(null);
                    ShowMessage("DbNoDatabasesFound", "DBError", MessageBoxImage.Error);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again at the end of this block, so on an
                // abort the statements after the catch blocks do not run.
                this.databaseList = new List<string>();
            }
            catch (TimeoutException)
            {
                SetCursor(null);
                ShowMessage("DbCommunicationError", "DBError", MessageBoxImage.Error);
            }
            catch (Exception) 
            {
                this.databaseList = new List<string>();
            }

           

            // Reached after the catch blocks; the early return on a failed query resets both itself.
            IsRefreshingDatabases = false;
            SetCursor(null);
        }

        //in use
        private string GetDatabaseVersion()
        {
            // Returns the version stored in the selected database, or an empty string when the
            // call fails or throws; IsDatabaseValid treats the empty string as no version.
            try
            {
                MethodResult errors = MethodResult.OK;
                string version = Statics.IWCF_DBS.GetDatabaseVersionForDatabase(SelectedServer, SelectedDatabase, UserName, Password, Statics.UserCookie, ref errors);
                if (errors.Success)
                {
                    return version;
                }
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "GetDatabaseVersion: error {0}", errors.ToString());
                return string.Empty;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "GetDatabaseVersion Exception: DatabaseServer: {0}, Database: {1}, User: {2}, Error: {3}", SelectedServer, SelectedDatabase, UserName, ex.Message);
                return string.Empty;
            }
        }

        //in use
        private string GetExeVersion()
        {
            FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return fileInfo.ProductMajorPart + "." + fileInfo.ProductMinorPart + "." + fileInfo.ProductBuildPart;
        }

        //in use
        private void FormLoaded()
        {
            // On the first call it loads the node backups if the servers run, then the local
            // backups, then the database list. Later calls only clear the three selections.
            if (!formLoaded)
            {
                if (Statics.ItsServersStarted)
                {
                    FillNodeDatabasesAsync();
                }
                FillBackupDatabases();
                RefreshDatabasesAsync();                
            }
            else
            { 
                AllBackupDatabasesSelection.Clear();
                AllDatabasesSelection.Clear();
                AllNodeDatabasesSelection.Clear();
            }
            // Set after the first refresh has started, so from now on the SelectedServer setter
            // starts refreshes by itself.
            formLoaded = true;
        }

        private ICommand refreshDatabasesCommand;
        /// <summary>
        /// Built once on first read. Its enabled state comes from CanRefreshDatabases, and the
        /// other commands below follow the same pattern with their own Can members.
        /// </summary>
        public ICommand RefreshDatabasesCommand
        {
            get
            {
                if (refreshDatabasesCommand == null)
                {
                    refreshDatabasesCommand = new RelayCommand<object>(
                        param => this.RefreshDatabasesAsync(),
                        param => CanRefreshDatabases
                    );
                }
                return refreshDatabasesCommand;
            }
        }

        /// <summary>
        /// Refresh is blocked when no server is set, while the busy indicator is up, or while a
        /// create or delete thread runs.
        /// </summary>
        private bool CanRefreshDatabases
        {
            get
            {
                if (string.IsNullOrEmpty(this.SelectedServer))
                {
                    return false;
                }
                if (this.BusyIndicatorIsBusy)
                {
                    return false;
                }
                if (this.createDeleteBusy)
                {
                    return false;
                }
               
                return true;
            }
        }

        private ICommand databaseTableSelectionChangedCommand;
        public ICommand DatabaseTableSelectionChangedCommand
        {
            get
            {
                return databaseTableSelectionChangedCommand ??
                    (databaseTableSelectionChangedCommand =
                    new RelayCommand(this.DatabaseTableSelectionChanged
                        ));
            }
        }

        //in use
        private void DatabaseTableSelectionChanged()
        {
            // Only a single selected non-server row, outside a refresh, changes the database, and
            // its display name is written into dbSettings through SelectedDatabase. A multiple
            // selection or the server row leaves it unchanged.
            if (this.IsRefreshingDatabases == false)
            {
                if (this.AllDatabasesSelection.Count == 1)
                {
                    if (this.AllDatabasesSelection[0].DatabaseData.IsServer == false)
                    {
                        this.SelectedDatabase = this.AllDatabasesSelection[0].DisplayName;
                    }
                }
            }
        }

        private ICommand nodeDatabaseTableSelectionChangedCommand;
        public ICommand NodeDatabaseTableSelectionChangedCommand
        {
            get
            {
                return nodeDatabaseTableSelectionChangedCommand ??
                    (nodeDatabaseTableSelectionChangedCommand =
                    new RelayCommand(this.NodeDatabaseTableSelectionChanged
                        ));
            }
        }

        //in use
        void NodeDatabaseTableSelectionChanged()
        {
        }

        private ICommand backupDatabaseTableSelectionChangedCommand;
        public ICommand BackupDatabaseTableSelectionChangedCommand
        {
            get
            {
                return backupDatabaseTableSelectionChangedCommand ??
                    (backupDatabaseTableSelectionChangedCommand =
                    new RelayCommand(this.BackupDatabaseTableSelectionChanged
                        ));
            }
        }

        //in use
        void BackupDatabaseTableSelectionChanged()
        {

        }

        private ICommand selectDatabaseCommand;
        public ICommand SelectDatabaseCommand
        {
            get
            {
                if (selectDatabaseCommand == null)
                {
                    selectDatabaseCommand = new RelayCommand<object>(
                        param => this.SelectDatabase(),
                        param => CanSelectDatabase()
                    );
                }
                return selectDatabaseCommand;
            }
        }

        //in use
        private bool CanSelectDatabase()
        {
            // Needs no refresh running, exactly one non-server row selected, and no busy
            // indicator.
            if (this.IsRefreshingDatabases == true)
            {
                return false;
            }
            else if ((this.AllDatabasesSelection.Count == 1) && (this.AllDatabasesSelection[0].DatabaseData.IsServer == false) && (this.BusyIndicatorIsBusy == false))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //in use
        private void RefreshSelectedDatabase()
        {
            // Flags only the row named like configDatabase, the active configuration, and clears
            // the flag on every other row, the server row included.
            foreach (DatabaseRowTag dbTag in AllDatabases)
            {
                if (dbTag.DisplayName == configDatabase)
                {
                    dbTag.DatabaseData.Selected = true;
                }
                else
                {
                    dbTag.DatabaseData.Selected = false;
                }
            }
        }

        //in use
        private void SelectDatabase()
        {
            // Refused while the servers or redundancy run. DatabaseConfigured is cleared before
            // validation and is not set back here if validation fails. A valid database is saved
            // on a BackgroundWorker while the busy indicator is up.
            if (Statics.ItsServersStarted)
			{
                ShowMessage("DBSelectDatabaseServersRunningError", "DBError", MessageBoxImage.Error);
				return;
			}

			if (Statics.RedundancyStarted)
			{
				ShowMessage("DBSelectDatabaseRedundancyRunningError", "DBError", MessageBoxImage.Error);
                return;
            }

            AppInterface.DatabaseConfigured = false;

            if (IsDatabaseValid())
            {
                this.BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);

                this.BusyIndicatorIsBusy = true;
                Mouse.OverrideCursor = Cursors.Wait;

                BackgroundWorker saveDatabaseSettingsWorker = new BackgroundWorker();
                saveDatabaseSettingsWorker.DoWork += new DoWorkEventHandler(SaveDatabaseSettings_DoWork);
                saveDatabaseSettingsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveDatabaseSettings_RunWorkerCompleted);
                saveDatabaseSettingsWorker.RunWorkerAsync();
            }
        }

        //in use
        void SaveDatabaseSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            SaveDatabaseSettings();
        }

        //in use
        void SaveDatabaseSettings_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dashboard reloads its settings only if it is open; without it no success message
            // is shown either.
            this.BusyIndicatorBusyContent = string.Empty;
            this.BusyIndicatorIsBusy = false;
            Mouse.OverrideCursor = null;

            // The mini app is looked up again here instead of being kept from an earlier call.
            DashBoardVM db = AppInterface.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
            if (db != null)
            {
                ShowMessage("DBDatabaseSelected", "DBSuccess", MessageBoxImage.Information);
                db.UpdateDatabaseSettings();
            }
        }

        private ICommand migrateDatabaseCommand;
        public ICommand MigrateDatabaseCommand
        {
            get
            {
                if (migrateDatabaseCommand == null)
                {
                    migrateDatabaseCommand = new RelayCommand<object>(
                        param => this.MigrateDatabase(),
                        param => CanMigrateDatabase()
                    );
                }
                return migrateDatabaseCommand;
            }
        }

        //in use
        private bool CanMigrateDatabase()
        {
            // Offered only for a database other than the active one, with a selection that is not
            // empty and not a lone server row, and outside a refresh or busy period.
            if ((SelectedServer == configDatabaseServer) && (SelectedDatabase == configDatabase))
            {
                return false;
            }

            if (AllDatabasesSelection.Count == 0)
            {
                return false;
            }

            if ((AllDatabasesSelection.Count == 1) && AllDatabasesSelection[0].DatabaseData.IsServer )
            {
                return false;
            }

            if (this.IsRefreshingDatabases == true)
            {
                return false;
            }

            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            
            // DatabaseMigration decides from the settings, the first selected row's version and
            // the executable version.
            return DatabaseMigration.CheckMigration(this.dbSettings, this.AllDatabasesSelection[0].DatabaseData.Version, GetExeVersion());
        }

        //in use
        private void MigrateDatabase()
        {
            // Uses the first selected row's version, also when called from IsDatabaseValid, so a
            // row must be selected. After ShowWindow returns, both tables are cleared, and the
            // database list and the local backup list are reloaded on this thread.
            MigrateDatabaseViewModel myViewModel = new MigrateDatabaseViewModel(this.dbSettings, this.AllDatabasesSelection[0].DatabaseData.Version, GetExeVersion());
            var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("MigrateDatabase", ModuleType.MainApp), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonClose"), true, true, GuiTranslation.Translate("ButtonCancel"), true, false);
            toolWindow.ShowWindow(null);

            //refresh to show migrated database version in serverselection
            AllDatabases.Clear();
            AllDatabasesSelection.Clear();
            RefreshDatabases();
            RefreshBackupDatabases();
        }

        private ICommand optionsCommand;
        public ICommand OptionsCommand
        {
            get
            {
                if (optionsCommand == null)
                {
                    optionsCommand = new RelayCommand<object>(
                        param => this.ShowOptions(),
                        param => CanShowOptions()
                    );
                }
                return optionsCommand;
            }
        }

        private bool CanShowOptions()
        {
            return !BusyIndicatorIsBusy;
        }

        private void ShowOptions()
        {
            // Reads the configured install path of the database server, lets the user edit it, and
            // writes it back only when the dialog returns true. A failed read shows nothing, and
            // an exception only restores the cursor.
            MethodResult result = new MethodResult();
            SetCursor(Cursors.Wait);
            try
            {
                string path = Statics.IWCF_DBS.GetConfiguredMySqlInstallPath(Statics.UserCookie, ref result);
                if (result.Success)
                {
                    MyDatabaseServerOptionsViewModel myViewModel = new MyDatabaseServerOptionsViewModel(path);
                    var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("Options", ModuleType.MainApp), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
                    toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, false);
                    if (toolWindow.ShowWindow(null))
                    {
                        Statics.IWCF_DBS.SetConfiguredMySqlInstallPath(myViewModel.SelectedServerPath, Statics.UserCookie, ref result);
                    }
                }
            }
            catch (Exception)
            {
                SetCursor(null);
                return;
            }
            SetCursor(null);
        }

        private ICommand createDatabaseCommand;
        public ICommand CreateDatabaseCommand
        {
            get
            {
                if (createDatabaseCommand == null)
                {
                    createDatabaseCommand = new RelayCommand<object>(
                        param => this.CreateDb(),
                        param => CanCreateDb());
                }
                return createDatabaseCommand;
            }
        }

        //in use
        private bool CanCreateDb()
        {
            // AllDatabases holds at least the server row once a refresh has drawn its first row,
            // so an empty collection means no list is loaded.
            if (string.IsNullOrEmpty(this.SelectedServer))
            {
                return false;
            }

            if (this.AllDatabases.Count <= 0)
            {
                return false;
            }

            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
           
            return true;
        }

        //in use
        private void CreateDb()
        {
            this.ShowDatabaseCreate();
        }



        private ICommand deleteDatabaseCommand;
        public ICommand DeleteDatabaseCommand
        {
            get
            {
                if (deleteDatabaseCommand == null)
                {
                    deleteDatabaseCommand = new RelayCommand<object>(
                        param => this.DeleteDb(),
                        param => CanDeleteDb
                    );
                }
                return deleteDatabaseCommand;
            }
        }

        //in use
        private bool CanDeleteDb
        {
            get
            {
                // Blocks deleting the active configuration database, meaning the same server and
                // name as the snapshot. It also blocks an empty selection, a lone server row and
                // any busy period.
                if (this.SelectedServer == null)
                {
                    return false;
                }

                if (this.SelectedDatabase == null)
                {
                    return false;
                }

                if (this.SelectedServer == configDatabaseServer && this.SelectedDatabase == configDatabase)
                {
                    return false;
                }

                if (this.AllDatabasesSelection.Count == 0)
                {
                    return false;
                }

                if ((this.AllDatabasesSelection.Count == 1) && (this.AllDatabasesSelection[0].DatabaseData != null) && (this.AllDatabasesSelection[0].DatabaseData.IsServer == true))
                {
                    return false;
                }

                if (this.BusyIndicatorIsBusy == true)
                {
                    return false;
                }
               
                return true;
            }
        }

        //in use
        private void DeleteDb()
        {
            // Asks with the database and server names; only OK starts the delete thread.
            if (DXMessageBox.Show(string.Format(GuiTranslation.Translate("DBQuestionDeleteDatabase", ModuleType.MainApp), this.SelectedDatabase, this.SelectedServer), GuiTranslation.Translate("DbTitleDeleteDatabase", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                DeleteDatabaseAsync();
            }
        }

        private ICommand backupDatabaseCommand;
        public ICommand BackupDatabaseCommand
        {
            get
            {
                if (backupDatabaseCommand == null)
                {
                    backupDatabaseCommand = new RelayCommand<object>(
                        param => this.BackupDatabaseRequestComment(),
                        param => CanBackupDatabaseRequestComment()
                    );
                }
                return backupDatabaseCommand;
            }
        }

        //in use
        private bool CanBackupDatabaseRequestComment()
        {
            // Needs exactly one non-server row selected and no busy indicator.
            if ((this.AllDatabasesSelection.Count == 1) && (this.AllDatabasesSelection[0].DatabaseData.IsServer == false) && (this.BusyIndicatorIsBusy == false))
            {
                return true;
            }
            return false;
        }


        //in use
        private void BackupDatabaseRequestComment()
        {
            // The comment pattern allows up to 150 characters of any kind. OK calls BackupDatabase
            // inside the button handler itself, so the service call runs there.
            var myViewModel = new InputDialogControlViewModel(GuiTranslation.Translate("DBBackupCommment", ModuleType.MainApp), ".{0,150}");
            var toolWindow = new ToolWindowViewModel(GuiTranslation.Translate("DBDatabaseBackup", ModuleType.MainApp), myViewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.CanResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            toolWindow.OKButtonEvent += (object s, EventArgs e) =>
            {
                BackupDatabase(myViewModel.InputResult);
            };
            toolWindow.ShowWindow(null);
        }

        private ICommand backupDatabaseToNodesCommand;
        public ICommand BackupDatabaseToNodesCommand
        {
            get
            {
                if (backupDatabaseToNodesCommand == null)
                {
                    backupDatabaseToNodesCommand = new RelayCommand<object>(
                        param => this.BackupToNodesDb(),
                        param => CanBackupToNodesDb()
                    );
                }
                return backupDatabaseToNodesCommand;
            }
        }

        //in use
        private bool CanBackupToNodesDb()
        {
            // Needs exactly one local backup selected, no busy indicator, and running servers.
            if (this.BusyIndicatorIsBusy)
            {
                return false;
            }
            if (this.AllBackupDatabasesSelection.Count != 1)
            {
                return false;
            }
            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            return Statics.ItsServersStarted;
        }

        //in use
        private void BackupToNodesDb()
        {
            // If any hardware item is being upgraded, the user sees the upgrade error text and may
            // cancel. The transfer name is the backup's file with its date and time, separators
            // removed: cfg with 12/34/5678 and 12:34:56 gives cfg_12345678_123456.
            if (Statics.IWCF_IM != null)            
            {
                MethodResult result = new MethodResult();
                var upgradingHwItemCsms = Statics.IWCF_IM.CheckUpgradeStatus(Statics.UserCookie, out result);
                if (upgradingHwItemCsms.Count != 0)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.upgradeInProgress));
                    // A new error code is added only to get its translated text for the question
                    // box.
                    string UpgradingErrorMessage = result.ErrorCodes[0].ErrorText;
                    if (DXMessageBox.Show(Application.Current.MainWindow, UpgradingErrorMessage, GuiTranslation.Translate("DbRestoreDatabaseQuestionContinue", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    { return; }
                }
            }

            string fileName = this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile;
            fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Replace("/", "");
            fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupTime.Replace(":", "");
            ShowBackupNodeSelection(fileName);
        }

        /// <summary>
        /// Backup name shared with the node copy and node retrieve workers, and set just before
        /// each of them starts.
        /// </summary>
        private string fileName;

        private ICommand retrieveNodeDatabaseCommand;
        public ICommand RetrieveNodeDatabaseCommand
        {
            get
            {
                if (retrieveNodeDatabaseCommand == null)
                {
                    retrieveNodeDatabaseCommand = new RelayCommand<object>(
                        param => this.RetrieveNodeDatabase(),
                        param => CanRetrieveNodeDatabase()
                    );
                }
                return retrieveNodeDatabaseCommand;
            }
        }

        //in use
        private bool CanRetrieveNodeDatabase()
        {
            // The first selected node row must carry a backup file name, and the servers must run.
            if (this.BusyIndicatorIsBusy)
            {
                return false;
            }
            if (this.allNodeDatabasesSelection == null)
            {
                return false;
            }
            if (this.allNodeDatabasesSelection.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.AllNodeDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile))
            {
                return false;
            }
            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            return Statics.ItsServersStarted;
        }

        //in use
        private void RetrieveNodeDatabase()
        {
            // Gives the same upgrade warning as the copy, then builds the node-side name with the
            // backup folder as a prefix: folder f, file cfg, 12/34/5678 and 12:34:56 give
            // f/cfg_12345678_123456. If a local backup with the same file, date and time exists,
            // the user is asked whether to continue, and cancel stops here. The download then runs
            // on a BackgroundWorker while the busy indicator is up.
            MethodResult result;
            
            if (Statics.IWCF_IM != null)
            {
                MethodResult errorResult = new MethodResult();
                var upgradingHwItemCsms = Statics.IWCF_IM.CheckUpgradeStatus(Statics.UserCookie, out errorResult);
                if (upgradingHwItemCsms.Count != 0)
                {
                    errorResult.AddErrorCode(new NCMethodResult(NCErrorCode.upgradeInProgress));
                    string UpgradingErrorMessage = errorResult.ErrorCodes[0].ErrorText;
                    if (DXMessageBox.Show(Application.Current.MainWindow, UpgradingErrorMessage, GuiTranslation.Translate("DbRestoreDatabaseQuestionContinue", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    { return; }
                }
            }

            bool retrieve = true;
            NodeDatabaseData data = this.allNodeDatabasesSelection[0].NodeDatabaseData;

            this.fileName = data.DatabaseBackupFolder == "" ? "" : data.DatabaseBackupFolder + "/";
            this.fileName += data.DatabaseBackupFile;

            this.fileName = this.fileName + "_" + data.BackupDate.Replace("/", "");
            this.fileName = this.fileName + "_" + data.BackupTime.Replace(":", "");

            if(Statics.ItsIModelIsNull == false)
            {
                List<BackupDatabaseinfo> localBackupDbs = Statics.IWCF_DBS.GetLocalDatabaseBackupList(Statics.UserCookie, out result);
                if(result.Success && localBackupDbs != null)
                {
                    foreach (BackupDatabaseinfo backupDb in localBackupDbs)
                    {
                        // File, date and time must all match; the same file from another backup
                        // time does not trigger the question.
                        if (backupDb.DatabaseFile == data.DatabaseBackupFile && backupDb.BackupDate == data.BackupDate && backupDb.BackupTime == data.BackupTime)
                        {                            
                            string messageString = string.Format(GuiTranslation.Translate("DbRestoreNodeDatabaseQuestion", ModuleType.MainApp), this.fileName);
                            if (DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate(messageString, ModuleType.MainApp),
                                                  GuiTranslation.Translate("DbRestoreDatabaseQuestionContinue", ModuleType.MainApp),
                                                  MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.Cancel)
                            { break; }
                            else
                            { retrieve = false; }
                            break;
                        }
                    }
                }
            }

            if (retrieve == false)
            { return; }


            this.BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);

            this.BusyIndicatorIsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;

            BackgroundWorker getDatabaseListFromNodeWorker = new BackgroundWorker();
            getDatabaseListFromNodeWorker.DoWork += new DoWorkEventHandler(this.BgWorkerGetBackupDatabaseFromNode_DoWork);
            getDatabaseListFromNodeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgWorkerGetBackupDatabaseFromNode_RunWorkerCompleted);
            getDatabaseListFromNodeWorker.RunWorkerAsync();
        }

        //in use
        private void BgWorkerGetBackupDatabaseFromNode_DoWork(object sender, DoWorkEventArgs e)
        {
            // Looks up the IP of the first selected row's node and downloads the named file from
            // it. nodeDict is replaced by this lookup. A failed lookup skips the download and its
            // own result is returned.
            MethodResult result = MethodResult.OK;

            Address address = allNodeDatabasesSelection[0].NodeDatabaseData.NodeAddress;

            nodeDict = Statics.IWCF_IM.GetIpAddressForNodes(new List<Address>() { address }, Statics.UserCookie, out result);
            if (result.Success)
            {
                // The path argument is the shared fileName field, so it must not change while this
                // worker runs.
                Statics.IWCF_DBS.GetBackupDatabaseFromNode(nodeDict[address], this.fileName, Statics.UserCookie, out result);
            }

            e.Result = result;
        }

        //in use
        private void BgWorkerGetBackupDatabaseFromNode_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success the local backup table is rebuilt so the retrieved file appears.
            this.BusyIndicatorBusyContent = string.Empty;
            this.BusyIndicatorIsBusy = false;
            Mouse.OverrideCursor = null;

            MethodResult result = e.Result as MethodResult;

            if (result.Success)
            {
                ShowMessage("DBDatabaseRetrievedFromNode", "DBSuccess", MessageBoxImage.Information);
                FillBackupDatabases();
            }
            else
            {
                ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to retrieve database: {0}", result.Errors.ToCommaSeparatedString());
            }
        }

        private ICommand refreshBackupDatabasesCommand;
        public ICommand RefreshBackupDatabasesCommand
        {
            get
            {
                if (refreshBackupDatabasesCommand == null)
                {
                    refreshBackupDatabasesCommand = new RelayCommand<object>(
                        param => this.RefreshBackupDatabases(),
                        param => CanRefreshBackupDatabases()
                    );
                }
                return refreshBackupDatabasesCommand;
            }
        }

        //in use
        private bool CanRefreshBackupDatabases()
        {
            return !this.BusyIndicatorIsBusy;
        }

        //in use
        private void RefreshBackupDatabases()
        {
            FillBackupDatabases();
        }

        private ICommand restoreDatabaseCommand;
        public ICommand RestoreDatabaseCommand
        {
            get
            {
                if (restoreDatabaseCommand == null)
                {
                    restoreDatabaseCommand = new RelayCommand<object>(
                        param => this.RestoreDb(),
                        param => CanRestoreDb()
                    );
                }
                return restoreDatabaseCommand;
            }
        }

        //in use
        private bool CanRestoreDb()
        {
            // Needs a first selected backup with a file name and no busy indicator; RestoreDb also
            // needs exactly one row selected.
            if (this.AllBackupDatabasesSelection == null)
            {
                return false;
            }
            if (this.AllBackupDatabasesSelection.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile))
            {
                return false;
            }
            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            return true;
        }

        //in use
        private void RestoreDb()
        {
            // Rebuilds the backup file name: the file, then the date with '-' or '/' removed, then
            // the time without ':', then .bak. cfg with 12/34/5678 and 12:34:56 gives
            // cfg_12345678_123456.bak. A date with neither separator adds no date part, which for
            // a file name without '_' fails RestoreDatabase's three-part check.
            if (this.AllBackupDatabasesSelection.Count == 1)
            {
                if (!string.IsNullOrEmpty(this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile))
                {
                    string fileName = this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile;

                    if (this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Contains("-"))
                    {
                        fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Replace("-", "");                                
                    }

                    if (this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Contains("/"))
                    {
                        fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Replace("/", "");
                    }

                    fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupTime.Replace(":", "");
                    fileName = fileName + ".bak";

                    RestoreDatabase(fileName);
                }
            }
        }

        private ICommand refreshNodeDatabasesCommand;
        public ICommand RefreshNodeDatabasesCommand
        {
            get
            {
                if (refreshNodeDatabasesCommand == null)
                {
                    refreshNodeDatabasesCommand = new RelayCommand<object>(
                        param => this.RefreshNodeDatabases(),
                        param => CanRefreshNodeDatabases()
                    );
                }
                return refreshNodeDatabasesCommand;
            }
        }

        //in use
        private bool CanRefreshNodeDatabases()
        {
            // Node backups can be listed only while the servers run.
            if (this.BusyIndicatorIsBusy)
            {
                return false;
            }
            return Statics.ItsServersStarted;
        }

        //in use
        private void RefreshNodeDatabases()
        {
            FillNodeDatabasesAsync();
        }

        private ICommand deleteNodeDatabaseCommand;
        public ICommand DeleteNodeDatabaseCommand
        {
            get
            {
                if (deleteNodeDatabaseCommand == null)
                {
                    deleteNodeDatabaseCommand = new RelayCommand<object>(
                        param => this.DeleteNodeDatabase(),
                        param => CanDeleteNodeDatabase()
                    );
                }
                return deleteNodeDatabaseCommand;
            }
        }

        //in use
        private bool CanDeleteNodeDatabase()
        {
            // Needs a first selected row with a backup file name, no busy indicator, and running
            // servers.
            if (this.allNodeDatabasesSelection == null)
            {
                return false;
            }
            if (this.allNodeDatabasesSelection.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.AllNodeDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile))
            {
                return false;
            }
            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            return Statics.ItsServersStarted;
        }

        //in use
        private void DeleteNodeDatabase()
        {
            // Builds the same folder-prefixed name as RetrieveNodeDatabase and asks with that name
            // and the node address. It then looks up the node's IP and deletes the file there, all
            // on the calling thread. On success the node table is reloaded; any failure shows the
            // first error code.
            NodeDatabaseData data = this.allNodeDatabasesSelection[0].NodeDatabaseData;


            string fileName = data.DatabaseBackupFolder == "" ? "" : data.DatabaseBackupFolder + "/";
            fileName += data.DatabaseBackupFile;
            fileName = fileName + "_" + data.BackupDate.Replace("/", "");
            fileName = fileName + "_" + data.BackupTime.Replace(":", "");

            if (DXMessageBox.Show(string.Format(GuiTranslation.Translate("DBQuestionDeleteNodeDatabaseFile", ModuleType.MainApp), fileName, data.NodeAddress.ToString()), GuiTranslation.Translate("DbTitleDeleteNodeDatabaseFile", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
            { return; }

            this.SetCursor(Cursors.Wait);

            MethodResult result;

            Address measuredNodeAddress = data.NodeAddress;
            // The lookup is made for the node address stored in the row's data, not for a CSM.
            Dictionary<Address, string> IpAdresses = Statics.IWCF_IM.GetIpAddressForNodes(new List<Address>() { measuredNodeAddress }, Statics.UserCookie, out result);

            if (result.Success)
            {
                Statics.IWCF_DBS.DeleteBackupDatabaseOnNode(IpAdresses[measuredNodeAddress], fileName, Statics.UserCookie, out result);

                if (result.Success)
                {
                    this.SetCursor(null);
                    ShowMessage("DBDatabaseDeletedOnNode", "DBSuccess", MessageBoxImage.Information);

                    Statics.ItsIModel.ModelGetMeasuredElement<MeasuredNode>(measuredNodeAddress);

                    FillNodeDatabasesAsync();
                }
                else
                {
                    ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to retrieve database: {0}", result.Errors.ToCommaSeparatedString());
                }
            }
            else
            {
                ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Failed to retrieve database: {0}", result.Errors.ToCommaSeparatedString());
            }

            this.SetCursor(null);
        }

        private ICommand deleteBackupDatabaseCommand;
        public ICommand DeleteBackupDatabaseCommand
        {
            get
            {
                if (deleteBackupDatabaseCommand == null)
                {
                    deleteBackupDatabaseCommand = new RelayCommand<object>(
                        param => this.DeleteBackupDatabase(),
                        param => CanDeleteBackupDatabase()
                    );
                }
                return deleteBackupDatabaseCommand;
            }
        }

        // in use
        private bool CanDeleteBackupDatabase()
        {
            if (this.AllBackupDatabasesSelection == null)
            {
                return false;
            }
            if (this.AllBackupDatabasesSelection.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile))
            {
                return false;
            }
            if (this.BusyIndicatorIsBusy == true)
            {
                return false;
            }
            return true;
        }

        // in use
        private void DeleteBackupDatabase()
        {
            // The question shows only the file name and the server. The name sent to the service
            // then gains the date and time parts without a .bak extension, e.g.
            // cfg_12345678_123456.
            if (this.AllBackupDatabasesSelection.Count == 0)
            { return; }

            if (this.AllBackupDatabasesSelection[0] != null)
            {
                MethodResult result;

                string fileName = this.AllBackupDatabasesSelection[0].NodeDatabaseData.DatabaseBackupFile;

                if (DXMessageBox.Show(string.Format(GuiTranslation.Translate("DBQuestionDeleteDatabaseFile", ModuleType.MainApp), fileName, this.SelectedServer), GuiTranslation.Translate("DbTitleDeleteDatabaseFile", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                { return; }

                fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupDate.Replace("/", "");
                fileName = fileName + "_" + this.AllBackupDatabasesSelection[0].NodeDatabaseData.BackupTime.Replace(":", "");
                // On success the local table is rebuilt, and on failure the first error code's
                // text is shown.
                Statics.IWCF_DBS.DeleteLocalDatabaseBackup(fileName, Statics.UserCookie, out result);
                if (result.Success)
                {
                    ShowMessage("DBDeleteDatabaseBackupSuccess", "DBSuccess", MessageBoxImage.Information);
                    FillBackupDatabases();
                }
                else
                {
                    ShowMessage(result.ErrorCodes[0].ErrorText, "DBError", MessageBoxImage.Error);
                }
            }
        }

        private ICommand selectDatabaseServerCommand;
        public ICommand SelectDatabaseServerCommand
        {
            get
            {
                if (selectDatabaseServerCommand == null)
                {
                    selectDatabaseServerCommand = new RelayCommand<object>(
                        param => this.SelectDatabaseServer(),
                        param => CanSelectDatabaseServer
                    );
                }
                return selectDatabaseServerCommand;
            }
        }

        //in use
        private bool CanSelectDatabaseServer
        {
            get
            {
                if (this.BusyIndicatorIsBusy == true)
                {
                    return false;
                }
                return true;
            }
        }

        //in use
        private void SelectDatabaseServer()
        {
			// Changing the server is refused while the servers run; otherwise the credentials
			// dialog opens.
			if (Statics.ItsServersStarted)
			{
				ShowMessage("DBSelectDatabaseServerServersRunningError", "DBError", MessageBoxImage.Error);
				return;
			}
			ShowDatabaseCredentials();
        }

        /// <summary>
        /// Timer for RefreshTables, created by ResetTimerForRefresh and disposed in OnDispose.
        /// </summary>
        System.Threading.Timer refreshTimer;

        private void ResetTimerForRefresh()
        {
            // The timer is created once. Each call restarts it, so the first tick comes 300,000 ms
            // (5 minutes) later and later ticks every 5 minutes.
            if (refreshTimer == null)
            {
                refreshTimer = new System.Threading.Timer(this.RefreshTables);
            }
            refreshTimer.Change(5 * 60 * 1000, 5 * 60 * 1000);  // change first parameter to control the epoch, e.g 1 * 60 * 1000 is one minute
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. Both fill methods re-post themselves to the
        /// dispatcher, so the tables are changed only there; node backups are reloaded only while
        /// the servers run.
        /// </summary>
        private void RefreshTables(object state)
        {
            FillBackupDatabases();
            if (Statics.ItsServersStarted == true)
            {
                FillNodeDatabasesAsync();
            }
        }
    }
}
