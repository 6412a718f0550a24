/*
 * Places a star-shaped group. The first node with more than one edge becomes the centre at the
 * origin. Every node with at most one edge is set in rows below it, each row holding about the
 * square root of the remaining node count.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Core;
using yWorks.yFiles.Layout;

namespace BELROBEX.EvveLia
{
  public class ServicePortPartialInRingLayouter : ILayouter
    {
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            try
            {
                var rowSize = Math.Sqrt(graph.NodeCount);

                //Service wird definiert
                foreach (var n in graph.Nodes)
                {
                    if (n.Edges.Count() > 1)
                    {
                        graph.SetCenter(n, 0, 0);
                        // Example: 10 nodes with one service node give a rowSize of sqrt(9) = 3.
                        rowSize = Math.Sqrt(graph.NodeCount-1); //Service-Knoten wird als neue Mitte behandelt
                        break;
                    }
                }
                double X = 0;
                double X_CoordinateShift = 0;
                var Y = 60;

                //Ports werden geordnet
                foreach (var n in graph.Nodes)
                {
                    if (n.Edges.Count() <= 1)
                    {
                        // X counts the ports in the current row. With rowSize 3, the ports go to
                        // (60,60), (120,60) and (180,60); the fourth resets the row and lands at
                        // (60,120).
                        if (X < rowSize)
                            X_CoordinateShift += 60;
                        else
                        {
                            X = 0;
                            X_CoordinateShift = 60;
                            Y += 60;
                        }
                        graph.SetCenter(n, X_CoordinateShift, Y);
                        X++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the layout and is shown to the user in a message box.
                DXMessageBox.Show("ServicePortGroupLayouter: " + ex.Message);
            }
        }
    }
}
