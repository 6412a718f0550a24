/*
 * Immutable record that pairs a UI action and a diagram item with a height, all set once in the
 * constructor.
 */
using System;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	internal sealed class Item_Height {
		public readonly UIAction Action;
		public readonly IDiagramItem Item;
		public readonly double Height;
		public Item_Height(UIAction action, IDiagramItem item, double height) {
			Action = action;
			Item = item;
			Height = height;
		}
	}
}
