/*
 * Adjusts TDM port link settings on a node around service load and unload by comparing the ports
 * that TDM services use in the configured model with those in the measured model. Each fix-up
 * method starts from the base handler's Scenario and builds a port-to-TdmType map for each side
 * with GetRelatedPorts. Ports whose types agree on both sides are dropped, and per-port operations
 * for the rest are combined into the Scenario. Bundles of services present in both models are
 * disabled before a link is changed and enabled again afterwards. After a load, the first port of
 * each TDM card is set up or down depending on whether its ports carry services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;
using KnownTracer = BELROBEX.Common.KnownTracer;

namespace BELROBEX.NetworkConfigurator.Service
{
  public class ServiceTypeTdm : ServiceTypeHandler
  {
    public ServiceTypeTdm(INetworkElementContainer owner, string serviceTypeName) : base(owner, serviceTypeName) { }

    /// <summary>
    /// Prepares links on configured ports whose TDM type is missing from, or differs from, the
    /// measured model, and then prepares ports of TDM services not yet loaded.
    /// </summary>
    public override Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
    {
      INode node = element as INode;
      // Elements that are not nodes get a new Scenario for their own address, with no TDM work.
      if (node == null)
        return new Scenario(element.Address, true);
      Scenario scenario = base.FixMismatchesBeforeServiceLoad(node, measuredModel, ref result);
      Dictionary<ITdmServicePort, TdmDefines.TdmType> measuredPorts = GetMeasuredPorts(measuredModel, node);
      Dictionary<ITdmServicePort, TdmDefines.TdmType> configuredPorts = GetConfiguredPorts(node);
      List<ITdmService> tdmServicesToLoad = GetTdmServicesToLoad(node, measuredModel);
      foreach (KeyValuePair<ITdmServicePort, TdmDefines.TdmType> measuredPort in measuredPorts)
      {
        // Ports are matched by Address rather than by reference, because the keys come from two
        // separate service collections.
        ITdmServicePort port = GetPort(configuredPorts, measuredPort.Key);
        if (port == null)
          continue;
        // A port on a card with conflicting card types stays in configuredPorts, so its link is
        // prepared even when the types match.
        if (port.Card.HasConflictingCardTypes())
          continue;
        // Removal is allowed here because the loop walks measuredPorts, not configuredPorts. What
        // is left afterwards needs preparing.
        if (configuredPorts[port] == measuredPort.Value)
          configuredPorts.Remove(port);
      }

      foreach (KeyValuePair<ITdmServicePort, TdmDefines.TdmType> configuredPort in configuredPorts)
      {
        scenario.AddComment("LOAD: Preparing port {0} for TDM", configuredPort);
        ITdmServicePort measuredPort = GetPort(measuredPorts, configuredPort.Key);
        List<ITdmService> loadedAndDeletedServices = new List<ITdmService>();
        // If the port is also measured, e.g. loaded as one type but now configured as another, the
        // bundles of services that exist in both models are disabled around
        // PrepareLinkBeforeServiceLoad and then enabled in the same order.
        if (measuredPort != null)
        {
          loadedAndDeletedServices = GetLoadedAndDeletedServices(measuredPort, Owner);
          foreach (ITdmService service in loadedAndDeletedServices)
          {
            scenario.Combine(measuredPort.DisableBundle(service));
          }
        }

        scenario.Combine(configuredPort.Key.PrepareLinkBeforeServiceLoad(configuredPort.Value));
        if (measuredPort != null)
        {
          foreach (ITdmService service in loadedAndDeletedServices)
          {
            scenario.Combine(measuredPort.EnableBundle(service));
          }
        }
      }

      // Ports still in configuredPorts were prepared in the loop above, so ContainsKey skips them
      // here. Only ports on this node are touched.
      foreach (ITdmService tdmService in tdmServicesToLoad)
      {
        foreach (INCPort insertedPort in tdmService.InsertedPorts)
        {
          ITdmServicePort port = insertedPort as ITdmServicePort;
          if (port == null)
            continue;
          if (port.Node.Equals(node) && !configuredPorts.ContainsKey(port))
            scenario.Combine(port.PrepareLinkBeforeServiceLoad(tdmService.TdmType));
        }
      }

      return scenario;
    }

    /// <summary>
    /// Keeps the measured port's TDM services whose Guid the configured container also knows.
    /// </summary>
    private List<ITdmService> GetLoadedAndDeletedServices(ITdmServicePort measuredPort, INetworkElementContainer networkConfigurator)
    {
      return measuredPort.Services.OfType<ITdmService>()
        .Where(s => networkConfigurator.FindNetworkElement<ITdmService>(s.Guid) != null)
        .ToList();
    }

    /// <summary>
    /// Clears the links of measured ports whose TDM type is not configured on the node, mirroring
    /// the pre-load pass.
    /// </summary>
    public override Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
    {
      INode node = element as INode;
      if (node == null)
        return new Scenario(element.Address, true);
      Scenario scenario = base.FixMismatchesAfterServiceUnLoad(node, measuredModel, ref result);
      Dictionary<ITdmServicePort, TdmDefines.TdmType> measuredPorts = GetMeasuredPorts(measuredModel, node);
      Dictionary<ITdmServicePort, TdmDefines.TdmType> configuredPorts = GetConfiguredPorts(node);
      foreach (KeyValuePair<ITdmServicePort, TdmDefines.TdmType> configuredPort in configuredPorts)
      {
        ITdmServicePort port = GetPort(measuredPorts, configuredPort.Key);
        if (port == null)
          continue;
        // Removal is allowed here because the loop walks configuredPorts. What remains in
        // measuredPorts must be cleared.
        if (measuredPorts[port] == configuredPort.Value)
          measuredPorts.Remove(port);
      }
      foreach (KeyValuePair<ITdmServicePort, TdmDefines.TdmType> measuredPort in measuredPorts)
      {
        scenario.AddComment("LOAD: Clearing port {0} from TDM", measuredPort);
        if (!measuredPort.Key.Card.HasConflictingCardTypes())
        {
          // Bundles are toggled only when a configured port with the same address exists, and only
          // for its services that are already in the measured model.
          ITdmServicePort port = GetPort(configuredPorts, measuredPort.Key);
          List<ITdmService> configuredAndLoadedServices = new List<ITdmService>();
          if (port != null)
          {
            configuredAndLoadedServices = GetConfiguredAndLoadedServices(port, measuredModel);
            foreach (ITdmService service in configuredAndLoadedServices)
            {
              scenario.Combine(port.DisableBundle(service));
            }
          }
          scenario.Combine(measuredPort.Key.ClearLinkAfterServiceUnload());
          if (port != null)
          {
            foreach (ITdmService service in configuredAndLoadedServices)
            {
              scenario.Combine(port.EnableBundle(service));
            }
          }
        }
        else
        {
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,
            "Skipping ClearLinkAfterServiceUnload on port {0} because of conflicting card types", measuredPort.Key);
        }
      }
      return scenario;
    }

    /// <summary>
    /// Acts only when NCPort.IsEqualPortList finds that the configured and measured TDM port lists
    /// differ.
    /// </summary>
    public override Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
    {
      INode node = element as INode;
      if (node == null)
        return new Scenario(element.Address, true);
      // Can be null when the node is not in the measured model.
      // SetPortAdminStateAndAcceptableFrameType then handles only the configured cards.
      INode measuredNode = measuredModel.FindElement<INode>(node.Address);
      Scenario scenario = base.FixMismatchesAfterServiceLoad(node, measuredModel, ref result);
      List<ITdmServicePort> measuredPorts = GetMeasuredPorts(measuredModel, node).Keys.ToList();
      List<ITdmServicePort> configuredPorts = GetConfiguredPorts(node).Keys.ToList();
      if (!NCPort.IsEqualPortList(configuredPorts, measuredPorts))
        SetPortAdminStateAndAcceptableFrameType(node, measuredNode, scenario);
      return scenario;
    }

    private List<ITdmService> GetConfiguredAndLoadedServices(ITdmServicePort configuredPort,
      IMeasuredModel measuredModel)
    {
      return configuredPort.Services.OfType<ITdmService>()
        .Where(s => measuredModel.FindNetworkElement<ITdmService>(s.Guid) != null)
        .ToList();
    }

    /// <summary>
    /// Selects TDM services in Owner.ServiceList that include the node and whose Guid is absent
    /// from the measured model.
    /// </summary>
    private List<ITdmService> GetTdmServicesToLoad(INode node, IMeasuredModel measuredModel)
    {
      List<ITdmService> tdmServicesToLoad = new List<ITdmService>();
      foreach (IService service in Owner.ServiceList.Where(s => s is ITdmService
                                          && s.NodeIsInService(node)
                                          && measuredModel.FindNetworkElement<ITdmService>(s.Guid) == null))
      {
        tdmServicesToLoad.Add(service as ITdmService);
      }
      return tdmServicesToLoad;
    }

    /// <summary>
    /// First pass over configured cards: a card whose ports have any service gets its first port
    /// set up. Otherwise that port is set down and admits all frame types. Second pass over
    /// measured cards that have no configured card of the same name: if a port still counts
    /// services, the first port is set down and admits all frame types.
    /// </summary>
    private void SetPortAdminStateAndAcceptableFrameType(INode node, INode measuredNode, Scenario scenario)
    {
      foreach (ITdmServiceCard card in node.GetAllChildrenOfType<ITdmServiceCard>(true))
      {
        if (card.PortList.Any(p => p.Services.Count > 0))
        {
          scenario.Combine(card.SetFirstPortUp());
        }
        else
        {
          scenario.Combine(card.SetFirstPortDown());
          scenario.Combine(card.SetFirstPortAcceptableFrameTypesAdmitAll());
        }
      }

      if (measuredNode == null)
        return;
      foreach (ITdmServiceCard card in measuredNode.GetAllChildrenOfType<ITdmServiceCard>(true))
      {
        MethodResult methodResult = new MethodResult();
        // The lookup result in methodResult is not used; only a null return counts as a missing
        // card.
        if (node.GetChildByName<ITdmServiceCard>(card.Name, ref methodResult) != null)
          continue;
        if (card.PortList.Any(p => p.NumberOfServices > 0))
        {
          scenario.Combine(card.SetFirstPortDown());
          scenario.Combine(card.SetFirstPortAcceptableFrameTypesAdmitAll());
        }
      }
    }

    private Dictionary<ITdmServicePort, TdmDefines.TdmType> GetConfiguredPorts(INode node)
    {
      return GetRelatedPorts(GetAllServices<ITdmService>(), node);
    }

    private Dictionary<ITdmServicePort, TdmDefines.TdmType> GetMeasuredPorts(IMeasuredModel measuredModel, INode node)
    {
      return GetRelatedPorts(measuredModel.GetElements<ITdmService>(), node);
    }

    /// <summary>
    /// Gathers the node's own ports from every service that has the node inserted, each tagged with
    /// that service's TdmType. A port used by several services is added once.
    /// </summary>
    private Dictionary<ITdmServicePort, TdmDefines.TdmType> GetRelatedPorts(IEnumerable<ITdmService> services, INode node)
    {
      Dictionary<ITdmServicePort, TdmDefines.TdmType> resultPorts = new Dictionary<ITdmServicePort, TdmDefines.TdmType>();

      foreach (ITdmService service in services)
      {
        if (!service.InsertedNodes.Contains(node))
          continue;
        foreach (ITdmServicePort port in service.InsertedPorts.OfType<ITdmServicePort>())
        {
          if (port.Node.Equals(node))
            resultPorts.AddIfNotExists(port, service.TdmType);
        }
      }
      return resultPorts;
    }

    /// <summary>
    /// Linear search by Address that returns the key object from values, so the caller can use it
    /// as an index into that dictionary. Returns null when no key matches.
    /// </summary>
    private ITdmServicePort GetPort(Dictionary<ITdmServicePort, TdmDefines.TdmType> values, ITdmServicePort port)
    {
      foreach (KeyValuePair<ITdmServicePort, TdmDefines.TdmType> value in values)
      {
        if (value.Key.Address.Equals(port.Address))
          return value.Key;
      }
      return null;
    }
  }
}
