// Stand-in for DevExpress.Xpf.Core DXImageExtension ({dx:DXImage Image=...}): the DevExpress image library is not
// shipped, so the named image gives no image source.
using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Core
{
    public class DXImageExtension : MarkupExtension
    {
        public DXImageExtension()
        {
        }

        public DXImageExtension(string image)
        {
            Image = image;
        }

        public string Image { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) => null;
    }
}
