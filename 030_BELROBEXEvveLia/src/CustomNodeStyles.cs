/*
 * Supplies the WPF shapes that the yFiles canvas draws for highlight, selection and follow-me
 * outlines around nodes, ports and labels, a ring for port candidates, and a background image
 * shared through a cache. It also provides a port candidate provider for nodes with two styles and
 * a position handler that ignores moves. Each descriptor keeps the item from its latest
 * GetVisualCreator call in a field and returns itself, so CreateVisual and UpdateVisual draw that
 * item. Because IsDirty returns true, UpdateVisual runs on every repaint; it reuses the shape when
 * it has the expected type and only places it again through CanvasControlArrangeRectProperty. The
 * background creator keeps static dictionaries keyed by an image hash, with a use count, so every
 * Init needs a matching Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Input;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Canvas;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using System.Windows.Media.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace BELROBEX.EvveLia
{
    /// <summary> HighlightNode
    /// 
    ///
    /// </summary>
    public class MyNodeHighlightDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Set only in GetVisualCreator and read by both visual methods, so that call must come
        /// first. The object must be an INode, or CreateVisual fails on node.Tag.
        /// </summary>
        INode node;

        /// <summary>
        /// Returns itself rather than a new creator, so each call replaces the stored node and
        /// later visuals draw whichever node was passed last.
        /// </summary>
        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            node = forUserObject as INode;
            return this;
        }

        /// <summary>
        /// Returning true makes the canvas call UpdateVisual on each repaint, which keeps the
        /// outline in step with node.Layout.
        /// </summary>
        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //node's bounds or position can't change since node layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        /// <summary>
        /// Draws a 4-thick outline exactly on the node's layout rectangle. It is blue unless the
        /// tag is an EquipmentItemTag, whose highlight colour is used instead. The transparent fill
        /// leaves the node visible underneath.
        /// </summary>
        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
            rect.Stroke = System.Windows.Media.Brushes.Blue;

            EquipmentItemTag tag = node.Tag as EquipmentItemTag;
            if (tag != null)
            {
                rect.Stroke = tag.ItsHighligthColor;
            }
            rect.StrokeThickness = 4;
            rect.Fill = System.Windows.Media.Brushes.Transparent;

            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(node.Layout.X, node.Layout.Y, node.Layout.Width, node.Layout.Height));

            return rect;
        }

        /// <summary>
        /// Only the arrange rectangle is refreshed. The stroke colour chosen in CreateVisual stays
        /// until the visual is created again.
        /// </summary>
        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Rectangle rect = oldVisual as Rectangle;
            if (rect == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }

            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(node.Layout.X, node.Layout.Y, node.Layout.Width, node.Layout.Height));
            return rect;
        }
    }

    /// <summary> HighlightNode
    /// 
    ///
    /// </summary>
    public class MyNodeSelectedDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Set only in GetVisualCreator, which must run before the visual methods, since they read
        /// node.Tag and node.Layout.
        /// </summary>
        INode node;
        /// <summary>
        /// Gap in world units between the node bounds and the outline drawn for non-equipment
        /// nodes. CreateVisual and UpdateVisual both use it, so the outline does not jump between
        /// them.
        /// </summary>
        double margin = 6.0;

        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            node = forUserObject as INode;
            return this;
        }

        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //node's bounds or position can't change since node layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        /// <summary>
        /// Chooses the look from the tag. Equipment nodes get a translucent fill over their bounds;
        /// default and hierarchy nodes get an outline enlarged by margin. Any other tag, or no tag,
        /// gets no visual.
        /// </summary>
        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            EquipmentItemTag eformTag = node.Tag as EquipmentItemTag;
            if (eformTag != null)
            {
                // Opacity 0.4 lets the node content show through the colour taken from the tag.
                System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle { Fill = eformTag.ItsHighligthColor, Opacity = 0.4 };
                rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(node.Layout.X, node.Layout.Y, node.Layout.Width, node.Layout.Height));
                return rect;
            }

            DefaultElementTag defaultTag = node.Tag as DefaultElementTag;
            HierarchyNodeTag hierarchyNodeTag = node.Tag as HierarchyNodeTag;
            if (defaultTag != null || hierarchyNodeTag != null)
            {
                BaseNodeStyle rootNodestyle = node.Style as BaseNodeStyle;

                // Falls back to 3.0 when the node's style is not a BaseNodeStyle.
                double radius = rootNodestyle != null ? rootNodestyle.BaseRadius : 3.0;
                System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                rect.Stroke = MyBrushes.MySelectedBrush();
                rect.StrokeThickness = 3;


                // The corner radius grows with the margin so the outline runs parallel to the
                // node's rounded corners. Half the stroke is subtracted because a stroke is
                // centred on the shape edge. With BaseRadius 3, margin 6 and thickness 3: 3 + 6 -
                // 1.5 = 7.5.
                rect.RadiusX = radius + margin - rect.StrokeThickness*0.5;
                rect.RadiusY = radius + margin - rect.StrokeThickness*0.5;

                // A node at (10, 20) sized 100 by 50 gives (4, 14, 112, 62), which is 6 larger on
                // every side.
                rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(node.Layout.X - margin, node.Layout.Y - margin, node.Layout.Width + margin*2, node.Layout.Height + margin*2));
                return rect;
            }

            // When null is passed back as the old visual, UpdateVisual's cast yields null and it
            // calls CreateVisual again, so tag types without a look are retried on every repaint.
            return null;
        }

        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Rectangle rect = oldVisual as Rectangle;
            if (rect == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }
            // Branches on tag type like CreateVisual, but every non-equipment tag takes the
            // enlarged rectangle. Fill, stroke and radius are not recomputed here.
            if (node.Tag is EquipmentItemTag)
            {
                rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(node.Layout.X, node.Layout.Y, node.Layout.Width, node.Layout.Height));
            }
            else
            {
                rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(node.Layout.X - margin, node.Layout.Y - margin, node.Layout.Width + margin*2, node.Layout.Height + margin*2));
            }

            return rect;
        }
    }

    /// <summary> HighlightFollowMeNode
    /// 
    ///
    /// </summary>
    public class MyPortHighlightFollowMeDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Set only in GetVisualCreator; the visual methods read its Location, so it must be an
        /// IPort.
        /// </summary>
        IPort port;
        /// <summary>
        /// The initial portSize of 10 is replaced by MyProtocolPortStyle.ProtocolPortSize in
        /// GetVisualCreator.
        /// </summary>
        double margin = 3.0, portSize = 10;

        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            this.port = forUserObject as IPort;
            // Read on each call, so a changed static size takes effect the next time a creator is
            // requested.
            this.portSize = MyProtocolPortStyle.ProtocolPortSize;
            return this;
        }

        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //node's bounds or position can't change since node layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            // Stroke width is in world units. 3 / zoom keeps the on-screen width near 3 pixels
            // when zoomed out (zoom 0.5 gives 6), and Max holds it at 3 world units at zoom 1 or
            // higher.
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle { Stroke = MyBrushes.FollowMeBrush(), StrokeThickness = Math.Max(3.0 , 3.0 / ctx.Zoom), RadiusX = 0, RadiusY = 0, Fill = System.Windows.Media.Brushes.Transparent };

            // X is centred on the port, but Y starts just above the port location, so the square
            // hangs below it. A port at (50, 80) with size 10 and margin 3 gives (42, 77, 16, 16).
            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(port.Location.X - portSize / 2 - margin, port.Location.Y - margin, portSize + margin * 2, portSize + margin * 2));

            return rect;
        }

        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Rectangle rect = oldVisual as Rectangle;
            if (rect == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }

            // Recomputed because the zoom can change between repaints while the same shape is
            // reused.
            rect.StrokeThickness = Math.Max(3.0, 3.0 / ctx.Zoom);

            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(port.Location.X - portSize / 2 - margin, port.Location.Y - margin, portSize + margin * 2, portSize + margin * 2));

            return rect;
        }
    }

    /// <summary> HighlightFollowMeNode
    /// 
    ///
    /// </summary>
    public class MyNodeHighlightFollowMeDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Set only in GetVisualCreator and read on every update, so it must be an INode before
        /// CreateVisual runs.
        /// </summary>
        INode node;
        /// <summary>
        /// Padding added on each side of the node bounds, the same value as the selection outline
        /// uses.
        /// </summary>
        double margin = 6.0;

        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            this.node = forUserObject as INode;
            return this;
        }

        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //node's bounds or position can't change since node layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            // Uses the same zoom rule as the port version but with 2. Zoom 0.25 gives 8 world
            // units; zoom 1 or above stays at 2.
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle { Stroke = MyBrushes.FollowMeBrush(), StrokeThickness = Math.Max(2.0, 2.0 / ctx.Zoom), RadiusX = 0, RadiusY = 0, Fill = System.Windows.Media.Brushes.Transparent };

            // A node at (10, 20) sized 100 by 50 gives (4, 14, 112, 62).
            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(node.Layout.X - margin, node.Layout.Y - margin, node.Layout.Width + margin * 2, node.Layout.Height + margin * 2));

            return rect;
        }

        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Rectangle rect = oldVisual as Rectangle;
            if (rect == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }

            rect.StrokeThickness = Math.Max(2.0, 2.0 / ctx.Zoom);

            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new Rect(node.Layout.X - margin, node.Layout.Y - margin, node.Layout.Width + margin * 2, node.Layout.Height + margin * 2));

            return rect;
        }
    }

    /// <summary> HighlightFollowMeLabel
    /// Descriptor for Bw -> for all the HighlightOption.BasicWiring
    ///
    /// </summary>
    public class MyLabelBwHighlightFollowMeDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Set only in GetVisualCreator; its layout centre fixes the circle's position.
        /// </summary>
        ILabel label;
        /// <summary>
        /// Fixed regardless of label size, so the circle is always 40 world units across.
        /// </summary>
        private double radius = 20;

        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            this.label = forUserObject as ILabel;
            return this;
        }

        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //node's bounds or position can't change since node layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            Ellipse ellipse = new Ellipse { Stroke = MyBrushes.FollowMeBrush(), StrokeThickness = Math.Max(3.0, 3.0 / ctx.Zoom),  Fill = System.Windows.Media.Brushes.Transparent };

            // Centred on the label's layout centre. A centre at (100, 40) gives (80, 20, 40, 40).
            ellipse.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(label.Layout.GetCenter().X - radius, label.Layout.GetCenter().Y - radius, radius*2, radius*2));

            return ellipse;
        }

        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Ellipse ellipse = oldVisual as Ellipse;
            if (ellipse == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }

            ellipse.StrokeThickness = Math.Max(3.0, 3.0 / ctx.Zoom);

            ellipse.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(label.Layout.GetCenter().X - radius, label.Layout.GetCenter().Y - radius, radius * 2, radius * 2));

            return ellipse;
        }
    }

    /// <summary> GetPortCandidates
    /// Creates a candidate handler for node's port that is executed when the user is dragging an edge.
    /// </summary>
    public class MyPortConnectedDescriptor : ICanvasObjectDescriptor, IVisualCreator
    {
        /// <summary>
        /// Holds the candidate as a DefaultPortCandidate; any other candidate type leaves it null,
        /// and the visual methods then fail.
        /// </summary>
        DefaultPortCandidate portCandidate;
        public IVisualCreator GetVisualCreator(object forUserObject)
        {
            portCandidate = forUserObject as DefaultPortCandidate;
            return this;
        }

        public bool IsDirty(ICanvasObject canvasObject, ICanvasContext context)
        {
            //always dirty since custom visual
            return true;
        }

        public IBoundsProvider GetBoundsProvider(object forUserObject)
        {
            //port can't change position since port layers order is same as equipment layer order. No need for bounds provider.
            return BoundsProvider.Unbound;
        }

        public IVisibilityTest GetVisibilityTest(object forUserObject)
        {
            return VisibilityTest.Always;
        }

        public IHitTestable GetHitTestable(object forUserObject)
        {
            return HitTestable.Always;
        }

        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            System.Windows.Shapes.Ellipse ellipse = new System.Windows.Shapes.Ellipse();
            ellipse.Stroke = System.Windows.Media.Brushes.Gray;
            ellipse.StrokeThickness = 3;
            ellipse.Fill = System.Windows.Media.Brushes.Transparent;

            // GetInstance yields the port that the candidate stands for; its location becomes the
            // ring's centre.
            IPort port = portCandidate.GetInstance();

            // A 10 by 10 box centred on the port gives a ring of radius 5. A port at (50, 80)
            // gives (45, 75, 10, 10).
            ellipse.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(port.Location.X - 5, port.Location.Y - 5, 10, 10));

            return ellipse;
        }

        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            Ellipse ellipse = oldVisual as Ellipse;
            if (ellipse == null)
            {
                // recreate visual if there's an issue
                return CreateVisual(ctx);
            }

            IPort port = portCandidate.GetInstance();
            ellipse.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(port.Location.X - 5, port.Location.Y - 5, 10, 10));
            return ellipse;
        }
    }

    /// <summary> BackgroundImageDescriptor
    /// Descriptor for backgroud image
    /// </summary>
    public class BackgroundImageVisualCreator : IVisualCreator
    {
        /// <summary>
        /// Static, so shared by every instance. Keyed by the Base64 SHA-1 of the image bytes, so
        /// identical images are decoded once.
        /// </summary>
        private static Dictionary<string, BitmapImage> backgroundImageCache = new Dictionary<string, BitmapImage>();
		/// <summary>
		/// Counts how many Init calls refer to each cache entry. Clear decrements it and removes
		/// both entries when the count is one.
		/// </summary>
		private static Dictionary<string, int> backgroundImageUsage = new Dictionary<string, int>();
        /// <summary>
        /// Set by Init and never reset, not even by Clear.
        /// </summary>
        private string cacheId;

        /// <summary>
        /// Makes the next UpdateVisual rebuild from scratch. Init and the BackgroundVisible setter
        /// set it; CreateVisual clears it.
        /// </summary>
        private bool imageChanged;
        private double sizeFactor = 1.0;
        private double opacity;
        private bool backgroundVisible;

        private BitmapImage BackgroundImage
        {
            get
            {
                if (string.IsNullOrEmpty(this.cacheId))
                {
                    return null;
                }
                // The dictionary indexer throws KeyNotFoundException when Clear has removed the
                // entry or decoding failed after cacheId was set.
                return backgroundImageCache[this.cacheId];
            }
        }

        /// <summary> IsBackgroundLoaded
        /// Checks if bitman is loaded
        /// </summary>       
        public bool IsBackgroundLoaded
        {
            get
            {
                if (string.IsNullOrEmpty(this.cacheId))
                {
                    return false;
                }
                // False after Clear released the last use, or when decoding threw before the image
                // was cached.
                return backgroundImageCache.ContainsKey(this.cacheId);
            }
        }

        /// <summary> BackgroundVisible
        /// Checks if bitmap Background visible feature is turned on
        /// </summary>
        public bool BackgroundVisible
        {
            get { return backgroundVisible; }
            // Setting it triggers a rebuild. Turning it off makes CreateVisual return null, which
            // drops the visual; turning it on builds it again.
            set { backgroundVisible = value; imageChanged = true; }
        }

        /// <summary> SizeFactor
        /// Size factor of background image size
        /// </summary>       
        public double SizeFactor
        {
            get { return sizeFactor; }
            // Neither this nor Opacity sets imageChanged; UpdateVisual applies both on the next
            // repaint anyway.
            set { sizeFactor = value; }
        }

        /// <summary> Opacity
        /// Background image opacity
        /// </summary>       
        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        /// <summary> CanChangeSize
        /// Shows the resize border instead of the dimming overlay
        /// </summary>       
        public bool CanChangeSize { get; set; }

        /// <summary> Init
        /// Initializes background image visual creator
        /// </summary>    
        public void Init(byte[] backgroundImageBytes)
        {
            // Null bytes leave the instance unchanged, including any earlier cacheId.
            if (backgroundImageBytes == null)
            {
                return;
            }

            using (SHA1CryptoServiceProvider cryptoProvider = new SHA1CryptoServiceProvider())
            {
                // A second Init on the same instance adds a use for the new key without releasing
                // the old one, so Clear must come first to keep the counts balanced.
                cacheId = Convert.ToBase64String(cryptoProvider.ComputeHash(backgroundImageBytes));
            }

            if (!backgroundImageCache.ContainsKey(this.cacheId))
            {
                BitmapImage image = new BitmapImage();
                using (MemoryStream backgroundImageStream = new MemoryStream(backgroundImageBytes))
                {
                    try
                    {
                        image.BeginInit();
                        image.StreamSource = backgroundImageStream;
                        // OnLoad reads the whole stream during EndInit, which lets the using block
                        // dispose the stream afterwards.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        // The picture is decoded no wider than the widest attached screen, to
                        // limit memory. Height scales to keep the aspect ratio. With screens 1920
                        // and 2560 wide, a 6000-pixel-wide image is decoded at 2560.
                        // A narrower picture keeps its own width.
                        int maxScreenWidth = Screen.AllScreens.Max(s => s.Bounds.Width);
                        // BitmapFrame reads the header to get the width and moves the stream. The
                        // reset puts it back at the start before EndInit decodes.
                        int sourcePixelWidth = BitmapFrame.Create(backgroundImageStream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).PixelWidth;
                        backgroundImageStream.Position = 0;
                        if (sourcePixelWidth > maxScreenWidth)
                        {
                            image.DecodePixelWidth = maxScreenWidth;
                        }
                        image.EndInit();
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and rethrown. cacheId is already set, but no entry
                        // was added, so IsBackgroundLoaded reports false.
                        Common.Logging.LogException(ex, Common.KnownTracer.GUI);
                        throw;
                    }
                }

                backgroundImageCache[this.cacheId] = image;
                // The first user starts the count at one.
                backgroundImageUsage[this.cacheId] = 1;
            }
            else
            {
                // The image is already cached, so this instance shares the same BitmapImage and
                // adds one use.
                backgroundImageUsage[this.cacheId]++;
            }

            // Set even when the image came from the cache, so the next UpdateVisual shows it.
            this.imageChanged = true;
        }

        /// <summary> Clear
        /// Clears the background image cache
        /// </summary> 
        public void Clear()
        {
            // Nothing to release if Init never set a key, or if the last use was already released.
            if (string.IsNullOrEmpty(this.cacheId) || !backgroundImageUsage.ContainsKey(this.cacheId))
            {
                return;
            }

            if (backgroundImageUsage[this.cacheId] == 1)
            {
                // For the last user, both entries are dropped so the bitmap can be collected.
                // cacheId stays set, so BackgroundImage throws until Init runs again.
                backgroundImageCache[this.cacheId] = null;
                backgroundImageCache.Remove(this.cacheId);
				backgroundImageUsage.Remove(this.cacheId);
                return;
            }

            // Other instances still use the image, so it stays cached.
            backgroundImageUsage[this.cacheId]--;
        }

        /// <summary> CreateVisual
        /// Creates visual matching the bitmap image
        /// </summary> 
        public System.Windows.Media.Visual CreateVisual(IRenderContext ctx)
        {
            // Returns null when hidden. UpdateVisual then receives null and calls back here on
            // each repaint.
            if (!backgroundVisible)
            {
                return null;
            }

            imageChanged = false;

            CanvasContainer result = new CanvasContainer();

            // BackgroundImage must be non-null here, so making the image visible requires a
            // successful Init first. An 800 by 600 image with SizeFactor 0.5 gives 400 by 300.
            double height = BackgroundImage.Height * SizeFactor;
            double width = BackgroundImage.Width * SizeFactor;

            System.Windows.Shapes.Rectangle borderHandle = new System.Windows.Shapes.Rectangle();
            borderHandle.Stroke = Brushes.White;
            // A 10-thick white border marks resize mode; 0 hides it.
            borderHandle.StrokeThickness = CanChangeSize ? 10 : 0;
            borderHandle.RadiusX = 3;
            borderHandle.RadiusY = 3;
            ImageBrush ib = new ImageBrush();
            ib.ImageSource = BackgroundImage;
            ib.Opacity = this.Opacity;
            borderHandle.Fill = ib;

            // Centred on the world origin: 400 by 300 gives (-200, -150, 400, 300).
            borderHandle.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(-width / 2, -height / 2, width, height));
            result.Add(borderHandle);

            // A grey overlay with alpha 125 of 255 dims the image. It draws over the image because
            // it is added second.
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
            rect.RadiusX = 3;
            rect.RadiusY = 3;
            rect.Fill = new SolidColorBrush(Color.FromArgb(125, 100, 100, 100));
            borderHandle.Fill.Opacity = Opacity;
            // Hidden in resize mode, which leaves the image undimmed.
            rect.Visibility = CanChangeSize ? Visibility.Hidden : Visibility.Visible;

            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(-width / 2, -height / 2, width, height));
            result.Add(rect);

            return result;
        }

        /// <summary> UpdateVisual
        /// Updates the bitmap image
        /// </summary> 
        public System.Windows.Media.Visual UpdateVisual(IRenderContext ctx, System.Windows.Media.Visual oldVisual)
        {
            CanvasContainer result = oldVisual as CanvasContainer;
            if (result == null)
            {
                return CreateVisual(ctx);
            }

            // After Init or a visibility toggle, the old children are cleared and a new container
            // is built.
            if (imageChanged)
            {
                result.Children.Clear();
                return CreateVisual(ctx);
            }

            // Depends on CreateVisual's order of adds: the border and image sit at index 0, the
            // overlay at index 1.
            System.Windows.Shapes.Rectangle borderHandle = result.Children[0] as System.Windows.Shapes.Rectangle;
            System.Windows.Shapes.Rectangle rect = result.Children[1] as System.Windows.Shapes.Rectangle;
            borderHandle.Fill.Opacity = Opacity;
            borderHandle.StrokeThickness = CanChangeSize ? 10 : 0;
            rect.Visibility = CanChangeSize ? Visibility.Hidden : Visibility.Visible;

            // Recomputed so that a new SizeFactor resizes both shapes without a rebuild.
            double height = BackgroundImage.Height * SizeFactor;
            double width = BackgroundImage.Width * SizeFactor;
            borderHandle.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(-width / 2, -height / 2, width, height));
            rect.SetValue(CanvasControl.CanvasControlArrangeRectProperty, new System.Windows.Rect(-width / 2, -height / 2, width, height));

            return oldVisual;
        }
    }

    /// <summary> TwoStylesPortCandidateProvider
    /// Provides port candidates for node with two styles (overview and detailed)
    /// be aware that it gets called every time mouse moves
    /// </summary> 
    public class TwoStylesPortCandidateProvider : AbstractPortCandidateProvider
    {
        /// <summary>
        /// The node whose ports are offered; fixed for the life of the provider.
        /// </summary>
        private readonly INode node;

        public TwoStylesPortCandidateProvider(INode node)
        {
            this.node = node;
        }

        /// <summary>
        /// Used when an edge starts. Returns nothing without a graph, or when the node's
        /// TwoStylesTag has its detail style off. A node with no TwoStylesTag still offers ports.
        /// Only ports whose TwoStylesPortTag has ActionAllowed are returned, all marked valid.
        /// </summary>
        public override IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context)
        {
            List<IPortCandidate> result = new List<IPortCandidate>();

            var graph = context.GetGraph();
            if (graph == null)
            {
                return result;
            }

            TwoStylesTag tag = this.node.Tag as TwoStylesTag;
            if (tag != null && !tag.DetailStyleActive)
            {
                return result;
            }

            foreach (IPort port in this.node.Ports)
            {
                var candidate = new DefaultPortCandidate(port);
                TwoStylesPortTag portTag = port.Tag as TwoStylesPortTag;
                candidate.Validity = PortCandidateValidity.Valid;
                if (portTag != null && portTag.ActionAllowed)
                {
                    result.Add(candidate);
                }
            }

            return result;
        }

        /// <summary>
        /// Stricter than the source side. It needs a TwoStylesTag with the detail style active,
        /// plus a graph and a HighlightPaintManager in the context.
        /// </summary>
        protected override IEnumerable<IPortCandidate> GetPortCandidates(IInputModeContext context)
        {
            List<IPortCandidate> result = new List<IPortCandidate>();

            TwoStylesTag tag = node.Tag as TwoStylesTag;
            if (tag == null || !tag.DetailStyleActive)
            {
                return result;
            }

            var graph = context.GetGraph();
            var highlightManager = context.Get<HighlightPaintManager<IModelItem>>();

            if (graph == null || highlightManager == null)
            {
                return result;
            }

            foreach (IPort port in this.node.Ports)
            {
                DefaultPortCandidate candidate = new DefaultPortCandidate(port);
                TwoStylesPortTag portTag = port.Tag as TwoStylesPortTag;
                // A port selected in the highlight manager is invalid unless ForceActionAllowed is
                // set. For example, a selected port with ActionAllowed true and ForceActionAllowed
                // false is listed but marked Invalid.
                bool isCandidateValid = !highlightManager.SelectionModel.IsSelected(port) || (portTag != null && portTag.ForceActionAllowed);
                candidate.Validity = isCandidateValid ? PortCandidateValidity.Valid : PortCandidateValidity.Invalid;
                // Ports without a TwoStylesPortTag, or with ActionAllowed false, are never
                // offered, whatever their validity.
                if (portTag != null && portTag.ActionAllowed)
                {
                    result.Add(candidate);
                }
            }
            return result;
        }
    }

    /// <summary> NoMovePositionHandler
    /// Disables nodes moving
    /// </summary> 
    public class NoMovePositionHandler : IPositionHandler, IDragHandler
    {
        /// <summary>
        /// Always the origin, whatever the item's real position.
        /// </summary>
        public IPoint Location
        {
            get { return ImmutablePoint.Origin; }
        }

        public void InitializeDrag(IInputModeContext inputModeContext)
        {         
        }

        /// <summary>
        /// Returning false reports that nothing moved. Together with the empty SetPosition and
        /// DragFinished, a drag leaves the item where it was.
        /// </summary>
        public bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {
            return false;
        }

        public void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation)
        {           
        }

        public void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {            
        }

        /// <summary>
        /// Ignores the requested location, so code that sets positions through this handler has no
        /// effect.
        /// </summary>
        public void SetPosition(PointD location)
        {           
        }
    }
}
