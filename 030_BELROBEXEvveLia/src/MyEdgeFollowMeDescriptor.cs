/*
 * Draws an edge's follow-me highlight as one straight stroke between its source and target port
 * locations, ignoring any bends. GetVisualCreator must run before CreateVisual, because it stores
 * the edge in a field that CreateVisual reads, and it returns the descriptor itself as the
 * creator.
 */
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public class MyEdgeFollowMeDescriptor : ICanvasObjectDescriptor, IVisualCreator
  {
    private IEdge edge;

    public IVisualCreator GetVisualCreator(object forUserObject)
    {
      edge = forUserObject as IEdge;
      return this;
    }

    /// <summary>
    /// Always reporting dirty makes the canvas request an update on each pass, and UpdateVisual
    /// rebuilds the whole path so it follows moved ports.
    /// </summary>
    public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
    {
      return true;
    }

    public IBoundsProvider GetBoundsProvider(object forUserObject)
    {
      return BoundsProvider.Unbound;
    }

    public IVisibilityTest GetVisibilityTest(object forUserObject)
    {
      return VisibilityTest.Always;
    }

    public IHitTestable GetHitTestable(object forUserObject)
    {
      return HitTestable.Always;
    }

    public Visual CreateVisual(IRenderContext ctx)
    {
      GeneralPath gp = new GeneralPath();

      gp.MoveTo(edge.SourcePort.Location);
      gp.LineTo(edge.TargetPort.Location);

      // Width is max(3, 3 / zoom): at zoom 0.5 it is 6 world units, shown 3 pixels wide; at zoom 2
      // it stays 3 units.
      Pen pen = new Pen(MyBrushes.FollowMeBrush(), System.Math.Max(3, 3 / ctx.Zoom));
      pen.EndLineCap = PenLineCap.Round;
      pen.StartLineCap = PenLineCap.Round;

      return gp.CreatePath(null, pen, null, default(FillMode));
    }

    public Visual UpdateVisual(IRenderContext ctx, Visual oldVisual)
    {
      return CreateVisual(ctx);
    }
  }
}
