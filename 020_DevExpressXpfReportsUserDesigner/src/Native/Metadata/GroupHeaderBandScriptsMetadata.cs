/*
 * Attaches one themed script editor to the three sorting-summary script properties of
 * GroupHeaderBandScripts, so the property grid edits them the same way. BuildMetadata only records
 * settings on the builder it receives through IMetadataProvider.
 */
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class GroupHeaderBandScriptsMetadata : IMetadataProvider<GroupHeaderBandScripts> {
		public void BuildMetadata(MetadataBuilder<GroupHeaderBandScripts> builder) {
			// All three calls repeat the same theme key, so renaming that key means changing it in
			// all three places.
			builder.Property(x => x.OnSortingSummaryGetResult)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_Scripts_PropertyGridEditor"));
			builder.Property(x => x.OnSortingSummaryReset)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_Scripts_PropertyGridEditor"));
			builder.Property(x => x.OnSortingSummaryRowChanged)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_Scripts_PropertyGridEditor"));
		}
	}
}
