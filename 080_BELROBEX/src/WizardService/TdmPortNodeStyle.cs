/*
 * Draws a port node with a row of numbered 12-unit boxes along its top edge, one per selected
 * timeslot in the node's TdmPortNodeTag. The constructor widens the node to fit the timeslot
 * count. SecondRowTextYOffset moves the second text row when any boxes are shown, and GetOutline
 * reports an outline 10 units taller than the layout.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;
using SizeD = yWorks.Canvas.Geometry.Structs.SizeD;

namespace BELROBEX.WizardService {
   using EvveLia;

   public class TdmPortNodeStyle : PortAsNodeStyle {
      private readonly double tsSize = 12;
      public TdmPortNodeStyle(int nrTs) {
         // Width fits all timeslot boxes but never drops below 42; e.g. 5 timeslots give 60 and 2
         // give 42.
         var width = System.Math.Max(42, nrTs * tsSize);
         var height = 26;

         NodeSize = new SizeD(width, height);
      }

      public override SizeD NodeSize { get; }

      protected override int SecondRowTextYOffset(INode node) {
         var originalSize = base.SecondRowTextYOffset(node);

         var tdmNodeTag = node.Tag as TdmPortNodeTag;
         if (tdmNodeTag != null && tdmNodeTag.TsSelected.Any()) {
            // Offset becomes 28 minus the base offset, e.g. a base of 10 gives 18.
            return (int)(2 * tsSize - originalSize + 4);
         }

         return originalSize;
      }

      protected override void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache) {
         // The boxes go into a separate visual added after the base drawing, so they appear on top
         // of it.
         base.Render(renderContext, node, container, cache);

         var visual = new DrawingVisual();
         using (var context = visual.RenderOpen()) {
            var nodeTag = node.Tag as TdmPortNodeTag;
            if (nodeTag != null) {
               double x = 0;
               double y = 0;

               // Boxes start at the node's top-left corner and step 12 units to the right per
               // timeslot.
               foreach (var ts in nodeTag.TsSelected) {
                  context.DrawRoundedRectangle(Brushes.White, new Pen(Brushes.Black, 1), 
                     new Rect(x, y, tsSize, tsSize), 
                     1, 1);

                  var typeface = new Typeface("Arial");
                  var brush = nodeTag.NodeEnabledStatus ? Brushes.Black : Brushes.LightGray;

                  // For T1, timeslots are displayed one higher than their stored index; otherwise
                  // they are shown as stored.
                  var tsNumber = nodeTag.TdmProtocolIsT1 ? ts + 1: ts;

                  var formattedText = new FormattedText(tsNumber.ToString(), 
                     System.Globalization.CultureInfo.CurrentCulture, 
                     FlowDirection.LeftToRight, 
                     typeface, 
                     8, 
                     brush);

                  // One-digit numbers are inset 4 units and wider numbers 2, to keep the text
                  // within the 12-unit box.
                  var point = new Point(x + (tsNumber < 10 ? 4 : 2), y + 1);
                  context.DrawText(formattedText, point);

                  x += tsSize;   
               }
            }
         }

         container.Children.Add(visual);
      }

      protected override GeneralPath GetOutline(INode node)
      {
         var outline = node.Layout.ToRectD();
         var result = new GeneralPath();
         // Height grows by 10 while the top stays put, so the outline extends below the layout.
         outline.Height += 10;
         result.AppendRectangle(outline.ToRectangle(), false);
         return result;
      }
   }

}
