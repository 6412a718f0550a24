/*
 * Swaps an edge's From and To; the third argument is always 1.
 */
namespace DevExpress.Diagram.Core.Layout.Native {
	static class EdgeExtensions {
		public static Edge<T> Reverse<T>(this Edge<T> edge) {
			return new Edge<T>(edge.To, edge.From, 1d);
		}
	}
}
