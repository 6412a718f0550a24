/*
 * Wraps up to two OMS service endpoints, a primary and a backup, behind one IWCFOms facade. The
 * constructor looks up the configured OMS components for an id and connects to each endpoint with
 * a ping retry loop. The OMS and OmsClient properties then return whichever endpoint the useOms1
 * flag selects. ConnectionAlive is the health check: it pings the active endpoint, and on failure
 * switches the flag to the other endpoint, resetting node and link states through the supplied
 * proxies when neither endpoint answers. The remaining members forward calls to the active
 * endpoint, or attach element-manager and network-monitor handlers to the events of both clients.
 */
namespace BELROBEX.OmsProxy
{
    using BELROBEX.Common;
    using BELROBEX.Common.AppSettings;
    using BELROBEX.Common.Model;
    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.IocContainer;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    public class Oms : IOms, IWCFOms
    {
        /// <summary>
        /// Service interfaces for the primary and backup endpoints; oms2 stays null unless exactly
        /// two components match.
        /// </summary>
        private IWCFOms oms1 = null;
        private IWCFOms oms2 = null;

        /// <summary>
        /// oms1 and oms2 cast to WCFOmsClient, used for event subscription and endpoint logging;
        /// each is null when its cast fails or no connection was made.
        /// </summary>
        private WCFOmsClient omsClient1;
        private WCFOmsClient omsClient2;

        private String endpoint1;
        private String endpoint2;

        /// <summary>
        /// Set true on the first successful ping after a loss, so ConnectionAlive logs the connect
        /// and loss transitions once each rather than on every call.
        /// </summary>
        private bool omsConnected = false;

        /// <summary>
        /// Selects the active endpoint for OMS and OmsClient; ConnectionAlive is the only member
        /// that flips it.
        /// </summary>
        private bool useOms1 = true;

        public Oms(int omsId, ref MethodResult result)
        {
            

            // Get default oms endpoints here and endpoint addresses
            ICollection<Belrobex_Component> components = null;
            Database.GetConfiguredOmsComponents(ref components, ref result);

            if (result.Success)
            {
                // Keeps the components whose startup arguments parse to omsId. The first match is
                // the primary. A backup is set only when there are exactly two matches, so with
                // three or more only the primary is connected.
                List <Belrobex_Component> belrobexComponents = components.ToList().ToList().Where(i => i.Comp_StartupArgs.ToInt() == omsId).ToList();
               
                // With no match both endpoints stay null, and the forwarding members would throw
                // NullReferenceException on OMS.
                if (belrobexComponents.Count > 0)
                {
                    endpoint1 = belrobexComponents[0].Comp_WCF_ClientEndPointName;
                    oms1 = InitConnection(belrobexComponents[0].Comp_Id, endpoint1);

                    if(belrobexComponents.Count == 2)
                    {
                        endpoint2 = belrobexComponents[1].Comp_WCF_ClientEndPointName;
                        oms2 = InitConnection(belrobexComponents[0].Comp_Id, endpoint2);
                    }
                }
            }
            else
            {
                // On a database failure the constructor returns early and leaves both clients
                // null, so the event subscription methods below must not be called on such an
                // instance.
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "Database not initialized correctly");
                result.AddErrorCode(new OPMethodResult(OPErrorCode.DatabaseNotInitialized));
                return;

            }

            omsClient1 = oms1 as WCFOmsClient;
            omsClient2 = oms2 as WCFOmsClient;
        }

        /// <summary>
        /// Returns the endpoint chosen by useOms1, which is null if that endpoint was not
        /// configured.
        /// </summary>
        public IWCFOms OMS
        {
            get
            {
                if(useOms1)
                    return oms1;
                else
                    return oms2;
            }   
        }

        public WCFOmsClient OmsClient
        {
            get
            {
                if (useOms1)
                    return omsClient1;
                else
                    return omsClient2;
            }
        }

        public IWCFOms InitConnection(int omsComponentId, string endpointName)
        {
          
            // The startup timeout is read in milliseconds and defaults to 60000;
            // DefaultComponentId is set to this OMS component before the read.
            IAppSettings settings = IoContainer.Container.GetInstanceOf<IAppSettings>();
            settings.DefaultComponentId = omsComponentId;
            int omsStartupTimeout = settings.GetSetting<int>("OmsStartupTimeout", 60000);

            // The stopwatch runs only while a ping is in progress, so the timeout limits the total
            // time spent in pings, and attempts follow each other with no pause between them.
            Stopwatch stopWatch = new Stopwatch();

            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Information, "Connecting OMS.");
            IWCFOms omsProxy = new WCFOmsClient(endpointName);
            MethodResult result = MethodResult.OK;

