/*
 * Supplies property-grid metadata for chart annotation types in the report designer. Anchor points
 * and annotation collections get themed editors looked up by resource key. Anchor points also get
 * a custom action, and annotation collections use the collection editor. Annotation's ShapeFillet
 * reuses the border-width editor. A set of appearance and layout members on Annotation,
 * TextAnnotation and ImageAnnotation is tagged with a key that hides them in the chart designer's
 * options tab. Each provider works only through the builder it is given.
 */
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraReports;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Editors.Settings;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	public class AnnotationAnchorPointMetadata : IMetadataProvider<AnnotationAnchorPoint> {
		public void BuildMetadata(MetadataBuilder<AnnotationAnchorPoint> builder) {
			// The type-level editor is chosen by theme resource key.
			// ChangeAnnotationAnchorPointAction is attached as the custom action for anchor-point
			// values.
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_AnchorPoint_PropertyGridEditor"))
				.CustomAction(typeof(ChangeAnnotationAnchorPointAction));
		}
	}
	public class AnnotationCollectionMetadata : IMetadataProvider<AnnotationCollection> {
		public void BuildMetadata(MetadataBuilder<AnnotationCollection> builder) {
			// The themed editor is combined with the collection editor, so annotations are edited
			// as a list.
			builder
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_AnnotationCollection_PropertyGridEditor"))
				.UseCollectionEditor();
		}
	}
	public class AnnotationMetadata : IMetadataProvider<Annotation> {
		public void BuildMetadata(MetadataBuilder<Annotation> builder) {
			// ShapeFillet uses the BorderWidth editor key, so it gets the same editor as border
			// widths.
			builder.Property(x => x.ShapeFillet)
				.PropertyGridEditor(new PropertyGridEditorThemeKeyExtension("DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_BorderWidth_PropertyGridEditor"));
			// These seven properties all receive the same hide key. Adding or removing a line here
			// changes which ones the options tab shows.
			builder.Property(x => x.Border).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.FillStyle).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.Shadow).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.Padding).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.ZOrder).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.Height).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.Width).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
		}
	}
	public class TextAnnotationMetadata : IMetadataProvider<TextAnnotation> {
		public void BuildMetadata(MetadataBuilder<TextAnnotation> builder) {
			// Only text-specific members are keyed here. The shared annotation members are keyed
			// by AnnotationMetadata.
			builder.Property(x => x.Font).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.AutoSize).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
			builder.Property(x => x.Lines).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
		}
	}
	public class ImageAnnotationMetadata : IMetadataProvider<ImageAnnotation> {
		public void BuildMetadata(MetadataBuilder<ImageAnnotation> builder) {
			// Image is the one member of this type that is hidden from the chart designer's
			// options tab.
			builder.Property(x => x.Image).PropertyGridKey(PropertyGridKey.HideInChartDesignerOptionsTab);
		}
	}
}
