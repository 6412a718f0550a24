/*
 * Lets a caller supply WPF styles for diagram items. DXCustomStyleProvider calls its delegate with
 * the item and id, then wraps the returned Style as a core item style through AsItemStyle.
 */
using DevExpress.Diagram.Core;
using System;
using System.Windows;
using S = System.Windows.Shapes;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram.Native;
namespace DevExpress.Xpf.Diagram {
	static class StyleExtensions {
		public static IDiagramItemStyle AsItemStyle(this Style style) {
			return DiagramCallBackItemStyle.CreateCustomStyle(style);
		}
	}
	public sealed class DXCustomStyleProvider : ICustomStyleProvider {
		readonly Func<IDiagramItem, object, Style> getStyle;
		public DXCustomStyleProvider(Func<IDiagramItem, object, Style> getStyle) {
			this.getStyle = getStyle;
		}
		IDiagramItemStyle ICustomStyleProvider.GetStyle(IDiagramItem item, object id) {
			return getStyle(item, id).With(x=>x.AsItemStyle());
		}
	}
}
