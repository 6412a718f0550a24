/*
 * Gives Size values the same shared property grid editor template, by theme resource key, that the
 * SizeF, StylePriority and XRBindingCollection metadata providers also use.
 */
using System.Drawing;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SizeMetadata : IMetadataProvider<Size> {
        public void BuildMetadata(MetadataBuilder<Size> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
