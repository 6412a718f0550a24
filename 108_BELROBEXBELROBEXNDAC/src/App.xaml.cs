/*
 * Starts the WPF application and holds process-wide state in static properties that other parts of
 * the GUI read. On startup it turns command-line switches into flags and logon values. It then
 * loads IoC bindings and module resource managers for translation, applies the brand's default
 * culture through the Language setter, sets WCF thread-pool limits and attaches the
 * unhandled-exception handlers. A class-level key handler lets Ctrl+R in any window start the bug
 * reporter when its feature toggle is on. The exception handlers mark a few known DevExpress and
 * cross-thread messages as handled, and log and flush everything else.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.EvveLia.EasyBugReport;
using BELROBEX.TxcareFeatureToggles;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.BELROBEX_NDAC
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Assigning also sets Application.Current.MainWindow, so the WPF main window and this
        /// cached field stay in step; reading returns only the field.
        /// </summary>
        public static MainWindow Mainwin
        {
            get { return mainwin; }
            set
            {
                Current.MainWindow = mainwin = value;
            }
        }
        private static MainWindow mainwin;
        /// <summary>
        /// Backing field for Language; it starts empty, so the first language change logs an empty
        /// original value.
        /// </summary>
        private static string language = string.Empty;
        
        public static bool Closing { get; set; }
        public static bool Autologon { get; private set; }
        public static bool LnmMode { get; private set; }
        public static bool AtfMode { get; private set; }
        public bool LocalizationMode { get; private set; }
        public static bool DebugEnabled { get; private set; }
        /// <summary>
        /// Created only when an ATF switch was given at startup; otherwise it stays null.
        /// </summary>
        public static WcfguiTest WcfguiTest { get; private set; }
        public static bool ExportEnabled { get; private set; }
        public static bool ExpertMode { get; private set; }
        public static bool AutoStartServers { get; private set; }
        public static bool DatabaseConfigured { get; set; }
        public static string CurrentUserName { get; set; }
        public static string CurrentUserPassword { get; set; }
        public static bool RemoteGui { get; set; }
        /// <summary>
        /// The setter applies the culture before storing the name, so ChangeLanguage receives the
        /// old value for its log line; if the culture name is unknown, ChangeLanguage throws and
        /// the field keeps its previous value.
        /// </summary>
        public static string Language
        {
            get
            {
                return language;
            }
            set
            {
                ChangeLanguage(language, value);
                language = value;
            }
        }

        public static string Shortcut { get; set; }

        /// <summary>
        /// Makes the string properties empty rather than null before any startup argument or later
        /// code assigns them.
        /// </summary>
        static App()
        {
            Shortcut = string.Empty;
            CurrentUserPassword = string.Empty;
            CurrentUserName = string.Empty;
            language = string.Empty;
        }

        /// <summary>
        /// Registered as a class handler on Window for the preview (tunnelling) event, so it sees
        /// key presses in every window before the focused control does. The mask test passes
        /// whenever Ctrl is held, so Ctrl+Shift+R also qualifies, and setting Handled keeps the R
        /// key from reaching that control.
        /// </summary>
        private static void OnPreviewKeyDownEvent(object source, KeyEventArgs e)
        {
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                && e.Key == Key.R
                && TxcareFeatureToggle.IsFeatureEnabled<FeatureEasyBugReport>())
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "CTRL-R pressed to start EasyBugReport.");

                MainWindowVM.EasyBugReporter?.ReportBug();

                e.Handled = true;
            }
        }

        private void Application_Startup(object sender, StartupEventArgs startup)
        {
            AppCommon.Initialize(true);

            RemoteGui = false;

            // A class handler covers all Window instances, including windows created later,
            // without each window subscribing on its own.
            EventManager.RegisterClassHandler(typeof(Window), Keyboard.PreviewKeyDownEvent, new KeyEventHandler(OnPreviewKeyDownEvent));

            // Each argument is uppercased and tested against every keyword with Contains. Matching
            // therefore ignores case, the keyword may sit anywhere in the argument, and one
            // argument can set several flags.
            foreach (string arg in startup.Args)
            {
                if (arg.ToUpper().Contains("EXPERT"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen EXPERT startup param");
                    ExpertMode = true;
                }

                if (arg.ToUpper().Contains("DEBUG"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen DEBUG startup param");
                    DebugEnabled = true;
                }

                if (arg.ToUpper().Contains("EXPORT"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen EXPORT startup param");
                    ExportEnabled = true;
                }

                if (arg.ToUpper().Contains("STARTSERVERS"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen STARTSERVERS startup param");
                    AutoStartServers = true;
                }

                if (arg.ToUpper().Contains("USER="))
                {
                    // Keeps everything after the first five characters in its original case, so
                    // "user=op1" gives "op1". This relies on the argument starting with the
                    // keyword and its equals sign.
                    CurrentUserName = arg.Substring(5);
                    Autologon = true;
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen USER startup param with value " + CurrentUserName);
                }

                if (arg.ToUpper().Contains("PASSWORD"))
                {
                    // Skips nine characters, the length of "PASSWORD=", so "password=abc" gives
                    // "abc"; a password alone also turns on Autologon.
                    CurrentUserPassword = arg.Substring(9);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen PASSWORD startup param");
                    Autologon = true;
                }
                
                if (arg.ToUpper().Contains("SHORTCUT"))
                {
                    // Nine characters is the length of "SHORTCUT=", so "shortcut=Main" gives
                    // "Main".
                    Shortcut = arg.Substring(9);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen SHORTCUT startup param with value " + Shortcut);
                }

                if (arg.ToUpper().Contains("LAUNCH"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen LAUNCH startup param");
                    // Asks to attach a debugger at this point in startup.
                    Debugger.Launch();
                }

                if (arg.ToUpper().Contains("LNMMODE"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen LNMMODE startup param");
                    LnmMode = true;
                }

                if (arg.ToUpper().Contains("ATF"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen ATF startup param");
                    AtfMode = true;
                }
                if (arg.ToUpper().Contains("LOCALIZATION"))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Chosen localizationDebug param");
                    LocalizationMode = true;
                }
            }
            // Copied only after the loop, because LocalizationMode is final once every argument
            // has been read.
            GuiTranslation.ShowUniqueNumberSuffix = LocalizationMode;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Loading assemblies");
            // Bindings come from the assemblies already loaded in the AppDomain. The resource
            // managers are then handed to GuiTranslation before the language is set below.
            IoContainer.Container.LoadBindingFromAssemblies(AppDomain.CurrentDomain.GetAssemblies());
            var registeredTypeCollection = new RegisteredTypeCollection();
            registeredTypeCollection.LoadAssemblies(null);
            registeredTypeCollection.LoadResourceManagers();
            GuiTranslation.ModuleResourceManagers = registeredTypeCollection.ResourceManagers;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                string.Format("Current Brand is {0}, setting Language {1}", GUIModel.Statics.Brand.GetBrand(), GUIModel.Statics.Brand.GetDefaultCultureInfo().Name));
            // Assigning through the property runs ChangeLanguage, which switches the current
            // thread and the app-wide default cultures to the brand culture.
            Language = GUIModel.Statics.Brand.GetDefaultCultureInfo().ToString();

            // Adjusts the thread-pool worker limits used for WCF calls before any window opens.
            WCFThreadPoolHelper.SetMinAndMaxThreadPoolWorkers();

            RemoteGui = false;

            DispatcherUnhandledException += OnDispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            Current.Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            Current.Dispatcher.UnhandledExceptionFilter += Dispatcher_UnhandledExceptionFilter;

            // The ATF test object exists only in this mode, so WcfguiTest stays null otherwise.
            if (AtfMode)
            {
                WcfguiTest = new WcfguiTest();
            }
        }

        /// <summary>
        /// Runs in the filter stage, before the handlers below, and flushes so that entries written
        /// so far are saved even if the exception later ends the process.
        /// </summary>
        private void Dispatcher_UnhandledExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
            Logging.Flush();
        }

        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Tests the full ToString text, message plus stack trace, so both the message and
                // the DevExpress frame must appear. Setting Handled stops the dispatcher from
                // passing the exception on, and the application keeps running.
                if (e.Exception != null
                   && e.Exception.ToString().Contains("System.ArgumentOutOfRangeException: Value to add was out of range.\r\nParameter name: value")
                   && e.Exception.ToString().Contains("DevExpress.Charts.Native.AxisTextData.ConstructAxisLabelText"))
                {
                    e.Handled = true;
                }
                else if (e.Exception != null && e.Exception.ToString().Contains("The calling thread cannot access this object because a different thread owns it."))
                {
                    // Any cross-thread access error is marked handled without being written to the
                    // log by this handler.
                    e.Handled = true;
                }
                else if (e.Exception != null && e.Exception.ToString().Contains("Internal error: RowHandle should be negative")
                        && e.Exception.ToString().Contains("DevExpress.Xpf.Grid.GroupNode"))
                {
                    e.Handled = true;
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "DevExpress Internal Error");
                }
                else
                {
                        // Exceptions that match none of the patterns are traced but left
                        // unhandled.
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning, string.Format("Dispatcher_UnhandledException: {0}", e.Exception));
                }
            }
            catch (Exception) { }
            // Runs even if matching or logging above threw, because the empty catch swallows such
            // errors.
            Logging.Flush();
        }

        /// <summary>
        /// Never sets Handled, so it only records the exception. The two DevExpress patterns return
        /// early and are neither written to the event log nor flushed here.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Attempt to log to the event log any errors that were not caught to debug application close without diagnostic info.
            try
            {
                if (e.Exception != null
                    && e.Exception.ToString().Contains("System.ArgumentOutOfRangeException: Value to add was out of range.\r\nParameter name: value")
                    && e.Exception.ToString().Contains("DevExpress.Charts.Native.AxisTextData.ConstructAxisLabelText"))
                {
                    return;
                }
                if (e.Exception != null && e.Exception.ToString().Contains("Internal error: RowHandle should be negative") 
                    && e.Exception.ToString().Contains("DevExpress.Xpf.Grid.GroupNode"))
                {
                    return;
                }

                // The event log is written first. If that fails, the failure goes to the trace log
                // instead, and the exception itself is traced and flushed in either case.
                Logging.WriteToEventLog(e.Exception.ToString());
            }
            catch (Exception exp)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispatcherUnhandledException - Exception while writing to the event log: " + exp);
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "DispatcherUnhandledException" + Environment.NewLine + e.Exception);
            Logging.Flush();
        }

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Message and stack trace fill the {0} and {1} placeholders of the format string.
            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UnobservedTaskException : Message: {0}" + Environment.NewLine + "Stack Trace: {1}",
                       e.Exception.Message, e.Exception.StackTrace);
            Logging.Flush();
        }

        private static void ChangeLanguage(string originalLanguage, string newLanguage)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Changed language from " + originalLanguage + " to " + newLanguage);

            // Constructing the CultureInfo throws for an unknown name before any culture has been
            // changed.
            var language = new CultureInfo(newLanguage);

            // Both the app-wide defaults and the calling thread are set, so the calling thread
            // switches at once along with threads that rely on the defaults.
            CultureInfo.DefaultThreadCurrentUICulture = language;
            CultureInfo.DefaultThreadCurrentCulture = language;

            Thread.CurrentThread.CurrentCulture = language;
            Thread.CurrentThread.CurrentUICulture = language;
        }
    }
}
