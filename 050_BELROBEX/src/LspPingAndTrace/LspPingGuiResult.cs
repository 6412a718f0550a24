using BELROBEX.Common;
using BELROBEX.DataAccess;
using BELROBEX.GUIModel;
using BELROBEX.IWCF.HDLCInWireless;
using BELROBEX.Model;
using BELROBEX.NetworkConfigurator;
using BELROBEX.Service.NDACIWCF;
using BELROBEX.Service.NDACIWCF.DPPS;

namespace BELROBEX.LspPingAndTrace
{
    /// <summary>
    /// Adds no state or behaviour to GuiResult; the constructor passes all three arguments on
    /// unchanged.
    /// </summary>
    public class LspPingGuiResult : GuiResult
    {
        #region Конструктор

        public LspPingGuiResult(ElementGui parentElement, Address measurementAddress, ResultSummary summary)
            : base(parentElement, measurementAddress, summary)
        { }

        #endregion
    }
}
