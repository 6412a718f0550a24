/*
 * Gives ports a style that draws nothing: creating and updating the visual both return null, and
 * the reported bounds shrink to a zero-size rectangle at the port's location.
 */
namespace BELROBEX.EvveLia
{
    using System.Windows.Media;
    using yWorks.Support;
    using yWorks.Canvas;
    using yWorks.Canvas.Drawing;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Support.Extensions;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.Model;

    /// <summary>
    /// Represents Invisible port
    /// </summary>
    public class InvisiblePortStyle : SimpleAbstractPortStyle<DrawingVisual>
    {
        protected override DrawingVisual CreateVisual(IPort port, IRenderContext renderContext)
        {
            return null;
        }

        protected override DrawingVisual UpdateVisual(IPort port, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            return null;
        }
        protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
        {
            // A 0 by 0 size centered on the port gives a degenerate rectangle whose only point is
            // the port location, so the port covers no area for bounds checks.
            return RectD.FromCenter(port.Location.ToPoint(), new SizeD(0,0));
        }
    }
}
