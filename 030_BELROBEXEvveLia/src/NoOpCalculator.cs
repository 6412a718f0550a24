using yWorks.Canvas.Drawing;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  /// <summary>
  /// This IEdgeIntersectionCalculator implementation defines the default behavior for calculating
  /// intersection points between an edge and its (source or target) port coordinates, i.e., the point
  /// in which the edge starts or ends.
  /// </summary>
  public class NoOpCalculator : IEdgeIntersectionCalculator
  {
    /// <summary>
    /// Ignores the edge and delegates cropping to the default calculator with only the path, end
    /// and arrow.
    /// </summary>
    private readonly DefaultEdgeIntersectionCalculator calculator = new DefaultEdgeIntersectionCalculator();


    public void CropEdgePath(IEdge edge, bool atSource, IArrow arrow, ref GeneralPath edgePath)
    {
      calculator.CropEdgePath(ref edgePath, atSource, arrow);
    }
  }
}
