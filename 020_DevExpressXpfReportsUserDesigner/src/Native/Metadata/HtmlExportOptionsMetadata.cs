/*
 * Sets a property grid editor for HtmlExportOptions as a whole, calling PropertyGridEditor on the
 * builder itself rather than on a single property, with the shared type-converter theme key.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class HtmlExportOptionsMetadata : IMetadataProvider<HtmlExportOptions> {
		public void BuildMetadata(MetadataBuilder<HtmlExportOptions> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
