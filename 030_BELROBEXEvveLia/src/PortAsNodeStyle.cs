/*
 * Draws a port as a small node. After the base render, an overlay visual receives a rounded
 * background, a gray halo for disabled ports and the port name. The name goes in the first row
 * unless the tag has ExtraInfo; in that case it moves to the row given by SecondRowTextYOffset,
 * which leaves the first row to subclasses.
 */
using System.Windows;
using System.Windows.Media;
using BELROBEX.GUIModel;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Port rendering as a node. Paints the name of the port.
    /// </summary>
	public class PortAsNodeStyle : BaseNodeStyle
	{
		public override SizeD NodeSize
		{
			get
            {
                return CustomNodeSize;
            }
		}

		/// <summary>
		/// A 42 by 16 size shared by all instances; subclasses can override NodeSize to change it.
		/// </summary>
		readonly static SizeD CustomNodeSize = new SizeD(42D, 16D);

        /// <summary>
        /// When set, the short name is drawn at x = 14; otherwise the card-port name is drawn at x
        /// = 2.
        /// </summary>
        public bool PortShortName { get; set;  }

        /// <summary>
        /// When set, disabled ports get a dark gray background instead of their tag color.
        /// </summary>
        public bool IgnoreBackgroundColorWhenDisabled { get; set; }

        protected override Brush GetBaseBrush(DefaultElementTag defaultnodeTag)
		{
			PortAsNodeTag portTag = defaultnodeTag as PortAsNodeTag;
			if (portTag == null)
			{
				return Brush;
			}

		    return portTag.BackgroundColor;

		}

        /// <summary>
        /// Virtual so that subclasses with other node heights can move the second row.
        /// </summary>
        protected virtual int SecondRowTextYOffset(INode node)
        { return 12; }


        protected override void Render(IRenderContext renderContext, INode node, CanvasContainer container,
            RenderDataCache cache)
        {
            base.Render(renderContext, node, container, cache);

            var drawingVisual = new DrawingVisual();

            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                var portTag = node.Tag as PortAsNodeTag;
                if (portTag != null)
                {
                    // if extra info is not empty, port name gets written in 2nd row,
                    // to remove ambiguity
                    bool textInFirstRow = string.IsNullOrEmpty(portTag.ExtraInfo);

                    Brush bgBrush = (IgnoreBackgroundColorWhenDisabled && !portTag.NodeEnabledStatus)
                        ?
                            Brushes.DarkGray
                        :
                            portTag.BackgroundColor;

                    var fontSize = 8;
                    var yOffset = 4;
                    var relativeXPos = PortShortName ? 14 : 2;

                    var name = PortShortName ? portTag.ItsElement.GetShortName() : portTag.ItsElement.GetCardPortName();

                    // Draw background 
                    context.DrawRoundedRectangle(bgBrush, new Pen(Brushes.Transparent, 0),
                        new Rect(0, 0, NodeSize.Width, NodeSize.Height), BaseRadius, BaseRadius);

                    // Draw grey halo around proximity indicator for disabled ports
                    if (!portTag.NodeEnabledStatus)
                    {
                        // The halo reaches 6 units past each side: for a 42 by 16 port it is 54 by
                        // 28, starting at (-6, -6).
                        context.DrawRoundedRectangle(MyBrushes.DisabledNodeBrush(), new Pen(Brushes.Transparent, 0),
                            new Rect(-6, -6, NodeSize.Width + 12, NodeSize.Height + 12), BaseRadius, BaseRadius);
                    }

                    // Draw port name
                    Typeface typeFace = new Typeface("Arial");
                    Brush fontBrush = portTag.NodeEnabledStatus ? Brushes.Black : Brushes.LightGray;

                    FormattedText ftTitle = new FormattedText(
                        name,
                        System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, typeFace,
                        fontSize, fontBrush);

                    // Example: with empty ExtraInfo the name is drawn at (2, 4); with ExtraInfo
                    // and a short name it is drawn at (14, 12).
                    var pos = textInFirstRow
                        ? new Point(relativeXPos, yOffset)
                        : new Point(relativeXPos, SecondRowTextYOffset(node));

                    context.DrawText(ftTitle, pos);
                }
            }

            // This overlay is added after base.Render, so background and name are painted over the
            // base visuals.
            container.Children.Add(drawingVisual);
        }
	}
}
