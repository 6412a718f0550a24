/*
 * Assigns one themed property grid editor to both transparency properties of PageWatermark.
 */
using DevExpress.XtraPrinting.Drawing;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PageWatermarkMetadata : IMetadataProvider<PageWatermark> {
		public void BuildMetadata(MetadataBuilder<PageWatermark> builder) {
			builder.Property(x => x.TextTransparency)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_TextTransparency_PropertyGridEditor"));
			// ImageTransparency reuses the TextTransparency theme key, so both properties resolve
			// to the same editor; giving image transparency a different editor needs a new key
			// here.
			builder.Property(x => x.ImageTransparency)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_TextTransparency_PropertyGridEditor"));
		}
	}
}
