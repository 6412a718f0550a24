using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// View model of the question whether the deployment range of the selected entry point is to be
    /// cleared (FactoryResetNodeIpDeploymentRange.xaml); OK clears it, Cancel leaves it.
    /// </summary>
    public class FactoryResetNodeIpDeploymentRangeVm : BaseControl
    {
    }
}
