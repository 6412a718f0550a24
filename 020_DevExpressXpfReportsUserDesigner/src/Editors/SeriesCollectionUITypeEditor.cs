/*
 * Edits the series of a chart. Series are added after a view-type dialog, and they can also be
 * copied, reordered and removed, while the points of the selected series are edited alongside
 * them. Whenever series change, the chart's Diagram element in the edited collection is kept in
 * step: it is removed and added again from the chart's current Diagram when the visible series
 * count reaches or leaves one, or when the Diagram object changes. Point edits go through one
 * DiagramCollectionEditor per series, held in a map. When the editor closes, all of these are
 * committed or all rolled back together, according to ShouldCommitChanges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Charts.Native;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public class SeriesCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ChartSeriesDiagramItem> {
        /// <summary>
        /// Set by the service-template registration; runs an action against the dialog service
        /// built from SeriesViewTypeEditorTemplate.
        /// </summary>
        static readonly Action<SeriesCollectionUITypeEditor, Action<IDialogService>> seriesViewTypeEditorAccessor;
        public static readonly DependencyProperty SeriesViewTypeEditorTemplateProperty;
        public static readonly DependencyProperty PointsProperty;
        static readonly DependencyPropertyKey PointsPropertyKey;

        /// <summary>
        /// Keyed by the series selection model. An entry is created on the first AddPoint for that
        /// series and then reused until closing.
        /// </summary>
        Dictionary<IMultiModel, DiagramCollectionEditor<SeriesPointCollection, ISeriesPoint>> seriesToPointCollectionMap = new Dictionary<IMultiModel, DiagramCollectionEditor<SeriesPointCollection, ISeriesPoint>>();
        /// <summary>
        /// Backing cache for the XRChartDiagramItem property.
        /// </summary>
        XRChartDiagramItem xrChartDiagramItem;
        private readonly ICommand copySeriesCommand;
        private readonly ICommand addPointCommand;
        static SeriesCollectionUITypeEditor() {
            var registrator = DependencyPropertyRegistrator<SeriesCollectionUITypeEditor>.New();
            registrator
                .RegisterServiceTemplateProperty<SeriesCollectionUITypeEditor, IDialogService>(d => d.SeriesViewTypeEditorTemplate, out SeriesViewTypeEditorTemplateProperty, out seriesViewTypeEditorAccessor, null)
                .RegisterReadOnly(d => d.Points, out PointsPropertyKey, out PointsProperty, null, null)
                .OverrideDefaultStyleKey();
        }
        public SeriesCollectionUITypeEditor() {
            // Copying needs a selection; adding a point is also gated by CanAddPoint.
            copySeriesCommand = DelegateCommandFactory.Create(CopySeries, () => SelectedItem != null);
            addPointCommand = DelegateCommandFactory.Create(AddPoint, CanAddPoint);
        }

        XRChartDiagramItem XRChartDiagramItem {
            // Resolved from EditValue on first use and cached, so later changes to EditValue do
            // not refresh it.
            get { return xrChartDiagramItem ?? (xrChartDiagramItem = GetOwnerByType<XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue))); }
        }
        public ICommand CopySeriesCommand {
            get { return copySeriesCommand; }
        }
        public ICommand AddPointCommand {
            get { return addPointCommand; }
        }
        public ObservableCollection<SelectionModel<ISeriesPoint>> Points {
            get { return (ObservableCollection<SelectionModel<ISeriesPoint>>)GetValue(PointsProperty); }
            private set { SetValue(PointsPropertyKey, value); }
        }
        protected void DoWithSeriesViewTypeEditor(Action<IDialogService> action) { seriesViewTypeEditorAccessor(this, action); }
        public DataTemplate SeriesViewTypeEditorTemplate {
            get { return (DataTemplate)GetValue(SeriesViewTypeEditorTemplateProperty); }
            set { SetValue(SeriesViewTypeEditorTemplateProperty, value); }
        }
        public override Predicate<IMultiModel> IsEditorItem {
            get {
                return item => {
                    var series = SelectionModelHelper<IDiagramItem, Diagram.DiagramItem>.GetUnderlyingItem(item) as ChartSeriesDiagramItem;
                    // When the item is not a ChartSeriesDiagramItem, series is null and the
                    // fallback gives false. Otherwise only series that are not auto-created are
                    // listed.
                    return series.Return(x => !x.XRObject.IsAutoCreated, () => false);
                };
            }
        }
        protected override void MoveItems(bool moveDown) {
            // Each selected item is not moved directly. It is removed, and a clone of its Series
            // is inserted at the next index. The Diagram element is then rebuilt from the chart's
            // Diagram, and the clone is selected.
            controller.DoWithEditorItems(x => {
                int nextIndex = controller.GeNextEditorItemIndex(x, moveDown);
                var model = ((EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, IList<Diagram.DiagramItem>, Diagram.DiagramItem>)(EditableCollectionModel));
                var item = (XRChartElementDiagramItem)model.RemoveAt(x);
                var itemClone = XRChartDiagramItem.ItemFactory((Series)item.XRObject.Clone());
                model.Insert(nextIndex, itemClone);
                RemoveDiagram();
                controller.Add(XRChartDiagramItem.ItemFactory(XRChartDiagramItem.XRObject.Diagram));
                SetSelected(model.ElementAt(nextIndex));
            }, ItemIsSelected, false, true);
        }
        protected override void AddItem(object item) {
            // If the dialog service never runs the action, result stays None and nothing is added.
            MessageResult result = MessageResult.None;
            var viewModel = new SeriesViewTypeViewModel(SeriesViewFactory.DefaultViewType);
            DoWithSeriesViewTypeEditor(dialog => result = dialog.ShowDialog(MessageButton.OKCancel, "Choose Series View", viewModel));
            if (result != MessageResult.OK)
                return;
            var series = new Series(GetDisplayPropertyName("Series "), viewModel.ViewType);
            base.AddItem(XRChartDiagramItem.ItemFactory(series));
            // The count is read after base.AddItem. The Diagram element is added only when exactly
            // one series is visible and it is the new one; for example, 0 visible before plus a
            // visible new series gives 1.
            if (XRChartDiagramItem.XRObject.Series.Count(x => x.Visible) == 1 && series.Visible)
                controller.Add(XRChartDiagramItem.ItemFactory(XRChartDiagramItem.XRObject.Diagram));
        }
        protected override void RemoveItem() {
            var item = ((ChartSeriesDiagramItem)SelectedItem.GetUnderlyingItem()).XRObject;
            // This mirrors AddItem: removing the only visible series first removes the Diagram
            // element.
            if (XRChartDiagramItem.XRObject.Series.Count(x => x.Visible) == 1 && item.Visible)
                RemoveDiagram();
            base.RemoveItem();
            // After the removal, a Diagram element that no longer refers to the chart's current
            // Diagram object is replaced by a fresh item for that object.
            var diagramElement = XRChartDiagramItem.Items.Cast<XRChartElementDiagramItem>().FirstOrDefault(x => x.XRObject is DevExpress.XtraCharts.Diagram);
            if (diagramElement != null && (object)XRChartDiagramItem.XRObject.Diagram != diagramElement.XRObject) {
                RemoveDiagram();
                controller.Add(XRChartDiagramItem.ItemFactory(XRChartDiagramItem.XRObject.Diagram));
            }
        }
        public override object CreateItem() {
            // New series are created only through AddItem, which asks for a view type first.
            throw new NotSupportedException();
        }
        protected override void OnSelectedItemChanged() {
            base.OnSelectedItemChanged();
            // A new collection is built on every selection change, and it stays empty when nothing
            // is selected.
            Points = new ObservableCollection<SelectionModel<ISeriesPoint>>();
            if (SelectedItem != null)
                foreach (SelectionModel<ISeriesPoint> item in GetPointsCollectionModel(SelectedItem))
                    Points.Add(item);
        }
        protected override void OnClosing() {
            base.OnClosing();
            if (ShouldCommitChanges)
                foreach (var editor in seriesToPointCollectionMap.Values)
                    editor.Commit();
            else
                foreach (var editor in seriesToPointCollectionMap.Values)
                    editor.Rollback();
        }
        void CopySeries() {
            var series = SelectionModelHelper<IDiagramItem, Diagram.DiagramItem>.GetUnderlyingItem(SelectedItem).GetXRObject<Series>();
            var clonedSeries = (Series)series.Clone();
            // The clone gets a fresh display name. It is added at the end of the collection, and
            // the last editor item is then selected.
            clonedSeries.Name = GetDisplayPropertyName("Series ");
            controller.Add(XRChartDiagramItem.ItemFactory(clonedSeries));
            SetSelected(controller.GetCollectionEditorItems().Last());
        }
        bool CanAddPoint() {
            if (SelectedItem == null)
                return false;
            var series = SelectionModelHelper<IDiagramItem, Diagram.DiagramItem>.GetUnderlyingItem(SelectedItem).GetXRObject<Series>();
            // Points can be added only when the series' point list, viewed as an IBindingList,
            // allows new items.
            return ((IBindingList)series.Points).AllowNew;
        }
        void AddPoint() {
            var pointsCollectionModel = GetPointsCollectionModel(SelectedItem);
            var propertiesProvider = ((PropertiesProvider<IDiagramItem, SeriesPointCollection>)((IMultiModel)pointsCollectionModel).PropertiesProvider);
            object pointsModel = ((SelectionModel<Diagram.DiagramItem>)SelectedItem).GetPropertyValueCore<Series, SeriesPointCollection>(x => x.Points);
            IBindingList points = SelectionModelHelper<IDiagramItem, SeriesPointCollection>.GetUnderlyingItem((IMultiModel)pointsModel);
            // AddNew builds a correctly typed point, which is removed again right away. The point
            // enters the collection only through the editor model at the end of this method.
            var point = (SeriesPoint)points.AddNew();
            points.RemoveAt(points.Count - 1);

            // Wraps the new point in a selection model that shares the series' provider
            // components, so it can be shown in Points.
            IMultiModel multiModel = MultiPropertyHelper.CreateMultimodel<IDiagramItem, ISeriesPoint>(
                propertiesProvider.MainComponent, propertiesProvider.Components,
                propertiesProvider.Context.ChangeType<ISeriesPoint>(x => point));
            Points.Add((SelectionModel<ISeriesPoint>)multiModel);
            var editor = seriesToPointCollectionMap.GetOrAdd(SelectedItem, () => DiagramCollectionEditorHelper.BeginEdit<SeriesPointCollection, ISeriesPoint>(pointsCollectionModel, null));
            editor.Model.Add(point);
        }
        CollectionModel<IDiagramItem, SeriesPointCollection, ISeriesPoint> GetPointsCollectionModel(IMultiModel series) {
            return (CollectionModel<IDiagramItem, SeriesPointCollection, ISeriesPoint>)((SelectionModel<Diagram.DiagramItem>)series).GetPropertyValueCore<Series, SeriesPointCollection>(x => x.Points);
        }
        void RemoveDiagram() {
            var list = (IList<IMultiModel>)EditableCollectionModel;
            // Walks from the end, so removing index i leaves the indices still to be visited
            // unchanged.
            for (var i = list.Count - 1; i >= 0; i--) {
                IXRDiagramItem model = list[i].GetUnderlyingItem();
                var element = model.XRObject;
                if (element is DevExpress.XtraCharts.Diagram)
                    controller.RemoveAt(i);
            }
        }
    }
}
