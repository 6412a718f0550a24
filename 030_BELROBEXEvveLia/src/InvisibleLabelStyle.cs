/*
 * Label style that draws nothing and takes no space. Both visual callbacks return null and the
 * preferred size is 0 by 0, so labels that use it show nothing and have no extent.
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
    public class InvisibleLabelStyle : SimpleAbstractLabelStyle<DrawingVisual>
    {
        protected override DrawingVisual CreateVisual(ILabel label, yWorks.Canvas.Drawing.IRenderContext renderContext)
        {
            return null;
        }

        protected override DrawingVisual UpdateVisual(ILabel label, yWorks.Canvas.Drawing.IRenderContext renderContext, DrawingVisual oldVisual)
        {
            return null;
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return new SizeD(0, 0);
        }
    }
}
