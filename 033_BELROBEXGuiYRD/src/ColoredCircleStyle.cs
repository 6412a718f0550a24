using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    // Styles see: https://manuals.yworks.com/yfiles/2.2/#t.ydoc.tutorial.CustomStylesTutorialStart

    // Port visualization
    public class ColoredCircleStyle : SimpleAbstractPortStyle<DrawingVisual>
    {
        // Brush for a custom port.
        private Brush brush;

        // The diameter (or radius, being a circle) of the port visualization to render
        public double PortSize { get; private set; }

        /// <summary>
        /// The given brush fills every port. The outline is always a black pen.
        /// </summary>
        public ColoredCircleStyle(Brush brush)
        {
            // PortSize is the full diameter. A value of 12 draws radius 6 and gives 12x12 bounds.
            this.PortSize = 12;
            this.brush = brush;
        }

        // Renders a 'circle' to the port.
        protected override DrawingVisual CreateVisual(IPort port, IRenderContext renderContext)
        {
            DrawingVisual result = new DrawingVisual();
            this.Render(result, port);
            return result;
        }

        // Renders the visualization on the port.
        // Visualizes the port as a circle. The size of the circle is determined by PortSize.
        private void Render(DrawingVisual visual, IPort portView)
        {
            // A rendering error is shown in a message box rather than thrown out of the canvas
            // render pass.
            try
            {
                using (DrawingContext dc = visual.RenderOpen())
                {
                    dc.DrawEllipse(this.brush, Pens.Black, new Point(portView.Location.X, portView.Location.Y), this.PortSize / 2, this.PortSize / 2);
                }
            }
            catch (Exception exc)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "ColoredCircleStyle rendering: " + exc.Message);
            }
        }

        // Reuses the port visualization to create an up-to-date visualization.
        protected override DrawingVisual UpdateVisual(IPort port, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            // Redraws into the existing visual so the canvas keeps the same element instead of
            // replacing it.
            this.Render(oldVisual, port);
            return oldVisual;
        }

        // Returns the rectangle which is occupied by the visualized port in the canvas coordinate system, centered
        // on the port location with the size of the 'circle'.
        protected override RectD GetBounds(IPort port, yWorks.Canvas.ICanvasContext canvasContext)
        {
            // For a port at (100,50), the bounds run from (94,44) to (106,56).
            return RectD.FromCenter(port.Location.ToPoint(), new SizeD(PortSize, PortSize));
        }
    }
}
