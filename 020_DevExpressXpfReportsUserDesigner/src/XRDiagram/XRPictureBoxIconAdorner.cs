/*
 * Differs from XRAdorner only by its own default style key, so it can get a separate template
 * while keeping the same DiagramItem and flags.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using System.Windows.Controls;
using System.Windows;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public class XRPictureBoxIconAdorner : XRAdorner {
		static XRPictureBoxIconAdorner() {
			var dependencyPropertyRegistrator = DependencyPropertyRegistrator<XRPictureBoxIconAdorner>.New();
			dependencyPropertyRegistrator.OverrideDefaultStyleKey();
		}
		public XRPictureBoxIconAdorner(DiagramItem item) : base(item) { }
	}
}
