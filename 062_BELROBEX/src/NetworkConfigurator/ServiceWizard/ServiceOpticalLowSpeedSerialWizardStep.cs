/*
 * Lists the wizard steps specific to the optical low-speed serial service.
 */
namespace BELROBEX.NetworkConfigurator.ServiceWizard
{

    public enum ServiceOpticalLowSpeedSerialWizardStep
    {
        GetSecondSuggestedPortAddress=100,
    }

}
