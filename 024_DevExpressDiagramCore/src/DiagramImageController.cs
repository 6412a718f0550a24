/*
 * Drives a diagram image item: it places and flips the picture inside the item's bounds, draws a
 * placeholder and connection points when no picture is set, and turns the image into serializable
 * text. Changes to size, minimum size, image or stretch mode call UpdatePlaceholder, so the
 * placeholder geometry follows the item's state. The shared static Description gives the
 * placeholder outline and connection points, scaled to the item's actual size. The nested proxy
 * class shows the image as a kind plus a string, and its kind must be set before its string so
 * that decoding can pick the right form.
 */
namespace DevExpress.Diagram.Core {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Color = System.Drawing.Color;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Diagram.Core.Native.Generation;
    using DevExpress.Diagram.Core.Themes;
    using DevExpress.Internal;
    using DevExpress.Utils;
    using DevExpress.Utils.Serializing;

    public class DiagramImageController : DiagramItemController {
        static DiagramImageController() {
            // Built once per type from an SVG resource in the assembly that defines
            // IDiagramControl; because Description is public and static, replacing it affects
            // every image controller.
            Description = CreateDefaultDescription();
        }
        static ImageDescription CreateDefaultDescription() {
            Assembly diagramAssembly = typeof(IDiagramControl).Assembly;
            using(Stream svgStream = AssemblyHelper.GetResourceStream(diagramAssembly, "Images/Svg/NoPicture.svg", true)) {
                return ImageDescription.CreateFromSvgStream(svgStream);
            }
        }
        internal static double CoerceImageScale(double scale) {
            // Passes the scale to MathHelper.ValidateValue with the bounds 0.01 and 10.
            return MathHelper.ValidateValue(scale, 0.01, 10d);
        }
        public static ImageDescription Description { get; set; }

        /// <summary>
        /// Backs the proxy property descriptors added in GetItemPropertiesCore, which expose the
        /// image as an ImageKind and a string.
        /// </summary>
        private readonly ImageProxyProperties proxyProperties;
        private string content;
        private readonly FontTraits fontTraits;
        /// <summary>
        /// Hides the base Item with a typed view; the cast assumes the item passed to the
        /// constructor is an IDiagramImage.
        /// </summary>
        new IDiagramImage Item { get { return (IDiagramImage)base.Item; } }

        internal override bool ActualCanEdit {
            // Setting AllowEdit makes the item editable even when the base rule would refuse.
            get { return AllowEdit || base.ActualCanEdit; }
        }
        internal bool AllowEdit { get; set; }
        
        public string Content {
            get { return content; }
            set {
                // Returns early on an equal value, so assigning the same text does not repaint the
                // item.
                if(string.Equals(content, value))
                    return;
                content = value;
                OnContentChanged();
            }
        }

        public DiagramImageController(IDiagramImage item) : base(item) {
            proxyProperties = new ImageProxyProperties(this);
            fontTraits = new FontTraits(Item);
            // Starts with an empty placeholder; the first size or image change recomputes it
            // through UpdatePlaceholder.
            Item.PlaceholderGeometry = ShapeGeometry.Empty;
        }
       
        internal override void OnSizeChangedCore(Size oldValue) {
            base.OnSizeChangedCore(oldValue);
            UpdatePlaceholder();
        }
        internal override void OnMinSizeChanged() {
            base.OnMinSizeChanged();
            UpdatePlaceholder();
        }
        protected internal override FontTraits GetFontTraits() {
            return fontTraits;
        }

        protected internal override IEnumerable<PropertyDescriptor> GetItemPropertiesCore() {
            // Adds the proxy ImageKind and Image descriptors to the base ones, wrapped so bindings
            // use each descriptor's own ShouldSerializeValue and ResetValue.
            return base.GetItemPropertiesCore().Concat(
                ProxyPropertyDescriptor.GetProxyDescriptors(Item, x => x.Controller().proxyProperties).Select(x => WithBindingCustomCallbacks(x, x.ShouldSerializeValue, x.ResetValue)));
        }
        protected internal override IEnumerable<PropertyDescriptor> GetEditablePropertiesCore() {
            // Drops Foreground from the editable set and adds flip mode, stretch mode and stroke
            // thickness.
            return base.GetEditablePropertiesCore().Where(pd => pd.Name != DiagramItemController.ForegroundPropertyName).Concat(new[] {
                ExpressionHelper.GetProperty<IDiagramImage, ImageFlipMode>(x => x.FlipMode),
                ExpressionHelper.GetProperty<IDiagramImage, StretchMode>(x => x.StretchMode),
                ExpressionHelper.GetProperty<IDiagramItem, double>(x => x.StrokeThickness)
            });
        }
        public override DiagramItemStyleId GetDefaultStyleId() { return DiagramShapeStyleId.Subtle1; }
        public override ReadOnlyCollection<DiagramItemStyleId> GetDiagramItemStylesId() { return DiagramShapeStyleId.Styles; }
        internal override DiagramItemStyle CorrectThemeStyle(DiagramItemStyle style, DiagramTheme theme) {
            DiagramItemStyle correctedThemeStyle = base.CorrectThemeStyle(style, theme);
            DiagramItemBrush brush = correctedThemeStyle.Brush;
            // A white theme background becomes transparent, so the picture is not boxed in white.
            if(brush.Background.Equals(Color.White))
                brush = brush.Update(background: Color.Transparent);
            // Under the default style, the stroke is hidden unless the item has an explicit
            // StrokeId.
            if(Item.ThemeStyleId == DiagramItemStyleId.DefaultStyleId) {
                if(!Item.StrokeId.HasValue)
                    brush = brush.Update(stroke: Color.Transparent);
            }
            
            return correctedThemeStyle.Update(brush);
        }

