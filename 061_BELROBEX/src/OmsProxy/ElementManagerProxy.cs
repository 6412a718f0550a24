/*
 * Mirrors the nodes of an external OMS into a local element model held in root, and keeps the
 * configuration database, the license manager and subscribed clients in step with it. The
 * constructor passes this object to the OMS for its notifications, connects the inventory and
 * license managers, reloads the stored model from the database, starts a worker thread and then
 * runs a first SyncWithOms. The OMS callback methods only put data on five concurrent queues. The
 * worker thread Run drains those queues in a fixed order and applies each change through
 * AddNodeAndInitialize, DeleteNode or direct state updates. CheckWCFConnections counts
 * consistencyPoll down and runs a full resync when it reaches zero; an element-added notification
 * forces the count to zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;

using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.ElementProxy.DefaultElementManager;
using BELROBEX.IocContainer;
using BELROBEX.UserFeedback;
using ConnectionState = BELROBEX.ElementManager.ConnectionState;

namespace BELROBEX.OmsProxy {
   /// <summary>
   /// Implements the element manager operations on top of an OMS connection. ConnectNodes,
   /// DisconnectNodes, the property subscriptions and SetNetworkSecurityParameters return an empty
   /// result and do nothing.
   /// </summary>
   public class ElementManagerProxy : DefaultElementManager, IDisposable {
      /// <summary>
      /// This proxy's number. It is passed to MakeUnique for each address taken from the OMS, set
      /// as Number on node addresses, and used as the element manager id when elements are loaded
      /// and created.
      /// </summary>
      private int id;
      /// <summary>
      /// Used only as the first part of node display names; see FormatNodeName.
      /// </summary>
      private int omsId;
      /// <summary>
      /// Counts CheckWCFConnections calls until the next full resync. It starts at
      /// ConsistencyPollInterval and is reset to it after each resync. The worker thread sets it to
      /// zero whenever it handles an element-added notification.
      /// </summary>
      private int consistencyPoll;
      private IOms oms;
      /// <summary>
      /// Loop flag for Run. ShutdownHandleCallbacksThread sets it and is handed to the thread
      /// manager as the stop delegate; Run clears it again when it starts.
      /// </summary>
      private bool stopThread;
      private const string ThreadName = "Handle OMS Callbacks";
      /// <summary>
      /// One cookie for every OMS subscription and license call this proxy makes.
      /// </summary>
      private Cookie cookie = new Cookie ();
      /// <summary>
      /// Identifies this proxy when it pings the inventory and license managers.
      /// </summary>
      private Guid guid = Guid.NewGuid ();
      /// <summary>
      /// Local model tree. Its direct children are nodes, and ports sit below them. It is also the
      /// lock object in AddNodeAndInitialize.
      /// </summary>
      private INetworkElement root = new NetworkElement ();
      /// <summary>
      /// The callback methods fill these queues on the caller's thread, and only Run dequeues from
      /// them, so OMS notifications never change the model directly.
      /// </summary>
      private ConcurrentQueue<NetworkElementData> addedElements = new ConcurrentQueue<NetworkElementData> ();
      private ConcurrentQueue<Address> deletedElements = new ConcurrentQueue<Address> ();
      private ConcurrentQueue<KeyValuePair<Address, string>> operationalStateChanges = new ConcurrentQueue<KeyValuePair<Address, string>> ();
      private ConcurrentQueue<KeyValuePair<Address, string>> connectionStateChanges = new ConcurrentQueue<KeyValuePair<Address, string>> ();
      private ConcurrentQueue<KeyValuePair<Address, string>> nameChanges = new ConcurrentQueue<KeyValuePair<Address, string>> ();

      /// <summary>
      /// Blocks until the configured managers answer pings. Events are registered first, so changes
      /// that arrive during loading and the first sync are queued. The stored model is loaded
      /// before the sync, so cached nodes can be matched instead of recreated.
      /// </summary>
      public ElementManagerProxy (int id, int omsId, IOms oms) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Constructing ElementManagerProxy with id {0} and Guid {1}.", id, guid);
         this.id = id;
         this.oms = oms;
         this.omsId = omsId;
         // Read once here; each resync in CheckWCFConnections reads the setting again.
         consistencyPoll = ConsistencyPollInterval;

         // Passes this object to the OMS for the five notification kinds that the Oms_Data
         // callbacks below queue.
         oms.OmsElementAddedEvent (this);
         oms.OmsElementDeletedEvent (this);

         oms.OmsNameChangedEvent (this);
         oms.OmsConnectionStateChangedEvent (this);
         oms.OmsOperationalStateChangedEvent (this);

         // Node and port types must be loaded before Deserialize and AddNode create elements
         // through Element.CreateElement.
         RegisteredTypes.LoadAssemblies (TypeDestination.OmsProxyNode);
         RegisteredTypes.LoadAssemblies (TypeDestination.OmsProxyPort);
         InitInventoryManager ();
         InitLicenseManager ();
         // Rebuilds the cached tree from the database before the first sync; SyncWithOms then
         // matches these nodes by address and id.
         Deserialize (Database);
         root.ModelNotifier = new WCFModelNotifier (root);

         // The worker thread starts before the first sync, so items queued during construction are
         // applied alongside or after it.
         StartHandleCallbacksThread ();

         // Initial full sync; later ones are triggered by CheckWCFConnections.
         SyncWithOms ();

      }

      #region Properties
      /// <summary>
      /// Set once by Dispose(bool); any later Dispose call does nothing.
      /// </summary>
      public bool IsDisposed {
         get;
         protected set;
      }

      /// <summary>
      /// Stops the worker thread only when disposing is true, which is the path that Dispose() and
      /// Stop take.
      /// </summary>
      protected virtual void Dispose (bool disposing) {
         if (!IsDisposed) {
            if (disposing) {
               // Kill the notification thread
               StopHandleCallbacksThread ();
            }

            // Marked as disposed
            IsDisposed = true;
         }
      }

      public override void Dispose () {
         Dispose (/*disposing: */true);
      }

      /// <summary>
      /// Pings every 50 ms until the license manager reports success. The loop has no retry limit,
      /// so construction waits here for as long as the license manager does not answer.
      /// </summary>
      private void InitLicenseManager () {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Connecting license manager.");
         MethodResult result;
         do {
            LicenseManager.Ping (guid, out result);
            Thread.Sleep (50);
         } while (!result.Success);

         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Connected license manager.");
      }

      /// <summary>
      /// Acts only when the database names a configured inventory manager. It then creates the
      /// client through the IoC container with that manager's endpoint name and pings every 50 ms
      /// until it succeeds. With none configured, construction continues without one.
      /// </summary>
      private void InitInventoryManager () {
         MethodResult result = new MethodResult ();
         result.Clear ();
         Belrobex_Component inventoryManager = Database.GetConfiguredInventoryManager (ref result);
         if (inventoryManager != null) {
            // Creating the client connection
            IoContainer.Container.GetInstanceOf<IWCFInventoryManager> (new Dictionary<string, object> () { { "endpointName", inventoryManager.Comp_WCF_ClientEndPointName } });

            // ping and create client connection to ElementManager
            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Connecting inventory manager.");

            do {
               InventoryManager.Ping (guid, out result);
               Thread.Sleep (50);
            } while (!result.Success);

            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Connected inventory manager.");
         } else {
            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Information, "No inventory manager configured.");
         }
      }

      /// <summary>
      /// Full reconciliation with the OMS tree, which is shaped root, subnets, nodes. It subscribes
      /// to composition changes on the root and on each subnet, adds or refreshes every OMS node,
      /// then deletes cached nodes whose PresentInOms flag is false. If GetNetworkElements fails,
      /// nothing is changed.
      /// </summary>
      public void SyncWithOms () {
         MethodResult result;
         // Hides the root field: this local holds the OMS tree, while this.root is the local
         // model.
         NetworkElementData root;
         oms.GetNetworkElements (out root, out result);
         if (result.Success) {
            bool containsSubnets = false;

            // Check if the root element actually contains not only the NE's directly, but instead uses subnets (which we're not using)
            // If it does, remove all non-subnet nodes from the tree 
            foreach (NetworkElementData directChild in root.Children) {
               // A direct child that has children of its own counts as a subnet, and one such
               // child is enough to turn on the presence reset below.
               if (directChild.Children.Count != 0) {
                  containsSubnets = true;
                  break;
               }
            }

            // Clears every cached node's presence flag. AddNodeAndInitialize sets it again for
            // nodes the OMS still reports, and the removal pass deletes the rest. Without subnets
            // the flags keep their earlier values, so the removal pass only drops nodes that were
            // already marked absent.
            if (containsSubnets) {
               foreach (INode node in this.root.GetAllChildrenOfType<INode> (true)) {
                  node.PresentInOms = false;
               }
            }

            oms.ChangeSubscription (SubscriptionType.Subscribe, new List<Address> { root.ElementAddress }, NotificationProfile.CompositionChanges, cookie, out result);

            // All child NE's
            foreach (NetworkElementData subnet in root.Children) {
               //re-subscribe to ensure all nodes are subscribed as adding / removing nodes appears to reset the subscription for the entire tree
               oms.ChangeSubscription (SubscriptionType.Subscribe, new List<Address> { subnet.ElementAddress }, NotificationProfile.CompositionChanges, cookie, out result);
               // A subnet's nodes are added only when its subscription succeeded. After the reset
               // above, the cached nodes of a failed subnet stay unmarked and are therefore
               // removed.
               if (result.Success) {
                  foreach (NetworkElementData child in subnet.Children) {
                     AddNodeAndInitialize (subnet, child);
                  }
               }
            }

            result.Clear ();

            // Nodes are collected first and deleted in a second loop, so the tree is not changed
            // while it is being walked.
            List<INode> nodesToRemove = new List<INode> ();
            // Remove nodes no longer present in OMS
            foreach (INode node in this.root.GetAllChildrenOfType<INode> (true)) {
               if (!node.PresentInOms) {
                  nodesToRemove.Add (node);
               }
            }

            foreach (INode node in nodesToRemove) {
               DeleteNode (node);
            }
         }
      }

      /// <summary>
      /// Builds the display name; for example, omsId 3, subnet "North" and node "A1" give "3 -
      /// North - A1".
      /// </summary>
      private string FormatNodeName (string subnetName, string nodeName) {
         return omsId + " - " + subnetName + " - " + nodeName;
      }

      /// <summary>
      /// Creates or refreshes the local node for one OMS node, then loads its live states. It locks
      /// root because both the worker thread and SyncWithOms call it.
      /// </summary>
      private void AddNodeAndInitialize (NetworkElementData subnet, NetworkElementData nodeData) {
         lock (root) {
            string nodeType = nodeData.Type;
            // For example, "ETS-100" becomes "OMS-ETS-100"; other type names pass through
            // unchanged.
            if (nodeType.StartsWith ("ETS-")) {
               nodeType = "OMS-" + nodeType;
            }
            MethodResult result = new MethodResult ();

            // The address combines the OMS id with the display name from FormatNodeName, this
            // proxy's id as Number, and root as the parent.
            Address nodeAddress = new Address ();
            nodeAddress.Id = nodeData.Id;
            nodeAddress.Name = FormatNodeName (subnet.Name, nodeData.Name);
            nodeAddress.Number = id;
            nodeAddress.AddressType = AddressType.NodeAddress;
            nodeAddress.ParentAddress = root.GetElementAddress ();

            nodeAddress.MakeUnique (id);

            // Lookup by address. A success with a different Id means another OMS element holds
            // that address.
            INode node = root.GetElement<INode> (nodeAddress, ref result);

            if (result.Success) {
               if (node.Id == nodeAddress.Id) {
                  // Yeah we already had the node cached, yes!
                  node.PresentInOms = true;
                  if (node.Name != nodeAddress.Name) {
                     // The name is different... better update
                     node.ChangeName (nodeAddress.Name);
                  }
               } else {
                  // Same OMS address but different id
                  DeleteNode (node);
                  // The stale node is removed from the database, the tree and the license before a
                  // new one is created at the same address.
                  node = AddNode (nodeAddress, nodeType, nodeData.Number, root, ref result);
               }
            } else {
               // Clear the fail we had (missing element)
               result.Clear ();
               // Creates the node when no cached node was found.
               node = AddNode (nodeAddress, nodeType, nodeData.Number, root, ref result);
            }

            // Reached for both reused and new nodes. If creation failed, the node gets no subnet,
            // number or states.
            if (result.Success) {
               node.Subnet = subnet.Name;

               node.NodeNumber = nodeData.Number;
               // Per-node subscription to state changes, separate from the composition
               // subscriptions on root and subnets.
               oms.ChangeSubscription (SubscriptionType.Subscribe, new List<Address> { nodeData.ElementAddress }, NotificationProfile.StateChanges, cookie, out result);

               if (result.Success) {
                  string connectionState;
                  oms.GetConnectionState (nodeData.ElementAddress, out connectionState, out result);
                  string alarmState = null;
                  if (result.Success) {
                     oms.GetOperationalState (nodeData.ElementAddress, out alarmState, out result);
                  }

                  // The operational state is read only after the connection-state read succeeds.
                  // Both states are applied together or not at all.
                  if (result.Success) {
                     // Both strings are looked up in the static tables. An OMS value missing from
                     // a table throws KeyNotFoundException here.
                     node.ConnectionState = connectionStateOmsToTXCare [connectionState];
                     node.AlarmState = alarmStateOmsToTXCare [alarmState];
                  }
               }
            }
         }
      }

      /// <summary>
      /// Creates the element, stores it in the database, attaches it under parent and takes a
      /// license for it. Each step runs only if the previous one left result successful. The
      /// element is returned even when a later step failed, so callers must check result.
      /// </summary>
      private INode AddNode (Address address, string type, int nodeNumber, INetworkElement parent, ref MethodResult result) {
         NetworkElementData elementData = new NetworkElementData (address, type);
         INode ne = Element.CreateElement (id, elementData, root, ref result) as INode;
         // If the created element is not an INode, ne is null and none of the following steps run.
         if (result.Success && ne != null) {
            ne.PresentInOms = true;
            // Stored before it is attached, so a failed database write leaves the tree unchanged.
            ne.Serialize (Database, -1, ref result, nodeNumber);
            if (result.Success) {
               parent.AddToChildren (ne, ref result);
               if (result.Success) {
                  MethodResult tempResult;
                  // License failures stay in tempResult and do not fail the add.
                  // StateUpdatesEnabled takes the CheckAndUseLicense answer only after
                  // ConsumeLicense succeeded; otherwise it is not set here.
                  LicenseManager.ConsumeLicense (LicenseType.OtnDevice, ne.GetElementAddress (), true, cookie, out tempResult);
                  if (tempResult.Success) {
                     ne.StateUpdatesEnabled = LicenseManager.CheckAndUseLicense (LicenseType.OtnDevice, ne.GetElementAddress (), cookie, out tempResult);
                  }
                  // Runs only after the node was attached successfully.
                  NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks ();
               }
            }
         }

         return ne;
      }

      /// <summary>
      /// Reverse of AddNode. It releases the license first whatever the outcome, then removes the
      /// node from the database and, only if that worked, from its parent.
      /// </summary>
      private void DeleteNode (INode node) {
         MethodResult result = new MethodResult ();
         MethodResult temp;
         LicenseManager.ReleaseLicense (LicenseType.OtnDevice, node.GetElementAddress (), cookie, out temp);

         node.Unserialize (Database, -1, ref result);
         if (result.Success) {
            node.Parent.RemoveFromChildren (node, ref result);
            if (result.Success) {
               NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks ();
            }
         }
      }

      /// <summary>
      /// Loads this proxy's stored elements and attaches each one to root. Errors are gathered in
      /// result and dbResult is cleared after each failure, so one bad child does not stop the
      /// rest. Both result and any exception are only logged.
      /// </summary>
      private void Deserialize (IConfigDbAccess database) {
         MethodResult result = new MethodResult ();
         MethodResult dbResult = new MethodResult ();
         string server = "";
         string dbName = "";
         database.GetDatabaseinfo (ref server, ref dbName, ref dbResult);
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Deserialize() : server={0} database={1}", server, dbName);

         var sw = Stopwatch.StartNew ();
         try {
            var em = database.GetModelFromNetworkTable (-1, id, ref dbResult);
            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Deserialize GetModelFromNetworkTable, result: {0}", dbResult.Errors.ToCommaSeparatedString ());
            if (dbResult.Success && em != null) {
               var emChildren = em.GetChildren<NetworkElement> (ref dbResult);
               Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Deserialize children count {0}, result: {1}", emChildren.Count, dbResult.Errors.ToCommaSeparatedString ());
               if (dbResult.Success) {
                  foreach (var child in emChildren) {
                     var element = Element.CreateElement (id, child.GetNetworkElementData (false), root, ref dbResult);
                     if (dbResult.Success) {
                        Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Deserialize CreateElement : element={0}, {1}", element, element.GetElementAddress ());
                        element.Deserialize (database, ref dbResult, child);
                        if (!dbResult.Success) {
                           result.AddErrorCode (dbResult.Errors);
                           dbResult.Clear ();
                        }

						// For nodes, the element's Number becomes NodeNumber and its ComponentId
						// becomes Number. Unlike AddNode, no ConsumeLicense call is made; only
						// CheckAndUseLicense sets StateUpdatesEnabled.
						if(element.AddressType == AddressType.NodeAddress) {
						  var node = element as INode;
						  if(node != null) {
							  node.NodeNumber = element.Number;
							  node.Number = element.ComponentId;
							  MethodResult tempResult;
							  node.StateUpdatesEnabled = LicenseManager.CheckAndUseLicense (LicenseType.OtnDevice, node.GetElementAddress (), cookie, out tempResult);
						  }
						}

						// Attached even when element.Deserialize reported errors, because dbResult
						// was cleared above.
						root.AddToChildren (element, ref dbResult);
                        if (!dbResult.Success) {
                           result.AddErrorCode (dbResult.Errors);
                           dbResult.Clear ();
                        }
                     } else {
                        result.AddErrorCode (dbResult.Errors);
                        dbResult.Clear ();
                     }
                  }
               } else {
                  result.AddErrorCode (dbResult.Errors);
                  dbResult.Clear ();
               }
            } else {
               result.AddErrorCode (dbResult.Errors);
               dbResult.Clear ();
            }
         } catch (Exception e) {
            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Information, "Exception while deserializing EM from database: {0}", e.ToString ());
         }

         sw.Stop ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Deserialize finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
      }
      #endregion

      #region OIMCallbacks
      /// <summary>
      /// Runs on the notifier's thread. The address goes through MakeUnique(id), as node addresses
      /// do in AddNodeAndInitialize, and the pair is queued for Run.
      /// </summary>
      public void Oms_DataOmsOperationalStateChangedEvent (Address address, string value) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Operational State Changed {0} : {1}", address, value);
         // Queue this command
         operationalStateChanges.Enqueue (new KeyValuePair<Address, string> (address.MakeUnique (id), value));
      }

      public void Oms_DataOmsConnectionStateChangedEvent (Address address, string value) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Connection State Changed {0} : {1}", address, value);
         // Queue this command
         connectionStateChanges.Enqueue (new KeyValuePair<Address, string> (address.MakeUnique (id), value));
      }

      public void Oms_DataOmsNameChangedEvent (Address address, string value) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Name Changed {0} : {1}", address, value);
         // Queue this command
         nameChanges.Enqueue (new KeyValuePair<Address, string> (address.MakeUnique (id), value));
      }

      /// <summary>
      /// Queued for Run, which finds the node by the address Id alone.
      /// </summary>
      public void Oms_DataOmsElementDeletedEvent (Address address) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Element Deleted {0}", address);
         // Queue this command
         deletedElements.Enqueue (address.MakeUnique (id));
      }

      /// <summary>
      /// Payloads are shaped root, subnet, node. The log shows the node address for a payload with
      /// one subnet and one node, the subnet address for one subnet with any other node count, and
      /// the root address otherwise. The payload itself is queued unchanged.
      /// </summary>
      public void Oms_DataOmsElementAddedEvent (NetworkElementData data) {
         if (data.Children.Count == 1) {
            if (data.Children [0].Children.Count == 1) {
               Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Element Added {0}", data.Children [0].Children [0].ElementAddress);
            } else {
               Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Element Added {0}", data.Children [0].ElementAddress);
            }
         } else {
            Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Element Added {0}", data.ElementAddress);
         }

         // Queue this command
         addedElements.Enqueue (data);
      }
      #endregion

      #region Notification thread
      /// <summary>
      /// Stop delegate for ThreadManager. It only sets the flag, so Run finishes its current pass,
      /// including its sleeps, before it exits.
      /// </summary>
      public void ShutdownHandleCallbacksThread () {
         stopThread = true;
      }

      /// <summary>
      /// Registers Run under ThreadName with ShutdownHandleCallbacksThread as its stop delegate,
      /// then starts it. Errors stay in the local result and are not reported.
      /// </summary>
      public void StartHandleCallbacksThread () {
         MethodResult result = new MethodResult ();
         ThreadManager.CreateThread (ThreadName, Run, ShutdownHandleCallbacksThread, 1000, ref result);

         ThreadManager.StartThread (ThreadName, ref result);
      }

      /// <summary>
      /// Stops the thread through ThreadManager by name; Dispose(true) calls it.
      /// </summary>
      public void StopHandleCallbacksThread () {
         MethodResult result = new MethodResult ();
         ThreadManager.StopThread (ThreadName, ref result);
      }

      /// <summary>
      /// Worker loop. Each pass drains the queues in the order added, deleted, connection state,
      /// operational state, name, then sleeps 10 ms. Each item is also followed by a 10 ms sleep,
      /// so a burst of 100 items takes at least one second. Items whose node cannot be found by Id
      /// are dropped.
      /// </summary>
      private void Run () {
         // Cleared here so that a restarted thread loops again after an earlier shutdown.
         stopThread = false;
         MethodResult result = new MethodResult ();
         while (!stopThread) {
            // Handle added elements
            NetworkElementData data;
            while (addedElements.TryDequeue (out data)) {
               result.Clear ();
               // Only payloads with exactly one subnet are handled. A single node below that
               // subnet is added or refreshed; any other node count resubscribes the subnet for
               // composition changes.
               if (data.Children.Count == 1) {                  // Add or change
                  NetworkElementData subnet = data.Children [0];
                  if (subnet.Children.Count == 1) {
                     NetworkElementData node = subnet.Children [0];
                     AddNodeAndInitialize (subnet, node);
                  } else { // Resubscribe
                     oms.ChangeSubscription (SubscriptionType.Subscribe, new List<Address> { subnet.ElementAddress }, NotificationProfile.CompositionChanges, cookie, out result);
                  }
               }

               // Any added-element notification, handled or not, makes the next
               // CheckWCFConnections call run a full resync.
               this.consistencyPoll = 0;

               // Sleep a while, otherwise we do not even get notified
               Thread.Sleep (10);
            }

            // Handle deleted elements
            Address deletedNode;
            while (deletedElements.TryDequeue (out deletedNode)) {
               result.Clear ();
               // Found by Id alone, not by the full address. If no node has that Id, result fails
               // and the item is skipped.
               INode element = root.GetChildById<INode> (deletedNode.Id, ref result);
               if (result.Success) {
                  DeleteNode (element);
               }

               // Sleep a while, otherwise we do not even get notified
               Thread.Sleep (10);
            }

            //Handle connection state changed notifications
            KeyValuePair<Address, string> changedConnectionState;
            while (connectionStateChanges.TryDequeue (out changedConnectionState)) {
               result.Clear ();
               INode changedNode = root.GetChildById<INode> (changedConnectionState.Key.Id, ref result);
               if (result.Success) {
                  // The previous value is kept to detect a return from Unreachable below.
                  ConnectionState.Values previousConnectionState = changedNode.ConnectionState;
                  changedNode.ConnectionState = connectionStateOmsToTXCare [changedConnectionState.Value];

                  // Going unreachable sets every port's link state to Unknown. Coming back from
                  // Unreachable rereads link states from the OMS for ports that have a Link.
                  // Changes between other states leave the ports alone.
                  if (connectionStateOmsToTXCare [changedConnectionState.Value] == ConnectionState.Values.Unreachable) {
                     foreach (IPort port in changedNode.GetAllChildrenOfType<IPort> (true)) {
                        port.LinkState = AlarmStateProperty.Values.Unknown;
                     }
                  } else {
                     if (previousConnectionState == ConnectionState.Values.Unreachable) {
                        //connection back reachable, try to update link states from OMS again
                        foreach (IPort port in changedNode.GetAllChildrenOfType<IPort> (true)) {
                           if (port.Link != null) {
                              string omsLinkState;
                              oms.GetLinkState (port.Link.OmsAddress, out omsLinkState, out result);
                              if (result.Success) {
                                 // Mapped with the network monitor's table. If the read fails,
                                 // that port's link state stays as it was.
                                 port.LinkState = NetworkMonitorProxy.LinkStateOmsToTXCare [omsLinkState];
                              }
                           }
                        }
                     }
                  }


               }

               // Sleep a while, otherwise we do not even get notified
               Thread.Sleep (10);
            }

            //Handle operation state changed notifications
            KeyValuePair<Address, string> changedOperationalState;
            while (operationalStateChanges.TryDequeue (out changedOperationalState)) {
               result.Clear ();
               INode changedNode = root.GetChildById<INode> (changedOperationalState.Key.Id, ref result);
               if (result.Success) {
                  // Uses the same lookup table as AddNodeAndInitialize, so an unmapped OMS value
                  // throws here as well.
                  changedNode.AlarmState = alarmStateOmsToTXCare [changedOperationalState.Value];
               }

               // Sleep a while, otherwise we do not even get notified
               Thread.Sleep (10);
            }

            //Handle name changed notifications
            KeyValuePair<Address, string> changedName;
            while (nameChanges.TryDequeue (out changedName)) {
               result.Clear ();
               INode changedNode = root.GetChildById<INode> (changedName.Key.Id, ref result);
               if (result.Success) {
                  // Rebuilds the display name from omsId and the node's stored Subnet. For
                  // example, a new name "B2" in subnet "North" with omsId 3 becomes "3 - North -
                  // B2".
                  changedNode.ChangeName (FormatNodeName (changedNode.Subnet, changedName.Value));
               }

               // Sleep a while, otherwise we do not even get notified
               Thread.Sleep (10);
            }

            Thread.Sleep (10);
         }
      }
      #endregion

      #region OIM Specific
      /// <summary>
      /// Resolved from the IoC container on every access; InitInventoryManager creates the client
      /// with its endpoint before the constructor pings through this property.
      /// </summary>
      public IWCFInventoryManager InventoryManager {
         get {
            return IoContainer.Container.GetInstanceOf<IWCFInventoryManager> ();
         }
      }

      /// <summary>
      /// Resolved from the IoC container on every access, like the other service properties here.
      /// </summary>
      private IConfigDbAccess Database {
         get {
            return IoContainer.Container.GetInstanceOf<IConfigDbAccess> ();
         }
      }

      public IEMNotificationHandlerStateChanges ElementStateNotificationHandler {
         get {
            return IoContainer.Container.GetInstanceOf<IEMNotificationHandlerStateChanges> ();
         }
      }

      private IRegisteredTypeCollection RegisteredTypes {
         get {
            return IoContainer.Container.GetInstanceOf<IRegisteredTypeCollection> ();
         }
      }

      /// <summary>
      /// Exposes the same tree that the worker thread changes.
      /// </summary>
      public INetworkElement Root {
         get {
            return root;
         }
      }

      private IThreadManager ThreadManager {
         get {
            return IoContainer.Container.GetInstanceOf<IThreadManager> ();
         }
      }
      /// <summary>
      /// Set from outside. CheckWCFConnections syncs it only when it is not null.
      /// </summary>
      public NetworkMonitorProxy NetworkMonitorProxy {
         get;
         set;
      }

      private IAppSettings AppSettings {
         get {
            return IoContainer.Container.GetInstanceOf<IAppSettings> ();
         }
      }

      /// <summary>
      /// Read from app settings on each access; 10 is the default passed to GetSetting.
      /// </summary>
      public int ConsistencyPollInterval {
         get {
            return AppSettings.GetSetting<int> ("ConsistencyPollInterval", 10);
         }
      }
      #endregion

      #region GetFunctions
      /// <summary>
      /// Reads configured and measured values for the element at address. result carries the
      /// configured read's errors when that read failed, otherwise the measured read's result. Both
      /// lists are returned either way, and either can be null when a requested property does not
      /// exist.
      /// </summary>
      public override void GetBothPropertyValues (Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "GetBothPropertyValues({0},{1})", address.ToString (), properties.ToCommaSeparatedString ());

         Stopwatch sw = Stopwatch.StartNew ();
         result = new MethodResult ();
         configuredValues = null;
         measuredValues = null;
         try {
            Element element = root.GetElement<Element> (address, ref result);
            if (result.Success) {
               MethodResult configuredResult = new MethodResult ();
               MethodResult measuredResult = new MethodResult ();

               configuredValues = InternalGetPropertyValues (element, properties, Selection.Configured, ref configuredResult);
               measuredValues = InternalGetPropertyValues (element, properties, Selection.Measured, ref measuredResult);

               if (configuredResult.Success) {
                  result = measuredResult;
               } else {
                  result = configuredResult;
               }
            }
         } catch (Exception e) {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.unknownException, e.ToString ()));
         }

         sw.Stop ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "GetBothPropertyValues finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
      }

      /// <summary>
      /// Accepted with an empty result; no connection is made.
      /// </summary>
      public override void ConnectNodes (List<Address> addresses, Cookie cookie, out MethodResult result) {
         result = new MethodResult ();
      }

      public override void DisconnectNodes (List<Address> addresses, Cookie cookie, out MethodResult result) {
         result = new MethodResult ();
      }
      #endregion

      #region Subscription
      /// <summary>
      /// Only the all-nodes address is accepted; see ChangeSubscription. applyToChildren and cookie
      /// are not used.
      /// </summary>
      public override void Subscribe (Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Subscribe({0},{1})", address, profile);

         Stopwatch sw = Stopwatch.StartNew ();
         result = new MethodResult ();
         try {
            // The call will be forwarded to the right EMProxy
            ChangeSubscription (address, profile, SubscriptionType.Subscribe, ref result);
         } catch (Exception e) {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.unknownException, e.ToString ()));
         }

         sw.Stop ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Subscribe finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
      }

      /// <summary>
      /// Same rules as Subscribe, with the change reversed.
      /// </summary>
      public override void Unsubscribe (Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Unsubscribe({0},{1})", address, profile);

         Stopwatch sw = Stopwatch.StartNew ();
         result = new MethodResult ();
         try {
            // the call will be forwarded to the right EMProxy
            ChangeSubscription (address, profile, SubscriptionType.Unsubscribe, ref result);
         } catch (Exception e) {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.unknownException, e.ToString ()));
         }

         sw.Stop ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Unsubscribe finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
      }

      /// <summary>
      /// Property-level subscriptions return an empty result and change nothing.
      /// </summary>
      public override void SubscribeProperties (List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result) {
         result = new MethodResult ();
      }

      public override void UnsubscribeProperties (List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result) {
         result = new MethodResult ();
      }
      #endregion

      #region GUI
      /// <summary>
      /// Returns the full subtree for each address. Addresses whose lookup fails are left out, so
      /// the list can be shorter than addresses and its positions need not match them.
      /// </summary>
      public override List<NetworkElementData> GetChildren (List<Address> addresses, Cookie cookie, out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "GetChildren({0})", addresses.Count);
         Stopwatch sw = Stopwatch.StartNew ();
         result = new MethodResult ();
         List<NetworkElementData> result1 = new List<NetworkElementData> ();

         try {
            foreach (Address address in addresses) {
               INetworkElement ne = root.GetElement<INetworkElement> (address, ref result);
               if (result.Success) {
                  result1.Add (ne.GetNetworkElementData (true /*true : get also all children*/));

               }
            }
         } catch (Exception e) {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.unknownException, e.ToString ())
                            );
         }

         sw.Stop ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "GetChildren finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
         return result1;
      }
      #endregion

      #region Network Security
      public override void SetNetworkSecurityParameters (bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result) {
         result = new MethodResult ();
      }
      #endregion

      #region ElementManagerInterfaceBase
      /// <summary>
      /// Always returns true with an empty result.
      /// </summary>
      public override bool IsOmsProxy (out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "IsOmsProxy()");
         result = new MethodResult ();
         return true;
      }
      #endregion

      #region ElementManagerInterfaceCsb
      /// <summary>
      /// Returns null rather than an empty list, together with an empty result.
      /// </summary>
      public override List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements (out MethodResult result) {
         Logging.Write (KnownTracer.ElementManager, TracingLevel.Debug, "GetUnknownDatabaseElements()");
         result = new MethodResult ();
         return null;
      }
      #endregion

      #region IWCFElementManagerAssurance
      /// <summary>
      /// After a successful PingCallback, registers the caller's callback channel with both
      /// notification handlers under guid. The channel must also implement
      /// IWCFModelSynchronisationCallback; a failed cast or a failed callback is reported as
      /// callbackFailed. Without a callback channel the ping still returns an empty result.
      /// </summary>
      public override void Ping (Guid guid, out MethodResult result) {
         result = new MethodResult ();
         try {
            IWCFElementManagerCallback callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFElementManagerCallback> ();
            if (callback != null) {
               try {
                  callback.PingCallback ();
                  NotificationHandler<IWCFElementManagerCallback>.AddStaticClient (callback, guid);
                  NotificationHandler<IWCFModelSynchronisationCallback>.AddStaticClient ((IWCFModelSynchronisationCallback) callback, guid);
               } catch (Exception e) {
                  Logging.Write (KnownTracer.WCF, TracingLevel.Information, "PingCallback failed {0}", e.ToString ());
                  result.AddErrorCode (new WCFMethodResult (WCFErrorCode.callbackFailed));
               }
            }
         } catch (Exception e) {
            result.AddErrorCode (new EMMethodResult (EMErrorCode.unknownException, e.ToString ()));
         }
      }
      #endregion

      #region IWCFElementManagerCsb
      /// <summary>
      /// Stops the worker thread through Dispose; result is OK regardless of the outcome.
      /// </summary>
      public override void Stop (out MethodResult result) {
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Disposing");
         result = MethodResult.OK;
         Dispose ();
         Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Disposed");
      }

      #endregion


      #region IWCFCheckWCFConnections
      /// <summary>
      /// Example with an interval of 10: over ten calls the counter goes 10, 9, … down to 0, and
      /// the eleventh call runs SyncWithOms and the network monitor sync, then restarts the count
      /// at 10. An added-element notification sets the counter to 0, so the next call syncs.
      /// </summary>
      public override void CheckWCFConnections (out MethodResult result) {
         result = new MethodResult ();

         try {
            if (consistencyPoll == 0) {
               Logging.Write (KnownTracer.OmsProxy, TracingLevel.Debug, "Run consistency check");
               consistencyPoll = ConsistencyPollInterval;
               SyncWithOms ();

               // Sync the networkmonitor
               if (NetworkMonitorProxy != null) {
                  NetworkMonitorProxy.SyncWithOms ();
               }
            } else {
               consistencyPoll--;
            }
         } catch (Exception e) {
            result.AddErrorCode (new EMMethodResult (EMErrorCode.unknownException, e.ToString ()));
         }
      }
      #endregion



      private IWCFLicenseManager LicenseManager {
         get {
            return IoContainer.Container.GetInstanceOf<IWCFLicenseManager> ();
         }
      }

      /// <summary>
      /// Returns one PropertyData per requested id, or per element property when propertyIds is
      /// empty. Values whose read fails are still added, and the call then adds
      /// somePropertyValuesNotValid. A requested property that does not exist replaces result with
      /// the lookup error and returns null, dropping the values gathered so far. For example, with
      /// ids [A, B], a failed read of B gives two entries plus the error, while an unknown B gives
      /// null.
      /// </summary>
      private List<PropertyData> InternalGetPropertyValues (INetworkElement element, List<PropertyIdentifier> propertyIds, Selection select, ref MethodResult result) {
         List<PropertyData> dataList = new List<PropertyData> ();
         MethodResult tempResult = new MethodResult ();

         bool success = true;
         // Empty means everything
         if (propertyIds.Count == 0) {
            foreach (IProperty property in element.Properties) {
               tempResult.Clear ();

               PropertyData pd = property.GetPropertyData (select, ref tempResult);
               if (tempResult.Success) {
                  dataList.Add (pd);
               } else {
                  dataList.Add (pd);
                  success = false;
               }
            }
         } else {
            // Inside this loop, the loop variable hides the id field.
            foreach (PropertyIdentifier id in propertyIds) {
               tempResult.Clear ();
               IProperty property = element.GetProperty (id, ref tempResult);
               if (tempResult.Success) {
                  tempResult.Clear ();
                  PropertyData pd = property.GetPropertyData (select, ref tempResult);
                  if (tempResult.Success) {
                     dataList.Add (pd);
                  } else {
                     dataList.Add (pd);
                     success = false;
                  }
               } else {
                  result = tempResult;
                  return null;
               }
            }
         }

         if (!success) {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.somePropertyValuesNotValid));
         }

         return dataList;
      }

      /// <summary>
      /// Only the all-nodes address is supported; any other address type adds invalidElement. For
      /// StateChanges the element state handler applies the same change. On subscribe, each direct
      /// child of root sends its current states, so a new subscriber starts with up-to-date values.
      /// </summary>
      private void ChangeSubscription (Address address, NotificationProfile profile, SubscriptionType type, ref MethodResult result) {
         AddressType addressType = address.AddressType;
         if (addressType == AddressType.AllNodesAddress) {
            root.ChangeSubscription (profile, type, ref result);
            if (profile == NotificationProfile.StateChanges) {
               ElementStateNotificationHandler.ChangeSubscription (profile, type);
               if (type == SubscriptionType.Subscribe) {
                  // Pull changes

                  foreach (IElement element in root.GetChildren<IElement> (ref result)) {
                     element.SendCallbackForStates ();
                  }
               }
            }
         } else {
            result.AddErrorCode (new OPMethodResult (OPErrorCode.invalidElement));
         }
      }

      /// <summary>
      /// Marks each given node unreachable with an unknown alarm state. Unlike the unreachable
      /// branch in Run, it does not touch ports.
      /// </summary>
      public void ResetNodeStates (List<INode> nodes) {
         foreach (INode node in nodes) {
            node.ConnectionState = ConnectionState.Values.Unreachable;
            node.AlarmState = AlarmStateProperty.Values.Unknown;
         }
      }


      // OMS operational state to TXCARE alarm state
      private static Dictionary<string, AlarmStateProperty.Values> alarmStateOmsToTXCare = new Dictionary<string, AlarmStateProperty.Values> {
         { "IN SERVICE", AlarmStateProperty.Values.InService },
         { "UNKNOWN", AlarmStateProperty.Values.Unknown },
         { "OUT OF SERVICE (MINOR)", AlarmStateProperty.Values.OutOfServiceMinor },
         { "OUT OF SERVICE (MAJOR)", AlarmStateProperty.Values.OutOfServiceMajor },
         { "OUT OF SERVICE (CRITICAL)", AlarmStateProperty.Values.OutOfServiceCritical },
      };

      /// <summary>
      /// OMS strings are matched exactly and case-sensitively. Only these two connection values are
      /// mapped, and indexing with any other string throws KeyNotFoundException.
      /// </summary>
      private static Dictionary<string, ConnectionState.Values> connectionStateOmsToTXCare = new Dictionary<string, ConnectionState.Values> {
         { "REACHABLE", ConnectionState.Values.Reachable },
         { "NOT REACHABLE", ConnectionState.Values.Unreachable }
      };
   }
}
