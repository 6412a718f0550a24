// Stand-in for DevExpress.Xpf.Editors CheckEdit: a check box editor whose EditValue is IsChecked; clicking runs its
// command.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(CheckEdit));
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(CheckEdit), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(CheckEdit));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(CheckEdit));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((CheckEdit)d).SetCurrentValue(EditValueProperty, e.NewValue);
    }
}
