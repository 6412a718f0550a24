/*
 * Hosts a WCF GUI service whose calls drive the WPF main window. The constructor builds and opens
 * a service host around this instance. Commands that change the screen (showing or closing mini
 * apps, starting or stopping servers, selecting a database) check the dispatcher and, off the GUI
 * thread, queue themselves with BeginInvoke and return at once. Queries use a blocking Invoke,
 * directly or through RunInGuiThread, so a value can come back. Each method that touches the GUI
 * reaches the main window's view model through GetMainWindowVM, which yields null until the main
 * window and its data context exist.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.BELROBEX_NDAC;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Linq;
#region using EvveLia
using BELROBEX.EvveLia;
using static BELROBEX.EvveLia.MiniAppVM;
#endregion

namespace BELROBEX
{
    public class WcfguiTest : WCFGuiServer
    {
        /// <summary>
        /// Static, so each construction replaces the host reference held here with the newly opened
        /// one.
        /// </summary>
        private static ServiceHost hostGui;

        public WcfguiTest()
        {
            // The host is built around this instance and opened inside the constructor, so the
            // object is listening as soon as construction finishes.
            hostGui = ServiceHostHelper.Create(this);
            hostGui.Open();
        }

        #region IGUIserver

        public override void Ping(Guid guid, out MethodResult result)
        {
            // The guid is not read; the reply is simply a new MethodResult.
            result = new MethodResult();
        }

        public override void Stop(out MethodResult result)
        {
            throw new NotImplementedException();
        }

    
        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            throw new NotImplementedException();
        }

        #endregion


        #region ICMPguiServer

        /// <summary>
        /// Gives the main window's data context as a MainWindowVM, or null when the window or its
        /// data context is missing or the context is another type. The result argument is never
        /// changed here.
        /// </summary>
        private MainWindowVM GetMainWindowVM(ref MethodResult result)
        {
            if (App.Mainwin is null)
            {
                return null;
            }
            if(App.Mainwin.DataContext is null)
            {
                return null;
            }
            MainWindowVM mainWindowVM = App.Mainwin.DataContext as MainWindowVM;
            return mainWindowVM;
        }

        private delegate void GuiShowMiniappsDelegate(List<string> miniApps, out MethodResult result);

        /// <summary>
        /// Converts each name to Enum_MiniApp and shows the mini apps in list order. Off the GUI
        /// thread the caller gets OK before the queued work has run.
        /// </summary>
        public override void GuiShowMiniapps(List<string> miniApps, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // build binding to App.Mainwin.Datacontext
                var disp = Application.Current.Dispatcher;
                // WPF objects may only be touched on the dispatcher's thread, so a call arriving
                // on another thread re-enters this same method on that thread.
                if (disp.Thread != Thread.CurrentThread)
                {
                    disp.BeginInvoke(DispatcherPriority.Normal, new GuiShowMiniappsDelegate(GuiShowMiniapps), miniApps, result);
                }
                else
                {
                    MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                    if (mainWindowVM != null)
                    {
                        List<Enum_MiniApp> miniAppsList = new List<Enum_MiniApp>();
                        // Enum.Parse is case-sensitive and throws on an unknown or empty name.
                        // Every name is parsed before any is shown, so with ["MiniApp_Database",
                        // "Foo"] the parse of "Foo" throws, nothing is shown, and the exception
                        // goes into result.
                        foreach (string s in miniApps)
                        {
                            miniAppsList.Add((Enum_MiniApp)Enum.Parse(typeof(Enum_MiniApp), s));
                        }
                        foreach (var miniApp in miniAppsList)
                        {
                            mainWindowVM.ShowMiniApp(miniApp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.ToString()));
            }
        }

        private delegate void GuiCloseAllMiniappsDelegate(List<string> excludedMiniApps, out MethodResult result);

        /// <summary>
        /// Parses the names to keep open and lets MainWindowVM close every other mini app; an empty
        /// list gives an empty exclusion list.
        /// </summary>
        public override void GuiCloseAllMiniapps(List<string> excludedMiniApps, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // build binding to App.Mainwin.Datacontext
                var disp = Application.Current.Dispatcher;
                if (disp.Thread != Thread.CurrentThread)
                {
                    disp.BeginInvoke(DispatcherPriority.Normal, new GuiCloseAllMiniappsDelegate(GuiCloseAllMiniapps), excludedMiniApps, result);
                }
                else
                {
                    MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                    if (mainWindowVM != null)
                    {
                        List<Enum_MiniApp> excludedMiniAppsList = new List<Enum_MiniApp>();
                        foreach (string miniApp in excludedMiniApps)
                        {
                            excludedMiniAppsList.Add((Enum_MiniApp)Enum.Parse(typeof(Enum_MiniApp), miniApp));
                        }

                        mainWindowVM.CloseAllMiniApps(excludedMiniAppsList);
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.ToString()));
            }
        }


        private delegate void StopStartServersDelegate(bool start, out MethodResult result);

        /// <summary>
        /// Shows the boot daemon mini app before fetching its view model; true runs StartCommand
        /// with a null parameter, false calls StartStopThread.
        /// </summary>
        public override void StopStartServers(bool start, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // build binding to App.Mainwin.Datacontext
                var disp = Application.Current.Dispatcher;
                if (disp.Thread != Thread.CurrentThread)
                {
                    disp.BeginInvoke(DispatcherPriority.Normal, new StopStartServersDelegate(StopStartServers), start, result);
                }
                else
                {
                    MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                    if (mainWindowVM != null)
                    {
                        mainWindowVM.ShowMiniApp(Enum_MiniApp.MiniApp_BootDaemon);

                        // A direct cast, so a view model of another type throws
                        // InvalidCastException and a null one fails at the call below; both end in
                        // the catch.
                        BootDaemonVM bootVM = (BootDaemonVM)mainWindowVM.GetMiniAppVM(Enum_MiniApp.MiniApp_BootDaemon);

                        if(start)
                        {
                            bootVM.StartCommand.Execute(null);
                        }
                        else
                        {
                            bootVM.StartStopThread();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.ToString()));
            }
        }

        private delegate void SelectDatabaseDelegate(string dbName, out MethodResult result);

        /// <summary>
        /// Shows the database mini app, sets and saves the selected name, then asks the dashboard
        /// to refresh its database settings, so the dashboard reads them only after they are saved.
        /// </summary>
        public override void SelectDatabase(string dbName, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // build binding to App.Mainwin.Datacontext
                var disp = Application.Current.Dispatcher;
                if (disp.Thread != Thread.CurrentThread)
                {
                    disp.BeginInvoke(DispatcherPriority.Normal, new SelectDatabaseDelegate(SelectDatabase), dbName, result);
                }
                else
                {
                    MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                    if (mainWindowVM != null)
                    {
                        mainWindowVM.ShowMiniApp(Enum_MiniApp.MiniApp_Database);

                        DatabasesVM dbvm = (DatabasesVM)mainWindowVM.GetMiniAppVM(Enum_MiniApp.MiniApp_Database);

                        dbvm.SelectedDatabase = dbName;
                        dbvm.SaveDatabaseSettings();

                        // Uses as rather than a cast: when there is no dashboard view model the
                        // refresh is skipped instead of throwing.
                        DashBoardVM dashboardVM = mainWindowVM.GetMiniAppVM(Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
                        if (dashboardVM != null)
                        {
                            dashboardVM.UpdateDatabaseSettings();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.ToString()));
            }
        }
        /// <summary>
        /// The result is always OK; a failure shows only as the empty string GetServersState
        /// returns.
        /// </summary>
        public override string ServersState(out MethodResult result)
        {
            result = MethodResult.OK;
            return GetServersState();
        }

        private string GetServersState()
        {
            try
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    // Invoke blocks until the GUI thread has run the nested call, so the state
                    // string comes back synchronously.
                    return Application.Current.Dispatcher.Invoke(new Func<string>(() => GetServersState()));
                }
                MethodResult result = MethodResult.OK;
                MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                // Reads the status of the first child of the boot daemon's server status and
                // lowers its text, e.g. a status whose ToString is "Running" gives "running". A
                // null view model, an empty Children list or another view model type throws, and
                // the catch turns that into an empty string.
                return (((BootDaemonVM)mainWindowVM.GetMiniAppVM((Enum_MiniApp)Enum_MiniApp.MiniApp_BootDaemon)).ServerStatus.Children[0].Status.ToString()).ToLower();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override List<int> GetNumbersForMiniApp(string miniApp, out MethodResult result)
        {
            result = MethodResult.OK;
            return NumbersForMiniApp(miniApp);
        }

        /// <summary>
        /// Gives three counts for a name containing "services" or "network", in any case: link
        /// elements, connections, services. The services test comes first, so a name holding both
        /// words takes that branch; any other name, or any exception, gives an empty list.
        /// </summary>
        private List<int> NumbersForMiniApp(string miniApp)
        {
            try
            {
                List<int> numbers = new List<int>();
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    return Application.Current.Dispatcher.Invoke(new Func<List<int>>(() => NumbersForMiniApp(miniApp)));
                }
                MethodResult result = MethodResult.OK;
                MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

                if (miniApp.ToLower().Contains("services"))
                {
                    ServicesVM servicesVM = (ServicesVM)mainWindowVM.GetMiniAppVM((Enum_MiniApp)Enum_MiniApp.MiniApp_Services);
                    numbers.Add(servicesVM.LinkElements.Count);
                    numbers.Add(servicesVM.AllConnections.Count);
                    numbers.Add(servicesVM.AllServices.Count);
                }
                else if (miniApp.ToLower().Contains("network"))
                {
                    NetworkViewVM networkViewVM = (NetworkViewVM)mainWindowVM.GetMiniAppVM((Enum_MiniApp)Enum_MiniApp.MiniApp_Network);
                    numbers.Add(networkViewVM.LinkElements.Count);
                    numbers.Add(networkViewVM.ConnectionElements.Count);
                    numbers.Add(networkViewVM.ServiceElements.Count);
                }

                return numbers;
            }
            catch (Exception)
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// Runs work on the GUI thread, directly when already there, otherwise through a blocking
        /// Invoke. An exception from work on the dispatcher is caught inside the lambda, logged and
        /// kept in ex, so Invoke returns null; one from the direct path or from Invoke itself
        /// reaches the outer catch. Either way the finally adds a generalExceptionInMethod code
        /// with the exception text to result, and null is returned, since the class constraint
        /// makes default(T) null.
        /// </summary>
        private T RunInGuiThread<T>(Func<T> work, out MethodResult result) where T : class
        {
            result = MethodResult.OK;
            Exception ex = null;

            try
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    // We are NOT in the right thread, dispatch to GUI-thread
                    return Application.Current.Dispatcher.Invoke(() => { try { return work(); } catch (Exception exc) { ex = exc; Logging.LogException(exc, KnownTracer.GUI); } return default(T); });
                }
                else
                {
                    // We are in the right thread, invoke the work directly.
                    return work();
                }
            }
            catch(Exception exc)
            {
                ex = exc;
                Logging.LogException(exc, KnownTracer.GUI);
            }
            finally
            {
                if (ex != null)
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, ex.ToString()));
                }
            }

            return default(T);
        }

        /// <summary>
        /// result is replaced by the out value of RunInGuiThread, and the finally logs whatever it
        /// holds once the call is done.
        /// </summary>
        public override string GetGuiState(out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "GetGuiState");

            try
            {
                return RunInGuiThread(() => DoGetGuiState(), out result);
            }
            finally
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetGuiState result={0}", result);
            }
        }

        private string DoGetGuiState()
        {
            MethodResult result = MethodResult.OK;
            MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

            // Null-conditional access: without a main window model or a dashboard view model the
            // state is null rather than an exception.
            DashBoardVM db = mainWindowVM?.GetMiniAppVM((Enum_MiniApp)Enum_MiniApp.MiniApp_DashBoard) as DashBoardVM;
            return db?.GuiStatus;
        }

        public override List<string> GetOpenedMiniApps(out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "GetOpenedMiniApps");

            try
            {
                return RunInGuiThread(() => DoGetOpenedMiniApps(), out result);
            }
            finally
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetOpenedMiniApps result={0}", result);
            }
        }

        private List<string> DoGetOpenedMiniApps()
        {
            MethodResult result = MethodResult.OK;
            MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

            List<Enum_MiniApp> onScreenMiniApps = mainWindowVM?.GetAllOpenMiniApps();
            // Names come from the enum's ToString, the spelling that GuiShowMiniapps parses back;
            // a missing main window model or list gives an empty list.
            return onScreenMiniApps?.Select(m => m.ToString()).ToList() ?? new List<string>();
        }

        /// <summary>
        /// result is set only by RunInGuiThread; the null the work returns is discarded.
        /// </summary>
        public override void SaveUserSettings(out MethodResult result)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SaveUserSettings");

            RunInGuiThread(() => DoSaveUserSettings(), out result);

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SaveUserSettings result={0}", result);
        }

        /// <summary>
        /// Returns null typed as object, which meets RunInGuiThread's class constraint. Without a
        /// main window model the call below throws, and RunInGuiThread records that in result.
        /// </summary>
        private object DoSaveUserSettings()
        {
            MethodResult result = MethodResult.OK;
            MainWindowVM mainWindowVM = GetMainWindowVM(ref result);

            mainWindowVM.SaveUserSettings();

            return null;
        }
        #endregion
    }
}
