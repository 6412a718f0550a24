/*
 * Wires the MRP ring protection protocol into the generic network configurator wizard. The wizard
 * registers the protocol type when it is constructed, then maps the data handler's current step to
 * a step class for each request. Most step classes are thin subclasses that bind a generic ring
 * protection step to MRP types and a fresh MRPWizardStepHelper. The helper carries the
 * MRP-specific logic: finding or building the MRP object from wizard data, checking that the
 * chosen service is still offered for the inserted ports, and rejecting rings whose nodes already
 * run MRP in another service mode. Only the create and modify steps set CommitChanges.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;
  using Common;
  using Interface;
  using MRP;
  using Service;

  public class MRPWizard : NCWizard<MRPDataHandler, MRP>
  {
    public static string WizardType => typeof(MRPWizard).Name;

    public MRPWizard(INetworkConfigurator owner) : base(owner)
    {
      // Registers MRP with the protocol factory under the name "MRP" on every wizard construction,
      // linking that name to the MRP type and its MRPType descriptor.
      owner.ProtocolFactory.RegisterProtocolType("MRP", typeof(MRP), new MRPType(owner));
    }

    public override WizardStepHandler<MRPDataHandler, MRP> FindHandler
    (MRPDataHandler wizardDataHandler)
    {
      // Reset on every lookup so a flag set for an earlier create or modify step does not carry
      // over into later steps. A step with no case below returns a null handler.
      CommitChanges = false;
      WizardStepHandler<MRPDataHandler, MRP> handler = null;
      switch(wizardDataHandler.WizardStep)
      {
        case RingProtectionWizardStep.GetAvailableServices:
          handler = new GetAvailableRingProtectionServicesMRP(Owner);
          break;

        case RingProtectionWizardStep.VerifyRingProtection:
          handler = new VerifyRingProtectionProtocolStepMRP(Owner);
          break;
        
        case RingProtectionWizardStep.GetAvailablePortCombinations:
          handler = new GetAvailablePortCombinationsProtocolStepMRP(Owner);
          break;

        case RingProtectionWizardStep.CreateRingProtection:
          CommitChanges = true;
          handler = new CreateRingProtectionProtocolStepMRP(Owner);
          break;

        case RingProtectionWizardStep.RetrieveRingProtection:
          handler = new RetrieveRingProtectionProtocolStepMRP(Owner);
          break;

        case RingProtectionWizardStep.ModifyRingProtection:
          CommitChanges = true;
          handler = new ModifyMRPProtocolStep(Owner);
          break;

        case RingProtectionWizardStep.VerifyName:
          handler = new VerifyNameMRP(Owner);
          break;

        case RingProtectionWizardStep.VerifyServices:
          handler = new VerifyServicesMRP(Owner);
          break;

        case RingProtectionWizardStep.GetNodesOfInterest:
          handler = new GetNodesOfInterestMRP(Owner);
          break;

        case RingProtectionWizardStep.VerifyProtocolsOnPort:
          handler = new VerifyProtocolsOnPortMRP(Owner);
          break;
          
        case RingProtectionWizardStep.VerifyVlanId:
          handler = new VerifyVlanIdMRP(Owner);
          break;
      }
      return handler;
    }

    /// <summary>
    /// The as cast yields null when wizardData is not an MRPWizardData, and the handler is then
    /// constructed with null.
    /// </summary>
    public override MRPDataHandler GetWizardDataHandler(WCFWizardData wizardData)
    {
      return new MRPDataHandler(wizardData as MRPWizardData);
    }
  }

  /// <summary>
  /// Like every step class below except ModifyMRPProtocolStep, this one only binds a generic step
  /// to the MRP types and gives it its own MRPWizardStepHelper. All of its behaviour lives in the
  /// generic base and that helper.
  /// </summary>
  internal class CreateRingProtectionProtocolStepMRP 
                 : CreateRingProtectionProtocolStep<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public CreateRingProtectionProtocolStepMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }
  }

  internal class RetrieveRingProtectionProtocolStepMRP 
                 : RetrieveRingProtectionProtocolStep<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public RetrieveRingProtectionProtocolStepMRP (INetworkConfigurator nc) : base (nc, new MRPWizardStepHelper())
    {
    }
  }

  internal class VerifyRingProtectionProtocolStepMRP 
                 : VerifyRingProtectionProtocolStep<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public VerifyRingProtectionProtocolStepMRP(INetworkConfigurator nc) : base (nc, new MRPWizardStepHelper())
    {
    }
  }

  internal class GetAvailablePortCombinationsProtocolStepMRP :
                 GetAvailablePortCombinationsProtocolStep<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public GetAvailablePortCombinationsProtocolStepMRP(INetworkConfigurator nc) : base (nc, new MRPWizardStepHelper()) 
    {
    }
  }
  
  internal class GetAvailableRingProtectionServicesMRP :
                 GetAvailableRingProtectionServices<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public GetAvailableRingProtectionServicesMRP(INetworkConfigurator nc) : base (nc, new MRPWizardStepHelper()) 
    {
    }
  }

  internal class VerifyNameMRP : VerifyName<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public VerifyNameMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper()) 
    {
    }
  }

  internal class VerifyServicesMRP : VerifyServices<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public VerifyServicesMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }
  }

  internal class GetNodesOfInterestMRP : GetNodesOfInterest<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public GetNodesOfInterestMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }
  }
  
  internal class VerifyProtocolsOnPortMRP : VerifyProtocolsOnPort <MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public VerifyProtocolsOnPortMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }
  }

  internal class VerifyVlanIdMRP : VerifyVlanId<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public VerifyVlanIdMRP(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }
  }
  
  /// <summary>
  /// Modify step for an existing MRP: it applies the wizard's name, port and VLAN changes to the
  /// protocol object and writes the result back.
  /// </summary>
  internal class ModifyMRPProtocolStep : RingProtectionBaseWizardStep <MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    public ModifyMRPProtocolStep(INetworkConfigurator nc) : base(nc, new MRPWizardStepHelper())
    {
    }

    /// <summary>
    /// Each change waits on result.Success, so the first failure stops the changes after it. The
    /// protocol is serialized back, marked changed and given its post-modification actions only if
    /// every stage succeeded.
    /// </summary>
    public override void HandleThisStep(MRPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
      // The helper looks up the protocol by CreatedProtocol, or builds a new one from the selected
      // service when that is null. A failed lookup adds elementNotFound and leaves Protocol null,
      // which skips everything below.
      Protocol = Helper.DeserializeFromWizardData(wizardDataHandler, ref result);
      if(result.Success && Protocol != null)
      {
        if(Protocol.Name != wizardDataHandler.Name)
        {
          Protocol.SetName(wizardDataHandler.Name, ref result);
        }
                      
        if(result.Success)
        {
          // Replaces rather than merges: the old ports are cleared and the wizard's list is
          // inserted in full, so an empty InsertedPorts leaves the protocol with no ports.
          Protocol.ClearInsertedPorts();
          foreach(var insertedPort in wizardDataHandler.InsertedPorts)
          {
            Protocol.InsertPort(insertedPort);
          }
        }

        // The VLAN is checked and changed only for a port-based ring whose VLAN differs from the
        // wizard's. For a VLAN-based ring the wizard's VlanId is not applied here.
        if(Protocol.VlanId != wizardDataHandler.VlanId && wizardDataHandler.IsPortBased)
        {
          Helper.CheckVlanId(wizardDataHandler, ref result);

          if(result.Success)
          {
            Protocol.VlanId = wizardDataHandler.VlanId;
          }
        }

        if(result.Success)
        {
          // Enabling comes last, after the name, ports and VLAN are in place.
          EnableProtocol(Protocol, wizardDataHandler, ref result);
        }
      }
      
      if(result.Success && Protocol != null)
      {
        // Writes the modified protocol back into the handler, then registers it as a changed
        // element before running its post-modification actions with the caller's cookie.
        Helper.SerializeToWizardData(wizardDataHandler, Protocol);
        AddChangedElement(Protocol);
        Protocol.DoPostModificationActions(cookie, ref result);
      }
    }
  }

  /// <summary>
  /// Holds the MRP-specific parts of the ring protection helper: service checks, the service-mode
  /// clash check and turning wizard data into an MRP object.
  /// </summary>
  internal class MRPWizardStepHelper : RingProtectionWizardStepHelper<MRPDataHandler, MRP, IMRPNode, IMRPExternalDevice>
  {
    /// <summary>
    /// The shared service checks run first. The MRP mode check runs afterwards even when the shared
    /// checks have already reported errors.
    /// </summary>
    public override void VerifyServices(MRPDataHandler wizardDataHandler, MRP protocol, ref MethodResult result)
    {
      base.VerifyServices(wizardDataHandler, protocol, ref result);

      CheckNodeForProtocol(protocol, ref result);
    }

    /// <summary>
    /// Rejects a ring if any MRP enabled on either ring node belongs to a service of a different
    /// mode (VLAN-based or port-based) from this protocol's service. For a child service with a
    /// parent, the parent's mode counts. Example: this ring is on a port-based service and node A
    /// already runs MRP on a VLAN-based service, so RingProtectionProtocolOfDifferentServiceMode is
    /// added and the loop stops at that first clash.
    /// </summary>
    internal static void CheckNodeForProtocol(MRP protocol, ref MethodResult result)
    {
      if (protocol != null)
      {
        var ports = protocol.InsertedPorts;
        var isVlanBased = protocol.Service.IsChildService && protocol.Service.ParentService!= null
                        ? protocol.Service.ParentService.IsVlanBased : protocol.Service.IsVlanBased;
        // Requires at least two inserted ports, the two ring ports. If either entry is null or has
        // no node, no check is made.
        var nodeFirst = ports[0]?.Node;
        var nodeSecond = ports[1]?.Node;
        if (nodeFirst != null && nodeSecond != null)
        {
          // Union drops duplicates, so an MRP enabled on both nodes is checked once.
          var mrp = nodeFirst.GetEnabledProtocols<MRP>().Union(nodeSecond.GetEnabledProtocols<MRP>()).ToList();
          foreach (var protocolEntry in mrp)
          {
            var vlanService = protocolEntry.Service.IsChildService && protocolEntry.Service.ParentService != null
                            ? protocolEntry.Service.ParentService.IsVlanBased : protocolEntry.Service.IsVlanBased;
            if (vlanService != isVlanBased)
            {
              result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionProtocolOfDifferentServiceMode));
              return;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Two paths. When CreatedProtocol is set, the existing MRP is looked up and returned as it is.
    /// Otherwise a new MRP is built from the selected service and filled from the wizard lists. A
    /// failed lookup on either path adds elementNotFound with the missing address and returns null.
    /// </summary>
    public override MRP DeserializeFromWizardData(MRPDataHandler dataHandler, ref MethodResult result)
    {
      MRP mrpProtocol = null;

      if (dataHandler.CreatedProtocol != null)
      {
        mrpProtocol = NetworkConfigurator.FindElement<MRP>(dataHandler.CreatedProtocol);
        if (mrpProtocol == null)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.CreatedProtocol));
        }
      }
      else
      {
        IVlanService service = NetworkConfigurator.FindElement<IVlanService>(dataHandler.SelectedServiceAddress);

        if (service == null)
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, dataHandler.SelectedServiceAddress));
        }
        else
        {
          // A port-based MRP keeps the wizard's VlanId. A VLAN-based service gets IsPortBased
          // false, and its VlanId is then overwritten with the service's DefaultVlan. Example:
          // wizard VlanId 100 on a VLAN-based service with DefaultVlan 1 ends with VlanId 1.
          mrpProtocol = new MRP(NetworkConfigurator, service, dataHandler.Name, ref result)
          {
            VlanId = dataHandler.VlanId,
            IsPortBased = !service.IsVlanBased
          };

          if(service.IsVlanBased)
          {
            mrpProtocol.VlanId = service.DefaultVlan;
          }

          foreach (Address port in dataHandler.InsertedPorts)
          {
            mrpProtocol.InsertPort(port);
          }
          // Only the keys of DataServices are used; the int values are not read here.
          foreach (Address dataService in dataHandler.DataServices.Keys)
          {
            mrpProtocol.InsertDataService(dataService);
          }
          // InvolvedConnections may be null, in which case no connections are added.
          if (dataHandler.InvolvedConnections != null)
          {
            foreach (Address connection in dataHandler.InvolvedConnections)
            {
              mrpProtocol.InsertInvolvedConnection(connection);
            }
          }
        }
      }
      return mrpProtocol;
    }

    /// <summary>
    /// Checks that the protocol's service is still offered for its current inserted ports, using
    /// the same lookup as the GetAvailableServices step. If any services are available, this
    /// service must be one of them. If none are available, it must be among the affected local
    /// services instead. A null lookup result counts as empty.
    /// </summary>
    protected internal override void CheckService(MRPDataHandler wizardDataHandler, MRP protocol, ref MethodResult result)
    {
      var service = protocol.Service;
      if (service != null)
      {
        var ringProtectionServices = new GetAvailableRingProtectionServicesMRP(NetworkConfigurator);
        Dictionary<Address, int> affectedLocalServices, affectedDataServices;
        var avlRpServices = ringProtectionServices.GetAvailableServices(
          protocol.InsertedPorts.Select(p => p.Address).ToList(), out affectedLocalServices, out affectedDataServices) ?? new Dictionary<Address, int>();

        // Example: available services {S1, S2} with the protocol on S3 adds
        // RingProtectionInvalidService. No available services and affected local services {S3}
        // passes.
        if (avlRpServices.Count > 0 && !avlRpServices.ContainsKey(service.Address))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidService, protocol.ProtocolType));
        }
        else if (avlRpServices.Count == 0 && !affectedLocalServices.ContainsKey(service.Address))
        {
          result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidService, protocol.ProtocolType));
        }
      }
    }
  }

  /// <summary>
  /// Serializable state for the MRP wizard. All lists and settings come from
  /// RingProtectionBaseWizardData, and the default constructor uses the wizard class name as its
  /// type.
  /// </summary>
  [DataContract(Namespace = "BELROBEX")]
  public class MRPWizardData : RingProtectionBaseWizardData
  {
    public MRPWizardData()
      : base(typeof(MRPWizard).Name)
    {
    }

    public MRPWizardData(string wizardType)
      : base(wizardType)
    {
    }

    /// <summary>
    /// Copy constructor. The base shares the source's list and dictionary objects instead of
    /// duplicating them (see InitLists).
    /// </summary>
    public MRPWizardData(MRPWizardData sourceData)
      : base(sourceData)
    {
    }

    public override string ProtocolType => MRP.ProtocolTypeName;
  }
}
