namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the OSPF wizard hands on to a mini app.
    /// </summary>
    public interface IOspfWizardToMiniAppInfo : IProtocolWizardToMiniAppInfo
    {
    }
}
