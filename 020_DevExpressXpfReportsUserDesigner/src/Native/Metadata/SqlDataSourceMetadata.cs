/*
 * Attaches design-time metadata to SqlDataSource: the Relations property is edited through a
 * collection editor, and the property grid shows it with the themed master-detail collection
 * editor.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    using DevExpress.DataAccess.Sql;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Xpf.Diagram.Native;
    using DevExpress.Xpf.Reports.UserDesigner.Themes;

    public class SqlDataSourceMetadata : IMetadataProvider<SqlDataSource> {
        public void BuildMetadata(MetadataBuilder<SqlDataSource> builder) {
            builder.Property(x => x.Relations)
                .UseCollectionEditor()
                .PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_MasterDetailInfoCollection_PropertyGridEditor"));
        }
    }
}
