/*
 * yFiles layouter for the ring protection view that moves the remote device above the card nodes
 * and reroutes ring edges. Edges are marked through the "MyRingProtection" data provider; the
 * first marked edge's target is taken as the remote device. The sources of marked edges give the
 * leftmost, rightmost and topmost cards. The remote device is centred horizontally between the
 * leftmost and rightmost cards and raised above the topmost card, and each marked edge gets one
 * bend 100 units above that card. Without the provider the graph is left unchanged.
 */
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Layout;

namespace BELROBEX.Gui.MSTP
{
    public class MyRingProtectionLayouter : ILayouter
    {
        public bool OnlyCardSelection { get; set; }
        /// <summary>
        /// Accepts every graph; all checks happen inside DoLayout.
        /// </summary>
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            var portIsInNextOrPreviousRingDataProvider = graph.GetDataProvider("MyRingProtection");
            if (portIsInNextOrPreviousRingDataProvider != null)
            {
                //remote device node
                Node remoteDeviceNode = null;
                foreach (var myEdge in graph.Edges)
                {
                    // Only the first marked edge's target is used as the remote device.
                    if (portIsInNextOrPreviousRingDataProvider.GetBool(myEdge))
                    {
                        remoteDeviceNode = myEdge.Target;
                        break;
                    }
                }
                //right card node
                Node rightCardNode = null;
                Node leftCardNode = null;
                Node topCardNode = null;
                foreach (var myEdge in graph.Edges)
                {
                    if (portIsInNextOrPreviousRingDataProvider.GetBool(myEdge))
                    {
                        if (rightCardNode == null)
                        {
                            rightCardNode = myEdge.Source;
                        }
                        else if (graph.GetCenterX(myEdge.Source) > graph.GetCenterX(rightCardNode))
                        {
                            rightCardNode = myEdge.Source;
                        }
                        if (leftCardNode == null)
                        {
                            leftCardNode = myEdge.Source;
                        }
                        else if (graph.GetCenterX(myEdge.Source) < graph.GetCenterX(leftCardNode))
                        {
                            leftCardNode = myEdge.Source;
                        }
                        if (topCardNode == null)
                        {
                            topCardNode = myEdge.Source;
                        }
                        else if (graph.GetCenterY(myEdge.Source) < graph.GetCenterY(topCardNode))
                        {
                            topCardNode = myEdge.Source;
                        }
                    }
                }
                // Stays 0 when any of the nodes is missing, so edge bends are then placed at y =
                // -100.
                var topCardCenterY = 0d;
                if (remoteDeviceNode != null && rightCardNode != null && leftCardNode != null)
                {
                    //set remote Device Node
                    var remoteLeft = graph.GetCenterX(leftCardNode); 
                    var cardRight = graph.GetCenterX(rightCardNode);
                    topCardCenterY = graph.GetCenterY(topCardNode);
                    // Midpoint of the outer cards, e.g. left 100 and right 500 give 300.
                    var centerX = remoteLeft == cardRight ? remoteLeft : remoteLeft + (cardRight - remoteLeft) / 2;                  
                    // Card-only selection lifts the device twice as far, 280 instead of 140 above
                    // the topmost card's centre.
                    var distance = OnlyCardSelection ? 280 : 140;
                    graph.SetCenter(remoteDeviceNode,centerX, topCardCenterY - distance);
                }
                foreach (var myEdge in graph.Edges)
                {
                    if (portIsInNextOrPreviousRingDataProvider.GetBool(myEdge))
                    {
                        // Earlier bends are cleared so each marked edge ends with exactly one
                        // bend, straight above its source point.
                        graph.GetEdgeLayout(myEdge).ClearPoints();
                        graph.GetEdgeLayout(myEdge).AddPoint(graph.GetSourcePointAbs(myEdge).X, topCardCenterY - 100);
                    }
                }
            }
        }
    }
}
