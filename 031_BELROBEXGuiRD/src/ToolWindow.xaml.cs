/*
 * Dialog owned by the application's main window, whose Enter and Escape keys run the
 * ToolWindowViewModel's OK and Cancel commands.
 */
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.GuiRD
{
	public partial class ToolWindow : Window
	{
		public ToolWindow()
		{
			this.InitializeComponent();
			this.Owner = Application.Current.MainWindow;
		}

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var vm = this.DataContext as ToolWindowViewModel;
            if (vm!= null)
            {
                // The key is marked handled only when the matching button is enabled; otherwise
                // Enter or Escape keeps its normal behaviour.
                if (e.Key == Key.Enter && vm.OKButtonEnabled)
                {
                    vm.OKCommand.Execute(null);
                    e.Handled = true;
                }
                else if (e.Key == Key.Escape && vm.CancelButtonEnabled)
                {
                    vm.CancelCommand.Execute(null);
                    e.Handled = true;
                }
            }
        }
	}
}
