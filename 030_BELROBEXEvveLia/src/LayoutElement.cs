/*
 * Arranges the network graph for connection (tunnel) and service views by preparing per-node data
 * in the graph's mapper registry and then running one of its layouters through the base class's
 * DoCustomLayoutNetwork or DoIhlConstraintLayout. Ring-style layouts put the main ring's nodes in
 * circular custom group 1 and give each sub-ring the next group number from 2 upward. They use the
 * two node lists as shared state so that a node already grouped is not regrouped. That is why
 * LayoutInfoRingNodes runs before any LayoutInfoSubRingNodes call and why each entry method clears
 * the lists and replaces the group mapper first. Service layouts also mark nodes that carry a node
 * address as fixed, so the layouter moves only the other items.
 */
using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class LayoutElement : LayoutIhl, ILayoutElement
    {
         private readonly ILayouter tunnelRingLayouter;
         private readonly ILayouter serviceRingLayouter;
         private readonly ILayouter serviceSubRingLayouter;
         private readonly ILayouter edgeLabelLayouter;
         private readonly ILayouter tunnelSubRingLayouter;
        protected ILayouter BusLayouter { get; set; }

        /// <summary>
        /// Configured nodes already handed to the main ring (group 1); sub-ring collection reads
        /// this list to skip them.
        /// </summary>
        private readonly List<ConfiguredNode> nodesInRing=new List<ConfiguredNode>();

        /// <summary>
        /// Configured nodes already given a sub-ring group, so the first sub-ring that lists a node
        /// keeps it.
        /// </summary>
        private readonly List<ConfiguredNode> nodesInSubRings=new List<ConfiguredNode>();
        public LayoutElement(IMyGraphBase graphBase)
            : base(graphBase)
        {
            // Each layouter is built once here and reused by every later layout call; BusLayouter
            // stays settable for subclasses.
            tunnelRingLayouter = new MyCircularLayouter(250);
            serviceRingLayouter = new MyServiceRingLayouter(300);
            edgeLabelLayouter = new MyLabelLayouter(true,true);
            BusLayouter = new MyBusLayouter();
            tunnelSubRingLayouter=new MySubRingLayouter(250);
            serviceSubRingLayouter = new MyServiceSubRingLayouter(400);
        }

        /// <summary>
        /// Without a connection at ResultingAddress, or when it has no children, this runs the
        /// plain ring layouter and builds no custom groups.
        /// </summary>
        public void TunnelAsRingLayout(ConnectionWizardDataHandler dataHandler)
        {
            var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(dataHandler.ResultingAddress);
            if (connection == null)
            {
                DoCustomLayoutNetwork(tunnelRingLayouter, 0, false);
                return;
            }
            if (connection.GetItsChildrenElementsAsList().Count == 0)
            {
                DoCustomLayoutNetwork(tunnelRingLayouter, 0, false);
                return;
            }
            // The lists live across calls, so stale entries would make sub-ring collection skip
            // nodes that belong to this layout.
            nodesInRing.Clear();
            nodesInSubRings.Clear();
            // The old group mapper is removed before the new one is added, so the registry holds
            // only this run's map.
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(CircularLayouter.CircularCustomGroupsDpKey);
            var circularCustomMap = new DictionaryMapper<INode, int>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(CircularLayouter.CircularCustomGroupsDpKey, circularCustomMap);
            LayoutInfoRingNodes(dataHandler, circularCustomMap);
            
            // Group 1 is the main ring, so sub-rings start at 2. For example, child connections A
            // and B with data handlers get 2 and 3, while a child with no
            // ConnectionWizardDataHandler is skipped without using an id.
            int subRindId=2;
            foreach(var element in connection.GetItsChildrenElementsAsList())
            {
                if(element is Connection)
                {
                    var datahandler = (element as Connection).GetDatahandler() as ConnectionWizardDataHandler;
                    if (datahandler != null)
                    {
                        LayoutInfoSubRingNodes(datahandler, circularCustomMap,subRindId);
                        subRindId++;
                    }
                }
            }
            // Once groups exist, the sub-ring layouter does the final placement, not the ring
            // layouter.
            DoCustomLayoutNetwork(tunnelSubRingLayouter, 0, false);
        }

        /// <summary>
        /// Resolves each connection node address to a configured node and records every resolved
        /// node in nodesInRing, even one with no graph item, but only nodes found in the graph are
        /// put in group 1.
        /// </summary>
        private void LayoutInfoRingNodes(ConnectionWizardDataHandler dataHandler, DictionaryMapper<INode, int> circularCustomMap)
        {
            foreach (var address in dataHandler.XTRANConnectionInfo.GetConnNodes())
            {
                var cn=Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                if (cn != null)
                {
                    nodesInRing.Add(cn);
                    IModelItem modelItem=null;
                    if (ItsGraphBase.GetElementFromGraph(cn, ref modelItem))
                    {
                        circularCustomMap[modelItem as INode] = 1;
                    }
                }
            }

        }

        /// <summary>
        /// Skips nodes already in the main ring or in an earlier sub-ring. For example, with ring
        /// nodes {N1, N2}, sub-ring 2 listing N2 and N3 groups only N3, and sub-ring 3 listing N3
        /// and N4 groups only N4.
        /// </summary>
        private void LayoutInfoSubRingNodes(ConnectionWizardDataHandler dataHandler, DictionaryMapper<INode, int> circularCustomMap, int ringId)
        {
            foreach (var address in dataHandler.XTRANConnectionInfo.GetConnNodes())
            {
                var cn = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(address);
                if (cn != null&&!nodesInRing.Contains(cn)&&!nodesInSubRings.Contains(cn))
                {
                    nodesInSubRings.Add(cn);
                    IModelItem modelItem = null;
                    if (ItsGraphBase.GetElementFromGraph(cn, ref modelItem))
                    {
                        circularCustomMap[modelItem as INode] = ringId;
                    }
                }
            } 
        }

        /// <summary>
        /// Groups the master ring at dataHandler.MasterRing as 1, its existing child connections
        /// from 2 upward, and the given sub-ring last with the next id, so its nodes that are
        /// already grouped keep their earlier group. If the master connection is not found, the map
        /// stays empty but the sub-ring layouter still runs.
        /// </summary>
        public void TunnelAsSubRingLayout(ConnectionWizardDataHandler dataHandler)
        {
            nodesInRing.Clear();
            nodesInSubRings.Clear();
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(CircularLayouter.CircularCustomGroupsDpKey);
            var circularCustomMap = new DictionaryMapper<INode, int>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(CircularLayouter.CircularCustomGroupsDpKey, circularCustomMap);
            int subRindId = 2;
            var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(dataHandler.MasterRing);
            if (connection != null)
            {
                var datahandler=connection.GetDatahandler() as ConnectionWizardDataHandler;
                if(datahandler!=null)
                {
                    LayoutInfoRingNodes(datahandler, circularCustomMap);
                }
                foreach (var element in connection.GetItsChildrenElementsAsList())
                {
                    if (element is Connection)
                    {
                        var subRingDatahandler = (element as Connection).GetDatahandler() as ConnectionWizardDataHandler;
                        if (subRingDatahandler != null)
                        {
                            LayoutInfoSubRingNodes(subRingDatahandler, circularCustomMap, subRindId);
                            subRindId++;
                        }
                    }
                }
                LayoutInfoSubRingNodes(dataHandler, circularCustomMap, subRindId);
            }
            DoCustomLayoutNetwork(tunnelSubRingLayouter, 0, false);
        }

        public void TunnelAsMpLayout()
        {
            // Each of the three constraint-based entry methods sets this distance itself (50, 150,
            // 50) before calling DoIhlConstraintLayout.
            IhlLayouter.NodeToNodeDistance = 50;
            DoIhlConstraintLayout(50);
        }

        /// <summary>
        /// Fixes every graph node whose NetworkNodeTag element has a node address, so the service
        /// ring layouter places only the remaining items around them.
        /// </summary>
        public void ServiceAsRingLayout()
        {
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(FixNodeLayoutStage.FixedNodeDpKey);
            var fixedNodeMap = new DictionaryMapper<INode, bool>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(FixNodeLayoutStage.FixedNodeDpKey, fixedNodeMap);
            foreach (INode node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                var tag=node.Tag as NetworkNodeTag;
                if (tag != null)
                {
                    if (tag.ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress)
                    {
                        fixedNodeMap[node] = true;
                    }
                }
            }
            DoCustomLayoutNetwork(serviceRingLayouter, 0, false);
        }

        /// <summary>
        /// Two passes: a constraint layout with wider node spacing, then the edge label layouter
        /// with 300 as its second argument.
        /// </summary>
        public void ServiceAsMpLayout()
        {
            IhlLayouter.NodeToNodeDistance = 150;
            DoIhlConstraintLayout(50);
            DoCustomLayoutNetwork(edgeLabelLayouter,300, false);
        }

        public void ServiceAsProtocolLayout()
        {
            IhlLayouter.NodeToNodeDistance = 50;
            DoIhlConstraintLayout(0);
        }

        /// <summary>
        /// Builds circular groups from the service's selected connections, fixes the node-address
        /// nodes as ServiceAsRingLayout does, and runs the service sub-ring layouter.
        /// </summary>
        public void ServiceAsSubRingLayout(ServiceWizardDataHandler dataHandler)
        {
            nodesInRing.Clear();
            nodesInSubRings.Clear();
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(CircularLayouter.CircularCustomGroupsDpKey);
            var circularCustomMap = new DictionaryMapper<INode, int>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(CircularLayouter.CircularCustomGroupsDpKey, circularCustomMap);

            // Only the first resolvable connection with Ring topology becomes group 1; the break
            // stops any later ring from taking group 1.
            foreach (var address in dataHandler.SelectedConnections)
            {
                var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                if (connection != null)
                {
                    var datahandler=connection.GetDatahandler() as ConnectionWizardDataHandler;
                    if (datahandler != null)
                    {
                        if (datahandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.Ring)
                        {
                            LayoutInfoRingNodes(datahandler, circularCustomMap);
                            break;
                        }
                    }
                }
            }

            // Sorting with SubRingIdComparer makes group ids follow that comparer's order, not the
            // selection order.
            var connectionIdComparer =new SubRingIdComparer();
            var connections=new List<Connection>();
            foreach (var address in dataHandler.SelectedConnections)
            {
                var connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
                if (connection != null)
                {
                    connections.Add(connection);
                }
            }
            connections.Sort(connectionIdComparer);
            // The counter advances for every connection with a data handler, even when it is not a
            // SubRing, so ids can have gaps. For example, sorted [ring R, sub-ring S1, sub-ring
            // S2] gives S1 group 3 and S2 group 4, and the next loop resumes at 5.
            int subRingId = 2;

            foreach (var connection in connections)
            {
                var datahandler=connection.GetDatahandler() as ConnectionWizardDataHandler;
                if (datahandler != null)
                {
                    if (datahandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                    {
                        LayoutInfoSubRingNodes(datahandler, circularCustomMap, subRingId);
                    }
                    subRingId++;
                }
            }

            // This second pass continues the same counter, so point-to-point and ring connections
            // get ids above every sub-ring id. The main ring's nodes are already in nodesInRing
            // and are skipped here.
            foreach (var connection in connections)
            {
                var datahandler = connection.GetDatahandler() as ConnectionWizardDataHandler;
                if (datahandler != null)
                {
                    if (datahandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.Point2Point ||
                        datahandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.Ring)
                    {
                        LayoutInfoSubRingNodes(datahandler, circularCustomMap, subRingId);
                    }
                    subRingId++;
                }
            }


            // This repeats ServiceAsRingLayout's fixing step, replacing any earlier fixed-node
            // mapper.
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(FixNodeLayoutStage.FixedNodeDpKey);
            var fixedNodeMap = new DictionaryMapper<INode, bool>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(FixNodeLayoutStage.FixedNodeDpKey, fixedNodeMap);

            foreach (INode node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                var tag = node.Tag as NetworkNodeTag;
                if (tag != null)
                {
                    if (tag.ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress)
                    {
                        fixedNodeMap[node] = true;
                    }
                }
            }

            DoCustomLayoutNetwork(serviceSubRingLayouter, 0, false);
        }
    }
}
