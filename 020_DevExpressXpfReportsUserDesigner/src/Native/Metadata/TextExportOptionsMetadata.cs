/*
 * Registers the shared property grid editor template for TextExportOptions, the same theme key the
 * XlsxExportOptions provider uses, so both export option types get one editor.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraPrinting;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class TextExportOptionsMetadata : IMetadataProvider<TextExportOptions> {
        public void BuildMetadata(MetadataBuilder<TextExportOptions> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
