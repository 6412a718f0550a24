/*
 * Pairs an item's target bounds with an optional arrange hint, and pairs that record with an
 * adjustment; ToString renders the item, its actual diagram bounds and its target bounds for
 * inspection.
 */
using System;
using System.Windows;
using DevExpress.Internal;
using DevExpress.Utils;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	public sealed class ItemAdjustmentInfo {
		public readonly ItemBoundsInfo BoundsInfo;
		public readonly IArrangeHint ArrangeHint;
		/// <summary>
		/// Only boundsInfo is checked for null; arrangeHint may be null.
		/// </summary>
		public ItemAdjustmentInfo(ItemBoundsInfo boundsInfo, IArrangeHint arrangeHint) {
			Guard.ArgumentNotNull(boundsInfo, "boundsInfo");
			ArrangeHint = arrangeHint;
			BoundsInfo = boundsInfo;
		}
		public override string ToString() {
			string name1 = BoundsInfo.Item.GetType().Name;
			string name2 = BoundsInfo.Item.GetType().GetProperty("Name").With(x => x.GetValue(BoundsInfo.Item, null) as string);
			string itemName = string.IsNullOrEmpty(name2) ? name1 : name1 + "(" + name2 + ")";
			var actual = BoundsInfo.Item.ActualDiagramBounds();
			// Compares actual and target heights: equal heights give the prefix "Z ", a nonzero
			// gap below 1e-10 gives "E ", and larger gaps give none.
			double delta = Math.Abs(actual.Height - BoundsInfo.DiagramBounds.Rect.Height);
			bool isZ = delta == 0;
			bool isEdit = delta > 0 && delta < 0.0000000001;
			return (isZ ? "Z " : isEdit ? "E " : "") + itemName + " " + actual + " -> " + BoundsInfo.DiagramBounds;
		}
	}
}

namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
	public class ItemAdjustment {
		public readonly ItemAdjustmentInfo Info;
		public readonly IAdjustment Adjustment;
		public ItemAdjustment(ItemAdjustmentInfo info, IAdjustment adjustment) {
			Info = info;
			Adjustment = adjustment;
		}
	}
}
