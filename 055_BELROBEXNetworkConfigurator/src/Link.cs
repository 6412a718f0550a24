/*
 * Models a network link between up to two front ports, keeping its source and destination node
 * ids, name and info as properties registered on the element base. The constructor fills a fixed
 * two-slot port array, records the node id of each port that is present, and marks the link as not
 * yet stored with DatabaseId -1. The address is rebuilt on every read from the endpoint port
 * addresses, the name and the database id, so renaming raises an address-change notification.
 * Serialize creates the stored link, either directly in the database or through the configurator's
 * link manager, and only then lets the base class store the properties, while Unserialize deletes
 * through the link manager. GetMeasuredCopy turns the link into a one-sided WanLink for whichever
 * endpoint node is being measured.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator
{
  #region Properties

  public class Link : ElementNc, ILink {
    #region Values

    /// <summary>
    /// List containing exactly one or two ports attached to the link
    /// </summary>
    protected readonly IFrontPort[] FrontPorts = new IFrontPort[2];

    #endregion


    public Link(IFrontPort from, IFrontPort to) : base(ConfigDbAccess.PropertyHandlerType.LinkPropertyHandler) {
      // Must run before the node ids are assigned, because their setters write through
      // SetPropertyValue and need the properties already registered.
      InitProperties();

      FrontPorts[0] = from;
      if (null != from) {
        // When a port is null its node id is not set and keeps the property default of -1.
        SourceNodeId = from.Node.Id;
      }
      FrontPorts[1] = to;
      if (null != to) {
        DestinationNodeId = to.Node.Id;
      }

      // Serialize tests for -1 to decide whether the link still has to be created.
      DatabaseId = -1; // not yet in the database
    }

    private void InitProperties() {
      AddProperty(new GenericNCProperty<int>(this, new SourceNodeIdProperty()));
      AddProperty(new GenericNCProperty<int>(this, new DestinationNodeIdProperty()));
      AddProperty(new GenericNCProperty<string>(this, new LinkNameProperty()));
      AddProperty(new GenericNCProperty<string>(this, new LinkInfoProperty()));
    }

    #region Properties 

    public IFrontPort FromPort {
      get {
        return FrontPorts[0];
      }
    }

    public IFrontPort ToPort {
      get {
        return FrontPorts[1];
      }
    }
    /// <summary>
    /// Returns the first non-null port whose node is the given node, compared by reference because
    /// both operands are interface types; returns null when neither endpoint lies on that node.
    /// </summary>
    public IFrontPort GetPortInNode(INode node) {
      IFrontPort port = null;

      foreach (IFrontPort p in Ports) {
        if (null != p && p.Node == node) {
          port = p;
          break;
        }
      }

      return port;
    }

    public INode FromNode {
      get {
        INode fromNode = null;
        if (null != FromPort) {
          fromNode = FromPort.Node;
        }
        return fromNode;
      }
    }

    public INode ToNode {
      get {
        INode toNode = null;
        if (null != ToPort) {
          toNode = ToPort.Node;
        }
        return toNode;
      }
    }

    public List<IFrontPort> Ports {
      get {
        // A fresh copy on every call, so callers can change the list without touching the link's
        // own ports.
        List<IFrontPort> ports = new List<IFrontPort>(FrontPorts);
        return ports;
      }
    }

    public List<INode> Nodes {
      get {
        // May hold null for a missing endpoint; IsAdjacentTo skips nulls on this side.
        List<INode> nodes = new List<INode> { FromNode, ToNode };
        return nodes;
      }
    }

    public LinkAddress LinkAddress {
      get {
        return Address as LinkAddress;
      }
    }

    /// <summary>
    /// Adjacent means exactly one shared node: A-B against B-C counts 1 and is adjacent, A-B
    /// against B-A counts 2 (a parallel link) and A-B against C-D counts 0, so neither of those is.
    /// </summary>
    public bool IsAdjacentTo(ILink otherLink) {
      int nodesInCommon = 0;

      // check if the links have one node in common
      List<INode> nodesOfLink = Nodes;
      List<INode> nodesOfOtherLink = otherLink.Nodes;
      foreach (INode node in nodesOfLink) {
        if (null != node && nodesOfOtherLink.Contains(node)) {
          nodesInCommon++;
        }
      }

      return nodesInCommon == 1;
    }

    public LinkData ToLinkData() {
      return new LinkData() { LinkAddress = LinkAddress, LinkName = LinkName, LinkType = LinkType };
    }

    public INetworkConfigurator GetNetworkConfigurator() {
      // we can "ask" any node of this link for the network configurator
      INode firstNode = Nodes.FirstOrDefault(n => null != n);
      // The first non-null entry is asked, so a one-sided link still reaches the configurator
      // through its remaining node.
      return (firstNode as Node)?.NC;
    }

    internal void NotifyAddressChanged() {
      // The name property is passed because the name is part of the link address.
      NotifyAddressChanged(GetProperty(typeof(LinkNameProperty).Name));
    }

    #endregion

    #region ILinkAddressable

    public override Address Address {
      get {
        Address addressOfEndpoint1 = FromPort?.Address;
        Address addressOfEndpoint2 = ToPort?.Address;
        // A missing port contributes a null endpoint address; since a new object is built on each
        // read, the address always reflects the current name and database id.
        return new LinkAddress(addressOfEndpoint1, addressOfEndpoint2, LinkName, DatabaseId);
      }
    }

    #endregion

    #region IQ

    public virtual string LinkType => "";

    public string LinkName {
      get {
        MethodResult result = MethodResult.OK;
        return GetPropertyValue<string>(typeof(LinkNameProperty).Name, ref result);
      }
      set {
        MethodResult result = MethodResult.OK;
        string name = typeof(LinkNameProperty).Name;
        SetPropertyValue(name, value, ref result);
        // Renaming changes the address built in Address, so listeners are told after the value is
        // stored.
        NotifyAddressChanged(GetProperty(name));
      }
    }

    public int SourceNodeId {
      get {
        MethodResult result = MethodResult.OK;
        return GetPropertyValue<int>(typeof(SourceNodeIdProperty).Name, ref result);
      }
      private set {
        MethodResult result = MethodResult.OK;
        SetPropertyValue<int>(typeof(SourceNodeIdProperty).Name, value, ref result);
      }
    }

    public int DestinationNodeId {
      get {
        MethodResult result = MethodResult.OK;
        return GetPropertyValue<int>(typeof(DestinationNodeIdProperty).Name, ref result);
      }
      private set {
        MethodResult result = MethodResult.OK;
        SetPropertyValue<int>(typeof(DestinationNodeIdProperty).Name, value, ref result);
      }
    }

    public override string ElementName => LinkName;

    /// <summary>
    /// Children are reported only when port addresses are requested, and then both endpoint
    /// addresses are added, from port first.
    /// </summary>
    public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes) {
      List<T> childAddresses = new List<T>();

      if (addressTypes.Contains(AddressType.PortAddress)) {
        childAddresses.Add(FromPort.Address as T);
        childAddresses.Add(ToPort.Address as T);
      }
      return childAddresses;
    }

    public override List<Address> GetUserManagementComponents() {
      return new List<Address>() { FromPort.Address, ToPort.Address };
    }

    public override List<INode> GetInvolvedNodesToLoad() {
      return new List<INode> { FromNode, ToNode };
    }

    public override bool IsRelatedToNode(Address nodeAddress) {
      // Matches when either endpoint node's address equals the given address, whichever direction
      // the link runs.
      return ToNode.Address.Equals(nodeAddress) || FromNode.Address.Equals(nodeAddress);
    }

    /// <summary>
    /// Resolved through GetNetworkConfigurator on each access, so it is null when neither endpoint
    /// node gives a NetworkConfigurator.
    /// </summary>
    private IWCFNetworkMonitor LinkManager {
      get {
        NetworkConfigurator nc = GetNetworkConfigurator() as NetworkConfigurator;
        if (null != nc) {
          return nc.LinkManager;
        }
        return null;
      }
    }

    #endregion

    #region ISerialisable

    public override string ToString() {
      return Address.ToString();
    }

    public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params Object[] serializationInfo) {
      // Skipped entirely when a subclass or an earlier call has already assigned a database id.
      if (DatabaseId == -1) {
        // sub-class has not created any database entries
        Belrobex_Link wanLink = new Belrobex_Link();

        // source
        wanLink.Lnk_Belrobex_NetworkElements_Endpoint1 = null;
        if (null != FromPort) {
          // Endpoints are stored as the ports' database ids, or null for a missing side.
          wanLink.Lnk_Belrobex_NetworkElements_Endpoint1 = FromPort.DatabaseId;
        }

        // destination
        wanLink.Lnk_Belrobex_NetworkElements_Endpoint2 = null;
        if (null != ToPort) {
          wanLink.Lnk_Belrobex_NetworkElements_Endpoint2 = ToPort.DatabaseId;
        }

        // type
        if (null != LinkType) {
          wanLink.Link_LinkType = LinkType;
        }

        // A Guid as the first extra argument selects a direct insert inside the given transaction,
        // with the Guid text as timestamp; without it the link manager creates the link and
        // returns its id.
        if (serializationInfo.Length > 0 && serializationInfo[0].GetType() == typeof(Guid)) {
          wanLink.Link_TimeStamp = ((Guid)serializationInfo[0]).ToString();

          // component ID to show whether it has been created on a node or by the configuration tool
          wanLink.Lnk_Belrobex_Components = NetworkConfigurator.ComponentId;

          // insert into database
          DatabaseId = (int)database.InsertLink(transactionId, wanLink, ref result);
        } else {
          // LinkManager is null when no NetworkConfigurator can be reached through either node,
          // so this path needs an endpoint attached to a Node.
          DatabaseId = LinkManager.CreateLink(LinkAddress, LinkType, new Cookie() { IsAdmin = true, IsTrusted = true }, out result);
        }
      }

      // Properties are stored only once a database id exists, so a creation that leaves the id at
      // -1 writes nothing more.
      if (DatabaseId != -1) {
        base.Serialize(database, transactionId, ref result, serializationInfo);
      }
    }

    public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result) {
      // delete link on Network Manager
      LinkManager.DeleteLink(LinkAddress, new Cookie() { IsAdmin = true, IsTrusted = true }, out result);
    }

    #endregion

    #region IMeasuredCopyProvider Members

    /// <summary>
    /// Returns null unless the element is one of this link's endpoint nodes; when both ends lie on
    /// the same node the from side is chosen.
    /// </summary>
    public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer) {
      WanLink measuredElement = null;
      INode node = element as INode;

      if (FromNode == node) {
        IFrontPort port = neContainer.FindNetworkElement<IFrontPort>(FromPort.Address);
        // The copy keeps only the measured node's port, looked up in the measured model by
        // address, and leaves the far side empty.
        measuredElement = new WanLink(port, null);
        // Copying the far node id keeps the remote end identifiable although its port is absent.
        measuredElement.DestinationNodeId = DestinationNodeId;
        // Links the measured port back to the new copy so that port and link refer to each other.
        port.MyLink = measuredElement;
      }
      else if (ToNode == node) {
        IFrontPort port = neContainer.FindNetworkElement<IFrontPort>(ToPort.Address);
        measuredElement = new WanLink(null, port);
        measuredElement.SourceNodeId = SourceNodeId;
        port.MyLink = measuredElement;
      }

      if (measuredElement != null) {
        CopyToMeasuredElement(measuredElement, node, neContainer);
      }
      return measuredElement;
    }

    #endregion

    #region Automation

    #region ILinkNetworkLayerAutomation Members

    public virtual bool CreateConnectionOnCreate => false;

    /// <summary>
    /// By default no connection is created automatically; the result is reset to OK and null is
    /// returned for subclasses to override.
    /// </summary>
    public virtual IConnection AutoCreateConnection(ref MethodResult result) {
      result = MethodResult.OK;
      return null;
    }

    public virtual bool RegisterAutoCreatedConnection(IConnection connection) {
      return false;
    }

    /// <summary>
    /// The default getter always yields null and the setter discards the value.
    /// </summary>
    public virtual IConnection AutoConnection { get { return null; } set { } }

    public virtual string AutoConnectionName => string.Empty;

    #endregion

    #endregion Automation

    #region IDeserializable

    public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params Object[] deserializationInfo) {
      // Logging on both sides of the base call records the link and the outcome of loading its
      // properties.
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserializing Link ({0}, {1})", DatabaseId, Address);
      base.Deserialize(database, ref result, deserializationInfo);
      Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Deserialisation complete for Link {0}: result = {1}", DatabaseId, result);
    }

    #endregion

    #region Properties

    #region SourceNodeIdProperty

    public class SourceNodeIdProperty : NCPropertyImplementation<int> {
      public override int GetDefaultValue() {
        // -1 marks an unknown source node, the value left when the link has no from port.
        return -1;
      }
    }

    #endregion

    #region DestinationNodeIdProperty

    public class DestinationNodeIdProperty : NCPropertyImplementation<int> {
      public override int GetDefaultValue() {
        // -1 marks an unknown destination node, as when the link is built without a to port.
        return -1;
      }
    }

    #endregion

    #endregion
  }

  #endregion

}
