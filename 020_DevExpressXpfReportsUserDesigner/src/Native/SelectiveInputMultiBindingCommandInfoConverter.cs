/*
 * Turns a command binding provider into a three-element array. It holds, in order, the provider's
 * entries for the cut, copy-selected-text and insert-from-clipboard command names. The names are
 * taken from the editing and selection view models. The converter is its own markup extension and
 * does not convert back.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.CodeView;
using DevExpress.Xpf.CodeView.Editing;
using DevExpress.Xpf.CodeView.Selection;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class SelectiveInputMultiBindingCommandInfoConverter : MarkupExtension, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var p = (ICommandBindingProvider)value;
            return new[] { p[EditingViewModel.nameofCutToClipboard], p[SelectionViewModel.nameofCopySelectedText], p[EditingViewModel.nameofInsertFromClipboard] };
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
