/*
 * Turns on the collection editor for RecipientCollection, then assigns it a themed property grid
 * editor under a recipient-collection key; both settings target the collection type, not one of
 * its properties.
 */
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class RecipientCollectionMetadata : IMetadataProvider<RecipientCollection> {
		public void BuildMetadata(MetadataBuilder<RecipientCollection> builder) {
			builder.UseCollectionEditor();
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_RecipientCollection_PropertyGridEditor"));
		}
	}
}
