/*
 * Drives a database migration screen in two background steps. FormLoaded runs a worker that lists
 * the migration scripts between the database version and the program version and then enables the
 * migrate button. Migrate, reached through MigrateCommand, runs a second worker: it backs up the
 * database, runs the listed scripts and stops at the first error. The completion handler writes
 * the new version number only if nothing failed. Progress builds up in MigrateOutput as text, and
 * each step sets a wait cursor that its completion handler clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.CommonDatabase;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;

namespace BELROBEX.EvveLia
{
    public class MigrateDatabaseViewModel : BaseControl
    {
        public bool IsMigrateButtonEnabled
        {
            get { return isMigrateButtonEnabled; }
            set 
            {
                isMigrateButtonEnabled = value;
                OnPropertyChanged("IsMigrateButtonEnabled");
            }
        }

        public string MigrateOutput
        {
            get { return migrateOutput; }
            set
            {
                migrateOutput = value;
                OnPropertyChanged("MigrateOutput");
            }
        }

        /// <summary>
        /// Always valid, whatever the outcome of the migration.
        /// </summary>
        public override bool ControlValid
        {
            get 
            {
                return true;
            }
        }

        private bool isMigrateButtonEnabled = false;

        private DbSettings dbSettings;
        private string migrateOutput = string.Empty;
        private string databaseVersion;
        private string exeVersion;
        private bool successInd;

        /// <summary>
        /// Empty until the FormLoaded worker replaces it with the scripts found for the version
        /// range.
        /// </summary>
        private Dictionary<BELROBEX.CommonDatabase.CustomVersion, DatabaseMigrationScript> migrationScripts = new Dictionary<BELROBEX.CommonDatabase.CustomVersion, DatabaseMigrationScript>();

        /// <summary>
        /// Empty version strings are only logged; construction carries on.
        /// </summary>
        public MigrateDatabaseViewModel(DbSettings dbSettings, string databaseVersion, string exeVersion)
        {
            MigrateOutput = string.Empty;
            this.dbSettings = dbSettings;
            this.exeVersion = exeVersion;
            this.databaseVersion = databaseVersion;

            if(string.IsNullOrEmpty(databaseVersion))
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MigrateDatabaseViewModel: databaseVersion is null or empty");
            if (string.IsNullOrEmpty(exeVersion))
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "MigrateDatabaseViewModel: exeVersion is null or empty");
        }

        /// <summary>
        /// Uses the scripts collected by FormLoaded, so that step has to finish first.
        /// </summary>
        public void Migrate()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            BackgroundWorker bgWorkerMigrate = new BackgroundWorker();
            bgWorkerMigrate.DoWork += BgWorkerMigrateDoWork;
            bgWorkerMigrate.RunWorkerCompleted += BgWorkerMigrateRunWorkerCompleted;

            bgWorkerMigrate.RunWorkerAsync();
        }

        private void BgWorkerMigrateDoWork(object sender, DoWorkEventArgs e)
        {
            IsMigrateButtonEnabled = false;
            // Starts as success and is cleared by a failing script or a worker exception; the
            // completion handler reads it to decide whether to stamp the new version.
            successInd = true;

            AddToOutputWithNewline("");
            AddToOutputWithNewline(GuiRD.GuiTranslation.Translate("DBStartMigration", ModuleType.MainApp));
            
            MethodResult mr;
            // A failed backup is only reported; the scripts still run afterwards.
            BackupLocalDatabase(dbSettings.DatabaseServer, dbSettings.DatabaseFile, dbSettings.User, dbSettings.Password , out mr);
            if (mr.Success)
                AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecAutoBackupSuccess", ModuleType.MainApp) + " ", dbSettings.DatabaseFile));
            else
                AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecAutoBackupFailed", ModuleType.MainApp) + " ", dbSettings.DatabaseFile));
            
            AddToOutputWithNewline(GuiRD.GuiTranslation.Translate("DBStartMigrationScripts", ModuleType.MainApp));
            
            // Scripts that come after a failing one are not run, and the failure stops the version
            // update.
            foreach(KeyValuePair<CustomVersion, DatabaseMigrationScript> pair in migrationScripts)
            {
                AddToOutputWithNewline(string.Format(" " + GuiRD.GuiTranslation.Translate("DBExecMigrationScript", ModuleType.MainApp) + " ", pair.Value.FullPath));
                string error = DatabaseMigration.ExecuteMigrationScript(pair.Value, dbSettings.ToConnectionString());
                if (string.IsNullOrEmpty(error))
                {
                    // Appended without a newline, so "=> OK" ends up on the same line as the
                    // script path.
                    AddToOutput("=> OK");
                }
                else
                {
                    AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecMigrationScriptError", ModuleType.MainApp), error));
                    successInd = false;
                    break;
                }
            }
            
            // Holds the worker for 5 × 1000 = 5000 ms before the closing lines are written.
            System.Threading.Thread.Sleep(5*1000);

            AddToOutputWithNewline(GuiRD.GuiTranslation.Translate("DBEndMigrationScripts", ModuleType.MainApp));
            AddToOutputWithNewline(string.Empty);
        }
        /// <summary>
        /// An exception thrown inside the worker arrives as e.Error and also counts as a failure.
        /// The button flag is cleared after every run; it only becomes true again when the
        /// FormLoaded script listing completes.
        /// </summary>
        private void BgWorkerMigrateRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                successInd = false;
                AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecMigrationScriptError", ModuleType.MainApp), e.Error.Message));
            }

            if (successInd)
            {
                // An empty string from the call means the version was written.
                string error = DatabaseMigration.UpdateDatabaseVersionNumber(exeVersion, dbSettings.ToConnectionString());

                if (string.IsNullOrEmpty(error))
                {
                    AddToOutputWithNewline("");
                    AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecMigrationScriptSuccess", ModuleType.MainApp), exeVersion));
                    AddToOutputWithNewline("");
                }
                else
                {
                    AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBExecMigrationScriptError", ModuleType.MainApp), error));
                }    
            }

            IsMigrateButtonEnabled = false;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Reads the backup folder from a value under HKEY_LOCAL_MACHINE. If the key or the value
        /// is missing, the folder stays empty, no backup is requested and result stays as newly
        /// created. An exception becomes an unknownException error code with its message.
        /// </summary>
        private void BackupLocalDatabase(string databaseServer, string databaseName, string userName, string password, out MethodResult result)
        {
            result = new MethodResult();
            
            try
            {
                // get the backup path from registry
                string dbBackupDir = string.Empty;
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\DRAVATRO Systems\\TXCare");
                if (rk != null)
                    dbBackupDir = rk.GetValue("backupDir", dbBackupDir).ToString();
                if (!string.IsNullOrEmpty(dbBackupDir))
                    Statics.IWCF_DBS.BackupDatabase(databaseServer, databaseName, userName, password, dbBackupDir,
                        GuiRD.GuiTranslation.Translate("BackupBeforeDatabaseMigration", ModuleType.Default), Statics.UserCookie, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.Message));
            }
        }
        /// <summary>
        /// Every call puts a newline in front of the text; for example, adding "A" and then "B" to
        /// empty output gives newline, "A", newline, "B".
        /// </summary>
        private void AddToOutputWithNewline(string text)
        {
            MigrateOutput = MigrateOutput + Environment.NewLine + text;
        }

        private void AddToOutput(string text)
        {
            MigrateOutput = MigrateOutput + text;
        }

        /// <summary>
        /// Must run before Migrate, because it fills migrationScripts.
        /// </summary>
        public void FormLoaded()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            BackgroundWorker bgWorkerGetMigrationScripts = new BackgroundWorker();
            bgWorkerGetMigrationScripts.DoWork += BgWorkerGetMigrationScriptsDoWork;
            bgWorkerGetMigrationScripts.RunWorkerCompleted += BgWorkerGetMigrationScriptsRunWorkerCompleted;

            bgWorkerGetMigrationScripts.RunWorkerAsync();
        }
        private void BgWorkerGetMigrationScriptsDoWork(object sender, DoWorkEventArgs e)
        {
            AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBMigratingdatabase", ModuleType.MainApp), dbSettings.DatabaseFile, databaseVersion, exeVersion));
            AddToOutputWithNewline("");
            AddToOutputWithNewline(GuiRD.GuiTranslation.Translate("DBGettingMigrationScripts", ModuleType.MainApp));

            // we always export to MS SQL
            migrationScripts = DatabaseMigration.GetMigrationsScripts(dbSettings, databaseVersion, exeVersion, DatabaseMigration.DatabaseType.MSSql, "");
        }
        private void BgWorkerGetMigrationScriptsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Finding no scripts is only reported; the button below is still enabled.
            if (migrationScripts.Count == 0)
            {
                AddToOutputWithNewline(GuiRD.GuiTranslation.Translate("DBNoMigrationScriptsFound", ModuleType.MainApp));
            }
            else
            {
                foreach (DatabaseMigrationScript script in migrationScripts.Values)
                {
                    AddToOutputWithNewline("   * " + script.FullPath);
                }

                AddToOutputWithNewline(string.Format(GuiRD.GuiTranslation.Translate("DBMigrationScriptsFound", ModuleType.MainApp), migrationScripts.Count));
            }

            IsMigrateButtonEnabled = true;

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        #region Migrate

        private RelayCommand migrateCommand;
        public ICommand MigrateCommand
        {
            get
            {
                if (migrateCommand == null)
                {
                    // Created once on first access. CanMigrate is always true, so the command
                    // never disables itself; IsMigrateButtonEnabled is the only gate this class
                    // provides.
                    migrateCommand = new RelayCommand(() => Migrate(), () => CanMigrate);
                }
                return migrateCommand;
            }
        }
        private bool CanMigrate
        {
            get { return true; }
        }
        
        #endregion //Migrate
    }
}
