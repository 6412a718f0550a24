using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Clients poll with the communication id. The results output is meaningful only when the
    /// returned state is finished.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface ILongRunningWcf : IWCFPingable
    {
        /// <summary>
        /// Retrieve the running state based on a communication id.
        /// </summary>
        /// <param name="communicationId">CommunicationId identifying the result.</param>
        /// <param name="results">Results (if State is finished).</param>
        /// <returns>Current running state.</returns>
        [OperationContract]
        LongRunningWcfState GetRunningState(Guid communicationId, out List<MethodResult> results);
    }
}
