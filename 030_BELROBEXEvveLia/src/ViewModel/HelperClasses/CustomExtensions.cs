/*
 * Extension methods that keep grid row highlights and graph visuals in step for a followed
 * element, LSP or row. They also provide setters that find an element's graph item and change its
 * tag. The follow-me methods act as a toggle: each one clears the item followed so far and returns
 * null when that same item is chosen again. Otherwise it highlights the new item and returns it,
 * so the caller stores the result as the next current item. The graph setters do nothing when the
 * item is not in the graph or its tag is of another type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.Support;

namespace BELROBEX.EvveLia.ViewModel.HelperClasses
{
    public static class CustomExtensions
    {
        public static IElement PortFollowMe(this IElement element, IElement elementFollowMe, Dictionary<IElement, ElementRowTag> rowTags, IMyGraphBase myGraphBase = null)
        {
            // The previous item is cleared before the equality test, so choosing it again switches
            // follow-me off entirely.
            if (elementFollowMe != null) { elementFollowMe.ClearPortFollowMe(rowTags, myGraphBase); }
            if (Equals(elementFollowMe, element)) { return null; }

            // rowTags is used without a null check here, so it must be non-null. Address types
            // other than node and port get only the row highlight.
            if (rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = true;
            }
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                {
                    // Nodes get a follow-me icon and ports get a highlight; ClearPortFollowMe
                    // removes the matching one.
                    if (myGraphBase != null) { myGraphBase.GraphAddIcon(element, MyStyles.FollowMeNodeIconStyle()); }
                    break;
                }
                case AddressType.PortAddress:
                {
                    if (myGraphBase != null) { myGraphBase.AddHiglight(element); }
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// Undoes PortFollowMe for one element; with no graph, only the row highlight is reset.
        /// </summary>
        public static void ClearPortFollowMe(this IElement element, Dictionary<IElement, ElementRowTag> rowTags, IMyGraphBase myGraphBase = null)
        {
            if (rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = false;
            }
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                {
                    if (myGraphBase != null) { myGraphBase.GraphRemoveIcon(element); }
                    break;
                }
                case AddressType.PortAddress:
                {
                    if (myGraphBase != null) { myGraphBase.RemoveHiglight(element); }
                    break;
                }
            }
        }

        public static IElement ElementFollowMe(this IElement element, IElement elementFollowMe, Dictionary<IElement, ElementRowTag> rowTags, IMyGraphBase myGraphBase, bool linkAnimate = false, bool clearCurrent = true)
        {
            // Passing clearCurrent as false stops a repeat choice of the current element from
            // toggling it off; the element is cleared and then followed again.
            if (elementFollowMe != null) { elementFollowMe.ClearElementFollowMe(rowTags, myGraphBase, linkAnimate); }
            if (clearCurrent && Equals(elementFollowMe, element)) { return null; }

            if (rowTags != null && rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = true;
            }
            switch (element.ElementAddress.AddressType)
            {
                // For these two address types myGraphBase is used without a null check, so it must
                // be supplied. The default case accepts null because SetElementFollowMe returns
                // early.
                case AddressType.ExternalLanAddress:
                    {
                        myGraphBase.AddConnectionFollowMeInfo(element);
                        element.SetElementFollowMe(myGraphBase, true);
                        break;
                    }
                case AddressType.ServiceAddress:
                    {
                        myGraphBase.AddServiceFollowMeInfo(element);
                        element.SetElementFollowMe(myGraphBase, true);
                        break;
                    }
                default:
                    {
                        element.SetElementFollowMe(myGraphBase, true);
                        break;
                    }
            }
            // Redraws only when the graph has a view model attached.
            if (myGraphBase != null && myGraphBase.ItsGraphVM != null) { myGraphBase.InvalidateDisplays(); }
            return element;
        }

        public static void ClearElementFollowMe(this IElement element, Dictionary<IElement, ElementRowTag> rowTags, IMyGraphBase myGraphBase, bool linkAnimate = false)
        {
            if (rowTags != null && rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = false;
            }
            // Mirror of ElementFollowMe: the follow flag is turned off before the connection or
            // service info is removed.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                    {
                        element.SetElementFollowMe(myGraphBase, false);
                        myGraphBase.RemoveConnectionFollowMeInfo(element);
                        break;
                    }
                case AddressType.ServiceAddress:
                    {
                        element.SetElementFollowMe(myGraphBase, false);
                        myGraphBase.RemoveServiceFollowMeInfo(element);
                        break;
                    }
                default:
                    {
                        element.SetElementFollowMe(myGraphBase, false);
                        break;
                    }
            }
            if (myGraphBase != null && myGraphBase.ItsGraphVM != null) { myGraphBase.InvalidateDisplays(); }
        }


        /// <summary>
        /// Row-only overload, chosen when no graph is passed. It follows the same toggle rule as
        /// the graph version, but only row highlights change.
        /// </summary>
        public static IElement ElementFollowMe(this IElement element, IElement elementFollowMe, Dictionary<IElement, ElementRowTag> rowTags, bool clearCurrent = true)
        {
            if (elementFollowMe != null && rowTags.ContainsKey(elementFollowMe))
            {
                rowTags[elementFollowMe].RowHighlighted = false;
            }
            if (clearCurrent && Equals(elementFollowMe, element)) { return null; }

            if (rowTags != null && rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = true;
            }
            return element;
        }

        public static void ClearElementFollowMe(this IElement element, Dictionary<IElement, ElementRowTag> rowTags)
        {
            if (rowTags.ContainsKey(element))
            {
                rowTags[element].RowHighlighted = false;
            }
        }

        public static LspKey LspFollowMe(this LspKey lsp, LspKey lspFollowMe, Dictionary<LspKey, LspRowTag> rowTags, IMyGraphBase myGraphBase)
        {
            if (lspFollowMe != null) 
            { 
                lspFollowMe.ClearLspFollowMe(rowTags, myGraphBase); 
            }
            // The LSPs are compared with ==. A repeat choice returns null after the clear above
            // has removed its highlights.
            if (lspFollowMe == lsp) { return null; }
            // The link list comes from the LSP's row tag, so an LSP without a row tag gets neither
            // a row highlight nor link highlights.
            if (rowTags.ContainsKey(lsp))
            {
                rowTags[lsp].RowHighlighted = true;
                foreach (LinkAddress link in rowTags[lsp].LspInfo.Links)
                {
                    // Each LinkAddress is resolved to its ConfiguredLink through the global model
                    // before it is highlighted.
                    var clink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                    myGraphBase.AddHiglight(clink);
                }
                
            }
            return lsp;
        }

        public static void ClearLspFollowMe(this LspKey lsp, Dictionary<LspKey, LspRowTag> rowTags, IMyGraphBase myGraphBase)
        {
            // Removes exactly the link highlights that LspFollowMe added, by walking the same link
            // list.
            if (rowTags.ContainsKey(lsp))
            {
                rowTags[lsp].RowHighlighted = false;
                foreach (LinkAddress link in rowTags[lsp].LspInfo.Links)
                {
                    var clink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);
                    myGraphBase.RemoveHiglight(clink);
                }
            }
        }

        /// <summary>
        /// Plain row toggle with no graph. It returns null when the same row is chosen again;
        /// otherwise it highlights followMeRow, which must then be non-null.
        /// </summary>
        public static RowTag RowFollowMe(this RowTag followMeRow, RowTag currentFollowMeRow)
        {
            if (currentFollowMeRow != null) { currentFollowMeRow.RowHighlighted = false; }
            if (currentFollowMeRow == followMeRow) { return null; }
            followMeRow.RowHighlighted = true; 
            return followMeRow;
        }

        /// <summary>
        /// Puts the follow-me row first, then the selected rows in their order, skipping duplicates
        /// found with Contains. Example: follow-me B with selection A, B, C gives B, A, C; with no
        /// follow-me row it gives A, B, C.
        /// </summary>
        public static List<T> GetSelection<T>(this ObservableCollection<T> selectedRows, T rowFollowMe) where T:class
        {
            var list = new List<T>();
            if (rowFollowMe != null) { list.Add(rowFollowMe); }
            foreach (var row in selectedRows)
            {
                if (!list.Contains(row)) { list.Add(row); }
            }
            return list;
        }

        public static void SetEdgeStatus(this IElement element, IMyGraphBase myGraphBase, NetworkLinkTag.EnumEdgeStatus status)
        {
            // GetElementFromGraph fills modelItem by ref and reports whether the element is drawn;
            // only network link tags are changed.
            IModelItem modelItem = null;
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                var ntag = modelItem.Tag as NetworkLinkTag;
                if (ntag != null)
                {
                    ntag.EdgeStatus = status;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetEdgeStatus and sets whether the edge may be selected.
        /// </summary>
        public static void SetEdgeCanBeSelected(this IElement element, IMyGraphBase myGraphBase, bool canBeSelected)
        {
            IModelItem modelItem = null;
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                NetworkLinkTag nTag = modelItem.Tag as NetworkLinkTag;
                if (nTag != null)
                {
                    nTag.CanSelectEdge = canBeSelected;
                }
            }
        }

        public static void SetEdgeSelected(this IElement element, IMyGraphBase myGraphBase, bool isSelected)
        {
            IModelItem modelItem = null;
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                // Only large network link tags respond. Selecting an external element calls
                // SetExternalLink, while deselecting, or selecting any element that is not
                // external, hides the label.
                LargeNetworkLinkTag nTag = modelItem.Tag as LargeNetworkLinkTag;
                if (nTag != null)
                {
                    nTag.IsSelected = isSelected;
                    if (isSelected && element.IsExternalElement)
                    {
                        nTag.SetExternalLink();
                    }
                    else
                    {
                        nTag.LabelVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the selected status only on elements whose tag is a DefaultElementTag.
        /// </summary>
        public static void SetElementSelection(this IElement element, IMyGraphBase myGraphBase, bool selected)
        {
            IModelItem modelItem = null;
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                var dTag = modelItem.Tag as DefaultElementTag;
                if (dTag != null)
                {
                    dTag.ElementSelectedStatus = selected;
                }
            }
        }

        public static void SetNodeEnabled(this IElement element, IMyGraphBase myGraphBase, bool enabled)
        {
            IModelItem modelItem = null;
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                var dTag = modelItem.Tag as DefaultElementTag;
                if (dTag != null)
                {
                    // Maps the flag to a call to AddEnable or RemoveEnable on the tag.
                    if (enabled) { dTag.AddEnable(); }
                    else { dTag.RemoveEnable(); }
                }
            }
        }

        public static void SetElementFollowMe(this IElement element, IMyGraphBase myGraphBase, bool follow)
        {
            // A null element or graph is a no-op, which lets ElementFollowMe pass a null graph in
            // its default case.
            if (element == null || myGraphBase == null) { return; }
            IModelItem modelItem = null;
            List<IModelItem> modelItems = new List<IModelItem>();
            // An element drawn as a single item is flagged directly. Otherwise
            // GetElementXFollowMeFromGraph may supply several items, and each one is flagged.
            if (myGraphBase.GetElementFromGraph(element, ref modelItem))
            {
                SetFollowOnModelItem(modelItem, follow);
            } 
            else if (myGraphBase.GetElementXFollowMeFromGraph(element, ref modelItems))
            {
                foreach(IModelItem mi in modelItems)
                {
                    SetFollowOnModelItem(mi, follow);
                }
            }
        }        

        /// <summary>
        /// FollowElement and ReRenderElement are set together on any ModelItemTag; other tags are
        /// left alone.
        /// </summary>
        private static void SetFollowOnModelItem(IModelItem modelItem, bool follow)
        {
            var tag = modelItem.Tag as ModelItemTag;
            if (tag != null)
            {
                tag.FollowElement = follow;
                tag.ReRenderElement = true;
            }
        }
    }
}
