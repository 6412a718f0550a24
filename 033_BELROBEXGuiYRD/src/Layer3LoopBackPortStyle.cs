/*
 * Draws a port as a loopback icon of fixed Width x Height whose top-left corner is the port
 * location. When DefaultSelectBehaviour is off and the port is not selected, a semi-transparent
 * sprite is painted on top. In that mode Lookup supplies a selection installer that installs
 * nothing, so the overlay is what sets unselected ports apart. CreateVisual and UpdateVisual both
 * draw through Render using the selection state from CreateRenderDataCache, and GetBounds reports
 * the rectangle the image covers. Errors while drawing are caught and shown in a message box
 * instead of propagating.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    /// <summary>
    /// Layer3LoopBackPortStyle.
    /// </summary>
    public class Layer3LoopBackPortStyle : SimpleAbstractPortStyle<DrawingVisual>
    {
        private static readonly byte defaultTransparancy = 255;
        private System.Windows.Media.Imaging.BitmapImage image;
        private System.Windows.Media.Imaging.BitmapImage transparencySprite;
        private double width;
        private double height;
        private byte transparency;
        private bool defaultSelectBehaviour;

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

        public double Width
        {
            get { return this.width; }
        }

        public double Height
        {
            get { return this.height; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BELROBEX.GuiYRD.Layer3LoopBackPortStyle"/> class.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public Layer3LoopBackPortStyle(float width, float height)
        {
            // The size is fixed at construction; Width and Height have no setters.
            this.width = width;
            this.height = height;
            this.transparency = Layer3LoopBackPortStyle.defaultTransparancy;

            this.defaultSelectBehaviour = true;
            
            // Both bitmaps are loaded once per style instance from pack URIs into a referenced
            // GUIResources assembly, and are shared by every port drawn with this instance.
            image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/LoopBackSymbol.png"));
            transparencySprite = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/LoopBackSymbol50Transparant.png"));
        }

        /// <summary>
        /// Creates a <see cref="RenderDataCache"/> instance that is supposed
        /// to be passed to the render method.
        /// This should provide good performance, because even when
        /// CreateVisual and UpdateVisual are called often, most properties are
        /// immutable and can be represented using this cache.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, IPort port)
        {
            IGraphSelection selection = (context.Canvas != null)
                                            ? context.Canvas.Get<IGraphSelection>()
                                            : null;
            // Without a canvas or an IGraphSelection, the port counts as unselected.
            return new RenderDataCache(selection != null && selection.IsSelected(port));
        }

        protected override DrawingVisual CreateVisual(IPort port, IRenderContext renderContext)
        {
            var visual = new DrawingVisual();
            RenderDataCache cache = CreateRenderDataCache(renderContext, port);
            Render(visual, port, cache);
            return visual;
        }

        /// <summary>
        /// Renders a <see cref="Layer3LoopBackPortStyle"/>.
        /// </summary>
        /// <param name="visual">The visual.</param>
        /// <param name="port">The port.</param>
        /// <param name="cache">The RenderDataCache that caches various properties.</param>
        private void Render(DrawingVisual visual, IPort port, RenderDataCache cache)
        {
            try
            {
                // RenderOpen replaces whatever the visual drew before, which lets UpdateVisual
                // reuse the old visual without clearing it.
                using (DrawingContext dc = visual.RenderOpen())
                {
                    // The rectangle starts at the port location rather than being centred on it: a
                    // 16 x 16 style at (40, 40) covers 40 to 56 on both axes.
                    Rect rect = new Rect(port.Location.ToPoint(), new SizeD(this.width, this.height));
                    dc.DrawImage(image, rect);
                    // The sprite is drawn after the icon so it lies over it, and only when the
                    // custom selection behaviour is on and the port is unselected.
                    if (!this.defaultSelectBehaviour && !cache.Selected)
                    {
                        dc.DrawImage(transparencySprite, new Rect(port.Location.ToPoint(), new SizeD(this.width, this.height)));
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is reported in a dialog owned by the main window and is not
                // rethrown, so rendering of other items goes on.
                DXMessageBox.Show(Application.Current.MainWindow, "RouterProtocolStyle rendering: " + e.Message);
            }
        }

        /// <summary>
        /// The old visual is reused; the cache is built fresh each time and not compared with the
        /// previous one.
        /// </summary>
        protected override DrawingVisual UpdateVisual(IPort port, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            RenderDataCache newCache = CreateRenderDataCache(renderContext, port);
            Render(oldVisual, port, newCache);
            return oldVisual;
        }

        protected override RectD GetBounds(IPort port, ICanvasContext canvasContext)
        {
            // The bounds are width x height with their top-left corner at the port location.
            return new RectD(port.Location.X, port.Location.Y, width, height);
        }

        protected override object Lookup(IPort port, Type type)
        {
            // Only for ISelectionInstaller with DefaultSelectBehaviour off; everything else goes
            // to the base lookup.
            if (type == typeof(ISelectionInstaller) && !this.DefaultSelectBehaviour)
            {
                return new MySelectionInstaller();
            }

            else
            {
                return base.Lookup(port, type);
            }
        }

        private sealed class MySelectionInstaller : ISelectionInstaller
        {
            public MySelectionInstaller()
            { }

            // Installs no selection indicator: the style itself fades the unselected ports.
            public void Install(IInstallerContext context, object item)
            { }
       }

        private struct RenderDataCache
        {
            /// <summary>
            /// Calling this() assigns every field before the auto-property setter runs, as struct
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
                // Two caches are equal when they hold the same selection flag.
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
