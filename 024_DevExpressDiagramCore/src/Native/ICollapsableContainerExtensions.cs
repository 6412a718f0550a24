/*
 * Returns a collapsable container's single child: its only nested item, or null when it has none.
 * SingleOrDefault throws InvalidOperationException if there is more than one.
 */
namespace DevExpress.Diagram.Core.Native {
    using System.Linq;
    using DevExpress.Diagram.Core.Layout.Native;
    using DevExpress.Internal;
    using DevExpress.Utils;

    static class ICollapsableContainerExtensions {
        public static IDiagramItem Child(this ICollapsableContainer container) {
            return container.NestedItems.SingleOrDefault();
        }
    }
}
