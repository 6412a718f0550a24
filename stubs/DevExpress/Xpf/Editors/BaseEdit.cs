// Stand-in for DevExpress.Xpf.Editors BaseEdit and TextEdit: an editor holds its EditValue (for a text editor the
// Text) and raises EditValueChanged; NullText stands for no value, a mask limits what a text editor takes.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        RegEx
    }

    public enum InvalidValueBehavior
    {
        WaitForValidValue,
        AllowLeaveEditor
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }

    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(BaseEdit));
        public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register(nameof(NullText), typeof(string), typeof(BaseEdit));
        public static readonly DependencyProperty InvalidValueBehaviorProperty = DependencyProperty.Register(nameof(InvalidValueBehavior), typeof(InvalidValueBehavior), typeof(BaseEdit));
        public static readonly DependencyProperty ErrorToolTipContentTemplateProperty = DependencyProperty.Register(nameof(ErrorToolTipContentTemplate), typeof(DataTemplate), typeof(BaseEdit));

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public string NullText { get => (string)GetValue(NullTextProperty); set => SetValue(NullTextProperty, value); }
        public InvalidValueBehavior InvalidValueBehavior { get => (InvalidValueBehavior)GetValue(InvalidValueBehaviorProperty); set => SetValue(InvalidValueBehaviorProperty, value); }
        public DataTemplate ErrorToolTipContentTemplate { get => (DataTemplate)GetValue(ErrorToolTipContentTemplateProperty); set => SetValue(ErrorToolTipContentTemplateProperty, value); }

        public event EditValueChangedEventHandler EditValueChanged;
        public event ValidationEventHandler Validate;

        protected virtual void OnEditValueChanged(object newValue)
        {
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(newValue));
        }

        static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((BaseEdit)d).OnEditValueChanged(e.NewValue);
    }

    public class TextEdit : BaseEdit
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(TextEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register(nameof(MaskType), typeof(MaskType), typeof(TextEdit));
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(nameof(Mask), typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = DependencyProperty.Register(nameof(MaskUseAsDisplayFormat), typeof(bool), typeof(TextEdit));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public bool MaskUseAsDisplayFormat { get => (bool)GetValue(MaskUseAsDisplayFormatProperty); set => SetValue(MaskUseAsDisplayFormatProperty, value); }

        /// <summary>The text shows the edit value.</summary>
        protected override void OnEditValueChanged(object newValue)
        {
            SetCurrentValue(TextProperty, newValue?.ToString());
            base.OnEditValueChanged(newValue);
        }

        /// <summary>Typed text becomes the edit value.</summary>
        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEdit)d;
            if (!Equals(edit.EditValue?.ToString(), e.NewValue))
            {
                edit.SetCurrentValue(EditValueProperty, e.NewValue);
            }
        }
    }
}
