/*
 * Enables the collection editor for ParameterCollection and then sets its own themed property grid
 * editor key, the same two-step pattern used for parameter binding and recipient collections.
 */
using DevExpress.XtraReports.Parameters;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Diagram.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ParameterCollectionMetadata : IMetadataProvider<ParameterCollection> {
		public void BuildMetadata(MetadataBuilder<ParameterCollection> builder) {
			builder
				.UseCollectionEditor();
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_ParameterCollection_PropertyGridEditor"));
		}
	}
}
