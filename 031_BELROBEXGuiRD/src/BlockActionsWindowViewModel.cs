using System;
using System.Windows;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// The window that blocks this client's actions while another session runs scenarios or loads
    /// (Statics.BlockActionsWindowViewModel): it shows a title and a message until CloseWindow.
    /// The window is made and closed on the UI thread, whichever thread asks.
    /// </summary>
    public class BlockActionsWindowViewModel : BaseControl
    {
        private BlockActionsWindow window;

        public string Title { get; private set; }

        public string Message { get; private set; }

        public BlockActionsWindowViewModel(string title, string message)
        {
            Title = title;
            Message = message;
        }

        /// <summary>
        /// Makes the view model and shows its window over the main window.
        /// </summary>
        public static BlockActionsWindowViewModel ShowMessage(string title, string message)
        {
            var viewModel = new BlockActionsWindowViewModel(title, message);
            viewModel.ShowWindow(null);
            return viewModel;
        }

        /// <summary>
        /// Shows the window over the owner, or over the main window when the owner is null.
        /// </summary>
        public void ShowWindow(Window ownerWindow)
        {
            OnUiThread(() =>
            {
                window = new BlockActionsWindow(ownerWindow ?? Application.Current.MainWindow) { DataContext = this, Title = Title };
                window.Show();
            });
        }

        public void CloseWindow()
        {
            OnUiThread(() =>
            {
                window?.Close();
                window = null;
            });
        }

        private static void OnUiThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
