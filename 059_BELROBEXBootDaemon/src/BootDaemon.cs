/*
 * Runs the daemon side of a WCF boot service. It loads the processes assigned to a daemon id from
 * the database, rewrites their configs with client endpoint addresses, kills old instances and
 * starts each process on its own thread. A background ping thread calls UpdateStatus repeatedly;
 * each call rebuilds the pingResults snapshot from every endpoint's status and moves DaemonStatus
 * from Starting or Recovering to Started, or from Stopping to Stopped. PingStatus only hands out
 * that snapshot. StartServices acts only while Stopped and StopServices only while not Stopped,
 * while Restart kills and restarts every process in any state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BELROBEX.BootDaemon.Database;
using BELROBEX.BootDaemon.Models;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.BootDaemon
{
    /// <summary>
    /// Holds the state shared by the WCF calls and the ping thread: DaemonStatus, the Processes
    /// list and the pingResults snapshot.
    /// </summary>
    public class BootDaemon : WCFBootDaemonServer, IDisposable
    {
        /// <summary>
        /// Lifecycle state that the ping loop checks on every pass; setting it to Stopped ends that
        /// loop at its next check.
        /// </summary>
        public Status DaemonStatus { get; set; }

        private IGenericDeviceManager GenericDeviceManager { get; set; }


        /// <summary>
        /// Window style passed to every Process.Start call; it is Hidden unless the ShowProcesses
        /// app setting parses as true, in which case it is Minimized.
        /// </summary>
        private readonly ProcessWindowStyle processWindowStyle = ProcessWindowStyle.Hidden;

        /// <summary>
        /// Latest snapshot, replaced as a whole by UpdateStatus, StartServices and Restart;
        /// PingStatus returns this same object to callers.
        /// </summary>
        private ServerStatus pingResults;

        /// <summary>
        /// Reread from the database on each StartPinging call; the ping loop sleeps a tenth of it
        /// between passes.
        /// </summary>
        private int pingInterval;

        /// <summary>
        /// Passed to each Process.Start call; it stays 5 until StartServices reads the configured
        /// value from the database.
        /// </summary>
        private int maxFails = 5;

        private readonly TraceListener<BootDaemon> tracer = new TraceListener<BootDaemon>();

        /// <summary>
        /// Timeout given to every endpoint Stop call in StopServices and Dispose.
        /// </summary>
        private const int KILL_TIMEOUT = 15000;


        public BootDaemon()
        {
            DaemonStatus = Status.Stopped;
            Processes = new ThreadsafeList<Models.Process>();

            // Before any start, PingStatus returns this Stopped snapshot with no children.
            pingResults = new ServerStatus
            {
                Status = Status.Stopped,
                Children = new List<ServerStatus>()
            };

            // A missing, empty or unparsable setting keeps Hidden, because TryParse leaves
            // isVisible false when parsing fails.
            string processVisible = AppConfig.Load().GetAppSetting("ShowProcesses");
            if (!string.IsNullOrEmpty(processVisible))
            {
                bool isVisible;
                bool.TryParse(processVisible, out isVisible);
                if (isVisible)
                {
                    processWindowStyle = ProcessWindowStyle.Minimized;
                }
            }

            InitGenericDeviceManager();
        }

        private void InitGenericDeviceManager()
        {
            GenericDeviceManager = IoContainer.Container.GetInstanceOf<IGenericDeviceManager>();
        }

        /// <summary>
        /// Processes assigned to this daemon; StartServices refills it while the ping thread and
        /// the other operations iterate over it.
        /// </summary>
        private ThreadsafeList<Models.Process> Processes { get; set; }

        /// <summary>
        /// Computes nothing here: it returns whatever snapshot UpdateStatus or the start and
        /// restart paths last stored.
        /// </summary>
        public override ServerStatus PingStatus(out MethodResult result)
        {
            result = new MethodResult();

            ServerStatus pingResult = null;
            try
            {
                pingResult = pingResults;
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }

            return pingResult;
        }

        /// <summary>
        /// Always reports OK and ignores guid, so a successful call only shows that the daemon
        /// answers.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;
        }

        public override void StartServices(int daemonId, DbSettings databaseSettings, IDictionary<int, int> overrideProcessDaemons, List<EndPoint> extraPoints, out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "StartServices({0},{1},{2},{3})", daemonId, databaseSettings, overrideProcessDaemons.Count, extraPoints.Count); 
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();

            try
            {
                // When the daemon is not Stopped, the call returns without starting anything.
                if (DaemonStatus == Status.Stopped)
                {
                    // The new database settings are written to the registry and the app config,
                    // and the settings are reset, before any of the DbAccess queries below run.
                    CommonDbAccess.UpdateRegistrySettings(databaseSettings.ToRegistrySettings());

                    AppConfig appConfig = AppConfig.Load();
                    appConfig.UpdateAppSettings(databaseSettings.ToAppSettings());
                    appConfig.Save();

                    Utils.ResetDbSettings();

                    pingResults = new ServerStatus
                    {
                        Status = Status.Starting,
                        Children = new List<ServerStatus>(),
                        Name = "Daemon " + daemonId
                    };

                    // Replaces the process list with the processes the database assigns to
                    // daemonId.
                    Processes.Clear();

                    foreach (Models.Process p in DbAccess.GetProcessesByDaemonId(daemonId))
                    {
                        Processes.Add(p);
                    }
                
                    maxFails = DbAccess.GetMaxBootDaemonFails();

                    // Every process from the database, not only this daemon's; their endpoints
                    // become the client endpoints written into each started process's config.
                    List<Models.Process> processesForOtherDaemons = DbAccess.GetProcesses();

                    // overrideProcessDaemons maps a process id to a daemon id. For example, if
                    // process 7 maps to daemon 2, process 7 gets DaemonId 2 and each of its
                    // endpoint hosts becomes daemon 2's address host.
                    if (overrideProcessDaemons.Count > 0)
                    {
                        foreach (Models.Process processesForOtherDaemon in processesForOtherDaemons)
                        {
                            if (overrideProcessDaemons.ContainsKey(processesForOtherDaemon.Id))
                            {
                                processesForOtherDaemon.DaemonId = overrideProcessDaemons[processesForOtherDaemon.Id];

                                Daemon otherDaemon =
                                    DbAccess.GetDaemon(overrideProcessDaemons[processesForOtherDaemon.Id]);

                                // Update the WCF client endpoint address
                                foreach (EndPointClient endpointClient in processesForOtherDaemon.Endpoints)
                                {
                                    endpointClient.AddressHost = otherDaemon.DaemonAddress.Host;
                                }
                            }
                        }
                    }
                   
                    // The client endpoint list holds every endpoint of every process, with the
                    // overrides applied, followed by the caller's extra endpoints.
                    List<EndPoint> clientEndpoints = new List<EndPoint>();
                    foreach (Models.Process process in processesForOtherDaemons)
                    {
                        clientEndpoints.AddRange(process.Endpoints);
                    }

                    foreach (EndPoint t in extraPoints)
                    {
                        clientEndpoints.Add(t);
                    }

                    // Old instances are killed before the new ones start. Distinct with
                    // ProcessNameComparer visits each group of processes equal under that comparer
                    // once. Processes without endpoints are skipped here and in both loops below.
                    ProcessNameComparer processNameComparer = new ProcessNameComparer();

                    foreach (Models.Process process in Processes.Distinct(processNameComparer))
                    {
                        if (process.Endpoints.Count > 0)
                        {
                            process.KillByName();                           
                        }
                    }

                    // The status must be Starting before StartPinging runs, because StartPinging
                    // creates no thread in any other state.
                    DaemonStatus = Status.Starting; 

                    StartPinging();


                    // All configs are written before any process is started.
                    foreach (Models.Process process in Processes)
                    {
                        if (process.Endpoints.Count > 0)
                        {
                            UpdateConfigs(process, clientEndpoints, databaseSettings);
                        }
                    }


                    foreach (Models.Process process in Processes)
                    {
                        if (process.Endpoints.Count > 0)
                        {
                            // StartProcess returns at once, so this method does not wait for the
                            // processes to come up; the ping thread reports when they do.
                            StartProcess(process);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
                // Nothing was started: back to Stopped (which also ends the ping thread), so that a
                // next StartServices starts again.
                DaemonStatus = Status.Stopped;
                // Publishes a Stopped snapshot so that PingStatus stops reporting Starting.
                UpdateStatus();
            }

            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StartServices finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds); 

        }

        /// <summary>
        /// Asks every endpoint to stop and kills a process by name if any of its stops fails. The
        /// move to Stopped and the disposal of endpoints happen in UpdateStatus, once every
        /// endpoint reports Stopped.
        /// </summary>
        public override void StopServices(out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "StopServices()"); 
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                if (DaemonStatus != Status.Stopped)
                {
                    DaemonStatus = Status.Stopping;

                    foreach (Models.Process process in Processes)
                    {
                        // Each process gets a fresh result, so a failed stop in one process does
                        // not cause the next one to be killed.
                        MethodResult stopResult = new MethodResult();
                        foreach (EndPointClient endpoint in process.Endpoints)
                        {
                            endpoint.Stop(KILL_TIMEOUT, ref stopResult);
                        }

                        if (!stopResult.Success)
                        {
                            process.KillByName();
                        }
                    }

                    // Runs one status pass now: if every endpoint already reports Stopped, the
                    // daemon becomes Stopped here; otherwise later ping passes finish the stop.
                    UpdateStatus();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "StopServices finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds); 
        }

        /// <summary>
        /// Runs in any state. It sets Recovering, seeds the snapshot with every endpoint marked
        /// Recovering, then kills and starts each process in list order on this thread, whereas
        /// StartServices starts them on separate threads. daemonId only names the snapshot.
        /// </summary>
        public override void Restart(int daemonId, out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Restart({0})", daemonId); 
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                DaemonStatus = Status.Recovering;
                pingResults = new ServerStatus
                {
                    Status = Status.Recovering,
                    Children = new List<ServerStatus>(),
                    Name = "Daemon " + daemonId
                };

                foreach (Models.Process process in Processes)
                {
                    foreach (EndPointClient endpoint in process.Endpoints)
                    {
                        pingResults.Children.Add(new ServerStatus { Name = endpoint.DisplayName, Status = Status.Recovering });
                    }

                    process.KillByName();
                    process.Start(maxFails, processWindowStyle);
                }

                // Starts a new ping thread; the one running before ends at its next step, so one
                // thread keeps updating the snapshot.
                StartPinging();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Restart finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds); 
        }

        /// <summary>
        /// Writes the process config from all client endpoints, the process's own endpoints
        /// converted to EndPoint, and the database app settings.
        /// </summary>
        private void UpdateConfigs(Models.Process process, List<EndPoint> clientEndpoints, DbSettings databaseSettings)
        {
            process.UpdateConfigXml(clientEndpoints, process.Endpoints.Convert<EndPoint, EndPointClient>(), databaseSettings.ToAppSettings());
        }

        /// <summary>
        /// Starts the process on a new thread. An exception is logged there and never reaches
        /// StartServices, so one failing process does not stop the others from being started.
        /// </summary>
        private void StartProcess(Models.Process process)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    process.Start(maxFails, processWindowStyle);
                }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "StartProcess {0} failed : {1}", process.FilePath, e.ToString());
                }
            });
            t.Start();
        }

        /// <summary>
        /// Passes componentId, address and port to every endpoint client of every process; each
        /// client's SwitchServer decides whether it acts on them.
        /// </summary>
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "SwitchServer({0},{1},{2})", componentId, ipAddress, port); 
            Stopwatch timer = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                foreach (Models.Process process in Processes)
                {
                    foreach (EndPointClient client in process.Endpoints)
                    {
                        client.SwitchServer(componentId, ipAddress, port);
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }
            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SwitchServer finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds); 
        }

        /// <summary>
        /// Returns an empty list with an OK result when no GenericDeviceManager is set, for example
        /// after Dispose cleared it; otherwise the manager supplies both the list and the result.
        /// </summary>
        public override List<string> GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes, out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "GetGeneratedGenericDeviceFilesToUpdate()"); 
            Stopwatch timer = Stopwatch.StartNew();
            result = MethodResult.OK;
            var filesToUpdate = new List<string>();

            try
            {
                if (GenericDeviceManager != null)
                {
                    filesToUpdate = GenericDeviceManager.GetGeneratedGenericDeviceFilesToUpdate(genericDeviceFileLocation, fileHashes, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }

            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "GetGeneratedGenericDeviceFilesToUpdate finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);

            return filesToUpdate;
        }

        /// <summary>
        /// When the manager is null, nothing is saved and the result stays OK.
        /// </summary>
        public override void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder, out MethodResult result)
        {
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "SaveGeneratedGenericDeviceFiles()");
            Stopwatch timer = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                if (GenericDeviceManager != null)
                {
                    GenericDeviceManager.SaveGeneratedGenericDeviceFiles(generatedGenericDeviceFiles, copyToModulesFolder, out result);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new BDMethodResult(BDErrorCode.unknownException, e.ToString()));
            }

            timer.Stop();
            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "SaveGeneratedGenericDeviceFiles finished : result = {0} (time in method: {1})", result, timer.ElapsedMilliseconds);
        }



        /// <summary>
        /// The tracer parameter hides the field, hence this.tracer. Any exception is returned as
        /// text instead of being thrown to the caller.
        /// </summary>
        public override string Trace(string tracer, string parameters)
        {
            try
            {
                return this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Gets a value indicating whether this object has been disposed.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Releases all managed and unmanaged Resources held by this application.
        /// If the value of disposing is true, this method can call the Dispose
        /// method for any managed objects used by this service, otherwise, it must not and should instead only
        /// free unmanaged resources.
        /// </summary>
        /// <param name="disposing">True if called by <see cref="Dispose()"/>, false if false if called by this class's finalizer.</param>
        /// <remarks>
        /// This class adheres to the standard IDispose pattern. Please see: http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx for more information
        /// about the standard IDispose pattern.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call does any work; later calls find IsDisposed set and return.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Dispose of the GenericDeviceManager, if needed.
                    if (GenericDeviceManager != null)
                    {
                        ((IDisposable)GenericDeviceManager).Dispose();
                        // Cleared so that later generic-device calls skip the manager instead of
                        // using a disposed one.
                        GenericDeviceManager = null;
                    }

                    // Stops the endpoints the same way StopServices does, killing a process by
                    // name when any of its stops fails, but without waiting for a Stopped report.
                    foreach (Models.Process process in Processes)
                    {
                        MethodResult stopResult = new MethodResult();
                        foreach (EndPointClient endpoint in process.Endpoints)
                        {
                            endpoint.Stop(KILL_TIMEOUT, ref stopResult);
                        }

                        if (!stopResult.Success)
                        {
                            process.KillByName();
                        }
                    }

                    // Stopped would end the ping loop at its next check; Abort ends it at once,
                    // even during its sleep.
                    DaemonStatus = Status.Stopped;
                    if (pingThread != null)
                    {  
                        pingThread.Abort();
                    }
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Releases all unmanaged Resources held by this application.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Creates a thread only in Starting or Recovering; in any other state the call does
        /// nothing.
        /// </summary>
        private void StartPinging()
        {
            if (DaemonStatus != Status.Starting && DaemonStatus != Status.Recovering)
            {
                return;
            }

            pingInterval = DbAccess.GetPingInterval();
            // The loop reads the pingThread field, not a local copy. When a later StartPinging
            // replaces the field, the older loop sees a different thread and ends.
            pingThread = new Thread(() =>
            {
                // A thread replaced by a later StartPinging ends here.
                while (DaemonStatus != Status.Stopped && pingThread == Thread.CurrentThread)
                {
                    UpdateStatus();
                    // For example, a pingInterval of 5000 gives 500 ms between status passes.
                    Thread.Sleep(pingInterval / 10);
                }
            });
            pingThread.Name = "DaemonStatus ping";
            pingThread.Start();
        }

        private Thread pingThread;

        /// <summary>
        /// Builds a new snapshot from every endpoint's status, after adjusting some of those
        /// statuses. It then advances DaemonStatus and publishes the snapshot. It is called from
        /// the ping loop, and also directly from the StartServices error path and from
        /// StopServices.
        /// </summary>
        public void UpdateStatus()
        {
            ServerStatus serverStatus = new ServerStatus();
            foreach (Models.Process p in Processes)
            {
                foreach (EndPointClient endpoint in p.Endpoints)
                {

                    // While stopping, an endpoint still Started or Starting is logged and marked
                    // Stopping. Nothing here sets Stopped; that has to come from the endpoint
                    // itself.
                    if (DaemonStatus == Status.Stopping)
                    {
                        if (endpoint.Status == Status.Started || endpoint.Status == Status.Starting)
                        {
                            Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "endoint {0} is not yet stopped", endpoint.DisplayName);
                            endpoint.Status = Status.Stopping;
                        }
                    }
                    // Once the daemon is Started, any endpoint of a non-critical process that is
                    // not Started is marked Failed; endpoints of critical processes keep their own
                    // status.
                    if (DaemonStatus == Status.Started && endpoint.Status != Status.Started && !p.IsCritical)
                    {
                        endpoint.Status = Status.Failed;
                    }
                    serverStatus.Children.Add(new ServerStatus { Name = endpoint.DisplayName, Status = endpoint.Status });
                }
            }

            // From Starting or Recovering, the daemon becomes Started only when there is at least
            // one endpoint and every endpoint reports Started; with no endpoints it stays where it
            // is.
            if (DaemonStatus == Status.Starting || DaemonStatus == Status.Recovering || DaemonStatus == Status.Recovering)
            {
                if (serverStatus.Children.Count > 0)
                {
                    if (serverStatus.Children.TrueForAll(res => res.Status == Status.Started))
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Agent changed state from {0} to Started", DaemonStatus);
                        DaemonStatus = Status.Started;
                    }
                }
            }
            if (DaemonStatus == Status.Stopping)
            {
                // Stopping finishes when no endpoint reports anything but Stopped, which includes
                // having no endpoints at all. Every endpoint is then disposed, and the published
                // snapshot has no children.
                int notStoppedCount = serverStatus.Children.Count(res => res.Status != Status.Stopped);
                if (notStoppedCount == 0)
                {
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Information, "Agent finished stopping");
                    DaemonStatus = Status.Stopped;
                    foreach (Models.Process process in Processes)
                    {
                        foreach (EndPointClient endpoint in process.Endpoints)
                        {
                            endpoint.Dispose();
                        }
                    }
                    serverStatus.Children.Clear();
                }
            }
            // In Started, an endpoint that is neither Started nor Failed can, after the marking
            // above, only belong to a critical process. Each such endpoint is logged along with an
            // error, and DaemonStatus stays Started.
            if (DaemonStatus == Status.Started)
            {
                if (!serverStatus.Children.TrueForAll(res => res.Status == Status.Started || res.Status == Status.Failed))
                {
                    foreach (var process in serverStatus.Children.Where(res => res.Status != Status.Started && res.Status != Status.Failed))
                    {
                        Logging.Write(KnownTracer.BootDaemon, TracingLevel.Debug, "Process {0} is {1}", process.Name, process.Status);
                    }
                    Logging.Write(KnownTracer.BootDaemon, TracingLevel.Error, "Daemon {0} changed state to Failed", pingResults.Name);

                }
            }
            // The overall status comes from CalculateStatus applied to DaemonStatus. The reference
            // is then swapped in whole, so PingStatus gets either the old snapshot or the new one.
            serverStatus.Status = serverStatus.CalculateStatus(DaemonStatus);
            pingResults = serverStatus;
        }
    }
}
