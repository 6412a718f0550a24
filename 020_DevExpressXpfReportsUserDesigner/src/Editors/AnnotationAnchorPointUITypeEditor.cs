/*
 * Offers three anchor-point kinds for an annotation: chart, pane and series point. Each kind is
 * marked usable or not, and an unusable one carries a warning tooltip. The base editor calls
 * CreateItems and then ConfigureSelectedItem whenever Annotation is set. The current anchor point
 * is matched to a list entry by its string id, and CanSave blocks saving while a disabled entry is
 * selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class AnnotationAnchorPointUITypeEditor : AnnotationItemKindUITypeEditor {
		/// <summary>
		/// Overrides the default style key so this editor is styled by its own template rather than
		/// the base editor's.
		/// </summary>
		static AnnotationAnchorPointUITypeEditor() {
			DependencyPropertyRegistrator<AnnotationAnchorPointUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		protected override IEnumerable<ChartElementItem> CreateItems() {
			Chart chart = CommonUtils.FindOwnerChart(Annotation);
			// The chart anchor is always enabled with no tooltip. The pane and series-point
			// entries are enabled only when the helper checks allow them, and otherwise show their
			// localized warning. The series-point entry is a new instance, not built from the
			// annotation or chart.
			List<ChartElementItem> result = new List<ChartElementItem>() { 
				CreateItem(AnnotationHelper.CreateChartAnchorPoint(Annotation, chart), true, string.Empty),
				CreateItem(AnnotationHelper.CreatePaneAnchorPoint(Annotation, chart), AnnotationHelper.IsPaneAnchorPointSupported(Annotation), ChartLocalizer.GetString(ChartStringId.ChartAnchorPaneWarning)),
				CreateItem(new SeriesPointAnchorPoint(), AnnotationHelper.IsSeriesPointAnchorPointSupported(Annotation), ChartLocalizer.GetString(ChartStringId.ChartAnchorPointWarning))
			};
			return result;
		}
		protected override void ConfigureSelectedItem() {
			// Enumerable.First throws InvalidOperationException if no listed anchor point has the
			// same string id as the annotation's current one.
			string currentAnchorPointStringId = StringResourcesUtils.GetStringId(Annotation.AnchorPoint);
			SelectedItem = Items.First(x =>
				StringResourcesUtils.GetStringId((AnnotationAnchorPoint)x.Item) == currentAnchorPointStringId);
		}
		internal override bool CanSave() {
			// The && runs the base check first, so SelectedItem is known to be non-null before it
			// is cast to AnchorPointItem.
			return base.CanSave() && ((AnchorPointItem)SelectedItem).Enabled;				
		}
		AnchorPointItem CreateItem(AnnotationAnchorPoint item, bool enabled, string toolTip) {
			return new AnchorPointItem(item, enabled, toolTip);
		}
	}
}
