/*
 * Client for a remote tracer service. Trace connects, forwards the tracer name and parameters, and
 * returns the reply. On any exception it closes the connection and returns a fixed error message
 * instead of throwing.
 */
using System;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = true)]
    public class WCFTracerClient : WCFClient<IWCFTracer>, IWCFTracer
    {
        public WCFTracerClient(string endpointName)
            : base(endpointName, true)
        {
        }

        public WCFTracerClient(WCFTracerClient client)
            : base(client)
        {
        }

        /// <summary>
        /// The finalizer calls Dispose(false) for an instance that was never disposed.
        /// </summary>
        ~WCFTracerClient()
        {
            Dispose(false);
        }

        public string Trace(string tracer, string parameters)
        {
            try
            {
                Connect();
                String theReturn = Client.Trace(tracer, parameters);
                return theReturn;
            }
            catch (Exception)
            {
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }
    }
}
