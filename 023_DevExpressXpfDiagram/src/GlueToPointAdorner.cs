/*
 * Declares a control type with no members beyond those inherited from its generic base.
 */
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Themes;

namespace DevExpress.Xpf.Diagram {
	public class GlueToPointAdorner : Control<GlueToPointAdorner> {
		public GlueToPointAdorner() {
		}
	}
}
