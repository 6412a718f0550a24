/*
 * Port tag with a default style and a detail style. While PortIsVisible is false, each tooltip
 * member falls back to the base class. While it is true, the tooltip is the port number drawn in a
 * square centred on the port. GetToolTip takes its text from GetToolTipText and its top-left
 * corner from GetToolTipPosition, so the three overrides work as one. GetCopy keeps both styles
 * and ShowPortNumber but resets the visibility, selection and action flags.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BELROBEX.GUIModel;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using BELROBEX.GuiRD;
using Point = System.Windows.Point;

namespace BELROBEX.EvveLia
{
    public class TwoStylesPortTag : DefaultPortTag
    {
        public bool ShowPortNumber { get; set; } = true;

        public IPortStyle DetailPortStyle { get; set; }

        public PointD RelativePointInDetailStyle { get; set; }

        public bool PortIsVisible { get; set; }

        public bool ActionAllowed { get; set; }

        public bool ForceActionAllowed { get; set; }
        
        public bool PortIsSelected { get; set; }

        public bool PortCross { get; set; }
        
        public GraphTwoStylesVM MyGraphBase { get; set; }

        public TwoStylesPortTag(IPortStyle defaultPortStyle, IPortStyle detailPortStyle) : base(defaultPortStyle)
        {
            DetailPortStyle = detailPortStyle;
        }

        public override DefaultPortTag GetCopy(IElement element)
        {
            return new TwoStylesPortTag(DefaultPortStyle, DetailPortStyle)
            {
                ItsElement = element,
                ItsName = element.ElementAddress.ToString(),
                ShowPortNumber = ShowPortNumber
            };
        }

        public override DrawingVisual GetToolTip(AutomatableGraphControl graphControl, IModelItem modelItem)
        {
            // The base tooltip is used while the port is not marked visible.
            if (!PortIsVisible)
            {
                return base.GetToolTip(graphControl, modelItem);
            }

            if (ItsElement == null)
            {
                return null;
            }

            // create DrawingVisual
            var toolTipVisual = new DrawingVisual();

            var text = GetToolTipText();

            // Empty text, such as for a virtual port or with ShowPortNumber off, means no tooltip
            // at all.
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // render the tooltip
            using (var dc = toolTipVisual.RenderOpen())
            {
                double padding = 2;
                var fontSize = 10.0;
                var formattedText = new FormattedText(text,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface("Arial"),
                    fontSize,
                    Brushes.White);

                var textWidth = formattedText.WidthIncludingTrailingWhitespace;
                var textHeight = formattedText.Height;
                //tooltip's bounds are slightly larger than the text
                var width = System.Math.Max(textWidth, textHeight) + padding * 2;
                var height = width;

                var topLeft = GetToolTipPosition(graphControl, modelItem, width, height);

                // Black outline 2 units wide, with corners of radius 3, on a transparent fill; the
                // white text is drawn over it.
                var pen = new Pen(Brushes.Black, 2);
                dc.DrawRoundedRectangle(Brushes.Transparent, pen, new Rect(topLeft.X, topLeft.Y, width, height), 3, 3);
                // draw the actualt tooltip text
                var textTopLeft = new Point(topLeft.X + padding + System.Math.Max((textHeight - textWidth)*0.5, 0),
                    topLeft.Y + padding + System.Math.Max((textWidth - textHeight)*0.5, 0));
                dc.DrawText(formattedText, textTopLeft);
            }

            return toolTipVisual;
        }

        protected override string GetToolTipText()
        {
            if (!PortIsVisible)
            {
                return base.GetToolTipText();
            }

            var portElement = ItsElement as Port;
            // The number shows only for a Port element that is not virtual, with ShowPortNumber
            // and ActionAllowed both set; ForceActionAllowed is not checked here.
            if (portElement != null && ShowPortNumber && ActionAllowed && !portElement.IsVirtualPort())
            {
                return portElement.PortNumber.ToString();
            }
            return string.Empty;
        }

        protected override Point GetToolTipPosition(AutomatableGraphControl graphControl, IModelItem modelItem,
            double toolTipWidth, double toolTipHeight)
        {
            if (!PortIsVisible)
            {
                return base.GetToolTipPosition(graphControl, modelItem, toolTipWidth, toolTipHeight);
            }
            var port = modelItem as IPort;
            if (port != null)
            {
                // Subtracting half the size centres the box on the port location; an item that is
                // not a port gets (0, 0).
                var x = port.Location.X - toolTipWidth*0.5;
                var y = port.Location.Y - toolTipHeight*0.5;
                return new Point(x, y);
            }
            return new Point();
        }
    }
}
