// Stand-in for DevExpress.Xpf.Core DXMessageBox and FloatingMode: the themed message box hands on to the WPF
// MessageBox (the floating mode only chose how DevExpress drew the box).
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public enum FloatingMode
    {
        Popup,
        Adorner
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
            => MessageBox.Show(messageBoxText);

        public static MessageBoxResult Show(string messageBoxText, string caption)
            => MessageBox.Show(messageBoxText, caption);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
            => MessageBox.Show(messageBoxText, caption, button);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => MessageBox.Show(messageBoxText, caption, button, icon);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
            => MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);

        public static MessageBoxResult Show(Window owner, string messageBoxText)
            => Show(owner, messageBoxText, string.Empty);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
            => Show(owner, messageBoxText, caption, MessageBoxButton.OK);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
            => Show(owner, messageBoxText, caption, button, MessageBoxImage.None);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => Show(owner, messageBoxText, caption, button, icon, MessageBoxResult.None);

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => Show(owner == null ? null : owner as Window ?? Window.GetWindow(owner), messageBoxText, caption, button, icon);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
            => Show(owner, messageBoxText, caption, button, icon, defaultResult, MessageBoxOptions.None);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
            => owner == null
                ? MessageBox.Show(messageBoxText, caption, button, icon, defaultResult, options)
                : MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult, options);

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, FloatingMode floatingMode)
            => Show(owner, messageBoxText, caption, button, icon, defaultResult, options);
    }
}
