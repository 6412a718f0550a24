/*
 * Hands out shared, lazily created IExtraVisual markers that draw onto a DrawingContext around a
 * port. Each factory method builds its object on the first call and returns that same instance
 * afterwards, so a change made to a returned marker is seen by every caller. The nested classes do
 * the drawing: most place their shape in a square of side portSize whose top edge is centred on
 * the port location, while the cross sits below that square and the region marker frames the owner
 * node.
 */
using System.Windows;
using System.Windows.Media;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
  public static class MyExtraVisuals
  {
    /// <summary>
    /// One cache field per factory method; null means that marker has not been built yet.
    /// </summary>
    private static IExtraVisual greenPlus = null;
    private static IExtraVisual checkSign = null;
    private static IExtraVisual orangeVisual = null;
    private static IExtraVisual redVisual = null;
    private static IExtraVisual greenVisual = null;
    private static IExtraVisual redWithVisual = null;
    private static IExtraVisual cross = null;
    private static IExtraVisual region = null;


    public static IExtraVisual GreenPlus()
    {
      if (greenPlus != null) return greenPlus;
      greenPlus = new GreenPlusExtraVisual();
      return greenPlus;
    }

    public static IExtraVisual CheckSign()
    {
      if (checkSign != null) return checkSign;
      checkSign = new CheckSignExtraVisual();
      return checkSign;
    }

    public static IExtraVisual OrangeVisual()
    {
      if (orangeVisual != null) return orangeVisual;
      orangeVisual = new ColorExtraVisual(Brushes.Orange);
      return orangeVisual;
    }

    public static IExtraVisual RedVisual()
    {
      if (redVisual != null) return redVisual;
      redVisual = new ColorExtraVisual(Brushes.Red);
      return redVisual;
    }

    public static IExtraVisual GreenVisual()
    {
      if (greenVisual != null) return greenVisual;
      greenVisual = new ColorExtraVisual(Brushes.Green);
      return greenVisual;
    }


    public static IExtraVisual RedWithVisual()
    {
      if (redWithVisual != null) return redWithVisual;
      // RedWithVisual keeps its own red ColorExtraVisual, separate from RedVisual's, so adding the
      // cross overlay here leaves the plain red marker untouched; the overlay is a new
      // CrossExtraVisual, not the one cached by Cross().
      redWithVisual = new ColorExtraVisual(Brushes.Red);
      ((ColorExtraVisual)redWithVisual).ExtraVisualOnTop = new CrossExtraVisual();
      return redWithVisual;
    }


    public static IExtraVisual Cross()
    {
      if (cross != null) return cross;
      cross = new CrossExtraVisual();
      return cross;
    }

    public static IExtraVisual Region()
    {
      if (region != null) return region;
      region = new RegionExtraVisual();
      return region;
    }



    #region Internal classes

    /// <summary>
    /// Represents a Green Plus at some port.
    /// </summary>
    internal class GreenPlusExtraVisual : IExtraVisual
    {
      /// <summary>
      /// With portSize 10 at port (x, y), the horizontal arm runs from x-4 to x+4 at y+5 and the
      /// vertical one from y+9 up to y+1, so the plus is centred at (x, y+5) with a one-unit inset.
      /// </summary>
      public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
      {
        Pen pen = new Pen(System.Windows.Media.Brushes.Green, 1.5);
        // Horizontal line
        context.DrawLine(pen,
                         new Point(portView.Location.X - portSize / 2 + 1, portView.Location.Y + portSize / 2),
                         new Point(portView.Location.X + portSize / 2 - 1, portView.Location.Y + portSize / 2));
        // Vertical line:
        context.DrawLine(pen,
                         new Point(portView.Location.X, portView.Location.Y + portSize - 1),
                         new Point(portView.Location.X, portView.Location.Y + 1));
      }
    }


    /// <summary>
    /// Represents a check sign at some port.
    /// </summary>
    internal class CheckSignExtraVisual : IExtraVisual
    {
      /// <summary>
      /// With portSize 10 at (x, y), the tick goes from (x-4, y+5) down to (x, y+9) and up to (x+4,
      /// y+1), inside the same square as the plus.
      /// </summary>
      public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
      {
        Pen pen = new Pen(System.Windows.Media.Brushes.Black, 1.5);
        context.DrawLine(pen,
                         new Point(portView.Location.X - portSize/2 + 1, portView.Location.Y + portSize / 2),
                         new Point(portView.Location.X, portView.Location.Y + portSize - 1));
        context.DrawLine(pen,
                         new Point(portView.Location.X, portView.Location.Y + portSize - 1),
                         new Point(portView.Location.X + portSize / 2 - 1, portView.Location.Y + 1));
      }
    }


    /// <summary>
    /// Represents a visual with it. 
    /// Additional visuals can be overlaid.
    /// </summary>
    internal class ColorExtraVisual : IExtraVisual
    {
      /// <summary>
      /// Optional marker drawn after the fill, so it appears on top; null draws the fill alone.
      /// </summary>
      public IExtraVisual ExtraVisualOnTop { set; get; }

      private Brush itsBrush = Brushes.White;

      public ColorExtraVisual(Brush brush)
      {
        itsBrush = brush;
      }

      public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
      {
        // The fill spans x - portSize/2 to x + portSize/2 and y to y + portSize; the transparent
        // zero-width pen leaves no outline.
        context.DrawRectangle(itsBrush,
                              new Pen(Brushes.Transparent, 0),
                              new Rect(portView.Location.X - portSize / 2, portView.Location.Y, portSize, portSize));

        if (ExtraVisualOnTop != null)
        {
          ExtraVisualOnTop.SetExtraVisual(context, portView, portSize);
        }
      }
    }


    /// <summary>
    /// Represents a cross at a port.
    /// </summary>
    internal class CrossExtraVisual : IExtraVisual
    {
      public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
      {
        Pen pen = new Pen(Brushes.Red, 1);
        double x = portView.Location.X;
        // The cross centre lies 4 units below the square the other markers use: for portSize 10 at
        // (x, y) it is (x, y+14), with 2-unit arms reaching from y+12 to y+16.
        double y = portView.Location.Y + portSize + 4;
        double difference = 2;
        context.DrawLine(pen,
                         new Point(x - difference, y - difference),
                         new Point(x + difference, y + difference));
        context.DrawLine(pen,
                         new Point(x + difference, y - difference),
                         new Point(x - difference, y + difference));
      }
    }


    /// <summary>
    /// Represents a visual symbol for a region.
    /// </summary>
    internal class RegionExtraVisual : IExtraVisual
    {
      public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
      {
        // Ignores portSize and the port position; the rectangle is the owner node's layout doubled
        // about its centre, e.g. a layout at (100, 50) sized 40 by 20 gives (80, 40) sized 80 by
        // 40, stroked 5 wide in red.
        INode ownerNode = portView.Owner as INode;
        context.DrawRectangle(Brushes.Transparent,
                              new Pen(Brushes.Red, 5),
                              new Rect(ownerNode.Layout.X - ownerNode.Layout.Width/2,
                                       ownerNode.Layout.Y - ownerNode.Layout.Height/2,
                                       ownerNode.Layout.Width*2,
                                       ownerNode.Layout.Height*2));

      }
    }
    #endregion
  }
}
