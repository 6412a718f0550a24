/*
 * Supplies the pen for an edge highlight: a 3-wide dotted line with round caps, coloured through
 * the edge's DefaultLinkTag.
 */
using System.Windows.Media;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class MyEdgeAsLspHighlightInstaller : EdgeHighlightRenderer
  {
    protected override System.Windows.Media.Pen GetPen(IInstallerContext context, IEdge edge)
    {
      // A tag that is missing or of another type falls back to a white brush, and a new pen is
      // built on every call.
      DefaultLinkTag tag = edge.Tag as DefaultLinkTag;
      return new System.Windows.Media.Pen(tag == null ? Brushes.White : tag.ExtraHighlightBrush, 3)
      {
        DashStyle = DashStyles.Dot,
        EndLineCap = PenLineCap.Round,
        StartLineCap = PenLineCap.Round
      };
    }
  }
}
