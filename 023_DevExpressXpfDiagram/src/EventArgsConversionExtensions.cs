/*
 * Converts between the core diagram interfaces and the WPF diagram types. Core-to-platform methods
 * are plain casts and throw InvalidCastException for other implementations. Platform-to-core
 * methods return the same objects unchanged.
 */
using DevExpress.Diagram.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Utils;
namespace DevExpress.Xpf.Diagram {
	static class EventArgsConversionExtensions {
		public static DiagramItem ToPlatformItem(this IDiagramItem item) {
			return (DiagramItem)item;
		}
		public static DiagramConnector ToPlatformConnector(this IDiagramConnector item) {
			return (DiagramConnector)item;
		}
		public static ReadOnlyCollection<DiagramItem> ToPlatformItems(this IEnumerable<IDiagramItem> items) {
			// ToArray forces the lazy cast immediately, so a wrong element fails here and later
			// changes to items are not reflected.
			return new ReadOnlyCollection<DiagramItem>(items.Cast<DiagramItem>().ToArray());
		}
		public static IList<DiagramItem> ToPlatformItemsList(this IList<IDiagramItem> items) {
			// Instead of copying, this hands the list and both conversion methods to
			// SimpleBridgeList.
			return new SimpleBridgeList<DiagramItem, IDiagramItem>(items, ToPlatformItem, ToCoreItem);
		}
		public static IDiagramItem ToCoreItem(this DiagramItem item) {
			return item;
		}
		public static IDiagramConnector ToCoreConnector(this DiagramConnector item) {
			return item;
		}
		public static IEnumerable<IDiagramItem> ToCoreItems(this IEnumerable<DiagramItem> items) {
			return items;
		}
	}
}
