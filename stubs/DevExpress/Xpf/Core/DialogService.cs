// Stand-in for DevExpress.Xpf.Core.DialogService: shows a view model in a modal window made from the view
// template, with a button for each dialog command; the command whose button closes the window is the result.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Xpf.Core
{
    public class DialogService : Behavior<FrameworkElement>, IDialogService
    {
        public static readonly DependencyProperty ViewTemplateProperty = DependencyProperty.Register(nameof(ViewTemplate), typeof(DataTemplate), typeof(DialogService));

        public DataTemplate ViewTemplate { get => (DataTemplate)GetValue(ViewTemplateProperty); set => SetValue(ViewTemplateProperty, value); }

        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, object viewModel)
        {
            UICommand result = null;
            var window = new Window { Title = title, SizeToContent = SizeToContent.WidthAndHeight, ShowInTaskbar = false };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (UICommand command in dialogCommands ?? Enumerable.Empty<UICommand>())
            {
                var button = new Button { Content = command.Caption, IsDefault = command.IsDefault, IsCancel = command.IsCancel, Margin = new Thickness(4) };
                UICommand clicked = command;
                button.Click += (s, e) =>
                {
                    result = clicked;
                    window.Close();
                };
                buttons.Children.Add(button);
            }
            var content = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(buttons);
            content.Children.Add(new ContentControl { Content = viewModel, ContentTemplate = ViewTemplate });
            window.Content = content;
            window.Owner = AssociatedObject == null ? null : Window.GetWindow(AssociatedObject);
            window.ShowDialog();
            return result;
        }
    }
}
