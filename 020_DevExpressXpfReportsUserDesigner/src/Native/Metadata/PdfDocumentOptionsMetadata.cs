/*
 * Sets the shared type-converter theme key as a type-level property grid editor for
 * PdfDocumentOptions, configured on the builder itself instead of on any one property.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PdfDocumentOptionsMetadata : IMetadataProvider<PdfDocumentOptions> {
		public void BuildMetadata(MetadataBuilder<PdfDocumentOptions> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
