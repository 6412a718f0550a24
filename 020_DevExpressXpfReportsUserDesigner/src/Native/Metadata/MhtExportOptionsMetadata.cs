/*
 * Applies the shared type-converter theme key as a type-level property grid editor for
 * MhtExportOptions, the same setting several other export options metadata classes in this folder
 * use.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class MhtExportOptionsMetadata : IMetadataProvider<MhtExportOptions> {
		public void BuildMetadata(MetadataBuilder<MhtExportOptions> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
