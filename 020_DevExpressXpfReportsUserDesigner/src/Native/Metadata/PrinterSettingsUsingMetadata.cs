/*
 * Sets the shared type-converter theme key as the property grid editor for PrinterSettingsUsing at
 * type level; the builder is given no property-specific settings.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PrinterSettingsUsingMetadata : IMetadataProvider<PrinterSettingsUsing> {
		public void BuildMetadata(MetadataBuilder<PrinterSettingsUsing> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
