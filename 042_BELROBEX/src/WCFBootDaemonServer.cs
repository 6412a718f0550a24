namespace BELROBEX
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using BELROBEX.Common;
    using BELROBEX.CodeGeneration.HelperClasses;

    //IncludeExceptionDetailInFaults, serialize any unhandled server exception or not... somehow it never worked properly.... so no exceptions....
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false,
                     IncludeExceptionDetailInFaults = false)]
    public abstract class WCFBootDaemonServer : IWCFBootDaemon, IWCFTracer, IWCFPingable
    {
        #region IWCFBootDaemon Members

        /// <summary>
        /// Failures are reported through the MethodResult out parameter, not as faults, to match
        /// the fault-detail setting above.
        /// </summary>
        public abstract ServerStatus PingStatus(out MethodResult result);

        public abstract void Ping(System.Guid guid, out MethodResult result);

        /// <summary>
        /// overrideProcessDaemons and extraPoints adjust which processes start and which endpoints
        /// are published for this daemon.
        /// </summary>
        public abstract void StartServices(int daemonId, DbSettings databaseSettings, IDictionary<int, int> overrideProcessDaemons,
                                           List<EndPoint> extraPoints, out MethodResult result);

        public abstract void Restart(int daemonId, out MethodResult result);

        public abstract void StopServices(out MethodResult result);

        /// <summary>
        /// Used in failover to point one component at another server address and port.
        /// </summary>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// fileHashes carries the caller's hashes per file; the returned names are the files the
        /// caller should update.
        /// </summary>
        public abstract List<string> GetGeneratedGenericDeviceFilesToUpdate(
            GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes,
            out MethodResult result);

        public abstract void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder,
                                                             out MethodResult result);

        #endregion

        /// <summary>
        /// trace extension functionallity, returns string
        /// </summary>
        /// <param name="tracer">string tracer, "GenericDeviceTracer" optional</param>
        /// <param name="parameters">parameters as string, in case of GD traxcer "DeviceName=device1; RCType=LASS_EVT; ServiceName=service1"</param>
        /// <exception cref="FaultException&lt;WCFFaultException&gt;">on server error</exception>
        /// <returns>requested trace as string</returns>
        public abstract string Trace(string tracer, string parameters);
    }
}
