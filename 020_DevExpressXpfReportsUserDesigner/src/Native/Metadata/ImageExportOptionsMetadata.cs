/*
 * Configures ImageExportOptions at two levels: the whole type gets the shared type-converter
 * editor key, and its PageBorderWidth property gets the same page-border editor key that
 * HtmlExportOptionsBase uses.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ImageExportOptionsMetadata : IMetadataProvider<ImageExportOptions> {
		public void BuildMetadata(MetadataBuilder<ImageExportOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
			// This property-level setting is separate from, and in addition to, the type-level one
			// above.
			builder.Property(x => x.PageBorderWidth)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_PageBorderWidth_PropertyGridEditor"));
		}
	}
}
