/*
 * Label style that draws nothing, yet reports the preferred size of another style looked up for
 * the label. The label therefore occupies the space that style would need.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Provides style for labels
    /// </summary>
    public class VoidLabelStyle : SimpleAbstractLabelStyle<Visual>
    {
        protected override Visual CreateVisual(ILabel label, yWorks.Canvas.Drawing.IRenderContext renderContext)
        {
            return null;
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The lookup result must not be null, since its Renderer is read directly to measure
            // the label.
            ILabelStyle style = MyImageNodeStyleRenderer.GetLabelStyleForLabel(label);
            return style.Renderer.GetPreferredSize(label, style);
        }
    }
}
