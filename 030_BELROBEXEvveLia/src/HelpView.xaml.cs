/*
 * Help view that sets its own theme and, on load, shows a one-off prompt once a close counter has
 * reached a threshold.
 */
using System;
using System.Windows;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class HelpView : BaseView
    {
        public HelpView()
        {
            // The theme is set before InitializeComponent, so it is already in place when the
            // markup builds the child controls.
            DevExpress.Xpf.Core.Theme themeNew = new DevExpress.Xpf.Core.Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
            themeNew.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, themeNew);

            this.InitializeComponent();
        }
        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);

            // At 10 or more closes, the prompt is shown and the counter is reset to 0, so it shows
            // again only after the counter climbs back to 10.
            if (HelpVM.NumberTimesClosed >= 10)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(System.Windows.Application.Current.MainWindow,
                "Are you sure you want to open the help? You've closed it 10 times now. Let's face it, you're not gonna read it. :-)",
                "Are you sure?",
                MessageBoxButton.OK, MessageBoxImage.Question);
                HelpVM.NumberTimesClosed = 0;
            }
        }
    }
}
