/*
 * Uses the shared type-converter theme key as the type-level property grid editor for PaddingInfo,
 * the same key used for Margins and PointFloat in this folder.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PaddingInfoMetadata : IMetadataProvider<PaddingInfo> {
		public void BuildMetadata(MetadataBuilder<PaddingInfo> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
