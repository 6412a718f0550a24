/*
 * Code-behind for a WPF user control whose constructor builds its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ReportConfigNodeSelectionControlPage.xaml
    /// </summary>
    public partial class ReportConfigNodeSelectionControlPage : UserControl
    {
        public ReportConfigNodeSelectionControlPage()
        {
            // InitializeComponent loads the markup and must run before any element named in it is
            // used.
            InitializeComponent();
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
