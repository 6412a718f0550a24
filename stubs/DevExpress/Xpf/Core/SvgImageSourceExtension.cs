// Stand-in for DevExpress.Xpf.Core.SvgImageSourceExtension: a markup extension that gives the image of an
// SVG resource. SVG is not rendered here: it opens the stream and gives no image.
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Core
{
    public class SvgImageSourceExtension : MarkupExtension
    {
        public Uri Uri { get; set; }

        protected virtual Stream CreateSvgStream(IServiceProvider serviceProvider)
        {
            if (Uri == null)
                return null;
            var resource = Application.GetResourceStream(Uri);
            return resource == null ? null : resource.Stream;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            using (CreateSvgStream(serviceProvider))
                return null;
        }
    }
}
