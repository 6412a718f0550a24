/*
 * A plain user control whose constructor only builds its XAML content and sets no theme of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ManageNodeIpTool.xaml
    /// </summary>
    public partial class ManageNodeIpTool : UserControl
    {
        public ManageNodeIpTool()
        {
            InitializeComponent();
        }
    }
}
