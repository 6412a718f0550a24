/*
 * Configures property grid editing of a SubBandCollection: it is marked for a collection editor,
 * then assigned its own editor template by theme resource key.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SubBandCollectionMetadata : IMetadataProvider<SubBandCollection> {
        public void BuildMetadata(MetadataBuilder<SubBandCollection> builder) {
            // Same two-step setup as the series collection provider, differing only in the theme
            // key passed below.
            builder.UseCollectionEditor();
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_SubBandCollection_PropertyGridEditor"));
        }
    }
}
