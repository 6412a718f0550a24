/*
 * Two input modes differ only in how clicks on edges are handled. MySelectEdgeGeim flips the
 * clicked edge's selection state on each click. MyNoSelectEdgeGeim consumes edge clicks so nothing
 * happens. Clicks on any other item go to the default handling.
 */
using System.Windows.Input;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;
using MouseAction = yWorks.Canvas.MouseAction;

namespace BELROBEX.EvveLia
{
    public class MySelectEdgeGeim : GraphEditorInputMode
    {
        protected override bool Click(IInputModeContext context, IModelItem item)
        {
            if (item is IEdge)
            {
                SetSelected(item, !SelectionModel.IsSelected(item));
                return true;
            }
            return base.Click(context, item);
        }

    }

    public class MyNoSelectEdgeGeim : GraphEditorInputMode
    {
        protected override bool Click(IInputModeContext context, IModelItem item)
        {
            if (item is IEdge)
            {
                // Returning true without calling the base means the base click handling never runs
                // for edges.
                return true;
            }
            return base.Click(context, item);
        }

    }
}
