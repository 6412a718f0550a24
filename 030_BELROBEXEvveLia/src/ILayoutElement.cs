namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of an element's detail.
    /// </summary>
    public interface ILayoutElement : ILayoutBase
    {
        void TunnelAsRingLayout(BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler dataHandler);
        void TunnelAsSubRingLayout(BELROBEX.NetworkConfigurator.ServiceWizard.ConnectionWizardDataHandler dataHandler);
        void TunnelAsMpLayout();
        // The service wizard's layouts (GuiServiceInfo), as LayoutElement declares them.
        void ServiceAsRingLayout();
        void ServiceAsMpLayout();
        void ServiceAsProtocolLayout();
        void ServiceAsSubRingLayout(BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler dataHandler);
    }
}
