namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the VRF wizard hands on to a mini app.
    /// </summary>
    public interface IVrfWizardToMiniAppInfo : IProtocolWizardToMiniAppInfo
    {
    }
}
