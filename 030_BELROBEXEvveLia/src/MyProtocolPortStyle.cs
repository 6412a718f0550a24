/*
 * Draws a protocol port as a small square whose fill, border and overlays depend on the
 * ProtocolPortTag attached to the port. CreateVisual and UpdateVisual both build a RenderDataCache
 * from the tag's extra-visual kind and the port location, then call Render. Render stores that
 * cache on the container and draws everything into a single DrawingVisual, which it adds as the
 * container's child. UpdateVisual redraws the existing container on every call instead of
 * comparing caches. Bounds are a PortSize square centered on the port location.
 */
namespace BELROBEX.EvveLia
{
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.Xpf.Core;
    using yWorks.Canvas;
    using yWorks.Canvas.Drawing;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Graph;
    using yWorks.Support.Extensions;
    using yWorks.Support.Graphics;
    using yWorks.Support.Windows;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.Model;

    /// <summary>
    /// Represents the visual appearance of a port. 
    /// </summary>
    public class MyProtocolPortStyle : SimpleAbstractPortStyle<CanvasContainer>
    {
        /// <summary>
        /// Static and without a setter, so every instance starts from the same edge length of 10,
        /// which the constructor copies into PortSize.
        /// </summary>
        public static double ProtocolPortSize
        {
            get
            {
                return 10;
            }
        }
        /// <summary>
        /// Only the constructor sets this, so the size is fixed for the life of the style.
        /// </summary>
        public double PortSize { get; private set; }
        public System.Windows.Media.Brush MainBrush { get; set; }
        /// <summary>
        /// Fill for ports whose tag reports no extra visual: white with alpha 125 of 255, so about
        /// half transparent.
        /// </summary>
        Brush testBrush = new SolidColorBrush(Color.FromArgb(125, 255, 255, 255));

        /// <summary>
        /// Creates an instance of this style.
        /// </summary>
        public MyProtocolPortStyle()
        {
            PortSize = ProtocolPortSize;
            // Default fill, which callers can replace through the public setter.
            MainBrush = Brushes.White;
        }

        /// <summary>
        /// Creates the visual for the given port.
        /// </summary>
        protected override CanvasContainer CreateVisual(IPort port, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, port);
            Render(renderContext, port, container, cache);
            return container;
        }

        /// <summary>
        /// Updates the visual for the given port.
        /// </summary>
        protected override CanvasContainer UpdateVisual(IPort port, IRenderContext renderContext,
            CanvasContainer oldVisual)
        {
            oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, port);

            // Clearing first keeps exactly one DrawingVisual in the container after each update
            // instead of piling up drawings.
            oldVisual.Children.Clear();
            Render(renderContext, port, oldVisual, newCache);

            return oldVisual;
        }


        private void Render(IRenderContext renderContext, IPort portView, CanvasContainer container, RenderDataCache cache)
        {
            try
            {
                // Storing the cache on the container lets later updates read it back with
                // GetRenderDataCache.
                container.SetRenderDataCache(cache);

                var geomVisual = new DrawingVisual();
                using (DrawingContext context = geomVisual.RenderOpen())
                {
                    ProtocolPortTag tag = portView.Tag as ProtocolPortTag;

                    // A tagged port with no extra visual gets the translucent testBrush. An
                    // untagged port, or one with an extra visual, gets MainBrush.
                    Brush tempBrush = (tag != null && tag.EExtraVisual == ProtocolPortTag.EnumExtraVisual.None) ? testBrush : MainBrush;
                    // The border is black only for a tagged, enabled port; an untagged port is
                    // drawn with a dark gray border.
                    Brush tempBorderBrush = (tag != null && tag.PortEnabled) ? Brushes.Black : Brushes.DarkGray;
                    // With PortSize 10 at location (100, 50), the square spans x 95 to 105 and y
                    // 50 to 60.
                    context.DrawRectangle(tempBrush, new Pen(tempBorderBrush, 1), new System.Windows.Rect(
                    portView.Location.X - PortSize / 2, portView.Location.Y, PortSize, PortSize));

                    ///////////////////// extra visuals of ports ////////////////////////
                    if (tag != null && (tag.EExtraVisual != ProtocolPortTag.EnumExtraVisual.None))
                    {
                        // The tag's IExtraVisual draws into the same context after the square, so
                        // its output lies on top, and it is given PortSize to scale against.
                        tag.IExtraVisual.SetExtraVisual(context, portView, PortSize);
                    }

                    ////////////////////// port has assigned single char symbol /////////
                    if (tag != null && (tag.OnlyOneChar != string.Empty))
                    {
                        // The character is drawn in 8-point black Arial, anchored at X +
                        // PortSize/4; with PortSize 10 and X = 100 that is x 102.5, at the port's
                        // Y.
                        var font = new Typeface("Arial");
                        var ftext = new FormattedText(tag.OnlyOneChar, System.Globalization.CultureInfo.CurrentCulture,
                            FlowDirection.RightToLeft, font, 8, Brushes.Black);
                        var topLeft = new Point(portView.Location.X + PortSize / 4, portView.Location.Y);
                        context.DrawText(ftext, topLeft);
                    }
                }
                container.Children.Add(geomVisual);
            }
            catch (System.Exception ex)
            {
                // An exception thrown while drawing is shown in a message box over the main
                // window. If it happens before the child is added, the container is returned
                // without a drawing.
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow , "SimplePortStyle rendering: " + ex.Message);
            }
        }

        /// <summary>
        /// Calculates the bounding box based on the port's location.
        /// </summary>
        protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
        {
            // A PortSize square centered on the port: with size 10 at (100, 50) it spans 95 to 105
            // on both axes' offsets, that is x 95 to 105 and y 45 to 55.
            return RectD.FromCenter(port.Location.ToPoint(), new SizeD(PortSize, PortSize));
        }


        /// <summary>
        /// Creates a <see cref="MyProtocolPortStyle.RenderDataCache"/> based on a port's current state.
        /// </summary>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, IPort port)
        {
            ProtocolPortTag tag = port.Tag as ProtocolPortTag;
            // An untagged port is cached as having no extra visual.
            return new RenderDataCache((tag != null) ? tag.EExtraVisual : ProtocolPortTag.EnumExtraVisual.None, port.Location);
        }

        /// <summary>
        /// Represents a cache-state of the style's current rendering properties.
        /// </summary>
        protected struct RenderDataCache
        {
            public ProtocolPortTag.EnumExtraVisual PortExtraVisual { get; private set; }
            public IPoint PortLocation { get; private set; }

            public RenderDataCache(ProtocolPortTag.EnumExtraVisual portExtraVisual, IPoint location) : this()
            {
                PortExtraVisual = portExtraVisual;
                PortLocation = location;
            }

            public bool Equals(RenderDataCache other)
            {
                // Two caches match only when both the extra-visual kind and the location compare
                // equal.
                return other.PortExtraVisual.Equals(PortExtraVisual) && other.PortLocation.Equals(PortLocation);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
                // Only an exact RenderDataCache passes; any other type, even a boxed value of
                // another type, gives false.
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
