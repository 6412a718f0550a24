/*
 * Assigns XlsxExportOptions the same shared property grid editor template used for
 * TextExportOptions, selected through the theme resource key passed to PropertyGridEditor.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraPrinting;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class XlsxExportOptionsMetadata : IMetadataProvider<XlsxExportOptions> {
        public void BuildMetadata(MetadataBuilder<XlsxExportOptions> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
