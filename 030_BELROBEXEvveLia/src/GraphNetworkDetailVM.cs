/*
 * Builds a detail graph around one selected network element: a configured node, link, connection
 * or service. Each model element is drawn as one edge between two small view nodes, and
 * ElementsXInGraph maps the element to its view items, normally with its own edge first. Each
 * public method clears the graph, walks the model outward from the selected element and records in
 * nodePlacerMap which tree placer every view node gets. An element reached a second time is
 * usually not drawn again; the extra views leading to it are collected and joined by edges only
 * after DoCustomLayoutNetwork has run. The keys of ElementsXInGraph are returned as the related
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout.Tree;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
	public class GraphNetworkDetailVM : MyGraphBaseVM, IGraphNetworkDetail
	{
		/// <summary>
		/// Supplies PlacerRoot, PlacerLeft and PlacerRight for nodePlacerMap and is the layouter
		/// passed to DoCustomLayoutNetwork.
		/// </summary>
		private readonly ServiceDetailLayouter detailLayouter;
		/// <summary>
		/// Transparent pen and fill, so the tail end of every element edge is invisible and only
		/// the target ellipses show.
		/// </summary>
		private readonly INodeStyle sourceNodeStyle = new ShapeNodeStyle(ShapeNodeShape.Ellipse, new Pen(Brushes.Transparent, 1), Brushes.Transparent);
		private readonly INodeStyle targetNodeStyle = new ShapeNodeStyle(ShapeNodeShape.Ellipse, new Pen(Brushes.Gray, 1), Brushes.Black);
		/// <summary>
		/// Registered in the mapper registry under GenericTreeLayouter.NodePlacerDpKey, the key the
		/// yFiles tree layouter reads each node's placer from; every public method fills it before
		/// the layout step.
		/// </summary>
		private IMapper<INode, INodePlacer> nodePlacerMap;

		public GraphNetworkDetailVM() : base(DllInfo.EnumInfoFor.eNetworkDetail, false, false)
		{
			detailLayouter = new ServiceDetailLayouter();

			// Any mapper already registered under the key is removed first, so the registry holds
			// exactly this dictionary.
			ItsGraphVM.MapperRegistry.RemoveMapper(GenericTreeLayouter.NodePlacerDpKey);
			nodePlacerMap = new DictionaryMapper<INode, INodePlacer>();
			ItsGraphVM.MapperRegistry.AddMapper(GenericTreeLayouter.NodePlacerDpKey, nodePlacerMap);

			// Remove the resize handles
			ItsGraphVM.GetDecorator().NodeDecorator.ReshapeHandleProviderDecorator.SetImplementation(new NoReshapeHandleProvider());
		}
		public override void RemoveGraphModel()
		{
			// The map is replaced and re-registered rather than cleared, so the field and the
			// registry keep pointing at the same instance and no placer from the previous graph
			// survives.
			ItsGraphVM.MapperRegistry.RemoveMapper(GenericTreeLayouter.NodePlacerDpKey);
			nodePlacerMap = new DictionaryMapper<INode, INodePlacer>();
			ItsGraphVM.MapperRegistry.AddMapper(GenericTreeLayouter.NodePlacerDpKey, nodePlacerMap);

			base.RemoveGraphModel();
		}


		#region IGraphNetworkDetail implementation
		/// <summary>
		/// Populates the graph from a selected Node in the Network graph.
		/// </summary>
		/// <param name="node"></param>
		public void NodeInDetail(ConfiguredNode node, List<IElement> linksInNode, out List<IElement> relatedElements)
		{
			// Clears the graph and the placer map; relatedElements is set to an empty list first
			// so every early return still yields a list.
			RemoveGraphModel();
			relatedElements = new List<IElement>();

			INode sourceNodeView;
			INode targetNodeView;

			if (!AddNodeInDetail(node, out sourceNodeView, out targetNodeView))
				return;

			// The selected node's source view is the tree root and its target view goes right, so
			// all links, connections and services hang to the right of it.
			nodePlacerMap[sourceNodeView] = detailLayouter.PlacerRoot;
			nodePlacerMap[targetNodeView] = detailLayouter.PlacerRight;

			// Both maps collect elements that are already drawn when reached again: the element
			// maps to the extra views that also lead to it. Those edges are added only after the
			// layout.
			var connectionsXService = new Dictionary<Connection, List<INode>>();
			var servicesXConnection = new Dictionary<Service, List<INode>>();

			// foreach link
			foreach (var link in linksInNode.OfType<ConfiguredLink>())
			{
				INode linkSourceView;
				INode linkTargetView;
				if (!AddLinkInDetail(link, out linkSourceView, out linkTargetView))
					return;

				nodePlacerMap[linkSourceView] = detailLayouter.PlacerRight;
				nodePlacerMap[linkTargetView] = detailLayouter.PlacerRight;

				// add link-connection-edge
				var linkConnEdge = AddLinkConnEdge(link, targetNodeView, linkSourceView);
				ElementsXInGraph[link].Add(linkConnEdge);

				// foreach connection in link
				foreach (var element1 in link.GetContainingElementsAsList())
				{
					var conn = element1 as Connection;
					if (conn == null) continue;
					// A connection carried by two links is drawn under the first link only; the
					// second link's target view is remembered instead.
					if (ElementsXInGraph.ContainsKey(conn))
					{
						if (connectionsXService.ContainsKey(conn))
							connectionsXService[conn].Add(linkTargetView);
						else
							connectionsXService.Add(conn, new List<INode> { linkTargetView });
						continue;
					}

					INode connSourceView;
					INode connTargetView;
					// The connection is known to be absent here, so the result is not checked.
					AddConnectionInDetail(conn, out connSourceView, out connTargetView);

					nodePlacerMap[connSourceView] = detailLayouter.PlacerRight;
					nodePlacerMap[connTargetView] = detailLayouter.PlacerRight;

					// add conn-service-edge
					var connServiceEdge = AddLinkConnEdge(conn, linkTargetView, connSourceView);
					ElementsXInGraph[conn].Add(connServiceEdge);

					// foreach service in connection
					foreach (var element2 in conn.GetContainingElementsAsList())
					{
						var s = element2 as Service;
						if (s == null) continue;
						// A service used by several connections is drawn once; later connections'
						// target views are remembered for the extra edges.
						if (ElementsXInGraph.ContainsKey(s))
						{
							if (servicesXConnection.ContainsKey(s))
								servicesXConnection[s].Add(connTargetView);
							else
								servicesXConnection.Add(s, new List<INode> { connTargetView });
							continue;
						}

						INode serviceSourceView;
						INode serviceTargetView;
						if (!AddServiceInDetail(s, out serviceSourceView, out serviceTargetView, ref connTargetView))
							continue;

						nodePlacerMap[serviceSourceView] = detailLayouter.PlacerRight;
						nodePlacerMap[serviceTargetView] = detailLayouter.PlacerRight;
					}
				}
			}

			// The layout runs before the extra edges exist, so it sees only the edges created for
			// first-time elements.
			DoCustomLayoutNetwork(detailLayouter);

			// special relations from multiple connections/services to other connections/services
			foreach (var multiSourceElem in connectionsXService)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				// list[0] is the connection's own edge (source to target), so its tail is the
				// connection's source view. Example: connection C drawn under link L1 and reached
				// again via L2 gets an edge from L2's target view to C's source view.
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				var edge1TailView = edge1.GetSourceNode();
				var tag = new DetailLinkTag { ItsElement = multiSourceElem.Key, AsFootprint = false, LabelAllowed = false };
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					var edge2 = ItsGraphVM.CreateEdge(multiTargetView, edge1TailView, tag.DefaultLinkStyle, tag);
					ElementsXInGraph[multiSourceElem.Key].Add(edge2);
				}
			}
			foreach (var multiSourceElem in servicesXConnection)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				// For a service, list[0] is the connection-to-service edge from
				// AddServiceInDetail, whose head is the service's source view; each further
				// connection's target view is joined to that same view.
				var edge1HeadView = edge1.GetTargetNode();
				var tag = new DetailLinkTag { ItsElement = multiSourceElem.Key, AsFootprint = false, LabelAllowed = false };
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					var edge2 = ItsGraphVM.CreateEdge(multiTargetView, edge1HeadView, tag.DefaultLinkStyle, tag);
					ElementsXInGraph[multiSourceElem.Key].Add(edge2);
				}
			}

			// Every element drawn, including the selected node, is returned.
			relatedElements = ElementsXInGraph.Keys.ToList();
		}

		/// <summary>
		/// Populates the graph from a selected Link in the Network graph.
		/// </summary>
		/// <param name="link"></param>
		public void LinkInDetail(ConfiguredLink link, out List<IElement> relatedElements)
		{
			RemoveGraphModel();
			relatedElements = new List<IElement>();

			INode linkSourceView;
			INode linkTargetView;
			if (!AddLinkInDetail(link, out linkSourceView, out linkTargetView))
				return;

			// The link is the root here; its endpoint nodes go left and its connections go right.
			nodePlacerMap[linkSourceView] = detailLayouter.PlacerRoot;
			nodePlacerMap[linkTargetView] = detailLayouter.PlacerRight;

			// LEFT side
			var port0 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).FirstEndPoint);
			var port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).SecondEndPoint);
			var node0 = port0.GetNode() as ConfiguredNode;
			var node1 = port1.GetNode() as ConfiguredNode;

			// add node0
			INode sourceNode0View = null;
			INode targetNode0View = null;
			// Endpoint nodes are drawn reversed and placed left, so the left branch mirrors the
			// right one.
			if (node0 != null && AddNodeInDetail(node0, out sourceNode0View, out targetNode0View, true))
			{
				nodePlacerMap[sourceNode0View] = detailLayouter.PlacerLeft;
				nodePlacerMap[targetNode0View] = detailLayouter.PlacerLeft;
			}

			// add EdgeSource (from link source to targetNode0)
			if (targetNode0View != null)
			{
				var link0Conn0Edge = AddLinkConnEdge(link, linkSourceView, targetNode0View);
				ElementsXInGraph[link].Add(link0Conn0Edge);
			}

			// add node1
			INode sourceNode1View = null;
			INode targetNode1View = null;
			if (node1 != null && AddNodeInDetail(node1, out sourceNode1View, out targetNode1View, true))
			{
				nodePlacerMap[sourceNode1View] = detailLayouter.PlacerLeft;
				nodePlacerMap[targetNode1View] = detailLayouter.PlacerLeft;
			}
			
			// add EdgeTarget (from link source to targetNode1)
			if (targetNode1View != null)
			{
				var link0Conn1Edge = AddLinkConnEdge(link, linkSourceView, targetNode1View);
				ElementsXInGraph[link].Add(link0Conn1Edge);
			}

			// RIGHT side
			var servicesXConnection = new Dictionary<Service, List<INode>>();

			// foreach connection in link
			foreach (var element1 in link.GetContainingElementsAsList())
			{
				// Connections are not checked for duplicates here, unlike services below.
				var conn = element1 as Connection;
				if (conn == null) continue;

				INode connSourceView;
				INode connTargetView;
				AddConnectionInDetail(conn, out connSourceView, out connTargetView);

				nodePlacerMap[connSourceView] = detailLayouter.PlacerRight;
				nodePlacerMap[connTargetView] = detailLayouter.PlacerRight;

				// add conn-service-edge
				var connServiceEdge = AddLinkConnEdge(conn, linkTargetView, connSourceView);
				ElementsXInGraph[conn].Add(connServiceEdge);

				// foreach service in connection
				foreach (var element2 in conn.GetContainingElementsAsList())
				{
					var s = element2 as Service;
					if (s == null) continue;

					// A service shared by two connections of this link is drawn once; the other
					// connection target views are remembered.
					if (ElementsXInGraph.ContainsKey(s))
					{
						if (servicesXConnection.ContainsKey(s))
							servicesXConnection[s].Add(connTargetView);
						else
							servicesXConnection.Add(s, new List<INode> { connTargetView });
						continue;
					}

					INode serviceSourceView;
					INode serviceTargetView;
					if (!AddServiceInDetail(s, out serviceSourceView, out serviceTargetView, ref connTargetView))
						continue;

					nodePlacerMap[serviceSourceView] = detailLayouter.PlacerRight;
					nodePlacerMap[serviceTargetView] = detailLayouter.PlacerRight;
				}
			}

			DoCustomLayoutNetwork(detailLayouter);

			// special relations from multiple connections/services to other connections/services
			foreach (var multiSourceElem in servicesXConnection)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				var edge1HeadView = edge1.GetTargetNode();
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					// Only views whose tag carries a model element get an extra edge.
					var tag = multiTargetView.Tag as ModelItemTag;
					if (tag?.ItsElement == null) continue;
					var tag2 = new DetailLinkTag { ItsElement = multiSourceElem.Key, AsFootprint = false, LabelAllowed = false };
					var edge2 = ItsGraphVM.CreateEdge(multiTargetView, edge1HeadView, tag2.DefaultLinkStyle, tag2);
					ElementsXInGraph[multiSourceElem.Key].Add(edge2);
				}
			}

			relatedElements = ElementsXInGraph.Keys.ToList();
		}

		/// <summary>
		/// Populates the graph from a selected Connection in the Network graph.
		/// </summary>
		/// <param name="conn"></param>
		public void ConnectionInDetail(Connection conn, out List<IElement> relatedElements)
		{
			RemoveGraphModel();
			relatedElements = new List<IElement>();

			// Only connections whose data handler is a ConnectionWizardDataHandler are shown; any
			// other handler leaves the graph empty.
			var connDataHandler = conn.GetDatahandler() as ConnectionWizardDataHandler;
			if (connDataHandler == null) return;

			INode connSourceView;
			INode connTargetView;

			// save a list of all services of the connection
			var relatedServices = conn.GetContainingElementsAsList();

			AddConnectionInDetail(conn, out connSourceView, out connTargetView);

			nodePlacerMap[connSourceView] = detailLayouter.PlacerRoot;
			nodePlacerMap[connTargetView] = detailLayouter.PlacerRight;

			var connectedNodesXLink = new Dictionary<ConfiguredNode, List<INode>>();
			// foreach link in connection
			if (connDataHandler.XTRANConnectionInfo == null)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ConnectionInDetail");
				return;
			}
			foreach (var linkAddress in connDataHandler.XTRANConnectionInfo.ConnLinks)
			{
				var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkAddress);
				INode linkSourceView;
				INode linkTargetView;
				// Links that do not resolve or are already drawn are skipped along with their
				// endpoint nodes.
				if (link == null || !AddLinkInDetail(link, out linkSourceView, out linkTargetView, true)) continue;

				nodePlacerMap[linkSourceView] = detailLayouter.PlacerLeft;
				nodePlacerMap[linkTargetView] = detailLayouter.PlacerLeft;

				// add conn-link-edge
				var linkConnEdge = AddLinkConnEdge(conn, connSourceView, linkTargetView);
				ElementsXInGraph[conn].Add(linkConnEdge);

				// each node1 port of link
				var port0 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).FirstEndPoint);
				var port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).SecondEndPoint);
				var node0 = port0.GetNode() as ConfiguredNode;
				var node1 = port1.GetNode() as ConfiguredNode;
				if (node0 == null || node1 == null) continue;

				// LEFT SIDE
				if (ElementsXInGraph.ContainsKey(node0))
				{
					if (connectedNodesXLink.ContainsKey(node0))
						connectedNodesXLink[node0].Add(linkSourceView);
					else
						connectedNodesXLink.Add(node0, new List<INode> {linkSourceView});
				}
				else
				{
					INode sourceNode0View = null;
					INode targetNode0View = null;
					if (AddNodeInDetail(node0, out sourceNode0View, out targetNode0View, true))
					{
						nodePlacerMap[sourceNode0View] = detailLayouter.PlacerLeft;
						nodePlacerMap[targetNode0View] = detailLayouter.PlacerLeft;
					}

					// add Edge from link source to node0
					var edge0 = AddLinkConnEdge(link, linkSourceView, targetNode0View);
					ElementsXInGraph[link].Add(edge0);
				}

				if (ElementsXInGraph.ContainsKey(node1))
				{
					if (connectedNodesXLink.ContainsKey(node1))
						connectedNodesXLink[node1].Add(linkSourceView);
					else
						connectedNodesXLink.Add(node1, new List<INode> {linkSourceView});
				}
				else
				{
					INode sourceNode1View = null;
					INode targetNode1View = null;
					if (AddNodeInDetail(node1, out sourceNode1View, out targetNode1View,true))
					{
						nodePlacerMap[sourceNode1View] = detailLayouter.PlacerLeft;
						nodePlacerMap[targetNode1View] = detailLayouter.PlacerLeft;
					}

					// add Edge from link source to node1
					var edge1 = AddLinkConnEdge(link, linkSourceView, targetNode1View);
					ElementsXInGraph[link].Add(edge1);
				}
			}


			// RIGHT SIDE
			// add the rest of the services
			foreach (var element in relatedServices)
			{
				var s = element as Service;
				if (s == null || ElementsXInGraph.ContainsKey(s)) continue;

				INode serviceSourceView;
				INode serviceTargetView;

				if (!AddServiceInDetail(s, out serviceSourceView, out serviceTargetView, ref connTargetView))
					continue;

				nodePlacerMap[serviceSourceView] = detailLayouter.PlacerRight;
				nodePlacerMap[serviceTargetView] = detailLayouter.PlacerRight;
			}

			// do global layout step
			DoCustomLayoutNetwork(detailLayouter);

			// special relations from multiple nodes to link
			foreach (var multiSourceElem in connectedNodesXLink)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				// Node edges here are drawn reversed (target view to source view), so the tail of
				// list[0] is the node's target view.
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				var edge1TailView = edge1.GetSourceNode();
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					var tag = multiTargetView.Tag as ModelItemTag;
					if (tag?.ItsElement == null) continue;
					// The tag comes from the link's source view, so the extra edge belongs to the
					// link, like edge0 above, and is stored under the link.
					var tag2 = new DetailLinkTag { ItsElement = tag.ItsElement, AsFootprint = false, LabelAllowed = false };
					var edge2 = ItsGraphVM.CreateEdge(multiTargetView, edge1TailView, tag2.DefaultLinkStyle, tag2);
					ElementsXInGraph[tag.ItsElement].Add(edge2);
				}
			}

			relatedElements = ElementsXInGraph.Keys.ToList();
		}

		/// <summary>
		/// Populates the graph from a selected Service in the Network graph.
		/// </summary>
		/// <param name="service"></param>
		public void ServiceInDetail(Service service, out List<IElement> relatedElements)
		{
			RemoveGraphModel();
			relatedElements = new List<IElement>();

			// The wizard is looked up by the service's runtime type name; if the wizard, its data
			// or its model info is missing, the graph stays empty.
			var iWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
			if (iWizard == null) return;

			var wizardData = service.GetItsWizardData();
			if (wizardData == null) return;

			var wizardToModelInfo = iWizard.GetWizardInfo() as IWizardToModelInfo;
			if (wizardToModelInfo == null) return;

			// save every related configured node
			var relatedNodes = new Dictionary<ConfiguredNode, List<INode>>();

			// save every related link
			var relatedLinks = new Dictionary<ConfiguredLink, List<INode>>();

			// Each connection the wizard reports for this service becomes a reversed, left-placed
			// branch.
			foreach (var conn in wizardToModelInfo.GetUsedConnectionsForService(service.GetItsWizardData()))
			{
				// A connection without info ends the whole method: elements added so far stay
				// drawn, no layout runs and relatedElements stays empty.
				if (conn.ConnectionInfoFromDataHandler == null)
					return;
				INode connSourceView = null;
				INode connTargetView = null;
				AddConnectionInDetail(conn, out connSourceView, out connTargetView, true);

				nodePlacerMap[connSourceView] = detailLayouter.PlacerLeft;
				nodePlacerMap[connTargetView] = detailLayouter.PlacerLeft;

				// LINKS
				foreach (var linkAddress in conn.ConnectionInfoFromDataHandler.ConnLinks)
				{
					var link = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkAddress);
					if (link == null) continue;

					// A link used by several connections is drawn once; each further connection's
					// source view is remembered in relatedLinks.
					if (ElementsXInGraph.ContainsKey(link))
					{
						if (relatedLinks.ContainsKey(link))
							relatedLinks[link].Add(connSourceView);
						else
							relatedLinks.Add(link, new List<INode> { connSourceView });
						continue;
					}

					INode linkSourceView = null;
					INode linkTargetView = null;
					if (!AddLinkInDetail(link, out linkSourceView, out linkTargetView, true))
						continue;

					nodePlacerMap[linkSourceView] = detailLayouter.PlacerLeft;
					nodePlacerMap[linkTargetView] = detailLayouter.PlacerLeft;

					// add conn-link-edge
					var linkConnEdge = AddLinkConnEdge(link, connSourceView, linkTargetView);
					ElementsXInGraph[conn].Add(linkConnEdge);

					var port0 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).FirstEndPoint);
					var port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((link.ElementAddress as LinkAddress).SecondEndPoint);
					var node0 = port0.GetNode() as ConfiguredNode;
					var node1 = port1.GetNode() as ConfiguredNode;
					if (node0 == null || node1 == null) continue;

					// LEFT
					if (ElementsXInGraph.ContainsKey(node0))
					{
						if (relatedNodes.ContainsKey(node0))
							relatedNodes[node0].Add(linkSourceView);
						else
							relatedNodes.Add(node0, new List<INode> {linkSourceView});
					}
					else
					{
						// add node0
						INode sourceNode0View = null;
						INode targetNode0View = null;
						if (AddNodeInDetail(node0, out sourceNode0View, out targetNode0View, true))
						{
							nodePlacerMap[sourceNode0View] = detailLayouter.PlacerLeft;
							nodePlacerMap[targetNode0View] = detailLayouter.PlacerLeft;
						}

						// add Edge from link to node0
						var link0Edge0 = AddLinkConnEdge(link, linkSourceView, targetNode0View);
						ElementsXInGraph[link].Add(link0Edge0);
					}

					// node 1
					if (ElementsXInGraph.ContainsKey(node1))
					{
						if (relatedNodes.ContainsKey(node1))
							relatedNodes[node1].Add(linkSourceView);
						else
							relatedNodes.Add(node1, new List<INode> {linkSourceView});
					}
					else
					{
						// add node1
						INode sourceNode1View = null;
						INode targetNode1View = null;
						if (AddNodeInDetail(node1, out sourceNode1View, out targetNode1View, true))
						{
							nodePlacerMap[sourceNode1View] = detailLayouter.PlacerLeft;
							nodePlacerMap[targetNode1View] = detailLayouter.PlacerLeft;
						}

						// add Edge from link to node1
						var link0Edge1 = AddLinkConnEdge(link, linkSourceView, targetNode1View);
						ElementsXInGraph[link].Add(link0Edge1);
					}
				}

				// add the service (only once)
				if (ElementsXInGraph.ContainsKey(service))
				{
					// add conn-service-edge
					var list = ElementsXInGraph[service];
					if (list.Count > 0)
					{
						var edge1 = list[0] as IEdge;
						if (edge1 != null)
						{
							var tailView = edge1.GetSourceNode();
							var tag2 = new DetailLinkTag { ItsElement = service };
							var edge2 = ItsGraphVM.CreateEdge(tailView, connTargetView, tag2.DefaultLinkStyle,tag2);
							ElementsXInGraph[service].Add(edge2);
						}
					}
				}
				else
				{
					INode serviceSourceView;
					INode serviceTargetView;
					if (AddServiceInDetail(service, out serviceSourceView, out serviceTargetView, ref connTargetView, true))
					{
						nodePlacerMap[serviceSourceView] = detailLayouter.PlacerLeft;
						// The service's target view is the tree root, so the whole graph grows to
						// the left of it.
						nodePlacerMap[serviceTargetView] = detailLayouter.PlacerRoot;
					}
					
				}
			}

			DoCustomLayoutNetwork(detailLayouter);

			// special relations from 1 link to multiple connections
			foreach (var multiSourceElem in relatedLinks)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				// When the link's own edge exists it is drawn reversed, so its tail is the link's
				// target view.
				var edge1TailView = (edge1 as IEdge).GetSourceNode();
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					var tag = multiTargetView.Tag as ModelItemTag;
					if (tag?.ItsElement == null) continue;
					var tag2 = new DetailLinkTag { ItsElement = tag.ItsElement, AsFootprint = false, LabelAllowed = false };
					// Runs from the link's target view to the connection's source view and is
					// stored under the connection named by that view's tag.
					var edge2 = ItsGraphVM.CreateEdge(edge1TailView, multiTargetView, tag2.DefaultLinkStyle, tag2);
					ElementsXInGraph[tag.ItsElement].Add(edge2);
				}
			}

			// special relations from multiple nodes to link
			foreach (var multiSourceElem in relatedNodes)
			{
				var list = ElementsXInGraph[multiSourceElem.Key];
				if (list.Count <= 0) continue;
				var edge1 = list[0] as IEdge;
				if (edge1 == null) continue;
				var edge1TailView = edge1.GetSourceNode();
				foreach (var multiTargetView in multiSourceElem.Value)
				{
					var tag = multiTargetView.Tag as ModelItemTag;
					if (tag?.ItsElement == null) continue;
					var tag2 = new DetailLinkTag { ItsElement = tag.ItsElement, AsFootprint = false, LabelAllowed = false };
					// Joins the link's source view to the shared node's target view, stored under
					// the link.
					var edge2 = ItsGraphVM.CreateEdge(multiTargetView, edge1TailView, tag2.DefaultLinkStyle, tag2);
					ElementsXInGraph[tag.ItsElement].Add(edge2);
				}
			}

			relatedElements = ElementsXInGraph.Keys.ToList();
		}
		#endregion

		#region create ModelItems and add to ElementsXInGraph
		/// <summary>
		/// Returns false with both views null when the node is already drawn. Otherwise it creates
		/// two 2x2 views and one labelled edge, source to target or target to source when reverse
		/// is true, with EdgeReversed recording the choice. It then registers the node with that
		/// edge.
		/// </summary>
		private bool AddNodeInDetail(ConfiguredNode node, out INode sourceNodeView, out INode targetNodeView, bool reverse = false)
		{
			sourceNodeView = null;
			targetNodeView = null;

			if (ElementsXInGraph.ContainsKey(node))
				return false;
			var tagSource = new ModelItemTag(node) { ItsName = "NodeSource" };
			var tagTarget = new ModelItemTag(node) { ItsName = "NodeTarget" };
			sourceNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 2, 2), sourceNodeStyle, tagSource);
			targetNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 2, 2), targetNodeStyle, tagTarget);

			var tag = new DetailLinkTag { ItsElement = node, LabelAllowed = true, EdgeReversed = reverse};
			var viewList = new List<IModelItem>();
			var edge = reverse ? ItsGraphVM.CreateEdge(targetNodeView, sourceNodeView, tag.DefaultLinkStyle, tag) : ItsGraphVM.CreateEdge(sourceNodeView, targetNodeView, tag.DefaultLinkStyle, tag);
			viewList.Add(edge);
			ElementsXInGraph.Add(node, viewList);
			return true;
		}

		/// <summary>
		/// Returns false when the link is already drawn, its address is not a LinkAddress, either
		/// port does not resolve, or no DllInfo exists for the first port's type. The edge tag is
		/// copied from that type's eNetworkDetail default data.
		/// </summary>
		private bool AddLinkInDetail(ConfiguredLink link, out INode sourceNodeView, out INode targetNodeView, bool reverse = false)
		{
			sourceNodeView = null;
			targetNodeView = null;

			if (ElementsXInGraph.ContainsKey(link))
				return false;
			var linkAddr = link.ElementAddress as LinkAddress;
			if (linkAddr == null) return false;
			var port0 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddr.FirstEndPoint);
			var port1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddr.SecondEndPoint);
			if (port0 == null || port1 == null) return false;
			DllInfo port0DllInfo = null;
			if (!Statics.ItsIModel.GetDllInfoForType(port0.ElementType, ref port0DllInfo))
				return false;
			var defaultData0 = port0DllInfo.GetConfigInfo(DllInfo.EnumInfoFor.eNetworkDetail) as IDefaultData;
			var tagSource = new ModelItemTag(link) { ItsName = "LinkSource" };
			var tagTarget = new ModelItemTag(link) { ItsName = "LinkTarget" };
			// Link views are 45x90, larger than connection (30x60), service (15x30) and node (2x2)
			// views.
			sourceNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 45, 90), sourceNodeStyle, tagSource);
			targetNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 45, 90), targetNodeStyle, tagTarget);

			var viewList = new List<IModelItem>();
			// If the copied tag is not a DetailLinkTag, the link is registered with an empty list;
			// later code reading list[0] skips it through its Count check.
			var tag = defaultData0.LinkTag.GetCopy(link) as DetailLinkTag;
			if (tag != null)
			{
				tag.LabelAllowed = true;
				tag.EdgeReversed = reverse;
				var edge = reverse ? ItsGraphVM.CreateEdge(targetNodeView, sourceNodeView, tag.DefaultLinkStyle, tag) : ItsGraphVM.CreateEdge(sourceNodeView, targetNodeView, tag.DefaultLinkStyle, tag);
				viewList.Add(edge);
			}
			ElementsXInGraph.Add(link, viewList);
			return true;

		}

		/// <summary>
		/// Creates 30x60 views; returns false without registering when the connection is already in
		/// ElementsXInGraph, otherwise adds one labelled edge, reversed when asked.
		/// </summary>
		private bool AddConnectionInDetail(Connection conn, out INode sourceNodeView, out INode targetNodeView, bool reverse = false)
		{
			var tagSource = new ModelItemTag(conn) { ItsName = "ConnectionSource" };
			var tagTarget = new ModelItemTag(conn) { ItsName = "ConnectionTarget" };
			sourceNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 30, 60), sourceNodeStyle, tagSource);
			targetNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 30, 60), targetNodeStyle, tagTarget);
			if (ElementsXInGraph.ContainsKey(conn))
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Connection {0} was already in elementsInGraph!");
				return false;
			}

			var tag = new DetailLinkTag { ItsElement = conn, LabelAllowed = true, EdgeReversed = reverse};
			var viewList = new List<IModelItem>();
			var edge = reverse ? ItsGraphVM.CreateEdge(targetNodeView, sourceNodeView, tag.DefaultLinkStyle, tag) : ItsGraphVM.CreateEdge(sourceNodeView, targetNodeView, tag.DefaultLinkStyle, tag);
			viewList.Add(edge);
			ElementsXInGraph.Add(conn, viewList);
			return true;
		}

		/// <summary>
		/// Returns false with null views when the service is already drawn; otherwise creates 15x30
		/// views joined to the connection's target view.
		/// </summary>
		private bool AddServiceInDetail(Service service, out INode sourceNodeView, out INode targetNodeView, ref INode connTargetNodeView, bool reverse = false)
		{
			if (ElementsXInGraph.ContainsKey(service))
			{
				sourceNodeView = null;
				targetNodeView = null;
				return false;
			}
			var tagSource = new ModelItemTag(service) { ItsName = "ServiceSource" };
			var tagTarget = new ModelItemTag(service) { ItsName = "ServiceTarget" };
			sourceNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 15, 30), sourceNodeStyle, tagSource);
			targetNodeView = ItsGraphVM.CreateNode(new RectD(0, 0, 15, 30), targetNodeStyle, tagTarget);

			var tag = new DetailLinkTag { ItsElement = service, LabelAllowed = true, EdgeReversed = reverse};
			var edgeTag = new DetailLinkTag { ItsElement = service };
			// Unreversed, this edge runs from the connection's target view to the service's source
			// view; reversed, it runs the other way.
			var connToServiceEdge = reverse ? ItsGraphVM.CreateEdge(sourceNodeView, connTargetNodeView, tag.DefaultLinkStyle, edgeTag) : ItsGraphVM.CreateEdge(connTargetNodeView , sourceNodeView, tag.DefaultLinkStyle, edgeTag);
			var serviceEdge = reverse ? ItsGraphVM.CreateEdge(targetNodeView, sourceNodeView, tag.DefaultLinkStyle, tag) :  ItsGraphVM.CreateEdge(sourceNodeView, targetNodeView, tag.DefaultLinkStyle, tag);
			// Order matters: the connection-to-service edge comes first, and the code handling a
			// service reached again reads list[0] to find the service's source view.
			ElementsXInGraph.Add(service, new List<IModelItem> { connToServiceEdge, serviceEdge });
			return true;
		}

		/// <summary>
		/// Plain connecting edge tagged with the given element; the caller decides which element
		/// list stores it.
		/// </summary>
		private IEdge AddLinkConnEdge(IElement element, INode sourceNodeView, INode targetNodeView)
		{
			var tag = new DetailLinkTag { ItsElement = element};
			return ItsGraphVM.CreateEdge(sourceNodeView, targetNodeView, tag.DefaultLinkStyle, tag);
		}
		#endregion
	}
}
