/*
 * A GuiResult subtype with no members of its own, so these results differ only by type.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.LspPingAndTrace
{
    public class LspPingGuiResult : GuiResult
    {
        #region Конструктор

        /// <summary>
        /// Passes all three arguments unchanged to the GuiResult constructor.
        /// </summary>
        public LspPingGuiResult(ElementGui parentElement, Address measurementAddress, ResultSummary summary)
            : base(parentElement, measurementAddress, summary)
        { }

        #endregion
    }
}
