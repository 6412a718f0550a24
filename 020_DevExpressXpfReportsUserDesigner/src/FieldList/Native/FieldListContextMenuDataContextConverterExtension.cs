/*
 * Lets XAML create a FieldListContextMenuDataContextConverter inline. Each ProvideValue call
 * returns a new instance.
 */
using System.Windows;
using System;
using System.Windows.Markup;
namespace DevExpress.Xpf.Reports.UserDesigner.FieldList.Native {
    public class FieldListContextMenuDataContextConverterExtension : MarkupExtension {
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return new FieldListContextMenuDataContextConverter();
        }
    }
}
