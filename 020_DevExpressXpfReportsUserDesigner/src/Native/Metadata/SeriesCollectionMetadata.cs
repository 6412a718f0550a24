/*
 * Configures how the report designer's property grid edits a SeriesCollection: it is marked for a
 * collection editor, then given an editor template found by theme resource key.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraCharts;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SeriesCollectionMetadata : IMetadataProvider<SeriesCollection> {
        public void BuildMetadata(MetadataBuilder<SeriesCollection> builder) {
            // Comes from the diagram native namespace imported above and is applied before the
            // grid editor is set.
            builder.UseCollectionEditor();
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_SeriesCollection_PropertyGridEditor"));
        }
    }
}
