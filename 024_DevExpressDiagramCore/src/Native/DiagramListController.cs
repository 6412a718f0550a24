/*
 * Gives IDiagramList items a new ListLayoutBehavior, created on each GetLayoutTraits call.
 */
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout;

namespace DevExpress.Diagram.Core.Native {
	public class DiagramListController : DiagramItemController {
		public DiagramListController(IDiagramList item)
			: base(item) {
		}
	   /// <summary>
	   /// Hides the base Item with a cast to the list type.
	   /// </summary>
	   public new IDiagramList Item { get { return (IDiagramList)base.Item; } }
		internal override LayoutTraits GetLayoutTraits() {
			return LayoutTraits.Create<IDiagramList>(Item, new ListLayoutBehavior()) ;
		}
	}
}
