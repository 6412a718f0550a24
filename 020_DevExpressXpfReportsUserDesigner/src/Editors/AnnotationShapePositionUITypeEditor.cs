/*
 * Offers two shape-position kinds for an annotation, free and relative, each shown with a
 * description and an icon. The base editor builds this list when Annotation is set.
 * ConfigureSelectedItem then selects the entry whose string id equals that of the annotation's
 * current ShapePosition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class AnnotationShapePositionUITypeEditor : AnnotationItemKindUITypeEditor {
		protected override void ConfigureSelectedItem() {
			string currentAnchorPointStringId = StringResourcesUtils.GetStringId(Annotation.ShapePosition);
			// Enumerable.First throws InvalidOperationException if neither entry matches the
			// current position's string id.
			SelectedItem = Items.First(x =>
				StringResourcesUtils.GetStringId((AnnotationShapePosition)x.Item) == currentAnchorPointStringId);
		}
		protected override IEnumerable<ChartElementItem> CreateItems() {
			Chart chart = CommonUtils.FindOwnerChart(Annotation);
			// The free position is built with the owner chart as well as the annotation, while the
			// relative position needs only the annotation.
			List<ChartElementItem> result = new List<ChartElementItem>() { 
				CreateItem(AnnotationHelper.CreateFreePosition(Annotation, chart)),
				CreateItem(AnnotationHelper.CreateRelativePosition(Annotation))
			};
			return result;
		}
		ChartElementItem CreateItem(AnnotationShapePosition item) {
			// The item's string id is used as its description text. Its resource image is
			// converted to a WPF ImageSource to serve as the icon.
			string description = StringResourcesUtils.GetStringId(item);
			ImageSource icon = WinImageHelper.GetImageSource(ImageResourcesUtils.GetImageFromResources(item));
			return new ChartElementItem(item, description, icon);
		}
	}
}
