/*
 * Edge highlight renderer whose pen is a plain 3-wide stroke in the brush passed at construction,
 * shared by every pen it creates.
 */
using System.Windows.Media;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class MyEdgeHighlightInstaller : EdgeHighlightRenderer
  {
    private Brush itsBrush = null;

    public MyEdgeHighlightInstaller(Brush brush)
    {
      itsBrush = brush;
    }

    protected override System.Windows.Media.Pen GetPen(IInstallerContext context, IEdge edge)
    {
      return new System.Windows.Media.Pen(itsBrush, 3);
    }
  }
}
