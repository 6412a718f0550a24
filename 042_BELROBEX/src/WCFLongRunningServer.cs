using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Abstract base class for implementation of WCF Services supporting also Long Running Wcf States
    /// </summary>
    public abstract class WCFLongRunningServer : ILongRunningWcf, IWCFPingable
    {
        /// <summary>
        /// One helper per server instance, so call states are only visible through the same service
        /// object that recorded them.
        /// </summary>
        private LongRunningWcfCallStateHelper longRunningWcfCallStateHelper = new LongRunningWcfCallStateHelper();
        /// <summary>
        /// Long Running Wcf Helper reference
        /// </summary>
        protected LongRunningWcfCallStateHelper RunningWcfCallStateHelper
        {
            get
            {
                return longRunningWcfCallStateHelper;
            }
        }

        /// <summary>
        /// Gets Long Running Wcf State
        /// </summary>
        /// <param name="communicationId">Long Running Wcf Identifier</param>
        /// <param name="results">Method Result for identifier</param>
        /// <returns>LongRunningWcfState State</returns>
        public LongRunningWcfState GetRunningState(Guid communicationId, out List<MethodResult> results)
        {
            // The results are read before the state, as two separate lookups on the helper.
            results = RunningWcfCallStateHelper.GetResults(communicationId);
            return RunningWcfCallStateHelper.GetState(communicationId);
        }
       
        /// <summary>
        /// Ping method 
        /// </summary>
        /// <param name="guid">Ping identifier (changed upon web service restart)</param>
        /// <param name="result">Outcome</param>
        public abstract void Ping(Guid guid, out MethodResult result);
    }
    
}
