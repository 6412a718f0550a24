/*
 * Supplies a tree view with an item's children or checked children as out lists. It also provides
 * item names, optional extra names, LED status and a comparer for sorting.
 */
using System.Collections.Generic;

namespace BELROBEX.GuiRD
{
    public interface ITreeViewHandler
    {
        bool GetChildren(ElementTreeViewItemViewModel parent, out List<IElement> children);
        bool GetCheckedChildren(ElementTreeViewItemViewModel parent, out List<IElement> children);
        bool ExtraItemsAvailable { get; }
        string GetItemName(IElement element);
        string GetItemExtraName(IElement element, IElement parent = null);
        IComparer<IElement> GetSort { get; }
        EnumLedStatus GetItemStatus(IElement element);
    }
}
