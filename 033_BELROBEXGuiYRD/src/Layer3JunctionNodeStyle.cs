/*
 * Draws a junction node as a black-filled circle of diameter 16 with a 3-unit black outline,
 * anchored at the node layout's top-left corner. When DefaultSelectBehaviour is off, unselected
 * nodes are faded by drawing a semi-transparent white circle over them. CreateVisual and
 * UpdateVisual read the node's selection state into a RenderDataCache and pass it to Render, which
 * redraws the DrawingVisual. With the default behaviour off, Lookup replaces the selection
 * installer with one that installs nothing. Bounds are a 16x16 square around the circle's center.
 * Drawing errors are caught and shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    public class Layer3JunctionNodeStyle : SimpleAbstractNodeStyle<DrawingVisual>
    {

        // styles of the node

        private SolidColorBrush eclipseLineColor;
        /// <summary>
        /// The fill and outline brushes are opaque black, and the two fade brushes are translucent
        /// white. All are built once per style instance in the constructor.
        /// </summary>
        private SolidColorBrush eclipseContextColor;
        private SolidColorBrush transparencyEclipseLineColor;
        private SolidColorBrush transparencyEclipseContextColor;
        private Pen eclipseLineStyle;
        private Pen transparencyEclipseLineStyle;
        /// <summary>
        /// This center is a single instance field shared by every node drawn with this style.
        /// Render overwrites it with the current node's center before each use.
        /// </summary>
        private Point eclipseCenter;
        /// <summary>
        /// The radius is computed once from Diameter, which has a private setter, so it stays 8
        /// after construction.
        /// </summary>
        private double radius;

        public double Diameter { get; private set; }

        static readonly byte defaultTransparancy = 255;
        /// <summary>
        /// Alpha 150 of 255 makes the fade overlay about 59 percent opaque, while 255 is fully
        /// opaque.
        /// </summary>
        static readonly byte hideTransparancy = 150;
        private byte transparency;
        private bool defaultSelectBehaviour;

        /// <summary>
        /// When true, which is the constructor default, no fading happens and standard selection
        /// handling is kept. Render and Lookup check the value on every call.
        /// </summary>
        public bool DefaultSelectBehaviour
        {
            get { return defaultSelectBehaviour; }
            set { defaultSelectBehaviour = value; }
        }

        public Layer3JunctionNodeStyle()
        {
            this.Diameter = 16;
            this.radius = this.Diameter / 2;

            transparency = defaultTransparancy;
            defaultSelectBehaviour = true;

            // The Black and White brushes are used only for their RGB values. The alpha is set
            // explicitly from the two byte constants.
            Color myColor = System.Windows.Media.Brushes.Black.Color;
            eclipseLineColor = new SolidColorBrush();
            eclipseLineColor.Color = Color.FromArgb(defaultTransparancy, myColor.R, myColor.G, myColor.B);
            // Both pens are 3 units wide. The fade pen below has the same width so it covers the
            // original outline.
            eclipseLineStyle = new Pen(eclipseLineColor, 3);

            Color myContextColor = System.Windows.Media.Brushes.Black.Color;
            eclipseContextColor = new SolidColorBrush();
            eclipseContextColor.Color = Color.FromArgb(defaultTransparancy, myContextColor.R, myContextColor.G, myContextColor.B);

            Color myContextTransparancyColor = System.Windows.Media.Brushes.White.Color;
            transparencyEclipseContextColor = new SolidColorBrush();
            transparencyEclipseContextColor.Color = Color.FromArgb(hideTransparancy, myContextTransparancyColor.R, myContextTransparancyColor.G, myContextTransparancyColor.B);

            Color myLineTransparancyColor = System.Windows.Media.Brushes.White.Color;
            transparencyEclipseLineColor = new SolidColorBrush();
            transparencyEclipseLineColor.Color = Color.FromArgb(hideTransparancy, myLineTransparancyColor.R, myLineTransparancyColor.G, myLineTransparancyColor.B);
            transparencyEclipseLineStyle = new Pen(transparencyEclipseLineColor, 3);
        }

        private RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // If there is no canvas, or it provides no IGraphSelection, the node counts as
            // unselected and is faded when the default behaviour is off.
            var selection = context.Canvas != null ? LookupExtensions.Get<IGraphSelection>(context.Canvas) : null;
            bool isSelected = selection != null && selection.IsSelected(node);

            return new RenderDataCache(isSelected);
        }

        protected override DrawingVisual CreateVisual(INode node, IRenderContext renderContext)
        {
            DrawingVisual result = new DrawingVisual();
            RenderDataCache cache = this.CreateRenderDataCache(renderContext, node);
            this.Render(result, node, cache);
            return result;
        }

        private void Render(DrawingVisual visual, INode nodeView, RenderDataCache cache)
        {
            try
            {
                using (DrawingContext dc = visual.RenderOpen())
                {
                    // The center is the layout's top-left plus the radius in each axis. For
                    // example, layout (10,20) gives center (18,28), and the circle spans (10,20)
                    // to (26,36).
                    this.eclipseCenter.X = nodeView.Layout.X + this.radius;
                    this.eclipseCenter.Y = nodeView.Layout.Y + this.radius;
                    dc.DrawEllipse(eclipseContextColor, eclipseLineStyle, eclipseCenter, this.radius, this.radius);
                    
                    // The overlay reuses the same center and radius, so the translucent white fill
                    // and outline lighten the whole circle, outline included.
                    if (!defaultSelectBehaviour && !cache.Selected)
                    {
                        dc.DrawEllipse(this.transparencyEclipseContextColor, this.transparencyEclipseLineStyle, this.eclipseCenter, this.radius, this.radius);
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is caught and reported so that a failed draw does not escape the
                // render pass.
                DXMessageBox.Show("RouterProtocolStyle rendering: " + exc.Message);
            }
        }

        /// <summary>
        /// RenderOpen replaces the old visual's content, so each update redraws the circle from the
        /// current selection state.
        /// </summary>
        protected override DrawingVisual UpdateVisual(INode node, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            RenderDataCache cache = this.CreateRenderDataCache(renderContext, node);
            this.Render(oldVisual, node, cache);
            return oldVisual;
        }

        protected override RectD GetBounds(INode node, yWorks.Canvas.ICanvasContext canvasContext)
        {
            // Bounds are 16x16, centered where the circle is drawn.
            return RectD.FromCenter(new PointD(node.Layout.X + this.radius, node.Layout.Y + this.radius), new SizeD(this.Diameter, this.Diameter));
        }


        // ModelItemLookup see: https://www.yworks.com/products/yfiles/wpf/api/yWorks.yFiles.UI.Model.INodeStyle_2.html
        protected override object Lookup(INode node, Type type)
        {
            // Only ISelectionInstaller requests are intercepted, and only with the default
            // behaviour off. All other lookups go to the base style.
            if (type == typeof(yWorks.Canvas.Model.ISelectionInstaller)
                && !this.DefaultSelectBehaviour)
            {
                return new MySelectionInstaller();
            }
            else
            {
                return base.Lookup(node, type);
            }
        }

        /// <summary>
        /// Lookup returns this in place of the standard selection installer while fading is active.
        /// </summary>
        private sealed class MySelectionInstaller : yWorks.Canvas.Model.ISelectionInstaller
        {
            public MySelectionInstaller()
            {

            }

            // Installs no selection indicator: the style itself fades the unselected nodes.
            public void Install(yWorks.Canvas.Model.IInstallerContext context, object item)
            {
            }
        }

        private struct RenderDataCache
        {
            public RenderDataCache(bool selected) : this()
            {
                this.Selected = selected;
            }

            public bool Selected { get; private set; }

            /// <summary>
            /// Equality depends only on the selection flag, the cache's sole member.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                return other.Selected == this.Selected;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }

                return this.Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode(); // simplified version
            }
        }
    }

}
