/*
 * Gives both bounds of RangeControlRange, Minimum and Maximum, the shared type-converter editor as
 * property-level settings; the type itself gets no type-level editor here.
 */
using DevExpress.XtraEditors;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class RangeControlRangeMetadata : IMetadataProvider<RangeControlRange> {
		public void BuildMetadata(MetadataBuilder<RangeControlRange> builder) {
			builder.Property(x => x.Minimum)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
			// Maximum repeats the exact key used for Minimum, so both bounds are edited the same
			// way.
			builder.Property(x => x.Maximum)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor"));
		}
	}
}
