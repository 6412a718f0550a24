/*
 * Carries the IDefaultData icon and tag properties on top of DllData. The constructor sets none of
 * them, so all five stay null until a caller assigns them.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Windows;
using System.Windows.Media.Imaging;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class NetworkData : DllData , IDefaultData
    {
        #region Constructor
        public NetworkData() : base()
        { 
        }
        #endregion

        #region IDefaultData
        public BitmapImage DefaultIcon { get; set; }
        public DefaultElementTag NodeTag { get; set; }
        public DefaultPortTag PortTag { get; set; }
        public DefaultElementTag CardTag { get; set; }
        public DefaultLinkTag LinkTag { get; set; }
        #endregion
    }
}
