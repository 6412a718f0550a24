/*
 * Exposes a chart data property of an XRChartDiagramItem by proxying its XRObject, passing values
 * through Convert on read and ConvertBack on write. A write also rebuilds the diagram items that
 * mirror the chart's auto-created series and its diagram. First the series collection is blocked
 * and notifications are turned off, and items for the current auto-created series are removed.
 * Then the value is assigned and the diagram item is swapped if the diagram object changed.
 * Finally items for the new auto-created series are added and the collection is unblocked and
 * reset. ChartDataSourcePropertyDescriptor passes values through unchanged in both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static DevExpress.Diagram.Core.Native.ProxyPropertyDescriptor;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	abstract class ChartDataPropertyDescriptor : ProxyPropertyDescriptorCore<XRChartDiagramItem> {
		public ChartDataPropertyDescriptor(PropertyDescriptor descriptor)
			: base(descriptor, x => x.XRObject) {
		}
		public override object GetValue(object component) {
			return Convert(component, base.GetValue(component));
		}
		public override void SetValue(object component, object value) {
			var chartDiagramItem = (XRChartDiagramItem)component;
			var seriesCollection = chartDiagramItem.Elements;
			var newSeriesCollection = (ICollectionWithStorage)seriesCollection;
			// The auto-created series are captured before the assignment, because the new value
			// can replace them and their old items must still be found and removed.
			var diagramSeriesList = chartDiagramItem.XRObject.Series.Cast<Series>().Where(x => x.IsAutoCreated).ToList();
			chartDiagramItem.SeriesCollection.IsBlocked = true;
			newSeriesCollection.AllowNotifications = false;
			foreach(var diagramSeries in diagramSeriesList) {
				chartDiagramItem.Items.Remove(chartDiagramItem.ItemFactory(diagramSeries));
			}
			var prevDiagram = chartDiagramItem.XRObject.Diagram;
			base.SetValue(component, ConvertBack(component, value));
			chartDiagramItem.XRObject.EndInit(); 
			var currentDiagram = chartDiagramItem.XRObject.Diagram;
			// The diagram item is swapped only when the chart holds a different diagram object.
			// The old item is removed while the freezer uses a fake diagram, and a new item is
			// inserted at the end of Elements after freezing. A null new diagram leaves no diagram
			// item.
			if(!ReferenceEquals(currentDiagram, prevDiagram)) {
				var freezer = chartDiagramItem.DiagramFreezer;
				freezer.UseFakeDiagram = true;
				prevDiagram.Do(x => chartDiagramItem.Items.Remove(chartDiagramItem.ItemFactory(x)));
				freezer.UseFakeDiagram = false;
				if(currentDiagram != null) {
					freezer.Freeze();
					chartDiagramItem.Items.Insert(chartDiagramItem.Elements.Count, chartDiagramItem.ItemFactory(currentDiagram));
				}
			}
			// The series are walked after EndInit, so items are created for whatever series are
			// auto-created once the new value has taken effect.
			for(int i = 0; i < chartDiagramItem.XRObject.Series.Count; i++) {
				var series = chartDiagramItem.XRObject.Series[i];
				if(series.IsAutoCreated) {
					chartDiagramItem.Items.Add(chartDiagramItem.ItemFactory(series));
				}
			}
			// Blocking and notifications are restored only after every removal and addition, and
			// Reset is called once at the end.
			chartDiagramItem.SeriesCollection.IsBlocked = false;
			newSeriesCollection.AllowNotifications = true;
			newSeriesCollection.Reset();
		}
		protected abstract object Convert(object component, object value);
		protected abstract object ConvertBack(object component, object value);
	}
	class ChartDataSourcePropertyDescriptor : ChartDataPropertyDescriptor {
		public ChartDataSourcePropertyDescriptor(PropertyDescriptor descriptor)
			: base(descriptor) {
		}
		protected override object Convert(object component, object value) {
			return value;
		}
		protected override object ConvertBack(object component, object value) {
			return value;
		}
	}
}