            if (omsProxy != null)
            {
                // Example: with the 60000 ms default and pings that each fail after 20000 ms, the
                // elapsed time is 20000, 40000 and then 60000. Since 60000 still passes the <=
                // test, a fourth attempt runs, and the loop ends at 80000.
                do
                {
                    stopWatch.Start();
                    PingServer(omsProxy, out result);
                    stopWatch.Stop();

                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.OmsProxy, TracingLevel.Information, "Connected OMS.");
                        return omsProxy;
                    }

                }
                while (stopWatch.ElapsedMilliseconds <= omsStartupTimeout);
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "Failed to connect OMS : {0} => try increasing 'OmsStartUpTimeout' in the database", result);
            }
            else
            {
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "No Oms selected.");
            }

            // After a timeout the unconnected client is still returned, so oms1 or oms2 is
            // non-null and ConnectionAlive keeps pinging it later.
            return omsProxy;
        }

        /// <summary>
        /// Returns true on the first successful ping after a loss, and whenever a failed ping has
        /// been handled by switching endpoints. Exceptions are recorded in a local result and yield
        /// false.
        /// </summary>
        public bool ConnectionAlive(NetworkMonitorProxy nmProxy, ElementManagerProxy emProxy)
        {
            MethodResult result = new MethodResult();
            try
            {

                if (OMS != null)
                {
                    PingServer(OMS, out result);
                    if (result.Success && !omsConnected)
                    {
                        Logging.Write(KnownTracer.OmsProxy, TracingLevel.Information, "Connected to oms with address {0}", OmsClient.EndpointAddressUri);
                        omsConnected = true;
                        return true;
                    }

                }

                if (!result.Success)
                {
                    if (omsConnected)
                        Logging.Write(KnownTracer.OmsProxy, TracingLevel.Information, "Lost connection to OMS with address {0}", OmsClient.EndpointAddressUri);
                    omsConnected = false;

                    // Makes the other endpoint the candidate for this and later checks.
                    if (useOms1)
                    {
                        useOms1 = false;
                    }
                    else
                    {
                        useOms1 = true;
                    }

                    //Connect to backup
                    if (OMS == null)
                    {
                        ResetStates(nmProxy, emProxy);

                        if (useOms1)
                        {
                            useOms1 = false;
                        }
                        else
                        {
                            useOms1 = true;
                        }
                        return true;

                    }
                    else
                    {
                        // The new endpoint is pinged once right away, and states are reset only if
                        // it also fails. Either way omsConnected stays false, so the next call
                        // that reaches it successfully logs the connection and returns true.
                        PingServer(OMS, out result);
                        if (!result.Success)
                        {
                            ResetStates(nmProxy, emProxy);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }
            return false;
        }

        /// <summary>
        /// Collects every INode under the element-manager root and every link known to the network
        /// monitor, then asks each proxy to reset those states.
        /// </summary>
        private void ResetStates(NetworkMonitorProxy nmProxy, ElementManagerProxy emProxy)
        {
            MethodResult result = MethodResult.OK;

            List<INode> allNodes = emProxy.Root.GetAllChildrenOfType<INode>(true).ToList();

            List<ILink> allLinks = nmProxy.GetAllLinks();
            if (result.Success)
            {
                emProxy.ResetNodeStates(allNodes);
                nmProxy.ResetLinkStates(allLinks);
            }
        }

        /// <summary>
        /// Turns any exception from the remote call into a fresh result carrying pingFailed and the
        /// exception text, so callers only have to test result.Success; each ping sends a new Guid.
        /// </summary>
        private static void PingServer(IWCFOms oms, out MethodResult result)
        {
            try
            {
                oms.Ping(Guid.NewGuid(), out result);
            }
            catch (Exception ex)
            {
                result = new MethodResult();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.pingFailed, ex.ToString()));
            }
        }

        /// <summary>
        /// Resolved from the IoC container on every access.
        /// </summary>
        private static IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess>(); }
        }
    
        /// <summary>
        /// Forwarding members use the endpoint selected at call time, so after a switch in
        /// ConnectionAlive they reach the backup. A null active endpoint throws
        /// NullReferenceException.
        /// </summary>
        public void ChangeSubscription(SubscriptionType subscriptionType, List<string> omsAddresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            OMS.ChangeSubscription(subscriptionType, omsAddresses, profile, cookie, out result);
        }

        public void ChangeSubscription(SubscriptionType subscriptionType, List<Address> addresses, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            OMS.ChangeSubscription(subscriptionType, addresses, profile, cookie, out result);
        }

        public void ConnectSubNetwork(string address, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void CreateEtsExtDevNode(string address, string name, int number, BELROBEX.NodeType type, string ipaddress, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void CreateExtOTNDev(ExtDevDeviceData data, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void CreateNetwork(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void CreateNode(string address, string name, int number, BELROBEX.NodeType type, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void CreateSubNetwork(string name, SubNetworkType type, string id, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void DeleteNetwork(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void DeleteNode(string address, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void DeleteSubNetwork(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void DisconnectSubNetwork(string address, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        public List<PropertyData> FindProperties(string strUrl, string searchString, bool bExpected, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void GenerateAlarms(int num, int delay, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public string GenerateReport(ReportType repType, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionState(string omsAddr, out string value, out MethodResult result)
        {
            OMS.GetConnectionState(omsAddr, out value, out result);
        }

        public void GetConnectionState(Address address, out string value, out MethodResult result)
        {
            OMS.GetConnectionState(address, out value, out result);
        }

        public List<ExtDevDeviceData> GetExtOTNDevs(out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public List<ExtRingData> GetExtRingIds(out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void GetLinks(out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            OMS.GetLinks(out linkAddresses, out result);
        }

        public void GetLinkState(string omsAddr, out string value, out MethodResult result)
        {
            OMS.GetLinkState(omsAddr, out value, out result);
        }

        public void GetLinkState(LinkAddress linkAddress, out string value, out MethodResult result)
        {
            OMS.GetLinkState(linkAddress, out value, out result);
        }

        public string GetMeasuredProperty(string omsAddr, string propertyName, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void GetNetworkElements(out NetworkElementData networkElements, out MethodResult result)
        {
            OMS.GetNetworkElements(out networkElements, out result);
        }

        public void GetNetworkElementsAndLinks(out NetworkElementData networkElements, out List<LinkAddress> linkAddresses, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void GetOperationalState(string omsAddr, out string value, out MethodResult result)
        {
            OMS.GetOperationalState(omsAddr, out value, out result);
        }

        public void GetOperationalState(Address address, out string value, out MethodResult result)
        {
            OMS.GetOperationalState(address, out value, out result);
        }

        public string GetProperty(string omsAddr, string propertyName, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Login(string user, string pass, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void Logout(out MethodResult result)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike the other forwarders, Ping catches exceptions and records them as pingFailed in
        /// result instead of letting them propagate.
        /// </summary>
        public void Ping(Guid guid, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                OMS.Ping(guid,out result);
            }
            catch(Exception ex)
            {
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.pingFailed, ex.ToString()));
            }           
        }

        public void ServiceCreate(string name, ServiceType type, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void ServiceDelete(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void ServiceDeletePort(string name, string portUrl, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void ServiceInsertPort(string name, string portUrl, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void ServiceLoad(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void ServiceReserve(string name, out MethodResult result)
        {
            throw new NotImplementedException();
        }

        public void SetProperty(string address, string key, string value, out MethodResult result)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Each subscribe method attaches the handler to both clients, so events arrive from
        /// whichever endpoint sends them. omsClient1 is dereferenced without a null check, so these
        /// methods need a constructor that found at least one component. Calling one twice attaches
        /// the handler twice.
        /// </summary>
        public void OmsElementAddedEvent(ElementManagerProxy proxy)
        {
            omsClient1.DataOmsElementAddedEvent += proxy.Oms_DataOmsElementAddedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsElementAddedEvent += proxy.Oms_DataOmsElementAddedEvent;
            }
        }

        public void OmsElementDeletedEvent(ElementManagerProxy proxy)
        {
            omsClient1.DataOmsElementDeletedEvent += proxy.Oms_DataOmsElementDeletedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsElementDeletedEvent += proxy.Oms_DataOmsElementDeletedEvent;
            }
        }

        public void OmsNameChangedEvent(ElementManagerProxy proxy)
        {
            omsClient1.DataOmsNameChangedEvent += proxy.Oms_DataOmsNameChangedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsNameChangedEvent += proxy.Oms_DataOmsNameChangedEvent;
            }
        }

        public void OmsConnectionStateChangedEvent(ElementManagerProxy proxy)
        {
            omsClient1.DataOmsConnectionStateChangedEvent += proxy.Oms_DataOmsConnectionStateChangedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsConnectionStateChangedEvent += proxy.Oms_DataOmsConnectionStateChangedEvent;
            }
        }

        public void OmsOperationalStateChangedEvent(ElementManagerProxy proxy)
        {
            omsClient1.DataOmsOperationalStateChangedEvent += proxy.Oms_DataOmsOperationalStateChangedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsOperationalStateChangedEvent += proxy.Oms_DataOmsOperationalStateChangedEvent;
            }
        }

        /// <summary>
        /// Link events are routed to the network monitor proxy rather than the element manager
        /// proxy.
        /// </summary>
        public void OmsLinkAddedEvent(NetworkMonitorProxy proxy)
        {
            omsClient1.DataOmsLinkAddedEvent += proxy.Oms_DataOmsLinkAddedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsLinkAddedEvent += proxy.Oms_DataOmsLinkAddedEvent;
            }
        }

        public void OmsLinkDeletedEvent(NetworkMonitorProxy proxy)
        {
            omsClient1.DataOmsLinkDeletedEvent += proxy.Oms_DataOmsLinkDeletedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsLinkDeletedEvent += proxy.Oms_DataOmsLinkDeletedEvent;
            }
        }

        public void OmsLinkStateChangedEvent(NetworkMonitorProxy proxy)
        {
            omsClient1.DataOmsLinkStateChangedEvent += proxy.Oms_DataOmsLinkStateChangedEvent;
            if (this.omsClient2 != null)
            {
                this.omsClient2.DataOmsLinkStateChangedEvent += proxy.Oms_DataOmsLinkStateChangedEvent;
            }
        }
    }
}
