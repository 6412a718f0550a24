using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// A client wishing to receive callbacks must implement this interface
    /// </summary>
    public interface IWCFMasterBootDaemonCallback : IWCFPingCallback
    {
        /// <summary>
        /// The master boot daemon pushes server status here one way; PingStatus reads the same
        /// status on demand.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StatusChange(ServerStatus status);

        [OperationContract(IsOneWay = true)]
        void EndpointsChange(List<EndPoint> endpoints);

        /// <summary>
        /// Carries no data, so a client refetches through GetGeneratedGenericDeviceFileHashes or
        /// GetGeneratedGenericDeviceFiles.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GeneratedGenericDeviceFilesChanged();
    }
}
