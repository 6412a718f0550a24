/*
 * Code-behind for a wizard dialog window that loads its XAML and sets the application's main
 * window as owner.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.Gui;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interaktionslogik für WizardDialog.xaml
    /// </summary>
    public partial class WizardDialog
    {
        #region Constructors
        public WizardDialog()
        {
            InitializeComponent();
            // An owned WPF window stays above its owner and minimizes with it.
            Owner = Application.Current.MainWindow;
        }
        #endregion
    }
}
