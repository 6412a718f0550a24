/*
 * Builds a compact circular layouter with fixed spacing, no label handling and parallel-edge
 * spreading, then appends an overlap-removal stage. The result is installed as ItsLayouter, so the
 * base class plays it.
 */
using System.Windows;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.Layout.Router.Polyline;

namespace BELROBEX.EvveLia
{
  public class LayoutCircular : LayoutBase
  {
    public LayoutCircular(IMyGraphBase graphBase) : base(graphBase)
    {

      var circularLayouter = new CircularLayouter
      {
        LayoutStyle = LayoutStyle.BccCompact
      };
      circularLayouter.SingleCycleLayouter.MinimalNodeDistance = 200;
      circularLayouter.BalloonLayouter.MinimalEdgeLength = 50;
      circularLayouter.BalloonLayouter.CompactnessFactor = 0.1;  
      circularLayouter.ConsiderNodeLabels = false;
      circularLayouter.LabelLayouterEnabled = false;
      circularLayouter.ParallelEdgeLayouterEnabled = true;
      // The type check guards the cast, so the adaptive 50-unit line distance applies only when
      // the parallel-edge layouter is the stock type.
      if (circularLayouter.ParallelEdgeLayouter is yWorks.yFiles.Layout.ParallelEdgeLayouter)
      {
        var pelayouter = (yWorks.yFiles.Layout.ParallelEdgeLayouter) circularLayouter.ParallelEdgeLayouter;
        pelayouter.AdaptiveLineDistances = true;
        pelayouter.LineDistance = 50;
      }
      // Runs after circular placement to separate overlapping nodes, with 200 as its distance
      // argument.
      var removeStage = new yWorks.yFiles.Layout.Organic.RemoveOverlapsLayoutStage(200);       
      circularLayouter.AppendStage(removeStage);      
      this.ItsLayouter = circularLayouter;
    }
  }
}
