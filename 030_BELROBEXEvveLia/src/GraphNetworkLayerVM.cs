/*
 * Highlights network elements on an existing network graph by switching the status of the tags on
 * its nodes and edges. Ports, cards, nodes and links light up their owning node and matching
 * edges. Connections go through the base connection drawing, and services and protocols light
 * every node and link they use. For services and protocols it also adds collapsible group nodes
 * whose children are port-as-nodes, tracked in three maps: group element to group node, group to
 * owner to ports, and (owner, port) to port node. Show calls register the shown element in
 * ElementsXInGraph so a repeat call returns early, and NoShow calls undo the same steps and
 * unregister it. Port groups are first registered collapsed by AddPort and only get child nodes
 * when OpenPortNodeGroup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.Canvas.Animated;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Styles;

namespace BELROBEX.EvveLia
{
	public class GraphNetworkLayerVM : MyGraphBaseVM, IGraphNetworkLayer
	{
		/// <summary>
		/// Wizard info of the protocol currently shown; only one protocol's info is held at a time.
		/// </summary>
		private ProtocolWizardToMiniAppInfo miniAppInfo;

		private ProtocolWizardToMiniAppInfo MiniAppInfo
		{
			get { return miniAppInfo; }
			// Disposes the previous info before replacing it, so assigning null, as
			// NoShowProtocolInGraph does, also disposes it.
			set
			{
				MiniAppInfo?.Dispose();
				miniAppInfo = value;
			}
		}


		/// <summary>
		/// Passed to the expander label style of each group node when AddGroupNode creates it, so
		/// the value set at that moment is the one the button uses.
		/// </summary>
		public System.Windows.Input.ICommand GroupCommand { get; set; }

		/// <summary>
		/// Per service or protocol, the wizard info last used to build its port tags; replaced and
		/// disposed on each expand, and disposed on hide and in RemoveGraphModel.
		/// </summary>
		private readonly Dictionary<IElement, IWizardToMiniAppInfo> elementWithInfo = new Dictionary<IElement, IWizardToMiniAppInfo>();

		/// <summary>
		/// Group element to its group node in the graph. The key is a configured node, or a switch
		/// card, or for an extension child card its extension parent.
		/// </summary>
		private readonly Dictionary<IElement, INode> groupNodes = new Dictionary<IElement, INode>();

		/// <summary>
		/// Group element to owner (service or protocol) to the ports that owner has in the group;
		/// filled by AddPort and emptied owner by owner in RemovePort.
		/// </summary>
		private readonly Dictionary<IElement, Dictionary<IElement, List<Port>>> portsInGroupNode = new Dictionary<IElement, Dictionary<IElement, List<Port>>>();

		/// <summary>
		/// (owner, port) to the port-as-node shown for it; only filled while its group is expanded.
		/// Lookups build fresh ElementPair values, so they match only if ElementPair compares by
		/// value.
		/// </summary>
		private readonly Dictionary<ElementPair, INode> portsInGraph = new Dictionary<ElementPair, INode>();

		public GraphNetworkLayerVM(bool foldingEnabled = false)
			: base(DllInfo.EnumInfoFor.eNetworkConnection, foldingEnabled)
		{
			// Draws edges above nodes, and installs a NoReshapeHandleProvider as the reshape
			// handle implementation for every node.
			EdgesInFront = true;
			ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
		}


		protected override void OnDispose()
		{
			try
			{
				// Any exception from base disposal is logged at Error level under the
				// NetworkConfigurator tracer and swallowed, so this override does not throw.
				base.OnDispose();
			}
			catch (Exception ex)
			{
				Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
			}
		}

		private void ShowPortInGraph(IElement port)
		{
			// Lights the node that owns the port and only the edges whose link has this port as
			// one of its two endpoints; nothing happens if the owner is not a ConfiguredNode or is
			// not in the graph.
			ConfiguredNode node = port.GetNode() as ConfiguredNode;
			if (node == null)
			{
				return;
			}

			IModelItem graphElement = null;
			if (ElementInGraph(node) && GetElementFromGraph(node, ref graphElement))
			{
				NetworkNodeTag tagNode = ((ITagOwner)graphElement).Tag as NetworkNodeTag;
				if (tagNode != null)
				{
					tagNode.NodeEnabledStatus = true;
					tagNode.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eDevice;
				}
				INode node1 = graphElement as INode;
				foreach (IEdge edge in ItsGraphVM.EdgesAt(node1))
				{
					NetworkLinkTag tagLink = ((ITagOwner)edge).Tag as NetworkLinkTag;
					// Edges whose tag carries no element or whose address is not a LinkAddress are
					// left unchanged.
					if (tagLink != null && tagLink.ItsElement != null && tagLink.ItsElement.ElementAddress is LinkAddress)
					{
						var link = (LinkAddress)tagLink.ItsElement.ElementAddress;
						Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.FirstEndPoint);
						Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.SecondEndPoint);
						// && binds tighter than ||, so this reads as (first endpoint is the port)
						// or (second endpoint is the port).
						if (port1 != null && port1.Equals(port) || port2 != null && port2.Equals(port))
						{
							tagLink.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLinkStatus;
							tagLink.LabelVisible = true;
						}
					}
				}
			}
		}

		private void NoShowPortInGraph(IElement port)
		{
			ConfiguredNode node = port.GetNode() as ConfiguredNode;
			if (node == null)
			{
				return;
			}

			// Dims the whole owning node and all its edges, not only the edges of this port.
			NoShowNodeInGraph(node);
		}

		private void ShowCardInGraph(IElement cardElement, bool withLinkStatus = true)
		{
			// Same as the port case, but an edge is lit when either endpoint is any port among the
			// card's Port children. For example, with card ports P1 and P2, a link from P2 to a
			// port on another node is lit.
			ConfiguredCard card = cardElement as ConfiguredCard;
			ConfiguredNode node = card?.GetNode() as ConfiguredNode;
			if (card == null || node == null)
			{
				return;
			}

			MethodResult methodResult = MethodResult.OK;
			List<Port> cardPorts = card.GetChildren<Port>(ref methodResult);


			IModelItem graphElement = null;
			if (ElementInGraph(node) && GetElementFromGraph(node, ref graphElement))
			{
				NetworkNodeTag tagNode = ((ITagOwner)graphElement).Tag as NetworkNodeTag;
				if (tagNode != null)
				{
					tagNode.NodeEnabledStatus = true;
					tagNode.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eDevice;
				}

				// With withLinkStatus false only the node is enabled and its edges keep their
				// current status.
				if (withLinkStatus)
				{
					INode node1 = graphElement as INode;
					foreach (IEdge edge in ItsGraphVM.EdgesAt(node1))
					{
						NetworkLinkTag tagLink = ((ITagOwner)edge).Tag as NetworkLinkTag;
						if (tagLink != null && tagLink.ItsElement != null && tagLink.ItsElement.ElementAddress is LinkAddress)
						{
							var link = (LinkAddress)tagLink.ItsElement.ElementAddress;
							Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.FirstEndPoint);
							Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(link.SecondEndPoint);
							if (port1 != null && cardPorts.Contains(port1) || port2 != null && cardPorts.Contains(port2))
							{
								tagLink.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLinkStatus;
								tagLink.LabelVisible = true;
							}
						}
					}
				}
			}
		}

		private void NoShowCardInGraph(IElement card)
		{
			ConfiguredNode node = card.GetNode() as ConfiguredNode;
			if (node == null)
			{
				return;
			}

			// Dims the whole owning node and all its edges, not only the edges of this card.
			NoShowNodeInGraph(node);
		}


		private void ShowNodeInGraph(IElement nodeElement, bool withLinkStatus = true)
		{
			// Delegates to the card and port variants for the node's child cards and ports; each
			// call enables the node again. A node with no child cards or ports gets no change at
			// all, not even its own enabling.
			ConfiguredNode node = nodeElement as ConfiguredNode;
			if (node == null)
			{
				return;
			}
			MethodResult methodResult = MethodResult.OK;
			foreach (ConfiguredCard card in node.GetChildren<ConfiguredCard>(ref methodResult))
			{
				ShowCardInGraph(card, withLinkStatus);
			}
			foreach (Port port in node.GetChildren<Port>(ref methodResult))
			{
				ShowPortInGraph(port);
			}
		}

		private void NoShowNodeInGraph(IElement node)
		{
			// Disables the node, resets its border to normal and disables every edge at it with
			// its label hidden, whichever element had lit them.
			IModelItem graphElement = null;
			if (ElementInGraph(node) && GetElementFromGraph(node, ref graphElement))
			{
				NetworkNodeTag tagNode = ((ITagOwner)graphElement).Tag as NetworkNodeTag;
				if (tagNode != null)
				{
					tagNode.NodeEnabledStatus = false;
					tagNode.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eNormal;
				}

				INode node1 = graphElement as INode;
				foreach (IEdge edge in ItsGraphVM.EdgesAt(node1))
				{
					NetworkLinkTag tagLink = ((ITagOwner)edge).Tag as NetworkLinkTag;
					if (tagLink != null)
					{
						tagLink.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
						tagLink.LabelVisible = false;
					}
				}
			}
		}

		public void ShowDeviceInGraph(IElement element, bool withLinkStatus = true)
		{
			// Address types other than port, card and node are ignored. Cards always get link
			// status, whatever withLinkStatus says.
			switch (element.ElementAddress.AddressType)
			{
				case AddressType.PortAddress:
					ShowPortInGraph(element);
					break;
				case AddressType.CardAddress:
					ShowCardInGraph(element, true);
					break;
				case AddressType.NodeAddress:
					ShowNodeInGraph(element, withLinkStatus);
					break;
			}
		}

		public void NoShowDeviceInGraph(IElement element)
		{
			// Port and card cases both end in NoShowNodeInGraph on the owning node.
			switch (element.ElementAddress.AddressType)
			{
				case AddressType.PortAddress:
					NoShowPortInGraph(element);
					break;
				case AddressType.CardAddress:
					NoShowCardInGraph(element);
					break;
				case AddressType.NodeAddress:
					NoShowNodeInGraph(element);
					break;
			}
		}

		public void ShowLinkInGraph(ConfiguredLink link)
		{
			// Already shown links return here; NoShowLinkInGraph removes the registration.
			if (ElementsXInGraph.ContainsKey(link))
			{
				return;
			}

			LinkAddress linkAddress = link.ElementAddress as LinkAddress;
			if (linkAddress == null)
			{
				return;
			}

			Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
			Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
			// A link whose endpoints cannot be resolved to ports with parents is not drawn and not
			// registered.
			if (port1 == null
				|| port1.Parent == null
				|| port2 == null
				|| port2.Parent == null)
			{
				return;
			}

			IElement node1 = port1.GetNode();
			IElement node2 = port2.GetNode();
			if (node1 == null || node2 == null)
			{
				return;
			}

			IModelItem graphElement2 = null;
			if (ElementInGraph(node1) && GetElementFromGraph(node1, ref graphElement2))
			{
				if (((ITagOwner)graphElement2).Tag is NetworkNodeTag tagNode)
				{
					// Each endpoint node gets one AddEnable here and one RemoveEnable in
					// NoShowLinkInGraph, so show and hide calls must stay paired.
					tagNode.AddEnable();
					tagNode.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eDevice;
				}
			}

			IModelItem graphElement3 = null;
			if (ElementInGraph(node2) && GetElementFromGraph(node2, ref graphElement3))
			{
				if (((ITagOwner)graphElement3).Tag is NetworkNodeTag tagNode)
				{
					tagNode.AddEnable();
					tagNode.NodeBorderStatus = NetworkNodeTag.EnumNodeStatus.eDevice;
				}
			}

			// Collects the link's own edge, stored as the items touched by this link.
			var topBottomItems = new List<IModelItem>();

			IModelItem graphElement = null;
			if (ElementInGraph(link) && GetElementFromGraph(link, ref graphElement))
			{
				if (((ITagOwner)graphElement).Tag is NetworkLinkTag tagLink)
				{
					tagLink.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eLinkStatus;
					tagLink.LabelVisible = true;
					topBottomItems.Add(graphElement);
				}
			}

			// Registered even when the link has no edge in the graph (empty list), so a second
			// call still returns early.
			ElementsXInGraph.Add(link, topBottomItems);
		}

		public void NoShowLinkInGraph(ConfiguredLink link)
		{
			// Mirrors ShowLinkInGraph with RemoveEnable on both end nodes; their border status is
			// left as it is.
			if (!ElementsXInGraph.ContainsKey(link))
			{
				return;
			}

			LinkAddress linkAddress = link.ElementAddress as LinkAddress;
			if (linkAddress == null)
			{
				return;
			}

			Port port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
			Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
			if (port1 == null
				|| port1.Parent == null
				|| port2 == null
				|| port2.Parent == null)
			{
				return;
			}

			IElement node1 = port1.GetNode();
			IElement node2 = port2.GetNode();

			IModelItem graphElement2 = null;
			if (ElementInGraph(node1) && GetElementFromGraph(node1, ref graphElement2))
			{
				if (((ITagOwner)graphElement2).Tag is NetworkNodeTag tagNode)
				{
					tagNode.RemoveEnable();
				}
			}

			IModelItem graphElement3 = null;
			if (ElementInGraph(node2) && GetElementFromGraph(node2, ref graphElement3))
			{
				if (((ITagOwner)graphElement3).Tag is NetworkNodeTag tagNode)
				{
					tagNode.RemoveEnable();
				}
			}

			IModelItem graphElement = null;
			if (ElementInGraph(link) && GetElementFromGraph(link, ref graphElement))
			{
				if (((ITagOwner)graphElement).Tag is NetworkLinkTag tagLink)
				{
					tagLink.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
					tagLink.LabelVisible = false;
				}
			}

			// Unregistered only after the endpoint checks pass, as in the show path.
			ElementsXInGraph.Remove(link);
		}

		public void ShowConnectionInGraph(Connection conn)
		{
			// Draws through the base AddConnectionInfo with AsConnectionForNetwork set; a
			// connection without data-handler info is neither drawn nor registered.
			if (ElementsXInGraph.ContainsKey(conn))
			{
				return;
			}

			if (conn.ConnectionInfoFromDataHandler == null)
			{
				return;
			}

			List<IModelItem> topBottomItems = new List<IModelItem>();
			var info = new AddInfo { AsConnectionForNetwork = true };

			AddConnectionInfo(conn.ConnectionInfoFromDataHandler, info);
			// The stored list stays empty because drawing happens in the base class.
			ElementsXInGraph.Add(conn, topBottomItems);
		}

		public void NoShowConnectionInGraph(Connection conn)
		{
			if (!ElementsXInGraph.ContainsKey(conn))
			{
				return;
			}

			if (conn.ConnectionInfoFromDataHandler == null)
			{
				return;
			}

			// Undoes what AddConnectionInfo drew for this connection's data-handler info.
			RemoveConnectionInfo(conn.ConnectionInfoFromDataHandler, false, true);
			ElementsXInGraph.Remove(conn);
		}

		public void ShowServiceInGraph(Service service)
		{
			// A service without a ServiceWizardDataHandler, a wizard or wizard model info returns
			// before registering, so NoShowServiceInGraph later does nothing for it.
			if (ElementsXInGraph.ContainsKey(service))
			{
				return;
			}

			if (!(service.GetDatahandler() is ServiceWizardDataHandler dataHandler))
			{
				return;
			}

			var topBottomItems = new List<IModelItem>();


			// The wizard is looked up by the service's runtime class name.
			GuiWizard wiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
			if (wiz == null)
			{
				return;
			}
			IWizardToModelInfo info = wiz.GetWizardInfo() as IWizardToModelInfo;
			if (info == null)
			{
				return;
			}
			// Each connection contributes its edge nodes (AddEnable plus AddService) and then its
			// links.
			List<Connection> connections = info.GetUsedConnectionsForService(service.GetItsWizardData());

			foreach (Connection connection in connections)
			{
				// add info
				if (connection.ConnectionInfoFromDataHandler != null)
				{
					foreach (Address addr in connection.ConnectionInfoFromDataHandler.ConnEdgeNodes)
					{
						ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(addr);
						if (node == null)
						{
							continue;
						}
						IModelItem modelItem = null;

						if (GetElementFromGraph(node, ref modelItem) && ((ITagOwner)modelItem).Tag is NetworkNodeTag tag)
						{
							tag.AddEnable();
							tag.AddService();
						}
					}

					// Connections that are not external LAN are walked LSP by LSP so each LSP is
					// recorded on the links it uses; external LAN connections use their plain link
					// list with no LSP.
					if (connection.ElementAddress.AddressType != AddressType.ExternalLanAddress)
					{
						foreach (LSPInfo lsp in connection.ConnectionInfoFromDataHandler.LSPs)
						{
							foreach (LinkAddress addr in lsp.Links)
							{
								ShowServiceOnLink(addr, ref topBottomItems, lsp);
							}
						}
					}
					else // conn
					{
						foreach (LinkAddress addr in connection.ConnectionInfoFromDataHandler.ConnLinks)
						{
							ShowServiceOnLink(addr, ref topBottomItems);
						}
					}
				}
			}
			// The stored list holds every lit edge, one entry per visit, so a link used by two
			// LSPs appears twice.
			ElementsXInGraph.Add(service, topBottomItems);
		}

		private void ShowServiceOnLink(LinkAddress addr, ref List<IModelItem> followMeModelItems, LSPInfo lspInfo = null)
		{
			// Lights one link for a service: AddService on its tag, appends the edge to the
			// caller's list, records the LSP once, and points the link's source and target tags at
			// its end nodes' tags.
			ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(addr);
			Port firstPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(addr.FirstEndPoint);
			Port secondPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(addr.SecondEndPoint);
			if (link == null)
			{
				return;
			}
			IModelItem graphElement = null;
			if (!GetElementFromGraph(link, ref graphElement))
			{
				return;
			}
			if (((ITagOwner)graphElement).Tag is NetworkLinkTag tagLink)
			{
				tagLink.AddService(false, false);
				followMeModelItems.Add(graphElement);
				// An LSP is added to the link only once, though AddService runs on every visit.
				if (lspInfo != null && !tagLink.LspInfoList.Contains(lspInfo))
				{
					tagLink.LspInfoList.Add(lspInfo);
				}

				IModelItem graphElement1 = null;
				IModelItem graphElement2 = null;
				if (GetElementFromGraph(firstPort.GetNode(), ref graphElement1))
				{
					tagLink.SourceTag = ((ITagOwner)graphElement1).Tag as ModelItemTag;
				}
				if (GetElementFromGraph(secondPort.GetNode(), ref graphElement2))
				{
					tagLink.TargetTag = ((ITagOwner)graphElement2).Tag as ModelItemTag;
				}
			}
		}

		public void NoShowServiceInGraph(Service service)
		{
			// Reverses ShowServiceInGraph in order: dispose stored info, remove the service's port
			// nodes, drop its ports from their groups (removing emptied group nodes), then call
			// RemoveEnable and RemoveService on the same nodes and links.
			if (!ElementsXInGraph.ContainsKey(service))
			{
				return;
			}

			ServiceWizardDataHandler dataHander = service.GetDatahandler() as ServiceWizardDataHandler;
			if (dataHander == null)
			{
				return;
			}

			if (elementWithInfo.ContainsKey(service))
			{
				(elementWithInfo[service] as IDisposable)?.Dispose();
				elementWithInfo.Remove(service);
			}

			// remove ports
			List<ElementPair> toRemove = new List<ElementPair>();
			// Keys are collected first and removed afterwards, because removing from a Dictionary
			// while enumerating it throws InvalidOperationException.
			foreach (var portInfo in portsInGraph)
			{
				if (portInfo.Key.First == service)
				{
					ItsGraphVM.Remove(portInfo.Value);
					toRemove.Add(portInfo.Key);
				}
			}

			foreach (ElementPair elementPair in toRemove)
			{
				portsInGraph.Remove(elementPair);
			}

			// Walks the same SelectedPorts list ShowServicePortsInGraph used. The method returns
			// at the first port that no longer resolves, so later steps and the unregistration are
			// skipped.
			foreach (Address portAddress in dataHander.SelectedPorts)
			{
				Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
				if (port == null)
				{
					return;
				}
				RemovePort(port, service);
			}


			// remove info
			GuiWizard wiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
			if (wiz == null)
			{
				return;
			}

			IWizardToModelInfo info = wiz.GetWizardInfo() as IWizardToModelInfo;
			if (info == null)
			{
				return;
			}

			List<Connection> connections = info.GetUsedConnectionsForService(service.GetItsWizardData());

			foreach (Connection connection in connections)
			{
				if (connection.ConnectionInfoFromDataHandler != null)
				{
					foreach (Address addr in connection.ConnectionInfoFromDataHandler.ConnEdgeNodes)
					{
						ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(addr);
						if (node == null)
						{
							continue;
						}

						IModelItem modelItem = null;

						if (GetElementFromGraph(node, ref modelItem) && ((ITagOwner)modelItem).Tag is NetworkNodeTag tag)
						{
							tag.RemoveEnable();
							tag.RemoveService();
						}
					}

					if (connection.ElementAddress.AddressType != AddressType.ExternalLanAddress)
					{
						foreach (LSPInfo lsp in connection.ConnectionInfoFromDataHandler.LSPs)
						{
							foreach (LinkAddress addr in lsp.Links)
							{
								NoShowServiceOnLink(addr, lsp);
							}
						}
					}
					else // conn
					{
						foreach (LinkAddress addr in connection.ConnectionInfoFromDataHandler.ConnLinks)
						{
							NoShowServiceOnLink(addr);
						}
					}
				}
			}
			ElementsXInGraph.Remove(service);
		}

		/// <summary>
		/// Drops this owner's ports from the group. The group node is removed and the port map of
		/// the group is discarded once no owner remains.
		/// </summary>
		private void RemovePort(Port port, IElement owner)
		{
			IElement node = port.Parent != null ? port.GetNode() : null;
			ConfiguredCard card = port.Parent as ConfiguredCard;
			// Resolves the group the same way AddPort does. For example, a port on an extension
			// child card resolves to its extension parent card, a port on a non-switch card
			// resolves to the node.
			IElement group = node != null && card is ISwitchCard ? (card is IExtensionChildCard childCard ? childCard.ExtensionParent : card) : node;
			if (group != null && portsInGroupNode.ContainsKey(group))
			{
				if (portsInGroupNode[group].ContainsKey(owner))
				{
					portsInGroupNode[group].Remove(owner);
				}
				// Once the last owner leaves, the group node and its entry go away; callers remove
				// the port-as-nodes from portsInGraph before calling this.
				if (portsInGroupNode[group].Count == 0)
				{
					RemoveGroupNode(group);
					portsInGroupNode.Remove(group);
				}
			}
		}

		private void NoShowServiceOnLink(LinkAddress addr, LSPInfo lspInfo = null)
		{
			// Undoes ShowServiceOnLink for one link. With no LSP given, Contains(null) finds
			// nothing, because ShowServiceOnLink never stores null.
			ConfiguredLink link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(addr);
			IModelItem graphElement = null;
			if (link == null)
			{
				return;
			}
			if (!GetElementFromGraph(link, ref graphElement))
			{
				return;
			}
			if (((ITagOwner)graphElement).Tag is NetworkLinkTag tagLink)
			{
				tagLink.RemoveService(false, false);
				if (tagLink.LspInfoList.Contains(lspInfo))
				{
					tagLink.LspInfoList.Remove(lspInfo);
				}
			}
		}

		public void ShowServicePortsInGraph(Service service)
		{
			// Registers each selected port with AddPort, which creates collapsed group nodes, then
			// opens the groups collected below. The wizard info is only checked for its type here.
			ServiceWizardDataHandler dataHandler = service.GetDatahandler() as ServiceWizardDataHandler;
			if (dataHandler == null)
			{
				return;
			}

			GuiWizard wiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
			if (wiz == null)
			{
				return;
			}

			if (!(wiz.GetWizardInfo() is IWizardToModelInfo info))
			{
				return;
			}

			foreach (Address port in dataHandler.SelectedPorts)
			{
				Port aPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
				// Stops at the first port that does not resolve, so no group is opened in that
				// case.
				if (aPort == null)
				{
					return;
				}
				AddPort(aPort, service);
			}

			List<IElement> cardGroupNodes = new List<IElement>();
			foreach (Address port in dataHandler.SelectedPorts)
			{
				Port aPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port);
				if (aPort == null)
				{
					continue;
				}

				IModelItem graphElement = null;

				ConfiguredNode node = aPort.Parent == null ? null : aPort.GetNode() as ConfiguredNode;
				if (node == null || !GetElementFromGraph(node, ref graphElement))
				{
					continue;
				}

				ConfiguredCard card = aPort.Parent as ConfiguredCard;
				bool isOnSwitchCard = card is ISwitchCard;
				// Here the group is the port's direct parent card. A switch-card group is opened
				// only when that card is an IExtensionParentCard; other switch-card groups stay
				// collapsed.
				IElement group = isOnSwitchCard ? aPort.Parent : node;
				if (!cardGroupNodes.Contains(group) && (!isOnSwitchCard || (card is IExtensionParentCard)))
				{
					cardGroupNodes.Add(group);
				}
			}

			foreach (IElement cardOrNode in cardGroupNodes)
			{
				OpenPortNodeGroup(cardOrNode);
			}
		}

		private void AddPort(Port port, IElement owner)
		{
			// Needs the port's node to be an INode in the graph; otherwise the port is not
			// registered.
			IModelItem graphElement = null;
			IElement node = port.Parent != null ? port.GetNode() : null;
			if (node == null || !GetElementFromGraph(node, ref graphElement))
			{
				return;
			}
			INode graphNode = graphElement as INode;
			if (graphNode == null)
			{
				return;
			}

			ConfiguredCard card = port.Parent as ConfiguredCard;
			bool isOnSwitchCard = card is ISwitchCard;
			// Switch-card ports group under their card (an extension child card under its
			// extension parent); all other ports group under their node.
			IElement group = isOnSwitchCard ? (card is IExtensionChildCard childCard ? childCard.ExtensionParent : card) : node;

			if (!groupNodes.ContainsKey(group))
			{
				AddGroupNode(group, isOnSwitchCard);
			}

			if (!portsInGroupNode.ContainsKey(group))
			{
				var it = new Dictionary<IElement, List<Port>>();
				portsInGroupNode.Add(group, it);
			}

			if (!portsInGroupNode[group].ContainsKey(owner))
			{
				portsInGroupNode[group].Add(owner, new List<Port>());
			}

			// Only records the port; the port node is created when OpenPortNodeGroup expands the
			// group.
			portsInGroupNode[group][owner].Add(port);
		}

		public void RemoveAllServicePorts()
		{
			// Collapsing first removes every port node and its portsInGraph entry; the group nodes
			// are then removed and all port registrations dropped. Stored wizard infos and
			// ElementsXInGraph are not touched.
			CollapseAll();
			foreach (IElement node in groupNodes.Keys.ToList())
			{
				RemoveGroupNode(node);
			}
			portsInGroupNode.Clear();
		}

		public void FollowServicePortsInGraph(Service service)
		{
            // With no service, every shown port node is enabled again.
            if (service == null)
            {
                foreach (var portInfo in portsInGraph)
                {
                    NetworkNodeTag tag = portInfo.Value.Tag as NetworkNodeTag;
                    if (tag != null)
                    {
                        tag.NodeEnabledStatus = true;
                    }
                }

                return;
            }
			
			ServiceWizardDataHandler dataHandler = service.GetDatahandler() as ServiceWizardDataHandler;
			if (dataHandler == null)
			{
				return;
			}

			// Builds (service, port) pairs with the same empty third value OpenPortNodeGroup uses,
			// so Contains matches them. For example, service S with P1 and protocol R with P2
			// leaves (S,P1) enabled and (R,P2) disabled.
			var toFollowPorts = new List<ElementPair>();

			foreach (KeyValuePair<IElement, Dictionary<IElement, List<Port>>> cardGroupInfo in portsInGroupNode)
			{
				foreach (KeyValuePair<IElement, List<Port>> service2PortsInfo in cardGroupInfo.Value)
				{
					if (service2PortsInfo.Key == service)
					{
						foreach (Port portInService in service2PortsInfo.Value)
						{
							toFollowPorts.Add(new ElementPair(service, portInService, ""));
						}
					}
				}
			}

			// Only port nodes currently in the graph are affected; ports in collapsed groups have
			// no node.
			foreach (var portInfo in portsInGraph)
			{
				NetworkNodeTag tag = portInfo.Value.Tag as NetworkNodeTag;
				if (tag != null)
				{
					tag.NodeEnabledStatus = toFollowPorts.Contains(portInfo.Key);
				}
			}
		}

		public void ShowProtocolInGraph(Protocol protocol)
		{
			// Showing another protocol replaces MiniAppInfo and disposes the previous info;
			// NoShowProtocolInGraph then uses whichever info is held.
			if (ElementsXInGraph.ContainsKey(protocol))
			{
				return;
			}

			GuiWizard wiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(protocol.GetType().Name);
			MiniAppInfo = wiz?.GetWizardInfo() as ProtocolWizardToMiniAppInfo;
			WCFWizardData wizardData = protocol.GetItsWizardData();

			if (MiniAppInfo == null || wizardData == null)
			{
				return;
			}

			// Without a graph control nothing is drawn and no ports are added, but the protocol is
			// still registered.
			if (ItsGraphControl != null)
			{
				MethodResult methodResult;
				// Monitoring properties are fetched for the protocol's address with the current
				// user cookie and handed to the info, which draws the protocol onto this graph.
				MonitoringData monitoringData = ((IWCFNetworkConfigurator)Statics.IWCF_NC).GetMonitoringProperties(protocol.ElementAddress, Statics.UserCookie, out methodResult);
				MiniAppInfo.ShowProtocolOnExistingGraph(this, wizardData, monitoringData);
				ShowProtocolPortsInGraph(protocol, MiniAppInfo.GetInvolvedPorts(wizardData));
			}
			ElementsXInGraph.Add(protocol, new List<IModelItem>());
		}

		public void NoShowProtocolInGraph(Protocol protocol)
		{
			// Mirrors the service hide path; the involved ports come from the current MiniAppInfo,
			// and clearing MiniAppInfo at the end disposes it.
			if (!ElementsXInGraph.ContainsKey(protocol))
			{
				return;
			}

			WCFWizardData wizardData = protocol.GetItsWizardData();
			if (MiniAppInfo == null || wizardData == null)
			{
				return;
			}

			if (elementWithInfo.ContainsKey(protocol))
			{
				(elementWithInfo[protocol] as IDisposable)?.Dispose();
				elementWithInfo.Remove(protocol);
			}

			// remove ports
			List<ElementPair> toRemove = new List<ElementPair>();
			foreach (var portInfo in portsInGraph)
			{
				if (portInfo.Key.First == protocol)
				{
					ItsGraphVM.Remove(portInfo.Value);
					toRemove.Add(portInfo.Key);
				}
			}

			foreach (ElementPair elementPair in toRemove)
			{
				portsInGraph.Remove(elementPair);
			}

			List<Port> ports = MiniAppInfo.GetInvolvedPorts(wizardData);
			foreach (Port port in ports)
			{
				RemovePort(port, protocol);
			}

			if (ItsGraphControl != null)
			{
				MiniAppInfo.NoShowProtocolOnExistingGraph(this);
			}
			ElementsXInGraph.Remove(protocol);
			MiniAppInfo = null;
		}

		private void ShowProtocolPortsInGraph(Protocol protocol, List<Port> ports)
		{
			// Unlike ShowServicePortsInGraph, groups here resolve extension child cards to their
			// parent and every collected group is opened.
			foreach (Port port in ports)
			{
				AddPort(port, protocol);
			}

			List<IElement> cardGroupNodes = new List<IElement>();
			foreach (Port port in ports)
			{
				IModelItem graphElement = null;

				IElement node = port.Parent != null ? port.GetNode() : null;
				if (node == null || !GetElementFromGraph(node, ref graphElement))
				{
					continue;
				}

				ConfiguredCard card = port.Parent as ConfiguredCard;
				bool isOnSwitchCard = card is ISwitchCard;
				IElement group = isOnSwitchCard ? (card is IExtensionChildCard childCard ? childCard.ExtensionParent : card) : node;

				if (!cardGroupNodes.Contains(group))
				{
					cardGroupNodes.Add(group);
				}
			}

			foreach (IElement cardOrNode in cardGroupNodes)
			{
				OpenPortNodeGroup(cardOrNode);
			}
		}

		private void AddGroupNode(IElement groupElement, bool isCard = false)
		{
			// Anchors the group to the graph node of the card's parent when isCard is set,
			// otherwise to the element itself; nothing is created if the anchor is missing or not
			// an INode.
			if (groupElement == null || groupNodes.ContainsKey(groupElement))
			{
				return;
			}

			IElement element = isCard ? groupElement.Parent : groupElement;
			IModelItem graphElement = null;
			if (!GetElementFromGraph(element, ref graphElement))
			{
				return;
			}
			INode graphNode = graphElement as INode;
			if (graphNode == null)
			{
				return;
			}

			PanelNodeStyle nodeStyle = new PanelNodeStyle(Colors.DimGray)
			{
				Insets = new InsetsD(10, 30, 10, 10),
				LabelInsetsColor = Colors.DarkGray
			};

			GroupPortsTag groupTag = new GroupPortsTag
			{
				ItsElement = groupElement
			};

			// The new group node starts as a 20 by 20 box at the anchor's top-left corner; its
			// group layouter arranges the children it gets later.
			var newNode = ItsGraphVM.CreateNode(new RectD(new PointD(graphNode.Layout.X, graphNode.Layout.Y), new SizeD(20, 20)), nodeStyle, groupTag);
			groupNodes.Add(groupElement, newNode);

			ComponentNodeLayouter[newNode] = true;
			GroupLayouterId[newNode] = new MyPortInGroupLayouter(60, 40);

			ILabelStyle expanderStyle = new MyExpandIconButtonStyle(GroupCommand);
			ItsGraphVM.AddLabel(newNode, InteriorLabelModel.NorthEast, expanderStyle, "");

			// The edge ties the group to its anchor node so both are laid out together.
			ItsGraphVM.CreateEdge(newNode, graphNode);
		}

		private void RemoveGroupNode(IElement node)
		{
			if (node == null || !groupNodes.ContainsKey(node))
			{
				return;
			}
			// Removes the node and its two layout registrations; the ports recorded in
			// portsInGroupNode for this group are kept.
			ItsGraphVM.Remove(groupNodes[node]);
			ComponentNodeLayouter.RemoveValue(groupNodes[node]);
			GroupLayouterId.RemoveValue(groupNodes[node]);
			groupNodes.Remove(node);
		}

		public void CollapseAll()
		{
			// A snapshot of the keys is needed because ClosePortNodeGroup removes and re-adds
			// entries in groupNodes.
			foreach (IElement groupElement in groupNodes.Keys.ToList())
			{
				ClosePortNodeGroup(groupElement);
			}
		}

		public void ExpandAll()
		{
			// Direct enumeration works because OpenPortNodeGroup changes portsInGraph and
			// elementWithInfo but not groupNodes.
			foreach (KeyValuePair<IElement, INode> pair in groupNodes)
			{
				OpenPortNodeGroup(pair.Key);
			}
		}

		public void OpenPortNodeGroup(IElement groupElement)
		{
			// Needs the group in both maps and a GroupPortsTag; the anchor is a card's parent node
			// or the element itself.
			if (groupElement == null || !portsInGroupNode.ContainsKey(groupElement))
			{
				return;
			}

			if (!groupNodes.ContainsKey(groupElement))
			{
				return;
			}
			GroupPortsTag groupTag = groupNodes[groupElement].Tag as GroupPortsTag;
			if (groupTag == null)
			{
				return;
			}

			ConfiguredCard card = groupElement as ConfiguredCard;
			IElement element = card != null ? card.Parent : groupElement;
			IModelItem graphElement = null;
			if (!GetElementFromGraph(element, ref graphElement))
			{
				return;
			}
			INode graphNode = graphElement as INode;
			if (graphNode == null)
			{
				return;
			}

			// For each owner the wizard info is rebuilt: the old one is disposed and replaced, and
			// its port tags are used for the nodes created below.
			groupTag.IsExpanded = true;
			foreach (KeyValuePair<IElement, List<Port>> pair in portsInGroupNode[groupElement])
			{
				GuiWizard wiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(pair.Key.GetType().Name);
				if (wiz == null)
				{
					continue;
				}

				Dictionary<Port, NetworkNodeTag> info = new Dictionary<Port, NetworkNodeTag>();

				if (elementWithInfo.ContainsKey(pair.Key))
				{
					(elementWithInfo[pair.Key] as IDisposable)?.Dispose();
					elementWithInfo.Remove(pair.Key);
				}


				IWizardToMiniAppInfo masterInfo = wiz.GetWizardInfo() as IWizardToMiniAppInfo;
				if (masterInfo != null)
				{
					masterInfo.GraphBaseVM = this;
					info = masterInfo.RetrievePortInfo(pair.Key, true);
					elementWithInfo.Add(pair.Key, masterInfo);
					(masterInfo as IDisposable)?.Dispose();
				}

				var toShowPorts = new List<Port>();
				// Order inside the group: back-end ports first, then the owner's ports on the
				// extension child card, then the other ports. For example, back-end B1, child C1
				// and front F1 give B1, C1, F1.
				toShowPorts.AddRange(portsInGroupNode[groupElement][pair.Key].Where(n => n.IsBackEndPort()).ToList());
				var extensionParentCard = card as IExtensionParentCard;
				if (extensionParentCard != null)
				{
					ConfiguredCard childCard = extensionParentCard.GetExtensionChildCard();
					if (childCard != null && portsInGroupNode.ContainsKey(childCard) && portsInGroupNode[childCard].ContainsKey(pair.Key))
					{
						toShowPorts.AddRange(portsInGroupNode[childCard][pair.Key]);
					}
				}
				toShowPorts.AddRange(portsInGroupNode[groupElement][pair.Key].Where(n => !n.IsBackEndPort()).ToList());

				foreach (Port port in toShowPorts)
				{
					ElementPair aPair = new ElementPair(pair.Key, port, "");
					// Existing (owner, port) nodes are skipped, so opening an open group creates
					// no duplicates.
					if (!portsInGraph.ContainsKey(aPair))
					{
						NetworkNodeTag tag;
						if (!info.ContainsKey(port))
						{
							// Ports without a tag from the wizard info get a plain port-as-node
							// tag.
							tag = new NetworkNodeTag(new PortAsNodeStyle())
							{
								ItsElement = port
							};
						}
						else
						{
							tag = info[port];
						}

						// Marks the tag by owner kind so the port node shows whether a service or
						// a protocol uses it.
						tag.AddEnable();
						if (pair.Key is Service) { tag.AddService(); }
						else if (pair.Key is Protocol) { tag.AddProtocol(); }

						var size = tag.DefaultNodeStyle.NodeSize;
						CardAsNodeTag tagc = tag as CardAsNodeTag;
						// Ports on an extension parent card that has a child card are flagged and
						// drawn 10 units wider.
						if (tagc != null && port.Parent is IExtensionParentCard && (port.Parent as IExtensionParentCard).GetExtensionChildCard() != null)
						{
							tagc.ExtensionCard = true;
							size.Width += 10;
						}
						var portAsNode = ItsGraphVM.CreateNode(new RectD(new PointD(graphNode.Layout.X, graphNode.Layout.Y), size),
							tag.DefaultNodeStyle.ItsStyle, tag);
						ItsGroupedGraph.SetParent(portAsNode, groupNodes[groupElement]);
						portsInGraph.Add(aPair, portAsNode);

						// Back-end ports on switch cards get their name as an 8 point label at the
						// bottom.
						if (port.Parent is ISwitchCard && port.IsBackEndPort())
						{
							ItsGraphVM.AddLabel(portAsNode, InteriorLabelModel.South, new SimpleLabelStyle(new Typeface("Arial"), 8, Brushes.Black), port.GetElementName());
						}
					}
				}
			}
		}

		public void ClosePortNodeGroup(IElement groupElement)
		{
			// Removes the port nodes of every owner, then recreates the group node empty and
			// collapsed at the anchor; the ports stay recorded so the group can be opened again.
			if (!portsInGroupNode.ContainsKey(groupElement))
			{
				return;
			}

			if (!groupNodes.ContainsKey(groupElement))
			{
				return;
			}
			GroupPortsTag groupTag = groupNodes[groupElement].Tag as GroupPortsTag;
			if (groupTag == null)
			{
				return;
			}

			groupTag.IsExpanded = false;
			foreach (KeyValuePair<IElement, List<Port>> pair in portsInGroupNode[groupElement])
			{
				foreach (Port port in pair.Value)
				{
					ElementPair aPair = new ElementPair(pair.Key, port, "");
					if (portsInGraph.ContainsKey(aPair))
					{
						ItsGraphVM.Remove(portsInGraph[aPair]);
						portsInGraph.Remove(aPair);
					}
				}
			}
			ConfiguredCard card = groupElement as ConfiguredCard;
			RemoveGroupNode(groupElement);

			AddGroupNode(groupElement, card != null);
		}

		public void GoToFootprint()
		{
			// Turns every node and link tag to its footprint look and clears the shown-element
			// registry so later Show calls draw again; group nodes and port nodes remain.
			foreach (INode node in ItsGraphVM.Nodes)
			{
				if (((ITagOwner)node).Tag is NetworkNodeTag tag)
				{

					tag.AsFootprint();
				}
			}

			foreach (IEdge edge in ItsGraphVM.Edges)
			{
				if (((ITagOwner)edge).Tag is NetworkLinkTag tag)
				{
					tag.AsFootprint();
				}
			}

			ElementsXInGraph.Clear();
		}

		public void GoToNormalView()
		{
			// Same as GoToFootprint, and also disables every node and every edge with its label
			// hidden.
			foreach (INode node in ItsGraphVM.Nodes)
			{
				if (((ITagOwner)node).Tag is NetworkNodeTag tag)
				{
					tag.AsFootprint();
					tag.NodeEnabledStatus = false;
				}
			}

			foreach (IEdge edge in ItsGraphVM.Edges)
			{
				if (((ITagOwner)edge).Tag is NetworkLinkTag tag)
				{
					tag.AsFootprint();
					tag.EdgeStatus = NetworkLinkTag.EnumEdgeStatus.eDisabled;
					tag.LabelVisible = false;
				}
			}

			ElementsXInGraph.Clear();
		}

		protected override void CreateInputModes()
		{
			// Viewer and editor modes hover the same item types and report hover changes to the
			// same handler.
			ViewerInputMode = new GraphViewerInputMode
			{
				ItemHoverInputMode =
				{
					HoverItems = GraphItemTypes.Label | GraphItemTypes.Edge | GraphItemTypes.Node |
								 GraphItemTypes.Port | GraphItemTypes.Bend,
				}
			};
			ViewerInputMode.ItemHoverInputMode.HoveredItemChanged += InputModeOnHoveredItemChanged;

			EditorInputMode = new MyNetworkGraphEditorInputMode
			{
				ItemHoverInputMode =
				{
					HoverItems = GraphItemTypes.Label | GraphItemTypes.Edge | GraphItemTypes.Node |
								 GraphItemTypes.Port | GraphItemTypes.Bend,
				}
			};
			EditorInputMode.ItemHoverInputMode.HoveredItemChanged += InputModeOnHoveredItemChanged;
		}

		public override void RemoveGraphModel()
		{
			// Every stored wizard info is disposed before the base removes the graph model.
			foreach (KeyValuePair<IElement, IWizardToMiniAppInfo> pair in elementWithInfo)
			{
				(pair.Value as IDisposable)?.Dispose();
			}
			elementWithInfo.Clear();
			base.RemoveGraphModel();
		}
	}
}
