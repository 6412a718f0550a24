/*
 * Adds or removes highlight marks for the graph items that stand for one element or for a pair of
 * elements. The single-element methods first look up one graph item and, only when that lookup
 * fails, a list of items, acting on each one. Every method first checks the highlight manager's
 * selection model: it adds an item only if it is not yet highlighted and removes it only if it is,
 * so repeated calls leave the state unchanged.
 */
namespace BELROBEX.EvveLia
{
    using BELROBEX.GuiRD;
    using System.Collections.Generic;
    using yWorks.Canvas.Model;

    public static class MyGraphExtensions
    {
        /// <summary>
        /// When neither lookup succeeds, nothing changes.
        /// </summary>
        public static void AddHiglight(this IMyGraphBase myGraphBase, IElement element)
        {
            IModelItem item = null;
            // Filled by GetElementXFromGraph only when the single-item lookup fails.
            List<IModelItem> modelItems = new List<IModelItem>();
            if (myGraphBase.GetElementFromGraph(element, ref item))
            {
                if (!myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(item))
                {
                    myGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(item);
                }
            }
            else if (myGraphBase.GetElementXFromGraph(element, ref modelItems))
            {
                foreach (IModelItem modelItem in modelItems)
                {
                    if (!myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(modelItem))
                    {
                        myGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(modelItem);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup order as AddHiglight.
        /// </summary>
        public static void RemoveHiglight(this IMyGraphBase myGraphBase, IElement element)
        {
            IModelItem item = null;
            List<IModelItem> modelItems = new List<IModelItem>();
            if (myGraphBase.GetElementFromGraph(element, ref item))
            {
                if (myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(item))
                {
                    myGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(item);
                }
            }
            else if (myGraphBase.GetElementXFromGraph(element, ref modelItems))
            {
                foreach (IModelItem modelItem in modelItems)
                {
                    if (myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(modelItem))
                    {
                        myGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(modelItem);
                    }
                }
            }
        }

        /// <summary>
        /// The pair lookup yields a single item; if it fails, nothing changes.
        /// </summary>
        public static void AddHiglight(this IMyGraphBase myGraphBase, IElement element1, IElement element2)
        {
            IModelItem item = null;
            if (myGraphBase.GetElementPairFromGraph(element1, element2, ref item))
            {
                if (!myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(item))
                {
                    myGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(item);
                }
            }
        }

        public static void RemoveHiglight(this IMyGraphBase myGraphBase, IElement element1, IElement element2)
        {
            IModelItem item = null;
            if (myGraphBase.GetElementPairFromGraph(element1, element2, ref item))
            {
                if (myGraphBase.ItsGraphControl.HighlightPaintManager.SelectionModel.IsSelected(item))
                {
                    myGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(item);
                }
            }
        }
    }
}
