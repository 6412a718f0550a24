/*
 * Rebuilds the in-memory network model from the configuration database and then pushes the loaded
 * connections, services and protocols to the network monitor. Deserialize works in a fixed order:
 * root children, nodes grouped by element manager with their children and shared resources, links
 * between front ports, connections, access external LANs, service types and services, then
 * protocol types and protocols. A failing step appends a MethodResult to the caller's list and the
 * load goes on; only an exception stops the remaining steps. SyncNetworkMonitors sends the loaded
 * objects in batches of 50 on background tasks, with at most one of its tasks started and not yet
 * waited for at a time. The other members are small query and logging helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System;
using System.Diagnostics;

using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.SharedResourceManager;


namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// The network configurator is responsible for maintaining the network inventory. The main object in the NC is the Network Element (NE).
    /// An NE contains several other interfaces/objects and can be extended by inheritance.
    /// The NC holds a list of all NE's currently in the network.
    /// </summary>
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator, BELROBEX.NetworkConfigurator.Interface.INetworkElementContainer
    {
        #region Deserialization

        /// <summary>
        /// Every entry appended to result comes from a failing step, so an empty list means the
        /// whole load succeeded. Later steps look up elements created by earlier ones, so the order
        /// of the blocks below matters: links need front ports, and connections and services refer
        /// to nodes and links that must already exist.
        /// </summary>
        private void Deserialize(IConfigDbAccess database, out List<MethodResult> result)
        {
            // Resets the shared static previousDirtyElements field before anything is loaded.
            NetworkConfigurator.previousDirtyElements = null;

            //Enable cache
            Quavanex.Linq.CacheManager.EnableCache(true);
            // Caching is switched on before any database read below, so these two property tables
            // are forced into the cache for the whole load.
            Quavanex.Linq.CacheManager.AddTableToForceCaching<Belrobex_Pseudowire_Integer_Property>();
            Quavanex.Linq.CacheManager.AddTableToForceCaching<Belrobex_Networkelement_String_Property>();

            // Measures the whole method, including the finally block, and the elapsed time is
            // written in the closing log line.
            Stopwatch _deserializeTimer = Stopwatch.StartNew();

            // Created before the try block so that the catch and finally blocks can still append
            // to it.
            result = new List<MethodResult>();

            try
            {
                MethodResult localResult = MethodResult.OK;
                // The finally block passes whatever value this holds at that point to
                // CloseDatabaseTransaction and then sets it back to -1.
                DeserializationHelper.TransactionId = -1;

                string databasename = ""; string serveraddress = "";
                // The name and address are only used in the start log line; this call's result is
                // not checked, and the next call's out parameter overwrites it.
                database.GetDatabaseinfo(ref databasename, ref serveraddress, ref localResult);

                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, @"NC: start deserialization: db = {0}:{1}...", databasename, serveraddress);

                // GetNetworkElement's out result is passed on by ref to CreateChildren, so a
                // failure from either call is caught by the single check below.
                NetworkElementData rootnetworkelement = InventoryManager.GetNetworkElement(this.RootNetworkElement.GetElementAddress(), Selection.Measured, new Cookie(), out localResult);
                this.NetworkElementFactory.CreateChildren(rootnetworkelement, this.RootNetworkElement, ref localResult);
                if (!localResult.Success)
                {
                    result.Add(new MethodResult(localResult));
                }

                // Maps each integer key, which is passed to GetElementManager, to the node
                // addresses that manager serves. The first pass over it registers every found node
                // for measured-model deserialization before any manager is handled in the second
                // pass. Addresses that do not resolve to a Node are skipped in both passes without
                // an error.
                Dictionary<int, List<Address>> dictionary = this.InventoryManager.GetElementManagerNodeAssignment(new Cookie(), out localResult);
                foreach (KeyValuePair<int, List<Address>> keyAndValue in dictionary)
                {
                    foreach (Address key in keyAndValue.Value)
                    {
                        Node node = this.FindElement<Node>(key);
                        if (null != node)
                        {
                            this.AddNodeForDeserializingMeasuredModel(node);
                        }
                    }
                }

                foreach (KeyValuePair<int, List<Address>> keyAndValue in dictionary)
                {
                    // For each key the steps are: one GetChildren call for all of its nodes,
                    // assigning the manager to those nodes, creating their children, and
                    // deserializing the nodes. For example, key 3 with addresses A and B makes a
                    // single call with [A, B]. The out parameter resets localResult here, so each
                    // manager's errors are reported separately.
                    IWCFElementManager elementManager = this.GetElementManager(keyAndValue.Key);
                    List<NetworkElementData> childAddresses = elementManager.GetChildren(keyAndValue.Value, new Cookie(), out localResult);

                    foreach (Address key in keyAndValue.Value)
                    {
                        Node node = this.FindElement<Node>(key);
                        if (null != node)
                        {
                            node.ElementManager = elementManager;
                        }
                    }

                    foreach (var childAddress in childAddresses)
                    {
                        // Child data whose parent address does not resolve to an INode is skipped
                        // without an error.
                        INetworkElement ne = this.FindElement<INode>(childAddress.ElementAddress);
                        if (null != ne)
                        {
                            this.NetworkElementFactory.CreateChildren(childAddress, ne, ref localResult);
                        }
                    }

                    foreach (Address key in keyAndValue.Value)
                    {
                        Node node = this.FindElement<Node>(key);
                        if (null != node)
                        {
                            // Each node deserializes after its children exist, and its shared
                            // resources are registered only after that. It gets its own result,
                            // since deserializing clears the one passed in.
                            MethodResult nodeResult = MethodResult.OK;
                            node.Deserialize(database, ref nodeResult);
                            // Merges the node's own result into the manager's result, so every
                            // node's failure for this key ends up in one entry below.
                            localResult.AddErrorCodes(nodeResult);

                            //Add sharedresources for management
                            foreach (ISharedResource resource in node.CreateSharedResources())
                            {
                                this.SharedResourceManager.AddSharedResource(resource);
                            }
                        }
                    }

                    // There is at most one entry per element manager, holding the GetChildren,
                    // CreateChildren and node errors together.
                    if (!localResult.Success)
                    {
                        result.Add(new MethodResult(localResult));
                    }
                }

                // Errors from the earlier steps have already been added to result.
                localResult.Clear();
                // Links are read from the network monitor, not from the database. If this call
                // fails, no links are built and a single error is recorded in the else branch.
                List<LinkData> linkdata = this.NetworkMonitor.GetAllLinks(this.TrustedCookie, out localResult);
                if (localResult.Success)
                {
                    foreach (LinkData link in linkdata)
                    {
                        // Each link starts with an empty result, so a bad link is reported on its
                        // own and does not stop the links after it.
                        localResult.Clear();
                        IFrontPort rfp1 = this.FindNetworkElement<IFrontPort>(link.LinkAddress.FirstEndPoint);
                        if (null == rfp1)
                        {
                            // Both endpoints are looked up before the check, so a link with two
                            // missing ports reports both addresses in one entry.
                            localResult.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, link.LinkAddress.FirstEndPoint));
                        }

                        IFrontPort rfp2 = this.FindNetworkElement<IFrontPort>(link.LinkAddress.SecondEndPoint);
                        if (null == rfp2)
                        {
                            localResult.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.linkEndpointDoesntExist, link.LinkAddress.SecondEndPoint));
                        }

                        if (localResult.Success)
                        {
                            // A link is built only when both front ports were found. It then takes
                            // the database id, is attached to both ports, and deserializes its own
                            // data. It is added to linkList whether or not that Deserialize
                            // succeeds, and a failure is reported just below.
                            ILink newLink = this.LinkFactory.ConstructNewLink(link.LinkAddress.Id, rfp1, rfp2, link.LinkType, ref localResult);
                            {
                                if (localResult.Success)
                                {
                                    newLink.DatabaseId = link.LinkAddress.Id;
                                    if (null != rfp1)
                                    {
                                        rfp1.MyLink = newLink;
                                    }

                                    if (null != rfp2)
                                    {
                                        rfp2.MyLink = newLink;
                                    }

                                    ((ISerializable)newLink).Deserialize(database, ref localResult);

                                    linkList.Add(newLink);
                                }
                            }
                        }

                        if (!localResult.Success)
                        {
                            result.Add(new MethodResult(localResult));
                        }
                    }
                }
                else
                {
                    result.Add(new MethodResult(localResult));
                }


                ICollection<Belrobex_Connection> databaseConnections = new List<Belrobex_Connection>();
                localResult.Clear();
                // A failed call is recorded, but a non-null collection that comes back is still
                // processed.
                databaseConnections = database.GetAllConnections(-1, ref localResult);
                if (!localResult.Success)
                {
                    result.Add(new MethodResult(localResult));
                }
                if (databaseConnections != null)
                {
                    foreach (Belrobex_Connection data in databaseConnections)
                    {
                        //Only add connections without timestamp, because it could be that the connections is deleted and it is undone.
                        localResult.Clear();

                        if (data.Connection_TimeStamp == null)
                        {
                            // Registering the connection and adding it both happen even when
                            // deserializing it reported errors; those errors are reported right
                            // after.
                            IConnection connection = DeserializationHelper.DeserializeConnection(data, this, database, ref localResult);

                            this.RegisterAutoConnectionForLink(connection);
                            this.AddConnection(connection);

                            if (!localResult.Success)
                            {
                                result.Add(new MethodResult(localResult));
                            }

                            if (connection is IXtranConnection)
                            {
                                // For each Xtran connection, records how many service rows the
                                // database links to it.
                                this.numberOfServicePerconnection.Add(connection as IXtranConnection, data.Belrobex_Lt_Connections_Services.ToList().Count());
                            }
                        }
                    }
                }

                ICollection<Belrobex_Accessexternallan> databaseAccessExternalLans = new List<Belrobex_Accessexternallan>();
                localResult.Clear();
                // Unlike connections and services, access external LANs are not filtered by
                // timestamp. Every returned row is built from its id, deserialized and added, and
                // failures are reported one entry per LAN.
                databaseAccessExternalLans = database.GetAllAccessExtLans(-1, ref localResult);
                if (!localResult.Success)
                {
                    result.Add(new MethodResult(localResult));
                }


                if (databaseAccessExternalLans != null)
                {
                    foreach (Belrobex_Accessexternallan data in databaseAccessExternalLans)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialize access external lan (id{0})", data.AccessExtLan_Id);
                        AccessExternalLan connection = new AccessExternalLan(this, data.AccessExtLan_Id);
                        localResult.Clear();

                        connection.Deserialize(database, ref localResult);
                        this.AddConnection(connection);

                        if (!localResult.Success)
                        {
                            result.Add(new MethodResult(localResult));
                        }
                    }
                }

                localResult.Clear();
                // Service types are loaded before services, because each service needs its type
                // description.
                List<Belrobex_Service_Type> servicetypes = database.GetAllServiceTypes(-1, ref localResult);
                // This maps service type id to description for every type without a timestamp. A
                // service that refers to a timestamped or unknown type id is reported as an error
                // and skipped.
                Dictionary<int, string> keyAndServiceType = new Dictionary<int, string>();
                foreach (Belrobex_Service_Type servicetype in servicetypes)
                {
                    // Types are skipped when the timestamp is null or empty, whereas services
                    // below are skipped only when it is not null.
                    if (string.IsNullOrEmpty(servicetype.Service_TimeStamp))
                    {
                        // A duplicate Service_Type_Id makes Dictionary.Add throw. The catch block
                        // handles that, and every step after this one is skipped.
                        keyAndServiceType.Add(servicetype.Service_Type_Id, servicetype.Service_Type_Description);

                        //For each configured serviceType register it as a shared resource and query for all database persisted services of the same type.
                        IServiceTypeHandler serviceType = this.ServiceFactory.GetConfiguredServiceTypeHandler(servicetype.Service_Type_Description, this);
                        // A description with no configured handler is still kept in the map, so
                        // services of that type are still attempted.
                        if (serviceType != null)
                        {
                            serviceType.DatabaseId = servicetype.Service_Type_Id;
                            
                            ((ISerializable)serviceType).Deserialize(database, ref localResult);

                            if (!localResult.Success)
                            {
                                result.Add(new MethodResult(localResult));
                                // Cleared after reporting, so the next type's result does not
                                // repeat this error.
                                localResult.Clear();
                            }

                        }

                    }

                }

                List<Belrobex_Service> services = database.GetAllServices(-1, ref localResult);
                if (!localResult.Success)
                {
                    result.Add(new MethodResult(localResult));
                }


                if (services != null)
                {
                    // Services are loaded in ascending Service_Id order whatever order the
                    // database returns them in; for example, id 7 is added before id 12.
                    foreach (Belrobex_Service data in services.OrderBy(s => s.Service_Id))
                    {
                        //Only add services without timestamp, because it could be that the services is deleted and it is undone.
                        if (data.Service_TimeStamp == null)
                        {
                            localResult.Clear();
                            string serviceTypeDescription;
                            // A service whose type id is not in the map, because the type is
                            // timestamped or absent, gets an error carrying that type id and is
                            // skipped. For example, a service that points to timestamped type 5 is
                            // reported and not created.
                            if (!keyAndServiceType.TryGetValue(data.Lnk_Belrobex_Service_Types, out serviceTypeDescription))
                            {
                                localResult.AddErrorCode(new NCMethodResult(NCErrorCode.serviceFactoryUnknownServiceType, data.Lnk_Belrobex_Service_Types));
                                result.Add(new MethodResult(localResult));
                                continue;
                            }
                            IService service = DeserializationHelper.DeserializeService(data, serviceTypeDescription, this.ServiceFactory, this, database, ref localResult);

                            // AddService gets the same result that DeserializeService filled, so
                            // one entry covers both calls.
                            AddService(service, ref localResult);

                            if (!localResult.Success)
                            {
                                result.Add(new MethodResult(localResult));
                            }
                        }
                    }
                }



                localResult.Clear();
                //Deserialize protocols

                List<Belrobex_Protocol> databaseProtocols = database.GetAllProtocols(-1, ref localResult);
                if (!localResult.Success)
                {
                    result.Add(new MethodResult(localResult));
                } 

                //Deserialize all protocolTypes, to keep a reference to older used protocol types
                foreach (ProtocolType protocolType in this.ProtocolFactory.RegisteredProtocolTypes)
                {
                    localResult.Clear();
                    // Every registered protocol type is deserialized, each with its own result,
                    // before any protocol instance.
                    protocolType.Deserialize(database, ref localResult);
                    // Error code 12 of the NetworkConfiguration domain is removed from the result,
                    // so it is never reported for a protocol type.
                    localResult.IgnoreErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration, 12);
                    if (!localResult.Success)
                    {
                        result.Add(new MethodResult(localResult));
                    }

                }


                if (databaseProtocols != null)
                {
                    // Only rows without a timestamp are collected. They are then deserialized in
                    // one batch call, so all protocol errors share a single result entry.
                    List<Belrobex_Protocol> protocolsToDeserialize = new List<Belrobex_Protocol>();

                    foreach (Belrobex_Protocol data in databaseProtocols)
                    {
                        if (data.Protocol_TimeStamp == null)
                        {
                            protocolsToDeserialize.Add(data);
                        }
                    }

                    localResult.Clear();
                    DeserializationHelper.DeserializeProtocols(protocolsToDeserialize, database, this.ProtocolFactory, this, ref localResult);

                    if (!localResult.Success)
                    {
                        result.Add(new MethodResult(localResult));
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the load at the step that threw it. It is logged in full and
                // added once as an unknownException entry, and the finally block still runs.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Exception while deserializing NC from database: {0}", e.ToString());

                MethodResult localResult = new MethodResult();
                localResult.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                result.Add(new MethodResult(localResult));
            }
            finally
            {
                MethodResult localResult = MethodResult.OK;
                // Uses a fresh result so that only a failure to close the transaction is added
                // here.
                CloseDatabaseTransaction(DeserializationHelper.TransactionId, false, ref localResult);
                if (!localResult.Success)
                    result.Add(localResult);

                DeserializationHelper.TransactionId = -1;

                // Runs whether the load completed or threw.
                this.EndNotifications(true);
            }

            _deserializeTimer.Stop();
            // Because entries are only added on failure, result.Count is the number of failed
            // steps reported in this line.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, @"NC: end deserialization; {0} nodes, {1} errors. (time in method: {2} ms)", this.NodeList.Count, result.Count, _deserializeTimer.ElapsedMilliseconds);
            foreach (MethodResult methodResult in result)
            {
                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, " - {0}", methodResult.ToString());
                }
            }
        }

        #endregion

        #region utility

        /// <summary>
        /// Writes a warning only when the result failed; the batch tasks in SyncNetworkMonitors use
        /// it because their results are not returned to any caller.
        /// </summary>
        private static void LogMethodResult(MethodResult result, string methodName)
        {
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "{1} call failed : result = {0}", result, methodName);
            }           
        }

        /// <summary>
        /// Returns the labels held by the MPLS label manager as strings. It returns an empty list
        /// when there is no such manager, and also when an exception occurs; in that case the
        /// exception is recorded in result.
        /// </summary>
        public override List<string> GetUsedLabels(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                IReservationManager reservationManager = GetReservationManager(ReservationManagerTypes.MplsLabelManager);
                if (reservationManager != null)
                {
                    return reservationManager.GetUsedLabels(this).Select(x => x.ToString()).ToList();
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Exception while GetUsedLabels NC: {0}", e.ToString());
                result.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
            }
            return new List<string>();
        }

        public override bool IsValidEgressVlanId(int vlanId, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // A VLAN id is valid if it satisfies 2 <= id < ServiceVlanIndexMin, or
                // ServiceVlanIndexMax < id <= 4000, and it is neither default E-Tree VLAN id. With
                // Min 100 and Max 200, id 50 and id 3000 pass, while 1, 150 and 4001 fail. The
                // settings are read on every call.
                return ((vlanId >= 2 && vlanId < this.AppSettings.GetSetting<int>("ServiceVlanIndexMin")) ||
                    (vlanId > this.AppSettings.GetSetting<int>("ServiceVlanIndexMax") && vlanId <= 4000)) &&
                    (vlanId != this.AppSettings.GetSetting<int>("DefaultETreeRootVlanId") && vlanId != this.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId"));
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Exception in IsValidEgressVlanId: {0}", e.ToString());
                result.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
            }
            // This point is reached only after an exception, so the answer is false with the error
            // recorded in result.
            return false;
        }

        public override bool IsLoadBusy(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // Reports whether scenarios are running; the catch block turns a failure into
                // false with an error.
                return this.ScenariosAreRunning;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Exception in IsLoadBusy: {0}", e.ToString());
                result.AddErrorCode((ErrorCode)new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
            }
            return false;
        }


        /// <summary>
        /// Works in three phases: connections, then services, then protocols. Each phase collects
        /// wizard data and monitoring properties into two parallel lists and sends them once 50
        /// entries are collected. Each batch is copied into the clone lists and sent on a
        /// background task, so the working lists can be cleared and refilled while the task runs.
        /// The task only calls the monitor when networkMonitorsById is not empty. With 120
        /// connections, batches of 50 and 50 go out during the loop and the last 20 go out after
        /// it.
        /// </summary>
        private void SyncNetworkMonitors()
        {
            Stopwatch syncNetworkmonitorWatch = Stopwatch.StartNew();
            System.Threading.Tasks.Task networkmonitorTasks = null;
            MethodResult tempresult = MethodResult.OK;
            List<WCFWizardData> connectionWizardsData = new List<WCFWizardData>();
            List<MonitoringData> connectionMonitoringpropertiesData = new List<MonitoringData>();
            List<WCFWizardData> allWizardDataClone = new List<WCFWizardData>();
            List<MonitoringData> allMonitoringpropertiesClone = new List<MonitoringData>();

            // A connection adds data only when it is an Xtran connection or an ExternalLan.
            foreach (IConnection connection in this.ConnectionDictionary.Values)
            {
                IXtranConnection xtranConnection = connection as IXtranConnection;
                ExternalLan externalLan = connection as ExternalLan;
                if (xtranConnection != null)
                {
                    connectionWizardsData.Add(xtranConnection.GetWizardData());
                    connectionMonitoringpropertiesData.Add(xtranConnection.GetMonitoringProperties(ref tempresult));
                }

                if (externalLan != null)
                {
                    connectionWizardsData.Add(externalLan.GetWizardData());
                    connectionMonitoringpropertiesData.Add(externalLan.GetMonitoringProperties(ref tempresult));
                }

                //Send data and create new data container
                if (connectionWizardsData.Count == 50)
                {
                    //Wait for previous task to complete
                    if (null != networkmonitorTasks)
                    {
                        // The lambda captures the clone variables, not their contents, so the
                        // previous task must finish before those variables are reassigned.
                        // Otherwise it could send the next batch instead of its own.
                        networkmonitorTasks.Wait();
                    }

                    // Copies are taken because the working lists are cleared right after the task
                    // starts.
                    allMonitoringpropertiesClone = new List<MonitoringData>(connectionMonitoringpropertiesData);
                    allWizardDataClone = new List<WCFWizardData>(connectionWizardsData);

                    networkmonitorTasks = new System.Threading.Tasks.Task(() =>
                    {
                        if (networkMonitorsById.Count > 0)
                        {
                            this.NetworkMonitor.AddConnections(allWizardDataClone, allMonitoringpropertiesClone, this.TrustedCookie, out tempresult);
                            LogMethodResult(tempresult, "AddConnections 1");                            
                        }                        
                    });
                    networkmonitorTasks.Start();
                    

                    //Clear lists
                    connectionMonitoringpropertiesData.Clear();
                    connectionWizardsData.Clear();
                }
            }

            //Wait for previous task to complete
            if (null != networkmonitorTasks)
            {
                networkmonitorTasks.Wait();
            }
            
            // Sends the rest of the connections after the loop; this batch can hold fewer than 50
            // entries, or none.
            allMonitoringpropertiesClone = new List<MonitoringData>(connectionMonitoringpropertiesData);
            allWizardDataClone = new List<WCFWizardData>(connectionWizardsData);
            
            networkmonitorTasks = new System.Threading.Tasks.Task(() =>
            {
                if (networkMonitorsById.Count > 0)
                {
                    this.NetworkMonitor.AddConnections(allWizardDataClone, allMonitoringpropertiesClone, this.TrustedCookie, out tempresult);
                    LogMethodResult(tempresult, "AddConnections 2");                    
                }                
            });
            networkmonitorTasks.Start();

            //wait to complete last task as a blocking call. We can not proceed any further with anything else till we are done with this.
            if (null != networkmonitorTasks)
            {
                // Blocks until every connection batch is sent before any service data is
                // collected.
                networkmonitorTasks.Wait();
            }

            //Clear lists
            connectionMonitoringpropertiesData.Clear();
            connectionWizardsData.Clear();

            //Add services
            foreach (IService service in this.serviceList.Values)
            {
                if (service.SupportsMonitoring)
                {
                    // Only services that support monitoring are sent, and their wizard data is
                    // taken without QoS detail.
                    connectionWizardsData.Add(service.GetWizardData(ServiceRetrievalDetail.NoQos));
                    connectionMonitoringpropertiesData.Add(service.GetMonitoringProperties(ref tempresult));
                    if (connectionWizardsData.Count == 50)
                    {
                        //Wait for previous task to complete
                        networkmonitorTasks.Wait();

                        // Copied for the same capture reason as the connection batches; the Wait
                        // just above keeps one service batch task in flight at a time.
                        allMonitoringpropertiesClone = new List<MonitoringData>(connectionMonitoringpropertiesData);
                        allWizardDataClone = new List<WCFWizardData>(connectionWizardsData);
                        networkmonitorTasks = new System.Threading.Tasks.Task(() =>
                        {
                            if (networkMonitorsById.Count > 0)
                            {
                                this.NetworkMonitor.AddServices(allWizardDataClone, allMonitoringpropertiesClone, this.TrustedCookie, out tempresult);
                                LogMethodResult(tempresult, "AddServices 1");
                                
                            }
                        });
                        networkmonitorTasks.Start();
                        //Clear lists
                        connectionMonitoringpropertiesData.Clear();
                        connectionWizardsData.Clear();
                        
                    }
                }
            }
            
            if (networkMonitorsById.Count > 0)
            {
                // Sends the remaining services on the calling thread, using the working lists
                // directly rather than copies or a task.
                this.NetworkMonitor.AddServices(connectionWizardsData, connectionMonitoringpropertiesData, this.TrustedCookie, out tempresult);
                LogMethodResult(tempresult, "AddServices 2");
               
            }
            //Clear lists
            connectionMonitoringpropertiesData.Clear();
            connectionWizardsData.Clear();

            //Add Optical output
            foreach (INCProtocol Protocol in this.ProtocolList)
            {
                if (Protocol.SupportsMonitoring == true)
                {
                    // Only protocols that support monitoring are sent, and their wizard data is
                    // cast to WCFWizardData for the monitor call.
                    connectionWizardsData.Add((WCFWizardData)Protocol.GetWizardData());
                    connectionMonitoringpropertiesData.Add(Protocol.GetMonitoringProperties(ref tempresult));
                    if (connectionWizardsData.Count == 50)
                    {
                        //Wait for previous task to complete
                        networkmonitorTasks.Wait();

                        allMonitoringpropertiesClone = new List<MonitoringData>(connectionMonitoringpropertiesData);
                        allWizardDataClone = new List<WCFWizardData>(connectionWizardsData);
                        networkmonitorTasks = new System.Threading.Tasks.Task(() =>
                        {
                            
                            if (networkMonitorsById.Count > 0)
                            {
                                this.NetworkMonitor.AddProtocols(allWizardDataClone, allMonitoringpropertiesClone, this.TrustedCookie, out tempresult);
                                LogMethodResult(tempresult, "AddProtocols 1");
                                
                            }
                        });
                        networkmonitorTasks.Start();
                        //Clear lists
                        connectionMonitoringpropertiesData.Clear();
                        connectionWizardsData.Clear();
                    }
                }
            }

            if (networkMonitorsById.Count > 0)
            {                
                // Sends the remaining protocols on the calling thread; this can be fewer than 50
                // entries, or none.
                this.NetworkMonitor.AddProtocols(connectionWizardsData, connectionMonitoringpropertiesData, this.TrustedCookie, out tempresult);
                LogMethodResult(tempresult, "AddProtocols 2");
                
            }

            syncNetworkmonitorWatch.Stop();
            // Logs the total sync time at debug level.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, String.Format("Networkmonitor sync done elapsed time {0} ", syncNetworkmonitorWatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Get user needed string from a element name
        /// Used for GUI
        /// </summary>
        /// <param name="element">key of the string that is needed</param>
        /// <returns>The user needed string</returns>
        private string GetReadableElementName(string element)
        {
            // Keys missing from readableElementNames are returned unchanged, so the caller gets
            // the raw element name instead of an error.
            if (readableElementNames.ContainsKey(element))
            {
                return readableElementNames[element];
            }
            else
            {
                return element;
            }
        }

        #endregion
    }
}
