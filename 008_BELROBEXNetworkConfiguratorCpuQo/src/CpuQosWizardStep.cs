/*
 * Names the two steps a CPU QoS wizard can be at.
 */
namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public enum CpuQosWizardStep
    {
        CreateCpuQos,
        RetreiveCpuQos
    }
}
