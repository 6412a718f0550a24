/*
 * Combines a type-level editor for PdfExportOptions, using the shared type-converter key, with a
 * dedicated themed editor for its NeverEmbeddedFonts property.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PdfExportOptionsMetadata : IMetadataProvider<PdfExportOptions> {
		public void BuildMetadata(MetadataBuilder<PdfExportOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
			// This property-level editor is set in addition to the type-level one above, not
			// instead of it.
			builder.Property(x => x.NeverEmbeddedFonts)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_NeverEmbeddedFonts_PropertyGridEditor"));
		}
	}
}
