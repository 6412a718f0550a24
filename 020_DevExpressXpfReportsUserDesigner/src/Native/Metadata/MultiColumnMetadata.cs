/*
 * Gives MultiColumn a type-level property grid editor keyed by the shared type-converter theme
 * key; no individual MultiColumn property gets its own editor here.
 */
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class MultiColumnMetadata : IMetadataProvider<MultiColumn> {
		public void BuildMetadata(MetadataBuilder<MultiColumn> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
