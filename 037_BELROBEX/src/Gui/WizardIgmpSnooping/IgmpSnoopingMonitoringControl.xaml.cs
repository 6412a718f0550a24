using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using GalaSoft.MvvmLight.Messaging;
using ssWindowViewModel;
using BELROBEX.Gui.ModulePool.ModulePoolMessages;
using ErrorCodes;
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    /// <summary>
    /// Interaction logic for IgmpSnoopingMonitoringControl.xaml
    /// </summary>
    public partial class IgmpSnoopingMonitoringControl : UserControl
    {
        /// <summary>
        /// Only builds the XAML tree; the refresh button and both grids get no handlers or bindings
        /// here.
        /// </summary>
        public IgmpSnoopingMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
