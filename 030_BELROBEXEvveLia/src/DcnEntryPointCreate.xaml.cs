using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaktionslogik für DcnEntryPointCreate.xaml
    /// </summary>
    public partial class DcnEntryPointCreate : UserControl
    {
        public DcnEntryPointCreate()
        {
            // GuiLookAndFeel-Theme gilt ausschließlich für einzelne UserControls - weder in ApplicationsVM noch in .xaml gesetzt -, gilt nicht für Windows
            Theme theme = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            ThemeManager.SetTheme(this, theme);
            InitializeComponent();
        }

        /// <summary>
        /// Return copies the typed text into the view model's SelectedIp; any other key only puts
        /// focus back on IpComboBox.
        /// </summary>
        private void IpComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            var box = sender as ComboBoxEdit;
            if (box == null)
            {
                return;
            }
            // This is a hard cast, so a DataContext of another type throws, while a null one skips
            // all handling.
            var vm = (DcnEntryPointCreateVM)box.DataContext;
            if (vm != null)
            {
                if (e.Key.Equals(Key.Return))
                {
                    // Assigns only when the text differs, so pressing Return on an unchanged
                    // address does not run the setter again.
                    if (vm.SelectedIp != box.Text)
                    {
                        vm.SelectedIp = box.Text;
                    }
                }
                // IpComboBox-Feld EditItemContent,Setter neue Ip-Adress-Eingabe: UpdateSelectedValue führt kein Focus herbei
                IpComboBox.Focus();
            }
        }
    }
}
