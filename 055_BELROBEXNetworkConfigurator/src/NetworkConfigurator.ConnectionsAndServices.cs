/*
 * Handles the remote calls that delete connections and services, list connections, pass group
 * requests on to GroupManager, report shared resources per node and list property wizards. Most
 * entry points follow one pattern: log the call, start a stopwatch, lock this instance, turn any
 * exception into an unknownException code in the MethodResult, then log the result with the
 * elapsed time. Deletions open a database transaction first and, in a finally block, close it and
 * end notifications with a success flag. Service deletion runs from the address-based overload
 * through the internal overload, which adds a parent's children, to the single-service overload
 * that does the database and model work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.SharedResourceManager;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.IWCF;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Central implementation class of the Network Configurator.
    /// </summary>
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        #region Connection related Methods

        /// <summary>
        /// Deletes a connection with all its services and nodes.
        /// </summary>
        /// <param name="cloudAddress">Address of connection.</param>
        /// <param name="result">Result of the method.</param>
        /// <returns>Addresses of modified nodes.</returns>
        public override List<Address> DeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "NC: DeleteConnection({0})", cloudAddress);
            var stopWatch = Stopwatch.StartNew();
            // Starts at -1 so the finally block still has a value to pass if
            // CreateDatabaseTransaction throws before assigning it.
            int transactionId = -1;
            // Stays false unless the whole deletion path completes; the finally block passes it to
            // CloseDatabaseTransaction and EndNotifications.
            bool success = false;
            string topoType = string.Empty;
            result = MethodResult.OK;
            List<Address> modifiedNodeAddresses = new List<Address>();
            // The whole deletion runs under the instance lock, so it cannot interleave with the
            // other methods here that lock on this.
            lock (this)
            {
                try
                {
                    // The transaction must exist before Unserialize below, which is handed its id.
                    transactionId = CreateDatabaseTransaction(ref result);
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Deleting Cloud {0}", cloudAddress);
                        // Null means no connection exists at this address, which is reported as
                        // connectionNotFound.
                        var connection = FindElement<IConnection>(cloudAddress);
                        if (connection == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, cloudAddress));
                        }
                        else
                        {
                            IXtranConnection xtranConnection = connection as IXtranConnection;
                            // Xtran connections report their TopologyType and all others their
                            // ConnectionType. GetTopologyName later maps this string for the audit
                            // event, for example "Ring" becomes "Logical Ring".
                            topoType = xtranConnection == null ? connection.ConnectionType.ToString() : xtranConnection.TopologyType.ToString();
                            if (result.Success)
                            {
                                // Can add error codes to result, which blocks every later step
                                // because each one is gated on result.Success.
                                CheckUserRights(cookie, connection, ref result);
                            }

                            // Because of the short-circuit &&, CanBeDeleted runs only when the
                            // rights check passed; it can add its own error codes to result.
                            if (result.Success && (connection.CanBeDeleted(ref result)))
                            {
                                // For every node, the first entry with this connection's Guid in
                                // the measured list, and the first in the persisted measured list,
                                // gets the connection's current name. This happens before the
                                // connection object is removed.
                                foreach (INode node in NodeList)
                                {
                                    // Update node and database names of connection, if they exist in the node's list
                                    var result2 = node.MeasuredConnectionList.Where(conn => conn.Guid == connection.Guid);
                                    if (result2.Any())
                                    {
                                        result2.First().ConnectionName = connection.ConnectionName;
                                    }

                                    result2 = node.MeasuredPersistedConnectionList.Where(conn => conn.Guid == connection.Guid);
                                    if (result2.Any())
                                    {
                                        result2.First().ConnectionName = connection.ConnectionName;
                                    }
                                }

                                // First stop the monitoring, if something fails, everything can be restored.
                                NetworkMonitor.DeleteConnection(connection.Address, TrustedCookie, out result);
                                // The monitor call above replaced result with its own out value.
                                // The database and model removal go ahead only if the monitor
                                // accepted the deletion.
                                if (result.Success)
                                {
                                    // Get the mismatch nodes of this connection. It is NEEDED to do this before deleting the connection,
                                    // because in that case there are no synced nodes anymore (in that case, updating information will not work anymore)
                                    List<INode> mismatchNodes = connection.GetConfigurationMismatchNodes();

                                    // These addresses become the method's return value, but only
                                    // once the deletion succeeds.
                                    List<Address> mismatchNodeAddresses = mismatchNodes.ToAddressList();

                                    // In case we need to delete Shared LSPs 
                                    List<ILSP> lsps = connection as IXtranConnection != null ? (connection as IXtranConnection).LSPs.ToList() : null ?? new List<ILSP>();

                                    // Removes the connection's persisted data within the open
                                    // transaction; its result decides whether the in-memory model
                                    // is changed.
                                    connection.Unserialize(database, transactionId, ref result);
                                    if (result.Success)
                                    {
                                        RemoveConnection(connection, false);

                                        IXtranConnection delXtranConn = connection as IXtranConnection;
                                        // Only a deleted Xtran connection that used shared LSPs
                                        // triggers notifications to other connections.
                                        if (delXtranConn != null && delXtranConn.UseSharedLsps)
                                        {
                                            //send connection updated notification to all existing connections which uses this cloud's shared lsps
                                            foreach (var conn in lsps.SharedLsps().SelectMany(lsp => lsp.Connections).Distinct(new ReferenceEqualityComparer<IXtranConnection>()).Except(new[] { connection }))
                                            {
                                                // Distinct with a reference comparer makes each
                                                // affected connection get one notification even when
                                                // it shares several LSPs, and Except keeps the
                                                // deleted connection itself out of the set.
                                                conn.NotificationHandlerProperties.ConnectionUpdated(conn.Address);
                                            }
                                        }
                                        // Disposed only after it has been removed from the model
                                        // and the other connections have been notified.
                                        connection.Dispose();
                                        modifiedNodeAddresses.AddRange(mismatchNodeAddresses);
                                        success = true;
                                        // Raised with the nodes collected before Unserialize,
                                        // while they could still be determined.
                                        RaiseConfigurationMismatch(mismatchNodes);
                                        // Writes the deleted address, XML-serialized with
                                        // NetDataContractSerializer, to a timestamped ".wdxml"
                                        // step file under the wizard steps directory.
                                        Common.Util.Log2File.Write2FileWithTimestamp("DeleteConnection", Serialization.GetXMLSerializedValue(cloudAddress, new NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The full exception text goes into the result; the finally block below still
                    // closes the transaction with success still false.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    // Runs on every path, including connection-not-found and rights failures; it
                    // receives -1 if no transaction was created.
                    CloseDatabaseTransaction(transactionId, success, ref result);
                    EndNotifications(success);
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                      "NC: DeleteConnection({0}): result = {1} (time in method: {2})", cloudAddress, result,
                      stopWatch.ElapsedMilliseconds);

            // The audit event is written only for a successful deletion, using the readable
            // topology name.
            if (result.Success)
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteConnection, cloudAddress, GetTopologyName(topoType));
            }

            // Empty unless the deletion succeeded, because addresses are added only on the success
            // path.
            return modifiedNodeAddresses;
        }

        /// <summary>
        /// Get real name depending on topology type. 
        /// It is mainly used for naming the Log Event.
        /// </summary>
        /// <param name="topologyType"></param>
        /// <returns>Topology name</returns>
        private string GetTopologyName(string topologyType)
        {
            // Maps the internal topology names to display labels; any other string passes through
            // unchanged, so an empty topoType stays empty.
            switch (topologyType)
            {
                case "Point2Point":
                    return "Point-to-Point";
                case "Ring":
                    return "Logical Ring";
                case "Mesh":
                    return "Multipoint";
                default:
                    return topologyType;
            }
        }

        /// <summary>
        /// Checks if a connection can be deleted or not
        /// </summary>
        /// <param name="cloudAddress">Address of connection.</param>
        /// <param name="cookie">The trusted cookie</param>
        /// <param name="result">Result of the method</param>
        /// <returns>True if connection can be deleted.</returns>
        public override bool CanDeleteConnection(Address cloudAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "NC: CanDeleteConnection({0})", cloudAddress);
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;
            // Stays empty for non-Xtran connections, because only the Xtran branch below sets it.
            string topoType = string.Empty;
            bool success = false;
            // Same lock as DeleteConnection, but no transaction is opened and nothing is modified;
            // the method only runs the checks.
            lock (this)
            {
                try
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Can Delete Cloud {0}", cloudAddress);
                    var connection = FindElement<IConnection>(cloudAddress);
                    // A missing connection leaves success false and adds connectionNotFound.
                    if (connection == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, cloudAddress));
                    }
                    else
                    {
                        
                        IXtranConnection xtranConnection = connection as IXtranConnection;
                        if (xtranConnection != null)
                        {
                            topoType = xtranConnection.TopologyType.ToString();
                        }
                        if (result.Success)
                        {
                            CheckUserRights(cookie, connection, ref result);
                        }
                        // Same two checks DeleteConnection makes before deleting: the user's
                        // rights first, then the connection's own CanBeDeleted rule.
                        if (result.Success && (connection.CanBeDeleted(ref result)))
                        {
                            success = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                      "NC: CanDeleteConnection({0}): result = {1} (time in method: {2})", cloudAddress, result,
                      stopWatch.ElapsedMilliseconds);
            // Written whether or not the check passed, and with the raw topology name rather than
            // the GetTopologyName label.
            LogHelper.AddLogEvent(cookie, LogEventCode.NCCanDeleteConnection, cloudAddress, topoType);

            // True only when the connection exists, the user has rights and CanBeDeleted returned
            // true.
            return success;
        }

        #region Connection.Queries

        public override ICollection<Address> GetAllConnections(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "NC: GetAllConnections({0})");
            var stopWatch = Stopwatch.StartNew();
            List<Address> retVal = new List<Address>();
            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    // Sorts ascending by SubRingLevel for RingXtranConnection entries and uses key
                    // 0 for all other connections. A level-1 sub-ring therefore comes after every
                    // non-ring connection and every level-0 ring; OrderBy is stable, so ties keep
                    // the dictionary's enumeration order.
                    foreach (var connection in ConnectionDictionary.Values.OrderBy(c => c is RingXtranConnection ? (c as RingXtranConnection).SubRingLevel : 0))
                    {
                        retVal.Add(connection.Address);
                    }

                    result = MethodResult.OK;
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "NC: GetAllConnections(): result = {0} (time in method: {1} ms)", result,
                      stopWatch.ElapsedMilliseconds);
            return retVal;
        }

        /// <summary>
        /// Gets basic information of all connections.
        /// </summary>
        /// <param name="result">Result of the call.</param>
        /// <returns>List with basic information of all connections.</returns>
        public override ICollection<ConnectionBasicInfo> GetAllConnectionBasicInfos(out MethodResult result)
        {
            // Immediately replaced by MethodResult.OK below, which is the value used if no
            // exception occurs.
            result = new MethodResult();
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug,
                          "NC: GetAllConnectionBasicInfos({0})");
            List<ConnectionBasicInfo> retVal = new List<ConnectionBasicInfo>();
            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    // Uses the same sub-ring ordering as GetAllConnections, so both lists come
                    // back in the same order.
                    foreach (IConnection connection in GetOrderedConnections())
                    {
                        // Enumerating the lazy ordered sequence here, inside the lock, means the
                        // dictionary is read while the lock is held.
                        retVal.Add(GetConnectionBasicInfo(connection));
                    }

                    result = MethodResult.OK;
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }

            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                          string.Format("NC: GetAllConnectionBasicInfos(): result = {0}", result));
            return retVal;
        }

        /// <summary>
        /// Gets basic information of a connection with a specific address.
        /// </summary>
        /// <param name="address">Address of requested connection.</param>
        /// <param name="result">Result of the call.</param>
        /// <returns>Returns basic information.</returns>
        public override ConnectionBasicInfo GetConnectionBasicInfoByAddress(Address address, out MethodResult result)
        {
            result = new MethodResult();
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug,
                          "NC: GetConnectionBasicInfoByAddress({0})");
            // This default instance is returned if the lookup below throws.
            ConnectionBasicInfo retVal = new ConnectionBasicInfo();
            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    // Matches on Address.Id only and takes the first hit in the ordered sequence;
                    // no match yields null.
                    var connection = GetOrderedConnections().FirstOrDefault(x => x.Address.Id == address.Id);

                    // With a null connection, GetConnectionBasicInfo dereferences it and throws.
                    // The catch below records unknownException, and the default
                    // ConnectionBasicInfo is returned.
                    retVal = GetConnectionBasicInfo(connection);

                    result = MethodResult.OK;
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                          string.Format("NC: GetAllConnectionBasicInfos(): result = {0}", result));
            return retVal;
        }

        /// <summary>
        /// Shared ordering for the basic-info queries. The result is lazy and is only evaluated
        /// when enumerated, so callers enumerate it inside their lock.
        /// </summary>
        private IOrderedEnumerable<IConnection> GetOrderedConnections()
        {
            return ConnectionDictionary.Values.OrderBy(c => c is RingXtranConnection ? (c as RingXtranConnection).SubRingLevel : 0);
        }

        private ConnectionBasicInfo GetConnectionBasicInfo(IConnection connection)
        {
            // ExternalLan connections report the fixed string "TunnelTypeExternal"; every other
            // connection reports the ToString of its ConnectionInfo topology type.
            return new ConnectionBasicInfo
            {
                Address = connection.Address,
                TopologyType = (connection.ConnectionType == NCDefinitions.ConnectionTypes.ExternalLan ? "TunnelTypeExternal" : connection.ConnectionInfo.TopologyType.ToString())
            };
        }

        #endregion

        #endregion

        #region Services

        /// <summary>
        /// Short form that raises the configuration mismatch and writes the step file.
        /// </summary>
        public List<Address> DeleteService(IService service, ref MethodResult result)
        {
            return DeleteService(service, ref result, true);
        }

        /// <summary>
        /// Deletes one service without taking the lock or opening a transaction itself; it writes
        /// under whatever id lastTransactionId currently holds, so callers run it inside their own
        /// open transaction.
        /// </summary>
        public List<Address> DeleteService(IService service, ref MethodResult result, bool raiseConfigurationMismatch,
                                            bool noStepLogging = false)
        {
            List<Address> modifiedNodeAddresses = new List<Address>();
            // Get the mismatch nodes of this service. It is NEEDED to do this before deleting the service,
            // because in that case there are no synced nodes anymore (in that case, updating information will not work anymore)
            List<INode> mismatchNodes = service.GetConfigurationMismatchNodes();
            // Every database write in this method uses this single id.
            int connDbId = lastTransactionId;
            // PrepareForDeletion returns the objects it changed, and each is written back. An
            // error from one object does not stop the loop, but the accumulated result blocks the
            // Unserialize step.
            foreach (var modifiedObject in service.PrepareForDeletion(ref result))
            {
                modifiedObject.Serialize(Database, connDbId, ref result);
            }

            if (result.Success)
            {
                // Removes the service's own persisted data only if every modified object was
                // written without error.
                service.Unserialize(database, connDbId, ref result);
            }

            if (result.Success)
            {
                // Post-deletion actions, related-object cleanup, removal from the model and
                // disposal run in this order, and only after the database step succeeded.
                service.DoPostDeletionActions(ref result);
                service.CleanRelatedObjects();
                RemoveService(service);
                service.Dispose();
                // Returns the addresses of all nodes, not only the mismatch nodes as
                // DeleteConnection does.
                modifiedNodeAddresses.AddRange(NodeList.ToAddressList());
                // Callers that delete several services in one batch can pass false to skip the
                // mismatch event.
                if (raiseConfigurationMismatch)
                {
                    RaiseConfigurationMismatch(mismatchNodes);
                }

                // noStepLogging suppresses the ".wdxml" step record for this deletion.
                if(!noStepLogging)
                    Common.Util.Log2File.Write2FileWithTimestamp("DeleteService", Serialization.GetXMLSerializedValue(service.Address, new NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
            }

            return modifiedNodeAddresses;
        }

        /// <summary>
        /// Deletes a service with all its nodes if the service exist in this configurator.
        /// </summary>
        /// <param name="serviceAddress">Service address.</param>
        /// <param name="result">Result of the call.</param>
        /// <returns>Addresses of modified nodes.</returns>
        public override List<Address> DeleteService(Address serviceAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "NC: DeleteService({0})", serviceAddress);
            var stopWatch = Stopwatch.StartNew();
            int transactionId = -1;
            bool success = false;
            result = MethodResult.OK;
            string serviceType = string.Empty;
            // Default suffix for services that are not a VlanService. The leading space is there
            // because it is appended straight after the readable service name in the log event.
            var vlanInfoString = " Port based";
            List<Address> retVal = new List<Address>();
            lock (this)
            {
                try
                {
                    if (result.Success)
                    {
                        // A transaction must be open before the nested DeleteService calls, which
                        // write under lastTransactionId.
                        transactionId = CreateDatabaseTransaction(ref result);
                    }
                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Deleting Service {0}", serviceAddress);
                        var serviceToDelete = FindElement<IService>(serviceAddress);
                        if (serviceToDelete == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, serviceAddress));
                        }
                        else if (serviceToDelete.IsChildService)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.childServiceMustBeDeletedByDeletingTheParent, serviceAddress));
                        }
                        else
                        {
                            serviceType = serviceToDelete.ServiceType;
                            var vlanService = serviceToDelete as VlanService;
                            if (vlanService != null)
                            {
                                vlanInfoString = vlanService.VlanInfoString;
                            }

                            // E-Tree services get a prefix on the suffix, for example a port-based
                            // one ends up as " (E-Tree) Port based".
                            if (serviceToDelete.ETreeEnabled)
                            {
                                vlanInfoString = " (E-Tree)" + vlanInfoString;
                            }
                            // Runs the checks and deletion for the service and any children;
                            // retVal receives the node addresses to reload.
                            success = DeleteService(serviceToDelete, cookie,
                                        ref retVal, ref result);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    // Closes the transaction on every path, passing whether the delegated deletion
                    // reported success.
                    CloseDatabaseTransaction(transactionId, success, ref result);
                    EndNotifications(success);
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                          "NC: DeleteService({0}): result = {1} (time in method: {2})", serviceAddress,
                          result, stopWatch.ElapsedMilliseconds);
            if (result.Success)
            {
                // The audit text is the readable service name followed by the VLAN suffix, and it
                // is written only on success.
                var serviceName = GetReadableElementName(serviceType);
                LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteService, serviceAddress, serviceName + vlanInfoString,
                    vlanInfoString);
            }

            return retVal;
        }

        /// <summary>
        /// Works in three phases over the parent and its children: deletability checks, per-service
        /// preparation and permission checks, then the actual deletion plus removal from the
        /// monitor. On failure nodesToLoad is cleared.
        /// </summary>
        internal bool DeleteService(IService serviceToDelete, Cookie cookie,
                                    ref List<Address> nodesToLoad, ref MethodResult result)
        {
            bool success = false;
            // The requested service comes first, followed by its children if it is a parent.
            List<IService> FullServicesListToDelete = new List<IService> { serviceToDelete };
            if (serviceToDelete.IsParentService)
            {
                FullServicesListToDelete.AddRange(serviceToDelete.ChildServices);
            }
            foreach (var service in FullServicesListToDelete)
            {
                // The return value is ignored; any refusal shows up as an error code accumulated
                // in result.
                service.CanBeDeleted(ref result);
            }
            if (result.Success)
            {
                foreach (var service in FullServicesListToDelete)
                {
                    // Called here for validation and again inside the single-service
                    // DeleteService, where the returned modified objects are serialized.
                    service.PrepareForDeletion(ref result);
                    if (result.Success && service.SupportsMonitoring)
                    {
                        // Only services that support monitoring are checked with the monitor,
                        // whose out value replaces result.
                        NetworkMonitor.CanDeleteService(service.Address, TrustedCookie, out result);
                    }
                    if (result.Success)
                    {
                        // Copies the service's current name into the first matching measured and
                        // persisted measured entry on each node, as DeleteConnection does for
                        // connections.
                        foreach (var node in NodeList)
                        {
                            // Update node and database names of service, if they exist in the node's list
                            var result2 = node.MeasuredServiceList.Where(srv => srv.Guid == service.Guid);
                            if (result2.Any())
                            {
                                result2.First().ServiceName = service.ServiceName;
                            }

                            result2 = node.MeasuredPersistedServiceList.Where(srv => srv.Guid == service.Guid);
                            if (result2.Any())
                            {
                                result2.First().ServiceName = service.ServiceName;
                            }
                        }
                    }
                    if (result.Success)
                    {
                        // Rights are checked per service, so a user lacking rights on any child
                        // blocks the whole deletion.
                        CheckUserRights(cookie, service, ref result);
                    }
                }
            }
            if (result.Success)
            {
                foreach (var neServ in FullServicesListToDelete)
                {
                    // After one service fails, the rest skip their database deletion, but each is
                    // still removed from the monitor below.
                    if (result.Success)
                    {
                        nodesToLoad.AddRange(DeleteService(neServ, ref result));
                    }
                    // Service ALWAYS needs to get removed from IM, regardless of the state in IM (can be switched off at any time, would leave traces in IM)
                    if (neServ.SupportsMonitoring)
                    {
                        MethodResult monitorResult;
                        // A separate result variable keeps the monitor call from wiping out an
                        // earlier error.
                        NetworkMonitor.DeleteService(neServ.Address, TrustedCookie, out monitorResult);
                        if (result.Success)
                        {
                            // The monitor's outcome is adopted only while everything so far has
                            // succeeded, so a database error is never replaced by a monitor OK.
                            result = monitorResult;
                        }
                    }
                }
            }

            if (result.Success)
            {
                success = true;
            }
            else
            {
                // On failure the caller gets an empty list, so it has no nodes to reload even if
                // some services were already removed.
                nodesToLoad = new List<Address>();
            }

            return success;
        }

        #endregion

        #region Group Management

        /// <summary>
        /// Get all groups
        /// </summary>
        /// <param name="cookie">The trusted cookie</param>
        /// <param name="result">Result of the method</param>
        /// <returns>List of all groups</returns>
        public override List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result)
        {
            // Passes straight through to GroupManager; no lock or call logging is added here, and
            // the same holds for the two group methods below.
            return GroupManager.GetAllGroups(cookie, out result);
        }

        /// <summary>
        /// Get group with specified group name
        /// </summary>
        /// <param name="groupName">The group name</param>
        /// <param name="cookie">The trusted cookie</param>
        /// <param name="result">Result of the method</param>
        /// <returns>Group Data</returns>
        public override GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result)
        {
            return GroupManager.GetGroup(groupName, cookie, out result);
        }

        /// <summary>
        /// Create group with specified owning group address, group name, and connections/services to be
        /// part of the group.
        /// </summary>
        /// <param name="groupName">The group name</param>
        /// <param name="owningGroupAddress">The owning group address - the address of the root group if creating a group in the root group</param>
        /// <param name="elements">List of element addresses to be part of the group</param>
        /// <param name="cookie">The trusted cookie</param>
        /// <param name="result">Result of the method</param>
        public override void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            GroupManager.CreateGroup(groupName, owningGroupAddress, elements, cookie, out result);
        }

        #endregion

        #region Shared Resource(s)

        public override List<SharedResource> GetSharedResources(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug,
                        "NC: GetSharedResources({0})", address);
            var stopWatch = Stopwatch.StartNew();
            var retVal = new List<SharedResource>();
            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    // An unknown address returns an empty list with an OK result.
                    var node = FindElement<IElementNc>(address);
                    if (node != null)
                    {
                        foreach (ISharedResource resource in SharedResourceManager.SharedResources)
                        {
                            // Compares node references directly, so only resources attached to
                            // this exact node instance are included.
                            if (resource.Node == node)
                            {
                                // Yeah, I know this is VERRRY nasty design, but it is needed to 
                                // get usable resources to work + the situation at hand doesn't allow a better solution...:(
                                var currentValue = resource.CountUsedResources(this, new List<IElementNc>());
                                // The current value comes from CountUsedResources with an empty
                                // node list. The maximum, ExtraInfo and Remarks are copied from
                                // the resource definition.
                                var sharedResource = new SharedResource(address, resource.Name, resource.Unit, currentValue, resource.MaxUsableResources) { ExtraInfo = resource.ExtraInfo, Remarks = resource.Remarks};
                                retVal.Add(sharedResource);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                          "NC: GetSharedResources({0}): result = {1} (time in method: {2} ms)", address, result, stopWatch.ElapsedMilliseconds);
            return retVal;
        }

        #endregion

        #region Property wizards

        #region FQDD_18619
        public override List<string> GetPropertyWizards(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "NC: GetPropertyWizards({0})");
            var stopWatch = Stopwatch.StartNew();
            var retVal = new List<string>();
            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    // Copies the names into a new list taken under the lock, so the caller never
                    // holds the configurator's own collection.
                    retVal.AddRange(PropertyWizards);
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            stopWatch.Stop();
            Logging.Write(KnownTracer.WCF, TracingLevel.Information,
                          "NC: GetPropertyWizards(): result = {0} (time in method: {1} ms)", result, stopWatch.ElapsedMilliseconds);
            return retVal;
        }
        #endregion

        #endregion
    }
}
