/*
 * Arrange hint for list layouts, carrying the invalidated sides of bounded cells.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
	public sealed class ListArrangeHint : IArrangeHint {
		public readonly Sides BoundedCellsInvalidatedSides;

		public ListArrangeHint(Sides boundedCellsInvalidatedSides) {
			BoundedCellsInvalidatedSides = boundedCellsInvalidatedSides;
		}
	}
}
