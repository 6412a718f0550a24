/*
 * Gives only the PageRange property of PageByPageExportOptionsBase a dedicated themed property
 * grid editor under its own PageRange key; the type itself gets no type-level editor.
 */
using DevExpress.XtraPrinting;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Reports.UserDesigner.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class PageByPageExportOptionsBaseMetadata : IMetadataProvider<PageByPageExportOptionsBase> {
		public void BuildMetadata(MetadataBuilder<PageByPageExportOptionsBase> builder) {
			builder.Property(x => x.PageRange)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_PageRange_PropertyGridEditor"));
		}
	}
}
