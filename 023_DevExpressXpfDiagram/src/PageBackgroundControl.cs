/*
 * Declares a control that keeps the diagram passed to its constructor and exposes it as a
 * read-only property.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Themes;

namespace DevExpress.Xpf.Diagram {
	public class PageBackgroundControl : Control<PageBackgroundControl> {
		public DiagramControl Diagram { get; private set; }
		public PageBackgroundControl(DiagramControl diagram) {
			Diagram = diagram;
		}
	}
}
