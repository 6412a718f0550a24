/*
 * Maps a chart element property of type T to the diagram item that stands for that element.
 * Convert walks up ParentItem from the owner to the nearest XRChartDiagramItem and asks its
 * ItemFactory for the element's item; a null value gives null. ConvertTo for strings applies T's
 * own type converter to the item's XRObject. ConvertBack is not supported.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using System.Windows;
using DevExpress.Data.Browsing.Design;
using DevExpress.Data.Browsing;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.Native.PropertyConverters {
	public class ChartElementConverter<T> : ExpandableObjectConverter, IXRPropertyConverter where T : ChartElement {
		public Type PropertyType {
			get {
				return typeof(T);
			}
		}
		public Type VirtualPropertyType {
			get {
				return typeof(DevExpress.Xpf.Diagram.DiagramItem);
			}
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if(destinationType == typeof(String))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(String)) {
				var diagramItem = value as XRObjectDiagramItem;
				if(diagramItem != null) {
					TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
					// If the value is not an XRObjectDiagramItem, or T's converter cannot produce
					// a string, the call falls through to the base expandable converter.
					if(converter.CanConvertTo(context, destinationType))
						return converter.ConvertTo(diagramItem.XRObject, destinationType);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public object Convert(object value, object owner) {
			if(value == null)
				return null;
			var diagramItem = GetOwner((IDiagramItem)owner);
			return diagramItem.ItemFactory((T)value);
		}
		static XRChartDiagramItem GetOwner(IDiagramItem item){
			// The owner itself is returned when it is already a chart item; otherwise the search
			// repeats on its parent.
			return item as XRChartDiagramItem ?? GetOwner(item.ParentItem());
		}
		public object ConvertBack(object value, object owner) {
			throw new NotSupportedException();
		}
	}
}
