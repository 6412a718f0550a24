/*
 * Registers the shared type-converter theme key as the property grid editor for
 * NativeFormatOptions as a whole; the builder call is not tied to any single property.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class NativeFormatOptionsMetadata : IMetadataProvider<NativeFormatOptions> {
		public void BuildMetadata(MetadataBuilder<NativeFormatOptions> builder) {
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
