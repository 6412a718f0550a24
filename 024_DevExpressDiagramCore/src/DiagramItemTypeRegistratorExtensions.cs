/*
 * Checks whether the diagram's root item is registered under the given item kind string.
 */
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core {
	static class DiagramItemTypeRegistratorExtensions {
		public static bool IsRootItemKind(this IDiagramControl diagram, string itemKind) {
			var rootItem = diagram.RootItem();
			return DiagramItemTypeRegistrator.GetItemKind(rootItem) == itemKind;
		}
	}
}
