/*
 * Applies the shared type-converter theme key as a type-level property grid editor for
 * ReportPrintOptions, with no separate settings for any of its properties.
 */
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ReportPrintOptionsMetadata : IMetadataProvider<ReportPrintOptions> {
		public void BuildMetadata(MetadataBuilder<ReportPrintOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
