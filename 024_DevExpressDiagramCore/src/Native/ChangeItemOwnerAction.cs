/*
 * Moves a diagram item under a new owner as an undoable transaction step. SwapOwners serves as
 * both the do and the undo callback: it finds the item and the target owner again through finders,
 * moves the item, and returns a state that points back at the item's previous parent and index.
 * Running it again therefore puts the item back where it was.
 */
using System;
using DevExpress.Internal;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core.Native {
    public static class ChangeItemOwnerAction {
        public static void ChangeItemOwner(this ITransaction transaction, IDiagramItem newOwner, IDiagramItem item, int? index = null) {
            // With no index, the item is appended: an owner holding 3 nested items gives index 3.
            transaction.Execute(new ChangeOwnerState(item, newOwner, index ?? newOwner.NestedItems.Count), SwapOwners, SwapOwners);
        }
        class ChangeOwnerState {
            internal readonly IItemFinder<IDiagramItem> ItemFinder;
            internal readonly IItemFinder<IDiagramItem> NewOwnerFinder;
            internal readonly int Index;
            public ChangeOwnerState(IDiagramItem item, IDiagramItem newOwner, int index) {
                ItemFinder = item.GetFinder();
                NewOwnerFinder = newOwner.GetFinder();
                Index = index;
            }
        }
        static ChangeOwnerState SwapOwners(ChangeOwnerState state) {
            var item = state.ItemFinder.FindItem();
            var itemParent = item.ParentItem();
            var newOwner = state.NewOwnerFinder.FindItem();
            var index = SwapOwnersCore(newOwner, item, state.Index);
            // The returned state targets the parent the item had before the move, so the next swap
            // reverses this one.
            return new ChangeOwnerState(item, itemParent, index);
        }
        static int SwapOwnersCore(IDiagramItem newOwner, IDiagramItem item, int index) {
            if(item.OwnerCollection() != newOwner) {
                // Read before MoveToOwner runs, because afterwards the item's index refers to its
                // new collection.
                int itemIndexInOldCollection = item.GetIndexInOwnerCollection();
                item.Controller.MoveToOwner(newOwner, index);
                return itemIndexInOldCollection;
            }
            // Nothing is moved when OwnerCollection already equals newOwner, and -1 becomes the
            // index stored for the next swap.
            return -1;
        }
    }
}
