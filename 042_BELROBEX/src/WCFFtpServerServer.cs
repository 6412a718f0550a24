using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Base WCF FTP Server: the service the FTP server program hosts, implemented by the derived server.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFFtpServerServer : IWCFFtpServer
    {
        public abstract void CheckFirmwareSignature(List<string> loadNames, Cookie cookie, out MethodResult result);

        public abstract void Ping(Guid guid, out MethodResult result);

        public abstract void Stop(out MethodResult result);

        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        public abstract void CheckWCFConnections(out MethodResult result);

        public abstract string Trace(string tracer, string parameters);
    }
}
