/*
 * A WPF control that lets the user edit the points of one chart series in a templated grid, and
 * records the grid's edits as undoable transactions on the owning diagram. Selecting a
 * series-points node sets the read-only Series property, and its change handler copies that
 * series' points into the Points collection the grid shows. Grid events hooked in OnApplyTemplate
 * turn a committed new row or a changed cell into a state object run through the diagram's
 * UndoManager. Each apply method changes the series, rebuilds Points from it and returns the state
 * that reverses it. Unbound columns read and write point values through an accessor chosen by the
 * series' value scale type, and convert colors between drawing and WPF types.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native {
    public class SeriesPointsEditor : Control {
        public static readonly DependencyProperty SelectedNodeProperty;
        public static readonly DependencyProperty PointsProperty, SeriesProperty;
        static SeriesPointsEditor() {
            // SelectedNode calls OnSelectedNodeChanged when it changes. Points and Series are
            // read-only, so only this class can set them through their keys, and a change to
            // Series calls OnSeriesChanged.
            DependencyPropertyRegistrator<SeriesPointsEditor>.New()
                .Register(d => d.SelectedNode, out SelectedNodeProperty, null, d => d.OnSelectedNodeChanged())
                .RegisterReadOnly(d => d.Points, out PointsPropertyKey, out PointsProperty, null)
                .RegisterReadOnly(d => d.Series, out SeriesPropertyKey, out SeriesProperty, null, d => d.OnSeriesChanged())
                .OverrideDefaultStyleKey();
        }
        public SeriesPointsEditor() {
            // This is the only place Points is assigned, so the grid stays bound to one collection
            // that later code clears and refills.
            Points = new ObservableCollection<SeriesPoint>();
        }
        public ChartElementNodeBase SelectedNode {
            get { return (ChartElementNodeBase)GetValue(SelectedNodeProperty); }
            set { SetValue(SelectedNodeProperty, value); }
        }
        void OnSelectedNodeChanged() {
            // Points is cleared first because a node that is not a SeriesPointsNode leaves Series
            // null, and OnSeriesChanged then returns without refilling.
            Points.Clear();
            // With gives null when the cast fails, so any other node type sets Series to null.
            Series = (SelectedNode as SeriesPointsNode).With(x => x.Component.Owner);
        }

        #region readonly properties

        static readonly DependencyPropertyKey PointsPropertyKey, SeriesPropertyKey;


        public ObservableCollection<SeriesPoint> Points {
            get { return (ObservableCollection<SeriesPoint>)GetValue(PointsProperty); }
            private set { SetValue(PointsPropertyKey, value); }
        }
        public Series Series {
            get { return (Series)GetValue(SeriesProperty); }
            private set { SetValue(SeriesPropertyKey, value); }
        }
        void OnSeriesChanged() {
            if(Series == null) return;
            UpdatePoints(Series.Points);
        }
        #endregion
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The template has to supply a GridControl named PART_GridControl whose View is a
            // TableView, or these casts and the handler hookups fail.
            GridControl gridControl = (GridControl)GetTemplateChild("PART_GridControl");
            TableView view = (TableView)gridControl.View;
            view.RowUpdated += OnRowUpdated;
            view.CellValueChanged += OnCellValueChanged;
            gridControl.CustomUnboundColumnData += OnCustomUnboundColumnData;
        }
        /// <summary>
        /// A DateTime value scale gets the date-time accessor, and every other scale type gets the
        /// numeric one.
        /// </summary>
        IPointValuesAccessor CreatePointValuesAccessor(SeriesPoint point, ScaleType scaleType) {
            if(scaleType == ScaleType.DateTime)
                return new DateTimePointValuesAccessor(point);
            return new NumericPointValuesAccessor(point);
        }
        /// <summary>
        /// Points is rebuilt in the series' own order, so a row's position in Points matches its
        /// index in the series' Points collection.
        /// </summary>
        void UpdatePoints(SeriesPointCollection points) {
            Points.Clear();
            foreach(SeriesPoint point in points) {
                Points.Add(point);
            }
        }
        #region undo/redo
        /// <summary>
        /// Item is a factory, so the point to insert is produced only when the step runs. Owner
        /// finds the series' diagram item, and Index is where the point goes.
        /// </summary>
        class AddItemState<T> {
            public AddItemState(Func<T> item, DiagramItemFinder owner, int index) {
                Item = item;
                Owner = owner;
                Index = index;
            }
            internal readonly Func<T> Item;
            internal readonly DiagramItemFinder Owner;
            internal readonly int Index;
        }
        class RemoveItemState<T> {
            public RemoveItemState(DiagramItemFinder owner, int index) {
                Owner = owner;
                Index = index;
            }
            internal readonly DiagramItemFinder Owner;
            internal readonly int Index;
        }
        /// <summary>
        /// Finders are stored instead of direct references, so each undo or redo finds the series
        /// and the point again at the time it runs.
        /// </summary>
        class SetPointValueStateCore {
            readonly DiagramItemFinder seriesFinder;
            readonly IItemFinder<SeriesPoint> seriesPointFinder;
            readonly object oldValue, newValue;
            public SetPointValueStateCore(DiagramItemFinder seriesFinder, IItemFinder<SeriesPoint> seriesPointFinder, object oldValue, object newValue) {
                this.seriesFinder = seriesFinder;
                this.seriesPointFinder = seriesPointFinder;
                this.oldValue = oldValue;
                this.newValue = newValue;
            }
            public DiagramItemFinder SeriesFinder { get { return seriesFinder; } }
            public IItemFinder<SeriesPoint> SeriesPointFinder { get { return seriesPointFinder; } }
            public object OldValue { get { return oldValue; } }
            public object NewValue { get { return newValue; } }
        }
        class SetPointValueState : SetPointValueStateCore {
            readonly string propertyName;
            public SetPointValueState(DiagramItemFinder seriesFinder, IItemFinder<SeriesPoint> seriesPointFinder, string propertyName, object oldValue, object newValue)
                : base(seriesFinder, seriesPointFinder, oldValue, newValue) {
                this.propertyName = propertyName;
            }
            public string PropertyName { get { return propertyName; } }
        }
        /// <summary>
        /// ValueIndex picks which of the point's values the accessor reads or writes.
        /// </summary>
        class SetPointDynamicValueState : SetPointValueStateCore {
            readonly int valueIndex;
            public SetPointDynamicValueState(DiagramItemFinder seriesFinder, IItemFinder<SeriesPoint> seriesPointFinder, int valueIndex, object oldValue, object newValue) : base(seriesFinder, seriesPointFinder, oldValue, newValue) {
                this.valueIndex = valueIndex;
            }
            public int ValueIndex { get { return valueIndex; } }
        }
        /// <summary>
        /// The point is found by position: the series finder gives the diagram item, its XRObject
        /// is cast to Series, and Points[index] is returned. The index is fixed when the finder is
        /// created.
        /// </summary>
        sealed class SeriesPointFinder : IItemFinder<SeriesPoint> {
            readonly DiagramItemFinder seriesFinder;
            readonly int seriesPointIndex;
            public SeriesPointFinder(DiagramItemFinder seriesFinder, int seriesPointIndex) {
                this.seriesFinder = seriesFinder;
                this.seriesPointIndex = seriesPointIndex;
            }
            SeriesPoint IItemFinder<SeriesPoint>.FindItem() {
                var item = (XRChartElementDiagramItem)seriesFinder.FindItem();
                var series = (Series)item.XRObject;
                return series.Points[seriesPointIndex];
            }
        }

        /// <summary>
        /// Inserts the point, rebuilds Points, and returns a remove state at the same index. For
        /// example, inserting at index 3 of a five-point series makes it the fourth point, and undo
        /// removes index 3 again.
        /// </summary>
        SeriesPointsEditor.RemoveItemState<SeriesPoint> AddItem(AddItemState<SeriesPoint> state) {
            SeriesPoint item = state.Item();
            var seriesItem = (ChartDesignerSeriesDiagramItem)state.Owner.FindItem();
            seriesItem.XRObject.Points.Insert(state.Index, item);
            UpdatePoints(seriesItem.XRObject.Points);
            return new RemoveItemState<SeriesPoint>(state.Owner, state.Index);
        }
        
        SeriesPointsEditor.AddItemState<SeriesPoint> RemoveItem(RemoveItemState<SeriesPoint> state) {
            var seriesItem = (ChartDesignerSeriesDiagramItem)state.Owner.FindItem();
            // The point is cloned before removal so that the returned AddItemState can put an
            // equal copy back at the same index on undo.
            SeriesPoint oldItem = (SeriesPoint)seriesItem.XRObject.Points[state.Index].Clone();
            seriesItem.XRObject.Points.RemoveAt(state.Index);
            UpdatePoints(seriesItem.XRObject.Points);
            return new AddItemState<SeriesPoint>(() => oldItem, state.Owner, state.Index);
        }
        
        SetPointDynamicValueState SetPointDynamicValue(SetPointDynamicValueState state) {
            SeriesPoint seriesPoint = state.SeriesPointFinder.FindItem();
            var xrSeries = (XRChartElementDiagramItem)state.SeriesFinder.FindItem();
            Series series = (Series)xrSeries.XRObject;
            // A null or empty-string value marks the point empty instead of writing a value. Any
            // other value is written through the scale-type accessor at ValueIndex.
            if(state.NewValue == null || state.NewValue.Equals(string.Empty)) {
                seriesPoint.IsEmpty = true;
            } else {
                IPointValuesAccessor valueAccessor = CreatePointValuesAccessor(seriesPoint, series.ValueScaleType);
                valueAccessor[state.ValueIndex] = state.NewValue;
            }
            UpdatePoints(series.Points);
            // The returned state has old and new values swapped, so this one method serves as both
            // undo and redo.
            return new SetPointDynamicValueState(state.SeriesFinder, state.SeriesPointFinder, state.ValueIndex, state.NewValue, state.OldValue);
        }

        SetPointValueState SetPointValue(SetPointValueState state) {
            // The SeriesPoint property is looked up by name through TypeDescriptor and wrapped,
            // then NewValue is written to the point the finder resolves.
            var accessor = XRProxyPropertyDescriptor.Create<SeriesPoint>(TypeDescriptor.GetProperties(typeof(SeriesPoint))[state.PropertyName], x => (object)x);
            accessor.SetValue(state.SeriesPointFinder.FindItem(), state.NewValue);
            var xrSeries = (XRChartElementDiagramItem)state.SeriesFinder.FindItem();
            Series series = (Series)xrSeries.XRObject;
            UpdatePoints(series.Points);
            return new SetPointValueState(state.SeriesFinder, state.SeriesPointFinder, state.PropertyName, state.NewValue, state.OldValue);
        }

        void OnRowUpdated(object sender, RowEventArgs e) {
            // Only a commit of the grid's new-item row is handled here. That row is taken to be
            // the last entry in Points, and it is cloned.
            if(e.RowHandle == GridControl.NewItemRowHandle) {
                var seriesItem = (ChartDesignerSeriesDiagramItem)SelectedNode.Parent.GetDiagramItem(null);
                var diagram = seriesItem.GetDiagram();
                diagram.UndoManager.Execute(transaction => {
                    SeriesPoint point = (SeriesPoint)Points[Points.Count - 1].Clone();
                    // A point with no argument gets the argument "0".
                    if(string.IsNullOrEmpty(point.Argument))
                        point.Argument = "0";
                    // The index is the series' current point count, so the point is appended. For
                    // example, with 4 points it goes in at index 4.
                    transaction.Execute(new AddItemState<SeriesPoint>(() => point, seriesItem.GetFinder(), seriesItem.XRObject.Points.Count),
                        AddItem, RemoveItem);
                }, true);
            }
        }

        void OnCellValueChanged(object sender, CellValueChangedEventArgs e) {
            // Edits in the new-item row are skipped here, because that row is added as a whole in
            // OnRowUpdated.
            if(e.RowHandle == GridControl.NewItemRowHandle) return;
            var seriesItem = (ChartDesignerSeriesDiagramItem)SelectedNode.Parent.GetDiagramItem(null);
            var seriesPoint = (SeriesPoint)e.Row;
            var diagram = seriesItem.GetDiagram();
            diagram.UndoManager.Execute(transaction => {
                // The point's index is looked up with IndexOf in the series' Points when each
                // state is built.
                Func<SeriesPoint, SeriesPointFinder> findSeriesPoint = x => new SeriesPointFinder(seriesItem.GetFinder(), seriesItem.XRObject.Points.IndexOf(x));
                string fieldName = e.Column.FieldName;
                // Unbound columns other than UnboundColor hold point values and keep their value
                // index in Tag. The color column maps to the SeriesPoint Color property, and bound
                // columns use FieldName as the property name.
                if(e.Column.IsUnbound && fieldName != "UnboundColor") {
                    var tag = (int)e.Column.Tag;
                    var state = new SetPointDynamicValueState(seriesItem.GetFinder(), findSeriesPoint(seriesPoint), 
                        tag, e.OldValue, e.Value);
                    transaction.Execute(state, SetPointDynamicValue, SetPointDynamicValue);
                } else {
                    if(fieldName == "UnboundColor")
                        fieldName = "Color";
                    transaction.Execute(new SetPointValueState(seriesItem.GetFinder(), findSeriesPoint(seriesPoint), fieldName, e.OldValue, e.Value),
                        SetPointValue, SetPointValue);
                }
            }, true);
        }

        /// <summary>
        /// Supplies and stores data for the grid's unbound columns. The row is taken from the list
        /// index, and e.IsGetData or e.IsSetData decides the direction.
        /// </summary>
        void OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e) {
            GridControl grid = (GridControl)sender;
            SeriesPoint seriesPoint = (SeriesPoint)grid.GetRowByListIndex(e.ListSourceRowIndex);
            if(e.Column.FieldName == "UnboundColor") {
                if(e.IsGetData) {
                    Color color = seriesPoint.Color;
                    // The point's drawing color is turned into a WPF color with the same alpha,
                    // red, green and blue values, and the set branch converts back.
                    e.Value = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
                } else if(e.IsSetData) {
                    System.Windows.Media.Color color = (System.Windows.Media.Color)e.Value;
                    seriesPoint.Color = Color.FromArgb(color.A, color.R, color.G, color.B);
                }
            } else {
                IPointValuesAccessor valueAccessor = CreatePointValuesAccessor(seriesPoint, Series.ValueScaleType);
                var tag = (int)e.Column.Tag;
                if(e.IsGetData) {
                    // An empty point shows an empty string in every value column.
                    e.Value = seriesPoint.IsEmpty ? string.Empty : valueAccessor[tag];
                } else if(e.IsSetData) {
                    // This follows the same rule as SetPointDynamicValue: a null or empty string
                    // marks the point empty.
                    if(e.Value == null || e.Value.Equals(string.Empty))
                        seriesPoint.IsEmpty = true;
                    else
                        valueAccessor[tag] = e.Value;
                }
            }
        }
        #endregion
    }
}
