/*
 * Assigns PdfPasswordSecurityOptions its own type-level property grid editor, keyed specifically
 * for this type rather than the shared type-converter key used by many option types here.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PdfPasswordSecurityOptionsMetadata : IMetadataProvider<PdfPasswordSecurityOptions> {
		public void BuildMetadata(MetadataBuilder<PdfPasswordSecurityOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_PdfPasswordSecurityOptions_PropertyGridEditor"));
		}
	}
}
