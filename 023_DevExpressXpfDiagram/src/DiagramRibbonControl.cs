/*
 * Skips InitializeComponent in the constructor in design mode and runs it from OnApplyTemplate
 * instead.
 */
using System.Windows.Markup;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Diagram {
	public partial class DiagramRibbonControl : RibbonControl {
		public DiagramRibbonControl() {
			if(!this.IsInDesignMode())
				InitializeComponent();
		}
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			if(this.IsInDesignMode())
				InitializeComponent();
		}
	}
}