        public MemoryStream GetImageStream(object source) {
            // A string source is taken as a file path, and the whole file is read into memory.
            if(source is string path)
                return new MemoryStream(File.ReadAllBytes(path));
            if(source == null)
                return null;
            MemoryStream result = null;
            // Any other source is resolved to a document stream; when none is found, result stays
            // null and null is returned.
            DisposableInfo<Stream>? streamInfo = DiagramFileActions.TryGetDocumentStreamInfo(source);
            if(streamInfo != null && source != null)
                streamInfo.Value.DoFinalAction(stream => {
                    result = new MemoryStream();
                    // The copy starts at the stream's current position, and that position is
                    // restored afterwards when the stream can seek, so the caller's stream is left
                    // as found.
                    long streamPosition = stream.Position;
                    stream.CopyTo(result);
                    if(stream.CanSeek)
                        stream.Seek(streamPosition, SeekOrigin.Begin);
                    // Rewinds the copy so readers start at its first byte.
                    result.Seek(0, SeekOrigin.Begin);
                });
            return result;
        }
        public Rect GetImageBounds() {
            if(Item.Image == null)
                return Rect.Empty;
            Size itemSize = Item.ActualSize;
            Rect itemRect = new Rect(itemSize);
            // StretchMode.Stretch fills the whole item rect.
            if(Item.StretchMode == StretchMode.Stretch)
                return itemRect;
            Size imageSize = Item.SourceImageSize;
            double factor = 1;
            // Per-axis ratios of item size to source size. For an item of 200x100 and a source of
            // 100x100 the ratios are 2 and 1. Uniform uses 1 and gives a 100x100 rect; UniformToFill
            // uses 2 and gives 200x200, centred and overhanging the top and bottom. None keeps the
            // source size, centred.
            Size imageToViewFactors = new Size(itemSize.Width / imageSize.Width, itemSize.Height / imageSize.Height);
            if(Item.StretchMode == StretchMode.Uniform)
                factor = Math.Min(imageToViewFactors.Width, imageToViewFactors.Height);
            else if(Item.StretchMode == StretchMode.UniformToFill)
                factor = Math.Max(imageToViewFactors.Width, imageToViewFactors.Height);
            Size newImageSize = MathHelper.ScaleSize(imageSize, factor);
            return MathHelper.GetCenteredRect(MathHelper.GetCenter(itemRect), newImageSize);
        }
        public void OnImageChanged(object oldValue) {
            UpdatePlaceholder();
            Item.UpdateImage();
        }
        public void OnStretchChanged(StretchMode oldValue) {
            UpdatePlaceholder();
            Item.InvalidateVisual();
        }
        public void UpdatePlaceholder() {
            // The placeholder is drawn only while no image is set; once an image exists the
            // geometry is cleared.
            ShapeGeometry placeholder = ShapeGeometry.Empty;
            if(Item.Image == null)
                placeholder = GetPlaceholderGeometry();
            Item.PlaceholderGeometry = placeholder;
        }
        public Matrix GetImageTransform() {
            // With no flip or no image, the identity matrix leaves the picture as it is.
            if(Item.FlipMode == ImageFlipMode.None || Item.Image == null)
                return Matrix.Identity;
            Matrix transform = new Matrix();
            if(Item.FlipMode.HasFlag(ImageFlipMode.Horizontal)) {
                // Mirrors around x = 0 and then shifts by the width, so x maps to width - x; for a
                // width of 100, a point at x = 10 moves to x = 90.
                transform.Scale(-1, 1);
                transform.Translate(Item.ActualSize.Width, 0);
            }
            if(Item.FlipMode.HasFlag(ImageFlipMode.Vertical)) {
                // Does the same on the vertical axis; when both flags are set, the two flips
                // combine into a 180-degree turn within the item.
                transform.Scale(1, -1);
                transform.Translate(0, Item.ActualSize.Height);
            }
            return transform;
        }
        ShapeGeometry GetPlaceholderGeometry() {
            if(Item.Image != null)
                return ShapeGeometry.Create(new Point());
            return Description.GetPlaceholderGeometry(Item.ActualSize);
        }
        protected internal override PropertyDescriptor GetTextProperty() {
            return ProxyPropertyDescriptor.Create<IDiagramImage>(ExpressionHelper.GetProperty<DiagramImageController, string>(x => x.Content), x => x.Controller);
        }
        protected override IEnumerable<Point> GetConnectionPointsCore() {
            // Connection points come from the shared Description at the item's size, whether or
            // not an image is set.
            return Description.GetConnectionPoints(Item.ActualSize);
        }
        void OnContentChanged() {
            Item.InvalidateVisual();
        }
        /// <summary>
        /// Tells which form the image value had, so its string can be turned back into the same
        /// form.
        /// </summary>
        enum ImageKind {
            None,
            String,
            Uri,
            ByteArray,
            Image
        }
        class ImageProxyProperties {
            readonly DiagramImageController controller;
            /// <summary>
            /// Kind kept from deserialization; it is read only while Image is null, because a
            /// non-null image decides its own kind.
            /// </summary>
            ImageKind? imageKind;
            public ImageProxyProperties(DiagramImageController controller) {
                this.controller = controller;
            }
            string GetImageAsString() {
                return GetImageAsString(controller.Item.Image);
            }
            private string GetImageAsString(object image) {
                if(image == null)
                    return null;
                switch(ImageKind) {
                    case ImageKind.None:
                        return null;
                    case ImageKind.String:
                        return (string)image;
                    case ImageKind.Uri:
                        return ((Uri)image).ToString();
                    case ImageKind.ByteArray:
                        // Both byte arrays and streams count as ByteArray; a stream is read
                        // through Item.GetImageAsByteArray before Base64 encoding.
                        byte[] bytes = image as byte[] ?? controller.Item.GetImageAsByteArray();
                        return Convert.ToBase64String(bytes);
                    case ImageKind.Image:
                        return Convert.ToBase64String(controller.Item.GetImageAsByteArray());
                }
                throw new NotSupportedException();
            }
            object GetImageFromString(string value) {
                // Null or empty text clears the image, whatever the kind.
                if(string.IsNullOrEmpty(value))
                    return null;
                switch(ImageKind) {
                    case ImageKind.String:
                        return value;
                    case ImageKind.Uri:
                        // RelativeOrAbsolute accepts both full URIs and relative paths.
                        return new Uri(value, UriKind.RelativeOrAbsolute);
                    case ImageKind.ByteArray:
                        return Convert.FromBase64String(value);
                    case ImageKind.Image:
                        // Decodes the Base64 bytes and has the item build its own image object
                        // from them; a kind of None falls through to null.
                        return controller.Item.CreateImage(new MemoryStream(Convert.FromBase64String(value)));
                }
                return null;
            }
            ImageKind GetImageKind() {
                object image = controller.Item.Image;
                // During deserialization the image is still null, so the kind set just before is
                // returned; this lets the following Image setter decode the string correctly.
                if(image == null)
                    return imageKind ?? ImageKind.None;
                if(image is string)
                    return ImageKind.String;
                if(image is Uri)
                    return ImageKind.Uri;
                // A stream is grouped with byte arrays, so after a round trip through Image the
                // item holds a byte[] rather than a Stream.
                if(image is byte[] || image is Stream)
                    return ImageKind.ByteArray;
                return ImageKind.Image;
            }
            [XtraSerializableProperty(1), DefaultValue(ImageKind.None)]
            public ImageKind ImageKind {
                get { return GetImageKind(); }
                set { imageKind = value; }
            }
            [XtraSerializableProperty(2), DefaultValue(null)]
            public string Image {
                get { return GetImageAsString(); }
                set { controller.Item.Image = GetImageFromString(value); }
            }
        }
    }
    static class DiagramImageExtensions {
        public static DiagramImageController Controller(this IDiagramImage image) {
            // Throws InvalidCastException if the item's controller is not a
            // DiagramImageController.
            return (DiagramImageController)image.Controller;
        }
        [API]
        public static void FitToImage(this IDiagramImage image) {
            if(image.Image == null)
                return;
            // Resizes the item to the source image's pixel size around its current centre; a
            // 150,100 centre with an 80x40 image gives the rect 110,80,80,40.
            image.SetBounds(MathHelper.GetCenteredRect(MathHelper.GetCenter(image.ActualBounds()), image.SourceImageSize));
        }
    }
}
