/*
 * Registers a type-level property grid editor for System.Drawing.Image values, using the same
 * image editor theme key that ImageSourceMetadata uses for WPF ImageSource.
 */
using System.Drawing;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class ImageMetadata : IMetadataProvider<Image> {
		public void BuildMetadata(MetadataBuilder<Image> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_Image_PropertyGridEditor"));
		}
	}
}
