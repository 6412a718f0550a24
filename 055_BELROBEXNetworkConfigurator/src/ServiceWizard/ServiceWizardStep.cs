/*
 * Holds a serializable per-port record of VLAN tag and untag conversion settings, and an abstract
 * wizard step base that keeps the service built during a wizard run. Assigning that service
 * through CreatedService switches off its forwarding of modifications to protocols, and
 * PerformCleanup switches it back on at the end. On cleanup the held service is either taken
 * apart, when the data handler holds no created service, or it is reloaded from the database along
 * with its related services and the dirty protocols. Service addons are driven one by one through
 * the step and recreate hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  [DataContract]
  [DebuggerDisplay("{PortAddress}   Egress: {EgressConvertMode} {EgressConvertVlan}   Ingress: {IngressConvertUntagged}/{IngressConvertPriotagged}")]
  public class EthernetPortVlanTagUntagConfig
  {
    public EthernetPortVlanTagUntagConfig()
    {
    }

    /// <summary>
    /// Builds a blocking default: every ingress frame kind is dropped and egress keeps the tag with
    /// the given VLAN, while the three ingress service addresses stay at their defaults.
    /// </summary>
    public EthernetPortVlanTagUntagConfig(Address portAddress, int vlan)
    {
      PortAddress = portAddress;
      IngressConvertUntagged = EthernetDefines.IngressConvertMode.Drop;
      IngressConvertPriotagged = EthernetDefines.IngressConvertMode.Drop;
      IngressConvertDoubletagged = EthernetDefines.IngressConvertMode.Drop;
      EgressConvertMode = EthernetDefines.VlanTagConversionMode.Keep;
      EgressConvertVlan = vlan;
    }

    public EthernetPortVlanTagUntagConfig(Address portAddress, EthernetDefines.IngressConvertMode ingressConvertUntagged,
      Address ingressConvertUntaggedServiceAddress, EthernetDefines.IngressConvertMode ingressConvertPriotagged,
      Address ingressConvertPriotaggedServiceAddress, EthernetDefines.IngressConvertMode ingressConvertDoubletagged,
      Address ingressConvertDoubletaggedServiceAddress,
      EthernetDefines.VlanTagConversionMode egressConvertMode, int egressConvertVlan)
    {
      PortAddress = portAddress;
      IngressConvertUntagged = ingressConvertUntagged;
      IngressConvertUntaggedServiceAddress = ingressConvertUntaggedServiceAddress;
      IngressConvertPriotagged = ingressConvertPriotagged;
      IngressConvertPriorityTaggedServiceAddress = ingressConvertPriotaggedServiceAddress;
      IngressConvertDoubletagged = ingressConvertDoubletagged;
      IngressConvertDoubleTaggedServiceAddress = ingressConvertDoubletaggedServiceAddress;
      EgressConvertMode = egressConvertMode;
      EgressConvertVlan = egressConvertVlan;
    }

    [DataMember]
    public Address PortAddress { get; set; }

    [DataMember]
    public EthernetDefines.IngressConvertMode IngressConvertUntagged { get; set; }

    [DataMember]
    public Address IngressConvertUntaggedServiceAddress { get; set; }


    [DataMember]
    public EthernetDefines.IngressConvertMode IngressConvertPriotagged { get; set; }

    [DataMember]
    public Address IngressConvertPriorityTaggedServiceAddress { get; set; }

    [DataMember]
    public EthernetDefines.IngressConvertMode IngressConvertDoubletagged { get; set; }

    [DataMember]
    public Address IngressConvertDoubleTaggedServiceAddress { get; set; }

    [DataMember]
    public EthernetDefines.VlanTagConversionMode EgressConvertMode { get; set; }

    [DataMember]
    public int EgressConvertVlan { get; set; }
  }

  public abstract class ServiceWizardStep<TDatahandlerType, TServiceType> : WizardStepHandler<TDatahandlerType, TServiceType>, IServiceWizardStep<TDatahandlerType, TServiceType>
    where TDatahandlerType : class, IServiceWizardDataHandler
    where TServiceType : class, IService
  {
    /// <summary>
    /// Only written through the CreatedService setter, which ignores null.
    /// </summary>
    private TServiceType createdService;

    protected ServiceWizardStep(INetworkConfigurator nc) : base(nc)
    {}

    public IGenericServiceWizard<TDatahandlerType, TServiceType> ServiceWizard { get; set; }

    public override void PerformCleanup(TDatahandlerType wizardDataHandler, IConfigDbAccess database, bool cleanupAfterFailure = false)
    {
      base.PerformCleanup(wizardDataHandler, database, cleanupAfterFailure);

      CreatedService?.CleanupTemporaryObjects();

      // Acts only when the service was not recorded as changed in this step, or when cleanup
      // follows a failure.
      if (CreatedService != null && (!ChangedElementsThisStep.Contains(CreatedService) || cleanupAfterFailure))
      {
        // With no created service recorded in the data handler, the service is torn down: prepared
        // for deletion, related objects cleaned, then disposed; the local result is not checked.
        if (wizardDataHandler.CreatedService == null)
        {
          var result = MethodResult.OK;
          CreatedService.PrepareForDeletion(ref result);
          CreatedService.CleanRelatedObjects();
          CreatedService.Dispose();
        }
        else
        {
          // Caching is switched off while dirty objects are reloaded from the database.
          var enableCache = CacheManager.CacheEnabled;
          CacheManager.EnableCache(false);

          var result = MethodResult.OK;
          if (CreatedService.Dirty)
          {
            CreatedService.Deserialize(database, ref result);
          }

          // Starts empty, so a service that is neither parent nor child reloads no related
          // services.
          IEnumerable<IService> serviceList = new List<IService>();
          // For a child, the related set is the parent's child list, which can include this
          // service again; the parent is reloaded first, and always after a failure.
          if (CreatedService.IsChildService && CreatedService.ParentService != null)
          {
            if (CreatedService.ParentService.Dirty || cleanupAfterFailure)
            {
              CreatedService.ParentService.Deserialize(database, ref result);
            }

            serviceList = CreatedService.ParentService.ChildServices;
          }
          else if (CreatedService.IsParentService)
          {
            serviceList = CreatedService.ChildServices;
          }

          foreach (var childService in serviceList)
          {
            if (childService.Dirty)
            {
              childService.Deserialize(database, ref result);
            }
          }

          // Every dirty protocol in the configurator is reloaded, not just those touched by this
          // service.
          foreach (var protocol in NetworkConfigurator.ProtocolList)
          {
            if (protocol.Dirty)
            {
              protocol.Deserialize(database, ref result);
            }
          }

          if (!enableCache)
          {
            CacheManager.DisableCache();
          }
        }
      }

      if (CreatedService != null)
      {
        // Undoes the suppression set by the CreatedService setter, since ShouldSendNotifications
        // here returns false.
        CreatedService.ForwardModificationToProtocols = true;
      }
    }

    public override bool ShouldSendNotifications
    {
      get { return false; }
    }

    /// <summary>
    /// Defaults to the VerifyQos stage; a final cleanup is requested when the stage compares at or
    /// beyond FinalCleanup in the enum's order.
    /// </summary>
    protected void RetrieveServiceAndCleanUp(TDatahandlerType wizardDataHandler, ServiceWizardStage wizardStage = ServiceWizardStage.VerifyQos)
    {
      if (CreatedService != null)
      {
        var originalCreatedServiceAddress = wizardDataHandler.CreatedService;

        var finalCleanup = wizardStage >= ServiceWizardStage.FinalCleanup;
        CreatedService.RetrieveService(wizardDataHandler, finalCleanup);

        // Whatever RetrieveService leaves in the data handler is overwritten with the address
        // saved before the call.
        wizardDataHandler.CreatedService = originalCreatedServiceAddress;
      }
    }

    protected TServiceType CreatedService
    {
      get
      {
        return createdService;
      }
      // Null is ignored, so once set the service cannot be cleared; each non-null assignment
      // resets the forwarding flag to ShouldSendNotifications.
      set
      {
        if (value != null)
        {
          createdService = value;
          createdService.ForwardModificationToProtocols = ShouldSendNotifications;
        }
      }
    }

    /// <summary>
    /// Requires CreatedService to be set; the same result is passed by reference to each addon in
    /// list order, so later addons see earlier outcomes.
    /// </summary>
    protected void HandleStepForServiceAddons(TDatahandlerType wizardDataHandler, ref MethodResult result)
    {
      foreach (var serviceAddon in CreatedService.ServiceAddons)
      {
        serviceAddon.HandleWizardStep(wizardDataHandler, ref result);
      }
    }

    /// <summary>
    /// Returns false for an empty GUID; otherwise true when the GUID differs from the held
    /// service's GUID, so CreatedService must be set in that case.
    /// </summary>
    public bool IsRecreatedService(Address serviceAddress, Guid originalServiceGuid)
    {
      return originalServiceGuid != Guid.Empty && !originalServiceGuid.Equals(CreatedService.Guid);
    }

    /// <summary>
    /// Searches every node's persisted measured services first, then the live measured lists,
    /// returning true at the first GUID match.
    /// </summary>
    private bool HasMeasuredService(Guid serviceGuid)
    {
      foreach (var node in NetworkConfigurator.NodeList)
      {
        if (node.MeasuredPersistedServiceList.Any(s => s.Guid.Equals(serviceGuid)))
        {
          return true;
        }
      }
      foreach (var node in NetworkConfigurator.NodeList)
      {
        if (node.MeasuredServiceList.Any(s => s.Guid.Equals(serviceGuid)))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Passes the result by reference to each addon's recreate handler in order, as the step
    /// handler does.
    /// </summary>
    protected void HandleRecreateForServiceAddons(TDatahandlerType wizardDataHandler, ref MethodResult result)
    {
      foreach (var serviceAddon in CreatedService.ServiceAddons)
      {
        serviceAddon.HandleRecreateService(wizardDataHandler, ref result);
      }
    }
  }
}
