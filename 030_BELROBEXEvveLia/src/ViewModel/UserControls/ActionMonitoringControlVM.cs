/*
 * Monitoring view model that uses MonitoringControlVM's behaviour unchanged.
 */
namespace BELROBEX.EvveLia.ViewModel.UserControls
{
    public class ActionMonitoringControlVM : MonitoringControlVM
    {
    }
}
