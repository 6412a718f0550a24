/*
 * Configures only the Watermark's PageRange property, giving it a dedicated property grid editor
 * template by theme key; this provider sets nothing for any other Watermark member.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
    public class WatermarkMetadata : IMetadataProvider<Watermark> {
        public void BuildMetadata(MetadataBuilder<Watermark> builder) {
            // The editor is attached to this one property through the lambda selector, not to the
            // Watermark type as the other providers do.
            builder.Property(x => x.PageRange)
                .PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_PageRange_PropertyGridEditor"));
        }
    }
}
