namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// The optical low speed serial settings of the wizard data handler (IOpticalLowSpeedSerialWizardDataHandler
    /// names them).
    /// </summary>
    public interface IOpticalLowSpeedSerialServiceData
    {
    }
}
