using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX
{
    /// <summary>
    /// Abstract base class intended for WCF longrunning clients
    /// </summary>
    /// <typeparam name="T">service contract type</typeparam>
    public abstract class WCFLongRunningClient<T> : WCFClient<T> where T : ILongRunningWcf
    {
        /// <summary>
        /// Returns new generic WCF client (generated based on WCF Service Contract)
        /// </summary>
        /// <param name="endpointName">Endpoint Name</param>
        /// <param name="isDuplex">True if WCF contract is duplex</param>
        protected WCFLongRunningClient(string endpointName, bool isDuplex)
            : base(endpointName, isDuplex)
        {
        }

        /// <summary>
        /// Returns new generic WCF client (generated based on WCF Service Contract)
        /// </summary>
        /// <param name="client">Instance of generic client</param>
        protected WCFLongRunningClient(WCFClient<T> client)
            : base(client)
        {
        }

        /// <summary>
        /// Gets running services outcomes
        /// </summary>
        /// <param name="communicationId">Long-Running Wcf identifier</param>
        /// <param name="results">Long-Running Wcf Results</param>
        /// <returns>LongRunningWcfState State</returns>
        public LongRunningWcfState GetRunningState(Guid communicationId, out List<MethodResult> results)
		{
            // Any failure, including a failed connect, is returned as an error state with a single
            // result instead of an exception, so callers always get a non-null result list.
            try
            {
                Connect();
                T client = Client;
                return client.GetRunningState(communicationId, out results);
            }
            catch (Exception ex)
            {
                // The connection is closed so that the next call reconnects instead of reusing a
                // channel that may be broken.
                CloseConnection();
                results = new List<MethodResult>();
                MethodResult res = new MethodResult();
                // The recorded method name is "RunScenarios" even though the call made here is
                // GetRunningState.
                res.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalWCFException, "RunScenarios", ex.ToString()));
                results.Add(res);
                return LongRunningWcfState.error;
            }
        }
    }
}
