// Stand-in for DevExpress.Xpf.Editors LookUpEditBase, ComboBoxEdit and ComboBoxEditItem: an editor that picks its
// value from ItemsSource, with or without typing, showing each item's DisplayMember.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class LookUpEditBase : ButtonEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(LookUpEditBase));
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register(nameof(IsTextEditable), typeof(bool?), typeof(LookUpEditBase));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(LookUpEditBase));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public bool? IsTextEditable { get => (bool?)GetValue(IsTextEditableProperty); set => SetValue(IsTextEditableProperty, value); }
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
    }

    public class ComboBoxEdit : LookUpEditBase
    {
    }

    public class ComboBoxEditItem : ListBoxItem
    {
    }
}
