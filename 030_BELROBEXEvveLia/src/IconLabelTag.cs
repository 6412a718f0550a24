/*
 * Label tag that adds a bitmap image, set in the constructor, next to the label style held by
 * DefaultLabelTag.
 */
using System.Windows.Media.Imaging;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class IconLabelTag : DefaultLabelTag
    {
        public BitmapImage IconLabelTagImage { get; set; }

        public IconLabelTag(ILabelStyle labelStyle, BitmapImage bitmapImage) : base(labelStyle)
        {
            IconLabelTagImage = bitmapImage;
        }
    }
}
