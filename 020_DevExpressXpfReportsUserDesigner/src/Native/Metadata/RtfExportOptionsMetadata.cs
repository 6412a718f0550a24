/*
 * Registers the shared type-converter theme key as the property grid editor for RtfExportOptions
 * as a whole, matching the other export options types configured this way.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class RtfExportOptionsMetadata : IMetadataProvider<RtfExportOptions> {
		public void BuildMetadata(MetadataBuilder<RtfExportOptions> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
