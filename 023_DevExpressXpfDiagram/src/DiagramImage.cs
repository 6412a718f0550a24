/*
 * Displays an image as a diagram item by drawing a filled, stroked rectangle and then the image
 * inside it. Changes to Image and StretchMode go to the item's controller. UpdateImage, reached
 * through the IDiagramImage interface, turns Image into the cached imageSource and SourceImageSize
 * and then redraws. The image is drawn at the controller's image bounds and mapped by
 * ImageTransform, which is rebuilt from the controller whenever the render size or FlipMode
 * changes. Hit testing follows what is drawn: the filled rectangle, the image area or the stroke
 * edges. Editing is switched off by pinning CanEdit to false and hiding it from editors and
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Diagram {
    [TemplatePart(Name = PART_TextBlock, Type = typeof(TextBlock))]
    [ContentProperty("Image")]
    [ItemContentProperty("Image")]
    public class DiagramImage : DiagramItem, IDiagramImage, IDiagramItem {
        /// <summary>
        /// Name of the template part whose text is filled from the controller's Content.
        /// </summary>
        const string PART_TextBlock = "PART_TextBlock";
        /// <summary>
        /// Set in OnApplyTemplate and stays null until a template supplies a TextBlock under
        /// PART_TextBlock.
        /// </summary>
        TextBlock textBlock = null;
        /// <summary>
        /// Cached result of resolving Image. Only UpdateImage writes it, and OnRender, GetImageSize
        /// and GetImageAsByteArray read it.
        /// </summary>
        ImageSource imageSource = null;
        public static readonly DependencyProperty ImageTransformProperty;
        static readonly DependencyPropertyKey ImageTransformPropertyKey;
        public static readonly DependencyProperty FlipModeProperty;
        public static readonly DependencyProperty ImageProperty;
        public static readonly DependencyProperty StretchModeProperty;
        static readonly DependencyPropertyKey PlaceholderGeometryPropertyKey;
        public static readonly DependencyProperty PlaceholderGeometryProperty;
        static readonly DependencyPropertyKey SourceImageSizePropertyKey;
        public static readonly DependencyProperty SourceImageSizeProperty;
        /// <summary>
        /// Image and StretchMode changes are forwarded to the controller, while FlipMode changes
        /// rebuild the image transform locally.
        /// </summary>
        static DiagramImage() {
            FlipModeProperty = DependencyProperty.Register("FlipMode", typeof(ImageFlipMode),
                typeof(DiagramImage), new PropertyMetadata(ImageFlipMode.None, (d, e) => ((DiagramImage)d).OnFlipModeChanged((ImageFlipMode)e.OldValue)));
            ImageProperty = DependencyProperty.Register("Image", typeof(object),
                typeof(DiagramImage), new PropertyMetadata(null, (d, e) => ((DiagramImage)d).Controller().OnImageChanged(e.OldValue)));
            StretchModeProperty = DependencyProperty.Register("StretchMode", typeof(StretchMode),
                typeof(DiagramImage), new PropertyMetadata(StretchMode.Uniform, (d, e) => ((DiagramImage)d).Controller().OnStretchChanged((StretchMode)e.OldValue)));
            PlaceholderGeometryPropertyKey = DependencyProperty.RegisterReadOnly("PlaceholderGeometry", typeof(ShapeGeometry), typeof(DiagramImage), new PropertyMetadata(null));
            PlaceholderGeometryProperty = PlaceholderGeometryPropertyKey.DependencyProperty;
            SourceImageSizePropertyKey = DependencyProperty.RegisterReadOnly("SourceImageSize", typeof(Size), typeof(DiagramImage), new PropertyMetadata(Size.Empty));
            SourceImageSizeProperty = SourceImageSizePropertyKey.DependencyProperty;
            // ImageTransform is registered read-only with AffectsRender, so every new transform
            // triggers a redraw. Background changes also redraw, and CanEdit is pinned to false.
            DependencyPropertyRegistrator<DiagramImage>.New()
                .OverrideDefaultStyleKey()
                .OverrideMetadata(BackgroundProperty, x => x.OnBackgroundChanged())
                .RegisterReadOnly(x => x.ImageTransform, out ImageTransformPropertyKey, out ImageTransformProperty, Transform.Identity, FrameworkPropertyMetadataOptions.AffectsRender)
                .FixPropertyValue(CanEditProperty, false);
        }
        static ImageSource CreateImageFromStream(Stream stream) {
            return ImageHelper.CreateImageFromStream(stream);
        }
        /// <summary>
        /// Sealed, so subclasses customise the controller through CreateImageController instead.
        /// </summary>
        protected sealed override DiagramItemController CreateItemController() {
            return CreateImageController();
        }
        protected virtual DiagramImageController CreateImageController() {
            return new DiagramImageController(this);
        }
        void UpdateText() {
            textBlock.Do(x => x.Text = this.Controller().Content);
        }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            textBlock = this.GetTemplateChild(PART_TextBlock) as TextBlock;
            // Fills the newly found part at once, because content may already have been set before
            // the template was applied.
            UpdateText();
        }
        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);
            // The fill and stroke cover the whole render rectangle and are drawn first, so the
            // image lands on top of them.
            drawingContext.DrawRectangle(Background, new Pen(Stroke, StrokeThickness), new Rect(RenderSize));
            imageSource.Do(x => {
                // The clip keeps a stretched or transformed image inside the item. It is pushed
                // before the transform so that it stays in item coordinates.
                drawingContext.PushClip(new RectangleGeometry(new Rect(RenderSize)));
                drawingContext.PushTransform(ImageTransform);
                drawingContext.DrawImage(x, ImageBounds);
                // The two Pops undo the transform and then the clip, matching the two pushes in
                // reverse order.
                drawingContext.Pop();
                drawingContext.Pop();
            });
        }
        /// <summary>
        /// With a background the whole rectangle is hit. Without one, only the image bounds are
        /// hit, or, if there is a stroke brush, bands one stroke thick centred on each edge.
        /// Anything else returns a result with a null visual.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters) {
            Point hitPoint = hitTestParameters.HitPoint;
            Visual visual = null;
            // With a fill, any point in the render rectangle counts, even where the image is
            // transparent or absent.
            if (Background != null) {
                visual = new Rect(RenderSize).Contains(hitPoint) ? this : null;
            } else if (ImageBounds.Contains(hitPoint))
                visual = this;
            else if (Stroke != null) {
                // Half the stroke thickness centres each band on its edge. For example,
                // StrokeThickness 4 gives a half of 2, so the top band starts at (-2,-2) and is 4
                // high, covering 2 units on each side of the top edge.
                double strokeThickness = StrokeThickness / 2;
                Rect[] rects = new Rect[] {
                    new Rect(-strokeThickness,-strokeThickness,ActualWidth, StrokeThickness),
                    new Rect(-strokeThickness,-strokeThickness,StrokeThickness, ActualHeight),
                    new Rect(ActualWidth-strokeThickness,-strokeThickness,StrokeThickness, ActualHeight),
                    new Rect(-strokeThickness,ActualHeight-strokeThickness,ActualWidth, StrokeThickness),
                };
                visual = rects.Any(r => r.Contains(hitPoint)) ? this : null;
            }
            // A null visual in the result reports that nothing here was hit.
            return new PointHitTestResult(visual, hitPoint);
        }
        /// <summary>
        /// Rectangle the image is drawn into before ImageTransform applies, as computed by the
        /// controller.
        /// </summary>
        Rect ImageBounds {
            get { return this.Controller().GetImageBounds(); }
        }
        ImageSource GetImageSource() {
            if(Image == null)
                return null;
            // An ImageSource value is used as it is. Any other value is loaded through the
            // controller as a stream.
            ImageSource source = Image as ImageSource;
            if(source == null) {
                string str = Image as string;
                Uri uri = null;
                // A well-formed string becomes a relative or absolute Uri. Other strings and
                // non-string values are passed to the controller unchanged.
                if(!string.IsNullOrEmpty(str) && Uri.IsWellFormedUriString(str, UriKind.RelativeOrAbsolute))
                    uri = new Uri(str, UriKind.RelativeOrAbsolute);
                MemoryStream stream = this.Controller().GetImageStream(uri ?? Image);
                // If the controller returns no stream, the result stays null and no image is
                // drawn.
                if(stream != null)
                    source = CreateImageFromStream(stream);
            }
            return source;
        }
        Size GetImageSize() {
            // Size.Empty marks the absence of an image and matches the property's default.
            if(imageSource == null)
                return Size.Empty;
            return new Size(imageSource.Width, imageSource.Height);
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateImageTransform();
        }
        void OnFlipModeChanged(ImageFlipMode oldValue) {
            UpdateImageTransform();
        }
        /// <summary>
        /// A new MatrixTransform is created each time, so the property value changes and the
        /// AffectsRender redraw follows.
        /// </summary>
        void UpdateImageTransform() {
            ImageTransform = new MatrixTransform(this.Controller().GetImageTransform());
        }
        /// <summary>
        /// Refreshes the template text as well as the drawing, so a content change also reaches the
        /// text block.
        /// </summary>
        void IDiagramImage.InvalidateVisual() {
            UpdateText();
            InvalidateVisual();
        }
        void IDiagramImage.UpdateImage() {
            // imageSource must be assigned first, because GetImageSize reads that field.
            imageSource = GetImageSource();
            SourceImageSize = GetImageSize();
            InvalidateVisual();
        }
        byte[] IDiagramImage.GetImageAsByteArray() {
            // Returns a shared empty array rather than null when no image is loaded.
            if (imageSource == null)
                return EmptyArray<byte>.Instance;
            return ImageLoader.ImageToByteArray(imageSource);
        }
        /// <summary>
        /// Lets callers outside this class build an image from a stream the same way GetImageSource
        /// does.
        /// </summary>
        object IDiagramImage.CreateImage(Stream stream) {
            return CreateImageFromStream(stream);
        }
        ShapeGeometry IDiagramImage.PlaceholderGeometry {
            get { return PlaceholderGeometry; }
            set { PlaceholderGeometry = value; }
        }
        /// <summary>
        /// The private setter means only UpdateImageTransform writes this value; everyone else sees
        /// it read-only.
        /// </summary>
        public Transform ImageTransform {
            get { return (Transform)GetValue(ImageTransformProperty); }
            private set { SetValue(ImageTransformPropertyKey, value); }
        }
        [DiagramCategory(DiagramCategory.Behavior)]
        public ImageFlipMode FlipMode {
            get { return (ImageFlipMode)GetValue(FlipModeProperty); }
            set { SetValue(FlipModeProperty, value); }
        }
        [TypeConverter(typeof(DiagramImageTypeConverter))]
        [DiagramCategory(DiagramCategory.Appearance)]
        public object Image {
            get { return GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
        [DiagramCategory(DiagramCategory.Behavior)]
        public StretchMode StretchMode {
            get { return (StretchMode)GetValue(StretchModeProperty); }
            set { SetValue(StretchModeProperty, value); }
        }
        [Browsable(false)]
        public ShapeGeometry PlaceholderGeometry {
            get { return (ShapeGeometry)GetValue(PlaceholderGeometryProperty); }
            private set { SetValue(PlaceholderGeometryPropertyKey, value); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size SourceImageSize {
            get { return (Size)GetValue(SourceImageSizeProperty); }
            private set { SetValue(SourceImageSizePropertyKey, value); }
        }
        #region Hidden
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool? CanEdit {
            get { return base.CanEdit; }
            set { base.CanEdit = value; }
        }

        /// <summary>
        /// Adds CanEdit to the property names the base class reports as hidden.
        /// </summary>
        internal override IEnumerable<string> GetHiddenProperties() {
            return base.GetHiddenProperties().Concat(new string[] { "CanEdit" });
        }
        static void FixPropertyValues() {
            DependencyPropertyRegistrator<DiagramImage>.New()
                .FixPropertyValue(CanEditProperty, false);
        }
        #endregion
        /// <summary>
        /// Delegates to the shared extension that sizes the item to its image.
        /// </summary>
        public void FitToImage() {
            DiagramImageExtensions.FitToImage(this);
        }
        /// <summary>
        /// Background decides both the fill and the area that hit testing accepts, so a change
        /// needs a redraw.
        /// </summary>
        void OnBackgroundChanged() {
            InvalidateVisual();
        }
        /// <summary>
        /// These explicit interface members forward to the element's own properties.
        /// </summary>
        bool IDiagramItem.IsTabStop {
            get { return IsTabStop; }
            set { IsTabStop = value; }
        }
        object IDiagramItem.Tag {
            get { return Tag; }
            set { Tag = value; }
        }
        object IDiagramItem.DataContext {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
