namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the service wizard hands on to a mini app: the drawing of services in its graphs.
    /// </summary>
    public interface IServiceWizardToMiniAppInfo : IWizardToMiniAppInfo
    {
    }
}
