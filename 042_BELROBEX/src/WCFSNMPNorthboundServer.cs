using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // WCFSNMPNorthboundServer
    //
    // ****************************************************************************

    /// <summary>
    /// Base WCF SNMP Northbound Server, all of the callbacks that the WCFSNMPNorthboundClient can call will need to be implemented on the derived Service Level Client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public abstract class WCFSNMPNorthboundServer : IWCFSNMPNorthbound
    {
        #region implements IDisposable
        /// <summary>
        /// Dispose all currently open resources held until closure 
        /// </summary>
        public abstract void Dispose();
        #endregion implements IDisposable

        // ****************************************************************************
        #region IWCFSNMPNorthbound

        /// <summary>
        /// Subscribe to subset of WCF callbacks
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe from a subset or all WCF callbacks, depending on the selected profile.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve all counters currently set on BELROBEX Proxy.
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract List<CounterData> GetAllCounters(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Add counters to collect from Network Monitor.
        /// </summary>
        /// <param name="counters"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void AddCounters(List<CounterData> counters, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Remove counters from collecting from Network Monitor. 
        /// </summary>
        /// <param name="counters"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void RemoveCounters(List<CounterData> counters, Cookie cookie, out MethodResult result);

        #endregion IWCFSNMPNorthbound

        #region IWCFPingable, IWCFServer, IWCFTracer

        /// <summary>
        /// Check if Network Monitor is still alive
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="result"></param>
        public abstract void Ping(Guid guid, out MethodResult result);

        /// <summary>
        /// Stop the Network Monitor
        /// </summary>
        /// <param name="result"></param>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Update a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="value"></param>
        /// <param name="result"></param>
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        /// <summary>
        /// Get a setting for the Network Monitor
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// Server Switch
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Check configured WCF connections
        /// </summary>
        /// <param name="result"></param>
        public abstract void CheckWCFConnections(out MethodResult result);

        /// <summary>
        /// Trace something
        /// </summary>
        /// <param name="tracer"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public abstract string Trace(string tracer, string parameters);
        #endregion IWCFPingable, IWCFServer, IWCFTracer
    }

}
