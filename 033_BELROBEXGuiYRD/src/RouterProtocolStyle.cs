using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
  /// <summary>
  /// Draws a port as a circle with a thin X across it, centred on the port location; GetBounds
  /// reports the same square so hit tests and repaints match the drawing.
  /// </summary>
  public class RouterProtocolStyle : SimpleAbstractPortStyle<DrawingVisual>
  {
    public double PortSize { get; private set; }

    public RouterProtocolStyle()
    {
      // Diameter of the drawn circle; the setter is private, so every instance uses 12.
      PortSize = 12;
    }

    protected override DrawingVisual CreateVisual(IPort port, IRenderContext renderContext)
    {
      var visual = new DrawingVisual();
      Render(visual, port);
      return visual;
    }

    private void Render(DrawingVisual visual, IPort portView)
    {
      try
      {
        // RenderOpen replaces what the visual held before, which lets UpdateVisual redraw into the
        // old visual.
        using (DrawingContext g = visual.RenderOpen())
        {
          g.DrawEllipse(Brushes.WhiteSmoke, Pens.Black, new Point(portView.Location.X, portView.Location.Y), PortSize / 2,
            PortSize / 2);
          Pen thinPen = new Pen(Brushes.Black, 0.5d);
          // Each X line is inset 3 from the square's edges, so with PortSize 12 this one runs from
          // (x-3, y+3) to (x+3, y-3).
          g.DrawLine(thinPen, new Point(portView.Location.X - PortSize/2 + 3, portView.Location.Y + PortSize/2 - 3), new Point(portView.Location.X + PortSize/2 - 3,
            portView.Location.Y - PortSize/2 + 3));
          g.DrawLine(thinPen, new Point(portView.Location.X - PortSize / 2 + 3, portView.Location.Y - PortSize / 2 + 3), new Point(portView.Location.X + PortSize / 2 - 3,
            portView.Location.Y + PortSize / 2 - 3));
        }
      }
      catch (Exception ex)
      {
        // Drawing errors are shown to the user in a dialog instead of propagating.
        DXMessageBox.Show(Application.Current.MainWindow, "RouterProtocolStyle rendering: " + ex.Message);
      }
    }

    protected override DrawingVisual UpdateVisual(IPort port, IRenderContext renderContext, DrawingVisual oldVisual)
    {
      // The port is redrawn on every update, even when nothing changed.
      Render(oldVisual, port);
      return oldVisual;
    }

    protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
    {
      return RectD.FromCenter(port.Location.ToPoint(), new SizeD(PortSize, PortSize));
    }
  }
}
