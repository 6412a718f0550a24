using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The bandwidth label of a link in the bandwidth overview: the load (percent) that the link's
    /// BanwidthOverviewLinkTag holds, on the threshold colour of the tag.
    /// </summary>
    public class MyBandwdithOverviewLabelStyle : SimpleAbstractLabelStyle<Border>
    {
        private static readonly SizeD LabelSize = new SizeD(40, 16);

        protected override Border CreateVisual(ILabel label, IRenderContext renderContext)
        {
            var tag = label.Tag as BanwidthOverviewLinkTag;
            var border = new Border
            {
                Background = tag != null ? tag.EdgeBrush : Brushes.Transparent,
                CornerRadius = new CornerRadius(3),
                Child = new TextBlock
                {
                    Text = tag != null ? tag.Bandwidth.ToString("0.#", CultureInfo.CurrentCulture) + " %" : label.Text,
                    HorizontalAlignment = HorizontalAlignment.Center
                }
            };
            ArrangeByLayout(border, label.Layout, true);
            return border;
        }

        protected override SizeD GetPreferredSize(ILabel label)
        {
            return LabelSize;
        }
    }
}
