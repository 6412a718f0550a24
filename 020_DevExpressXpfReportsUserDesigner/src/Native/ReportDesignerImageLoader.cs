/*
 * Loads PNG images embedded in this assembly under the Images folder. For example,
 * "BandIcons/DetailReport" resolves to "Images/BandIcons/DetailReport.png". The markup extension
 * returns null for an empty or null Path instead of loading anything.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public static class ReportDesignerImageLoader {
        public static ImageSource GetImageSource(string path) {
            return ImageSourceHelper.GetImageSource(AssemblyHelper.GetResourceUri(typeof(ReportDesignerImageLoader).Assembly, "Images/" + path + ".png"));
        }
    }
    public class ReportDesignerImageLoaderExtension : MarkupExtension {
        public string Path { get; set; }
        public override object ProvideValue(System.IServiceProvider serviceProvider) {
            if (string.IsNullOrEmpty(Path)) return null;
            return ReportDesignerImageLoader.GetImageSource(Path);
        }
    }
}
