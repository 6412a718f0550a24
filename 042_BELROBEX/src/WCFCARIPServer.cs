/*
 * Abstract WCF service base for the CARIP contract, with only housekeeping operations: ping, stop,
 * component settings, server switching, connection checks and tracing. It uses the same
 * single-instance, concurrent service behavior as the other servers, so subclasses must keep
 * shared state thread-safe. Exception details stay out of faults.
 */
using BELROBEX.Common;
using System;
using System.Linq;
using System.ServiceModel;

namespace BELROBEX
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false,
                     IncludeExceptionDetailInFaults = false)]
    public abstract class WCFCARIPServer : IWCFCARIP
    {
        public abstract void Dispose();
        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract string Trace(string tracer, string parameters);
    }
}
