/*
 * Switches a chart's data source and its series data members as one reversible step.
 * SetDataSourcePropertyState applies the new source and members and returns a state holding the
 * previous source, members and item indices, so feeding that state back reverses the change.
 * GetDataMembers derives default members from a source.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.ChartDataSources;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using XtraCharts = DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	/// <summary>
	/// Resolves a data source when asked: a plain source is returned as stored, while an
	/// IChartDataSource (which must also be an IComponent) is located again through the report
	/// model, and its XRPivotGrid is returned.
	/// </summary>
	internal class ChartDataSourceFinder : IItemFinder<object> {
		readonly object dataSource;
		readonly DiagramItemFinder pivotGridDataSourceFinder;
		readonly XtraReportDiagramItem reportDiagramItem;

		public ChartDataSourceFinder(object dataSource, XtraReportDiagramItem reportDiagramItem) {
			this.dataSource = dataSource;
			this.reportDiagramItem = reportDiagramItem;
			if(dataSource is IChartDataSource) {
				pivotGridDataSourceFinder = reportDiagramItem.Factory.GetModel((IComponent)dataSource).GetFinder();
			}
		}

		public object FindItem() {
			return pivotGridDataSourceFinder == null ? dataSource : pivotGridDataSourceFinder.FindItem().GetXRObject<DevExpress.XtraReports.UI.XRPivotGrid>();
		}
	}
	internal sealed class AffectsSeriesDataMemberAction : AffectsDataMembersBase {
		protected override DataSourcePropertyState SetDataSourcePropertyState(DataSourcePropertyState state) {
			var chartDiagramItem = (XRChartDiagramItem)state.Finder.FindItem();
			XtraCharts.SeriesBase template = chartDiagramItem.XRObject.SeriesTemplate;
			// Snapshot of the current members for the returned state; a null series member becomes
			// an empty string, and only the first value data member is kept.
			var dataMembers = new ChartDataMembers(chartDiagramItem.XRObject.SeriesDataMember ?? string.Empty, template.ArgumentDataMember, template.ValueDataMembers[0], template.ColorDataMember,
				template.ToolTipHintDataMember);
			// A chart shown in the chart designer takes its report from the editor's own chart
			// item.
			var report = chartDiagramItem is DesignerXRChartDiagramItem ? ChartDesigner.ChartDesigner.GetEditor(chartDiagramItem).XRChartDiagramItem.Report : chartDiagramItem.Report;
			object oldDataSource = state.DataSourceProperty.GetValue(chartDiagramItem);
			var dataSourceFinder = new ChartDataSourceFinder(oldDataSource, report);
			// Indices are captured before any change so the returned state can put them back.
			IDictionary<DiagramItemFinderPath, IList<int>> map = DiagramItemIndicesHelper.Store(chartDiagramItem);
			state.DataSourceProperty.SetValue(chartDiagramItem, state.DataSourceValue.FindItem());
			XRDiagramItemProperties.SeriesDataMember.SetValue(chartDiagramItem, new BindingData(state.DataSourceValue, ((IChartDataMembers)state.DataMembers).SeriesDataMember));
			template.ArgumentDataMember = state.DataMembers.ArgumentDataMember;
			template.ValueDataMembers[0] = state.DataMembers.ValueDataMember;
			template.ColorDataMember = state.DataMembers.ColorDataMember;
			template.ToolTipHintDataMember = state.DataMembers.ToolTipHindDataMember;
			// Re-applies the indices carried in the incoming state after the new members are set.
			state.Map.Do(m => DiagramItemIndicesHelper.Restore(chartDiagramItem, m));
			return new DataSourcePropertyState(dataSourceFinder, state.Finder, state.DataSourceProperty, dataMembers, map);
		}

		protected override ISeriesDataMembers GetDataMembers(object dataSource) {
			var chartDataSource = dataSource as IChartDataSource;
			// Color and tooltip members have no counterpart in the source and start empty; any
			// other source yields default members.
			if(chartDataSource != null)
				return new ChartDataMembers(chartDataSource.SeriesDataMember, chartDataSource.ArgumentDataMember, chartDataSource.ValueDataMember, string.Empty, string.Empty);
			return new ChartDataMembers();
		}
	}
}
