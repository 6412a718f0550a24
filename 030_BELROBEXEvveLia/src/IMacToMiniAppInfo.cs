using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the MAC limit wizard hands on to a mini app: the view of the MAC table.
    /// </summary>
    public interface IMacToMiniAppInfo
    {
        BaseControl GetMacMonitorBaseControl { get; }

        /// <summary>
        /// Whether sticky MAC is enabled for the service of the element (GuiMacLimitInfo; read by the service wizard's properties).
        /// </summary>
        bool RetrieveStickyMacForService(IElement element);
    }
}
