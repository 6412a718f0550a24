/*
 * Draws a time-slot port as a rectangle of a caller-given size, filled with MainBrush and labeled
 * with the slot number from its TsPortTag. A translucent white layer covers the port when actions
 * are not allowed, and a thick black frame marks it when selected. CreateVisual renders once.
 * UpdateVisual builds a RenderDataCache of the tag's ActionAllowed, IsSelected and TdmProtocolIsT1
 * flags plus the location, and redraws only when it differs from the cache stored on the
 * container. Render stores each new cache, so every render sets what the next update compares
 * against. Bounds are a PortSize rectangle centered on the port.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.Xpf.Core;
    using yWorks.Canvas;
    using yWorks.Canvas.Drawing;
    using yWorks.Canvas.Geometry.Structs;
    using yWorks.Graph;
    using yWorks.Support;
    using yWorks.Support.Extensions;
    using yWorks.Support.Graphics;
    using yWorks.Support.Windows;
    using yWorks.yFiles.UI.Drawing;
    using yWorks.yFiles.UI.Model;

    /// <summary>
    /// Represents the visual appearance of a port. 
    /// </summary>
    public class TsPortStyle : SimpleAbstractPortStyle<CanvasContainer>
    {

        /// <summary>
        /// Set only by the constructor, so every port drawn by one instance has the same width and
        /// height.
        /// </summary>
        public SizeD PortSize { get; private set; }
        public System.Windows.Media.Brush MainBrush { get; set; }
        /// <summary>
        /// White with alpha 200 of 255, mostly opaque, laid over ports whose actions are not
        /// allowed.
        /// </summary>
        Brush testBrush = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255));
        /// <summary>
        /// Creates an instance of this style.
        /// </summary>
        public TsPortStyle(SizeD sizeD)
        {
            this.PortSize = sizeD;
            // Default fill, which callers can replace through the public setter.
            MainBrush = MyBrushes.LinkLayerBrush();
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
            // This is the cache Render stored on the container during the last create or redraw.
            RenderDataCache oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            RenderDataCache newCache = CreateRenderDataCache(renderContext, port);
            // The port is redrawn when its location or the enabled, selected or T1 flags change; a
            // change in slot number alone keeps the old drawing.
            if (!newCache.Equals(oldCache))
            {
                // Clearing before redrawing keeps the container down to a single DrawingVisual.
                oldVisual.Children.Clear();
                Render(renderContext, port, oldVisual, newCache);
            }
            return oldVisual;
        }


        private void Render(IRenderContext renderContext, IPort portView, CanvasContainer container, RenderDataCache cache)
        {
            try
            {
                // The cache is stored even if drawing later throws, so the next update compares
                // against this state.
                container.SetRenderDataCache(cache);

                var geomVisual = new DrawingVisual();
                using (DrawingContext context = geomVisual.RenderOpen())
                {


                    // The rectangle is centered on the location. With PortSize 20 by 16 at (100,
                    // 50) it spans x 90 to 110 and y 42 to 58, with a 0.5-wide black border.
                    context.DrawRectangle(MainBrush, new Pen(System.Windows.Media.Brushes.Black, 0.5), new System.Windows.Rect(
                    portView.Location.X - PortSize.Width/2, portView.Location.Y - PortSize.Height/2, PortSize.Width, PortSize.Height));

                    var tag = portView.Tag as TsPortTag;
                    if (tag != null)
                    {
                        var font = new Typeface("Arial");
                        // On T1 the label shows one more than TsNumber: slot 0 is shown as 1 on T1
                        // and as 0 otherwise.
                        int tsNumber = tag.TdmProtocolIsT1 ? tag.TsNumber + 1 : tag.TsNumber;
                        var ftext = new FormattedText(tsNumber.ToString(),
                            System.Globalization.CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight, font, 8, Brushes.Black);
                        // The label's top-left sits 4 units left of and above the port center.
                        var topLeft = new Point(portView.Location.X - 4, portView.Location.Y - 4);
                        context.DrawText(ftext, topLeft);

                        // The veil is drawn after the label, so it dims the number as well as the
                        // fill.
                        if (tag.ActionAllowed == false)
                            context.DrawRectangle(testBrush, Pens.Transparent, new Rect(
                           portView.Location.X - PortSize.Width / 2, portView.Location.Y - PortSize.Height / 2, PortSize.Width, PortSize.Height));
                        // The 2-wide black frame is drawn last, so it lies above the fill, the
                        // label and any veil.
                        if (tag.IsSelected == true)
                        {
                            context.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, 2), new System.Windows.Rect(
                                portView.Location.X - PortSize.Width / 2, portView.Location.Y - PortSize.Height / 2, PortSize.Width, PortSize.Height));
                        }
                    }
                }
                container.Children.Add(geomVisual);
            }
            catch (Exception ex)
            {
                // An exception thrown while drawing is shown in a message box over the main
                // window. If it happens before the child is added, the container is left empty.
                DXMessageBox.Show(Application.Current.MainWindow , "TsPortStyle rendering: " + ex.Message);
            }
        }

        /// <summary>
        /// Calculates the bounding box based on the port's location.
        /// </summary>
        protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
        {
            // The bounds match the drawn rectangle: a PortSize rectangle centered on the port
            // location.
            return RectD.FromCenter(port.Location.ToPoint(), PortSize);
        }


        /// <summary>
        /// Creates a <see cref="TsPortStyle.RenderDataCache"/> based on a port's current state.
        /// </summary>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, IPort port)
        {
            TsPortTag tag = port.Tag as TsPortTag;
            // Without a tag all three flags default to false, so the caches of untagged ports
            // differ only by location.
            bool portEnabled = tag != null? tag.ActionAllowed : false;
            bool portSelected = tag != null ? tag.IsSelected : false;
            bool tdmProtocolIsT1 = tag != null ? tag.TdmProtocolIsT1 : false;

            // The location is taken as a PointD at this moment, so a later move shows up as a
            // difference when compared.
            return new RenderDataCache(portEnabled, portSelected, tdmProtocolIsT1, port.Location.ToPoint());
        }

        /// <summary>
        /// Represents a cache-state of the style's current rendering properties.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            /// Holds the tag's ActionAllowed value, not a separate enabled flag.
            /// </summary>
            public bool PortEnabled
            {
                get;
                private set;
            }
            public bool PortSelected
            {
                get;
                private set;
            }
            public bool TdmProtocolIsT1
            {
                get;
                private set;
            }
            public PointD Location
            {
                get;
                private set;
            }

            public RenderDataCache(bool portEnabled, bool portSelected, bool tdmProtocolIsT1, PointD location)
                : this()
            {
                PortEnabled = portEnabled;
                PortSelected = portSelected;
                TdmProtocolIsT1 = tdmProtocolIsT1;
                Location = location;
            }

            public bool Equals(RenderDataCache other)
            {
                // The three flags and the location are compared.
                return other.PortEnabled.Equals(PortEnabled) && other.PortSelected.Equals(PortSelected) && other.TdmProtocolIsT1.Equals(TdmProtocolIsT1) && other.Location.Equals(Location);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
                // Only an exact RenderDataCache passes; any other type gives false.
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
