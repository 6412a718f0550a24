/*
 * Measure info for list layouts, recording the invalidated sides of bounded cells.
 */
namespace DevExpress.Diagram.Core.InteractiveLayout {
	public sealed class ListMeasureInfo : IMeasureInfo {
		public readonly Sides BoundedCellsInvalidatedSides;

		public ListMeasureInfo(Sides boundedCellsInvalidatedSides) {
			BoundedCellsInvalidatedSides = boundedCellsInvalidatedSides;
		}
	}
}
