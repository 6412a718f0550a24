using System.Windows.Controls;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A label that shows the BaseControl of its BaseControlLabelTag (its view is found by the control's type);
    /// a label with another tag shows nothing.
    /// </summary>
    public class MyBaseControlLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            BaseControlLabelTag tag = label.Tag as BaseControlLabelTag;
            if (tag != null && tag.BaseControlTest != null)
            {
                container.Add(new ContentControl { Content = tag.BaseControlTest });
            }
            ArrangeByLayout(container, label.Layout);
            return container;
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return label.PreferredSize;
        }
    }
}
