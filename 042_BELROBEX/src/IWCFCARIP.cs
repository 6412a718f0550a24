/*
 * Declares a session-allowed WCF service with a callback contract, combining tracing, ping and
 * server contracts.
 */
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFCARIPCallback))]
    public interface IWCFCARIP : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Without OperationContract, this is not exposed to WCF clients.
        /// </summary>
        void Dispose();
    }
}
