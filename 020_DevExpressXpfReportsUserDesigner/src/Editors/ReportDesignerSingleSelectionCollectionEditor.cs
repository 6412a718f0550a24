/*
 * Adds a ReportModel dependency property to single-selection collection editors. Each change to it
 * is forwarded to XtraReportDiagramItem.SetReportModel on this editor, so the report diagram item
 * is attached to the editor itself.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public abstract class ReportDesignerSingleSelectionCollectionEditor : SingleSelectionCollectionEditor {
		public static readonly DependencyProperty ReportModelProperty;

		static ReportDesignerSingleSelectionCollectionEditor() {
			DependencyPropertyRegistrator<ReportDesignerSingleSelectionCollectionEditor>.New()
				.Register(owner => owner.ReportModel, out ReportModelProperty, null,
				(d, e) => d.OnReportModelChanged(e));
		}
		public XtraReportDiagramItem ReportModel {
			get { return (XtraReportDiagramItem)GetValue(ReportModelProperty); }
			set { SetValue(ReportModelProperty, value); }
		}
		/// <summary>
		/// Virtual: an override that skips the base call stops the new report model from being
		/// attached to this editor through SetReportModel.
		/// </summary>
		protected virtual void OnReportModelChanged(DependencyPropertyChangedEventArgs e) {
			XtraReportDiagramItem.SetReportModel(this, (XtraReportDiagramItem)e.NewValue);
		}
	}
}
