// Stand-in for DevExpress.Xpf.Bars bar items (BarItem, BarButtonItem, BarCheckItem, BarStaticItem, BarSubItem,
// BarSplitButtonItem, BarEditItem): the content, glyphs and commands a toolbar shows.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public enum GlyphSize
    {
        Default,
        Small,
        Medium,
        Large
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public abstract partial class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty GlyphSizeProperty = DependencyProperty.Register(nameof(GlyphSize), typeof(GlyphSize), typeof(BarItem));
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(nameof(Hint), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty ShowScreenTipProperty = DependencyProperty.Register(nameof(ShowScreenTip), typeof(bool), typeof(BarItem));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public GlyphSize GlyphSize { get => (GlyphSize)GetValue(GlyphSizeProperty); set => SetValue(GlyphSizeProperty, value); }
        public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public bool ShowScreenTip { get => (bool)GetValue(ShowScreenTipProperty); set => SetValue(ShowScreenTipProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

        public event ItemClickEventHandler ItemClick;
    }

    public partial class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));
        public static readonly DependencyProperty GroupIndexProperty = DependencyProperty.Register(nameof(GroupIndex), typeof(int), typeof(BarCheckItem), new PropertyMetadata(-1));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public int GroupIndex { get => (int)GetValue(GroupIndexProperty); set => SetValue(GroupIndexProperty, value); }

        public event ItemClickEventHandler CheckedChanged;

        static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (BarCheckItem)d;
            item.CheckedChanged?.Invoke(item, new ItemClickEventArgs(item));
        }
    }

    [ContentProperty(nameof(ItemLinks))]
    public partial class BarSubItem : BarItem
    {
        public ObservableCollection<BarItemLink> ItemLinks { get; } = new ObservableCollection<BarItemLink>();
    }

    public class BarSplitButtonItem : BarButtonItem
    {
        public static readonly DependencyProperty PopupControlProperty = DependencyProperty.Register(nameof(PopupControl), typeof(IPopupControl), typeof(BarSplitButtonItem));

        public IPopupControl PopupControl { get => (IPopupControl)GetValue(PopupControlProperty); set => SetValue(PopupControlProperty, value); }
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(BarEditItem));
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BarEditItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
    }
}
