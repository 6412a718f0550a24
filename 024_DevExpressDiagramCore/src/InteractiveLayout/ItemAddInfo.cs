/*
 * Carries an item to add, its intended owner and an optional position, where null means no index.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
	public class ItemAddInfo {
		public readonly IDiagramItem Item;
		public readonly IDiagramItem Owner;
		public int? Index;

		public ItemAddInfo(IDiagramItem item, IDiagramItem owner, int? index = null) {
			Item = item;
			Owner = owner;
			Index = index;
		}
	}
}
