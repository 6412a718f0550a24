using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // WCFSNMPNorthboundClient
    //
    // ****************************************************************************

    /// <summary>
    /// SNMP Northbound Client, all public methods are used by Service Level Client. 
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WCFSNMPNorthboundClient : WCFClient<IWCFSNMPNorthbound>, IWCFSNMPNorthboundCallback, IWCFSNMPNorthbound, IWCFServer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="endpointName"></param>
        public WCFSNMPNorthboundClient(string endpointName)
            : base(endpointName, true)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="client"></param>
        public WCFSNMPNorthboundClient(WCFSNMPNorthboundClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WCFSNMPNorthboundClient()
        {
            Dispose(false);
        }

        // ****************************************************************************
        #region IWCFSNMPNorthbound

        /// <summary>
        /// Subscribe to subset of WCF callbacks
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // Preset to OK so the catch block has a result to add the error to.
            result = MethodResult.OK;
            try
            {
                // Connect runs before each call, which reopens the connection after a failure.
                Connect();

                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                // Errors close the connection and are returned through result with the SNMP
                // northbound error code rather than thrown.
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "Subscribe", e.ToString()));
            }
        }

        /// <summary>
        /// Unsubscribe from a subset or all WCF callbacks, depending on the selected profile.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Unsubscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "Unsubscribe", e.ToString()));
            }
        }

        /// <summary>
        /// Retrieve all counters currently set on BELROBEX Proxy.
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<CounterData> GetAllCounters(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetAllCounters(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "GetAllCounters", e.ToString()));
            }
            // Reached only after an exception, so a null list means failure and result holds the
            // details.
            return null;
        }

        /// <summary>
        /// Add counters to collect from Network Monitor.
        /// </summary>
        /// <param name="counters"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void AddCounters(List<CounterData> counters, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.AddCounters(counters, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "AddCounters", e.ToString()));
            }
        }

        /// <summary>
        /// Remove counters from collecting from Network Monitor. 
        /// </summary>
        /// <param name="counters"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void RemoveCounters(List<CounterData> counters, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemoveCounters(counters, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "RemoveCounters", e.ToString()));
            }
        }

        #endregion IWCFSNMPNorthbound

        // ****************************************************************************
        #region IWCFPingable, IWCFServer, IWCFTracer

        /// <summary>
        /// Stop the server
        /// </summary>
        /// <param name="result"></param>
        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "Stop", e.ToString()));
            }
        }

        /// <summary>
        /// Update a setting for the server
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="value"></param>
        /// <param name="result"></param>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "UpdateComponentSetting", e.ToString()));
            }
        }

        /// <summary>
        /// Get a setting for the server
        /// </summary>
        /// <param name="settingKey"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "GetComponentSetting", e.ToString()));
                return string.Empty;
            }
        }

        /// <summary>
        /// Server Switch
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="result"></param>
        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "SwitchServer", e.ToString()));
            }
        }

        /// <summary>
        /// Check configured WCF connections
        /// </summary>
        /// <param name="result"></param>
        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSNException, "CheckWCFConnections", e.ToString()));
            }
        }

        /// <summary>
        /// Trace something
        /// </summary>
        /// <param name="tracer"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string Trace(string tracer, string parameters)
        {
            // Unlike the other calls there is no result parameter here, so failure is signalled
            // only by the fixed message string below.
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                // The exception details are dropped; callers get this fixed text in place of the
                // trace output.
                return "Exception while connecting to server!";
            }
        }

        #endregion IWCFPingable, IWCFServer, IWCFTracer

        // ****************************************************************************    
        #region IWCFSNMPNorthboundCallback

        /// <summary>
        /// Delegate of callback CountersAdded
        /// </summary>
        public delegate void CountersAddedDelegate(List<CounterData> counters);

        /// <summary>
        /// Virtual callback
        /// </summary>
        public virtual void CountersAdded(List<CounterData> counters)
        {
            // Exceptions from subscriber handlers are caught and logged so a failing handler does
            // not throw back into the WCF callback.
            try
            {
                // The event is read twice, so a handler removed between the check and the call can
                // leave a null and throw; that exception is caught below.
                if (CountersAddedEvent != null) CountersAddedEvent(counters);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Event of callback CountersAdded
        /// </summary>
        public event CountersAddedDelegate CountersAddedEvent;

        /// <summary>
        /// Delegate of callback CountersRemoved
        /// </summary>
        public delegate void CountersRemovedDelegate(List<CounterData> counters);

        /// <summary>
        /// virtual callback
        /// </summary>
        public virtual void CountersRemoved(List<CounterData> counters)
        {
            try
            {
                // Same pattern as CountersAdded: raised only when a handler is attached, with
                // handler exceptions logged.
                if (CountersRemovedEvent != null) CountersRemovedEvent(counters);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Event of callback CountersRemoved
        /// </summary>
        public event CountersRemovedDelegate CountersRemovedEvent;
        #endregion
    }
}
