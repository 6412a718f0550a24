/*
 * Gives an XRBindingCollection the shared property grid editor template by theme key; unlike the
 * SeriesCollection and SubBandCollection providers, it does not call UseCollectionEditor.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class XRBindingCollectionMetadata : IMetadataProvider<XRBindingCollection> {
        public void BuildMetadata(MetadataBuilder<XRBindingCollection> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
