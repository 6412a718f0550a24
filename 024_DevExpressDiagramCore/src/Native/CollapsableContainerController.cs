/*
 * Controls a collapsable container, exposing its item as ICollapsableContainer and supplying
 * layout traits backed by CollapsableContainerLayoutBehavior.
 */
namespace DevExpress.Diagram.Core.Native {
    using DevExpress.Diagram.Core.InteractiveLayout;

    public class CollapsableContainerController : DiagramItemController {
        public CollapsableContainerController(ICollapsableContainer item) : base(item) { }
        public new ICollapsableContainer Item => (ICollapsableContainer)base.Item;
        internal override LayoutTraits GetLayoutTraits() {
            // Creates a new behavior on each call; the behavior has no fields, so no state is
            // lost.
            return LayoutTraits.Create(Item, new CollapsableContainerLayoutBehavior());
        }
    }
}
