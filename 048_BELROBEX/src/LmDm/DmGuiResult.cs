/*
 * A GuiResult subtype that adds no state; its constructor hands all three arguments unchanged to
 * the base.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;

namespace BELROBEX.LmDm
{
    public class DmGuiResult : GuiResult
    {
        public DmGuiResult(ElementGui parentElement, Address measurementAddress, ResultSummary summary)
            : base(parentElement, measurementAddress, summary) { }
    }
}
