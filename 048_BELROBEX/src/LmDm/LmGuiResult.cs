/*
 * A GuiResult subtype with no added state; its empty constructor body leaves all setup to the base
 * constructor.
 */
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.LmDm
{
    public class LmGuiResult : GuiResult
    {
        public LmGuiResult(ElementGui parentElement, Address measurementAddress, ResultSummary summary)
            : base(parentElement, measurementAddress, summary)
        {

        }
    }
}
