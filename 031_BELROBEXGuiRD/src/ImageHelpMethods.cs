using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Image helpers of the views: whether a pack URI names a resource, a JPG picture of a shown element,
    /// and saving such a picture in a folder beside the local database file (the "Views" pictures of the
    /// wizards' summaries).
    /// </summary>
    public static class ImageHelpMethods
    {
        public static bool IsUriValid(this Uri uri)
        {
            try
            {
                return Application.GetResourceStream(uri) != null;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The image the pack URI names, or null when it names no resource.
        /// </summary>
        public static BitmapImage LoadImage(Uri uri)
        {
            return IsUriValid(uri) ? new BitmapImage(uri) : null;
        }

        /// <summary>
        /// The bytes of the resource the pack URI names, or null when it names no resource.
        /// </summary>
        public static byte[] LoadImageByteArray(Uri uri)
        {
            if (!IsUriValid(uri))
            {
                return null;
            }
            using (var stream = Application.GetResourceStream(uri).Stream)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The picture a module's translation resources hold under the name, in the current UI culture (a
        /// wizard's information picture, "GlueLinkDropNode_Info"), or null when they hold none.
        /// </summary>
        public static BitmapImage GetLocalizedImage(string name, ModuleType module)
        {
            System.Drawing.Bitmap bitmap = GuiTranslation.GetBitmap(name, module);
            if (bitmap == null)
            {
                return null;
            }
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                return BytesToBitmapImage(memory.ToArray());
            }
        }

        /// <summary>
        /// Decodes an image file's bytes; throws when they are no image.
        /// </summary>
        public static BitmapImage BytesToBitmapImage(byte[] bytes)
        {
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        public static byte[] GetJpgImage(UIElement element)
        {
            var bitmap = new RenderTargetBitmap((int)Math.Max(1, element.RenderSize.Width), (int)Math.Max(1, element.RenderSize.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes the picture as "yyyyMMdd_HHmmss title.jpg" in the subfolder beside the database file.
        /// </summary>
        public static void SaveJpgImage(byte[] image, string title, string databaseFile, string subFolder)
        {
            if (image == null)
            {
                return;
            }

            string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(databaseFile)) ?? string.Empty, subFolder);
            Directory.CreateDirectory(folder);
            string name = string.Format("{0:yyyyMMdd_HHmmss} {1}.jpg", DateTime.Now, title);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            File.WriteAllBytes(Path.Combine(folder, name), image);
        }
    }
}
