/*
 * Abstract WCF service base for the GUI contract: ping, stop, component settings, server
 * switching, connection checks, miniapp display control, starting and stopping servers, database
 * selection and state queries. WCFGuiClient is the caller-side counterpart, forwarding to these
 * operations and converting any exception into an error code.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// One instance serves every call, calls may overlap, and none is marshalled to a
    /// synchronization context. Subclasses that touch GUI elements or shared state must therefore
    /// do their own thread switching and locking, and exception details are not sent back in
    /// faults.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false,
                     IncludeExceptionDetailInFaults = false)]
    public abstract class WCFGuiServer : IWCFGui
    {
        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract void GuiShowMiniapps(List<string> miniApps, out MethodResult result);
        public abstract void GuiCloseAllMiniapps(List<string> excludeMiniApps, out MethodResult result);
        public abstract void StopStartServers(bool start, out MethodResult result);
        public abstract void SelectDatabase(string dbName, out MethodResult result);
        public abstract string ServersState(out MethodResult result);
        public abstract List<int> GetNumbersForMiniApp(string miniApp, out MethodResult result);
        public abstract string GetGuiState(out MethodResult result);
        public abstract List<string> GetOpenedMiniApps(out MethodResult result);
        public abstract void SaveUserSettings(out MethodResult result);
    }
}
