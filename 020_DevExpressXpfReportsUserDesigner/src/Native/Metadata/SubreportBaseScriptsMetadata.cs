/*
 * Assigns the shared property grid editor template to SubreportBaseScripts by theme resource key,
 * the same key that the Size and StylePriority metadata providers pass to their builders.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SubreportBaseScriptsMetadata : IMetadataProvider<SubreportBaseScripts> {
        public void BuildMetadata(MetadataBuilder<SubreportBaseScripts> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
