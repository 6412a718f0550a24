/*
 * Sets a single SubBand's property grid editor to the shared template reused by many providers,
 * distinct from the collection-specific template that SubBandCollection uses.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SubBandMetadata : IMetadataProvider<SubBand> {
        public void BuildMetadata(MetadataBuilder<SubBand> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
