/*
 * A templated control that adorns one DiagramItem, which it holds in a dependency property.
 * ShowBorders and ShowBindingIcon are read on each access from the item's values held by
 * XRDiagramItemBase.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using System.Windows.Controls;
using System.Windows;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public class XRAdorner : Control {
		public static readonly DependencyProperty DiagramItemProperty;

		static XRAdorner() {
			var dependencyPropertyRegistrator = DependencyPropertyRegistrator<XRAdorner>.New();
			dependencyPropertyRegistrator.Register(d => d.DiagramItem, out DiagramItemProperty, defaultValue: null);
			// Makes the control look up a default style keyed by its own type.
			dependencyPropertyRegistrator.OverrideDefaultStyleKey();
		}
		public XRAdorner(DiagramItem item) {
			// Asks the adorner layer to round this adorner's bounds.
			AdornerLayer.SetForceBoundsRounding(this, true);
			DiagramItem = item;
		}

		public DiagramItem DiagramItem {
			get { return (DiagramItem)GetValue(DiagramItemProperty); }
			set { SetValue(DiagramItemProperty, value); }
		}

		public bool ShowBorders {
			// The current DiagramItem, which may be null, is passed to GetShowBorders.
			get { return XRDiagramItemBase.GetShowBorders(DiagramItem); }
		}

		public bool ShowBindingIcon {
			get { return XRDiagramItemBase.GetShowBindingIcon(DiagramItem); }
		}
	}
}
