/*
 * Changes a chart series' or chart's data source as an undoable transaction step that also resets
 * the series' data members. For each selected component, SetDataSourceProperty builds a
 * DataSourcePropertyState and runs it through the transaction, using SetDataSourcePropertyState as
 * both the do and the undo action. Each call applies the state it receives and returns a new state
 * describing what it replaced: the old data source, the old data members and a stored map.
 * Applying that returned state later puts the series back. Resetting the property bypasses this
 * logic and uses the generic multi-item reset.
 */
using System;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
    sealed class AffectsDataMembersAction : AffectsDataMembersBase {
        protected override ISeriesDataMembers GetDataMembers(object dataSource) {
            // Built with no arguments, this value becomes the data members assigned to the series
            // when a new data source is set.
            return new SeriesDataMembers();
        }
        protected override DataSourcePropertyState SetDataSourcePropertyState(DataSourcePropertyState state) {
            // The finder resolves the item again on each call, so redo and undo work even if the
            // diagram item instance has changed.
            var seriesDiagramItem = (ChartSeriesBaseDiagramItem)state.Finder.FindItem();
            var series = seriesDiagramItem.XRObject;
            // Captures the current members before they are overwritten; only the first value data
            // member is saved and restored.
            var dataMembers = new SeriesDataMembers(series.ArgumentDataMember, series.ValueDataMembers[0], series.ColorDataMember, series.ToolTipHintDataMember);
            var chart = (XRChartDiagramItem)seriesDiagramItem.ParentItem();
            // Inside the chart designer, the report comes from the chart item of the designer's
            // editor rather than from the chart itself.
            var report = (chart is DesignerXRChartDiagramItem) ? ChartDesigner.ChartDesigner.GetEditor(chart).XRChartDiagramItem.Report : chart.Report;
            var oldDataSource = state.DataSourceProperty.GetValue(seriesDiagramItem);
            var dataSourceFinder = new ChartDataSourceFinder(oldDataSource, report);
            // Stores the item's state before the data source changes, so that the inverse state
            // can bring it back on undo.
            var map = seriesDiagramItem.Store();
            state.DataSourceProperty.SetValue(seriesDiagramItem, (object)state.DataSourceValue.FindItem());
            series.ArgumentDataMember = state.DataMembers.ArgumentDataMember;
            series.ValueDataMembers[0] = state.DataMembers.ValueDataMember;
            series.ColorDataMember = state.DataMembers.ColorDataMember;
            series.ToolTipHintDataMember = state.DataMembers.ToolTipHindDataMember;
            // On the first application Map is null and nothing is restored; the states returned
            // from later calls carry the map stored earlier.
            state.Map.Do(seriesDiagramItem.Restore);
            // The returned state is the inverse: applying it restores the old data source, the old
            // members and the stored map.
            return new DataSourcePropertyState(dataSourceFinder, state.Finder, state.DataSourceProperty, dataMembers, map);
        }
    }
    abstract class AffectsDataMembersBase : ICustomAction {
        void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, DevExpress.Utils.ITransaction rootTransaction, bool allowMerge, System.Collections.Generic.IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, System.Collections.Generic.IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, (transaction) => {
                var i = 0;
                // Values are paired by position with components, so there must be at least as many
                // values as components, or indexing fails.
                var valuesArray = values.ToArray();
                foreach (var item in components) {
                    var component = (IDiagramItem)item;
                    SetDataSourceProperty(transaction, component, property, valuesArray[i++]);
                }
            });
        }
        internal void SetDataSourceProperty(DevExpress.Utils.ITransaction transaction, IDiagramItem component, System.ComponentModel.PropertyDescriptor property, object dataSourceValue) {
            var dataMembers = GetDataMembers(dataSourceValue);
            var chart = GetChartDiagramItem(component);
            var report = (chart is DesignerXRChartDiagramItem) ? ChartDesigner.ChartDesigner.GetEditor(chart).XRChartDiagramItem.Report : chart.Report;
            var dataSourceValueFinder = new ChartDataSourceFinder(dataSourceValue, report);
            var state = new DataSourcePropertyState(dataSourceValueFinder, component.GetFinder(), property, dataMembers, null);
            // The same method is passed as both the do and the undo action because each call
            // returns its own inverse state.
            transaction.Execute(state, SetDataSourcePropertyState, SetDataSourcePropertyState);
        }
        private static XRChartDiagramItem GetChartDiagramItem(IDiagramItem component) {
            // Accepts either the chart itself or a series whose parent item is the chart; any
            // other component fails the cast.
            return (component as XRChartDiagramItem) ?? (XRChartDiagramItem)((ChartSeriesBaseDiagramItem)component).ParentItem();
        }
        protected abstract DataSourcePropertyState SetDataSourcePropertyState(DataSourcePropertyState state);
        void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, DevExpress.Utils.ITransaction rootTransaction, bool allowMerge, System.Collections.Generic.IEnumerable<TRoot> components, System.ComponentModel.PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent) {
            SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, (transaction) => {
                PropertyActions.ResetMultipleItemsPropertyValues(transaction, components, property, getFinder, getComponent);
            });
        }
        protected abstract ISeriesDataMembers GetDataMembers(object dataSource);
    }
    /// <summary>
    /// Read-only snapshot passed between the do and undo steps; Map is null only in the first state
    /// of a transaction.
    /// </summary>
    class DataSourcePropertyState {
        public readonly ChartDataSourceFinder DataSourceValue;
        public readonly System.ComponentModel.PropertyDescriptor DataSourceProperty;
        public readonly DiagramItemFinder Finder;
        public readonly ISeriesDataMembers DataMembers;
        public readonly System.Collections.Generic.IDictionary<DiagramItemFinderPath, System.Collections.Generic.IList<int>> Map;
        public DataSourcePropertyState(ChartDataSourceFinder dataSourceValue, DiagramItemFinder finder,
            System.ComponentModel.PropertyDescriptor dataSourceProperty, ISeriesDataMembers dataMembers,
            System.Collections.Generic.IDictionary<DiagramItemFinderPath, System.Collections.Generic.IList<int>> map) {
            DataSourceValue = dataSourceValue;
            Finder = finder;
            DataSourceProperty = dataSourceProperty;
            DataMembers = dataMembers;
            Map = map;
        }
    }
}
