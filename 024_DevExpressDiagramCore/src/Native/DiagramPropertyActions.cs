/*
 * Sets and resets diagram item properties through a transaction, passing each item's finder so the
 * transaction can locate the item.
 */
using System.ComponentModel;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core.Native {
    public static class DiagramPropertyActions {
        public static void SetItemProperty(this ITransaction transaction, IDiagramItem item, object value, PropertyDescriptor property) {
            transaction.SetProperty(value, item, property, x => x.GetFinder());
        }
        public static void ResetItemProperty(this ITransaction transaction, IDiagramItem item, PropertyDescriptor property) {
            // If the property cannot be reset for this item, nothing is recorded in the
            // transaction and no error is raised.
            if (property.CanResetValue(item))
                transaction.ResetProperty(item, property, x => x.GetFinder());
        }
    }
}
