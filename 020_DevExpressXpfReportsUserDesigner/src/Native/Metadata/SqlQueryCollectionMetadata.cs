/*
 * Attaches a themed property-grid editor, found by its theme resource key, to every
 * SqlQueryCollection property shown in the property grid.
 */
using DevExpress.DataAccess.Sql;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SqlQueryCollectionMetadata : IMetadataProvider<SqlQueryCollection> {
        public void BuildMetadata(MetadataBuilder<SqlQueryCollection> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_SqlQueryCollection_PropertyGridEditor"));
        }
    }
}
