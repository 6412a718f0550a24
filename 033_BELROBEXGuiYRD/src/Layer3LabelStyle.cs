/*
 * Renders a graph label's text with yFiles as a CanvasContainer holding a TextBlock centred in the
 * label layout, with an optional rounded box behind it. CreateVisual and UpdateVisual both take
 * the selection state from CreateRenderDataCache and hand it to Render, which builds the children
 * from scratch. With DefaultSelectBehaviour off, unselected labels draw at alpha 75 and selected
 * ones at 255, and Lookup hands out a selection installer that installs nothing, so the fade is
 * the only selection cue. GetPreferredSize measures the text with the same typeface and fontSize
 * as Render and adds fixed insets.
 */
using BELROBEX.GuiRD;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    /// <summary>
    /// Text label that can be (de)rendered using yfiles.
    /// </summary>
    public class Layer3LabelStyle : SimpleAbstractLabelStyle<CanvasContainer>
    {
        /// <summary>
        /// Shared by all instances. It is assigned and frozen once in the static constructor, the
        /// only place besides its initializer where a static readonly field can be set.
        /// </summary>
        private static readonly SolidColorBrush fillBrush = null;
        private SolidColorBrush foreGround;

        private static readonly double DefaultFontSize = 14.0;
        private double fontSize = DefaultFontSize;

        /// <summary>
        /// FontSize accepts only values strictly between these bounds, so 4 and 255 themselves are
        /// rejected.
        /// </summary>
        private static readonly double MinimumFontSize = 4.0;
        private static readonly double MaximumFontSize = 255.0;

        private bool defaultSelectBehaviour;

        /// <summary>
        /// Padding that GetPreferredSize adds around the measured text.
        /// </summary>
        private const int HorizontalInset = 4;
        private const int VerticalInset = 2;
        private const int ButtonSize = 16;

        private Typeface typeface;

        public SolidColorBrush ForeGround
        {
            get { return this.foreGround; }
            set { this.foreGround = value; }
        }

        /// <summary>
        /// Render builds the text brush from the R, G and B of ForeGround only and picks the alpha
        /// itself, so this value shows in the getter but not in the drawn text.
        /// </summary>
        public byte ForeGroundTransparancy
        {
            get
            { 
                return this.foreGround.Color.A;
            }
            set
            {
                // A new brush is created rather than changing Color, because the default
                // Brushes.Black is frozen and cannot be modified.
                this.foreGround = new SolidColorBrush(System.Windows.Media.Color.FromArgb(value, this.foreGround.Color.R, this.foreGround.Color.G, this.foreGround.Color.B));
            }
        }

        public bool DefaultSelectBehaviour
        {
            get
            {
                return this.defaultSelectBehaviour;
            }
            set
            {
                this.defaultSelectBehaviour = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Layer3LabelStyle"/>.
        /// </summary>
        public Layer3LabelStyle()
        {
            this.foreGround = Brushes.Black;
            this.defaultSelectBehaviour = true;

            // The field is always null when this runs, so every instance starts with Arial; the
            // typeface constructor then replaces it.
            if (this.typeface == null)
            {
                this.typeface = new Typeface("Arial");
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Layer3LabelStyle"/>
        /// using the given typeface.
        /// </summary>
        public Layer3LabelStyle(Typeface typeface)
            : this()
        {
            this.typeface = typeface;
        }

        /// <summary>
        /// Initializes class fields.
        /// </summary>
        static Layer3LabelStyle()
        {
            fillBrush = new SolidColorBrush(Color.FromArgb(75, 155, 226, 255));
            // Freezing makes the brush immutable, so the one shared instance cannot be changed
            // through any label.
            fillBrush.Freeze();
        }

        /// <summary>
        /// Gets the typeface to render text with.
        /// </summary>
        public Typeface Typeface
        {
            get { return typeface; }
        }

        /// <summary>
        /// Gets/sets the font size to use.
        /// </summary>
        public double FontSize
        {
            get { return fontSize; }
            set
            {
                // Out-of-range values are dropped silently and the old size stays: 3.5 or 300
                // leave fontSize unchanged, while 4.5 is taken.
                if ((MinimumFontSize < value) && (MaximumFontSize > value))
                {
                    fontSize = value;
                }
            }
        }

        /// <summary>
        /// Creates a <see cref="RenderDataCache"/> instance that is supposed
        /// to be passed to the render method.
        /// This should provide good performance, because even when
        /// CreateVisual and UpdateVisual are called often, most properties are
        /// immutable and can be represented using this cache.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, ILabel label)
        {
            // Without a canvas, or when the canvas provides no IGraphSelection, the label counts
            // as unselected.
            IGraphSelection selection = (context.Canvas != null)
                                            ? context.Canvas.Get<IGraphSelection>()
                                            : null;
            // Boxed is passed as false here, so Render's background rectangle depends entirely on
            // this argument.
            return new RenderDataCache(selection != null && selection.IsSelected(label), false);
        }

        private void Render(ILabel label, CanvasContainer container, IOrientedRectangle labelLayout, IRenderContext context, RenderDataCache cache)
        {
            
            // The box is added first so the text added later sits above it; its corner radii are
            // one tenth of the layout's width and height.
            if (cache.Boxed)
            {
                Rectangle backgroundBorder = new Rectangle()
                        {
                            Width = labelLayout.Width,
                            Height = labelLayout.Height,
                            RadiusX = labelLayout.Width / 10,
                            RadiusY = labelLayout.Height / 10,
                            Stroke = Brushes.SkyBlue,
                            Fill = fillBrush,
                            StrokeThickness = 1,
                        };

                container.Add(backgroundBorder);
            }

            byte aColor;

            // Fade rule: with the default behaviour on, alpha is always 255; with it off, only
            // selected labels are opaque and the rest get 75.
            if (!this.defaultSelectBehaviour)
            {
                if (!cache.Selected)
                {
                    aColor = 75;
                }
                else
                {
                    aColor = 255;
                }
            }
            else
            {
                aColor = 255;
            }

            TextBlock textBlock = new TextBlock()
                {
                    Text = label.Text,
                    FontFamily = Typeface.FontFamily,
                    FontStretch = Typeface.Stretch,
                    FontStyle = Typeface.Style,
                    FontWeight = Typeface.Weight,
                    Foreground = new SolidColorBrush(Color.FromArgb(aColor, this.foreGround.Color.R, this.foreGround.Color.G, this.foreGround.Color.B)),
                    FontSize = this.fontSize,
                };
            // Measuring with unbounded space gives the text's natural size in DesiredSize, which
            // the centring below needs.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            // Centres the text in layout coordinates. A layout width of 60 and a text width of 40
            // give x = 10; text wider than the layout gives a negative x and overhangs both sides
            // equally.
            double x = (labelLayout.Width - textBlock.DesiredSize.Width) / 2;
            textBlock.SetCanvasArrangeRect(new Rect(
                x, 
                (labelLayout.Height - textBlock.DesiredSize.Height) / 2,
                textBlock.DesiredSize.Width,
                textBlock.DesiredSize.Height));

            container.Add(textBlock);
        }

        /// <summary>
        /// Creates a visual providing the actual appearance of the given label.
        /// </summary>
        protected override CanvasContainer CreateVisual(ILabel label, IRenderContext renderContext)
        {
            // Each call uses a fresh container and cache. Render draws relative to the layout's
            // own origin, and ArrangeByLayout then places the container at label.Layout.
            CanvasContainer container = new CanvasContainer();
            RenderDataCache cache = CreateRenderDataCache(renderContext, label);
            Render(label, container, label.Layout, renderContext, cache);
            ArrangeByLayout(container, label.Layout, true);
            return container;
        }

        /// <summary>
        /// Determines the preferred size for a label with the given text and parameters.
        /// </summary>
        protected override SizeD GetPreferredSize(ILabel label)
        {
            // The measurement uses the fontSize field, the same size that Render uses.
            TextBlock textBlock = new TextBlock()
                {
                    Text = label.Text,
                    FontFamily = Typeface.FontFamily,
                    FontStretch = Typeface.Stretch,
                    FontStyle = Typeface.Style,
                    FontWeight = Typeface.Weight,
                    FontSize = this.fontSize,
                };
            // Measured exactly as in Render, so the preferred size matches the drawn text.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            if (textBlock.IsMeasureValid)
            {
                // Adds 0.5 before rounding up, then the insets. A text of 37.2 x 16.1 gives
                // ceil(37.7) + 12 = 50 wide and 4 + ceil(16.6) = 21 high.
                return new SizeD(
                    Math.Ceiling(0.5 + textBlock.DesiredSize.Width) + HorizontalInset * 3.0,
                    VerticalInset * 2.0 + Math.Ceiling(0.5 + textBlock.DesiredSize.Height));
            }

            // If measuring gave no valid result, only the padding is returned: 12 x 4.
            return new SizeD(HorizontalInset * 3.0, VerticalInset * 2.0);
        }

        protected override RectD GetBounds(ILabel label, ICanvasContext canvasContext)
        {
            return base.GetBounds(label, canvasContext);
        }

        /// <summary>
        /// Updates the visual previously created in <see cref="CreateVisual"/>.
        /// </summary>
        protected override CanvasContainer UpdateVisual(ILabel label, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            oldVisual.GetRenderDataCache<RenderDataCache>();
            // The children are cleared before Render adds new ones; otherwise each update would
            // stack another TextBlock, and box, onto the old ones.
            RenderDataCache newCache = CreateRenderDataCache(renderContext, label);
            oldVisual.Children.Clear();
            Render(label, oldVisual, label.Layout, renderContext, newCache);
            ArrangeByLayout(oldVisual, label.Layout, true);
            return oldVisual;
        }

        /// <summary>
        /// The values that are cached for rendering.
        /// </summary>
        private struct RenderDataCache
        {
            /// <summary>
            /// Chaining to this() assigns every field first, which a struct constructor needs
            /// before it may set auto-properties.
            /// </summary>
            public RenderDataCache(bool selected, bool boxed) : this()
            {
                this.Selected = selected;
                this.Boxed = boxed;
            }

            public bool Selected
            {
                get; private set;
            }

            public bool Boxed
            {
                get; private set;
            }

            public bool Equals(RenderDataCache other)
            {
                // Two caches are equal when both flags match.
                return other.Selected == Selected && Equals(other.Boxed, Boxed);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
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

        /// <summary>
        /// Only ISelectionInstaller is redirected, and only with DefaultSelectBehaviour off; every
        /// other lookup, and the default case, goes to the base style.
        /// </summary>
        protected override object Lookup(ILabel label, Type type)
        {
            if (type == typeof(ISelectionInstaller) && !this.DefaultSelectBehaviour)
            {
                return new MySelectionInstaller();
            }

            else
            {
                return base.Lookup(label, type);
            }
        }

        private sealed class MySelectionInstaller : ISelectionInstaller
        {
            public MySelectionInstaller()
            { }

            // Installs no selection indicator: the style itself fades the unselected labels.
            public void Install(IInstallerContext context, object item)
            { }
       }
    }
}
