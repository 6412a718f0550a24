/*
 * Draws a node as a cloud bitmap of fixed width and height, placed at the node layout's top-left
 * corner. When DefaultSelectBehaviour is off, every unselected node is faded by drawing a second,
 * semi-transparent bitmap over the first. CreateVisual and UpdateVisual both read the node's
 * selection state from the canvas into a RenderDataCache and hand it to Render, which draws into a
 * DrawingVisual. With the default behaviour off, Lookup also swaps in a selection installer that
 * installs nothing, so the fade is the only visible sign of selection. Exceptions thrown while
 * drawing are caught and shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    public class Layer3CloudNodeStyle : SimpleAbstractNodeStyle<DrawingVisual>
    {
        // image data
        private BitmapImage image;

        // image for transparency
        private BitmapImage transparencySprite;

        // width from node to render
        private double width;

        // heigth from node to render
        private double height;

        // trnasparancy of the node, default
        static readonly byte defaultTransparancy = 255;
        
        // transparancy of the node
        private byte transparency;

        // select behaviour: default on
        private bool defaultSelectBehaviour;

        /// <summary>
        /// When true, which is the constructor default, nodes are drawn plain and the library's own
        /// selection handling is kept. When false, unselected nodes are faded and the selection
        /// installer is replaced. Render and Lookup read the value on each call, so a change shows
        /// up on the next create or update.
        /// </summary>
        public bool DefaultSelectBehaviour
        {
            get { return defaultSelectBehaviour; }
            set { defaultSelectBehaviour = value; }
        }
        /// <summary>
        /// Both values are set only in the constructor. Drawing and bounds use them rather than the
        /// node layout's own size.
        /// </summary>
        public double Width { get { return this.width; } }
        public double Height { get { return this.height; } }

        /// <summary>
        /// The float arguments are widened to double. Each style instance loads its own pair of
        /// images from the resource assembly.
        /// </summary>
        public Layer3CloudNodeStyle(float width, float height)
        {
            this.width = width;
            this.height = height;

            this.transparency = defaultTransparancy;
            defaultSelectBehaviour = true;

            image = new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/Cloud.png"));
            transparencySprite = new BitmapImage(new Uri("pack://application:,,,/GUIResources;Component/Icons/CloudTransparant50.png"));
        }

        /// <summary>
        /// If there is no canvas, or the canvas provides no IGraphSelection, the node counts as
        /// unselected. For example, with DefaultSelectBehaviour off and no canvas, the node is
        /// drawn faded.
        /// </summary>
        private RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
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
                    // The rectangle starts at the layout's top-left point and uses the style's
                    // size. For example, layout at (100,40) with a 60x40 style gives an image
                    // spanning (100,40) to (160,80).
                    System.Windows.Rect rect = new Rect(nodeView.Layout.ToPoint(), new SizeD(this.width, this.height));
                    dc.DrawImage(image, rect);
                    // The overlay is drawn only when both flags are false. With the default
                    // behaviour on, nothing is faded; with it off, a selected node shows only the
                    // plain image.
                    if (!defaultSelectBehaviour && !cache.Selected)
                    {
                        dc.DrawImage(transparencySprite, new Rect(nodeView.Layout.ToPoint(), new SizeD(this.width, this.height)));
                    }
                }
            }
            catch (Exception exc)
            {

                // The exception is caught, so a failed draw reports on the main window instead of
                // escaping the render pass.
                DXMessageBox.Show(Application.Current.MainWindow, "RouterProtocolStyle rendering: " + exc.Message);

            }
        }

        /// <summary>
        /// RenderOpen discards the visual's earlier drawing, so each update fully redraws from the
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
            // Bounds are width x height, starting at the layout's top-left point.
            return new RectD(node.Layout.X, node.Layout.Y, this.width, this.height);
        }

        // ModelItemLookup see: https://www.yworks.com/products/yfiles/wpf/api/yWorks.yFiles.UI.Model.INodeStyle_2.html
        protected override object Lookup(INode node, Type type)
        {
            // Only the ISelectionInstaller request is intercepted, and only when the default
            // behaviour is off. Every other type, and the default-on case, goes to the base
            // lookup.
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
        /// This is returned by Lookup in place of the standard installer when the fading behaviour
        /// is active.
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

        // Render properties
        private struct RenderDataCache
        {
            public RenderDataCache(bool selected) : this()
            {
                this.Selected = selected;
            }

            public bool Selected { get; private set; }

            /// <summary>
            /// Equality depends only on the selection flag, since that is all the cache holds.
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
