/*
 * Controller for stack items: it narrows Item to IDiagramStack and builds layout traits from a
 * StackLayoutBehavior whose predicate returns false for every input.
 */
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.InteractiveLayout.Native;

namespace DevExpress.Diagram.Core.Native {
	public class DiagramStackController : DiagramItemController {
		public DiagramStackController(IDiagramStack item)
			: base(item) {
		}
		public new IDiagramStack Item { get { return (IDiagramStack)base.Item; } }
		internal override LayoutTraits GetLayoutTraits() {
			return LayoutTraits.Create(Item, new StackLayoutBehavior(_ => false));
		}
	}
}
