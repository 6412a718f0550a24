/*
 * Sets the property grid editor for a StylePriority object to the shared template that the Size,
 * SizeF and other metadata providers here select by the same theme resource key.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class StylePriorityMetadata : IMetadataProvider<StylePriority> {
        public void BuildMetadata(MetadataBuilder<StylePriority> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
