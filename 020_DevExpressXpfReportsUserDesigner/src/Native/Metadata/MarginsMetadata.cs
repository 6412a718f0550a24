/*
 * Sets the shared type-converter theme key as the property grid editor for
 * System.Drawing.Printing.Margins as a whole, configured on the builder itself rather than per
 * property.
 */
using System.Drawing.Printing;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class MarginsMetadata : IMetadataProvider<Margins> {
		public void BuildMetadata(MetadataBuilder<Margins> builder) {
			builder.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
