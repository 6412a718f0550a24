/*
 * Turns server-side notifications into changes to the GUI model. Producers call the public
 * AddTo...Queue methods, which only enqueue. The private ReadFrom... methods dequeue one item at a
 * time and return null when a queue is empty, and loops such as CheckForAndHandleEvents_SCH and
 * _SN drain a queue until that null appears. The remaining handlers look up or load the affected
 * element by address through Statics.ItsIModel, change it, and then raise a call on one of the
 * notifiers (ncElementsNotifier, configuredLinksNotifier, measuredLinksNotifier,
 * assuranceNotifier, dcnEntryPointsNotifier) so listeners can refresh. Most handlers do nothing,
 * or only log, when the address does not resolve to an element.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;
using BELROBEX.IWCF;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkMonitor;
using System.Diagnostics.CodeAnalysis;


namespace BELROBEX.GUIModel
{
  public partial class Model : IModel
  {
    #region QueueMethods

    /// <summary>
    /// Drains the scheduler event queue until it is empty and dispatches each event by Eventtype.
    /// Event types other than the two listed are dequeued and dropped without a log line. Each
    /// handler runs before its log line, so if a handler throws, that event is not logged and later
    /// events stay queued for the next drain.
    /// </summary>
    private void CheckForAndHandleEvents_SCH()
    {
      while (true)
      {
        
        // A null result means the queue is empty. It is the only way out of the loop, so events
        // enqueued while the loop runs are handled in the same pass.
        var eventData = ReadFromSchEventQueue();
        if (eventData == null)
        {
          break;
        }

         
        switch (eventData.Eventtype)
        {
          case (SchEventType.MeasurementStarted):
            SCHMeasurementStarted(eventData.MeasurementStarted);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SCH Event: EntryPointMeasurementStarted: {0} is Started? {1}", eventData.MeasurementStarted.Measurement, eventData.MeasurementStarted.IsStarted);
            break;

          case (SchEventType.ScheduledMeasurementTriggerStats):
            SCHScheduledMeasurementTriggerStats(eventData.ScheduledMeasurementTriggerStats);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SCH Event: EntryPoint: ScheduledMeasurementTriggerStats {0}", eventData.ScheduledMeasurementTriggerStats.Measurement);
            break;
        }
      }
    }


    /// <summary>
    /// Uses the same drain pattern for the SN queue. CountersAdded and CountersRemoved pass
    /// eventData.Counters to the matching add or remove method. Only the counter count is logged,
    /// not the counters themselves, and any other event type is dequeued and ignored.
    /// </summary>
    private void CheckForAndHandleEvents_SN()
    {
      while (true)
      {

        var eventData = ReadFromSnEventQueue();
        if (eventData == null)
        {
          break;
        }


        switch (eventData.Eventtype)
        {
          case (SnEventType.CountersAdded):
            AddSnmpNorthboundCounters(eventData.Counters);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SN Event: CountersAdded: {0} Counters", eventData.Counters.Count);
            break;

          case (SnEventType.CountersRemoved):
            RemoveSnmpNorthboundCounters(eventData.Counters);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SN Event: CountersRemoved {0} Counters", eventData.Counters.Count);
            break;
        }
      }
    }

    // The generic queue methods
    private DBS_WCF_Command_Object ReadFromDbsEventQueue()
    {
      // Each ReadFrom... method maps a failed TryDequeue to null, so callers read null as "queue
      // empty". Because the AddTo... methods enqueue whatever they are given, an enqueued null
      // item looks the same as an empty queue and would end a drain loop early.
      DBS_WCF_Command_Object result;
      if (!dbsEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private EM_WCF_Command_Object ReadFromEmEventQueue()
    {
      EM_WCF_Command_Object result;
      if (!emEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private NM_WCF_Command_Object ReadFromNmEventQueue()
    {
      NM_WCF_Command_Object result;
      if (!nmEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private NC_WCF_Command_Object ReadFromNcEventQueue()
    {
      NC_WCF_Command_Object result;
      if (!ncEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private IM_WCF_Command_Object ReadFromImEventQueue()
    {
      IM_WCF_Command_Object result;
      if (!imEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private LM_WCF_Command_Object ReadFromLmEventQueue()
    {
      LM_WCF_Command_Object result;
      if (!lmEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    /// <summary>
    /// Log events follow the same null-on-empty contract as the command queues.
    /// </summary>
    private WCFLogEvent ReadFromLogQueue()
    {
      WCFLogEvent result;
      if (!logQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private SCH_WCF_Command_Object ReadFromSchEventQueue()
    {
      SCH_WCF_Command_Object result;
      if (!schEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }
    private SN_WCF_Command_Object ReadFromSnEventQueue()
    {
      SN_WCF_Command_Object result;
      if (!snEventQueue.TryDequeue(out result))
      {
        result = null;
      }

      return result;
    }


    /// <summary>
    /// The AddTo... methods are the producer side: each one only enqueues and returns. Nothing is
    /// processed until a reader dequeues the item, in FIFO order per queue.
    /// </summary>
    public void AddToDbsEventQueue(DBS_WCF_Command_Object cobj)
    {
      dbsEventQueue.Enqueue(cobj);
    }
    public void AddToEmEventQueue(EM_WCF_Command_Object cobj)
    {
      emEventQueue.Enqueue(cobj);
    }
    public void AddToNmEventQueue(NM_WCF_Command_Object cobj)
    {
      nmEventQueue.Enqueue(cobj);
    }
    public void AddToNcEventQueue(NC_WCF_Command_Object cobj)
    {
      ncEventQueue.Enqueue(cobj);
    }
    public void AddToImEventQueue(IM_WCF_Command_Object cobj)
    {
      imEventQueue.Enqueue(cobj);
    }
    public void AddToLmEventQueue(LM_WCF_Command_Object cobj)
    {
      lmEventQueue.Enqueue(cobj);
    }
    public void AddToLogQueue(WCFLogEvent log)
    {
      logQueue.Enqueue(log);
    }
    public void AddToSchEventQueue(SCH_WCF_Command_Object cobj)
    {
      schEventQueue.Enqueue(cobj);
    }
    public void AddToSnEventQueue(SN_WCF_Command_Object cobj)
    {
      snEventQueue.Enqueue(cobj);
    }




    #endregion

    #region LM events
    /// <summary>
    /// Passes the license usage info on by casting Statics.IWCF_LM to LM_WCF_Client and calling its
    /// LicenseUsageUpdateEventTrigger. No model state in this class is changed here.
    /// </summary>
    private void LMLicenseUsageChange(LM_WCF_Command_LicenseInfo_Object licenseInfo)
    {
      (Statics.IWCF_LM as LM_WCF_Client).LicenseUsageUpdateEventTrigger(licenseInfo);
    }

    #endregion

    #region NC events
    /// <summary>
    /// Chooses what to load by address type and subtype. ELAN and TUNNEL addresses are loaded and
    /// announced as top-level elements (parent null). Any other external-LAN subtype is loaded as
    /// an Slan and only has its children added asynchronously, with no notifier call here. Under
    /// ServiceAddress only the VLAN subtype is loaded, again with AddChildsAsync; other service
    /// subtypes and other address types are ignored without a log line.
    /// </summary>
    internal void NCelementAdded(Address elementAddress)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.ExternalLanAddress:
          if (elementAddress.AddressSubtype == AddressSubtypes.ELAN)
          {
            // The as-cast gives null both when loading fails and when the loaded element is not an
            // Elan. Both cases end in the same error log.
            var elan = Statics.ItsIModel.ModelLoadElanElement(elementAddress) as Elan;
            if (elan != null)
            {
              ncElementsNotifier.ElementAdded(null, elan);
            }
            else
            {
              Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementAdded, element {0} could not be created", elementAddress);
            }
          }
          else if (elementAddress.AddressSubtype == AddressSubtypes.TUNNEL)
          {
            var xtranConnection = Statics.ItsIModel.ModelLoadConnectionElement(elementAddress) as XtranConnection;
            if (xtranConnection != null)
            {
              ncElementsNotifier.ElementAdded(null, xtranConnection);
            }
            else
            {
              Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementAdded, element {0} could not be created", elementAddress);
            }
          }
          else
          {
            var slan = Statics.ItsIModel.ModelLoadSlanElement(elementAddress) as Slan;
            if (slan != null)
            {
              slan.AddChildsAsync();
            }
            else
            {
              Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementAdded, element {0} could not be created", elementAddress);
            }
          }
          break;
        case AddressType.ServiceAddress:
          if (elementAddress.AddressSubtype == AddressSubtypes.VLAN)
          {
            var vlan = Statics.ItsIModel.ModelLoadVlanElement(elementAddress) as Vlan;
            if (vlan != null)
            {
              vlan.AddChildsAsync();
            }
            else
            {
              Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementAdded, element {0} could not be created", elementAddress);
            }
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Deletes a Connection or Service through ModelDeleteElement; any notification is left to that
    /// call, since none is raised here. Addresses that resolve to nothing, and other address types,
    /// are ignored.
    /// </summary>
    public void NCelementDeleted(Address elementAddress)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.ExternalLanAddress:
          var element = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(elementAddress);
          if (element != null)
          {
            Statics.ItsIModel.ModelDeleteElement(element);
          }
          break;
        case AddressType.ServiceAddress:
          var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(elementAddress);
          if (service != null)
          {
            Statics.ItsIModel.ModelDeleteElement(service);
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Handles only ProtocolAddress. RetrieveData runs before ElementUpdated so that listeners
    /// reacting to the notification read the refreshed data.
    /// </summary>
    internal void NCelementUpdated(Address elementAddress)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.ProtocolAddress:
          var Protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(elementAddress);
          if (Protocol != null)
          {
            Protocol.RetrieveData();
            ncElementsNotifier.ElementUpdated(Protocol);
          }
          break;
      }
    }
    
    /// <summary>
    /// Routes a child addition by the parent's address type. Additions under any other parent type
    /// are dropped silently.
    /// </summary>
    private void NCelementChildAdded(Address parentElementAddress, Address childElementAddress)
    {
      switch (parentElementAddress.AddressType)
      {
        case AddressType.ExternalLanAddress:
          NCelementChildAddedOnConnection(parentElementAddress, childElementAddress);
          break;
        case AddressType.ServiceAddress:
          NCelementChildAddedOnService(parentElementAddress, childElementAddress);
          break;
        case AddressType.ProtocolAddress:
          NCelementChildAddedOnProtocol(parentElementAddress, childElementAddress);
          break;
      }
    }

    /// <summary>
    /// Handles two parent shapes. A protocol-type parent gets a newly loaded Protocol as its child.
    /// A concrete protocol parent gets an element that must already exist in the model.
    /// </summary>
    private void NCelementChildAddedOnProtocol(Address parentElementAddress, Address childElementAddress)
    {
      if (parentElementAddress.IsProtocolTypeAddress)
      {
        // If we add a process protocol, we need to update the UI with the processprotocol and the children
        var protocolType = Statics.ItsIModel.ModelGetConfiguredElement<ProtocolType>(parentElementAddress);

        if (protocolType != null)
        {
          // Loads the child as a Protocol of the address's own ProtocolType under protocolType. If
          // the load or cast gives null, nothing is added and nothing is logged, unlike a missing
          // parent type. The methodResult from AddToChildren is not inspected before ElementAdded
          // is raised.
          var newProtocol = Statics.ItsIModel.ModelLoadProtocolElement(protocolType, childElementAddress, childElementAddress.ProtocolType, false) as Protocol;
          if (newProtocol != null)
          {
            var methodResult = MethodResult.OK;
            protocolType.AddToChildren(newProtocol, ref methodResult);
            ncElementsNotifier.ElementAdded(protocolType, newProtocol);
          }
        }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementChildAddedOnProtocol, parent protocol type {0} not found", parentElementAddress);
        }
      }
      else
      {
        // A concrete protocol counts only if its ElementParent is a ProtocolType; otherwise the
        // event ends here without a log line.
        var parentProtocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(parentElementAddress);

        IModelElement newModelElement = null;
        if (parentProtocol != null)
        {
          var parentProtocolType = parentProtocol.ElementParent as ProtocolType;
          if (parentProtocolType != null)
          {
            // Handle process protocols first
            if (parentProtocolType.ProcessProtocolChildren())
            {
              // ProcessProtocolChilds handles the children itself and fills errorList, which is
              // not read afterwards. newModelElement stays null on this path, so the
              // add-and-notify block below is skipped.
              var errorList = new List<Address>();
              parentProtocol.ProcessProtocolChilds(errorList);
            }
            // Handle normal protocol children
            else if (parentProtocolType.LoadProtocolChildren())
            {
              // Handle all possible cases (interface property)
              switch (childElementAddress.AddressType)
              {
                // The child is looked up, not loaded, so it must already be in the model. The type
                // requested follows the child's address type, and a ServiceAddress child is
                // requested as a Vlan.
                case AddressType.NodeAddress:
                  newModelElement = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(childElementAddress);
                  break;
                case AddressType.PortAddress:
                  newModelElement = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childElementAddress);
                  break;
                case AddressType.ExternalLanAddress:
                  newModelElement = Statics.ItsIModel.ModelGetConfiguredElement<Elan>(childElementAddress);
                  break;
                case AddressType.ServiceAddress:
                  newModelElement = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(childElementAddress);
                  break;
                default:
                  break;
              }
            }

            // Only the LoadProtocolChildren path with a matching address type can reach here with
            // a non-null element.
            if (newModelElement != null)
            {
              var methodResult = MethodResult.OK;
              parentProtocol.AddToChildren(newModelElement, ref methodResult);
              ncElementsNotifier.ElementAdded(parentProtocol, newModelElement);
            }
        }
      }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementChildAddedOnProtocol, parent protocol element {0} not found", parentElementAddress);
        }
      }
    }

    /// <summary>
    /// Handles a service-type parent, which gets a newly loaded Service, separately from a concrete
    /// service parent, which gets an existing Port or Connection attached.
    /// </summary>
    private void NCelementChildAddedOnService(Address parentElementAddress, Address childElementAddress)
    {
      if (parentElementAddress.IsServiceTypeAddress)
      {
        // If we add a service, we need to update the UI with the serviceType and the service
        var serviceType = Statics.ItsIModel.ModelGetConfiguredElement<ServiceType>(parentElementAddress);

        // The oce-services will never be incoming through schemachanges, since they do not exist in NC model
        // Therefore we have to create these ourselves, and they will be added to the model afterwards
        if (serviceType == null)
        {
          // The created type's name is the parent address Name plus "Type"; for a parent named "X"
          // this gives "XType". Passing false matches the other load calls in this method.
          serviceType = Statics.ItsIModel.ModelLoadServiceTypeElement(parentElementAddress, parentElementAddress.Name + "Type", false) as ServiceType;
        }

        if (serviceType != null)
        {
          // The new service takes the parent address Name as its name, so a service and its
          // locally created type share that base name.
          var newService = Statics.ItsIModel.ModelLoadServiceElement(serviceType, childElementAddress, parentElementAddress.Name, false) as Service;
          if (newService != null)
          {
            var methodResult = MethodResult.OK;
            serviceType.AddToChildren(newService, ref methodResult);
            ncElementsNotifier.ElementAdded(serviceType, newService);
          }
        }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementChildAddedOnService, parent service type {0} not found", parentElementAddress);
        }
      }
      else
      {
        // For a concrete service, only Port and ExternalLanAddress (Connection) children are
        // attached, through AddServiceChild. A missing parent or any other child type is ignored
        // without logging.
        IModelElement elem = null;
        var parentService = Statics.ItsIModel.ModelGetConfiguredElement<Service>(parentElementAddress);
        if (parentService != null)
        {
          if (childElementAddress.AddressType == AddressType.PortAddress)
          {
            elem = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childElementAddress);
          }
          else if (childElementAddress.AddressType == AddressType.ExternalLanAddress)
          {
            elem = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(childElementAddress);
          }

          if (elem != null)
          {
            parentService.AddServiceChild(elem);
            ncElementsNotifier.ElementAdded(parentService, elem);
          }
        }
      }
    }

    /// <summary>
    /// A connection's child must be an existing Port. A missing parent and a missing child each log
    /// their own error, and nothing is notified in either case.
    /// </summary>
    private void NCelementChildAddedOnConnection(Address parentElementAddress, Address childElementAddress)
    {
      IModelElement newModelElement = null;
      var parentConnection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(parentElementAddress);
      if (parentConnection != null)
      {
        newModelElement = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childElementAddress);
        if (newModelElement != null)
        {
          parentConnection.AddConnectionChild(newModelElement);
          ncElementsNotifier.ElementAdded(parentConnection, newModelElement);
        }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementChildAddedOnExtlan, child {0} not found for extlan {1}", childElementAddress, parentElementAddress);
        }
      }
      else
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NCelementChildAddedOnExtlan, parent extlan {0} not found", parentElementAddress);
      }
    }

    /// <summary>
    /// Removes a child from its parent and raises ElementDeleted. In every branch the child is
    /// found among the parent's GUI children by childElementAddress.Id, not by its full address.
    /// </summary>
    public void NCelementChildDeleted(Address parentElementAddress, Address childElementAddress)
    {
      switch (parentElementAddress.AddressType)
      {
        case AddressType.ExternalLanAddress:
          var parentConnection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(parentElementAddress);
          if (parentConnection != null)
          {
            var methodResult = MethodResult.OK;
            var childElement = parentConnection.GetGuiModelChildById<IModelElement>(childElementAddress.Id, ref methodResult);
            if (childElement != null)
            {
              parentConnection.RemoveConnectionLanChild(childElement);
              ncElementsNotifier.ElementDeleted(parentConnection, childElement);
            }
          }
          break;
        case AddressType.ServiceAddress:
          // A Vlan at the service address is tried first; only when none exists does the generic
          // service path below run.
          var vlan1 = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(parentElementAddress);
          if (vlan1 != null)
          {
            var methodResult = MethodResult.OK;
            var childElement = vlan1.GetGuiModelChildById<IModelElement>(childElementAddress.Id, ref methodResult);
            if (childElement != null)
            {
              vlan1.RemoveServiceChild(childElement);
              ncElementsNotifier.ElementDeleted(vlan1, childElement);
            }
          }
          else
          {
            // Here a ServiceType at the address takes precedence over a Service at the same
            // address (the ?? order). If the child is not among the GUI children, the model is
            // still searched for a Port and then a Connection at the child address. A hit raises
            // only a delete notification and leaves the children unchanged.
            var methodResult2 = MethodResult.OK;
            IModelElement parentService = Statics.ItsIModel.ModelGetConfiguredElement<Service>(parentElementAddress);
            var parentServiceType = Statics.ItsIModel.ModelGetConfiguredElement<ServiceType>(parentElementAddress);

            // The services from OCE do not exist in NC, so we may be required to look for ports ourselves -> snmp GUI and CLI addresses
            IModelElement port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(childElementAddress);
            IModelElement connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(childElementAddress);

            var service = parentServiceType ?? parentService;

            if (service != null)
            {
              // The chosen parent must derive from ElementGui, or the cast throws
              // InvalidCastException.
              var childElement = ((ElementGui)service).GetGuiModelChildById<IModelElement>(childElementAddress.Id, ref methodResult2);
              if (childElement != null)
              {
                ((ElementGui)service).RemoveFromChildren(childElement, ref methodResult2);
                ncElementsNotifier.ElementDeleted(service, childElement);
              }
              else if (port != null)
              {
                ncElementsNotifier.ElementDeleted(service, port);
              }
              else if (connection != null)
              {
                ncElementsNotifier.ElementDeleted(service, connection);
              }
            }
          }
          break;
        case AddressType.ProtocolAddress:
          // Follows the same pattern for protocols: a ProtocolType at the address is preferred
          // over a Protocol. The delete is notified only when the child is found by Id.
          var methodResult1 = MethodResult.OK;
          IModelElement parentProtocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(parentElementAddress);
          var parentProtocolType = Statics.ItsIModel.ModelGetConfiguredElement<ProtocolType>(parentElementAddress);
          var protocol = parentProtocolType ?? parentProtocol;

          if (protocol != null)
          {
            var childElement = ((ElementGui)protocol).GetGuiModelChildById<IModelElement>(childElementAddress.Id, ref methodResult1);
            if (childElement != null)
            {
              ((ElementGui)protocol).RemoveFromChildren(childElement, ref methodResult1);
              ncElementsNotifier.ElementDeleted(protocol, childElement);
            }
          }

          break;
      }
    }

    /// <summary>
    /// Re-addresses an existing element: it sets ElementAddress and sets ElementAddressName to the
    /// new address's ToString(), then raises ElementNameChanged. Links are also announced on
    /// configuredLinksNotifier. Connections and services do extra work before or after the change.
    /// Unknown addresses and other address types are ignored.
    /// </summary>
    private void NCelementAdressChanged(Address changedAddress)
    {
      switch (changedAddress.AddressType)
      {
        case AddressType.LinkAddress:
          var configuredLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(changedAddress);
          if (configuredLink != null)
          {
            configuredLink.ElementAddress = changedAddress;
            configuredLink.ElementAddressName = changedAddress.ToString();
            ncElementsNotifier.ElementNameChanged(configuredLink);
            configuredLinksNotifier.ElementNameChanged(configuredLink);
          }
          break;
        case AddressType.ExternalLanAddress:
          var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(changedAddress);
          if (connection != null)
          {
            // The old address has to be captured before the next line overwrites it, because it is
            // the key for finding services that still reference this connection.
            Address oldconnAddress = connection.ElementAddress;
            connection.ElementAddress = changedAddress;
            connection.ElementAddressName = changedAddress.ToString();
            connection.RetrieveData();

            // Update  / retrieve data for all affected services

            List<Service> services = GetServices().Cast<Service>().ToList();
            // Every service's data handler gets IsModifying set to true, whether or not it
            // references the connection. Only services whose SelectedConnections contains the old
            // address call RetrieveData.
            foreach (var affectedService in services)
            {
              var serviceWizardDataHandler = affectedService.GetDatahandler(false) as ServiceWizardDataHandler;
              serviceWizardDataHandler.IsModifying = true;                      
              if (serviceWizardDataHandler.SelectedConnections.Contains(oldconnAddress))
              {
                // Fake modification contents, so the reference can be repaired
                affectedService.RetrieveData();
              }
            }
           

            ncElementsNotifier.ElementNameChanged(connection);
          }
          break;
        case AddressType.ServiceAddress:
          var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(changedAddress);
          if (service != null)
          {
            // The service is detached from the elements that contain it before it takes the new
            // address. It is not re-attached in this method.
            service.RemoveFromContainingElements();
            service.ElementAddress = changedAddress;
            service.ElementAddressName = changedAddress.ToString();
            ncElementsNotifier.ElementNameChanged(service);
          }
          break;
        case AddressType.ProtocolAddress:
          var protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(changedAddress);
          if (protocol != null)
          {
            protocol.ElementAddress = changedAddress;
            protocol.ElementAddressName = changedAddress.ToString();
            ncElementsNotifier.ElementNameChanged(protocol);
          }
          break;
      }
    }

    /// <summary>
    /// Refreshes the service through RetrieveData and then raises ElementUpdated, the same two-step
    /// order used for connections and protocols below.
    /// </summary>
    internal void NCServiceUpdated(Address serviceAddress)
    {
      var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(serviceAddress);
      // An unknown service address is ignored, as in NCProtocolUpdated.
      if (service != null)
      {
        service.RetrieveData();
        ncElementsNotifier.ElementUpdated(service);
      }
    }

    internal void NCConnectionUpdated(Address connectionAddress)
    {
      var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionAddress);
      // An unknown connection address is ignored.
      if (connection != null)
      {
        connection.RetrieveData();
        ncElementsNotifier.ElementUpdated(connection);
      }
    }

    internal void NCProtocolUpdated(Address protocolAddress)
    {
      var protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(protocolAddress);
      if (protocol != null)
      {
        protocol.RetrieveData();

        ncElementsNotifier.ElementUpdated(protocol);
      }
    }

    /// <summary>
    /// Statics.BlockActionsWindowViewModel is shared state pairing this method with
    /// NCRunScenariosFinished. A blocking message appears only for runs started by another session
    /// and only if none is already shown, so repeated start events open one window.
    /// </summary>
    internal void NCRunScenariosStarted(Cookie cookie)
    {
        if (cookie.SessionId != Statics.UserCookie.SessionId && Statics.BlockActionsWindowViewModel == null)
        {
            Statics.BlockActionsWindowViewModel = BlockActionsWindowViewModel.ShowMessage(GuiTranslation.Translate("GuiBlockedLoadTitle", ModuleType.MainApp), GuiTranslation.Translate("GuiBlockedLoadMessage", ModuleType.MainApp));
        }
    }

    /// <summary>
    /// Closes the window only for another session's run and only if one is open. Resetting the
    /// field to null lets a later start event open a new one.
    /// </summary>
    internal void NCRunScenariosFinished(Cookie cookie)
    {
        if (cookie.SessionId != Statics.UserCookie.SessionId && Statics.BlockActionsWindowViewModel != null)
        {
            Statics.BlockActionsWindowViewModel.CloseWindow();
            Statics.BlockActionsWindowViewModel = null;
        }
    }


    #region OCN ConfiguredLink
    /// <summary>
    /// Builds a configured link from NC data, waits for both endpoint ports so their link state can
    /// be requested, and then registers and announces the link. The calling thread is blocked
    /// during the wait.
    /// </summary>
    public void NCLinkAdded(LinkData linkData)
    {
      MethodResult methodResult = MethodResult.OK;
      // The link data is fetched again from the NC service. If that call fails, the data carried
      // by the event is used instead.
      var ilinkData = Statics.IWCF_NC.GetLink(linkData.LinkAddress, user_Cookie, out methodResult);
      if (!methodResult.Success)
      {
        ilinkData = linkData;
      }
      ConfiguredLink configuredLink = Statics.ItsIModel.ModelLoadConfiguredLink(ilinkData.LinkAddress, ilinkData.LinkType, ilinkData.LinkName);

      // Wait for ports to exist, so linkstate property can be requested
      Port port1 = null;
      Port port2 = null;
      // The loop polls at most 100 times and sleeps 50 ms after every try, including the one that
      // finds both ports. That gives a wait of up to about 5 s, and at least 50 ms; ports found on
      // the third try cost 150 ms.
      for (int i = 0; i < 100 && (port1 == null || port2 == null); i++)
      {
        // The link's ElementAddress is cast to LinkAddress, whose two endpoints are port
        // addresses.
        port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(((BELROBEX.Common.LinkAddress)configuredLink.ElementAddress).FirstEndPoint);
        port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(((BELROBEX.Common.LinkAddress)configuredLink.ElementAddress).SecondEndPoint);
        Thread.Sleep(50);
      }

      // The list is not cleared between the two ports. When both have a LinkState property, the
      // port2 call receives port1's identifier as well as its own.
      var propIdElements = new List<PropertyIdentifier>();

      // Add linkstatus search to both ports, so this information will be available
      if (port1 != null)
      {
        IProperty linkState = port1.GetProperty(typeof(LinkState).Name);
        if (linkState != null)
        {
          propIdElements.Add(linkState.GetPropertyIdentifier());
          // Selection.Measured asks for the measured value of the LinkState property.
          port1.ProcessElementProperties(propIdElements, Selection.Measured);
        }
      }

      if (port2 != null)
      {
        IProperty linkState = port2.GetProperty(typeof(LinkState).Name);
        if (linkState != null)
        {
          propIdElements.Add(linkState.GetPropertyIdentifier());
          port2.ProcessElementProperties(propIdElements, Selection.Measured);
        }
      }

      // The link is added to the configured links only after the port requests are made, and then
      // announced with a null parent.
      AddToConfiguredLinks(configuredLink, ref methodResult);

      configuredLinksNotifier.ElementAdded(null, configuredLink);
      // Also refreshes the measured link at the same address, if one exists.
      UpdatePromotableState(configuredLink);
    }

    /// <summary>
    /// ElementDeleted is raised before RemoveFromConfiguredLinks, and the measured counterpart is
    /// refreshed afterwards. A link address that is not configured is ignored.
    /// </summary>
    public void NCLinkDeleted(BELROBEX.Common.LinkAddress linkAddress)
    {
      MethodResult methodResult = MethodResult.OK;
      var existingLink = GetConfiguredLink(linkAddress);
      if (existingLink != null)
      {
        configuredLinksNotifier.ElementDeleted(null, existingLink);
        RemoveFromConfiguredLinks(existingLink, ref methodResult);
        UpdatePromotableState(existingLink);
      }
    }

    /// <summary>
    /// Looks up the measured link that shares the configured link's address and raises
    /// ElementUpdated for it. Nothing happens when the argument is null or no measured link exists.
    /// </summary>
    private void UpdatePromotableState(ConfiguredLink configuredLink)
    {
      if (configuredLink != null)
      {
        var measuredLink = Statics.ItsIModel.GetMeasuredLink(configuredLink.ElementAddress as BELROBEX.Common.LinkAddress);
        if (measuredLink != null)
        {
          measuredLinksNotifier.ElementUpdated(measuredLink);
        }
      }
    }
    #endregion

    #endregion

    #region IM events
    /// <summary>
    /// Removes the entry point by name. The delete notification carries a new EntryPoint built from
    /// the event data, not the instance that was removed.
    /// </summary>
    private void IMEntryPointDeleted(EntryPointData entryPointData)
    {
      MethodResult methodResult = MethodResult.OK;
      Statics.ItsIModel.RemoveFromDcnEntryPoints(entryPointData.Name, ref methodResult);
      dcnEntryPointsNotifier.ElementDeleted(null, new EntryPoint(entryPointData, true));
    }

    /// <summary>
    /// Registers the entry point, subscribes to state changes for all nodes, announces the entry
    /// point, and then builds its nodes under MeasuredRoot. methodResult is overwritten by each
    /// call and never checked, so later steps run even if earlier ones fail.
    /// </summary>
    private void IMEntryPointAdded(EntryPointData entryPointData)
    {
      MethodResult methodResult = MethodResult.OK;
      Statics.ItsIModel.AddToDcnEntryPoints(new EntryPoint(entryPointData, true), ref methodResult);

      // get the network status and notify for it
      Statics.ItsIModel.IWCF_IM.Subscribe(AllNodesAddress.CreateAllNodesAddress(), NotificationProfile.StateChanges, true, Statics.UserCookie, out methodResult);
      dcnEntryPointsNotifier.ElementAdded(null, new EntryPoint(entryPointData, true));
      NetworkElementData networkElementData = Statics.ItsIModel.IWCF_IM.GetNodesForEntryPoint(entryPointData.Name, Statics.UserCookie, out methodResult);
      Statics.ItsIModel.GuiNetworkElementFactory.CreateChildren(networkElementData, Statics.ItsIModel.MeasuredRoot, ref methodResult);
    }

    #endregion

    #region NM events

    #region NM Alarms
    /// <summary>
    /// Passes the new severity to a Connection or Service found at the address. Other address types
    /// and unknown addresses are only logged at Debug level.
    /// </summary>
    public void NMAlarmSeverityChanged(Address elementAddress, AlarmSeverity alarmSeverity)
    {
        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NMAlarmSeverityChanged: {0}, severity: {1}", ((BELROBEX.Common.Address)elementAddress).ToString(), alarmSeverity.ToString());
        switch (elementAddress.AddressType)
        {
            case AddressType.ExternalLanAddress:
                var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(elementAddress);
                if (connection != null)
                {
                    connection.NetworkMonitorAlarmSeverityUpdate(alarmSeverity);
                }
                break;
            case AddressType.ServiceAddress:
                var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(elementAddress);
                if (service != null)
                {
                    service.NetworkMonitorAlarmSeverityUpdate(alarmSeverity);
                }
                break;
        }
    }
    #endregion


    #region Assurance Removed


    /// <summary>
    /// Loads a measurement with a null parent and announces it as top-level on assuranceNotifier.
    /// Only MeasurementAddress is handled.
    /// </summary>
    private void NMMeasurementAdded(Address elementAddress, MeasurementSummary summary)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.MeasurementAddress:
          var measurement = Statics.ItsIModel.ModelLoadMeasurementElement(null, elementAddress, summary) as GuiMeasurement;
          if (measurement != null)
          {
            assuranceNotifier.ElementAdded(null, measurement);
          }
          else
          {
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NMelementAdded, element {0} could not be created", elementAddress);
          }
          break;
      }
    }

    private void NMResultAdded(Address elementAddress, ResultSummary summary)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.ResultAddress:
            // The parent measurement is found through the result address's ParentAddress, and the
            // new result is loaded under it and announced with it as parent.
            var parentMeasurement = Statics.ItsIModel.ModelGetConfiguredElement<GuiMeasurement>(elementAddress.ParentAddress);
            var result = Statics.ItsIModel.ModelLoadResultElement(parentMeasurement, elementAddress, summary) as GuiResult;
          if (result != null)
          {
            assuranceNotifier.ElementAdded(parentMeasurement, result);
          }
          else
          {
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "NMelementAdded, element {0} could not be created", elementAddress);
          }
          break;
      }
    }

    /// <summary>
    /// Deletes a measurement, result or group node through ModelDeleteElement. Unknown addresses
    /// and other types are ignored, and no notifier is raised here.
    /// </summary>
    private void NMelementDeleted(Address elementAddress)
    {
      switch (elementAddress.AddressType)
      {
        case AddressType.MeasurementAddress:
          var measurement = Statics.ItsIModel.ModelGetConfiguredElement<GuiMeasurement>(elementAddress);
          if (measurement != null)
          {
            Statics.ItsIModel.ModelDeleteElement(measurement);
          }
          break;
        case AddressType.ResultAddress:
          var result = Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(elementAddress);
          if (result != null)
          {
            Statics.ItsIModel.ModelDeleteElement(result);
          }
          break;
        case AddressType.GroupAddress:
            var groupnode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(elementAddress);
            if (groupnode != null)
            {
                Statics.ItsIModel.ModelDeleteElement(groupnode);
            }
        break;
        default:
          break;
      }
    }

    /// <summary>
    /// Replaces only the measurement's Summary in place, then raises ElementUpdated.
    /// </summary>
    private void NMMeasurementSummaryChanged(Address elementAddress, MeasurementSummary summary)
    {
      var measurement = Statics.ItsIModel.ModelGetConfiguredElement<GuiMeasurement>(elementAddress);
      if (measurement != null)
      {
        measurement.MeasurementParameters.Summary = summary;
        assuranceNotifier.ElementUpdated(measurement);
      }
    }
    private void NMResultSummaryChanged(Address elementAddress, ResultSummary summary)
    {
      var result = Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(elementAddress);
      if (result != null)
      {
        result.ResultDetails.Summary = summary;
        assuranceNotifier.ElementUpdated(result);
      }
    }

    /// <summary>
    /// Replaces the whole ResultDetails object, whereas NMResultSummaryChanged replaces only its
    /// Summary.
    /// </summary>
    private void NMResultDetailsChanged(Address elementAddress, ResultDetails details)
    {
      var result = Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(elementAddress);
      if (result != null)
      {
        result.ResultDetails = details;
        assuranceNotifier.ElementUpdated(result);
      }
    }
    #endregion

    #region Groups

    /// <summary>
    /// Passes the group data straight to AddGroup.
    /// </summary>
    private void NMGroupAdded(GroupData groupData)
    {
      AddGroup(groupData);
    }
    #endregion


    #endregion
  }
}
