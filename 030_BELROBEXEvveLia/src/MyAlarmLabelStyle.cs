using BELROBEX.GuiRD;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.Support.Proxy;
using yWorks.Support.Structs;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Labeling.Geometry;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Specialized label style to render the alarm of an element within GL; nothing is rendered if the label has no element.
    /// </summary>
    public class MyAlarmLabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        /// <summary>
        /// LED diameter at zoom 1 and above.
        /// </summary>
        private readonly double iconSize;

        private readonly SolidColorLedConverter ledConverter = new SolidColorLedConverter();

        private readonly bool withZoom;

        /// <summary>
        /// External elements show the cloud image at full icon size and the LED at 60% of it, e.g.
        /// 14 gives 8.4.
        /// </summary>
        private const double LedMultiplierForExternalElement = 0.6;

        /// <summary>
        /// When withZoom is set, the LED and image grow below zoom 0.99 to keep their size on
        /// screen.
        /// </summary>
        public MyAlarmLabelStyle(double size=14, bool withZoom=true)
        {
            iconSize = size;
            this.withZoom = withZoom;
        }

        //Create the visual object that will be rendered for the given label
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            CanvasContainer container = new CanvasContainer();
            // Render stores this cache on the container, so UpdateVisual can compare against it
            // later.
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(label, container, label.Layout, renderContext, cache);
            ArrangeByLayout(container, label.Layout);
            return container;
        }

        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext context, CanvasContainer oldVisual)
        {
            // get the render data cache from the old visual
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();

            // create a render data cache by evaluating the properties from the source
            var newCache = CreateRenderDataCache(context, label);

            // compare the old and the new render data cache
            if (!newCache.Equals(oldCache)) {
                // Children are rebuilt only when the LED status or the zoom-scaled size changed.
                oldVisual.Children.Clear();
                Render(label, oldVisual, label.Layout, context, newCache);
            }

            // Arranging runs on every update, because the label may have moved even when the cache
            // is equal.
            ArrangeByLayout(oldVisual, label.Layout);

            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // A missing tag or element yields the default status, so such labels still get a
            // comparable cache.
            EnumLedStatus ledColor = (label.Tag as ElementAlarmLabelTag)?.ItsElement?.ElementStatus ?? default(EnumLedStatus);
            // Grows inversely with zoom below 1, e.g. 14 at zoom 0.5 gives 28; at zoom 1 or more
            // it stays 14. This value does not depend on withZoom.
            double zoomFactorForIconSize = iconSize / (context.Zoom < 1 ? context.Zoom : 1);
            // don't measure the label using the label preferred size - this might become expensive
            return new RenderDataCache(ledColor, zoomFactorForIconSize);
        }

        private void Render(ILabel label, CanvasContainer container, IOrientedRectangle labelLayout, IRenderContext context, RenderDataCache cache)
        {
            // The cache is stored before the element check, so labels without an element also
            // carry one.
            container.SetRenderDataCache(cache);
            ElementAlarmLabelTag tag = label.Tag as ElementAlarmLabelTag;
            // Without an element the container stays empty.
            if ((tag?.ItsElement != null))
            {
                Grid elementGrid = new Grid();
                // Ellipses for showing alarms of Element

                var ellipse = new Ellipse
                {
                    Width = iconSize / ((context.Zoom < 0.99 && withZoom) ? context.Zoom : 1),
                    Height = iconSize / ((context.Zoom < 0.99 && withZoom) ? context.Zoom : 1),
                    Fill = ConverterExtensions.Convert<Brush>(ledConverter, tag.ItsElement.ElementStatus, null, null),
                    Margin = new Thickness(1)
                };

                // A thin black outline of 0.5 around the LED.
                ellipse.SetPen(new Pen(Brushes.Black, 0.5) );
                if(tag.ItsElement.IsExternalElement) //In order to reduce size of alrm of external element
                {
                    var image = new Image
                    {
                        Width = iconSize / ((context.Zoom < 0.99 && withZoom) ? context.Zoom : 1),
                        Height = iconSize / ((context.Zoom < 0.99 && withZoom) ? context.Zoom : 1),
                        Source =
                            new BitmapImage(new Uri(
                                "pack://application:,,,/EvveLia;component/Icons/alarmbigcloud.png")),
                        Margin = new Thickness(1)
                    };
                    elementGrid.Children.Add(image);
                    // The LED shrinks only after the image took the full size.
                    ellipse.Width *= LedMultiplierForExternalElement;
                    ellipse.Height *= LedMultiplierForExternalElement;
                }
                // Added after the image, so the LED is drawn on top of the cloud.
                elementGrid.Children.Add(ellipse);
                container.Add(elementGrid);
            }
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The 1-unit margin on each side adds 2, e.g. 14 gives 16; the zoom enlargement is not
            // included.
            double width = iconSize + 2;
            double height = iconSize + 2;
            return new SizeD(width, height);
        }

        /// <summary>
        /// The render data cache that holds the properties that determine the graphical representation of the label.
        /// </summary>
        protected struct RenderDataCache
        {
            /// <summary>
            /// Gets the LED status property of the render data cache.
            /// </summary>
            public EnumLedStatus LedStatus { get; private set; }
            /// <summary>
            /// Gets the icon size property of the render data cache.
            /// </summary>
            public double IconSize { get; private set; }

            /// <summary>
            /// Chaining this() zero-initialises the backing fields, which C# requires before a
            /// struct constructor assigns auto-properties.
            /// </summary>
            public RenderDataCache(EnumLedStatus status, double size)
                : this()
            {
                LedStatus = status;
                IconSize = size;
            }

            public bool Equals(RenderDataCache other)
            {
                // Equality considers only the LED status and the icon size.
                return other.LedStatus.Equals(LedStatus) && other.IconSize.Equals(IconSize);
            }
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                // Only a boxed RenderDataCache can compare equal.
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
