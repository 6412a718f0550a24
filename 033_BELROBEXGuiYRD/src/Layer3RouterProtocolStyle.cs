/*
 * Draws a node as a router symbol of fixed 64-unit diameter placed at the node layout's top-left
 * corner. The symbol is a white disc with a black outline, two thick blue diagonals crossing at
 * its centre, and a filled blue arrowhead at each diagonal end pointing inward. The constructor
 * derives every size and builds every brush and pen once; Render overwrites the point and geometry
 * fields on each call and draws into a DrawingVisual. With DefaultSelectBehaviour off, unselected
 * nodes get a translucent white disc over the symbol and Lookup returns an installer that installs
 * nothing. The node's layout width and height are not read; GetBounds reports a Diameter square.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    /// <summary>
    /// RouterProtocolStyle.
    /// </summary>
    public class Layer3RouterProtocolStyle : SimpleAbstractNodeStyle<DrawingVisual>
    {
        // constants used in rendering process
        private static readonly byte defaultTransparancy = 255;
        /// <summary>
        /// Alpha of the fade disc and its outline: 150 out of 255, about 59 percent opaque.
        /// </summary>
        private static readonly byte hideTransparancy = 150;

        /// <summary>
        /// The eclipse fields describe the circle. All these brushes are built in the constructor
        /// and reused by every Render.
        /// </summary>
        private SolidColorBrush eclipseLineColor;
        private SolidColorBrush eclipseContextColor;

        private SolidColorBrush transparencyEclipseLineColor;
        private SolidColorBrush transparencyEclipseContextColor;

        private SolidColorBrush lineColor;
        private SolidColorBrush arrowLineColor;
        private SolidColorBrush arrowContextColor;

        private Pen eclipseLineStyle;
        private Pen transparencyEclipseLineStyle;
        /// <summary>
        /// Working points, recomputed on each Render. On screen NN is the lower-left end of a
        /// diagonal, PP the upper-right, NP the upper-left and PN the lower-right.
        /// </summary>
        private Point eclipseCenter;

        private Pen lineStyle;
        private Point lineLocationNN;
        private Point lineLocationPP;
        private Point lineLocationNP;
        private Point lineLocationPN;
        
        private Pen arrowLineStyle;
        private Point arrowPoint1;
        private Point arrowPoint2;
        /// <summary>
        /// Replaced with a new geometry on each Render.
        /// </summary>
        private StreamGeometry streamGeometry;

        /// <summary>
        /// All four are derived in the constructor from Diameter; cosine and sine hold the radius
        /// times cos 45° and sin 45°, the offsets of the diagonal ends from the centre.
        /// </summary>
        private double radius;
        private double arrowSize;
        private double cosine;
        private double sine;

        /// <summary>
        /// Both are about 0.7071, so the diagonals run at 45° and end exactly on the circle.
        /// </summary>
        private double cosineOfPhi = Math.Cos(Math.PI / 4);
        private double sineOfPhi = Math.Sin(Math.PI / 4);
        
        private byte transparency;

        /// <summary>
        /// Reused for every arrowhead. Render clears it and adds two points for the first one, then
        /// overwrites indices 0 and 1 for the rest, so the first arrowhead must be built first.
        /// </summary>
        private PointCollection points = new PointCollection();

        private bool defaultSelectBehaviour;

        #region Properties
        public double Diameter
        {
            get;
            private set;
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
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BELROBEX.GuiYRD.Layer3RouterProtocolStyle"/> class.
        /// </summary>
        public Layer3RouterProtocolStyle()
        {
            // Worked values: Diameter 64 gives radius 32, arrowSize 16, and cosine = sine ≈ 22.63.
            this.Diameter = 64.0;
            this.radius = this.Diameter / 2.0;
            this.arrowSize = this.radius / 2.0;
            this.cosine = this.radius * this.cosineOfPhi;
            this.sine = this.radius * this.sineOfPhi;
            // transparency is 255 at this point, so the brushes built from it are fully opaque.
            this.transparency = Layer3RouterProtocolStyle.defaultTransparancy;

            this.defaultSelectBehaviour = true;

            // Only the colour of the built-in brushes is read; new brushes are created because the
            // built-in ones are frozen and shared.
            System.Windows.Media.Color AColor = Brushes.Black.Color;
            this.eclipseLineColor = new SolidColorBrush();
            this.eclipseLineColor.Color = System.Windows.Media.Color.FromArgb(transparency, AColor.R, AColor.G, AColor.B);
            this.eclipseLineStyle = new Pen(this.eclipseLineColor, 3);

            AColor = Brushes.White.Color;
            this.eclipseContextColor = new SolidColorBrush();
            this.eclipseContextColor.Color = System.Windows.Media.Color.FromArgb(Layer3RouterProtocolStyle.defaultTransparancy, AColor.R, AColor.G, AColor.B);

            AColor = Brushes.Blue.Color;
            this.lineColor = new SolidColorBrush();
            this.lineColor.Color = System.Windows.Media.Color.FromArgb(transparency, AColor.R, AColor.G, AColor.B);
            // A 6-unit pen for the two diagonals.
            this.lineStyle = new Pen(this.lineColor, 6);           

            AColor = Brushes.Blue.Color;
            this.arrowLineColor = new SolidColorBrush();
            this.arrowLineColor.Color = System.Windows.Media.Color.FromArgb(transparency, AColor.R, AColor.G, AColor.B);
            // A thin outline for the arrowheads.
            this.arrowLineStyle = new Pen(this.arrowLineColor, 1);

            AColor = Brushes.Blue.Color;
            this.arrowContextColor = new SolidColorBrush();
            this.arrowContextColor.Color = System.Windows.Media.Color.FromArgb(Layer3RouterProtocolStyle.defaultTransparancy, AColor.R, AColor.G, AColor.B);

            AColor = Brushes.White.Color;
            this.transparencyEclipseContextColor = new SolidColorBrush();
            // Translucent white fill and outline, used only for the fade disc.
            this.transparencyEclipseContextColor.Color = System.Windows.Media.Color.FromArgb(Layer3RouterProtocolStyle.hideTransparancy, AColor.R, AColor.G, AColor.B);

            AColor = Brushes.White.Color;
            this.transparencyEclipseLineColor = new SolidColorBrush();
            this.transparencyEclipseLineColor.Color = System.Windows.Media.Color.FromArgb(Layer3RouterProtocolStyle.hideTransparancy, AColor.R, AColor.G, AColor.B);
            this.transparencyEclipseLineStyle = new Pen(this.transparencyEclipseLineColor, 3);           
        }

        /// <summary>
        /// Creates a <see cref="RenderDataCache"/> instance that is supposed
        /// to be passed to the render method.
        /// This should provide good performance, because even when
        /// CreateVisual and UpdateVisual are called often, most properties are
        /// immutable and can be represented using this cache.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // Having no canvas or no IGraphSelection means the node is treated as unselected.
            var selection = (context.Canvas != null) ? context.Canvas.Get<IGraphSelection>() : null;
            return new RenderDataCache(selection != null && selection.IsSelected(node));
        }

        protected override DrawingVisual CreateVisual(INode node, IRenderContext renderContext)
        {
            var visual = new DrawingVisual();
            RenderDataCache cache = CreateRenderDataCache(renderContext, node);
            Render(visual, node, cache);
            return visual;
        }

        /// <summary>
        /// Renders a <see cref="Layer3RouterProtocolStyle"/>.
        /// </summary>
        /// <param name="visual">The visual.</param>
        /// <param name="nodeView">The node.</param>
        /// <param name="cache">The RenderDataCache that caches various properties.</param>
        private void Render(DrawingVisual visual, INode nodeView, RenderDataCache cache)
        {
            try
            {
                using (DrawingContext dc = visual.RenderOpen())
                {
                    // Centre of the circle: a layout at (100, 200) gives (132, 232).
                    double x1 = nodeView.Layout.X + this.radius;
                    double y1 = nodeView.Layout.Y + this.radius;
                    this.eclipseCenter.X = nodeView.Layout.X + this.radius;
                    this.eclipseCenter.Y = nodeView.Layout.Y + this.radius;
                    // The filled disc comes first so the diagonals are painted over its white
                    // fill.
                    dc.DrawEllipse(this.eclipseContextColor, this.eclipseLineStyle, this.eclipseCenter, this.radius, this.radius);
                    // With the centre at (132, 232), NN ≈ (109.37, 254.63) and PP ≈ (154.63,
                    // 209.37); together they form one diagonal.
                    this.lineLocationNN.X = x1 - this.cosine;
                    this.lineLocationNN.Y = y1 + this.sine;
                    this.lineLocationPP.X = x1 + this.cosine;
                    this.lineLocationPP.Y = y1 - this.sine;
                    dc.DrawLine(this.lineStyle, this.lineLocationNN, this.lineLocationPP);
                    this.lineLocationNP.X = x1 - this.cosine;
                    this.lineLocationNP.Y = y1 - this.sine;
                    this.lineLocationPN.X = x1 + this.cosine;
                    this.lineLocationPN.Y = y1 + this.sine;
                    dc.DrawLine(this.lineStyle, this.lineLocationNP, this.lineLocationPN);
                    // The outline is drawn again with a transparent fill so it stays on top of the
                    // 6-unit line ends that overlap it.
                    dc.DrawEllipse(Brushes.Transparent, this.eclipseLineStyle, this.eclipseCenter, this.radius, this.radius);
                    // All four arrowheads go into one geometry, which the single DrawGeometry call
                    // below fills and strokes.
                    this.streamGeometry = new StreamGeometry();
                    using (StreamGeometryContext ctx = this.streamGeometry.Open())
                    {
                        // first arrow point 
                        this.arrowPoint1.X = this.lineLocationNN.X + this.arrowSize;
                        this.arrowPoint1.Y = this.lineLocationNN.Y;

                        // second arrow point
                        this.arrowPoint2.X = this.lineLocationNN.X;
                        // The legs of the first arrowhead run arrowSize right and arrowSize up
                        // from NN, toward the centre: (109.37, 254.63) gives (125.37, 254.63) and
                        // (109.37, 238.63).
                        this.arrowPoint2.Y = this.lineLocationNN.Y - this.arrowSize;

                        // first arrowhead polyline
                        ctx.BeginFigure(this.lineLocationNN, true, true);

                        // BeginFigure marks the triangle filled and closed. Clear followed by two
                        // Adds leaves exactly two points, so PolyLineTo draws NN to point1 to
                        // point2, and closing returns to NN.
                        points.Clear();
                        points.Add(this.arrowPoint1);
                        points.Add(this.arrowPoint2);
                        ctx.PolyLineTo(points, true, true);

                        // first arrow point 
                        this.arrowPoint1.X = this.lineLocationPP.X - this.arrowSize;
                        // For PP the legs run left and down, again toward the centre.
                        this.arrowPoint1.Y = this.lineLocationPP.Y;

                        // second arrow point
                        this.arrowPoint2.X = this.lineLocationPP.X;
                        this.arrowPoint2.Y = this.lineLocationPP.Y + this.arrowSize;

                        // second arrowhead polyline
                        ctx.BeginFigure(this.lineLocationPP, true, true);
                        // The two entries are overwritten in place; this relies on the first
                        // figure having filled the collection.
                        points[0] = this.arrowPoint1;
                        points[1] = this.arrowPoint2;
                        ctx.PolyLineTo(points, true, true);

                        // first arrow point 
                        this.arrowPoint1.X = this.lineLocationNP.X + this.arrowSize;
                        // For NP the legs run right and down.
                        this.arrowPoint1.Y = this.lineLocationNP.Y;

                        // second arrow point
                        this.arrowPoint2.X = this.lineLocationNP.X;
                        this.arrowPoint2.Y = this.lineLocationNP.Y + this.arrowSize;

                        // third arrowhead polyline
                        ctx.BeginFigure(this.lineLocationNP, true, true);
                        points[0] = this.arrowPoint1;
                        points[1] = this.arrowPoint2;
                        ctx.PolyLineTo(points, true, true);

                        // first arrow point 
                        this.arrowPoint1.X = this.lineLocationPN.X - this.arrowSize;
                        // For PN the legs run left and up.
                        this.arrowPoint1.Y = this.lineLocationPN.Y;

                        // second arrow point
                        this.arrowPoint2.X = this.lineLocationPN.X;
                        this.arrowPoint2.Y = this.lineLocationPN.Y - this.arrowSize;

                        // fourth arrowhead polyline 
                        ctx.BeginFigure(this.lineLocationPN, true, true);
                        points[0] = this.arrowPoint1;
                        points[1] = this.arrowPoint2;
                        ctx.PolyLineTo(points, true, true);
                    }

                    // A blue fill and a 1-unit blue outline for all four triangles at once, drawn
                    // after the second outline so the arrowheads lie on top of it.
                    dc.DrawGeometry(this.arrowContextColor, this.arrowLineStyle, this.streamGeometry);
                    // The fade disc is drawn last, so it covers the whole symbol.
                    if (!this.defaultSelectBehaviour && !cache.Selected)
                    {
                        dc.DrawEllipse(this.transparencyEclipseContextColor, this.transparencyEclipseLineStyle, this.eclipseCenter, this.radius, this.radius);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are shown in a dialog owned by the main window instead of being rethrown.
                DXMessageBox.Show(Application.Current.MainWindow, "RouterProtocolStyle rendering: " + e.Message);
            }
        }

        protected override DrawingVisual UpdateVisual(INode node, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            // RenderOpen in Render replaces the old drawing, so the visual is reused without
            // clearing.
            RenderDataCache cache = CreateRenderDataCache(renderContext, node);
            Render(oldVisual, node, cache);
            return oldVisual;
        }

        /// <summary>
        /// A Diameter square around the centre: a layout at (100, 200) gives the rectangle from
        /// (100, 200) to (164, 264).
        /// </summary>
        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
            // The bounds are a Diameter-sized square centred on the circle centre.
            return RectD.FromCenter(new PointD(node.Layout.X + this.radius, node.Layout.Y + this.radius), new SizeD(this.Diameter, this.Diameter));
        }

        protected override object Lookup(INode node, Type type)
        {
            // Only ISelectionInstaller is redirected, and only with DefaultSelectBehaviour off.
            if (type == typeof(ISelectionInstaller) && !this.DefaultSelectBehaviour)
            {
                return new MySelectionInstaller();
            }

            else
            {
                return base.Lookup(node, type);
            }
        }

        private sealed class MySelectionInstaller : ISelectionInstaller
        {
            public MySelectionInstaller()
            { }

            // Installs no selection indicator: the style itself fades the unselected nodes.
            public void Install(IInstallerContext context, object item)
            { }
       }           

        private struct RenderDataCache
        {
            /// <summary>
            /// Calling this() assigns every field before the auto-property is set, as struct
            /// constructors require.
            /// </summary>
            public RenderDataCache(bool selected)
                : this()
            {
                Selected = selected;
            }

            public bool Selected
            {
                get;
                private set;
            }

            public bool Equals(RenderDataCache other)
            {
                return other.Selected == Selected;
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
        
        
    }
}
