namespace BELROBEX.EvveLia
{
    /// <summary>
    /// What the service wizard hands on to a mini app: the drawing of services in its graphs.
    /// </summary>
    public interface IServiceWizardToMiniAppInfo : IWizardToMiniAppInfo
    {
        /// <summary>
        /// Adds the service's information (its ports and their contents) to the service element shown.
        /// </summary>
        void AddInfoToElement(GuiRD.IElement serviceElement);
    }
}
