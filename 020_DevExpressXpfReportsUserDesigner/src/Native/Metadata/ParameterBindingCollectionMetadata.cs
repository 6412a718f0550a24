/*
 * Configures ParameterBindingCollection for the property grid in two steps: it enables the
 * collection editor, then assigns a themed editor keyed for parameter binding collections.
 */
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.Xpf.Diagram.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ParameterBindingCollectionMetadata : IMetadataProvider<ParameterBindingCollection> {
		public void BuildMetadata(MetadataBuilder<ParameterBindingCollection> builder) {
			builder
				.UseCollectionEditor();
			// Both settings apply to the collection type as a whole, not to any one of its
			// properties.
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_ParameterBindingCollection_PropertyGridEditor"));
		}
	}
}
