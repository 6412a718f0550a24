/*
 * Renders a card as a graph node by overriding the BaseNodeStyle hooks for size, text brush,
 * background brush and base drawing. Extension cards get a wider body with a khaki strip marked E,
 * X and T down its left edge. Render first lets the base style fill the container, then adds one
 * more DrawingVisual holding the name of the card element's parent, so the name layer sits above
 * the base drawing.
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
    /// Card rendering as a node. Paints the name of the card and marks extension cards.
    /// </summary>
    public class CardAsNodeStyle : BaseNodeStyle
    {
        /// <summary>
        /// Default card size of 42 by 22; extension cards add 10 to the width here, in GetBaseSizeD
        /// and in DrawNodeBase.
        /// </summary>
        public override SizeD NodeSize => new SizeD(42D, 22D);

        /// <summary>
        /// When false, Render still adds its overlay visual to the container but draws nothing into
        /// it.
        /// </summary>
        public bool DrawText { get; set;} = true;

        protected override Brush GetBaseTextBrush(DefaultElementTag defaultnodeTag)
        {
            // Disabled cards get light gray text, the same font brush Render picks for the card
            // name.
            if (!defaultnodeTag.NodeEnabledStatus) return Brushes.LightGray;

            return Brushes.Black;
        }

        protected override SizeD GetBaseSizeD(DefaultElementTag defaultnodeTag)
        {
            // A tag that is not a CardAsNodeTag counts as a normal card. Example: an extension
            // card gets 42 + 10 = 52 by 22; SizeD is a struct, so widening the local copy leaves
            // NodeSize unchanged.
            if ((defaultnodeTag as CardAsNodeTag)?.ExtensionCard ?? false)
            {
                var size = NodeSize;
                size.Width += 10;
                return size;
            }

            return NodeSize;
        }

        protected override Brush GetBaseBrush(DefaultElementTag defaultnodeTag)
        {
            // Only port tags carry their own background color; any other tag falls back to the
            // style's Brush.
            PortAsNodeTag portTag = defaultnodeTag as PortAsNodeTag;
            if (portTag == null)
            {
                return Brush;
            }

            return portTag.BackgroundColor;

        }

        protected override void DrawNodeBase(DrawingContext context, INode node, DefaultElementTag defaultNodeTag)
        {
            // Without a tag, no base drawing is made.
            if (defaultNodeTag == null)
            {
                return;
            }

            CardAsNodeTag cardTag = defaultNodeTag as CardAsNodeTag;
            // Normal cards use the base drawing unchanged; only extension cards get the custom
            // body below.
            if (cardTag == null || !cardTag.ExtensionCard)
            {
                base.DrawNodeBase(context, node, defaultNodeTag);
                return;
            }

            Brush bgBrush = GetBaseBrush(defaultNodeTag);
            // The body spans 52 by 22 with a 2-unit black outline. The khaki strip covers x 1 to
            // 11 inside it, and the black line at x = 10 separates the strip from the rest of the
            // card.
            var blackPen = new Pen(Brushes.Black, 2);

            // Card
            context.DrawRoundedRectangle(bgBrush, blackPen,
                new Rect(0, 0, NodeSize.Width + 10, NodeSize.Height), BaseRadius, BaseRadius);

            // Extra bit
            var entryAvailableColor = Brushes.Khaki;
            Pen transparentPen = new Pen(Brushes.Transparent, 0);
            context.DrawRoundedRectangle(entryAvailableColor, transparentPen,
               new Rect(1, 1, 10, NodeSize.Height - 2), 2, 2 );

            // Bracket
            context.DrawLine(blackPen, new Point(10, 0), new Point(10, NodeSize.Height));

            // Ports' letters
            FormattedText ftTitle = new FormattedText(
                    "E",
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface("Arial"),
                    6, Brushes.Black);

            FormattedText ftTitle1 = new FormattedText(
                    "X",
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface("Arial"),
                    6, Brushes.Black);

            FormattedText ftTitle2 = new FormattedText(
                    "T",
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface("Arial"),
                    6, Brushes.Black);

            // With a height of 22, the three 6-point letters sit at y = 2, 22 / 2 - 3 = 8 and 22 -
            // 8 = 14, which places them at the top, middle and bottom of the strip.
            context.DrawText(ftTitle, new Point(3, 2));
            context.DrawText(ftTitle1, new Point(3, NodeSize.Height / 2 - 3));
            context.DrawText(ftTitle2, new Point(3, NodeSize.Height - 8));
        }

        protected override void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
           base.Render(renderContext, node, container, cache);
           
           var drawingVisual = new DrawingVisual();

            using (DrawingContext context = drawingVisual.RenderOpen())
            {
 
                // Only card tags get a name, and only while DrawText is on; any other tag leaves
                // the overlay empty.
                var cardTag = node.Tag as CardAsNodeTag;
                if (cardTag != null && DrawText)
                {
                    string name = cardTag.ItsElement.Parent.GetElementName();

                    // Draw card name
                    Brush fontBrush = cardTag.NodeEnabledStatus ? Brushes.Black : Brushes.LightGray;

                    FormattedText cardTitle = new FormattedText(
                        name,
                        System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, new Typeface("Arial"),
                        10, fontBrush);

                    // The name is centered horizontally and placed a tenth of the free height
                    // below the top. Example: a 52 by 22 layout with 30 by 12 text gives (11, 1).
                    Point cardtitleoffset = new Point((node.Layout.Width - cardTitle.Width) * .5, (node.Layout.Height - cardTitle.Height) * .1);
                    context.DrawText(cardTitle, cardtitleoffset);
                }
            }

            // This visual is added after base.Render, so the name is painted over the base
            // visuals.
            container.Children.Add(drawingVisual);
        }
    }
}
