/*
 * Provides the report server add-on and its settings page. The add-on is enabled only when a
 * database and the license manager are both present. Its view model reads, edits and saves the
 * report server component's folders and scripting credentials through the master boot daemon
 * client. Load subscribes to database selection so the form reloads when the database changes, and
 * OnDispose detaches that handler. Every property setter raises SettingsChanged, which decides
 * whether the save command can run. Saving first adds or removes the component, consuming or
 * releasing its license, and then writes the settings.
 */
using System;
using DevExpress.Xpf.Core;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.GUI.ReportServer
{
	public class ReportServerAddon : AddonBase
	{
		public ReportServerAddon() : base( GuiTranslation.Translate("AddonsReportServer", ModuleType.MainApp), "RD_ReportServerAddon.xaml", "EvveLia" )
		{
		}

		public override void InitViewModel()
		{
			ViewModel = new ReportServerViewModel( this );
		}

		/// <summary>
		/// Needs both the database settings and the license manager client; DisabledReasonText on
		/// the view model reports which of them is missing.
		/// </summary>
		public override bool IsEnabled()
		{
			return ( Statics.SelectedDatabaseSettings != null && Statics.IWCF_LM != null );
		}
	}

	public class ReportServerViewModel : AddonViewModel 
	{
		#region Private data

		/// <summary>
		/// These start empty and are filled by SetDefaultSettings during the first load, before any
		/// stored values are applied.
		/// </summary>
		private string reportDirectory = string.Empty;
		private string reportTemplateDirectory = string.Empty;

		private string scriptingUser = string.Empty;
		private string scriptingPassword = string.Empty;

		private bool isReportServerServiceEnabled;

		#endregion Private data

		#region Properties
		/// <summary>
		/// Each setter marks SettingsChanged even when the value is the same, so any assignment,
		/// including those made while loading, enables saving until LoadComponentSettings or
		/// SaveComponentSettings resets the flag.
		/// </summary>
		public string ScriptingPassword
		{
			get { return scriptingPassword; }
			set
			{
				scriptingPassword = value;
				SettingsChanged = true;
				OnPropertyChanged( "ScriptingPassword" );
			}
		}

		public string ScriptingUser
		{
			get { return scriptingUser; }
			set
			{
				scriptingUser = value;
				SettingsChanged = true;
				OnPropertyChanged( "ScriptingUser" );
			}
		}

		public string ReportDirectory
		{
			get { return reportDirectory; }
			set
			{
				reportDirectory = value;
				SettingsChanged = true;
				OnPropertyChanged( "ReportDirectory" );
			}
		}

		public string ReportTemplateDirectory
		{
			get { return reportTemplateDirectory; }
			set
			{
				reportTemplateDirectory = value;
				SettingsChanged = true;
				OnPropertyChanged( "ReportTemplateDirectory" );
			}
		}

		/// <summary>
		/// Reason for the addon being disabled
		/// </summary>
		public override string DisabledReasonText
		{
			get
			{
				// The license manager is checked first, so when both it and the database are
				// missing, this message is the one shown.
				if ( Statics.IWCF_LM == null )
					return GuiTranslation.Translate( "AddonLockedLicenseManagerNotLoaded", ModuleType.MainApp );
				if ( Statics.SelectedDatabaseSettings == null )
					return GuiTranslation.Translate( "AddonLockedNoDatabaseSelected", ModuleType.MainApp );
				return base.DisabledReasonText;
			}
		}

		/// <summary>
		/// This flag also enables the two folder-browse commands and decides whether saving adds or
		/// removes the component.
		/// </summary>
		public bool IsReportServerServiceEnabled
		{
			get { return isReportServerServiceEnabled; }
			set
			{
				isReportServerServiceEnabled = value;
				SettingsChanged = true;
				OnPropertyChanged( "IsReportServerServiceEnabled" );
			}
		}

		/// <summary>
		/// Only this view model can set it; the save command reads it through CanSaveSettings.
		/// </summary>
		public bool SettingsChanged { get; private set; }

		#endregion // Properties

		#region Commands

		#region Save Settings Command

		public ICommand SaveSettingsCommand
		{
			get
			{
				// The command is created once and cached; its can-execute lambda reads
				// SettingsChanged each time it is queried.
				return saveSettingsCommand ?? ( saveSettingsCommand = new RelayCommand( SaveComponentSettings, () => CanSaveSettings ) );
			}
		}

		#region Private stuff

		private bool CanSaveSettings
		{
			get { return SettingsChanged; }
		}
		
		private ICommand saveSettingsCommand;
		#endregion //Private stuff

		#endregion

		#endregion Commands

		public ReportServerViewModel( IAddon addon ) : base( addon )
		{
			// The pack URI is built from the executing assembly's name, so the icon resolves to
			// the image embedded in this assembly.
			Icon = new BitmapImage( new Uri( "pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";Component/GUI/Icons/ReportServer_addon.png" ) );
		}

		protected override void OnDispose()
		{
			// Detaching from the static event stops it from holding this view model and reloading
			// it after disposal.
			Statics.DatabaseSelected -= OnDatabaseSelected;

			base.OnDispose();
		}

		protected override bool Load( bool alreadyLoaded )
		{
			// Subscribing only on the first load prevents duplicate handlers, which would run
			// LoadComponentSettings several times for one database change.
			if ( !alreadyLoaded )
			{
				Statics.DatabaseSelected += OnDatabaseSelected;

				LoadComponentSettings();
			}

			return true;
		}

		private void OnDatabaseSelected( object sender, DatabaseSelectedEventArgs e )
		{
			LoadComponentSettings();
		}

		private void SetDefaultSettings()
		{
			// The executable's folder loses its last segment to reach the parent: C:\App\Bin
			// becomes C:\App, giving C:\App\ReportingEngine\Reports\. With no backslash the path
			// is kept as is, and a null folder becomes empty, giving \ReportingEngine\Reports\.
			string path = System.IO.Path.GetDirectoryName( System.Windows.Forms.Application.ExecutablePath ) ?? string.Empty;
			var reportable = path.LastIndexOf( @"\", StringComparison.Ordinal );
			if ( reportable != -1 )
			{
				path = path.Remove( reportable );
			}
			ReportDirectory = path + @"\ReportingEngine\Reports\";
			ReportTemplateDirectory = path + @"\ReportingEngine\ReportTemplates\";
			ScriptingUser = "reportengine";
			ScriptingPassword = "reportengine";
		}

		#region Data conversions

		private void LoadComponentSettings()
		{
			// Defaults are applied first so that any key missing from the stored settings keeps
			// its default value.
			SetDefaultSettings();
			// This return and the failed-call return below both skip the final reset, so
			// SettingsChanged stays true from the defaults.
			if ( Statics.IWCF_MBD == null )
			{
				IsReportServerServiceEnabled = false;
				return;
			}

			MethodResult result;
			// The cast requires the daemon interface to be a WCFMasterBootDaemonClient; any other
			// implementation throws InvalidCastException.
			var configuredComponents = ( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).GetConfiguredComponents( out result );
			if ( !result.Success )
				return;

			// SingleOrDefault returns null when no REP component is configured and throws if two
			// or more are.
			var endPoint = configuredComponents.SingleOrDefault( ep => ep.ComponentType == ComponentType.REP );
			if ( endPoint != null )
			{
				IsReportServerServiceEnabled = true;

				var settings = ( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).GetComponentSettings( endPoint.Id, out result );
				// A failed settings read falls back to an empty map, so every field keeps its
				// default while the service still shows as enabled.
				if ( !result.Success )
					settings = new System.Collections.Generic.Dictionary<string, string>();

				if ( settings.ContainsKey( "ReportDirectory" ) )
					ReportDirectory = settings["ReportDirectory"];

				if ( settings.ContainsKey( "ReportTemplateDirectory" ) )
					ReportTemplateDirectory = settings["ReportTemplateDirectory"];

				if ( settings.ContainsKey( "ScriptingUser" ) )
					ScriptingUser = settings["ScriptingUser"];

				if ( settings.ContainsKey( "ScriptingPassword" ) )
					ScriptingPassword = settings["ScriptingPassword"];
			}
			else
				IsReportServerServiceEnabled = false;

			SettingsChanged = false;
		}

		private void SaveComponentSettings()
		{
			// Validation runs only when the service is enabled; disabling the service always
			// proceeds.
			if ( IsReportServerServiceEnabled && !CheckSettingsValid() )
				return;

			if ( Statics.IWCF_MBD == null )
				return;

			MethodResult result;
			var configuredComponents = ( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).GetConfiguredComponents( out result );
			if ( !result.Success )
				return;

			var endPoint = configuredComponents.SingleOrDefault( ep => ep.ComponentType == ComponentType.REP );

			// Add or remove as necessary
			// Setup data for either a add or save
			if ( IsReportServerServiceEnabled && endPoint == null )
			{
				// If the add fails, result carries that failure to the error box below and no
				// settings are written. The outcome of the license call is not checked.
				endPoint = ( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).AddComponent( 1, ComponentType.REP, out result );
				if ( result.Success )
				{
					MethodResult consumeResult;
					Statics.IWCF_LM.ConsumeLicense( LicenseType.ReportingEngine, null, true, Statics.UserCookie, out consumeResult );
				}
			}
			else if ( !IsReportServerServiceEnabled && endPoint != null )
			{
				( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).RemoveComponent( endPoint.Id, out result );
				// Clearing endPoint skips the settings write, because a removed component has
				// nothing to store.
				endPoint = null;
				if ( result.Success )
				{
					MethodResult releaseResult;
					Statics.IWCF_LM.ReleaseLicense( LicenseType.ReportingEngine, null, Statics.UserCookie, out releaseResult );
				}
			}

			// Was a service type added/removed, now try to save the settings
			if ( result.Success && endPoint != null )
			{
				// The map is built fresh on each save from the four edited values plus a fixed
				// ReportEventReportTypeTimeLimit entry that this page does not expose.
				var settings = new System.Collections.Generic.Dictionary<string, string>();
				settings.Add( "ReportDirectory", ReportDirectory );
				settings.Add( "ReportTemplateDirectory", ReportTemplateDirectory );
				settings.Add( "ScriptingUser", ScriptingUser );
				settings.Add( "ScriptingPassword", ScriptingPassword );
				settings.Add( "ReportEventReportTypeTimeLimit", "1440" );

				( (WCFMasterBootDaemonClient)Statics.IWCF_MBD ).AddOrUpdateComponentSettings( endPoint.Id, settings, out result );
			}

			// result holds the last daemon call that ran: the add, the remove, the settings write,
			// or the component list when none of those ran. Only the first error's text is shown.
			if ( !result.Success )
			{
				DXMessageBox.Show( result.Errors[0].ErrorText, GuiTranslation.Translate( "SaveSettingsFailed", ModuleType.MainApp ),
					MessageBoxButton.OK, MessageBoxImage.Hand );
			}
			else if ( Statics.ItsServersStarted || Statics.ItsServersStartingStopping )
			{
				// The restart notice appears only after a successful save while servers are
				// running, starting or stopping.
				DXMessageBox.Show( GuiTranslation.Translate( "RestartMessage", ModuleType.MainApp ), GuiTranslation.Translate( "SaveSuccess" ),
					MessageBoxButton.OK, MessageBoxImage.Exclamation );
			}

			// The flag is cleared even after a failed save, so the save button stays disabled
			// until the next edit.
			SettingsChanged = false;
		}

		private bool CheckSettingsValid()
		{
			return true;
		}

		#endregion Data conversions

		#region Browser Dialogs

		/// <summary>
		/// Open a folder selection dialog and set the selected full path to the ReportDirectory
		/// </summary>
		public ICommand SetReportsDirectoryCommand
		{
			get
			{
				// The command is enabled only while the service flag is on; its can-execute check
				// reads the backing field directly.
				return setReportsDirectoryCommand ?? ( setReportsDirectoryCommand = new RelayCommand( SetReportsDirectory, CanSetReportsDirectory ) );
			}
		}

		private ICommand setReportsDirectoryCommand;

		private bool CanSetReportsDirectory()
		{
			return isReportServerServiceEnabled;
		}

		private void SetReportsDirectory()
		{
			var openFileDialog1 = new FolderBrowserDialog();
			openFileDialog1.ShowNewFolderButton = false;
			// The dialog opens at the current folder and cannot create new folders; Cancel leaves
			// the value unchanged.
			openFileDialog1.SelectedPath = ReportDirectory;
			if ( openFileDialog1.ShowDialog() == DialogResult.OK )
			{
				ReportDirectory = openFileDialog1.SelectedPath;
				SettingsChanged = true;
			}
		}

		/// <summary>
		/// Open a folder selection dialog and set the selected full path to the ReportTemplateDirectory
		/// </summary>
		public ICommand SetReportsTemplateDirectoryCommand
		{
			get
			{
				return setReportsTemplateDirectoryCommand ?? ( setReportsTemplateDirectoryCommand = new RelayCommand( SetReportsTemplateDirectory, CanSetReportsTemplateDirectory ) );
			}
		}

		private ICommand setReportsTemplateDirectoryCommand;

		private bool CanSetReportsTemplateDirectory()
		{
			return isReportServerServiceEnabled;
		}

		private void SetReportsTemplateDirectory()
		{
			var openFileDialog1 = new FolderBrowserDialog();
			openFileDialog1.ShowNewFolderButton = false;
			// This mirrors the reports-folder dialog: it starts at the current template folder and
			// assigns the new folder only on OK.
			openFileDialog1.SelectedPath = ReportTemplateDirectory;
			if ( openFileDialog1.ShowDialog() == DialogResult.OK )
			{
				ReportTemplateDirectory = openFileDialog1.SelectedPath;
				SettingsChanged = true;
			}
		}

		#endregion Browser Dialogs
	}
}
