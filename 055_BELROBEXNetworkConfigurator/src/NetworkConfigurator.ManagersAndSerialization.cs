/*
 * Keeps the configurator's lookups over links, ports, wizards and the remote element managers and
 * network monitors, and drives writing changed elements to the configuration database. Element
 * managers and network monitors are read from the configuration database at discovery, pinged
 * until they answer, and kept in id-keyed dictionaries that the lookup methods search. Elements
 * queued through AddNonSerializedElement wait in elementsToSerialize. SerializeElements opens a
 * database transaction and writes the given elements, then FixElementsThatNeedSerialization writes
 * the queued ones and the dirty protocols, connections, virtual LANs and services before the
 * transaction is closed with the outcome. Switch, backend and virtual port lists are filled lazily
 * from NodeList and cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading;
//
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.UserFeedback;
//
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.SharedResourceManager;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// The NetworkConfigurator
    /// </summary>
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        /// <summary>
        /// Create and returns the LinkFactory
        /// </summary>
        public ILinkFactory LinkFactory
        {
            get
            {
                // The factory is built on the first read and the same instance is returned on
                // every later read.
                if (linkFactory == null)
                {
                    linkFactory = new LinkFactory();
                }
                return linkFactory;
            }
        }

        /// <summary>
        /// Finds a protocol based on its guid.
        /// </summary>
        /// <returns></returns>
        private NCProtocol FindProtocol(Guid requestedGuid)
        {
            NCProtocol ret = null;

            // Scans the dictionary values and compares each protocol's Guid instead of looking up
            // by key, so the cost grows with the number of protocols; the first match wins and
            // null is returned when none matches.
            foreach (NCProtocol myGuid in ProtocolDictionary.Values)
            {
                if (myGuid.Guid.Equals(requestedGuid))
                {
                    ret = myGuid;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the list of links.
        /// </summary>
        public List<ILink> Links
        {
            // Returns a new list each time, so callers can iterate or change it without touching
            // linkList; the ILink objects in it are the same instances.
            get { return new List<ILink>(linkList); }
        }

        /// <summary>
        /// Returns the list of WAN links.
        /// </summary>
        public List<IWanLink> WanLinks
        {
            // Built from a fresh Links copy on every read, keeping only links that implement
            // IWanLink, in linkList order.
            get { return Links.Where(link => link is IWanLink).Cast<IWanLink>().ToList(); }
        }

        /// <summary>
        /// Tries to find the link with the specified link address. If not found, null is returned.
        /// </summary>
        /// <param name="linkAddress"></param>
        /// <returns></returns>
        public ILink FindLink(LinkAddress linkAddress)
        {
            // First tries to resolve both endpoints to front ports; the link is accepted only when
            // both ports point to the same MyLink object.
            if (linkAddress != null && linkAddress.FirstEndPoint != null && linkAddress.SecondEndPoint != null)
            {
                // One MethodResult is shared by both lookups, so a failure on either endpoint
                // makes result.Success false and control falls through to the lookup by name.
                MethodResult result = new MethodResult();
                IFrontPort firstPort = RootNetworkElement.GetElement<IFrontPort>(linkAddress.FirstEndPoint, ref result);
                IFrontPort secondPort = RootNetworkElement.GetElement<IFrontPort>(linkAddress.SecondEndPoint, ref result);
                // When both ports have no link, MyLink is null on both, the comparison holds and
                // null is returned without trying the lookup by name.
                if (result.Success && firstPort != null && secondPort != null && firstPort.MyLink == secondPort.MyLink)
                {
                    return firstPort.MyLink;
                }
            }

            // default to lookup by name in list
            if (linkAddress != null && !String.IsNullOrEmpty(linkAddress.Name))
            {
                foreach (ILink link in Links)
                {
                    if (link.LinkAddress.Name.Equals(linkAddress.Name))
                    {
                        return link;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects all Tunnel IDs that are already in use.
        /// </summary>
        /// <returns></returns>
        public List<int> UsedTunnelIds
        {
            get
            {
                // Flattens every LSP of every WAN link into its TunnelID; the list is not
                // de-duplicated, so an LSP reached through two WAN links contributes its id twice.
                return WanLinks.SelectMany(link => link.LSPs).Select(lsp => lsp.TunnelID).ToList();
            }
        }

        /// <summary>
        /// Collects all MPLS Labels that are already in use.
        /// </summary>
        /// <returns></returns>
        public List<int> UsedMplsLabels
        {
            get
            {
                // Labels are gathered from two sources, LSP hops and pseudo-wires, into one list
                // that is not de-duplicated.
                List<int> ret = new List<int>();
                // Each LSP of a WAN link is mapped to its LSPLink for that particular link, and
                // both its forward and reverse labels are recorded; for example two WAN links with
                // one LSP each add four labels here.
                foreach (LSPLink lspLink in WanLinks.SelectMany(link => link.LSPs.Select(lsp => lsp.FindLspLink(link))))
                {
                    ret.Add(lspLink.ForwardLabel);
                    ret.Add(lspLink.ReverseLabel);
                }

                // Every pseudo-wire of every LSP on a WAN link adds its local and its remote
                // label, so a label used on both sides appears twice in the list.
                foreach (IPseudoWire pw in WanLinks.SelectMany(link => link.LSPs).SelectMany(x => x.PseudoWires))
                {
                    ret.Add(pw.LocalLabel);
                    ret.Add(pw.RemoteLabel);
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the network configurator verifier
        /// </summary>
        internal IVerification Verification
        {
            // Asks the IoC container for a verifier on each read, passing this configurator under
            // the parameter name "nc" so the verifier can walk this network.
            get { return IoContainer.Container.GetInstanceOf<IVerification>(
                new Dictionary<string, object>{ { "nc", this } }); }
        }

        /// <summary>
        /// Will verify the entire nc tree.
        /// </summary>
        /// <param name="result"></param>
        public void PerformNetworkVerification(ref MethodResult result)
        {
            // An empty list means the verifier checks only the existing tree, with no new elements
            // to add to the check.
            PerformNetworkVerification(new List<IElementNc>(), ref result);
        }

        public List<INCPort> AllSwitchPorts
        {
            get
            {
                // The cache counts as unloaded while it is empty, so when the network has no
                // switch ports all three port lists are rebuilt on every read.
                if (!allSwitchPorts.Any())
                {
                    LoadAllSwitchPorts();
                }

                return allSwitchPorts;
            }
        }

        private void LoadAllSwitchPorts()
        {
            // One pass refreshes all three caches together; backend ports are taken from the
            // switch ports, so a backend port that is not a switch port is never listed.
            allSwitchPorts = NodeList.SelectMany(n => n.PortList.Where(p => p.IsSwitchPort)).ToList();
            allBackendSwitchPorts = allSwitchPorts.Where(p => p.IsBackEndPort).ToList();
            allVirtualPorts = NodeList.SelectMany(n => n.PortList.Where(p => p.IsVirtualPort)).ToList();
        }

        public List<INCPort> AllBackendSwitchPorts
        {
            get
            {
                // Same empty-means-unloaded rule as AllSwitchPorts; a reload here also replaces
                // the switch and virtual port caches.
                if (!allBackendSwitchPorts.Any())
                {
                    LoadAllSwitchPorts();
                }

                return allBackendSwitchPorts;
            }
        }

        public List<INCPort> AllVirtualPorts
        {
            get
            {
                // Same empty-means-unloaded rule; a network without virtual ports reloads all
                // three lists on every read.
                if (!allVirtualPorts.Any())
                {
                    LoadAllSwitchPorts();
                }

                return allVirtualPorts;
            }
        }

        /// <summary>
        /// Will verify the entire nc tree.
        /// </summary>
        /// <param name="newElements"></param>
        /// <param name="result"></param>
        public void PerformNetworkVerification(IEnumerable<IElementNc> newElements,
                                               ref MethodResult result)
        {
            // The verifier is read once into a local so the whole check runs on the same instance.
            IVerification verification = Verification;
            verification.VerifyNetwork(newElements, ref result);
        }

        /// <summary>
        /// Verifies the network again for elements a wizard changed (a node group conflict among
        /// others); what the verification finds is logged, the change itself stands.
        /// </summary>
        public void ElementsChanged(IEnumerable<IElementNc> elements)
        {
            // Starts from OK so only the verification's own findings can make it fail; a failure
            // is only logged as a warning, nothing is thrown and the changed elements are left as
            // they are.
            MethodResult result = MethodResult.OK;
            PerformNetworkVerification(elements, ref result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Network verification after changing elements: {0}", result);
            }
        }

        /// <summary>
        /// Returns a SharedResouceManager
        /// </summary>
        public ISharedResourceManager SharedResourceManager
        {
            get
            {
                // Created on the first read and reused afterwards, like LinkFactory.
                if (sharedResourceMgr == null)
                {
                    sharedResourceMgr = new SharedResourceManager.SharedResourceManager();
                }

                return sharedResourceMgr;
            }
        }

        public void ValidateSharedResources(IElementNc elementToAdd, ref MethodResult result)
        {
            // Nothing is checked until started is set; before that the call returns with result
            // untouched. The queued, not yet written elements are passed along so pending
            // additions count toward shared resource usage.
            if (started)
            {
                SharedResourceManager.CheckSharedResourceUsage(this, elementToAdd, elementsToSerialize.ToList(false), ref result);
            }
        }

        #region SerializationHandling

        private void AddNonSerializedElement(IElementNc element)
        {
            // The element waits here until the next FixElementsThatNeedSerialization writes it
            // and, when it is new, adds it to the model.
            elementsToSerialize.Add(element);
        }

        /// <summary>
        /// Performs the final serialization after verification.
        /// </summary>
        /// <param name="transactionID"></param>
        /// <param name="result"></param>
        public void FixElementsThatNeedSerialization(Int32 transactionID, ref MethodResult result)
        {
            foreach (IElementNc element in elementsToSerialize)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} (measured = {1}) needs serialization!", element.Address, element.IsMeasured());
                // Whether the element is new is decided before writing it: an element queued by a
                // wizard but not yet in the tree is written and then added through AddElement,
                // while one already found by its address is only written.
                bool create = FindElement<IElementNc>(element.Address) == null;
                element.Serialize(database, transactionID, ref result);
                if (result.Success && create)
                {
                    AddElement(element, ref result);
                }
                // Stops at the first failure and leaves the later queued elements unwritten; the
                // queue is still cleared at the end of the method.
                if (!result.Success)
                {
                    break;
                }
            }

            // Dirty protocols, connections, virtual LANs and services are written only when every
            // queued element succeeded, in that fixed order, and a failure ends the loop it
            // happens in.
            if (result.Success)
            {
                foreach (INCProtocol protocol in ProtocolList)
                {
                    if (protocol.Dirty)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} (measured = {1}) needs serialization!", protocol, protocol.IsMeasured);
                        protocol.Serialize(database, transactionID, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }

                foreach (IConnection service in ConnectionList)
                {
                    if (service.Dirty)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} (measured = {1}) needs serialization!", service.Address, service.IsMeasured());
                        service.Serialize(database, transactionID, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }

                foreach (IVirtualLan service in VirtualLanList)
                {
                    if (service.Dirty)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} (measured = {1}) needs serialization!", service.Address, service.IsMeasured);
                        service.Serialize(database, transactionID, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }

                foreach (IService service in ServiceList)
                {
                    if (service.Dirty)
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} (measured = {1}) needs serialization!", service.Address, service.IsMeasured);
                        service.Serialize(database, transactionID, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }

            // The queue is emptied and previousDirtyElements replaced whether or not writing
            // succeeded, so elements from a failed run are not written again by the next call.
            elementsToSerialize.Clear();
            previousDirtyElements = new Dictionary<Address, IElementNc>();
        }

        /// <summary>
        /// Reloads from the database every connection, virtual LAN and protocol that is dirty now
        /// or was recorded in previousDirtyElements, replacing their in-memory state with the
        /// stored one.
        /// </summary>
        public void ReloadPreviouslyDirtyElements(ref MethodResult result)
        {
            // A separate result keeps the caller's result from being reset; only the error codes
            // of a failing group are appended to it, and that failure stops the group, not the
            // ones after it.
            MethodResult reloadResult = new MethodResult();
            foreach (IConnection connection in ConnectionList)
            {
                if (connection.Dirty || previousDirtyElements.ContainsKey(connection.Address))
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} needs serialization!", connection.Address);
                    connection.Deserialize(database, ref reloadResult);
                    if (!reloadResult.Success)
                    {
                        result.AddErrorCodes(reloadResult);
                        break;
                    }
                }
            }

            // Cleared between groups so an error from the connections does not stop the virtual
            // LAN reload at its first element.
            reloadResult.Clear();
            foreach (IVirtualLan virtualLan in VirtualLanList)
            {
                if (virtualLan.Dirty || previousDirtyElements.ContainsKey(virtualLan.Address))
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} needs serialization!", virtualLan.Address);
                    virtualLan.Deserialize(database, ref reloadResult);
                    if (!reloadResult.Success)
                    {
                        result.AddErrorCodes(reloadResult);
                        break;
                    }
                }
            }

            reloadResult.Clear();
            foreach (INCProtocol protocol in ProtocolList)
            {
                if (protocol.Dirty || previousDirtyElements.ContainsKey(protocol.Address))
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> {0} needs serialization!", protocol);
                    protocol.Deserialize(database, ref reloadResult);
                    if (!reloadResult.Success)
                    {
                        result.AddErrorCodes(reloadResult);
                        break;
                    }
                }
            }

            // Emptied after the reload so these elements are not reloaded again unless they become
            // dirty.
            previousDirtyElements.Clear();
        }

        /// <summary>
        /// Serializes the provided elements and all elements that need serialization to the database.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="result"></param>
        private void SerializeElements(IEnumerable<IElementNc> elements, ref MethodResult result)
        {
            // start database transaction
            int transactionId = CreateDatabaseTransaction(ref result);

            // When no transaction could be opened nothing is written and no close is attempted.
            if (result.Success)
            {
                try
                {
                    // The given elements are written first in enumeration order, then the queued
                    // and dirty ones, all under the same transaction id.
                    foreach (IElementNc element in elements)
                    {
                        element.Serialize(Database, transactionId, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }

                    if (result.Success)
                    {
                        FixElementsThatNeedSerialization(transactionId, ref result);
                    }
                }
                finally // Whether or not the modification succeeded... Roll back if it failed
                {
                    // The close outcome goes to its own result so the caller's result reflects
                    // only the writes; an error while closing is not passed to the caller.
                    MethodResult closeResult = new MethodResult();
                    this.CloseDatabaseTransaction(transactionId, result.Success, ref closeResult);
                }
            }
        }

        #endregion SerializationHandling

        #region ElementManagerHandling

        private void DiscoverElementManagers()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Known element managers: ");
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");

            // Starts from OK so the component list is read only when the database call succeeds.
            MethodResult result = MethodResult.OK;
            var db = new ConfigDbAccess();
            ICollection<Belrobex_Component> configuredElementManagers = null;
            db.GetConfiguredElementManagers(ref configuredElementManagers, ref result);
            if (result.Success)
            {
                foreach (Belrobex_Component elementManagerComponent in configuredElementManagers)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information,
                                           "ElementManager {0} configured with WCF endpoint {1}",
                                           elementManagerComponent.Comp_Name,
                                           elementManagerComponent.Comp_WCF_ClientEndPointName);

                    // A WCF client is created for each configured component from its client
                    // endpoint name.
                    WCFElementManagerClient em = new WCFElementManagerClient(elementManagerComponent.Comp_WCF_ClientEndPointName);

                    // Components named "UnittestEM" are registered without being pinged, given the
                    // model callback or subscribed.
                    if (!elementManagerComponent.Comp_Name.Equals("UnittestEM"))
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information,"Connecting element manager {0}.", elementManagerComponent.Comp_Name);
                        
                        // Discovery blocks until the ping succeeds, retrying every 50 ms with no
                        // retry limit, so it waits as long as an element manager does not answer.
                        do
                        {
                            em.Ping(guid, out result);
                            System.Threading.Thread.Sleep(50);
                        } while (!result.Success);

                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information,"Connected element manager {0}.", elementManagerComponent.Comp_Name);

                        // Once the element manager answers, it gets the root element and the
                        // element factory for its callbacks, and is then subscribed to all changes
                        // on all nodes.
                        em.InitializeSynchronousModelCallback(root, networkElementFactory);
                        // subscribe all events
                        em.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.AllChanges, false, new Cookie(), out result);
                    }
                    
                    // The client is stored under its component id and every element manager,
                    // including a "UnittestEM" one, is also registered with the feedback manager.
                    elementManagersById.Add(elementManagerComponent.Comp_Id, em);
                    
                    // Register with FeedbackService
                    feedbackManager.SubscribeElementManager(em);
                }
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");
        }

        public void StubElementManagers(Dictionary<int, IWCFElementManager> elementManagers)
        {
            // Drops the discovered element managers and takes the given ones under the same ids;
            // the source is a dictionary, so its keys are unique.
            this.elementManagersById.Clear();
            foreach (int key in elementManagers.Keys)
            {
                this.elementManagersById.Add(key, elementManagers[key]);
            }
        }

        /// <summary>
        /// Returns the communication entities for all element managers.
        /// </summary>
        internal List<IWCFElementManager> ElementManagers
        {
            // Returns a copy of the values, so callers cannot change the registry through the
            // list.
            get { return new List<IWCFElementManager>(elementManagersById.Values); }
        }

        /// <summary>
        /// Returns the element manager object with the provided id or null if the object is not bound.
        /// </summary>
        /// <param name="elementManagerId"></param>
        /// <returns></returns>
        public IWCFElementManager GetElementManager(int elementManagerId)
        {
            // Unknown ids give null instead of throwing.
            if (elementManagersById.ContainsKey(elementManagerId))
                return elementManagersById[elementManagerId];
            return null;
        }

        /// <summary>
        /// Returns the identifier of the specified element manager.
        /// </summary>
        /// <param name="elementManager"></param>
        /// <returns></returns>
        public int GetElementManagerId(IWCFElementManager elementManager)
        {
            // -1 means not found; the search is linear and compares by reference, so only the very
            // client instance stored here matches.
            int ret = -1;
            foreach (KeyValuePair<int, IWCFElementManager> kvp in elementManagersById)
            {
                if (kvp.Value == elementManager)
                {
                    ret = kvp.Key;
                    break;
                }
            }

            return ret;
        }

        public bool ReadDumpDDMIB { get; set; }
        #endregion ElementManagerHandling

        #region NetworkMonitorHandling

        private void DiscoverNetworkMonitors()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Known network monitors: ");
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");

            // Starts from OK so the component list is read only when the database call succeeds.
            MethodResult result = MethodResult.OK;
            var db = new ConfigDbAccess();
            ICollection<Belrobex_Component> configuredNetworkMonitors = null;
            db.GetConfiguredNetworkMonitors(ref configuredNetworkMonitors, ref result);
            if (result.Success)
            {
                foreach (Belrobex_Component networkMonitorComponent in configuredNetworkMonitors)
                {

                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information,
                                           "NetworkMonitor {0} configured with WCF endpoint {1}",
                                           networkMonitorComponent.Comp_Name,
                                           networkMonitorComponent.Comp_WCF_ClientEndPointName);

                    WCFNetworkMonitorClient networkMonitor = new WCFNetworkMonitorClient(networkMonitorComponent.Comp_WCF_ClientEndPointName);

                    if (!networkMonitorComponent.Comp_Name.Equals("UnittestEM"))
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Connecting network monitor {0}.", networkMonitorComponent.Comp_Name);

                        // Same unlimited 50 ms retry as for element managers, but two single-error
                        // answers are taken as success.
                        do
                        {

                            networkMonitor.Ping(guid, out result);
                            // A ping whose only error is the WCF interface mismatch counts as a
                            // successful connection.
                            if (1 == result.Errors.Count && result.HasError(ErrorCode.ErrorDomain.Wcf,
                                                                            (int)WCFErrorCode.RemotedInterfaceMismatch))
                            {
                                // mismatch is OK. Method returns eventually.
                                result = MethodResult.OK;
                            }
                            // A started monitor deserializes once told that this configurator has
                            // started (NetworkConfiguratorStarted, after this constructor): it is up.
                            if (1 == result.Errors.Count && result.HasError(ErrorCode.ErrorDomain.NodeManager,
                                                                            (int)NMErrorCode.networkMonitorNotFullyDeserialized))
                            {
                                result = MethodResult.OK;
                            }

                            // The pause runs after a successful ping too, so each monitor adds at
                            // least 50 ms to discovery.
                            System.Threading.Thread.Sleep(50);
                        } while (!result.Success);


                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Connected network monitor {0}.", networkMonitorComponent.Comp_Name);
                    }
                    // Unlike element managers, network monitors are not subscribed here and are
                    // not registered with the feedback manager.
                    networkMonitorsById.Add(networkMonitorComponent.Comp_Id, networkMonitor);
                }
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");
        }

        public void StubNetworkMonitors(Dictionary<int, IWCFNetworkMonitor> networkMonitors)
        {
            // Drops the discovered monitors and takes the given ones under the same ids.
            networkMonitorsById.Clear();
            foreach (int key in networkMonitors.Keys)
            {
                networkMonitorsById.Add(key, networkMonitors[key]);
            }
        }

        /// <summary>
        /// Returns the communication entities for all network monitors.
        /// </summary>
        public List<IWCFNetworkMonitor> NetworkMonitors
        {
            // Returns a copy of the values, so callers cannot change the registry through the
            // list.
            get { return new List<IWCFNetworkMonitor>(networkMonitorsById.Values); }
        }

        /// <summary>
        /// Finds a networkMonitor
        /// </summary>
        /// <value></value>
        public IWCFNetworkMonitor NetworkMonitor
        {
            get
            {
                // Returns whichever monitor the dictionary enumerates first, or null when none is
                // registered.
                if (0 < networkMonitorsById.Count)
                {
                    return networkMonitorsById.First().Value;
                }

                return null;
            }
        }

        /// <summary>
        /// Finds the Group Manager
        /// </summary>
        /// <value>The group manager.</value>
        public IWCFNetworkMonitor GroupManager
        {
            // just return NetworkMonitor for now... We don't known how 
            // we're going to use it differently yet...
            get
            {
                // Gives the same object as NetworkMonitor, including null when no monitor is
                // registered.
                return this.NetworkMonitor; 
            }
        }

        /// <summary>
        /// Finds the Link Manager
        /// </summary>
        /// <value>The link manager.</value>
        public IWCFNetworkMonitor LinkManager
        {
            // just return NetworkMonitor for now... We don't known how 
            // we're going to use it differently yet...
            get
            {
                // Gives the same object as NetworkMonitor and GroupManager.
                return this.NetworkMonitor;
            }
        }
        
        /// <summary>
        /// Returns the network monitor object with the provided id or null if the object is not bound.
        /// </summary>
        /// <param name="networkMonitorId"></param>
        /// <returns></returns>
        public IWCFNetworkMonitor GetNetworkMonitor(int networkMonitorId)
        {
            // Unknown ids give null instead of throwing.
            if (networkMonitorsById.ContainsKey(networkMonitorId))
            {
                return networkMonitorsById[networkMonitorId];
            }
            return null;
        }


        /// <summary>
        /// Returns the identifier of the specified network monitor.
        /// </summary>
        /// <param name="networkMonitor"></param>
        /// <returns></returns>
        public int GetNetworkMonitorId(IWCFNetworkMonitor networkMonitor)
        {
            // -1 means not found; the linear search compares by reference, so only the stored
            // client instance matches.
            int ret = -1;
            foreach (KeyValuePair<int, IWCFNetworkMonitor> kvp in networkMonitorsById)
            {
                if (kvp.Value == networkMonitor)
                {
                    ret = kvp.Key;
                    break;
                }
            }

            return ret;
        }

        #endregion NetworkMonitorHandling

        #region Wizards

        private void AddWizard(WizardBase wizard)
        {
            // Wizards are keyed by WizardName, which FindWizard later matches against the
            // WizardType of the incoming data.
            wizardList.Add(wizard.WizardName, wizard);
            IServiceWizard serviceWizard = wizard as IServiceWizard;
            if (null != serviceWizard)
            {
                // Each service wizard registers its own service type and handler with
                // ServiceFactory.
                ServiceFactory.AddServiceType(serviceWizard.ServiceType, serviceWizard.ServiceTypeHandler);          

                // The first service wizard added is also stored under the name "ServiceWizard",
                // and only then are the Raps service types registered; later service wizards skip
                // this block.
                if (!wizardList.ContainsKey("ServiceWizard"))
                {
                    wizardList.Add("ServiceWizard", wizard);

                    ServiceFactory.AddServiceType(typeof(ServiceRaps), typeof(ServiceTypeRaps));
                }
            }
        }

        internal WizardBase FindWizard(WCFWizardData wizardData)
        {
            WizardBase ret = null;

            // Null comes back when no wizard is registered under the requested type.
            if (wizardList.ContainsKey(wizardData.WizardType))
            {
                ret = wizardList[wizardData.WizardType];
            }

            return ret;
        }

        /// <summary>
        /// Returns the list of service wizards
        /// </summary>
        public List<String> ServiceWizards
        {
            get
            {
                var ret = new List<String>();
                foreach (var pair in wizardList)
                {
                    // The "ServiceWizard" entry is skipped, so the wizard stored under it is
                    // listed once, under its own name.
                    if (pair.Value is IServiceWizard && !pair.Key.Equals("ServiceWizard"))
                    {
                        ret.Add(pair.Key);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the list of property wizards
        /// </summary>
        public List<String> PropertyWizards
        {
            get
            {
                var ret = new List<String>();
                foreach (var pair in wizardList)
                {
                    IPropertyWizard w = pair.Value as IPropertyWizard;
                    // Only property wizards that set ShowAsPropertyWizardInGui are listed; others
                    // stay reachable through FindWizard.
                    if (w != null && w.ShowAsPropertyWizardInGui)
                    {
                        ret.Add(pair.Key);
                    }
                }

                return ret;
            }
        }

        #endregion Wizards
    }
}
