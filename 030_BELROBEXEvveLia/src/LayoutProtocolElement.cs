/*
 * Adds protocol-view layouts on top of the connection layouts: bus, port labels, VRF and OSPF.
 * Each passes one of its own layouters, or the inherited BusLayouter, to DoCustomLayoutNetwork,
 * and most first set FitGraphBoundsAfterLayout. VrfLayout also supplies a preferred length per
 * edge through the mapper registry before running.
 */
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.UI.Model;


namespace BELROBEX.EvveLia
{
    public class LayoutProtocolElement:LayoutElement, ILayoutProtocolElement
    {
        private readonly ILayouter portLabelLayouter;
        private readonly ILayouter vrfLayouter;
        private readonly ILayouter ospfLayouter;
        private readonly ILayouter ospfLabelLayouter;
        /// <summary>
        /// Starts at 100, the value both organic layouters receive at construction; VrfLayout and
        /// OspfLayout overwrite the field.
        /// </summary>
        private int nodeDistance = 100;

        public LayoutProtocolElement(IMyGraphBase graphBase): base(graphBase)
        {
            portLabelLayouter = new MyLabelLayouter(true,false);
            vrfLayouter=new MyOrganicLayouter(nodeDistance);
            ospfLayouter = new MyOrganicLayouter(nodeDistance);
            ospfLabelLayouter=new MyLabelLayouter(true,true);
        }

        public void ProtocolBusLayout()
        {
            FitGraphBoundsAfterLayout = true;
            DoCustomLayoutNetwork(BusLayouter, 0, false);
        }

        public void ProtocolPortLabelLayout()
        {
            DoCustomLayoutNetwork(portLabelLayouter, 50, false);
        }

        /// <summary>
        /// Each edge's preferred length is its label text length times 8, so a 7-character label
        /// gives 56. An edge with several labels keeps the length from the last label visited, and
        /// edges without labels get no entry.
        /// </summary>
        public void VrfLayout(int nodeDistance)
        {
            this.nodeDistance = nodeDistance;
            FitGraphBoundsAfterLayout = true;
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(SmartOrganicLayouter.PreferredEdgeLengthDpKey);
            var edgeLengthMap = new DictionaryMapper<IEdge, double>();
            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(SmartOrganicLayouter.PreferredEdgeLengthDpKey, edgeLengthMap);
            foreach (ILabel label in ItsGraphBase.ItsGraphVM.EdgeLabels)
            {
               var edge=label.Owner as IEdge;
               if (edge != null)
               {
                   edgeLengthMap[edge] = label.Text.Length*8;
               }
            }
            DoCustomLayoutNetwork(vrfLayouter, 0, false);
        }

        public void OspfLayout(int nodeDistance)
        {
            this.nodeDistance = nodeDistance;
            FitGraphBoundsAfterLayout = true;
            DoCustomLayoutNetwork(ospfLayouter, 0, false);
        }

        /// <summary>
        /// The caller chooses whether the graph bounds are fitted and which animation value is
        /// passed through.
        /// </summary>
        public void OspfLabelLayout( bool fitGraph,int animation)
        {
            FitGraphBoundsAfterLayout = fitGraph;
            DoCustomLayoutNetwork(ospfLabelLayouter, animation, false);
        }

        /// <summary>
        /// Copies each VirtualRouterNodeTag's non-null LayoutInfo string into the map, keyed by its
        /// node; other nodes get no entry.
        /// </summary>
        private void LayoutInfoOspfAreas(DictionaryMapper<INode, string> circularCustomMap)
        {
            foreach (INode node in ItsGraphBase.ItsGraphVM.Nodes)
            {
                var tag = node.Tag as VirtualRouterNodeTag;
                if (tag != null && tag.LayoutInfo != null)
                {
                    circularCustomMap[node] = tag.LayoutInfo;
                }
            }
        }
    }

   
}
