/*
 * Gives only the PageBorderWidth property of HtmlExportOptionsBase a dedicated themed property
 * grid editor, looked up by its PageBorderWidth theme key; the type itself gets no type-level
 * editor here.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class HtmlExportOptionsBaseMetadata : IMetadataProvider<HtmlExportOptionsBase> {
		public void BuildMetadata(MetadataBuilder<HtmlExportOptionsBase> builder) {
			builder.Property(x => x.PageBorderWidth)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_PageBorderWidth_PropertyGridEditor"));
		}
	}
}
