/*
 * Moves items within one transaction by first simulating the desired layout and then applying only
 * the net result. Moves are recorded on a DesiredDiagram, and measure rounds repeat until it
 * reports that measuring is complete. The resulting tree changes and the root's layout adjustment
 * are then written to the transaction, followed by connector rerouting. Returns false when nothing
 * would change.
 */
using System;
using System.Linq;
using DevExpress.Diagram.Core.InteractiveLayout.Native;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	static class MoveHelper {
		public static bool DoMoveItems(this IDiagramControl diagram, ITransaction transaction, ItemMoveInfo[] moveInfos, bool cutOutOfBounds = false, bool allowRoute = true) {
			// Throws when live layout is enabled on the controller.
			if(diagram.Controller.IsLiveLayoutEnabled)
				throw new InvalidOperationException("MoveHelper.DoMoveItems");

			var desiredDiagram = new DesiredDiagram(diagram);
			moveInfos.ForEach(x => desiredDiagram.MoveItem(x));

			// Each round can invalidate more items: items being removed get OnDeleting, and the
			// rest are re-measured, until no work is left.
			while(!desiredDiagram.MeasureCompleted) {
				desiredDiagram.StartMeasureRound();
				desiredDiagram.ApplyInvalidationsAndTraverseAffectedItems(x => x.Controller.OnDeleting(desiredDiagram), (x, bounds, actualPadding) => x.Controller.Layout.Measure(cutOutOfBounds, bounds, actualPadding, desiredDiagram));
			}

			desiredDiagram.GetDiagramTreeChanges(out var removedItems, out var addedItemsFromDiagram, out var addedItemsFromModel);
			var structureChanged = removedItems.Any() || addedItemsFromDiagram.Any() || addedItemsFromModel.Any();

			var diagramDesiredBounds = diagram.RootItem().DesiredBoundsInfo(desiredDiagram);

			// Returns false when the tree structure is unchanged and the root has no new desired
			// bounds.
			if(!structureChanged && diagramDesiredBounds == null)
				return false;

			IAdjustment adjustment = new CombinedAdjustment(new[] {
					diagram.RootItem().Controller.CreateLayoutAdjustment(diagramDesiredBounds.DiagramBounds, null, desiredDiagram),
					diagram.RootItem().Controller.Layout.ArrangeChildren(new ItemAdjustmentInfo(diagramDesiredBounds, null), desiredDiagram)
				});

			if(!structureChanged && !adjustment.HasChanges)
				return false;

			// Removals come first, then owner changes for items moved between parents, then items
			// added from the model.
			AddRemoveDiagramItemActions.RemoveItems(transaction, diagram, removedItems);

			foreach(var addInfo in addedItemsFromDiagram)
				ChangeItemOwnerAction.ChangeItemOwner(transaction, addInfo.Owner, addInfo.Item, addInfo.Index);

			AddRemoveDiagramItemActions.AddItems(transaction, diagram, addedItemsFromModel);

			// Affected items are captured before Apply; when allowRoute is false, connector
			// rerouting receives an empty set.
			var affectedItems = allowRoute ? adjustment.Items.ToArray() : EmptyArray<IDiagramItem>.Instance;

			adjustment.Apply(transaction);
			diagram.Controller.Connectors.UpdateRouteForItems(affectedItems, transaction);

			return true;
		}
	}
}
