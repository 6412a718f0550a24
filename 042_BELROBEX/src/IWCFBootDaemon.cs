using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Controls the daemons that are started. Every operation reports its outcome through
    /// MethodResult.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFBootDaemon : IWCFTracer, IWCFPingable
    {
        /// <summary>
        /// Reports the server status. Errors come back through result rather than as faults.
        /// </summary>
        [OperationContract]
        ServerStatus PingStatus(out MethodResult result);

        /// <summary>
        /// StartServices method is necessary due to the change in the appserver initialization. The databaseuser requires information regarding if it is using the original dbserver or if it has been moved.
        /// </summary>
        /// <param name="daemonId">Id used when daemon is starting up.</param>
        /// <param name="databaseSettings">Complete database settings for dbserver. Regular settings plus dbserverpath</param>
        /// <param name="overrideProcessDaemons">Dictionary contains numberinprocess and portnumber that will override default numberinprocess and portnumbers.</param>
        /// <param name="extraPoints">Additional endpoints to add for daemons that are started.</param>
        /// <param name="result">Indication if we have a positive or negative result.</param>
        [OperationContract]
        void StartServices(int daemonId, DbSettings databaseSettings, IDictionary<int, int> overrideProcessDaemons, List<EndPoint> extraPoints, out MethodResult result);

        /// <summary>
        /// Restarts the daemon identified by daemonId.
        /// </summary>
        [OperationContract]
        void Restart(int daemonId, out MethodResult result);

        /// <summary>
        /// Stops all services that are running.
        /// </summary>
        [OperationContract]
        void StopServices(out MethodResult result);

        /// <summary>
        /// Switch server to use. Send in the componentid for the server to switch to
        /// and the ip/port it should change to use. This is also used when killing a manual 
        /// started daemon from inside the AppServer and restart it with a new
        /// ip/port/appserver override address.
        /// </summary>
        /// <param name="componentId">ComponentId of the server to switch, example PolicyServer component id.</param>
        /// <param name="ipAddress">Ipaddress of the new server to switch to and connect to</param>
        /// <param name="port">Port to connect to and use on child process.</param>
        /// <param name="result">MethodResult indicating OK or error. And what error happened.</param>
        [OperationContract]
        void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Gets the generated generic device files which differs from the supplied list of filename and filehash.
        /// </summary>
        /// <param name="genericDeviceFileLocation">Defines the location of the original and target generic device files.</param>
        /// <param name="fileHashes">List of filenames and filehashes to check against the newly generated files existing in the return folder.</param>
        /// <param name="result">MethodResult indicating OK or error. And what error happened.</param>
        /// <returns>List of filenames which have been updated since the input lookup.</returns>
        [OperationContract]
        List<string> GetGeneratedGenericDeviceFilesToUpdate(GenericDeviceFileLocation genericDeviceFileLocation, Dictionary<string, string> fileHashes, out MethodResult result);

        /// <summary>
        /// Saves the generated generic device files onto the BootDaemon for use.
        /// </summary>
        /// <param name="generatedGenericDeviceFiles">The generated generic device files.</param>
        /// <param name="copyToModulesFolder">if set to <c>true</c> [copy to modules folder].</param>
        /// <param name="result">MethodResult indicating OK or error. And what error happened.</param>
        [OperationContract]
        void SaveGeneratedGenericDeviceFiles(Dictionary<string, byte[]> generatedGenericDeviceFiles, bool copyToModulesFolder, out MethodResult result);
    }
}
