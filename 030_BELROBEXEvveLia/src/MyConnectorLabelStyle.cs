using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A label of a link drawn by its inner style, with a connector line from the label to each end of the link:
    /// to the link's port, or to the point of the end node that the anchor parameter names.
    /// </summary>
    public class MyConnectorLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        public MyConnectorLabelStyle(ILabelStyle innerLabelStyle, Brush connectorBrush = null,
            IPortLocationModelParameter sourceAnchor = null, IPortLocationModelParameter targetAnchor = null)
        {
            InnerLabelStyle = innerLabelStyle;
            ConnectorBrush = connectorBrush ?? Brushes.Gray;
            SourceAnchor = sourceAnchor;
            TargetAnchor = targetAnchor;
        }

        public ILabelStyle InnerLabelStyle { get; private set; }
        public Brush ConnectorBrush { get; private set; }
        public IPortLocationModelParameter SourceAnchor { get; private set; }
        public IPortLocationModelParameter TargetAnchor { get; private set; }

        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            IEdge edge = label.Owner as IEdge;
            if (edge != null)
            {
                PointD center = label.Layout.GetCenter();
                container.Add(Connector(center, End(edge.SourcePort, SourceAnchor)));
                container.Add(Connector(center, End(edge.TargetPort, TargetAnchor)));
            }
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

        private static PointD End(IPort port, IPortLocationModelParameter anchor)
        {
            return anchor != null ? anchor.Model.GetLocation(port, anchor) : new PointD(port.Location.X, port.Location.Y);
        }

        private Line Connector(PointD from, PointD to)
        {
            return new Line { X1 = from.X, Y1 = from.Y, X2 = to.X, Y2 = to.Y, Stroke = ConnectorBrush, StrokeThickness = 1 };
        }
    }
}
