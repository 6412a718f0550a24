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

        bool ProtocolGraph { get; set; }
        bool Layer3VisibleInProtocolGraph { get; set; }
        bool Layer3PortVisibleInProtocolGraph { get; set; }
        bool Layer3CardSelectableInProtocolGraph { get; set; }
        bool ConnectionsOrServicePipeGraph { get; set; }
        bool DrawPorts { get; set; }
        bool ConnectionColorOnLink { get; set; }
        void RetrieveMultipleGraph(IMyGraphBase graphBaseVm, System.Collections.Generic.List<GuiRD.IElement> services);
        void CheckElementInProtocolGraph(GuiRD.IElement element, bool isChecked);
        void EnableElementInProtocolGraph(GuiRD.IElement element, bool enabled);
        void ClearGraph();
    }
}
