/*
 * Registers a type-level property grid editor for WPF ImageSource values; it shares its theme key
 * with ImageMetadata, so both image types resolve to the same themed editor.
 */
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ImageSourceMetadata : IMetadataProvider<ImageSource> {
		public void BuildMetadata(MetadataBuilder<ImageSource> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_Image_PropertyGridEditor"));
		}
	}
}
