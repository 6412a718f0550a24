/*
 * Registers the shared type-converter theme key as the type-level property grid editor for
 * PointFloat from DevExpress.Utils; no properties are configured separately.
 */
using DevExpress.Utils;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PointFloatMetadata : IMetadataProvider<PointFloat> {
		public void BuildMetadata(MetadataBuilder<PointFloat> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
