/*
 * Creates, modifies, deletes and lists virtual LAN services and external LANs held by the
 * configurator. Each public method takes lock(this) for its whole body. The mutating methods also
 * open a database transaction and run their steps in a chain where each step is guarded by
 * result.Success, so the first error added to the MethodResult skips every later step. In finally
 * they close the transaction with the committed flag and call EndNotifications(committed).
 * Exceptions become unknownException error codes, and every method logs its elapsed time through a
 * Stopwatch.
 */
using BELROBEX.IWCF;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.UserFeedback;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.NetworkConfigurator
{
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        /// <summary>
        /// Builds a new VirtualLan service named serviceName and inserts the given ports and
        /// connections into it. It then checks rights, sets the VLAN id, reserves the service on
        /// NodeList, writes the service and its enabled protocols, and adds it to the element list.
        /// Last, it loads the service and runs its scenarios. Returns the new address, or null when
        /// any step fails.
        /// </summary>
        public override Address CreateVirtualLan(string serviceName, ICollection<Address> linkAggregations, ICollection<Address> connections, Int32 vlanId, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateVirtualLan({0})", new[] { serviceName });
            Stopwatch watch = Stopwatch.StartNew();
            int transactionId = -1;
            // Stays false until every in-memory step has passed, so an early error or exception
            // leaves the finally block closing the transaction without a commit.
            bool committed = false;
            Address virtualLanAddress = null;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    // The transaction is opened before the duplicate check. A failure here makes
                    // result unsuccessful, so the build block below is skipped.
                    transactionId = CreateDatabaseTransaction(ref result);

                    // The address comes only from serviceName and the VLAN subtype, so a second
                    // request with the same name is rejected with virtualLanAlreadyExists.
                    Address address = Address.CreateServiceAddress(serviceName, AddressSubtypes.VLAN);
                    if (FindElement<IVirtualLan>(address) != null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanAlreadyExists, address.ToString()));
                    }

                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Creating Service {0}", new[] { serviceName });
                        // The service is constructed by its type name; any error it reports in
                        // result stops the insert, rights and reserve steps that follow.
                        IVirtualLan virtualLan = ServiceFactory.ConstructNewService<IVirtualLan>("VirtualLan", this, serviceName, ref result);

                        // A null collection is treated like an empty one: the service is created
                        // without ports.
                        if (linkAggregations != null)
                        {
                            foreach (var linkaggAddress in linkAggregations)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Inserting port {0} into service {1}", new[] { linkaggAddress.ToString(), serviceName });
                                // A port must both exist (portNotFound otherwise) and implement
                                // IVLanConnectedPort (portTypeNotSupported otherwise) before it is
                                // inserted.
                                INCPort element = FindElement<INCPort>(linkaggAddress);
                                IVLanConnectedPort port = null;
                                if (element == null)
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, linkaggAddress));
                                }
                                else
                                {
                                    port = element as IVLanConnectedPort;
                                    if (port == null)
                                    {
                                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portTypeNotSupported, linkaggAddress));
                                    }
                                }
                                if (result.Success)
                                {
                                    virtualLan.InsertPort(port, false, ref result);
                                }
                                // The first failing port ends the loop, so later addresses in the
                                // collection are not looked up or inserted.
                                if (!result.Success)
                                {
                                    break;
                                }
                            }
                        }

                        // Connections are only inserted when all ports went in; a missing
                        // connection address is reported as elementNotFound.
                        if (result.Success && connections != null)
                        {
                            foreach (var lanAddress in connections)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Inserting external lan {0} into service {1}", new[] { lanAddress.ToString(), serviceName });
                                IConnection connection = FindElement<IConnection>(lanAddress);
                                if (connection == null)
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, lanAddress));
                                }
                                else
                                {
                                    virtualLan.InsertConnection(connection, ref result);
                                }
                                if (!result.Success)
                                {
                                    break;
                                }
                            }
                        }

                        if (result.Success)
                        {
                            // Rights are checked against the fully assembled service, so a refused
                            // request still reaches the cleanup below.
                            CheckUserRights(cookie, virtualLan, ref result);
                        }

                        if (result.Success)
                        {
                            // The VLAN id is applied only after the rights check, and
                            // ReserveService then runs against NodeList with that id already set.
                            virtualLan.UsedVID = vlanId;
                            virtualLan.ReserveService(NodeList, ref result);
                        }

                        if (result.Success)
                        {
                            // Setting committed here only means the in-memory steps passed; the
                            // database writes below decide whether it stays true.
                            committed = true;
                        }
                        if (committed)
                        {
                            // The service record is written first. AddElement and the protocol
                            // records follow only if that write succeeded, all on the same
                            // transaction.
                            virtualLan.Serialize(database, transactionId, ref result);

                            if (result.Success)
                            {
                                AddElement(virtualLan, ref result);

                                foreach (INCProtocol protocol in virtualLan.GetAllEnabledProtocols())
                                {
                                    protocol.Serialize(database, transactionId, ref result);
                                }
                            }

                            if (result.Success)
                            {
                                virtualLanAddress = virtualLan.Address;
                            }
                            // A failed write rolls the transaction back, so it is not committed.
                            committed = result.Success;
                        }
                        if (!committed && virtualLan != null)
                        {
                            // When any step fails, the writes included, the service built in
                            // memory is taken off the element list and deleted again, so that it
                            // does not stay listed, reserved or keep hold of the ports and
                            // connections inserted into it.
                            RemoveService(virtualLan);
                            virtualLan.Delete();
                        }

                        if (result.Success)
                        {
                            // LoadService runs only after a successful write and returns the
                            // scenario errors per element. Its errors go into localResult, which
                            // is not merged into result, so scenario outcomes change neither the
                            // returned address nor the commit.
                            Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> apiErrorList = virtualLan.LoadService();
                            MethodResult localResult = MethodResult.OK;
                            RunScenarios(apiErrorList, null, cookie, ref localResult);
                        }
                    }
                }
                catch (Exception excep)
                {
                    // Any exception is turned into an unknownException error code instead of
                    // leaving the method, so the finally block and the logging below still run.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
                finally
                {
                    // Runs on every path. transactionId is still -1 when the transaction was never
                    // opened.
                    CloseDatabaseTransaction(transactionId, committed, ref result);
                    EndNotifications(committed);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateVirtualLan({0}): result = {1} (time in method: {2})", new[] { serviceName, result.ToString(), watch.ElapsedMilliseconds.ToString() });
            // On failure the log event receives a null address together with the failing result.
            LogHelper.AddLogEvent(cookie, LogEventCode.NCCreateVirtualLan, virtualLanAddress, result);

            return virtualLanAddress;
        }

        /// <summary>
        /// Removes the virtual LAN at virtualLanAddress after rights and CanBeDeleted checks. It
        /// stops its monitoring, rewrites the services that depend on it, and takes it off the
        /// element list. Returns the addresses of the nodes the service involved, or an empty list
        /// when any step fails.
        /// </summary>
        public override List<Address> DeleteVirtualLan(Address virtualLanAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteVirtualLan({0})", new[] { virtualLanAddress });
            Stopwatch watch = Stopwatch.StartNew();
            int transactionId = -1;
            bool committed = false;
            result = MethodResult.OK;

            List<Address> impactedLoopTypes = new List<Address>();

            lock (this)
            {
                try
                {
                    if (result.Success)
                    {
                        transactionId = CreateDatabaseTransaction(ref result);
                    }

                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deleting Virtual lan {0}", new[] { virtualLanAddress });

                        // A missing service only adds virtualLanNotFound; every later step is
                        // guarded by result.Success, so virtualLan is never dereferenced while
                        // null.
                        IVirtualLan virtualLan = FindElement<IVirtualLan>(virtualLanAddress);
                        if (virtualLan == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, virtualLanAddress));
                        }

                        if (result.Success)
                        {
                            CheckUserRights(cookie, virtualLan, ref result);
                        }
                        if (result.Success)
                        {
                            // CanBeDeleted returns false and records its reasons in result; in
                            // that case nothing is changed and committed stays false.
                            if (virtualLan.CanBeDeleted(ref result))
                            {
                                // First stop the monitoring, once the rights and CanBeDeleted have
                                // passed; if it fails, nothing has been changed yet.
                                NetworkMonitor.DeleteService(virtualLanAddress, TrustedCookie, out result);

                                if (result.Success)
                                {
                                    // Each service returned by PrepareForDeletion is written on
                                    // the same transaction, so those changes are committed or
                                    // dropped together with the deletion.
                                    foreach (IElementNc dependingService in virtualLan.PrepareForDeletion(ref result))
                                    {
                                        dependingService.Serialize(Database, transactionId, ref result);
                                    }
                                }

                                if (result.Success)
                                {
                                    // The service's own database step runs only after every
                                    // dependant has been written successfully.
                                    virtualLan.Unserialize(database, transactionId, ref result);
                                }

                                if (result.Success)
                                {
                                    committed = true;

                                    // The service leaves the in-memory list only after all
                                    // database steps succeeded, so a failed deletion keeps it
                                    // listed.
                                    RemoveService(virtualLan);
                                }

                                if (result.Success)
                                {
                                    // The involved nodes are read before CleanRelatedObjects is
                                    // called on the service.
                                    impactedLoopTypes.AddRange(virtualLan.GetInvolvedNodesToLoad().ToAddressList());

                                    virtualLan.CleanRelatedObjects();
                                }
                            }
                        }
                    }
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
                finally
                {
                    CloseDatabaseTransaction(transactionId, committed, ref result);
                    EndNotifications(committed);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteVirtualLan({0}): result = {1} (time in method: {2})", new object[] { virtualLanAddress, result.ToString(), watch.ElapsedMilliseconds.ToString() });
            // Unlike the create path, this log event is written without the result.
            LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteVirtualLan, virtualLanAddress);

            return impactedLoopTypes;
        }

        /// <summary>
        /// Groups the address of every service under the address of its ServiceTypeHandler.
        /// Services are visited in ascending DatabaseId order, so each list holds its instances in
        /// that order. For example, ids 3 (type A), 1 (type B), 2 (type A) give B: [1] and A: [2,
        /// 3].
        /// </summary>
        public override Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetAllVirtualLans({0})");
            Stopwatch watch = Stopwatch.StartNew();

            Dictionary<Address, List<Address>> typeInstanceList = new Dictionary<Address, List<Address>>();

            result = MethodResult.OK;
            lock (this)
            {
                try
                {
                    foreach (IService service in serviceList.Values.OrderBy(s => s.DatabaseId))
                    {
                        Address typeAddress = service.ServiceTypeHandler.Address;
                        List<Address> instances = null;
                        // The first service of a type creates that type's list; later services of
                        // the same type append to it.
                        if (typeInstanceList.ContainsKey(typeAddress))
                        {
                            instances = typeInstanceList[typeAddress];
                        }
                        else
                        {
                            instances = new List<Address>();
                            typeInstanceList.Add(typeAddress, instances);
                        }
                        instances.Add(service.Address);
                    }
                    // On success result is set to OK again; an exception instead leaves the error
                    // code added in the catch block.
                    result = MethodResult.OK;
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetAllVirtualLans(): result = {0} (time in method: {1} ms)", new[] { result.ToString(), watch.ElapsedMilliseconds.ToString() });
            return typeInstanceList;
        }

        /// <summary>
        /// Returns ServiceBasicInfo entries for all listed services except those of type
        /// ServiceRaps. The list is null if building it throws.
        /// </summary>
        public override ICollection<ServiceBasicInfo> GetAllServiceBasicInfos(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetAllServiceBasicInfos({0})");
            Stopwatch watch = Stopwatch.StartNew();
            List<ServiceBasicInfo> serviceBasicInfoList = null;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    // ToList forces the lazy sequence from GetServiceBasicInfo while the lock is
                    // still held, so serviceList is read only under the lock.
                    serviceBasicInfoList = GetServiceBasicInfo(serviceList.Values.ToList()).ToList<ServiceBasicInfo>();

                    result = MethodResult.OK;
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetAllServiceBasicInfos(): result = {0} (time in method: {1} ms)", new[] { result.ToString(), watch.ElapsedMilliseconds.ToString() });
            return serviceBasicInfoList;
        }

        /// <summary>
        /// Looks up the service whose Address.Id equals address.Id and returns its basic info.
        /// Returns null when no service matches or when the match is a ServiceRaps service.
        /// </summary>
        public override ServiceBasicInfo GetServiceBasicInfoByAddress(Address address, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetServiceBasicInfoByAddress({0})");
            Stopwatch watch = Stopwatch.StartNew();
            ServiceBasicInfo serviceBasicInfo = null;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                     // FirstOrDefault picks the first match in serviceList order, which matters
                     // only if two services share an Id.
                     serviceBasicInfo =GetServiceBasicInfo(serviceList.Values.Where(x => x.Address.Id == address.Id).ToList()).FirstOrDefault();

                    result = MethodResult.OK;
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetServiceBasicInfoByAddress(): result = {0} (time in method: {1} ms)", new[] { result.ToString(), watch.ElapsedMilliseconds.ToString() });
            return serviceBasicInfo;
        }

        /// <summary>
        /// Lazy iterator: nothing is read until the caller enumerates it, so both callers enumerate
        /// it inside their lock. ServiceRaps services are filtered out by comparing the ServiceType
        /// string with the class name.
        /// </summary>
        private IEnumerable<ServiceBasicInfo> GetServiceBasicInfo(List<IService> relevantServices)
        {
            foreach (var s in relevantServices.Where(s => s.ServiceType != typeof(ServiceRaps).Name))
            {
                var serviceBasicInfo = new ServiceBasicInfo {Address = s.Address, ServiceType = s.ServiceType };
                yield return serviceBasicInfo;
            }
        }

        /// <summary>
        /// Creates an external LAN (cloud) named cloudName over the given ports. It checks rights
        /// on the ports, creates the cloud with trunking mode AdmitOnlyUntaggedAndPriorityTagged,
        /// writes it, closes the transaction, and only then adds it to the element list. Returns
        /// the cloud's address, or null when no cloud object was created.
        /// </summary>
        public override Address CreateExternalLan(string cloudName, NCDefinitions.ConnectionTypes externallanType, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateCloud({0}, {1})", new object[] { cloudName, connectedPorts });
            Stopwatch watch = Stopwatch.StartNew();
            int transactionId = -1;
            // Unlike CreateVirtualLan this flag starts as true and is not changed anywhere in this
            // method.
            bool committed = true;
            IConnection externalLan = null;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    transactionId = CreateDatabaseTransaction(ref result);

                    if (result.Success)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Creating Cloud {0}", new object[] { cloudName });

                        List<INCPort> ports = new List<INCPort>();
                        // Stops at the first address that has no port, logging a warning and
                        // adding portNotFound; the ports already collected are not used.
                        foreach (Address portId in connectedPorts)
                        {
                            INCPort port = FindElement<INCPort>(portId);
                            if (port == null)
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Can't find port {0}; quitting...", new object[] { portId });
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, portId));
                                break;
                            }
                            else
                            {
                                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Inserting port {0}...", new object[] { port });
                                ports.Add(port);
                            }
                        }

                        if (result.Success)
                        {
                            // Rights are checked on the resolved ports, before any cloud object
                            // exists.
                            CheckUserRights(cookie, ports.ToArray(), ref result);
                        }

                        if (result.Success)
                        {
                            // The out parameter replaces result with the outcome reported by
                            // CreateCloud.
                            externalLan = ExternalLan.CreateCloud(this, cloudName, externallanType, ports, ExternalLan.TrunkingMode.AdmitOnlyUntaggedAndPriorityTagged, out result);
                        }

                        if (result.Success && externalLan != null)
                        {
                            externalLan.Serialize(database, transactionId, ref result);
                        }

                        if (result.Success)
                        {
                            // On the success path the transaction is closed here, before the
                            // element is added in memory.
                            CloseDatabaseTransaction(transactionId, committed, ref result);
                            // Resetting the id to -1 means the call in finally does not get the id
                            // of the transaction already closed here.
                            transactionId = -1;
                        }

                        if (result.Success)
                        {
                            if (externalLan != null)
                            {
                                // The cloud becomes visible in the element list only after its
                                // record was written and the transaction closed.
                                AddElement(externalLan, ref result);
                            }
                        }
                    }
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
                finally
                {
                    CloseDatabaseTransaction(transactionId, committed, ref result);
                    EndNotifications(committed);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CreateCloud({0}): result = {1} (time in method: {2})", new object[] { cloudName, result, watch.ElapsedMilliseconds });

            Address cloudAddress = null;
            // The address is taken from whatever CreateCloud returned; it is null when creation
            // was never reached or produced no object.
            if (externalLan != null)
            {
                cloudAddress = externalLan.Address;
            }

            LogHelper.AddLogEvent(cookie, LogEventCode.NCCreateExternalLan, cloudAddress, result);

            return cloudAddress;
        }

        /// <summary>
        /// Renames the external LAN at cloudAddress to cloudName and replaces its port list. The
        /// element must exist, have connection type ExternalLan, and pass rights checks for both
        /// itself and the new ports, and the new name must not belong to another connection. The
        /// changes are then written on one transaction.
        /// </summary>
        public override Address ModifyExternalLan(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: ModifyExternalLan({0}, {1})", new object[] { cloudName, connectedPorts });
            Stopwatch watch = Stopwatch.StartNew();
            int transactionId = -1;
            bool committed = true;
            IConnection extLan = null;
            Address cloudAdd = null;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    transactionId = CreateDatabaseTransaction(ref result);
                    extLan = FindElement<IConnection>(cloudAddress);
                    // The address built from the new name is used only to detect a clash with
                    // another connection.
                    Address extLanAddress = Address.CreateExternalLanAddress(cloudName);

                    if (extLan == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, cloudAddress));
                    }
                    else
                    {
                        cloudAdd = extLan.Address;
                    }

                    // When extLan is null result already failed, so the short-circuit keeps extLan
                    // from being dereferenced.
                    if (result.Success && extLan.ConnectionType != NCDefinitions.ConnectionTypes.ExternalLan)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.externalLanNotFound, cloudAddress));
                    }

                    if (result.Success)
                    {
                        CheckUserRights(cookie, extLan, ref result);
                    }

                    if (result.Success)
                    {
                        IConnection tmpExtLan = FindElement<IConnection>(extLanAddress);
                        // Finding the same object under the new name is allowed. For example,
                        // renaming cloud A to A finds A itself and passes, while renaming A to B
                        // when another cloud is named B adds externalLanAlreadyExists.
                        if ((tmpExtLan != null) && (tmpExtLan != extLan))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.externalLanAlreadyExists, cloudName));
                        }
                    }

                    if (result.Success)
                    {
                        // FindElements gives all requested ports or none; an unknown address
                        // leaves result failed, so neither the rights check nor SetPortList runs.
                        var ports = FindElements<INCPort>(connectedPorts, ref result);
                        if (result.Success)
                        {
                            CheckUserRights(cookie, ports.ToArray(), ref result);
                        }
                        if (result.Success)
                        {
                            // The port list is replaced only for the concrete ExternalLan class;
                            // other IConnection implementations keep their ports, while the name
                            // change below still applies.
                            var externalLan = extLan as ExternalLan;
                            if (externalLan != null)
                            {
                                externalLan.SetPortList(ports, ref result);
                            }
                        }
                    }

                    if (result.Success)
                    {
                        // The name is changed in memory before the record is written.
                        extLan.ConnectionName = cloudName;
                    }

                    if (result.Success && extLan != null)
                    {
                        extLan.Serialize(database, transactionId, ref result);
                    }

                    if (result.Success)
                    {
                        committed = true;
                        // Re-reads the address after the rename; cloudAdd already held the found
                        // element's address from the lookup above.
                        cloudAdd = extLan.Address;
                    }

                    if (result.Success)
                    {
                        // The log event is written only on success and while the lock is still
                        // held.
                        LogHelper.AddLogEvent(cookie, LogEventCode.NCModifyExternalLan, cloudAddress);
                    }
                }
                catch (Exception excep)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
                finally
                {
                    CloseDatabaseTransaction(transactionId, committed, ref result);
                    EndNotifications(committed);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: ModifyExternalLan({0}): result = {1} (time in method: {2})", new object[] { cloudName, result, watch.ElapsedMilliseconds });
            // Returns null when no connection was found at cloudAddress, and otherwise the found
            // element's address, even if a later step failed.
            return cloudAdd;
        }

        /// <summary>
        /// Checks whether the connection at cloudAddress could take the given ports, without
        /// opening a transaction or changing anything. The connection must exist, the caller needs
        /// rights on it, and every port must resolve before CheckModification runs. Returns true
        /// only when CheckModification leaves result successful.
        /// </summary>
        public override bool CanModifyConnection(Address cloudAddress, string cloudName, ICollection<Address> connectedPorts, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CanModifyConnection({0})", cloudAddress);
            Stopwatch watch = Stopwatch.StartNew();
            result = MethodResult.OK;
            // Stays an empty string when the connection is not found; it is passed to the log
            // event below in every case.
            string cloudType = string.Empty;
            bool canModifyCloud = false;

            lock (this)
            {
                try
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Can Modify Cloud {0}", cloudAddress);
                    IConnection extLan = FindElement<IConnection>(cloudAddress);

                    if (extLan == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, cloudAddress));
                    }
                    else
                    {
                        // The connection type is read as soon as the element is found, so the log
                        // event records it even if a later check fails.
                        cloudType = extLan.ConnectionType.ToString();
                        if (result.Success)
                        {
                            CheckUserRights(cookie, extLan, ref result);
                        }

                        if (result.Success)
                        {
                            var ports = FindElements<INCPort>(connectedPorts, ref result);

                            if (result.Success)
                            {
                                extLan.CheckModification(ports, ref result);
                                // Only this point can set the return value to true; every earlier
                                // failure leaves it false.
                                canModifyCloud = result.Success;
                            }
                        }
                    }
                }
                catch (Exception excep)
                {
                    // After an exception canModifyCloud keeps the value it had, and result carries
                    // unknownException.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, excep.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: CanModifyConnection({0}): result = {1} (time in method: {2})", cloudAddress, result, watch.ElapsedMilliseconds);
            LogHelper.AddLogEvent(cookie, LogEventCode.NC_CouldCloudBeModified, cloudAddress, cloudType);

            return canModifyCloud;
        }

        /// <summary>
        /// Resolves every address in addressList to an element of type U, all or nothing. On the
        /// first address with no element the list is cleared and a connectionNotFound error is
        /// added, whatever U is, and the remaining addresses are not looked up. For example, [p1,
        /// p2 missing, p3] returns an empty list with one error for p2. A null addressList throws.
        /// </summary>
        protected List<U> FindElements<U>(ICollection<Address> addressList, ref MethodResult result) where U : class, IElementNc
        {
            List<U> list = new List<U>();

            foreach (Address address in addressList)
            {
                U element = FindElement<U>(address);
                if (element != null)
                {
                    list.Add(element);
                }
                else
                {
                    list.Clear();
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, address.ToString()));
                    break;
                }
            }
            return list;
        }
    }
}
