// Stand-in for DevExpress.Xpf.Core.Native ImageHelper and ImageLoader: an image made from a stream, and an
// image written out as bytes (PNG).
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Core.Native
{
    public static class ImageHelper
    {
        /// <summary>The image in the stream, read at once so the stream may be closed; null for no stream.</summary>
        public static BitmapImage CreateImageFromStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            if (image.CanFreeze)
            {
                image.Freeze();
            }
            return image;
        }
    }

    public static class ImageLoader
    {
        /// <summary>The image as PNG bytes; an image that is not a bitmap is drawn at its own size first.</summary>
        public static byte[] ImageToByteArray(ImageSource image)
        {
            if (image == null)
            {
                return new byte[0];
            }
            var bitmap = image as BitmapSource;
            if (bitmap == null)
            {
                var visual = new DrawingVisual();
                using (var context = visual.RenderOpen())
                {
                    context.DrawImage(image, new System.Windows.Rect(0, 0, image.Width, image.Height));
                }
                var target = new RenderTargetBitmap((int)System.Math.Ceiling(image.Width), (int)System.Math.Ceiling(image.Height), 96, 96, PixelFormats.Pbgra32);
                target.Render(visual);
                bitmap = target;
            }
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
