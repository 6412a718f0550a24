namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What a protocol wizard hands on to a mini app.
    /// </summary>
    public interface IProtocolWizardToMiniAppInfo : IWizardToMiniAppInfo
    {
    }
}
