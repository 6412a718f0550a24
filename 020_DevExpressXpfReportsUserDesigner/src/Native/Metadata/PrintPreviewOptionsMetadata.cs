/*
 * Applies the shared type-converter theme key to PrintPreviewOptions as a whole, so the property
 * grid gets that themed editor for the type rather than per property.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PrintPreviewOptionsMetadata : IMetadataProvider<PrintPreviewOptions> {
		public void BuildMetadata(MetadataBuilder<PrintPreviewOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
