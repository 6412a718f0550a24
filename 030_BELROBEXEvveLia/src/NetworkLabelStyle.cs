using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The label style of the port labels in the network graphs: the label is drawn by the inner style it is made with.
    /// </summary>
    public class NetworkLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        public NetworkLabelStyle(ILabelStyle innerLabelStyle)
        {
            InnerLabelStyle = innerLabelStyle;
        }

        public ILabelStyle InnerLabelStyle { get; private set; }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            Visual inner = InnerLabelStyle.Renderer.GetVisualCreator(label, InnerLabelStyle).CreateVisual(renderContext);
            if (inner != null)
            {
                container.Add(inner);
            }
            return container;
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return InnerLabelStyle.Renderer.GetPreferredSize(label, InnerLabelStyle);
        }
    }
}
