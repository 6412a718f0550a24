/*
 * Declares the ping contract inherited by the other service contracts: Ping sends a Guid, and the
 * server can answer through PingCallback.
 */
using System;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFPingable
    {
        [OperationContract]
        void Ping(Guid guid, out MethodResult result);
    }

    public interface IWCFPingCallback
    {
        [OperationContract]
        void PingCallback();
    }
}
