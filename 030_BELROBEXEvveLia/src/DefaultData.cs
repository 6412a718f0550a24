/*
 * Supplies the default graph styling for this module. The constructor builds three things: an
 * image node style that uses the empty picture, an invisible port style, and a thin white dotted
 * polyline link style. These are exposed through the IDefaultData properties. DefaultIcon and
 * CardTag are never set here and stay null until a caller assigns them.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using yWorks.yFiles.Geometry;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class DefaultData : DllData , IDefaultData
    {
        #region Constructor
        public DefaultData() : base()
        {
            Uri emptyImageUri = new Uri("pack://application:,,,/EvveLia;Component/Pictures/empty.png");
            // If the pack URI is not valid, emptyImage stays null and the node style below is
            // built with a null image.
            if (ImageHelpMethods.IsUriValid(emptyImageUri))
            {
                emptyImage = new BitmapImage(emptyImageUri);
            }

            this.NodeTag = new DefaultElementTag(new ImageNodeStyle(emptyImage, new MyImageNodeStyleRenderer()));
            this.PortTag = new DefaultPortTag(new InvisiblePortStyle());

            Pen pen = new Pen(Brushes.White, 0.5);
            pen.DashStyle = DashStyles.Dot;
            this.LinkTag = new DefaultLinkTag(new PolylineEdgeStyle(pen));
        }
        #endregion
        #region IDefaultData
        public BitmapImage DefaultIcon { get; set; }
        public DefaultElementTag NodeTag { get; set; }
        public DefaultPortTag PortTag { get; set; }
        public DefaultElementTag CardTag { get; set; }
        public DefaultLinkTag LinkTag { get; set; }
        #endregion

        private BitmapImage emptyImage = null;
    }
}
