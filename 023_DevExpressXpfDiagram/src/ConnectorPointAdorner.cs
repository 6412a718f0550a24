/*
 * Marks one point of a connector by index and gives the diagram input system a factory that builds
 * a move-middle-point input element for that connector and index.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Themes;

namespace DevExpress.Xpf.Diagram {
	public class ConnectorPointAdorner : Control<ConnectorPointAdorner> {
		static ConnectorPointAdorner() {
			// PointIndex defaults to -1, so an adorner whose index was never set passes -1 to the
			// factory.
			DependencyPropertyRegistrator<ConnectorPointAdorner>.New()
				.Register(d => d.PointIndex, out PointIndexProperty, -1)
				.Register(d => d.Connector, out ConnectorProperty);
		}
		public static readonly DependencyProperty PointIndexProperty;
		public static readonly DependencyProperty ConnectorProperty;
		public ConnectorPointAdorner() {
			// The lambda reads Connector and PointIndex only when invoked, so values bound after
			// construction are the ones used.
			this.DiagramInput().SetInputElementFactory(() => MoveConnectorPointInputElement.CreateMoveMiddlePointElement(Connector, PointIndex));
		}
		public int PointIndex {
			get { return (int)GetValue(PointIndexProperty); }
			set { SetValue(PointIndexProperty, value); }
		}
		public IDiagramConnector Connector {
			get { return (IDiagramConnector)GetValue(ConnectorProperty); }
			set { SetValue(ConnectorProperty, value); }
		}
	}
}
