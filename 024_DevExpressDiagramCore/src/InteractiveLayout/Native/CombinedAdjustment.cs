/*
 * Treats several adjustments as one. Null entries are dropped, and the filter is deferred, so it
 * runs again on each enumeration. It reports a change if any part has one and applies the parts in
 * the order given. Only items from parts that changed are listed, without duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout.Native {
	public sealed class CombinedAdjustment : IAdjustment {
		readonly IEnumerable<IAdjustment> adjustments;

		public CombinedAdjustment(IEnumerable<IAdjustment> adjustments) {
			this.adjustments = adjustments.Where(x => x != null);
		}
		bool IAdjustment.HasChanges {
			get { return adjustments.Any(x => x.HasChanges); }
		}
		void IAdjustment.Apply(ITransaction transaction) {
			foreach(var adjustment in adjustments) {
				adjustment.Apply(transaction);
			}
		}
		IEnumerable<IDiagramItem> IAdjustment.Items {
			get { return adjustments.Where(x => x.HasChanges).SelectMany(x => x.Items).Distinct(); }
		}
		public override string ToString() {
			return adjustments.Where(x => x != null).Select(x => x.ToString()).Aggregate(string.Empty, (a, b) => a + b);
		}
	}
}
