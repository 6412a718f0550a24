/*
 * Gives SizeF values the shared property grid editor template whose theme key is also used by the
 * Size, StylePriority, SubBand and export-option metadata providers.
 */
using System.Drawing;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class SizeFMetadata : IMetadataProvider<SizeF> {
        public void BuildMetadata(MetadataBuilder<SizeF> builder) {
            builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
        }
    }
}
