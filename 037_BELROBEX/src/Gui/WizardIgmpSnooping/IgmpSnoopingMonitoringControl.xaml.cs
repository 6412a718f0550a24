/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML; it holds no state or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using GalaSoft.MvvmLight.Messaging;
namespace BELROBEX.Gui.WizardIgmpSnooping
{
    /// <summary>
    /// Interaction logic for IgmpSnoopingMonitoringControl.xaml
    /// </summary>
    public partial class IgmpSnoopingMonitoringControl : UserControl
    {
        public IgmpSnoopingMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
