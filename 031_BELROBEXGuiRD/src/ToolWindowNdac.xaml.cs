/*
 * DevExpress window themed with NDACTheme1 and owned by the given window. It maps Enter and Escape
 * to the view model's OK and Cancel commands and lets the view model decide whether closing may
 * proceed.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
	public partial class ToolWindowNdac : DXWindow
	{
		public ToolWindowNdac(System.Windows.Window ownerWindow)
		{
		    var theme = new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2", "Standard Themes");
		    theme.AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2";
		    // The theme is applied before InitializeComponent, so it is already in place when the
		    // XAML content is created.
		    ThemeManager.SetTheme(this, theme);
			this.InitializeComponent();
			this.Owner = ownerWindow;
		}

        /// <summary>
        /// The view model may keep the window open (CheckCanCloseCommand cancels while its content is busy).
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (this.DataContext as ToolWindowViewModel)?.CheckCanCloseCommand.Execute(e);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var vm = this.DataContext as ToolWindowViewModel;
            if (vm != null)
            {
                // Availability comes from each command's CanExecute rather than from separate
                // enabled flags. A key whose command cannot run is left unhandled.
                if (e.Key == Key.Enter && vm.OKCommand.CanExecute(null))
                {
                    vm.OKCommand.Execute(null);
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape && vm.CancelCommand.CanExecute(null))
                {
                    vm.CancelCommand.Execute(null);
                    e.Handled = true;
                }
            }
        }
	}
}
